using UnityEngine;

namespace VelteLix
{
    // A ray hit with its distance, for sorting the hits of one shot nearest first.
    public class HitGameObjectBean
    {
        public float d;
        public GameObject go;
        public RaycastHit hit;
    }
}
