// The start: does Unity's part (the scenes' start objects and the player loop) and no more.
// dotnet run --project host -- [Scene] [steps...]
//   a number runs that many frames; click:NAME clicks the NGUI object NAME (a path like
//   Scene_1/Maps/Map_2 picks one of several), else the IMGUI button NAME; touch:X,Y puts a finger
//   on the screen at X,Y (pixels from the bottom left; touch:X,Y/X,Y two fingers, touch: lifts
//   them), where it stays until the next touch step; type:NAME=TEXT sets the text of the UIInput
//   named NAME. Prints the log lines, each scene change, and what NGUI, IMGUI and the TextMesh
//   texts show when it changes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
    static string shownGui = string.Empty;
    static string shownNgui = string.Empty;
    static string shownText = string.Empty;

    public static int Main(string[] args)
    {
        string work = Path.Combine(Path.GetTempPath(), "game-host");
        Directory.CreateDirectory(work);
        Application.persistentDataPath = work;
        Application.dataPath = work;
        Debug.toConsole = false;

        SceneTable.Install();
        EngineLoop.SceneLoadRequested += delegate(string scene)
        {
            PrintLog();
            Console.WriteLine("== scene " + scene);
        };

        int next = 0;
        string first = SceneTable.Names[0];
        if (args.Length > 0 && !char.IsDigit(args[0][0]) && !args[0].Contains(":"))
        {
            first = args[0];
            next = 1;
        }
        SceneTable.Start(first);
        PrintLog();
        List<string> steps = new List<string>(args).GetRange(next, args.Length - next);
        if (steps.Count == 0)
        {
            steps.Add("300");
        }
        foreach (string step in steps)
        {
            int frames;
            if (step.StartsWith("click:"))
            {
                string name = step.Substring(6);
                Console.WriteLine("-> click " + name);
                bool clicked = name.Contains("/") ? UICamera.Click(GameObject.Find(name)) : UICamera.Click(name);
                if (!clicked)
                {
                    GUI.Click(name);
                }
                frames = 1;
            }
            else if (step.StartsWith("touch:"))
            {
                Console.WriteLine("-> touch " + step.Substring(6));
                Input.SetTouches(Touches(step.Substring(6)));
                frames = 1;
            }
            else if (step.StartsWith("type:"))
            {
                string[] field = step.Substring(5).Split(new[] { '=' }, 2);
                Console.WriteLine("-> type " + field[0]);
                GameObject.Find(field[0]).GetComponent<UIInput>().text = field[1];
                frames = 1;
            }
            else if (!int.TryParse(step, out frames))
            {
                Console.Error.WriteLine("unknown step: " + step);
                return 2;
            }
            PrintLog();
            for (int i = 0; i < frames; i++)
            {
                EngineLoop.Frame();
                // A frame takes at least a millisecond, so that the game server's replies arrive.
                System.Threading.Thread.Sleep(1);
                PrintLog();
                PrintShown();
            }
        }
        return 0;
    }

    // The fingers of a touch step, numbered in order: "X,Y/X,Y".
    static Touch[] Touches(string places)
    {
        List<Touch> touches = new List<Touch>();
        foreach (string place in places.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
        {
            string[] xy = place.Split(',');
            Touch touch = new Touch();
            touch.fingerId = touches.Count;
            touch.position = new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
            touches.Add(touch);
        }
        return touches.ToArray();
    }

    static void PrintLog()
    {
        lock (Debug.lines)
        {
            foreach (string line in Debug.lines)
            {
                Console.WriteLine(line);
            }
            Debug.lines.Clear();
        }
    }

    static void PrintShown()
    {
        string ngui = string.Join(" | ", UILabel.VisibleTexts());
        if (ngui != shownNgui && ngui.Length > 0)
        {
            Console.WriteLine("[ngui] " + ngui.Replace("\n", " / "));
        }
        shownNgui = ngui;
        string gui = string.Join(" | ", GUI.drawn);
        if (gui != shownGui && gui.Length > 0)
        {
            Console.WriteLine("[gui] " + gui);
        }
        shownGui = gui;
        List<string> meshes = new List<string>();
        foreach (TextMesh mesh in UnityEngine.Object.FindObjectsOfType(typeof(TextMesh)))
        {
            if (mesh.text.Length > 0)
            {
                meshes.Add(mesh.text);
            }
        }
        string text = string.Join(" | ", meshes);
        if (text != shownText && text.Length > 0)
        {
            Console.WriteLine("[text] " + text.Replace("\n", " / "));
        }
        shownText = text;
    }
}
