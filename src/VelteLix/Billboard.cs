using UnityEngine;

namespace VelteLix
{
    // Turns 3D labels to face the camera.
    public class Billboard
    {
        // The target takes the camera's rotation, so it lies parallel to the screen.
        public static void updateXYZ(Transform target, Transform cam)
        {
            if (target == null || cam == null)
            {
                return;
            }
            target.rotation = cam.rotation;
        }

        // Faces the camera and scales the target, whose world width is width at scale 1, so that
        // it stays pixelsWidth pixels wide on screen whatever its distance.
        public static void updateNoScale(Transform target, Transform cam, float width, float pixelsWidth)
        {
            if (target == null || cam == null)
            {
                return;
            }
            updateXYZ(target, cam);
            if (width <= 0 || pixelsWidth <= 0 || Screen.height <= 0)
            {
                return;
            }
            Camera camera = cam.GetComponent<Camera>();
            if (camera == null)
            {
                return;
            }
            // World height that the screen shows at the target's depth.
            float viewHeight;
            if (camera.orthographic)
            {
                viewHeight = camera.orthographicSize * 2f;
            }
            else
            {
                float depth = Vector3.Dot(target.position - cam.position, cam.forward);
                if (depth <= 0)
                {
                    return;
                }
                viewHeight = 2f * depth * (float)System.Math.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
            }
            float worldWidth = pixelsWidth * viewHeight / Screen.height;
            float scale = worldWidth / width;
            target.localScale = new Vector3(scale, scale, scale);
        }
    }
}
