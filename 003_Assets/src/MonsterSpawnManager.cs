/*
 * In the Fight state, each enable despawns this object's children and picks one monster prefab at
 * random. The next Update spawns it from the game manager's pool at this position, as a child;
 * disabling during Fight despawns it.
 */
using UnityEngine;

public class MonsterSpawnManager : MarsBehaviour {
	
	private Transform m_Monster;
	
	private Transform myTransform;
	private int indexOfMonster;
	private bool isInit;
	
	public Transform[] monsters;
		
	// Use this for initialization
	void OnEnable () {
		if(MarsSingelton<GameManager>.Instance.GetGameState() == GameState.Fight){
			myTransform = transform;
			if(myTransform.childCount > 0){
				for(int a=0;a<myTransform.childCount;a++){	
					CTransform.Despawn(myTransform.GetChild(a));
				}
			}
			indexOfMonster = Random.Range(0,monsters.Length);
			isInit = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// myTransform is set only by an OnEnable during Fight, so nothing spawns before that has
		// happened. monsters must not be empty.
		if(!isInit && myTransform != null && MarsSingelton<GameManager>.Instance.spawnPool != null){
			m_Monster = CTransform.Instantiate(MarsSingelton<GameManager>.Instance.spawnPool,monsters[indexOfMonster],myTransform.position,Quaternion.identity,myTransform);	
			m_Monster.localScale = Vector3.one;
			m_Monster.GetChild(0).renderer.sortingOrder = -9;
			isInit = true;
		}
	}
	
	void OnDisable(){
		if(MarsSingelton<GameManager>.Instance.GetGameState() == GameState.Fight && m_Monster != null){
			CTransform.Despawn(m_Monster);
		}
	}
}
