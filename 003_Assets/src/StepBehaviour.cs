/*
 * Moves this object vertically like a weighted spring when a trigger collider enters and exits.
 * Entering starts the motion from the role's horizontal speed. Exiting adds an upward kick and
 * lowers the mass. Landing integrates the motion each frame until a travel limit or the start
 * height is reached.
 */
using UnityEngine;

public class StepBehaviour : MarsBehaviour {

	private float F;

	private float distance;
	
	private float a;
	private float v;
	
	private float K = 80;
	
	private float m = 1;
	
	private float G = 9.8f;
	
	private Transform myTransform ;
	
	private float OriY;

	public bool isLanding;

	private float upOriSpeed = 1.0f;

	private bool isBegin; 

	private bool isEnd;
	
	private float lCanzhao; 
	
	private float l;

		
	void OnEnable(){
		myTransform = transform;
		isLanding = false;
		isBegin = false;
		OriY = myTransform.localPosition.y;
	}


	void Update (){
		Landing();
	}

	void OnTriggerEnter2D (Collider2D other) {
		BeginLanding(MarsSingelton<GameInfo>.Instance.role.m_System.motor.GetHorizontalSpeed(),1f);
	}

	void OnTriggerExit2D (Collider2D other) {
		EndLanding();
	}
	
	
	public void BeginLanding(float _v,float _m){
		if(isBegin == false){
			isLanding = true; 
			isBegin = true;
			v = _v / 10f;
			a = 0;
			l = 0;
			distance = 0;
			m = _m;
			lCanzhao = m/K;
		}
	}
	
	public void EndLanding(){
		if(isEnd == false){
			isLanding = true;
			isEnd = true;
			m = 0.5f;
			v += upOriSpeed; 
			a = 0;
		}
	}
	public void Landing(){
		if(isLanding == true){
			// The spring force pulls distance back to 0 on top of gravity. With K 80 and m 1,
			// lCanzhao is 0.0125, so the enter phase stops after 0.25 of travel. The exit phase,
			// counting the same l, ends by 0.5.
			F = -K*distance;
			a = -G + F / m;
			v += a*Time.deltaTime;
			CTransform.MoveLocalY(myTransform,v*Time.deltaTime);
			distance += v*Time.deltaTime;
			l += Mathf.Abs(v*Time.deltaTime);
			if(isEnd == false && l >= 20 * lCanzhao){
				isLanding = false;
			}
			if((isEnd == true && l >= 40 * lCanzhao) || myTransform.localPosition.y >= OriY){
				CTransform.SetLocalY(myTransform,OriY);
				isLanding = false;
				isBegin = false;
				isEnd = false;
			}
		}
	}
}
