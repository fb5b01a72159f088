/*
 * Drives the start screen: after a short delay it plays an intro sound and effect, then plays
 * groups of intro animations one step at a time. On the start button it hides the main items and
 * builds the save-slot button. Picking a slot either starts loading at once or first asks for a
 * user name when the slot is empty. Loading then runs a chain of callbacks that close this menu
 * and open the main scene. Deleting a slot goes through a confirm panel, after which that slot's
 * button is swapped for a fresh one with scale tweens. The slot records, the selected index and
 * the pending delete index carry state between these paths.
 */
using UnityEngine;
using System.Collections.Generic;

public class CStartController : CUIController
{
    [System.Serializable]
    public class StartStep
    {
        public List<CStartInterface> oneStepList;
    }

    public Transform batEffect;
    public Transform batPos;

    public GameObject pointContainer;
    public GameObject pointTarget;
    public Transform pointDataOri;
    public Transform pointDataOne;
    public Transform pointDataTwo;
    public Transform pointDataThree;

    public GameObject tmpDataNew;

    public GameObject tmpDataOne;
    public GameObject tmpDataTwo;
    public GameObject tmpDataThree;

    public CBtnClickStart btnStart;

    public TweenPosition tPosMain;
    public CUserInput userInput;

    /// <summary>
    /// Steps run in list order; Init starts step 0 and Update moves on to the next one.
    /// </summary>
    public List<StartStep> startObjs = new List<StartStep>();

    private ItemData itemDataOne;
    private ItemData itemDataTwo;
    private ItemData itemDataThree;

    private int currentStep;
    /// <summary>
    /// How many objects of the current step have not yet reported their end; PlayOneStep sets it
    /// and FinishOneStep counts it down.
    /// </summary>
    private int currentStepObjCount;


    /// <summary>
    /// Keeps Update from advancing steps before Init has played the first one.
    /// </summary>
    private bool isInit;


	/// <summary>
	/// Step 0 is started before isInit is set, so the first Update that passes the guard already
	/// sees a live counter.
	/// </summary>
	public override void Init ()
	{
		base.Init ();
        currentStep = 0;

        PlayOneStep(currentStep);

        isInit = true;
	}

    public void ResetBtns()
    {
        // Puts the slot container back at its starting point, so a later MoveTo toward pointTarget
        // slides it in again.
        pointContainer.transform.position = pointDataOri.position;
        Debug.Log(pointContainer.transform.position);
    }

    /// <summary>
    /// Rebuilds the second slot's button from the current save data and slides the container back
    /// to its target.
    /// </summary>
    public void BackToStart()
    {
        ClearDataBtns();
        InitDataBtns();

        iTween.MoveTo(pointContainer, iTween.Hash("position", pointTarget.transform, "easeType", iTween.EaseType.easeOutBack, "speed", 4f));
    }


    /// <summary>
    /// The counter is set to the step's object count before any Play call, so an object that ends
    /// at once still counts down from the right total.
    /// </summary>
    void PlayOneStep(int _step)
    {
        currentStepObjCount = startObjs[_step].oneStepList.Count;
        for (int i = 0; i < startObjs[_step].oneStepList.Count; i++)
        {
            startObjs[_step].oneStepList[i].OnEnd += FinishOneStep;
            startObjs[_step].oneStepList[i].Play();
        }
    }

    void FinishOneStep()
    {
        currentStepObjCount--;
    }

    /// <summary>
    /// Clears isInit here; the delayed BeginInit gives the scene half a second before the intro
    /// begins.
    /// </summary>
    void Start()
    {
        isInit = false;
        C_Invoke(BeginInit, 0.5f);
    }

    /// <summary>
    /// Plays the intro sound and spawns the bat effect at batPos; the start menu is set up only
    /// when the blackout calls back.
    /// </summary>
    void BeginInit()
    {
        MarsSingelton<AudioManager>.Instance.PlayObjSfx(MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxUI/UI_Start_BatOut"));

        Instantiate(batEffect, batPos.position, Quaternion.identity);
        MarsSingelton<UIManager>.Instance.LoadingBlackOutWithOutAnim(SetUpThisMenuOnOri);
        btnStart.SetClickEvent(BeginInitDataBtns);
    }

    void SetUpThisMenuOnOri()
    {
        MarsSingelton<UIManager>.Instance.SetUpStartMenu();
    }

    void HideMainItems()
    {
        tPosMain.PlayForward();
    }

    /// <summary>
    /// The two delays are staggered: the main items start tweening away at 0.3 s and the slot
    /// button is built at 0.8 s.
    /// </summary>
    void BeginInitDataBtns()
    {
        C_Invoke(HideMainItems, 0.3f);
        C_Invoke(InitDataBtns, 0.8f);
    }

    /// <summary>
    /// Only the second save slot gets a button here. An empty slot uses the new-data template and
    /// shows no name; a used slot uses the filled template and shows UsernameTwo. Either way the
    /// button calls StartGame with index 1.
    /// </summary>
    void InitDataBtns()
    {
        Transform trans = null;
        if (MarsSingelton<GameManager>.Instance.globalData.IsDataTwoEmpty == true)
        {
            trans = (Instantiate(tmpDataNew) as GameObject).transform;
        }
        else
        {
            trans = (Instantiate(tmpDataOne) as GameObject).transform;
        }

        itemDataTwo = new ItemData();
        CTransform.SetChild(trans, pointDataTwo);
        itemDataTwo.itemDataGo = trans.gameObject;
        itemDataTwo.btnData = trans.GetComponent<CBtnData>();
        itemDataTwo.btnData.SetClickEvent(StartGame, 1);
        if (MarsSingelton<GameManager>.Instance.globalData.IsDataTwoEmpty == false)
        {
            itemDataTwo.btnData.SetUserName(MarsSingelton<GameManager>.Instance.globalData.UsernameTwo);
        }
        itemDataTwo.btnData.startController = this;

        // easeOutBack overshoots a little before settling on pointTarget; speed 4 sets the pace
        // instead of a fixed time.
        iTween.MoveTo(pointContainer, iTween.Hash("position", pointTarget.transform, "easeType", iTween.EaseType.easeOutBack, "speed", 4f));
    }

    int selectedData;

	/// <summary>
	/// Stores the index for InitGame, then checks the matching slot. An index outside 0 to 2 leaves
	/// _isEmpty false and goes straight to DoStartGame.
	/// </summary>
	void StartGame (int _dataIdex)
	{

        selectedData = _dataIdex;



        bool _isEmpty = false;
        switch (_dataIdex)
        {
            case 0: _isEmpty = MarsSingelton<GameManager>.Instance.globalData.IsDataOneEmpty; break;
            case 1: _isEmpty = MarsSingelton<GameManager>.Instance.globalData.IsDataTwoEmpty; break;
            case 2: _isEmpty = MarsSingelton<GameManager>.Instance.globalData.IsDataThreeEmpty; break;
        }

        if (_isEmpty == false)
        {
            DoStartGame(_dataIdex);
        }
        else
        {
            // For an empty slot the start waits for the user-input panel; OnContinue is assigned
            // rather than added to, so only this slot's start runs on continue.
            userInput.Init(_dataIdex);
            userInput.OnContinue = delegate (){
                DoStartGame(_dataIdex);
            };
        }
        
	}

    /// <summary>
    /// Starts the blackout first, then marks the slot used and sets CurID to its user name;
    /// InitGameData runs as the blackout's callback.
    /// </summary>
    void DoStartGame(int _dataIdex)
    {
        MarsSingelton<UIManager>.Instance.LoadingBlackIn(InitGameData);
        switch (_dataIdex)
        {
            case 0: MarsSingelton<GameManager>.Instance.globalData.IsDataOneEmpty = false;
                MarsSingelton<GameManager>.Instance.globalData.CurID = MarsSingelton<GameManager>.Instance.globalData.UsernameOne;
                break;
            case 1: MarsSingelton<GameManager>.Instance.globalData.IsDataTwoEmpty = false;
                MarsSingelton<GameManager>.Instance.globalData.CurID = MarsSingelton<GameManager>.Instance.globalData.UsernameTwo;
                break;
            case 2: MarsSingelton<GameManager>.Instance.globalData.IsDataThreeEmpty = false;
                MarsSingelton<GameManager>.Instance.globalData.CurID = MarsSingelton<GameManager>.Instance.globalData.UsernameThree;
                break;
        }
        // The second slot's collider is disabled whatever index was chosen, so that button gets no
        // further collider hits during loading.
        itemDataTwo.itemDataGo.GetComponent<BoxCollider>().enabled = false;
    }

    /// <summary>
    /// OnInitEnd is cleared before subscribing, so OnGameDataFinish is its only handler. The game
    /// data load itself starts one second later in InitGame, using the selectedData stored by
    /// StartGame.
    /// </summary>
    void InitGameData()
    {
        MarsSingelton<UIManager>.Instance.CloseCurrentMenu();
        MarsSingelton<DataManager>.Instance.OnInitEnd = null;
        MarsSingelton<DataManager>.Instance.OnInitEnd += OnGameDataFinish;
        MarsSingelton<AudioManager>.Instance.StopMusic();
        C_Invoke(InitGame, 1f);
        MarsSingelton<UIManager>.Instance.OpenMainMenuOutInit();
        (MarsSingelton<UIManager>.Instance.mainController as CMainController).OpenMainSceneOutInit();
    }

    void InitGame()
    {
        MarsSingelton<GameManager>.Instance.InitGameData(selectedData);
    }

    /// <summary>
    /// Runs when DataManager raises OnInitEnd: starts the main music, then fades the loading screen
    /// out and builds the main scene in the fade's callback.
    /// </summary>
    void OnGameDataFinish()
    {
        MarsSingelton<AudioManager>.Instance.PlayMusic("BGMusic/BG_UI_Main");
        MarsSingelton<UIManager>.Instance.LoadingOut(InitMainScene);
        MarsSingelton<GameManager>.Instance.InitGameConfigSetting();
    }

    void InitMainScene()
    {
        (MarsSingelton<UIManager>.Instance.mainController as CMainController).InitMain();
    }

    /// <summary>
    /// A pending index of -1 means nothing to delete, so only the panel closes. Otherwise the save
    /// is deleted, its button swapped and the index cleared.
    /// </summary>
    public void ReconfirmsYes()
    {
        if (selectedDeleteIndex != -1)
        {
            MarsSingelton<DataManager>.Instance.DeleteData(selectedDeleteIndex);
            FreshDeleteBtns();
            selectedDeleteIndex = -1;
        }
        scaleReconfirm.PlayReverse();
        // The panel is hidden 0.3 s after the reverse scale tween starts.
        C_Invoke(UnShowReconfirmPanel, 0.3f);
    }

    public void ReconfirmsNo()
    {
        scaleReconfirm.PlayReverse();
        C_Invoke(UnShowReconfirmPanel, 0.3f);
        selectedDeleteIndex = -1;
    }

    void UnShowReconfirmPanel()
    {
        panelReconfirm.SetActive(false);
    }

    /// <summary>
    /// Only the second slot is held here; itemDataTwo stays null afterwards until InitDataBtns runs
    /// again.
    /// </summary>
    void ClearDataBtns()
    {
        Destroy(itemDataTwo.itemDataGo);

        itemDataTwo = null;
    }

    /// <summary>
    /// Slot chosen in ShowReconfirm for deletion; -1 when none is pending.
    /// </summary>
    private int selectedDeleteIndex = -1;

    /// <summary>
    /// Each case marks the slot empty and puts a new-data button at zero scale in the old one's
    /// place. The old button shrinks over 0.3 s and the new one grows over the next 0.3 s. The slot
    /// record then points at the new button, so the old one is reached only through theDeletingGo.
    /// </summary>
    void FreshDeleteBtns()
    {
        GameObject tmp = null;
        switch (selectedDeleteIndex)
        {
            case 0:
                MarsSingelton<GameManager>.Instance.globalData.IsDataOneEmpty = true;

                tmp = Instantiate(tmpDataNew) as GameObject;
                tmp.transform.parent = itemDataOne.itemDataGo.transform.parent;
                tmp.transform.position = itemDataOne.itemDataGo.transform.position;
                tmp.transform.localScale = Vector3.zero;

                theDeletingGo = itemDataOne.itemDataGo;

                // iTween calls DestroyBtnDisplay by name on this controller's gameObject when the
                // shrink ends.
                iTween.ScaleTo(itemDataOne.itemDataGo,
                    iTween.Hash("scale", Vector3.zero,
                    "easeType", iTween.EaseType.easeInBack,
                    "time", 0.3f,
                    "oncomplete", "DestroyBtnDisplay",
                    "oncompletetarget", gameObject
                    )
                );

                iTween.ScaleTo(tmp,
                    iTween.Hash("scale", Vector3.one,
                    "easeType", iTween.EaseType.easeOutBack,
                    "time", 0.3f,
                    "delay", 0.3f
                    )
                );

                itemDataOne.itemDataGo = tmp;
                itemDataOne.btnData = tmp.GetComponent<CBtnData>();
                itemDataOne.btnData.SetClickEvent(StartGame, 0);
                itemDataOne.btnData.startController = this;
                break;
            case 1:
                MarsSingelton<GameManager>.Instance.globalData.IsDataTwoEmpty = true;

                tmp = Instantiate(tmpDataNew) as GameObject;
                tmp.transform.parent = itemDataTwo.itemDataGo.transform.parent;
                tmp.transform.position = itemDataTwo.itemDataGo.transform.position;
                tmp.transform.localScale = Vector3.zero;

                theDeletingGo = itemDataTwo.itemDataGo;

                iTween.ScaleTo(itemDataTwo.itemDataGo,
                    iTween.Hash("scale", Vector3.zero,
                    "easeType", iTween.EaseType.easeInBack,
                    "time", 0.3f,
                    "oncomplete", "DestroyBtnDisplay",
                    "oncompletetarget", gameObject
                    )
                );

                iTween.ScaleTo(tmp,
                    iTween.Hash("scale", Vector3.one,
                    "easeType", iTween.EaseType.easeOutBack,
                    "time", 0.3f,
                    "delay", 0.3f
                    )
                );

                itemDataTwo.itemDataGo = tmp;
                itemDataTwo.btnData = tmp.GetComponent<CBtnData>();
                itemDataTwo.btnData.SetClickEvent(StartGame, 1);
                itemDataTwo.btnData.startController = this;
                break;
            case 2:
                MarsSingelton<GameManager>.Instance.globalData.IsDataThreeEmpty = true;

                tmp = Instantiate(tmpDataNew) as GameObject;
                tmp.transform.parent = itemDataThree.itemDataGo.transform.parent;
                tmp.transform.position = itemDataThree.itemDataGo.transform.position;
                tmp.transform.localScale = Vector3.zero;

                theDeletingGo = itemDataThree.itemDataGo;

                iTween.ScaleTo(itemDataThree.itemDataGo,
                    iTween.Hash("scale", Vector3.zero,
                    "easeType", iTween.EaseType.easeInBack,
                    "time", 0.3f,
                    "oncomplete", "DestroyBtnDisplay",
                    "oncompletetarget", gameObject
                    )
                );

                iTween.ScaleTo(tmp,
                    iTween.Hash("scale", Vector3.one,
                    "easeType", iTween.EaseType.easeOutBack,
                    "time", 0.3f,
                    "delay", 0.3f
                    )
                );

                itemDataThree.itemDataGo = tmp;
                itemDataThree.btnData = tmp.GetComponent<CBtnData>();
                itemDataThree.btnData.SetClickEvent(StartGame, 2);
                itemDataThree.btnData.startController = this;
                break;
        }
    }

    /// <summary>
    /// Holds the button being shrunk until DestroyBtnDisplay destroys it at the end of its tween.
    /// </summary>
    GameObject theDeletingGo = null;

    void DestroyBtnDisplay()
    {
        Destroy(theDeletingGo);
    }

	// Update is called once per frame
	void Update ()
    {
        if (isInit == false)
        {
            return;
        }

        // Stops once the last step is current. With three steps: step 0 plays in Init, step 1
        // starts when the counter reaches 0, step 2 likewise, and then currentStep is 2, equal to
        // Count - 1, so no more steps start.
        if (currentStep >= startObjs.Count - 1)
        {
            return;
        }

        if (currentStepObjCount <= 0)
        {
            currentStep += 1;
            PlayOneStep(currentStep);
        }
	}

    public GameObject panelReconfirm;
    public TweenScale scaleReconfirm;

    /// <summary>
    /// Clears earlier finish callbacks on the scale tween before showing the panel, and records
    /// which slot Yes will delete.
    /// </summary>
    public void ShowReconfirm(int _dataIndex)
    {
        scaleReconfirm.onFinished.Clear();
        selectedDeleteIndex = _dataIndex;
        panelReconfirm.SetActive(true) ;
        scaleReconfirm.PlayForward();
    }

    /// <summary>
    /// Pairs a slot's button object with its CBtnData component so both can be swapped together.
    /// </summary>
    public class ItemData
    {
        public GameObject itemDataGo;
        public CBtnData btnData;
    }
}
