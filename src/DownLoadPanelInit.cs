/*
 * Drives the extra-package download UI. Start fills the labels from localized text tables and
 * finds the DownloadExternPackage on the object named "DownLoadPackgePanel". Confirming the start
 * prompt closes it; if the network is reachable, the download starts and the loading panel opens,
 * otherwise the no-network panel opens. From then on Update writes the percentage each frame, and
 * DownloadExternPackageError opens the error panel.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// 初始化下载面板
/// </summary>
public class DownLoadPanelInit : MonoBehaviour
{
    public UILabel startSure,startStr,startClose,SureCannelStr,EorrorStr,EorrorClose,loadingStr;
    //MainMenu
    public UILabel CheckWarn;
    public GameObject DownLoadStartPanel, DownLoadingPanel, DownLoadEorrorPanel,DownLoadCheck;
    private bool progressStart;
    private string loading;

    private DownloadExternPackage externPackage;
	// Use this for initialization
	void Start () {
        // The bare text is kept so Update can append the percentage each frame without repeating
        // it.
        loading = StaticGameScripts.GetSceneScript("SelectLevel").GetScript("DownloadProgress");
        startSure.text = StaticGameScripts.GetSceneScript("SelectLevel").GetScript("Yes");
        startStr.text = StaticGameScripts.GetSceneScript("SelectLevel").GetScript("DownloadPackage");
        startClose.text = StaticGameScripts.GetSceneScript("SelectLevel").GetScript("Back");

        EorrorClose.text = StaticGameScripts.GetSceneScript("SelectLevel").GetScript("Yes");
        EorrorStr.text = StaticGameScripts.GetSceneScript("SelectLevel").GetScript("DownloadError");
        SureCannelStr.text = StaticGameScripts.GetSceneScript("SelectLevel").GetScript("Yes");
        CheckWarn.text = StaticGameScripts.GetSceneScript("MainMenu").GetScript("NoNet");
        loadingStr.text = loading;
        externPackage = GameObject.Find("DownLoadPackgePanel").GetComponent<DownloadExternPackage>();

    }
	
	// Update is called once per frame
	void Update () {
        // progressStart is set once the download begins and nothing here clears it, so the label
        // keeps updating from then on.
        if (progressStart)
        {
            // Progress runs from 0 to 1 and is shown as a percentage with two decimals, so 0.4567
            // shows as "45.67%".
            loadingStr.text =loading+" "+ (externPackage.Progress * 100).ToString("0.00") + "%";
        }


    }

    /// <summary>
    /// 开启网络检测提示面板
    /// </summary>
    private void ShowCheckNetPanel()
    {
        DownLoadCheck.SetActive(true);
    }
    /// <summary>
    /// 开启下载提示面板
    /// </summary>
    public void ShowDownLoadStart()
    {
        DownLoadStartPanel.SetActive(true);
    }
    /// <summary>
    /// 关闭下载提示面板
    /// </summary>
    private void CloseDownLoadStart()
    {
        DownLoadStartPanel.SetActive(false);
    }
    /// <summary>
    /// 开启下载中面板，如果网络不可用，开启网络检测提示面板，如果网络可用则开始下载，打开下载中面板
    /// </summary>
    private void ShowDownLoadingStart()
    {
        // Reachability only tells whether any network route exists; a failed server request can
        // still come back later through DownloadExternPackageError.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            ShowCheckNetPanel();
            return;
        }
        externPackage.StartDownloadScene();
        DownLoadingPanel.SetActive(true);
        progressStart = true;

    }
    /// <summary>
    /// 开启下载错误面板
    /// </summary>
    public void ShowDownLoadEorrorPanel()
    {
        DownLoadEorrorPanel.SetActive(true);
    }
    /// <summary>
    /// 关闭下载错误面板
    /// </summary>
    private void CloseDownLoadEorrorPanel()
    {
        DownLoadEorrorPanel.SetActive(false);
    }
    /// <summary>
    /// 下载错误回调方法，打开错误面板
    /// </summary>
    private void DownloadExternPackageError()
    {
        // Reached by name through the SendMessage in DownloadExternPackage.OnDownloadError, so
        // renaming this method breaks that link.
        ShowDownLoadEorrorPanel();
    }
    /// <summary>
    /// 初始化面板确定按钮的监听方法，
    /// </summary>
    private void DownLoadStartSure()
    {
        Debug.Log("start Download");
        CloseDownLoadStart();
        ShowDownLoadingStart();
    }
    /// <summary>
    /// 初始化面板取消按钮的监听方法，关闭下载面板
    /// </summary>
    private void DownLoadStartClose()
    {
        Debug.Log("CLOSE Download");
        CloseDownLoadStart();
    }
    /// <summary>
    /// 下载错误的面板确定按钮监听方法，关闭错误面板
    /// </summary>
    private void DownLoadEorror()
    {
        Debug.Log("EORROR Download");
        CloseDownLoadEorrorPanel();
    }

    private void CloseCheckWarnPanel()
    {
        DownLoadCheck.SetActive(false);
    }

}
