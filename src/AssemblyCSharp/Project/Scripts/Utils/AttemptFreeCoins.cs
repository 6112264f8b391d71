/*
 * Decides whether the free-coins reward can be claimed now and slides the coins frame, the
 * free-coins panel and its button to match. On the first play it sets the cooldown two days in the
 * past, so the reward is available at once. While the cooldown is still ahead, it clears both
 * availability flags, moves the three elements to their waiting positions and shows the time left.
 * Otherwise it sets both flags and moves the elements to their claim positions.
 */
using System;
using UnityEngine;

namespace AssemblyCSharp.Project.Scripts.Utils
{
	public static class AttemptFreeCoins
	{
		public static void Perform(GameplayUI controller)
		{
			HUD hud = controller.hud;

			if (controller.firstPlay)
			{
				controller.firstPlay = false;
				// Two days back is always earlier than now, so the check below takes the available
				// branch on a first play.
				controller.freeCoinsCooldown = UnbiasedTime.Instance.UtcNow().AddDays(-2);
				hud.freeCoins.gameObject.SetActiveCustom(true);
			}

			// A cooldown exactly equal to the current time still counts as waiting.
			if (controller.freeCoinsCooldown >= UnbiasedTime.Instance.UtcNow())
			{
				controller.hasFreeCoins = false;
				controller._hasFreeCoins = false;
				TimeSpan dif = controller.freeCoinsCooldown - UnbiasedTime.Instance.UtcNow();
				LeanTween.move(hud.coinsFrame, new Vector3(-92, -96, 0), 0.3f).setEaseOutBack();
				LeanTween.move(hud.freeCoins, new Vector3(70, HUD.FreeCoinsY, 0), 0.3f).setEaseOutBack();
				LeanTween.move(hud.freeCoinsButton, new Vector3(280, -96, 0), 0.3f).setEaseOutBack();
				hud.freeCoinsTimer.text = StringHelper.GenerateTimeMask(dif);
			}
			else
			{
				controller.hasFreeCoins = true;
				controller._hasFreeCoins = true;
				LeanTween.move(hud.coinsFrame, new Vector3(400, -96, 0), 0.3f).setEaseOutBack();
				LeanTween.move(hud.freeCoins, new Vector3(500, HUD.FreeCoinsY, 0), 0.3f).setEaseOutBack();
				LeanTween.move(hud.freeCoinsButton, new Vector3(-230, -96, 0), 0.3f).setEaseOutBack();
			}
		}
	}
}
