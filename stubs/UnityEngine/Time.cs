// Stands in for UnityEngine.Time: game time advanced by EngineLoop one fixed step per frame.
namespace UnityEngine
{
    public static class Time
    {
        static float gameTime;
        static float realTime;
        static float frameDelta;
        static float levelLoadTime;
        static int frames;
        static float scale = 1f;
        internal static bool inFixedUpdate;

        public static float fixedDeltaTime = 0.02f;

        public static float time
        {
            get { return gameTime; }
        }

        public static float deltaTime
        {
            get { return inFixedUpdate ? fixedDeltaTime : frameDelta; }
        }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }

        // Unscaled game time: the frames run so far times EngineLoop.TimeStep.
        public static float realtimeSinceStartup
        {
            get { return realTime; }
        }

        public static float timeSinceLevelLoad
        {
            get { return gameTime - levelLoadTime; }
        }

        public static int frameCount
        {
            get { return frames; }
        }

        internal static void Advance(float step)
        {
            frames++;
            frameDelta = step * scale;
            gameTime += frameDelta;
            realTime += step;
        }

        internal static void LevelLoaded()
        {
            levelLoadTime = gameTime;
        }

        internal static void ResetState()
        {
            gameTime = 0f;
            realTime = 0f;
            frameDelta = 0f;
            levelLoadTime = 0f;
            frames = 0;
            scale = 1f;
            inFixedUpdate = false;
            fixedDeltaTime = 0.02f;
        }
    }
}
