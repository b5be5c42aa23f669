/*
 * Links one payment channel between Unity and the Android activity. It becomes active only when
 * the player's pay channel matches. It sends payment requests to a Java method by name and turns
 * the result string sent back into calls on three public static delegates. PayResult splits the
 * result into a status code and an item code, and stores the item code in GameData before any
 * handler runs. GameBack and a login-failure result both report as a cancel.
 */
using System;
using UnityEngine;

public class MobileMMPayAgent : MonoBehaviour
{
    //PhonePayment message code number
    private const string PHONE_PAYMENT_SUCCESS = "2000";
    private const string PHONE_PAYMENT_FAILURE = "4000";
    private const string PHONE_LOGIN_FAILURE = "3000";
    private const string PHONE_LOGIN_SUCCESS = "3001";

    private const string PHONE_PAUSE_SHOW = "true";
    /// <summary>
    /// pay success event
    /// </summary>
    public static OnAppPaySuccess OnMobileMMSuccess;
    /// <summary>
    /// pay faild event
    /// </summary>
    public static OnAppPayFaild OnMobileMMFaild;
    /// <summary>
    /// pay cancel event
    /// </summary>
    public static OnAppPayCanceled OnMobileMMCancel;
    /// <summary>
    /// Counter read only by ItsLog to number log lines; it is incremented first, so the first entry
    /// is log1.
    /// </summary>
    int index = 0;
    void Start()
    {
        CommonFunction.getMobilePhoneType();
        if (GlobalPlayerInfo.Instance.payChannel != IAPPlugin.MobileMMPay)
        {
            return;
        }
        // Kept across scene loads so that PayResult and GameBack still have a receiver after the
        // scene changes.
        DontDestroyOnLoad(gameObject);
        Camera.mainCamera.GetComponent<StoryBeginNarrative>().InitScene();
    }

    #region mmjyPay

    /// <summary>
    /// Calls a method of the current Unity Android activity by name. Only a zero-argument call
    /// reads a string result. With one to three arguments the Java method is called as void and an
    /// empty string is returned; four or more arguments call nothing. Off Android it returns empty
    /// without touching Java.
    /// </summary>
    string CallAndroidMethod(string functionName, params string[] values)
    {
        if (!VelteLix.GameConstants.StartAndroid)  //if game not run on android
            return string.Empty;
        Debug.Log("CallAndroidMethod : " + functionName);
        Debug.Log("values : " + values.Length);
        string str = string.Empty;
        using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject activity = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                switch (values.Length)
                {
                    case 0:
                        str = activity.Call<string>(functionName);
                        break;
                    case 1:
                        activity.Call(functionName, values[0]);     //call android method
                        break;
                    case 2:
                        activity.Call(functionName, values[0], values[1]);
                        break;
                    case 3:
                        activity.Call(functionName, values[0], values[1], values[2]);
                        break;
                }
            }
        }
        return str;
    }

    public void PayMoneyByJalvoliaSdk(string moneys, string intro)
    {
        CallAndroidMethod("payment",moneys,intro);
    }

    /// <summary>
    /// result pay function
    /// </summary>
    /// <param name="code">"2000" is success ,"4000" is faild , "3000" is loginfaild </param>
    public void PayResult(string code)
    {
        // The result arrives as status&item, e.g. "2000&A1" gives code "2000" and item "A1"; with
        // no '&' the item code stays empty.
        string[] data = code.Split('&');
        string itemCode = string.Empty;
        code = data[0];
        if (data.Length >= 2)
        {
            itemCode = data[1];
        }
        Debug.Log("PayResult: code:" + code + " itemCode:" + itemCode);
        VelteLix.GameData.currentCode = itemCode;
        // Only the three codes below are handled; any other status, including the login-success
        // constant, does nothing.
        if (code.Equals(PHONE_PAYMENT_SUCCESS))
        {
            Debug.Log("PayResult=Pay Success");
            if (OnMobileMMSuccess != null)
            {
                Debug.Log("PayResult=Pay Success1");
                OnMobileMMSuccess();
            }
            else
            {
                // With no success handler registered, the cancel delegate is invoked in its place.
                Debug.Log("PayResult=Pay Success2");
                OnMobileMMCancel();
                Debug.Log("pay success  is  null "); 
            }
        }
        else if (code.Equals(PHONE_PAYMENT_FAILURE))
        {
            Debug.Log("PayResult= Pay Failure");
            if (OnMobileMMFaild != null)
            {
                OnMobileMMFaild();
            }
            else
            {
                OnMobileMMCancel();
                Debug.Log("pay faild is null");
            }
        }
        else if (code.Equals(PHONE_LOGIN_FAILURE))
        {
            OnMobileMMCancel();
             Debug.Log("eorror  data=" + code);
        }
    }

    /// <summary>
    /// this method to back game
    /// </summary>
    /// <param name="game"></param>
    public void GameBack(string game)
    {
        Debug.Log("GameBack=" + game);
        if (OnMobileMMCancel != null)
        {
            OnMobileMMCancel();
        }
    }


    /// <summary>
    /// Print log info
    /// </summary>
    /// <param name="log"></param>
    public void ItsLog(string log)
    {
        index++;
        Debug.Log("log" + index + "=" + log);
    }
    #endregion
}
