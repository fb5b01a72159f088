/*
 * Runs the lifecycle of one run and dispatches per-frame work by game state. Awake creates
 * settings, OnEnable registers the camera and creates data and audio, and Start picks up the road
 * pool and plays the start music. BeginStartGame hides the main scene and starts the map asset
 * pool after one second. The pool's finish callback runs StartGame, which spawns the character and
 * map manager and starts game data, pets and camera, then lifts the loading screen. FixedUpdate
 * and Update drive hero and map by m_gameState, PauseGame and ResumeGame toggle through isPause,
 * and EndGame records the run and tears it down behind a fade.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class GameManager : MarsSingelton<GameManager>
{

    #region Public Variable
    /// <summary>
    /// 游戏主摄像机
    /// </summary>
    public Camera m_camera;

    /// <summary>
    /// 角色Transform临时位置
    /// </summary>
    public Transform characterTemp;

    /// <summary>
    /// 角色Transform
    /// </summary>
    public Transform characterTransform;

    /// <summary>
    /// 角色原位置
    /// </summary>
    public Transform characterOriPoint;

    /// <summary>
    /// 角色到酷跑点
    /// </summary>
    public Transform characterParkourPoint;

    /// <summary>
    /// 角色到战斗点
    /// </summary>
    public Transform characterFightPoint;

    /// <summary>
    /// 伙伴出生点
    /// </summary>
    public Transform partnerStartPoint;

    /// <summary>
    /// 伙伴攻击碰撞点
    /// </summary>
    public Transform partnerFlyPoint;

    public Transform partnerFlyBackPoint;

    /// <summary>
    /// 地图管理
    /// </summary>
    public MapSpawnManager theMapManager;

    public Transform mapManagerObj;

    /// <summary>
    /// 角色碰撞体半径
    /// </summary>
    public float colliderRadius;

    public SpawnPool spawnPool;

    public bool loadSucceed;  // 是否加载成功
    #endregion

    #region Other public variable

    /// <summary>
    /// 配置管理
    /// </summary>
    public XMLParser xmlParser;

    /// <summary>
    /// 全局游戏属性配置
    /// </summary>
    public GameSettings gameSettings;

	public GameAchievement gameAchievement;

    /// <summary>
    /// 全局游戏数据配置
    /// </summary>
    public GlobalData globalData;

    // 镜面
    public GameObject mirrorMask;

    /// <summary>
    /// 在isDebug = true的情况下所有输出信息才可以使用
    /// </summary>
    public bool isDebug;
    [HideInInspector]public AudioClip clickSound;
    #endregion

    [HideInInspector]
    public bool isEndGame;

    /// <summary>
    /// Selects which branch FixedUpdate and Update run; written by SetGameState, BeginGame,
    /// PauseGame and ResumeGame.
    /// </summary>
    public GameState m_gameState;

    /// <summary>
    /// Set by InitCharacter from the spawned character's CharacterSystem; stays null until a run
    /// starts, which the per-frame null checks allow for.
    /// </summary>
    private CharacterSystem m_hero;

    /// <summary>
    /// When true, the Parkour branch of Update stops advancing the map manager; the Fight branch
    /// does not read it.
    /// </summary>
    private bool isStopMap;

    private bool m_controlled;

    /// <summary>
    /// Clone of mapManagerObj made in StartGame; DestroyAllGameObjs destroys it and clears
    /// theMapManager.
    /// </summary>
    private Transform theMapManagerObj;

    private float m_gameTime;

    /// <summary>
    /// Forces the boss package offer on the first boss after BeginStartGame resets it, provided the
    /// store guide has been seen.
    /// </summary>
    private bool isFirstBoss = true;

    public bool isDataInited;

    /// <summary>
    /// Set when Escape asks to exit from Start or End state, so further Escape presses are ignored
    /// until QuitExitMenu clears it.
    /// </summary>
    private bool isExitting;

    public Transform Monster;

    /// <summary>
    /// Map speed saved by PauseMap and handed back by ResumeMap.
    /// </summary>
    private float speedBeforePause;
	
	
	
	public bool 	CanMoveHorizontal;
	
	
	public bool 	CanMoveVertical;

	#region Awake
	#region Awake - Initialize [Order 1]
	/// <summary>
	/// 最先调用的函数：初始化组件
	/// </summary>
    private void Awake()
    {
        // Applied first so every later log call honours isDebug.
        CDebug.Log.isEnable = isDebug;
        // Built in Awake so the settings exist before this object's OnEnable and Start run.
        gameSettings = new GameSettings();
		gameSettings.Init();
    }

	#endregion

	#region Awake - LoadData [Order 2]
	/// <summary>
	/// 在1之后：初始化数据
	/// </summary>
	private void OnEnable()
	{
		MarsSingelton<GameInfo>.Instance.RegisterCamera (m_camera);

		// Init configs
		m_controlled = true;
		isExitting = false;
		// load game configs
		Application.targetFrameRate = 120;
		// Each enable replaces the global data and achievement objects; InitGameConfigSetting
		// later replaces the achievement again for the chosen level.
		globalData = new GlobalData();
		gameAchievement = new GameAchievement ();

		MarsSingelton<AudioManager>.Instance.InitAudioSetting ();

		// The click sound is loaded from resources only when none was assigned in the inspector.
		if(clickSound == null) 
		{
			clickSound = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxUI/UI_ClickBtn");
		}
	}
	
	#endregion
	
	#region Awake - SceneManage [Order 3]
	/// <summary>
	///在2之后：场景初始化或转换
	/// </summary>
	private void	Start () 
	{
		// spawnPool keeps its inspector value unless a pool registered as RoadPool is found.
		if (PoolManager.Pools ["RoadPool"] != null) {
			spawnPool = PoolManager.Pools ["RoadPool"];
		}

		MarsSingelton<AudioManager>.Instance.PlayMusic ("BGMusic/BG_UI_Start");
	}
	
	
	#endregion
	#endregion


	/// <summary>
	/// 开始游戏
	/// </summary>
    public void StartGame()
    {
		// The whole start is skipped when the MapAssetPool singleton is absent.
		if (MarsSingelton<MapAssetPool>.Instance)
		{
			MarsSingelton<AudioManager>.Instance.PlayMusic ("BGMusic/BG_Map_1");
			// Order is character, then map manager, then game data, pets and finally the camera
			// start.
			InitCharacter();

			theMapManagerObj = Instantiate(mapManagerObj)as Transform;
			theMapManager = theMapManagerObj.GetComponent<MapSpawnManager>();
			theMapManager.Init();

			StartGameData();

			MarsSingelton<PetManager>.Instance.InitPet();

			if(MarsSingelton<CameraController>.Instance)
			{
				MarsSingelton<CameraController>.Instance.myStart ();
			}
		}
    }

    /// <summary>
    /// 结束游戏
    /// 1.将结束UI展示
    /// </summary>
    public void EndGame()
    {
        // Switching to End first stops the state-specific hero and map updates; the hero's common
        // updates still run until it is released.
        SetGameState(GameState.End);
        isEndGame = true;
		// Starts a fade to black whose callback, OpenMainWithoutInit, tears down the run and
		// returns to the main menu.
		MarsSingelton<UIManager>.Instance.LoadingBlackInWithoutAnim (new EventDelegate.Callback (OpenMainWithoutInit));
		MarsSingelton<GameInfo>.Instance.Jiazi.Reset();
        MarsSingelton<GameCenter>.Instance.ClearEnemy();
        MarsSingelton<GameCenter>.Instance.ClearBoss();

        mirrorMask.SetActive(false);

        MarsSingelton<PlatformController>.Instance.Reset();

        // Folds the run's score, holy and gem counts into the saved totals before any run objects
        // are destroyed.
        MarsSingelton<GameRecord>.Instance.RecordOneGame();
		// 结束时清空loop clip
		MarsSingelton<AudioManager>.Instance.ResetLoopClips();
		MarsSingelton<AudioManager>.Instance.TranslateMusic ("BGMusic/BG_UI_Main");
	}

	private void OpenMainWithoutInit()
	{
		MarsSingelton<CameraController>.Instance.EndCamera ();
		// Teardown runs as a coroutine so it can wait a frame before fading back in.
		StartCoroutine (DestroyAllGameObjs ());

		MarsSingelton<UIManager>.Instance.OpenMainMenuOutInit ();
		(MarsSingelton<UIManager>.Instance.mainController as CMainController).OpenMainSceneOutInit ();
	}

    /// <summary>
    /// 销毁所有怪物,Trap, Plants
    /// 结束地图生成器
    /// </summary>
    private IEnumerator DestroyAllGameObjs()
    {
        MarsSingelton<PetManager>.Instance.ClearPets();
        MarsSingelton<GameInfo>.Instance.KillTrapALL();
        MarsSingelton<GameInfo>.Instance.RemoveAllGold();
        // The map manager exists only after StartGame, so ending without one skips this block.
        if (theMapManager != null)
        {
            theMapManager.EndMap();
            Destroy(theMapManagerObj.gameObject);
            theMapManager = null;
        }

        DestroyCharacter();
        // Waits one frame so the Destroy calls above have taken effect before the fade out and the
        // main menu's InitMain.
        yield return null;

		MarsSingelton<UIManager>.Instance.LoadingBlackOutWithOutAnim (new EventDelegate.Callback((MarsSingelton<UIManager>.Instance.mainController as CMainController).InitMain));
    }

    /// <summary>
    /// 开始游戏(关卡)
    /// </summary>
    public void StartGameData()
    {
        // Resets the per-run record before player info and timing start.
        MarsSingelton<GameRecord>.Instance.InitOneGameData();
        MarsSingelton<GameInfo>.Instance.InitPlayerInfo();
        MarsSingelton<TimeManager>.Instance.StartGame();
    }


    /// <summary>
    /// 情景刷新与游戏逻辑状态更新
    /// </summary>
    #region GameUpdate Functions
    #region FixedUpdate

    /// <summary>
    /// 酷跑阶段
    /// 1. 判断玩家是否需要换道
    /// 2. 让玩家在跑
    /// 3. 判断后方怪物是否碰撞
    /// 4. 势力值变换（加速）
    /// </summary>
    private void FixedUpdate()
    {
        // The hero's common fixed step runs in every state, including Pause and End; the switch
        // adds the phase-specific step.
        if (m_hero)
        {
            m_hero.myFixedUpdate();
        }
        switch (m_gameState)
        {
            case GameState.Start:
                break;
            case GameState.Parkour:
                if (m_hero)
                {
                    m_hero.FixedUpdateParkour();
                }
                break;
            case GameState.Fight:
                if (m_hero)
                {
                    m_hero.FixedUpdateFight();
                }
                break;
            case GameState.Pause:
                break;
            case GameState.End:
                break;
        }
    }
    #endregion

    #region Update

    /// <summary>
    /// 战斗阶段
    /// 1. 根据攻击进度条与角色当前状态展示ControlUI
    /// 2. progress>=100则判断战斗是否结束
    /// 3. 判断角色是否与怪物碰撞
    /// 4. 判断角色是否死亡
    /// </summary>
    private void Update()
    {
        
		// Common hero update first, then the state's own work, then input.
		if (m_hero)
		{
			m_hero.myUpdate ();
		}
		switch (m_gameState)
		{
            case GameState.Start:
                break;
			case GameState.Parkour:
				if (m_hero)
				{
				m_hero.UpdateParkour();
				}
				// In Parkour the map advances only while isStopMap is false; in Fight it always
				// advances while a map manager exists.
				if(theMapManager && !isStopMap)
				theMapManager.myUpdate();

                break;
			case GameState.Fight:
                m_hero.UpdateFight();

                if (theMapManager)
				theMapManager.myUpdate();

                break;
			case GameState.Pause:
				break;
			case GameState.End:
				break;
		}


        // Input is polled every frame whatever the state.
        GlobalInput();
    }

	private void 	GlobalInput ()
	{
		// Escape during a run pauses only if the role is not dead, the game is not already paused
		// and no UI covers the screen, so Escape never resumes; in Start or End state it asks
		// EgamePay to exit instead.
		if(Input.GetKeyDown(KeyCode.Escape) && !isExitting){

			if(m_gameState != GameState.End && m_gameState != GameState.Start)
			{
				CDebug.Log.Message("application pause");
				//2016.1.8修改：添加触发条件，主角死亡时，禁止暂停
				if(MarsSingelton<GameInfo>.Instance.role.m_System.GetCharacterState() != ControlCharacterState.Dead
					&& MarsSingelton<GameInfo>.Instance.role.m_System.GetCharacterState() != ControlCharacterState.Fight_Dead
					&& m_gameState != GameState.Pause
					&& !MarsSingelton<UIManager>.Instance.isUICover)
				{
					ChangeGameState();
				}
			}
			else {
				isExitting = true;
				MarsSingelton<EgamePay>.Instance.ExitGame();
				
			}
		}
		if(Input.GetKeyDown(KeyCode.E)){
			MarsSingelton<DataManager>.Instance.UpgradePetLevel(4);
		}
    }
	/// <summary>
	/// Uses the same guards as the Escape path, so it only pauses: a game already in Pause fails
	/// the state check.
	/// </summary>
	void OnApplicationPause()
	{
		if(m_gameState != GameState.End && m_gameState != GameState.Start && m_gameState != GameState.Pause
			&& !MarsSingelton<UIManager>.Instance.isUICover)
		{
			CDebug.Log.Message("application pause");

			//2016.1.8修改：添加触发条件，主角死亡时，禁止暂停
			if(MarsSingelton<GameInfo>.Instance.role.m_System.GetCharacterState() != ControlCharacterState.Dead
				&& MarsSingelton<GameInfo>.Instance.role.m_System.GetCharacterState() != ControlCharacterState.Fight_Dead)
			{
					ChangeGameState();
			}
		}
	}

	public void QuitExitMenu()
	{
		isExitting = false;
	}

	#endregion

	#region LateUpdate

	/// <summary>
	/// 相机的位置放到角色的后方
	/// </summary>
	void 	LateUpdate ()
	{
		// Camera follow runs after all Update calls so it sees this frame's character position.
		if (MarsSingelton<CameraController>.Instance) {
			MarsSingelton<CameraController>.Instance.myLateUpdate();
		}
	}

	#endregion
	#endregion

    /// <summary>
    /// 实例化角色
    /// 包括机器人和骑士
    /// </summary>
    private void InitCharacter()
    {
        Transform orignalCollider = null;
		Transform orignalLower =null;
        // Clones the character template at the original point with no rotation.
        characterTransform = Instantiate(characterTemp, characterOriPoint.position, Quaternion.identity) as Transform;
		if (characterTransform != null) {
			// Children are looked up by name; a missing ColliderCenter or Player gives null, which
			// is passed on to RegisterRole as is.
			orignalCollider = characterTransform.FindChild("ColliderCenter");
			m_hero = characterTransform.GetComponent<CharacterSystem>();
			orignalLower = characterTransform.FindChild("Player");
			MarsSingelton<GameInfo>.Instance.RegisterRole(characterTransform,orignalCollider,colliderRadius,orignalLower);
		}
        if (m_hero != null)
        {
            // The three points are handed over before myStart runs.
            m_hero.SetPoints(characterOriPoint, characterParkourPoint, characterFightPoint);
            m_hero.myStart();
        }
    }

    /// <summary>
    /// 销毁角色
    /// </summary>
    private void DestroyCharacter()
    {
        MarsSingelton<GameInfo>.Instance.ReleaseRole();
    }

    /// <summary>
    /// 改变游戏的状态
    /// </summary>
    /// <param name="state"></param>
    public void SetGameState(GameState state)
    {
        m_gameState = state;
    }


    /// <summary>
    /// 停止地图生成器
    /// </summary>
    public void PauseMap() {
        if (theMapManager != null)
        {
            // Saves the current speed before setting it to zero, so ResumeMap restores exactly
            // what was read here.
            speedBeforePause = theMapManager.GetMapSpeed();
            theMapManager.ChangeSpeedTo(0f);
            MarsSingelton<TimeManager>.Instance.PauseTiming();
        }
    }



    public void ResumeMap() {
        // Skipped while the role's state is Dead, which leaves the map at zero speed and timing
        // paused.
        if (theMapManager != null && MarsSingelton<GameInfo>.Instance.role.m_System.ctrlCharacterState!= ControlCharacterState.Dead)
        {
            theMapManager.ChangeSpeedTo(speedBeforePause);
            MarsSingelton<TimeManager>.Instance.ResumeTiming();
        }
    }
	/// <summary>
	/// 获取游戏当前状态
	/// </summary>
	/// <returns></returns>
	public GameState GetGameState()
	{
	    return	m_gameState;
	}
	
	/// <summary>
	/// 游戏是否处于可控状态
	/// </summary>
	/// <value></value>
	public bool Controllable
	{
		get{
			return m_controlled;
		}
		set{
			m_controlled = value;
		}
	}
	
	/// <summary>
	/// 禁止所有角色活动
	/// </summary>
	public void	BanControl()
	{
		Controllable = false;
	}
	
	/// <summary>
	/// 允许所有角色活动
	/// </summary>
	public void AllowControl()
	{
		Controllable = true;
	}
	
	/// <summary>
	/// 禁止水平方向活动
	/// </summary>
	public void	BanHorizontalMove()
	{
		CanMoveHorizontal = false;
	}
	
	/// <summary>
	/// 允许水平方向活动
	/// </summary>
	public void AllowHorizontalMove()
	{
		CanMoveHorizontal = true;
	}
	
	/// <summary>
	/// 禁止纵向方向活动
	/// </summary>
	
	public void BanVerticalMove()
	{
		CanMoveVertical = false;
	}
	
	/// <summary>
	/// 允许纵向方向活动
	/// </summary>
	public void AllowVerticalMove()
	{
		CanMoveVertical = true;
	}
	
	/// <summary>
	/// 进入游戏
	/// </summary>
	public void BeginGame()
	{
		m_gameState = GameState.Parkour;
	}

    /// <summary>
    /// 记录游戏切换进入暂停之前的状态
    /// </summary>
    private GameState curretnState;

    /// <summary>
    /// 切换游戏状态
    /// </summary>
    public void ChangeGameState() {
        // The isPause flag, not m_gameState, decides whether this call pauses or resumes.
        if (!isPause)
        {
            PauseGame();
        }
        else {
            ResumeGame();
        }
    }
    public void PauseGame()
    {
		// 暂停loop clip
		MarsSingelton<AudioManager>.Instance.PauseLoopClip ();

        // Remembers the state being left so ResumeGame can return to Parkour or Fight.
        curretnState = GetGameState();
        m_gameState = GameState.Pause;
        PauseMap();
        MarsSingelton<TimeManager>.Instance.Pause();  
        MarsSingelton<UIManager>.Instance.OpenPauseMenu();
        // 暂停时进行内存回收
        isPause = true;
        // Forces a collection and waits for finalizers while play is halted, so any hitch falls
        // inside the pause.
        System.GC.Collect();
        System.GC.WaitForPendingFinalizers();
    }
    bool isPause = false;
	/// <summary>
	/// 角色复活调用
	/// </summary>
    public void ResumeGame()
    {
		// 继续loop clip
		MarsSingelton<AudioManager>.Instance.ResumeLoopClip();

        // Restores the state saved by PauseGame; calling this without an earlier pause restores
        // the default of curretnState.
        m_gameState = curretnState;
        ResumeMap();
        MarsSingelton<TimeManager>.Instance.Resume();
        //激活UI
        MarsSingelton<UIManager>.Instance.Resume();
        isPause = false;
    }

	/// <summary>
	/// 初始化游戏数据
	/// </summary>
	public void InitGameData(int _dataIndex)
	{
		MarsSingelton<DataManager>.Instance.InitAllData (_dataIndex);
    }

    public void InitSpawnPool()
    {
		if(MarsSingelton<MapAssetPool>.Instance)
		{
			MarsSingelton<MapAssetPool>.Instance.myStart();
		}
    }

    public void InitGameConfigSetting()
    {
        // The level is always reset to 0 and the achievement set for that level selected;
        // isDataInited then makes Quit show the exit menu rather than quitting.
        globalData.GameLevel = 0;

        gameAchievement = new GameAchievement();
        gameAchievement.SelectLevelAchievement(globalData.GameLevel);
        isDataInited = true;
    }

    public  void BeginStartGame() {
        MarsSingelton<AudioManager>.Instance.StopMusic();

        MarsSingelton<DataManager>.Instance.CheckIsLease();

        (MarsSingelton<UIManager>.Instance.mainController as CMainController).MainScene.SetActive(false);
		// The map pool starts after a one second delay through C_Invoke.
		C_Invoke(new C_Task(InitMapSpawnPool),1f);
		isFirstBoss = true;
    }

	private void	InitMapSpawnPool()
	{
		// Clearing the callback first leaves InitPoolFinished as its only handler, so handlers
		// from an earlier start do not fire again.
		MarsSingelton<MapAssetPool>.Instance.OnInitFinished = null;
		MarsSingelton<MapAssetPool>.Instance.OnInitFinished += InitPoolFinished;
		InitSpawnPool ();
	}

	private void	InitPoolFinished()
	{
		StartGame();
		// The loading screen lifts half a second after StartGame.
		C_Invoke(new C_Task(LoadingOut), 0.5f);
	}

    public  void LoadingOut()
    {
        MarsSingelton<UIManager>.Instance.LoadingOut(null);
        MarsSingelton<UIManager>.Instance.OpenGameMenu();
        // Each score and holy initializer is a delegate that may be unset, so each is called only
        // when assigned.
        if (MarsSingelton<UIManager>.Instance.InitScore != null)
        {
            MarsSingelton<UIManager>.Instance.InitScore();
        }
        if (MarsSingelton<UIManager>.Instance.InitHoly != null)
        {
            MarsSingelton<UIManager>.Instance.InitHoly();
        }
    }

    public void SwitchMirror() {
        mirrorMask.SetActive(!mirrorMask.active);
    }

    internal void Quit()
    {
        CDebug.Log.Message("is data inited " + isDataInited);
        // Quits at once if data was never initialised or the gift was bought; otherwise the exit
        // menu is shown.
        if (!isDataInited || MarsSingelton<DataManager>.Instance.HasBoughtGift)
        {
            Application.Quit();
        }
        else
        {
            MarsSingelton<UIManager>.Instance.OpenExitMenu();
        }
    }

    public void ChargeBossPackage() {
    
        // The flag is set at once and cleared by DoChargeBossPackage when no offer is made; the
        // decision itself runs after 0.6 seconds.
        MarsSingelton<UIManager>.Instance.isBossPackage = true;
        C_Invoke(DoChargeBossPackage, 0.6f);
    }

    private void DoChargeBossPackage() {
        int package = -1;
         bool conver2True= false;
         // No offer before the store guide; the first boss after that always offers; later bosses
         // offer with chance (GameLevel + 1) × 10 percent, e.g. level 2 needs a roll below 30,
         // level 9 and up always offers.
         if (GUIDEInfo.HasStoreGuide == false) { 
           conver2True=false;
         }
         else if(isFirstBoss == true){
           conver2True = true;
           isFirstBoss = false;
         }
         else {
             int randomNumber = UnityEngine.Random.Range(0, 100);
             if (randomNumber < (globalData.GameLevel + 1) * 10) {
                 conver2True = true;
             }
         } 


         if (conver2True) {
             // Levels 0–2 give package 0, levels 3–5 package 1, and 6 and above package 2, e.g.
             // level 4 gives package 1.
             if (globalData.GameLevel < 3) {
                 package = 0;
            } else if (globalData.GameLevel < 6) {
                 package = 1;
            }
             else{
                 package = 2;
            }
             MarsSingelton<UIManager>.Instance.Trans2CardMenu(package);
        }
        else
        {
            MarsSingelton<UIManager>.Instance.isBossPackage = false;
        }
    }
}
