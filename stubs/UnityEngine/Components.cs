// Stand-in for the Unity engine: camera, colliders and ray casts, renderers, sprites, materials,
// animators and audio. Nothing is drawn or played: each keeps the state the game sets and reads.
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the state the game sets on cameras, colliders, renderers and audio, and draws or plays
    /// nothing. Camera maps screen pixels onto the x/y plane from orthographicSize and
    /// Screen.height. Physics.Raycast tests the ray against the axis-aligned WorldBounds of every
    /// enabled collider and keeps the smallest entry distance.
    /// </summary>
    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    /// <summary>Orthographic and looking along +z: screen pixels map onto the x/y plane.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                return Host.LiveObjects().Where(g => g.activeInHierarchy && g.tag == "MainCamera")
                    .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }
        float UnitsPerPixel { get { return orthographicSize / (Screen.height / 2f); } }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            return new Vector3((w.x - c.x) / UnitsPerPixel + Screen.width / 2f, (w.y - c.y) / UnitsPerPixel + Screen.height / 2f, w.z - c.z);
        }
        /// <summary>
        /// The ray always points along +z, whatever the camera's rotation, whereas Unity uses the
        /// camera's forward direction.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), Vector3.forward); }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        /// <summary>
        /// A collider other than BoxCollider is a zero-size box at its transform's position here,
        /// so a ray hits it only through that point, whatever its shape would be in Unity.
        /// </summary>
        internal virtual Bounds WorldBounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        internal override Bounds WorldBounds
        {
            get
            {
                Vector3 s = Vector3.Scale(size, transform.lossyScale);
                // The box ignores the transform's rotation, unlike Unity, where a rotated box
                // collider is hit as rotated.
                return new Bounds(transform.position + center, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }
    /// <summary>What OnCollisionEnter gets: the object hit. No physics runs: the host makes one and
    /// dispatches it with Host.Call(component, "OnCollisionEnter", collision).</summary>
    public class Collision
    {
        public Collision(GameObject other) { gameObject = other; }
        public GameObject gameObject { get; private set; }
        public Transform transform { get { return gameObject.transform; } }
    }
    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 min { get { return center - size / 2f; } }
        public Vector3 max { get { return center + size / 2f; } }
    }

    public static class Physics
    {
        /// <summary>The nearest enabled collider of an active object that the ray enters.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
        {
            hitInfo = new RaycastHit();
            if (ray.direction == Vector3.zero) return false;
            float best = maxDistance;
            bool hit = false;
            foreach (GameObject go in Host.LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Collider c in go.GetComponents<Collider>())
                {
                    if (!c.enabled || !Enter(ray, c.WorldBounds, out float d) || d > best) continue;
                    best = d;
                    hit = true;
                    hitInfo = new RaycastHit { collider = c };
                }
            }
            return hit;
        }
        static bool Enter(Ray ray, Bounds b, out float distance)
        {
            float near = 0f, far = float.MaxValue;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
            distance = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far) return false;
            }
            distance = near;
            return true;
        }
    }

    public class Sprite : Object { }
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material instance;
        public Material sharedMaterial;
        /// <summary>Unity hands each renderer its own copy of the shared material on first use.</summary>
        public Material material
        {
            get
            {
                if (instance == null)
                {
                    instance = sharedMaterial == null ? new Material() : Object.Instantiate(sharedMaterial);
                    sharedMaterial = instance;
                }
                return instance;
            }
            set { instance = value; sharedMaterial = value; }
        }
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    /// <summary>The game only switches it on and off.</summary>
    public class Animator : Behaviour { }

    public class AudioClip : Object { }
    /// <summary>Plays nothing; isPlaying follows Play and Stop (a clip that does not loop never ends here).</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }
        public int playCount;
        public void Play() { isPlaying = true; playCount++; }
        public void Stop() { isPlaying = false; }
    }
}

namespace UnityEngine
{
    public enum ForceMode { Force }
    /// <summary>No physics runs: AddForce records each force for the host to read.</summary>
    public class Rigidbody : Component
    {
        public readonly System.Collections.Generic.List<Vector3> forces = new System.Collections.Generic.List<Vector3>();
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { forces.Add(force); }
    }
}
