/*
 * Downloads the extra scene bundle and hands it to the rest of the game. StartDownloadScene and
 * StartDownloadExternPackage both reset the counters and run DownloadAllScene. That coroutine
 * fetches the platform's bundle through the Unity cache, stores it in SceneBundleManager, marks
 * the package as downloaded in PlayerStoreData and loads the loading page. Failures are sent as
 * the "DownloadExternPackageError" message to the same GameObject, and Progress reports the
 * current request for the panel to poll.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System;
using System.Xml.Serialization;

using System.Text;

public class DownloadExternPackage : MonoBehaviour
{
    /// <summary>
    /// 下载进度
    /// </summary>
    public float Progress
    {
        get
        {
            // Returns 0 before any request exists, so the panel can poll before the download
            // starts.
            if (currentWWW==null)
            {
                return 0.0f;
            }
            return currentWWW.progress;
        }
    }

    public void ShowDownloadInfo()
    {
    }

    /// <summary>
    /// 开始下载外部包
    /// </summary>
    public void StartDownloadExternPackage()
    {
        // Same reset as StartDownloadScene; clearing currentWWW makes Progress read 0 until the
        // new request is created.
        totalFile = 0;
        downloadingFileIndex = 0;
        downloadError = false;
        sceneInfoWWW = null;
        currentWWW = null;
        StartCoroutine(DownloadAllScene());
    }

    /// <summary>
    /// 下载出错回调方法
    /// </summary>
    void OnDownloadError()
    {
        // SendMessage reaches every component on this GameObject that has a method of that name,
        // such as the one in DownLoadPanelInit, and logs an error if none does.
        SendMessage("DownloadExternPackageError");
    }
    /// <summary>
    /// 下载成功回调方法
    /// </summary>
    void OnDownloadFinished()
    {
        // Records the target scene name in the player info before the loading page scene is
        // loaded.
        GlobalPlayerInfo.Instance.lastLevelName = "BattleScene";
        SceneTools.LoadLevel("loadingPage");
    }
    /// <summary>
    /// 下载初始化面板确定按钮的回调方法
    /// </summary>
    /// <param name="boardID"></param>
    void OnInfoBoardYes(Board boardID)
    {
        // Confirm on the download board starts the download; confirm on the error board calls
        // ShowDownloadInfo, whose body is empty.
        if (boardID == Board.DOWNLOAD_EXTERN_PACKAGE)
        {
            StartDownloadExternPackage();
        }
        else if (boardID == Board.DOWNLOAD_ERROR)
        {
            ShowDownloadInfo();
        }
    }
    /// <summary>
    /// 初始化面板取消按钮的回调方法
    /// </summary>
    /// <param name="id"></param>
    private void OnInfoBoardBack(Board id)
    {
    }
    /// <summary>
    /// 没有用
    /// </summary>
    void ShowNeedDownloadPackageInfo()
    {
        // GUI.Label draws only when called from OnGUI, and the style comes from a SelectLevelGUI
        // that must be on the same GameObject.
        GUI.Label(
            CsGUI.CRect(245f, 250f, 525f, 175f, UIRelative.AllRelative),
            StaticGameScripts.GetSceneScript("SelectLevel").GetScript("DownloadPackage") ,
            this.GetComponent<SelectLevelGUI>().sceneViewNameStyle
        );
    }
    /// <summary>
    /// 没有用
    /// </summary>
    void ShowDownloadProgress()
    {
        GUI.Label(
            CsGUI.CRect(245f, 250f, 525f, 175f, UIRelative.AllRelative),
            StaticGameScripts.GetSceneScript("SelectLevel").GetScript("DownloadProgress") + Progress.ToString("P2"),
            this.GetComponent<SelectLevelGUI>().sceneViewNameStyle
        );
    }
    /// <summary>
    /// 没用
    /// </summary>
    void ShowDownloadError()
    {
        GUI.Label(
            CsGUI.CRect(245f, 250f, 525f, 175f, UIRelative.AllRelative),
            StaticGameScripts.GetSceneScript("SelectLevel").GetScript("DownloadError"),
            this.GetComponent<SelectLevelGUI>().sceneViewNameStyle
        );

    }


    /// <summary>
    /// 加载资源
    /// </summary>
    /// <returns></returns>
    IEnumerator LoadAssetInfo()
    {
        // A saved XML file takes priority, so the server copy is fetched only when no local file
        // exists yet.
        if (File.Exists(Application.persistentDataPath + "/streamedSceneInfo.xml"))
        {
            using (FileStream fs = new FileStream(Application.persistentDataPath + "/streamedSceneInfo.xml", FileMode.Open))
            {
                XmlSerializer xs = new XmlSerializer(typeof(List<StreamedSceneInfo>));
                _sceneInfoList = xs.Deserialize(fs) as List<StreamedSceneInfo>;

                totalFile = _sceneInfoList.Count;
                downloadingFileIndex = 0;
            }
        }
        else
        {
            sceneInfoWWW = new WWW(StreamedSceneInfo.RunTimeFilePath);
            yield return sceneInfoWWW;

            // A failed info request reports the error and stops before the counters change.
            if (sceneInfoWWW.error != null)
            {
                OnDownloadError();
                yield break;
            }


            // Any exception in parsing or saving is swallowed; a failure before the assignments
            // leaves the list and counters unchanged.
            try
            {
                //-------加载StreamInfo类（从服务器下载记录资源块详情的xml文件->转换为UnityEngine.GameObject对象）
                _sceneInfoList = StreamedSceneInfo.RuntimeLoadFromXml(sceneInfoWWW.text);
                totalFile = _sceneInfoList.Count;
                downloadingFileIndex = 0;
                #region 获取信息存在本地文件中
                //-------把sceneInfoWWW类（数据一模一样的XmlDocument对象）里面的字符串写入本地资源名为streamedSceneInfo（后缀为.xml）的文件
                using (FileStream fs = new FileStream(Application.persistentDataPath + "/streamedSceneInfo.xml", FileMode.Create))
                {
                    byte[] info = Encoding.UTF8.GetBytes(sceneInfoWWW.text);
                    fs.Write(info, 0, info.Length);
                }
                #endregion
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// 开始下载外部包
    /// </summary>
    public void StartDownloadScene()
    {
        totalFile = 0;
        downloadingFileIndex = 0;
        downloadError = false;
        sceneInfoWWW = null;
        currentWWW = null;
        StartCoroutine(DownloadAllScene());
    }

    /// <summary>
    /// 下载场景
    /// </summary>
    /// <returns></returns>
    IEnumerator DownloadAllScene()
    {
        string bundleName = CsConst.PackageName;

        string bundleUrl = "http://" + CsConst.WEB_SERVER_ROOT_URL + "/" + CsConst.PlatformPrefix + "/" + bundleName;
        Debug.Log(bundleUrl);

        // Version 0 is passed on every call, so a bundle already in the Unity cache under this URL
        // and version is reused instead of downloaded again.
        currentWWW = WWW.LoadFromCacheOrDownload(bundleUrl, 0);
        yield return currentWWW;

        if (currentWWW.error != null)
        {
            OnDownloadError();
            yield break;
        }
        // Stored globally so that DownloadScene.LoadSepcificScene finds a bundle and skips its own
        // download.
        SceneBundleManager.SceneBundle = currentWWW.assetBundle;
        PlayerStoreData.Instance.HasDownloadExtendPackage = true;
        // HasDownloadExtendPackage is set before the one-second wait and HasDownloadNewPackage
        // after it; only then does the scene switch.
        yield return new WaitForSeconds(1f);
        PlayerStoreData.Instance.HasDownloadNewPackage=true;
        OnDownloadFinished();
    }

    #region Fields
    private WWW sceneInfoWWW;
    private WWW currentWWW;

    private List<string> _logInfo = new List<string>();

    private Dictionary<string, WWW> _sceneWwWs;
    private List<StreamedSceneInfo> _sceneInfoList;

    //resource index info
    private int totalFile;
    private int downloadingFileIndex;

    private bool downloadError;
    #endregion
}
