/*
 * Turns the first two touches into one of four on-screen buttons by testing them each frame
 * against a screen region built around this button's position. When a touch enters the region the
 * width tween plays forward and the button counts as pressed; when no touch is inside it plays
 * back. Attack and jump fire their InputController action once on entry, while left and right call
 * PressLeft or PressRight every frame they are pressed and the unpress call every other frame.
 * Call SetMyScreenPos first: until then the regions are measured from the screen origin.
 */
using UnityEngine;

public class CUIBtnFight : MarsBehaviour {
	public BtnType theType;
	public TweenWidth widthTween;
	public MUIButton theBtn;
	public GameObject guideLabel;
	
	private bool isBtnPress;
	private bool isGotoFight;
	private bool isHover;
	private Vector3 myScreenPosition;
	private float mHeight;
	private bool isShowGuide;

	private Vector3 currentPos = Vector3.zero;
	private Vector3 currentPos1 = Vector3.zero;
	private float collidRadius = 70;
	
	// Use this for initialization
	void Start () {
		mHeight = Screen.height;
		isShowGuide = false;
		// Scales the 70-pixel radius with screen width, so a 2272-pixel-wide screen uses 140.
		collidRadius = Screen.width / 1136f * 70;
		// The guide label is shown only while GUIDEInfo.HasFightGuide is false, and the first
		// press hides it.
		if(!GUIDEInfo.HasFightGuide && !isShowGuide)
		{
			guideLabel.SetActive(true);
			isShowGuide = true;
		}
	}

	public void SetMyScreenPos(){
		myScreenPosition = UICamera.currentCamera.WorldToScreenPoint(transform.position);
	}

	// Update is called once per frame
	void Update () {
		// No input is handled while a second menu or UI cover is open, outside the Fight state, or
		// when the game is not controllable.
		if(MarsSingelton<UIManager>.Instance.isOpenSecondMenu||MarsSingelton<UIManager>.Instance.isUICover||MarsSingelton<GameManager>.Instance.GetGameState() != GameState.Fight||!MarsSingelton<GameManager>.Instance.Controllable)
		{
			return;
		}
		// Reads the press state set by the previous frame's HandlePos, so left and right react one
		// frame after a touch.
		if(isBtnPress)
		{
			if(isShowGuide)
			{
				guideLabel.SetActive(false);
				isShowGuide = true;
			}
			HandlePressEvent();
		}
		else
		{
			HandleUnPressEvent();
		}
		if(Input.touchCount>0)
			currentPos = Input.GetTouch(0).position;
		else 
			currentPos = new Vector3(0,mHeight,0);
		if(Input.touchCount>1)
			currentPos1 = Input.GetTouch(1).position;
		else
			currentPos1 = new Vector3(0,mHeight,0);
		currentPos.z = 0;
		currentPos1.z = 0;
		HandlePos(currentPos,currentPos1);
	}

	private void HandlePos(Vector3 _pos, Vector3 _pos1){
		switch(theType){
		case BtnType.Attack:
			// Attack zone: the right half of the screen, left of this button's x plus the radius,
			// in the bottom 40 percent.
			if((_pos.x < (myScreenPosition.x + collidRadius)&&_pos.x > Screen.width * 0.5f&&_pos.y < Screen.height * 0.4f)||(_pos1.x < (myScreenPosition.x + collidRadius)&&_pos1.x > Screen.width * 0.5f&&_pos1.y < Screen.height * 0.4f))
			{
				if(!isHover)
				{
					MarsSingelton<InputController>.Instance.PressAttack();
					widthTween.PlayForward();
					isHover = true;
					isBtnPress = true;
				}
			}
			else
			{
				if(isHover)
				{
					widthTween.PlayReverse();
					isHover = false;
					isBtnPress = false;
				}
			}
			break;
		case BtnType.Jump:
			// Jump zone: everything right of this button's x minus the radius, in the bottom 40
			// percent.
			if((_pos.x > myScreenPosition.x - collidRadius&&_pos.y < Screen.height * 0.4f)||(_pos1.x > myScreenPosition.x - collidRadius&&_pos1.y < Screen.height * 0.4f))
			{
				if(!isHover)
				{
					MarsSingelton<InputController>.Instance.PressJump();
					widthTween.PlayForward();
					isHover = true;
					isBtnPress = true;
				}
			}
			else
			{
				if(isHover)
				{
					widthTween.PlayReverse();
					isHover = false;
					isBtnPress = false;
				}
			}
			break;
		case BtnType.Left:
			// Left zone: everything left of this button's x plus the radius, in the bottom 40
			// percent.
			if((_pos.x < myScreenPosition.x + collidRadius&&_pos.y < Screen.height * 0.4f)||(_pos1.x < myScreenPosition.x + collidRadius&&_pos1.y < Screen.height * 0.4f))
			{
				if(!isHover)
				{
					widthTween.PlayForward();
					isHover = true;
					isBtnPress = true;
				}
			}
			else
			{
				if(isHover)
				{
					widthTween.PlayReverse();
					isHover = false;
					isBtnPress = false;
				}
			}
			break;
		case BtnType.Right:
			// Right zone: from this button's x minus the radius to the middle of the screen, in
			// the bottom 40 percent.
			if((_pos.x > (myScreenPosition.x - collidRadius)&&_pos.x < Screen.width * 0.5f&&_pos.y < Screen.height * 0.4f)||(_pos1.x > (myScreenPosition.x - collidRadius)&&_pos1.x < Screen.width * 0.5f&&_pos1.y < Screen.height * 0.4f))
			{
				if(!isHover)
				{
					widthTween.PlayForward();
					isHover = true;
					isBtnPress = true;
				}
			}
			else
			{
				if(isHover)
				{
					widthTween.PlayReverse();
					isHover = false;
					isBtnPress = false;
				}
			}
			break;
		}
	}

	private void HandleUnPressEvent()
	{
		switch(theType)
		{
		case BtnType.Left:
			MarsSingelton<InputController>.Instance.UnPressLeft();
			break;
		case BtnType.Right:
			MarsSingelton<InputController>.Instance.UnPressRight();
			break;
		}
	}

	private void HandlePressEvent()
	{
		switch(theType)
		{
		case BtnType.Left:
			MarsSingelton<InputController>.Instance.PressLeft();
			break;
		case BtnType.Right:
			MarsSingelton<InputController>.Instance.PressRight();
			break;
		}
	}

	public enum BtnType
	{
		Left = 0,
		Right = 1,
		Attack = 2,
		Jump = 3,
	}
}
