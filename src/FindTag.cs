using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Finds objects by tag. What was found is kept per tag for the rest of the frame, so several
/// callers in one frame search the scene once; a kept answer is dropped when one of its objects
/// has been destroyed. Passing useCache = false always searches again.
/// </summary>
public class FindTag
{
    private static FindTag _instance;

    private Dictionary<string, GameObject[]> found = new Dictionary<string, GameObject[]>();
    private Dictionary<string, int> foundFrame = new Dictionary<string, int>();

    public static FindTag instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new FindTag();
            }
            return _instance;
        }
    }

    public GameObject find(string tag, bool useCache = true)
    {
        GameObject[] objs = finds(tag, useCache);
        return objs.Length > 0 ? objs[0] : null;
    }

    public GameObject[] finds(string tag, bool useCache = true)
    {
        GameObject[] objs;
        int frame;
        if (useCache && found.TryGetValue(tag, out objs) && foundFrame.TryGetValue(tag, out frame)
            && frame == Time.frameCount && AllAlive(objs))
        {
            return objs;
        }
        objs = GameObject.FindGameObjectsWithTag(tag);
        if (objs == null)
        {
            objs = new GameObject[0];
        }
        found[tag] = objs;
        foundFrame[tag] = Time.frameCount;
        return objs;
    }

    private static bool AllAlive(GameObject[] objs)
    {
        foreach (GameObject go in objs)
        {
            if (go == null)
            {
                return false;
            }
        }
        return true;
    }
}
