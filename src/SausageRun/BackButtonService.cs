/*
 * Routes Escape key presses (the Android back button) to three consumers in order. The PSDK layer
 * gets the first chance, then the registered handlers from newest to oldest, and finally the app
 * default, which pauses a live run or quits on Android. OnEnable replaces the handler list, so
 * handlers registered before a disable and re-enable are dropped.
 */
using System.Collections.Generic;
using SausageRun.Data;
using TabTale;
using TabTale.Plugins.PSDK;
using UnityEngine;
using UnityEngine.EventSystems;

namespace SausageRun
{
    public class BackButtonService : SingletonBehaviour<BackButtonService>
    {
        private List<IBackButtonHandler> _backButtonHandlers;

        private void OnEnable()
        {
            _backButtonHandlers = new List<IBackButtonHandler>();
        }

        public static void Register(IBackButtonHandler handler)
        {
            // A duplicate only triggers a warning and is still added, so a handler can appear
            // twice and then needs two Unregister calls.
            if (Instance._backButtonHandlers.Contains(handler))
            {
                Debug.LogWarning(handler + " already contained in back button handler list");
            }
            Instance._backButtonHandlers.Add(handler);
        }

        public static void Unregister(IBackButtonHandler handler)
        {
            // Removes the first matching entry; a handler that is not in the list is ignored.
            Instance._backButtonHandlers.Remove(handler);
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Show ad or whatsoever.
                Debug.Log("===Back Button pressed");
                // A true result means PSDK handled the press, so neither the UI handlers nor the
                // app default run.
                if (PSDKMgr.Instance.OnBackPressed())
                {
                    Debug.Log("===PSDKMgr.Instance.OnBackPressed consumed the event");
                    return;
                }
                // Handle from top most to below ui.
                if (ProcessBackButtonHandlers())
                {
                    return;
                }
                // Handle game back button push
                ProcessAppBackButton();
            }
        }
        private void ProcessAppBackButton()
        {
            // Pausing applies only mid-run with a live, active player. During the tutorial the
            // press is ignored, and at timeScale 0 the game is already paused.
            if (GameplayUI.Instance.CurrentState == GameState.InGame && Player.Instance.isAlive &&
                    Player.Instance.isActive)
            {
                Debug.Log("===set pause");
                if (UserState.isTutorialEnabled)
                {
                    return;
                }

                if (Time.timeScale > 0)
                {
                    GameplayUI.Instance.pause();
                }
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                Debug.Log("===quit");
                // Outside a live run, Android quits the app; on other platforms the press does
                // nothing.
                Application.Quit();
            }
        }

        private bool ProcessBackButtonHandlers()
        {
            // Walks backwards so the most recently registered handler, the topmost UI, is asked
            // first; the first handler returning true stops the walk.
            for (int i = _backButtonHandlers.Count - 1; i >= 0; i--)
            {
                var handler = _backButtonHandlers[i];
                var consumed = handler.HandleBackButton();
                if (consumed)
                {
                    return true;
                }
            }
            Debug.Log("===processBackButton");
            return false;
        }
    }
}
