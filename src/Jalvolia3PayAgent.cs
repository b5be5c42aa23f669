/*
 * Connects the Jalvolia3Pay channel to an Android payment call. PayMoneyByJalvoliaSdk hands an
 * amount and a description to the current activity's "payment" method. PayResult later parses a
 * result string, stores its item part in GameData.currentCode and fires one of three static
 * callbacks. The callbacks are static and shared by every instance, so they need to be assigned
 * before a result arrives.
 */
using UnityEngine;
using VelteLix;

public delegate void OnAppPaySuccess();
public delegate void OnAppPayFaild ();
public delegate void OnAppPayCanceled ();
public class Jalvolia3PayAgent : MonoBehaviour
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
	/// Every instance runs getMobilePhoneType, but the object is kept across scene loads and the
	/// StoryBeginNarrative scene is started only when the player's pay channel is Jalvolia3Pay.
	/// </summary>
	void Start ()
	{
		CommonFunction.getMobilePhoneType();
		if (GlobalPlayerInfo.Instance.payChannel != IAPPlugin.Jalvolia3Pay) {
			return;
		}
		DontDestroyOnLoad (gameObject);
		Camera.mainCamera.GetComponent<StoryBeginNarrative> ().InitScene ();
		Debug.Log ("Jalvolia3PayAgent start");
	}
	
	/// <summary>
	/// Calls a method on UnityPlayer.currentActivity by name. Only the zero-argument form reads
	/// back a string. Calls with one to three arguments return empty, and with more than three
	/// arguments nothing is called. When StartAndroid is false it returns empty at once.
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

	// PAYMENT_CODE&0 参数格式
	// 参数用&符号隔开 						第二个为计费点  格式为 string.Format("{0}&{1}",appPayCode,moneyType);
	public void PayResult (string code)
	{
		// The string is run through chgSpace first and then split on '&'. For example, "2000&5"
		// gives code "2000" and itemCode "5", while "4000" alone leaves itemCode empty.
		// currentCode is written before any branch, so an unmatched code still overwrites it.
		code = VelteLix.StringUtil.chgSpace(code);
		Debug.Log ("1PayResult : " + code);
		string[] data = code.Split (new char[] { '&' });
		string itemCode = string.Empty;
		code = data [0];
		
		if (data.Length >= 2) {
			itemCode = data [1];
		}
		Debug.Log ("2PayResult: code:" + code + " itemCode:" + itemCode);
		Debug.Log ("3OnJalvoliaSuccess:"+OnJalvoliaSuccess+" OnJalvoliaCancel:"+OnJalvoliaCancel+" OnJalvoliaSuccess:"+OnJalvoliaSuccess);
		
		GameData.currentCode = itemCode;
		if (code.Equals (PHONE_PAYMENT_SUCCESS)) {
			Debug.Log ("4PayResult=Pay Success");
			if (OnJalvoliaSuccess != null) {
				OnJalvoliaSuccess ();
			} else {
				Debug.Log ("5pay success  is  null ; OnJalvoliaCancel:"+OnJalvoliaCancel);  
				OnJalvoliaCancel ();
			}
		} else if (code.Equals (PHONE_PAYMENT_FAILURE)) {
			Debug.Log ("6PayResult= Pay Failure");
			if (OnJalvoliaFaild != null) { 
				OnJalvoliaFaild ();
			} else {
				Debug.Log ("7pay faild is null, OnJalvoliaCancel:"+OnJalvoliaCancel);  
				OnJalvoliaCancel ();
			}
		} else if (code.Equals (PHONE_LOGIN_FAILURE)) { 
			// The login-failure code goes straight to the cancel callback. Any code other than the
			// three checked raises no callback.
			Debug.Log ("8eorror  data=" + code+" OnJalvoliaCancel:"+OnJalvoliaCancel);  
			OnJalvoliaCancel ();
		}
	}
	
	
	/// <summary>
	/// Whatever the argument, the cancel callback is raised when one is set. The string is only
	/// logged.
	/// </summary>
	public void GameBack (string game)
	{
		Debug.Log ("GameBack=" + game);
		if (OnJalvoliaCancel != null)
			OnJalvoliaCancel ();
	}

	
	
	/// <summary>
	/// Counts ItsLog calls on this instance so each forwarded line carries a running number,
	/// starting at log1.
	/// </summary>
	private int index=0;
	public void ItsLog (string log)
	{
		index++;
		Debug.Log ("log" + index + "=" + log);
	}
}
