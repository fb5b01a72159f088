/*
 * Runs a Spine-animated object that can pick up the character and carry it, as a stage machine
 * driven from Update. HandlePlaneState does the per-frame work of each stage, while Spine
 * completion callbacks, coroutines, PetManager's stop event (ForceFlyAway) and EndSkill move it to
 * later stages through SetPlaneState. Once End is stored, no further stage change is accepted. The
 * object despawns itself when it leaves the screen on the left or at the top, going through
 * DestroySelf when a ground piece was spawned for a dropped character.
 */
using UnityEngine;
using System.Collections;

public class Dijingplant : MarsBehaviour {

	/// <summary>
	/// Stages run in declaration order from Wait. Close jumps straight to End when nothing was
	/// captured, and FlyAway can be entered from any stage but End.
	/// </summary>
	public enum PlaneState
	{
		Wait,
		Open,
		Close,
		BeginFly,
		Fly,
		FlyAway,
		End
	}

	public SkeletonAnimation skeletonAnimation;
	public Transform animTrans;
	public Transform groundTrans;

	/// <summary>
	/// The BeginFly climb stops once y exceeds this. At 3 units per second, the default of 3 takes
	/// about one second from y 0.
	/// </summary>
	public float flyHeight = 3.0f;

	/// <summary>
	/// Spine animation names: dakai is played on Open, qifei on BeginFly, feixing looped on Fly,
	/// and guanbi on Close.
	/// </summary>
	public string dakai;
	public string qifei;
	public string feixing;
	public string guanbi;

	/// <summary>
	/// dakaiDistance triggers Open. guanbiDistance is both the capture radius and the x lead by
	/// which a character that has run past forces Close.
	/// </summary>
	public float dakaiDistance;
	public float guanbiDistance;
	public float endOfBeginFly;
	public float theDuration;


	public GameObject fxFly;

	CharacterSystem characterSystem;
	Transform character;

	Transform myTrans;
	Transform myGroundTrans;

	PlaneState planeState;

	/// <summary>
	/// isGetCharacter marks a capture and selects the branches that hide, carry and release the
	/// character. isDestroying keeps DestroySelf from starting twice.
	/// </summary>
	bool isGetCharacter;
	bool isInitAnim;
	bool isDestroying;

	AudioClip sfx_beginfly;
	AudioClip sfx_flying;
	/// <summary>
	/// This handle lets the looping fly sound be removed at fly-away or in ClearInfos.
	/// </summary>
	LoopClip sfxFlyClip;
	AudioClip sfx_flyaway;

	/// <summary>
	/// Resets the per-use state on every enable. Sound clips load only while their field is null,
	/// so a re-enabled instance keeps the clips it already has.
	/// </summary>
	void OnEnable()
	{
		myTrans = transform;
		character = MarsSingelton<GameInfo>.Instance.role.m_Character;
		characterSystem = MarsSingelton<GameInfo>.Instance.role.m_System;
		planeState = PlaneState.Wait;
		isGetCharacter = false;
		isInitAnim = false;
		isDestroying = false;
		myGroundTrans = null;


		if(skeletonAnimation == null)
		{
			skeletonAnimation = animTrans.GetComponent<SkeletonAnimation>();
		}

		skeletonAnimation.Reset();

		if(sfx_beginfly == null)
		{
			sfx_beginfly = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxPet/Pet_Dijing_Beginfly");
		}

		if(sfx_flying == null)
		{
			sfx_flying = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxPet/Pet_Dijing_Fly");
		}

		if(sfx_flyaway == null)
		{
			sfx_flyaway = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxPet/Pet_Dijing_Flyaway");
		}

		// This lets PetManager call ForceFlyAway. FlyAway entry with a capture, and ForceFlyAway
		// itself, clear the registration.
		MarsSingelton<PetManager>.Instance.SetStopDijingEvent(ForceFlyAway);
	}

	void OnDisable()
	{
		if(skeletonAnimation.skeleton != null)
		{
			skeletonAnimation.skeleton.SetToSetupPose();
		}

		// Storing End makes any later SetPlaneState call, such as one from a pending animation
		// callback, do nothing.
		planeState = PlaneState.End;

		fxFly.SetActive(false);
	}


	void Update()
	{
		if(skeletonAnimation == null)
		{
			skeletonAnimation = animTrans.GetComponent<SkeletonAnimation>();
			return;
		}
		
		if(!isInitAnim && skeletonAnimation.skeleton != null)
		{
			skeletonAnimation.skeleton.SetToSetupPose();
			isInitAnim = true;
		}

		HandlePlaneState();

		// This runs after the stage step. At the top it fires in the same frame that the FlyAway
		// climb reaches 9.6; the 2-second wait in DestroySelf lets the next frame's FlyAway exit
		// release the character first.
		if(myTrans.position.x < -1.0f || myTrans.position.y >= 9.6f)
		{
			myTrans.parent = null;
			if(myGroundTrans != null) 
			{
				if(!isDestroying)
				{
					isDestroying = true;
					StartCoroutine(DestroySelf());
				}
			}
			else
			{
				CTransform.Despawn(myTrans);
			}
		}
	}

	void HandlePlaneState()
	{
		// Several checks in one case can fire in the same frame, and the later one wins unless End
		// was already stored.
		switch(planeState)
		{
		case PlaneState.Wait:
			if(Vector3.Distance(myTrans.position, character.position) <= dakaiDistance)
			{
				SetPlaneState(PlaneState.Open);
			}

			// Example: with the plane at x 2 and guanbiDistance 1.5, a character at x 3.5
			// satisfies the check. With no capture, Close then ends the plane.
			if(myTrans.position.x + guanbiDistance <= character.position.x)
			{
				SetPlaneState(PlaneState.Close);
			}

			//游戏不可操控
			if(!MarsSingelton<GameManager>.Instance.Controllable)
			{
				SetPlaneState(PlaneState.End);
			}
			break;
		case PlaneState.Open:
			if(MarsSingelton<GameInfo>.Instance.role.m_System.m_isMounting || MarsSingelton<PetManager>.Instance.isMountIn)
			{
				return;
			}

			// isGetCharacter is set before SetPlaneState so that Close takes its capture branch.
			if(Vector3.Distance(myTrans.position, character.position) <= guanbiDistance && MarsSingelton<GameInfo>.Instance.role.m_System.ctrlCharacterState != ControlCharacterState.Dead)
			{
				isGetCharacter = true;
				SetPlaneState(PlaneState.Close);
			}
			if(myTrans.position.x + guanbiDistance <= character.position.x)
			{
				SetPlaneState(PlaneState.Close);
			}	
			break;
		case PlaneState.Close:
			break;
		case PlaneState.BeginFly:
			// Flying moves on to Fly after endOfBeginFly, whatever height has been reached.
			if(myTrans.position.y <= flyHeight)
			{
				myTrans.position += Vector3.up * 3.0f * Time.deltaTime;
			}
			break;
		case PlaneState.Fly:
			if(isGetCharacter)
			{
				character.position = myTrans.position;
			}
			break;
		case PlaneState.FlyAway:
			// The plane rises at 6 units per second, about 1.1 s from a height of 3 to 9.6, then
			// releases any captured character at map speed 1 before End.
			if(myTrans.position.y < 9.6f)
			{
				myTrans.position += Vector3.up * 6.0f * Time.deltaTime;
			}
			else
			{
				if(isGetCharacter)
				{
					MarsSingelton<GameCenter>.Instance.ChangeMapSpeed(1.0f);
					MakeCharacterOut();
					if(sfxFlyClip != null)
					{
						MarsSingelton<AudioManager>.Instance.RemoveLoopClip(sfxFlyClip);
					}
				}
				SetPlaneState(PlaneState.End);
			}
			break;
		case PlaneState.End:
			break;
		}
	}

	void SetPlaneState(PlaneState _state)
	{
		// Entry actions can call back in (Close calls End), so the stored stage may already differ
		// when a call returns.
		if(planeState != PlaneState.End)
		{
			planeState = _state;
		}
		else
		{
			return;
		}

		switch(_state)
		{
		case PlaneState.Open:
			Open();
			break;
		case PlaneState.Close:
			Close();
			// This runs after Close(), so the ground pet is detached whether or not a capture
			// happened.
			MarsSingelton<PetManager>.Instance.groundPetController.transform.parent = null;
			break;
		case PlaneState.BeginFly:
			BeginFly();
			break;
		case PlaneState.Fly:
			if(isGetCharacter)
			{
				characterSystem.BeGetByDijing();
				MarsSingelton<GameInfo>.Instance.BeginCitie();
				// The map paused in Close resumes here at double speed; FlyAway's exit restores it
				// to 1.
				MarsSingelton<GameCenter>.Instance.ResumeMap();
				MarsSingelton<GameCenter>.Instance.ChangeMapSpeed(2.0f);
				fxFly.SetActive(true);
			}
			MarsSingelton<PetManager>.Instance.groundPetController.SetAnimState(PetBase.BaseAnimState.B_Run);
			break;
		case PlaneState.FlyAway:
			if(isGetCharacter)
			{
				MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_flyaway);
				characterSystem.DropByDijing();
				MarsSingelton<GameInfo>.Instance.EndCitie();
				// The ground piece spawned here becomes myGroundTrans, which sends the off-screen
				// exit through DestroySelf.
				myGroundTrans = CTransform.Instantiate(MarsSingelton<GameManager>.Instance.spawnPool, groundTrans, new Vector3(0.0f, 0.0f, 3.2f), Quaternion.identity);
				MarsSingelton<PetManager>.Instance.ClearStopDijingEvent();
			}
			break;
		case PlaneState.End:
			break;
		}
	}

	void MakeCharacterOut()
	{
		// Reactivates the character hidden in Close at the top edge where the plane leaves, then
		// hands the camera back to it.
		if(!character.gameObject.active)
		{
			character.gameObject.SetActive(true);
			MarsSingelton<GameInfo>.Instance.role.m_System.ChargeMirror();
			character.position = new Vector3(3.6f, 9.6f, 3.2f);
		}
		MarsSingelton<CameraController>.Instance.target = character;
	}

	public IEnumerator FlyAway()
	{
		// Asks for FlyAway after theDuration seconds; the request is ignored if the plane has
		// already ended.
		yield return new WaitForSeconds(theDuration);
		SetPlaneState(PlaneState.FlyAway);
	}

	public void ForceFlyAway()
	{
		MarsSingelton<GameInfo>.Instance.m_baobao.baobao.parent = null;
		SetPlaneState(PlaneState.FlyAway);
		MarsSingelton<PetManager>.Instance.ClearStopDijingEvent();
	}

	void PlayAnim(string _animName, bool _isLoop)
	{
		if(skeletonAnimation != null)
		{
			skeletonAnimation.state.SetAnimation(0, _animName, _isLoop);
		}
	}

	/// <summary>
	/// Attaches the handler to the entry currently on track 0, so this must run right after the
	/// PlayAnim it belongs to.
	/// </summary>
	void OnAnimComplete(Spine.AnimationState.CompleteDelegate animComplete)
	{
		skeletonAnimation.state.GetCurrent(0).Complete += animComplete;
	}

	void Open()
	{
		PlayAnim(dakai, false);
	}

	/// <summary>
	/// With a capture, BeginFly waits for guanbi to finish; without one, the plane ends at once.
	/// </summary>
	void Close()
	{
		PlayAnim(guanbi, false);
		MarsSingelton<PetManager>.Instance.groundPetController.SetAnimFilpx(false);
		if(isGetCharacter)
		{
			myTrans.parent = null;
			MarsSingelton<GameCenter>.Instance.PauseMap();
			character.gameObject.SetActive(false);
			OnAnimComplete(BeginFly);
		}
		else
		{
			SetPlaneState(PlaneState.End);
		}
	}

	/// <summary>
	/// Completion handler for guanbi: points the camera at the plane while the character is hidden.
	/// </summary>
	void BeginFly(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		SetPlaneState(PlaneState.BeginFly);
		MarsSingelton<CameraController>.Instance.target = myTrans;
	}

	void BeginFly()
	{
		PlayAnim(qifei, false);
		MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_beginfly);
		StartCoroutine(Flying());
	}

	void Flying(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		PlayAnim(feixing, true);
		SetPlaneState(PlaneState.Fly);
	}

	/// <summary>
	/// Only a plane still in BeginFly starts the loop sound and goes on to Fly.
	/// </summary>
	IEnumerator Flying()
	{
		yield return new WaitForSeconds(endOfBeginFly);
		if(planeState != PlaneState.BeginFly)
		{
			// Fly is skipped, so the map paused at Close is resumed here.
			MarsSingelton<GameCenter>.Instance.ResumeMap();
			yield break;
		}
		PlayAnim(feixing, true);
		SetPlaneState(PlaneState.Fly);

		sfxFlyClip = MarsSingelton<AudioManager>.Instance.PlayLoopSfx(sfx_flying);
	}

	/// <summary>
	/// After 2 s the ground piece sinks 1 unit per second until it is at or below y -2, which takes
	/// about 2 s from y 0, then it and the plane despawn.
	/// </summary>
	IEnumerator DestroySelf()
	{
		yield return new WaitForSeconds(2.0f);

		while(myGroundTrans.position.y > -2.0f)
		{
			if(myGroundTrans != null)
				myGroundTrans.position -= Vector3.up * Time.deltaTime;
			yield return null;
		}
		CTransform.Despawn(myGroundTrans);
		CTransform.Despawn(myTrans);
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(transform.position, guanbiDistance);
		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(transform.position, dakaiDistance);
	}

	public void EndSkill()
	{
		if(planeState != PlaneState.End)
		{
			SetPlaneState(PlaneState.FlyAway);
		}
	}

	/// <summary>
	/// Nulling myGroundTrans makes a later off-screen exit despawn the plane immediately.
	/// </summary>
	internal void ClearInfos()
	{
		if(sfxFlyClip != null)
		{
			MarsSingelton<AudioManager>.Instance.RemoveLoopClip(sfxFlyClip);
		}

		if(myGroundTrans != null)
		{
			CTransform.Despawn(myGroundTrans);
		}
		myGroundTrans = null;
	}
}
