/*
 * Scrolls the level's map sections each frame and schedules which section comes next. myUpdate
 * slides the active map in m_Maps left until it sits at the origin, then moves and updates it,
 * while older maps in m_GCMaps keep scrolling away; when the active map ends and m_TargetMaps
 * still holds types, SetUpNextMap swaps in the next one. ManageMap compares TimeManager's game
 * time with a per-type duration, GoToNextMap walks the DataManager map-ID lists, and the
 * Map*TransEvent methods turn the chosen next type into a queue of transition maps. Multicast
 * handlers (MapEvent, ControlEvent, TransEvent, MapSpeedEvent) carry per-frame work that detaches
 * itself once its condition holds. Init must run before myUpdate does anything, and EndMap undoes
 * it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MapSpawnManager : MarsBehaviour
{
	/// <summary>
	/// Inspector entry pairing a map type with its map asset and features; InitMap indexes these by
	/// m_Type, so a type listed twice in L_Maps makes Dictionary.Add throw.
	/// </summary>
	[Serializable]
	public class CTypeToMap
	{
		public CMapType m_Type;

		public Map m_Map;

		public CMapFeatures m_Features;
	}

	public delegate void MapHandler();

	public delegate void MapControlHandler(bool isBanControl);

	private delegate void MapSpeedHandler();

	/// <summary>
	/// Set at the end of Init and cleared by EndMap; while false myUpdate returns at once.
	/// </summary>
	private bool m_IsInit;

	/// <summary>
	/// Scroll speed multiplier: ChangeSpeedTo sets it only while canChangeSpeed is true, mounting
	/// sets 1.5 or 1 directly, and SlowDown decays it to 0.
	/// </summary>
	private float m_currentSpeedTimes;

	/// <summary>
	/// Raised every frame the active map has reached x &lt;= 0; the Make* handlers attach here and
	/// remove themselves once the queue and map counts show the transition finished.
	/// </summary>
	public MapHandler MapEvent;

	/// <summary>
	/// Raised every frame after map movement; handlers here wait for a condition such as an empty
	/// queue and then unsubscribe.
	/// </summary>
	public MapHandler TransEvent;

	/// <summary>
	/// Raised every frame with m_isBanControl while the active map object exists; ControlUpdate is
	/// its handler until the transition settles.
	/// </summary>
	public MapControlHandler ControlEvent;

	/// <summary>
	/// Multiplier times GameRecord's GameSpeed, recomputed each frame in myUpdate.
	/// </summary>
	private float m_mapSpeed;

	/// <summary>
	/// Game time at which GoToNextMap is triggered for the current map; float.MaxValue for fight
	/// and boss types so they never time out.
	/// </summary>
	private float m_currentMapTime;

	/// <summary>
	/// Type chosen by GoToNextMap and not yet applied; CMapType.NULL means nothing is pending.
	/// </summary>
	private CMapType m_nextMapType;

	private CMapType m_currentMapType;

	/// <summary>
	/// Gate for ManageMap, set by StartManageMap and ResumeManageMap, cleared by PauseManageMap.
	/// </summary>
	private bool m_isManageMap;

	/// <summary>
	/// Set by the *ToStore transitions so ChargeReadyToFight shows the parkour-to-fight label once.
	/// </summary>
	private bool m_isReadyToFight;

	/// <summary>
	/// Makes ControlUpdate ban input on every frame of a transition.
	/// </summary>
	private bool m_isBanControl;

	/// <summary>
	/// Decides whether ControlUpdate gives input back when the transition settles.
	/// </summary>
	private bool m_isAllowControl;

	/// <summary>
	/// Index 0 is the active map; a second entry exists only inside SetUpNextMap.
	/// </summary>
	public List<CGameMap> m_Maps = new List<CGameMap>();

	/// <summary>
	/// Previous maps still scrolling off; cleared when the active map has AutoClearPreviousMaps, or
	/// by EndMap.
	/// </summary>
	public List<CGameMap> m_GCMaps = new List<CGameMap>();

	[Header("Game Maps")]
	public List<CTypeToMap> L_Maps = new List<CTypeToMap>();

	/// <summary>
	/// Built from L_Maps by InitMap; every lookup below uses the indexer, so a type missing from
	/// L_Maps throws KeyNotFoundException.
	/// </summary>
	public Dictionary<CMapType, CTypeToMap> D_Type2Map = new Dictionary<CMapType, CTypeToMap>();

	/// <summary>
	/// FIFO of map types to switch through; each time the active map ends, SetUpNextMap takes index
	/// 0.
	/// </summary>
	private List<CMapType> m_TargetMaps = new List<CMapType>();

	/// <summary>
	/// Map-set level: 8 in endless mode, 0 for GameLevel 7, otherwise GameLevel; level 0 shortens
	/// map times to 30%.
	/// </summary>
	private int currentMapLevel = 0;

	/// <summary>
	/// How many times currentMapList has been played through; compared against DataManager's
	/// GetMapTimes.
	/// </summary>
	private int currentMapTimes = 0;

	/// <summary>
	/// Map IDs played in order; SetNextMapTypeByID turns each into a map type.
	/// </summary>
	private List<int> currentMapList;

	private int currentMapIndex = 0;

	/// <summary>
	/// True while playing the end list that follows the required repeats.
	/// </summary>
	private bool isMapSetEnd = false;

	/// <summary>
	/// ID of the regular map currently scheduled; 5 makes ManageMap start the store-to-fight
	/// transition.
	/// </summary>
	private int currentMapID;

	private bool isInitMapDictionary = false;

	private string nextMusic;

	private bool canChangeSpeed = true;

	/// <summary>
	/// Per-frame speed handler; SlowDown attaches here.
	/// </summary>
	private MapSpeedHandler MapSpeedEvent;

	/// <summary>
	/// Tracks whether this class stopped TimeManager, so StopTiming and RestartTiming each forward
	/// one call per stop.
	/// </summary>
	private bool isStop = false;

	public MapEndHandler OnMapEnd;

	public delegate void MapEndHandler();

	/// <summary>
	/// Not a Unity message, so it runs only when invoked. Requires m_Maps to hold at least one map,
	/// which Init provides.
	/// </summary>
	public void myUpdate()
	{
		if (!m_IsInit)
		{
			return;
		}
		if (m_Maps[0] != null)
		{
			m_mapSpeed = m_currentSpeedTimes * MarsSingelton<GameRecord>.Instance.GameSpeed;
			// Asks the active map to head toward its end while a switch is queued.
			if (m_TargetMaps.Count > 0)
			{
				m_Maps[0].TransToNext();
			}
			if (m_Maps[0].m_MapObject != null)
			{
				if (ControlEvent != null)
				{
					ControlEvent(m_isBanControl);
				}
				for (int i = 0; i < m_GCMaps.Count; i++)
				{
					m_GCMaps[i].Update();
					// Old maps move at the same current map speed as the active one.
					m_GCMaps[i].MoveAway(m_mapSpeed);
				}
				// The new map enters from the right and is pushed left by the layer-1 speed until
				// x reaches 0; e.g. if LayerSpeed[1] were 5, with m_mapSpeed 2 and deltaTime 0.02
				// it moves 0.2 units per frame.
				if (m_Maps[0].m_MapObject.position.x > 0f)
				{
					m_Maps[0].m_MapObject.position += new Vector3(-1f * Contant.LayerSpeed[1] * m_mapSpeed * Time.deltaTime, 0f, 0f);
				}
				else
				{
					if (MapEvent != null)
					{
						MapEvent();
					}
					if (m_Maps[0].AutoClearPreviousMaps && m_GCMaps.Count > 0)
					{
						for (int j = 0; j < m_GCMaps.Count; j++)
						{
							m_GCMaps[j].DestroyAll();
						}
						m_GCMaps.Clear();
					}
					// Snapping to exactly zero is what lets ControlUpdate test position.x == 0f.
					m_Maps[0].m_MapObject.position = Vector3.zero;
					m_Maps[0].Move(m_mapSpeed);
					m_Maps[0].Update();
				}
			}
			// The next queued type is swapped in only after the map reports its end.
			if (m_Maps[0].m_isEnd && m_TargetMaps.Count > 0)
			{
				SetUpNextMap();
			}
		}
		if (MapSpeedEvent != null)
		{
			MapSpeedEvent();
		}
		if (TransEvent != null)
		{
			TransEvent();
		}
		// Scheduling runs last, after this frame's movement and handlers.
		ManageMap();
	}

	/// <summary>
	/// Tears down the run: stops the timer, clears every map and queue, resets the level counters
	/// and drops the four internal handlers; OnMapEnd keeps its subscribers. Init must run again
	/// before myUpdate does anything.
	/// </summary>
	public void EndMap()
	{
		StopTiming();
		for (int i = 0; i < m_GCMaps.Count; i++)
		{
			m_GCMaps[i].ClearMap();
		}
		for (int j = 0; j < m_Maps.Count; j++)
		{
			m_Maps[j].ClearMap();
		}
		m_Maps.Clear();
		m_GCMaps.Clear();
		m_TargetMaps.Clear();
		D_Type2Map.Clear();
		currentMapList.Clear();
		currentMapLevel = 0;
		currentMapIndex = 0;
		currentMapTimes = 0;
		currentMapID = 1;
		isMapSetEnd = false;
		ControlEvent = null;
		MapEvent = null;
		TransEvent = null;
		MapSpeedEvent = null;
		m_IsInit = false;
	}

	/// <summary>
	/// Order matters: the dictionary must exist before the starting Map_FIGHT_T03 map and the
	/// queued types are created, and ControlUpdate is attached before m_IsInit lets myUpdate raise
	/// ControlEvent.
	/// </summary>
	public void Init()
	{
		if (MarsSingelton<GameInfo>.Instance.IsEndLess)
		{
			currentMapLevel = 8;
		}
		else if (MarsSingelton<GameManager>.Instance.globalData.GameLevel == 7)
		{
			currentMapLevel = 0;
		}
		else
		{
			currentMapLevel = MarsSingelton<GameManager>.Instance.globalData.GameLevel;
		}
		currentMapIndex = 0;
		currentMapTimes = 0;
		isMapSetEnd = false;
		currentMapList = GetMapSetList(currentMapLevel);
		InitMap();
		CGameMap item = new CGameMap(CMapType.Map_FIGHT_T03, D_Type2Map[CMapType.Map_FIGHT_T03].m_Map, D_Type2Map[CMapType.Map_FIGHT_T03].m_Features);
		m_Maps.Add(item);
		m_Maps[0].Init();
		MarsSingelton<GameCenter>.Instance.BanInputControl();
		m_isBanControl = false;
		m_isAllowControl = true;
		ControlEvent = (MapControlHandler)Delegate.Combine(ControlEvent, new MapControlHandler(ControlUpdate));
		// Queues the transition into the first map of the list.
		InitFirstMap();
		m_IsInit = true;
		StartTiming();
		// Set to 1 here and to 2 at the end through ChangeSpeedTo, which applies only while speed
		// changes are allowed; ControlUpdate drops it back to 1 once the entry transition settles.
		m_currentSpeedTimes = 1f;
		m_isReadyToFight = false;
		SetCurMapTime(m_currentMapType);
		StartManageMap();
		MarsSingelton<GameCenter>.Instance.MapInitDone();
		ChangeSpeedTo(2f);
	}

	/// <summary>
	/// Handles only IDs 1 and 3; any other first ID queues nothing and leaves m_currentMapType and
	/// currentMapID unchanged.
	/// </summary>
	private void InitFirstMap()
	{
		switch (currentMapList[0])
		{
		case 1:
			TIntoInside();
			m_currentMapType = CMapType.Map_IN;
			SetCurMapTime(m_currentMapType);
			currentMapID = 1;
			break;
		case 3:
			TIntoNightOutside();
			m_currentMapType = CMapType.Map_NightOutSide;
			SetCurMapTime(m_currentMapType);
			currentMapID = 3;
			break;
		}
	}

	/// <summary>
	/// Queues transition T01 then the inside map; TOutsideToInsideA and TNightToInsideA reuse it
	/// after their own exit map.
	/// </summary>
	private void TIntoInside()
	{
		m_TargetMaps.Add(CMapType.Map_FIGHT_T01);
		m_TargetMaps.Add(CMapType.Map_IN);
	}

	private void TIntoNightOutside()
	{
		m_TargetMaps.Add(CMapType.Map_FIGHT_T01);
		m_TargetMaps.Add(CMapType.Map_NightOutSide);
	}

	/// <summary>
	/// Clears and refills D_Type2Map from L_Maps and attaches MakeInside, which detaches once no
	/// switch is pending and one map remains.
	/// </summary>
	private void InitMap()
	{
		D_Type2Map.Clear();
		MapEvent = (MapHandler)Delegate.Combine(MapEvent, new MapHandler(MakeInside));
		for (int i = 0; i < L_Maps.Count; i++)
		{
			CGameMap item = new CGameMap(L_Maps[i].m_Type, L_Maps[i].m_Map, L_Maps[i].m_Features);
			D_Type2Map.Add(L_Maps[i].m_Type, L_Maps[i]);
		}
	}

	/// <summary>
	/// Appends the first queued type as m_Maps[1], starts it at the end of layer 1 of the old map
	/// so the two join, parks the old map in m_GCMaps and removes it, leaving m_Maps with one entry
	/// again.
	/// </summary>
	private void SetUpNextMap()
	{
		TransToMap(m_TargetMaps[0]);
		m_TargetMaps.RemoveAt(0);
		m_GCMaps.Add(m_Maps[0]);
		m_Maps[1].InitAt(m_Maps[0].GetLayerEndAt(1));
		m_Maps.RemoveAt(0);
	}

	/// <summary>
	/// Resets the control flags before running the transition so a transition that bans control
	/// overrides them, then attaches ControlUpdate to hand control back when the queue drains.
	/// </summary>
	public void TransToNextMap(MapHandler mapEvent)
	{
		m_isBanControl = false;
		m_isAllowControl = true;
		mapEvent();
		ControlEvent = (MapControlHandler)Delegate.Combine(ControlEvent, new MapControlHandler(ControlUpdate));
	}

	/// <summary>
	/// Throws if _type is not in D_Type2Map.
	/// </summary>
	public void TransToMap(CMapType _type)
	{
		CGameMap item = new CGameMap(_type, D_Type2Map[_type].m_Map, D_Type2Map[_type].m_Features);
		m_Maps.Add(item);
	}

	/// <summary>
	/// With one queued type left it sets up the fight; when the queue is empty it switches to fight
	/// style and detaches. Delegate.Remove with a new delegate works because delegates compare by
	/// target and method.
	/// </summary>
	private void MakeStore()
	{
		if (m_TargetMaps.Count == 1 && m_Maps.Count == 1)
		{
			MarsSingelton<GameCenter>.Instance.SetUpGameFight();
		}
		if (m_TargetMaps.Count == 0 && m_Maps.Count == 1)
		{
			MarsSingelton<GameCenter>.Instance.RunIntoFightStyle();
			MapEvent = (MapHandler)Delegate.Remove(MapEvent, new MapHandler(MakeStore));
		}
	}

	/// <summary>
	/// RunOut is called every frame until arrival; arrival lowers the camera offset to 1 and shows
	/// the normal fight label for Map_FIGHT or the boss label for any other current type.
	/// </summary>
	private void MakeFight()
	{
		MarsSingelton<GameCenter>.Instance.RunOut();
		if (m_TargetMaps.Count == 0 && m_Maps.Count == 1)
		{
			MarsSingelton<CameraController>.Instance.heightoffset = 1f;
			MarsSingelton<GameCenter>.Instance.RunIntoFightStyle();
			if (m_currentMapType == CMapType.Map_FIGHT)
			{
				MarsSingelton<UIManager>.Instance.BeginFightLabelInEvent();
			}
			else
			{
				MarsSingelton<UIManager>.Instance.BeginBossFightLabelInEvent();
			}
			MapEvent = (MapHandler)Delegate.Remove(MapEvent, new MapHandler(MakeFight));
		}
	}

	/// <summary>
	/// Fires its setup one step earlier than MakeFight, while one queued type remains, and raises
	/// the camera offset to 3.
	/// </summary>
	private void MakeParkour()
	{
		MarsSingelton<GameCenter>.Instance.RunOut();
		if (m_TargetMaps.Count == 1 && m_Maps.Count == 1)
		{
			MarsSingelton<CameraController>.Instance.heightoffset = 3f;
			MarsSingelton<GameCenter>.Instance.SetUpGameParkour();
			MapEvent = (MapHandler)Delegate.Remove(MapEvent, new MapHandler(MakeParkour));
		}
	}

	/// <summary>
	/// MakeOutside, MakeNight and MakeInside only wait; each detaches once the counts match.
	/// </summary>
	private void MakeOutside()
	{
		if (m_TargetMaps.Count == 1 && m_Maps.Count == 1)
		{
			MapEvent = (MapHandler)Delegate.Remove(MapEvent, new MapHandler(MakeOutside));
		}
	}

	private void MakeNight()
	{
		if (m_TargetMaps.Count == 0 && m_Maps.Count == 1)
		{
			MapEvent = (MapHandler)Delegate.Remove(MapEvent, new MapHandler(MakeNight));
		}
	}

	private void MakeInside()
	{
		if (m_TargetMaps.Count == 0 && m_Maps.Count == 1)
		{
			MapEvent = (MapHandler)Delegate.Remove(MapEvent, new MapHandler(MakeInside));
		}
	}

	/// <summary>
	/// Clears enemies, dead objects and enemy gold, stops AI, sets the role to Fight_Run and queues
	/// T01 then Map_FIGHT with control banned; MakeFight finishes the switch.
	/// </summary>
	public void TStoreToFight()
	{
		MarsSingelton<GameInfo>.Instance.ClearDeadObjs();
		MarsSingelton<GameInfo>.Instance.RemoveAllEnemyGold();
		MarsSingelton<GameCenter>.Instance.ClearEnemy();
		MarsSingelton<GameCenter>.Instance.ClearBoss();
		ChangeSpeedTo(2f);
		MarsSingelton<GameInfo>.Instance.StopEnemyAI();
		MarsSingelton<GameInfo>.Instance.role.m_System.SetCharacterState(ControlCharacterState.Fight_Run);
		m_TargetMaps.Add(CMapType.Map_FIGHT_T01);
		m_TargetMaps.Add(CMapType.Map_FIGHT);
		m_isBanControl = true;
		m_isAllowControl = false;
		nextMusic = "BGMusic/BG_Map_Fight";
		MapEvent = (MapHandler)Delegate.Combine(MapEvent, new MapHandler(MakeFight));
	}

	/// <summary>
	/// Degula goes through Map_BossTransition2, the other two bosses through Map_BossTransition.
	/// Any other type queues nothing but still attaches MakeFight.
	/// </summary>
	public void TFightToBoss(CMapType bossType)
	{
		MarsSingelton<GameInfo>.Instance.ClearDeadObjs();
		MarsSingelton<GameInfo>.Instance.RemoveAllEnemyGold();
		MarsSingelton<GameCenter>.Instance.ClearEnemy();
		MarsSingelton<GameCenter>.Instance.ClearBoss();
		MarsSingelton<GameInfo>.Instance.role.m_System.SetCharacterState(ControlCharacterState.Fight_Run);
		switch (bossType)
		{
		case CMapType.Map_Boss_Degula:
			nextMusic = "BGMusic/BG_Map_Degula";
			m_TargetMaps.Add(CMapType.Map_BossTransition2);
			m_TargetMaps.Add(CMapType.Map_Boss_Degula);
			break;
		case CMapType.Map_Boss_Duyan:
			nextMusic = "BGMusic/BG_Map_Duyan";
			m_TargetMaps.Add(CMapType.Map_BossTransition);
			m_TargetMaps.Add(CMapType.Map_Boss_Duyan);
			break;
		case CMapType.Map_Boss_Wuyao:
			nextMusic = "BGMusic/BG_Map_Wuyao";
			m_TargetMaps.Add(CMapType.Map_BossTransition);
			m_TargetMaps.Add(CMapType.Map_Boss_Wuyao);
			break;
		}
		m_isBanControl = true;
		m_isAllowControl = false;
		MapEvent = (MapHandler)Delegate.Combine(MapEvent, new MapHandler(MakeFight));
	}

	/// <summary>
	/// Leaves m_isAllowControl as TransToNextMap set it, so input can return after arrival.
	/// </summary>
	public void TFightToInside()
	{
		m_TargetMaps.Add(CMapType.Map_FIGHT_T01);
		m_TargetMaps.Add(CMapType.Map_IN);
		m_isBanControl = true;
		MarsSingelton<UIManager>.Instance.OutoAllGameUI();
		MapEvent = (MapHandler)Delegate.Combine(MapEvent, new MapHandler(MakeParkour));
	}

	/// <summary>
	/// Reaches inside B by entering inside A and, once the queue is empty, appending inside B's
	/// segments to the active map through TFightToInsideAToInsideB.
	/// </summary>
	private void TFightToInsideB()
	{
		m_TargetMaps.Add(CMapType.Map_FIGHT_T01);
		m_TargetMaps.Add(CMapType.Map_IN);
		m_isBanControl = true;
		MarsSingelton<UIManager>.Instance.OutoAllGameUI();
		MapEvent = (MapHandler)Delegate.Combine(MapEvent, new MapHandler(MakeParkour));
		TransEvent = (MapHandler)Delegate.Combine(TransEvent, new MapHandler(TFightToInsideAToInsideB));
	}

	private void TFightToInsideAToInsideB()
	{
		if (m_TargetMaps.Count == 0)
		{
			TInsideAToInsideB();
			TransEvent = (MapHandler)Delegate.Remove(TransEvent, new MapHandler(TFightToInsideAToInsideB));
		}
	}

	public void TFightToOutside()
	{
		m_TargetMaps.Add(CMapType.Map_FIGHT_T01);
		m_TargetMaps.Add(CMapType.Map_OUT);
		m_isBanControl = true;
		MarsSingelton<UIManager>.Instance.OutoAllGameUI();
		MapEvent = (MapHandler)Delegate.Combine(MapEvent, new MapHandler(MakeParkour));
		MapEvent = (MapHandler)Delegate.Combine(MapEvent, new MapHandler(MakeOutside));
	}

	public void TFightToNight()
	{
		m_TargetMaps.Add(CMapType.Map_FIGHT_T01);
		m_TargetMaps.Add(CMapType.Map_NightOutSide);
		m_isBanControl = true;
		MarsSingelton<UIManager>.Instance.OutoAllGameUI();
		MapEvent = (MapHandler)Delegate.Combine(MapEvent, new MapHandler(MakeParkour));
		MapEvent = (MapHandler)Delegate.Combine(MapEvent, new MapHandler(MakeNight));
	}

	/// <summary>
	/// Refuses and logs if a switch is still queued, so this transition does not stack on an
	/// unfinished one.
	/// </summary>
	public void TInsideToStore()
	{
		if (m_TargetMaps.Count > 0)
		{
			Debug.LogError("target maps has not been clear, target maps count : " + m_TargetMaps.Count);
			return;
		}
		// Four steps: the exit for the current map, Map_Fight_T04, T01, then the store.
		// TInsideBToStore, TOutSideToStore and TNightToStore follow the same pattern with their
		// own exit map.
		m_TargetMaps.Add(CMapType.Map_INSIDE_T_STORE);
		m_TargetMaps.Add(CMapType.Map_Fight_T04);
		m_TargetMaps.Add(CMapType.Map_FIGHT_T01);
		m_TargetMaps.Add(CMapType.Map_STORE);
		m_isReadyToFight = true;
		m_isAllowControl = false;
		MapEvent = (MapHandler)Delegate.Combine(MapEvent, new MapHandler(MakeStore));
	}

	public void TInsideAToOutside()
	{
		m_TargetMaps.Add(CMapType.Map_INSIDE_T_STORE);
		m_TargetMaps.Add(CMapType.Map_FIGHT_T01);
		m_TargetMaps.Add(CMapType.Map_OUT);
		MapEvent = (MapHandler)Delegate.Combine(MapEvent, new MapHandler(MakeOutside));
	}

	/// <summary>
	/// Queues no map switch: it appends the IN_T and IN02 segments to the active map, so the change
	/// happens inside the same CGameMap.
	/// </summary>
	public void TInsideAToInsideB()
	{
		m_Maps[0].AddMap(D_Type2Map[CMapType.Map_IN_T]);
		m_Maps[0].AddMap(D_Type2Map[CMapType.Map_IN02]);
	}

	public void TInsideAToNight()
	{
		m_TargetMaps.Add(CMapType.Map_INSIDE_T_STORE);
		m_TargetMaps.Add(CMapType.Map_FIGHT_T01);
		m_TargetMaps.Add(CMapType.Map_NightOutSide);
		MapEvent = (MapHandler)Delegate.Combine(MapEvent, new MapHandler(MakeNight));
	}

	public void TInsideBToOutSide()
	{
		m_TargetMaps.Add(CMapType.Map_INSIDE2_T);
		m_TargetMaps.Add(CMapType.Map_FIGHT_T01);
		m_TargetMaps.Add(CMapType.Map_OUT);
		MapEvent = (MapHandler)Delegate.Combine(MapEvent, new MapHandler(MakeOutside));
	}

	/// <summary>
	/// Waits until the active map has no layers left, then runs the A-to-outside transition.
	/// </summary>
	private void InsideBToInsideAToOutside()
	{
		if (m_Maps[0].GetLayerNumIsZero())
		{
			TransToNextMap(TInsideAToOutside);
			TransEvent = (MapHandler)Delegate.Remove(TransEvent, new MapHandler(InsideBToInsideAToOutside));
		}
	}

	public void TInsideBToNight()
	{
		m_TargetMaps.Add(CMapType.Map_INSIDE2_T);
		m_TargetMaps.Add(CMapType.Map_FIGHT_T01);
		m_TargetMaps.Add(CMapType.Map_NightOutSide);
		MapEvent = (MapHandler)Delegate.Combine(MapEvent, new MapHandler(MakeNight));
	}

	/// <summary>
	/// Same wait on an empty layer list, then queues the route to night.
	/// </summary>
	private void InsideBToInsideAToNight()
	{
		if (m_Maps[0].GetLayerNumIsZero())
		{
			TInsideAToNight();
			TransEvent = (MapHandler)Delegate.Remove(TransEvent, new MapHandler(InsideBToInsideAToNight));
		}
	}

	/// <summary>
	/// Reverse of TInsideAToInsideB, appending IN_T2 and IN to the active map.
	/// </summary>
	public void TInsideBToInsideA()
	{
		m_Maps[0].AddMap(D_Type2Map[CMapType.Map_IN_T2]);
		m_Maps[0].AddMap(D_Type2Map[CMapType.Map_IN]);
	}

	private void TInsideBToStore()
	{
		m_TargetMaps.Add(CMapType.Map_INSIDE2_T);
		m_TargetMaps.Add(CMapType.Map_Fight_T04);
		m_TargetMaps.Add(CMapType.Map_FIGHT_T01);
		m_TargetMaps.Add(CMapType.Map_STORE);
		m_isReadyToFight = true;
		m_isAllowControl = false;
		MapEvent = (MapHandler)Delegate.Combine(MapEvent, new MapHandler(MakeStore));
	}

	/// <summary>
	/// Same wait on an empty layer list, then starts the store route.
	/// </summary>
	private void InsideBToInsideAToStore()
	{
		if (m_Maps[0].GetLayerNumIsZero())
		{
			TransToNextMap(TInsideToStore);
			TransEvent = (MapHandler)Delegate.Remove(TransEvent, new MapHandler(InsideBToInsideAToStore));
		}
	}

	/// <summary>
	/// Queues the outside exit, then T01 and Map_IN.
	/// </summary>
	public void TOutsideToInsideA()
	{
		m_TargetMaps.Add(CMapType.Map_OUT_T_IN);
		TIntoInside();
	}

	/// <summary>
	/// Enters inside A first, then appends B's segments once the queue empties.
	/// </summary>
	public void TOutsideToInsideB()
	{
		TOutsideToInsideA();
		TransEvent = (MapHandler)Delegate.Combine(TransEvent, new MapHandler(OutsideToInsideAToInsideB));
	}

	public void TOutsideToNight()
	{
		m_TargetMaps.Add(CMapType.Map_OUT_T_IN);
		m_TargetMaps.Add(CMapType.Map_FIGHT_T01);
		m_TargetMaps.Add(CMapType.Map_NightOutSide);
		MapEvent = (MapHandler)Delegate.Combine(MapEvent, new MapHandler(MakeNight));
	}

	private void OutsideToInsideAToInsideB()
	{
		if (m_TargetMaps.Count == 0)
		{
			TInsideAToInsideB();
			TransEvent = (MapHandler)Delegate.Remove(TransEvent, new MapHandler(OutsideToInsideAToInsideB));
		}
	}

	private void TOutSideToStore()
	{
		m_TargetMaps.Add(CMapType.Map_OUT_T_IN);
		m_TargetMaps.Add(CMapType.Map_Fight_T04);
		m_TargetMaps.Add(CMapType.Map_FIGHT_T01);
		m_TargetMaps.Add(CMapType.Map_STORE);
		m_isReadyToFight = true;
		m_isAllowControl = false;
		MapEvent = (MapHandler)Delegate.Combine(MapEvent, new MapHandler(MakeStore));
	}

	public void TNightToInsideA()
	{
		m_TargetMaps.Add(CMapType.Map_NightOutSide_T);
		TIntoInside();
	}

	public void TNightToInsideB()
	{
		TNightToInsideA();
		TransEvent = (MapHandler)Delegate.Combine(TransEvent, new MapHandler(NightToInsideAToInsideB));
	}

	private void NightToInsideAToInsideB()
	{
		if (m_TargetMaps.Count == 0)
		{
			TInsideAToInsideB();
			TransEvent = (MapHandler)Delegate.Remove(TransEvent, new MapHandler(NightToInsideAToInsideB));
		}
	}

	public void TNightToOutside()
	{
		m_TargetMaps.Add(CMapType.Map_NightOutSide_T);
		m_TargetMaps.Add(CMapType.Map_FIGHT_T01);
		m_TargetMaps.Add(CMapType.Map_OUT);
		MapEvent = (MapHandler)Delegate.Combine(MapEvent, new MapHandler(MakeOutside));
	}

	public void TNightToStore()
	{
		m_TargetMaps.Add(CMapType.Map_NightOutSide_T);
		m_TargetMaps.Add(CMapType.Map_Fight_T04);
		m_TargetMaps.Add(CMapType.Map_FIGHT_T01);
		m_TargetMaps.Add(CMapType.Map_STORE);
		m_isReadyToFight = true;
		m_isAllowControl = false;
		MapEvent = (MapHandler)Delegate.Combine(MapEvent, new MapHandler(MakeStore));
	}

	/// <summary>
	/// Layer by index on the active map; CoverInsideLayers and DiscoverInsideLayers need at least
	/// five layers.
	/// </summary>
	private Transform GetLayerObj(int index)
	{
		return m_Maps[0].m_GameLayers[index].LayerObject;
	}

	public void CoverInsideLayers()
	{
		GetLayerObj(3).gameObject.SetActive(false);
		GetLayerObj(4).gameObject.SetActive(false);
	}

	public void DiscoverInsideLayers()
	{
		GetLayerObj(3).gameObject.SetActive(true);
		GetLayerObj(4).gameObject.SetActive(true);
	}

	/// <summary>
	/// The active map gets the direction and multiplier; old maps get only the multiplier.
	/// </summary>
	public void Move(Vector3 _direction)
	{
		if (m_Maps.Count > 0)
		{
			m_Maps[0].Move(_direction, m_currentSpeedTimes);
		}
		for (int i = 0; i < m_GCMaps.Count; i++)
		{
			m_GCMaps[i].Move(m_currentSpeedTimes);
		}
	}

	/// <summary>
	/// Forces speed 2 and then bans further ChangeSpeedTo calls until ControlUpdate calls
	/// AllowSpeedChange; banning first would ignore the 2. Fires OnMapEnd, then the
	/// parkour-to-fight label only when a *ToStore transition set m_isReadyToFight, clearing it so
	/// it shows once.
	/// </summary>
	public void ChargeReadyToFight()
	{
		if (currentMapLevel == 0)
		{
			MarsSingelton<PlatformController>.Instance.ReleaseStaticPlatform();
		}
		MarsSingelton<GameCenter>.Instance.BanInputControl();
		ChangeSpeedTo(2f);
		BanSpeedChange();
		if (OnMapEnd != null)
		{
			OnMapEnd();
		}
		if (MarsSingelton<UIManager>.Instance.ParkourToFightLabelInEvent != null && m_isReadyToFight)
		{
			MarsSingelton<UIManager>.Instance.ParkourToFightLabelInEvent();
			MarsSingelton<UIManager>.Instance.OutoAllGameUI();
			m_isReadyToFight = false;
		}
	}

	/// <summary>
	/// Runs every frame through ControlEvent while a transition is in progress, keeping the role
	/// running. Once no switch is queued and the active map sits exactly at x 0, it shows the UI
	/// for the game state, gives input back only if m_isAllowControl and the parkour guide flag are
	/// set, resets speed to 1 and detaches.
	/// </summary>
	public void ControlUpdate(bool isBanControl)
	{
		if (isBanControl)
		{
			MarsSingelton<GameCenter>.Instance.BanInputControl();
		}
		MarsSingelton<GameInfo>.Instance.role.m_System.RunWhenTransMap();
		if (m_TargetMaps.Count == 0 && m_Maps[0].m_MapObject.position.x == 0f)
		{
			switch (MarsSingelton<GameManager>.Instance.GetGameState())
			{
			case GameState.Parkour:
				MarsSingelton<UIManager>.Instance.IntoParkourUI();
				break;
			case GameState.Fight:
				MarsSingelton<UIManager>.Instance.IntoFightUI();
				break;
			}
			if (m_isAllowControl && GUIDEInfo.HasParkourGuide)
			{
				MarsSingelton<GameCenter>.Instance.AllowInputControl();
			}
			AllowSpeedChange();
			ChangeSpeedTo(1f);
			ControlEvent = (MapControlHandler)Delegate.Remove(ControlEvent, new MapControlHandler(ControlUpdate));
		}
	}

	/// <summary>
	/// Mounting sets the multiplier directly, bypassing canChangeSpeed.
	/// </summary>
	internal void RideOnMounting()
	{
		m_currentSpeedTimes = 1.5f;
	}

	internal void OffMounting()
	{
		m_currentSpeedTimes = 1f;
	}

	public void BanSpeedChange()
	{
		canChangeSpeed = false;
	}

	public void AllowSpeedChange()
	{
		canChangeSpeed = true;
	}

	/// <summary>
	/// Ignored while BanSpeedChange is in force.
	/// </summary>
	public void ChangeSpeedTo(float speedTimes)
	{
		if (canChangeSpeed)
		{
			m_currentSpeedTimes = speedTimes;
		}
	}

	public void SlowDownMap()
	{
		MapSpeedEvent = (MapSpeedHandler)Delegate.Combine(MapSpeedEvent, new MapSpeedHandler(SlowDown));
	}

	/// <summary>
	/// Lerp with t = deltaTime multiplies the speed by (1 - deltaTime) each frame, e.g. 2 at
	/// deltaTime 0.02 becomes 1.96; from 2 it falls below 0.1 after about 3 seconds, then snaps to
	/// 0 and detaches.
	/// </summary>
	private void SlowDown()
	{
		if (m_currentSpeedTimes > 0f)
		{
			m_currentSpeedTimes = Mathf.Lerp(m_currentSpeedTimes, 0f, 1f * Time.deltaTime);
		}
		if (m_currentSpeedTimes <= 0.1f)
		{
			m_currentSpeedTimes = 0f;
			MapSpeedEvent = (MapSpeedHandler)Delegate.Remove(MapSpeedEvent, new MapSpeedHandler(SlowDown));
		}
	}

	private void StartTiming()
	{
		MarsSingelton<TimeManager>.Instance.StartTiming();
	}

	/// <summary>
	/// Resumes TimeManager only if this class stopped it.
	/// </summary>
	public void RestartTiming()
	{
		if (isStop)
		{
			MarsSingelton<TimeManager>.Instance.RestartTiming();
			isStop = false;
		}
	}

	public void StopTiming()
	{
		if (!isStop)
		{
			MarsSingelton<TimeManager>.Instance.StopTiming();
			isStop = true;
		}
	}

	private float GetGameTime()
	{
		return MarsSingelton<TimeManager>.Instance.GetGameTime();
	}

	private bool GetIsTiming()
	{
		return MarsSingelton<TimeManager>.Instance.GetIsTiming();
	}

	/// <summary>
	/// A pending next type is applied only after GoToNextMap has stopped the timer, and the timer
	/// restarts once the active map has no layers and nothing is queued, so one switch completes
	/// before the next is picked.
	/// </summary>
	private void ManageMap()
	{
		if (!m_isManageMap)
		{
			return;
		}
		if (m_Maps[0].GetLayerNumIsZero() && m_TargetMaps.Count <= 0)
		{
			RestartTiming();
			// Map ID 5 is the fight: the current map transitions to the store and scheduling
			// pauses until ResumeManageMap.
			if (currentMapID == 5 && m_Maps[0].GetLayerNumIsZero() && m_TargetMaps.Count <= 0)
			{
				TransToFight();
				PauseManageMap();
			}
		}
		// Endless mode never advances by time.
		if (GetGameTime() >= m_currentMapTime && !MarsSingelton<GameInfo>.Instance.IsEndLess)
		{
			GoToNextMap();
		}
		if (!GetIsTiming() && m_nextMapType != CMapType.NULL)
		{
			switch (m_currentMapType)
			{
			case CMapType.Map_IN:
				MapInTransEvent();
				break;
			case CMapType.Map_IN02:
				MapInTwoTransEvent();
				break;
			case CMapType.Map_OUT:
				MapOutTransEvent();
				break;
			case CMapType.Map_NightOutSide:
				MapNightTransEvent();
				break;
			case CMapType.Map_FIGHT:
				MapFightTransEvent();
				break;
			}
			// A fight target is not made current here; TransToFight still needs the outgoing map
			// type when the layers run out.
			if (m_nextMapType != CMapType.Map_FIGHT)
			{
				m_currentMapType = m_nextMapType;
			}
			SetNextMapType(CMapType.NULL);
		}
	}

	private int GetMapTimeCount(int _level)
	{
		return MarsSingelton<DataManager>.Instance.GetMapTimes(_level);
	}

	private List<int> GetMapSetList(int _level)
	{
		return MarsSingelton<DataManager>.Instance.GetMapList(_level);
	}

	private int GetMapSetCount()
	{
		return MarsSingelton<DataManager>.Instance.GetMapSetCount();
	}

	/// <summary>
	/// Copies DataManager's end list into a new list.
	/// </summary>
	private List<int> GetEndMapList(int _level)
	{
		List<int> list = new List<int>();
		for (int i = 0; i < MarsSingelton<DataManager>.Instance.GetEndMapList(_level).Count; i++)
		{
			int item = MarsSingelton<DataManager>.Instance.GetEndMapList(_level)[i];
			list.Add(item);
		}
		return list;
	}

	private void GoToEndMapList()
	{
		currentMapList = GetEndMapList(currentMapLevel);
		currentMapIndex = 0;
	}

	/// <summary>
	/// Only level 7 advances (to 8, if DataManager has more than eight sets); every other level
	/// replays its own list.
	/// </summary>
	private void GoToNextMapList()
	{
		if (currentMapLevel < GetMapSetCount() - 1 && currentMapLevel == 7)
		{
			currentMapLevel++;
		}
		currentMapList = GetMapSetList(currentMapLevel);
		currentMapIndex = 0;
	}

	/// <summary>
	/// Each list plays GetMapTimeCount times, then the end list once, then GoToNextMapList. Example
	/// with list [1,4,5] and 2 repeats: starting from ID 1, calls yield 4,5,1,4,5, then the end
	/// list from its first ID.
	/// </summary>
	private void GoToNextMap()
	{
		StopTiming();
		currentMapIndex++;
		// In the end phase only the type is set; currentMapID keeps the last regular ID.
		if (isMapSetEnd)
		{
			if (currentMapIndex >= currentMapList.Count)
			{
				isMapSetEnd = false;
				GoToNextMapList();
			}
			else
			{
				SetNextMapTypeByID(currentMapList[currentMapIndex]);
			}
		}
		// Also runs right after the end phase finishes, so the new list's first ID is read here.
		if (!isMapSetEnd)
		{
			if (currentMapIndex >= currentMapList.Count)
			{
				currentMapTimes++;
				if (currentMapTimes >= GetMapTimeCount(currentMapLevel))
				{
					currentMapTimes = 0;
					isMapSetEnd = true;
					GoToEndMapList();
				}
				else
				{
					currentMapIndex = 0;
					currentMapList = GetMapSetList(currentMapLevel);
				}
			}
			currentMapID = currentMapList[currentMapIndex];
			SetNextMapTypeByID(currentMapID);
		}
	}

	/// <summary>
	/// ID 6 picks Duyan or Wuyao with equal chance (Range(0,2) returns 0 or 1); unknown IDs leave
	/// m_nextMapType as it was. The map time is then set for the next type.
	/// </summary>
	private void SetNextMapTypeByID(int _ID)
	{
		switch (_ID)
		{
		case 1:
			SetNextMapType(CMapType.Map_IN);
			break;
		case 2:
			SetNextMapType(CMapType.Map_IN02);
			break;
		case 3:
			SetNextMapType(CMapType.Map_NightOutSide);
			break;
		case 4:
			SetNextMapType(CMapType.Map_OUT);
			break;
		case 5:
			SetNextMapType(CMapType.Map_FIGHT);
			break;
		case 6:
			if (UnityEngine.Random.Range(0, 2) == 0)
			{
				SetNextMapType(CMapType.Map_Boss_Duyan);
			}
			else
			{
				SetNextMapType(CMapType.Map_Boss_Wuyao);
			}
			break;
		case 7:
			SetNextMapType(CMapType.Map_Boss_Degula);
			break;
		case 8:
			SetNextMapType(CMapType.Map_Boss_Wuyao);
			break;
		case 9:
			SetNextMapType(CMapType.Map_Boss_Duyan);
			break;
		}
		SetCurMapTime(m_nextMapType, false);
	}

	private void SetNextMapType(CMapType _type)
	{
		m_nextMapType = _type;
	}

	public void StartManageMap()
	{
		m_isManageMap = true;
	}

	public void PauseManageMap()
	{
		m_isManageMap = false;
		StopTiming();
	}

	/// <summary>
	/// Picks the next map with GoToNextMap, runs the fight exit transition for it, restarts the
	/// timer and only then makes it current, because MapFightTransEvent reads m_nextMapType.
	/// </summary>
	public void ResumeManageMap()
	{
		if (MarsSingelton<GameManager>.Instance.GetGameState() == GameState.Fight)
		{
			MarsSingelton<GameInfo>.Instance.role.m_System.SetCharacterDir(false);
		}
		m_isManageMap = true;
		GoToNextMap();
		if (m_nextMapType != CMapType.NULL)
		{
			MapFightTransEvent();
		}
		RestartTiming();
		m_currentMapType = m_nextMapType;
		SetNextMapType(CMapType.NULL);
	}

	/// <summary>
	/// Starts the store transition matching the current map; fight and boss types start nothing.
	/// </summary>
	private void TransToFight()
	{
		switch (m_currentMapType)
		{
		case CMapType.Map_IN:
			TransToNextMap(TInsideToStore);
			break;
		case CMapType.Map_IN02:
			TransToNextMap(TInsideBToStore);
			break;
		case CMapType.Map_OUT:
			TransToNextMap(TOutSideToStore);
			break;
		case CMapType.Map_NightOutSide:
			TransToNextMap(TNightToStore);
			break;
		}
	}

	/// <summary>
	/// Boss cases repeat by hand what TransToNextMap does, since TFightToBoss takes an argument.
	/// </summary>
	private void MapFightTransEvent()
	{
		MarsSingelton<GameInfo>.Instance.ClearDeadObjs();
		MarsSingelton<GameInfo>.Instance.RemoveAllEnemyGold();
		MarsSingelton<GameCenter>.Instance.ClearEnemy();
		MarsSingelton<GameCenter>.Instance.ClearBoss();
		ChangeSpeedTo(2f);
		switch (m_nextMapType)
		{
		case CMapType.Map_IN:
			TransToNextMap(TFightToInside);
			break;
		case CMapType.Map_IN02:
			TransToNextMap(TFightToInsideB);
			break;
		case CMapType.Map_OUT:
			TransToNextMap(TFightToOutside);
			break;
		case CMapType.Map_NightOutSide:
			TransToNextMap(TFightToNight);
			break;
		case CMapType.Map_Boss_Wuyao:
			m_isBanControl = false;
			m_isAllowControl = true;
			TFightToBoss(CMapType.Map_Boss_Wuyao);
			ControlEvent = (MapControlHandler)Delegate.Combine(ControlEvent, new MapControlHandler(ControlUpdate));
			break;
		case CMapType.Map_Boss_Duyan:
			m_isBanControl = false;
			m_isAllowControl = true;
			TFightToBoss(CMapType.Map_Boss_Duyan);
			ControlEvent = (MapControlHandler)Delegate.Combine(ControlEvent, new MapControlHandler(ControlUpdate));
			break;
		case CMapType.Map_Boss_Degula:
			m_isBanControl = false;
			m_isAllowControl = true;
			TFightToBoss(CMapType.Map_Boss_Degula);
			ControlEvent = (MapControlHandler)Delegate.Combine(ControlEvent, new MapControlHandler(ControlUpdate));
			break;
		}
	}

	/// <summary>
	/// Attaches MakeInside for every target, including staying outside.
	/// </summary>
	private void MapOutTransEvent()
	{
		MapEvent = (MapHandler)Delegate.Combine(MapEvent, new MapHandler(MakeInside));
		switch (m_nextMapType)
		{
		case CMapType.Map_IN:
			TransToNextMap(TOutsideToInsideA);
			break;
		case CMapType.Map_IN02:
			TransToNextMap(TOutsideToInsideB);
			break;
		case CMapType.Map_OUT:
			break;
		case CMapType.Map_NightOutSide:
			TransToNextMap(TOutsideToNight);
			break;
		}
	}

	/// <summary>
	/// A target equal to the current type does nothing, here and in the other Map*TransEvent
	/// methods.
	/// </summary>
	private void MapInTwoTransEvent()
	{
		switch (m_nextMapType)
		{
		case CMapType.Map_IN:
			TransToNextMap(TInsideBToInsideA);
			break;
		case CMapType.Map_IN02:
			break;
		case CMapType.Map_OUT:
			TransToNextMap(TInsideBToOutSide);
			break;
		case CMapType.Map_NightOutSide:
			TransToNextMap(TInsideBToNight);
			break;
		}
	}

	private void MapInTransEvent()
	{
		switch (m_nextMapType)
		{
		case CMapType.Map_IN:
			break;
		case CMapType.Map_IN02:
			TransToNextMap(TInsideAToInsideB);
			break;
		case CMapType.Map_OUT:
			TransToNextMap(TInsideAToOutside);
			break;
		case CMapType.Map_NightOutSide:
			TransToNextMap(TInsideAToNight);
			break;
		}
	}

	private void MapNightTransEvent()
	{
		switch (m_nextMapType)
		{
		case CMapType.Map_IN:
			TransToNextMap(TNightToInsideA);
			break;
		case CMapType.Map_IN02:
			TransToNextMap(TNightToInsideB);
			break;
		case CMapType.Map_OUT:
			TransToNextMap(TNightToOutside);
			break;
		case CMapType.Map_NightOutSide:
			break;
		}
	}

	/// <summary>
	/// Reads the duration from Contant.MapTimes, which must contain every non-fight type; level 0
	/// scales it, e.g. 100 becomes 30.
	/// </summary>
	private void SetCurMapTime(CMapType _type)
	{
		if (_type != CMapType.Map_FIGHT && _type != CMapType.Map_Boss_Degula && _type != CMapType.Map_Boss_Duyan && _type != CMapType.Map_Boss_Wuyao)
		{
			m_currentMapTime = (float)Contant.MapTimes[_type];
		}
		else
		{
			m_currentMapTime = float.MaxValue;
		}
		if (currentMapLevel == 0)
		{
			m_currentMapTime *= 0.3f;
		}
		CDebug.Log.Message("the type is " + _type + " : " + m_currentMapTime);
	}

	/// <summary>
	/// With _isRandomNight the time is a whole number from 100 to 119 (integer Range excludes its
	/// top) and skips the level-0 scaling.
	/// </summary>
	private void SetCurMapTime(CMapType _type, bool _isRandomNight)
	{
		if (_isRandomNight)
		{
			m_currentMapTime = UnityEngine.Random.Range(100, 120);
		}
		else
		{
			if (_type != CMapType.Map_FIGHT && _type != CMapType.Map_Boss_Degula && _type != CMapType.Map_Boss_Duyan && _type != CMapType.Map_Boss_Wuyao)
			{
				m_currentMapTime = (float)Contant.MapTimes[_type];
			}
			else
			{
				m_currentMapTime = float.MaxValue;
			}
			if (currentMapLevel == 0)
			{
				m_currentMapTime *= 0.3f;
			}
		}
		CDebug.Log.Message(string.Concat(_type, " : ", m_currentMapTime));
	}

	public CMapType GetNextMapType()
	{
		return m_nextMapType;
	}

	/// <summary>
	/// Returns the multiplier, not the GameSpeed-scaled m_mapSpeed.
	/// </summary>
	public float GetMapSpeed()
	{
		return m_currentSpeedTimes;
	}

	public CMapType GetCurrentMaptype()
	{
		return m_currentMapType;
	}
}
