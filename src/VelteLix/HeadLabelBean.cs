using UnityEngine;

namespace VelteLix
{
    // A label shown above a body: the label object, the body it follows and how high above it.
    public class HeadLabelBean
    {
        public Transform label;
        public Transform body;
        public string resName;
        public float height;
        public bool noScale;
        public float width;
        public float pixelsWidth;
    }
}
