/*
 * Logging helpers that write through Unity's Debug.Log, with debug-only gating.
 */
using System.Text;
using System.Diagnostics;
using UnityDebug = UnityEngine.Debug;

namespace SausageRun
{
	public static class Log
	{
		public static void VolumeRequest(string type, bool enable, bool is_enabled, float volume)
		{
			if (!UnityDebug.isDebugBuild) return;
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("Audio Manager::Generate Volume::{0}\n", type);
			sb.AppendFormat("\tEnable::{0}\n", enable);
			sb.AppendFormat("\tIs Enabled::{0}\n", is_enabled);
			sb.AppendFormat("\tVolume::{0}", volume);
			UnityDebug.Log(sb.ToString());
		}
		
		/// <summary>
		/// Calls are compiled out unless DEVELOPMENT_BUILD or DEBUG is defined at the call site;
		/// isDebugBuild is also checked at runtime.
		/// </summary>
		[Conditional("DEVELOPMENT_BUILD"), Conditional("DEBUG")]
		public static void Debug(string format, params object[] args)
		{
			if (UnityDebug.isDebugBuild)
			{
				Message(format, args);
			}
		}

		public static void Message(string format, params object[] args)
		{
			// string.Format throws if the placeholders and the arguments do not match.
			string message = string.Format(format, args);
			UnityDebug.Log(message);
		}
	}
}
