using UnityEngine;

/// <summary>
/// The loading page: loads GlobalPlayerInfo.nextLevelName, the level chosen before it, and shows
/// the progress. A level whose scene is not in the build is in the scene package: DownloadScene
/// fetches it first and calls OnFinishDownloadAsset to go on, or goes back to SelectLevel. The page is kept through the load (LoadNoDestory) and closes
/// when a battle scene reports that it has finished initializing, or at once in another scene.
/// </summary>
public class LoadingGUI : MonoBehaviour
{
    private AsyncOperation loading;

    void Start()
    {
        string level = GlobalPlayerInfo.Instance.nextLevelName;
        if (GetComponent<DownloadScene>() != null && !Application.CanStreamedLevelBeLoaded(level))
        {
            GetComponent<DownloadScene>().LoadSceneAsset(level, false);
        }
        else if (GetComponent<DownloadScene>() == null || !GetComponent<DownloadScene>().enabled)
        {
            OnFinishDownloadAsset();
        }
    }

    public void OnFinishDownloadAsset()
    {
        if (loading == null)
        {
            loading = Application.LoadLevelAsync(GlobalPlayerInfo.Instance.nextLevelName);
        }
    }

    void OnLevelWasLoaded(int level)
    {
        if (Application.loadedLevelName == "loadingPage")
        {
            return;
        }
        GameObject manager = GameObject.Find("BattleSceneManager");
        if (manager == null || loading == null)
        {
            Destroy(gameObject);
            return;
        }
        manager.GetComponent<BattleSceneManager>().OnInitializeFinished += OnSceneInitializeFinished;
    }

    private void OnSceneInitializeFinished()
    {
        Destroy(gameObject);
    }

    void OnGUI()
    {
        if (loading != null)
        {
            GUI.Label(CsGUI.CRect(412, 600, 200, 40), StaticGameScripts.GetSceneScript("MainMenu").GetScript("Loading") + loading.progress.ToString("P0"));
        }
    }
}
