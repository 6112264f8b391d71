/*
 * Builds the gameplay world of scene 1 out of bare GameObjects and components, filling each
 * serialised field by hand. Build first makes an inactive holder whose transform the static
 * prefabs field keeps. Prefab parents every prefab under that holder, so prefabs never wake, while
 * Root makes inactive top-level objects that Build wakes at the end. Child, Box and Attack
 * assemble the pieces, Section gives each obstacle its ObstacleParent with coin and power-up
 * slots, and PerTheme repeats a builder once for each name in themeNames.
 */
using System;
using System.Collections.Generic;
using DarkTonic.CoreGameKit;
using SausageRun;
using SausageRun.Data;
using SausageRun.Obstacles;
using SausageRun.Obstacles.Events;
using SausageRun.Settings;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Scene 1's run: the camera, the player with a body per sausage size, and GameManager with its
    /// prefabs (tiles, props, every obstacle for each theme, items, the win mark) and the manager
    /// prefab that brings ParticleManager. Prefabs sit under an inactive root, as assets that never
    /// run themselves. Build it before the interface: GameplayUI's Awake takes Camera.main.
    /// Sizes are in world units: the player stands 3 high on y = 0 and runs along +x.
    /// </summary>
    public static class RunScene
    {
        /// <summary>
        /// Theme order used throughout: index 0, 1 and 2 of themeDivRoot and of every PerTheme
        /// array mean Kitchen, Beach and Garden. The fixed 3 in BuildGameManager and in PerTheme's
        /// array size must match this length.
        /// </summary>
        private static readonly string[] themeNames = { "Kitchen", "Beach", "Garden" };
        /// <summary>
        /// Transform of the inactive RunPrefabs holder; it is null until Build sets it, and Prefab
        /// reads it.
        /// </summary>
        private static Transform prefabs;

        /// <summary>
        /// Builds every object inactive, sets the serialised fields as the scene holds them, then
        /// wakes camera, player and GameManager in that order.
        /// </summary>
        public static void Build()
        {
            GameObject prefabRoot = new GameObject("RunPrefabs");
            // Made inactive before anything is parented to it, so no prefab's components ever
            // wake. A prefab keeps its own active flag but is never active in the hierarchy.
            prefabRoot.SetActive(false);
            // Must be set before BuildSkins and the other builders call Prefab, which parents each
            // prefab to this transform.
            prefabs = prefabRoot.transform;

            // The skin pieces are in Resources before any object below is woken.
            BuildSkins();
            GameObject camera = BuildCamera();
            GameObject player = BuildPlayer();
            GameObject manager = BuildGameManager();
            // Each SetActive wakes a whole tree at once; until here nothing built under these
            // roots has run.
            camera.SetActive(true);
            player.SetActive(true);
            manager.SetActive(true);
        }

        private static GameObject BuildCamera()
        {
            GameObject root = Root("CameraManager");
            CameraManager manager = root.AddComponent<CameraManager>();
            // The camera sits 5 up and 10 back (z = -10) from the root at the origin, so with its
            // default rotation it faces +z toward the run on the z = 0 plane.
            GameObject pivot = Child(root, "Main Camera", new Vector3(0f, 5f, -10f));
            // Camera.main finds the camera by this tag.
            pivot.tag = "MainCamera";
            pivot.AddComponent<Camera>();
            // CameraManager keeps the AspectRatio on the same object as mainCamera, and its size
            // starts at the settings' initial zoom.
            manager.mainCamera = pivot.AddComponent<AspectRatio>();
            manager.mainCamera.size = GameSettings.Instance.CameraSettings.initialZoom;
            manager.cameraPivot = pivot;
            manager.dampTime = GameSettings.Instance.CameraSettings.dampTime;
            // freezeParticles is a prefab under the holder, not a child of the camera.
            manager.freezeParticles = Particle("FreezeParticles", null);
            return root;
        }

        private static GameObject BuildPlayer()
        {
            GameObject root = Root("Player");
            root.tag = "Player";
            Rigidbody2D body = root.AddComponent<Rigidbody2D>();
            // Kinematic with no gravity, so physics forces and gravity do not move the player.
            body.isKinematic = true;
            body.gravityScale = 0f;
            Player player = root.AddComponent<Player>();
            player.rigidbody = body;
            // All three bodies hang under this one Model object, each at its origin.
            player.model = Child(root, "Model", Vector3.zero);
            // The height passed to Body scales each body: bone spacing, box height and pivot
            // heights are all multiples of it.
            player.bodies = new List<BodyType>
            {
                Body(player.model, SausageType.Smoked, 1f),
                Body(player.model, SausageType.Weisswurst, 0.8f),
                Body(player.model, SausageType.Blutwurst, 1.2f)
            };

            // A separate top-level object that stays inactive, because Build wakes only the
            // camera, player and GameManager roots.
            GameObject splatter = Root("Splatter");
            Splatter stain = splatter.AddComponent<Splatter>();
            stain.spriteRenderer = splatter.AddComponent<SpriteRenderer>();
            // One null sprite slot and empty colour arrays, so the fields are set but hold no art.
            stain.spriteList = new Sprite[1];
            stain.colorList = new Color[0];
            stain.smallColorList = new Color[0];
            stain.largeColorList = new Color[0];
            player.splatter = stain;
            return root;
        }

        /// <summary>
        /// Three bones stacked up the sausage, the outfit pivots on them, the bun, and the
        /// animators for blisters and ice. Each bone carries a box of the body round it, so the
        /// sausage is hit where its bent body is; the lowest, the feet, walks on the water.
        /// </summary>
        private static BodyType Body(GameObject model, SausageType type, float height)
        {
            // Named after the sausage type, for example Smoked.
            GameObject go = Child(model, type.ToString(), Vector3.zero);
            BodyType body = new BodyType();
            body.type = type;
            body.model = go;
            body.renderer = go.AddComponent<SkinnedMeshRenderer>();
            GameObject root = Child(go, "Root", Vector3.zero);
            GameObject spine = Child(root, "Spine", new Vector3(0f, height, 0f));
            // Spine sits one height above Root and Head one height above Spine. For Smoked (1) the
            // bones are at y 0, 1 and 2; for Weisswurst (0.8) they are at 0, 0.8 and 1.6.
            GameObject head = Child(spine, "Head", new Vector3(0f, height, 0f));
            root.AddComponent<Joint>();
            spine.AddComponent<Joint>();
            head.AddComponent<Joint>();
            // Order is Root, Spine, Head, so index 0 is the lowest bone.
            body.boneTransform = new Transform[] { root.transform, spine.transform, head.transform };
            foreach (Transform bone in body.boneTransform)
            {
                // Each trigger box is 1.5 wide and 1.5 × height tall, centred on its bone. For
                // Smoked the three cover y -0.75 to 2.75; for Blutwurst (1.2) they cover -0.9 to
                // 3.3.
                Box(bone.gameObject, new Vector2(1.5f, 1.5f * height), Vector2.zero, true);
            }
            // Only the Root bone gets the Player tag and WalkOnSinkTag; Spine and Head stay
            // untagged.
            root.tag = "Player";
            root.AddComponent<WalkOnSinkTag>();
            // The hat sits another height above Head, at 3 × height in all: 3 for Smoked, which is
            // the top of the 3-high player.
            body.hatPivot = Child(head, "Hat", new Vector3(0f, height, 0f)).AddComponent<BodyPivot>();
            body.headPivot = Child(head, "Face", Vector3.zero).AddComponent<BodyPivot>();
            body.armsPivot = Child(spine, "Arms", Vector3.zero).AddComponent<BodyPivot>();
            // The belt sits halfway up from Root to Spine.
            body.beltPivot = Child(root, "Belt", new Vector3(0f, height * 0.5f, 0f)).AddComponent<BodyPivot>();
            body.legsPivot = Child(root, "Legs", Vector3.zero).AddComponent<BodyPivot>();
            body.Blisters = Child(go, "Blisters", Vector3.zero).AddComponent<Animator>();
            // Ice's animator is one level deeper, under IceRoot.
            body.Ice = Child(Child(go, "IceRoot", Vector3.zero), "Ice", Vector3.zero).AddComponent<Animator>();
            body.cutTransform = Child(spine, "Cut", Vector3.zero).transform;
            body.bunFront = Child(go, "BunFront", Vector3.zero);
            body.bunBack = Child(go, "BunBack", Vector3.zero);
            // These start as empty lists, not null.
            body.threeSliceTransforms = new List<Transform>();
            body.choppedPart = new List<GameObject>();
            return body;
        }

        /// <summary>
        /// The skins' outfit pieces BodyType loads by path (Skins/skin/size/part). Every skin gets
        /// the same plain pieces, an animator each; the legs carry the boots and flippers.
        /// </summary>
        private static void BuildSkins()
        {
            // 3 sizes × 5 parts makes 15 pieces, all under the inactive prefab holder.
            string[] sizes = { StringHelper.small, StringHelper.medium, StringHelper.large };
            string[] parts = { StringHelper.hat, StringHelper.head, StringHelper.arms, StringHelper.belt, StringHelper.legs };
            foreach (string size in sizes)
            {
                foreach (string part in parts)
                {
                    GameObject piece = Prefab(size + "_" + part);
                    piece.AddComponent<Animator>();
                    if (part == StringHelper.legs)
                    {
                        Legs legs = piece.AddComponent<Legs>();
                        legs.BootParts = new List<GameObject> { Child(piece, "Boots", Vector3.zero) };
                        legs.FlipperParts = new List<GameObject> { Child(piece, "Flippers", Vector3.zero) };
                    }
                    // The same piece object is handed to Resources.Add under every skin except
                    // None, so each skin's path for this size and part leads to it.
                    foreach (SkinType skin in Enum.GetValues(typeof(SkinType)))
                    {
                        if (skin != SkinType.None)
                        {
                            Resources.Add(StringHelper.GetSkinResourceFolder(skin, size, part), piece);
                        }
                    }
                }
            }
        }

        private static GameObject BuildGameManager()
        {
            GameObject root = Root("GameManager");
            GameManager manager = root.AddComponent<GameManager>();
            // LevelsData is loaded from Resources under Data/LevelsData; it is not built here.
            manager.levelsData = Resources.Load<LevelsData>("Data/LevelsData");
            manager.managerPrefab = ParticleManagerPrefab();
            manager.div = Child(root, "Divider", Vector3.zero);
            // One divider root per theme, named after the theme, in themeNames order.
            manager.themeDivRoot = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                manager.themeDivRoot[i] = Child(root, themeNames[i], Vector3.zero);
            }
            // Props tiles are 80 long and platform tiles 10 long. Each PerTheme call yields three
            // prefabs named Props or a colour plus the theme, for example BlueKitchen.
            manager.propsPrefab = PerTheme(theme => Tile("Props" + theme, 80f));
            manager.bluePlatformPrefab = PerTheme(theme => Tile("Blue" + theme, 10f));
            manager.brownPlatformPrefab = PerTheme(theme => Tile("Brown" + theme, 10f));
            manager.pinkPlatformPrefab = PerTheme(theme => Tile("Pink" + theme, 10f));
            manager.purplePlatformPrefab = PerTheme(theme => Tile("Purple" + theme, 10f));

            // Obstacle prefabs are named type plus theme, for example GuillotineBeach. Dicer is
            // built as a single guillotine carrying its own type.
            manager.guillotinePrefab = PerTheme(theme => Guillotine(ObstacleType.Guillotine, theme));
            manager.doubleGuillotinePrefab = PerTheme(DoubleGuillotine);
            manager.tripleGuillotinePrefab = PerTheme(TripleGuillotine);
            manager.slicerPrefab = PerTheme(theme => Saw(ObstacleType.Slicer, theme));
            manager.verticalSawPrefab = PerTheme(theme => Saw(ObstacleType.VerticalSaw, theme));
            manager.invertedVerticalSawPrefab = PerTheme(theme => Saw(ObstacleType.InvertedVerticalSaw, theme));
            manager.dicerPrefab = PerTheme(theme => Guillotine(ObstacleType.Dicer, theme));
            manager.doubleVerticalSawPrefab = PerTheme(theme => DoubleSaw(ObstacleType.DoubleVerticalSaw, theme));
            manager.invertedDoubleVerticalSawPrefab = PerTheme(theme => DoubleSaw(ObstacleType.InvertedDoubleVerticalSaw, theme));
            // Burner sections take 3 units per flame, so they are 3, 6 and 9 long.
            manager.burnerPrefab = PerTheme(theme => Burners(ObstacleType.Burner, 1, theme));
            manager.doubleBurnerPrefab = PerTheme(theme => Burners(ObstacleType.DoubleBurner, 2, theme));
            manager.tripleBurnerPrefab = PerTheme(theme => Burners(ObstacleType.TripleBurner, 3, theme));
            manager.hammerPrefab = PerTheme(theme => Animated(ObstacleType.Hammer, theme));
            manager.rotatingKnivesPrefab = PerTheme(RotatingKnives);
            manager.hookPrefab = PerTheme(theme => Animated(ObstacleType.Hook, theme));
            manager.catPrefab = PerTheme(theme => Animated(ObstacleType.Cat, theme));
            // The sink number is the water's width, and the section is one unit longer, so Sink3
            // is 4 long.
            manager.sink3Prefab = PerTheme(theme => Sink(ObstacleType.Sink3, 3f, theme));
            manager.sink4Prefab = PerTheme(theme => Sink(ObstacleType.Sink4, 4f, theme));
            manager.sink5Prefab = PerTheme(theme => Sink(ObstacleType.Sink5, 5f, theme));
            manager.sink6Prefab = PerTheme(theme => Sink(ObstacleType.Sink6, 6f, theme));

            // The win mark is a scene object, not a prefab. It is woken here at once at the
            // origin, before GameManager wakes.
            GameObject win = Root("LevelWinMark");
            win.AddComponent<WinMarker>();
            // The box is centred on the mark, so it reaches 20 up and 20 down.
            Box(win, new Vector2(1f, 40f), Vector2.zero, true);
            win.SetActive(true);
            manager.levelWinMark = win;
            manager.bestScoreMark = Root("BestScoreMark");
            manager.bestScoreMark.SetActive(true);

            // Slot i holds the item whose ItemType value is i, for values 0 to 5.
            manager.itemPrefabs = new Transform[6];
            for (int i = 0; i < manager.itemPrefabs.Length; i++)
            {
                manager.itemPrefabs[i] = ItemPrefab((ItemType)i);
            }

            // Release values.
            manager.debugOptions = DebugItemOptions.None;
            manager.obstacleTest = ObstacleType.None;
            manager.modifierTest = ItemType.None;
            manager.themeModifier = ThemeType.None;
            return root;
        }

        // Obstacles --------------------------------------------------------------------------

        /// <summary>
        /// The section GameManager places: coins and power-ups go in the slots before it.
        /// </summary>
        private static ObstacleParent Section(ObstacleType type, string theme, float length)
        {
            GameObject go = Prefab(type + theme);
            ObstacleParent parent = go.AddComponent<ObstacleParent>();
            parent.type = type;
            parent.length = length;
            // Coin slots sit at x = -6 and -4 and the power-up at -5. All are before the section's
            // origin, which the player reaches first when running along +x.
            parent.coinsSlots = new Transform[]
            {
                Child(go, "Coin0", new Vector3(-6f, 0f, 0f)).transform,
                Child(go, "Coin1", new Vector3(-4f, 0f, 0f)).transform
            };
            parent.powerUpSlots = new Transform[] { Child(go, "PowerUp", new Vector3(-5f, 0f, 0f)).transform };
            return parent;
        }

        /// <summary>
        /// A trigger that kills the player on touch.
        /// </summary>
        private static Collider2D Attack(GameObject parent, Vector2 size, Vector2 offset, bool active)
        {
            // Always named Attack and kept on its own child, so it can be switched on and off
            // apart from its parent.
            GameObject go = Child(parent, "Attack", Vector3.zero);
            go.AddComponent<ObstacleAttack>();
            Collider2D collider = Box(go, size, offset, true);
            // With active false, the trigger stays off even when its tree wakes, until something
            // sets it active.
            go.SetActive(active);
            return collider;
        }

        private struct Blade
        {
            public GameObject cutter;
            public GameObject block;
            public Collider2D attack;
            public Transform hiPosition;
            public ShakeTransform shake;
        }

        /// <summary>
        /// A falling blade: its attack reaches 4 below it, so it harms only near the floor; the
        /// block stands where it lands.
        /// </summary>
        private static Blade MakeBlade(GameObject parent, float x)
        {
            Blade blade = new Blade();
            // Frame names carry x (Frame0, Frame3, Frame6), so the frames under one cutter have
            // different names.
            GameObject frame = Child(parent, "Frame" + x, new Vector3(x, 0f, 0f));
            blade.shake = frame.AddComponent<ShakeTransform>();
            // The blade starts 6 above the frame.
            blade.cutter = Child(frame, "Blade", new Vector3(0f, 6f, 0f));
            // Offset 2 and height 4 place the box from the blade's own y up to 4 above it, which
            // at rest is y 6 to 10 in the frame; it is built off.
            blade.attack = Attack(blade.cutter, new Vector2(1.2f, 4f), new Vector2(0f, 2f), false);
            blade.block = Child(frame, "Block", Vector3.zero);
            // A solid box, not a trigger, 1.2 × 3 with offset 1.5, so it spans from the floor up
            // to y = 3. It is hidden until set active.
            Box(blade.block, new Vector2(1.2f, 3f), new Vector2(0f, 1.5f), false);
            blade.block.SetActive(false);
            // Tip sits at the frame's origin, at floor level.
            blade.hiPosition = Child(frame, "Tip", Vector3.zero).transform;
            return blade;
        }

        private static GameObject Guillotine(ObstacleType type, string theme)
        {
            ObstacleParent parent = Section(type, theme, 4f);
            // A 4-long section with the cutter at x = 2, its middle.
            Cutter cutter = Child(parent.gameObject, "Cutter", new Vector3(2f, 0f, 0f)).AddComponent<Cutter>();
            cutter.type = type;
            cutter.lightSprites = new Sprite[2];
            Blade blade = MakeBlade(cutter.gameObject, 0f);
            cutter.cutter = blade.cutter;
            cutter.block = blade.block;
            cutter.attackCollider = blade.attack;
            cutter.hiPosition = blade.hiPosition;
            cutter.shakeTransform = blade.shake;
            return parent.gameObject;
        }

        private static GameObject DoubleGuillotine(string theme)
        {
            ObstacleParent parent = Section(ObstacleType.DoubleGuillotine, theme, 7f);
            DoubleCutter cutter = Child(parent.gameObject, "DoubleCutter", new Vector3(2f, 0f, 0f)).AddComponent<DoubleCutter>();
            cutter.type = ObstacleType.DoubleGuillotine;
            cutter.lightSprites = new Sprite[2];
            Blade one = MakeBlade(cutter.gameObject, 0f);
            // Blades 3 apart from x = 2 place these at section x 2 and 5 in a 7-long section. The
            // triple adds a third at 8 in a 10-long section, so each size is 3 × blades + 1 long.
            Blade two = MakeBlade(cutter.gameObject, 3f);
            cutter.cutter1 = one.cutter;
            cutter.block1 = one.block;
            cutter.attackCollider1 = one.attack;
            cutter.hiPosition1 = one.hiPosition;
            cutter.shakeTransform1 = one.shake;
            cutter.cutter2 = two.cutter;
            cutter.block2 = two.block;
            cutter.attackCollider2 = two.attack;
            cutter.hiPosition2 = two.hiPosition;
            cutter.shakeTransform2 = two.shake;
            return parent.gameObject;
        }

        private static GameObject TripleGuillotine(string theme)
        {
            ObstacleParent parent = Section(ObstacleType.TripleGuillotine, theme, 10f);
            TrippleCutter cutter = Child(parent.gameObject, "TrippleCutter", new Vector3(2f, 0f, 0f)).AddComponent<TrippleCutter>();
            cutter.type = ObstacleType.TripleGuillotine;
            cutter.lightSprites = new Sprite[2];
            Blade one = MakeBlade(cutter.gameObject, 0f);
            Blade two = MakeBlade(cutter.gameObject, 3f);
            Blade three = MakeBlade(cutter.gameObject, 6f);
            cutter.cutter1 = one.cutter;
            cutter.block1 = one.block;
            cutter.attackCollider1 = one.attack;
            cutter.hiPosition1 = one.hiPosition;
            cutter.shakeTransform1 = one.shake;
            cutter.cutter2 = two.cutter;
            cutter.block2 = two.block;
            cutter.attackCollider2 = two.attack;
            cutter.hiPosition2 = two.hiPosition;
            cutter.shakeTransform2 = two.shake;
            cutter.cutter3 = three.cutter;
            cutter.block3 = three.block;
            cutter.attackCollider3 = three.attack;
            cutter.hiPosition3 = three.hiPosition;
            cutter.shakeTransform3 = three.shake;
            return parent.gameObject;
        }

        /// <summary>
        /// Slicer and vertical saws: Saw moves the blade's body; the blade harms where it is. The
        /// Slicer's is a flat knife, which a sausage bent low enough passes under.
        /// </summary>
        private static GameObject Saw(ObstacleType type, string theme)
        {
            ObstacleParent parent = Section(type, theme, 4f);
            GameObject go = Child(parent.gameObject, "Saw", Vector3.zero);
            Saw saw = go.AddComponent<Saw>();
            saw.type = type;
            saw.LoopingAudio = go.AddComponent<AudioSource>();
            saw.saw = Child(go, "Blade", Vector3.zero);
            // The kinematic Rigidbody2D on the blade takes in the collider of its Attack child,
            // and neither gravity nor forces move it.
            saw.saw.AddComponent<Rigidbody2D>().isKinematic = true;
            // The Slicer's box is 1.5 × 0.4 and the others are 1.5 × 1.5. All are centred on the
            // blade and active from the start.
            Attack(saw.saw, new Vector2(1.5f, type == ObstacleType.Slicer ? 0.4f : 1.5f), Vector2.zero, true);
            return parent.gameObject;
        }

        private static GameObject DoubleSaw(ObstacleType type, string theme)
        {
            ObstacleParent parent = Section(type, theme, 7f);
            GameObject go = Child(parent.gameObject, "DoubleSaw", Vector3.zero);
            DoubleSaw saw = go.AddComponent<DoubleSaw>();
            saw.type = type;
            saw.LoopingAudio = go.AddComponent<AudioSource>();
            saw.saw01 = Child(go, "Blade1", Vector3.zero);
            // The second blade sits 5.2 along x from the first, in a 7-long section.
            saw.saw02 = Child(go, "Blade2", new Vector3(5.2f, 0f, 0f));
            foreach (GameObject blade in new GameObject[] { saw.saw01, saw.saw02 })
            {
                blade.AddComponent<Rigidbody2D>().isKinematic = true;
                Attack(blade, new Vector2(1.5f, 1.5f), Vector2.zero, true);
            }
            return parent.gameObject;
        }

        /// <summary>
        /// One burner per flame; the flame is the attack, lit only while it fires.
        /// </summary>
        private static GameObject Burners(ObstacleType type, int count, string theme)
        {
            ObstacleParent parent = Section(type, theme, 3f * count);
            for (int i = 0; i < count; i++)
            {
                // Each burner is centred in its 3-unit slot, at x 1.5, 4.5 and 7.5 for three.
                GameObject go = Child(parent.gameObject, "Burner" + i, new Vector3(1.5f + 3f * i, 0f, 0f));
                Burner burner = go.AddComponent<Burner>();
                burner.type = type;
                burner.lightSprites = new Sprite[2];
                burner.sprite = go.AddComponent<SpriteRenderer>();
                burner.fireParticles = Child(go, "FireParticles", Vector3.zero).AddComponent<ParticleSystem>();
                burner.fire = Child(go, "Fire", Vector3.zero);
                // The attack reaches from the floor to y = 3 and is itself active. Fire is
                // switched off on the next line, so the flame and its trigger stay out until Fire
                // is shown.
                Attack(burner.fire, new Vector2(1.5f, 3f), new Vector2(0f, 1.5f), true);
                burner.fire.SetActive(false);
            }
            return parent.gameObject;
        }

        /// <summary>
        /// Its animation swings the spinner; the blade at its tip harms.
        /// </summary>
        private static GameObject RotatingKnives(string theme)
        {
            ObstacleParent parent = Section(ObstacleType.RotatingKnives, theme, 4f);
            GameObject go = Child(parent.gameObject, "Spinner", Vector3.zero);
            Spinner spinner = go.AddComponent<Spinner>();
            spinner.type = ObstacleType.RotatingKnives;
            // spinner.parent points to the section's transform, not to the Spinner object.
            spinner.parent = parent.transform;
            spinner.LoopingAudio = go.AddComponent<AudioSource>();
            spinner.spinner = Child(go, "Knives", new Vector3(2f, 0f, 0f));
            spinner.spinner.AddComponent<Rigidbody2D>().isKinematic = true;
            // The attack is a 1 × 1 box on a Tip 2 above the knives' pivot, which sits at x = 2.
            Attack(Child(spinner.spinner, "Tip", new Vector3(0f, 2f, 0f)), new Vector2(1f, 1f), Vector2.zero, true);
            return parent.gameObject;
        }

        /// <summary>
        /// Hammer, hook and cat move by their animation, which turns the attack on when it
        /// strikes; with no animation played here, the attack stays off.
        /// </summary>
        private static GameObject Animated(ObstacleType type, string theme)
        {
            ObstacleParent parent = Section(type, theme, 4f);
            // Named after the type and placed at x = 2 in a 4-long section.
            GameObject go = Child(parent.gameObject, type.ToString(), new Vector3(2f, 0f, 0f));
            AnimatedObstacle obstacle = go.AddComponent<AnimatedObstacle>();
            obstacle.type = type;
            // DistanceToTrigger is 15 units for every animated obstacle built here.
            obstacle.DistanceToTrigger = 15f;
            obstacle.Animator = Child(go, "Animation", Vector3.zero).AddComponent<Animator>();
            // The attack sits on the Animation object, 1.5 wide from the floor to y = 3, and is
            // built off.
            Attack(obstacle.Animator.gameObject, new Vector2(1.5f, 3f), new Vector2(0f, 1.5f), false);
            if (type == ObstacleType.Hammer)
            {
                // Only the hammer gets HammerHitsGround, with its Tip and audio on the animated
                // object itself.
                HammerHitsGround hits = obstacle.Animator.gameObject.AddComponent<HammerHitsGround>();
                hits.Tip = obstacle.Animator.transform;
                hits.Audio = obstacle.Animator.gameObject.AddComponent<AudioSource>();
            }
            return parent.gameObject;
        }

        /// <summary>
        /// The water from x = 0 to width, 10 deep; whoever sinks to its bottom touches the drown
        /// mark.
        /// </summary>
        private static GameObject Sink(ObstacleType type, float width, string theme)
        {
            ObstacleParent parent = Section(type, theme, width + 1f);
            GameObject go = Child(parent.gameObject, "Sink", Vector3.zero);
            // Offset (width / 2, -4.5) with height 10 places the water from x 0 to width and from
            // y -9.5 up to 0.5, half a unit above the floor.
            Box(go, new Vector2(width, 10f), new Vector2(width * 0.5f, -4.5f), true);
            Sink sink = go.AddComponent<Sink>();
            sink.type = type;
            // SinkRate is 4 for every sink width.
            sink.SinkRate = 4f;
            sink.Animator = Child(go, "Tap", Vector3.zero).AddComponent<Animator>();
            // TapStopFinished is an AnimationBoolean on the tap's animator object.
            sink.TapStopFinished = sink.Animator.gameObject.AddComponent<AnimationBoolean>();
            sink.ValveAudio = go.AddComponent<AudioSource>();
            // The drown box is centred at y -8 and is 4 tall, so it spans y -10 to -6, overlapping
            // the water's lower part. For Sink3 it spans x 0 to 3.
            GameObject drown = Child(go, "Drown", new Vector3(width * 0.5f, -8f, 0f));
            drown.AddComponent<DrownTag>();
            Box(drown, new Vector2(width, 4f), Vector2.zero, true);
            return parent.gameObject;
        }

        // Items, tiles, particles ------------------------------------------------------------

        private static Transform ItemPrefab(ItemType type)
        {
            GameObject go = Prefab(type.ToString());
            go.AddComponent<Item>().type = type;
            // A 1 × 1 trigger at the item's origin, placed in the items pool category.
            Box(go, Vector2.one, Vector2.zero, true);
            PoolBoss.SetCategory(go.transform, StringHelper.items);
            return go.transform;
        }

        private static GameObject Tile(string name, float length)
        {
            GameObject go = Prefab(name);
            go.AddComponent<Platform>().length = length;
            return go;
        }

        private static GameObject ParticleManagerPrefab()
        {
            GameObject go = Prefab("Managers");
            ParticleManager particles = go.AddComponent<ParticleManager>();
            particles.textParticles = TextPrefab();
            // Each effect is its own prefab in the particles pool category.
            particles.coinCollectParticles = Particle("CoinCollect", StringHelper.particles).transform;
            particles.newBestParticles = Particle("NewBest", StringHelper.particles).transform;
            particles.pickItem = Particle("PickItem", StringHelper.particles).transform;
            particles.powerupGrow = Particle("PowerupGrow", StringHelper.particles).transform;
            particles.powerupShrink = Particle("PowerupShrink", StringHelper.particles).transform;
            particles.dustBodyImpact = Particle("DustBodyImpact", StringHelper.particles).transform;
            particles.shieldDestroy = Particle("ShieldDestroy", StringHelper.particles).transform;
            particles.dicerImpact = Particle("DicerImpact", StringHelper.particles).transform;
            particles.guillotineImpact = Particle("GuillotineImpact", StringHelper.particles).transform;
            particles.hammerImpact = Particle("HammerImpact", StringHelper.particles).transform;

            // One death effect per DeathType slot, shared by every skin's set.
            int count = Enum.GetValues(typeof(DeathType)).Length;
            // The array length is the number of DeathType values, and slot i is named Death plus
            // the name of DeathType value i.
            Transform[] deaths = new Transform[count];
            for (int i = 0; i < count; i++)
            {
                deaths[i] = Particle("Death" + (DeathType)i, StringHelper.playerDeaths).transform;
            }
            particles.smokedDeathParticles = deaths;
            particles.weisswurstDeathParticles = deaths;
            particles.blutwurstDeathParticles = deaths;
            particles.ninjaSmallDeathParticles = deaths;
            particles.ninjaMediumDeathParticles = deaths;
            particles.ninjaLargeDeathParticles = deaths;
            particles.potatoHeadDeathParticles = deaths;
            particles.carrotDeathParticles = deaths;
            particles.robotDeathParticles = deaths;
            particles.robotSmallDeathParticles = deaths;
            particles.zombieDeathParticles = deaths;
            particles.chocolateDeathParticles = deaths;
            particles.ghostDeathParticles = deaths;
            particles.baconDeathParticles = deaths;
            particles.skeletonDeathParticles = deaths;
            return go;
        }

        private static Transform TextPrefab()
        {
            GameObject go = Prefab("TextParticle");
            // The TextParticle and the UI Text it drives are on the same object.
            go.AddComponent<TextParticle>().text = go.AddComponent<UnityEngine.UI.Text>();
            PoolBoss.SetCategory(go.transform, StringHelper.particles);
            return go.transform;
        }

        private static GameObject Particle(string name, string category)
        {
            GameObject go = Prefab(name);
            go.AddComponent<ParticleSystem>();
            // Only FreezeParticles passes null, so it is the one particle prefab left without a
            // pool category.
            if (category != null)
            {
                PoolBoss.SetCategory(go.transform, category);
            }
            return go;
        }

        // Objects ----------------------------------------------------------------------------

        private static GameObject[] PerTheme(Func<string, GameObject> build)
        {
            // Calls build once per theme in themeNames order, so each array slot gets its own
            // prefab.
            GameObject[] list = new GameObject[3];
            for (int i = 0; i < list.Length; i++)
            {
                list[i] = build(themeNames[i]);
            }
            return list;
        }

        private static GameObject Root(string name)
        {
            GameObject go = new GameObject(name);
            // Inactive from the start, so components added afterwards don't wake until the root is
            // activated. Build does this for three roots, and BuildGameManager does it for the two
            // marks.
            go.SetActive(false);
            return go;
        }

        private static GameObject Prefab(string name)
        {
            GameObject go = new GameObject(name);
            // With worldPositionStays false, the prefab keeps a zero local position under the
            // holder.
            go.transform.SetParent(prefabs, false);
            return go;
        }

        private static GameObject Child(GameObject parent, string name, Vector3 localPosition)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            // The parent is set first and then the local position, so the position is measured
            // from the parent.
            go.transform.localPosition = localPosition;
            return go;
        }

        private static BoxCollider2D Box(GameObject go, Vector2 size, Vector2 offset, bool trigger)
        {
            BoxCollider2D box = go.AddComponent<BoxCollider2D>();
            box.size = size;
            box.offset = offset;
            // A trigger box reports overlaps, while a non-trigger box, such as the blade's block,
            // is solid.
            box.isTrigger = trigger;
            return box;
        }
    }
}
