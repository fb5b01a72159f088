/*
 * Spawns one randomly chosen trap from the pool when this point moves into the 0 to 20 x range,
 * and despawns it once x drops below 0. This happens only when trapLevel matches the current game
 * level. OnEnable repeats that level check and removes any leftover death effect, and FixedUpdate
 * then runs spawn before despawn. Spawned traps get a back reference and are registered with
 * GameInfo. KillTrap replaces the trap with a death effect and plays a sound.
 */
using UnityEngine;
using PathologicalGames;
using System.Collections.Generic;

public class TrapSpawnManager : MarsBehaviour {
	
	public TrapLevel trapLevel;
	public int OrderInLayer = -3;
	/// <summary>
	/// When set, patrolDistance and patrolSpeed are copied into the spawned trap before its Init is
	/// called.
	/// </summary>
	[HideInInspector]
	public bool isEdited;
	[HideInInspector]
	public float patrolDistance;
	[HideInInspector]
	public float patrolSpeed;
	
	private SpawnPool spawnPool;
	private Transform trap;
	private Transform deathObj;
	private Transform curDeathObj;
	private tkTrap theTkTrap;
	private int indexOfTrap;
	private bool isTableInit;
	/// <summary>
	/// True from spawning until this point passes below x 0, which keeps a second trap from
	/// spawning in the same pass.
	/// </summary>
	private bool isSpawn;
	private bool isInit;
	private Transform myTransform;
	private TrapLevel currentLevel;
	private float currentTime;
	[System.Serializable]
	public class TrapInfo
	{
		public Type type;

	}

	public List<TrapInfo> traps = new List<TrapInfo>();

	private AudioClip sfx_trapdead;
	// Use this for initialization
	
	void OnEnable () {
		// Cleared first so FixedUpdate does nothing when the level check fails.
		isInit = false;
		if(curDeathObj != null)
		{
			curDeathObj.Despawn();
		}
		if(ChargeLevel())
		{
			spawnPool = MarsSingelton<GameManager>.Instance.spawnPool;
			myTransform = this.transform;
			
			if(deathObj == null)
			{
				deathObj = MarsSingelton<GameObjList>.Instance.GetTrapDeathObj();
			}
			
			
			
			isSpawn = false;
			isInit = true;
			
			
			if(sfx_trapdead == null)
			{
				sfx_trapdead = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxTrap/Trap_Death");
			}
		}
	}

	private bool ChargeLevel()
	{
		int level = MarsSingelton<GameManager>.Instance.globalData.GameLevel;
		// Endless mode counts as level 6, so only Level_6 managers spawn there.
		if(MarsSingelton<GameInfo>.Instance.IsEndLess)
			level = 6;
		// Each value matches the level of the same number; for example, Level_3 spawns only when
		// GameLevel is 3.
		switch(trapLevel)
		{
		case TrapLevel.Level_0:
			if(level == 0)
				return true;
			break;
		case TrapLevel.Level_1:
			if(level == 1)
				return true;
			break;
		case TrapLevel.Level_2:
			if(level == 2)
				return true;
			break;
		case TrapLevel.Level_3:
			if(level == 3)
				return true;
			break;
		case TrapLevel.Level_4:
			if(level == 4)
				return true;
			break;
		case TrapLevel.Level_5:
			if(level == 5)
				return true;
			break;
		case TrapLevel.Level_6:
			if(level == 6)
				return true;
			break;
		case TrapLevel.Level_7:
			if(level == 7)
				return true;
			break;
		}
		return false;
	}
	// Update is called once per frame
	void FixedUpdate () {
		if(isInit)
		{
			SpawnAction();
			DespawnAction();
		}
	}
	
	
	private void SpawnAction()
	{
		if(myTransform.position.x <= 20.0f)
		{
			if(myTransform.position.x >= 0 && !isSpawn)
			{
				// The int overload of Random.Range excludes its upper bound, so indices 0 to
				// Count-1 can be picked.
				indexOfTrap = Random.Range(0, traps.Count);
				trap = spawnPool.Spawn(GetTrapTrans(traps[indexOfTrap].type), myTransform.position, Quaternion.identity, myTransform);
				if(trap != null)
				{
					trap.renderer.sortingOrder = OrderInLayer;
					trap.GetComponent<tkTrap>().parentManager = this;
					if(isEdited)
					{
						theTkTrap = trap.GetComponent<tkTrap>();
						theTkTrap.patrolDistance = patrolDistance;
						theTkTrap.patrolSpeed = patrolSpeed;
						theTkTrap.Init();
					}
					MarsSingelton<GameInfo>.Instance.RegisterTrap(trap, this);
				}
				// Set even if the pool returned null, so a failed spawn is not retried until the
				// next pass.
				isSpawn = true;
			}
		}
	}

	/// <summary>
	/// Returns the first template in GameObjList.TrapTemps whose trapType matches, or null if none
	/// does.
	/// </summary>
	public Transform GetTrapTrans(Type traptype)
	{
		for(int i = 0; i < MarsSingelton<GameObjList>.Instance.TrapTemps.Length; i ++)
		{
			if(traptype == MarsSingelton<GameObjList>.Instance.TrapTemps[i].trapType)
				return MarsSingelton<GameObjList>.Instance.TrapTemps[i].tempTrap;
		}

		return null;
	}
	
	
	private void DespawnAction()
	{
		// The flags reset even when the trap was already killed, which rearms spawning for the
		// next time x enters 0 to 20.
		if(myTransform.position.x < 0.0f && isSpawn)
		{
			if(trap != null && MarsSingelton<GameManager>.Instance.spawnPool.IsSpawned(trap))
			{
				MarsSingelton<GameInfo>.Instance.RemoveTrap(trap);
				Despawn();
			}
			isSpawn = false;
			isTableInit = false;
		}
	}
	
	/// <summary>
	/// The death effect must spawn before Despawn, because it reads trap.position and Despawn sets
	/// trap to null.
	/// </summary>
	public void KillTrap()
	{
		SpawnDeathObj();
		Despawn();
		MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_trapdead);
	}
	
	public enum TrapLevel
	{
		Level_0,
		Level_1,
		Level_2,
		Level_3,
		Level_4,
		Level_5,
		Level_6,
		Level_7
	}

	public enum Type
	{
		Vampire_2,
		Vampire_3,
		Vampire_4,
		Coffin,
		Throns,
		Spider,
		FlyDeath_Black,
		FlyDeath_Red,
		Fat,
		Shirum_Red,
		Shirum_Green,
		Shirum_Purple,
		Shirum_Blue,
		Youling_Red,
		Youling_Purple,
		Mirror,
		Jack,
		Mummy_Yellow,
		Mummy_Purple,
		Mummy_Blue,
		Vampire_Wine,
		Ball
	}
	
	
	private void SpawnDeathObj()
	{
		curDeathObj = CTransform.Instantiate(MarsSingelton<GameManager>.Instance.spawnPool, deathObj, trap.position, Quaternion.identity);
		curDeathObj.parent = myTransform;
	}

	public void Despawn()
	{
		CTransform.Despawn(trap);
		trap = null;
	}
}
