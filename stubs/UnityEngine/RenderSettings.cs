// Stands in for UnityEngine.RenderSettings: the scene's lighting settings (nothing is lit).
namespace UnityEngine
{
    public static class RenderSettings
    {
        public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);

        static RenderSettings()
        {
            EngineLoop.ResetHandlers += () => ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
        }
    }
}
