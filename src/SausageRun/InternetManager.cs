/*
 * Polls reachability each frame and raises Connected or Disconnected only when the state changes
 * between frames; ForceOff makes the game count itself as offline.
 */
using System;
using UnityEngine;

namespace SausageRun
{
	public class InternetManager : SingletonBehaviour<InternetManager>
	{
		public event EventHandler Connected;
		public event EventHandler Disconnected;
		public bool IsConnected;
		public bool WasConnected;
		public bool ForceOff;

		public void Awake()
		{
			IsConnected = Application.internetReachability != NetworkReachability.NotReachable;
			// Starting at false makes the first Update raise Connected when online.
			WasConnected = false;
		}

		public void Update()
		{
			IsConnected = ForceOff == false && Application.internetReachability != NetworkReachability.NotReachable;
			if (IsConnected && WasConnected == false) Raise(Connected);
			if (IsConnected == false && WasConnected) Raise(Disconnected);
			WasConnected = IsConnected;
		}

		private void Raise(EventHandler handler)
		{
			if (handler != null) handler(this, null);
		}
	}
}
