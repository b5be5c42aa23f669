/*
 * Loads the scene bundle when a scene is entered and reports progress. LoadSceneAsset either
 * enables this component and records the scene name, or runs LoadSepcificScene. LoadSepcificScene
 * downloads the platform bundle only when SceneBundleManager holds none, returns to SelectLevel on
 * failure, and otherwise calls LoadingGUI.OnFinishDownloadAsset. LoadAssetInfo reads the scene
 * info XML from a local file or fetches and saves it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System;
using System.Xml.Serialization;

using System.Text;

public class DownloadScene : MonoBehaviour
{
    /// <summary>
    /// 进度
    /// </summary>
    public float Progress
    {
        get
        {
            // The info file counts for 10% and the files share the other 90%. With 4 files, the
            // info file done and file index 1 half loaded: 0.1 + 0.225 × 1.5 = 0.4375.
            if (sceneInfoWWW == null)
                return 0.0f;
            if (totalFile == 0)
                return sceneInfoWWW.progress * 0.1f;

            if (currentWWW == null)
                return sceneInfoWWW.progress * 0.1f + 0.9f / totalFile * downloadingFileIndex;
            else
                return sceneInfoWWW.progress * 0.1f + 0.9f / totalFile * (downloadingFileIndex + currentWWW.progress);
        }
    }

    /// <summary>
    /// 在场景加载时，将资源块加载进场景
    /// </summary>
    /// <param name="sceneName">场景名</param>
    /// <param name="isFirst"></param>
    public void LoadSceneAsset(string sceneName, bool isFirst)
    {
        downloadAll = isFirst;
        // When isFirst is true this method only enables the component and stores the scene name;
        // no download starts here in that case.
        if (isFirst)
        {
            this.enabled = true;
            loadSceneName = sceneName;
        }
        else
        {
            StartCoroutine(LoadSepcificScene(sceneName));
        }
    }

    void DrawDownloadingInfo()
    {
        // GUILayout calls work only inside OnGUI.
        foreach (string info in logInfo)
        {
            GUILayout.Label(info);
        }
        if (!finishDownload)
        {
            GUILayout.Label("Downloading Assets... " + Progress.ToString("P2"));
        }
        else
        {
            GUILayout.Label("Loading Assets");
        }
    }

    /// <summary>
    /// 加载全部场景的资源数量信息，本地有资源信息文件即读取，否则从服务器读取
    /// </summary>
    IEnumerator LoadAssetInfo()
    {
        if (File.Exists(Application.persistentDataPath + "/streamedSceneInfo.xml"))
        {
            #region 加载本地的资源信息文件
            using (FileStream fs = new FileStream(Application.persistentDataPath + "/streamedSceneInfo.xml", FileMode.Open))
            {
                XmlSerializer xs = new XmlSerializer(typeof(List<StreamedSceneInfo>));
                sceneInfoList = xs.Deserialize(fs) as List<StreamedSceneInfo>;

                totalFile = sceneInfoList.Count;
                downloadingFileIndex = 0;
            }
            #endregion
        }
        else
        {
            #region 加载服务端资源信息，注意天朝的网络并不好，这边lagging较为严重，最好加入对超时连结的容错处理
            sceneInfoWWW = new WWW(StreamedSceneInfo.RunTimeFilePath);
            yield return sceneInfoWWW;
            // Unlike DownloadExternPackage, a failed info request here ends silently, leaving
            // totalFile at 0.
            if (sceneInfoWWW.error != null)
            {
                yield break;
            }
            try
            {
                //-------加载StreamInfo类（从服务器下载记录资源块详情的xml文件->转换为UnityEngine.GameObject对象）
                sceneInfoList = StreamedSceneInfo.RuntimeLoadFromXml(sceneInfoWWW.text);

                totalFile = sceneInfoList.Count;
                downloadingFileIndex = 0;
                #region 此部分的使用场合何在？记录在本地资源信息文件之用？
                //-------把sceneInfoWWW类（数据一模一样的XmlDocument对象）里面的字符串写入本地资源名为streamedSceneInfo（后缀为.xml）的文件
                using (FileStream fs = new FileStream(Application.persistentDataPath + "/streamedSceneInfo.xml", FileMode.Create))
                {
                    byte[] info = Encoding.UTF8.GetBytes(sceneInfoWWW.text);
                    fs.Write(info, 0, info.Length);
                }
                #endregion
            }
            catch{}
            #endregion
        }
    }

    /// <summary>
    /// 加载特定场景
    /// </summary>
    /// <param name="sceneName"></param>
    /// <returns></returns>
    IEnumerator LoadSepcificScene(string sceneName)
    {
        // A bundle already stored in SceneBundleManager skips the download entirely.
        if (SceneBundleManager.SceneBundle == null)
        {
            string bundleName = CsConst.PackageName;
            string bundleUrl = "http://" + CsConst.WEB_SERVER_ROOT_URL + "/" + CsConst.PlatformPrefix + "/" + bundleName;
            //WWW是专门用来下载的 加载assets的
            currentWWW = WWW.LoadFromCacheOrDownload(bundleUrl, 0);
            yield return currentWWW;

            if (currentWWW.error != null)
            {
                // On failure the game returns to SelectLevel and OnFinishDownloadAsset is never
                // called.
                SceneTools.LoadLevel("SelectLevel");
                yield break;
            }
            SceneBundleManager.SceneBundle = currentWWW.assetBundle;
        }
        // Needs a LoadingGUI on the same GameObject.
        this.GetComponent<LoadingGUI>().OnFinishDownloadAsset();
    }
    #region Fields
    private bool downloadAll = true;

    private bool beginDownload;
    private bool finishDownload;
    private bool downLoadError;

    private WWW sceneInfoWWW;
    private WWW currentWWW;

    private List<string> logInfo = new List<string>();

    private Dictionary<string, WWW> sceneWWWs;
    private List<StreamedSceneInfo> sceneInfoList;

    //resource index info
    private int totalFile;
    private int downloadingFileIndex;

    //scene name
    private string loadSceneName;
    #endregion
}
