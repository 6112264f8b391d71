/*
 * Debug tools for the gameplay UI: a HUD hider, an object that exists only in debug builds, and
 * buttons that set test choices. The HUD hider watches GameplayUI's state and fades a CanvasGroup.
 * The item, obstacle and theme buttons write their choice into the GameManager singleton, and the
 * no-blood button flips a static flag. Each button hooks its click handler in Start. The item and
 * obstacle buttons reset every sibling's colour before marking the chosen one, so each parent's
 * buttons behave like one radio group.
 */
using SausageRun.Data;
using SausageRun.Settings;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace SausageRun.Runtime.DebugUI
{
    
    /// <summary>
    /// Keeps the HUD's visibility in step with DebugSettings.hideHUD, acting only when the gameplay
    /// state changes rather than every frame.
    /// </summary>
    public class DebugHideHUD : MonoBehaviour
    {
        private CanvasGroup cg;
        private GameState lastGameState;
        
        private void Awake()
        {
            // In release builds the component switches itself off, so Update never runs and no
            // CanvasGroup is added.
            if (!Debug.isDebugBuild) { this.enabled = false;} else
            {
                // Seeding with Intro means the first Update reacts as soon as GameplayUI reports
                // any other state.
                lastGameState = GameState.Intro;
                // Update relies on this CanvasGroup existing. Its alpha fades this object and all
                // its children together.
                cg = this.gameObject.AddComponent<CanvasGroup>();
            }
        }

        // Update is called once per frame
        void Update()
        {
            if (Debug.isDebugBuild && lastGameState != Singleton<GameplayUI>.Instance.CurrentState)
            {
                lastGameState = Singleton<GameplayUI>.Instance.CurrentState;
                // The hideHUD choice also changes gameplay timing: on each state change the shared
                // game-over delay is set to 4 s if hidden, 1.2 s if not.
                if (DebugSettings.hideHUD)
                {
                    GameSettings.Instance.LevelSettings.gameOverDelay = 4f;
                }
                else
                {
                    GameSettings.Instance.LevelSettings.gameOverDelay = 1.2f;
                }
                switch (Singleton<GameplayUI>.Instance.CurrentState)
                {
                    case GameState.PrePlay:
                    case GameState.InGame:
                    case GameState.GameOver:
                    case GameState.Won:
                        // Only these four states honour hideHUD; Intro and any other state force
                        // the HUD fully visible.
                        cg.alpha = DebugSettings.hideHUD ? 0 : 1;
                        break;
                    default:
                        cg.alpha = 1;
                        break;
                }
            }
        }

        
    }
    /// <summary>
    /// Mirrors Debug.isDebugBuild onto the object's active state at start and each frame.
    /// </summary>
    public class DisableOnRelease : MonoBehaviour
    {
        /// <summary>
        /// Disable the gameobject if it's not a debug build.
        /// </summary>
        public void Awake() { gameObject.SetActive(Debug.isDebugBuild); }
        public void Update() { gameObject.SetActive(Debug.isDebugBuild); }
    }
    public class ItemTestButton : MonoBehaviour
    {
        public ItemType Type;
        public void Start()
        {
            this.GetComponent<Button>().onClick.AddListener(HandleClick);
        }

        void HandleClick()
        {
            SetItemTest(this);
        }

        /// <summary>
        /// All ItemTestButtons under the same parent, inactive ones included, go white first.
        /// Clicking the already selected type clears it to None. Example: if modifierTest is A,
        /// clicking A sets None and leaves A white, while clicking B sets B and paints B yellow.
        /// </summary>
        public void SetItemTest(ItemTestButton sender)
        {
            var allButtons = transform.parent.gameObject.GetComponentsInChildren<ItemTestButton>(true).ToList();
            foreach (var button in allButtons)
            {
                button.GetComponent<Image>().color = Color.white;
            }
            var selectedType = Singleton<GameManager>.Instance.modifierTest;
            var newType = selectedType == sender.Type ? ItemType.None : sender.Type;
            Singleton<GameManager>.Instance.modifierTest = newType;
            sender.GetComponent<Image>().color = newType == ItemType.None ? Color.white : Color.yellow;
        }
    }
    public class NoBloodButton : MonoBehaviour
    {
        /// <summary>
        /// Static, so every NoBloodButton shares one flag; a click flips it for all of them, but
        /// only the clicked button changes colour.
        /// </summary>
        public static bool On { get; private set; }
        public void Start()
        {
            this.GetComponent<Button>().onClick.AddListener(HandleClick);
        }

        void HandleClick()
        {
            On = !On;
            GetComponent<Image>().color = On ? Color.yellow : Color.white;
        }
    }
    public class ObstacleTestButton : MonoBehaviour
    {
        public ObstacleType Type;
        public void Start()
        {
            this.GetComponent<Button>().onClick.AddListener(HandleClick);
        }

        void HandleClick()
        {
            SetObstacleTest(this);
        }

        /// <summary>
        /// Same radio logic as the item buttons, but it writes GameManager.obstacleTest.
        /// </summary>
        public void SetObstacleTest(ObstacleTestButton sender)
        {
            var allButtons = transform.parent.gameObject.GetComponentsInChildren<ObstacleTestButton>(true).ToList();
            foreach (var button in allButtons)
            {
                button.GetComponent<Image>().color = Color.white;
            }
            var selectedType = Singleton<GameManager>.Instance.obstacleTest;
            var newType = selectedType == sender.Type ? ObstacleType.None : sender.Type;
            Singleton<GameManager>.Instance.obstacleTest = newType;
            sender.GetComponent<Image>().color = newType == ObstacleType.None ? Color.white : Color.yellow;
        }
    }
    public class ThemeTestButton : MonoBehaviour
    {
        public ThemeType Type = ThemeType.None;
        // Start is called before the first frame update
        public void Start()
        {
            this.GetComponent<Button>().onClick.AddListener(HandleClick);
        }

        void HandleClick()
        {
            SetThemeTestMod(this);
        }
        /// <summary>
        /// Each click advances this button's Type, pushes it to GameManager.themeModifier and
        /// relabels the child Text.
        /// </summary>
        public void SetThemeTestMod(ThemeTestButton sender)
        {
            Type = FindNextThemeType();
            Singleton<GameManager>.Instance.themeModifier = Type;
            sender.GetComponentInChildren<Text>(true).text = "Theme " + Type.ToString();            
        }

        ThemeType FindNextThemeType()
        {
            var enums = System.Enum.GetValues(typeof(ThemeType));
            var themes = new List<ThemeType>();
            foreach (var item in enums)
            {
                themes.Add((ThemeType)item);
            }
            // The enum's integer value is used as its list position, which lines up only when
            // ThemeType values run 0, 1, 2… in declaration order.
            int currentIndex = (int)Type;
            // With three values, index 2 gives (2+1) % 3 = 0, wrapping back to the first.
            int nextIndex = (currentIndex + 1) % themes.Count;
            return themes[nextIndex];
        }

    }

}
