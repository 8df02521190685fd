// Stand-in for the Unity engine: cameras, renderers, materials, colliders, animation, audio, assets and attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
    }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        float? _aspect;
        public float aspect { get => _aspect ?? (float)Screen.width / Screen.height; set => _aspect = value; }

        public static Camera main => UnityHost.AllObjects<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera" && c.gameObject.activeInHierarchy);

        /// <summary>z is the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // Always uses orthographic math, even when orthographic is false, so a perspective
            // camera maps points as an orthographic one would, unlike Unity, which projects
            // through the frustum. With orthographicSize 5, aspect 2 and a 1000 by 500 screen, the
            // point (750, 250) gives the local offset (5, 0).
            var v = new Vector3((p.x / Screen.width * 2 - 1) * orthographicSize * aspect, (p.y / Screen.height * 2 - 1) * orthographicSize, p.z);
            return transform.position + transform.rotation * v;
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            var v = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            return new Vector3((v.x / (orthographicSize * aspect) + 1) / 2 * Screen.width, (v.y / orthographicSize + 1) / 2 * Screen.height, v.z);
        }
        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), transform.forward);
    }

    public class Shader : Object
    {
        /// <summary>
        /// Always gives a new shader with the asked name, even for a name no shader has, whereas
        /// Unity returns null when no shader is found.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        internal static Texture2D FromPng(string name, byte[] data)
        {
            int Be(int i) => data[i] << 24 | data[i + 1] << 16 | data[i + 2] << 8 | data[i + 3];
            return new Texture2D(data.Length >= 24 ? Be(16) : 0, data.Length >= 24 ? Be(20) : 0) { name = name };
        }
    }

    public class Material : Object
    {
        public Shader shader;
        public Texture mainTexture;
        public int renderQueue = 2000;
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color> { ["_Color"] = Color.white };
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader; mainTexture = source.mainTexture; renderQueue = source.renderQueue; name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
        }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Color GetColor(string property) => colors.TryGetValue(property, out var c) ? c : Color.clear;
        public void SetColor(string property, Color value) => colors[property] = value;
        public float GetFloat(string property) => floats.TryGetValue(property, out var f) ? f : 0;
        public void SetFloat(string property, float value) => floats[property] = value;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        /// <summary>
        /// Gives the shared mesh itself, so changes through it reach every filter sharing that
        /// mesh. Unity's mesh getter instead makes and keeps a copy on first access.
        /// </summary>
        public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
    }

    public class Renderer : Behaviour
    {
        Material _shared;
        [NonSerialized] Material _instance;
        public Material sharedMaterial { get => _shared; set { _shared = value; _instance = null; } }
        /// <summary>This renderer's own copy of its shared material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (_instance == null) _instance = _shared = _shared == null ? new Material((Shader)null) : new Material(_shared);
                return _instance;
            }
            set { _shared = _instance = value; }
        }
        /// <summary>The world box of a unit mesh under the object's transform.</summary>
        public Bounds bounds
        {
            get
            {
                var m = transform.localToWorldMatrix;
                Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
                for (int i = 0; i < 8; i++)
                {
                    var p = m.MultiplyPoint3x4(new Vector3((i & 1) - 0.5f, (i >> 1 & 1) - 0.5f, (i >> 2 & 1) - 0.5f));
                    min = Vector3.Min(min, p); max = Vector3.Max(max, p);
                }
                return new Bounds((min + max) / 2, max - min);
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Collider : Behaviour
    {
        internal virtual Bounds LocalBox => new Bounds(Vector3.zero, Vector3.one);

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            if (!enabled || !gameObject.activeInHierarchy) return false;
            var m = transform.worldToLocalMatrix;
            Vector3 o = m.MultiplyPoint3x4(ray.origin), d = m.MultiplyVector(ray.direction);
            Vector3 min = LocalBox.min, max = LocalBox.max;
            float tmin = 0, tmax = maxDistance;
            for (int a = 0; a < 3; a++)
            {
                float oa = a == 0 ? o.x : a == 1 ? o.y : o.z, da = a == 0 ? d.x : a == 1 ? d.y : d.z;
                float lo = a == 0 ? min.x : a == 1 ? min.y : min.z, hi = a == 0 ? max.x : a == 1 ? max.y : max.z;
                if (Math.Abs(da) < 1e-9f) { if (oa < lo || oa > hi) return false; continue; }
                float t1 = (lo - oa) / da, t2 = (hi - oa) / da;
                if (t1 > t2) (t1, t2) = (t2, t1);
                tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            hitInfo = new RaycastHit { distance = tmin, point = ray.GetPoint(tmin), collider = this };
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        internal override Bounds LocalBox => new Bounds(center, size);
    }

    public class ParticleEmitter : Component
    {
        public float minSize = 1, maxSize = 1;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type);
            UnityHost.FillSerialized(so);
            return so;
        }
    }

    public class AnimationClip : Object
    {
        public float length;
        public WrapMode wrapMode;
    }

    public class AnimationState
    {
        public AnimationClip clip;
        public string name;
        public float time;
        public float speed = 1;
        public bool enabled;
        public WrapMode wrapMode;
        public float length => clip.length;
    }

    /// <summary>Legacy animation: the host adds clips with a length; the frame loop moves the playing states on.</summary>
    public class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> states = new List<AnimationState>();
        public AnimationClip clip;
        public WrapMode wrapMode;

        public void AddClip(AnimationClip clip, string newName)
        {
            states.Add(new AnimationState { clip = clip, name = newName, wrapMode = clip.wrapMode });
            if (this.clip == null) this.clip = clip;
        }
        public AnimationState this[string name] => states.FirstOrDefault(s => s.name == name);
        public AnimationClip GetClip(string name) => this[name]?.clip;
        public bool isPlaying => states.Any(s => s.enabled);
        public bool IsPlaying(string name) => this[name]?.enabled == true;

        public bool Play()
        {
            var s = states.FirstOrDefault(x => x.clip == clip);
            return s != null && Play(s.name);
        }
        public bool Play(string animation)
        {
            var s = this[animation];
            if (s == null) return false;
            foreach (var o in states) if (o != s) { o.enabled = false; o.time = 0; }
            s.enabled = true;
            return true;
        }
        public void Stop() { foreach (var s in states) { s.enabled = false; s.time = 0; } }
        public void Stop(string name) { var s = this[name]; if (s != null) { s.enabled = false; s.time = 0; } }
        /// <summary>
        /// Does nothing here, whereas Unity's Sample applies each enabled state at its current time
        /// to the object at once.
        /// </summary>
        public void Sample() { }
        public IEnumerator GetEnumerator() => states.ToList().GetEnumerator();

        internal void Advance(float dt)
        {
            if (!enabled) return;
            foreach (var s in states.Where(s => s.enabled))
            {
                s.time += dt * s.speed;
                var mode = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
                // PingPong wraps like Loop here, jumping back to the start, whereas Unity plays
                // the clip backward after each end.
                if (mode == WrapMode.Loop || mode == WrapMode.PingPong) s.time = s.length > 0 ? Mathf.Repeat(s.time, s.length) : 0;
                else if (mode == WrapMode.ClampForever) s.time = Mathf.Clamp(s.time, 0, s.length);
                else if (s.time >= s.length || s.time < 0) { s.enabled = false; s.time = 0; }
            }
        }
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        public string playing { get; private set; }
        /// <summary>
        /// Only records the name. No animator controller is evaluated, unlike Unity.
        /// </summary>
        public void Play(string stateName) => playing = stateName;
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
        public int frequency { get; internal set; }
        public int channels { get; internal set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, channels = channels, frequency = frequency, length = (float)lengthSamples / frequency };

        internal static AudioClip FromWav(string name, byte[] data)
        {
            var clip = new AudioClip { name = name };
            int byteRate = 0;
            for (int i = 12; i + 8 <= data.Length;)
            {
                string id = Encoding.ASCII.GetString(data, i, 4);
                int size = BitConverter.ToInt32(data, i + 4);
                if (id == "fmt ") { clip.channels = BitConverter.ToInt16(data, i + 10); clip.frequency = BitConverter.ToInt32(data, i + 12); byteRate = BitConverter.ToInt32(data, i + 16); }
                if (id == "data" && byteRate > 0) clip.length = (float)size / byteRate;
                i += 8 + size + (size & 1);
            }
            return clip;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        float vol = 1;
        /// <summary>Kept within 0 to 1, as the engine does.</summary>
        public float volume { get => vol; set => vol = Mathf.Clamp01(value); }
        public float pitch = 1;
        public bool loop;
        public float time;
        bool playing;
        public bool isPlaying => playing;

        public void Play() { if (clip != null) { playing = true; time = 0; } }
        public void Stop() { playing = false; time = 0; }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1)
        {
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            var s = go.AddComponent<AudioSource>();
            s.clip = clip; s.volume = volume;
            s.Play();
            Destroy(go, clip.length);
        }

        internal void Advance(float dt)
        {
            if (!playing || !enabled || !gameObject.activeInHierarchy) return;
            time += dt * Math.Abs(pitch);
            if (time < clip.length) return;
            if (loop) time = Mathf.Repeat(time, clip.length);
            else { playing = false; time = 0; }
        }
    }
}
