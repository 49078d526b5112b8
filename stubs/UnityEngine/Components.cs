// Stand-in for the Unity engine, which is not available here: the built-in components. Nothing is
// rendered or simulated; cameras project points, colliders answer raycasts, audio prints.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private Matrix4x4? m_Projection;

        public float fieldOfView = 60f;

        // The first active camera.
        public static Camera main
        {
            get
            {
                foreach (var go in Host.objects)
                {
                    var camera = go.GetComponent<Camera>();
                    if (camera != null && camera.enabled && go.activeInHierarchy)
                    {
                        return camera;
                    }
                }

                return null;
            }
        }

        public Matrix4x4 projectionMatrix
        {
            get => m_Projection ?? Matrix4x4.Perspective(fieldOfView, (float)Screen.width / Screen.height, 0.3f, 1000f);
            set => m_Projection = value;
        }

        public void ResetProjectionMatrix() => m_Projection = null;

        public void ResetWorldToCameraMatrix()
        {
        }

        public Ray ScreenPointToRay(Vector3 pos) => new Ray(transform.position, transform.rotation * View(pos, 1f));

        public Vector3 ScreenToWorldPoint(Vector3 pos) => transform.position + transform.rotation * View(pos, pos.z);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            var p = projectionMatrix;
            return new Vector3((p.m00 * v.x / v.z + 1f) * Screen.width / 2f, (p.m11 * v.y / v.z + 1f) * Screen.height / 2f, v.z);
        }

        // The camera-space point at depth z under a screen point, read through the projection's x
        // and y scale, so a mirrored projection mirrors it.
        private Vector3 View(Vector3 pos, float z)
        {
            var p = projectionMatrix;
            return new Vector3((2f * pos.x / Screen.width - 1f) / p.m00 * z, (2f * pos.y / Screen.height - 1f) / p.m11 * z, z);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;

        public Vector3 size = Vector3.one;

        // Distance along the ray to the box, which is the transform applied to center and size. A
        // box that holds the origin is not hit.
        internal bool Hit(Ray ray, out float distance)
        {
            var inverse = Quaternion.Inverse(transform.rotation);
            var scale = transform.lossyScale;
            var o = inverse * (ray.origin - transform.position);
            var d = inverse * ray.direction;
            o = new Vector3(o.x / scale.x, o.y / scale.y, o.z / scale.z) - center;
            d = new Vector3(d.x / scale.x, d.y / scale.y, d.z / scale.z);
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (var i = 0; i < 3; i++)
            {
                var half = size[i] / 2f;
                if (d[i] == 0f)
                {
                    if (Math.Abs(o[i]) > half)
                    {
                        distance = 0f;
                        return false;
                    }

                    continue;
                }

                var t1 = (-half - o[i]) / d[i];
                var t2 = (half - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }

            distance = near;
            return near <= far && near > 0f;
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public static class Physics
    {
        // The nearest enabled box of an active object along the ray, skipping layer 2 (Ignore
        // Raycast).
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            hitInfo = default;
            var found = false;
            foreach (var go in Host.objects)
            {
                var box = go.GetComponent<BoxCollider>();
                if (box != null && box.enabled && go.layer != 2 && go.activeInHierarchy && box.Hit(ray, out var distance) && distance <= maxDistance)
                {
                    maxDistance = distance;
                    hitInfo = new RaycastHit { collider = box, point = ray.GetPoint(distance), distance = distance };
                    found = true;
                }
            }

            return found;
        }
    }

    public class Material : Object
    {
        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
        }

        public Color color { get; set; }
    }

    public class MeshRenderer : Component
    {
        private Material[] m_Own;

        public Material[] sharedMaterials = new Material[0];

        // The renderer's own copies, made on first use.
        public Material[] materials => m_Own ??= Array.ConvertAll(sharedMaterials, m => new Material(m));
    }

    public class ParticleSystem : Component
    {
        public Color startColor;
    }

    public class Animator : Behaviour
    {
        public void SetFloat(string name, float value)
        {
        }
    }

    public enum RigidbodyConstraints
    {
        None = 0,
        FreezeRotation = 112
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public float drag;

        public float angularDrag;

        public bool useGravity = true;

        public RigidbodyConstraints constraints;
    }

    // A clip is a name and a length; there are no samples.
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    // The speaker prints what plays; a clip plays for its length in unscaled time.
    public class AudioSource : Behaviour
    {
        private float m_PlayingUntil = -1f;

        public float volume = 1f;

        public bool loop;

        public bool playOnAwake = true;

        public bool isPlaying => Time.realtimeSinceStartup < m_PlayingUntil;

        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("AudioSource " + name + " plays " + clip.name + " at volume " + volume);
            m_PlayingUntil = Math.Max(m_PlayingUntil, Time.realtimeSinceStartup + clip.length);
        }

        public void Stop() => m_PlayingUntil = -1f;
    }
}
