// Stand-in for UnityEngine's built-in components and services that the game calls: Camera (perspective
// projection), Canvas, CanvasGroup, Animator, AudioSource, renderers, BoxCollider with Physics
// raycasts and layers, Graphics, RectTransformUtility and AsyncOperation. Rendering, audio and
// animation are plain: they keep their state and do no output.
namespace UnityEngine
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        // The first enabled camera tagged "MainCamera".
        public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); } }

        public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }

        float TanHalf { get { return (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }
        float Aspect { get { var r = pixelRect; return r.height > 0f ? r.width / r.height : 1f; } }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float depth = Math.Abs(local.z) < 1e-6f ? 1e-6f : local.z;
            var r = pixelRect;
            float nx = local.x / (depth * TanHalf * Aspect), ny = local.y / (depth * TanHalf);
            return new Vector3(r.x + (nx + 1f) * 0.5f * r.width, r.y + (ny + 1f) * 0.5f * r.height, local.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            var r = pixelRect;
            float nx = (position.x - r.x) / r.width * 2f - 1f, ny = (position.y - r.y) / r.height * 2f - 1f;
            var local = new Vector3(nx * TanHalf * Aspect, ny * TanHalf, 1f);
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public sealed class Canvas : Behaviour
    {
        public bool overrideSorting;
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    // Keeps its speed, the triggers set and the state played; it animates nothing.
    public sealed class Animator : Behaviour
    {
        public float speed = 1f;
        [NonSerialized] public List<string> triggers = new List<string>();
        [NonSerialized] public string statePlayed;

        public void SetTrigger(string name) { triggers.Add(name); }
        public void Play(string stateName, int layer, float normalizedTime) { statePlayed = stateName; }
    }

    // Keeps its clip and loop and logs what it plays.
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;

        public void Play() { Debug.Log($"[Audio] {clip?.name}{(loop ? " (loop)" : "")}"); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { Debug.Log($"[Audio] {clip?.name} x{volumeScale}"); }
    }

    public class Renderer : Component
    {
        [SerializeField] Material[] m_Materials = new Material[1];

        public Material material { get { return m_Materials[0]; } set { m_Materials[0] = value; } }
        public Material[] materials { get { return (Material[])m_Materials.Clone(); } set { m_Materials = value; } }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class Collider : Component { }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        // Distance along the ray to the box's surface, or -1 for a miss (a ray that starts inside misses).
        internal float Intersect(Ray ray)
        {
            Vector3 o = transform.InverseTransformPoint(ray.origin), d = transform.InverseTransformVector(ray.direction);
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { size.x / 2f, size.y / 2f, size.z / 2f };
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-9f)
                {
                    if (Math.Abs(os[i]) > hs[i]) return -1f;
                    continue;
                }
                float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            return tmin >= 0f && tmax >= tmin ? tmin : -1f;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider?.transform; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            foreach (var box in Object.FindObjectsOfType<BoxCollider>())
            {
                if ((layerMask & (1 << box.gameObject.layer)) == 0) continue;
                float dist = box.Intersect(ray);
                if (dist >= 0f && dist <= maxDistance)
                    hits.Add(new RaycastHit { collider = box, distance = dist, point = ray.origin + ray.direction * dist });
            }
            return hits.ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = hits.OrderBy(h => h.distance).FirstOrDefault();
            return hits.Length > 0;
        }
    }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> s_Layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
        };

        // Each new layer name gets the next free user layer.
        public static int NameToLayer(string layerName)
        {
            lock (s_Layers)
            {
                if (!s_Layers.TryGetValue(layerName, out int layer))
                    s_Layers[layerName] = layer = Math.Max(8, s_Layers.Values.Max() + 1);
                return layer;
            }
        }

        public static int GetMask(params string[] layerNames) { return layerNames.Aggregate(0, (m, n) => m | (1 << NameToLayer(n))); }
    }

    public static class Graphics
    {
        public static void Blit(RenderTexture source, RenderTexture dest, Material mat) { }
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) { return cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint); }
    }

    public class AsyncOperation
    {
        volatile bool m_WorkDone;
        bool m_IsDone;
        Action<AsyncOperation> m_Completed;

        // Turns true on the main loop as completed is raised. One that no handler waits for is done
        // as soon as its work is, so that a loop that blocks the main thread on it ends.
        public bool isDone { get { return m_IsDone || (m_WorkDone && m_Completed == null); } }
        internal bool workDone { get { return m_WorkDone; } }
        internal void SetWorkDone() { m_WorkDone = true; }

        // A handler added once it is done is called at once.
        public event Action<AsyncOperation> completed
        {
            add { if (m_IsDone) value(this); else m_Completed += value; }
            remove { m_Completed -= value; }
        }

        // The main loop's step, once the work is done.
        internal void RaiseCompleted()
        {
            m_IsDone = true;
            try { m_Completed?.Invoke(this); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    // Stand-in: the game imports this namespace but calls nothing in it.
    public static class SceneManager { }
}
