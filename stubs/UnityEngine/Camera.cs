// Stands in for UnityEngine.Camera: a view of the scene, with its projection and the conversions between
// world, viewport and screen points computed for real (nothing is rendered).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        Matrix4x4 customProjection;
        bool projectionSet;
        float aspectValue;
        bool aspectSet;

        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float depth;
        public int cullingMask = -1;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        public RenderTexture targetTexture;

        // The first enabled camera tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera camera = go.GetComponent<Camera>();
                    if (camera != null && camera.enabled)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public static Camera mainCamera
        {
            get { return main; }
        }

        public static Camera[] allCameras
        {
            get
            {
                List<Camera> found = new List<Camera>();
                // Nothing here checks enabled, while Unity's allCameras lists only enabled
                // cameras.
                foreach (Object o in FindObjectsOfType(typeof(Camera)))
                {
                    found.Add((Camera)o);
                }
                return found.ToArray();
            }
        }

        // The part of the screen (or target texture) drawn into, in pixels.
        public Rect pixelRect
        {
            get
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width;
                float h = targetTexture != null ? targetTexture.height : Screen.height;
                float x0 = Mathf.Clamp01(rect.x);
                float y0 = Mathf.Clamp01(rect.y);
                float x1 = Mathf.Clamp01(rect.x + rect.width);
                float y1 = Mathf.Clamp01(rect.y + rect.height);
                return new Rect(x0 * w, y0 * h, (x1 - x0) * w, (y1 - y0) * h);
            }
        }

        public float pixelWidth
        {
            get { return pixelRect.width; }
        }

        public float pixelHeight
        {
            get { return pixelRect.height; }
        }

        // Width over height of the view, unless set.
        public float aspect
        {
            get
            {
                if (aspectSet)
                {
                    return aspectValue;
                }
                Rect r = pixelRect;
                return r.height > 0f ? r.width / r.height : 1f;
            }
            set
            {
                aspectValue = value;
                aspectSet = true;
            }
        }

        // Built from the settings (OpenGL style, as Unity's) unless a matrix was set.
        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (projectionSet)
                {
                    return customProjection;
                }
                if (!orthographic)
                {
                    return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
                }
                Matrix4x4 m = new Matrix4x4();
                m.m00 = 1f / (orthographicSize * aspect);
                m.m11 = 1f / orthographicSize;
                m.m22 = -2f / (farClipPlane - nearClipPlane);
                m.m23 = -(farClipPlane + nearClipPlane) / (farClipPlane - nearClipPlane);
                m.m33 = 1f;
                return m;
            }
            set
            {
                customProjection = value;
                projectionSet = true;
            }
        }

        public void ResetProjectionMatrix()
        {
            projectionSet = false;
        }

        // World to the camera's space, which looks down its -z as in OpenGL.
        public Matrix4x4 worldToCameraMatrix
        {
            get
            {
                Matrix4x4 m = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse;
                m.m20 = -m.m20;
                m.m21 = -m.m21;
                m.m22 = -m.m22;
                m.m23 = -m.m23;
                return m;
            }
        }

        public Matrix4x4 cameraToWorldMatrix
        {
            get { return worldToCameraMatrix.inverse; }
        }

        // x and y from 0 to 1 across the view; z is the distance in front of the camera.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 eye = worldToCameraMatrix.MultiplyPoint(position);
            Vector4 clip = projectionMatrix * new Vector4(eye.x, eye.y, eye.z, 1f);
            float w = Mathf.Abs(clip.w) < 1E-12f ? 1E-12f : clip.w;
            return new Vector3(clip.x / w * 0.5f + 0.5f, clip.y / w * 0.5f + 0.5f, -eye.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(position));
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            float x = r.width > 0f ? (position.x - r.x) / r.width : 0f;
            float y = r.height > 0f ? (position.y - r.y) / r.height : 0f;
            return new Vector3(x, y, position.z);
        }

        // The point seen at viewport x, y that lies z in front of the camera.
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Matrix4x4 inverse = projectionMatrix.inverse;
            float x = position.x * 2f - 1f;
            float y = position.y * 2f - 1f;
            Vector3 near = inverse.MultiplyPoint(new Vector3(x, y, -1f));
            Vector3 far = inverse.MultiplyPoint(new Vector3(x, y, 1f));
            float dz = far.z - near.z;
            float t = Mathf.Abs(dz) < 1E-12f ? 0f : (-position.z - near.z) / dz;
            Vector3 eye = near + (far - near) * t;
            return cameraToWorldMatrix.MultiplyPoint(eye);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }

        // From the near plane through the viewport point.
        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 from = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 to = ViewportToWorldPoint(new Vector3(position.x, position.y, farClipPlane));
            return new Ray(from, to - from);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(ScreenToViewportPoint(position));
        }
    }
}
