// The game's two scenes for the scene table, as the host builds them. "logo" holds the cartoon with the objects its
// sequence reads (without them the sequence stops at its first step and the game scene is never loaded).
// "GameScene" holds the root objects whose components nothing else creates and no more: their inspector fields are
// scene data, not written here, so a manager that reads one logs the exception as the engine does and the loop goes
// on. What the code reaches through MarsSingelton comes by itself. No art: widgets, animators and skeletons are blank.
using UnityEngine;

public static class GameScenes
{
    /// <summary>Puts the builders of "logo" and "GameScene" in the scene table.</summary>
    public static void Fill()
    {
        Engine.Scenes["logo"] = Logo;
        Engine.Scenes["GameScene"] = GameScene;
    }

    /// <summary>The logo scene: channel logo, logo, the cartoon and its skip button.</summary>
    public static void Logo()
    {
        GameObject root = Root("Logo");
        Transform t = root.transform;
        CartoonController cartoon = root.AddComponent<CartoonController>();
        // the cartoon's clip calls OnCartoonEnd at its end, so its animator sits beside the controller
        cartoon.cartoon = root.AddComponent<Animator>();
        cartoon.blackPos = Tween<TweenPosition>(Child(t, "Black"));
        cartoon.logo = Add<SkeletonAnimation>(t, "LogoSpine");
        cartoon.logoGo = Child(t, "LogoBg");
        cartoon.channelLogoGo = Child(t, "ChannelLogo");
        CUISkip skip = cartoon.skip = Add<CUISkip>(t, "Skip");
        skip.skipGo = skip.gameObject;
        skip.skipBorn = Tween<TweenAlpha>(skip.gameObject);
        skip.skipTs = Tween<TweenScale>(skip.gameObject);
        skip.btnCollider = skip.gameObject.AddComponent<BoxCollider>();
        skip.btnCollider.enabled = false;
        root.SetActive(true);
    }

    /// <summary>The game scene: the managers, the start and main menus, the platform's receiver and the camera.</summary>
    public static void GameScene()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        new GameObject("AudioManager").AddComponent<AudioManager>();
        new GameObject("EgamePay").AddComponent<EgamePay>();
        new GameObject("GameManager").AddComponent<GameManager>();
        new GameObject("UI Root").AddComponent<UIManager>();
        new GameObject("Start").AddComponent<CStartController>();
        new GameObject("Main").AddComponent<CMainController>();
        new GameObject("MainScene").AddComponent<MainSceneController>();
        new GameObject("CameraController").AddComponent<CameraController>();
        new GameObject("InputController").AddComponent<InputController>();
    }

    /// <summary>A root object built inactive, so that, as in a loaded scene, Awake sees the fields set.</summary>
    public static GameObject Root(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    public static GameObject Child(Transform parent, string name, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.SetActive(active);
        return go;
    }

    public static T Add<T>(Transform parent, string name, bool active = true) where T : Component
    {
        return Child(parent, name, active).AddComponent<T>();
    }

    /// <summary>A tween that waits in the scene until the code plays it.</summary>
    public static T Tween<T>(GameObject go) where T : UITweener
    {
        T tween = go.AddComponent<T>();
        tween.enabled = false;
        return tween;
    }
}
