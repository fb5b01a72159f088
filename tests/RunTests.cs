/*
 * Builds a whole game scene and its prefabs in code, fills the config tables the game reads, then
 * drives the game frame by frame and checks what it did. Run wires every object while its roots
 * are inactive, gives unset serialized fields what the engine's serializer would, and only then
 * activates the scene and steps one frame, so the components wake against a finished hierarchy.
 * The tests then start a run or the intro, feed taps through Engine and clicks through UICamera,
 * advance time, and assert on the game singletons and on the HUD digits read back through
 * Run.Shown. Each test builds its own Run, and most finish by checking that the captured output
 * holds no "Exception".
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Assets._Scripts.GameBase.Data;
using PathologicalGames;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Derives from World, which provides the output the tests search for logged exceptions.
/// </summary>
public class RunTests : World
{
    /// <summary>What the game scene holds for a run, and the prefabs it spawns, set as the inspector would.</summary>
    class Run
    {
        /// <summary>
        /// Nothing reactivates the prefabs root, so the templates under it never run themselves.
        /// Their own activeSelf stays true, so copies made from them start active.
        /// </summary>
        Transform scene, prefabs;
        public GameManager game;
        public MainSceneController intro;
        public UIManager ui;
        public CUIGameController hud;
        public CUINumber score, holy;
        public TipOthers tips;
        /// <summary>
        /// Ten digit templates named "0" to "9", with the array index equal to the digit. Every
        /// CUINumber shares this one array.
        /// </summary>
        Transform[] digits = new Transform[10];

        /// <summary>
        /// The maps string becomes the second column of the only map-set row. The store test passes
        /// "1+5" and expects to reach Map_STORE, while the default run meets Map_IN and then
        /// Map_OUT.
        /// </summary>
        public Run(string maps = "1+4")
        {
            scene = Go("Scene", null).transform;
            // While the scene is inactive, components added under it do not wake. Their fields can
            // therefore be set and defaulted first, and activation at the end wakes all of them at
            // once.
            scene.gameObject.SetActive(false);
            prefabs = Go("Prefabs", null).transform;
            prefabs.gameObject.SetActive(false);
            for (int i = 0; i < 10; i++) digits[i] = Go(i.ToString(), prefabs).transform;

            AudioManager audio = Add<AudioManager>(scene, "Audio");
            audio.musicSource = audio.gameObject.AddComponent<AudioSource>();
            audio.sfxSource = audio.gameObject.AddComponent<AudioSource>();
            // The coin-row test looks this pool up as PoolManager.Pools["RoadPool"], so the object
            // keeps that name.
            SpawnPool pool = Go("RoadPool", scene).AddComponent<SpawnPool>();
            Go("Ground", scene).AddComponent<Ground>();
            Camera camera = Add<Camera>(scene, "Camera");
            // The tag lets Camera.main find this camera. The store test uses it to turn the door's
            // world position into a screen point.
            camera.gameObject.tag = "MainCamera";
            camera.gameObject.AddComponent<CameraController>();
            camera.gameObject.AddComponent<tk2dCamera>();

            game = Add<GameManager>(scene, "GameManager");
            game.m_camera = camera;
            // The start point is 6 units left of the parkour point. The parkour and fight points
            // share x = 3.
            game.characterOriPoint = Point(scene, -3f, 0f);
            game.characterParkourPoint = Point(scene, 3f, 0f);
            game.characterFightPoint = Point(scene, 3f, 0f);
            game.characterTemp = HeroPrefab();
            game.mapManagerObj = MapManager();
            // GameMap and GameMapLayer prefabs go into the road pool, together with the map
            // manager template built just above.
            pool.CreatePrefabPool(new PrefabPool(Go("GameMap", prefabs).transform));
            pool.CreatePrefabPool(new PrefabPool(Go("GameMapLayer", prefabs).transform));

            GameObjList list = Add<GameObjList>(scene, "Templates");
            tkTrap trap = Add<tkTrap>(prefabs, "Thorns");
            trap.gameObject.AddComponent<SkeletonAnimation>();
            trap.gameObject.AddComponent<Renderer>();
            // The thorn collider is a circle of radius 0.3, centred 0.5 above the trap's root.
            trap.ColliderCenter = Point(trap.transform, 0f, 0.5f);
            trap.colliderType = tkTrap.ColliderType.Circle;
            trap.circleRadius = 0.3f;
            trap.trapType = TrapBehaviour.TrapType.Throns;
            // The template is registered under TrapSpawnManager.Type.Throns, the only type that
            // either trap spawner in this file asks for.
            list.TrapTemps = new[] { new GameObjList.TrapTemp { trapType = TrapSpawnManager.Type.Throns, tempTrap = trap.transform } };
            list.TempTrapDeath = Go("TrapDeath", prefabs).transform;

            ui = Add<UIManager>(scene, "UI");
            ui.BlackIn = Tween<TweenPosition>(scene);
            ui.BlackOut = Tween<TweenPosition>(scene);
            ui.LoadingAnim = Add<Animator>(scene, "Loading");
            ui.skip = Add<CUISkip>(scene, "Skip");
            // The UI manager and the skip control both point at the same object. The intro test
            // clicks it and first expects it to be active.
            ui.skipGo = ui.skip.skipGo = ui.skip.gameObject;
            ui.skip.skipBorn = Tween<TweenAlpha>(ui.skip.transform);
            ui.skip.skipTs = Tween<TweenScale>(ui.skip.transform);
            ui.skip.btnCollider = ui.skip.gameObject.AddComponent<BoxCollider>();
            // The HUD is stored both in the UI manager and in Run. Its transform is the game menu,
            // hidden here; the intro test expects it active once the run has started.
            ui.gameController = hud = Hud();
            ui.menuGame = hud.transform;
            ui.menuGame.gameObject.SetActive(false);
            ui.mainController = Menu();
            tips = Tips();

            DataMapSet mapSet = new DataMapSet();
            // A single row of five columns, with maps in the second.
            mapSet.InitMapSetInfo(new List<DataModel> { new DataModel { datas = new[] { "0", maps, "1", "1", "1" } } });
            Table("dataMapSet", mapSet);
            List<DataModel> rows = new List<DataModel>();
            // Seven identical gun rows, matching the seven skeleton_guns slots and the seven tip
            // icons. The store test expects the trial gun at index 6, the last of them.
            string[] gun = { "10", "10", "10", "10", "10", "10", "10", "1+1", "1+1", "1+1", "1+1", "1+1", "1+1", "1+1", "1", "1+1", "1+1", "1+1" };
            for (int i = 0; i < 7; i++) rows.Add(new DataModel { datas = gun });
            DataGun guns = new DataGun();
            guns.InitGunInfo(rows);
            Table("dataGun", guns);
            DataCharacter role = new DataCharacter();
            role.InitRole(XMLPath.ROLE_RECORDS[0]);
            Table("dataRole", role);

            // Defaults runs after all wiring, because it only fills fields that are still null.
            // The prefabs get theirs too, so copies carry the filled values.
            Defaults(prefabs);
            Defaults(scene);
            scene.gameObject.SetActive(true);
            GUIDEInfo.HasParkourGuide = GUIDEInfo.HasRebornGuide = true;
            // One frame after activation lets the woken components run their first update before
            // any test calls in.
            Engine.Frame();
        }

        /// <summary>The config tables and role record the game reads through DataManager; its loader stops at the cipher.</summary>
        static void Table(string field, object table)
        {
            // The field is private, so it is set by reflection on the singleton. If the name is
            // wrong, GetField returns null and SetValue throws NullReferenceException.
            typeof(DataManager).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(DataManager.Instance, table);
        }

        /// <summary>
        /// The hero template has a Player child for animation, a Gun mount and collider centre, and
        /// one Gun template that all seven gun slots point to.
        /// </summary>
        Transform HeroPrefab()
        {
            GameObject hero = Go("Hero", prefabs);
            GameObject player = Go("Player", hero.transform);
            player.AddComponent<SkeletonAnimation>();
            player.AddComponent<Renderer>();
            player.AddComponent<SpineAnimationManager>();
            Go("ColliderCenter", hero.transform);
            // Physics gravity is switched off. The motor's values set below give a gravity of -25
            // and cap the fall speed at -20 instead.
            hero.AddComponent<Rigidbody2D>().gravityScale = 0f;
            CharacterSystem system = hero.AddComponent<CharacterSystem>();
            system.player = player;
            system.gunPosition = Go("Gun", hero.transform).transform;
            GunBehaviour gun = Add<GunBehaviour>(prefabs, "Gun");
            gun.skeletonAnimation = gun.gameObject.AddComponent<SkeletonAnimation>();
            gun.gameObject.AddComponent<Renderer>();
            system.skeleton_guns = new Transform[7];
            for (int i = 0; i < 7; i++) system.skeleton_guns[i] = gun.transform;
            hero.AddComponent<CharacterStatus>();
            CharacterMotor motor = hero.AddComponent<CharacterMotor>();
            motor.movement = new CharacterMotor.MotorMovement { Grivaty = -25f, Mass = 1f, maxFallDownSpeed = -20f, jumpOriSpeed = 10f, doubleJumpSpeed = 10f, deadUpSpeed = 5f };
            // The ground check point is the hero's own root, the point that Ground snaps to y = 0.
            hero.AddComponent<CharacterGround>().CheckPoint = hero.transform;
            CharacterCollider collider = hero.AddComponent<CharacterCollider>();
            collider.radius = 0.5f;
            // A radius of 0.5 around a centre 0.8 above the hero's root.
            collider.adjust = new Vector3(0f, 0.8f, 0f);
            CharacterEffect effect = hero.AddComponent<CharacterEffect>();
            effect.goldStarEffect = effect.groundEffect = Go("Effect", prefabs).transform;
            hero.AddComponent<CharacterAttack>();
            hero.AddComponent<CharacterSound>();
            hero.AddComponent<InputController>();
            return hero.transform;
        }

        Transform MapManager()
        {
            MapSpawnManager manager = Add<MapSpawnManager>(prefabs, "MapManager");
            Transform piece = Piece("Piece");
            // Plain and fight use the same bare piece but differ in group count (1 and 2). Coins,
            // traps and store each use their own piece.
            Map plain = Segment(1, piece), fight = Segment(2, piece), coins = Segment(2, GoldPiece()), traps = Segment(2, TrapPiece()), store = Segment(1, StorePiece());
            // Every CMapType is mapped. For example, Map_FIGHT gets the fight segment with
            // features (false, false, true), Map_IN gets coins with (true, true, true), and any
            // type not named falls to plain.
            foreach (CMapType type in Enum.GetValues(typeof(CMapType)))
            {
                bool steer = type == CMapType.Map_STORE || type == CMapType.Map_FIGHT;
                Map map = type == CMapType.Map_IN ? coins : type == CMapType.Map_OUT ? traps : type == CMapType.Map_STORE ? store : steer ? fight : plain;
                manager.L_Maps.Add(new MapSpawnManager.CTypeToMap { m_Type = type, m_Map = map, m_Features = new CMapFeatures(map == coins || map == traps, !steer, true) });
            }
            return manager.transform;
        }

        Transform Piece(string name)
        {
            Transform piece = Go(name, prefabs).transform;
            // Every piece ends in a child named Contant.MapEnd, 12 units to the right. The
            // non-looping layer test builds the same shape.
            Point(piece, 12f, 0f).name = Contant.MapEnd;
            return piece;
        }

        /// <summary>A ground piece with three coins at the hero's height.</summary>
        Transform GoldPiece()
        {
            Transform piece = Piece("GoldPiece");
            tkGold gold = Add<tkGold>(prefabs, "Gold");
            gold.gameObject.AddComponent<SkeletonAnimation>();
            gold.gameObject.AddComponent<Renderer>();
            gold.ColliderCenter = gold.transform;
            // The coin's collider centre is its own root, with radius 0.3.
            gold.radius = 0.3f;
            GoldSpawnPoint point = Add<GoldSpawnPoint>(piece, "Coins");
            // Coins start 4 units into the piece at y = 0.8, the height of the hero's collider
            // centre.
            point.transform.localPosition = new Vector3(4f, 0.8f, 0f);
            point.GoldObj = gold.transform;
            point.count = 3;
            GoldGroup group = point.gameObject.AddComponent<GoldGroup>();
            group.goldPoints.Add(point);
            // The point, its group and the group's manager all sit on one object. The manager
            // lists the group, and the group lists the point.
            point.gameObject.AddComponent<GoldSpawnManager>().goldGroups.Add(group);
            return piece;
        }

        /// <summary>A ground piece with a thorn trap, its manager as the map editor leaves it.</summary>
        Transform TrapPiece()
        {
            Transform piece = Piece("TrapPiece");
            TrapSpawnManager manager = Add<TrapSpawnManager>(piece, "Trap");
            manager.transform.localPosition = new Vector3(6f, 0f, 0f);
            // Only the trap type is given. The spawner's other trap settings keep whatever
            // TrapInfo defaults to.
            manager.isEdited = true;
            manager.traps.Add(new TrapSpawnManager.TrapInfo { type = TrapSpawnManager.Type.Throns });
            return piece;
        }

        /// <summary>The store's ground piece with its door to the fight.</summary>
        Transform StorePiece()
        {
            Transform piece = Piece("StorePiece");
            // The door is a Button, so it carries the BoxCollider that the tap's raycast hits.
            // After the trial gun is taken, the store test expects its Closed child to be
            // inactive.
            MapStoreBtnBehaviour door = Button(piece, "Door").AddComponent<MapStoreBtnBehaviour>();
            door.btnType = MapStoreBtnBehaviour.BtnType.Door;
            door.myButton = door.gameObject.AddComponent<MUIButton>();
            door.doorGo = Go("Closed", door.transform);
            door.guideGo = Go("Guide", door.transform);
            return piece;
        }

        /// <summary>The tip panel (hidden until shown) with its buttons, texts, icons and the reconfirm dialog it wires.</summary>
        TipOthers Tips()
        {
            TipOthers tips = Add<TipOthers>(scene, "Tips");
            Transform t = tips.transform;
            // The panel starts hidden. The store test expects the door tap to show it with the Try
            // button active.
            tips.gameObject.SetActive(false);
            tips.btnClose = Button(t, "Close");
            tips.btnEquipt = Button(t, "Equip");
            tips.btnGet = Button(t, "Get");
            tips.btnTry = Button(t, "Try");
            tips.btnBuy = Button(t, "Buy");
            tips.textGos = new[] { Go("Text", t), Go("Text", t), Go("Text", t), Go("Text", t) };
            Transform[] icons = new Transform[7];
            for (int i = 0; i < 7; i++) icons[i] = Go("Icon" + i, prefabs).transform;
            // Three icon units, and only the third carries the seven icon transforms.
            tips.ICONS = new[] { new TipOthers.ICONUnit(), new TipOthers.ICONUnit(), new TipOthers.ICONUnit { ICONTrans = icons } };
            tips.iconParent = t;
            tips.dateDisplay = Add<CBagDateDisplay>(t, "Date");
            tips.dateDisplay.lbDate = tips.dateDisplay.gameObject.AddComponent<UILabel>();
            tips.numCount = Number(t, CUINumber.NumberType.Display);
            tips.reconfirmController = Add<CPayReconfirm>(scene, "Reconfirm");
            // The reconfirm dialog also starts hidden. Its Yes, No and four select buttons are
            // created under the tip panel.
            tips.reconfirmController.gameObject.SetActive(false);
            tips.reconfirmController.btnYes = Button(t, "Yes");
            tips.reconfirmController.btnNo = Button(t, "No");
            tips.reconfirmController.btnSelects = new CPayReconfirm.BtnSelect[4];
            for (int i = 0; i < 4; i++) tips.reconfirmController.btnSelects[i] = new CPayReconfirm.BtnSelect { btnSelected = Button(t, "Select") };
            // A CUITipController is created and given the tip panel.
            Add<CUITipController>(scene, "TipController").tipOthers = tips;
            return tips;
        }

        /// <summary>A map asset of eight layers; the hero's layer (1) plays the given pieces in each of its groups.</summary>
        static Map Segment(int groups, params Transform[] pieces)
        {
            // For example, Segment(2, coins) gives eight empty layers, and then two groups in
            // layer 1, each with one GoldPiece item.
            Map map = new Map();
            for (int i = 0; i < 8; i++) map.MapLayers.Add(new MapLayer());
            for (int g = 0; g < groups; g++)
            {
                MapGroup group = new MapGroup();
                // Each group lists every given piece, in argument order.
                foreach (Transform piece in pieces) group.items.Add(new MapItem { itemPrefab = piece.gameObject });
                map.MapLayers[1].groups.Add(group);
            }
            return map;
        }

        CUIGameController Hud()
        {
            CUIGameController hud = Add<CUIGameController>(scene, "Hud");
            Transform t = hud.transform;
            hud.ready2Fight = Add<SkeletonAnimation>(t, "Ready");
            hud.finishAnim = Add<SkeletonAnimation>(t, "Finish");
            hud.fightAnim = Add<SkeletonAnimation>(t, "Fight");
            hud.ItemParkourPoses = new[] { Tween<TweenPosition>(t) };
            // The intro test expects this item marker at Vector3.up once the run is under way.
            hud.ItemParkourPoses[0].to = Vector3.up;
            hud.btnPauseCollider = hud.gameObject.AddComponent<BoxCollider>();
            hud.EnemyCountPos = Tween<TweenPosition>(t);
            hud.rebornGemGo = Go("RebornGem", t);
            // There are two reborn controls: one under RebornGem, which the tests check and click,
            // and one directly under the HUD.
            hud.rebornGemController = Reborn(hud.rebornGemGo.transform);
            hud.rebornHolyController = Reborn(t);
            // The holy and HP counters on the HUD share one number object. The holy count that the
            // tests read is the separate number kept below.
            hud.numHoly = hud.numHP = Number(t, CUINumber.NumberType.Display);
            hud.progressHoly = Add<CProgressLiquid>(t, "Bottle");
            hud.progressHoly.holySprite = hud.progressHoly.gameObject.AddComponent<UISprite>();
            hud.progressHoly.bottleTweenScale = Tween<TweenScale>(t);
            hud.btnRide = Button(t, "Ride").AddComponent<CBtnRide>();
            score = Number(t, CUINumber.NumberType.Score);
            holy = Number(t, CUINumber.NumberType.Holy);
            return hud;
        }

        CUIReborn Reborn(Transform parent)
        {
            CUIReborn reborn = Add<CUIReborn>(parent, "Reborn");
            reborn.btnScale = Tween<TweenScale>(parent);
            reborn.btnReborn = Button(parent, "Button").AddComponent<CUIBtnReborn>();
            reborn.numCostY = Number(parent, CUINumber.NumberType.Display);
            reborn.numCostN = Number(parent, CUINumber.NumberType.Display);
            return reborn;
        }

        CUINumber Number(Transform parent, CUINumber.NumberType type)
        {
            CUINumber number = Add<CUINumber>(parent, "Number");
            number.m_numberType = type;
            // Every number shares the same digit templates. theParent is the number's own
            // transform, and Shown reads its children in order.
            number.m_Numbers = digits;
            number.theParent = number.transform;
            return number;
        }

        CMainController Menu()
        {
            CMainController menu = Add<CMainController>(scene, "Main");
            Transform t = menu.transform;
            menu.levelGo = Go("Level", t);
            menu.pointChooseRight = Point(t, 5f, 0f);
            menu.posNext = Tween<TweenPosition>(t);
            menu.posPrevious = Tween<TweenPosition>(t);
            menu.posLeftBottom = Tween<TweenPosition>(t);
            menu.posRightBottom = Tween<TweenPosition>(t);
            menu.scaleStore = Tween<TweenScale>(t);
            menu.MainScene = Go("MainScene", scene);
            intro = menu.mainSceneController = menu.MainScene.AddComponent<MainSceneController>();
            Transform s = menu.MainScene.transform;
            intro.moonAnim = Add<Animator>(s, "Moon");
            intro.buildingAnim = Add<Animator>(s, "Building");
            intro.paths = new Transform[6];
            // Six path points along x = 1 to 6 in the scene root. The intro test expects the intro
            // object to stand at the sixth after 5.5 seconds.
            for (int i = 0; i < 6; i++) intro.paths[i] = Point(scene, i + 1f, 0f);
            intro.mainCharacter = Add<MainCharacterController>(s, "Walker");
            intro.mainCharacter.gameObject.AddComponent<SkeletonAnimation>();
            // All seven walker points are the MainScene transform itself.
            intro.mainCharacter.points = intro.mainCharacter.targetPoints = new[] { s, s, s, s, s, s, s };
            intro.mainBoss = Add<MainBossController>(s, "Boss");
            intro.mainBoss.skeletonAnim = intro.mainBoss.gameObject.AddComponent<SkeletonAnimation>();
            intro.mainBossTrans = intro.mainBoss.transform;
            intro.point_boss = Point(s, 8f, 0f);
            intro.dialogs = new TweenScale[7];
            // Each dialog tween starts from y scale 0. The intro test expects dialog 0 at full
            // scale during the intro and back under 0.1 after the skip.
            for (int i = 0; i < 7; i++) (intro.dialogs[i] = Tween<TweenScale>(s)).from = new Vector3(1f, 0f, 1f);
            return menu;
        }

        /// <summary>Hands the run to GameManager as the intro's fade does, and plays until the hero has run in.</summary>
        public CharacterSystem Start()
        {
            game.BeginStartGame();
            // Nine seconds covers the hero running in, before any test input.
            Engine.RunSeconds(9f);
            return Hero;
        }

        /// <summary>
        /// Reads through GameInfo, so it holds a character only once a run has started.
        /// </summary>
        public CharacterSystem Hero { get { return GameInfo.Instance.role.m_System; } }

        /// <summary>A thorn trap put down at the hero by a trap spawner, as a map piece would, and the frames until it struck.</summary>
        public Transform Trap()
        {
            TrapSpawnManager spawner = Add<TrapSpawnManager>(scene, "Trap");
            spawner.transform.position = Hero.transform.position;
            spawner.isEdited = true;
            spawner.traps.Add(new TrapSpawnManager.TrapInfo { type = TrapSpawnManager.Type.Throns });
            // One frame lets the spawner put its trap down. The newest entry in currentTraps is
            // then taken as that trap.
            Engine.Frame();
            Transform trap = GameInfo.Instance.currentTraps[GameInfo.Instance.currentTraps.Count - 1].trapTrans;
            // Two more frames give the trap time to strike or not. The tests read a struck trap as
            // active and an untouched one as inactive.
            Engine.Run(2);
            return trap;
        }

        /// <summary>A pet to ride, as PetManager spawns it.</summary>
        public Transform Mount()
        {
            GameObject pet = Go("Pet", scene);
            pet.SetActive(false);
            pet.AddComponent<SkeletonAnimation>();
            pet.AddComponent<SpineAnimationManager>();
            // The pet is built inactive so Defaults fills its fields before activation wakes it.
            Defaults(pet.transform);
            pet.SetActive(true);
            return pet.transform;
        }

        /// <summary>The number a HUD number shows, read from its digits.</summary>
        public static string Shown(CUINumber number)
        {
            string shown = "";
            // Only each child's first character counts, so a name suffix such as "(Clone)" is
            // ignored. Children named "1(Clone)" then "2(Clone)" give "12".
            foreach (Transform digit in number.theParent) shown += digit.name[0];
            return shown;
        }

        /// <summary>The ground at y = 0: the contact that the engine would find and the stand-in does not.</summary>
        class Ground : MonoBehaviour
        {
            /// <summary>
            /// Each LateUpdate, a hero that is unparented, at or below y = 0 and not rising is put
            /// back on y = 0 with zero velocity. It is then sent a ground collision from this
            /// object.
            /// </summary>
            void LateUpdate()
            {
                Transform hero = GameInfo.Instance.role == null ? null : GameInfo.Instance.role.m_Character;
                // The !hero check uses Unity's object test, so a destroyed hero also returns
                // early. Once the hero has a parent, this object leaves its position alone.
                if (!hero || hero.parent || hero.position.y > 0f || hero.GetComponent<Rigidbody2D>().velocity.y > 0f) return;
                // For example, a hero at y = -0.3 falling at -5 is placed at y = 0 with zero
                // velocity. The jump test expects exactly 0 after landing.
                hero.position = new Vector3(hero.position.x, 0f, hero.position.z);
                hero.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                hero.SendMessage("OnCollisionEnter2D", new Collision2D(gameObject));
            }
        }

        static GameObject Go(string name, Transform parent)
        {
            GameObject go = new GameObject(name);
            // Passing false keeps local coordinates, so a new object sits at its parent's origin.
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        static T Add<T>(Transform parent, string name) where T : Component { return Go(name, parent).AddComponent<T>(); }

        /// <summary>A button: an object with the collider that a tap finds.</summary>
        static GameObject Button(Transform parent, string name) { return Add<BoxCollider>(parent, name).gameObject; }

        static Transform Point(Transform parent, float x, float y)
        {
            Transform point = Go("Point", parent).transform;
            // Points are named "Point" and placed in the parent's local space at z = 0.
            point.localPosition = new Vector3(x, y, 0f);
            return point;
        }

        /// <summary>A tween at rest, as the scenes keep them until played.</summary>
        static T Tween<T>(Transform parent) where T : UITweener
        {
            T tween = Add<T>(parent, typeof(T).Name);
            // Disabled, so the tween does not play until something enables it.
            tween.enabled = false;
            return tween;
        }

        /// <summary>What the engine's serializer gives the fields a scene leaves unset: empty arrays, lists and strings,
        /// new instances of serializable classes.</summary>
        static void Defaults(Transform root)
        {
            // Passing true includes components on inactive objects, which covers everything built
            // here.
            foreach (MonoBehaviour b in root.GetComponentsInChildren<MonoBehaviour>(true))
            {
                // The walk stops at the first type from UnityEngine's own assembly, so only fields
                // declared in game and test classes are filled.
                for (Type t = b.GetType(); t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        Type type = f.FieldType;
                        // Fields already set are left alone, which keeps every reference Run
                        // wired. Value-type fields are never null, so they are never touched.
                        if (f.GetValue(b) != null || f.IsDefined(typeof(NonSerializedAttribute)) || !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                        // For example, a null private int[] marked SerializeField becomes an empty
                        // array. List<T> is Serializable and has a parameterless constructor, so
                        // null lists become new empty ones. Delegates also carry Serializable, so
                        // they are excluded.
                        if (type.IsArray) f.SetValue(b, Array.CreateInstance(type.GetElementType(), 0));
                        else if (type == typeof(string)) f.SetValue(b, "");
                        else if (type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
                            f.SetValue(b, Activator.CreateInstance(type));
                    }
                }
            }
        }
    }

    [Fact]
    public void IntroLegsDialogsAndSkipStartARun()
    {
        Run run = new Run();
        run.intro.Init();
        run.intro.BeginPlay();
        Engine.RunSeconds(5.5f);

        Assert.True(run.ui.skipGo.activeSelf);
        Assert.Equal("MoonIn", run.intro.moonAnim.playing);
        Assert.Equal(run.intro.paths[5].position, run.intro.transform.position);
        Assert.Equal(Vector3.one, run.intro.dialogs[0].transform.localScale);

        UICamera.Click(run.ui.skipGo);
        Engine.RunSeconds(10f);

        Assert.Equal(GameState.Parkour, run.game.GetGameState());
        Assert.Equal(run.game.characterTransform, GameInfo.Instance.role.m_Character);
        Assert.Equal(run.game.characterTransform, CameraController.Instance.target);
        // FightCount is still -1 before any fight. The store test expects 0 after entering the
        // first fight.
        Assert.Equal(-1, GameRecord.Instance.FightCount);
        Assert.False(run.intro.gameObject.activeSelf);
        Assert.True(run.intro.dialogs[0].transform.localScale.y < 0.1f);
        Assert.True(run.ui.menuGame.gameObject.activeSelf);
        Assert.Equal(Vector3.up, run.hud.ItemParkourPoses[0].transform.localPosition);
        Assert.Equal("BG_Map_1", AudioManager.Instance.musicSource.clip.name);
        Assert.Equal(Vector3.zero, run.game.theMapManager.m_Maps[0].m_MapObject.position);
        Assert.DoesNotContain("Exception", output.ToString());
    }

    static void Tap(TouchPhase phase, Vector2 position = default(Vector2))
    {
        // Each call feeds one touch and advances one frame. Without a position, the touch lands at
        // screen point (0, 0).
        Engine.Touches(new Touch { phase = phase, position = position });
        Engine.Frame();
    }

    [Fact]
    public void ParkourHeroJumpsPicksCoinsChangesSegmentAndDiesOnATrap()
    {
        Run run = new Run("1+4");
        CharacterSystem hero = run.Start();
        Tap(TouchPhase.Began);
        Tap(TouchPhase.Ended);
        Engine.RunSeconds(0.2f);
        // The first jump should already be above y = 1 when the second tap comes. The double jump
        // then has to climb higher than that.
        float first = hero.transform.position.y;
        Tap(TouchPhase.Began);
        Engine.RunSeconds(0.3f);

        Assert.Equal(ControlCharacterState.DoubleJump, hero.ctrlCharacterState);
        Assert.True(hero.transform.position.y > first && first > 1f);
        Engine.RunSeconds(1.5f);
        Assert.Equal(ControlCharacterState.Run, hero.ctrlCharacterState);
        Assert.Equal(0f, hero.transform.position.y);

        Engine.RunSeconds(10f);
        MapSpawnManager map = run.game.theMapManager;
        Assert.Equal(CMapType.Map_IN, map.GetCurrentMaptype());
        // A position of x < -30 on layer 1 means the map has scrolled at least 30 units left under
        // the hero.
        Assert.True(map.m_Maps[0].m_GameLayers[1].LayerObject.position.x < -30f);
        Assert.True(GameInfo.Instance.GetCurrentGold() > 5);
        int shown = int.Parse(Run.Shown(run.score));
        // The displayed score must be above 1000, and it may trail but never exceed the game's
        // actual score.
        Assert.True(shown > 1000 && shown <= GameInfo.Instance.GetCurrentScore());

        Engine.RunSeconds(25f);
        Assert.Equal(CMapType.Map_OUT, map.m_Maps[0].GetMapType());
        Assert.Equal(ControlCharacterState.Dead, hero.ctrlCharacterState);
        Assert.Equal(0f, map.GetMapSpeed());
        Assert.True(run.hud.rebornGemGo.activeSelf);
        Assert.Equal("1", Run.Shown(run.holy));
        Assert.DoesNotContain("Exception", output.ToString());
    }

    /// <summary>A layer that does not loop lays its groups out once; the map's later updates return and add nothing.</summary>
    [Fact]
    public void ANonLoopingLayerOfTwoGroupsIsLaidOutOnce()
    {
        new Run().Start();
        GameObject piece = new GameObject("Piece");
        Transform end = new GameObject(Contant.MapEnd).transform;
        end.SetParent(piece.transform, false);
        end.localPosition = new Vector3(12f, 0f, 0f);
        MapLayer asset = new MapLayer();
        for (int g = 0; g < 2; g++)
        {
            MapGroup group = new MapGroup();
            group.items.Add(new MapItem { itemPrefab = piece });
            asset.groups.Add(group);
        }
        CLayer layer = new CLayer(new CMapFeatures(false, true, true));
        layer.AddGroupList(asset);
        CGameLayer gameLayer = new CGameLayer();
        gameLayer.AddGameLayer(layer, false);
        gameLayer.Init(new GameObject("Layer").transform);
        Assert.Equal(2, gameLayer.m_Items.Count);

        // Update runs on a worker thread with a 5-second limit. If a non-looping layer kept laying
        // out groups forever, Wait would return false and the test would fail instead of hanging.
        Assert.True(System.Threading.Tasks.Task.Run(() => { for (int i = 0; i < 3; i++) gameLayer.Update(gameLayer.GetEnd(), true, 2); }).Wait(5000));
        // Still two items after three updates: one per group, laid out once.
        Assert.Equal(2, gameLayer.m_Items.Count);
    }

    [Fact]
    public void StoreDoorOffersATrialGunAndEntersTheFight()
    {
        Run run = new Run("1+5");
        run.Start();
        // Forty-five seconds brings a "1+5" run to the store, where the game is expected to be in
        // Fight state and controllable.
        Engine.RunSeconds(45f);
        MapSpawnManager map = run.game.theMapManager;
        Assert.Equal(CMapType.Map_STORE, map.m_Maps[0].GetMapType());
        Assert.Equal(GameState.Fight, run.game.GetGameState());
        Assert.True(run.game.Controllable);

        // the player taps the door: InputController raycasts from the touch's screen point to its collider
        MapStoreBtnBehaviour door = Object.FindObjectOfType<MapStoreBtnBehaviour>();
        // The tap must hit the door's BoxCollider, so it is aimed at the door's screen point from
        // the main camera.
        Vector2 at = Camera.main.WorldToScreenPoint(door.transform.position);
        Tap(TouchPhase.Began, at);
        Tap(TouchPhase.Ended, at);
        Assert.True(run.tips.gameObject.activeSelf && run.tips.btnTry.activeSelf);
        UICamera.Click(run.tips.btnTry);
        Engine.RunSeconds(10f);

        Assert.False(run.tips.gameObject.activeSelf);
        Assert.False(door.doorGo.activeSelf);
        Assert.True(GameInfo.Instance.IsTryGun);
        // The trial gun is the current gun at index 6, while the gun index DataManager holds for
        // the role stays 0.
        Assert.Equal(6, GameInfo.Instance.GetCurrentGunIndex());
        Assert.Equal(0, DataManager.Instance.RoleCurrentGunIndex);
        Assert.Equal(0, GameRecord.Instance.FightCount);
        Assert.True(GUIDEInfo.HasFightGuide);
        Assert.Equal(CMapType.Map_FIGHT, map.m_Maps[0].GetMapType());
        Assert.DoesNotContain("Exception", output.ToString());
    }

    [Fact]
    public void EveryTwentiethCoinTurnsIntoOneHolyAndAScoreBonus()
    {
        Run run = new Run();
        CharacterSystem hero = run.Start();
        // The holy count is taken after Start, so only the coins collected below are measured.
        int holy = GameInfo.Instance.GetCurrentHoly();
        while (GameInfo.Instance.GetCurrentGold() < 19) hero.GetGold(hero.transform.position, null);
        // The score is taken after 19 coins, and the assertion below expects the twentieth to add
        // exactly Contant.Score2Holy.
        int score = GameInfo.Instance.GetCurrentScore();
        Assert.Equal(holy, GameInfo.Instance.GetCurrentHoly());

        hero.GetGold(hero.transform.position, null);
        Assert.Equal(0, GameInfo.Instance.GetCurrentGold());
        Assert.Equal(holy + 1, GameInfo.Instance.GetCurrentHoly());
        Assert.Equal(score + Contant.Score2Holy, GameInfo.Instance.GetCurrentScore());
        // The HUD holy counter must show the new value straight away, with no extra frame.
        Assert.Equal((holy + 1).ToString(), Run.Shown(run.holy));
    }

    /// <summary>A coin row that the pool hands out again first sends back the coins it laid the last time.</summary>
    [Fact]
    public void ACoinRowEnabledAgainSendsItsOldCoinsBack()
    {
        new Run().Start();
        GameObject coin = new GameObject("Coin");
        coin.AddComponent<Renderer>();
        // An inactive coin template with a Renderer. The point lays three copies along a parabola.
        coin.SetActive(false);
        GoldSpawnPoint point = new GameObject("Coins").AddComponent<GoldSpawnPoint>();
        point.GoldObj = coin.transform;
        point.count = 3;
        point.type = GoldSpawnPoint.ArrangementType.Parabola;
        point.SpawnAction();
        // Three frames let the spawned coins settle in the point's list before they are copied.
        Engine.Run(3);
        List<Transform> old = new List<Transform>(point.goldList);
        Assert.Equal(3, old.Count);

        point.gameObject.SetActive(false);
        // Disabling and re-enabling the object acts as the pool handing the row out again.
        point.gameObject.SetActive(true);
        Assert.Empty(point.goldList);
        foreach (Transform gold in old)
        {
            Assert.DoesNotContain(GameInfo.Instance.goldList, g => g == gold);
            // Each old coin must be gone from both GameInfo's coin list and the road pool.
            Assert.False(PoolManager.Pools["RoadPool"].IsSpawned(gold));
        }
    }

    [Fact]
    public void ATrapKillsTheHeroUnlessHeIsHeldMountedOrUndead()
    {
        Run run = new Run();
        CharacterSystem hero = run.Start();
        // The hero is undead for one second, so the first trap stays inactive. The following wait
        // of one second outlasts that time.
        hero.SetUndeadAbleTime(1f);
        Assert.False(run.Trap().gameObject.activeSelf);
        Engine.RunSeconds(1f);

        // While held by Dijing, a trap does not strike. The hero is then dropped before the mount
        // check.
        hero.BeGetByDijing();
        Assert.False(run.Trap().gameObject.activeSelf);
        hero.DropByDijing();

        Transform pet = run.Mount();
        // Mounted on the pet with index 0, the hero survives the trap and keeps running. Two
        // seconds after dismounting, the trap kills him.
        GameCenter.Instance.RideOnMounting(pet, pet.GetComponent<SpineAnimationManager>(), 0);
        Assert.False(run.Trap().gameObject.activeSelf);
        Assert.Equal(ControlCharacterState.Run, hero.ctrlCharacterState);
        GameCenter.Instance.OffMounting();
        Engine.RunSeconds(2f);

        Transform trap = run.Trap();
        Assert.True(trap.gameObject.activeSelf);
        Assert.Equal(ControlCharacterState.Dead, hero.ctrlCharacterState);
        // On death the map stops, with speed 0, and the gem reborn control appears.
        Assert.Equal(0f, run.game.theMapManager.GetMapSpeed());
        Assert.True(run.hud.rebornGemGo.activeSelf);
        Assert.DoesNotContain("Exception", output.ToString());
    }

    /// <summary>The hero falls into a pit twice; on each revive the claw lifts him past y = 2 and a platform rises under the lift.</summary>
    [Fact]
    public void EachReviveFromAPitCallsAPlatformUnderTheClaw()
    {
        Run run = new Run();
        CharacterSystem hero = run.Start();
        // The hero gets a 2D circle collider, and the claw drops from a height of 4 at speed 20.
        hero.gameObject.AddComponent<CircleCollider2D>();
        PropsJiaziBehaviour claw = new GameObject("Jiazi").AddComponent<PropsJiaziBehaviour>();
        claw.animController = claw.gameObject.AddComponent<SkeletonAnimation>();
        claw.moveSpeed = 20f;
        claw.dropHeight = 4f;
        PlatformController.Instance.platformTrans = new GameObject("Platform").transform;
        // Without Ground, nothing stops the fall, so the hero drops into the pit.
        GameObject.Find("Ground").SetActive(false);
        for (int i = 0; i < 2; i++)
        {
            // Holy is reset each round to the cost table's entry at index 5, so each revive can be
            // paid.
            GameRecord.Instance.HolyCount = Contant.RebornHolyCost[5];
            Engine.RunSeconds(3f);
            Assert.True(run.hud.rebornGemGo.activeSelf);
            UICamera.Click(run.hud.rebornGemController.btnReborn.gameObject);
            Engine.RunSeconds(1.5f);
            // Assert.Single covers every child of the pool. On the second round it therefore also
            // shows that the first platform is no longer there.
            Assert.Single(run.game.spawnPool.GetComponentsInChildren<Transform>(), t => t.name == "Platform(Clone)");
        }
        Assert.DoesNotContain("Exception", output.ToString());
    }
}
