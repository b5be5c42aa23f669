/*
 * Drives the AndriodAppPay channel. Start initialises the Android side through "initPay".
 * PayMoneyByMMSdk requests "phonemePayment" with the value, the info and a fixed "-1". PayResult
 * maps the returned code to the static success or failure delegate. PayMoneyForEndless sets the
 * endless-mode unlock flag from a numeric code, and GameBack raises the cancel delegate.
 */
using UnityEngine;
using VelteLix;

public class MmSdkAgent : MonoBehaviour
{
	// 声明静态的委托事件
	public static OnAppPaySuccess onMmSuccess;
	public static OnAppPayFaild onMmFailure;
	public static OnAppPayCanceled onMmPayCancel;
	private int index = 0;
	

	/// <summary>
	/// "initPay" runs before the scene starts, and only for the AndriodAppPay channel. Its
	/// zero-argument call reads back a string, which is discarded here.
	/// </summary>
	void Start ()
	{
		CommonFunction.getMobilePhoneType ();
		if(GlobalPlayerInfo.Instance.payChannel != IAPPlugin.AndriodAppPay ){
			return;
		}
		DontDestroyOnLoad (gameObject);
		Debug.Log ("init MM  sdk START");
		CallAndroidMethod ("initPay");
		Debug.Log ("init MM sdk END");
	    Debug.Log ("Init Scene start");
		Camera.mainCamera.GetComponent<StoryBeginNarrative> ().InitScene ();
	}
	
	/// <summary>
	/// Only zero-argument calls return a value. One to three arguments are passed through, and with
	/// any other count nothing is called.
	/// </summary>
	string CallAndroidMethod (string functionName, params string[] values)
	{
		if (!GameConstants.StartAndroid)
			return string.Empty;
		Debug.Log ("CallAndroidMethod : " + functionName);  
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
	
	public void PayMoneyByMMSdk (string value, string info)
	{
		Debug.Log ("PayMoneyByMMSdk value=" + value);
		
		CallAndroidMethod ("phonemePayment", new string[]{value,info,"-1"});
		
	}
	
    // MM 支付回调
	public void PayResult (string code)
	{ 
		// There is no cancel fallback here. A missing handler means nothing is raised, and codes
		// other than "2000" and "4000" are only logged, though currentCode is still overwritten.
		string[] data = code.Split (new char[] { '&' });
		string itemCode = string.Empty;
		code = data [0];
		
		if (data.Length >= 2) {
			itemCode = data [1];
		}
		Debug.Log ("PayResult: code:" + code + " itemCode:" + itemCode);
		GameData.currentCode = itemCode;
		if (code.Equals ("2000")) {
			Debug.Log ("Pay Success");
			if (onMmSuccess != null) {
				onMmSuccess ();
			}
			
		} else if (code.Equals ("4000")) {
			
			Debug.Log ("Pay Failure");
			if (onMmFailure != null) {
				onMmFailure ();
			}
		} else {
			Debug.Log ("eorror  data=" + code);  
		}
		
		
	}
	
	//  无尽模式 解除枷锁 
	public void PayMoneyForEndless (string code)
	{ 
		// "2000" sets EndlessHasUnlock to true and "4000" sets it to false. Other numbers, such as
		// "3000", leave the flag unchanged. A non-numeric or null code is caught and sets it to
		// false.
		try {
		var i = int.Parse (code); //i就是你要的结果
		switch (i) {
		case 2000: 
			PlayerStoreData.Instance.EndlessHasUnlock = true; 
			break;
		case 4000: 
			PlayerStoreData.Instance.EndlessHasUnlock = false; 
			break;
		}
		}catch{
			PlayerStoreData.Instance.EndlessHasUnlock = false;
		}
	}
	
	public void PayForEndlessGameBack (string backcode)
	{ 
		// 直接跳过 
		if (backcode != "GameBack") {
			return;
		}
		
	}
	
	
	public void GameBack (string backcode)
	{ 
		// Only the exact string "GameBack" reaches the cancel delegate.
		if (backcode != "GameBack") {
			return;
		}  
		if (onMmPayCancel != null) {
			onMmPayCancel ();
		}
	}
	
	
	/// <summary>
	/// Numbers each forwarded log line with a per-instance counter.
	/// </summary>
	public void ItsLog (string log)
	{
		index++;
		Debug.Log ("log" + index + "=" + log);
	}
}
