/*
 * Builds a shop scene in code and drives it the way a player would, with clicks, touches, key
 * presses, elapsed time and SDK messages, then checks balances, saved records and UI state. The
 * `Shop` constructor wires every component field and wakes them all at once. The tests then act
 * through `OpenStore`, `Item`, `Cell`, `Scratch` and `Saved`, with `Engine` advancing frames and
 * time. Billing answers unpaid unless `PlatformActivity.AnswerNextPayAsPaid` is called just before
 * a pay request. Each test builds its own `Shop`. `Engine.Reset` separates two launches within one
 * test, so only what was written to disk carries over.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets._Scripts.GameBase.Data;
using Assets._Scripts.GameBase.Guide;
using PathologicalGames;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// What the scene holds for the shop, purchase, gift and exit, guide, ad, audio and camera paths: the game's
/// components with their inspector fields set, built under an inactive root and woken together as a scene loads.
/// Prefabs sit under an inactive root, as assets outside the scene. The role is slot 0 with four guns, one head,
/// one pet and a card table whose green pack deals three 50-gem cards.
/// </summary>
class Shop
{
    /// <summary>
    /// Holds the role's balances, its gun levels and leases, and its head ownership; the tests read
    /// and set them directly. The constructor fills its private tables by reflection.
    /// </summary>
    public readonly DataManager dm;
    public readonly AudioManager audio;
    public readonly GameManager gm;
    public readonly UIManager ui;
    /// <summary>
    /// The store menu, with five tabs in the order guns, upgrade, cards, heads, bag.
    /// `tabButtons[i]` opens `contents[i]`.
    /// </summary>
    public readonly CUIStoreController store;
    /// <summary>
    /// The period picker for the store (day, week, month, for good), used by buying a gun and by
    /// renewing one in the bag. The tip panel gets a second picker of its own.
    /// </summary>
    public readonly CPayReconfirm lease;
    /// <summary>
    /// The single yes/no confirmation, used for heads, card packs and the guided upgrade.
    /// </summary>
    public readonly CPayReconfirmSingle confirm;
    /// <summary>
    /// The gun grid is filled with IDs 0 to 3 and the head grid with the single ID 1101. `Item`
    /// picks rows from them by child index.
    /// </summary>
    public readonly CGunGrid guns, heads;
    public readonly CTabCard card;
    public readonly CBagGrid bag;
    public readonly TipOthers tip;
    public readonly GUIDEManager guide;
    public readonly CUIPurchaseView purchase;
    public readonly CUIQuitGiftController quitGift;
    public readonly CUIExitController exit;
    public readonly CUIGiftContainer gift;
    public readonly MarsToSDK sdk;
    public readonly CameraController cam;
    /// <summary>
    /// Parent for every prefab the scene clones. It stays inactive so the templates themselves
    /// never wake or take part.
    /// </summary>
    readonly Transform prefabs = Go("prefabs", null, false).transform;
    /// <summary>
    /// Ten digit templates, handed to every `CUINumber` that `Num` creates.
    /// </summary>
    readonly Transform[] digits;
    /// <summary>
    /// One icon with a sprite, shared as the icon of every item info in grids, cards and tips.
    /// </summary>
    readonly Transform icon;

    public Shop()
    {
        // The digits are active children of the inactive prefab root, so they count as inactive in
        // the hierarchy until cloned.
        digits = Enumerable.Range(0, 10).Select(i => Go("digit", prefabs).transform).ToArray();
        icon = Go("icon", prefabs).transform;
        Add<UISprite>("sprite", icon);
        // The scene root starts inactive so that nothing wakes while fields are still unset. It is
        // switched on only after all wiring is done.
        Transform root = Go("scene", null, false).transform;

        dm = Add<DataManager>("DataManager", root);
        DataGun gunTable = new DataGun();
        // Four identical rows, so guns 0 to 3 share one price and stat line. The lease prices the
        // tests assert come from this row.
        gunTable.InitGunInfo(Rows(Enumerable.Repeat("1 1 1 1 1 1 1 0+0 100+0 200+0 300+0 400+0 500+0 600+0 1 20+0 10+0 5+0", 4).ToArray()));
        DataHead headTable = new DataHead();
        headTable.InitHeadInfo(Rows("1101 50+5 10 1"));
        DataPet petTable = new DataPet();
        petTable.InitPetInfo(Rows("1001 10+0 20+0 30+0 40+0 50+0 5 1 10 1 1"));
        DataCard cardTable = new DataCard();
        cardTable.InitCardInfo(Rows("1 50 10 0 0"));
        DataCharacter role = new DataCharacter();
        // The role is loaded from record slot 0, the same record `Saved` reads back from disk.
        role.InitRole(XMLPath.ROLE_RECORDS[0]);
        foreach (object table in new object[] { gunTable, headTable, petTable, cardTable, role })
        {
            // Puts each table into the first private instance field of `DataManager` that has
            // exactly the table's type. `First` throws if no field matches. If two fields share a
            // type, only the first is set.
            typeof(DataManager).GetFields(BindingFlags.NonPublic | BindingFlags.Instance).First(f => f.FieldType == table.GetType()).SetValue(dm, table);
        }

        audio = Add<AudioManager>("AudioManager", root);
        // Music and effects get separate sources on one object, so a test can follow the music
        // source alone.
        audio.musicSource = audio.gameObject.AddComponent<AudioSource>();
        audio.sfxSource = audio.gameObject.AddComponent<AudioSource>();
        gm = Add<GameManager>("GameManager", root);
        Add<SpawnPool>("RoadPool", root);
        Add<EgamePay>("EgamePay", root);
        sdk = Add<MarsToSDK>("MarsToSDK", root);
        cam = Add<CameraController>("Main Camera", root);
        cam.gameObject.AddComponent<Camera>();
        cam.gameObject.AddComponent<tk2dCamera>();
        // Sets how far a step shake moves the camera. The camera test relies on it through the `T`
        // key.
        cam.stepShakeDistance = 1f;

        ui = Add<UIManager>("UI Root", root);
        Transform u = ui.transform;
        // The camera here is what `Scratch` uses to turn the card mask's position into screen
        // coordinates.
        ui.theUICamera = ui.gameObject.AddComponent<Camera>();
        ui.menuMain = Go("main", u).transform;
        ui.mainController = ui.menuMain.gameObject.AddComponent<CUIController>();
        ui.achievementContainer = Go("achievements", u).transform;
        ui.pointGemAD = Go("gemAD", u).transform;
        // The template for the five-gem popup that an ad reward places under `pointGemAD`.
        ui.fiveGemItem = Add<TweenAlpha>("fiveGems", prefabs).gameObject;

        // The store starts inactive; `OpenStore` opens it through the UI manager.
        Transform menu = ui.menuStore = Go("store", u, false).transform;
        ui.storeController = store = menu.gameObject.AddComponent<CUIStoreController>();
        store.tabs = new GameObject[5];
        store.tabButtons = new GameObject[5];
        store.tabTweens = new TweenScale[5];
        store.contents = new GameObject[5];
        // For each of the five tabs this builds a tab object, a tappable button that knows its
        // index and the store, a scale tween and an inactive content panel. Later code attaches
        // each tab's controller to `contents[i]`.
        for (int i = 0; i < 5; i++)
        {
            store.tabs[i] = Go("tab", menu);
            CBtnTab button = Touchable("tabButton", menu).AddComponent<CBtnTab>();
            button.labelIndex = i;
            button.storeController = store;
            store.tabButtons[i] = button.gameObject;
            store.tabTweens[i] = button.gameObject.AddComponent<TweenScale>();
            store.contents[i] = Go("content", menu, false);
        }
        // Trying a gun moves this display; the first test expects its local x to be 425 after a
        // try.
        store.displayCharacter = Go("hero", root);
        CDisplayHeroController hero = store.displayController = store.displayCharacter.AddComponent<CDisplayHeroController>();
        hero.displayHero = Add<SkeletonAnimation>("body", hero.transform);
        hero.displayGun = Add<SkeletonAnimation>("gun", hero.transform);
        hero.displayHero.gameObject.AddComponent<Renderer>();
        hero.displayGun.gameObject.AddComponent<Renderer>();
        // Empty skin arrays give the display nothing to swap in when a gun is tried or a head
        // worn.
        hero.guns = new SkeletonDataAsset[0];
        hero.headSprites = new Sprite[0];
        store.newIconTween = Add<TweenWidth>("newBag", menu);
        store.newIconBag = store.newIconTween.gameObject;
        store.roleHolyNumber = Num("holy", menu);
        store.roleGemNumber = Num("gems", menu);
        // The store's period picker is kept as `lease` so tests can click its periods and yes
        // button.
        store.reconfirmController = lease = Lease(menu);
        confirm = store.reconfirmSingleController = Add<CPayReconfirmSingle>("confirm", menu);
        // The panel starts hidden, and its yes and no controls live under it.
        confirm.panelReconfirm = Go("panel", confirm.transform, false);
        Transform panel = confirm.panelReconfirm.transform;
        confirm.reconfirmScale = confirm.panelReconfirm.AddComponent<TweenScale>();
        confirm.btnYes = Touchable("yes", panel);
        confirm.reconfirmYesTrans = confirm.btnYes.transform;
        confirm.spriteNo = Add<UISprite>("no", panel);
        confirm.btnNo = confirm.spriteNo.gameObject;
        // The no control gets its own collider. The guide test expects that collider to be
        // disabled while the guide waits on the confirmation, so only yes can be tapped.
        confirm.btnNo.AddComponent<BoxCollider>();
        // Each price gets two number displays, a plain one and an `R` one, for holy and for gems.
        // The same pattern recurs on items, upgrades and lease periods.
        confirm.purchaseHolyNumber = Num("holy", panel);
        confirm.purchaseHolyNumberR = Num("holy", panel);
        confirm.purchaseGemNumber = Num("gems", panel);
        confirm.purchaseGemNumberR = Num("gems", panel);

        // One shared row template for the gun and head grids, with buy and try buttons and a
        // hidden package mark.
        CItemGunPurchase item = Add<CItemGunPurchase>("gunItem", prefabs);
        item.starDisplay = Stars(item.transform);
        item.holyCount = Num("holy", item.transform);
        item.holyCountR = Num("holy", item.transform);
        item.gemCount = Num("gems", item.transform);
        item.gemCountR = Num("gems", item.transform);
        item.iconPosition = Go("icon", item.transform).transform;
        item.btnBuy = Button("buy", item.transform);
        item.btnTry = Button("try", item.transform);
        item.packageGo = Go("package", item.transform, false);
        CTabGuns gunTab = store.contents[0].AddComponent<CTabGuns>();
        gunTab.scrollView = Add<UIScrollView>("view", gunTab.transform);
        // Start and target positions are the tab itself, so any slide of the grid between them is
        // a move of zero.
        gunTab.gridStartPos = gunTab.gridTargetPos = gunTab.transform;
        // Gun IDs 0 to 3 in order, so `Item(guns, n)` is gun n once the grid has built its rows in
        // that order.
        guns = gunTab.itemGrid = Grid(gunTab.transform, CGunGrid.GridType.Gun, item.transform, 0, 1, 2, 3);
        gunTab.gridTran = guns.transform;
        CTabAttire headTab = store.contents[3].AddComponent<CTabAttire>();
        headTab.scrollView = Add<UIScrollView>("view", headTab.transform);
        headTab.gridStartPos = headTab.gridTargetPos = headTab.transform;
        // The head grid has one entry, so `Item(heads, 0)` is head 1101.
        heads = headTab.itemGrid = Grid(headTab.transform, CGunGrid.GridType.Head, item.transform, 1101);
        headTab.gridTrans = heads.transform;

        CTabUpgrade upgradeTab = store.contents[1].AddComponent<CTabUpgrade>();
        Transform t = upgradeTab.transform;
        upgradeTab.scrollView = Add<UIScrollView>("view", t);
        upgradeTab.upgradeHolyNumber = Num("holy", t);
        upgradeTab.upgradeHolyNumberR = Num("holy", t);
        upgradeTab.upgradeGemNumber = Num("gems", t);
        upgradeTab.upgradeGemNumberR = Num("gems", t);
        // Only the pet button is wired, and the pet grid starts inactive, so the upgrade tab opens
        // on its gun grid.
        upgradeTab.btnPet = Kind<CBtnTabUpgrade>(t);
        upgradeTab.petGrid = Add<CUpgradeGrid>("pets", t, false);
        CUpgradeGrid upgrades = upgradeTab.gunGrid = Add<CUpgradeGrid>("guns", t, false);
        upgrades.uiGrid = upgrades.gameObject.AddComponent<UIGrid>();
        upgrades.uiCenter = upgrades.gameObject.AddComponent<UICenterOnChild>();
        upgrades.scrollItemScaleColor = Scaler(upgrades.uiGrid, upgrades.uiCenter);
        // Four upgrade entries with IDs 0 to 3, matching the four gun rows.
        upgrades.itemInfos = Enumerable.Range(0, 4).Select(i => new CUpgradeGrid.ItemInfo { ID = i, icon = icon }).ToArray();
        upgrades.maxGo = Add<TweenScale>("max", t).gameObject;
        upgrades.cardGo = Add<TweenScale>("card", t).gameObject;
        upgrades.holyGo = Go("holy", t);
        upgrades.gemGo = Go("gems", t);
        upgrades.tempItem = Go("upgradeItem", prefabs).transform;
        // The upgrade tile lives inside the upgrade template. The guide test finds a clone of it
        // under the guide parent and taps it.
        CItemUpgrade tile = Touchable("tile", upgrades.tempItem).AddComponent<CItemUpgrade>();
        tile.gameObject.AddComponent<UISprite>();
        tile.gameObject.AddComponent<TweenScale>();
        tile.levelDisplay = Add<CLevelDisplay>("level", tile.transform);
        // Six level pips, each with its own scale tween.
        tile.levelDisplay.levelItems = Enumerable.Range(0, 6).Select(i => Go("pip", tile.levelDisplay.transform)).ToArray();
        tile.levelDisplay.levelScales = tile.levelDisplay.levelItems.Select(p => p.AddComponent<TweenScale>()).ToArray();
        tile.iconPoint = Go("icon", tile.transform).transform;
        tile.blackMask = Add<TweenAlpha>("black", tile.transform).transform;
        tile.lightMask = Add<TweenAlpha>("light", tile.transform).transform;
        tile.starDisplay = Stars(tile.transform);

        card = store.contents[2].AddComponent<CTabCard>();
        Transform c = card.transform;
        // Every package and grey card position points at the card tab itself, so their moves start
        // and end in place and only their timing matters.
        card.positionPackageLeft = card.positionPackageMiddle = card.positionPackageRight = card.positionPackageSelected = c;
        card.positionCardGreyLeft = card.positionCardGreyMiddle = card.positionCardGreyRight = c;
        // Card item IDs 500 and 501.
        card.itemInfos = new List<CTabCard.ItemInfos> { new CTabCard.ItemInfos { itemID = 500, iconTrans = icon }, new CTabCard.ItemInfos { itemID = 501, iconTrans = icon } };
        card.cardLightAlpha = new TweenAlpha[0];
        // The index passed in is the package's own index: 0 for green, 1 for pink, 2 for black.
        // The first test buys the green pack, the first child of `panelOver`.
        card.packageGreen = Package(0);
        card.packagePink = Package(1);
        card.packageBlack = Package(2);
        // The three grey cards share one parent, and each gets its in, out and second in tweens
        // from `Grey`.
        card.greyCardLeft_3D = Grey(c);
        card.greyCardMiddle_3D = Grey(c);
        card.greyCardRight_3D = Grey(c);
        // The scene hooks the spawn of the card to scratch to the end of the middle card's move in and the side cards' move in large.
        card.greyCardMiddle_3D.tweensIn[0].AddOnFinished(card.SpawnGreyCard);
        card.greyCardLeft_3D.tweensInB[0].AddOnFinished(card.SpawnGreyCard);
        card.greyCardRight_3D.tweensInB[0].AddOnFinished(card.SpawnGreyCard);
        // An empty template for the grey card.
        card.greyCard = Go("greyCard", prefabs).transform;
        // The card face that every pack deals. Its mask carries `EampleDraw`, which `Scratch`
        // finds and rubs.
        CardItem face = Add<CardItem>("card", prefabs);
        face.iconPoint = Go("icon", face.transform).transform;
        face.numDisplay = Num("count", face.transform);
        face.starDisplay = Stars(face.transform);
        face.dateDisplay = Date(face.transform);
        // The light tween starts inactive.
        face.gameObject.AddComponent<CardBehaviour>().lightAlpha = Add<TweenAlpha>("light", face.transform, false);
        Add<UITexture>("mask", face.transform).gameObject.AddComponent<EampleDraw>();
        // All three pack colours use the same face template.
        card.greenCard = card.pinkCard = card.blackCard = face.transform;
        card.costLeft = card.costMiddle = card.costRight = Go("costs", c).transform;
        // Three number displays for each of the four holy and gem cost lists, one per pack.
        card.numHolyY = Nums(c);
        card.numHolyN = Nums(c);
        card.numGemY = Nums(c);
        card.numGemN = Nums(c);
        // The packages are shown under this transform. After a deal, the first test expects three
        // children here.
        card.panelOver = Go("packages", c).transform;

        CTabBag bagTab = store.contents[4].AddComponent<CTabBag>();
        Transform b = bagTab.transform;
        bagTab.scrollView = Add<UIScrollView>("view", b);
        // Three filter buttons. The head and pet grids start inactive, so the bag opens on its gun
        // grid.
        bagTab.buttons = new[] { Kind<CBtnTabBag>(b), Kind<CBtnTabBag>(b), Kind<CBtnTabBag>(b) };
        bagTab.attireGrid = Add<CBagGrid>("heads", b, false);
        bagTab.petGrid = Add<CBagGrid>("pets", b, false);
        bag = bagTab.gunGrid = Add<CBagGrid>("guns", b, false);
        bag.uiGrid = bag.gameObject.AddComponent<UIGrid>();
        bag.uiCenter = bag.gameObject.AddComponent<UICenterOnChild>();
        bag.scrollItemScaleColor = Scaler(bag.uiGrid, bag.uiCenter);
        // Bag entries with IDs 0 to 3, like the gun grid. `Cell` finds clones by their `index`.
        bag.itemInfos = Enumerable.Range(0, 4).Select(i => new CBagGrid.ItemInfo { itemID = i, itemIcon = icon }).ToList();
        bag.levelDisplay = Add<CBagLevelDisplay>("level", b);
        bag.levelDisplay.levelObjs = Enumerable.Range(0, 6).Select(i => Go("level", bag.levelDisplay.transform)).ToArray();
        bag.levelDisplay.levelScale = bag.levelDisplay.gameObject.AddComponent<TweenScale>();
        // The bag's lease date label. The first test expects it to read "1" after a one-day
        // renewal.
        bag.dateDisplay = Date(b);
        bag.tempItem = Go("bagItem", prefabs).transform;
        // The bag cell template is tappable and has a toggle, a hidden new mark and a toggle
        // object.
        CBagItem cell = Touchable("cell", bag.tempItem).AddComponent<CBagItem>();
        cell.gameObject.AddComponent<UISprite>();
        cell.itemScaleTween = cell.gameObject.AddComponent<TweenScale>();
        cell.itemToggle = cell.gameObject.AddComponent<UIToggle>();
        cell.iconPoint = Go("icon", cell.transform).transform;
        cell.starDisplay = Stars(cell.transform);
        cell.newObj = Go("new", cell.transform, false);
        cell.toggleGo = Go("toggle", cell.transform);

        // Tab controllers in the same order as the tab buttons and content panels. A mismatch here
        // would open one tab's panel with another tab's logic.
        store.tabControllers = new CTab[] { gunTab, upgradeTab, card, headTab, bagTab };

        CUITipController tips = Add<CUITipController>("tips", u);
        // The tip that reports leases, counts and shortages. It starts hidden, and the tests read
        // its date label, count and text objects after purchases.
        tip = tips.tipOthers = Add<TipOthers>("tip", tips.transform, false);
        t = tip.transform;
        tip.dateDisplay = Date(t);
        tip.numCount = Num("count", t);
        tip.btnClose = Touchable("close", t);
        tip.btnEquipt = Touchable("equip", t);
        tip.btnGet = Touchable("get", t);
        tip.btnTry = Touchable("try", t);
        tip.btnBuy = Touchable("buy", t);
        // Thirteen text objects, one per tip type, indexed by `TipType`; the gem test checks
        // `T_LessGem`. Each type also gets four icon slots.
        tip.textGos = Enumerable.Range(0, 13).Select(i => Go("text", tip.transform, false)).ToArray();
        tip.ICONS = Enumerable.Range(0, 13).Select(i => new TipOthers.ICONUnit { ICONTrans = new[] { icon, icon, icon, icon } }).ToArray();
        tip.iconParent = Go("icon", t).transform;
        // The tip has its own period picker, separate from the store's `lease`.
        tip.reconfirmController = Lease(t);

        guide = Add<GUIDEManager>("guide", u);
        t = guide.transform;
        // The main UI camera is a `UICamera` on the UI root, which is how `UICamera.Click` reaches
        // the scene.
        guide.mainUICamera = ui.gameObject.AddComponent<UICamera>();
        guide.guideCamera = Add<UICamera>("guideCamera", t);
        // Starts hidden. The guide test finds the upgrade tile placed under it.
        guide.guideParent = Go("guideParent", t, false).transform;
        guide.guideLabel = Add<CUILabelItem>("label", t);
        guide.guideLabel.mLabel = guide.guideLabel.gameObject.AddComponent<UILabel>();
        guide.guideLabelTrans = guide.guideLabel.transform;
        guide.guideBG = Go("bg", t);
        guide.arrowUp = Go("arrow", t);
        guide.arrowDown = Go("arrow", t);
        guide.arrowDownRight = Go("arrow", t);
        guide.arrowRight = Go("arrow", t);
        guide.arrowRightAdd = Go("arrow", t);
        // The upgrade and equip guides each start hidden and hold one guide button that the guide
        // test taps.
        guide.upgradeGuideGo = Go("upgradeGuide", t, false);
        guide.btnGuideUpgrade1 = Touchable("button", guide.upgradeGuideGo.transform).AddComponent<CGuideButton>();
        guide.equipGuideGo = Go("equipGuide", t, false);
        guide.btnGuideEquip1 = Touchable("button", guide.equipGuideGo.transform).AddComponent<CGuideButton>();

        // The purchase menu starts hidden. The second lease test expects it to open when the
        // balance is too low.
        t = ui.menuPurchase = Go("purchase", u, false).transform;
        CUIPurchaseController purchaseMenu = t.gameObject.AddComponent<CUIPurchaseController>();
        ui.purchaseController = purchaseMenu;
        purchaseMenu.scaleTween = t.gameObject.AddComponent<TweenScale>();
        // The holy and gem lists share one scroll view.
        purchaseMenu.svHoly = purchaseMenu.svGem = Add<UIScrollView>("view", t);
        purchase = t.gameObject.AddComponent<CUIPurchaseView>();
        // The view and the controller share one cover. The gem test sees it shown while billing is
        // pending and hidden once billing answers.
        purchase.coverGO = purchaseMenu.coverGO = Go("cover", t, false);
        purchase.btnClose = Touchable("close", t);
        // One button to buy a gem pack and one to exchange gems for holy.
        purchase.btnAddHolys = new[] { Touchable("holy", t) };
        purchase.btnAddGems = new[] { Touchable("gems", t) };
        // The gem-to-holy exchange asks for confirmation in its own hidden panel.
        CPurchaseHolyReconfirm exchange = purchase.reconfirmView = Add<CPurchaseHolyReconfirm>("exchange", t);
        exchange.panelGo = Go("panel", exchange.transform, false);
        exchange.twScale = exchange.panelGo.AddComponent<TweenScale>();
        exchange.btnYes = Touchable("yes", exchange.panelGo.transform);
        exchange.btnNo = Touchable("no", exchange.panelGo.transform);

        // The quit gift and exit dialogs both start inactive. Saying yes to exit opens the quit
        // gift until the gift has been bought.
        quitGift = ui.quitGiftController = Add<CUIQuitGiftController>("quitGift", u, false);
        quitGift.twscale = quitGift.gameObject.AddComponent<TweenScale>();
        quitGift.btnBuy = Touchable("buy", quitGift.transform);
        quitGift.btnNextTime = Touchable("next", quitGift.transform);
        quitGift.btnClose = Touchable("close", quitGift.transform);
        exit = ui.exitController = Add<CUIExitController>("exit", u, false);
        exit.twOpen = exit.gameObject.AddComponent<TweenScale>();
        exit.btnYes = Touchable("yes", exit.transform);
        exit.btnNo = Touchable("no", exit.transform);
        // The gift container lives under the main menu and starts inactive. The quit gift test
        // activates it and calls `Show`.
        gift = Add<CUIGiftContainer>("gift", ui.menuMain, false);
        gift.parentGO = gift.gameObject;
        gift.scaleTW = gift.gameObject.AddComponent<TweenScale>();
        gift.coverGO = Go("cover", gift.transform, false);
        gift.btnBuy = Add<BoxCollider>("buy", gift.transform).gameObject;
        gift.btnClose = Add<BoxCollider>("close", gift.transform).gameObject;

        // Activating the root wakes every component at once, with all fields already set.
        root.gameObject.SetActive(true);
        // One frame lets the newly woken components run their first update before any test acts.
        Engine.Frame();
    }

    /// <summary>
    /// Creates a named object under `parent` with the given active flag. A null parent places it at
    /// the scene root.
    /// </summary>
    static GameObject Go(string name, Transform parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, Transform parent, bool active = true) where T : Component
    {
        return Go(name, parent, active).AddComponent<T>();
    }

    /// <summary>A button: an object with the collider that a tap finds.</summary>
    static GameObject Touchable(string name, Transform parent) { return Add<BoxCollider>(name, parent).gameObject; }

    /// <summary>
    /// Each string becomes one row, its fields split on single spaces. A double space would produce
    /// an empty field.
    /// </summary>
    static List<DataModel> Rows(params string[] rows)
    {
        return rows.Select(r => new DataModel { datas = r.Split(' ') }).ToList();
    }

    /// <summary>
    /// Every number display shares the ten digit templates and lays its digits out under itself.
    /// </summary>
    CUINumber Num(string name, Transform parent)
    {
        CUINumber n = Add<CUINumber>(name, parent);
        n.m_Numbers = digits;
        n.theParent = n.transform;
        return n;
    }

    /// <summary>
    /// Three displays, one for each pack's price.
    /// </summary>
    CUINumber[] Nums(Transform parent)
    {
        return new[] { Num("n", parent), Num("n", parent), Num("n", parent) };
    }

    static CStarDisplay Stars(Transform parent)
    {
        CStarDisplay stars = Add<CStarDisplay>("stars", parent);
        // Three star objects per display.
        stars.lightStars = new[] { Go("star", stars.transform), Go("star", stars.transform), Go("star", stars.transform) };
        return stars;
    }

    static CBagDateDisplay Date(Transform parent)
    {
        CBagDateDisplay date = Add<CBagDateDisplay>("date", parent);
        date.lbDate = date.gameObject.AddComponent<UILabel>();
        return date;
    }

    /// <summary>
    /// A store button: tappable, with a sprite, a `UIButton` and a scale tween.
    /// </summary>
    static CBtnStore Button(string name, Transform parent)
    {
        CBtnStore button = Touchable(name, parent).AddComponent<CBtnStore>();
        button.btnSprite = button.gameObject.AddComponent<UISprite>();
        button.btnScript = button.gameObject.AddComponent<UIButton>();
        button.scaleTween = button.gameObject.AddComponent<TweenScale>();
        return button;
    }

    /// <summary>
    /// A tab-style button named "kind", tappable and with a sprite and a `UIButton`.
    /// </summary>
    static T Kind<T>(Transform parent) where T : Component
    {
        T button = Add<T>("kind", parent);
        button.gameObject.AddComponent<BoxCollider>();
        button.gameObject.AddComponent<UISprite>();
        button.gameObject.AddComponent<UIButton>();
        return button;
    }

    /// <summary>
    /// Builds a period picker with a hidden container holding yes, no and four tappable periods.
    /// Each period has a tick and four price displays. The tests use index 0 for a day, 1 for a
    /// week, 2 for a month and 3 for good.
    /// </summary>
    CPayReconfirm Lease(Transform parent)
    {
        CPayReconfirm dialog = Add<CPayReconfirm>("lease", parent);
        dialog.container = Go("container", dialog.transform, false);
        Transform box = dialog.container.transform;
        dialog.btnYes = Touchable("yes", box);
        dialog.btnNo = Touchable("no", box);
        dialog.btnSelects = Enumerable.Range(0, 4).Select(i =>
        {
            GameObject period = Touchable("period", box);
            return new CPayReconfirm.BtnSelect
            {
                btnSelected = period, selectedGo = Go("tick", period.transform),
                lbHoly = Num("holy", period.transform), lbHolyR = Num("holy", period.transform),
                lbGem = Num("gems", period.transform), lbGemR = Num("gems", period.transform)
            };
        }).ToArray();
        return dialog;
    }

    /// <summary>
    /// A gun or head grid that clones `item` once for each ID given, every entry sharing the one
    /// icon.
    /// </summary>
    CGunGrid Grid(Transform parent, CGunGrid.GridType type, Transform item, params int[] ids)
    {
        CGunGrid grid = Add<CGunGrid>("grid", parent);
        grid.gridType = type;
        grid.uiGrid = grid.gameObject.AddComponent<UIGrid>();
        grid.tempItem = item;
        grid.itemInfos = ids.Select(id => new CGunGrid.ItemInfo { itemID = id, itemIcon = icon }).ToArray();
        return grid;
    }

    /// <summary>
    /// Adds the component that scales and colours scroll items, tied to the grid and its centring
    /// helper.
    /// </summary>
    static CScrollItemScaleColor Scaler(UIGrid grid, UICenterOnChild center)
    {
        CScrollItemScaleColor scaler = grid.gameObject.AddComponent<CScrollItemScaleColor>();
        scaler.grid = grid;
        scaler.itemCenter = center;
        return scaler;
    }

    /// <summary>
    /// A package button is a prefab with its index, a scale tween, an animator and a collider.
    /// </summary>
    Transform Package(int index)
    {
        CBtnPackage package = Add<CBtnPackage>("package", prefabs);
        package.packageIndex = index;
        package.tweenScale = package.gameObject.AddComponent<TweenScale>();
        package.gameObject.AddComponent<Animator>();
        package.gameObject.AddComponent<BoxCollider>();
        return package.transform;
    }

    /// <summary>
    /// Each grey card gets one tween for moving in, one for moving out and a second in tween.
    /// </summary>
    static CardAnimation Grey(Transform parent)
    {
        CardAnimation grey = Add<CardAnimation>("grey", parent);
        grey.tweensIn = new UITweener[] { Tween(grey) };
        grey.tweensOut = new UITweener[] { Tween(grey) };
        grey.tweensInB = new UITweener[] { Tween(grey) };
        return grey;
    }

    /// <summary>
    /// Each tween lasts 0.3 seconds and starts disabled, so it runs only when the card animation
    /// starts it. The scratch hooks fire when these finish.
    /// </summary>
    static UITweener Tween(Component owner)
    {
        TweenScale tween = owner.gameObject.AddComponent<TweenScale>();
        tween.duration = 0.3f;
        tween.enabled = false;
        return tween;
    }

    /// <summary>The main menu is current (as after a run), then its store button opens the store.</summary>
    public void OpenStore()
    {
        ui.OpenMainMenuOutInit();
        ui.OpenStoreMenu();
        // Half a second lets the store's opening tweens and its first layout settle before the
        // test clicks anything.
        Engine.RunSeconds(0.5f);
    }

    public CItemGunPurchase Item(CGunGrid grid, int index)
    {
        // Reads the row at `index` under the grid's `UIGrid`. It depends on the grid having cloned
        // its rows in `itemInfos` order, and it throws if that child does not exist.
        return grid.uiGrid.transform.GetChild(index).GetComponent<CItemGunPurchase>();
    }

    public GameObject Cell(int gunIndex)
    {
        // Takes the first bag item whose `index` matches; `First` throws when the bag has built
        // none.
        return Object.FindObjectsOfType<CBagItem>().First(i => i.index == gunIndex).gameObject;
    }

    /// <summary>A finger rubs the card's mask all over, one touch a frame, with the mouse button down as the host reports it.</summary>
    public void Scratch()
    {
        // Takes the first mask found, which is the card currently dealt.
        EampleDraw mask = Object.FindObjectOfType<EampleDraw>();
        Vector3 at = ui.theUICamera.WorldToScreenPoint(mask.transform.position);
        // Touch offsets are scaled to the screen, taking a 640-pixel height as the base.
        float zoom = Screen.height / 640f;
        // x takes the values 20, 70, 120, 170 and 220, and y takes 20, 70, 120, 170, 220, 270 and
        // 320. That is 35 touches, offset from centre points 112 and 173, so they cover a 224 by
        // 346 area around the mask's screen position.
        for (int x = 20; x < 244; x += 50)
        {
            for (int y = 20; y < 346; y += 50)
            {
                // Each touch is paired with a mouse press and a frame, so the code sees one held
                // touch per frame.
                Engine.Touches(new Touch { position = new Vector2(at.x + (x - 112) * zoom, at.y + (y - 173) * zoom) });
                Engine.Press(KeyCode.Mouse0);
                Engine.Frame();
            }
        }
        // One more frame after the last touch, for the game to react to the finished rub.
        Engine.Frame();
    }

    /// <summary>An int as the role record on disk holds it.</summary>
    public int Saved(string key)
    {
        // A fresh `Record` loaded from disk shows what was actually saved, not what `DataManager`
        // holds in memory. A missing key reads as 0.
        Record record = new Record();
        record.Load(XMLPath.ROLE_RECORDS[0]);
        return record.GetInt(key, 0);
    }
}

public class StoreTests : World
{
    [Fact]
    public void ShopLeasesTriesAndBuysThenDealsAPackAndTheBagEquipsAndRenews()
    {
        Shop s = new Shop();
        // Marks the store guide as done so the guide does not take over the clicks.
        s.dm.HasGuideStore = true;
        s.dm.RoleHolyCount = 1000;
        s.dm.RoleGemCount = 100;
        s.dm.SetGunLevel(3, 0); // owned, its lease run out
        s.OpenStore();

        // guns: a week's lease of gun 1, then gun 3 tried on the hero
        CItemGunPurchase gun = s.Item(s.guns, 1);
        UICamera.Click(gun.btnBuy.gameObject);
        // Picks a week. At 70 holy, 1000 becomes 930, as asserted below.
        UICamera.Click(s.lease.btnSelects[1].btnSelected);
        UICamera.Click(s.lease.btnYes);
        Assert.Equal(7, s.dm.GetRoleGunLeaseDays(1));
        Assert.Equal(930, s.dm.RoleHolyCount);
        Assert.Equal(930, s.store.roleHolyNumber.m_Number);
        // The tip reports the 7-day lease, and the bag shows its new-item mark.
        Assert.Equal("7", s.tip.dateDisplay.lbDate.text);
        Assert.True(s.store.newIconBag.activeSelf);
        Engine.RunSeconds(0.2f);
        UICamera.Click(gun.btnBuy.gameObject);
        // A second tap on buy for a gun that is now leased does not open the period picker.
        Assert.False(s.lease.container.activeSelf);
        UICamera.Click(s.Item(s.guns, 3).btnTry.gameObject);
        Assert.Equal(425f, s.store.displayController.transform.localPosition.x);

        // heads: one bought for holy and gems
        UICamera.Click(s.store.tabButtons[3]);
        Engine.RunSeconds(0.2f);
        // The head costs 50 holy and 5 gems: 930 becomes 880 and 100 becomes 95.
        UICamera.Click(s.Item(s.heads, 0).btnBuy.gameObject);
        UICamera.Click(s.confirm.btnYes);
        Assert.True(s.dm.IsHaveHead(0));
        Assert.Equal(880, s.dm.RoleHolyCount);
        Assert.Equal(95, s.dm.RoleGemCount);

        // cards: the green pack is bought, opened and its three cards scratched one after another
        UICamera.Click(s.store.tabButtons[2]);
        Engine.RunSeconds(1f);
        // Buying the green pack costs 588 holy: 880 becomes 292.
        UICamera.Click(s.card.panelOver.GetChild(0).gameObject);
        UICamera.Click(s.confirm.btnYes);
        Assert.Equal(292, s.dm.RoleHolyCount);
        // Four seconds let the pack open and the first card move in before it is rubbed.
        Engine.RunSeconds(4f);
        s.Scratch();
        Engine.RunSeconds(1f);
        s.Scratch();
        Engine.RunSeconds(1f);
        // After two of the three cards, scratching is still in progress; it ends only after the
        // third.
        Assert.True(s.ui.isScratchingCard);
        s.Scratch();
        Engine.RunSeconds(2f);
        Assert.False(s.ui.isScratchingCard);
        // The three 50-gem cards add 150 gems to the 95 left after the head: 245.
        Assert.Equal(245, s.dm.RoleGemCount);
        Assert.Equal(245, s.store.roleGemNumber.m_Number);
        Assert.Equal(3, s.card.panelOver.childCount);

        // bag: gun 1 equipped, gun 3 renewed for a day
        UICamera.Click(s.store.tabButtons[4]);
        Engine.RunSeconds(1f);
        UICamera.Click(s.Cell(1));
        Assert.Equal(1, s.dm.RoleCurrentGunIndex);
        // Tapping gun 3, whose lease has run out, opens the period picker. A day at 20 holy brings
        // 292 down to 272.
        UICamera.Click(s.Cell(3));
        UICamera.Click(s.lease.btnSelects[0].btnSelected);
        UICamera.Click(s.lease.btnYes);
        Assert.Equal(1, s.dm.GetRoleGunLeaseDays(3));
        Assert.Equal(272, s.dm.RoleHolyCount);
        Assert.Equal("1", s.bag.dateDisplay.lbDate.text);
        // `output` is the log the `World` base captures. Any logged exception fails the test even
        // when every assert passes.
        Assert.DoesNotContain("Exception", output.ToString());
    }

    [Fact]
    public void LeasePricesFollowThePeriodAndAShortBalanceOpensThePurchaseMenu()
    {
        Shop s = new Shop();
        s.dm.HasGuideStore = true;
        // With 300 holy the for-good price of 225 is affordable, but a month afterwards is not.
        s.dm.RoleHolyCount = 300;
        s.OpenStore();

        UICamera.Click(s.Item(s.guns, 2).btnBuy.gameObject);
        // a day at the first rate, a week at 7 times the second, a month at 30 times the third, for good at the
        // month's price times a factor falling with the gun's index (1.5 for gun 2); only guns 2, 4, 6 and 9 sell for good
        Assert.Equal(new[] { 20, 70, 150, 225 }, s.lease.btnSelects.Select(b => b.lbHoly.m_Number));
        Assert.True(s.lease.btnSelects[3].btnSelected.activeSelf);
        UICamera.Click(s.lease.btnSelects[3].btnSelected);
        UICamera.Click(s.lease.btnYes);
        // -1 days marks a permanent gun, so the tip hides its date display.
        Assert.Equal(-1, s.dm.GetRoleGunLeaseDays(2));
        Assert.Equal(75, s.dm.RoleHolyCount);
        Assert.False(s.tip.dateDisplay.gameObject.activeSelf);

        UICamera.Click(s.Item(s.guns, 1).btnBuy.gameObject);
        // Gun 1 has no for-good period, so that option is hidden.
        Assert.False(s.lease.btnSelects[3].btnSelected.activeSelf);
        UICamera.Click(s.lease.btnSelects[2].btnSelected);
        UICamera.Click(s.lease.btnYes);
        // A month costs 150 and only 75 is left, so the purchase menu opens. The balance stays 75
        // and gun 1 stays unowned at level -1.
        Assert.True(s.ui.menuPurchase.gameObject.activeSelf);
        Assert.Equal(75, s.dm.RoleHolyCount);
        Assert.Equal(-1, s.dm.GetRoleGunLevel(1));
        Assert.DoesNotContain("Exception", output.ToString());
    }

    [Fact]
    public void GemPacksGoThroughBillingAndGemsBuyHoly()
    {
        Shop s = new Shop();
        s.dm.RoleGemCount = 5;
        s.ui.OpenPurchaseMenu(); // as the shop does when the balance is short

        UICamera.Click(s.purchase.btnAddGems[0]);
        // The cover stays up while billing is pending.
        Assert.True(s.purchase.coverGO.activeSelf); // waiting for billing, which answers unpaid on the next frame
        Engine.Frame();
        Assert.Equal(5, s.dm.RoleGemCount);
        Assert.False(s.purchase.coverGO.activeSelf);
        PlatformActivity.AnswerNextPayAsPaid();
        UICamera.Click(s.purchase.btnAddGems[0]);
        // A paid answer arrives one frame later too, so the balance changes only after
        // `Engine.Frame`. It is then saved to disk and reported as 10 in the tip.
        Assert.Equal(5, s.dm.RoleGemCount);
        Engine.Frame();
        Assert.Equal(15, s.dm.RoleGemCount);
        Assert.Equal(15, s.Saved("gemcount"));
        Assert.Equal(10, s.tip.numCount.m_Number);

        UICamera.Click(s.purchase.btnAddHolys[0]);
        // Exchanging gems for holy takes 10 gems (15 becomes 5) and adds the 100 holy shown in the
        // tip.
        UICamera.Click(s.purchase.reconfirmView.btnYes);
        Assert.Equal(5, s.dm.RoleGemCount);
        Assert.Equal(120, s.dm.RoleHolyCount);
        Assert.Equal(100, s.tip.numCount.m_Number);
        UICamera.Click(s.purchase.btnAddHolys[0]);
        UICamera.Click(s.purchase.reconfirmView.btnYes);
        Assert.Equal(5, s.dm.RoleGemCount);
        // With 5 gems left, a second exchange is refused and the tip shows the not-enough-gems
        // text.
        Assert.True(s.tip.textGos[(int)TipType.T_LessGem].activeSelf);

        UICamera.Click(s.purchase.btnClose);
        // Closing plays the menu's closing tween, and the menu is inactive after 1.1 seconds.
        Engine.RunSeconds(1.1f);
        Assert.False(s.ui.menuPurchase.gameObject.activeSelf);
        Assert.DoesNotContain("Exception", output.ToString());
    }

    [Fact]
    public void QuittingWithoutTheGiftOffersItThroughBilling()
    {
        Shop s = new Shop();
        // Exiting offers the gift only once the game data counts as loaded.
        s.gm.isDataInited = true;
        s.exit.OpenView();
        UICamera.Click(s.exit.btnYes);
        Assert.True(s.quitGift.gameObject.activeSelf);
        // The game is paused while the quit gift is shown.
        Assert.Equal(0f, Time.timeScale);
        UICamera.Click(s.quitGift.btnBuy);
        // Billing answers unpaid here, so the dialog closes and time resumes without the gift
        // being bought.
        Engine.RunSeconds(0.2f);
        Assert.False(s.quitGift.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(s.dm.HasBoughtGift);

        s.gift.parentGO.SetActive(true);
        // `Show(null)` is called with the container already active.
        s.gift.Show(null);
        PlatformActivity.AnswerNextPayAsPaid();
        UICamera.Click(s.gift.btnBuy);
        Engine.Frame();
        // The paid gift writes 200 holy, 220 gems and the bought flag to disk, and leases gun 5
        // for 10 days.
        Assert.Equal(200, s.Saved("holycount"));
        Assert.Equal(220, s.Saved("gemcount"));
        Assert.Equal(1, s.Saved("key_hasboughtgift"));
        Assert.Equal(10, s.dm.GetRoleGunLeaseDays(5));
        Engine.RunSeconds(0.2f);
        Assert.False(s.gift.parentGO.activeSelf);

        // once the gift is bought, quitting offers it no more
        s.exit.OpenView();
        UICamera.Click(s.exit.btnYes);
        Assert.False(s.quitGift.gameObject.activeSelf);
        Assert.DoesNotContain("Exception", output.ToString());
    }

    [Fact]
    public void StoreGuideLeadsThroughAnUpgradeAndSavesItsFlagOnceDone()
    {
        Shop s = new Shop();
        s.dm.RoleHolyCount = 1000;
        s.OpenStore();
        // `HasGuideStore` is not set here, so opening the store starts the guide at message 1.
        Assert.True(s.guide.isGuiding);
        Assert.Equal(GUIDEInfo.GUIDE_MESSAGE[1], s.guide.guideLabel.mLabel.text);

        UICamera.Click(s.guide.btnGuideUpgrade1.gameObject);
        // The guide stops waiting after the tap, then moves on to message 2 once the next view is
        // up.
        Assert.False(s.guide.isGuiding);
        Engine.RunSeconds(1f);
        Assert.Equal(GUIDEInfo.GUIDE_MESSAGE[2], s.guide.guideLabel.mLabel.text);
        UICamera.Click(s.guide.guideParent.GetComponentInChildren<CItemUpgrade>().gameObject);
        Engine.RunSeconds(0.3f);
        Assert.Equal(GUIDEInfo.GUIDE_MESSAGE[3], s.guide.guideLabel.mLabel.text);
        // While the guide waits on the confirmation, no is switched off, so only yes can finish
        // the step.
        Assert.False(s.confirm.spriteNo.collider.enabled);
        UICamera.Click(s.confirm.btnYes);
        Assert.Equal(1, s.dm.GetRoleGunLevel(0));
        // The upgrade takes gun 0 to level 1 for 100 holy, and the guide's done flag is written to
        // disk right away.
        Assert.Equal(900, s.dm.RoleHolyCount);
        Assert.Equal(1, s.Saved("hasguidestore"));

        UICamera.Click(s.guide.btnGuideEquip1.gameObject);
        Engine.RunSeconds(0.1f);
        // Message 4 is not checked; the equip tap moves the guide to message 5 within 0.1 seconds.
        Assert.Equal(GUIDEInfo.GUIDE_MESSAGE[5], s.guide.guideLabel.mLabel.text);

        // the next launch reads the flag and starts no guide
        Engine.Reset();
        s = new Shop();
        s.OpenStore();
        Assert.False(s.guide.isGuiding);
        Assert.DoesNotContain("Exception", output.ToString());
    }

    [Fact]
    public void AGuideFlagIsSavedWhenSetWhileAGuideStepWaitsForTheNextSave()
    {
        new Shop();
        GUIDEInfo.HasCardGuide = true;
        // Both values are set on the static guide info with no explicit save call. The second
        // launch shows that the flag reached disk and the step did not.
        GUIDEInfo.CurrentGuideStep = 3;

        Engine.Reset();
        new Shop();
        Assert.True(GUIDEInfo.HasCardGuide);
        Assert.Equal(0, GUIDEInfo.CurrentGuideStep);
    }

    [Fact]
    public void AdRewardAddsFiveGemsAndShowsThePopupWhileAFailedAdOnlyResumesMusic()
    {
        Shop s = new Shop();
        // The menu state starts the menu music that the ad then pauses.
        s.gm.SetGameState(GameState.Menu);
        AudioSource music = s.audio.musicSource;
        Engine.RunSeconds(0.5f);
        s.audio.PauseMusicOnAD(); // what MarsToSDK.PopViedo does once the native ad opens
        Engine.RunSeconds(1f);
        Assert.False(music.isPlaying);

        // The message is sent to the SDK object as a native plugin would send it. The 5 gems are
        // saved at once, and the popup appears within 0.4 seconds.
        s.sdk.SendMessage("ShowSucceed");
        Assert.Equal(5, s.Saved("gemcount"));
        Engine.RunSeconds(0.4f);
        Assert.Equal(1, s.ui.pointGemAD.childCount);
        Assert.True(music.isPlaying);
        Engine.RunSeconds(1.2f);
        // The popup removes itself within 1.6 seconds of the reward.
        Assert.Equal(0, s.ui.pointGemAD.childCount);

        s.audio.PauseMusicOnAD();
        Engine.RunSeconds(1f);
        s.sdk.SendMessage("ShowFail");
        Engine.RunSeconds(1f);
        Assert.True(music.isPlaying);
        // A failed ad adds no gems and brings the music back at its normal volume of 0.6.
        Assert.Equal(0.6f, music.volume);
        Assert.Equal(5, s.dm.RoleGemCount);
        Assert.DoesNotContain("Exception", output.ToString());
    }

    [Fact]
    public void AudioFadesMusicInOutAndOverAndPlaysOneShotAndLoopedEffectsWhileSwitchedOn()
    {
        AudioManager a = new Shop().audio;
        AudioSource music = a.musicSource;
        Engine.RunSeconds(0.5f);
        // The start track plays looped at 0.6 volume about half a second after the scene wakes.
        Assert.Equal("BG_UI_Start", music.clip.name);
        Assert.True(music.loop && music.isPlaying);
        Assert.Equal(0.6f, music.volume);
        a.TranslateMusic("BGMusic/BG_UI_Main");
        Engine.RunSeconds(0.1f);
        Assert.Equal("BG_UI_Start", music.clip.name);
        // Half a second into a change, the old track is still playing but fading out.
        Assert.True(music.volume < 0.6f);
        // the same track asked for again mid-change: the change goes on
        a.TranslateMusic("BGMusic/BG_UI_Main");
        Engine.RunSeconds(0.6f);
        Assert.Equal("BG_UI_Main", music.clip.name);
        Assert.Equal(0.6f, music.volume);

        AudioClip click = a.LoadMusic("Sfx/SfxUI/UI_ClickBtn");
        GameObject once = a.PlayObjSfx(click);
        Assert.True(once.GetComponent<AudioSource>().isPlaying);
        LoopClip loop = a.PlayLoopSfx(click);
        a.PauseLoopClip();
        Assert.False(loop.source.isPlaying);
        a.ResumeLoopClip();
        Assert.True(loop.source.isPlaying);
        a.ResetLoopClips();
        Engine.Frame();
        // After `ResetLoopClips` and one frame, the one-shot object and the loop's object are both
        // destroyed; `Object`'s bool conversion reads false for destroyed objects.
        Assert.False(once);
        Assert.False(loop.clipGO);

        a.SwitchSfx();
        // With effects switched off, both play calls return null and create nothing.
        Assert.Null(a.PlayObjSfx(click));
        Assert.Null(a.PlayLoopSfx(click));
        a.SwitchMusic();
        // Switching music off fades it out. Switching it back on restores playback at 0.6.
        Engine.RunSeconds(1f);
        Assert.False(music.isPlaying);
        a.SwitchMusic();
        Engine.RunSeconds(1f);
        Assert.True(music.isPlaying);
        Assert.Equal(0.6f, music.volume);
        Assert.DoesNotContain("Exception", output.ToString());
    }

    [Fact]
    public void CameraFollowsTheHerosHeightWithinItsBandShakesAStepAndEnds()
    {
        Shop s = new Shop();
        CameraController cam = s.cam;
        Transform hero = new GameObject("hero").transform;
        hero.position = new Vector3(0f, 8f, 0f);
        s.gm.characterTransform = hero;
        // `myStart` begins following the hero given through the game manager. Five seconds let the
        // camera settle.
        cam.myStart();
        Engine.RunSeconds(5f);
        // 3.2 plus a fifth of the hero's height above 3
        Assert.Equal(4.2f, cam.transform.position.y, 2);
        // x follows y scaled by the screen aspect.
        Assert.Equal(cam.GetScreenAspect() * 4.2f, cam.transform.position.x, 2);

        Engine.Press(KeyCode.T);
        Engine.Frame();
        // After `T`, the step shake lifts y by |sin(time)|, and three seconds later y is back at
        // 4.2.
        Assert.Equal(4.2f + Mathf.Abs(Mathf.Sin(Time.time)), cam.transform.position.y, 2);
        Engine.RunSeconds(3f);
        Assert.Equal(4.2f, cam.transform.position.y, 2);
        hero.position = new Vector3(0f, 30f, 0f);
        Engine.RunSeconds(5f);
        // Following the same rule, a hero at 30 would give 3.2 + 27 / 5 = 8.6, but the camera
        // stops at 4.8, the top of its band.
        Assert.Equal(4.8f, cam.transform.position.y, 2);

        cam.EndCamera();
        Engine.RunSeconds(0.1f);
        // `EndCamera` sets y to 5.68 divided by the screen aspect.
        Assert.Equal(5.68f / cam.GetScreenAspect(), cam.transform.position.y, 2);
        Assert.DoesNotContain("Exception", output.ToString());
    }
}
