/*
 * Builds scene 1's user interface from code instead of a saved scene. Build creates the canvas
 * inactive and attaches GameplayUI and LanguageManager. Small builders then make each screen's
 * plain data object or component and set by hand the fields the game looks up. Fill supplies every
 * remaining empty Text, Image, Button and similar field through reflection. Child, Add, Filled and
 * LocalText are shared with ServicesScene and ShopScene, and every object they make carries a
 * RectTransform.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Assets.Project.Scripts.Utils.UI;
using HyperCasual.Locale;
using SausageRun;
using SausageRun.Data;
using SausageRun.LocalNotifications;
using SausageRun.Popups;
using SausageRun.PopUps;
using SausageRun.Runtime;
using SausageRun.Scripts.UI;
using SausageRun.Settings;
using SausageRun.ShopComponents;
using SausageRun.UI;
using UnityEngine;
using UnityEngine.UI;
using LanguageType = HyperCasual.Locale.LanguageType;
using TextDisplay = SausageRun.Runtime.TextDisplay;
using TextDisplayPack = SausageRun.Runtime.TextDisplayPack;
using LanguageManager = SausageRun.LanguageManager;

namespace Host
{
    /// <summary>
    /// Scene 1's interface: the GameplayUI canvas with its LanguageManager, every screen and dialog
    /// it holds, and the UI managers the code looks up (timed offer, piggy bank, coin gift, free
    /// coins, notifications, tutorial). Fields the code reads by name are set by hand; the many
    /// plain Text/Image/Button/GameObject fields get an object of their own from Fill.
    /// </summary>
    public static class UiScene
    {
        /// <summary>
        /// Instance fields of any visibility; static fields are never filled.
        /// </summary>
        private const BindingFlags FieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// Builds the canvas inactive, sets every field, then activates it so each Awake sees its
        /// fields set, as a loaded scene does. ShopScene adds the shops afterwards.
        /// </summary>
        public static GameplayUI Build()
        {
            GameObject root = new GameObject("GameplayUI", typeof(RectTransform));
            // Awake doesn't run on components of an inactive object, and every child created below
            // stays inactive in the hierarchy until the root is activated at the end.
            root.SetActive(false);
            Transform t = root.transform;
            root.AddComponent<Canvas>();
            LanguageManager language = root.AddComponent<LanguageManager>();
            GameplayUI ui = root.AddComponent<GameplayUI>();

            // The Prefabs holder stays inactive, so components placed under it never wake from
            // this build.
            Transform prefabs = Child(t, "Prefabs", false).transform;
            ui.psdkManagerPrefab = Child(prefabs, "PSDKManager");
            ui.psdkManagerPrefab.AddComponent<PSDKManager>();
            ui.audioManager = Child(prefabs, "AudioManager");
            AudioManager audio = ui.audioManager.AddComponent<AudioManager>();
            audio.playerAudio = new PlayerAudio();
            audio.obstacleAudio = new ObstacleAudio();
            audio.WaterStepAudio = new List<AudioClip> { null, null };
            audio.uiError = ui.audioManager.AddComponent<AudioSource>();

            ui.sessionState = ScriptableObject.CreateInstance<TabTale.SessionState>();
            // MainMenu, GameOver, HUD and ForegroundUI are plain objects created with new, each
            // filled with children under its own named object.
            ui.mainMenu = BuildMainMenu(Child(t, "MainMenu").transform);
            ui.gameOver = BuildGameOver(Child(t, "GameOver").transform);
            ui.hud = BuildHud(Child(t, "HUD").transform);
            ui.ui = BuildForeground(Child(t, "Dialogs").transform);
            ui.feedbackText = LocalText(t, "feedbackText");
            ui.tutorialManager = Child(t, "TutorialManager").AddComponent<TutorialManager>();
            // Fill skips fields already set, so the hand-set screens and managers above are kept
            // and only the rest get new objects.
            Fill(ui, t);
            // Built after Fill because most of these entries come from the screens' filled fields.
            ui.ElementsToHideForShops = new List<GameObject>
            {
                ui.mainMenu.logo, ui.mainMenu.playButton, ui.mainMenu.levelsHolder, ui.mainMenu.survivalButtonHolder,
                ui.mainMenu.SkinShopButton, ui.mainMenu.SausageShopButton, ui.mainMenu.ThemeShopButton,
                ui.gameOver.playAgainButton, ui.gameOver.levelsButton, ui.gameOver.achievementButton, ui.hud.MenuButton
            };
            Fill(language, t);

            // Runs after the screens so the coin gift manager can take the free coins panel's
            // Animator.
            BuildManagers(t, ui);

            root.SetActive(true);
            return ui;
        }

        private static MainMenu BuildMainMenu(Transform at)
        {
            MainMenu menu = new MainMenu();
            // The trial skin field takes the GameObject of a localised Text, not a bare child.
            menu.trialSkin = LocalText(at, "trialSkin").gameObject;
            Fill(menu, at);
            return menu;
        }

        private static GameOver BuildGameOver(Transform at)
        {
            GameOver gameOver = new GameOver();
            gameOver.nativeCampaignDisplay = Child(at, "nativeCampaignDisplay");
            gameOver.nativeCampaignDisplay.AddComponent<CanvasGroup>();
            // The CanvasGroup is added first so it is already present when NativeCampaignDisplay
            // is added.
            gameOver.nativeCampaignDisplay.AddComponent<NativeCampaignDisplay>();
            Fill(gameOver, at);
            return gameOver;
        }

        private static HUD BuildHud(Transform at)
        {
            HUD hud = new HUD();
            hud.InterstitialTap = Child(at, "InterstitialTap");
            Add<Text>(hud.InterstitialTap.transform, "Text");
            hud.MainMenuDisplay = Child(at, "MainMenuDisplay", false);
            hud.MainMenuDisplay.AddComponent<MainMenuDisplay>();
            hud.levelFrame = Filled<LevelProgressBar>(at, "levelFrame");
            hud.pauseButton = Add<PauseButton>(at, "pauseButton");
            hud.pauseButton.gameObject.AddComponent<Button>();
            hud.AchievementsPopup = Add<AchievementsPopup>(at, "AchievementsPopup", false);
            // The button template is filled and active under the popup's List child, but stays
            // inactive in the hierarchy while the popup is hidden.
            hud.AchievementsPopup.ButtonPrefab = Filled<AchievementButton>(Child(hud.AchievementsPopup.transform, "List").transform, "ButtonPrefab");
            Fill(hud, at);
            return hud;
        }

        private static ForegroundUI BuildForeground(Transform at)
        {
            ForegroundUI f = new ForegroundUI();
            f.coinShop = new CoinShop();
            f.coinShop.window = Filled<CoinShopUI>(at, "coinShop", false);
            // The coin shop's data object is filled against its window, so its created objects sit
            // under the window rather than the dialogs root.
            Fill(f.coinShop, f.coinShop.window.transform);
            f.pausePanel = Filled<PausePanel>(at, "pausePanel", false);
            f.settings = Filled<SettingsUI>(at, "settings", false);
            f.settings.tutorialDialog = Filled<BaseWindow>(at, "tutorialDialog", false);
            SettingsUI settings = f.settings;
            // The listeners ignore the toggle's new value and call the toggle methods, so every
            // change flips the setting once; the toggles come from Filled.
            settings.sfxToggle.onValueChanged.AddListener(on => settings.toggleSFX());
            settings.musicToggle.onValueChanged.AddListener(on => settings.toggleMusic());
            settings.vibrateToggle.onValueChanged.AddListener(on => settings.toggleVibrate());
            f.continueUI = Filled<ContinueUI>(at, "continueUI", false);
            f.levelGameoverDialog = Filled<GameOverUI>(at, "levelGameoverDialog", false);
            f.levelCompleteDialog = Filled<LevelCompleteUI>(at, "levelCompleteDialog", false);
            f.lastLevelDialog = Filled<LastLevelCompleteUI>(at, "lastLevelDialog", false);
            f.levelSelectionPanel = Add<LevelNavigation>(at, "levelSelectionPanel", false);
            f.levelSelectionPanel.gameObject.AddComponent<Animator>();
            Fill(f.levelSelectionPanel, f.levelSelectionPanel.transform);
            // Made after the panel is filled, so the template is parented to ContentPanel as
            // filling leaves it; the template itself starts inactive.
            f.levelSelectionPanel.levelButtonPrefab = Filled<LevelButton>(f.levelSelectionPanel.ContentPanel, "levelButton", false);
            f.airplaneModeDialog = Filled<AirplaneModeWarning>(at, "airplaneModeDialog", false);
            f.connectionErrorDialog = Filled<ConnectionErrorDialog>(at, "connectionErrorDialog", false);
            f.AchievementUnlocked = Add<ChallengeSkinUnlockedPopup>(at, "AchievementUnlocked", false);
            f.AchievementUnlocked.skinNameLocale = Filled<LocaleItem>(f.AchievementUnlocked.transform, "skinName");
            Fill(f.AchievementUnlocked, f.AchievementUnlocked.transform);
            f.warningDialog = Filled<WarningDialog>(at, "warningDialog", false);
            f.shopDialog = Filled<ShopDialog>(at, "shopDialog", false);
            f.trialOverDialog = Filled<TrailOverCoins>(at, "trialOverDialog", false);
            // The length counts every SkinType value, None included, so each sprite array has one
            // null slot per value.
            int skins = Enum.GetValues(typeof(SkinType)).Length;
            f.trialOverDialog.smokedSpriteList = new Sprite[skins];
            f.trialOverDialog.weisswurstSpriteList = new Sprite[skins];
            f.trialOverDialog.blutwurstSpriteList = new Sprite[skins];
            f.rateUsDialog = Filled<RateUsDialog>(at, "rateUsDialog", false);
            f.rateUsDialog.storeUrl = "market://details";
            f.freeCoinsPanel = Filled<FreeCoinsPanel>(at, "freeCoinsPanel", false);
            f.freeCoinsPanel.gameObject.AddComponent<Animator>();
            f.tutorial = new Tutorial();
            // The tutorial's objects are placed under their own tutorial child.
            Fill(f.tutorial, Child(at, "tutorial").transform);
            // ForegroundUI is filled last, so every dialog set above is kept.
            Fill(f, at);
            return f;
        }

        /// <summary>
        /// The managers that hold popups and menu buttons of the canvas.
        /// </summary>
        private static void BuildManagers(Transform at, GameplayUI ui)
        {
            FreeCoinsDisplay freeCoins = Filled<FreeCoinsDisplay>(at, "FreeCoinsDisplay");

            CoinGiftManager gift = Add<CoinGiftManager>(at, "CoinGiftManager");
            // Depends on BuildForeground having added an Animator to the free coins panel.
            gift.Animator = ui.ui.freeCoinsPanel.GetComponent<Animator>();
            gift.NormalCollectionTrigger = "Collect";
            gift.DoubleCollectionTrigger = "CollectDouble";
            gift.OpenBoxNoVideoTrigger = "Open";
            gift.OpenBoxWithVideoTrigger = "OpenWithVideo";

            TimedOfferManager offers = Add<TimedOfferManager>(at, "TimedOfferManager");
            offers.Popup = Add<TimedOfferPopup>(at, "TimedOfferPopup", false);
            // Timer is set and filled before the popup, so the popup's own Fill finds it non-null
            // and leaves it alone; Title and Icon below follow the same order.
            offers.Popup.Timer = new OfferPopupTimer();
            Fill(offers.Popup.Timer, offers.Popup.transform);
            Fill(offers.Popup, offers.Popup.transform);
            offers.Button = Add<OfferMenuButton>(at, "OfferMenuButton");
            // Root is the button's own RectTransform, which Child gives every object it makes.
            offers.Button.Root = offers.Button.GetComponent<RectTransform>();
            offers.Button.Title = new OfferTitle();
            offers.Button.Icon = new OfferButtonIcon();
            Fill(offers.Button.Title, offers.Button.transform);
            Fill(offers.Button.Icon, offers.Button.transform);
            Fill(offers.Button, offers.Button.transform);

            PiggyBankManager piggy = Add<PiggyBankManager>(at, "PiggyBankManager");
            piggy.Popup = Add<PiggyBankPopup>(at, "PiggyBankPopup", false);
            // Reads GameSettings.Instance while building, so the game settings must be available
            // before Build.
            piggy.MenuButtonShowTarget = GameSettings.Instance.PiggyBankSettings.menuButtonShowTarget;
            Fill(piggy, piggy.transform);
            // MenuButton is wired only after Fill, which supplies it when empty.
            piggy.MenuButton.AddComponent<Button>().onClick.AddListener(piggy.OpenPopupFromButton);
            ui.gameOver.achievementButton.AddComponent<Button>().onClick.AddListener(ui.hud.AchievementsPopup.Show);

            // Added last; ServicesScene later finds it among GameplayUI's children to set its
            // notification defines.
            Add<LocalNotificationsManager>(at, "LocalNotificationsManager");
        }

        // ---- generic building ----

        public static GameObject Child(Transform parent, string name, bool active = true)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            // With worldPositionStays false, the child keeps its local layout instead of
            // preserving a world position.
            go.transform.SetParent(parent, false);
            if (!active)
            {
                go.SetActive(false);
            }
            return go;
        }

        public static T Add<T>(Transform parent, string name, bool active = true) where T : Component
        {
            // Created inactive so the component exists before any Awake; with active true, Awake
            // runs inside Add (under an active parent) before the caller sets fields, while false
            // leaves activation to the caller.
            GameObject go = Child(parent, name, false);
            T component = go.AddComponent<T>();
            go.SetActive(active);
            return component;
        }

        /// <summary>
        /// A component whose fields are filled on its own object before it can wake.
        /// </summary>
        public static T Filled<T>(Transform parent, string name, bool active = true) where T : Component
        {
            GameObject go = Child(parent, name, false);
            T component = go.AddComponent<T>();
            // Fill runs while the object is inactive, so Awake sees the filled fields once active
            // is applied.
            Fill(component, go.transform);
            go.SetActive(active);
            return component;
        }

        /// <summary>
        /// A Text the game may reach through its TextDisplayPack: one display per language under it.
        /// </summary>
        public static Text LocalText(Transform parent, string name)
        {
            // The returned Text is on the parent; each LanguageType value adds a child named after
            // it with its own TextDisplay and Text, so three languages give four Text components.
            GameObject go = Child(parent, name);
            Text text = go.AddComponent<Text>();
            go.AddComponent<TextDisplayPack>();
            foreach (LanguageType language in Enum.GetValues(typeof(LanguageType)))
            {
                GameObject variant = Child(go.transform, language.ToString());
                TextDisplay display = variant.AddComponent<TextDisplay>();
                display.Language = language;
                display.Text = variant.AddComponent<Text>();
            }
            return text;
        }

        /// <summary>
        /// Gives every empty serialised field of a plain UI kind an object of its own under at, and
        /// every empty list or array no entries. Fields of the game's own types are left to the caller.
        /// </summary>
        public static void Fill(object target, Transform at)
        {
            // Walks from the concrete type up through its bases, stopping before MonoBehaviour or
            // object so Unity's own fields are never touched; DeclaredOnly visits each field once,
            // at the type that declares it.
            for (Type type = target.GetType(); type != null && type != typeof(MonoBehaviour) && type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(FieldFlags | BindingFlags.DeclaredOnly))
                {
                    // Follows Unity's serialisation rule: public fields and private ones marked
                    // SerializeField are filled; other private fields are skipped.
                    if (!field.IsPublic && !field.IsDefined(typeof(SerializeField), false))
                    {
                        continue;
                    }
                    // Set fields are kept, which lets builders set some fields by hand before
                    // calling Fill.
                    if (field.GetValue(target) != null)
                    {
                        continue;
                    }
                    object value = Make(field.FieldType, field.Name, at);
                    // Fields of other types, for which Make returns null, keep their null.
                    if (value != null)
                    {
                        field.SetValue(target, value);
                    }
                }
            }
        }

        private static object Make(Type type, string name, Transform at)
        {
            // Each created object is a new child of at named after the field, so Fill never shares
            // one object between two fields.
            if (type == typeof(GameObject))
            {
                return Child(at, name);
            }
            if (type == typeof(Text))
            {
                // A Text field gets a full localised Text, and a TextDisplayPack field gets the
                // pack from one.
                return LocalText(at, name);
            }
            if (type == typeof(TextDisplayPack))
            {
                return LocalText(at, name).GetComponent<TextDisplayPack>();
            }
            if (type == typeof(RectTransform))
            {
                return Child(at, name).transform;
            }
            if (type == typeof(Image) || type == typeof(Button) || type == typeof(Toggle) || type == typeof(Animator)
                || type == typeof(CanvasGroup) || type == typeof(ScrollRect) || type == typeof(AudioSource))
            {
                // Each of these component kinds gets a child of its own holding just that
                // component.
                return Child(at, name).AddComponent(type);
            }
            if (type.IsArray)
            {
                // Arrays and Lists become empty, not null, so code iterating them sees no entries.
                return Array.CreateInstance(type.GetElementType(), 0);
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Activator.CreateInstance(type);
            }
            return null;
        }
    }
}
