using UnityEngine;

/// <summary>
/// The loading page: loads GlobalPlayerInfo.nextLevelName, the level chosen before it, and shows
/// the progress. When the scene package had to be downloaded first, DownloadScene calls
/// OnFinishDownloadAsset to go on. The page is kept through the load (LoadNoDestory) and closes
/// when a battle scene reports that it has finished initializing, or at once in another scene.
/// </summary>
public class LoadingGUI : MonoBehaviour
{
    private AsyncOperation loading;

    void Start()
    {
        if (GetComponent<DownloadScene>() == null || !GetComponent<DownloadScene>().enabled)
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
        if (loading == null)
        {
            return;
        }
        GameObject manager = GameObject.Find("BattleSceneManager");
        if (manager == null)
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
