/*
 * A store screen runs tab switching, currency display, purchase confirmation dialogs and a
 * step-numbered store tutorial. Init runs on every enable: it hides all tabs, opens tab 0, caches
 * the holy and gem counts from DataManager and starts the guide if it is unfinished. Tabs are
 * parallel arrays (tabs, tabButtons, contents, tabTweens, tabControllers) indexed by the same tab
 * number. The two confirm panels report back through numbered commit slots registered in Awake.
 * The Yes and No handlers raise purchaseInstance.PurchaseSucceedEvent, and ExcutePurchase writes
 * the reduced counts back to DataManager. The guide advances through GUIDEInfo.CurrentGuideStep: 2
 * on tab 1, 3 to 4 in the confirm panel, 4 to 5 on Yes, then tab 4.
 */
using UnityEngine;

public class CUIStoreController : CUIController
{

    private int currentTabIndex;
    public CPayReconfirm reconfirmController;
    public CPayReconfirmSingle reconfirmSingleController;
    public TweenScale[] tabTweens;			// The tween of the tab button
    public GameObject[] tabs;				// The tab buttons
    public GameObject[] contents;			// The content panels
    public GameObject[] tabButtons;			// The buttons to control the tab switch
    public Transform reconfirmYesTrans;
    public UISprite spriteNo;

    [HeaderAttribute("display hero")]
    private CTab currentController;
    public GameObject panelReconfirm;

    public GameObject displayCharacter;
    public GameObject newIconBag;
    public TweenWidth newIconTween;
    public CPurchase purchaseInstance = new CPurchase();
    public CTab[] tabControllers;

    public CDisplayHeroController displayController;
    /// <summary>
    /// These hold local copies of the currencies. They are filled from DataManager in Init and
    /// RefreshDisplay, and only written back in ExcutePurchase.
    /// </summary>
    private int roleHolyCount = int.MinValue, roleGemCount = int.MinValue;
    public CUINumber roleHolyNumber;
    public CUINumber roleGemNumber;

    private bool isShowNewIcon;
    public TweenScale reconfirmScale;

    public GameObject purchaseGO;
    public CUIController purchaseController;

    /// <summary>
    /// Set by commit slots 2 to 5 of the confirm panel to indices 0 to 3, and reset to 0 whenever a
    /// confirm menu opens.
    /// </summary>
    private int selectedReconfirmIndex = 0;

    public Transform continueTrans;


    void Awake()
    {
        // The second argument is the commit slot. Slot 1 is the confirm action and slot 0 the
        // cancel action, on both panels.
        reconfirmSingleController.SetOnCommit(ReconfirmSingleYes, 1);
        reconfirmSingleController.SetOnCommit(ReconfirmNo, 0);

        reconfirmController.SetOnCommit(ReconfirmYes, 1);
        reconfirmController.SetOnCommit(ReconfirmNo, 0);

        reconfirmController.SetOnCommit(delegate() { DoSelected(0); }, 2);
        reconfirmController.SetOnCommit(delegate() { DoSelected(1); }, 3);
        reconfirmController.SetOnCommit(delegate() { DoSelected(2); }, 4);
        reconfirmController.SetOnCommit(delegate() { DoSelected(3); }, 5);
    }

    void DoSelected(int _index)
    {
        selectedReconfirmIndex = _index;
    }

    void OnEnable()
    {
        // The store is rebuilt each time its GameObject is enabled.
        Init();
    }

    public override void Init()
    {
        MarsSingelton<DataManager>.Instance.CheckIsLease();

        displayCharacter.SetActive(true);
        displayController.Init();

        // Setting the index to 0 first means OpenTab(0) hides and then reshows tab 0, so its tween
        // and controller restart cleanly.
        currentTabIndex = 0;
        // Initialization of UI
        for (int i = 0; i < contents.Length; i++)
        {
            contents[i].SetActive(false);
        }
        for (int i = 0; i < tabs.Length; i++)
        {
            tabs[i].SetActive(false);
        }
        for (int i = 0; i < tabButtons.Length; i++)
        {
            tabButtons[i].SetActive(true);
        }
        OpenTab(0);

        roleHolyCount = MarsSingelton<DataManager>.Instance.RoleHolyCount;
        roleGemCount = MarsSingelton<DataManager>.Instance.RoleGemCount;

        // Clearing the delegate before adding keeps repeated enables from stacking several
        // UpdateRoleInfoDisplay subscriptions.
        MarsSingelton<DataManager>.Instance.OnUpdateRoleData = null;
        MarsSingelton<DataManager>.Instance.OnUpdateRoleData += UpdateRoleInfoDisplay;
        MarsSingelton<DataManager>.Instance.UpdateCharacterData();

        UnShowNewIconBag();


        // The first guide message points just below tab button 1. Step 2 is then cleared by
        // OpenTab when tab 1 is opened.
        if (!GUIDEInfo.HasStoreGuide)
        {
            MarsSingelton<GUIDEManager>.Instance.ResetGuide();
            MarsSingelton<GUIDEManager>.Instance.SwitchToGuide(GUIDEInfo.GUIDE_MESSAGE[1], tabButtons[1].transform.position + new Vector3(0, -0.1f, 0), true, true, 0);
            GUIDEInfo.CurrentGuideStep = 2;
        }
    }


    public void RefreshDisplay()
    {
        roleHolyCount = MarsSingelton<DataManager>.Instance.RoleHolyCount;
        roleGemCount = MarsSingelton<DataManager>.Instance.RoleGemCount;
        MarsSingelton<DataManager>.Instance.UpdateCharacterData();
    }

    public override void Exit()
    {
        base.Exit();
        // Unsubscribes the display so DataManager updates no longer reach this screen while it is
        // closed.
        MarsSingelton<DataManager>.Instance.OnUpdateRoleData = null;

        if (MarsSingelton<UIManager>.Instance.OnStoreEnd != null)
            MarsSingelton<UIManager>.Instance.OnStoreEnd();
    }


    void OnDisable()
    {
        displayCharacter.SetActive(false);
    }

    /// <summary>
    /// Changes only the local count. DataManager is not updated until ExcutePurchase.
    /// </summary>
    public void AddGemCount(int theCount)
    {
        roleGemCount += theCount;
    }

    public void AddHolyCount(int theCount)
    {
        roleHolyCount += theCount;
    }

    public void OpenPurchaseMenu()
    {
        purchaseGO.SetActive(true);
        purchaseController.Init();
    }

    public void ClosePurchaseMenu()
    {
        purchaseController.Exit();
        purchaseGO.SetActive(false);
    }

    public void OpenTab(int tabIndex)
    {
        // No tab can be switched while a card is being scratched.
        if (MarsSingelton<UIManager>.Instance.isScratchingCard)
            return;
        // Leaving tab 4 for another tab clears the new-object marks that tab 4 displays.
        if (currentTabIndex == 4 && tabIndex != 4)
            MarsSingelton<GameInfo>.Instance.ClearNewObj();

        if (tabIndex == 4)
        {
            UnShowNewIconBag();
            if (GUIDEInfo.CurrentGuideStep == 4)
            {
                MarsSingelton<GUIDEManager>.Instance.ResetGuide();
            }
        }


        if (tabIndex == 1 && GUIDEInfo.CurrentGuideStep == 2)
            MarsSingelton<GUIDEManager>.Instance.ResetGuide();


        // The outgoing tab loses its highlight, gets its button back and replays its tween from
        // the start. The incoming tab is then highlighted and its button hidden.
        tabs[currentTabIndex].SetActive(false);
        tabButtons[currentTabIndex].SetActive(true);
        contents[currentTabIndex].SetActive(false);
        tabTweens[currentTabIndex].ResetToBeginning();
        tabTweens[currentTabIndex].PlayForward();
        currentTabIndex = tabIndex;
        tabs[currentTabIndex].SetActive(true);
        tabButtons[currentTabIndex].SetActive(false);
        contents[currentTabIndex].SetActive(true);

        // The previous tab's controller is exited before the new one is initialised. A null slot
        // in tabControllers skips the Init step.
        if (currentController != null)
            currentController.Exit();

        if (tabControllers[currentTabIndex] != null)
        {
            currentController = tabControllers[currentTabIndex];
            currentController.Init();
        }
        displayController.Reset();
    }

    /// <summary>
    /// Does the same switch as OpenTab, but always to tab 2 and without the scratching or guide
    /// checks. It passes packageIndex through CTabCard.Init.
    /// </summary>
    public void OpenTabCardOutInit(int packageIndex)
    {
        tabs[currentTabIndex].SetActive(false);
        tabButtons[currentTabIndex].SetActive(true);
        contents[currentTabIndex].SetActive(false);
        tabTweens[currentTabIndex].ResetToBeginning();
        tabTweens[currentTabIndex].PlayForward();
        currentTabIndex = 2;
        tabs[currentTabIndex].SetActive(true);
        tabButtons[currentTabIndex].SetActive(false);
        contents[currentTabIndex].SetActive(true);

        if (currentController != null)
            currentController.Exit();

        if (tabControllers[currentTabIndex] != null)
        {
            currentController = tabControllers[currentTabIndex];
            (currentController as CTabCard).Init(packageIndex);
        }
        displayController.Reset();
    }

    /// <summary>
    /// Both overloads ignore their arguments. They reset the selection, show the panel, restore the
    /// No button and replay the scale-in tween.
    /// </summary>
    public void OpenReconfirmMenu(int holyCount, int gemCount)
    {
        selectedReconfirmIndex = 0;
        Debug.Log("open reconfirm menu");
        panelReconfirm.SetActive(true);
        Debug.Log("open reconfirm menu 1");

        spriteNo.color = Color.white;
        spriteNo.collider.enabled = true;

        if (reconfirmScale != null)
        {
            reconfirmScale.ResetToBeginning();
            reconfirmScale.PlayForward();
        }
        Debug.Log("open reconfirm menu 1");
        // C_Invoke is given 0.2 as its delay argument for ChargeStoreGuide.
        C_Invoke(ChargeStoreGuide, 0.2f);

    }

    public void OpenReconfirmMenu(int _id)
    {
        selectedReconfirmIndex = 0;
        Debug.Log("open reconfirm menu");
        panelReconfirm.SetActive(true);
        Debug.Log("open reconfirm menu 1");

        spriteNo.color = Color.white;
        spriteNo.collider.enabled = true;

        if (reconfirmScale != null)
        {
            reconfirmScale.ResetToBeginning();
            reconfirmScale.PlayForward();
        }
        Debug.Log("open reconfirm menu 1");
        C_Invoke(ChargeStoreGuide, 0.2f);

    }

    /// <summary>
    /// Slot 0 or 1 shows the holy price as affordable or not, and slot 2 or 3 does the same for
    /// gems. For example, a holy price of 60 against 50 owned draws in slot 1. A price equal to the
    /// owned amount counts as affordable.
    /// </summary>
    public void OpenReconfirmMenuSingle(int holyCount, int gemCount)
    {
        reconfirmSingleController.Reset();
        if (holyCount <= roleHolyCount)
        {
            reconfirmSingleController.DrawNumber(holyCount, 0);
        }
        else
        {
            reconfirmSingleController.DrawNumber(holyCount, 1);
        }

        if (gemCount <= roleGemCount)
        {
            reconfirmSingleController.DrawNumber(gemCount, 2);
        }
        else
        {
            reconfirmSingleController.DrawNumber(gemCount, 3);
        }
        Debug.Log("open reconfirm menu 1 " + holyCount + "  " + gemCount);
    }

    void ChargeStoreGuide()
    {
        // At step 3 the guide points at the Yes button. The No button is darkened and its collider
        // turned off so only Yes can be chosen, and the step moves to 4.
        if (GUIDEInfo.CurrentGuideStep == 3)
        {
            MarsSingelton<GUIDEManager>.Instance.ResetGuide();
            MarsSingelton<GUIDEManager>.Instance.SwitchToGuide(panelReconfirm.transform, GUIDEInfo.GUIDE_MESSAGE[3], reconfirmYesTrans.position + new Vector3(0, -0.2f, 0), true, true);
            spriteNo.color = Color.black;
            spriteNo.collider.enabled = false;
            GUIDEInfo.CurrentGuideStep++;
            Debug.Log("open reconfirm menu 1");
        }
    }

    public void ReconfirmYes()
    {
        if (purchaseInstance.PurchaseSucceedEvent != null)
            purchaseInstance.PurchaseSucceedEvent(true);
        // Confirming at step 4 marks the store guide as done and points the next message at tab
        // button 4, whose opening clears the guide.
        if (GUIDEInfo.CurrentGuideStep == 4)
        {
            MarsSingelton<GUIDEManager>.Instance.ResetGuide();
            GUIDEInfo.HasStoreGuide = true;
            MarsSingelton<GUIDEManager>.Instance.SwitchToGuide(GUIDEInfo.GUIDE_MESSAGE[4], tabButtons[4].transform.position + new Vector3(-0.1f, -0.1f, 0), true, true, 1);
            GUIDEInfo.CurrentGuideStep++;
        }
    }

    public void ReconfirmSingleYes()
    {
        if (purchaseInstance.PurchaseSucceedEvent != null)
            purchaseInstance.PurchaseSucceedEvent(true);
        if (GUIDEInfo.CurrentGuideStep == 4)
        {
            MarsSingelton<GUIDEManager>.Instance.ResetGuide();
            GUIDEInfo.HasStoreGuide = true;
            MarsSingelton<GUIDEManager>.Instance.SwitchToGuide(GUIDEInfo.GUIDE_MESSAGE[4], tabButtons[4].transform.position + new Vector3(-0.1f, -0.1f, 0), true, true, 1);
            GUIDEInfo.CurrentGuideStep++;
        }
    }


    /// <summary>
    /// Cancelling reports false to the purchase listener. Neither currency count is changed.
    /// </summary>
    public void ReconfirmNo()
    {
        if (purchaseInstance.PurchaseSucceedEvent != null)
            purchaseInstance.PurchaseSucceedEvent(false);
    }

    public void UpdateRoleInfoDisplay()
    {
        // Draws the locally cached counts, not values read fresh from DataManager.
        roleHolyNumber.DrawUINumber(roleHolyCount);
        roleGemNumber.DrawUINumber(roleGemCount);
    }

    public void ExcutePurchase(int _holyCount, int _gemCount)
    {
        // Example: with 100 gems cached, ExcutePurchase(0, 30) stores 70 both locally and in
        // DataManager, then asks DataManager to refresh.
        roleHolyCount -= _holyCount;
        roleGemCount -= _gemCount;
        MarsSingelton<DataManager>.Instance.RoleHolyCount = roleHolyCount;
        MarsSingelton<DataManager>.Instance.RoleGemCount = roleGemCount;
        MarsSingelton<DataManager>.Instance.UpdateCharacterData();
    }

    public void ShowNewIconBag()
    {
        // The flag keeps repeated calls from restarting the badge tween while it is already shown.
        if (!isShowNewIcon)
        {
            newIconBag.SetActive(true);
            newIconTween.ResetToBeginning();
            newIconTween.PlayForward();
            isShowNewIcon = true;
        }
    }

    public void UnShowNewIconBag()
    {
        if (isShowNewIcon)
        {
            isShowNewIcon = false;
            newIconBag.SetActive(false);
        }
    }

    internal void EndStoreGuide()
    {
        GUIDEInfo.HasStoreGuide = true;
        // Step -1 matches none of the step checks in this controller, so the guide branches here
        // stop firing.
        GUIDEInfo.CurrentGuideStep = -1;
        MarsSingelton<GUIDEManager>.Instance.SwitchToGuide(continueTrans, GUIDEInfo.GUIDE_MESSAGE[7], continueTrans.position + new Vector3(-0.66f, 0.4f, 0), true, 2);
        // Subscribes ResetEnd to the continue button's click event, so that click clears the final
        // guide message.
        continueTrans.GetChild(0).GetComponent<CBtnStoreContinue>().OnClickEvent += ResetEnd;
    }

    public void ResetEnd()
    {
        MarsSingelton<GUIDEManager>.Instance.ResetGuide();
    }
}
