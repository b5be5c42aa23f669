using UnityEngine;

/// <summary>
/// The IMGUI level select's style holder; DownloadExternPackage draws its notices with it.
/// </summary>
public class SelectLevelGUI : MonoBehaviour
{
    public GUIStyle sceneViewNameStyle = new GUIStyle();
}
