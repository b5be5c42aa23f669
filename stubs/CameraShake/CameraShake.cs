// Stands in for Thinksquirrel.Utilities.CameraShake (Camera Shake): jolts the cameras' transforms back and
// forth numberOfShakes times, each jolt (1 - decay) as strong as the one before, then puts them back.
using System.Collections.Generic;
using UnityEngine;

namespace Thinksquirrel.Utilities
{
    public class CameraShake : MonoBehaviour
    {
        public static CameraShake instance;

        public List<Camera> cameras = new List<Camera>();
        public int numberOfShakes = 2;
        // Largest move on each axis, in units of distance.
        public Vector3 shakeAmount = Vector3.one;
        // Largest turn about each axis, in degrees.
        public Vector3 rotationAmount = Vector3.one;
        public float distance = 0.1f;
        // Jolts per second (at most one a frame).
        public float speed = 50f;
        public float decay = 0.2f;
        // Set to end the running shake at the next frame.
        public bool stopNow;

        bool shaking;
        int shakeIndex;
        float elapsed;
        readonly Dictionary<Transform, KeyValuePair<Vector3, Quaternion>> applied = new Dictionary<Transform, KeyValuePair<Vector3, Quaternion>>();

        static CameraShake()
        {
            EngineLoop.ResetHandlers += () => instance = null;
        }

        void Awake()
        {
            instance = this;
        }

        void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
        }

        public bool IsShaking()
        {
            return shaking;
        }

        // Starts a shake with the current settings, in place of any running one.
        public void Shake()
        {
            CancelShake();
            stopNow = false;
            if (numberOfShakes <= 0)
            {
                return;
            }
            shaking = true;
            shakeIndex = 0;
            elapsed = 0f;
            Jolt();
        }

        // Ends the shake and puts the cameras back where the shake found them.
        public void CancelShake()
        {
            foreach (KeyValuePair<Transform, KeyValuePair<Vector3, Quaternion>> entry in applied)
            {
                Transform t = entry.Key;
                if (t != null)
                {
                    t.localPosition -= entry.Value.Key;
                    t.localRotation = t.localRotation * Quaternion.Inverse(entry.Value.Value);
                }
            }
            applied.Clear();
            shaking = false;
        }

        void LateUpdate()
        {
            if (!shaking)
            {
                return;
            }
            if (stopNow)
            {
                stopNow = false;
                CancelShake();
                return;
            }
            elapsed += Time.deltaTime;
            if (speed > 0f && elapsed * speed < shakeIndex + 1)
            {
                return;
            }
            shakeIndex++;
            if (shakeIndex >= numberOfShakes)
            {
                CancelShake();
                return;
            }
            Jolt();
        }

        // Moves every camera to the offset of the current jolt, alternating side each jolt.
        void Jolt()
        {
            float strength = Mathf.Pow(Mathf.Clamp01(1f - decay), shakeIndex) * (shakeIndex % 2 == 0 ? 1f : -1f);
            Vector3 offset = shakeAmount * (distance * strength);
            Quaternion turn = Quaternion.Euler(rotationAmount * strength);
            foreach (Camera cam in cameras)
            {
                if (cam == null)
                {
                    continue;
                }
                Transform t = cam.transform;
                KeyValuePair<Vector3, Quaternion> before;
                if (applied.TryGetValue(t, out before))
                {
                    t.localPosition -= before.Key;
                    t.localRotation = t.localRotation * Quaternion.Inverse(before.Value);
                }
                t.localPosition += offset;
                t.localRotation = t.localRotation * turn;
                applied[t] = new KeyValuePair<Vector3, Quaternion>(offset, turn);
            }
        }
    }
}
