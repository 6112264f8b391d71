/*
 * Adds the skin, sausage and theme shops under the GameplayUI canvas and links them to the main
 * menu. Each shop is a ShopTab that Tab builds hidden. Each then gets one frame per enum value
 * other than None, with selected and unselected tints and buttons wired to the frame's own buy and
 * click methods. The finished tabs are stored on GameplayUI, and each menu button runs an entry
 * action before showing its tab. UiScene.Build must run first so the main-menu button objects
 * exist.
 */
using System;
using SausageRun;
using SausageRun.ShopComponents;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Scene 1's three shops under the GameplayUI canvas: the skin shop with a SkinFrame per
    /// SkinType, the sausage shop with a SausageFrame per SausageType and the theme shop with a
    /// ThemeFrame per ThemeType. Each starts hidden; its main-menu button shows it and its close
    /// button hides it.
    /// </summary>
    public static class ShopScene
    {
        /// <summary>
        /// A warm tint (red 1, green 0.85, blue 0.3, opaque) marks the selected frame; unselected
        /// frames stay white.
        /// </summary>
        private static readonly Color Selected = new Color(1f, 0.85f, 0.3f, 1f);
        private static readonly Color Unselected = Color.white;

        public static void Build(GameplayUI ui)
        {
            Transform at = ui.transform;

            SkinShop skinShop = Tab<SkinShop>(at, "SkinShop");
            foreach (SkinType type in Enum.GetValues(typeof(SkinType)))
            {
                if (type == SkinType.None)
                {
                    continue;
                }
                // Frames are active children of the still hidden tab, so they wake only when the
                // tab first becomes active.
                SkinFrame frame = UiScene.Filled<SkinFrame>(skinShop.transform, "SkinFrame" + type);
                frame.type = type;
                frame.selected = Selected;
                frame.unselected = Unselected;
                // buyButton is reached through its gameObject while equipButton is already an
                // object; an equip click calls OnPointerClick with no event data.
                frame.buyButton.gameObject.AddComponent<Button>().onClick.AddListener(frame.buy);
                frame.equipButton.AddComponent<Button>().onClick.AddListener(() => frame.OnPointerClick(null));
                skinShop.SkinList.Add(frame);
            }

            SausageShop sausageShop = Tab<SausageShop>(at, "SausageShop");
            foreach (SausageType type in Enum.GetValues(typeof(SausageType)))
            {
                if (type == SausageType.None)
                {
                    continue;
                }
                SausageFrame frame = UiScene.Filled<SausageFrame>(sausageShop.transform, "SausageFrame" + type);
                frame.type = type;
                frame.selected = Selected;
                frame.unselected = Unselected;
                frame.buyButton.gameObject.AddComponent<Button>().onClick.AddListener(frame.buy);
                frame.equipButton.AddComponent<Button>().onClick.AddListener(() => frame.OnPointerClick(null));
                sausageShop.SausageList.Add(frame);
            }

            ThemeShop themeShop = Tab<ThemeShop>(at, "ThemeShop");
            foreach (ThemeType type in Enum.GetValues(typeof(ThemeType)))
            {
                if (type == ThemeType.None)
                {
                    continue;
                }
                // Theme frames go under the shop's ContentPanel rather than the tab itself, and
                // have no buy button.
                ThemeFrame frame = UiScene.Filled<ThemeFrame>(themeShop.ContentPanel, "ThemeFrame" + type);
                frame.type = type;
                frame.selected = Selected;
                frame.unselected = Unselected;
                frame.equipButton.AddComponent<Button>().onClick.AddListener(() => frame.OnPointerClick(null));
                themeShop.ThemeList.Add(frame);
            }
            // The theme shop can also be closed through its touch area.
            themeShop.CloseTouchArea.AddComponent<Button>().onClick.AddListener(themeShop.Hide);

            ui.skinShop = skinShop;
            ui.sausageShop = sausageShop;
            ui.themeShop = themeShop;

            MenuButton(ui.mainMenu.SkinShopButton, skinShop, LogDNA.skinShopEntered);
            MenuButton(ui.mainMenu.SausageShopButton, sausageShop, LogDNA.sausageShopEntered);
            // Opening the theme shop first re-activates its close touch area.
            MenuButton(ui.mainMenu.ThemeShopButton, themeShop, () => themeShop.CloseTouchArea.SetActive(true));
        }

        /// <summary>
        /// A hidden tab with its plain fields filled and a close button.
        /// </summary>
        private static T Tab<T>(Transform at, string name) where T : ShopTab
        {
            T tab = UiScene.Filled<T>(at, name, false);
            // The close button is a bare child holding only a Button.
            UiScene.Child(tab.transform, "CloseButton").AddComponent<Button>().onClick.AddListener(tab.Hide);
            return tab;
        }

        private static void MenuButton(GameObject button, ShopTab tab, Action entered)
        {
            // An existing Button is reused so a second one isn't added; the listener runs the
            // entry action before Show.
            Button click = button.GetComponent<Button>();
            if (click == null)
            {
                click = button.AddComponent<Button>();
            }
            click.onClick.AddListener(() =>
            {
                entered();
                tab.Show();
            });
        }
    }
}
