/*
 * Moves this object as a state machine held in jState: -1 idle, 0 descending onto the player
 * character, 1 rising with it, 2 holding, 3 rising back to y 9.6. BeginAction starts a cycle at
 * the character's x. The object closes on the target (BeGetByJiazi) and calls for a platform while
 * rising. It then waits about a second and releases with DropByJiazi. ForceDrop jumps straight to
 * the final rise.
 */
using UnityEngine;

public class PropsJiaziBehaviour : MarsBehaviour 
{
	
	private Transform myTransform;
	private Transform targetTransform;
	private CharacterSystem targetSystem;
	public float dropHeight;
	public float moveSpeed;
	private bool isOpen;
	private int jState = -1;
	
	public SkeletonAnimation animController;
	public string animOpen;
	public string animClose;
	
	private bool hasCallPlatform;
	
	private float keepTime;
	
	private AudioClip sfx_move;
	private LoopClip sfxObj;
	
	void Init () 
	{	
		MarsSingelton<GameInfo>.Instance.RegistJiazi(this);
		if(myTransform == null)
			myTransform = transform;
		
		if(sfx_move == null) 
		{
			sfx_move = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxCommon/Jiazi_Move");
		}
		
		Reset();
	}
	
	/// <summary>
	/// Reset needs myTransform, so it must run after Init has cached it.
	/// </summary>
	public void Reset()
	{
		jState = -1;
		myTransform.position = new Vector3 (0, 20f, 3.2f);
	}
	
	// Use this for initialization
	void Start () 
	{
		Init ();
	}
	
	// Update is called once per frame
	void Update () 
	{	
		switch (jState) 
		{
		case 0:
			// Vector2.Distance ignores z, so z is copied from the target instead. Descent ends
			// within 0.5 of the target or below y -4.
			if(Vector2.Distance(myTransform.position ,targetTransform.position) > 0.5f )
			{
				myTransform.position += -Vector3.up * moveSpeed * Time.deltaTime;
				CTransform.SetZ(myTransform , targetTransform.position.z);
				
				// The open animation plays once, when the gap first drops under 0.7. If a cycle
				// starts within 0.5, it goes straight to closing without opening.
				if(Vector2.Distance(myTransform.position ,targetTransform.position) < 0.7f && !isOpen )
				{
					animController.state.SetAnimation(0 , animOpen , false );
				    isOpen = true; 
				}
				
				if(myTransform.position.y < -4f)
				{
					animController.state.SetAnimation(0 , animClose , false );
					targetSystem.BeGetByJiazi();
					hasCallPlatform = false;
					jState = 1;
				}
			}
			else
			{
				animController.state.SetAnimation(0 , animClose , false );
				targetSystem.BeGetByJiazi();
				hasCallPlatform = false;
				jState = 1;
			}
			break;
		case 1:
            if(myTransform.position.y < dropHeight) 
			{
				myTransform.position += Vector3.up * moveSpeed * Time.deltaTime;			
				
				// CallPlatform(3.0f) fires once per cycle, on the first frame y reaches 2.0; with
				// dropHeight at or below 2 it never fires.
				if(myTransform.position.y >= 2.0f && !hasCallPlatform)
				{
					MarsSingelton<PlatformController>.Instance.CallPlatform(3.0f);
					hasCallPlatform = true;
				}
			}
			else{
				jState = 2;
			}
			break;
		case 2:
			// keepTime is zeroed in BeginAction, so the hold lasts just over one second of frame
			// time.
			if(keepTime <= 1.0f)
			{
				keepTime += Time.deltaTime;
			}
			else
			{
				if(sfxObj != null)
				{
					MarsSingelton<AudioManager>.Instance.RemoveLoopClip(sfxObj);				
				}
				jState = 3;				
				
				animController.state.SetAnimation(0 , animOpen , false );
				
				targetSystem.DropByJiazi();
			}
			break;
		case 3:
			if(myTransform.position.y <= 9.6f) 
			{
				myTransform.position += Vector3.up * moveSpeed * Time.deltaTime;					
				CTransform.SetZ(myTransform , targetTransform.position.z);
			}
			else{
				jState = -1;
			}
			break;
		}
	}
	
	public void BeginAction()
	{
		jState = 0;		
		isOpen = false;
		keepTime = 0;
		targetTransform = MarsSingelton<GameInfo>.Instance.role.m_Character;
		targetSystem = MarsSingelton<GameInfo>.Instance.role.m_System;
		
		CTransform.SetX(myTransform , targetTransform.position.x);
		
		animController.skeleton.SetToSetupPose ();

        // Caps the start height at 9.6, the same height at which state 3 ends.
        if (myTransform.position.y > 9.6f)
        {
            CTransform.SetY(myTransform, 9.6f);
        }

		sfxObj = MarsSingelton<AudioManager>.Instance.PlayLoopSfx(sfx_move);
	}
	
	/// <summary>
	/// Unlike the end of state 2, this does not call DropByJiazi on the target.
	/// </summary>
	public void ForceDrop()
	{ 
		animController.state.SetAnimation(0 , animOpen , false );
		jState = 3;
		if(sfxObj != null)
		{
			MarsSingelton<AudioManager>.Instance.RemoveLoopClip(sfxObj);				
		}				
	}
}
