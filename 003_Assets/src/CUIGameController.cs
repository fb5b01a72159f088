/*
 * Drives the in-game HUD and a pause menu. CUIGameController slides groups of tweened HUD items in
 * and out for either a parkour mode or a fight mode, and records which one is shown in
 * currentUIType. It also plays Spine banner animations, shows the reborn panel with a one-time
 * guide, and reacts to the enemy count that GameInfo reports through a callback registered in
 * Init. Its Update turns distance scrolled in parkour mode into score and feeds the score
 * achievements. Init must run before the label and enemy-count callbacks fire, because it caches
 * the label transform and registers those callbacks. CUIPauseController switches among three child
 * menus and keeps the current one in currentMenu.
 */
using UnityEngine;
using Spine;

public class CUIGameController : CUIController
{
    /// <summary>
    /// Values for currentUIType. UI_NONE means no HUD group is shown, and IntoFightUI and
    /// IntoParkourUI only proceed from it.
    /// </summary>
    private const int UI_NONE = -1;
    private const int UI_PARKOUR = 0;
    private const int UI_FIGHT = 1;
    /// <summary>
    /// Values for rebornType. The value picks which reborn controller UnShowRebornUI exits.
    /// </summary>
    private const int REBORN_NONE = 0;
    private const int REBORN_GEM = 1;
    private const int REBORN_HOLY = 2;

    private bool isInit;
    public SkeletonAnimation ready2Fight;
    public SkeletonAnimation finishAnim;
    public SkeletonAnimation fightAnim;
    public TweenPosition[] ItemCommonPoses;
    public TweenPosition[] ItemParkourPoses;
    public TweenPosition[] ItemFightPoses;
    public BoxCollider btnPauseCollider;
    public TweenPosition EnemyCountPos;
    public CUINumber EnemyCountNum;

    #region rebornControllers
    public GameObject rebornGemGo;
    public GameObject rebornHolyGo;
    public CUIReborn rebornGemController;
    public CUIReborn rebornHolyController;
    public TweenScale rebornScaleTween;
    #endregion
    #region hpReborn
    public CUINumber numHP;
    #endregion
    #region holyReborn
    public CUINumber numHoly;
    public CProgressLiquid progressHoly;
    #endregion
    #region reborn point
    public Transform pointRebornLeft;
    public Transform pointRebornRight;
    public Transform pointRebornMiddle;
    #endregion

    private void OnEnable()
    {
        // Cleared on each enable and set again at the end of Init.
        isInit = false;
    }

    public override void Init()
    {
        if (sfx_Rdy2Fight == null)
        {
            sfx_Rdy2Fight = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxUI/UI_RdyToFight");
        }
        if (sfx_opendoor == null)
        {
            sfx_opendoor = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxCommon/OpenDoor_Fight");
        }
        // currentUIType starts at 0, which equals UI_PARKOUR, so the first Init also rewinds the
        // parkour tweens. Afterwards it is UI_NONE, which IntoFightUI and IntoParkourUI need
        // before they do anything.
        ResetAllUI();
        // oriPosition is the world position that StartToMoveLbOut restores after moving the label
        // out.
        readyTrans = ready2Fight.transform;
        oriPosition = readyTrans.position;
        // UIManager calls these two handlers when the parkour-to-fight label should come in or go
        // out.
        MarsSingelton<UIManager>.Instance.RegisterParkourToFightLabelInEvent(MoveFightLabelIn);
        MarsSingelton<UIManager>.Instance.RegisterParkourToFightLabelOutEvent(MoveFightLabelOut);
        rebornHolyController.Reset();
        rebornGemController.Reset();
        rebornGemGo.SetActive(false);
        isLbIn = false;
        isInit = true;
        isEnemyCountIn = false;
        InitAchievement();
        // GameInfo reports each enemy count change to ShowEnemyCount.
        MarsSingelton<GameInfo>.Instance.SetEnemyCountEvent(ShowEnemyCount);
        // Each Spine object is switched on once and then off again, so all three banners stay
        // hidden until a Play method shows them.
        ready2Fight.gameObject.SetActive(true);
        ready2Fight.gameObject.SetActive(false);
        finishAnim.gameObject.SetActive(true);
        finishAnim.gameObject.SetActive(false);
        fightAnim.gameObject.SetActive(true);
        fightAnim.gameObject.SetActive(false);
        #region ride btn
        // The ride button appears only in endless mode, and there only for selected pet index 6 or
        // 4 or during a ride trial. Pet 4 gets ActiveBtn(1); the others get ActiveBtn(0).
        if (MarsSingelton<GameInfo>.Instance.IsEndLess == true)
        {
            if (MarsSingelton<DataManager>.Instance.GetRoleSelectPetIndex() == 6
                || MarsSingelton<DataManager>.Instance.GetRoleSelectPetIndex() == 4
                || MarsSingelton<GameInfo>.Instance.IsTryRide == true)
            {
                btnRide.gameObject.SetActive(true);
                if (MarsSingelton<DataManager>.Instance.GetRoleSelectPetIndex() == 4)
                {
                    btnRide.ActiveBtn(1);
                }
                else
                {
                    btnRide.ActiveBtn(0);
                }
            }
            else
            {
                btnRide.gameObject.SetActive(false);
            }
        }
        else
        {
            btnRide.gameObject.SetActive(false);
        }
        #endregion
    }

    public CBtnRide btnRide;

    private int targetBestScore;
    private int targetTotalScore;
    private int curTotalScore;

    /// <summary>
    /// Both targets stay 0 unless the achievement's state is 0. Update passes them to
    /// ListenAchievementState.
    /// </summary>
    private void InitAchievement()
    {
        targetBestScore = 0;
        targetTotalScore = 0;
        curTotalScore = 0;
        // The achievement index is looked up by target ID. Target 301 is checked against the run
        // score, and target 302 against the run score plus curTotalScore, the stored role total
        // read here.
        int _achievementIndex = MarsSingelton<GameManager>.Instance.gameAchievement.GetAchievementByTargetID(301);
        if (MarsSingelton<DataManager>.Instance.GetAchievementState(_achievementIndex) == 0)
        {
            targetBestScore = MarsSingelton<DataManager>.Instance.GetTargetCountByAchievementID(_achievementIndex);
        }
        _achievementIndex = MarsSingelton<GameManager>.Instance.gameAchievement.GetAchievementByTargetID(302);
        if (MarsSingelton<DataManager>.Instance.GetAchievementState(_achievementIndex) == 0)
        {
            targetTotalScore = MarsSingelton<DataManager>.Instance.GetTargetCountByAchievementID(_achievementIndex);
            curTotalScore = MarsSingelton<DataManager>.Instance.RoleTotalScore;
        }
    }

    /// <summary>
    /// Only the parkour group is animated here; common and fight items are driven by the IntoXUI
    /// methods and OutoAllUI.
    /// </summary>
    public override void IntoScreen()
    {
        for (int i = 0; i < ItemParkourPoses.Length; ++i)
        {
            ItemParkourPoses[i].PlayForward();
        }
    }

    public override void OutOfScreen()
    {
        for (int i = 0; i < ItemParkourPoses.Length; ++i)
        {
            ItemParkourPoses[i].PlayReverse();
        }
    }

    public override void Exit()
    {
        base.Exit();
        Debug.Log("Game UI Exit");
    }

    //fight label
    [SerializeField]
    private bool isLbIn, isEnemyCountIn;
    private Transform readyTrans;
    private Transform arrawTrans;

    private Vector3 oriPosition;
    /// <summary>
    /// Plays the ready sound and the one-shot "animation", with "animation2" queued to loop after
    /// it. isLbIn makes repeated calls do nothing until StartToMoveLbOut has cleared it.
    /// </summary>
    public void MoveFightLabelIn()
    {
        if (ready2Fight == null)
        {
            Debug.Log("====================== the label is null ");
            return;
        }
        if (isLbIn == false)
        {
            MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_Rdy2Fight);
            readyTrans.gameObject.SetActive(true);
            ready2Fight.state.SetAnimation(0, "animation", false);
            ready2Fight.state.AddAnimation(0, "animation2", true, 0);
            isLbIn = true;
        }
    }

    /// <summary>
    /// Passes StartToMoveLbOut to C_Invoke with 1, but only while the label is in.
    /// </summary>
    public void MoveFightLabelOut()
    {
        if (isLbIn == true)
        {
            if (ready2Fight == null)
            {
                return;
            }
            C_Invoke(StartToMoveLbOut, 1);
        }
    }
    /// <summary>
    /// Holds one of the UI_ constants; see the note in Init about its starting value of 0.
    /// </summary>
    private int currentUIType;
    [SerializeField]
    private AudioClip sfx_Rdy2Fight, sfx_opendoor;

    /// <summary>
    /// SetToSetupPose resets the skeleton so a replay starts from its first pose. The Complete
    /// handler on the new track entry hides the banner when the one-shot animation ends.
    /// </summary>
    public void PlayFinishiLabel()
    {
        finishAnim.gameObject.SetActive(true);
        finishAnim.skeleton.SetToSetupPose();
        finishAnim.state.SetAnimation(0, "animation", false);
        finishAnim.state.GetCurrent(0).Complete += SetFinishLabelEnable;
    }

    private void SetFinishLabelEnable(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        finishAnim.gameObject.SetActive(false);
    }

    /// <summary>
    /// Works the same way as PlayFinishiLabel but with "fight1". PlayBossFightLabel uses
    /// "fightboss" and shares SetFightLabelEnable.
    /// </summary>
    public void PlayFightLabel()
    {
        fightAnim.gameObject.SetActive(true);
        fightAnim.skeleton.SetToSetupPose();
        fightAnim.state.SetAnimation(0, "fight1", false);
        fightAnim.state.GetCurrent(0).Complete += SetFightLabelEnable;
    }

    public void PlayBossFightLabel()
    {
        fightAnim.gameObject.SetActive(true);
        fightAnim.skeleton.SetToSetupPose();
        fightAnim.state.SetAnimation(0, "fightboss", false);
        fightAnim.state.GetCurrent(0).Complete += SetFightLabelEnable;
    }
    private void SetFightLabelEnable(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        fightAnim.gameObject.SetActive(false);
    }

    /// <summary>
    /// While the local y is at or above -706.8853 and the label is in, each call lowers it by 5
    /// world units per second of frame time; for example, a deltaTime of 0.02 moves it 0.1 units.
    /// Otherwise the label snaps back to oriPosition, is reset and hidden, and isLbIn is cleared so
    /// MoveFightLabelIn can play again.
    /// </summary>
    private void StartToMoveLbOut()
    {
        if (readyTrans.localPosition.y >= -706.8853 && isLbIn == true)
        {
            readyTrans.position -= Vector3.up * 5 * Time.deltaTime;
        }
        else
        {
            readyTrans.position = oriPosition;
            ready2Fight.skeleton.SetToSetupPose();
            readyTrans.gameObject.SetActive(false);
            isLbIn = false;
        }
    }
    #region ui
    /// <summary>
    /// Rewinds each tween before playing it, so the common items slide in from their start every
    /// time, even after a reverse.
    /// </summary>
    private void IntoCommonUI()
    {
        for (int _i = 0; _i < ItemCommonPoses.Length; ++_i)
        {
            ItemCommonPoses[_i].ResetToBeginning();
            ItemCommonPoses[_i].PlayForward();
        }
    }
    /// <summary>
    /// The UI_NONE guard stops a second call from stacking modes. OutoAllUI or ResetAllUI must
    /// bring the state back to UI_NONE first.
    /// </summary>
    public void IntoFightUI()
    {
        if (currentUIType != UI_NONE)
            return;
        btnPauseCollider.enabled = true;
        currentUIType = UI_FIGHT;
        IntoCommonUI();
        for (int _i = 0; _i < ItemFightPoses.Length; ++_i)
        {
            ItemFightPoses[_i].PlayForward();
        }
    }
    public void IntoParkourUI()
    {
        if (currentUIType != UI_NONE)
            return;
        btnPauseCollider.enabled = true;
        currentUIType = UI_PARKOUR;
        // The holy count and progress bar are refreshed from GameInfo on entry; the progress bar
        // is set from current gold.
        numHoly.DrawUINumber(MarsSingelton<GameInfo>.Instance.GetCurrentHoly());
        progressHoly.SetProgress(MarsSingelton<GameInfo>.Instance.GetCurrentGold());
        IntoCommonUI();
        for (int _i = 0; _i < ItemParkourPoses.Length; ++_i)
        {
            ItemParkourPoses[_i].PlayForward();
        }
    }
    /// <summary>
    /// Plays every shown group backwards with animation and disables the pause button. In fight
    /// mode the enemy count panel is reversed whatever isEnemyCountIn holds.
    /// </summary>
    public void OutoAllUI()
    {
        if (currentUIType == UI_NONE)
            return;
        btnPauseCollider.enabled = false;
        for (int _i = 0; _i < ItemCommonPoses.Length; ++_i)
        {
            ItemCommonPoses[_i].PlayReverse();
        }
        switch (currentUIType)
        {
            case UI_PARKOUR:
                for (int _i = 0; _i < ItemParkourPoses.Length; ++_i)
                {
                    ItemParkourPoses[_i].PlayReverse();
                }
                break;
            case UI_FIGHT:
                for (int _i = 0; _i < ItemFightPoses.Length; ++_i)
                {
                    ItemFightPoses[_i].PlayReverse();
                }
                EnemyCountPos.PlayReverse();
                break;
        }
        currentUIType = UI_NONE;
    }
    /// <summary>
    /// Unlike OutoAllUI, this snaps the tweens to their start with no animation. The enemy count
    /// panel is rewound only if it was shown.
    /// </summary>
    private void ResetAllUI()
    {
        if (currentUIType == UI_NONE)
            return;
        for (int _i = 0; _i < ItemCommonPoses.Length; ++_i)
        {
            ItemCommonPoses[_i].ResetToBeginning();
        }
        switch (currentUIType)
        {
            case UI_PARKOUR:
                for (int _i = 0; _i < ItemParkourPoses.Length; ++_i)
                {
                    ItemParkourPoses[_i].ResetToBeginning();
                }
                break;
            case UI_FIGHT:
                for (int _i = 0; _i < ItemFightPoses.Length; ++_i)
                {
                    ItemFightPoses[_i].ResetToBeginning();
                }
                if (isEnemyCountIn == true)
                    EnemyCountPos.ResetToBeginning();
                isEnemyCountIn = false;
                Debug.Log("reset the fight ui poses");
                break;
        }
        currentUIType = UI_NONE;
    }
    #endregion

    #region reborn
    private bool isShowReborn;
    private int rebornType;
    /// <summary>
    /// Both branches show the gem panel, initialise its controller and record REBORN_GEM.
    /// </summary>
    public void ShowRebornBtn()
    {
        if (MarsSingelton<GameRecord>.Instance.RebornCount >= 3)
        {
            rebornGemGo.SetActive(true);
            rebornGemController.Init();
            isShowReborn = true;
            rebornType = REBORN_GEM;
        }
        else
        {
            rebornGemGo.SetActive(true);
            rebornGemController.Init();
            isShowReborn = true;
            rebornType = REBORN_GEM;
        }
        // The static GUIDEInfo.HasRebornGuide flag limits the guide to the first reborn shown.
        // isGuideReborn remembers that this controller opened the guide, so it can reset it later.
        if (GUIDEInfo.HasRebornGuide == false)
        {
            MarsSingelton<GUIDEManager>.Instance.SwitchToGuide
                (rebornGemGo.transform, "别担心，你还有复活的机会", rebornGemGo.transform.position + new Vector3(-0.5f, 0.5f, 0), false, 2);
            GUIDEInfo.HasRebornGuide = true;
            isGuideReborn = true;
        }
    }
    private bool isGuideReborn;
    /// <summary>
    /// Resets the guide only if ShowRebornBtn opened it.
    /// </summary>
    public void EndRebornGuide()
    {
        if (isGuideReborn)
        {
            MarsSingelton<GUIDEManager>.Instance.ResetGuide();
            isGuideReborn = false;
        }
    }
    /// <summary>
    /// Does nothing when no reborn panel is shown. The active reborn controller's Exit runs first,
    /// and the gem panel object is then disabled through C_Invoke with 0.25.
    /// </summary>
    public void UnShowRebornUI()
    {
        if (isShowReborn == false)
            return;
        if (isGuideReborn)
        {
            MarsSingelton<GUIDEManager>.Instance.ResetGuide();
            isGuideReborn = false;
        }
        switch (rebornType)
        {
            case REBORN_GEM:
                rebornGemController.Exit();
                break;
            case REBORN_HOLY:
                rebornHolyController.Exit();
                break;
        }
        C_Invoke(DisableRebornPanel, 0.25f);
        isShowReborn = false;
        rebornType = REBORN_NONE;
    }
    private void DisableRebornPanel()
    {
        rebornGemGo.SetActive(false);
    }
    #endregion
    #region enemy count
    /// <summary>
    /// Redraws the counter on every report. At zero or below, EnemyCountOut is scheduled, the
    /// finish label starts, RoleFightCount rises by one and achievement 401 is checked. In
    /// gun-trial mode the same steps run only from the buy-gun tip's callback, which is shown with
    /// TryGunIndex.
    /// </summary>
    private void ShowEnemyCount(int _count)
    {
        EnemyCountNum.DrawUINumber(_count);
        if (_count <= 0)
        {
            if (MarsSingelton<GameInfo>.Instance.IsTryGun == false)
            {
                C_Invoke(EnemyCountOut, 1f);
                MarsSingelton<UIManager>.Instance.BeginFinishLabelInEvent();
                MarsSingelton<DataManager>.Instance.RoleFightCount += 1;
                MarsSingelton<GameManager>.Instance.gameAchievement.CampareAchievementByTargetID(401);
            }
            else
            {
                MarsSingelton<CUITipController>.Instance.tipOthers.Show(TipType.T_BuyGun, () =>
                {
                    C_Invoke(EnemyCountOut, 1f);
                    MarsSingelton<UIManager>.Instance.BeginFinishLabelInEvent();
                    MarsSingelton<DataManager>.Instance.RoleFightCount += 1;
                    MarsSingelton<GameManager>.Instance.gameAchievement.CampareAchievementByTargetID(401);
                }, MarsSingelton<GameInfo>.Instance.TryGunIndex);
            }
        }
    }
    /// <summary>
    /// Plays the door sound, calls GameInfo.OnOpenDoor if it is set, and slides the counter out.
    /// </summary>
    private void EnemyCountOut()
    {
        Debug.Log("EnemyCount out");
        MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_opendoor);
        if (MarsSingelton<GameInfo>.Instance.OnOpenDoor != null)
        {
            MarsSingelton<GameInfo>.Instance.OnOpenDoor();
        }
        EnemyCountPos.PlayReverse();
        isEnemyCountIn = false;
    }
    /// <summary>
    /// Sets the isEnemyCountIn flag that ResetAllUI checks before rewinding the panel.
    /// </summary>
    public void EnemyCountIn()
    {
        EnemyCountPos.PlayForward();
        isEnemyCountIn = true;
    }
    #endregion

    #region hp
    public void ShowHP(int _num)
    {
        numHP.DrawUINumber(_num);
    }
    #endregion
    /// <summary>
    /// Distance accumulated in parkour mode. Each time it reaches 3.0, Update adds 135 to the
    /// score.
    /// </summary>
    private float m_currentMoveDistance = 0.0f;
    private float moveSpeed = 500;
    void Update()
    {
        if (currentUIType == UI_PARKOUR)
        {
            // Example: if LayerSpeed[1] times the map speed is 6 and deltaTime is 0.02, each frame
            // adds 0.12, so 25 frames reach 3.0 and score 135. Resetting to 0 discards any
            // overshoot past 3.0.
            m_currentMoveDistance += Contant.LayerSpeed[1] * MarsSingelton<GameManager>.Instance.theMapManager.GetMapSpeed() * Time.deltaTime;
            if (m_currentMoveDistance >= 3.0f)
            {
                MarsSingelton<GameInfo>.Instance.AddCurrentScore(135);
                MarsSingelton<UIManager>.Instance.DrawScore(MarsSingelton<GameInfo>.Instance.GetCurrentScore());
                // Score achievements are tracked only outside endless mode.
                if (!MarsSingelton<GameInfo>.Instance.IsEndLess)
                {
                    MarsSingelton<GameManager>.Instance.gameAchievement.ListenAchievementState(301, targetBestScore, MarsSingelton<GameInfo>.Instance.GetCurrentScore());
                    MarsSingelton<GameManager>.Instance.gameAchievement.ListenAchievementState(302, targetTotalScore, MarsSingelton<GameInfo>.Instance.GetCurrentScore() + curTotalScore);
                }
                m_currentMoveDistance = 0;
            }
        }
    }
}
/// <summary>
/// Init must run first. It sets currentMenu, which every Open method deactivates, and registers the
/// three open handlers with UIManager under the CHILD_MENU indices.
/// </summary>
public class CUIPauseController : CUIController
{
    private const int CHILD_MENU_PAUSE = 0;
    private const int CHIILD_MENU_SOUND = 1;
    private const int CHIILD_MENU_COMFIRM = 2;

    public GameObject menuPause;
    public GameObject menuSound;
    public GameObject menuComfirm;
    public TweenScale[] BtnsPause;
    public TweenScale[] BtnsSound;
    public TweenScale[] BtnsComfirm;

    private GameObject currentMenu;

    private bool isInit;
    private AudioClip sfx_btnout;

    public override void Init()
    {
        if (sfx_btnout == null)
        {
            sfx_btnout = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxUI/UI_BtnOut");
        }
        menuPause.SetActive(true);
        menuComfirm.SetActive(false);
        menuSound.SetActive(false);
        currentMenu = menuPause;
        InitPauseMenu();
        MarsSingelton<UIManager>.Instance.RegisterOpenChildMenuEvent(CHILD_MENU_PAUSE, BackToPauseMenu);
        MarsSingelton<UIManager>.Instance.RegisterOpenChildMenuEvent(CHIILD_MENU_SOUND, OpenSoundMenu);
        MarsSingelton<UIManager>.Instance.RegisterOpenChildMenuEvent(CHIILD_MENU_COMFIRM, OpenComfirmMenu);
        isInit = true;
    }
    /// <summary>
    /// Each switch hides the current menu, shows the target menu and replays that menu's button
    /// tweens.
    /// </summary>
    public void OpenComfirmMenu()
    {
        currentMenu.SetActive(false);
        currentMenu = menuComfirm;
        currentMenu.SetActive(true);
        InitComfirmMenu();
    }

    public void OpenSoundMenu()
    {
        currentMenu.SetActive(false);
        currentMenu = menuSound;
        currentMenu.SetActive(true);
        InitSoundMenu();
    }

    public void BackToPauseMenu()
    {
        currentMenu.SetActive(false);
        currentMenu = menuPause;
        currentMenu.SetActive(true);
        InitPauseMenu();
    }

    /// <summary>
    /// Rewinds and replays each button tween. The out sound plays once without extra arguments and
    /// twice more with the 0.2 and 0.4 arguments; InitComfirmMenu makes only the first two of these
    /// calls.
    /// </summary>
    private void InitPauseMenu()
    {
        for (int _i = 0; _i < BtnsPause.Length; ++_i)
        {
            BtnsPause[_i].ResetToBeginning();
            BtnsPause[_i].PlayForward();
        }
        MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_btnout);
        MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_btnout, 0.2f, true);
        MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_btnout, 0.4f, true);
    }

    private void InitSoundMenu()
    {
        for (int _i = 0; _i < BtnsSound.Length; ++_i)
        {
            BtnsSound[_i].ResetToBeginning();
            BtnsSound[_i].PlayForward();
        }
        MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_btnout);
        MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_btnout, 0.2f, true);
        MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_btnout, 0.4f, true);
    }

    private void InitComfirmMenu()
    {
        for (int _i = 0; _i < BtnsComfirm.Length; ++_i)
        {
            BtnsComfirm[_i].ResetToBeginning();
            BtnsComfirm[_i].PlayForward();
        }
        MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_btnout);
        MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_btnout, 0.2f, true);
    }
}
