// Stand-in for the Unity engine (host, not rebuilt): renderers, Animator, AudioSource and Camera; they keep their state for the host to read.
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
        internal override void OnCloned() { material = material == null ? null : new Material(material); }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    /// <summary>A placeholder clip: its length and the animation events it sends.</summary>
    public class AnimationClip : Object
    {
        public float length { get; set; }
        public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    /// <summary>Holds the clips; the Animator plays the first one, its default state.</summary>
    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; }
    }

    /// <summary>
    /// Records parameters and calls; the host reads Parameters, History and CurrentState. With a
    /// controller, it plays its default clip once from when it is enabled (on unscaled time if its
    /// update mode says so), sending each event to the object's scripts when the clip reaches it.
    /// </summary>
    public class Animator : Behaviour
    {
        public AnimatorUpdateMode updateMode;
        RuntimeAnimatorController controller;
        float clipTime = -1f;
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => controller;
            set { controller = value; Host.animators.Add(this); }
        }

        /// <summary>The host's animation step: advances the clip a frame (restarting it after a disable) and sends its events.</summary>
        internal void Animate()
        {
            if (!isActiveAndEnabled)
            {
                clipTime = -1f;
                return;
            }
            AnimationClip clip = controller.animationClips[0];
            float from = clipTime;
            clipTime = from < 0 ? 0 : Mathf.Min(clip.length, clipTime + (updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime));
            foreach (AnimationEvent e in clip.events)
                if (from < e.time && e.time <= clipTime)
                    Host.Send(gameObject, e.functionName);
        }

        public Dictionary<string, object> Parameters = new Dictionary<string, object>();
        public List<string> History = new List<string>();
        public string CurrentState = "";
        internal override void OnCloned() { Parameters = new Dictionary<string, object>(Parameters); History = new List<string>(); }

        void Record(string call) => History.Add(call);
        public void SetTrigger(string name) { Parameters[name] = true; Record("SetTrigger " + name); }
        public void SetBool(string name, bool value) { Parameters[name] = value; Record("SetBool " + name + " " + value); }
        public void Play(string stateName) => Play(stateName, -1, 0f);
        public void Play(string stateName, int layer, float normalizedTime) { CurrentState = stateName; Record("Play " + stateName); }
        public void Play(int stateNameHash) => Play(stateNameHash, -1, 0f);
        public void Play(int stateNameHash, int layer, float normalizedTime = 0f) { if (stateNameHash != 0 || CurrentState == "") CurrentState = "#" + stateNameHash; Record("Play #" + stateNameHash); }
    }

    /// <summary>Plays nothing; Played lists every clip started (Play and PlayOneShot).</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public List<AudioClip> Played = new List<AudioClip>();
        internal override void OnCloned() { Played = new List<AudioClip>(); }
        public void Play() { if (clip == null) return; Played.Add(clip); }
        public void PlayOneShot(AudioClip clip) { if (clip != null) Played.Add(clip); }
    }

    /// <summary>An orthographic camera over the Screen (1080x1920 by default).</summary>
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float aspect => (float)Screen.width / Screen.height;

        public static Camera main
        {
            get
            {
                var all = Host.FindAll<Camera>().Where(c => c.enabled && c.gameObject.activeInHierarchy).ToList();
                return all.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? all.FirstOrDefault();
            }
        }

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
        public Vector3 ViewportToScreenPoint(Vector3 v) => new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
    }
}
