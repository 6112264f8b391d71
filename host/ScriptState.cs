/*
 * Writes a text snapshot of the running game for the host's print command, and registers itself
 * once through a static field. PrintGame reads singletons such as GameplayUI, Player and
 * GameManager, plus objects found in the scene, and writes one labelled line per topic. The
 * player, level, debug, warning, achievement and sausage lines appear only when their source
 * exists or is active. OpenWindows and Shown gather the visible windows into one list printed on a
 * single line. On and F keep booleans and floats in a fixed, culture-independent form.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using SausageRun;
using SausageRun.Runtime;
using SausageRun.ShopComponents;
using SausageRun.UI;
using UnityEngine;

namespace Host
{
    // The game's state for `print`: screens, score, coins, player, level, items, open windows and the sausage shop's names.
    public static partial class Script
    {
        /// <summary>
        /// Calling AddPrinter from a static field initializer registers PrintGame when Script's
        /// static fields are initialised, with no explicit setup call.
        /// </summary>
        private static readonly bool gameState = AddPrinter(PrintGame);

        private static void PrintGame(TextWriter w)
        {
            GameplayUI ui = GameplayUI.Instance;
            // Without the interface no line is written at all, not even score or settings.
            if (ui == null)
                return;
            w.WriteLine("state: " + ui.CurrentState + " ui " + ui.uiState + " timeScale " + F(Time.timeScale));
            w.WriteLine("score: " + F(UserState.score) + " best " + UserState.bestScore + " coins " + UserState.coins);
            Player player = Player.Instance;
            if (player != null)
            {
                Vector3 p = player.transform.position;
                // Alive or dead is always printed; the other flags appear only when true, so an
                // ordinary running player reads "alive running".
                w.WriteLine("player: x " + F(p.x) + " y " + F(p.y) + (player.isAlive ? " alive" : " dead")
                    + (player.IsRunning ? " running" : "") + (player.isGodMode ? " god" : "") + (player.hasArmor ? " bun" : "")
                    + (player.isFridgeActive ? " fridge" : "") + (player.isScaleActive ? " scaled" : "") + " coins " + player.localCoins
                    + " lean " + F(player.Lean));
            }
            GameManager game = GameManager.Instance;
            // The numeric level is printed only outside endless mode.
            if (game != null)
                w.WriteLine("level: " + (game.IsRunEndless ? "endless" : game.CurrentLevel.ToString()) + " reached " + game.ReachedLevel
                    + (game.LastRunWasWin ? " won" : ""));
            // Printed only while at least one test override differs from None.
            if (game != null && (game.obstacleTest != ObstacleType.None || game.modifierTest != ItemType.None || game.themeModifier != ThemeType.None))
                w.WriteLine("debug: obstacle " + game.obstacleTest + " item " + game.modifierTest + " theme " + game.themeModifier);
            w.WriteLine("items: skin " + ItemManager.CurrentSkinType + " sausage " + ItemManager.CurrentSausageType
                + (game != null ? " theme " + game.EndlessThemeType : "") + " language " + ui.Language);
            List<string> windows = OpenWindows();
            // The tutorial counts as open when its parent object is active in the hierarchy; Shown
            // ignores null objects.
            Shown(windows, ui.ui.tutorial.parent, "tutorial");
            Shown(windows, ui.hud.InterstitialTap, "interstitialTap");
            Shown(windows, ui.mainMenu.trialButton, "trialOffer");
            Shown(windows, ui.ui.loadingIndicator, "loading");
            Shown(windows, ui.ui.settings.privacySettingsObj, "privacySettings");
            LocalNotificationsHandler notifications = UnityEngine.Object.FindObjectOfType<LocalNotificationsHandler>();
            // A visible notification popup is listed with its title text in quotes.
            if (notifications != null && notifications.callbackPopup.activeInHierarchy)
                windows.Add("notification \"" + notifications.callbackTitle.text + "\"");
            w.WriteLine("windows: " + string.Join(", ", windows));
            if (ui.ui.warningDialog.gameObject.activeInHierarchy)
                w.WriteLine("warning: " + ui.ui.warningDialog.message.text);
            foreach (AchievementButton row in UnityEngine.Object.FindObjectsOfType<AchievementButton>())
                w.WriteLine("achievement " + row.name + ": " + row.AchievementTextDisplay.text + " " + row.CounterText.text);
            List<string> sausages = new List<string>();
            // Each frame's name is read from the language display its TextDisplayPack currently
            // picks; with no SausageFrame in the scene the sausages line is left out.
            foreach (SausageFrame frame in UnityEngine.Object.FindObjectsOfType<SausageFrame>())
                sausages.Add(frame.nameText.GetComponent<TextDisplayPack>().GetCurrent().text);
            if (sausages.Count > 0)
                w.WriteLine("sausages: " + string.Join(", ", sausages) + " selected " + ui.sausageShop.SelectedText.text);
            w.WriteLine("settings: sound " + On(AudioManager.isSoundEnabled) + " music " + On(AudioManager.isMusicEnabled)
                + " vibrate " + On(UserState.isVibrateEnabled) + " tutorial " + On(UserState.isTutorialEnabled));
            w.WriteLine("net: " + Application.internetReachability);
        }

        // Active dialogs, popups, panels and shop tabs, by object name (the consent popup by its form).
        private static List<string> OpenWindows()
        {
            // FindObjectsOfType returns only active objects by default, so inactive windows never
            // appear here. Names keep discovery order, and an object carrying several matching
            // components is listed once.
            List<string> names = new List<string>();
            foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)))
            {
                string type = o.GetType().Name;
                ConsentPopup consent = o as ConsentPopup;
                // A ConsentPopup is judged only by whether its form is active, so it never reaches
                // the name tests even though its type ends in Popup.
                if (consent != null ? consent.popupObj.activeInHierarchy : o is BaseWindow || o is ShopTab || o is IBackButtonHandler
                    || type.EndsWith("Popup", StringComparison.Ordinal) || type.EndsWith("Panel", StringComparison.Ordinal)
                    || type.EndsWith("Dialog", StringComparison.Ordinal))
                {
                    string name = ((Component)o).gameObject.name;
                    if (!names.Contains(name))
                        names.Add(name);
                }
            }
            return names;
        }

        private static void Shown(List<string> names, GameObject go, string name)
        {
            if (go != null && go.activeInHierarchy)
                names.Add(name);
        }

        private static string On(bool on)
        {
            return on ? "on" : "off";
        }

        private static string F(float value)
        {
            // Rounds to at most two decimals and drops trailing zeros: 3.14159 prints "3.14", 2.5
            // prints "2.5" and 1 prints "1"; the invariant culture keeps the decimal point a dot.
            return value.ToString("0.##", CultureInfo.InvariantCulture);
        }
    }
}
