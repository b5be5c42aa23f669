/*
 * Links a payment channel that needs a login before each payment. PayMoneyBy91Sdk saves the amount
 * and description and asks the Java side to log in. PayResult later starts the payment with those
 * saved values when the login-success code arrives outside BeginScene. The class also drives the
 * channel's toolbar, pause page and exit calls, and switches screen orientation for the pause page
 * and the return to the game. IsBuyToken and StartBattleGame decide whether a pause request is
 * forwarded to Java.
 */
using System;
using UnityEngine;

public class NbSdkPayAgent : MonoBehaviour
{
    //PhonePayment message code number
    private const string PHONE_PAYMENT_SUCCESS = "2000";
    private const string PHONE_PAYMENT_FAILURE = "4000";
    private const string PHONE_LOGIN_FAILURE = "3000";
    private const string PHONE_LOGIN_SUCCESS = "3001";

    private const string PHONE_PAUSE_SHOW = "true";
    /// <summary>
    /// the game is pay battle token , the property is true
    /// </summary>
    public bool IsBuyToken;
    /// <summary>
    /// Start the Game stage is true;
    /// </summary>
    public bool StartBattleGame;
    /// <summary>
    /// IsShowPause91Page
    /// </summary>
    private bool IsShowPause91Page;
    /// <summary>
    /// pay success event
    /// </summary>
    public static OnAppPaySuccess OnNbPaySuccess;
    /// <summary>
    /// pay faild event
    /// </summary>
    public static OnAppPayFaild OnNbPayFaild;
    /// <summary>
    /// pay cancel event
    /// </summary>
    public static OnAppPayCanceled OnNbPayCancel;
    int index = 0;

    /// <summary>
    /// Amount and description held between PayMoneyBy91Sdk and the login-success callback that uses
    /// them.
    /// </summary>
    private string value = string.Empty;
    private string info = string.Empty;

    void Start()
    {
        CommonFunction.getMobilePhoneType();
        if (GlobalPlayerInfo.Instance.payChannel != IAPPlugin.NbPay)
        {
            return;
        }
        DontDestroyOnLoad(gameObject);
        // The SDK and its toolbar are set up only when this starts in BeginScene; if the agent
        // first starts in a later scene, both are skipped.
        if(Application.loadedLevelName == "BeginScene")
        {
            CallAndroidMethod("initSDK");
            CallAndroidMethod("ndShowToolbar");
        }
        

    }

    /// <summary>
    /// Releases the toolbar on quit; this runs even when the channel check in Start returned early.
    /// </summary>
    void OnApplicationQuit()
    {
        CallAndroidMethod("recycleToolbar");
    }

    public void GetDeviceId(string deviceId)
    {
        Debug.Log("deviceId=" + deviceId);
    }

    #region mmjyPay

    /// <summary>
    /// Only a zero-argument call returns the Java string. One to three arguments call a void
    /// method, more call nothing, and off Android nothing is called.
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

    #region 91 sdk pay
    /// <summary>
    /// Does not pay directly: the values wait in fields until PayResult receives the login-success
    /// code, so a second call before then replaces the first request.
    /// </summary>
    public void PayMoneyBy91Sdk(string value, string info)
    {
        this.value = value;
        this.info = info;
        CallAndroidMethod("ndLogin");
    }

    private void StartPayment(string value, string info, string PayType)
    {
        Debug.Log("PayMoneyByMmSdk value=" + value);
        // PayType is the third argument, so this is a three-argument call to a Java method treated
        // as void.
        CallAndroidMethod("payment", value, info, PayType);
    }

    /// <summary>
    /// Handles the Java pause-page signal. A code other than "true" sends ndPause unless a token
    /// purchase is under way. "true" sends it only during a battle without a token purchase;
    /// otherwise it fixes the screen to landscape right with portrait autorotation off.
    /// </summary>
    public void OnPauseShowPage(string code)
    {
        Debug.Log("OnPauseShowPage=" + code);
        if (!code.Equals(PHONE_PAUSE_SHOW))//pause no show
        {
            IsShowPause91Page = false;
            if (!IsBuyToken)//TokenItem NO PayForBattle
            {
                CallAndroidMethod("ndPause");
            }
        }
        else if (code.Equals(PHONE_PAUSE_SHOW))//pause show
        {
            if (StartBattleGame && !IsBuyToken)//the Game Start at battle game & NOT TokenItem PayForBattle 
            {
                CallAndroidMethod("ndPause");
            }
            else
            {
                Screen.orientation = ScreenOrientation.LandscapeRight;
                Screen.autorotateToPortrait = false;
            }
        }
        IsShowPause91Page = true;
    }

    /// <summary>
    /// result pay function
    /// </summary>
    /// <param name="code">"2000" is success ,"4000" is faild , "3000" is loginfaild </param>
    public void PayResult(string code)
    {
        // E.g. "3001&X" gives code "3001"; the item code is stored before any branch runs.
        string[] data = code.Split('&');
        string itemCode = string.Empty;
        code = data[0];
        if (data.Length >= 2)
        {
            itemCode = data[1];
        }
        Debug.Log("PayResult: code:" + code + " itemCode:" + itemCode);
        VelteLix.GameData.currentCode = itemCode;
        if (code.Equals(PHONE_PAYMENT_SUCCESS))
        {
            Debug.Log("PayResult=Pay Success");
            if (OnNbPaySuccess != null)
            {
                OnNbPaySuccess();
            }
            else
            {
                OnNbPayCancel();
                Debug.Log("pay success  is  null "); 
            }
        }
        else if (code.Equals(PHONE_PAYMENT_FAILURE))
        {
            Debug.Log("PayResult= Pay Failure");
            if (OnNbPayFaild != null)
            {
                OnNbPayFaild();
            }
            else
            {
                OnNbPayCancel();
                Debug.Log("pay faild is null");
            }
        }
        else if (code.Equals(PHONE_LOGIN_FAILURE))
        {
            OnNbPayCancel();
             Debug.Log("eorror  data=" + code);
        }
        // On login success outside BeginScene, the cancel handler is fired, IsBuyToken is set and
        // the stored payment is started with PayType "-1". In BeginScene the story scene is set up
        // instead, but only when a cancel handler is registered.
        if (code.Equals(PHONE_LOGIN_SUCCESS))
        {
            if (Application.loadedLevelName != "BeginScene")
            {
                OnNbPayCancel();
                // While this is set, pause requests are not sent to Java as ndPause; GameBack
                // clears it.
                IsBuyToken = true;
                StartPayment(value, info, "-1");
            }
            Debug.Log("login SUCCESS ");
            if (OnNbPayCancel != null)
            {
                if (Application.loadedLevelName == "BeginScene")
                {
                    Camera.mainCamera.GetComponent<StoryBeginNarrative>().InitScene();
                }
            }
        }
        else if (code.Equals(PHONE_LOGIN_FAILURE))
        {
            OnNbPayCancel();
        }
    }

    /// <summary>
    /// Turns portrait autorotation back on; GameBack and the pause handler turn it off again.
    /// </summary>
    public void AutoRotateScreen(string str)
    {
        Screen.autorotateToPortrait = true;
    }

    /// <summary>
    /// this method to back game
    /// </summary>
    /// <param name="game"></param>
    public void GameBack(string game)
    {
        Debug.Log("GameBack=" + game);
        // Returning to the game ends any token purchase, so later pause requests are sent as
        // usual.
        IsBuyToken = false;
        Screen.orientation = ScreenOrientation.LandscapeRight;
        Screen.autorotateToPortrait = false;
        if (OnNbPayCancel != null)
        {
            OnNbPayCancel();
        }
    }

    public void CloseGame(string str)
    {
        Application.Quit();
    }

    /// <summary>
    /// Requests a login and then sets up the story scene without waiting for the login result.
    /// </summary>
    public void CanBeginScene(string str)
    {
        Debug.Log("91 sdk callback   beginScene");
        CallAndroidMethod("ndLogin");
        Camera.mainCamera.GetComponent<StoryBeginNarrative>().InitScene();
    }

    public void ShowExitZHGame()
    {
        CallAndroidMethod("ndExit");
    }

    public void ShowNbToolBar()
    {
        CallAndroidMethod("ndShowToolbar");
    }

    public void HideNbToolBar()
    {
        CallAndroidMethod("ndHideToolbar");
    }

    public void RecycleToolBar()
    {
        CallAndroidMethod("recycleToolbar");
    }
    #endregion

    public void UIPause91UIPage()
    {
        // A zero-argument call, so the Java method's string result is returned by
        // CallAndroidMethod.
        CallAndroidMethod("isAppOnForeground");
    }

    public void PauseShow91PageOnGame(string str)
    {
        CallAndroidMethod("ndPause");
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
