/*
 * Drives the game's menu flows through a scene built in code. MenuScene creates bare GameObjects
 * under one root kept inactive while every inspector field is wired, then activates it, loads a
 * saved role, and writes gun, role and rank tables into DataManager by reflection. EnterMain and
 * Run bring the scene to the main menu or to a parkour run. MenuTests then taps colliders through
 * UICamera.Click, swipes through touches, and advances time, checking menus, levels, tips,
 * purchases, revives, the end menu and pause against the role's data. Every test finally requires
 * a captured log free of exceptions and errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets._Scripts.GameBase.Data;
using PathologicalGames;
using UnityEngine;
using Xunit;

/// <summary>
/// The objects of the game scene that the main menu, revive, end-of-run and pause paths use, with the inspector
/// fields those paths read, and a saved role whose guides are done.
/// </summary>
class MenuScene
{
    /// <summary>
    /// Parent of every object built without an explicit parent. It stays inactive until all fields
    /// are set, so no component wakes with half-wired references.
    /// </summary>
    readonly Transform root = new GameObject("GameScene").transform;
    /// <summary>
    /// Ten inactive transforms shared by every CUINumber as its m_Numbers.
    /// </summary>
    readonly Transform[] digits;
    /// <summary>
    /// One inactive transform reused as every ICONTrans entry of the tips.
    /// </summary>
    readonly Transform icon;
    readonly CameraController cam;
    /// <summary>
    /// Loaded from the save by InitRole("role") and then written into DataManager as its role
    /// table. Tests change its data before EnterMain or Run.
    /// </summary>
    public readonly DataCharacter role = new DataCharacter();
    public readonly DataManager data;
    public readonly GameManager gm;
    public readonly UIManager ui;
    public readonly AudioManager audio;
    public readonly CMainController main;
    public readonly CUIStoreController store;
    public readonly TipOthers tipOthers;
    public readonly TipBag tipBag;
    public readonly TipTask tipTask;
    public readonly CUIGameController hud;
    public readonly CUIReborn reborn;
    public readonly CBtnPause btnPause;
    public readonly CUIEndController end;
    public readonly CUIPauseController pause;
    public readonly GameObject closeTask, closePurchase;
    /// <summary>
    /// Filled by PauseBtn, one button per mark. A repeated mark would replace the earlier entry.
    /// </summary>
    public readonly Dictionary<CBtnInPuase.BtnMark, GameObject> pauseBtn = new Dictionary<CBtnInPuase.BtnMark, GameObject>();

    /// <param name="maxLevel">The highest level the role has opened.</param>
    public MenuScene(int maxLevel)
    {
        root.gameObject.SetActive(false);
        // The digits are created before any Num call, because each number shares this array.
        digits = Enumerable.Range(0, 10).Select(i => Go(null, false).transform).ToArray();
        icon = Go(null, false).transform;
        audio = C<AudioManager>();
        audio.musicSource = audio.gameObject.AddComponent<AudioSource>();
        data = C<DataManager>();
        gm = C<GameManager>();
        gm.mirrorMask = Go();
        gm.spawnPool = C<SpawnPool>();
        gm.spawnPool.name = "RoadPool";
        cam = C<CameraController>();
        cam.gameObject.AddComponent<tk2dCamera>();
        C<PropsJiaziBehaviour>().animController = C<SkeletonAnimation>();
        GUIDEManager guide = C<GUIDEManager>();
        guide.guideParent = Go().transform;
        guide.mainUICamera = C<UICamera>();
        guide.guideCamera = C<UICamera>();
        guide.guideLabel = C<CUILabelItem>();
        guide.upgradeGuideGo = Go(); guide.equipGuideGo = Go();
        guide.arrowUp = Go(); guide.arrowDown = Go(); guide.arrowDownRight = Go(); guide.arrowRight = Go(); guide.arrowRightAdd = Go();
        ui = C<UIManager>();
        ui.BlackIn = Tw<TweenPosition>(null);
        ui.BlackOut = Tw<TweenPosition>(null);

        // Menu creates the inactive menu root, stores it in UIManager's field through the out
        // parameter, and returns it as the parent for that menu's parts.
        Transform m = Menu(out ui.menuMain);
        ui.mainController = main = m.gameObject.AddComponent<CMainController>();
        main.iconNewTask = Go(m); main.taskGuideGo = Go(m); main.levelGuideGo = Go(m, false);
        main.effectTemp = icon; main.effectBatPoint = m;
        // Three points at x = -1, 0 and 1. Tests expect the level card to come to rest at
        // pointChoose.
        main.pointChooseLeft = At(-1f); main.pointChoose = At(0f); main.pointChooseRight = At(1f);
        main.posPrevious = Tw<TweenPosition>(m); main.posNext = Tw<TweenPosition>(m); main.posBestScore = Tw<TweenPosition>(m);
        main.posTask = Tw<TweenPosition>(m); main.posLeftBottom = Tw<TweenPosition>(m); main.posRightBottom = Tw<TweenPosition>(m);
        main.posAD = Tw<TweenPosition>(m); main.posWujing = Tw<TweenPosition>(m); main.scaleStore = Tw<TweenScale>(m);
        main.numBestScore = Num(m);
        main.btnPlay = Btn(m, CBtnInMain.BtnMark.Play); main.btnStore = Btn(m, CBtnInMain.BtnMark.Store);
        main.btnTask = Btn(m, CBtnInMain.BtnMark.Task); main.btnSoundEffect = Btn(m, CBtnInMain.BtnMark.SoundEffect);
        main.btnMusic = Btn(m, CBtnInMain.BtnMark.Music); main.btnBack = Btn(m, CBtnInMain.BtnMark.Back);
        main.btnPrevious = Btn(m, CBtnInMain.BtnMark.Previous); main.btnNext = Btn(m, CBtnInMain.BtnMark.Next);
        main.btnGift = Btn(m, CBtnInMain.BtnMark.Gift); main.btnWujing = Btn(m, CBtnInMain.BtnMark.Play);
        main.btnMoreGame = Btn(m, CBtnInMain.BtnMark.About); main.btnAbout = Btn(m, CBtnInMain.BtnMark.About);
        main.btnHelp = Btn(m, CBtnInMain.BtnMark.About); main.btnRank = Btn(m, CBtnInMain.BtnMark.Rank);
        main.btnAD = C<OnClickPingcoo>(m);
        main.btnAD.gameObject.AddComponent<BoxCollider>();
        main.previousSprite = C<UISprite>(m); main.nextSprite = C<UISprite>(m);
        main.lbID = C<UILabel>(m);
        main.levelAnim = C<SkeletonAnimation>(m);
        main.levelGo = main.levelAnim.gameObject;
        // One animation name for each of levels 0 to 6. The level-select test treats level 7 as
        // endless, which has its own names below.
        main.animLevelNames = new[] { "l0", "l1", "l2", "l3", "l4", "l5", "l6" };
        main.animLevelLockName = "lock"; main.animEndlessName = "endless"; main.animEndlessLockName = "endlesslock";
        main.MainScene = Go(null, false);
        MainSceneController scene = main.mainSceneController = main.MainScene.AddComponent<MainSceneController>();
        scene.moonAnim = C<Animator>(); scene.buildingAnim = C<Animator>();
        scene.doorSwitch = Tw<TweenPosition>(null);
        scene.dialogs = new TweenScale[0];
        scene.paths = new[] { root };
        CUIGiftContainer gift = main.giftController = C<CUIGiftContainer>(null, false);
        gift.parentGO = gift.gameObject;
        gift.scaleTW = Tw<TweenScale>(gift.transform);
        gift.btnClose = C<BoxCollider>(gift.transform).gameObject;
        gift.btnBuy = C<BoxCollider>(gift.transform).gameObject;
        CHelpView help = main.helpView = C<CHelpView>();
        help.btnClose = Button(); help.container = Go(null, false);
        help.twContainer = Tw<TweenScale>(help.container.transform);
        CRankView rank = main.rankView = C<CRankView>(null, false);
        rank.twScale = Tw<TweenScale>(rank.transform);
        rank.btnExit = Button(rank.transform); rank.loadingGo = Go(rank.transform, false);
        rank.loadingAnim = C<Animator>(rank.transform);
        // A single rank row. The rank test reads the first player's name and score from it after
        // loading.
        rank.userDetials = new[] { new CRankView.UserDetial { lbID = C<UILabel>(rank.transform), lbScore = C<UILabel>(rank.transform) } };

        // This renewal dialog is shared by the store and by tipOthers, while tipBag gets one of
        // its own.
        CPayReconfirm renew = Renew(null);
        m = Menu(out ui.menuStore);
        ui.storeController = store = m.gameObject.AddComponent<CUIStoreController>();
        store.reconfirmController = renew;
        CPayReconfirmSingle single = store.reconfirmSingleController = C<CPayReconfirmSingle>(m);
        single.btnYes = Button(m); single.btnNo = Button(m);
        store.displayCharacter = Go(m);
        CDisplayHeroController display = store.displayController = C<CDisplayHeroController>(m);
        display.displayHero = C<SkeletonAnimation>(m); display.displayGun = C<SkeletonAnimation>(m);
        display.displayHero.gameObject.AddComponent<Renderer>(); display.displayGun.gameObject.AddComponent<Renderer>();
        display.guns = new SkeletonDataAsset[0]; display.headSprites = new Sprite[0];
        // One tab with its content, button and tween. The single CTab slot is left empty.
        store.tabs = new[] { Go(m) }; store.contents = new[] { Go(m) }; store.tabButtons = new[] { Button(m) };
        store.tabTweens = new[] { Tw<TweenScale>(m) }; store.tabControllers = new CTab[1];
        store.roleHolyNumber = Num(m); store.roleGemNumber = Num(m);
        m = Menu(out ui.menuTask);
        CUITaskController task = m.gameObject.AddComponent<CUITaskController>();
        ui.taskController = task;
        task.scrollView = C<UIScrollView>(m);
        task.gridTrans = Go(m).transform;
        task.itemGrid = task.gridTrans.gameObject.AddComponent<CGridTask>();
        task.gridStartPos = task.gridTargetPos = m;
        CBtnClostTask close = task.itemGrid.btnClose = C<CBtnClostTask>(m);
        close.widTween = Tw<TweenWidth>(m);
        task.btnCloseCollider = close.gameObject.AddComponent<BoxCollider>();
        closeTask = close.gameObject;

        CUITipController tips = C<CUITipController>();
        tipOthers = tips.tipOthers = C<TipOthers>(null, false);
        Transform t = tipOthers.transform;
        tipOthers.twAlpha = Tw<TweenAlpha>(t); tipOthers.twPos = Tw<TweenPosition>(t);
        tipOthers.dateDisplay = C<CBagDateDisplay>(t);
        tipOthers.dateDisplay.lbDate = C<UILabel>(t);
        tipOthers.numCount = Num(t);
        tipOthers.btnClose = Button(t); tipOthers.btnEquipt = Button(t); tipOthers.btnGet = Button(t); tipOthers.btnTry = Button(t); tipOthers.btnBuy = Button(t);
        // Thirteen inactive texts, which tests index by TipType. Each has an icon unit holding the
        // shared icon.
        tipOthers.textGos = Enumerable.Range(0, 13).Select(i => Go(t, false)).ToArray();
        tipOthers.ICONS = tipOthers.textGos.Select(g => new TipOthers.ICONUnit { ICONTrans = new[] { icon } }).ToArray();
        tipOthers.iconParent = Go(t).transform;
        tipOthers.reconfirmController = renew;
        tipBag = tips.tipBag = C<TipBag>(null, false);
        t = tipBag.transform;
        tipBag.twAlpha = Tw<TweenAlpha>(t); tipBag.twPos = Tw<TweenPosition>(t);
        tipBag.btnClose = Button(t); tipBag.btnBuy = Button(t);
        // Two icon units: the first lists the shared icon twice, the second once.
        tipBag.ICONS = new[] { new TipBag.ICONUnit { ICONTrans = new[] { icon, icon } }, new TipBag.ICONUnit { ICONTrans = new[] { icon } } };
        tipBag.iconParent = Go(t).transform;
        tipBag.reconfirmController = Renew(t); // its own, woken after the tip, so its periods keep their index
        tipTask = tips.tipTask = C<TipTask>(null, false);
        t = tipTask.transform;
        tipTask.twAlpha = Tw<TweenAlpha>(t); tipTask.twPos = Tw<TweenPosition>(t);
        tipTask.btnClose = Button(t); tipTask.btnGet = Button(t);

        m = Menu(out ui.menuGame);
        ui.gameController = hud = m.gameObject.AddComponent<CUIGameController>();
        hud.ready2Fight = C<SkeletonAnimation>(m); hud.finishAnim = C<SkeletonAnimation>(m); hud.fightAnim = C<SkeletonAnimation>(m);
        hud.ItemCommonPoses = hud.ItemParkourPoses = hud.ItemFightPoses = new TweenPosition[0];
        hud.btnRide = Button(m, false).AddComponent<CBtnRide>();
        hud.rebornGemGo = Go(m, false);
        t = hud.rebornGemGo.transform;
        // One CUIReborn serves as both the gem and the holy revive controller.
        reborn = hud.rebornGemController = hud.rebornHolyController = C<CUIReborn>(t);
        reborn.btnType = 1;
        reborn.btnScale = Tw<TweenScale>(t);
        reborn.btnReborn = Button(t).AddComponent<CUIBtnReborn>();
        reborn.numCostY = Num(t); reborn.numCostN = Num(t);
        btnPause = Button(m).AddComponent<CBtnPause>();
        btnPause.m_BG = Go(m).transform;
        btnPause.m_tweenWidth = Tw<TweenWidth>(m);
        m = Menu(out ui.menuPurchase);
        CUIPurchaseController purchase = m.gameObject.AddComponent<CUIPurchaseController>();
        ui.purchaseController = purchase;
        purchase.scaleTween = Tw<TweenScale>(m);
        purchase.svHoly = purchase.svGem = C<UIScrollView>(m);
        CBtnInPuechase closeBuy = Button(m).AddComponent<CBtnInPuechase>();
        closeBuy.myType = CBtnInPuechase.BtnType.Close;
        closePurchase = closeBuy.gameObject;
        m = Menu(out ui.menuEnd);
        ui.endController = end = m.gameObject.AddComponent<CUIEndController>();
        end.animOpenMenu = "open"; end.animIdleMenu = "idle";
        end.animTrans = C<SkeletonAnimation>(m).transform;
        end.bestScoreGo = Tw<TweenScale>(m).gameObject;
        end.scoreNum = Num(m); end.bestScoreNum = Num(m); end.holyNum = Num(m); end.gemNum = Num(m);
        end.scoreNumScale = Tw<TweenScale>(m); end.newBestScoreScale = Tw<TweenScale>(m);
        end.holyNumScale = Tw<TweenScale>(m); end.gemNumScale = Tw<TweenScale>(m);
        end.adPos = Tw<TweenPosition>(m);
        end.bgCollider = C<BoxCollider>(m); end.continueCollider = C<BoxCollider>(m); end.adCollider = C<BoxCollider>(m);
        m = Menu(out ui.menuPause);
        ui.pauseController = pause = m.gameObject.AddComponent<CUIPauseController>();
        pause.menuPause = Go(m); pause.menuSound = Go(m); pause.menuComfirm = Go(m);
        // The three pause menus share one empty tween array.
        pause.BtnsPause = pause.BtnsSound = pause.BtnsComfirm = new TweenScale[0];
        PauseBtn(pause.menuPause, CBtnInPuase.BtnMark.Menu); PauseBtn(pause.menuPause, CBtnInPuase.BtnMark.Sound);
        PauseBtn(pause.menuSound, CBtnInPuase.BtnMark.Music); PauseBtn(pause.menuSound, CBtnInPuase.BtnMark.Back);
        PauseBtn(pause.menuComfirm, CBtnInPuase.BtnMark.Yes); PauseBtn(pause.menuComfirm, CBtnInPuase.BtnMark.No);
        // All fields are set, so the scene is switched on in one step.
        root.gameObject.SetActive(true);

        role.InitRole("role");
        DataCharacter.RoleData r = role.theRoleData;
        r.hasGuideCard = r.hasGuideParkour = r.hasGuideStore = r.hasGuideReborn = 1;
        // currentLevel is the highest open level. With maxLevel 1, level 1 can be played and level
        // 2 is locked.
        r.currentLevel = maxLevel;
        // Rank record ids 0 to 9, one for each rank row below.
        for (int i = 0; i < 10; i++) r.rankRecord.ids[i] = i;
        DataRank ranks = new DataRank();
        // Ten rows named p0 to p9, scored 900 − 100·i: p0 has 900 and p9 has 0.
        ranks.InitRankInfo(Enumerable.Range(0, 10).Select(i => Row("p" + i, (900 - 100 * i).ToString())).ToList());
        DataGun guns = new DataGun();
        // Two identical gun rows, each split from one space-separated string.
        guns.InitGunInfo(Enumerable.Repeat(Row("1 1 1 1 1 1 1 0+0 100+0 200+0 300+0 400+0 500+0 600+0 1 20+0 10+1 5+0".Split(' ')), 2).ToList());
        Table("dataGun", guns);
        Table("dataRole", role);
        Table("dataRank", ranks);
        // One frame lets the freshly activated components start with the tables in place.
        Engine.Frame();
    }

    /// <summary>An achievement of level 0 completed and not yet claimed.</summary>
    public void UnendedTask()
    {
        // Writes tables that DataManager reads, so call it before EnterMain. The task-tip test
        // does this and expects tipTask and iconNewTask to be shown.
        DataAchievement tasks = new DataAchievement();
        tasks.InitAchievementInfo(new List<DataModel> { Row("1", "0", "301", "100", "0", "10") });
        DataAchievementState states = new DataAchievementState();
        states.InitAchievementStateData(new List<DataModel> { Row("1", ACHIEVEMENT_STATE.AWARD.ToString()) });
        Table("dataAchievement", tasks);
        Table("dataAchievementState", states);
    }

    /// <summary>As the start screen does once the slot's data is loaded: the main menu comes in.</summary>
    public void EnterMain()
    {
        ui.OpenMainMenuOutInit();
        main.OpenMainSceneOutInit();
        gm.InitGameConfigSetting();
        main.InitMain();
        // 2.5 s lets the menu finish coming in: the card lands, and the buttons return after the
        // 0.8 s the locked-level test relies on.
        Engine.RunSeconds(2.5f);
    }

    /// <summary>A parkour run as GameManager.StartGame and LoadingOut leave it, with the hero spawned.</summary>
    public void Run()
    {
        // The hero is built inactive and switched on only once its player child exists, so its
        // components wake with that field set.
        GameObject hero = Go(null, false);
        hero.AddComponent<CharacterMotor>();
        CharacterSystem system = hero.AddComponent<CharacterSystem>();
        system.player = Go(hero.transform);
        system.player.AddComponent<Renderer>();
        hero.SetActive(true);
        gm.characterTransform = hero.transform;
        // The hero is registered with GameInfo before the run data and pet are set up. MenuTests
        // reads the role back as null after quitting.
        MarsSingelton<GameInfo>.Instance.RegisterRole(hero.transform, null, 0f, null);
        gm.StartGameData();
        MarsSingelton<PetManager>.Instance.InitPet();
        cam.myStart();
        ui.OpenGameMenu();
        // One frame after the state becomes Parkour leaves the scene mid-run with the game menu
        // open.
        gm.SetGameState(GameState.Parkour);
        Engine.Frame();
    }

    void Table(string field, object table)
    {
        // Sets a private DataManager field by reflection. A misspelled field name makes GetField
        // return null, and SetValue then throws.
        typeof(DataManager).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(data, table);
    }

    static DataModel Row(params string[] datas) { return new DataModel { datas = datas }; }

    GameObject Go(Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject();
        // With no parent given, the object goes under root, so it shares root's inactive state
        // during the build.
        go.transform.parent = parent ?? root;
        go.SetActive(active);
        return go;
    }

    T C<T>(Transform parent = null, bool active = true) where T : Component { return Go(parent, active).AddComponent<T>(); }

    /// <summary>A button: an object with the collider that a tap finds.</summary>
    GameObject Button(Transform parent = null, bool active = true) { return C<BoxCollider>(parent, active).gameObject; }

    /// <summary>A tween as the scene holds it: off until played.</summary>
    T Tw<T>(Transform parent) where T : UITweener
    {
        T tween = C<T>(parent);
        // Left disabled so the tween does nothing until a controller plays it.
        tween.enabled = false;
        return tween;
    }

    Transform Menu(out Transform menu) { return menu = Go(null, false).transform; }

    Transform At(float x)
    {
        Transform point = Go().transform;
        point.position = new Vector3(x, 0f, 0f);
        return point;
    }

    CUINumber Num(Transform parent)
    {
        // Every number shares digits and uses its own transform as theParent. Shown relies on
        // this, reading a child count above 0 there as a number being displayed.
        CUINumber number = C<CUINumber>(parent);
        number.m_Numbers = digits;
        number.theParent = number.transform;
        number.m_numberType = CUINumber.NumberType.Display;
        return number;
    }

    /// <summary>The renewal dialog: yes, no and four periods with their prices.</summary>
    CPayReconfirm Renew(Transform parent)
    {
        CPayReconfirm renew = C<CPayReconfirm>(parent);
        renew.btnYes = Button(); renew.btnNo = Button(); renew.container = Go(null, false);
        // Four period buttons, each with its own numbers for holy and gem prices. The bag-tip test
        // picks the one at index 1 as the week.
        renew.btnSelects = Enumerable.Range(0, 4).Select(i => new CPayReconfirm.BtnSelect
        {
            btnSelected = Button(), selectedGo = Go(), lbHoly = Num(null), lbHolyR = Num(null), lbGem = Num(null), lbGemR = Num(null)
        }).ToArray();
        return renew;
    }

    CBtnInMain Btn(Transform menu, CBtnInMain.BtnMark mark)
    {
        CBtnInMain button = C<CBtnInMain>(menu);
        button.btnMark = mark;
        // The store button gets a SphereCollider and all others a BoxCollider. On finds either,
        // because it asks for any Collider.
        if (mark == CBtnInMain.BtnMark.Store) button.gameObject.AddComponent<SphereCollider>();
        else button.gameObject.AddComponent<BoxCollider>();
        // displayOn and displayOff are the children a button switches between. The sound test
        // checks displayOff after muting.
        button.displayOn = Go(button.transform);
        button.displayOff = Go(button.transform);
        return button;
    }

    void PauseBtn(GameObject menu, CBtnInPuase.BtnMark mark)
    {
        CBtnInPuase button = Button(menu.transform).AddComponent<CBtnInPuase>();
        button.btnMark = mark;
        pauseBtn[mark] = button.gameObject;
    }
}

public class MenuTests : World
{
    static GameInfo Info { get { return MarsSingelton<GameInfo>.Instance; } }

    static void Click(Component c) { Click(c.gameObject); }

    /// <summary>
    /// Fails with the object's name when UICamera.Click reports that the tap found nothing on it.
    /// </summary>
    static void Click(GameObject go) { Assert.True(UICamera.Click(go), go.name + " cannot be touched"); }

    /// <summary>The number a CUINumber shows, or -1 when it shows none.</summary>
    static int Shown(CUINumber number) { return number.theParent.childCount > 0 ? number.m_Number : -1; }

    /// <summary>
    /// A button counts as on while its collider is enabled, that is, while a tap can reach it.
    /// </summary>
    static bool On(Component button) { return button.GetComponent<Collider>().enabled; }

    /// <summary>The host's swipe: a touch begins, moves by dx, and the level card is let land.</summary>
    static void Swipe(float dx)
    {
        // The begin and the move go to separate frames. A positive dx steps down a level and a
        // negative one up: Swipe(60) takes level 1 to 0, and Swipe(-60) takes 0 to 1.
        Engine.Touches(new Touch { phase = TouchPhase.Began });
        Engine.Frame();
        Engine.Touches(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(dx, 0f) });
        Engine.Frame();
        Engine.RunSeconds(0.5f);
    }

    /// <summary>
    /// Any text matching Exception or Error: anywhere in the captured log fails the test.
    /// </summary>
    void NoErrors() { Assert.DoesNotMatch("Exception|Error:", output.ToString()); }

    [Fact]
    public void MainMenuComesInWithTheBagTipAndPicksLevelsByArrowAndSwipe()
    {
        MenuScene s = new MenuScene(1);
        // saved today without the bag tip seen, with gun 1 equipped on a lease ending tomorrow
        DataCharacter.RoleData r = s.role.theRoleData;
        r.hasTipBag = 0;
        r.currentGunIndex = 1;
        // The lease ends 12 hours from now, within the next day, which the bag tip is expected to
        // report.
        r.gunDatas[1].downDate = DateTime.Now.AddHours(12);
        s.EnterMain();

        Assert.Equal(s.main.pointChoose.position, s.main.levelGo.transform.position);
        Assert.True(On(s.main.btnPlay) && On(s.main.btnNext));
        Assert.True(s.tipBag.gameObject.activeSelf);
        Assert.Equal(1, s.tipBag.iconParent.childCount);
        // renewed for a week from the tip, the store never opened: 7 days at 10 holy and 1 gem
        s.data.RoleHolyCount = 300;
        s.data.RoleGemCount = 10;
        Click(s.tipBag.btnBuy);
        CPayReconfirm renew = s.tipBag.reconfirmController;
        Click(renew.btnSelects[1].btnSelected);
        Click(renew.btnYes);
        // A week costs 70 holy and 7 gems: 300 − 70 = 230 and 10 − 7 = 3.
        Assert.Equal(230, s.data.RoleHolyCount);
        Assert.Equal(3, s.data.RoleGemCount);
        Engine.RunSeconds(0.2f);
        Assert.False(s.tipBag.gameObject.activeSelf);

        // The menu starts at level 0. Next moves to 1, which maxLevel 1 allows, so Play stays on.
        Click(s.main.btnNext);
        Engine.RunSeconds(0.5f);
        Assert.Equal(1, s.gm.globalData.GameLevel);
        Assert.True(On(s.main.btnPlay) && On(s.main.btnPrevious));
        Swipe(60f);
        Assert.Equal(0, s.gm.globalData.GameLevel);
        // At level 0, the lowest end, the previous arrow's sprite turns black.
        Assert.Equal(Color.black, s.main.previousSprite.color);
        NoErrors();
    }

    [Fact]
    public void MainMenuButtonsToggleSoundAndOpenGiftHelpRankTaskAndStore()
    {
        MenuScene s = new MenuScene(0);
        s.EnterMain();

        Click(s.main.btnMusic);
        Click(s.main.btnSoundEffect);
        Engine.RunSeconds(1f);
        Assert.False(s.audio.GetIsMusicOn() || s.audio.GetIsSoundEffectOn());
        Assert.False(s.audio.musicSource.isPlaying);
        Assert.True(s.main.btnMusic.displayOff.activeSelf && s.main.btnSoundEffect.displayOff.activeSelf);

        Click(s.main.btnGift);
        Assert.True(s.main.giftController.gameObject.activeSelf);
        Click(s.main.giftController.btnClose);
        Engine.RunSeconds(0.2f);
        Assert.False(s.main.giftController.gameObject.activeSelf);
        Click(s.main.btnHelp);
        Assert.True(s.main.helpView.container.activeSelf);
        Click(s.main.btnRank);
        // 3.2 s covers the rank view's loading before the first row is read.
        Engine.RunSeconds(3.2f);
        // Row 0 is p0 with 900, the first of the rank rows MenuScene wrote.
        Assert.Equal("p0 900", s.main.rankView.userDetials[0].lbID.text + " " + s.main.rankView.userDetials[0].lbScore.text);

        Click(s.main.btnTask);
        Assert.True(s.ui.menuTask.gameObject.activeSelf && !s.ui.menuMain.gameObject.activeSelf);
        Engine.RunSeconds(1.1f); // its close button is off while the list slides in
        Click(s.closeTask);
        Assert.True(s.ui.menuMain.gameObject.activeSelf && !s.ui.menuTask.gameObject.activeSelf);
        Click(s.main.btnStore);
        // The store opens as a second menu, replacing the main one.
        Assert.True(s.ui.isOpenSecondMenu && s.ui.menuStore.gameObject.activeSelf && !s.ui.menuMain.gameObject.activeSelf);
        Engine.Frame();
        // 20 is the role's saved holy count. The end-menu test likewise finds 20 + 2 = 22 after a
        // run.
        Assert.Equal(20, Shown(s.store.roleHolyNumber));
        NoErrors();
    }

    [Fact]
    public void LevelSelectStopsAtBothEndsAndLocksLevelsAboveTheRolesMax()
    {
        MenuScene s = new MenuScene(1);
        s.EnterMain();
        Assert.False(On(s.main.btnPrevious));
        Swipe(60f);
        Assert.Equal(0, s.gm.globalData.GameLevel);

        // Two swipes up from level 0 reach level 2, which is above the role's max of 1. Play turns
        // off and the level guide shows.
        Swipe(-60f);
        Swipe(-60f);
        Assert.Equal(2, s.gm.globalData.GameLevel);
        Assert.False(On(s.main.btnPlay));
        Assert.True(s.main.levelGuideGo.activeSelf);

        for (int i = 0; i < 6; i++) Swipe(-60f); // five levels up to endless (7), then one past it
        Assert.Equal(7, s.gm.globalData.GameLevel);
        // At endless, Next is off, and Play too, since endless is above the max as well.
        Assert.False(On(s.main.btnNext) || On(s.main.btnPlay));
        Assert.False(s.main.levelGuideGo.activeSelf);
        Assert.Equal(Color.black, s.main.nextSprite.color);
        NoErrors();
    }

    [Fact]
    public void ALockedLevelPickedWhileTheMenuComesInKeepsPlayOff()
    {
        MenuScene s = new MenuScene(0);
        s.ui.OpenMainMenuOutInit();
        s.main.OpenMainSceneOutInit();
        s.gm.InitGameConfigSetting();
        s.main.InitMain();
        // Only 1 s instead of the 2.5 s of EnterMain, so the swipe lands while the menu is still
        // coming in.
        Engine.RunSeconds(1f); // the card has landed; the buttons come back on 0.8 s after the menu came in
        Swipe(-60f);
        Assert.Equal(1, s.gm.globalData.GameLevel);
        // After the buttons come back, Task is on again but Play must stay off for the locked
        // level 1.
        Engine.RunSeconds(1f);
        Assert.False(On(s.main.btnPlay));
        Assert.True(On(s.main.btnTask));
        NoErrors();
    }

    [Fact]
    public void TipsOfferTheUnclaimedTaskAndATryRide()
    {
        MenuScene s = new MenuScene(0);
        s.UnendedTask();
        s.EnterMain();
        // The achievement written by UnendedTask shows the task tip and the new-task icon when the
        // menu comes in.
        Assert.True(s.tipTask.gameObject.activeSelf && s.main.iconNewTask.activeSelf);
        Click(s.tipTask.btnClose);
        Engine.RunSeconds(0.2f);
        Assert.False(s.tipTask.gameObject.activeSelf);

        Click(s.main.btnWujing);
        Assert.True(s.tipOthers.textGos[(int)TipType.T_TryRide].activeSelf && s.tipOthers.btnTry.activeSelf);
        Assert.False(s.tipOthers.btnBuy.activeSelf || s.main.isClickPlay);
        Click(s.tipOthers.btnTry);
        // Taking the try ride sets the trial and endless flags and counts as pressing Play.
        Assert.True(Info.IsTryRide && Info.IsEndLess && s.main.isClickPlay);
        Engine.RunSeconds(0.2f);
        Assert.False(s.tipOthers.gameObject.activeSelf);
        Assert.Equal(0, s.tipOthers.iconParent.childCount);
        NoErrors();
    }

    [Fact]
    public void ATrialGunBoughtAfterOnceDecliningItStaysInHand()
    {
        MenuScene s = new MenuScene(0);
        s.Run();
        s.hud.btnPauseCollider = s.btnPause.GetComponent<BoxCollider>();
        s.hud.EnemyCountPos = s.hud.gameObject.AddComponent<TweenPosition>();
        s.data.RoleHolyCount = 300;
        TipOthers.ICONUnit guns = s.tipOthers.ICONS[2];
        // The gun icon unit gets two entries, both the shared icon.
        guns.ICONTrans = new[] { guns.ICONTrans[0], guns.ICONTrans[0] };
        CPayReconfirm lease = s.tipOthers.reconfirmController;
        // two fights with gun 1 on trial: its offer is declined after the first and taken after the second
        foreach (GameObject answer in new[] { lease.btnNo, lease.btnYes })
        {
            // Each pass restores the same trial state: gun 1 on trial while gun 0 is the one in
            // use.
            Info.CurUsedGunIndex = 0;
            Info.TryGunIndex = 1;
            Info.IsTryGun = true;
            Info.SetUpGun(1);
            s.tipOthers.Show(TipType.T_BuyGun, null, 1);
            Click(s.tipOthers.btnBuy);
            Click(answer);
            Engine.RunSeconds(0.2f);
        }
        // Only the accepted offer is paid: two lease days for gun 1, and 300 − 280 = 20 holy. Gun
        // 1 stays the current gun.
        Assert.Equal(2, s.data.GetRoleGunLeaseDays(1));
        Assert.Equal(1, Info.GetCurrentGunIndex());
        Assert.Equal(280, s.data.RoleHolyCount);
        NoErrors();
    }

    [Fact]
    public void DeathOffersAGemReviveThatTimesOutToTheEndMenu()
    {
        MenuScene s = new MenuScene(0);
        s.Run();
        s.ui.BeginRebornEvent();
        Engine.Frame();
        Assert.True(s.hud.rebornGemGo.activeSelf);
        // The role holds no gems, so the revive cost of 60 is shown on numCostN.
        Assert.Equal(60, Shown(s.reborn.numCostN));

        // The end menu is still closed at 4.9 s and open by 5.1 s, so the revive offer runs out
        // between the two.
        Engine.RunSeconds(4.9f);
        Assert.False(s.ui.menuEnd.gameObject.activeSelf);
        Engine.RunSeconds(0.2f);
        Assert.True(s.ui.menuEnd.gameObject.activeSelf && !s.ui.menuGame.gameObject.activeSelf);
        NoErrors();
    }

    [Fact]
    public void ReviveOpensThePurchaseMenuWhileGemsAreShortAndCostsSixtyGems()
    {
        MenuScene s = new MenuScene(0);
        s.role.theRoleData.gemCount = 59;
        s.Run();
        s.ui.BeginRebornEvent();
        Engine.Frame();
        Click(s.reborn.btnReborn);
        // 59 gems is one short of 60, so tapping revive opens the purchase menu and stops time.
        Assert.True(s.ui.menuPurchase.gameObject.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        // Six seconds pass, longer than the revive window of the previous test, and the end menu
        // still does not open while the purchase menu is up.
        Engine.RunSeconds(6f);
        Assert.False(s.ui.menuEnd.gameObject.activeSelf);

        s.data.RoleGemCount = 60; // gems bought in the purchase menu (its own job)
        Click(s.closePurchase);
        Engine.RunSeconds(1.1f);
        Assert.False(s.ui.menuPurchase.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(60, Shown(s.reborn.numCostY));
        Click(s.reborn.btnReborn);
        // Reviving spends all 60 gems, 60 − 60 = 0, and the game record counts one revive.
        Assert.Equal(0, s.data.RoleGemCount);
        Assert.Equal(1, MarsSingelton<GameRecord>.Instance.RebornCount);
        Engine.RunSeconds(0.3f);
        Assert.False(s.hud.rebornGemGo.activeSelf);
        NoErrors();
    }

    [Fact]
    public void EndMenuCountsTheScoreUpShowsTheNewBestAndEndGameRecordsTheRun()
    {
        MenuScene s = new MenuScene(0);
        s.role.theRoleData.bestScore[0] = 1000;
        s.Run();
        Info.AddCurrentScore(2400);
        Info.AddCurrentGem();
        s.ui.OpenEndMenu();
        Engine.RunSeconds(1f);
        // One second in, the score is still counting up, between 20 and 2399. The best is still
        // the saved 1000.
        Assert.InRange(Shown(s.end.scoreNum), 20, 2399);
        Assert.Equal(1000, Shown(s.end.bestScoreNum));
        Engine.RunSeconds(2f);
        // After 3 s the count ends at 2400, which also becomes the new best. The run earned 2 holy
        // and 1 gem.
        Assert.Equal(new[] { 2400, 2400, 2, 1 }, new[] { Shown(s.end.scoreNum), Shown(s.end.bestScoreNum), Shown(s.end.holyNum), Shown(s.end.gemNum) });
        Assert.True(s.end.continueCollider.enabled && !s.end.bgCollider.enabled);

        s.gm.EndGame();
        Assert.Equal(GameState.End, s.gm.GetGameState());
        DataCharacter saved = new DataCharacter();
        // A second DataCharacter loaded from the same save shows that EndGame stored the run: best
        // and total 2400, holy 20 + 2 = 22, gem 0 + 1 = 1.
        saved.InitRole("role");
        Assert.Equal(new[] { 2400, 2400, 22, 1 }, new[] { saved.GetBestScore(0), saved.GetTotalScore(0), saved.GetHolyCount(), saved.GetGemCount() });
        NoErrors();
    }

    [Fact]
    public void EndlessRunAtTheTopOfTheRankGetsItsAwardOnce()
    {
        MenuScene s = new MenuScene(0);
        s.Run();
        Info.IsEndLess = true;
        // An endless score of 1000 beats p0's 900, the top of the rank, so the first-place tip is
        // offered.
        Info.AddCurrentScore(1000);
        s.ui.OpenEndMenu();
        Engine.RunSeconds(1.5f);
        Assert.True(s.tipOthers.textGos[(int)TipType.T_First].activeSelf && s.tipOthers.btnGet.activeSelf);
        Click(s.tipOthers.btnGet);
        // The award brings gems from 0 to 10 and marks rank award 0 as claimed.
        Assert.Equal(10, s.data.RoleGemCount);
        Assert.True(s.data.IsGetRankAward(0));
        Engine.RunSeconds(0.2f);
        Assert.False(s.tipOthers.gameObject.activeSelf);

        // A second end menu with the same run records 1000 as the best rank score but does not
        // offer the award again.
        s.ui.OpenEndMenu();
        Engine.RunSeconds(1.5f);
        Assert.Equal(1000, s.data.BestRankScore);
        Assert.False(s.tipOthers.gameObject.activeSelf);
        NoErrors();
    }

    [Fact]
    public void PauseStopsTheRunOpensTheSoundMenuAndQuitsToTheMainMenu()
    {
        MenuScene s = new MenuScene(0);
        s.Run();
        Click(s.btnPause);
        Assert.Equal(GameState.Pause, s.gm.GetGameState());
        Assert.Equal(0f, Time.timeScale);
        Assert.True(s.ui.menuPause.gameObject.activeSelf && s.pause.menuPause.activeSelf);
        // Inside the pause menu, Sound swaps to the sound menu, Music mutes the music, and Back
        // returns.
        Click(s.pauseBtn[CBtnInPuase.BtnMark.Sound]);
        Assert.True(s.pause.menuSound.activeSelf && !s.pause.menuPause.activeSelf);
        Click(s.pauseBtn[CBtnInPuase.BtnMark.Music]);
        Assert.False(s.audio.GetIsMusicOn());
        Click(s.pauseBtn[CBtnInPuase.BtnMark.Back]);
        Assert.True(s.pause.menuPause.activeSelf && !s.pause.menuSound.activeSelf);
        // Tapping the pause button again resumes: the state goes back to Parkour and time runs at
        // 1 again.
        Click(s.btnPause);
        Assert.Equal(GameState.Parkour, s.gm.GetGameState());
        Assert.Equal(1f, Time.timeScale);
        Assert.False(s.ui.menuPause.gameObject.activeSelf);

        Click(s.btnPause);
        Click(s.pauseBtn[CBtnInPuase.BtnMark.Menu]);
        Assert.True(s.pause.menuComfirm.activeSelf);
        // Confirming the quit ends the game with time running again. After 4 s the main menu is
        // back, the role is cleared, and the level card rests at pointChoose.
        Click(s.pauseBtn[CBtnInPuase.BtnMark.Yes]);
        Assert.Equal(GameState.End, s.gm.GetGameState());
        Assert.Equal(1f, Time.timeScale);
        Engine.RunSeconds(4f);
        Assert.Null(Info.role);
        Assert.True(s.ui.menuMain.gameObject.activeSelf && s.main.MainScene.activeSelf && !s.ui.menuGame.gameObject.activeSelf);
        Assert.Equal(s.main.pointChoose.position, s.main.levelGo.transform.position);
        NoErrors();
    }
}
