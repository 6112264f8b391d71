/*
 * Handles a new best score: unlocks a sausage-specific achievement, fades in an overlay, stores
 * the rounded score and position, plays audio, animates the score and reports it when signed in.
 */
namespace SausageRun
{
	public static class HandleNewBestScore
	{
		public static void Perform(GameplayUI controller)
		{
			// This check runs before bestScore is overwritten below, so the achievement needs an
			// earlier best score above zero.
			if (UserState.bestScore > 0) {
				AchievementManager.unlock(GetBestScoreAchievement.Perform());
			}
			
			ForegroundUI ui = controller.ui;
			ui.fade.gameObject.SetActiveCustom(true);
			LeanTween.value(ui.fade.gameObject, controller.setFadeAlpha, 0.0f, 1.0f, 0.3f).setEaseOutQuad();
			UserState.bestScore = UnityEngine.Mathf.RoundToInt(UserState.score);
			UserState.bestScorePosition = Player.Instance.PositionX;
			if (AudioManager.Instance != null)
			{
				AudioManager.Instance.playHighscore();	
			}
			controller.setTrigger(controller.hud.scoreAnimator, StringHelper.newBest);
			HandleSocialUser();
		}

		private static void HandleSocialUser()
		{
			if (!UnityEngine.Social.localUser.authenticated) return;
			UnityEngine.Social.ReportScore(UnityEngine.Mathf.RoundToInt(UserState.score), "LEADERBOARD_ID_PLACEHOLDER", null);
		}
		
	}
}
