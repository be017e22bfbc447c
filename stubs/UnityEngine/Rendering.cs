// Stand-in for the Unity engine's cameras, canvases, renderers and materials. Nothing is drawn: cameras
// project points between the screen and the world, renderers keep their material colour.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;

        public static Camera main
        {
            get
            {
                return Engine.AllActiveObjects().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }

        private float Aspect { get { return Screen.width / (float)Screen.height; } }
        private float TanHalf { get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f); } }

        /// <summary>
        /// Unlike Unity, which starts a perspective ray on the near clip plane and maps screen
        /// points through the camera's pixel rect, this stub starts the ray at the camera position
        /// and maps the whole Screen, and it never reads nearClipPlane.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float nx = position.x / Screen.width * 2f - 1f;
            float ny = position.y / Screen.height * 2f - 1f;
            Quaternion rot = transform.rotation;
            if (orthographic)
            {
                Vector3 origin = transform.position + rot * new Vector3(nx * orthographicSize * Aspect, ny * orthographicSize, 0f);
                return new Ray(origin, rot * Vector3.forward);
            }
            Vector3 dir = rot * new Vector3(nx * TanHalf * Aspect, ny * TanHalf, 1f);
            return new Ray(transform.position, dir);
        }

        // position.z is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float nx = position.x / Screen.width * 2f - 1f;
            float ny = position.y / Screen.height * 2f - 1f;
            Vector3 local = orthographic
                ? new Vector3(nx * orthographicSize * Aspect, ny * orthographicSize, position.z)
                : new Vector3(nx * TanHalf * Aspect * position.z, ny * TanHalf * position.z, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            if (orthographic)
                return new Vector3((local.x / (orthographicSize * Aspect) + 1f) / 2f, (local.y / orthographicSize + 1f) / 2f, local.z);
            float z = local.z == 0f ? 1e-6f : local.z;
            return new Vector3((local.x / (z * TanHalf * Aspect) + 1f) / 2f, (local.y / (z * TanHalf) + 1f) / 2f, local.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
    }

    public class Canvas : Behaviour
    {
    }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;

        public Material() { }
        public Material(Material source) { color = source.color; name = source.name; }
    }

    public class Renderer : Component
    {
        private Material m_SharedMaterial = new Material();
        [NonSerialized] private bool m_Instanced;

        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get { return m_SharedMaterial; } set { m_SharedMaterial = value; m_Instanced = false; } }

        // Like the engine, the first use gives this renderer a copy of its own.
        public Material material
        {
            get
            {
                if (!m_Instanced)
                {
                    // Unlike Unity, which adds " (Instance)" to the name of the copied material,
                    // this copy keeps the name of its source.
                    m_SharedMaterial = new Material(m_SharedMaterial);
                    m_Instanced = true;
                }
                return m_SharedMaterial;
            }
            set { sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }
}
