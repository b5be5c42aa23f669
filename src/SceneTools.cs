using UnityEngine;

/// <summary>
/// Every scene change of the game goes through here: it logs the change, remembers the scene
/// asked for, and hands the load to Application.
/// </summary>
public static class SceneTools
{
    private static string requestedLevel = string.Empty;

    // The scene most recently asked for, by name or by index.
    public static string RequestedLevel
    {
        get { return requestedLevel; }
    }

    public static void LoadLevel(string levelName)
    {
        Request(levelName);
        Application.LoadLevel(levelName);
    }

    public static void LoadLevel(int index)
    {
        Request(index.ToString());
        Application.LoadLevel(index);
    }

    public static AsyncOperation LoadLevelAsync(string levelName)
    {
        Request(levelName);
        return Application.LoadLevelAsync(levelName);
    }

    public static AsyncOperation LoadLevelAsync(int index)
    {
        Request(index.ToString());
        return Application.LoadLevelAsync(index);
    }

    public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
    {
        Request(levelName);
        return Application.LoadLevelAdditiveAsync(levelName);
    }

    public static AsyncOperation LoadLevelAdditiveAsync(int index)
    {
        Request(index.ToString());
        return Application.LoadLevelAdditiveAsync(index);
    }

    private static void Request(string level)
    {
        Debug.Log("SceneTools load level: " + Application.loadedLevelName + " -> " + level);
        requestedLevel = level;
    }
}
