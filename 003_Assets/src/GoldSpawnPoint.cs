/*
 * Lays out pooled gold pickups under this transform when SpawnAction is called, one per frame,
 * either in a straight line or along a parabola. Each gold is registered in GameInfo's shared gold
 * list and in this point's own goldList, and DespawnAll or DespawnGold undo both. Each enable
 * recomputes the curve and returns the previous activation's golds to the RoadPool pool.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using PathologicalGames;

public class GoldSpawnPoint : MarsBehaviour {
	
	public Transform GoldObj;
	public int count = 10;
	public float interval = 1;
	public float maxHeight = 4;
	public ArrangementType type  = ArrangementType.Straight;
	public List<Transform> goldList;
	public bool isChaos=false;
	public float xOffset{get;set;}
	public float yOffset{get;set;}
	public float angle{get;set;}
	public int OrderInLayer;
	/// <summary>
	/// 数据相关
	/// </summary>
	private float a,b,y;
	
	Transform gold;
	private Transform myTransform;
	private SpawnPool spawnPool;
	private bool isSpawn=false;
	public enum ArrangementType {
		Straight,Parabola,
	}
	void OnEnable () {
		myTransform = transform;
		// These give y = a*x*x + b*x, which is 0 at x = 0 and at x = interval*(count-1). With
		// count 10, interval 1 and maxHeight 4: a = -4/81 and b = 4/9, and the apex at x = 4.5 is
		// y = 1. count must be at least 2, since count-1 is a divisor.
		a = -maxHeight/interval/interval/(count-1)/(count-1);
		b = -a*interval*(count-1);
		spawnPool = PoolManager.Pools["RoadPool"];
		// This runs before the new list is made, so golds left from the last activation are
		// despawned, not lost.
		DespawnAll();
		goldList = new List<Transform>();
	}
	void OnDisable(){
		isSpawn = false;
	}
	
	public void SpawnAction(){
		switch(type) {
		case ArrangementType.Straight:
			StartCoroutine(StraightArrange());
			break;
		case ArrangementType.Parabola:
			StartCoroutine(ParabolaArrange());
			break;
		default :
			break;
		}
		isSpawn = true;
	}
	
	public void DespawnAll(){
		if(goldList == null){
			return;
		}
		if(goldList.Count <= 0){
			return;
		}
		for(int i = 0; i < goldList.Count; i++) {
			MarsSingelton<GameInfo>.Instance.RemoveGold(goldList[i]);
            if (goldList[i] != null)
            {
			    spawnPool.Despawn(goldList[i]);
            }

		}
		
		goldList.Clear();
		// goldList is null after this; OnEnable creates a fresh one.
		goldList = null;
	}
	
	public void DespawnGold(Transform gold){
		CTransform.Despawn(gold);		
		MarsSingelton<GameInfo>.Instance.RemoveGold(gold);
		goldList.Remove(gold);
	}
	IEnumerator StraightArrange() {
		
		for(int i = 0; i < count; i ++ ) {
			gold = spawnPool.Spawn(GoldObj,myTransform);
			gold.localPosition = new Vector3(interval*i,0,0);
			gold.localScale = new Vector3(0.004f,0.004f,1f);
			gold.renderer.sortingOrder = OrderInLayer;
			gold.GetComponent<tkGold>().SetIsChaos(isChaos);
			if(isChaos){
				// Integer Random.Range excludes its top, so the offsets lie in -0.020 to 0.019 and
				// the angle in 0 to 29 degrees.
				xOffset = Random.Range(-20,20)/1000.0f;
				yOffset = Random.Range(-20,20)/1000.0f;
				angle = Random.Range(0,30);
                gold.Rotate(0, 0, angle);
			}
			MarsSingelton<GameInfo>.Instance.goldList.Add(gold);
			goldList.Add(gold);
			yield return null;
		}
	}
	
	IEnumerator ParabolaArrange() {
		for(int i = 0; i < count; i ++ ) {
			gold = spawnPool.Spawn(GoldObj,myTransform);
			y = a*interval*interval*i*i+b*interval*i;
			gold.localPosition = new Vector3(interval*i,y,0);
			gold.localScale = new Vector3(0.004f,0.004f,1f);
			gold.renderer.sortingOrder = OrderInLayer;
			if(isChaos){
				xOffset = Random.Range(-20,20)/1000.0f;
				yOffset = Random.Range(-20,20)/1000.0f;
				angle = Random.Range(0,30);
				gold.Rotate(0,0,angle);
			}
			MarsSingelton<GameInfo>.Instance.goldList.Add(gold);
			goldList.Add(gold);
			yield return null;
		}
	}
}
