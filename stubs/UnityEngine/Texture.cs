// Stands in for UnityEngine.Texture: an image's size (nothing is drawn).
namespace UnityEngine
{
    public class Texture : Object
    {
        internal int pixelWidth;
        internal int pixelHeight;

        public virtual int width
        {
            get { return pixelWidth; }
        }

        public virtual int height
        {
            get { return pixelHeight; }
        }
    }
}
