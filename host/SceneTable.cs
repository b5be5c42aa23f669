// The scenes of the build and what each scene file held: only the objects that the code finds
// by name and the scripts that start the scene. Each root object is a prefab file under
// Resources/scene/<Scene>/. The first scene also holds GlobalData (Resources/scene/GlobalData),
// with the camera shake root (Resources/scene/ShakeCamera) under it, kept from then on; a run
// that starts in a later scene makes them and the first scene's other kept objects (the pay agent
// and FPS) and lets them start before that scene loads.
using System.Collections.Generic;
using UnityEngine;

public static class SceneTable
{
    // The scenes, in build order; the first one starts by default.
    public static readonly string[] Names = { "Story", "MainMenu", "SelectHero", "SelectLevel", "Shop", "LuckyWheel", "loadingPage", "scene_1", "scene_2", "scene_11", "City", "Country", "Null" };

    static readonly Dictionary<string, string[]> roots = new Dictionary<string, string[]>
    {
        { "Story", new[] { "Main Camera", "UnicomPayAgent", "FPS" } },
        { "MainMenu", new[] { "Main Camera", "UI Root" } },
        { "SelectHero", new[] { "Main Camera", "RoleRotationContainer", "UI Root" } },
        { "SelectLevel", new[] { "Main Camera", "UI Root" } },
        { "Shop", new[] { "ShopGUI" } },
        { "LuckyWheel", new[] { "UI Root" } },
        { "loadingPage", new[] { "Loading" } },
        { "scene_1", new[] { "Ground", "ZombieSpawner", "BattleSceneManager" } },
        { "scene_2", new[] { "Ground", "ZombieSpawner", "BattleSceneManager" } },
        { "scene_11", new[] { "Ground", "ZombieSpawner", "BattleSceneManager" } },
        { "City", new[] { "Anchor", "Anchor3D", "CameraTarget", "GlobalData", "Camera" } },
        { "Country", new[] { "Floor", "StartPoint", "DoorPoint" } },
    };

    // Points the engine at the scene list and makes each loaded scene's objects.
    public static void Install()
    {
        EngineLoop.Scenes = new List<string>(Names);
        EngineLoop.SceneLoadRequested += Create;
    }

    // Starts the named scene; a later one starts behind the first scene's kept objects, which
    // run a frame (their Awake and Start) before it loads. The city (City) makes its own kept
    // objects instead; its GlobalData is made before its Camera, so that Main.init runs first.
    public static void Start(string scene)
    {
        if (scene == Names[0] || scene == "City")
        {
            EngineLoop.StartScene(scene);
            return;
        }
        if (GlobalPlayerInfo.Instance == null)
        {
            SpawnKept();
            // The first scene's pay agent and frame counters, which it keeps. The agent's Start kept
            // it and began the story there; disabled, it does not run again here.
            GameObject agent = Spawn("scene/Story/UnicomPayAgent");
            agent.GetComponent<UnicomPayAgent>().enabled = false;
            Object.DontDestroyOnLoad(agent);
            Spawn("scene/Story/FPS");
            EngineLoop.Frame();
        }
        Application.LoadLevel(scene);
        EngineLoop.Frame();
    }

    public static void Create(string scene)
    {
        if (scene == Names[0])
        {
            SpawnKept();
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

    static void SpawnKept()
    {
        GameObject global = Spawn("scene/GlobalData");
        Spawn("scene/ShakeCamera").transform.parent = global.transform;
        Spawn("scene/Anchor3D").transform.parent = global.transform;
    }

    // A scene object keeps its name, and wakes once the whole scene is made, as in Unity.
    static GameObject Spawn(string path)
    {
        GameObject prefab = Resources.Load(path, typeof(GameObject)) as GameObject;
        bool active = prefab.activeSelf;
        prefab.SetActive(false);
        GameObject go = (GameObject)Object.Instantiate(prefab);
        prefab.SetActive(active);
        go.name = prefab.name;
        go.SetActive(active);
        return go;
    }
}
