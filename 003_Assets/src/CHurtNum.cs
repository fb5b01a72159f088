/*
 * Shows a number as a row of pooled digit sprites that follows a world point on screen. DrawNumber
 * runs the whole path: it picks one prefab per digit, spawns each under numParent, then starts a
 * coroutine that re-places the row every frame until DestroySelf stops it.
 */
using UnityEngine;
using System.Collections;

public class CHurtNum : MarsBehaviour
{
	public Transform[] tempNums;
	public float interval;
	public int hurtNum;
	public Transform numParent;
	public Animator theAnim;

	private Transform myTransform;
	private string tmpString;
	private int tmpFlag;
	private int tmpNumber;
	private Transform tmpTrans;
	private Transform[] tmpNumbers;
	private Transform point;
	private Vector3 pos;
	private Vector3 pos1;

	void Start(){
		myTransform = transform;
		theAnim.Play("healthNum");
	}
	
	public void DestroySelf(){
		StopAllCoroutines();
		Destroy(gameObject);
	}

	public void DrawNumber(int _number, Transform _point){
		point = _point;
		hurtNum = _number;
		GetFormattedNumbers(hurtNum);
		DrawNumbers();	
		StartCoroutine(AdjustPosition());
	}

	IEnumerator AdjustPosition(){
		myTransform = transform;
		while (true) {
			if (point != null) {
				pos = UnityEngine.Camera.main.WorldToScreenPoint (point.position);
				// Projects the world point to screen pixels with the main camera, then back into
				// the UI camera's world space so the UI row sits over it.
				pos1 = UICamera.currentCamera.ScreenToWorldPoint (pos);
				pos1.z = 0;
				myTransform.position = pos1;
				// The 40 units are added in local space, so the number appears above the point.
				myTransform.localPosition += (Vector3.up) * 40f;
			}
			yield return null;
		}
	}

	void DrawNumbers(){
		for(int i=0;i<tmpNumbers.Length;i++){
			DrawOneNum(i);
		}
	}

	void DrawOneNum(int _index){
		tmpTrans = CTransform.Instantiate(MarsSingelton<GameManager>.Instance.spawnPool,tmpNumbers[_index],Vector3.zero,Quaternion.identity);
		tmpTrans.parent = numParent;
		tmpTrans.localScale = new Vector3(1,1,1);
		tmpTrans.localPosition = new Vector3(interval * _index,0,0);
		// Overwrites the prefab entry with the spawned instance, so ClearNumbers despawns
		// instances.
		tmpNumbers[_index] = tmpTrans;
	}
	
	void ClearNumbers(){
		for(int i=0;i<tmpNumbers.Length;i++){
			if(tmpNumbers[i] != null)
				CTransform.Despawn(tmpNumbers[i]);
		}
		tmpNumbers = null;
	}
	
	Transform[] GetFormattedNumbers(int theNum){
		// For 305 the loop divides to 30, 3, 0, so tmpFlag is 3, and the digits '3', '0', '5'
		// select tempNums[3], tempNums[0] and tempNums[5].
		if (theNum != 0) {
			tmpNumber = theNum;
			while (tmpNumber > 0) {
				tmpNumber = tmpNumber / 10;
				tmpFlag++;
			}
			tmpNumbers = new Transform[tmpFlag];
			
			tmpNumber = theNum;
			tmpString = theNum.ToString ();
			for (int i = 0; i < tmpFlag; i++) {
				// Each digit character is used as an index, so tempNums needs a prefab at every
				// index 0 to 9.
				tmpNumber = int.Parse (tmpString [i].ToString ());
				tmpNumbers [i] = tempNums [tmpNumber];
			}
		}
		else {
			// Zero gets its own branch because the division loop would count no digits for it.
			tmpFlag = 1;
			tmpNumbers = new Transform[1];
			tmpNumbers[0] = tempNums[0];
		}
		return tmpNumbers;
	}
}
