// Stand-in for UnityEngine's Camera: a perspective camera at its transform (fieldOfView, real viewport/screen mapping), nothing is drawn.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A perspective camera looking along its transform's forward. The screen is Screen.width x Screen.height pixels;
    /// viewport points run 0..1 left to right and bottom to top, z is the distance in front of the camera.
    /// </summary>
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;

        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect => pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f;

        /// <summary>The first enabled camera on an active object tagged "MainCamera", else null.</summary>
        public static Camera main
        {
            get
            {
                foreach (var go in Engine.Objects.ToArray())
                {
                    if (go == null || !go.activeInHierarchy || go.tag != "MainCamera") continue;
                    foreach (var c in go.GetComponents<Camera>()) if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        float TanHalf => (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = local.z * TanHalf, w = h * aspect;
            return new Vector3(0.5f + 0.5f * local.x / w, 0.5f + 0.5f * local.y / h, local.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }

        /// <summary>A ray from the near plane through the given pixel.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float vx = position.x / pixelWidth * 2f - 1f, vy = position.y / pixelHeight * 2f - 1f;
            Vector3 local = new Vector3(vx * TanHalf * aspect, vy * TanHalf, 1f);
            Quaternion rot = transform.rotation;
            return new Ray(transform.position + rot * (local * nearClipPlane), (rot * local).normalized);
        }
    }
}
