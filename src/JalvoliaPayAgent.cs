/*
 * Connects the JalvoliaPay channel to an Android payment call. PayMoneyByJalvoliaSdk passes an
 * amount and a description to the current activity's "payment" method. PayResult splits the
 * returned string, records the item part in GameData.currentCode and fires the matching static
 * success, failure or cancel callback. These callbacks are shared by all instances, so they have
 * to be set before a result comes back.
 */
using UnityEngine;
using VelteLix;

public class JalvoliaPayAgent : MonoBehaviour
{

	public static OnAppPaySuccess OnJalvoliaSuccess;
	public static OnAppPayFaild OnJalvoliaFaild;
	public static OnAppPayCanceled OnJalvoliaCancel;
	private const string PHONE_PAYMENT_SUCCESS = "2000";
	private const string PHONE_PAYMENT_FAILURE = "4000";
	private const string PHONE_LOGIN_FAILURE = "3000";
	private const string PHONE_LOGIN_SUCCESS = "3001";
	private const string PHONE_PAUSE_SHOW = "true";
	/// <summary>
	/// getMobilePhoneType runs for every instance. Scene persistence and the StoryBeginNarrative
	/// start happen only when payChannel is JalvoliaPay.
	/// </summary>
	void Start ()
	{
		CommonFunction.getMobilePhoneType ();
		if (GlobalPlayerInfo.Instance.payChannel != IAPPlugin.JalvoliaPay) {
			return;
		}
		DontDestroyOnLoad (gameObject);
		Camera.mainCamera.GetComponent<StoryBeginNarrative> ().InitScene ();
		Debug.Log ("JalvoliaPayAgent start");
	}
	
	/// <summary>
	/// Only a zero-argument call returns the Java string. Calls with one to three arguments return
	/// empty, and a call with more arguments invokes nothing. Off Android (StartAndroid false) no
	/// Java call is made.
	/// </summary>
	string CallAndroidMethod (string functionName, params string[] values)
	{
		if (!GameConstants.StartAndroid)
			return string.Empty;
		Debug.Log ("CallAndroidMethod : " + functionName+" values:"+values.Length);  
		string str = string.Empty;
		using (AndroidJavaClass pluginClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
			using (AndroidJavaObject jo = pluginClass.GetStatic<AndroidJavaObject> ("currentActivity")) {  
				switch (values.Length) {  
				case 0:
					Debug.Log ("CallAndroidMethod 0: " + functionName);
					str = jo.Call<string> (functionName);
					break; 
				case 1:
					Debug.Log ("CallAndroidMethod 1: " + functionName+" v0:"+values[0]);
					jo.Call (functionName, new object[] { values [0] });
					break; 
				case 2:
					Debug.Log ("CallAndroidMethod 2: " + functionName+" v0:"+values[0]+" v1:"+values[1]);
					jo.Call (functionName, new object[] { values [0], values [1] });
					break; 
				case 3:
					Debug.Log ("CallAndroidMethod 3: " + functionName+" v0:"+values[0]+" v1:"+values[1]+" v2:"+values[2]);
					jo.Call (functionName, new object[] { values [0], values [1], values [2] });
					break; 
				} 
			} 
		}
		
		return str;
	}
	
	
	public void PayMoneyByJalvoliaSdk (string moneys, string intro)
	{
		CallAndroidMethod ("payment", new string[]{moneys,intro});
	}

	public void PayResult (string code)
	{
		// The raw string is split on '&' with no preprocessing. "2000&3" gives code "2000" and
		// itemCode "3", and a string without '&' leaves itemCode empty. currentCode is overwritten
		// even when no branch matches.
		string[] data = code.Split (new char[] { '&' });
		string itemCode = string.Empty;
		code = data [0];
		
		if (data.Length >= 2) {
			itemCode = data [1];
		}
		Debug.Log ("PayResult: code:" + code + " itemCode:" + itemCode);
		GameData.currentCode = itemCode;
		if (code.Equals (PHONE_PAYMENT_SUCCESS)) {
			Debug.Log ("PayResult=Pay Success");
			if (OnJalvoliaSuccess != null) {
				OnJalvoliaSuccess ();
			} else {
				// A success result with no success handler assigned is reported through the cancel
				// callback instead.
				OnJalvoliaCancel ();
				Debug.Log ("pay success  is  null ");  
			}
			
		} else if (code.Equals (PHONE_PAYMENT_FAILURE)) {
			
			Debug.Log ("PayResult= Pay Failure");
			if (OnJalvoliaFaild != null) { 
				OnJalvoliaFaild ();
			} else {
				OnJalvoliaCancel ();
				Debug.Log ("pay faild is null");
			}
		} else if (code.Equals (PHONE_LOGIN_FAILURE)) {
			// Login failure maps straight to cancel. Other unmatched codes raise nothing.
			OnJalvoliaCancel ();
			Debug.Log ("eorror  data=" + code);  
		}
		
	}
	
	
	/// <summary>
	/// Any argument raises the cancel callback when one is set.
	/// </summary>
	public void GameBack (string game)
	{
		Debug.Log ("GameBack=" + game);
		if (OnJalvoliaCancel != null)
			OnJalvoliaCancel ();
	}
	
	/// <summary>
	/// Running count that numbers each ItsLog line on this instance.
	/// </summary>
	private int index=0;
	public void ItsLog (string log)
	{
		index++;
		Debug.Log ("log" + index + "=" + log);
	}
}
