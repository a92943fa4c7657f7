// Stand-in for UnityEngine's Camera: a perspective camera at its transform (fieldOfView, real viewport mapping), nothing is drawn.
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
    }
}
