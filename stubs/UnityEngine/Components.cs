// Stands in for the Unity engine: placeholder animation, sound, particles, rendering and assets
// (state only; nothing is drawn or heard), attributes, and the Android bridge (prints calls).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationState
    {
        public string name { get; internal set; }
        public float length { get; internal set; }
        public float speed { get; set; } = 1;
        public float time { get; set; }
        internal bool playing;
    }

    // Clips are placeholders of a given length; a played clip stops after length / speed seconds.
    public class Animation : Behaviour
    {
        readonly List<AnimationState> states = new List<AnimationState>();
        public bool playAutomatically { get; set; } = true;

        /// <summary>Host only: a placeholder clip (Unity: AddClip(AnimationClip, string)).</summary>
        public void AddClip(string name, float length)
        {
            states.RemoveAll(s => s.name == name);
            states.Add(new AnimationState { name = name, length = length });
        }

        public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }
        public bool IsPlaying(string name) { var s = this[name]; return s != null && s.playing; }

        /// <summary>
        /// Plays the first clip added, where Unity plays the component's default clip.
        /// </summary>
        public bool Play() { return states.Count > 0 && Play(states[0].name); }
        public bool Play(string animation)
        {
            AnimationState s = this[animation];
            if (s == null)
            {
                Debug.LogError("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            foreach (AnimationState o in states) if (o != s) { o.playing = false; o.time = 0; }
            s.playing = true;
            return true;
        }
        /// <summary>
        /// Switches at once, unlike Unity, which fades the other clips out over 0.3 seconds by
        /// default.
        /// </summary>
        public void CrossFade(string animation) { Play(animation); }
        public void Stop() { foreach (AnimationState s in states) { s.playing = false; s.time = 0; } }

        internal override void DoStart() { if (playAutomatically) Play(); }
        internal override void DoUpdate()
        {
            foreach (AnimationState s in states)
                if (s.playing && (s.time += Time.deltaTime * s.speed) >= s.length) { s.playing = false; s.time = 0; }
        }

        internal override void CopyFrom(Component src)
        {
            base.CopyFrom(src);
            var a = (Animation)src;
            playAutomatically = a.playAutomatically;
            foreach (AnimationState s in a.states) states.Add(new AnimationState { name = s.name, length = s.length, speed = s.speed });
        }
    }

    public class AudioClip : Object
    {
        public float length { get; set; }   // set: host only
    }

    public class AudioSource : Behaviour
    {
        float played;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = clip != null; played = 0; }
        public void Stop() { isPlaying = false; }

        internal override void DoUpdate()
        {
            if (isPlaying && !loop && (played += Time.unscaledDelta * Math.Abs(pitch)) >= clip.length) isPlaying = false;
        }

        internal override void CopyFrom(Component src)
        {
            base.CopyFrom(src);
            var a = (AudioSource)src;
            clip = a.clip; volume = a.volume; pitch = a.pitch; loop = a.loop;
        }
    }

    public class ParticleEmitter : Component
    {
        public bool emit { get; set; } = true;
        public void Emit() { }
        public void ClearParticles() { }
        internal override void CopyFrom(Component src) { emit = ((ParticleEmitter)src).emit; }
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission { get; set; } = true;
        public void Clear() { }
        internal override void CopyFrom(Component src) { enableEmission = ((ParticleSystem)src).enableEmission; }
    }

    public class Shader : Object { }
    public class Texture : Object { }
    public class Texture2D : Texture
    {
        public int width { get; private set; }
        public int height { get; private set; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Material : Object
    {
        internal Renderer owner;
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public Shader shader { get; set; }
        public Material() { }
        public Material(Material source)
        {
            name = source.name + " (Instance)";
            color = source.color; mainTexture = source.mainTexture; shader = source.shader;
        }
    }

    // As in Unity, reading material(s) gives this renderer its own copy of a shared material.
    public class Renderer : Component
    {
        Material[] mats = { new Material() };
        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get { return mats.Length > 0 ? mats[0] : null; }
            set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; }
        }
        public Material material
        {
            get { Own(0); return sharedMaterial; }
            set { sharedMaterial = value; }
        }
        public Material[] materials
        {
            get { for (int i = 0; i < mats.Length; i++) Own(i); return (Material[])mats.Clone(); }
            set { mats = (Material[])value.Clone(); }
        }

        void Own(int i)
        {
            if (i < mats.Length && mats[i] != null && mats[i].owner != this) mats[i] = new Material(mats[i]) { owner = this };
        }

        internal override void CopyFrom(Component src)
        {
            var r = (Renderer)src;
            enabled = r.enabled;
            mats = (Material[])r.mats.Clone();
        }
    }

    public class Mesh : Object { }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
        internal override void CopyFrom(Component src) { mesh = ((MeshFilter)src).mesh; }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        internal override void CopyFrom(Component src) { text = ((TextMesh)src).text; color = ((TextMesh)src).color; }
    }

    public class TextAsset : Object
    {
        /// <summary>Host only: a text asset with this text.</summary>
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

    // No Java here: each construction and call is printed and answers the default (an object result is a
    // placeholder, a string result the setting UNITY_ANDROID_<method> where it is set). As on a device, a
    // system service has no public constructor: getSystemService(name) hands it out.
    public class AndroidJavaObject : IDisposable
    {
        static readonly Dictionary<string, string> services = new Dictionary<string, string> {
            { "phone", "android.telephony.TelephonyManager" }, { "connectivity", "android.net.ConnectivityManager" } };
        readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Print("new", args);
            if (services.ContainsValue(className)) throw new AndroidJavaException("java.lang.NoSuchMethodError: no public constructor of " + className);
        }
        AndroidJavaObject(object service) { className = service != null && services.ContainsKey(service.ToString()) ? services[service.ToString()] : "java.lang.Object"; }   // a call's answer, not printed
        public override string ToString() { return className; }

        void Print(string member, object[] args) { Console.WriteLine(className + "." + member + "(" + string.Join(", ", args) + ")"); }
        static T Answer<T>(string member, object[] args)
        {
            if (typeof(T) == typeof(string)) return (T)(object)Environment.GetEnvironmentVariable("UNITY_ANDROID_" + member);
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(member == "getSystemService" && args.Length > 0 ? args[0] : null) : default(T);
        }

        public void Call(string methodName, params object[] args) { Print(methodName, args); }
        public T Call<T>(string methodName, params object[] args) { Print(methodName, args); return Answer<T>(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { Print(methodName, args); return Answer<T>(methodName, args); }
        public T GetStatic<T>(string fieldName) { Print(fieldName, new object[0]); return Answer<T>(fieldName, new object[0]); }
        /// <summary>
        /// Releases nothing, while in Unity this frees the Java reference.
        /// </summary>
        public void Dispose() { }
    }

    public sealed class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        /// <summary>
        /// Goes through the object constructor, so it prints a "new" and throws for a service class
        /// name. Unity's AndroidJavaClass only refers to a class and creates no instance.
        /// </summary>
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.SocialPlatforms
{
    // A script imports this namespace and uses nothing from it; one of Unity's types in it keeps the import valid.
    public enum UserState { Online, OnlineAndAway, OnlineAndBusy, Offline, Playing }
}
