/*
 * Decides whether to offer a revive after the player dies, and opens the continue window if so.
 * CheckShouldShow requires a network connection, the player's first death, enough progress in a
 * normal run or a score near the day's best in an endless run, and a ready reward video. Perform
 * records a successful showing in ReviveShown.
 */
using System;
using UnityEngine;

namespace SausageRun {
    public static class AttemptContinueOption {
        /// <summary>
        /// Set to true by Perform when the window opens; nothing here sets it back to false.
        /// </summary>
        public static bool ReviveShown;

        public static bool CheckShouldShow() {
            if (Application.internetReachability == NetworkReachability.NotReachable) {
                return false;
            }
            if (!Player.Instance.firstDeath) {
                return false;
            }

            if (GameManager.Instance.IsRunEndless) {
                // For endless mode, show rv only when player have achieved 40% of his day best score.
                if (UserState.score < 5) {
                    return false;
                }
                // Refreshes the stored day best when the score reaches 40% of it or the stored
                // time is over 24 hours old. Example: day best 100, score 30, stored 10 hours ago:
                // there is no refresh, and the next check returns false.
                if (UserState.score >= UserState.dayBestScore * 0.4F || UserState.lastBestScore.AddHours(24) < DateTime.UtcNow) {
                    UserState.dayBestScore = Mathf.RoundToInt(UserState.score);
                    UserState.lastBestScore = DateTime.UtcNow;
                }
                if (UserState.score < UserState.dayBestScore * 0.4F && UserState.lastBestScore.AddHours(24) >= DateTime.UtcNow) {
                            return false;
                        }
                    }
            else {
                // Non-endless runs must be at least 20% complete before a revive is offered.
                if (GameManager.Instance.CurrentProgress < 0.2F) {
                    return false;
                }
            }
            return PSDKManager.Instance.IsRewardVideoReady();
        }

        public static bool Perform(GameplayUI controller) {

            if (!CheckShouldShow()) {
                return false;
            }

            controller.ui.continueUI.openWindow(.6f);

            return ReviveShown = true;
        }
    }
}
