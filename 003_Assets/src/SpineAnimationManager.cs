/*
 * Drives a Spine-animated body, and optionally a gun skeleton, through named animations, keeping
 * both on track 0 with matching time scale, setup-pose reset and horizontal flip. OnEnable finds
 * the skeleton components, takes a gun skeleton from gunTrans when one is present, and builds the
 * head attachment helper. SetSkeletonData later swaps the body data, gun and gun index, then
 * reapplies the head and facing. Update checks track 0 every frame, firing ShootCallback once time
 * passes the gun's shootTime fraction of the end time and ShootEndCallback at the end; the shoot
 * event methods register handlers.
 */
using UnityEngine;
using Spine;
public class SpineAnimationManager : MarsBehaviour
{
	/// <summary>
	/// True only after a gun skeleton has been found; it controls whether fight animations are
	/// copied to the gun and whether GetGunSkeleton returns it.
	/// </summary>
	private bool isHasGun;
	/// <summary>
	/// Last flip given to SetDirection, reapplied by ResetDir after the skeleton data changes.
	/// </summary>
	private bool currentDirection = false;
	public bool isCharacter = false;
	public SkeletonRenderer skeletonRenderer;
	public SkeletonAnimation skeletonAnimation;
	public SkeletonAnimation gunSkeletonAnimation;
	public CustomizableAttachment skeletonAttachment;
	/// <summary>
	/// Fraction of the current animation's length at which ShootCallback starts firing, indexed by
	/// gunIndex; 0.4 with an end time of 0.5 seconds fires from 0.2 seconds on.
	/// </summary>
	public float[] shootTime;	
	[SpineSlot("", "", false)]
	public string headSlot;
	
	[SpineSlot("", "", false)]
	public string touSlot;
	
	[SpineSlot("", "", false)]
	public string yanSlot;
	
	[SpineSlot("", "", false)]
	public string toufaLSlot;
	
	[SpineSlot("", "", false)]
	public string toufaRSlot;	

	[SpineSkin("", "")]
	public string characterSkin;
	
	public Sprite[] headSprites;
  #region event
	// animation event
	public AnimationHandle animationState;

	public AimationhandleWithSpeed animationStateWithSpeed;

	public AnimationHandleTime animationStateTime;
	
	public delegate void AnimationHandle ();

	public delegate void AimationhandleWithSpeed(float speed);

	public delegate void AnimationHandleTime(float time);

	public delegate void ShootHandler();
	
	public ShootHandler ShootCallback;
	
	public ShootHandler ShootEndCallback;
	
	#endregion
	public int gunIndex;
	public GunBehaviour currentGun;
	/// <summary>
	/// Inspector-editable pair of animation name and time scale; this class reads only those two
	/// fields.
	/// </summary>
	[System.Serializable]
	public class AnimationType01
	{
		public string animationName;
		public float animTimeScale;
		public AudioClip audio;
		public Transform effect;
}

	/// <summary>
	/// Like AnimationType01, with an extra time value.
	/// </summary>
	[System.Serializable]
	public class AnimationType02
	{
		public string animationName;
		public float animTimeScale;
		public float time;
		public AudioClip audio;
		public Transform effect;
	}

	public AnimationType01 anim;
	public AnimationType01 parkour_idle;
	public AnimationType01 parkour_run;
	public AnimationType01 parkour_jump;
	public AnimationType01 parkour_doublejump;
	public AnimationType01 parkour_dead;
	public AnimationType01 parkour_fly;
	
	public AnimationType01 fight_idle;
	public AnimationType01 fight_run;
	public AnimationType01 fight_shoot;
	public AnimationType01 fight_shoot2;
	public AnimationType01 fight_shoot3;
	public AnimationType01 fight_hurt;
	public AnimationType01 fight_jump;
	public AnimationType01 fight_doublejump;
	public AnimationType01 fight_fall;
	public AnimationType01 fight_grounded;
	public AnimationType01 fight_dead;
	
	public AnimationType02 anim2;
	public AnimationType02 fight_down;
	
	public AnimationType01 partner;
	public AnimationType01 partner_run01;
	public AnimationType01 partner_run02;
	public AnimationType01 partner_jump01;
	public AnimationType01 partner_jump02;
	public AnimationType01 partner_attack;
	public AnimationType01 partner_fly;
	
	public Transform gunTrans;
	
	public string footStepName = "footstep";
	private Transform myTransform;
	// Use this for initialization
	void OnEnable ()
	{
		currentDirection = false;
		myTransform = transform;
		isHasGun = false;
		// Looked up again on every enable, replacing any inspector assignment.
		skeletonAnimation = this.GetInterfaceComponent<SkeletonAnimation>();
		skeletonRenderer = this.GetInterfaceComponent<SkeletonRenderer>();
		
		// custom attachment
		if (gunTrans != null && gunTrans.GetComponent<SkeletonAnimation>() != null)
		{
			// A gun counts only if gunTrans carries a SkeletonAnimation.
			gunSkeletonAnimation = gunTrans.GetComponent<SkeletonAnimation>();
			isHasGun = true;
		}
		
		// Rebuilt on every enable; the head attachment is applied only when isCharacter is set.
		skeletonAttachment = new CustomizableAttachment(headSlot, characterSkin, skeletonRenderer, headSprites);
		if (isCharacter)
		{
			InitHeadAttachment();
		}
	}
	void Start ()
	{		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Both checks run every frame, so a callback keeps firing for as long as its condition
		// holds. With no track-0 entry, GetTime gives 0 and GetEndTime gives 1, so
		// ShootEndCallback does not fire.
		if (ShootCallback != null)
		{
			// gunIndex must lie within shootTime.
			if (GetTime(0) >= shootTime[gunIndex] * GetEndTime(0))
			{
				ShootCallback();
			}
		}
		if (ShootEndCallback != null)
		{
			if (GetTime(0) >= GetEndTime(0))
			{
				ShootEndCallback();
			}
		}
	}
	
	// change head attachment
	public void InitHeadAttachment()
	{
		// When a head index is chosen, the built-in head slots are made fully transparent so the
		// custom attachment shows in their place; yanSlot is optional and skipped when empty. With
		// -1, every slot returns to its setup pose, which restores the default head.
		if (GameInfo.Instance.HeadIndex != -1)
		{
			skeletonRenderer.skeleton.FindSlot(touSlot).A = 0;
			skeletonRenderer.skeleton.FindSlot(toufaLSlot).A = 0;
			skeletonRenderer.skeleton.FindSlot(toufaRSlot).A = 0;
			if (!string.IsNullOrEmpty(yanSlot))
			{
				skeletonRenderer.skeleton.FindSlot(yanSlot).A = 0;
			}
			skeletonAttachment.SetAttachmentToSlot(GameInfo.Instance.HeadIndex);
		}
		else
		{
			skeletonRenderer.skeleton.SetSlotsToSetupPose();
		}
	}
	
   #region Custom method
	/// <summary>
	/// Parkour animations drive only the body skeleton; idle, run and fly loop, while jump, double
	/// jump and dead play once.
	/// </summary>
	public void ParkourIdle()
	{
		skeletonAnimation.timeScale = parkour_idle.animTimeScale;
		skeletonAnimation.state.SetAnimation(0, parkour_idle.animationName, true);
	}
	
	public void ParkourRun()
	{
		skeletonAnimation.timeScale = parkour_run.animTimeScale;
		skeletonAnimation.state.SetAnimation(0, parkour_run.animationName, true);
	}
	
	public void ParkourJump()
	{

		skeletonAnimation.timeScale = parkour_jump.animTimeScale;
		skeletonAnimation.state.SetAnimation(0, parkour_jump.animationName, false);
	}
	
	public void ParkourDoubleJump()
	{

		skeletonAnimation.timeScale = parkour_doublejump.animTimeScale;
		skeletonAnimation.state.SetAnimation(0, parkour_doublejump.animationName, false);
	}
	
	public void ParkourFly()
	{

		skeletonAnimation.timeScale = parkour_fly.animTimeScale;
		skeletonAnimation.state.SetAnimation(0, parkour_fly.animationName, true);
	}
	
	public void ParkourDead()
	{

		skeletonAnimation.timeScale = parkour_dead.animTimeScale;
		skeletonAnimation.state.SetAnimation(0, parkour_dead.animationName, false);
	}
	
#region Fight Spine
	/// <summary>
	/// Resets the gun and the body bones to setup pose before switching, so keys from the previous
	/// animation do not carry over. The same animation name is then played on both skeletons.
	/// </summary>
	private void SetFightAnimation(string _animName,bool _isLoop)
	{
		if (gunSkeletonAnimation != null) gunSkeletonAnimation.skeleton.SetToSetupPose();
		skeletonAnimation.skeleton.SetBonesToSetupPose();	
		skeletonAnimation.state.SetAnimation(0, _animName, _isLoop);
		if (isHasGun)
		{
			gunSkeletonAnimation.state.SetAnimation(0, _animName, _isLoop);
		}
	}
	
	#region Fight Animation
	public void FightIdle()
	{
		skeletonAnimation.timeScale 	= fight_idle.animTimeScale;
		if (gunSkeletonAnimation != null) gunSkeletonAnimation.timeScale 	= fight_idle.animTimeScale;
		SetFightAnimation(fight_idle.animationName, true);
	}
	
	public void FightRun()
	{
		skeletonAnimation.timeScale 	= fight_run.animTimeScale;
		if (gunSkeletonAnimation != null) gunSkeletonAnimation.timeScale	= fight_run.animTimeScale;
		SetFightAnimation(fight_run.animationName, true);
	}
	
	public void FightJump()
	{
		skeletonAnimation.timeScale 	= fight_jump.animTimeScale;
		if (gunSkeletonAnimation != null) gunSkeletonAnimation.timeScale	= fight_jump.animTimeScale;
		SetFightAnimation(fight_jump.animationName, false);
	}
	
	public void FightDoubleJump()
	{
		skeletonAnimation.timeScale 	= fight_doublejump.animTimeScale;
		if (gunSkeletonAnimation != null) gunSkeletonAnimation.timeScale	= fight_doublejump.animTimeScale;
		SetFightAnimation(fight_doublejump.animationName, false);
	}
	
	public void FightGrounded()
	{
		skeletonAnimation.timeScale 	= fight_grounded.animTimeScale;
		if (gunSkeletonAnimation != null) gunSkeletonAnimation.timeScale	= fight_grounded.animTimeScale;
		SetFightAnimation(fight_grounded.animationName, false);
	}
	
	public void FightHurt()
	{
		skeletonAnimation.timeScale 	= fight_hurt.animTimeScale;
		if (gunSkeletonAnimation != null) gunSkeletonAnimation.timeScale	= fight_hurt.animTimeScale;
		SetFightAnimation(fight_hurt.animationName, false);
	}
	
	/// <summary>
	/// speed replaces the configured time scale, so the shot animation's pace follows the caller;
	/// fight_shoot.animTimeScale is not used.
	/// </summary>
	public void FightShoot(float speed)
	{
		skeletonAnimation.timeScale 	= speed;
		if (gunSkeletonAnimation != null) gunSkeletonAnimation.timeScale 	= speed;
		SetFightAnimation(fight_shoot.animationName, false);
	}
	
	/// <summary>
	/// Same as FightShoot, but plays fight_shoot3.
	/// </summary>
	public void FightShootJump(float speed)
	{
		skeletonAnimation.timeScale 	= speed;
		if (gunSkeletonAnimation != null) gunSkeletonAnimation.timeScale 	= speed;
		SetFightAnimation(fight_shoot3.animationName, false);
	}
	
	public void FightDead()
	{
		skeletonAnimation.timeScale 	= fight_dead.animTimeScale;
		if (gunSkeletonAnimation != null) gunSkeletonAnimation.timeScale	= fight_dead.animTimeScale;
		SetFightAnimation(fight_dead.animationName, false);
	}
	
	/// <summary>
	/// Body only and without a pose reset, unlike the fight methods.
	/// </summary>
	public void SetAnim(AnimationType01 anim, bool loop)
	{
		skeletonAnimation.timeScale 	= anim.animTimeScale;
		skeletonAnimation.state.SetAnimation(0, anim.animationName, loop);
	}
	
	#endregion
	
	#region Fight Add Animation
	/// <summary>
	/// Queued behind the current track-0 entry instead of replacing it, on the body and also on the
	/// gun if there is one.
	/// </summary>
	public void FightAddIdle()
	{
		skeletonAnimation.state.AddAnimation(0, fight_idle.animationName, true, 0);
		if (gunSkeletonAnimation != null) gunSkeletonAnimation.state.AddAnimation(0, fight_idle.animationName, true, 0);
	}
	
	public void FightAddFall()
	{
		skeletonAnimation.state.AddAnimation(0, fight_fall.animationName, false, 0);
		if (gunSkeletonAnimation != null) gunSkeletonAnimation.state.AddAnimation(0, fight_fall.animationName, false, 0);
	}
	
	/// <summary>
	/// Queued run plays once, unlike FightRun, which loops.
	/// </summary>
	public void FightAddRun()
	{
		skeletonAnimation.state.AddAnimation(0, fight_run.animationName, false, 0);
		if (gunSkeletonAnimation != null) gunSkeletonAnimation.state.AddAnimation(0, fight_run.animationName, false, 0);
	}
	#endregion
	
	
#endregion
	
	/// <summary>
	/// Sets the whole-skeleton alpha of the body and the gun together.
	/// </summary>
	public void ChangeAlpha(float _alpha)
	{
		skeletonAnimation.skeleton.A 		= _alpha;
		if (gunSkeletonAnimation != null) gunSkeletonAnimation.skeleton.A 	= _alpha;
	}
	
#region PartnerRun
	public void PartnerRun()
	{
		// Solo partner animations first reset the slots to setup pose; the WithCharacter variants
		// skip that step.
		skeletonAnimation.skeleton.SetSlotsToSetupPose();
		skeletonAnimation.state.SetAnimation(0, partner_run02.animationName, true);
	}
	
	public void PartnerRunWithCharacter()
	{
		skeletonAnimation.state.SetAnimation(0, partner_run01.animationName, true);
	}
#endregion

#region PartnerJump
	public void PartnerJump()
	{
		skeletonAnimation.skeleton.SetSlotsToSetupPose();
		skeletonAnimation.state.SetAnimation(0, partner_jump02.animationName, false);
	}
	public void PartnerJumpWithCharacter()
	{
		skeletonAnimation.state.SetAnimation(0, partner_jump01.animationName, false);
	}

#endregion

#region PartnerAttack
	
	public void PartnerAttack()
	{
		skeletonAnimation.state.SetAnimation(0, partner_attack.animationName, false);
	}
#endregion

#region PartnerFly
	public void PartnerFly()
	{
		skeletonAnimation.state.SetAnimation(0, partner_fly.animationName, true);
	}
#endregion
	
	
   #endregion
	
   #region event
	
	/// <summary>
	/// Just invokes the given delegate; the second overload passes speed to it.
	/// </summary>
	public void PlayAnimation(AnimationHandle PlayAnim)
	{
		PlayAnim();
	}
	
	public void PlayAnimation(AnimationHandleTime PlayAnim, float speed)
	{
		PlayAnim(speed);
	}
   #endregion
	
	/// <summary>
	/// True once the track-0 time reaches its end time; false when track 0 is empty, because the
	/// helpers return 0 and 1.
	/// </summary>
	public bool AnimEnd()
	{
		if (GetTime(0) >= GetEndTime(0))
		{
			return true;
		}
		return false;
	}
	
	public SkeletonAnimation GetSkeleton()
	{
		return skeletonAnimation;
	}
	
	public SkeletonAnimation GetGunSkeleton()
	{
		if (isHasGun)
		{
			return gunSkeletonAnimation;
		}
		return null;
	}
	
	/// <summary>
	/// The data asset is swapped and both renderers reset before the attachment helper is reset and
	/// the head reapplied; ResetDir then restores the flip. When gunGO is null, the earlier
	/// currentGun stays in use.
	/// </summary>
	public void SetSkeletonData(SkeletonDataAsset skeletonPlayer, GameObject gunGO, int _gunIndex)
	{
		skeletonAnimation.skeletonDataAsset = skeletonPlayer;
		skeletonAnimation.Reset();
		skeletonRenderer.Reset();
		
		if (gunGO != null)
		{
			currentGun = gunGO.GetComponent<GunBehaviour>();
		}
		
		if (currentGun != null)
		{
			gunSkeletonAnimation = currentGun.skeletonAnimation;
			if (gunSkeletonAnimation != null)
			{
				isHasGun = true;
			}
		}
		
		
		skeletonAttachment.Reset(skeletonRenderer);
		InitHeadAttachment();
		gunIndex = _gunIndex;
		ResetDir();
	}
	
	#region TimeScale
	
    #region get/set Time
	private float GetEndTime(int indexOfEntry)
	{
	    if (skeletonAnimation.state.GetCurrent(indexOfEntry) != null)
		{
			return skeletonAnimation.state.GetCurrent(indexOfEntry).EndTime;
		}
		// A fallback of 1 keeps the ratio in Update finite when the track is empty.
		return 1;
	}

	private float GetTime(int indexOfEntry)
	{
		if (skeletonAnimation.state.GetCurrent(indexOfEntry) != null)
		{
			return skeletonAnimation.state.GetCurrent(indexOfEntry).Time;
		}
		return 0;
	}
	
	private void SetTime(int indexOfEntry, float time)
	{
		if (skeletonAnimation.state.GetCurrent(indexOfEntry) != null)
		{
			skeletonAnimation.state.GetCurrent(indexOfEntry).Time = time;
		}
	}
	#endregion
	
	/// <summary>
	/// Time 0.3 of an EndTime of 0.6 gives 0.5. This reads the track-0 entry directly, without the
	/// null fallback the helpers use.
	/// </summary>
	public float GetAnimPercent()
	{
		return skeletonAnimation.state.GetCurrent(0).Time/skeletonAnimation.state.GetCurrent(0).EndTime;
	}
	#endregion
	
	
	#region SetDirection
	
	/// <summary>
	/// true flips both skeletons on X; the value is kept for ResetDir.
	/// </summary>
	internal void SetDirection(bool dir)
	{
		skeletonAnimation.skeleton.FlipX = dir;
		if (gunSkeletonAnimation != null)
		{
			gunSkeletonAnimation.skeleton.FlipX = dir;
		}
		currentDirection = dir;
	}
	
	private void ResetDir()
	{
		SetDirection(currentDirection);
	}
	#endregion
	
	#region shoot event
	
	public void AddShootEvent (ShootHandler theEvent)
	{
		ShootCallback += theEvent;
	}
	
	public void RemoveShootEvent (ShootHandler theEvent)
	{
		if (ShootCallback != null)
		{
			ShootCallback -= theEvent;
		}
	}
	
	public void ClearShootEvent ()
	{
		ShootCallback = null;
	}
	
	/// <summary>
	/// Replaces every registered end handler with this single one.
	/// </summary>
	public void SetShootEndEvent(ShootHandler theEvent)
	{
		ShootEndCallback = null;
		ShootEndCallback += theEvent;
	}
	
	public void AddShootEndEvent (ShootHandler theEvent)
	{
		ShootEndCallback += theEvent;
	}
	
	public void RemoveShootEndEvent (ShootHandler theEvent)
	{
		if (ShootEndCallback != null)
		{
			ShootEndCallback -= theEvent;
		}
	}
	
	public void ClearShootEndEvent ()
	{
		ShootEndCallback = null;
	}
	#endregion
	

	public void Stop()
	{
		skeletonAnimation.timeScale = 0;
	}
	
	/// <summary>
	/// Always sets the time scale to 1, not to the animation's configured scale, and leaves the gun
	/// skeleton unchanged, as Stop does.
	/// </summary>
	public void Restart()
	{
		skeletonAnimation.timeScale = 1;
	}
}
