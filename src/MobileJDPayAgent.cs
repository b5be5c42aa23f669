/*
 * Connects the MobileJDPay channel to the Android "payment" method and turns the returned result
 * string into static success, failure or cancel callbacks. exitGameCancel clears
 * GameData.exitGameFlag. Assign the callbacks before a payment result arrives.
 */
using UnityEngine;
using VelteLix;

public class MobileJDPayAgent : MonoBehaviour
{

	public static OnAppPaySuccess OnMobileJDSuccess;
	public static OnAppPayFaild OnMobileJDFaild;
	public static OnAppPayCanceled OnMobileJDCancel;
	private const string PHONE_PAYMENT_SUCCESS = "2000";
	private const string PHONE_PAYMENT_FAILURE = "4000";
	private const string PHONE_LOGIN_FAILURE = "3000";
	private const string PHONE_LOGIN_SUCCESS = "3001";
	private const string PHONE_PAUSE_SHOW = "true";
	/// <summary>
	/// The object persists across scenes and starts StoryBeginNarrative only when payChannel is
	/// MobileJDPay.
	/// </summary>
	void Start ()
	{
		CommonFunction.getMobilePhoneType();
		if (GlobalPlayerInfo.Instance.payChannel != IAPPlugin.MobileJDPay) {
			return;
		}
		DontDestroyOnLoad (gameObject);
		Camera.mainCamera.GetComponent<StoryBeginNarrative> ().InitScene ();
	}
	
	/// <summary>
	/// Zero-argument calls return the Java string. Calls with one to three arguments return empty,
	/// and with any other count nothing is called.
	/// </summary>
	string CallAndroidMethod (string functionName, params string[] values)
	{
		if (!GameConstants.StartAndroid)
			return string.Empty;
		Debug.Log ("CallAndroidMethod : " + functionName);  
		Debug.Log ("values : " +values.Length );  
		string str = string.Empty;
		using (AndroidJavaClass pluginClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
			using (AndroidJavaObject jo = pluginClass.GetStatic<AndroidJavaObject> ("currentActivity")) {  
				switch (values.Length) {  
				case 0: 
					str = jo.Call<string> (functionName); 
					break; 
				case 1:
					jo.Call (functionName, new object[] { values [0] });
					break; 
				case 2:
					jo.Call (functionName, new object[] { values [0], values [1] });
					break; 
				case 3:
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
		// "2000&7" gives code "2000" and itemCode "7", and currentCode is set before branching.
		string[] data = code.Split (new char[] { '&' });
		string itemCode = string.Empty;
		code = data [0];
		
		if (data.Length >= 2) {
			itemCode = data [1];
		}
		GameData.currentCode = itemCode;
		Debug.Log ("PayResult: code:" + code + " itemCode:" + itemCode);
		if (code.Equals (PHONE_PAYMENT_SUCCESS)) {
			
			if (OnMobileJDSuccess != null) {
				OnMobileJDSuccess ();
			} else {
				Debug.Log ("pay success  is  null ");  
				OnMobileJDCancel ();
			}
		} else if (code.Equals (PHONE_PAYMENT_FAILURE)) {
			
			Debug.Log ("PayResult= Pay Failure");
			if (OnMobileJDFaild != null) { 
				OnMobileJDFaild ();
			} else {
				Debug.Log ("pay faild is null");
				OnMobileJDCancel ();
			}
			
		} else {
			// Every code other than the two payment codes, including "3000" and an empty string,
			// is treated as a cancel.
			OnMobileJDCancel ();
			Debug.Log ("eorror  data=" + code);  
		}
		
		
		
	}
	
	public void GameBack (string game)
	{
		Debug.Log ("GameBack=" + game);
		if (OnMobileJDCancel != null)
			OnMobileJDCancel ();
	}
	/// <summary>
	/// Resets GameData.exitGameFlag to false.
	/// </summary>
	public void exitGameCancel()
	{
		Debug.Log("取消退出游戏回调~");
		GameData.exitGameFlag=false;
	}

	/// <summary>
	/// Per-instance counter that numbers ItsLog lines.
	/// </summary>
	private int index=0;
	public void ItsLog (string log)
	{
		index++;
		Debug.Log ("log" + index + "=" + log);
	}
}
