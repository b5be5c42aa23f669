// Stands in for LimbHacker (Limb Hacker): cuts a character in two at a joint. The first piece is the
// character without the joint's limb; the second is a copy holding the limb, with the other bone branches
// along the way to it switched off. Cuts fall on the joint itself.
using System.Collections.Generic;
using UnityEngine;

public class LimbHacker
{
    static LimbHacker _instance;

    public static LimbHacker instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LimbHacker();
            }
            return _instance;
        }
    }

    // Null when go is missing or has no joint of that name.
    public GameObject[] severByJoint(GameObject go, string jointName, float rootTipProgression)
    {
        if (go == null || string.IsNullOrEmpty(jointName))
        {
            return null;
        }
        List<int> route = new List<int>();
        if (!FindRoute(go.transform, jointName, route))
        {
            return null;
        }
        Transform root = go.transform;
        GameObject limb = (GameObject)Object.Instantiate(go, root.position, root.rotation);
        limb.transform.parent = root.parent;
        limb.transform.localScale = root.localScale;

        Transform cut = root;
        foreach (int index in route)
        {
            cut = cut.GetChild(index);
        }
        cut.gameObject.SetActive(false);

        Transform kept = limb.transform;
        for (int depth = 0; depth < route.Count; depth++)
        {
            if (depth > 0)
            {
                for (int i = 0; i < kept.childCount; i++)
                {
                    if (i != route[depth])
                    {
                        kept.GetChild(i).gameObject.SetActive(false);
                    }
                }
            }
            kept = kept.GetChild(route[depth]);
        }
        return new GameObject[] { go, limb };
    }

    // The child indices that lead from t down to the first transform named name.
    static bool FindRoute(Transform t, string name, List<int> route)
    {
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            route.Add(i);
            if (child.name == name || FindRoute(child, name, route))
            {
                return true;
            }
            route.RemoveAt(route.Count - 1);
        }
        return false;
    }
}
