// Stands in for NGUI's UICamera, which turns touches into NGUI events: nothing is raycast; the host or a test names the object clicked.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    // Stand-in only: clicks go as NGUI raises them: OnPress(true), OnPress(false), then OnClick,
    // sent to every script on the object; meanwhile Input reports the one finger that taps it.
    // False when go cannot take a click: missing, inactive, a disabled UIImageButton, under a
    // panel that is off, or a collider that is off or has no size (NGUI's touches hit colliders).
    public static bool Click(GameObject go)
    {
        if (!CanClick(go))
        {
            return false;
        }
        Touch[] before = Input.touches;
        Touch tap = new Touch();
        tap.phase = TouchPhase.Ended;
        tap.tapCount = 1;
        Input.SetTouches(tap);
        try
        {
            go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }
        finally
        {
            Input.SetTouches(before);
        }
        return true;
    }

    // Stand-in only: clicks the active object of that name that can take a click; of several,
    // the one nearest the camera (lowest world z, as NGUI layers put upper windows nearer), and
    // of those the latest made; NAME#N (when no object is named so) the Nth made of that name,
    // as the IMGUI's buttons of the same text are told apart. False when there is none.
    public static bool Click(string name)
    {
        int hash = name.LastIndexOf('#');
        int nth;
        if (hash > 0 && int.TryParse(name.Substring(hash + 1), out nth) && Candidates(name).Count == 0)
        {
            List<GameObject> named = Candidates(name.Substring(0, hash));
            return nth >= 1 && nth <= named.Count && Click(named[nth - 1]);
        }
        GameObject best = null;
        foreach (GameObject go in Candidates(name))
        {
            if (best == null || go.transform.position.z <= best.transform.position.z)
            {
                best = go;
            }
        }
        return best != null && Click(best);
    }

    // Stand-in only: the names of the active objects that react to a click (they have a script
    // with OnClick or OnPress), for the host to show what can be clicked.
    public static List<string> ClickableNames()
    {
        List<string> names = new List<string>();
        foreach (GameObject go in EngineLoop.objects.ToArray())
        {
            if (CanClick(go) && Reacts(go) && !names.Contains(go.name))
            {
                names.Add(go.name);
            }
        }
        return names;
    }

    static List<GameObject> Candidates(string name)
    {
        List<GameObject> found = new List<GameObject>();
        foreach (GameObject go in EngineLoop.objects.ToArray())
        {
            if (go.name == name && CanClick(go))
            {
                found.Add(go);
            }
        }
        return found;
    }

    static bool CanClick(GameObject go)
    {
        if (go == null || !go.activeInHierarchy)
        {
            return false;
        }
        Collider box = go.GetComponent<Collider>();
        if (box != null && (!box.enabled || (box is BoxCollider && ((BoxCollider)box).size == Vector3.zero)))
        {
            return false;
        }
        UIImageButton button = go.GetComponent<UIImageButton>();
        if (button != null && !button.isEnabled)
        {
            return false;
        }
        // A panel that is switched off draws nothing of its widgets, so there is nothing to tap.
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            UIPanel panel = t.GetComponent<UIPanel>();
            if (panel != null)
            {
                return panel.enabled;
            }
        }
        return true;
    }

    static bool Reacts(GameObject go)
    {
        foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
        {
            if (EngineLoop.FindMethod(b.GetType(), "OnClick", false) != null || EngineLoop.FindMethod(b.GetType(), "OnPress", true) != null)
            {
                return true;
            }
        }
        return false;
    }
}
