/*
 * Payment link for one channel. After confirming it is the active pay channel, it survives scene
 * loads, sends payment requests to the Android activity and reads the string result sent back.
 * PayResult separates the status from the item code, cuts the item code to its last three
 * characters, stores it in GameData.currentCode and then fires the success, fail or cancel
 * delegate. Cancel also stands in when the matching handler is not registered.
 */
using System;
using UnityEngine;

public class Unicom3PayAgent : MonoBehaviour
{
    //PhonePayment message code number 游戏开发者自定义
    //                        2000-开发者自定义的成功
    //                           3000-代表开发者自定义的登录失败
    private const string PHONE_PAYMENT_SUCCESS = "2000";//支付成功
    private const string PHONE_PAYMENT_FAILURE = "4000";//支付失败
    private const string PHONE_LOGIN_FAILURE = "3000"; //登录失败
    private const string PHONE_LOGIN_SUCCESS = "3001";//登录成功
    private const string PHONE_PAUSE_SHOW = "true";
    /// <summary>
    /// pay success event
    /// </summary>
    public static OnAppPaySuccess OnUnicomSuccess;
    /// <summary>
    /// pay faild event
    /// </summary>
    public static OnAppPayFaild OnUnicomFaild;
    /// <summary>
    /// pay cancel event
    /// </summary>
    public static OnAppPayCanceled OnUnicomCancel;
    int index = 0;
    void Start()
    {
        CommonFunction.getMobilePhoneType();
        if (GlobalPlayerInfo.Instance.payChannel != IAPPlugin.Unicom3Pay)
        {
            return;
        }
        DontDestroyOnLoad(gameObject);
        Camera.mainCamera.GetComponent<StoryBeginNarrative>().InitScene();
    }
    #region toPayUniom

    /// <summary>
    /// Logs the function and every argument before calling; only the zero-argument branch returns
    /// the Java string, and four or more arguments call nothing.
    /// </summary>
    string CallAndroidMethod(string functionName, params string[] values)
    {
        if (!VelteLix.GameConstants.StartAndroid)  //if game not run on android
            return string.Empty;
        Debug.Log("CallAndroidMethod : " + functionName + " values:" + values.Length);
        string str = string.Empty;
        using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject activity = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                switch (values.Length)
                {
                    case 0:
                        Debug.Log("CallAndroidMethod 0: " + functionName);
                        str = activity.Call<string>(functionName);
                        break;
                    case 1:
                        Debug.Log("CallAndroidMethod 1: " + functionName + " v0:" + values[0]);
                        activity.Call(functionName, values[0]);     //call android method  activity.Call <返回类型>("方法名",参数1,参数2;)
                        break;
                    case 2:
                        Debug.Log("CallAndroidMethod 2: " + functionName + " v0:" + values[0] + " v1:" + values[1]);
                        activity.Call(functionName, values[0], values[1]);
                        break;
                    case 3:
                        Debug.Log("CallAndroidMethod 3: " + functionName + " v0:" + values[0] + " v1:" + values[1] +" v2:"+ values[2]);
                        activity.Call(functionName, values[0], values[1], values[2]);
                        break;
                }
            }
        }
        return str;
    }

    /// <summary>
    /// Two arguments, so the Java payment method is called as void and no result is read.
    /// </summary>
    public void PayMoneyByUnicomSdk(string moneys, string intro)
    {
        CallAndroidMethod("payment", moneys, intro);
    }

    /// <summary>
    /// 接收Android平台支付返回结果
    /// </summary>
    /// <param name="code">code为返回结果 , 道具代码在第二位 可以用数组分解开来</param>
    public void PayResult(string code)
    {
        // Input "2000&300008123" splits into status "2000" and item "300008123"; without '&' the
        // item stays empty and is not shortened.
        string[] data = code.Split('&');
        string itemCode = string.Empty;
        code = data[0];
        if (data.Length >= 2)
        {
            itemCode = data[1];
        }

        // Codes shorter than three characters are kept whole. The start offset uses itemCode's own
        // length, so when chgSpace returns a string of equal length only the last three characters
        // remain, e.g. "300008123" becomes "123".
        if (itemCode != string.Empty && itemCode.Length>=3)
        {
            itemCode = VelteLix.StringUtil.chgSpace(itemCode).Substring(itemCode.Length - 3);
        }
        // Stored before the delegates run, so handlers can read the item code of this result.
        VelteLix.GameData.currentCode = itemCode;
        Debug.Log("PayResult: code:" + code + " itemCode:" + itemCode );
        // Statuses not handled here, including the login-success constant, produce no callback.
        if (code.Equals(PHONE_PAYMENT_SUCCESS))
        {
            Debug.Log("PayResult=Pay Success");
            if (OnUnicomSuccess != null)
            {
                OnUnicomSuccess();
            }
            else
            {
                // With no success handler, the cancel delegate is invoked in its place.
                OnUnicomCancel();
                Debug.Log("pay success  is  null ");
            }
        }
        else if (code.Equals(PHONE_PAYMENT_FAILURE))
        {
            Debug.Log("PayResult= Pay Failure");
            if (OnUnicomFaild != null)
            {
                OnUnicomFaild();
            }
            else
            {
                OnUnicomCancel();
                Debug.Log("pay faild is null");
            }
        }
        else if (code.Equals(PHONE_LOGIN_FAILURE))
        {
            OnUnicomCancel();
             Debug.Log("eorror  data=" + code);
        }
    }

    /// <summary>
    /// 支付成功后返回游戏界面
    /// </summary>
    /// <param name="game"></param>
    public void GameBack(string game)
    {
        Debug.Log("GameBack=" + game);
        // Any return to the game is reported through the cancel delegate; success is reported only
        // by PayResult.
        if (OnUnicomCancel != null)
        {
            OnUnicomCancel();
        }
    }
    #endregion

    /// <summary>
    /// Print log info
    /// </summary>
    /// <param name="log"></param>
    public void ItsLog(string log)
    {
        // Numbers each log line from 1 upward with a per-instance counter.
        index++;
        Debug.Log("log" + index + "=" + log);
    }
}
