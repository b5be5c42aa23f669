namespace VelteLix
{
    // One sprite of a 2D layout: where it sits, its layer, its left/right anchor points, its size
    // and its image path.
    public class Scene2DLibBean
    {
        public string name;
        public float x;
        public float y;
        public int layer;
        public float lx;
        public float ly;
        public float rx;
        public float ry;
        public float w;
        public float h;
        public string path;
    }
}
