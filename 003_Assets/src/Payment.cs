/*
 * Static bridge to the Android activity for purchases. Pay stores one result callback and calls an
 * activity method chosen by product ID. The activity's reply, forwarded by EgamePay, lands in
 * OnSuccessed, OnFailde or OnCancel, and each of these invokes the stored callback and clears it.
 * Failure and cancel also raise OnFailedPay or OnCancelPay. MoreGame and ExitGame call activity
 * methods of the same name.
 */
using UnityEngine;
using System.Collections.Generic;

public class Payment : MonoBehaviour {

	/// <summary>
	/// The on success delegate.
	/// </summary>
	public delegate void OnSuccessDelegate( bool _isSucceed );
	/// <summary>
	/// The cancel pay delegate.
	/// </summary>
	public delegate void CancelPayDelegate();
	/// <summary>
	/// The on success.
	/// </summary>
	public static OnSuccessDelegate HandleSueecss;
	/// <summary>
	/// The on cancel pay.
	/// </summary>
	public static CancelPayDelegate OnCancelPay;
	
	public static CancelPayDelegate OnFailedPay;

	/// <summary>
	/// The gift delegate.
	/// </summary>
	public delegate void GiftDelegate( bool isSucceed );
	
	public static GiftDelegate OnGift = null;

	/// <summary>
	/// Product IDs accepted by Pay; each one maps to one activity method in its switch.
	/// </summary>
	public const string GEM_I = "com.norvivex.crazydoctor.TOOL1";
	public const string GEM_II = "com.norvivex.crazydoctor.TOOL2";
	public const string GEM_III = "com.norvivex.crazydoctor.TOOL3";
	public const string GEM_IV = "com.norvivex.crazydoctor.TOOL4";
	public const string GEM_V = "com.norvivex.crazydoctor.TOOL5";
	public const string GEM_VI = "com.norvivex.crazydoctor.TOOL6";
	public const string GEM_GIFT = "com.norvivex.crazydoctor.TOOL7";

	private static bool IsInitialized;

	private static Dictionary<string, int>	gw;	
	public static void Init()
	{
		// Only sets the flag, so repeated calls do nothing.
		if(!IsInitialized)
		{

			IsInitialized = true;
		}
	}

	/// <summary>
	/// Raises the failed event.
	/// </summary>
	public static void OnFailde( string _failedMessage ) 
	{
		// The pending callback gets false and is then cleared, so it runs at most once per Pay.
		HandleSueecss( false );		
		HandleSueecss = null;

		if(OnFailedPay != null)
		{
			OnFailedPay();
		}
	}

	/// <summary>
	/// Raises the success event.
	/// </summary>
	public static void OnSuccessed( string _successMessage ) 
	{
		HandleSueecss( true );		
		HandleSueecss = null;

	}

	/// <summary>
	/// Raises the cancel event.
	/// </summary>
	public static void OnCancel() 
	{
		HandleSueecss( false );		
		HandleSueecss = null;

		if(OnCancelPay != null)
		{
			OnCancelPay();
		}
	}

	internal static void Pay( string _payID, OnSuccessDelegate _action ) 
	{
		// Stored before the native call so the reply has a callback to report to; a second Pay
		// replaces it.
		HandleSueecss = _action;
		// Gets UnityPlayer.currentActivity so Java methods can be called on the running activity.
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

		// An ID matching no case calls nothing but leaves the callback set.
		switch( _payID ) 
		{
			case GEM_I:
			{
				jo.Call("PayGem_0");
			}
			break;
			
			case GEM_II:
			{
				jo.Call("PayGem_1");	
			}
			break;

			case GEM_III:
			{
				jo.Call("PayGem_2");
			}
			break;
			
			case GEM_IV:
			{
				jo.Call("PayGem_3");
			}
			break;
			case GEM_V:
			{
				jo.Call("PayGem_4");	
			}
			break;
			case GEM_VI:
			{
				jo.Call("PayGem_5");
			}
			break;
			case GEM_GIFT:
			{
				jo.Call("PayGem_Gift");
			}
			break;

		}

	}	
	internal static void MoreGame() 
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("MoreGame");
	}	
	public static void ExitGame() 
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("ExitGame");
	}	






}
