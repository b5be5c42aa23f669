using UnityEngine;

/// <summary>
/// A full-screen "loading" cover shown while a scene loads. Show turns it on with an optional
/// text (the menu's Loading text by default); disabling the component hides it.
/// </summary>
public class UISceneLoadingMask : MonoBehaviour
{
    public GUIStyle textStyle;

    private bool showing = false;
    private string text;

    public bool Showing
    {
        get { return showing && enabled; }
    }

    public string Text
    {
        get { return text; }
    }

    public void Show(string message = null)
    {
        if (string.IsNullOrEmpty(message))
        {
            TextScript scripts = StaticGameScripts.GetSceneScript("MainMenu");
            message = scripts != null ? scripts.GetScript("Loading") : "Loading";
        }
        text = message;
        showing = true;
        enabled = true;
    }

    void OnDisable()
    {
        showing = false;
    }

    void OnGUI()
    {
        if (!showing)
        {
            return;
        }
        if (textStyle == null)
        {
            textStyle = new GUIStyle(CommonFunction.getGUIStyle());
        }
        GUI.depth = -40;
        GUI.Label(CsGUI.CRect(0, 0, CsGUI.DesignWidth, CsGUI.DesignHeight), text, textStyle);
    }
}
