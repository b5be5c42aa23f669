/*
 * Connects a payment channel to Unity. When it is the active channel, Start logs in through the
 * Java side and sets up the story scene. ThreeSixZeroPay converts the amount and starts a payment,
 * and PayResult maps the returned status code onto three public static delegates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ThreeSixZeroAgent : MonoBehaviour
{
    
    public static OnAppPaySuccess OnTSZPaySuccess;
    public static OnAppPayFaild OnTSZPayFaild;
    public static OnAppPayCanceled OnTSZPayCancel;

    int index = 0;
    void Start()
    {
        CommonFunction.getMobilePhoneType();
        if (GlobalPlayerInfo.Instance.payChannel != IAPPlugin.ThreehundredAndSixty)
        {
            return;
        }
        // Persists across scenes so later callbacks still find this object.
        DontDestroyOnLoad(gameObject);
        LoginSdk();
        Camera.mainCamera.GetComponent<StoryBeginNarrative>().InitScene();
    }


    #region toPayUniom

    /// <summary>
    /// Only a zero-argument call returns the Java string. One to three arguments return empty, more
    /// arguments call nothing, and off Android it returns empty at once.
    /// </summary>
    string CallAndroidMethod(string functionName, params string[] values)
    {
        if (!VelteLix.GameConstants.StartAndroid)  //if game not run on android
            return string.Empty;
        Debug.Log("CallAndroidMethod : " + functionName);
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

    /// <summary>
    /// The amount is parsed as a whole number and multiplied by 100, e.g. "5" becomes "500"; a
    /// non-integer such as "5.5" makes int.Parse throw before Java is called.
    /// </summary>
    public void ThreeSixZeroPay(string moneys)
    {
        var fMoneys = (int.Parse(moneys) * 100).ToString();
        CallAndroidMethod("unityCallSdkPayment", fMoneys, "-1");
    }

    public void LoginSdk()
    {
        CallAndroidMethod("unityCallSdkLogin");
    }

    public void QuitSdk()
    {
        CallAndroidMethod("unityCallSdkQuit");
    }

    private void GameQuit(string code)
    {
        // Quits whatever code string is passed in.
        Application.Quit();
    }



    /// <summary>
    /// 接收Android平台支付返回结果
    /// wjjyPay回调接口，结果通过UnitySendMessage回调
    /// </summary>
    /// <param name="code">code为返回结果， data:附加数据信息 1级道具代码</param>
    private void PayResult(string code)
    {
        // The status comes before '&' and the item code after it; "4000&P2" stores item "P2" first
        // and then fires the fail delegate.
        string[] data = code.Split('&');
        string itemCode = string.Empty;
        code = data[0];
        if (data.Length >= 2)
        {
            itemCode = data[1];
        }
        Debug.Log("PayResult: code:" + code + " itemCode:" + itemCode);
        VelteLix.GameData.currentCode = itemCode;


        // Each handler is invoked only when registered; "3000" reports as a cancel and any other
        // status is ignored.
        switch (code)
        {
            case "2000":
                if (OnTSZPaySuccess != null)
                {
                    OnTSZPaySuccess();
                }
                break;
            case "4000":
                if (OnTSZPayFaild != null)
                {
                    OnTSZPayFaild();
                }
                break;
            case "3000":
                if (OnTSZPayCancel != null)
                {
                    OnTSZPayCancel();
                }
                break;


        }

    }

    /// <summary>
    ///  支付成功后返回游戏界面
    /// </summary>
    /// <param name="game"></param>
    private void GameBack(string game)
    {
        
        // A return to the game is reported as a cancel whenever a cancel handler is registered,
        // whatever string is passed.
        if (OnTSZPayCancel != null)
        {
            OnTSZPayCancel();
        }
    }
    #endregion

    /// <summary>
    /// Print log info
    /// </summary>
    /// <param name="log"></param>
    public void ItsLog(string log)
    {
        index++;
        Debug.Log("log" + index + "=" + log);
    }
    #region
    private static Dictionary<string, int> rc;
    #endregion
}
