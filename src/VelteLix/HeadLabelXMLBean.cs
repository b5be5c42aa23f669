namespace VelteLix
{
    // A head label prefab (HeadLabelParser): its world width and its width in pixels.
    public class HeadLabelXMLBean
    {
        public string resName;
        public float pixelsWidth;
        public float width;
    }
}
