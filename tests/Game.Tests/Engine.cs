using System;
using System.IO;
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

        protected static bool Logged(string text)
        {
            return Debug.lines.Exists(line => line.Contains(text));
        }
    }
}
