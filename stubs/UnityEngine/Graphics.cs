// Stands in for UnityEngine.Graphics: drawing calls; nothing is drawn.
namespace UnityEngine
{
    public static class Graphics
    {
        // Copies source into dest through the material; a render texture drawn into is created.
        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
            if (dest != null && !dest.IsCreated())
            {
                dest.Create();
            }
        }
    }
}
