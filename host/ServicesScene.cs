/*
 * Adds scene 1's store, notification, consent, locale and debug objects to an existing GameplayUI.
 * It reuses UiScene's Child, Add and Filled helpers so objects exist and are wired before they
 * wake. Build runs in a fixed order. It depends on UiScene.BuildManagers having already added a
 * LocalNotificationsManager below the canvas. Each button is a fresh child with an Image and a
 * Button, and its click goes straight to a method of the component it serves.
 */
using System;
using System.Collections.Generic;
using HyperCasual;
using HyperCasual.Locale;
using SausageRun;
using SausageRun.Components.Popups;
using SausageRun.DebugUI;
using SausageRun.LocalNotifications;
using SausageRun.Runtime.DebugUI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DebugLanguageButton = SausageRun.Runtime.DebugLanguageButton;

namespace Host
{
    /// <summary>
    /// Scene 1's money and platform services beside the interface: the store's IAPManager, the A/B
    /// test GameplayUI waits for, the notification defines of UiScene's LocalNotificationsManager
    /// and the handler that shows their callbacks, the golden skins offer, the consent form, the
    /// LocaleManager and the debug panel. Build it after UiScene.Build (ConsentPopup wakes against
    /// the PSDKManager that GameplayUI's Awake makes).
    /// </summary>
    public static class ServicesScene
    {
        public static void Build(GameplayUI ui)
        {
            Transform at = ui.transform;

            // IAPManager gets a root object of its own rather than a place under the canvas.
            new GameObject("IAPManager").AddComponent<IAPManager>();
            ui.CurrentTestData = Resources.Load<ABTestData>("Data/ForceOnlineTest");

            // The search includes inactive children and finds the manager UiScene added; its
            // defines list is replaced by exactly these two loaded assets.
            ui.GetComponentInChildren<LocalNotificationsManager>(true).defines = new List<LocalNotificationDefine>
            {
                Resources.Load<LocalNotificationDefine>("Data/Notifications/EasterEggSkinNotif"),
                Resources.Load<LocalNotificationDefine>("Data/Notifications/GetCoinsNotif")
            };
            LocalNotificationsHandler handler = UiScene.Add<LocalNotificationsHandler>(at, "LocalNotificationsHandler");
            // The popup starts inactive so the handler decides when to show it; its title Text
            // sits on the popup object itself, the message on a child.
            handler.callbackPopup = UiScene.Child(handler.transform, "callbackPopup", false);
            handler.callbackTitle = handler.callbackPopup.AddComponent<Text>();
            handler.callbackMessage = UiScene.Child(handler.callbackPopup.transform, "callbackMessage").AddComponent<Text>();

            // Built inactive with its plain fields already filled, so the popup stays hidden until
            // something activates it.
            GoldenSkinsPurchasePopup golden = UiScene.Filled<GoldenSkinsPurchasePopup>(at, "GoldenSkinsPurchasePopup", false);
            Button(golden.transform, "buyButton", golden.Purchase);
            Button(golden.transform, "closeButton", golden.Cancel);

            ConsentPopup consent = UiScene.Add<ConsentPopup>(at, "ConsentPopup");
            // The form starts inactive; the print snapshot counts the consent popup as open only
            // while this form is active.
            consent.popupObj = UiScene.Child(consent.transform, "form", false);
            Button(consent.popupObj.transform, "acceptButton", consent.OnClickAccept);
            Button(consent.popupObj.transform, "declineButton", consent.OnClickDecline);

            LocaleManager locale = UiScene.Add<LocaleManager>(at, "LocaleManager");
            locale.data = HyperCasual.Locale.GameTextData.Instance;

            BuildDebugPanel(UiScene.Child(at, "DebugUI").transform, ui);
        }

        /// <summary>
        /// The debug panel's buttons; DisableOnRelease hides the panel outside a development build.
        /// </summary>
        private static void BuildDebugPanel(Transform at, GameplayUI ui)
        {
            at.gameObject.AddComponent<DisableOnRelease>();
            Button(at, "godMode", ui.debugGodMode);
            Button(at, "addCoins", ui.debugAddCoins);
            Button(at, "addScore", ui.debugAddScore);
            Button(at, "lockAll", ui.debugLockAll);
            Button(at, "unlockAll", ui.debugUnlockAll);
            Button(at, "resetPlayerPrefs", ui.debugResetPlayerPrefs);
            Button(at, "resetTrial", ui.debugResetTrial);
            // Passing null makes the helper add no listener; the toggle listener is attached here
            // once the ToggleDieHard component exists.
            ToggleDieHard dieHard = Button(at, "dieHard", null).gameObject.AddComponent<ToggleDieHard>();
            dieHard.GetComponent<Button>().onClick.AddListener(dieHard.ForceToggle);
            Button(at, "noBlood", null).gameObject.AddComponent<NoBloodButton>();

            Transform obstacles = UiScene.Child(at, "obstacleTests").transform;
            // One button per obstacle type except None, named after the value and told which type
            // it tests.
            foreach (ObstacleType type in Enum.GetValues(typeof(ObstacleType)))
            {
                if (type != ObstacleType.None)
                {
                    Button(obstacles, type.ToString(), null).gameObject.AddComponent<ObstacleTestButton>().Type = type;
                }
            }
            Transform items = UiScene.Child(at, "itemTests").transform;
            // Item buttons come from Item.modifierList as given, with no None filter.
            foreach (ItemType type in Item.modifierList)
            {
                Button(items, type.ToString(), null).gameObject.AddComponent<ItemTestButton>().Type = type;
            }
            Button theme = Button(at, "themeTest", null);
            // The theme and language buttons each get a Text child for a label.
            UiScene.Child(theme.transform, "Text").AddComponent<Text>();
            theme.gameObject.AddComponent<ThemeTestButton>();
            Button language = Button(at, "language", null);
            UiScene.Child(language.transform, "Text").AddComponent<Text>();
            // The language button's component is also stored on GameplayUI.
            ui.languageButton = language.gameObject.AddComponent<DebugLanguageButton>();
        }

        private static Button Button(Transform parent, string name, UnityAction click)
        {
            // Each call makes a new active child with an Image, even when a sibling already has
            // the same name.
            GameObject go = UiScene.Child(parent, name);
            go.AddComponent<Image>();
            Button button = go.AddComponent<Button>();
            if (click != null)
            {
                button.onClick.AddListener(click);
            }
            return button;
        }
    }
}
