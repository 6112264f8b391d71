/*
 * Holds the game's fixed strings as constants and string tables, along with helpers that build
 * keys, names, prices, paths and timer text from them. The three arrays are indexed by casting an
 * enum to int, so their order must follow the order of AchievementType, ObstacleType and SkinType.
 * GetSausageName and GetSausagePrice read from SausageData. GetAchievementKey maps each
 * achievement to its Play Games id and throws for any value it does not list.
 */
using System;
using SausageRun;
using SausageRun.Data;

/// <summary>
/// The game's fixed strings: pref keys (plain names), ad locations, animator parameters, formats,
/// pool categories, resource paths and store ids.
/// </summary>
public static class StringHelper
{
    // Settings and progress keys.
    public const string isVibrateEnabled = "isVibrateEnabled";
    public const string isTutorialEnabled = "isTutorialEnabled";
    public const string showRateUs = "showRateUs";
    public const string rateUsCount = "rateUsCount";
    public const string firstRunCount = "firstRunCount";
    public const string firstPlay = "firstPlay";
    public const string freeCoinsShop = "freeCoinsShop";
    public const string freeCoinsCooldown = "freeCoinsCooldown";
    public const string loginLeaderboards = "loginLeaderboards";
    public const string totalCoins = "totalCoins";
    public const string bestScore = "bestScore";
    public const string bestScorePosition = "bestScorePosition";
    public const string dayBestScore = "dayBestScore";
    public const string lastBestScore = "lastBestScore";
    public const string musicEnabled = "musicEnabled";
    public const string soundEffectsEnabled = "soundEffectsEnabled";
    public const string noAds = "noAds";
    public const string accumulatedTime = "accumulatedTime";
    public const string selectedType = "selectedType";
    public const string selectedSkin = "selectedSkin";
    public const string trialSkin = "trialSkin";
    public const string lastSkin = "lastSkin";
    public const string lastTrialSkin = "lastTrialSkin";
    public const string trialCount = "trialCount";
    public const string trialCooldown = "trialCooldown";

    // Ad locations.
    public const string fail = "fail";
    public const string postLevel = "postLevel";
    public const string preLevel = "preLevel";
    public const string backToMainMenu = "backToMainMenu";
    public const string retry = "retry";

    // Animator triggers and parameters.
    public const string highlight = "Highlight";
    /// <summary>
    /// SkinFrame.refresh resets both triggers and then sets only one of them, so a tile never has
    /// Highlight and Reset pending at once.
    /// </summary>
    public const string reset = "Reset";
    public const string play = "Play";
    public const string close = "Close";
    public const string newBest = "NewBest";
    public const string speed = "Speed";

    // Formats.
    public const string simple = "{0}";
    /// <summary>
    /// Both formats are "{0}", so string.Format with either one gives the plain value text; for
    /// example string.Format(simple, 250) gives "250".
    /// </summary>
    public const string timer = "{0}";

    // Scene and pool categories.
    public const string gameplay = "Gameplay";
    public const string items = "Items";
    public const string particles = "Particles";
    public const string playerDeaths = "PlayerDeaths";

    // Store ids: the product ids IAPManager registers.
    public const string iap_smallCoinPack = "small_coin_pack";
    public const string iap_bigCoinPack = "big_coin_pack";

    // Skin resources: sizes and body parts.
    public const string small = "small";
    public const string medium = "medium";
    public const string large = "large";
    public const string torso = "torso";
    public const string hat = "hat";
    public const string head = "head";
    public const string arms = "arms";
    public const string belt = "belt";
    public const string legs = "legs";

    /// <summary>
    /// Reported progress per achievement, indexed by (int)AchievementType.
    /// </summary>
    public static readonly string[] achievementResultKeys = new string[]
    {
        "resultReset",
        "resultSurvivor",
        "resultWalkingDead",
        "resultSausageParty",
        "resultShopper",
        "resultHoarder",
        "resultCollector",
        "resultRoi",
        "resultCardio",
        "resultDieHard",
        "resultBarbecue",
        "resultShortRun",
        "resultLongDistance",
        "resultOverAchiever"
    };

    /// <summary>
    /// Died-to flags for DIE_HARD, indexed by (int)ObstacleType.
    /// </summary>
    public static readonly string[] achievObstacleKeys = new string[]
    {
        "achievGuillotine",
        "achievDoubleGuillotine",
        "achievTripleGuillotine",
        "achievSlicer",
        "achievVerticalSaw",
        "achievInvertedVerticalSaw",
        "achievDicer",
        "achievDoubleVerticalSaw",
        "achievInvertedDoubleVerticalSaw",
        "achievBurner",
        "achievDoubleBurner",
        "achievTripleBurner",
        "achievHammer",
        "achievRotatingKnives",
        "achievHook",
        "achievCat",
        "achievSink",
        "achievSink3",
        "achievSink4",
        "achievSink5",
        "achievSink6"
    };

    /// <summary>
    /// Died-as flags for BARBECUE, indexed by (int)SkinType: the first skins, Default to Ghost.
    /// </summary>
    private static readonly string[] achievSkinKeys = new string[]
    {
        "achievSkinDefault",
        "achievSkinNinja",
        "achievSkinFitness",
        "achievSkinPotatoHead",
        "achievSkinBusiness",
        "achievSkinBacon",
        "achievSkinCarrot",
        "achievSkinCowboy",
        "achievSkinKnight",
        "achievSkinPlumber",
        "achievSkinRobot",
        "achievSkinSkeleton",
        "achievSkinZombie",
        "achievSkinChocolate",
        "achievSkinViking",
        "achievSkinGhost"
    };

    /// <summary>
    /// Returns 16, one entry for each skin from Default to Ghost; skins past Ghost have no died-as
    /// flag.
    /// </summary>
    public static int AchievSkinKeyCount()
    {
        return achievSkinKeys.Length;
    }

    /// <summary>
    /// Null for a skin without a flag.
    /// </summary>
    public static string GetAchievSkinKey(SkinType type)
    {
        // A negative value, or one of 16 or above, returns null instead of throwing, so callers
        // must handle null.
        int index = (int) type;
        return index >= 0 && index < achievSkinKeys.Length ? achievSkinKeys[index] : null;
    }

    public static string GetAchievementResultKey(AchievementType type)
    {
        // There is no bounds check: a value outside the 14 entries throws
        // IndexOutOfRangeException. Index 0 is "resultReset".
        return achievementResultKeys[(int) type];
    }

    /// <summary>
    /// The Play Games id of the achievement; its running total is also saved under it.
    /// </summary>
    public static string GetAchievementKey(AchievementType type)
    {
        // Thirteen types have a case here. Any value without a case falls out of the switch to the
        // throw below.
        switch (type)
        {
            case AchievementType.SURVIVOR: return GPGSIds.achievement_survivor;
            case AchievementType.WALKING_DEAD: return GPGSIds.achievement_the_walking_dead;
            case AchievementType.SAUSAGE_PARTY: return GPGSIds.achievement_sausage_party;
            case AchievementType.SHOPPER: return GPGSIds.achievement_shopper;
            case AchievementType.HOARDER: return GPGSIds.achievement_hoarder;
            case AchievementType.COLLECTOR: return GPGSIds.achievement_collector;
            case AchievementType.ROI: return GPGSIds.achievement_return_on_investment;
            case AchievementType.CARDIO: return GPGSIds.achievement_cardio;
            case AchievementType.DIE_HARD: return GPGSIds.achievement_die_hard;
            case AchievementType.BARBECUE: return GPGSIds.achievement_barbecue;
            case AchievementType.SHORT_RUN: return GPGSIds.achievement_short_run;
            case AchievementType.LONG_DISTANCE: return GPGSIds.achievement_long_distance;
            case AchievementType.OVER_ACHIEVER: return GPGSIds.achievement_overachiever;
        }
        throw new ArgumentException("no achievement id for " + type);
    }

    public static string GetSausageKey(SausageType type)
    {
        // Concatenating the enum uses its name, so a defined value gives "sausage" plus that name.
        // A value that is not defined gives its number instead.
        return "sausage" + type;
    }

    public static string GetSkinKey(SkinType type)
    {
        // For example, SkinType.Ninja gives "skinNinja".
        return "skin" + type;
    }

    public static string GetSausageName(SausageType type)
    {
        // Reads the display name from SausageData in the current language.
        return SausageData.Instance.GetInfo(type).DisplayName.GetCurrent();
    }

    /// <summary>
    /// Coins a sausage costs, from the sausage data.
    /// </summary>
    public static int GetSausagePrice(SausageType type)
    {
        // ShopDialog's Cost uses this value as the coin price of a sausage.
        return SausageData.Instance.GetInfo(type).Cost;
    }

    /// <summary>
    /// Resource path of a skin's part, e.g. "Skins/Ninja/medium/hat"; an empty size leaves the
    /// size folder out.
    /// </summary>
    public static string GetSkinResourceFolder(SkinType type, string size, string part)
    {
        // For example, (Ninja, null, "hat") gives "Skins/Ninja/hat", and (Ninja, "medium", "hat")
        // gives "Skins/Ninja/medium/hat".
        string folder = string.IsNullOrEmpty(size) ? "Skins/" + type : "Skins/" + type + "/" + size;
        return folder + "/" + part;
    }

    /// <summary>
    /// Countdown text "hh:mm:ss", hours counting whole days too.
    /// </summary>
    public static string GenerateTimeMask(TimeSpan time)
    {
        // TotalHours is truncated by the int cast, so 1 day 2 h 5 m 7 s gives 26.085…, which
        // becomes "26:05:07". "00" sets a minimum width only, so 100 hours or more prints three
        // digits.
        return string.Format("{0:00}:{1:00}:{2:00}", (int) time.TotalHours, time.Minutes, time.Seconds);
    }
}
