// Stands in for NGUI's NGUITools: helpers that add children and sprites under an object.
using UnityEngine;

public static class NGUITools
{
    // A copy of prefab as a child of parent, at the parent's origin with no rotation, scale one,
    // on the parent's layer.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        Attach(parent, go);
        return go;
    }

    // A new child object of go showing spriteName from atlas.
    public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName)
    {
        GameObject child = new GameObject("Sprite");
        Attach(go, child);
        UISprite sprite = child.AddComponent<UISprite>();
        sprite.atlas = atlas;
        sprite.spriteName = spriteName;
        return sprite;
    }

    static void Attach(GameObject parent, GameObject go)
    {
        if (parent == null || go == null)
        {
            return;
        }
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
    }
}
