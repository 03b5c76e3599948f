// Stand-in for the Unity engine (host, not rebuilt): renderers, Animator, AudioSource and Camera; they keep their state for the host to read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;
        public Material() { }
        public Material(Material source) { color = source.color; name = source.name; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public int sortingLayerID;
        public Material material = new Material();
        public Material sharedMaterial { get => material; set => material = value; }
        public bool isVisible => enabled && go != null && go.activeInHierarchy;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        internal override void OnCloned() { material = material == null ? null : new Material(material); }
    }

    public enum SpriteDrawMode { Simple = 0, Sliced = 1, Tiled = 2 }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
        public SpriteDrawMode drawMode;
        public Vector2 size = Vector2.one;
        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return new Bounds(transform.position, Vector3.zero);
                var b = sprite.bounds; var s = transform.lossyScale;
                return new Bounds(transform.TransformPoint(b.center), Vector3.Scale(b.size, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z))));
            }
        }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];
        public Color startColor = Color.white, endColor = Color.white;
        public float startWidth = 1, endWidth = 1;
        public bool useWorldSpace = true;
        public int positionCount { get => points.Length; set => Array.Resize(ref points, value); }
        public void SetPosition(int index, Vector3 position) => points[index] = position;
        public Vector3 GetPosition(int index) => points[index];
        public void SetPositions(Vector3[] positions) => points = (Vector3[])positions.Clone();
    }

    public class TrailRenderer : Renderer
    {
        public float time = 5;
        public bool emitting = true;
        public void Clear() { }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        internal float time;
        public bool IsName(string name) => state == name || state != null && state.EndsWith("." + name);
        public float normalizedTime => time;
        public float length => 1f;
        public int shortNameHash => Animator.StringToHash(state ?? "");
        public int fullPathHash => Animator.StringToHash("Base Layer." + state);
    }

    /// <summary>Records parameters and calls; the host reads Parameters, History and CurrentState.</summary>
    public class Animator : Behaviour
    {
        public Dictionary<string, object> Parameters = new Dictionary<string, object>();
        public List<string> History = new List<string>();
        public string CurrentState = "";
        public float speed = 1f;
        public RuntimeAnimatorController runtimeAnimatorController;
        public bool applyRootMotion;
        internal override void OnCloned() { Parameters = new Dictionary<string, object>(Parameters); History = new List<string>(); }

        public static int StringToHash(string name) { unchecked { int h = 17; foreach (var c in name) h = h * 31 + c; return h; } }
        void Record(string call) => History.Add(call);
        public void SetTrigger(string name) { Parameters[name] = true; Record("SetTrigger " + name); }
        public void SetTrigger(int id) => SetTrigger("#" + id);
        public void ResetTrigger(string name) { Parameters[name] = false; Record("ResetTrigger " + name); }
        public void ResetTrigger(int id) => ResetTrigger("#" + id);
        public void SetBool(string name, bool value) { Parameters[name] = value; Record("SetBool " + name + " " + value); }
        public void SetBool(int id, bool value) => SetBool("#" + id, value);
        public void SetInteger(string name, int value) { Parameters[name] = value; Record("SetInteger " + name + " " + value); }
        public void SetInteger(int id, int value) => SetInteger("#" + id, value);
        public void SetFloat(string name, float value) { Parameters[name] = value; Record("SetFloat " + name + " " + value); }
        public void SetFloat(int id, float value) => SetFloat("#" + id, value);
        public bool GetBool(string name) => Parameters.TryGetValue(name, out var v) && v is bool b && b;
        public int GetInteger(string name) => Parameters.TryGetValue(name, out var v) && v is int i ? i : 0;
        public float GetFloat(string name) => Parameters.TryGetValue(name, out var v) && v is float f ? f : 0f;
        public void Play(string stateName) => Play(stateName, -1, 0f);
        public void Play(string stateName, int layer) => Play(stateName, layer, 0f);
        public void Play(string stateName, int layer, float normalizedTime) { CurrentState = stateName; Record("Play " + stateName); }
        public void Play(int stateNameHash) => Play(stateNameHash, -1, 0f);
        public void Play(int stateNameHash, int layer, float normalizedTime = 0f) { if (stateNameHash != 0 || CurrentState == "") CurrentState = "#" + stateNameHash; Record("Play #" + stateNameHash); }
        public void CrossFade(string stateName, float normalizedTransitionDuration) => Play(stateName);
        public void Rebind() { Parameters.Clear(); CurrentState = ""; Record("Rebind"); }
        public void Update(float deltaTime) { }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { state = CurrentState };
    }

    /// <summary>Plays nothing; Played lists every clip started (Play and PlayOneShot).</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop, mute, playOnAwake = true;
        public float time;
        public List<AudioClip> Played = new List<AudioClip>();
        bool playing, paused;
        internal override void OnCloned() { Played = new List<AudioClip>(); playing = paused = false; }
        public bool isPlaying => playing && !paused;
        public void Play() { if (clip == null) return; playing = true; paused = false; Played.Add(clip); }
        public void Play(ulong delay) => Play();
        public void PlayDelayed(float delay) => Play();
        public void PlayOneShot(AudioClip clip) { if (clip != null) Played.Add(clip); }
        public void PlayOneShot(AudioClip clip, float volumeScale) => PlayOneShot(clip);
        public void Stop() { playing = paused = false; }
        public void Pause() { if (playing) paused = true; }
        public void UnPause() { paused = false; }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    /// <summary>An orthographic camera over the Screen (1080x1920 by default).</summary>
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f, farClipPlane = 1000f;
        public Color backgroundColor = Color.black;
        public int cullingMask = -1;
        public float depth;
        public float aspect => (float)Screen.width / Screen.height;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        public static Camera main
        {
            get
            {
                var all = Host.FindAll<Camera>().Where(c => c.enabled && c.gameObject.activeInHierarchy).ToList();
                return all.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? all.FirstOrDefault();
            }
        }
        public static Camera[] allCameras => Host.FindAll<Camera>().Where(c => c.enabled && c.gameObject.activeInHierarchy).ToArray();

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float h = orthographicSize, w = h * aspect;
            return transform.TransformPoint(new Vector3((v.x * 2 - 1) * w, (v.y * 2 - 1) * h, v.z));
        }
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var l = transform.InverseTransformPoint(p);
            float h = orthographicSize, w = h * aspect;
            return new Vector3((l.x / w + 1) / 2, (l.y / h + 1) / 2, l.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
        public Vector3 WorldToScreenPoint(Vector3 p) { var v = WorldToViewportPoint(p); return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
        public Vector3 ScreenToViewportPoint(Vector3 s) => new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        public Vector3 ViewportToScreenPoint(Vector3 v) => new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
    }
}
