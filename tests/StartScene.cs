// The game scene as the start screen tests need it: the managers and the UI with the inspector fields that the start
// screen, the save slots and the way into the main menu read, which the start program leaves unassigned. No art:
// widgets and animators are blank; prefabs are templates under an inactive holder.
using System.Collections.Generic;
using UnityEngine;
using static GameScenes;

/// <summary>
/// Scene builder whose helpers mostly return the component they added, so each caller can set that
/// component's inspector fields on the same line; object names matter because the tests find them
/// by path, such as "Slot(Clone)/Delete" or "Reconfirm/Yes".
/// </summary>
static class StartScene
{
    /// <summary>Builds the scene; put in the scene table under "GameScene".</summary>
    public static void GameScene()
    {
        // One object carries two separate AudioSources, so music and sound effects each have their
        // own source.
        GameObject audio = Root("AudioManager");
        AudioManager audioManager = audio.AddComponent<AudioManager>();
        audioManager.musicSource = audio.AddComponent<AudioSource>();
        audioManager.sfxSource = audio.AddComponent<AudioSource>();
        GameObject data = Root("DataManager");
        data.AddComponent<DataManager>();
        GameObject pay = Root("EgamePay");
        pay.AddComponent<EgamePay>();
        GameManager game = Root("GameManager").AddComponent<GameManager>();
        // Prefabs and MainScene are not in the activation loop at the end, so they stay as Root
        // left them while the other roots are switched on.
        GameObject prefabs = Root("Prefabs");
        GameObject scene = Root("MainScene");
        // MainScene must get its controller before MainMenu runs, since MainMenu reads it back
        // with GetComponent; building the main menu first would leave mainSceneController null.
        MainSceneController sceneController = scene.AddComponent<MainSceneController>();
        // An empty array instead of null, so a loop over the dialogs runs zero times.
        sceneController.dialogs = new TweenScale[0];
        sceneController.doorSwitch = Tween<TweenPosition>(scene);
        sceneController.buildingAnim = Add<Animator>(scene.transform, "Building");
        sceneController.moonAnim = Add<Animator>(scene.transform, "Moon");
        GameObject ui = Root("UI Root");
        UIManager uiManager = ui.AddComponent<UIManager>();
        uiManager.BlackIn = Tween<TweenPosition>(Child(ui.transform, "BlackIn"));
        uiManager.BlackOut = Tween<TweenPosition>(Child(ui.transform, "BlackOut"));
        uiManager.LoadingAnim = Add<Animator>(ui.transform, "Loading");
        // menuStart and menuMain are the transforms of the two controllers, so each pair of fields
        // points at the same object.
        uiManager.startController = StartMenu(ui.transform, prefabs.transform);
        uiManager.menuStart = uiManager.startController.transform;
        uiManager.mainController = MainMenu(ui.transform, scene);
        uiManager.menuMain = uiManager.mainController.transform;
        // the AudioManager first: GameManager's OnEnable asks for it, and would make a blank one if none were on
        foreach (GameObject go in new[] { audio, data, pay, game.gameObject, ui }) go.SetActive(true);
    }

    static CStartController StartMenu(Transform ui, Transform prefabs)
    {
        CStartController start = Add<CStartController>(ui, "Start");
        Transform s = start.transform;
        // The bat effect is taken from the template holder, not from the start screen itself.
        start.batEffect = Child(prefabs, "Bat").transform;
        start.batPos = Child(s, "BatPoint").transform;
        start.pointContainer = Child(s, "Points");
        // "Two" sits inside Points; the tests look for the new-slot clone at "Two/SlotNew(Clone)".
        start.pointDataTwo = Child(start.pointContainer.transform, "Two").transform;
        start.pointDataOri = Child(s, "PointsOri").transform;
        start.pointTarget = Child(s, "PointsTarget");
        // Both slot templates live under Prefabs; their clones take Unity's "(Clone)" suffix,
        // which is the name the tests click.
        start.tmpDataNew = Slot(prefabs, "SlotNew").gameObject;
        // Only the named-slot template gets a name label and a delete button; the new-slot
        // template is the bare button.
        CBtnData slot = Slot(prefabs, "Slot");
        start.tmpDataOne = slot.gameObject;
        slot.lbUserName = Add<UILabel>(slot.transform, "Name");
        slot.btnDelete = Button(slot.transform, "Delete").AddComponent<CBtnDeleteData>();
        // The delete button's press tween is the one Button already added, so GetComponent finds
        // it rather than returning null.
        slot.btnDelete.tScale = slot.btnDelete.GetComponent<TweenScale>();

        // the intro: the building slides in beside the circle, then the word, then the start button
        GameObject items = Child(s, "Items");
        start.tPosMain = Tween<TweenPosition>(items);
        CPositionByStart building = Add<CPositionByStart>(items.transform, "Building");
        building.buildPos = Tween<TweenPosition>(building.gameObject);
        // The slide's end calls End on the building, which is how the first intro step learns its
        // tween is over.
        building.buildPos.onFinished.Add(new EventDelegate(building.End));
        CCircleByStart circle = Add<CCircleByStart>(items.transform, "Circle");
        circle.isDontWait = true;
        circle.tweenScale = Tween<TweenScale>(circle.gameObject);
        circle.tweenRot = Tween<TweenRotation>(circle.gameObject);
        CWordByStart word = Add<CWordByStart>(items.transform, "Word", false);
        word.isDontWait = true;
        word.tweenScale = Tween<TweenScale>(word.gameObject);
        CBtnByStart button = Add<CBtnByStart>(items.transform, "BtnStart", false);
        button.btnIdle = "Idle";
        button.gameObject.AddComponent<Animator>();
        button.gameObject.AddComponent<BoxCollider>();
        start.btnStart = button.gameObject.AddComponent<CBtnClickStart>();
        // Three steps in order: building and circle share the first step, then the word, then the
        // start button.
        start.startObjs = new List<CStartController.StartStep> { Step(building, circle), Step(word), Step(button) };

        CUserInput input = start.userInput = Add<CUserInput>(s, "UserInput", false);
        input.twScale = Tween<TweenScale>(input.gameObject);
        input.lbInput = Add<UILabel>(input.transform, "Input");
        // The input field sits on the same object as the label, so text written to lbInput is what
        // the input shows.
        input.uiInput = input.lbInput.gameObject.AddComponent<UIInput>();
        input.btnContinue = Button(input.transform, "Continue");
        input.btnExit = Button(input.transform, "Exit");
        input.errorGo = Child(input.transform, "Error", false);
        input.lbError = input.errorGo.AddComponent<UILabel>();

        start.panelReconfirm = Child(s, "Reconfirm", false);
        start.scaleReconfirm = Tween<TweenScale>(start.panelReconfirm);
        // This overload wires the callback through a UIButton's onClick, so Yes and No reach the
        // controller's reconfirm handlers.
        Button(start.panelReconfirm.transform, "Yes", start.ReconfirmsYes);
        Button(start.panelReconfirm.transform, "No", start.ReconfirmsNo);
        return start;
    }

    static CMainController MainMenu(Transform ui, GameObject scene)
    {
        CMainController main = Add<CMainController>(ui, "Main", false);
        Transform m = main.transform;
        main.MainScene = scene;
        // Reads back the controller added in GameScene, on the same object stored in MainScene
        // above.
        main.mainSceneController = scene.GetComponent<MainSceneController>();
        main.btnPlay = MainButton(m, "Play");
        main.btnStore = MainButton(m, "Store");
        main.btnTask = MainButton(m, "Task");
        main.btnSoundEffect = MainButton(m, "SoundEffect");
        main.btnMusic = MainButton(m, "Music");
        main.btnBack = MainButton(m, "Back");
        main.btnPrevious = MainButton(m, "Previous");
        main.btnNext = MainButton(m, "Next");
        main.btnGift = MainButton(m, "Gift");
        main.btnWujing = MainButton(m, "Wujing");
        main.btnMoreGame = MainButton(m, "MoreGame");
        main.btnAbout = MainButton(m, "About");
        main.btnHelp = MainButton(m, "Help");
        main.btnRank = MainButton(m, "Rank");
        main.btnAD = Add<OnClickPingcoo>(m, "AD");
        main.btnAD.gameObject.AddComponent<BoxCollider>();
        main.levelGo = Child(m, "Level");
        main.pointChooseRight = Child(m, "ChooseRight").transform;
        main.posLeftBottom = Tween<TweenPosition>(Child(m, "LeftBottom"));
        main.posRightBottom = Tween<TweenPosition>(Child(m, "RightBottom"));
        // The next and previous arrows slide with tweens on their own objects, and the store
        // button scales with one on its own.
        main.posNext = Tween<TweenPosition>(main.btnNext.gameObject);
        main.posPrevious = Tween<TweenPosition>(main.btnPrevious.gameObject);
        main.scaleStore = Tween<TweenScale>(main.btnStore.gameObject);
        return main;
    }

    static CStartController.StartStep Step(params CStartInterface[] items)
    {
        // The params array is copied into a list, keeping the order given.
        return new CStartController.StartStep { oneStepList = new List<CStartInterface>(items) };
    }

    static CBtnData Slot(Transform prefabs, string name)
    {
        CBtnData slot = Button(prefabs, name).AddComponent<CBtnData>();
        // tScale is the press tween that Button put on the slot.
        slot.tScale = slot.GetComponent<TweenScale>();
        return slot;
    }

    static void Button(Transform parent, string name, EventDelegate.Callback click)
    {
        CBtnStartReconfirm button = Button(parent, name).AddComponent<CBtnStartReconfirm>();
        button.tScale = button.GetComponent<TweenScale>();
        button.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(click));
    }

    /// <summary>A button as the scene holds it: its press tween, off until pressed, and the collider that a tap finds.</summary>
    static GameObject Button(Transform parent, string name) { return Tween<TweenScale>(Add<BoxCollider>(parent, name).gameObject).gameObject; }

    static CBtnInMain MainButton(Transform menu, string name)
    {
        CBtnInMain button = Add<CBtnInMain>(menu, name);
        // Store alone gets a SphereCollider; "Play" or any other name gets a BoxCollider.
        button.gameObject.AddComponent(name == "Store" ? typeof(SphereCollider) : typeof(BoxCollider));
        return button;
    }
}
