/*
 * Central UI hub that holds delegate hooks and the menu transforms with their controllers. Other
 * components register on the hooks to draw score and holy counts, open child menus, and react to
 * ride, card and parkour-to-fight label events. First-layer menus are swapped by OpenMenu, which
 * remembers the previous menu for ReturnBeforeMenu. OpenSecondMenu hides the current menu behind
 * an overlay until CloseSecondMenu shows it again. While isScratchingCard is set, the stack
 * helpers return without effect. Loading screens chain NGUI tween callbacks: black in, loading
 * animation, black out. Reborn countdown, achievement toasts and the five-gem item are also driven
 * from here.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class UIManager : MarsSingelton<UIManager> {

    //Event Delegate--------------------------------
    public delegate void NumberHandler(int theNum);
    public delegate void NumberInitHandler();
    public delegate void HolyProgressHandler();

	/// <summary>
	/// Holds a single handler: RegisterRideCDEvent assigns rather than appends, so each
	/// registration replaces the previous one.
	/// </summary>
	public RideCDHandler OnSetRideCD;
	public delegate void RideCDHandler(float _value);

	public RideEnableHandler OnEnableRideBtn;
	public delegate void RideEnableHandler(bool _isActive);

    /// <summary>
    /// Multicast hooks. The Register methods append with +=, so registering the same handler twice
    /// makes it run twice.
    /// </summary>
    public NumberHandler DrawScore;
    public NumberHandler DrawHoly;

    public NumberInitHandler InitScore;
    public NumberInitHandler InitHoly;

    /// <summary>
    /// Keeps only the first registered handler; RegisterHolyProgressEvent ignores later ones while
    /// this is non-null.
    /// </summary>
    public HolyProgressHandler GetOneHoly;

    /// <summary>
    /// Each slot holds one handler, because RegisterOpenChildMenuEvent clears it before adding.
    /// </summary>
    public OpenMenuHandler OpenChildMenuComfirm;
    public OpenMenuHandler OpenChildMenuSound;
    public OpenMenuHandler OpenChildMenuPause;
    public delegate void OpenMenuHandler();

    public Action onHideRideBtn;

    public ParkourToFightLabelHandler ParkourToFightLabelInEvent;
    public ParkourToFightLabelHandler ParkourToFightLabelOutEvent;
    public delegate void ParkourToFightLabelHandler();

	public CardHandler CardFinishEvent;
	public StoreDelegate OnStoreEnd;
    public delegate void CardHandler();
    public delegate void StoreDelegate();

    public CUIQuitGiftController quitGiftController;
    public CUIExitController exitController;

    public CBtnStoreContinue btnContinue;

    //--------------------------------------------------------


    //------------------UI Menu---------------
    //Menu Transfrom
    [HideInInspector]
    public bool isOpenSecondMenu;

    public Transform menuStart;
    public Transform menuGame;
    public Transform menuStore;
    public Transform menuPause;
    public Transform menuTask;
    public Transform menuEnd;
    public Transform menuMain;
    public Transform menuPurchase;

    //Menu Scripts
    public CUIController startController;
    public CUIController gameController;
    public CUIStoreController storeController;
    public CUIController pauseController;
    public CUIController taskController;
    public CUIController endController;
    public CUIController mainController;
    public CUIController purchaseController;

    //Loading
    public TweenPosition BlackIn;
    public TweenPosition BlackOut;

    public TweenPosition LoadingPos;
    public TweenRotation LoadingRot;

    public Animator LoadingAnim;

    public TweenAlpha WhiteMask;

    //Skip
    public GameObject skipGo;
    public CUISkip skip;

    //UI Camera
    public Camera theUICamera;
    /// <summary>
    /// Set by OpenPauseMenu and OpenStoreMenu. Cleared by Resume and CloseSecondMenu.
    /// </summary>
    public bool isUICover;

    /// <summary>
    /// While true, the menu stack helpers and OpenPurchaseMenu return immediately and leave every
    /// menu as it is.
    /// </summary>
    public bool isScratchingCard;
    public bool isBossPackage;

    /// <summary>
    /// before* is the menu that OpenMenu replaced, current* is the shown first-layer menu, and
    /// second* is the overlay opened by OpenSecondMenu.
    /// </summary>
    private Transform beforeMenuTrans;
    private Transform currentMenuTrans;
    private Transform secondMenuTrans;

    private CUIController beforeController;
    private CUIController currentController;
    private CUIController secondController;
    //-----------------------------------------------


    private CUIGameController theGameController;


    //----------------------Sfx------------------------
    AudioClip sfx_BlackMove;
    AudioClip sfx_Finish;
    AudioClip sfx_Fight;
    //-------------------------------------------------

    //--------------初始化用變數-------------------
    bool isInitGameUI;
    /// <summary>
    /// True from the start of the reborn countdown until it expires or EndRebornEvent cancels it.
    /// </summary>
    bool isBeginReborn;
    //-------------------------------------------

    //---------------Achievement------------------
    public GameObject achievementItem;
    public Transform achievementContainer;
    public Transform oriPoint;
    public Transform targetPoint;
    /// <summary>
    /// Vector3.zero means "not yet set". Otherwise it is the accumulated destination of the
    /// achievement container.
    /// </summary>
    Vector3 curTargetPos;
    List<CItemCompleteAchievement> achievementItems = new List<CItemCompleteAchievement>();
    //--------------------------------------------

    //---------------超級寶箱廣告變數---------------
    public Transform pointGemAD;
    public GameObject fiveGemItem;
    GameObject theGemItem;
    //-------------------------------------------


    public void RegisterScoreDrawEvent(NumberHandler theEvent) {
        DrawScore += theEvent;
    }

    public void RegisterScoreInitEvent(NumberInitHandler theEvent) {
        InitScore += theEvent;
    }

    public void RegisterHolyDrawEvent(NumberHandler theEvent) {
        DrawHoly += theEvent;
    }

    public void RegisterHolyInitEvent(NumberInitHandler theEvent) {
        InitHoly += theEvent;
    }

    /// <summary>
    /// Ids 0, 1 and 2 map to pause, sound and confirm. Any other id is ignored, and the chosen
    /// slot's old handler is dropped.
    /// </summary>
    public void RegisterOpenChildMenuEvent(int childMenuId, OpenMenuHandler theEvent) {
        switch (childMenuId) {
            case 0: {
                OpenChildMenuPause = null;
                OpenChildMenuPause += theEvent;
            }
            break;
            case 1: {
                OpenChildMenuSound = null;
                OpenChildMenuSound += theEvent;
            }
            break;
            case 2: {
                OpenChildMenuComfirm = null;
                OpenChildMenuComfirm += theEvent;
            }
            break;
        }
    }

    //連結道中到跑酷的Label事件
    public void RegisterParkourToFightLabelInEvent(ParkourToFightLabelHandler theEvent) {
        ParkourToFightLabelInEvent += theEvent;
    }

    public void RegisterParkourToFightLabelOutEvent(ParkourToFightLabelHandler theEvent) {
        ParkourToFightLabelOutEvent += theEvent;
    }

    /// <summary>
    /// A second registration is ignored while a handler is set, so only the first caller is
    /// notified.
    /// </summary>
    public void RegisterHolyProgressEvent(HolyProgressHandler theEvent) {
        if (GetOneHoly == null) {
            GetOneHoly += theEvent;
        }
    }

	public void RegisterCardFinishEvent(CardHandler theEvent){
		CardFinishEvent += theEvent;
	}

	public void RemoveCardFinishEvent(CardHandler theEvent){
		CardFinishEvent -= theEvent;
	}

//-----------------UI的Open and Exit------------


    //在GameController初始化時呼叫
    public void InitGameUI() {
        // Only raises the flag. Repeated calls change nothing after the first.
        if (isInitGameUI == false) {
            isInitGameUI = true;
        }        
    }

    //----------------------------------------------------
    //Pause Menu
    //----------------------------------------------------
    public void Pause() {
        // Unlike OpenPauseMenu, this neither sets isUICover nor calls pauseController.Init.
        menuPause.gameObject.SetActive(true);
    }

    public void Resume() {
        isUICover = false;
        menuPause.gameObject.SetActive(false);
    }

    public void OpenPauseMenu() {
        isUICover = true;
        menuPause.gameObject.SetActive(true);
        pauseController.Init();
    }

    //----------------------------------------------------
    //First Layer UI Open and Close
    //----------------------------------------------------
    void OpenMenu(CUIController targetController, Transform targetMenu) {
        if (isScratchingCard)
            return;

        beforeController = currentController;
        beforeMenuTrans = currentMenuTrans;

        if (beforeController != null)
            beforeController.Exit();

        if (beforeMenuTrans != null)
            beforeMenuTrans.gameObject.SetActive(false);

        targetMenu.gameObject.SetActive(true);
        currentMenuTrans = targetMenu;
        currentController = targetController;
        currentController.Init();
    }


    //----------------------------------------------------
    //Second Layer UI Open and Close
    //----------------------------------------------------
    public void OpenSecondMenu(CUIController targetController, Transform targetMenu) {
        if (isScratchingCard)
            return;

        isOpenSecondMenu = true;
        currentMenuTrans.gameObject.SetActive(false);
        targetMenu.gameObject.SetActive(true);
        secondMenuTrans = targetMenu;
        secondController = targetController;
        secondController.Init();

        Debug.Log(secondController.name);
    }

    /// <summary>
    /// Same swap as OpenMenu, but the target controller is not initialised, so it shows whatever
    /// state it last had.
    /// </summary>
    void OpenMenuWithoutInit(CUIController targetController, Transform targetMenu) {
        if (isScratchingCard)
            return;

        beforeController = currentController;
        beforeMenuTrans = currentMenuTrans;

        if (beforeController != null)
            beforeController.Exit();

        if (beforeMenuTrans != null)
            beforeMenuTrans.gameObject.SetActive(false);

        targetMenu.gameObject.SetActive(true);
        currentMenuTrans = targetMenu;
        currentController = targetController;
    }

    
    /// <summary>
    /// The parameters are not used. It hides and exits whatever is current and copies current into
    /// before*, while current* keeps pointing at the hidden menu.
    /// </summary>
    void CloseMenu(CUIController theController, Transform theMenu) {
		if(isScratchingCard)
			return;

        beforeMenuTrans = currentMenuTrans;
        beforeController = currentController;

        if (beforeMenuTrans != null)
            beforeMenuTrans.gameObject.SetActive(false);

        if (beforeController != null)
            beforeController.Exit();
    }


    /// <summary>
    /// Also clears isUICover and isBossPackage. It re-shows the current menu without calling Init,
    /// so that menu keeps its state; currentMenuTrans must be non-null.
    /// </summary>
    public void CloseSecondMenu() {
        if (isScratchingCard)
            return;

		isOpenSecondMenu = false;
        isUICover = false;
        isBossPackage = false;

        if (secondController != null)
            secondController.Exit();

        if (secondMenuTrans != null)
            secondMenuTrans.gameObject.SetActive(false);

        currentMenuTrans.gameObject.SetActive(true);        
    }

    /// <summary>
    /// Steps back one level by making before* current again and re-initialising it. before* is not
    /// updated, so a second call re-opens the same menu: after Start→Main, the first call shows
    /// Start and the second exits and re-inits Start.
    /// </summary>
    public void ReturnBeforeMenu() {
        if (isScratchingCard)
            return;

        if (currentController != null)
            currentController.Exit();

        if (currentMenuTrans != null)
            currentMenuTrans.gameObject.SetActive(false);

        currentMenuTrans = beforeMenuTrans;
        currentController = beforeController;

        if (currentController != null)
            currentController.Init();

        if (currentMenuTrans != null)
            currentMenuTrans.gameObject.SetActive(true);
    }


    //---------------------------------------------
    //------------各各界面------------
    //---------------------------------------------
    public void OpenStoreMenu() {
        // Clears GameInfo's new-item markers before the store overlay opens.
        isUICover = true;
        MarsSingelton<GameInfo>.Instance.ClearNewObj();
        OpenSecondMenu(storeController, menuStore);
    }

    public void ShowNewIconBag()
    {
        storeController.ShowNewIconBag();
    }

    public void OpenTaskMenu() {
        OpenSecondMenu(taskController, menuTask);
    }

	/// <summary>
	/// Hides any open overlay and reopens the store, whose OpenSecondMenu already runs Init. It
	/// then runs Init once more before opening the card tab at _index.
	/// </summary>
	public void Trans2CardMenu(int _index)
	{
		CDebug.Log.Message("trans to card menu");
        if(secondMenuTrans != null)
		    secondMenuTrans.gameObject.SetActive(false);		

		OpenStoreMenu();
        storeController.Init();

		MarsSingelton<UIManager>.Instance.storeController.OpenTabCardOutInit(_index);
	}

    public void Return2TaskMenu() {
        
    }

    public void OpenEndMenu() {        
        // Switches the background music before the end menu is swapped in.
        MarsSingelton<AudioManager>.Instance.TranslateMusic("BGMusic/BG_UI_End");
        OpenMenu(endController, menuEnd);
    }
    
//-----------------------------------------------


    public void OpenGameMenu() {
        OpenMenu(gameController, menuGame);
    }


    //進入道中時的UI跑跳
    public void IntoParkourUI() {
        theGameController.IntoParkourUI();
    }

    /// <summary>
    /// With a trial ride active, the reborn button and the 5-second countdown wait until the
    /// buy-ride tip calls back. Otherwise they start at once.
    /// </summary>
    public void BeginRebornEvent() {

		if (MarsSingelton<GameInfo>.Instance.IsTryRide) {
			MarsSingelton<CUITipController>.Instance.tipOthers.Show(TipType.T_BuyRide,() =>{
				theGameController.ShowRebornBtn();
				StartCoroutine("WaitToOpenEndMenu");
				isBeginReborn = true;
			});

		}else{
			theGameController.ShowRebornBtn();
			StartCoroutine("WaitToOpenEndMenu");
			isBeginReborn = true;
		}
    }

    public void EndRebornGuide() {
        theGameController.EndRebornGuide();
    }


    public void EndRebornEvent() {
        // The coroutine was started by name, so it must be stopped with the same string. Without a
        // running countdown nothing happens.
        if (isBeginReborn) {
            StopCoroutine("WaitToOpenEndMenu");
            theGameController.UnShowRebornUI();
            isBeginReborn = false;
        }
    }

    /// <summary>
    /// If no EndRebornEvent arrives within 5 seconds, it resets the guide and falls through to the
    /// end menu.
    /// </summary>
    public IEnumerator WaitToOpenEndMenu() {
        yield return new WaitForSeconds(5);
        isBeginReborn = false;
        MarsSingelton<GUIDEManager>.Instance.ResetGuide();
        OpenEndMenu();
    }
    
    

    //進入戰鬥時的UI跑跳
    public void IntoFightUI() {
        theGameController.IntoFightUI();
    }


    public void OutoAllGameUI() {
        theGameController.OutoAllUI();
    }

    public void Hurt(Transform _parent,int _demage) {
        // Projects the target's world position to screen space with the main camera. z is zeroed
        // before the NGUI camera maps it back into UI world space.
        Vector3 oriViewPos = Camera.main.WorldToScreenPoint(_parent.position);
        oriViewPos.z = 0;
        Vector2 oriScreenPos = UICamera.currentCamera.ScreenToWorldPoint(oriViewPos);        
        Transform hurtNum = Instantiate(MarsSingelton<GameObjList>.Instance.TempHurtNum, oriScreenPos, Quaternion.identity) as Transform;
        // Reparenting can change scale, so the scale is reset afterwards. The number is lifted 40
        // local units above the hit point.
        hurtNum.parent = this.menuGame.transform;
        hurtNum.position = oriScreenPos;
        hurtNum.localPosition+=Vector3.up*40;        
        hurtNum.localScale = Vector3.one;
        hurtNum.GetComponent<CHurtNum>().DrawNumber(_demage,_parent);
    }
    
    //---------------------------------------
    //GameController
    //---------------------------------------
    public void OpenStartMenu() {
        OpenMenu(startController, menuStart);
    }

    public void SetUpStartMenu() {
        // Marks the start menu as current without activating it or going through OpenMenu.
        // currentController is left unchanged.
        currentMenuTrans = menuStart;
        startController.Init();
    }


    //---------------------------------------
    //MainController
    //---------------------------------------
    public void BackToStartMenu() {
        // Chain: fade to black, then BeginBack swaps to the start menu, then fade out and
        // ResetStartToChoose.
        LoadingBlackInWithoutAnim(new EventDelegate.Callback(BeginBack));
    }

    void BeginBack() {
        // Needs both currentController and currentMenuTrans set. before* is left alone, so
        // ReturnBeforeMenu afterwards does not return here.
        currentController.Exit();
        // The outgoing menu is hidden after Exit; menuStart and its controller become current.
        currentMenuTrans.gameObject.SetActive(false);
        currentMenuTrans = menuStart;
        currentController = startController;
        menuStart.gameObject.SetActive(true);
        Debug.Log("begin back");
        (startController as CStartController).ResetBtns();
        // startController must be a CStartController, or the cast above yields null.
        LoadingBlackOutWithOutAnim(new EventDelegate.Callback(ResetStartToChoose));
    }

    void ResetStartToChoose() {
        (startController as CStartController).BackToStart();
    }

    void InitStartController() {
        startController.Init();
    }

    public void OpenMainMenu() {        
        OpenMenu(mainController, menuMain);
    }

    public void OpenMainMenuOutInit() {
        // Swaps to the main menu but skips Init, keeping its previous state.
        OpenMenuWithoutInit(mainController, menuMain);
    }

    internal void OpenExitReconfirm()
    {
        exitController.OpenView();
    }

    public void OpenExitMenu() {
        // On a successful gift redemption the main controller is told, and it handles any page
        // change itself.
        quitGiftController.OpenView(() => {
            //兑换奖励 跳转页面由主界面自行处理
           (mainController as CMainController).SucceedToGetGift();
		});
    }

    //---------------------------------------
    //Purchase Menu
    //---------------------------------------
    public void OpenPurchaseMenu() {
        // Shown on top of the current menu, outside the menu stack, so current* and before* stay
        // as they are.
        if (isScratchingCard)
            return;

        menuPurchase.gameObject.SetActive(true);
        purchaseController.Init();
    }

	/// <summary>
	/// Registers the caller's exit callback before showing. This path has no isScratchingCard
	/// check.
	/// </summary>
	public void OpenPurchaceWithExitEvent(CUIPurchaseController.ExitDelegate _event){
		(purchaseController as CUIPurchaseController).AddExit(_event);

		menuPurchase.gameObject.SetActive(true);
		purchaseController.Init();
	}
    
    public void ClosePurchaseMenu() {
		(purchaseController as CUIPurchaseController).AddExit(DeactivePurchaseMenu);
		purchaseController.Exit();
    }

	public void DeactivePurchaseMenu(){
		menuPurchase.gameObject.SetActive(false);
	}

    public void CloseCurrentMenu() {
        // Both arguments are ignored by CloseMenu, which always acts on the current menu.
        CloseMenu(currentController, currentMenuTrans);
    }

    //---------------------------------------
    //Loading
    //---------------------------------------
    public void LoadingBlackIn(EventDelegate.Callback del) {
        // Callbacks run in order: the caller's delegate, then both black tweens are rewound, then
        // the loading animation starts. Clearing first drops callbacks left from an earlier
        // transition.
        MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_BlackMove);

        BlackIn.ResetToBeginning();
        BlackIn.PlayForward();
        BlackIn.onFinished.Clear();
        BlackIn.AddOnFinished(del);        
        BlackIn.AddOnFinished(new EventDelegate.Callback(LoadingBalckOutReset));

        BlackIn.AddOnFinished(new EventDelegate.Callback(LoadingIn));
    }

    /// <summary>
    /// Same as LoadingBlackIn except that the loading animation is not started.
    /// </summary>
    public void LoadingBlackInWithoutAnim(EventDelegate.Callback del) {
        MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_BlackMove);

        BlackIn.ResetToBeginning();
        BlackIn.PlayForward();
        BlackIn.onFinished.Clear();
        BlackIn.AddOnFinished(del);        
        BlackIn.AddOnFinished(new EventDelegate.Callback(LoadingBalckOutReset));
    }

    void LoadingBalckOutReset() {
        // Rewinds both tweens so the next PlayForward starts from the beginning. BlackOut is only
        // rewound here, which LoadingBlackOut depends on.
        BlackIn.ResetToBeginning();
        BlackOut.ResetToBeginning();
    }

    public void LoadingIn() {
        LoadingAnim.Play("LoadingIn");
    }

    public void LoadingOut() {
        LoadingAnim.Play("LoadingOut");
    }

    public void LoadingOut(EventDelegate.Callback del) {
        LoadingBlackOut(del);
    }

    /// <summary>
    /// Does not rewind BlackOut itself. It relies on a preceding LoadingBlackIn having reset it. A
    /// null del just plays the tween.
    /// </summary>
    void LoadingBlackOut(EventDelegate.Callback del) {
        MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_BlackMove);

        LoadingAnim.Play("LoadingOut");
        BlackOut.onFinished.Clear();
        if (del != null)
            BlackOut.AddOnFinished(del);
        BlackOut.PlayForward();
    }

    public void LoadingBlackOutWithOutAnim(EventDelegate.Callback del) {
        // Rewinds BlackOut itself and plays no sound. SetOnFinished replaces any callback rather
        // than adding one.
        BlackOut.ResetToBeginning();
        BlackOut.onFinished.Clear();
        if (del != null)
            BlackOut.SetOnFinished(del);
        BlackOut.PlayForward();
    }


    /// <summary>
    /// The mask plays forward, then runs del, then WhiteOut reverses it, so the screen flashes
    /// white and clears.
    /// </summary>
    public void WhiteIn(EventDelegate.Callback del) {
        WhiteMask.onFinished.Clear();

        if (del != null)
            WhiteMask.SetOnFinished(del);
        WhiteMask.AddOnFinished(new EventDelegate.Callback(WhiteOut));
        WhiteMask.PlayForward();
    }

    void WhiteOut() {
        // Clearing first keeps the reverse playback from firing WhiteOut again and looping.
        WhiteMask.onFinished.Clear();
        WhiteMask.PlayReverse();
    }
	// Use this for initialization

	void Start () {
        theGameController = gameController as CUIGameController;

        sfx_BlackMove = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxUI/UI_BlackMove");
        sfx_Fight = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxUI/UI_Fight");
        sfx_Finish = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxUI/UI_Finish");
	}

    //------------------------------------------
    //打鬥特效
    //------------------------------------------
    public void ShowFightHealth(int HP) {
        theGameController.ShowHP(HP);
    }

    public void BeginFightLabelInEvent() {
        MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_Fight);
        theGameController.PlayFightLabel();
    }

    public void BeginBossFightLabelInEvent() {
        MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_Fight);
        theGameController.PlayBossFightLabel();
    }

    public void BeginFinishLabelInEvent() {
        MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_Finish);
        theGameController.PlayFinishiLabel();
        Debug.Log("finish the fight");
    }

    //------------------------------------------
    //Skip
    //------------------------------------------
    public void EnterSkip(CUISkip.SkipDelegate _event) {
        // The skip object is activated before Enter so the skip component is live when it receives
        // the delegate.
        skipGo.SetActive(true);
        skip.Enter(_event);
    }

    public void ExitSkip() {
        skip.Exit();
    }

    //------------------------------------------
    //Achievement
    //-----------------------------------------
    public void ShowAchievement(int _targetID) {

        // The first call records the container's resting position as the base target.
        if (curTargetPos == Vector3.zero)
            curTargetPos = achievementContainer.transform.position;

        GameObject newItem = Instantiate(this.achievementItem) as GameObject;
        newItem.transform.parent = achievementContainer;

        // The first toast sits at oriPoint. Each later one goes 105.7766 local units below the
        // last, so the third lands about 211.55 below the first.
        if (achievementItems.Count == 0) {
            newItem.transform.position = oriPoint.position;
        } else {
            newItem.transform.localPosition = achievementItems[achievementItems.Count - 1].transform.localPosition - new Vector3(0, 105.7766f, 0);
        }

        newItem.transform.localScale = Vector3.one;
        CItemCompleteAchievement achievementItem = newItem.GetComponent<CItemCompleteAchievement>();

        achievementItem.ShowAchievement(_targetID);
        achievementItems.Add(achievementItem);
       
        // Each toast pushes the container target by the oriPoint→targetPoint offset, so with a
        // 100-unit offset the third toast aims 300 units from the base. The move eases over 0.5 s.
        curTargetPos += targetPoint.position - oriPoint.position;
        iTween.MoveTo(achievementContainer.gameObject, iTween.Hash("position", curTargetPos, "time", 0.5f, "easeType", iTween.EaseType.easeInBack));
    }

    /// <summary>
    /// Throws if no toasts remain. The survivors and curTargetPos are not shifted.
    /// </summary>
    public void RemoveFirstAchievement() {

        Destroy(achievementItems[0].gameObject);
        achievementItems.RemoveAt(0);
    }

    #region 超级宝箱
    public void ShowFiveGemItem() {   
        if (curTargetPos == Vector3.zero)
            curTargetPos = achievementContainer.transform.position;

        // Only the newest gem item is tracked. It is destroyed when its alpha tween finishes.
        theGemItem = Instantiate(fiveGemItem) as GameObject;
        theGemItem.transform.parent = pointGemAD;
        theGemItem.transform.localPosition = Vector3.zero;
        theGemItem.GetComponent<TweenAlpha>().SetOnFinished(new EventDelegate.Callback(RemoveFiveGemItem));
    }

    public void RemoveFiveGemItem() {
        Destroy(theGemItem);

    }
	#endregion




	//---------------------------------------
	//Team Mates
	//---------------------------------------
	public void RegisterRideCDEvent(RideCDHandler _event){
		OnSetRideCD = _event;
			
	}

	public void SetRideCD(float _value){
		// Calls without a registered handler are ignored.
		if(OnSetRideCD != null)
			OnSetRideCD(_value);
	}

	public void RegisterRideEnableBtnEvent(RideEnableHandler _event){
		// Replaces any earlier handler. EnableRideBtn does nothing while none is set.
		OnEnableRideBtn = _event;
	}

	public void EnableRideBtn(bool _isActive){
		if(OnEnableRideBtn != null)
			OnEnableRideBtn(_isActive);
	}
}
