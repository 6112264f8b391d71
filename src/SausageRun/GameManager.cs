/*
 * Streams a side-scrolling run along the x axis. It keeps pooled props, coloured floor platforms
 * and obstacles for each theme and moves them out ahead of the player. Start builds the prop and
 * platform pools, selects level 0 and resets the scene; reset(true) builds the obstacle pools once
 * and seeds the first obstacles. Each OnUpdate call tops up props to 100 units and tiles to 50
 * units ahead of the player, then drains the wave queue of obstacle types and refills it from
 * endless difficulty tables or level segment data. Every pool is indexed first by (int)themeType,
 * so spawning and despawning only touch the current theme, and level progress is kept in
 * PlayerPrefs.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.CoreGameKit;
using SausageRun.Data;
using Assets.Project.Scripts.Utils;

namespace SausageRun
{
	/// <summary>
	/// The spawning code compares several x frontiers (length, propsLength, NextObstaclePosition,
	/// coinLength, modLength) with the player's position; reset, revive and startObstacles set them
	/// again from the player's current x.
	/// </summary>
	public class GameManager : Singleton<GameManager>
	{
		// These levels will be used in non-endless mode
		public LevelsData levelsData;

		/// <summary>
		/// Static, so every instance shares it; Start clears it so that a new manager rebuilds its
		/// obstacle pools on its first setupObstacles call.
		/// </summary>
		private static bool obstacleLoaded = false;

		/// <summary>
		/// Instantiated and kept across scene loads by setupObstacles when no ParticleManager
		/// singleton exists yet.
		/// </summary>
		public GameObject managerPrefab;
		/// <summary>
		/// A single marker that SpawnTiles moves to each point where the platform colour changes.
		/// </summary>
		public GameObject div;
		/// <summary>
		/// Indexed by theme; ResetProps activates only the entry whose index equals (int)themeType.
		/// </summary>
		public GameObject[] themeDivRoot;
		/// <summary>
		/// Must hold one entry per theme index 0 to 2; Start makes three copies of each.
		/// </summary>
		[Header("Props")]
		public GameObject[] propsPrefab;
		[Header("Tiles")]
		public GameObject[] bluePlatformPrefab;
		public GameObject[] brownPlatformPrefab;
		public GameObject[] pinkPlatformPrefab;
		public GameObject[] purplePlatformPrefab;
		/// <summary>
		/// generateObstacleParents reads each obstacle array at indices 0 to 2; a null entry leaves
		/// that theme's pool slots empty.
		/// </summary>
		[Header("Obstacles")]
		public GameObject[] guillotinePrefab;
		public GameObject[] doubleGuillotinePrefab;
		public GameObject[] tripleGuillotinePrefab;
		public GameObject[] slicerPrefab;
		public GameObject[] verticalSawPrefab;
		public GameObject[] invertedVerticalSawPrefab;
		public GameObject[] dicerPrefab;
		public GameObject[] doubleVerticalSawPrefab;
		public GameObject[] invertedDoubleVerticalSawPrefab;
		public GameObject[] burnerPrefab;
		public GameObject[] doubleBurnerPrefab;
		public GameObject[] tripleBurnerPrefab;
		public GameObject[] hammerPrefab;
		public GameObject[] rotatingKnivesPrefab;
		public GameObject[] hookPrefab;
		public GameObject[] catPrefab;
		public GameObject[] sink3Prefab;
		public GameObject[] sink4Prefab;
		public GameObject[] sink5Prefab;
		public GameObject[] sink6Prefab;

		/// <summary>
		/// Kept at winMarkHideSpot until AttempObstacleSpawn places it at the level end in a
		/// non-endless run.
		/// </summary>
		public GameObject levelWinMark;
		/// <summary>
		/// SetLevel shows this only in endless mode.
		/// </summary>
		public GameObject bestScoreMark;

		/// <summary>
		/// Spawn indexes this with (int)ItemType, so the order must follow the ItemType enum.
		/// </summary>
		[Header("Items")]
		public Transform[] itemPrefabs;

		[Header("Debug")]
		public DebugItemOptions debugOptions;
        /// <summary>
        /// When this is not None, GenerateWave fills every wave with this one type.
        /// </summary>
        public ObstacleType obstacleTest = ObstacleType.Burner;
		/// <summary>
		/// A modifier value other than None, Coin or CoinSpecial forces that modifier whenever one
		/// is due; Coin or CoinSpecial forces that coin type instead.
		/// </summary>
		public ItemType modifierTest = ItemType.None;
        /// <summary>
        /// reset applies this theme when the call is neither the first themed load nor a tutorial
        /// run.
        /// </summary>
        public ThemeType themeModifier = ThemeType.None;

		/// <summary>
		/// X position where the next prop is placed; spawnProp advances it by each prop's length.
		/// </summary>
		float propsLength;
		/// <summary>
		/// Indexed [theme][slot], with three props per theme.
		/// </summary>
		Platform[][] propsPool;

		// this is made for future multi-theme support.
		// Ideally, we would like to select theme before each level
		const int themeCount = 3;

		/// <summary>
		/// Colour of the platforms being laid now; if it is None, Start picks one at random.
		/// </summary>
		[HideInInspector]
		public BackgroundColor currentColor;

		/// <summary>
		/// Right edge of the last laid platform; spawnPlatform places the next one here and then
		/// moves this forward by that platform's length.
		/// </summary>
		float length;
		/// <summary>
		/// X position at which SpawnTiles switches to the next colour; each switch moves it forward
		/// by changeColorDistance.
		/// </summary>
		float changeColor;
		/// <summary>
		/// Platform pools indexed [theme][slot], with ten platforms per theme and colour.
		/// </summary>
		Platform[][] bluePool;
		Platform[][] brownPool;
		Platform[][] pinkPool;
		Platform[][] purplePool;
		/// <summary>
		/// Set by reset; OnUpdate only spawns obstacles or drives the tutorial while this is true.
		/// </summary>
		bool obstaclesStarted = false;
		/// <summary>
		/// The four colours that platforms cycle through.
		/// </summary>
		BackgroundColor[] _colors = new BackgroundColor[]{ BackgroundColor.Brown, BackgroundColor.Blue, BackgroundColor.Pink, BackgroundColor.Purple};
		/// <summary>
		/// Shuffled queue of upcoming colours; each refill leaves out the current colour, so the
		/// colour changes at the start of each refill.
		/// </summary>
		private List<BackgroundColor> colors = new List<BackgroundColor>();
		/// <summary>
		/// Lets the first reset(true) keep the stored theme rather than applying themeModifier.
		/// </summary>
		bool firstThemeLoad = true;

		public float NextObstaclePosition;				// position of next obstacle

		public float LevelWinPosition;                  // position of level_win mark
		public float LevelStartPosition;                // position of level start

		/// <summary>
		/// Queue of obstacle types; Spawn takes from the front and GenerateWave refills it only
		/// when it is empty.
		/// </summary>
		private List<ObstacleType> wave = new List<ObstacleType>();
		/// <summary>
		/// Obstacle pools indexed [theme][slot], with three instances per theme and type, filled
		/// once by setupObstacles.
		/// </summary>
		ObstacleParent[][]
			guillotinePool, doubleGuillotinePool, tripleGuillotinePool,
			slicerPool, verticalSawPool, invertedVerticalSawPool, dicerPool, doubleVerticalSawPool, invertedDoubleVerticalSawPool,
			burnerPool, doubleBurnerPool, tripleBurnerPool,
			hammerPool, rotatingKnivesPool, hookPool, catPool,
			sink3Pool, sink4Pool, sink5Pool, sink6Pool;

		/// <summary>
		/// Defaults to endless; SetLevel makes it true only for level 0.
		/// </summary>
		[Header("Levels")]
		private bool isLevelEndless = true;
		/// <summary>
		/// X position at which the next modifier item becomes due.
		/// </summary>
		float modLength;
		bool isLevelWin = false;

		/// <summary>
		/// Extra spacing added for speed on the last obstacle placement, written by spawnObstacle.
		/// </summary>
		public float AddOn;
		/// <summary>
		/// X position at which the next coin becomes due.
		/// </summary>
		float coinLength;

		public LevelData CurrentLevelData { get { return this.levelsData.CurrentLevel; } }

		public ThemeType themeType
		{
			get
			{
				return this._current_location;
			}
			set
			{
				this.SetCurrentTheme(value);
			}
		}

		/// <summary>
		/// Stored under its own PlayerPrefs key, so endless runs keep their theme apart from the
		/// level themes; it reads as (ThemeType)0 until first set.
		/// </summary>
		public ThemeType EndlessThemeType
		{
			get
			{
				return (ThemeType)PlayerPrefs.GetInt("endless_theme_type", 0);
			}
			set
			{
				PlayerPrefs.SetInt("endless_theme_type", (int)value);
			}
		}

		/// <summary>
		/// Picks a value in steps of 0.1: with a minimum of 3 and a maximum of 5 the bounds become
		/// 30 and 50, and a draw of 42 gives 4.2.
		/// </summary>
		public float coinDistance { get {
				return BetterRandom.between(
					(int)(ConfigManager.config.minDistanceLastCoin * 10),
					(int)(ConfigManager.config.maxDistanceLastCoin * 10)
				) * 0.1f;
			}
		}

		/// <summary>
		/// Uses the same tenths scheme as coinDistance, with the modifier bounds.
		/// </summary>
		public float modifierDistance
		{
			get
			{
				return BetterRandom.between(
					(int)(ConfigManager.config.minModifierDistance * 10),
					(int)(ConfigManager.config.maxModifierDistance * 10)
				) * 0.1f;
			}
		}

        public bool IsRunEndless { get { return isLevelEndless; } set { isLevelEndless = value; } }
		public bool LastRunWasWin { get { return isLevelWin; } set { isLevelWin = value; } }

		/// <summary>
		/// Defaults to 1 when the key is missing; the setter saves PlayerPrefs at once.
		/// </summary>
		public int ReachedLevel
		{
			get
			{
				return PlayerPrefs.GetInt("ReachedLevel", 1);
			}
			set
			{
				PlayerPrefs.SetInt("ReachedLevel", value);
				PlayerPrefs.Save();
			}
		}

		public int TotalLevels
		{
			get
			{
				return this.levelsData.totalLevels;
			}
		}

		/// <summary>
		/// 0 means endless mode; SetLevel sets it.
		/// </summary>
		private int currentLevel;

        public int CurrentLevel { get { return currentLevel; } }

		public float levelLength;

		/// <summary>
		/// Once this is true, AttempObstacleSpawn places no more obstacles until reset clears it.
		/// </summary>
		private bool levelWinPositioned = false;
        /// <summary>
        /// Far below the playfield, so a parked win mark cannot be seen.
        /// </summary>
        readonly Vector3 winMarkHideSpot = new Vector3(0.0f, -1000.0f, 0.0f);

		/// <summary>
		/// Fraction of the level covered by the player, e.g. a start of 0, a length of 200 and a
		/// player x of 50 give 0.25; a length of 0 returns 0 instead of dividing.
		/// </summary>
		public float CurrentProgress
		{
			get {
				if (this.levelLength == 0)
				{
					return 0;
				} else
				{
					return (Singleton<Player>.Instance.transform.position.x - this.LevelStartPosition) / levelLength;
				}
			}
		}
        /// <summary>
        /// Last random shift that Spawn applied to an obstacle; 0 unless the player's cheat mod is
        /// on.
        /// </summary>
        public float LengthMod = 0;
		/// <summary>
		/// Only stores the theme; it despawns nothing, which SetTheme does around it.
		/// </summary>
		void SetCurrentTheme(ThemeType location) {
			PlayerPrefs.SetInt("currentLocation", (int)location);
			_current_location = location;
		}

		/// <summary>
		/// Loads a level's length, speed modifier and theme, and resets the win state; level 0
		/// selects endless mode.
		/// </summary>
		public void SetLevel(int level)
		{
			// movement of divs would offset win marks, reset it back to zero so actual position maintains
			this.LevelStartPosition = 0.0f;
			this.currentLevel = level;
			this.levelsData.SetLevel(this.currentLevel);
			this.levelLength = this.levelsData.CurrentLevel.length;
			this.LevelWinPosition = this.levelLength;
			Singleton<Player>.Instance.StartSpeedLevelModifier = this.levelsData.CurrentLevel.startSpeedModifier;
			this.isLevelEndless = level == 0;
			this.isLevelWin = false;
			this.bestScoreMark.SetActive(this.isLevelEndless);
			// The theme changes only when it differs, because SetTheme tears down and rebuilds the
			// whole scene.
			var modified_theme_type = this.isLevelEndless ? EndlessThemeType : this.levelsData.GetThemeOfLevel(level);
			if (modified_theme_type != this.themeType)
				this.SetTheme(modified_theme_type);
			Debug.Log("==== Set level: " + this.currentLevel + " length=" + this.levelLength + " walk=" +
				Singleton<Player>.Instance.WalkSpeedCurrent.ToString("F2") + " run=" + Singleton<Player>.Instance.RunSpeedCurrent.ToString("F2") + " modify=" +
				Singleton<Player>.Instance.StartSpeedLevelModifier.ToString("F2") + "/");
		}

		/// <summary>
		/// despawnAll must run before the theme changes, since it only deactivates the pools at the
		/// current theme index; reset(true) then rebuilds props, platforms and obstacles for the
		/// new theme.
		/// </summary>
		void SetTheme(ThemeType theme)
		{
			this.despawnAll();
			this.themeType = theme;
			this.reset(true);
		}

		ThemeType _current_location;

		/// <summary>
		/// Loads the theme before Start, because Start and the spawning code index pools by
		/// themeType.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			levelWinMark.transform.position = winMarkHideSpot;
			LoadCurrentTheme();
			// Skin achievements are checked only while the easterFinished pref is still 0.
			if (PlayerPrefs.GetInt ("easterFinished", 0) == 0)
				WorldEvents.CheckAchievedSkins ();
			processDebugOptions ();
			ObstacleClassData.Instance.Initialize();
		}
		/// <summary>
		/// Builds the prop and platform pools before SetLevel, because SetLevel can call SetTheme,
		/// which despawns through these pools.
		/// </summary>
		void Start()
		{
			obstacleLoaded = false;

			propsPool = new Platform[][]{
				new Platform[3], new Platform[3], new Platform[3]
			};

			GameObject platform;
			// Every pooled object is parented here and starts inactive; spawning reuses the first
			// inactive one.
			for(int i=0; i<propsPool.Length; i++) {
				for(int j=0; j<propsPool[i].Length; j++) {
					platform = Instantiate(propsPrefab[i], Vector3.zero, Quaternion.identity);
					platform.transform.parent = transform;
					platform.SetActiveCustom(false);
					propsPool[i][j] = platform.GetComponent<Platform>();
				}
			}

			this.bluePool = new Platform[][]{
				new Platform[10], new Platform[10], new Platform[10]
			};

			for(int i=0; i<bluePool.Length; i++) {
				for(int j=0; j<bluePool[i].Length; j++) {
					platform = Instantiate(bluePlatformPrefab[i], Vector3.zero, Quaternion.identity);
					platform.transform.parent = transform;
					platform.SetActiveCustom(false);
					bluePool[i][j] = platform.GetComponent<Platform>();
				}
			}

			this.brownPool = new Platform[][]{
				new Platform[10], new Platform[10], new Platform[10]
			};

			for (int i=0; i<brownPool.Length; i++) {
				for(int j=0; j<brownPool[i].Length; j++) {
					platform = Instantiate(brownPlatformPrefab[i], Vector3.zero, Quaternion.identity);
					platform.transform.parent = transform;
					platform.SetActiveCustom(false);
					brownPool[i][j] = platform.GetComponent<Platform>();
				}
			}

			this.pinkPool = new Platform[][]{
				new Platform[10], new Platform[10], new Platform[10]
			};

			for (int i=0; i<pinkPool.Length; i++) {
				for(int j=0; j<pinkPool[i].Length; j++) {
					platform = Instantiate(pinkPlatformPrefab[i], Vector3.zero, Quaternion.identity);
					platform.transform.parent = transform;
					platform.SetActiveCustom(false);
					pinkPool[i][j] = platform.GetComponent<Platform>();
				}
			}

			this.purplePool = new Platform[][]{
				new Platform[10], new Platform[10], new Platform[10]
			};

			for (int i=0; i<purplePool.Length; i++) {
				for(int j=0; j<purplePool[i].Length; j++) {
					platform = Instantiate(purplePlatformPrefab[i], Vector3.zero, Quaternion.identity);
					platform.transform.parent = transform;
					platform.SetActiveCustom(false);
					purplePool[i][j] = platform.GetComponent<Platform>();
				}
			}

			if (currentColor == BackgroundColor.None)
				currentColor = (BackgroundColor)BetterRandom.between(0, 3);

            // SetLevel(0) may already run reset(true) through SetTheme; the reset(false) that
            // follows lays props and platforms again and sets obstaclesStarted to false.
            SetLevel(0);
			reset(false);
		}
		/// <summary>
		/// Does nothing while the player is dead or the win sequence runs; in a tutorial run the
		/// tutorial manager takes over obstacle placement.
		/// </summary>
		public void OnUpdate() {
			if(!Singleton<Player>.Instance.isAlive)
				return;

			if (Singleton<Player>.Instance.WinSequenceActive)
				return;

			SpawnProps();

			SpawnTiles();

			if(obstaclesStarted) {
				if (UserState.isTutorialEnabled)
				{
					Singleton<GameplayUI>.Instance.tutorialManager.HandleTutorial();
				} else
				{
					AttempObstacleSpawn();
				}
			}
		}

		/// <summary>
		/// Lays platforms until the frontier is at least 50 units ahead of the player, switching
		/// colour each time the frontier passes changeColor.
		/// </summary>
		void SpawnTiles()
		{
			int i = 0;
			while (length - Singleton<Player>.Instance.transform.position.x < 50f)
			{
				i++;
				// If every platform of the current colour is active, spawnPlatform leaves length
				// unchanged, so this counter ends the loop with an exception after 1000 rounds.
				if (i > 1000) throw new System.Exception("endless loop");
				if (length >= changeColor)
				{
					if (colors.Count > 0)
					{
						currentColor = colors[0];
						colors.RemoveAt(0);
					}
					else
					{
						// Refill the queue with the other three colours in random order, ordering
						// by a random key for each.
						colors.AddRange(_colors);
						colors.Remove(currentColor);
						colors = colors.OrderBy(item => BetterRandom.between(0, 1000)).ToList();

						currentColor = colors[0];
						colors.RemoveAt(0);
					}

					// The divider marks the boundary where the new colour begins.
					div.SetActiveCustom(true);
					div.transform.position = new Vector3(length, 0, 0);
					changeColor += ConfigManager.config.changeColorDistance;
				}

				spawnPlatform(new Vector3(length, 0, 0), currentColor);
			}
		}
		/// <summary>
		/// Keeps props laid to 100 units ahead of the player; a full pool leaves propsLength
		/// unchanged, and the counter then throws.
		/// </summary>
		void SpawnProps()
		{
			int ic = 0;
			while(propsLength - Singleton<Player>.Instance.transform.position.x < 100f) {
				if (ic > 1000) {
					throw new System.Exception ("endless loop");
				}
				ic++;
				spawnProp(new Vector3(propsLength, 0, 0));
			}
		}
		/// <summary>
		/// Places at most 50 obstacles per call while the next slot is within 50 units of the
		/// player.
		/// </summary>
		void AttempObstacleSpawn() {
			int i = 0;
			while (!this.levelWinPositioned && (NextObstaclePosition - Singleton<Player>.Instance.transform.position.x < 50f && i < 50))
			{
				i++;
				if (i > 1000) throw new System.Exception("Endless loop exception");

				// In a level run, reaching the win position places the win mark there instead of
				// an obstacle and sets levelWinPositioned, which ends the loop.
				if (!this.isLevelEndless && NextObstaclePosition >= LevelWinPosition)
				{
					this.levelWinPositioned = true;
					this.levelWinMark.transform.position = new Vector3(NextObstaclePosition, 0, 0);
				}
				else
				{
					if (wave.Count > 0)
					{
						ObstacleType type = wave[0];
						Spawn(type);
						wave.RemoveAt(0);
					}
					else
					{
						GenerateWave(false);
					}
				}
			}
        }

		private int setupObstacleLogIndex = 0;

		/// <summary>
		/// Same as reset(true).
		/// </summary>
		public void reset()
		{
			reset (true);
		}
		
		/// <summary>
		/// Clears the scene for the current theme, may switch theme, then lays props and platforms
		/// again and, if asked, starts obstacles or the tutorial.
		/// </summary>
		public void reset(bool withObstacles) {
			this.levelWinPositioned = false;
			this.levelWinMark.transform.position = winMarkHideSpot;
			// Collected items are pooled in PoolBoss under the items category, not in this
			// manager.
			PoolBoss.DespawnAllPrefabsInCategory(StringHelper.items);

			// Despawns before any theme change below, so that objects of the outgoing theme are
			// the ones hidden.
			despawnAll();

			if (this.firstThemeLoad && withObstacles)
				this.firstThemeLoad = false;
			else if (UserState.isTutorialEnabled)
				this.themeType = this.themeType;
			else if (themeModifier != ThemeType.None)
				this.themeType = themeModifier;

			ResetProps ();
			ResetPlatform ();

			obstaclesStarted = withObstacles;

			if (withObstacles) {
				setupObstacles ();
				if (!UserState.isTutorialEnabled)
					startObstacles();
				else
					Singleton<GameplayUI>.Instance.tutorialManager.ResetTutorial();
			}
		}

		/// <summary>
		/// Shuffles the upcoming colours, then lays platforms from 15 units behind the player to at
		/// least 50 units ahead of it.
		/// </summary>
		void ResetPlatform() {
			colors.Clear();
			colors.AddRange(_colors);
			colors.Remove(currentColor);
			colors = colors.OrderBy(item => BetterRandom.between(0, 1000)).ToList();

			length = Singleton<Player>.Instance.transform.position.x - 15f;
			// Set as an absolute x, not relative to the player.
			changeColor = ConfigManager.config.changeColorDistance;
			spawnPlatform(new Vector3(length, 0, 0), currentColor);
			int i = 0;
			while(length < Singleton<Player>.Instance.transform.position.x + 50f) {
				if (i > 1000)
				{
					throw new System.Exception("endless loops");
				}
				i++;
				spawnPlatform(new Vector3(length, 0, 0), currentColor);
			}
		}
		/// <summary>
		/// Shows only the current theme's root and lays props from x = -15 to at least x = 100, in
		/// absolute positions.
		/// </summary>
		private void ResetProps()
		{
			int theme_i = (int)themeType;
			for (int i = 0; i < themeDivRoot.Length; i++)
				this.themeDivRoot[i].SetActiveCustom(i == theme_i);

			propsLength  = -15f;
			spawnProp(new Vector3(propsLength, 0, 0));

			int j = 0;
			while(propsLength < 100f) {
				if (j > 1000) {
					throw new System.Exception("Endless loops");
				}
				j++;
				spawnProp(new Vector3(propsLength, 0, 0));
			}
		}
		/// <summary>
		/// Only acts in endless mode: it clears items and obstacles, rebases coin, modifier and
		/// obstacle positions on the player, and places a Slicer first.
		/// </summary>
		public void revive()
		{
			if (isLevelEndless)
			{
				PoolBoss.DespawnAllPrefabsInCategory(StringHelper.items);
				despawnObstacles();

				// When the first-coin minimum is below the last-coin maximum, a random
				// coinDistance is used; otherwise the fixed first-coin minimum.
				if (ConfigManager.config.minDistanceFirstCoin < ConfigManager.config.maxDistanceLastCoin)
				{
					coinLength = Singleton<Player>.Instance.transform.position.x + coinDistance;
				} else
				{
					coinLength = Singleton<Player>.Instance.transform.position.x + ConfigManager.config.minDistanceFirstCoin;
				}

				modLength = Singleton<Player>.Instance.transform.position.x + modifierDistance;
				NextObstaclePosition = Singleton<Player>.Instance.transform.position.x + ConfigManager.config.minObstacleDistance;
				Spawn(ObstacleType.Slicer);

				wave.Clear();
				int i = 0;
				// Compares with the absolute x of 50, so once NextObstaclePosition is past 50
				// nothing more is added here and OnUpdate continues placement.
				while (NextObstaclePosition < 50f)
				{
					i++;
					if (i > 1000) throw new System.Exception("Endless loops");
				
					if (wave.Count > 0)
					{
						ObstacleType type = wave[0];
						Spawn(type);
						wave.RemoveAt(0);
					}
					else
					{
						GenerateWave(false);
					}
				}
			}
		}
		/// <summary>
		/// Rebases coin, modifier and obstacle positions on the player and seeds obstacles up to x
		/// = 50; GenerateWave(true) makes the first endless wave the scripted one.
		/// </summary>
		public void startObstacles() {
			if (ConfigManager.config.minDistanceFirstCoin < ConfigManager.config.maxDistanceLastCoin)
			{
				coinLength = Singleton<Player>.Instance.transform.position.x + coinDistance;
			} else
			{
				coinLength = Singleton<Player>.Instance.transform.position.x + ConfigManager.config.minDistanceFirstCoin;
			}

			modLength = Singleton<Player>.Instance.transform.position.x + modifierDistance;
			NextObstaclePosition = Singleton<Player>.Instance.transform.position.x + ConfigManager.config.minObstacleDistance;
			wave.Clear();

			for (int i = 0; NextObstaclePosition < 50f && i < 50; i++) {
				if (i > 1000) throw new System.Exception("Endless loop");

				if (wave.Count > 0)
				{
					ObstacleType type = wave[0];
					Spawn(type);
					wave.RemoveAt(0);
				}
				else
				{
					GenerateWave(true);
				}
			}
		}

		/// <summary>
		/// Applies the Inspector debug choice once in Awake; None has no case, so it changes
		/// nothing.
		/// </summary>
		void processDebugOptions() {
			switch (debugOptions) {
			case DebugItemOptions.ResetRateUs:
				UserState.showRateUs = true;
				UserState.rateUsCount = 12;
				UserState.rateUsSessionCount = 0;
				break;
			case DebugItemOptions.ResetBestScore:
				UserState.bestScore = 0;
				UserState.bestScorePosition = 0f;
				UserState.dayBestScore = 0;
				break;
			case DebugItemOptions.LockAll:
				ItemManager.lockAllSkins ();
				ItemManager.lockGameModes ();
				break;
			case DebugItemOptions.LockAllSkins:
				ItemManager.lockAllSkins ();
				break;
			case DebugItemOptions.LockGameModes:
				ItemManager.lockGameModes ();
				break;
			case DebugItemOptions.UnlockAll:
				ItemManager.unlockAllSkins ();
				ItemManager.unlockGameModes ();
				break;
			case DebugItemOptions.UnlockGameModes:
				ItemManager.unlockGameModes ();
				break;
			case DebugItemOptions.UnlockSkins:
				ItemManager.unlockAllSkins ();
				break;
			case DebugItemOptions.ResetCoins:
				UserState.coins = 100;
				break;
			case DebugItemOptions.Give1000Coins:
				UserState.coins += 1000;
				break;
			case DebugItemOptions.Give5000Coins:
				UserState.coins += 5000;
				break;
			// Deletes every key, including the stored theme and ReachedLevel.
			case DebugItemOptions.ResetPlayerPrefs:
				PlayerPrefs.DeleteAll ();
				break;
			}
		}

		/// <summary>
		/// Places one obstacle at NextObstaclePosition, optionally adds a modifier, coin or
		/// follow-up obstacle, and relies on spawnObstacle to advance NextObstaclePosition.
		/// </summary>
		public void Spawn(ObstacleType type) {
			// With cheat mod on, the obstacle is pushed 2.5 to 5.5 units further; the same shift
			// is subtracted from NextObstaclePosition at the end.
			float lengthMod = LengthMod = Singleton<Player>.Instance.UseCheatMod ? UnityEngine.Random.Range(2.5f, 5.5f) : 0.0f;
			float position = NextObstaclePosition + lengthMod;
			ObstacleParent obst = spawnObstacle(new Vector3(position, 0, 0), type);

			// obst is null when the pool has nothing to give or the type has no case in
			// spawnObstacle; then no item is attached.
			if (obst != null) {
				obst.activate();
				if (!UserState.isTutorialEnabled)
				{
					// A modifier takes priority over coins whenever modLength is within 50 units
					// of the player.
					if (modLength - Singleton<Player>.Instance.transform.position.x < 50f)
					{
						ItemType modifierType = ItemType.None;
						if (modifierTest != ItemType.None &&
							modifierTest != ItemType.Coin &&
							modifierTest != ItemType.CoinSpecial)
						{
							modifierType = modifierTest;
						} else
						{
							// Shuffle the modifier list, remove those that clash with the player's
							// state, and take the first one left.
							List<ItemType> modifierList = Item.modifierList.OrderBy(item => BetterRandom.between(0,100)).ToList();

							// While fridge or scale is active, no fridge, shrink or enlarge is
							// offered.
							if (Singleton<Player>.Instance.isFridgeActive ||
								Singleton<Player>.Instance.isScaleActive)
							{
								modifierList.Remove(ItemType.Fridge);
								modifierList.Remove(ItemType.Shrink);
								modifierList.Remove(ItemType.Enlarge);
							}

							if (Singleton<Player>.Instance.hasArmor)
							{
								modifierList.Remove(ItemType.Bun);
								modifierList.Remove(ItemType.Fridge);
							}

							if (modifierList.Count > 0)
							{
								modifierType = modifierList[0];

								// A Bun at the front is swapped for the next modifier in about 80
								// out of 100 draws.
								if (modifierType == ItemType.Bun && modifierList.Count > 1)
								{
									int rand = BetterRandom.between(0, 100);
									if (rand < 80) modifierType = modifierList[1];
								}
							}
						}

						if (modifierType != ItemType.None)
						{
							// From a score of 250 a Bun is not placed, but modLength still
							// advances, so the modifier slot is used up.
							if (modifierType == ItemType.Bun && UserState.score >= 250)
							{
								modLength += modifierDistance;
							} else {
								// Heights are drawn in tenths between the character's item
								// heights, e.g. 1.0 to 2.5 gives bounds of 10 and 25.
								int minHeight = (int) (Singleton<Player>.Instance.character.itemMinHeight * 10f);
								int maxHeight = (int) (Singleton<Player>.Instance.character.itemMaxHeight * 10f);
								float height = BetterRandom.between(minHeight, maxHeight) * 0.1f;
								float status = obst.spawnPowerUp(itemPrefabs[(int)modifierType], height);
								// modLength only advances when the obstacle accepted the item, so
								// a failed placement is tried again on the next obstacle.
								if (status > 0) {
									modLength += modifierDistance;
								}
							}
						}
					}
					else if (coinLength - Singleton<Player>.Instance.transform.position.x < 50f || obst.type == ObstacleType.Slicer)
					{
						ItemType itemType;
						if (this.modifierTest == ItemType.Coin ||
						    this.modifierTest == ItemType.CoinSpecial)
						{
							itemType = modifierTest;
						} else
						{
							// A draw above 80 gives a special coin, roughly one draw in five.
							itemType = (BetterRandom.between(0, 100) > 80) ? ItemType.CoinSpecial : ItemType.Coin;
						}
						int minHeight = (int)(Singleton<Player>.Instance.character.itemMinHeight * 10f);
						int maxHeight = (int)(Singleton<Player>.Instance.character.itemMaxHeight * 10f);
						float height = BetterRandom.between(
							                      minHeight,
							                      maxHeight
						                      ) * 0.1f;
						// Special coins always sit at the character's maximum item height.
						if (itemType == ItemType.CoinSpecial)
							height = Singleton<Player>.Instance.character.itemMaxHeight;
						float status = obst.spawnCoin(itemPrefabs[(int) itemType], height);
						if (status > 0) {
							coinLength += coinDistance;
						}
					}
				}
				else
				{
					// Tutorial runs put a plain coin at maximum height on every obstacle.
					obst.spawnCoin(itemPrefabs[(int)ItemType.Coin], Singleton<Player>.Instance.character.itemMaxHeight);
				}
			}

			// Past x = 420, double and triple burners and guillotines that were placed may be
			// followed by a Hammer 30% of the time, or otherwise a Dicer about 21% of the time.
			if (obst != null && Singleton<Player>.Instance.transform.position.x > 420f)
			{
				if (type == ObstacleType.DoubleBurner ||
					type == ObstacleType.DoubleGuillotine ||
				    type == ObstacleType.TripleBurner ||
				    type == ObstacleType.TripleGuillotine)
				{
					if (BetterRandom.between(0, 100) < 30)
					{
						NextObstaclePosition = position + obst.length + 18;
						Spawn(ObstacleType.Hammer);
					} else if (BetterRandom.between(0, 100) < 30)
					{
						NextObstaclePosition = position + obst.length + 22;
						Spawn(ObstacleType.Dicer);
					}
				}
			}

			// Each knife placed from a score of 60 may place another through this call, so a run
			// of several knives can chain.
			if (UserState.score >= 60 && type == ObstacleType.RotatingKnives &&
			    BetterRandom.between(0, 100) < 60) {
				Spawn (ObstacleType.RotatingKnives);
			}

			NextObstaclePosition -= lengthMod;
        }

		/// <summary>
		/// Replaces the queue with the debug obstacle alone, an endless wave or a level wave.
		/// </summary>
		void GenerateWave(bool isFirstWave) {
			wave.Clear();

            var obstacle_type = ObstacleType.None;
            if (obstacleTest != ObstacleType.None)
                obstacle_type = obstacleTest;

            if (obstacle_type == ObstacleType.None)
            {
                if(this.isLevelEndless) GenerateEndlessModeWave(isFirstWave);
                else GenerateLevelsWave();
            } else
            {
                wave.Add(obstacleTest);
            }
		}

        void GenerateLevelsWave()
        {
            // Five obstacles per wave, each from a segment chosen by levelsData.
            for(int i = 0; i < 5; i++)
            {
                int segmentId = this.levelsData.GetSegment(); // should be preset before starting run
                wave.Add(GetLevelObstacleType(segmentId));
            }
        }
		/// <summary>
		/// The scripted first wave is used only when startObstacles asks for it; otherwise the
		/// berserk timer picks between difficulty-based and fixed waves.
		/// </summary>
		void GenerateEndlessModeWave(bool isFirstWave) {
			if (isFirstWave)
			{
				GenerateFirstWave();
				return;
			}
			if (Singleton<Player>.Instance.berserkTimer < 15) { // < 15 sec berserk remaining
				for (int i = 0; i < 5; i++) {
					int class_id = GenerateDifficulty();
					wave.Add(getRandomObstacleType (class_id));
				}
			} else {
				AddBerserkWave ();
			}
		}

		/// <summary>
		/// Queues one of five three- or four-obstacle openings, then one of five four-obstacle
		/// groups, then a double burner or double guillotine, for 8 or 9 obstacles in all.
		/// </summary>
		void GenerateFirstWave() {
			int rand = BetterRandom.between(0, 100);
			if (rand < 20)
			{
				wave.Add(ObstacleType.Slicer);
				wave.Add(ObstacleType.Hammer);
				wave.Add(ObstacleType.Guillotine);
			} else if (rand < 40) {
				wave.Add(ObstacleType.Guillotine);
				wave.Add(ObstacleType.Burner);
				wave.Add(ObstacleType.Slicer);
				wave.Add(ObstacleType.Hammer);
			} else if (rand < 60) {
				wave.Add(ObstacleType.Guillotine);
				wave.Add(ObstacleType.Slicer);
				wave.Add(ObstacleType.Hammer);
			} else if (rand < 80) {
				wave.Add(ObstacleType.Burner);
				wave.Add(ObstacleType.Guillotine);
				wave.Add(ObstacleType.VerticalSaw);
				wave.Add(ObstacleType.Slicer);
			} else {
				wave.Add(ObstacleType.Slicer);
				wave.Add(ObstacleType.Dicer);
				wave.Add(ObstacleType.VerticalSaw);
			}

			rand = BetterRandom.between(0, 100);
			if (rand < 20)
			{
				wave.Add(ObstacleType.Hammer);
				wave.Add(ObstacleType.Dicer);
				wave.Add(ObstacleType.DoubleVerticalSaw);
				wave.Add(ObstacleType.Burner);
			} else if (rand < 40) {
				wave.Add(ObstacleType.Burner);
				wave.Add(ObstacleType.VerticalSaw);
				wave.Add(ObstacleType.Dicer);
				wave.Add(ObstacleType.Slicer);
			} else if (rand < 60) {
				wave.Add(ObstacleType.Dicer);
				wave.Add(ObstacleType.RotatingKnives);
				wave.Add(ObstacleType.Burner);
				wave.Add(ObstacleType.DoubleVerticalSaw);
			} else if (rand < 80) {
				wave.Add(ObstacleType.Hammer);
				wave.Add(ObstacleType.Burner);
				wave.Add(ObstacleType.RotatingKnives);
				wave.Add(ObstacleType.Guillotine);
			} else {
				wave.Add(ObstacleType.Guillotine);
				wave.Add(ObstacleType.RotatingKnives);
				wave.Add(ObstacleType.Slicer);
				wave.Add(ObstacleType.VerticalSaw);
			}

			rand = BetterRandom.between(0, 100);
			if (rand < 50)
			{
				wave.Add(ObstacleType.DoubleBurner);
			} else
			{
				wave.Add(ObstacleType.DoubleGuillotine);
			}
		}

		/// <summary>
		/// Fixed wave of five obstacles used while the berserk timer is at 15 or more.
		/// </summary>
		void AddBerserkWave() {
			wave.Add(ObstacleType.InvertedVerticalSaw);
			wave.Add(ObstacleType.Burner);
			wave.Add(ObstacleType.Dicer);
			wave.Add(ObstacleType.Hammer);
			wave.Add(ObstacleType.TripleGuillotine);
		}

		/// <summary>
		/// Draws 0 to 99 and maps it through the priority list for the score rounded to an integer,
		/// giving an obstacle class id.
		/// </summary>
		int GenerateDifficulty() {
			int baseNumber = UnityEngine.Random.Range(0, 100);
			int score = Mathf.RoundToInt(UserState.score);
			ObstacleClassPriority priorities = ObstacleClassData.Instance.FindPriorityList(score);
			return priorities.FindClassId(baseNumber);
		}

		/// <summary>
		/// A generic Sink is turned into one specific sink type, since only Sink3 to Sink6 have
		/// pools.
		/// </summary>
		ObstacleType getRandomObstacleType(int class_id) {
			var class_data = ObstacleClassData.Instance.GetClass(class_id); 
			ObstacleType type = class_data.GetRandom();

			if (type == ObstacleType.Sink) {
                type = GenerateObstacleList.RandomSink();
            }
            return type;
		}

	    ObstacleType GetLevelObstacleType(int segmentId)
	    {
	        ObstacleType type = this.levelsData.GetSegment(segmentId).GetRandom(); 
		    if (type == ObstacleType.Sink) 
			    type = GenerateObstacleList.RandomSink(); 
		    return type; 
	    }

		/// <summary>
		/// Ensures the particle and manager objects exist, then builds the obstacle pools only on
		/// the first call after Start.
		/// </summary>
		void setupObstacles() {
			this.setupObstacleLogIndex++;

			if (Singleton<ParticleManager>.Instance == null)
			{
				DontDestroyOnLoad(Instantiate(managerPrefab, Vector3.zero, Quaternion.identity));
			}

			if (obstacleLoaded) return;

			obstacleLoaded = true;

			guillotinePool = generateObstacleParents (guillotinePrefab);
			doubleGuillotinePool = generateObstacleParents (doubleGuillotinePrefab);
			tripleGuillotinePool = generateObstacleParents (tripleGuillotinePrefab);
			// The slicer, hook, cat and sink pools keep the prefab's own position and rotation;
			// the rest start at the origin.
			slicerPool = generateObstacleParents (slicerPrefab, false);
			verticalSawPool = generateObstacleParents (verticalSawPrefab);
			invertedVerticalSawPool = generateObstacleParents (invertedVerticalSawPrefab);
			dicerPool = generateObstacleParents (dicerPrefab);
			doubleVerticalSawPool = generateObstacleParents (doubleVerticalSawPrefab);
			invertedDoubleVerticalSawPool = generateObstacleParents (invertedDoubleVerticalSawPrefab);
			burnerPool = generateObstacleParents (burnerPrefab);
			doubleBurnerPool = generateObstacleParents (doubleBurnerPrefab);
			tripleBurnerPool = generateObstacleParents (tripleBurnerPrefab);
			hammerPool = generateObstacleParents (hammerPrefab);
			rotatingKnivesPool = generateObstacleParents (rotatingKnivesPrefab);
			hookPool = generateObstacleParents (hookPrefab, false);
			catPool = generateObstacleParents (catPrefab, false);
			sink3Pool = generateObstacleParents (sink3Prefab, false);
			sink4Pool = generateObstacleParents (sink4Prefab, false);
			sink5Pool = generateObstacleParents (sink5Prefab, false);
			sink6Pool = generateObstacleParents (sink6Prefab, false);
		}

		/// <summary>
		/// Builds a [theme][3] pool from a prefab array with one entry per theme.
		/// </summary>
		ObstacleParent[][] generateObstacleParents(GameObject[] prefab, bool reset_transform=true) {
			ObstacleParent[][] pools = new ObstacleParent[][] {
				new ObstacleParent[3], new ObstacleParent[3], new ObstacleParent[3]
			};

			for (int i = 0; i < pools.Length; i++) {
				for (int j = 0; j < pools[i].Length; j++) {
					// A null prefab leaves that slot null.
					if (prefab[i] == null) continue;

                    var instance = reset_transform ?
						Instantiate(prefab[i], Vector3.zero, Quaternion.identity) :
						Instantiate(prefab[i]);
					// The name carries the slot and theme name, so pooled copies can be told apart
					// in the hierarchy.
					instance.name = prefab[i].name + "_" + j + "_" + ((ThemeType)i).ToString();
					instance.transform.parent = transform;
					instance.SetActiveCustom(false);
					pools[i][j] = instance.GetComponent<ObstacleParent>();
				}
			}

			return pools;
		}
		/// <summary>
		/// Deactivates props, every platform colour and obstacles for the current theme only; pools
		/// of other themes are left as they are.
		/// </summary>
		public void despawnAll() {
			var theme_i = (int)themeType;
			for (int i = 0; i < propsPool[theme_i].Length; i++) {
				propsPool[theme_i][i].gameObject.SetActiveCustom (false);
			}

			for (int i = 0; i < bluePool[theme_i].Length; i++) {
				bluePool[theme_i][i].gameObject.SetActiveCustom (false);
			}

			for (int i = 0; i < brownPool[theme_i].Length; i++) {
				brownPool[theme_i][i].gameObject.SetActiveCustom (false);
			}

			for (int i = 0; i < pinkPool[theme_i].Length; i++) {
				pinkPool[theme_i][i].gameObject.SetActiveCustom (false);
			}

			for (int i = 0; i < purplePool[theme_i].Length; i++) {
				purplePool[theme_i][i].gameObject.SetActiveCustom (false);
			}

			despawnObstacles ();
		}

		/// <summary>
		/// Returns early before setupObstacles has built the pools.
		/// </summary>
		void despawnObstacles() {
			if (!obstacleLoaded)
				return;
			var theme_i = (int)themeType;

			DeactivateComponentList.Perform(guillotinePool[theme_i]);
			DeactivateComponentList.Perform(doubleGuillotinePool[theme_i]);
			DeactivateComponentList.Perform(tripleGuillotinePool[theme_i]);
			DeactivateComponentList.Perform(slicerPool[theme_i]);
			DeactivateComponentList.Perform(verticalSawPool[theme_i]);
			DeactivateComponentList.Perform(invertedVerticalSawPool[theme_i]);
			DeactivateComponentList.Perform(dicerPool[theme_i]);
			DeactivateComponentList.Perform(doubleVerticalSawPool[theme_i]);
			DeactivateComponentList.Perform(invertedDoubleVerticalSawPool[theme_i]);
			DeactivateComponentList.Perform(burnerPool[theme_i]);
			DeactivateComponentList.Perform(doubleBurnerPool[theme_i]);
			DeactivateComponentList.Perform(tripleBurnerPool[theme_i]);
			DeactivateComponentList.Perform(hammerPool[theme_i]);
			DeactivateComponentList.Perform(rotatingKnivesPool[theme_i]);
			DeactivateComponentList.Perform(hookPool[theme_i]);
			DeactivateComponentList.Perform(catPool[theme_i]);
			DeactivateComponentList.Perform(sink3Pool[theme_i]);
			DeactivateComponentList.Perform(sink4Pool[theme_i]);
			DeactivateComponentList.Perform(sink5Pool[theme_i]);
			DeactivateComponentList.Perform(sink6Pool[theme_i]);
		}
		/// <summary>
		/// Activates the first inactive platform of the colour at the given position and moves
		/// length forward by its length; with no inactive one, or a colour of None, nothing
		/// changes.
		/// </summary>
		void spawnPlatform(Vector3 position, BackgroundColor color) {
			var theme_i = (int)themeType;
			switch (color) {
			case BackgroundColor.Blue:
				for (int i = 0; i < bluePool[theme_i].Length; i++) {
					if (!bluePool[theme_i][i].gameObject.activeInHierarchy) {
						bluePool[theme_i][i].gameObject.SetActiveCustom (true);
						bluePool[theme_i][i].transform.position = position;
						length += bluePool[theme_i][i].length;
						break;
					}
				}
				break;
			case BackgroundColor.Brown:
				for (int i = 0; i < brownPool[theme_i].Length; i++) {
					if (!brownPool[theme_i][i].gameObject.activeInHierarchy) {
						brownPool[theme_i][i].gameObject.SetActiveCustom (true);
						brownPool[theme_i][i].transform.position = position;
						length += brownPool[theme_i][i].length;
						break;
					}
				}
				break;
			case BackgroundColor.Pink:
				for (int i = 0; i < pinkPool[theme_i].Length; i++) {
					if (!pinkPool[theme_i][i].gameObject.activeInHierarchy) {
						pinkPool[theme_i][i].gameObject.SetActiveCustom (true);
						pinkPool[theme_i][i].transform.position = position;
						length += pinkPool[theme_i][i].length;
						break;
					}
				}
				break;
			case BackgroundColor.Purple:
				for (int i = 0; i < purplePool[theme_i].Length; i++) {
					if (!purplePool[theme_i][i].gameObject.activeInHierarchy) {
						purplePool[theme_i][i].gameObject.SetActiveCustom (true);
						purplePool[theme_i][i].transform.position = position;
						length += purplePool[theme_i][i].length;
						break;
					}
				}
				break;
			}
		}
		/// <summary>
		/// Activates the first inactive prop and moves propsLength forward by its length; with none
		/// free, nothing changes.
		/// </summary>
		void spawnProp(Vector3 position)
		{
			var theme_i = (int)themeType;
			for (int i = 0; i < propsPool[theme_i].Length; i++) {
				if (!propsPool[theme_i][i].gameObject.activeInHierarchy) {
					propsPool[theme_i][i].gameObject.SetActiveCustom (true);
					propsPool[theme_i][i].transform.position = position;
					propsLength += propsPool[theme_i][i].length;
					break;
				}
			}
		}
		/// <summary>
		/// Takes an obstacle from the current theme's pool for the type, then moves
		/// NextObstaclePosition forward by the spacing and the obstacle's length.
		/// </summary>
		ObstacleParent spawnObstacle(Vector3 position, ObstacleType type) {
			ObstacleParent obstacle = null;

			// While scale is active, about half of the slicers become hammers.
			if (Singleton<Player>.Instance.isScaleActive && type == ObstacleType.Slicer)
			{
				int rand = BetterRandom.between(0, 100);

				type = (rand < 50) ? ObstacleType.Slicer : ObstacleType.Hammer;
			}

			int theme_i = (int)themeType;
			switch(type) {
			case ObstacleType.Sink3: obstacle = GetRandomFromPool.Perform(sink3Pool[theme_i], position, false); break;
			case ObstacleType.Sink4: obstacle = GetRandomFromPool.Perform(sink4Pool[theme_i], position, false); break;
			case ObstacleType.Sink5: obstacle = GetRandomFromPool.Perform(sink5Pool[theme_i], position, false); break;
			case ObstacleType.Sink6: obstacle = GetRandomFromPool.Perform(sink6Pool[theme_i], position, false); break;
			case ObstacleType.Cat: obstacle = GetRandomFromPool.Perform(catPool[theme_i], position, false); break;
			case ObstacleType.Hook: obstacle = GetRandomFromPool.Perform(hookPool[theme_i], position, false); break;
			case ObstacleType.Guillotine: obstacle = GetRandomFromPool.Perform(guillotinePool[theme_i], position, true); break;
			case ObstacleType.DoubleGuillotine: obstacle = GetRandomFromPool.Perform(doubleGuillotinePool[theme_i], position, true); break;
			case ObstacleType.TripleGuillotine: obstacle = GetRandomFromPool.Perform(tripleGuillotinePool[theme_i], position, true); break;
			case ObstacleType.Slicer: obstacle = GetRandomFromPool.Perform(slicerPool[theme_i], position, false); break;
			case ObstacleType.VerticalSaw: obstacle = GetRandomFromPool.Perform(verticalSawPool[theme_i], position, true); break;
			case ObstacleType.InvertedVerticalSaw: obstacle = GetRandomFromPool.Perform(invertedVerticalSawPool[theme_i], position, true); break;
			case ObstacleType.Dicer: obstacle = GetRandomFromPool.Perform(dicerPool[theme_i], position, true); break;
			case ObstacleType.DoubleVerticalSaw: obstacle = GetRandomFromPool.Perform(doubleVerticalSawPool[theme_i], position, true); break;
			case ObstacleType.InvertedDoubleVerticalSaw: obstacle = GetRandomFromPool.Perform(invertedDoubleVerticalSawPool[theme_i], position, true); break;
			case ObstacleType.Burner: obstacle = GetRandomFromPool.Perform(burnerPool[theme_i], position, true); break;
			case ObstacleType.DoubleBurner: obstacle = GetRandomFromPool.Perform(doubleBurnerPool[theme_i], position, true); break;
			case ObstacleType.TripleBurner: obstacle = GetRandomFromPool.Perform(tripleBurnerPool[theme_i], position, true); break;
			case ObstacleType.Hammer: {
					// The Garden theme gets no hammer; a difficulty-based replacement is spawned
					// instead, and that call does the NextObstaclePosition update.
					if (themeType == ThemeType.Garden) {
						ObstacleType repl_type = getRandomObstacleType (GenerateDifficulty ());
						return spawnObstacle (position, repl_type);
					}
					obstacle = GetRandomFromPool.Perform(hammerPool[theme_i], position, true);
					break;
				}
			case ObstacleType.RotatingKnives: obstacle = GetRandomFromPool.Perform(rotatingKnivesPool[theme_i], position, true); break;
			}

			float min = ConfigManager.config.minObstacleDistance;
			float max = ConfigManager.config.maxObstacleDistance;

			float diff = max - min;

			float curr = Singleton<Player>.Instance.WalkSpeedCurrent;
			float maxSpeed = Singleton<Player>.Instance.WalkSpeedMax;
			float speedModifier = curr / maxSpeed;
			// Spacing grows with walk speed: with a minimum of 10, a maximum of 20 and a speed at
			// half of its maximum, 5 is added; below 15 percent of maximum speed nothing is added.
			float addToNext = AddOn = (speedModifier < 0.15f) ? 0 : speedModifier * diff;

			// e.g. 10 + 5 + 2 moves the next slot 17 units, plus the obstacle's length below; the
			// spacing is added even when no obstacle was found.
			NextObstaclePosition += min + addToNext + 2.0f;

			if (obstacle != null) {
				obstacle.GetComponentInChildren<ObstacleBase>().Initialize();
				// Shifts the obstacle by its own AddedDistance after placement.
				obstacle.transform.position += new Vector3(obstacle.AddedDistance, 0, 0);
				NextObstaclePosition += obstacle.length;
			}

			return obstacle;
		}

		/// <summary>
		/// Forces the Kitchen theme when the stored theme or the marker key is missing, then reads
		/// the stored theme.
		/// </summary>
		void LoadCurrentTheme() {
			if (!PlayerPrefs.HasKey("currentLocation") || !PlayerPrefs.HasKey("defaultKitchen1.12")) {
				SetCurrentTheme (ThemeType.Kitchen);
				PlayerPrefs.SetInt ("defaultKitchen1.12", 1);
			}

			_current_location = (ThemeType)PlayerPrefs.GetInt("currentLocation");
		}

		public void LevelIsWon()
		{
			LastRunWasWin = true;
			LogDNA.missionCompleted(MissionTutorial.NotIncluded);

			// Unlocks the next level only when the level just won is the highest reached one, e.g.
			// winning level 3 with ReachedLevel 3 of 10 makes it 4, while replaying level 2
			// changes nothing.
			if (this.currentLevel == this.ReachedLevel && this.ReachedLevel < this.levelsData.totalLevels)
			{
				this.ReachedLevel++;
			}
		}
		public void DebugUnlockLevels() {
			ReachedLevel = this.levelsData.totalLevels;
		}

		public void DebugLockLevels()
		{
			ReachedLevel = 1;
		}
	}

	/// <summary>
	/// Debug actions that processDebugOptions applies to stored user state at Awake.
	/// </summary>
	public enum DebugItemOptions
	{
		None,
		ResetRateUs,
		ResetBestScore,
		LockAll,
		LockAllSkins,
		LockGameModes,
		UnlockAll,
		UnlockGameModes,
		UnlockSkins,
		ResetCoins,
		Give1000Coins,
		Give5000Coins,
		ResetPlayerPrefs
	};
}
