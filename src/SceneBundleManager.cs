/*
 * Static holder for the downloaded scene bundle; it stays null until a download stores one.
 */
using UnityEngine;

public class SceneBundleManager
{
    #region SceneBundle
    private static AssetBundle sceneBundle;
    public static AssetBundle SceneBundle
    {
        get { return SceneBundleManager.sceneBundle; }
        set { SceneBundleManager.sceneBundle = value; }
    }
    #endregion
}
