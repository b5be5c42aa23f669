// The scenes of the build and what each scene file held: only the objects that the code finds
// by name and the scripts that start the scene. Each root object is a prefab file under
// Resources/scene/<Scene>/; GlobalData (Resources/scene/GlobalData) comes from the first scene
// and is kept from then on, so a run that starts in a later scene makes it there.
using System.Collections.Generic;
using UnityEngine;

public static class SceneTable
{
    // The scenes, in build order; the first one starts by default.
    public static readonly string[] Names = { "Story", "MainMenu", "SelectHero", "SelectLevel", "Shop", "LuckyWheel", "LoadingPage" };

    static readonly Dictionary<string, string[]> roots = new Dictionary<string, string[]>
    {
        { "Story", new[] { "MainCamera", "UnicomPayAgent" } },
        { "MainMenu", new[] { "MainCamera", "UI Root" } },
        { "SelectHero", new[] { "MainCamera", "UI Root" } },
        { "SelectLevel", new[] { "UI Root" } },
        { "LoadingPage", new[] { "Loading" } },
    };

    // Points the engine at the scene list and makes each loaded scene's objects.
    public static void Install()
    {
        EngineLoop.Scenes = new List<string>(Names);
        EngineLoop.SceneLoadRequested += Create;
    }

    public static void Create(string scene)
    {
        if (GlobalPlayerInfo.Instance == null)
        {
            Spawn("scene/GlobalData");
        }
        string[] names;
        if (roots.TryGetValue(scene, out names))
        {
            foreach (string name in names)
            {
                Spawn("scene/" + scene + "/" + name);
            }
        }
    }

    // A scene object keeps its name, and wakes once the whole scene is made, as in Unity.
    static void Spawn(string path)
    {
        GameObject prefab = Resources.Load(path, typeof(GameObject)) as GameObject;
        bool active = prefab.activeSelf;
        prefab.SetActive(false);
        GameObject go = (GameObject)Object.Instantiate(prefab);
        prefab.SetActive(active);
        go.name = prefab.name;
        go.SetActive(active);
    }
}
