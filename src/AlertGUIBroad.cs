using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Short notices over every screen (on GlobalData): each message stays showTime seconds of real
/// time, then the next queued one is shown.
/// </summary>
public class AlertGUIBroad : MonoBehaviour
{
    public float showTime = 2f;
    public GUIStyle messageStyle;

    private Queue<string> waiting = new Queue<string>();
    private string current;
    private bool currentSuccess;
    /// <summary>
    /// This queue runs in step with waiting. Show enqueues to both and Next dequeues from both, so
    /// each message keeps its own colour.
    /// </summary>
    private Queue<bool> waitingSuccess = new Queue<bool>();
    private float hideTime;

    public string CurrentMessage
    {
        get { return current; }
    }

    public void Show(string message, bool success = false)
    {
        if (string.IsNullOrEmpty(message))
        {
            return;
        }
        waiting.Enqueue(message);
        waitingSuccess.Enqueue(success);
        // Only an idle board shows a message at once. Otherwise the message waits until the
        // current one times out.
        if (current == null)
        {
            Next();
        }
    }

    void Update()
    {
        // This uses real time, so notices still move on while Time.timeScale is 0.
        if (current != null && Time.realtimeSinceStartup >= hideTime)
        {
            Next();
        }
    }

    void OnGUI()
    {
        if (current == null)
        {
            return;
        }
        if (messageStyle == null)
        {
            // A style is built on the first draw when none was set in the Inspector.
            messageStyle = new GUIStyle(CommonFunction.getGUIStyle());
        }
        messageStyle.normal.textColor = currentSuccess ? Color.green : Color.white;
        GUI.depth = -30;
        GUI.Label(CsGUI.CRect(212, 330, 600, 100), current, messageStyle);
    }

    private void Next()
    {
        if (waiting.Count == 0)
        {
            current = null;
            return;
        }
        current = waiting.Dequeue();
        currentSuccess = waitingSuccess.Dequeue();
        hideTime = Time.realtimeSinceStartup + showTime;
    }
}
