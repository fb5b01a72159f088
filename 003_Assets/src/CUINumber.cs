/*
 * Draws an integer as a row of digit prefabs. Each decimal digit picks m_Numbers[digit], which is
 * cloned under theParent and placed 10 × m_interval apart, aligned left, centered or right. Score
 * and Holy instances register DrawUINumber and InitNumber with UIManager in Start, so those events
 * redraw the number. Each redraw destroys the previous digit objects and rebuilds them, and a
 * repeat of the last drawn value is skipped until Reset clears it. An optional parent TweenScale
 * replays after each redraw, and its finish callback sets this transform's scale back to one.
 */
using UnityEngine;
using System.Collections.Generic;

public class CUINumber : MarsBehaviour
{
	public enum NumberType
	{
		Score,
		Holy,
		Display
	}

	public enum ComposeType
	{
		Left,
		Center,
		Right
	}

	public Transform[] m_Numbers;
	public Transform theParent;
	/// <summary>
	/// Digits are placed 10 × m_interval local units apart.
	/// </summary>
	public float m_interval=2.2f;
	public ComposeType m_composeType=ComposeType.Center;
	public NumberType m_numberType;

	/// <summary>
	/// This holds prefab references after GetFormattedNumbers and the spawned clones after a draw.
	/// </summary>
	private Transform[] tmpNumbers;
	private Transform tmpTrans;
	private int[] tmpIndexes;
	private int tmpNumber;
	/// <summary>
	/// This is the digit count of the last formatted number, zeroed by ClearNumbers before each
	/// count.
	/// </summary>
	private int tmpFlag;
	private string tmpString="0";

	/// <summary>
	/// Starting at int.MinValue lets the first DrawUINumber call draw any other value.
	/// </summary>
	private int nowNumber=int.MinValue;

	//------------------------------分辨率
	public bool isAllCenter;
	public float parentWidth;
	//------------------------------伸缩
	public TweenScale parentScale;	

	public int m_Number=126;
	private List<int> m_ModifiedIndex=new List<int>();
	private string currentNumber="0";

	public int defaultNumber;

	public EventDelegate.Callback FreshParentOnFinish;

	private void Start()
	{
		switch (m_numberType) {
		case NumberType.Score:
			MarsSingelton<UIManager>.Instance.RegisterScoreDrawEvent(DrawUINumber);
			MarsSingelton<UIManager>.Instance.RegisterScoreInitEvent(InitNumber);
			break;
		case NumberType.Holy:
			MarsSingelton<UIManager>.Instance.RegisterHolyDrawEvent(DrawUINumber);
			MarsSingelton<UIManager>.Instance.RegisterHolyInitEvent(InitNumber);
			break;
		}
		if (parentScale != null) {
			// The callback is added only when none is assigned yet, so one set elsewhere is kept.
			if(FreshParentOnFinish == null){
				FreshParentOnFinish += FreshParent;
				parentScale.SetOnFinished(FreshParentOnFinish);
			}
		}
	}

	private void FreshParent(){
		thisTransform.localScale = Vector3.one;
	}

	private void InitNumber(){
		DrawUINumber (defaultNumber);
	}

	private void InitHoly(){
	}

	private void DrawAddNumber(int theNum){
		ClearNumbers();
		this.m_Number+=theNum;
		GetFormattedNumbers(m_Number);
		DrawNumbers();
	}
	public void DrawUINumber(int theNum){
		if (theNum == nowNumber)
			return;
		nowNumber = theNum;
		ClearNumbers();
		this.m_Number=theNum;
		GetFormattedNumbers(m_Number);
		DrawNumbers();
		// The parent is shifted left by half the digits' width plus parentWidth. For example, with
		// 3 digits, m_interval 2.2 and parentWidth 20, x is -(66+20)/2 = -43.
		if (isAllCenter) {
			this.thisTransform.parent.localPosition=new Vector3(-(m_interval*10*tmpFlag+parentWidth)/2f,this.thisTransform.parent.localPosition.y,this.thisTransform.parent.localPosition.z);
		}
		if (parentScale != null) {
			parentScale.ResetToBeginning();
			parentScale.PlayForward();
		}
	}

	private void DrawNumbers(){
		switch (m_composeType) {
		case ComposeType.Left:
			for(int h=0;h<tmpNumbers.Length;h++){
				DrawOneNumberLeft(h);
			}
			break;
		case ComposeType.Center:
			for(int h=0;h<tmpNumbers.Length;h++){
				DrawOneNumber(h);
			}
			break;
		case ComposeType.Right:
			for(int h=0;h<tmpNumbers.Length;h++){
				DrawOneNumberRight(h,tmpNumbers.Length);
			}
			break;
		}
	}
	private void DrawOneNumber(int theIndex){
		tmpTrans=Instantiate(tmpNumbers[theIndex], Vector3.zero, Quaternion.identity) as Transform;
		tmpTrans.parent=this.theParent;
		tmpTrans.localScale=new Vector3(1f,1f,1f);
		// tmpFlag*10/2 is integer math. With 3 digits and interval 2.2, indexes 0, 1 and 2 sit at
		// x = -33, -11 and 11.
		tmpTrans.localPosition=new Vector3(-(tmpFlag*10/2-theIndex*10)*m_interval,0,0);
		tmpNumbers[theIndex]=tmpTrans;
	}

	private void DrawOneNumberLeft(int theIndex){
		tmpTrans=Instantiate(tmpNumbers[theIndex], Vector3.zero, Quaternion.identity) as Transform;
		tmpTrans.parent=this.theParent;
		tmpTrans.localScale=new Vector3(1f,1f,1f);
		tmpTrans.localPosition=new Vector3(theIndex *10 * m_interval,0,0);
		tmpNumbers[theIndex]=tmpTrans;
	}
	private void DrawOneNumberRight(int theIndex,int numLength){
		tmpTrans=Instantiate(tmpNumbers[theIndex], Vector3.zero, Quaternion.identity) as Transform;
		tmpTrans.parent=this.theParent;
		tmpTrans.localScale=new Vector3(1f,1f,1f);
		// The last digit ends one step left of the origin. With 3 digits and interval 2.2, the
		// digits sit at -66, -44 and -22.
		tmpTrans.localPosition=new Vector3((theIndex-numLength) * 10 * m_interval,0,0);
		tmpNumbers[theIndex]=tmpTrans;
	}

	private void DrawModifiedNumbers(){
		if (currentNumber.Length < tmpString.Length) {
			currentNumber="0"+currentNumber;
		}
		for (int h=0;h<tmpNumbers.Length; h++) {
			if(currentNumber[h] != tmpString[h]){
				if(tmpNumbers[h]!=null){
					CTransform.Despawn(tmpNumbers[h]);
				}
				DrawOneNumber(h);
			}
		}
		currentNumber=tmpString;
	}
	private void ClearNumbers(){
		tmpFlag=0;
		if (tmpNumbers != null && tmpNumbers.Length > 0) {
			for (int h=0;h<tmpNumbers.Length;h++){
				// By this point tmpNumbers holds the clones from the previous draw, so destroying
				// their game objects removes the drawn digits.
				Destroy(tmpNumbers[h].gameObject);
			}
		}
		tmpNumbers = null;
	}

	public void Reset(){
		ClearNumbers ();
		nowNumber = int.MinValue;
	}

	/// <summary>
	/// This counts digits by dividing by ten until zero, then maps each character of the decimal
	/// string to m_Numbers[digit]. For example, 507 gives 3 digits and m_Numbers[5], [0], [7].
	/// tmpFlag must be zero beforehand, so callers here run ClearNumbers first. A negative number
	/// leaves tmpFlag at 0 and yields an empty array, so nothing is drawn.
	/// </summary>
	public Transform[] GetFormattedNumbers(int theNum){
		if (theNum != 0) {
			tmpNumber = theNum;
			while (tmpNumber > 0) {
				tmpNumber /= 10;
				tmpFlag++;
			}
			tmpNumbers = new Transform[tmpFlag];
			tmpNumber = theNum;
			tmpString = theNum.ToString ();
			for (int h=0; h<tmpFlag; h++) {
				tmpNumber = int.Parse (tmpString [h].ToString ());
				tmpNumbers [h] = m_Numbers [tmpNumber];
			}
		} else {
			// Zero is the one case where the division loop would count no digits, so it gets a
			// single m_Numbers[0].
			tmpFlag=1;
			tmpNumbers = new Transform[1];
			tmpNumbers [0] = m_Numbers [0];
		}
		return tmpNumbers;
	}
}
