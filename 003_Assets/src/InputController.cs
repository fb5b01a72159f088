/*
 * Turns keyboard, mouse and touch input into character and UI actions, from one singleton
 * component. Each frame Update returns early while IgnoreController has set isIgnore, and
 * otherwise acts only when GameManager reports the game controllable. In parkour it hands the
 * first touch to ParkourController. In fight it handles the enemy-cycling keys, the Home store
 * toggle, scene taps through TouchHandler and on-screen steering through TouchMoveHorizontal. The
 * PressLeft and PressRight calls and their releases set isLeft and isRight, which
 * TouchMoveHorizontal turns into the character's move direction.
 */
using UnityEngine ;

public class InputController : MarsSingelton<InputController> {
	public delegate void OnClickDelegate ();
	public OnClickDelegate OnClickEvent ;
	private CharacterSystem character ;
	private int m_MoveDir ;

	/// <summary>
	/// Starts false, so the first Home press opens the store and the next one closes it.
	/// </summary>
	private bool isopenshop ;
	private bool isIgnore ;
	private Ray ray ;
	private RaycastHit hit ;
	private RaycastHit uIHit ;
	private Transform thePreTrans ;
	private Transform theHoverTrans ;
	private MUIButton theButton ;
	public Vector2 DeltaPos = Vector2.zero ;
	public bool isPressed ;

	private int theUnPressCount ;
	private bool isLeft ;
	private bool isRight ;

	void Start () {
		// The move, jump and attack methods below all act on this component.
		character = GetInterfaceComponent<CharacterSystem> () ;

		isIgnore = false ;
	}

	void Update () {
		if (isIgnore) {
			return ;
		}
		//攻击与竞技需要的操作
		if (MarsSingelton<GameManager>.Instance.Controllable) {
			if (Input.GetKeyDown (KeyCode.M)) {
				MarsSingelton<GameInfo>.Instance.role.m_System.SetMirror () ; 
			}
			if ( MarsSingelton<GameManager>.Instance.GetGameState () == GameState.Parkour ) {
				ParkourController () ; 
			}
			if ( MarsSingelton<GameManager>.Instance.GetGameState () == GameState.Fight ) {
				if (Input.GetKeyUp (KeyCode.RightArrow)) {
					MarsSingelton<GameInfo>.Instance.UpEnemy () ; 
				}
				if (Input.GetKeyUp (KeyCode.LeftArrow)) {
					MarsSingelton<GameInfo>.Instance.DownEnemy () ; 
				}
				if (Input.GetKeyUp (KeyCode.DownArrow)) {
					MarsSingelton<GameInfo>.Instance.ResetEnemy () ; 
				}
				if (Input.GetKeyDown (KeyCode.Home)) {
					if (!isopenshop) {
						MarsSingelton<UIManager>.Instance.OpenStoreMenu () ; 
					} else {
						MarsSingelton<UIManager>.Instance.CloseSecondMenu () ; 
					}

					// Flipped after either branch, so Home presses alternate between opening and
					// closing.
					isopenshop = !isopenshop ; 
				}

				TouchHandler ()  ;

				TouchMoveHorizontal () ; 

			}
		}

	}
	//全部操作
	internal void IgnoreController ( bool _istrue ) {
		isIgnore = _istrue ; 
	}

	//垂直移动
	void MoveVertical () {
		if (MarsSingelton<GameManager> .Instance.CanMoveVertical) {
			if ( Input.GetKeyDown(KeyCode.W)) {
				character.SetCharacterState ( ControlCharacterState.Fight_Jump ) ; 
				character.LeveStep () ; 
			}
		}
	}

	//水平移动
	void MoveHorizontal () {
		if (MarsSingelton<GameManager>.Instance.CanMoveHorizontal) {
			if ( Input.GetKey(KeyCode.A) && !Input.GetKey (KeyCode.D)) {
				// A alone gives 1, D alone gives -1 and neither gives 0; with both held no branch
				// matches, so m_MoveDir keeps its last value.
				character.m_MoveDir = 1 ; 
			}
			if ( Input.GetKey(KeyCode.D) && !Input.GetKey (KeyCode.A)) {
				character.m_MoveDir = -1 ; 
			}
			if ( !Input.GetKey(KeyCode.D) && !Input.GetKey (KeyCode.A)) {
				character.m_MoveDir = 0 ; 
			}
		}
	}

	private void TouchMoveHorizontal () {
		if (MarsSingelton<GameManager>.Instance.CanMoveHorizontal) {
			// Same mapping as MoveHorizontal: left alone gives 1, right alone gives -1, neither
			// gives 0, and both leaves the direction unchanged.
			if (isLeft && !isRight) {
				character.m_MoveDir = 1 ; 
			}
			if (isRight && !isLeft) {
				character.m_MoveDir = -1 ; 
			}
			if (!isLeft && !isRight) {
				character.m_MoveDir = 0 ; 
			}
		}  
	}

	private 	void ParkourController () {
		if (Input.touchCount > 0) {
			if ( Input.GetTouch(0).phase == TouchPhase.Began ) {
				// A touch that starts over a UI collider neither jumps nor consumes pending click
				// callbacks.
				if (IsOverUI) {	// 启用UI遮罩后无法进行跳跃操作
					return ; 
				}
				// isPressed stays true until the touch ends, so a held touch requests only one
				// jump.
				if (!isPressed) {
					character.SetCharacterState ( ControlCharacterState.Jump ) ; 
				}

				isPressed = true ; 

				// Pending callbacks run on this touch, then the delegate is cleared, so each
				// AddClickEvent registration fires at most once; isPressed is reset so the next
				// touch can jump again.
				if (OnClickEvent != null) {
					isPressed = false ; 
					OnClickEvent () ; 
				}
				OnClickEvent = null ; 
			}
			if (Input.GetTouch(0).phase == TouchPhase.Ended) {
				isPressed = false ; 
			}
		}
	}

	/// <summary>
	/// Returns Vector3.zero unless the first touch began this frame, so a touch at the screen
	/// origin looks the same as no touch.
	/// </summary>
	public Vector3 GetPressTouchPoint () {
		Vector3 theTouchPoint = Vector3.zero ; 
		if (Input.touchCount > 0) {
			if ( Input.GetTouch(0).phase == TouchPhase.Began ) {
				theTouchPoint = Input.GetTouch(0).position ; 
			}
		}
		return theTouchPoint ; 
	}

	/// <summary>
	/// Same zero convention, for the frame in which the first touch ends.
	/// </summary>
	public Vector3 GetEndTouchPoint () {
		Vector3 theTouchPoint = Vector3.zero ; 
		if (Input.touchCount > 0) {
			if ( Input.GetTouch(0).phase == TouchPhase.Ended ) {
				theTouchPoint = Input.GetTouch(0).position ; 
			}
		}
		return theTouchPoint ; 
	}

	public Vector3 GetTouchPoint () {
		Vector3 theTouchPoint = Vector3.zero ; 
		if (Input.touchCount > 0) {
			theTouchPoint = Input.GetTouch(0).position ; 
		}
		return theTouchPoint ; 
	}


	//MouseHandler
	public  void MouseHandler ()
	{
		if (MarsSingelton<UIManager>.Instance.isUICover) {
			return ; 
		}
		if (Camera.main == null) {
			return ; 
		}
		if ( Input.GetMouseButtonDown (0)) {
			ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			// On a miss hit.transform is null, so thePreTrans stays null and the release branch is
			// skipped.
			Physics.Raycast (ray, out hit);
			thePreTrans = hit.transform ; 
		}

		if (Input.GetMouseButtonUp (0) && thePreTrans != null) {
			ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			Physics.Raycast (ray, out hit);

			// The click fires only when press and release hit the same transform, so sliding off
			// an object cancels it.
			if (hit.transform == thePreTrans) {
				Debug.Log (hit.transform.name) ; 
				if (hit.transform.GetComponent<MUIButton> () != null) {
					hit.transform.GetComponent<MUIButton> ().OnMClick () ; 
				}
			}

			if (theHoverTrans != null) {
				theHoverTrans.GetComponent<MUIButton> ().OnMOut () ; 
				theHoverTrans = null ; 
			}
			thePreTrans = null ; 
		}
	}

	//TouchHandler
	public void TouchHandler ()
	{
		if (MarsSingelton<UIManager>.Instance.isUICover) {
			return ; 
		}
		if (Camera.main == null) {
			return ; 
		}
		if (Input.touchCount > 0) {
			// Same press-and-release matching as MouseHandler, driven by the first touch instead
			// of the mouse.
			if ( Input.GetTouch (0).phase == TouchPhase.Began) {
				ray = Camera.main.ScreenPointToRay (Input.GetTouch (0).position);
				Physics.Raycast (ray, out hit);
				thePreTrans = hit.transform ; 
			}

			if (Input.GetTouch (0).phase == TouchPhase.Ended  && thePreTrans != null) {
				ray = Camera.main.ScreenPointToRay (Input.GetTouch (0).position);
				Physics.Raycast (ray, out hit);

				if (hit.transform == thePreTrans) {
					if (hit.transform.GetComponent<MUIButton> () != null) {
						hit.transform.GetComponent<MUIButton> ().OnMClick () ; 
					}
				}
				thePreTrans = null ; 
			}
		}
	}


	//PressLeft
	public  void PressLeft ()
	{
		// Each press must be paired with its UnPress call, or TouchMoveHorizontal keeps steering
		// that way.
		isLeft = true ; 
	}

	//PressRight
	public  void PressRight ()
	{
		isRight = true ; 
	}

	//UnPressLeft
	public  void UnPressLeft ()
	{
		isLeft = false ; 
	}

	//UnPressRight
	public  void UnPressRight ()
	{
		isRight = false ; 
	}

	//PressAttack
	public void PressAttack () {
		character.SetCharacterState ( ControlCharacterState.Fight_Shoot ) ; 
	}

	//PressJump
	public void PressJump () {
		// The same two calls as W in MoveVertical, but without the CanMoveVertical check.
		character.SetCharacterState ( ControlCharacterState.Fight_Jump ) ; 
		character.LeveStep () ; 
	}

	internal void AddClickEvent( OnClickDelegate _event ) {
		// Delegates combine, so several callbacks can wait for the next parkour touch, and
		// ParkourController clears them all together.
		OnClickEvent += _event ; 
	}

	public bool IsOverUI {
		get {
			Vector3 _CurPos ; 
			if (Input.touchCount > 0) {
				_CurPos = Input.GetTouch (0).position ; 
			} else {
				// With no touch the UI raycast is made from the screen origin.
				_CurPos = Vector3.zero ;
			}
			GameObject _CurTarg= UICamera.Raycast(_CurPos)?UICamera.lastHit.collider.gameObject:null ; 
			if(_CurTarg!=null){
				return true;
			}
			return false;
		}
	}
}
