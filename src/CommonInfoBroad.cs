using UnityEngine;

/// <summary>
/// The modal info board of the IMGUI screens. ShowInfoBroad enables it with a body (drawn by the
/// caller's ShowInfoFunc) and one or two buttons; the answer is sent to the scripts of this object
/// as OnInfoBoardYes(Board) or OnInfoBoardBack(Board), and the board closes. The buttons appear
/// only after buttonDelay seconds (real time, so a paused battle does not hold them).
/// </summary>
public class CommonInfoBroad : MonoBehaviour
{
    public delegate void ShowInfoFunc();

    public GUIStyle buttonStyle = new GUIStyle();

    private Board boardID;
    private ShowInfoFunc showInfo;
    private string yesText;
    private string backText;
    private float buttonTime;

    public Board BoardID
    {
        get { return boardID; }
    }

    void Awake()
    {
        // Nothing to show until ShowInfoBroad is called.
        if (showInfo == null)
        {
            enabled = false;
        }
    }

    public void ShowInfoBroad(Board id, ShowInfoFunc func, string yes, string back = null, float buttonDelay = 0f)
    {
        boardID = id;
        showInfo = func;
        yesText = yes;
        backText = back;
        buttonTime = Time.realtimeSinceStartup + buttonDelay;
        enabled = true;
    }

    void OnGUI()
    {
        if (showInfo == null)
        {
            return;
        }
        GUI.depth = -20;
        showInfo();
        if (Time.realtimeSinceStartup < buttonTime)
        {
            return;
        }
        bool twoButtons = !string.IsNullOrEmpty(backText);
        float yesX = twoButtons ? 290 : 412;
        if (GUI.Button(CsGUI.CRect(yesX, 470, 200, 80), yesText, buttonStyle))
        {
            Close();
            SendMessage("OnInfoBoardYes", boardID, SendMessageOptions.DontRequireReceiver);
        }
        else if (twoButtons && GUI.Button(CsGUI.CRect(534, 470, 200, 80), backText, buttonStyle))
        {
            Close();
            SendMessage("OnInfoBoardBack", boardID, SendMessageOptions.DontRequireReceiver);
        }
    }

    private void Close()
    {
        showInfo = null;
        enabled = false;
    }
}
