/*
 * Plays whole runs of scene 1 through GameplayUI's play buttons and checks the player, the score,
 * the coins and the death statistics afterwards. Each test builds a fresh world through Scene and
 * forces the obstacle and pickup types through GameManager's test fields before the play click.
 * Time is then advanced with EngineHost.RunSeconds or World.RunUntil. Obstacles are found by
 * scanning the scene for their components and keeping the one with the smallest x, and the player
 * is pinned there with lockMovement and a set position. Most tests read Player.Instance only after
 * 0.2 s of frames have run.
 */
using System.Linq;
using Host;
using SausageRun;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
    // Scene 1 (the run, the interface and the shops), played through GameplayUI as the buttons do.
    public class RunTests
    {
        /// <summary>
        /// The fresh world comes first, then the sausage choice, then World.Game, so the choice is
        /// already set when the scene is made. The GameplayUI returned is the object whose button
        /// handlers the tests call.
        /// </summary>
        private static GameplayUI Scene(SausageType sausage)
        {
            World.Fresh();
            ItemManager.CurrentSausageType = sausage;
            return World.Game();
        }

        // Every obstacle of the run a guillotine; the player stands still under the nearest blade.
        private static Player StandUnderGuillotine(GameplayUI ui)
        {
            // Set before PlaySurvivalClicked, which starts the run this field governs.
            GameManager.Instance.obstacleTest = ObstacleType.Guillotine;
            ui.PlaySurvivalClicked();
            // 0.2 s of frames lets the first obstacles appear before the Cutter scan. If none
            // appear, nearest stays null and the position line below throws.
            EngineHost.RunSeconds(0.2f);
            Player player = Player.Instance;
            Cutter nearest = null;
            foreach (Cutter cutter in Object.FindObjectsOfType<Cutter>())
            {
                // Keeps the Cutter with the smallest x, the blade nearest the start. For example,
                // blades at x = 12 and x = 30 leave the one at 12.
                if (nearest == null || cutter.transform.position.x < nearest.transform.position.x)
                {
                    nearest = cutter;
                }
            }
            // lockMovement keeps the player from running on, so the position set next holds while
            // the blade works. y and z are set to 0 rather than copied from the blade.
            player.lockMovement = true;
            player.transform.position = new Vector3(nearest.transform.position.x, 0f, 0f);
            return player;
        }

        [Fact]
        public void HoldingTheScreenRunsAndScores()
        {
            GameplayUI ui = Scene(SausageType.Smoked);
            // The first blade stands at x = 12 and drops only after 0.9 s.
            GameManager.Instance.obstacleTest = ObstacleType.Guillotine;
            ui.PlaySurvivalClicked();
            EngineHost.RunSeconds(0.2f);
            Player player = Player.Instance;
            // The distance covered in the first 0.2 s without any hold, so the run moves on its
            // own. The later check measures only what the hold adds on top.
            float walked = player.transform.position.x;
            Assert.True(walked > 0f);

            // The hold lasts 0.3 s, and the check asks for more than 0.25 s at RunSpeedCurrent. At
            // a speed of 10 that is more than 2.5 units past the start point.
            World.Hold(true);
            EngineHost.RunSeconds(0.3f);
            World.Hold(false);

            Assert.True(player.isAlive);
            Assert.True(player.transform.position.x - walked > 0.25f * player.RunSpeedCurrent);
            Assert.True(UserState.score > 0f);
            // Score is distance divided by distancePerScore, compared to one decimal place. For
            // example, x = 5 with distancePerScore 0.5 gives 10.
            Assert.Equal(player.transform.position.x / ConfigManager.config.distancePerScore, UserState.score, 1);
        }

        [Fact]
        public void AGuillotineStrikeKillsAndRecordsTheCause()
        {
            GameplayUI ui = Scene(SausageType.Smoked);
            Player player = StandUnderGuillotine(ui);

            // Up to 4 s of frames for the blade to come down. If it never does, the asserts below
            // fail.
            World.RunUntil(() => !player.isAlive, 4f);

            Assert.False(player.isAlive);
            // One death shows in the run's killer, the last death cause, the guillotine total and
            // the overall count, each at 1.
            Assert.Equal(ObstacleType.Guillotine, RunData.Killer);
            Assert.Equal(ObstacleType.Guillotine, GameStatistics.GetLastDeathCause());
            Assert.Equal(1, GameStatistics.GetObstacleDeathTotal(ObstacleType.Guillotine));
            Assert.Equal(1, GameStatistics.GetDeathCount());
        }

        [Fact]
        public void ASausageBentFlatBySpeedingUpPassesASlicerAndOneStraighteningUpDies()
        {
            GameplayUI ui = Scene(SausageType.Smoked);
            GameManager.Instance.obstacleTest = ObstacleType.Slicer;
            ui.PlaySurvivalClicked();
            EngineHost.RunSeconds(0.2f);
            Player player = Player.Instance;
            // Holding bends the sausage. A Lean of 89 or more within 1 s is taken as flat.
            World.Hold(true);
            World.RunUntil(() => player.Lean >= 89f, 1f);
            Assert.True(player.Lean >= 89f);

            // Held still, bent, in the middle of the nearest blade's sweep for a whole stroke.
            Saw nearest = null;
            foreach (Saw saw in Object.FindObjectsOfType<Saw>())
            {
                if (nearest == null || saw.transform.position.x < nearest.transform.position.x)
                {
                    nearest = saw;
                }
            }
            player.lockMovement = true;
            // The +2 offsets the player from the saw's own position into its sweep. The 2 s that
            // follow must pass without a death.
            player.transform.position = new Vector3(nearest.transform.position.x + 2f, 0f, 0f);
            EngineHost.RunSeconds(2f);
            Assert.True(player.isAlive);

            // Running on without a change of speed, it straightens up and the next Slicer kills it.
            player.lockMovement = false;
            // The hold is still on here and is released only after the death. The straightening
            // therefore happens under a constant hold, which the final Lean < 80 check confirms.
            World.RunUntil(() => !player.isAlive, 5f);
            World.Hold(false);
            Assert.False(player.isAlive);
            Assert.Equal(ObstacleType.Slicer, RunData.Killer);
            Assert.True(player.Lean < 80f);
        }

        [Fact]
        public void ACoinOnTheWayAddsACoin()
        {
            GameplayUI ui = Scene(SausageType.Smoked);
            GameManager.Instance.obstacleTest = ObstacleType.Guillotine;
            // Pickups are forced to coins, and the starting balance is read before the run so the
            // check is relative to it.
            GameManager.Instance.modifierTest = ItemType.Coin;
            int coins = UserState.coins;
            ui.PlaySurvivalClicked();

            // Walking past the first obstacle's coin slots, short of its blade.
            EngineHost.RunSeconds(1.6f);

            // The single coin shows twice: in the run's localCoins and in the saved UserState
            // balance.
            Assert.True(Player.Instance.isAlive);
            Assert.Equal(1, Player.Instance.localCoins);
            Assert.Equal(coins + 1, UserState.coins);
        }

        [Fact]
        public void ABoughtPiggyBankDoublesTheCoinsPickedUp()
        {
            GameplayUI ui = Scene(SausageType.Smoked);
            // With PayForTests on, the purchase completes. One frame lets it take effect before
            // the run starts.
            StandInStore.PayForTests = true;
            PiggyBankManager.Instance.Purchase();
            EngineHost.Frame();
            GameManager.Instance.obstacleTest = ObstacleType.Guillotine;
            GameManager.Instance.modifierTest = ItemType.Coin;
            int coins = UserState.coins;
            ui.PlaySurvivalClicked();

            EngineHost.RunSeconds(1.6f);

            // With the piggy bank bought, the same first-obstacle coin counts as 2 in both the run
            // count and the balance.
            Assert.Equal(2, Player.Instance.localCoins);
            Assert.Equal(coins + 2, UserState.coins);
        }

        [Fact]
        public void TheBunTakesOneStrikeOnly()
        {
            GameplayUI ui = Scene(SausageType.HoneyBun);
            Player player = StandUnderGuillotine(ui);
            // The HoneyBun starts with armor. Since the player stays pinned under the same blade,
            // the first strike only removes the armor and a later one kills.
            Assert.True(player.hasArmor);

            World.RunUntil(() => !player.hasArmor, 4f);
            Assert.False(player.hasArmor);
            Assert.True(player.isAlive);

            // A further 6 s covers the blade's next strike.
            World.RunUntil(() => !player.isAlive, 6f);
            Assert.False(player.isAlive);
        }

        [Fact]
        public void TheWinMarkWinsTheLevel()
        {
            GameplayUI ui = Scene(SausageType.Smoked);
            // God mode is turned on before the level starts, so no obstacle ends the run on the
            // way to the win mark.
            Player.Instance.toggleGodMode();
            // Only level 1 is reached in a fresh game; winning it raises ReachedLevel to 2.
            Assert.Equal(1, GameManager.Instance.ReachedLevel);
            ui.PlayLevelButtonClicked(1);
            EngineHost.RunSeconds(1f);
            Assert.Equal(1, GameManager.Instance.CurrentLevel);

            World.Hold(true);
            // Holding for up to 20 s runs the level through to the win.
            World.RunUntil(() => GameManager.Instance.LastRunWasWin, 20f);
            World.Hold(false);

            Assert.True(GameManager.Instance.LastRunWasWin);
            Assert.True(Player.Instance.WinSequenceActive);
            Assert.Equal(2, GameManager.Instance.ReachedLevel);
        }

        [Fact]
        public void PastX420ADoubleObstacleWithItsPoolInUseSpawnsNothing()
        {
            // StandUnderGuillotine only starts the run here. The player is then moved to x = 500,
            // past the 420 of the test's name.
            Player player = StandUnderGuillotine(Scene(SausageType.Smoked));
            player.transform.position = new Vector3(500f, 0f, 0f);

            // The theme holds three double burners; the spawns past them find none, and a follow-up is drawn about half the time.
            for (int i = 0; i < 20; i++)
                GameManager.Instance.Spawn(ObstacleType.DoubleBurner);
            // Counts by ObstacleParent.type, so only double burners are counted, not the
            // guillotines already on the track. After 20 spawns the count is still 3.
            Assert.Equal(3, Object.FindObjectsOfType<ObstacleParent>().Count(o => o.type == ObstacleType.DoubleBurner));
        }
    }
}
