using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Test helper: a fresh engine and save folder for each test, and frames run until a condition
    /// holds (at most a bounded number).
    /// </summary>
    public abstract class Engine : IDisposable
    {
        protected Engine()
        {
            EngineLoop.Reset();
            UnityEngine.Random.seed = 1;
            Debug.toConsole = false;
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Application.persistentDataPath);
        }

        public virtual void Dispose()
        {
            EngineLoop.Reset();
        }

        protected static bool RunUntil(Func<bool> done, int maxFrames = 300)
        {
            for (int i = 0; i < maxFrames && !done(); i++)
            {
                EngineLoop.Frame();
                System.Threading.Thread.Sleep(1);
            }
            return done();
        }

        protected static void SetStatic(Type type, string field, object value = null)
        {
            type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
        }

        // The game's singletons (modules, scene managers, the frame tick with its timers), the
        // window layer's list of modules and the dispatch queue hold objects that die with the
        // engine; a test starts without them, as a fresh program does.
        protected static void ForgetSingletons()
        {
            foreach (Type type in typeof(VelteLix.Main).Assembly.GetTypes())
            {
                FieldInfo field = type.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static);
                if (field != null && field.FieldType == type && !type.ContainsGenericParameters)
                {
                    field.SetValue(null, null);
                }
            }
            SetStatic(typeof(VelteLix.ModuleInterfaceNGUI), "windowMap", new VelteLix.HashMap(null));
            SetStatic(typeof(VelteLix.EventDispatcher), "_needDispatchEvent");
        }

        protected static bool Logged(string text)
        {
            return Debug.lines.Exists(line => line.Contains(text));
        }
    }
}
