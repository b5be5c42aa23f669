// Stands in for UnityEngine.Light: a light's settings (nothing is lit).
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
        public float intensity = 1f;
        public float range = 10f;
    }
}
