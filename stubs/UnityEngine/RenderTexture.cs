// Stands in for UnityEngine.RenderTexture: a texture a camera renders into (its size; no pixels).
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        bool created;

        public int depth;

        public RenderTexture(int width, int height, int depth)
        {
            pixelWidth = width;
            pixelHeight = height;
            this.depth = depth;
        }

        // A placeholder asset (Resources.Load) of the default size.
        RenderTexture() : this(256, 256, 24)
        {
        }

        public bool Create()
        {
            created = true;
            return true;
        }

        public bool IsCreated()
        {
            return created;
        }

        public void Release()
        {
            created = false;
        }
    }
}
