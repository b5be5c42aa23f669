// The start: does Unity's part (the scenes' start objects and the player loop) and no more.
// dotnet run --project host -- [Scene] [steps...]
//   a number runs that many frames; click:NAME clicks the IMGUI button NAME.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Program
{
    // The scenes, in build order; the first one starts by default.
    static readonly string[] SceneNames = { "Story", "MainMenu", "SelectHero", "SelectLevel", "Shop", "LuckyWheel", "LoadingPage" };

    // For each scene, the objects that the code finds by name and the scripts that start it.
    static readonly Dictionary<string, Action> SceneObjects = new Dictionary<string, Action>();

    public static int Main(string[] args)
    {
        string work = Path.Combine(Path.GetTempPath(), "game-host");
        Directory.CreateDirectory(work);
        Application.persistentDataPath = work;
        Application.dataPath = work;

        EngineLoop.Scenes = new List<string>(SceneNames);
        EngineLoop.SceneLoadRequested += delegate(string scene)
        {
            Console.WriteLine("== scene " + scene);
            Action create;
            if (SceneObjects.TryGetValue(scene, out create))
            {
                create();
            }
        };

        int next = 0;
        string first = SceneNames[0];
        if (args.Length > 0 && !char.IsDigit(args[0][0]) && !args[0].StartsWith("click:"))
        {
            first = args[0];
            next = 1;
        }
        EngineLoop.StartScene(first);
        List<string> steps = new List<string>(args).GetRange(next, args.Length - next);
        if (steps.Count == 0)
        {
            steps.Add("300");
        }
        string drawn = string.Empty;
        foreach (string step in steps)
        {
            int frames;
            if (step.StartsWith("click:"))
            {
                GUI.Click(step.Substring(6));
                frames = 1;
            }
            else if (!int.TryParse(step, out frames))
            {
                Console.Error.WriteLine("unknown step: " + step);
                return 2;
            }
            for (int i = 0; i < frames; i++)
            {
                EngineLoop.Frame();
                string now = string.Join(" | ", GUI.drawn);
                if (now != drawn && now.Length > 0)
                {
                    Console.WriteLine("[gui] " + now);
                }
                drawn = now;
            }
        }
        return 0;
    }
}
