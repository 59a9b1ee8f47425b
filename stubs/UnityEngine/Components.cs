// Stand-in for Unity's built-in components and assets: Camera, Physics against sphere colliders, Animator, audio, renderers, Light, AssetBundle.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField] private float m_FieldOfView = 60f;

        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (var b in Host.behaviours)
                    if (b is Camera c && c.isActiveAndEnabled && c.CompareTag("MainCamera"))
                        return c;
                return null;
            }
        }

        /// <summary>Perspective projection of a screen pixel over Screen.width and Screen.height.</summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float tan = (float)Math.Tan(m_FieldOfView * Mathf.Deg2Rad / 2);
            float aspect = (float)Screen.width / Screen.height;
            var local = new Vector3((2 * pos.x / Screen.width - 1) * tan * aspect, (2 * pos.y / Screen.height - 1) * tan, 1);
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        /// <summary>From the ray's origin to where it enters the collider.</summary>
        public float distance { get; internal set; }
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        /// <summary>Every enabled, active sphere collider that the ray crosses, in no particular order (here, creation order).</summary>
        public static RaycastHit[] RaycastAll(Ray ray)
        {
            var hits = new List<RaycastHit>();
            foreach (var go in Host.objects.ToArray())
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (var c in go.components)
                {
                    // Only SphereColliders are hit here; Unity's RaycastAll hits every collider
                    // type and also takes a maximum distance and a layer mask.
                    if (!(c is SphereCollider s) || !s.enabled)
                        continue;
                    Vector3 center = s.transform.position + s.transform.rotation * s.center;
                    Vector3 toCenter = center - ray.origin;
                    float along = Vector3.Dot(toCenter, ray.direction);
                    float d2 = toCenter.sqrMagnitude - along * along;
                    float r2 = s.radius * s.radius;
                    if (d2 > r2)
                        continue;
                    // Behind the ray's origin when even the far crossing is.
                    float half = (float)Math.Sqrt(r2 - d2);
                    if (along + half < 0)
                        continue;
                    // A ray starting inside the sphere still hits it here, at distance 0, whereas
                    // Unity reports no collider that contains the ray's origin.
                    hits.Add(new RaycastHit { collider = s, distance = Math.Max(0, along - half) });
                }
            }
            return hits.ToArray();
        }
    }

    public class Collider : Component
    {
        [SerializeField] private bool m_Enabled = true;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public Vector3 center;
    }

    public class CharacterController : Collider
    {
        /// <summary>Moves by the motion; the stand-in has no obstacles to slide along.</summary>
        public void Move(Vector3 motion) => transform.position += motion;
    }

    public class Animator : Behaviour
    {
        private static readonly Dictionary<int, string> _names = new Dictionary<int, string>();
        private readonly Dictionary<int, object> _parameters = new Dictionary<int, object>();

        public static int StringToHash(string name)
        {
            int hash = 17;
            unchecked
            {
                foreach (char ch in name)
                    hash = hash * 31 + ch;
            }
            _names[hash] = name;
            return hash;
        }

        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        /// <summary>
        /// A trigger stays set here because no state machine consumes it as Unity's transitions do,
        /// and unknown parameter names are stored instead of drawing Unity's warning.
        /// </summary>
        public void SetTrigger(int id) => _parameters[id] = true;
        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
        public void SetBool(int id, bool value) => _parameters[id] = value;
        public void SetFloat(string name, float value) => SetFloat(StringToHash(name), value);
        public void SetFloat(int id, float value) => _parameters[id] = value;

        /// <summary>A trigger that was set reads as true.</summary>
        public bool GetBool(string name) => _parameters.TryGetValue(StringToHash(name), out var v) && v is bool b && b;
        public float GetFloat(string name) => _parameters.TryGetValue(StringToHash(name), out var v) && v is float f ? f : 0;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public bool isPlaying { get; private set; }

        /// <summary>Stand-in only: every clip this source played, in order, for the host to see.</summary>
        public readonly List<AudioClip> played = new List<AudioClip>();

        public void Play()
        {
            // isPlaying never turns false here, while Unity clears it when the clip ends or Stop
            // runs.
            isPlaying = true;
            played.Add(clip);
        }

        public void PlayOneShot(AudioClip oneShot) => played.Add(oneShot);
    }

    public class Sprite : Object { }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            mainTextureOffset = source.mainTextureOffset;
        }
    }

    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material m_Material;
        private Material _instance;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public Material sharedMaterial { get => m_Material; set => m_Material = value; }

        /// <summary>The renderer's own copy of its material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (_instance == null)
                    _instance = m_Material == null ? new Material() : new Material(m_Material);
                return _instance;
            }
            set => _instance = value;
        }
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] private Color m_Color = Color.white;

        public Color color { get => m_Color; set => m_Color = value; }
    }

    public class Light : Behaviour
    {
        [SerializeField] private float m_Intensity = 1f;

        public float intensity { get => m_Intensity; set => m_Intensity = value; }
    }

    public class AssetBundle : Object
    {
        internal byte[] bytes;

        internal static AssetBundle Read(string path) =>
            new AssetBundle { name = Path.GetFileNameWithoutExtension(path), bytes = File.ReadAllBytes(path) };
    }
}
