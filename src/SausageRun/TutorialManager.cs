/*
 * Runs the first-run tutorial as a state machine. openTutorial sets up the camera, HUD and first
 * prompt. Repeated HandleTutorial calls then move from waiting for a touch, through two timed
 * prompts, to a single spawned saw the player must reach. Each visible change runs as a MEC
 * coroutine tagged with guid, and the tutorial UI fades in and out through LeanTween value tweens.
 * Reaching the saw starts normal obstacles and turns the tutorial flag off; ResetTutorial returns
 * to the first stage.
 */
using System.Collections.Generic;
using MovementEffects;
using SausageRun.Runtime;
using UnityEngine;
using UnityEngine.UI;

namespace SausageRun {
    public class TutorialManager : BaseBehavior {

        /// <summary>
        /// Found once in Awake; the ui and hud shortcuts read through it, so they fail if the scene
        /// has no GameplayUI.
        /// </summary>
        GameplayUI gameplayUI;
        /// <summary>
        /// Stage 0 waits for a touch, stages 1 and 2 are timed prompts, and stage 3 waits for the
        /// saw's x. At stage 4 HandleTutorial does nothing.
        /// </summary>
        int tutorialStep;
        /// <summary>
        /// Seconds left in the current timed stage, reduced by Time.deltaTime on each call.
        /// </summary>
        float tutorialTimer;
        /// <summary>
        /// World x the player must reach in stage 3, equal to the position where the saw was
        /// spawned.
        /// </summary>
        float tutorialDistance;

        ForegroundUI ui {
            get { return gameplayUI.ui; }
        }
        HUD hud {
            get { return gameplayUI.hud; }
        }

        void Awake() {
            gameplayUI = FindObjectOfType<GameplayUI>();
        }

        public void HandleTutorial() {
            Player player = Player.Instance;

            switch (tutorialStep) {
                case 0:
                    // if the player sees the message, then he triggered the run with a touch.
                    if (player.GetTouch()) {
                        // The intro coroutine locked movement; the first touch unlocks it and
                        // starts a 1.6 second wait.
                        player.lockMovement = false;
                        tutorialStep = 1;
                        tutorialTimer = 1.6f;
                    }
                    break;
                case 1:
                    if (tutorialTimer > 0) {
                        // Counts down across calls; at 60 fps the 1.6 s wait lasts about 96 calls.
                        tutorialTimer -= Time.deltaTime;
                    } else {
                        tutorialStep = 2;
                        openStep02();
                        tutorialTimer = 3f;
                    }
                    break;
                case 2:
                    if (tutorialTimer > 0) {
                        tutorialTimer -= Time.deltaTime;
                    } else {
                        tutorialStep = 3;
                        closeStep02();

                        // Sets the next obstacle position 24 units ahead of the player before
                        // Spawn is called, and keeps that x as the stage 3 finish line.
                        Singleton<GameManager>.Instance.NextObstaclePosition = player.transform.position.x + 24f;
                        tutorialDistance = Singleton<GameManager>.Instance.NextObstaclePosition;

                        Singleton<GameManager>.Instance.Spawn(ObstacleType.VerticalSaw);
                    }
                    break;
                case 3:
                    // Reaching the saw's x ends the tutorial, hands spawning back to
                    // startObstacles and stores the tutorial as done, so later runs skip it.
                    if (player.transform.position.x >= tutorialDistance) {
                        closeTutorial();
                        tutorialStep = 4;
                        Singleton<GameManager>.Instance.startObstacles();

                        UserState.isTutorialEnabled = false;
                    }
                    break;
            }
        }

        public void openTutorial(float delay) {
            // Runs under this behaviour's guid tag, like every coroutine started here.
            Timing.RunCoroutine(_tutorial(delay), guid);
        }
        void openStep02() {
            Timing.RunCoroutine(_tutorialStep02(), guid);
        }
        void closeStep02() {
            Timing.RunCoroutine(_closeStep02(), guid);
        }
        void closeTutorial() {
            Timing.RunCoroutine(_closeTutorial(), guid);
        }

        /// <summary>
        /// Only the alpha channel changes, so the fade image keeps its RGB; the LeanTween value
        /// tweens call this with values between 0 and 1.
        /// </summary>
        public void setTutorialFade(float val) {
            Color color = ui.tutorial.fade.color;
            color.a = val;
            ui.tutorial.fade.color = color;
        }
        void setTutorialStep01(float val) {
            ui.tutorial.step01.alpha = val;
        }
        void setTutorialStep02(float val) {
            ui.tutorial.step02.alpha = val;
        }

        IEnumerator<float> _tutorial(float delay) {
            gameplayUI.NotifyPlayStarting();

            // With a delay, the player object is hidden after the wait and one frame passes before
            // the overlay is set up; with zero delay, setup starts at once.
            if (0 < delay) {
                yield return Timing.WaitForSeconds(delay);
                Player.Instance.gameObject.SetActiveCustom(false);
                yield return 0f;
            }

            // All three alphas start at 0, so the fades below begin from invisible.
            ui.tutorial.parent.SetActiveCustom(true);

            setTutorialFade(0f);
            setTutorialStep01(0f);
            setTutorialStep02(0f);

            gameplayUI.ResetGame();

            // The lock is set after ResetGame, and stage 0 releases it on the first touch.
            Player.Instance.lockMovement = true;
            hud.coinsButton.interactable = false;

            // Moves the camera to (0, 4.3, -10) and tweens its orthographic size from 7.2 to 12,
            // both over 0.3 s.
            LeanTween.moveLocal(CameraManager.Instance.mainCamera.gameObject, new Vector3(0f, 4.3f, -10f), 0.3f).setEaseOutQuad();
            LeanTween.value(CameraManager.Instance.mainCamera.gameObject, gameplayUI.setOrthoSize, 7.2f, 12f, 0.3f).setEaseOutQuad();

            MoveUI.HideForPlay(gameplayUI);

            FreeCoinsDisplay.Instance.Hide();
            FreeCoinsDisplay.Instance.HideShopIcon();

            yield return Timing.WaitForSeconds(0.2f);

            LeanTween.value(gameObject, setTutorialFade, 0f, 1f, 0.3f);

            LeanTween.value(gameObject, setTutorialStep01, 0f, 1f, 0.3f);

            // Touch blocking is lifted 0.4 s after the fades begin, just after the 0.3 s tweens
            // finish.
            yield return Timing.WaitForSeconds(0.4f);
            Singleton<GameplayUI>.Instance.TouchBlock.SetActive(false);
            Player.Instance.resetColor();
        }

        IEnumerator<float> _tutorialStep02() {
            LogDNA.tutorialStepCompleted(1, "Start Running");
            // Step 1 fades out first, and step 2 starts fading in 0.6 s later, leaving a short gap
            // between the prompts.
            LeanTween.value(gameObject, setTutorialStep01, 1f, 0f, 0.3f);

            yield return Timing.WaitForSeconds(0.6f);

            LeanTween.value(gameObject, setTutorialStep02, 0f, 1f, 0.3f);
        }

        IEnumerator<float> _closeStep02() {
            LogDNA.tutorialStepCompleted(2, "Slow Down");

            // The fade and step 2 go out together; the parent is disabled 0.4 s later, after the
            // 0.3 s tweens have ended.
            LeanTween.value(gameObject, setTutorialFade, 1f, 0f, 0.3f);

            LeanTween.value(gameObject, setTutorialStep02, 1f, 0f, 0.3f);

            yield return Timing.WaitForSeconds(0.4f);

            ui.tutorial.parent.SetActiveCustom(false);
        }

        IEnumerator<float> _closeTutorial() {
            LogDNA.tutorialStepCompleted(3, "Pass Obstacle");
            // Records the tutorial's end as a started run and logs a mission start, because play
            // continues straight from the tutorial.
            RunCounter.OnRunStarted();
            LogDNA.LastMissionStart = MissionStart.New;
            LogDNA.missionStarted(MissionTutorial.NotIncluded);

            hud.coinsButton.interactable = false;
            FreeCoinsDisplay.Instance.ShowShopIcon();

            gameplayUI.TogglePauseButton(true, true);
            hud.scoreFrame.gameObject.SetActiveCustom(true);

            // Tweens the score frame to Vector3.zero with an overshooting ease.
            LeanTween.move(hud.scoreFrame, Vector3.zero, 0.3f).setEaseOutBack();

            yield return Timing.WaitForSeconds(0.4f);
        }

        public void ResetTutorial() {
            // tutorialTimer is left as is, because stage 0 never reads it and sets it again when
            // it advances.
            tutorialStep = 0;
            tutorialDistance = 0f;
        }

    }
}
