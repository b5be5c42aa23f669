/*
 * Payment link for a channel that tags each request with an order id. Start logs in through the
 * Java side when this is the active channel. PayMoneyByXiaoMiSDK creates a fresh GUID and sends it
 * with the amount, and PayResult acts only on replies whose id matches the latest GUID. The first
 * four characters of the reply hold the status, which is mapped onto the static success, fail and
 * cancel delegates.
 */
using System;
using UnityEngine;

public class XiaoMiPayAgent : MonoBehaviour
{
    //PhonePayment message code number
    private const string PHONE_PAYMENT_SUCCESS = "2000";
    private const string PHONE_PAYMENT_FAILURE = "4000";
    private const string PHONE_LOGIN_FAILURE = "3000";
    private const string PHONE_LOGIN_SUCCESS = "3001";

    private const string PHONE_PAUSE_SHOW = "true";

    /// <summary>
    /// Id of the most recent payment request; it is replaced on every call, so only the newest
    /// request's reply is accepted.
    /// </summary>
    private string OddNum;//guid
    /// <summary>
    /// pay success event
    /// </summary>
    public static OnAppPaySuccess OnXMPaySuccess;
    /// <summary>
    /// pay faild event
    /// </summary>
    public static OnAppPayFaild OnXMPayFaild;
    /// <summary>
    /// pay cancel event
    /// </summary>
    public static OnAppPayCanceled OnXMPayCancel;
    int index = 0;
    void Start()
    {
        CommonFunction.getMobilePhoneType();
        if (GlobalPlayerInfo.Instance.payChannel != IAPPlugin.xiaomiPay)
        {
            return;
        }
        DontDestroyOnLoad(gameObject);
        // Login is requested before the story scene is set up.
        CallAndroidMethod("miLogin");
        Camera.mainCamera.GetComponent<StoryBeginNarrative>().InitScene();

    }



    #region mmjyPay

    /// <summary>
    /// Zero-argument calls return the Java string; one to three arguments call void methods, and
    /// four or more call nothing.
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

    public void PayMoneyByXiaoMiSDK(string moneys)
    {
        OddNum = Guid.NewGuid().ToString();
        // Three arguments: the amount, the new order id and a fixed "-1".
        CallAndroidMethod("miPayment",moneys,OddNum,"-1");
    }

    /// <summary>
    /// result pay function
    /// </summary>
    /// <param name="code">"2000" is success ,"4000" is faild , "3000" is loginfaild </param>
    public void PayResult(string code)
    {
        // The reply is split at '&' first, so the order id stays in data[0] together with the
        // status.
        string[] data = code.Split('&');
        string itemCode = string.Empty;
        code = data[0];
        if (data.Length >= 2)
        {
            itemCode = data[1];
        }
        Debug.Log("PayResult: code:" + code + " itemCode:" + itemCode);
        VelteLix.GameData.currentCode = itemCode;
        // E.g. "2000" followed by the GUID gives status "2000" and an id equal to OddNum; the
        // status is always read as exactly four characters.
        string codeTemp = code.Substring(0, 4);
        string oddTemp = code.Substring(4);
        Debug.Log("OddCode=" + oddTemp);
        //如果编号不一样则不会触发回调函数
        //code前四位为结果代码。剩余为提供给Unity的编号，如果编号不一样则为遗留的支付请求
        if (!oddTemp.Equals(OddNum))//匹配生成的OrderId ，符合则采集CODE，不符合则不会执行下面语句不采集CODE
            return;
        Debug.Log("PayResult=" + code);
        // The status is compared through codeTemp rather than code, because code still contains
        // the id.
        if (codeTemp.Equals(PHONE_PAYMENT_SUCCESS))
        {
            Debug.Log("PayResult=Pay Success");
            if (OnXMPaySuccess != null)
            {
                OnXMPaySuccess();
            }
            else
            {
                // With no success handler registered, cancel is fired instead; the failure branch
                // below does the same.
                OnXMPayCancel();
                Debug.Log("pay success  is  null ");
            }
        }
        else if (codeTemp.Equals(PHONE_PAYMENT_FAILURE))
        {
            Debug.Log("PayResult= Pay Failure");
            if (OnXMPayFaild != null)
            {
                OnXMPayFaild();
            }
            else
            {
                OnXMPayCancel();
                Debug.Log("pay faild is null");
            }
        }
        else if (codeTemp.Equals(PHONE_LOGIN_FAILURE))
        {
            // Login failure reports a cancel; other statuses produce no callback.
            OnXMPayCancel();
             Debug.Log("eorror  data=" + codeTemp);
        }
    }

    /// <summary>
    /// this method to back game
    /// </summary>
    /// <param name="game"></param>
    public void GameBack(string game)
    {
        Debug.Log("GameBack=" + game);
        // Leaving the payment screen reports a cancel without any order-id check.
        if (OnXMPayCancel != null)
        {
            OnXMPayCancel();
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
