/*
 * Project-wide settings asset gathering tuning values and grouped settings objects, reached
 * through a lazily loaded static Instance.
 */
using UnityEngine;

namespace SausageRun.Settings
{
    [CreateAssetMenu]
    public class GameSettings : ScriptableObject
    {
        public float achievementPopupTime = 105;
        public int trialCooldown = 25;
        public bool adjustResolution = true;
        public bool useResourceBundles = true;
        public CameraSettings CameraSettings;
        public PiggyBankSettings PiggyBankSettings;
        public OfferMenuButtonSettings OffsetMenuSettings;
        public FreeCoinsSettings FreeCoinsSettings;
        public UISettings UISettings;
        public StatisticsSettings StatisticsSettings;
        public LevelSettings LevelSettings;
        public DebugSettings DebugSettings;

        private static GameSettings _instance;
        public static GameSettings Instance
        {
            get
            {
                // Loads from the Resources path GameSettings on first access. If the asset is
                // missing, the result stays null and each later access retries the load.
                if (_instance == null)
                {
                    _instance = Resources.Load<GameSettings>("GameSettings");
                }
                return _instance;
            }
        }
    }
}
