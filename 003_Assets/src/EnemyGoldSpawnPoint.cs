/*
 * Bursts several gold copies out of one position. SpawnGolds stores the template, count, position
 * and parent, then starts a coroutine. The coroutine spawns one gold per frame with a random
 * upward impulse and a spin, then destroys this spawner's GameObject.
 */
using UnityEngine;
using System.Collections;

public class EnemyGoldSpawnPoint : MarsBehaviour {
	
	Transform tmpGold;
	int goldCount = 0;
	Vector3 spawnPos;
	Transform goldParent;
	
	float curtime = 3f;	
	float maxX = 9f;
	float minY = 8f;
	float maxY = 13.12f;
	float maxRot = 600.0f;
	
	public void SpawnGolds(Transform _tmpTrans, int _count, Vector3 _pos , Transform _parent){
		tmpGold = _tmpTrans;
		goldCount = _count;
		spawnPos = _pos;
		goldParent = _parent;
		
		this.StartCoroutine("SpawnAwards" , _tmpTrans);
	}
	
	IEnumerator SpawnAwards(Transform tmpAward ){
		int i=0;
		while( i < goldCount){
			
			Transform gold = CTransform.Instantiate(tmpAward , spawnPos , Quaternion.identity );
			
			gold.parent = goldParent;
			
			Vector2 theDir = new Vector2(Random.Range(-maxX, maxX), Random.Range(minY, maxY)); 
			
			gold.rigidbody2D.AddForce(new Vector2(Random.Range(-maxX, maxX), Random.Range(minY, maxY)),ForceMode2D.Impulse);
			
			gold.rigidbody2D.angularVelocity = GetAngularVelocity(theDir);

			yield return null;
			i++;
		}
		
		Destroy(gameObject);
	}
	
	float GetAngularVelocity(Vector2 dir){
		float res=0.0f;
		
		// dir.y is drawn from 8 to 13.12, so the division never hits zero. For (4.5, 9) the spin
		// is 0.5 * 600 = 300, and the largest magnitude is 9 / 8 * 600 = 675.
		res = dir.x/dir.y*maxRot;
	
		return res;
    }
}
