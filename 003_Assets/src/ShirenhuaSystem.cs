/*
 * Runs a pet skill in which a flower waits on the map, opens as the character approaches, catches
 * the character if it comes within eatDistance and throws it forward with a jump. DoSkill hooks
 * BeginWait into the per-frame OnSkill delegate. Once the pet is grounded and skilling, BeginWait
 * starts WaitClose, and from there HandleFlowerState, Spine completion callbacks and
 * SetFlowerState carry the flower through Open, WaitOpen and Close to End. End sends the pet out
 * and, after a catch, raises a ground piece. EndFlower later sinks that piece and brings the pet
 * back in.
 */
using UnityEngine;
using System.Collections;

public class ShirenhuaSystem : PetBase {

	/// <summary>
	/// End also serves as the resting stage between skills, in which HandleFlowerState does
	/// nothing.
	/// </summary>
	public enum FlowerState
	{
		WaitClose,
		Open,
		WaitOpen,
		Close,
		End
	}

	delegate void SkillHandler();

	ShirenhuaAnimation myAnim;

	public string animOpen;
	public string animWait;
	public string animOut;

	public FlowerState flowerState;

	public Transform groundTrans;

	/// <summary>
	/// waitCloseDistance triggers Open, waitOpenDistance triggers Close, and eatDistance decides
	/// the catch during Close.
	/// </summary>
	public float waitCloseDistance;
	public float waitOpenDistance;
	public float eatDistance;

	/// <summary>
	/// flowerMoveSpeed is the map speed during the throw; EndFlower restores it to 1.
	/// </summary>
	public float flowerJumpSpeed;
	public float flowerMoveSpeed;

	bool isInitAnim = false;
	bool isGetCharacter = false;
	Transform characterTransform;

	private Transform currentGround = null;
	CharacterSystem characterSystem;

	AudioClip sfx_doskill;
	AudioClip sfx_eat;
	AudioClip sfx_threw;

	SkillHandler OnSkill;

	public override void OnEnable()
	{
		MarsSingelton<PetManager>.Instance.RegisterGrounPet(this);
		
		base.OnEnable();

		myAnim = animBase as ShirenhuaAnimation;
		characterTransform = MarsSingelton<GameInfo>.Instance.role.m_Character;
		
		characterSystem = MarsSingelton<GameInfo>.Instance.role.m_System;
		
		// Starting in End keeps the flower idle until DoSkill and BeginWait start a cycle.
		flowerState = FlowerState.End;
		isInitAnim = false;
		isGetCharacter = false;
		isSkilling = false;
		currentGround = null;

		sfx_doskill = MarsSingelton<AudioManager>.Instance.LoadMusic(MusicPath.SFX_PET_DOSKILLS[1]);
		
		sfx_eat = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxPet/Pet_Shirenhua_Eat");
		sfx_threw = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxPet/Pet_Shirenhua_Threw");
	}

	void InitAnim()
	{
		skeletonAnimation.skeleton.FlipX = true;
		isInitAnim = true;
	}

	public override void Update()
	{
		base.Update();

		if(!isInitAnim && skeletonAnimation.skeleton != null)
		{
			InitAnim();
		}

		// OnSkill runs after the stage step, so a WaitClose set by BeginWait is first handled on
		// the next frame.
		HandleFlowerState();

		if(OnSkill != null)
		{
			OnSkill();
		}
	}

	public override void ResetPet()
	{
		flowerState = FlowerState.End;
		// Dropping OnSkill discards a pending BeginWait.
		OnSkill = null;
		base.ResetPet();
	}

	public override void MakePetIn()
	{
		base.MakePetIn();
		
	}

	public override void MakePetOut()
	{
		flowerState = FlowerState.End;

		StopAllCoroutines();
		base.MakePetOut();
	}

	public override void ResetBaobao()
	{
		base.ResetBaobao();
		flowerState = FlowerState.End;
	}

	void HandleFlowerState()
	{
		if(isOut)
		{
			return;
		}

		switch(flowerState)
		{
		case FlowerState.WaitClose:
			// Uses 2D distance, so z is ignored here, while the later checks use 3D distance.
			if(Vector2.Distance(myTrans.position, characterTransform.position) <= waitCloseDistance)
			{
				SetFlowerState(FlowerState.Open);
			}
			break;
		case FlowerState.Open:
			break;
		case FlowerState.WaitOpen:
			if(Vector3.Distance(myTrans.position, characterTransform.position) <= waitOpenDistance)
			{
				SetFlowerState(FlowerState.Close);
			}

			// Reaching x 0 without triggering Close ends the cycle without a catch.
			if(myTrans.position.x <= 0)
			{
				SetFlowerState(FlowerState.End);
			}
			break;
		case FlowerState.Close:
			// The catch happens at most once per cycle. The character stays hidden and the map
			// paused until Run restores them.
			if(Vector3.Distance(myTrans.position, characterTransform.position) <= eatDistance && !isGetCharacter)
			{
				MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_eat);
				characterTransform.gameObject.SetActive(false);
				MarsSingelton<GameCenter>.Instance.PauseMap();
				MarsSingelton<GameInfo>.Instance.role.m_System.SetUndeadAbleTime(2.0f);
				isGetCharacter = true;
			}
			break;
		case FlowerState.End:
			break;
		}
	}

	void SetFlowerState(FlowerState _state)
	{
		switch(_state)
		{
		case FlowerState.WaitClose:
			SetAnimState(BaseAnimState.B_Idle);
			// Parenting to map layer one makes the flower scroll with the map while it waits.
			myTrans.parent = MarsSingelton<GameInfo>.Instance.GetMapLayerOne();
			skeletonAnimation.skeleton.FlipX = false;
			break;
		case FlowerState.Open:
			myAnim.SetSkeletonAnim(animOpen, false);
			myAnim.AddCompleteEvent(OpenMouse);
			break;
		case FlowerState.WaitOpen:
			myAnim.SetSkeletonAnim(animWait, true);
			break;
		case FlowerState.Close:
			myAnim.SetSkeletonAnim(animOut, false);
			myAnim.AddCompleteEvent(Run);
			break;
		case FlowerState.End:
			skeletonAnimation.skeleton.SetToSetupPose();
			skeletonAnimation.skeleton.FlipX = true;
			myTrans.parent = null;
			isSkilling = false;
			if(isGetCharacter)
			{
				isGetCharacter = false;
				// The piece spawns at y -4 and tweens linearly up to y 0 over 1 s.
				currentGround = CTransform.Instantiate(MarsSingelton<GameManager>.Instance.spawnPool, groundTrans, new Vector3(0.0f, -4.0f, 3.2f), Quaternion.identity);
				iTween.MoveTo(currentGround.gameObject, iTween.Hash("position", new Vector3(0.0f, 0.0f, 3.2f), "easeType", "linear", "time", 1.0f));
			}
			// StartEndflower is handed to SetMoveEnd before MakePetOut, and starts EndFlower when
			// it is invoked.
			SetMoveEnd(StartEndflower);
			MakePetOut();
			break;
		}
		flowerState = _state;
	}

	public IEnumerator WaitClose()
	{
		SetAnimState(BaseAnimState.B_Idle);
		myTrans.parent = MarsSingelton<GameInfo>.Instance.GetMapLayerOne();
		SetAnimFilpx(false);
		// Waits until the character is closer than waitCloseDistance, measured in 3D.
		while(Vector3.Distance(myTrans.position, characterTransform.position) >= waitCloseDistance)
		{
			yield return null;
		}
	}

	void StartEndflower()
	{
		StartCoroutine(EndFlower());
	}

	public IEnumerator EndFlower()
	{
		MarsSingelton<GameInfo>.Instance.role.m_System.SetUndeadAbleTime(2.0f);
		yield return new WaitForSeconds(2.0f);
		MarsSingelton<GameInfo>.Instance.EndCitie();
		if(currentGround != null)
		{
			// Sinks at 2 units per second until below y -1, about half a second from y 0.
			while(currentGround.position.y >= -1.0f)
			{
				currentGround.position -= Vector3.up * Time.deltaTime * 2.0f;
				yield return null;
			}
			CTransform.Despawn(currentGround);
			currentGround = null;
		}

		MakePetIn();
		MarsSingelton<GameCenter>.Instance.ChangeMapSpeed(1.0f);
	}

	/// <summary>
	/// Both branches stop the running coroutines; only a pet that isn't stopped queues BeginWait
	/// and plays the sound.
	/// </summary>
	public override void DoSkill()
	{
		if(!isStop)
		{
			StopAllCoroutines();
			OnSkill += BeginWait;
			MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_doskill);
		}
		else
		{
			StopAllCoroutines();
		}
	}

	void BeginWait()
	{
		// Polled each frame through OnSkill; it removes itself once the pet is grounded and
		// skilling.
		if(isGrounded && isSkilling)
		{
			isSkilling = false;
			OnSkill -= BeginWait;
			SetFlowerState(FlowerState.WaitClose);
		}
	}

	void Run(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		// Unsubscribes first so the handler fires only for this Close. The caught character
		// reappears 1 unit to the right.
		skeletonAnimation.state.Complete -= Run;
		if(isGetCharacter)
		{
			MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_threw);
			MarsSingelton<GameCenter>.Instance.ResumeMap();
			MarsSingelton<GameInfo>.Instance.BeginCitie();
			MarsSingelton<GameCenter>.Instance.ChangeMapSpeed(flowerMoveSpeed);

			characterSystem.FlowerJump(flowerJumpSpeed);

			characterTransform.position += Vector3.right;
			characterTransform.gameObject.SetActive(true);
			MarsSingelton<GameInfo>.Instance.role.m_System.ChargeMirror();
		}
		SetFlowerState(FlowerState.End);
	}

	void OpenMouse(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		// Unsubscribes so that only this animOpen completion moves the flower to WaitOpen.
		skeletonAnimation.state.Complete -= OpenMouse;
		SetFlowerState(FlowerState.WaitOpen);
	}

	public override void ClearInfos()
	{
		base.ClearInfos();
		flowerState = FlowerState.End;
		isInitAnim = false;
		isGetCharacter = false;
		isSkilling = false;

		if(currentGround != null)
		{
			CTransform.Despawn(currentGround);
		}
		currentGround = null;
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.blue;
		Gizmos.DrawWireSphere(transform.position, eatDistance);

		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(transform.position, waitCloseDistance);

		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(transform.position, waitOpenDistance);
	}
}
