using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class StartTests : World
{
    /// <summary>Loads a scene through the start program's scene table; it is built at the end of the frame.</summary>
    static void Load(string scene)
    {
        GameScenes.Fill();
        Application.LoadLevel(scene);
        Engine.Frame();
    }

    /// <summary>The host's click on the object at the path, then the time its tweens and invokes take.</summary>
    static void Click(string path)
    {
        Assert.True(UICamera.Click(GameObject.Find(path)));
        Engine.RunSeconds(1.5f);
    }

    /// <summary>The game scene made again, as at the next start, with its intro run up to the start button.</summary>
    static void Restart()
    {
        Application.LoadLevel("GameScene");
        Engine.Frame();
        Engine.RunSeconds(3f);
    }

    /// <summary>After the start button: a new slot, the name typed in, continue; the game goes on to its configs.</summary>
    static void NewSlot(string name)
    {
        Click("SlotNew(Clone)");
        Object.FindObjectOfType<CUserInput>().lbInput.text = name;
        Click("Continue");
        Engine.RunSeconds(1f);
    }

    /// <summary>The main menu's back button: back to the start screen and its slot.</summary>
    static void Back()
    {
        MarsSingelton<UIManager>.Instance.BackToStartMenu();
        Engine.RunSeconds(2.5f);
    }

    [Fact]
    public void LogoPlaysItsStepsThenLoadsTheGameScene()
    {
        Load("logo");
        CartoonController cartoon = Object.FindObjectOfType<CartoonController>();
        Engine.RunSeconds(3f);
        Assert.False(cartoon.channelLogoGo.activeSelf);
        Assert.True(cartoon.logoGo.activeSelf);
        Engine.RunSeconds(3f);
        Assert.False(cartoon.logoGo.activeSelf || cartoon.logo.gameObject.activeSelf);
        Assert.Equal("catoon-1", cartoon.cartoon.playing);
        Assert.True(cartoon.skip.btnCollider.enabled);

        cartoon.SendMessage("OnCartoonEnd"); // the clip's end event, as the engine delivers it
        Engine.RunSeconds(1.1f);
        Assert.Equal("GameScene", Application.loadedLevelName);
        Assert.Null(GameObject.Find("Logo"));
        // the managers start; one that reads an unassigned field logs it, and the loop goes on
        Assert.NotNull(Object.FindObjectOfType<GameManager>().globalData);
        Assert.Equal(5.67f, Object.FindObjectOfType<CameraController>().transform.position.x);
        Engine.RunSeconds(1f);
        Assert.Contains("at GameManager.Start()", output.ToString());
        Assert.Contains("at CStartController.BeginInit()", output.ToString());
    }

    [Fact]
    public void SkipLeavesTheLogoOnlyOnceArmed()
    {
        Load("logo");
        Assert.False(UICamera.Click(GameObject.Find("Skip"))); // its collider is off until the skip is armed
        Engine.RunSeconds(6.5f);
        Assert.Equal("logo", Application.loadedLevelName);
        Click("Skip");
        Assert.Equal("GameScene", Application.loadedLevelName);
    }

    [Fact]
    public void EscapeAtTheStartScreenAsksThePlatformWhichQuits()
    {
        Load("GameScene");
        Engine.RunSeconds(1f);
        Engine.Press(KeyCode.Escape);
        Engine.Frame();
        Assert.True(Engine.QuitRequested); // the platform's exit dialog, answered as a player who confirms
        Assert.Equal(0f, Time.timeScale);
        // a player who cancels: time runs again and Escape asks again
        GameObject.Find("EgamePay").SendMessage("OnCancelExitGame");
        Assert.Equal(1f, Time.timeScale);
        Engine.Press(KeyCode.Escape);
        Engine.Frame();
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void StartScreenCreatesPicksAndDeletesASaveSlot()
    {
        Engine.Scenes["GameScene"] = StartScene.GameScene;
        Restart();
        Assert.NotNull(GameObject.Find("Items/Word")); // the intro steps ran, one after another, up to the start button
        Click("BtnStart");
        Click("SlotNew(Clone)");
        Click("UserInput/Exit"); // name entry left; opened again, a good name continues
        Assert.Null(GameObject.Find("UserInput"));
        NewSlot("Mars");
        GlobalData data = MarsSingelton<GameManager>.Instance.globalData;
        Assert.Equal("Mars", data.CurID);
        Assert.False(data.IsDataTwoEmpty);
        // the config load comes next and stops at the encrypted configs, which are not here
        Assert.Contains("Exception: NullReferenceException: Object reference not set to an instance of an object. at XMLParser.LoadXMLEncryptFromResources", output.ToString());

        Restart(); // the slot is kept across starts
        Assert.NotSame(data, data = MarsSingelton<GameManager>.Instance.globalData);
        Click("BtnStart");
        Assert.Equal("Mars", GameObject.Find("Slot(Clone)/Name").GetComponent<UILabel>().text);
        Click("Slot(Clone)"); // a named slot starts at once: no name entry, on to the main menu
        Assert.Null(GameObject.Find("UserInput"));
        Assert.NotNull(GameObject.Find("UI Root/Main"));
        Assert.Null(GameObject.Find("UI Root/Start"));

        Back();
        Assert.Null(GameObject.Find("UI Root/Main"));
        string record = Path.Combine(Contant.RecordPath, XMLPath.ACHIEVEMENT_RECORDS[1]);
        File.WriteAllText(record, "");
        Click("Slot(Clone)/Delete");
        Click("Reconfirm/No");
        Assert.NotNull(GameObject.Find("Slot(Clone)"));
        Click("Slot(Clone)/Delete");
        Click("Reconfirm/Yes");
        Assert.False(File.Exists(record));
        Assert.True(data.IsDataTwoEmpty);
        Assert.Null(GameObject.Find("Slot(Clone)"));
        Assert.NotNull(GameObject.Find("Two/SlotNew(Clone)"));
        Assert.Null(GameObject.Find("Reconfirm"));
        Restart();
        Click("BtnStart");
        Assert.NotNull(GameObject.Find("Two/SlotNew(Clone)"));
    }

    [Fact]
    public void DebugToolsAndKeys()
    {
        GameObject tools = new GameObject("Tools");
        tools.SetActive(false);
        tools.AddComponent<EncrypData>().xmlFile = Resources.Load<TextAsset>("Configs/error_string");
        tools.AddComponent<FPSDispaley>();
        tools.AddComponent<BeginButton>();
        tools.SetActive(true);
        Engine.RunSeconds(0.6f);
        Assert.Contains("Exception: NotSupportedException: DataEncryption.Encrypt", output.ToString());
        Assert.False(File.Exists(Contant.ConfigPath + "/Configs/GunSetting_encrypt_Encrypt.txt"));
        Assert.Equal(new[] { "50.00" }, GUI.Labels);

        GameScenes.Fill();
        GUI.Click("Start Game");
        Engine.Frame();
        Assert.Equal("GameScene", Application.loadedLevelName);
        Assert.False(tools);

        // E upgrades pet 4 of the role that the slot's pick loads (set in directly: the config load stops by rule)
        DataCharacter role = new DataCharacter();
        role.InitRole(XMLPath.ROLE_RECORDS[0]);
        typeof(DataManager).GetField("dataRole", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(MarsSingelton<DataManager>.Instance, role);
        int level = role.GetPetLevel(4);
        Engine.Press(KeyCode.E);
        Engine.Frame();
        Assert.Equal(level + 1, role.GetPetLevel(4));
    }

    [Fact]
    public void EscapeInARunPausesOnceAndExitsAtTheEnd()
    {
        Load("GameScene");
        GameObject hero = new GameObject("Hero");
        hero.SetActive(false);
        hero.AddComponent<CharacterSystem>();
        MarsSingelton<GameInfo>.Instance.RegisterRole(hero.transform, null, 0f, null);
        UIManager ui = MarsSingelton<UIManager>.Instance;
        ui.menuPause = new GameObject("Pause").transform;
        ui.pauseController = ui.menuPause.gameObject.AddComponent<CUIController>();
        ui.menuPause.gameObject.SetActive(false);
        GameManager game = MarsSingelton<GameManager>.Instance;
        game.BeginGame();

        Engine.Press(KeyCode.Escape);
        Engine.Frame();
        Assert.Equal(GameState.Pause, game.GetGameState());
        Assert.True(ui.menuPause.gameObject.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Engine.Press(KeyCode.Escape);
        Engine.Frame();
        Assert.Equal(GameState.Pause, game.GetGameState());
        Assert.False(Engine.QuitRequested);

        game.SetGameState(GameState.End);
        Engine.Press(KeyCode.Escape);
        Engine.Frame();
        Assert.True(Engine.QuitRequested);
    }
}
