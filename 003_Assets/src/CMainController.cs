/*
 * Runs the main menu: a level carousel, the panels that slide in and out around it, button input
 * and the first-run guides. InitMain registers a handler on the scene's OnUIIn event, or the
 * card-guide end event, that leads to InitMainMenuAll; from there InitMainMenu and InitLevelChoose
 * start the carousel. Each carousel move is an iTween chain whose oncomplete message ends in
 * ShowLevel, which draws the level, slides in the panels for that level and turns the arrow
 * colliders back on. The isShow flags record which panels have slid in, so Exit and ReverseAll
 * only touch those panels.
 */
using System;
using UnityEngine;
using Spine.Unity;

public class CMainController : CUIController
{

        /// <summary>
		/// The icon new task.
		/// </summary>
        public GameObject iconNewTask;
        public GameObject taskGuideGo;
        public GameObject levelGuideGo;
        /// <summary>
        /// Its Show callback and its parentGO are used by OpenGift to open the gift panel and react
        /// when it closes.
        /// </summary>
        public CUIGiftContainer giftController;
        /// <summary>
		/// The point for bat.
		/// </summary>
        public Transform effectBatPoint;
        /// <summary>
        /// Not used by any method here.
        /// </summary>
        public Transform effectTemp;

        /// <summary>
        /// The carousel slides the level display out to this point, or moves it in from here, when
        /// the previous level is chosen.
        /// </summary>
        public Transform pointChooseLeft;
        /// <summary>
        /// The centre rest position of the level display; every move-in tween ends here and then
        /// calls ShowLevel.
        /// </summary>
        public Transform pointChoose;
        /// <summary>
        /// The level display moves in from here on first entry and on next-level moves, and Exit
        /// parks it here.
        /// </summary>
        public Transform pointChooseRight;
        /// <summary>
		/// Occur when PointChooseLeft is occupied by PointChoose
		/// </summary>
        public TweenPosition posPrevious;
        /// <summary>
        /// Occur when PointChooseRight is occupied by PointChoose
        /// </summary>
        public TweenPosition posNext;

        /// <summary>
        /// Slides the store button in and out; InitMainMenu clears its onFinished list before
        /// playing it forward.
        /// </summary>
        public TweenScale scaleStore;
        public CUINumber numBestScore;

        public TweenPosition posBestScore;
        public TweenPosition posTask;
        public TweenPosition posLeftBottom;
        public TweenPosition posRightBottom;
        public TweenPosition posAD;
        public TweenPosition posWujing;

        //main buttons
        public CBtnInMain btnPlay;
        public CBtnInMain btnStore;
        public CBtnInMain btnTask;
        public CBtnInMain btnSoundEffect;
        public CBtnInMain btnMusic;
        public CBtnInMain btnBack;
        public CBtnInMain btnPrevious;
        public CBtnInMain btnNext;
        public CBtnInMain btnGift;
        public CBtnInMain btnWujing;

        /// <summary>
        /// Together with the buttons above, these are switched on and off as a group by
        /// DisableBtnsColliders and EnableBtnsColliders.
        /// </summary>
        public CBtnInMain btnMoreGame;
        public CBtnInMain btnAbout;
        public CBtnInMain btnHelp;
        public CBtnInMain btnRank;
        public OnClickPingcoo btnAD;

        /// <summary>
        /// Turned black at level 0 and white otherwise, so it shows when there is no previous
        /// level.
        /// </summary>
        public UISprite previousSprite;
        /// <summary>
        /// Turned black at level 7 and white otherwise, so it shows when there is no next level.
        /// </summary>
        public UISprite nextSprite;

        public GameObject MainScene;
        public MainSceneController mainSceneController;

        /// <summary>
		/// whether the play button clicked
		/// </summary>
        public bool isClickPlay;

        /// <summary>
        /// ShowLevel picks its animation from the names below, by level number and lock state.
        /// </summary>
        public SkeletonAnimation levelAnim;
        public GameObject levelGo;
        /// <summary>
        /// Indexed directly by GameLevel for levels 0 to 6, so it needs at least seven entries;
        /// level 7 uses animEndlessName instead.
        /// </summary>
        public string[] animLevelNames;
        public string animLevelLockName;
        public string animEndlessName;
        public string animEndlessLockName;

        public CHelpView aboutView;
        public CHelpView helpView;

        public UILabel lbID;

        public CRankView rankView;
        /// <summary>
		/// The collider previous.
		/// </summary>
        BoxCollider colliderPrevious;
        /// <summary>
        /// The collider next.
        /// </summary>
        BoxCollider colliderNext;

        /// <summary>
		/// whether outer has shown task menu
		/// </summary>
        [HideInInspector]
        public bool isShowTask;
        /// <summary>
		/// whether outer has shown best score
		/// </summary>
        [HideInInspector]
        public bool isShowBest;

        /// <summary>
		/// whether outer has shown wujing 
		/// </summary>
        [HideInInspector]
        public bool isShowWujing;

        /// <summary>
		/// whether outer has shown gift
		/// </summary>
        [HideInInspector]
        public bool isShowGiftBtn;

        /// <summary>
        /// Set by ReverseAll and cleared by Init; while set, Exit does nothing, so a menu that has
        /// already animated out is not snapped back.
        /// </summary>
        bool isReversed;
        /// <summary>
        /// Keeps the button callbacks from being registered again when Init runs once more through
        /// a later InitMain.
        /// </summary>
        bool hasAddEvent;

        AudioClip sfx_btnOut;

        /// <summary>
        /// Stays false until the first ShowLevel, and Update ignores swipes until then.
        /// </summary>
        bool isLevelInit;
        /// <summary>
        /// Set by InitMain when the store guide is still pending, and used once by InitMainMenu to
        /// start that guide.
        /// </summary>
        bool isGuideStore;
        /// <summary>
        /// Set by InitMain for level 0 once the parkour guide is done, and used once by
        /// InitMainMenu to show the task tip.
        /// </summary>
        bool isGuideTask;

        bool isShowGift;

        /// <summary>
        /// Resets the per-entry state and shows the current ID. Callbacks are wired only on the
        /// first call. Colliders are looked up again on each call, and the button-out sound is
        /// loaded only once.
        /// </summary>
        public override void Init()
        {
            base.Init();
            isClickPlay = false;

            isShowBest = false;
            isShowTask = false;

            isReversed = false;
            isLevelInit = false;

            lbID.text = MarsSingelton<GameManager>.Instance.globalData.CurID;

            if (!hasAddEvent)
            {
                hasAddEvent = true;

                btnBack.SetClickCallBack(BackToStart);
                btnPlay.SetClickCallBack(BeginPlay);
                btnTask.SetClickCallBack(OpenTaskMenu);
                btnStore.SetClickCallBack(OpenStoreMenu);

                btnMusic.SetClickCallBack(ClickBtnMusic);
                btnSoundEffect.SetClickCallBack(ClickBtnSoundEffect);

                btnPrevious.SetClickCallBack(ChoosePreviousLevel);
                btnNext.SetClickCallBack(ChooseNextLevel);
                btnGift.SetClickCallBack(OpenGift);

                btnWujing.SetClickCallBack(BeginWujing);
                btnMoreGame.SetClickCallBack(MoreGame);
                btnAbout.SetClickCallBack(About);
                btnHelp.SetClickCallBack(Help);
                btnRank.SetClickCallBack(OpenRankView);


            }

                colliderPrevious = btnPrevious.GetComponent<BoxCollider>();
                colliderNext = btnNext.GetComponent<BoxCollider>();

            // The clip is kept between entries. ShowLevel still checks it for null before playing
            // it.
            if (sfx_btnOut == null)
            {
                sfx_btnOut = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxUI/UI_BtnOut");
            }
        }

        void Help()
        {
            helpView.Open();
        }

        void About()
        {
            aboutView.Open();
        }

        void MoreGame()
        {
            Payment.MoreGame();
        }

        void OpenRankView()
        {
            rankView.OpenView();
        }

        /// <summary>
        /// Snaps the menu back to its start pose without animation. Only the tweens whose isShow
        /// flag is set are reset, and nothing happens after ReverseAll has already played them out.
        /// </summary>
        public override void Exit()
        {
            if (isReversed) return;

            levelGo.transform.position = pointChooseRight.position;

            posLeftBottom.ResetToBeginning();
            posRightBottom.ResetToBeginning();
            posNext.ResetToBeginning();
            posPrevious.ResetToBeginning();
            if (isShowWujing) posWujing.ResetToBeginning();

            if (isShowBest) { posBestScore.ResetToBeginning(); }
            if (isShowTask) { posTask.ResetToBeginning(); }
            if (isShowGiftBtn) { posAD.ResetToBeginning(); }

            scaleStore.ResetToBeginning();
        }

        /// <summary>
        /// Clearing isDataInited before going back to the start menu makes the game data be set up
        /// again on the next entry.
        /// </summary>
        void BackToStart()
        {
            MarsSingelton<GameManager>.Instance.isDataInited = false;
            MarsSingelton<UIManager>.Instance.BackToStartMenu();
        }

        /// <summary>
		/// Disables the btns colliders when click play or enter.
		/// </summary>
        void DisableBtnsColliders()
        {
            btnPrevious.GetComponent<BoxCollider>().enabled = false;
            btnNext.GetComponent<BoxCollider>().enabled = false;
            btnTask.GetComponent<BoxCollider>().enabled = false;
            btnPlay.GetComponent<BoxCollider>().enabled = false;
            btnBack.GetComponent<BoxCollider>().enabled = false;
            btnSoundEffect.GetComponent<BoxCollider>().enabled = false;
            btnMusic.GetComponent<BoxCollider>().enabled = false;
            btnStore.GetComponent<SphereCollider>().enabled = false;
            btnAD.GetComponent<BoxCollider>().enabled = false;
            btnGift.GetComponent<BoxCollider>().enabled = false;
            btnWujing.GetComponent<BoxCollider>().enabled = false;
            btnMoreGame.GetComponent<BoxCollider>().enabled = false;
            btnAbout.GetComponent<BoxCollider>().enabled = false;
            btnHelp.GetComponent<BoxCollider>().enabled = false;
            btnRank.GetComponent<BoxCollider>().enabled = false;
        }

        /// <summary>
		/// Enables the btns colliders when click back.
		/// </summary>
        void EnableBtnsColliders()
        {
            // Shows the bag tip as long as the DataManager reports it has not been shown.
            if (!MarsSingelton<DataManager>.Instance.HasTipBag)
            {
                MarsSingelton<CUITipController>.Instance.tipBag.DoTip();
            }

            if (MarsSingelton<GameManager>.Instance.globalData.GameLevel != 0)
            {
                btnPrevious.GetComponent<BoxCollider>().enabled = true;
            }
            if (MarsSingelton<GameManager>.Instance.globalData.GameLevel != 7)
            {
                btnNext.GetComponent<BoxCollider>().enabled = true;
            }
            btnTask.GetComponent<BoxCollider>().enabled = true;
            btnPlay.GetComponent<BoxCollider>().enabled = MarsSingelton<GameManager>.Instance.globalData.GameLevel <= MarsSingelton<DataManager>.Instance.GetRoleMaxLevel();
            btnBack.GetComponent<BoxCollider>().enabled = true;
            btnSoundEffect.GetComponent<BoxCollider>().enabled = true;
            btnMusic.GetComponent<BoxCollider>().enabled = true;
            btnStore.GetComponent<SphereCollider>().enabled = true;
            btnAD.GetComponent<BoxCollider>().enabled = true;
            btnGift.GetComponent<BoxCollider>().enabled = true;
            btnWujing.GetComponent<BoxCollider>().enabled = true;

            btnMoreGame.GetComponent<BoxCollider>().enabled = true;
            btnAbout.GetComponent<BoxCollider>().enabled = true;
            btnHelp.GetComponent<BoxCollider>().enabled = true;
            btnRank.GetComponent<BoxCollider>().enabled = true;
        }

        void ClickBtnMusic()
        {
        }

        void ClickBtnSoundEffect()
        {
        }

        /// <summary>
        /// Moves one level down. It updates the achievement selection, pulls back the panels that
        /// belong to a level, clears their flags and starts the carousel move. Both arrow colliders
        /// stay off until ShowLevel turns them back on, so one move must finish before the next can
        /// start.
        /// </summary>
        void ChoosePreviousLevel()
        {
            if (MarsSingelton<GameManager>.Instance.globalData.GameLevel > 0)
            {
                MarsSingelton<GameManager>.Instance.globalData.GameLevel -= 1;
                MarsSingelton<GameManager>.Instance.gameAchievement.SelectLevelAchievement(MarsSingelton<GameManager>.Instance.globalData.GameLevel);
                posTask.PlayReverse();
                posAD.PlayReverse();
                posBestScore.PlayReverse();
                posWujing.PlayReverse();
                isShowBest = false;
                isShowTask = false;
                isShowWujing = false;
                isShowGiftBtn = false;
                TransToPreviousLevel();
                colliderNext.enabled = false;
                colliderPrevious.enabled = false;

                // After stepping down to level 0, the previous arrow is darkened. The next arrow
                // is always lit again, since a level above now exists.
                if (MarsSingelton<GameManager>.Instance.globalData.GameLevel == 0)
                {
                    previousSprite.color = Color.black;
                }

                nextSprite.color = Color.white;
            }
        }

        /// <summary>
        /// Mirror of ChoosePreviousLevel for moving up, capped at level 7. For example, going from
        /// 6 to 7 darkens the next arrow.
        /// </summary>
        public void ChooseNextLevel()
        {
            if (MarsSingelton<GameManager>.Instance.globalData.GameLevel < 7)
            {
                MarsSingelton<GameManager>.Instance.globalData.GameLevel += 1;
                MarsSingelton<GameManager>.Instance.gameAchievement.SelectLevelAchievement(MarsSingelton<GameManager>.Instance.globalData.GameLevel);
                posTask.PlayReverse();
                posAD.PlayReverse();
                posBestScore.PlayReverse();
                posWujing.PlayReverse();
                isShowBest = false;
                isShowTask = false;
                isShowWujing = false;
                isShowGiftBtn = false;
                TransToNextLevel();
                colliderNext.enabled = false;
                colliderPrevious.enabled = false;

                if (MarsSingelton<GameManager>.Instance.globalData.GameLevel == 7)
                    nextSprite.color = Color.black;

                previousSprite.color = Color.white;
            }
        }

        /// <summary>
        /// Opens the gift panel only when the gift has not been bought.
        /// </summary>
        public void UpgradeGift()
        {
            if (!MarsSingelton<DataManager>.Instance.HasBoughtGift)
            {
                OpenGift();
            }
            UnityEngine.Debug.Log("Has bought gift: " + MarsSingelton<DataManager>.Instance.HasBoughtGift);
        }
        /// <summary>
		/// when came into view first,initialize
		/// </summary>
        void InitLevelChoose()
        {
            MoveInLevelGoFromRight();

            if (MarsSingelton<GameManager>.Instance.globalData.GameLevel == 0)
            {
                colliderPrevious.enabled = false;
                previousSprite.color = Color.black;
                nextSprite.color = Color.white;
            }
        }

        /// <summary>
        /// First half of a next-level move: the display eases out to the left point. iTween then
        /// sends the "MoveInLevelGoFromRight" message to this GameObject, so renaming that method
        /// breaks the chain.
        /// </summary>
        void TransToNextLevel()
        {
            iTween.MoveTo(levelGo, iTween.Hash(
                "position", pointChooseLeft,
                "easeType", "easeInOutSine",
                "speed", 10.0f,
                "oncomplete", "MoveInLevelGoFromRight",
                "oncompletetarget", gameObject
            )
            );
        }

        /// <summary>
        /// Hides the level guide and resets the Spine animation, then places the display at the
        /// right point and springs it to the centre. The move ends in the "ShowLevel" message.
        /// </summary>
        void MoveInLevelGoFromRight()
        {
            levelGuideGo.SetActive(false);

            levelAnim.Reset();
            levelGo.transform.position = pointChooseRight.position;
            iTween.MoveTo(levelGo, iTween.Hash(
                "position", pointChoose,
                "easeType", iTween.EaseType.spring,
                "speed", 10.0f,
                "oncomplete", "ShowLevel",
                "oncompletetarget", gameObject
            )
            );
        }

        /// <summary>
        /// First half of a previous-level move: the display eases out to the right point, then
        /// moves back in from the left.
        /// </summary>
        void TransToPreviousLevel()
        {
            iTween.MoveTo(levelGo, iTween.Hash(
                "position", pointChooseRight,
                "easeType", "easeInOutSine",
                "speed", 10.0f,
                "oncomplete", "MoveInLevelGoFromLeft",
                "oncompletetarget", gameObject
            )
            );
        }

        /// <summary>
        /// Same as MoveInLevelGoFromRight, but the display starts from the left point. It also ends
        /// in ShowLevel.
        /// </summary>
        void MoveInLevelGoFromLeft()
        {
            levelGuideGo.SetActive(false);
            levelAnim.Reset();
            levelGo.transform.position = pointChooseLeft.position;
            iTween.MoveTo(levelGo, iTween.Hash(
                "position", pointChoose,
                "easeType", iTween.EaseType.spring,
                "speed", 10.0f,
                "oncomplete", "ShowLevel",
                "oncompletetarget", gameObject
            )
            );

        }

        /// <summary>
        /// Ends every carousel move. It draws the best score, then splits on whether the level is
        /// unlocked, meaning GameLevel is at or below the role's max level. Unlocked levels enable
        /// Play, play the level or endless animation, and slide in the task, gift and wujing
        /// panels. Locked levels disable Play and play a lock animation. The arrow colliders are
        /// turned back on at the end.
        /// </summary>
        public void ShowLevel()
        {
            isLevelInit = true;

            int maxLevel = MarsSingelton<DataManager>.Instance.GetRoleMaxLevel();
            taskGuideGo.SetActive(false);

            //show best rank score
            numBestScore.DrawUINumber(MarsSingelton<DataManager>.Instance.BestRankScore);
            posBestScore.PlayForward();
            isShowBest = true;

            if (MarsSingelton<GameManager>.Instance.globalData.GameLevel <= maxLevel)
            {
                btnPlay.GetComponent<BoxCollider>().enabled = true;
                if (MarsSingelton<GameManager>.Instance.globalData.GameLevel == 7)
                {
                    levelAnim.state.SetAnimation(0, animEndlessName, false);
                }
                else
                {
                    levelAnim.state.SetAnimation(0, animLevelNames[MarsSingelton<GameManager>.Instance.globalData.GameLevel], false);
                }

                // The new-task icon is shown while there is an unfinished task. Otherwise, the
                // task guide is shown on level 0 when the max level is 0 and the store guide is
                // done.
                if (MarsSingelton<GameManager>.Instance.gameAchievement.IsHasUnEndedTask())
                {
                    ShowIconNewTask();
                }
                else
                {
                    UnShowIconNewTask();
                    if (MarsSingelton<GameManager>.Instance.globalData.GameLevel == 0 && maxLevel == 0 && GUIDEInfo.HasStoreGuide)
                        taskGuideGo.SetActive(true);
                }

                posTask.PlayForward();

                // The gift panel slides in only until the gift is bought. isShowGiftBtn records
                // that, so Exit and ReverseAll undo it.
                if (!MarsSingelton<DataManager>.Instance.HasBoughtGift)
                {
                    posAD.PlayForward();
                    isShowGiftBtn = true;
                }

                posWujing.PlayForward();
                isShowWujing = true;

                isShowTask = true;

            }
            else
            {
                // The level guide is shown only for the level just above the highest reachable
                // one. For example, with max level 2 it shows on level 3 but not on level 4.
                if (MarsSingelton<GameManager>.Instance.globalData.GameLevel - maxLevel == 1)
                {
                    levelGuideGo.SetActive(true);
                }
                btnPlay.GetComponent<BoxCollider>().enabled = false;
                if (MarsSingelton<GameManager>.Instance.globalData.GameLevel == 7)
                {
                    levelAnim.state.SetAnimation(0, animEndlessLockName, false);
                }
                else
                {
                    levelAnim.state.SetAnimation(0, animLevelLockName, false);
                }
            }

            if (MarsSingelton<GameManager>.Instance.globalData.GameLevel != 7)
            {
                colliderNext.enabled = true;
            }
            if (MarsSingelton<GameManager>.Instance.globalData.GameLevel != 0)
            {
                colliderPrevious.enabled = true;
            }

            if (sfx_btnOut != null)
            {
                MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_btnOut);
            }

            // Until the parkour guide is done, each ShowLevel points the guide at Play.
            if (!GUIDEInfo.HasParkourGuide)
            {
                GuideBeginParkour();
            }
        }

        /// <summary>
        /// Points the guide at the Play button, offset 0.2 units to the right. It adds ResetGuide
        /// to Play's click callbacks, so tapping Play clears the guide.
        /// </summary>
        void GuideBeginParkour()
        {
            MarsSingelton<GUIDEManager>.Instance.SwitchToGuide(btnPlay.transform, GUIDEInfo.GUIDE_PARKOUR_MESSAGE[0], (Vector2)btnPlay.transform.position + new Vector2(0.2f, 0.0f), true, false);
            btnPlay.AddClickCallBack(MarsSingelton<GUIDEManager>.Instance.ResetGuide);
        }

        /// <summary>
        /// Puts the main scene at the origin and resets it. Buttons stay disabled until
        /// InitMainMenu later switches them back on.
        /// </summary>
        public void OpenMainSceneOutInit()
        {
            MainScene.SetActive(true);
            MainScene.transform.position = Vector3.zero;
            mainSceneController.Reset();
            DisableBtnsColliders();
        }

        /// <summary>
        /// Entry point for the menu. It clears any OnUIIn handlers left from an earlier entry, then
        /// picks what runs when the UI comes in. With the card guide pending, the first-game guide
        /// runs and InitMainMenuAll waits for the card guide to end. Otherwise InitMainMenuAll runs
        /// on OnUIIn, and the store or task guide flags may be set. Init and the scene's Init run
        /// last.
        /// </summary>
        public void InitMain()
        {
            isGuideTask = false;
            if (mainSceneController.OnUIIn != null)
            {
                mainSceneController.OnUIIn = null;
            }
            if (!GUIDEInfo.HasCardGuide)
            {
                mainSceneController.OnUIIn += MarsSingelton<GUIDEManager>.Instance.BeginFirstGameGuide;
                MarsSingelton<GUIDEManager>.Instance.OnCardGuideEnd += InitMainMenuAll;
            
            }
            else if (mainSceneController.OnUIIn == null)
            {
                if (!GUIDEInfo.HasStoreGuide && GUIDEInfo.HasParkourGuide)
                {
                    isGuideStore = true;
                    GUIDEInfo.CurrentGuideStep = 0;

                    // Removing each handler before adding it keeps repeated InitMain calls from
                    // subscribing the same handler twice.
                    MarsSingelton<UIManager>.Instance.OnStoreEnd -= MarsSingelton<GUIDEManager>.Instance.ResetGuide;
                    MarsSingelton<UIManager>.Instance.OnStoreEnd -= ChargeTaskFight;
                    MarsSingelton<UIManager>.Instance.OnStoreEnd += MarsSingelton<GUIDEManager>.Instance.ResetGuide;
                    MarsSingelton<UIManager>.Instance.OnStoreEnd += ChargeTaskFight;
                }
                else if (MarsSingelton<GameManager>.Instance.globalData.GameLevel == 0 && GUIDEInfo.HasParkourGuide)
                {      
                    isGuideTask = true;
                }
                mainSceneController.OnUIIn += InitMainMenuAll;
            }
            Init();
            mainSceneController.Init();
        }


        public void ShowIconNewTask()
        {
            iconNewTask.SetActive(true);
        }

        public void UnShowIconNewTask()
        {
            iconNewTask.SetActive(false);
        }

        /// <summary>
        /// Starts a normal, non-endless run. isClickPlay is set, which stops swipes in Update and
        /// makes GuideClickTask do nothing. All buttons are disabled so the menu cannot be used
        /// during the transition.
        /// </summary>
        void BeginPlay()
        {
            isClickPlay = true;

            MarsSingelton<GameInfo>.Instance.IsEndLess = false;

            if (MarsSingelton<PlatformController>.Instance)
            {
                MarsSingelton<PlatformController>.Instance.Reset();
            }

            mainSceneController.BeginPlay();

            DisableBtnsColliders();
        }

        /// <summary>
        /// Starts an endless run. When GetRolePetLevel(6) is below zero, the try-ride tip is shown
        /// first, and the run starts from its callback without setting IsTryRide here. Otherwise
        /// IsTryRide is cleared and the run starts at once.
        /// </summary>
        void BeginWujing()
        {
            if (MarsSingelton<DataManager>.Instance.GetRolePetLevel(6) < 0)
            {

                MarsSingelton<CUITipController>.Instance.tipOthers.Show(TipType.T_TryRide, () => {
                    isClickPlay = true;
                    MarsSingelton<GameInfo>.Instance.IsEndLess = true;
                    if (MarsSingelton<PlatformController>.Instance)
                    {
                        MarsSingelton<PlatformController>.Instance.Reset();
                    }
                    mainSceneController.BeginPlay();
                    DisableBtnsColliders();
                });
            }
            else
            {
                isClickPlay = true;
                MarsSingelton<GameInfo>.Instance.IsTryRide = false;
                MarsSingelton<GameInfo>.Instance.IsEndLess = true;
                if (MarsSingelton<PlatformController>.Instance)
                {
                    MarsSingelton<PlatformController>.Instance.Reset();
                }
                mainSceneController.BeginPlay();
                DisableBtnsColliders();
            }
        }

        public void OpenMainAllMenu()
        {
            InitMainMenu();
        }

        void OpenTaskMenu()
        {
            MarsSingelton<UIManager>.Instance.OpenTaskMenu();
            MarsSingelton<GUIDEManager>.Instance.ResetGuide();
        }

        void OpenStoreMenu()
        {
            MarsSingelton<UIManager>.Instance.OpenStoreMenu();
        }

        /// <summary>
        /// Shared entry animation. It starts the carousel and chooses at most one of three paths:
        /// the store guide after 0.5 s, the task tip after 1.2 s, or setting isShowGift. Each guide
        /// flag is cleared after use so it fires once. Buttons are disabled now and enabled 0.8 s
        /// later.
        /// </summary>
        void InitMainMenu()
        {
            InitLevelChoose();
            scaleStore.onFinished.Clear();
            if (isGuideStore && GUIDEInfo.CurrentGuideStep.Equals(0))
            {
                UnityEngine.Debug.Log("begin store guide");
                scaleStore.onFinished.Clear();
                C_Invoke(GuideClickStore, 0.5f);
                isGuideStore = false;
            }
            else if (isGuideTask && MarsSingelton<GameManager>.Instance.gameAchievement.IsHasUnEndedTask())
            {
                C_Invoke(GuideClickTask, 1.2f);
                isGuideTask = false;
            }
            else
            {
                isShowGift = true;
            }

            scaleStore.PlayForward();

            if (MarsSingelton<DataManager>.Instance.HasBoughtGift)
            {
                btnGift.gameObject.SetActive(false);
            }
            else
            {
                btnGift.gameObject.SetActive(true);
            }

            posNext.PlayForward();
            posPrevious.PlayForward();

            MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_btnOut);
            DisableBtnsColliders();

            C_Invoke(EnableBtnsColliders, 0.8f);
        }

        /// <summary>
        /// Does nothing once Play or wujing has been chosen, since the delayed call may arrive
        /// after the run has started.
        /// </summary>
        void GuideClickTask()
        {
            if (isClickPlay) return;
            MarsSingelton<CUITipController>.Instance.tipTask.Show();
        }

        /// <summary>
        /// Runs when the store closes during the store guide. Once the store guide is recorded as
        /// done, it removes itself and ResetGuide from OnStoreEnd. It then shows the task tip if a
        /// task is still unfinished.
        /// </summary>
        void ChargeTaskFight()
        {
            if (GUIDEInfo.HasStoreGuide)
            {
                MarsSingelton<UIManager>.Instance.OnStoreEnd -= MarsSingelton<GUIDEManager>.Instance.ResetGuide;
                MarsSingelton<UIManager>.Instance.OnStoreEnd -= ChargeTaskFight;
            }
            if (MarsSingelton<GameManager>.Instance.gameAchievement.IsHasUnEndedTask())
                GuideClickTask();
        }

        /// <summary>
        /// Points the guide at the store button, 0.5 units above it, and moves CurrentGuideStep
        /// past 0. InitMainMenu only starts this guide at step 0.
        /// </summary>
        void GuideClickStore()
        {
            scaleStore.onFinished.Clear();
            MarsSingelton<GUIDEManager>.Instance.SwitchToGuide(btnStore.transform, GUIDEInfo.GUIDE_MESSAGE[0], (Vector2)btnStore.transform.position + new Vector2(0.0f, 0.5f), true, false);
            GUIDEInfo.CurrentGuideStep++;
        }

        /// <summary>
        /// Full first entry. It runs InitMainMenu, then slides in the best score, task, gift and
        /// bottom-corner panels. The delays are set to 0.4 s before these tweens start and back to
        /// 0 at the end, so later per-level plays from ShowLevel start at once.
        /// </summary>
        void InitMainMenuAll()
        {
            InitMainMenu();
            posBestScore.delay = 0.4f;
            posWujing.delay = 0.4f;
            posTask.delay = 0.4f;
            posAD.delay = 0.4f;
            taskGuideGo.SetActive(false);
            //show best rank score
            numBestScore.DrawUINumber(MarsSingelton<DataManager>.Instance.BestRankScore);
            posBestScore.PlayForward();
			isShowBest = true;

            if (MarsSingelton<GameManager>.Instance.gameAchievement.IsHasUnEndedTask())
            {               
                ShowIconNewTask();
            }
            else
            {
                UnShowIconNewTask();
                if (MarsSingelton<GameManager>.Instance.globalData.GameLevel == 0 && MarsSingelton<DataManager>.Instance.GetRoleMaxLevel() == 0 && GUIDEInfo.HasStoreGuide)
                    taskGuideGo.SetActive(true);
            }

            posTask.PlayForward();

            if (!MarsSingelton<DataManager>.Instance.HasBoughtGift)
            {
                posAD.PlayForward();
                isShowGiftBtn = true;
            }

            isShowTask = true;
            posLeftBottom.PlayForward();
            posRightBottom.PlayForward();
            posBestScore.delay = 0.0f;
            posTask.delay = 0.0f;
            posAD.delay = 0.0f;
            posWujing.delay = 0.0f;
        }

        /// <summary>
        /// Opens the gift panel. When the panel's callback runs, the gift button slides away and
        /// loses its collider, and the task guide is hidden 0.8 s later.
        /// </summary>
        public void OpenGift()
        {
            giftController.parentGO.SetActive(true);
            giftController.Show(() => {
                posAD.PlayReverse();
                isShowGiftBtn = false;
                btnGift.GetComponent<Collider>().enabled = false;
                C_Invoke(HideGift, 0.8f);
            });
        }

        /// <summary>
        /// Same button cleanup as the OpenGift callback, but without hiding the task guide.
        /// </summary>
        public void SucceedToGetGift()
        {
            posAD.PlayReverse();
            isShowGiftBtn = false;
            btnGift.GetComponent<Collider>().enabled = false;
        }

        void HideGift()
        {
            taskGuideGo.SetActive(false);
        }

        /// <summary>
        /// Handles horizontal swipes for changing level. Swipes are ignored while a guide is
        /// active, before the first ShowLevel, and after Play has been chosen.
        /// </summary>
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.K))
            {
                MarsSingelton<UIManager>.Instance.ShowFiveGemItem();
            }

            if (MarsSingelton<GUIDEManager>.Instance.isGuiding) return;
            if (!isLevelInit) { return; }

            if (!isClickPlay && Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    Debug.Log("begin touch");
                    isBeganMove = true;
                    delatX = 0;
                }

                // Horizontal movement adds up from the touch start. For example, moves of 20, 20
                // and 15 give 55, which is over 50, so a right swipe chooses the previous level.
                // Below -50, the next level is chosen. isBeganMove then blocks more changes until
                // a new touch begins.
                if (Input.GetTouch(0).phase == TouchPhase.Moved && isBeganMove)
                {
                    delatX += Input.GetTouch(0).deltaPosition.x;

                    if (delatX > 50f)
                    {
                        ChoosePreviousLevel();
                        isBeganMove = false;
                    }
                    else if (delatX < -50f)
                    {
                        ChooseNextLevel();
                        isBeganMove = false;
                    }
                }

                if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    isBeganMove = false;
                    delatX = 0;
                }
            }
        }

        /// <summary>
        /// Sum of horizontal touch movement in pixels since the current touch began.
        /// </summary>
        float delatX;
        bool isBeganMove;

        /// <summary>
        /// Plays every entry animation backwards, and the level display springs out to the right.
        /// Each flagged panel is reversed and its flag cleared. isReversed is set, so a later Exit
        /// leaves the reversed state alone.
        /// </summary>
        public void ReverseAll()
        {
            iTween.MoveTo(levelGo, iTween.Hash(
                "position", pointChooseRight,
                "easeType", iTween.EaseType.spring,
                "speed", 10.0f));
            posNext.PlayReverse();
            posPrevious.PlayReverse();

            if (isShowBest) { posBestScore.PlayReverse(); isShowBest = false; }
            if (isShowTask) { posTask.PlayReverse(); isShowTask = false; }
            if (isShowGiftBtn) { posAD.PlayReverse(); isShowGiftBtn = false; }
            if (isShowWujing) { posWujing.PlayReverse(); isShowWujing = false; }

            isShowWujing = false;
            posLeftBottom.PlayReverse();
            posRightBottom.PlayReverse();

            scaleStore.PlayReverse();
            isReversed = true;
        }
}
