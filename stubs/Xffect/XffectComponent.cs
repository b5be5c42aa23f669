// Stands in for Xft.XffectComponent (Xffect): a particle effect that is switched on and off with its object.
using UnityEngine;

namespace Xft
{
    public class XffectComponent : MonoBehaviour
    {
        bool playing;
        float elapsed;
        Vector3 directionAxis = Vector3.up;

        public bool IsPlaying
        {
            get { return playing; }
        }

        public float ElapsedTime
        {
            get { return elapsed; }
        }

        public Vector3 DirectionAxis
        {
            get { return directionAxis; }
        }

        // Shows the object and starts the effect from its beginning.
        public void Active()
        {
            gameObject.SetActive(true);
            playing = true;
            elapsed = 0f;
        }

        // Stops the effect and hides its object.
        public void DeActive()
        {
            playing = false;
            elapsed = 0f;
            gameObject.SetActive(false);
        }

        // The direction the emitters shoot along.
        public void SetDirectionAxis(Vector3 axis)
        {
            directionAxis = axis;
        }

        void Update()
        {
            if (playing)
            {
                elapsed += Time.deltaTime;
            }
        }
    }
}
