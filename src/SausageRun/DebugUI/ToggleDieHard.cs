/*
 * Debug action that resets the stored DIE HARD achievement result to zero and sets
 * AchievementManager.ForceDieHard.
 */
using SausageRun.DebugUI;
using UnityEngine;
using UnityEngine.UI;

namespace SausageRun.DebugUI
{
	public class ToggleDieHard : MonoBehaviour
	{
		public void ForceToggle()
		{
			Debug.Log("Forcing::Achievement::DIE HARD");

			PlayerPrefs.SetFloat(StringHelper.achievementResultKeys[(int) AchievementType.DIE_HARD], 0.0f);
			AchievementManager.ForceDieHard = true;
		}
	}
}
