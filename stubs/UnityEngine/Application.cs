// Stands in for UnityEngine.Application (with RuntimePlatform, NetworkReachability, SystemLanguage, ThreadPriority): platform facts, data folders and scene loading.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string persistentFolder = Path.Combine(Path.GetTempPath(), "unity-standin", "persistent");
        static string dataFolder = Path.Combine(Path.GetTempPath(), "unity-standin", "data");

        /// <summary>
        /// Writable here, and Android until set; in Unity platform, isEditor, systemLanguage and
        /// internetReachability are read-only and come from the device.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static bool isEditor;
        public static SystemLanguage systemLanguage = SystemLanguage.Chinese;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static ThreadPriority backgroundLoadingPriority = ThreadPriority.Normal;
        public static int targetFrameRate = -1;
        public static bool runInBackground;

        // Stand-in only: Quit() sets quitRequested; OpenURL records each address in openedURLs.
        public static bool quitRequested;
        public static readonly List<string> openedURLs = new List<string>();

        /// <summary>
        /// Starts at -1 here, meaning no scene is loaded; in Unity a scene is always loaded, so the
        /// index is 0 or more.
        /// </summary>
        public static int loadedLevel { get; internal set; } = -1;
        public static string loadedLevelName { get; internal set; } = string.Empty;
        public static bool isLoadingLevel { get; internal set; }

        // The folders are set by the host or a test; each is created when it is asked for.
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(persistentFolder);
                return persistentFolder;
            }
            set { persistentFolder = value; }
        }

        public static string dataPath
        {
            get
            {
                Directory.CreateDirectory(dataFolder);
                return dataFolder;
            }
            set { dataFolder = value; }
        }

        public static void Quit()
        {
            quitRequested = true;
        }

        public static void OpenURL(string url)
        {
            openedURLs.Add(url);
        }

        public static bool CanStreamedLevelBeLoaded(string levelName)
        {
            return EngineLoop.SceneIndex(levelName) >= 0;
        }

        public static void LoadLevel(string name)
        {
            EngineLoop.RequestLoad(name, -1, false);
        }

        public static void LoadLevel(int index)
        {
            EngineLoop.RequestLoad(null, index, false);
        }

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            return EngineLoop.RequestLoad(levelName, -1, false);
        }

        public static AsyncOperation LoadLevelAsync(int index)
        {
            return EngineLoop.RequestLoad(null, index, false);
        }

        public static void LoadLevelAdditive(string name)
        {
            EngineLoop.RequestLoad(name, -1, true);
        }

        public static void LoadLevelAdditive(int index)
        {
            EngineLoop.RequestLoad(null, index, true);
        }

        public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
        {
            return EngineLoop.RequestLoad(levelName, -1, true);
        }

        public static AsyncOperation LoadLevelAdditiveAsync(int index)
        {
            return EngineLoop.RequestLoad(null, index, true);
        }

        internal static void ResetState()
        {
            platform = RuntimePlatform.Android;
            isEditor = false;
            systemLanguage = SystemLanguage.Chinese;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            backgroundLoadingPriority = ThreadPriority.Normal;
            targetFrameRate = -1;
            runInBackground = false;
            quitRequested = false;
            openedURLs.Clear();
            loadedLevel = -1;
            loadedLevelName = string.Empty;
            isLoadingLevel = false;
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        Unknown = 42
    }

    public enum ThreadPriority
    {
        Low = 0,
        BelowNormal = 1,
        Normal = 2,
        High = 4
    }
}
