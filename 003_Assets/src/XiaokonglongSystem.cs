/*
 * Runs a pet that repeatedly hunts traps. A CD coroutine counts down petCD, then DoSkill starts
 * ExcuteSkill, which scans GameInfo's trap list for one inside a box ahead of the pet. With
 * physics off, HandleDragonState walks the pet to attackDictance left of that trap, plays the
 * attack and kills the trap partway through. When the attack completes, the AttackEnd stage calls
 * ResetBaobao, which restarts the countdown, so the cycle repeats while the pet is in and not
 * stopped.
 */
using UnityEngine;
using System.Collections;

public class XiaokonglongSystem : PetBase {

	/// <summary>
	/// AttackEnd is transient: its entry actions immediately put the stage back to Default.
	/// </summary>
	public enum DragonState
	{
		Attack,
		AttackEnd,
		Dead,
		Default,
		Notifying
	}

	public DragonState dragonState;

	/// <summary>
	/// attackDictance is the x gap left of the trap where the pet stands; notifiedDistance and
	/// notifiedHeight size the detection box.
	/// </summary>
	public float attackDictance;
	public float notifiedDistance;
	public float notifiedHeight;
	public int totalAttackCount;
	public float speedToEnemy;

	public string attackAnim;
	public string lastAttackAnim;
	public string deadAnim;

	XiaokonglongAnimation myAnim;

	bool isNotified = false;
	bool isKilled = false;

	Transform targetTrap = null;

	/// <summary>
	/// While true, Update skips base.Update and the pet is moved only by HandleDragonState.
	/// </summary>
	bool isStopGrivaty = false;

	float currentSkillTime = 0.0f;

	AudioClip sfx_doskill;

	/// <summary>
	/// These hold the coordinates seen by the last JudgeTarget call.
	/// </summary>
	float targetXValue = 0.0f;
	float targetYValue = 0.0f;
	public override void OnEnable()
	{
		base.OnEnable();
		Init();
	}

	public override void Init()
	{
		MarsSingelton<PetManager>.Instance.RegisterGrounPet(this);

		base.Init();

		SetDragonState(XiaokonglongSystem.DragonState.Default);
		isNotified = false;
		isKilled = false;
		isStopGrivaty = false;

		myAnim = animBase as XiaokonglongAnimation;

		sfx_doskill = MarsSingelton<AudioManager>.Instance.LoadMusic(MusicPath.SFX_PET_DOSKILLS[2]);
	}

	public override void ResetBaobao()
	{
		// Ignored while isOut. Otherwise the countdown restarts from petCD, and each attack cycle
		// begins here.
		if(isOut)
		{
			return;
		}
		MakePetConfirmed();
		
		currentSkillTime = petCD;
		
		isNotified = false;
		isKilled = false;
		
		myAnim.Run();
		
		StartCoroutine("CD");
	}

	public override void ResetPet()
	{
		ResumePhysics();
		SetDragonState(XiaokonglongSystem.DragonState.Default);
		isNotified = false;
		isKilled = false;
		isStopGrivaty = false;
		base.ResetPet();
	}

	public override void MakePetOut()
	{
		StopAllCoroutines();
		myAnim.RemoveCompeleteEvent(EndAttack);
		SetDragonState(XiaokonglongSystem.DragonState.Default);
		base.MakePetOut();
	}

	public IEnumerator CD()
	{
		// The loop continues while the value is at least 0. For example, petCD 1 with a delta of
		// 0.25 yields 5 frames (1, 0.75, 0.5, 0.25, 0, ending at -0.25) before DoSkill.
		while(currentSkillTime >= 0.0f)
		{
			currentSkillTime -= MarsSingelton<TimeManager>.Instance.DeltaTime;
			yield return null;
		}
		DoSkill();
	}

	public override void Update()
	{
		if(!isStopGrivaty)
		{
			base.Update();
		}

		HandleDragonState();
	}

	public override void DoSkill()
	{
		if(isStop)
		{
			return;
		}

		if(isOut)
		{
			return;
		}
		StartCoroutine("ExcuteSkill");
	}

	void Skilling()
	{

	}

	public IEnumerator ExcuteSkill()
	{
		// Scans only in Default and only while grounded. The scan continues after a match, so when
		// several traps qualify, the last one in the list becomes targetTrap.
		while(!isNotified)
		{
			if(dragonState == DragonState.Default)
			{
				for(int i = 0; i < MarsSingelton<GameInfo>.Instance.currentTraps.Count; i++)
				{
					if(JudgeTarget(MarsSingelton<GameInfo>.Instance.currentTraps[i].trapTrans) && isGrounded)
					{
						StopCoroutine("AdjustPetPosition");
						isNotified = true;
						targetTrap = MarsSingelton<GameInfo>.Instance.currentTraps[i].trapTrans;
						SetDragonState(DragonState.Notifying);
					}
				}
			}

			yield return null;
		}
	}

	/// <summary>
	/// Example: a pet at (0, 0) with notifiedDistance 5 and notifiedHeight 2 accepts a trap at (3,
	/// 0.8) but rejects one at (3, 1.2) or at x 0.
	/// </summary>
	bool JudgeTarget(Transform _target)
	{
		targetXValue = _target.position.x;
		targetYValue = _target.position.y;
		if(targetXValue <= myTrans.position.x)
		{
			return false;
		}
		
		if(targetXValue > myTrans.position.x + notifiedDistance)
		{
			return false;
		}
		
		if(targetYValue > myTrans.position.y + notifiedHeight / 2.0f)
		{
			return false;
		}
		
		if(targetYValue < myTrans.position.y - notifiedHeight / 2.0f)
		{
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// A kinematic body is not moved by gravity or forces, leaving the approach to direct position
	/// edits.
	/// </summary>
	void StopPhysics()
	{
		isStopGrivaty = true;
		myRigidbody.isKinematic = true;
	}

	void ResumePhysics()
	{
		isStopGrivaty = false;
		myRigidbody.isKinematic = false;
	}

	void HandleDragonState()
	{
		if(isOut)
		{
			return;
		}

		switch(dragonState)
		{
		case DragonState.Notifying:
			if(targetTrap != null)
			{
				// Example: a trap at x 10 with attackDictance 2 gives a stand point of x 8. Within
				// 0.5 of it in xy, the pet snaps there and attacks.
				if(Vector2.Distance(targetTrap.position - Vector3.right * attackDictance, myTrans.position) > 0.5f)
				{
					myTrans.position += (targetTrap.position - Vector3.right * attackDictance - myTrans.position).normalized 
						* speedToEnemy * Time.deltaTime;
				}
				else
				{
					myTrans.position = targetTrap.position - Vector3.right * attackDictance;
					SetDragonState(DragonState.Attack);
				}
			}
			break;
		case DragonState.Attack:
			// The kill happens once, when GetAnimTime reports 0.5 or more. Physics then resumes so
			// the pet can fall back.
			if(myAnim.GetAnimTime() >= 0.5f && !isKilled)
			{
				MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_doskill);
				KillTrap();
				isKilled = true;
				ResumePhysics();
			}
			break;
		case DragonState.AttackEnd:
			break;
		case DragonState.Dead:
			break;
		}
	}

	void KillTrap()
	{
		if(targetTrap != null)
		{
			MarsSingelton<GameInfo>.Instance.KillTrap(targetTrap);
			targetTrap = null;
		}
	}

	void SetDragonState(DragonState _state)
	{
		dragonState = _state;
		switch(_state)
		{
		case DragonState.Attack:
			// Parenting to map layer one keeps the pet with the scrolling map during the attack.
			myTrans.parent = MarsSingelton<GameInfo>.Instance.GetMapLayerOne();
			myAnim.SetSkeletonAnim(attackAnim, false);
			myAnim.AddCompleteEvent(EndAttack);
			break;
		case DragonState.AttackEnd:
			isKilled = false;
			totalAttackCount--;
			myTrans.parent = null;
			isNotified = false;
			dragonState = DragonState.Default;
			ResetBaobao();
			break;
		case DragonState.Dead:
			break;
		case DragonState.Default:
			break;
		case DragonState.Notifying:
			StopPhysics();
			break;
		}
	}

	void EndAttack(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		// The handler is removed after the stage change, so it fires once per attack.
		SetDragonState(DragonState.AttackEnd);
		myAnim.RemoveCompeleteEvent(EndAttack);
	}

	void OnDrawGizmos()
	{
		// The four lines outline the JudgeTarget box; the red sphere shows attackDictance.
		Gizmos.color = Color.green;
		Gizmos.DrawLine(transform.position - Vector3.up * notifiedHeight / 2.0f, 
		                transform.position + Vector3.up * notifiedHeight / 2.0f);
		                
		Gizmos.DrawLine(transform.position - Vector3.up * notifiedHeight / 2.0f, 
		                transform.position + Vector3.right * notifiedDistance
		                - Vector3.up * notifiedHeight / 2.0f);
		                
		Gizmos.DrawLine(transform.position + Vector3.right * notifiedDistance
		                - Vector3.up * notifiedHeight / 2.0f, 
		                transform.position + Vector3.up * notifiedHeight / 2.0f 
		                +  Vector3.right * notifiedDistance);
		                
		Gizmos.DrawLine(transform.position + Vector3.up * notifiedHeight / 2.0f, 
		                transform.position + Vector3.up * notifiedHeight / 2.0f 
		                +  Vector3.right * notifiedDistance);

		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(transform.position, attackDictance);
	}
}
