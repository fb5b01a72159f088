/*
 * Attaches one big gem from the game manager's spawn pool to this object, at zero local offset and
 * unit scale, on the first frame its x lies in (0, 15]. It despawns the gem once x is at or below
 * -1.
 */
using UnityEngine;
using PathologicalGames;

public class BigGoldSpawanPoint : MonoBehaviour {

	private Transform gemTrans;
	
	private Transform myTransform ;
	private bool isInit = false;
	
	void OnEnable(){
		isInit = false;
		myTransform = transform;
	}
	
	void Update () {
		
		if(!isInit){
			if(myTransform.position.x <= 15 ){ 
				if(myTransform.position.x > 0){
				    gemTrans = CTransform.Instantiate(MarsSingelton<GameManager>.Instance.spawnPool, MarsSingelton<GameObjList>.Instance.TempBigGem );
					gemTrans.parent = myTransform;

					gemTrans.localPosition= Vector3.zero;
					gemTrans.localScale = Vector3.one;
					isInit = true;
				}
			}
		}
		else{
			if(gemTrans != null && myTransform.position.x <= -1 ){
				CTransform.Despawn(gemTrans);
				gemTrans = null;
				// isInit stays true after the despawn, so no second gem appears until OnEnable
				// resets it.
				isInit = true;
			}
		}
	}
}
