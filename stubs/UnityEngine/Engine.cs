// Stands in for the Unity engine: the player loop. Everything public here is host only (Unity has no
// such class): register scene set-ups, step a frame, set touches, start clean.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();     // creation order
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();    // creation order
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        class Call { public MonoBehaviour owner; public string name; public double at; }
        static readonly List<Call> invokes = new List<Call>();
        static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
        static readonly List<Behaviour> held = new List<Behaviour>();
        static int building;
        static Dictionary<long, Collider[]> touching = new Dictionary<long, Collider[]>();
        static Touch[] nextTouches = new Touch[0];

        class Scene { public string name; public int index; public Action build; }
        static readonly List<Scene> scenes = new List<Scene>();
        static Scene pending;
        static AsyncOperation pendingOp;

        /// <summary>Host only: exceptions printed from messages and coroutines since start or Reset.</summary>
        public static int ExceptionCount;

        /// <summary>Host only: the set-up that builds scene `name` (build index `index`).</summary>
        public static void RegisterScene(string name, int index, Action build)
        {
            scenes.RemoveAll(s => s.name == name || s.index == index);
            scenes.Add(new Scene { name = name, index = index, build = build });
        }

        /// <summary>Host only: loads scene 0 now.</summary>
        public static void LoadFirstScene()
        {
            Application.LoadLevel(0);
            if (pending != null) Load();
        }

        /// <summary>Host only: touches seen by Input during the next frame only.</summary>
        public static void SetTouches(params Touch[] touches) { nextTouches = touches; }

        /// <summary>Host only: one frame of 1/Application.targetFrameRate seconds (1/60 if unset).</summary>
        public static void Frame() { Frame(Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 60f); }

        /// <summary>Host only: one frame of dt seconds (before Time.timeScale).</summary>
        // Start for every behaviour that has not started (those made during this frame wait for the
        // next), then Update, coroutines, Invoke, LateUpdate, triggers, taps, Destroy, then a LoadLevel.
        public static void Frame(float dt)
        {
            Time.Advance(dt);
            Input.touches = nextTouches;
            nextTouches = new Touch[0];
            Behaviour[] snap = behaviours.ToArray();
            foreach (Behaviour b in snap) if (b.onEnabled && !b.started) { b.started = true; b.DoStart(); }
            // A behaviour enabled during this frame's Updates gets its own from the next frame on.
            Behaviour[] running = System.Array.FindAll(snap, b => b.onEnabled && b.started);
            foreach (Behaviour b in running) if (b.onEnabled) b.DoUpdate();
            foreach (Coroutine c in coroutines.ToArray()) if (!c.done && c.Ready()) c.Step();
            coroutines.RemoveAll(c => c.done);
            RunInvokes();
            foreach (Behaviour b in snap) if (b.onEnabled && b.started) b.DoLateUpdate();
            Triggers();
            MouseDown();
            DestroyDue();
            if (pending != null) Load();
        }

        /// <summary>Host only: destroys every object (kept ones too) and starts time again; scene set-ups stay.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            doomed.Clear();
            held.Clear();
            touching.Clear();
            building = 0;
            pending = null;
            pendingOp = null;
            nextTouches = new Touch[0];
            Input.touches = nextTouches;
            Time.Reset();
            Screen.SetResolution(720, 1280, true);
            Application.loadedLevel = -1;
            Application.loadedLevelName = "";
            ExceptionCount = 0;
        }

        // ---- scenes

        internal static void RequestLoad(int index, string name, AsyncOperation op)
        {
            Scene s = scenes.Find(x => name != null ? x.name == name : x.index == index);
            if (s == null)
            {
                Debug.LogError("Level '" + (name ?? index.ToString()) + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            pending = s;
            pendingOp = op;
        }

        internal static bool loading { get { return pending != null; } }

        // Everything not kept goes; the set-up builds the scene; then its objects wake in creation order.
        static void Load()
        {
            Scene s = pending;
            AsyncOperation op = pendingOp;
            pending = null;
            pendingOp = null;
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.kept) DestroyNow(go);
            Compact();
            Application.loadedLevel = s.index;
            Application.loadedLevelName = s.name;
            building++;
            try { s.build(); }
            catch (Exception e) { Report(null, "scene set-up " + s.name, e); }
            finally { building--; }
            Behaviour[] wake = held.ToArray();
            held.Clear();
            Array.Sort(wake, (a, b) => a.id.CompareTo(b.id));
            foreach (Behaviour b in wake) { b.held = false; Wake(b); }
            if (op != null) op.isDone = true;
        }

        // ---- activation

        internal static void Wake(Behaviour b)
        {
            if (b == null || b.destroyed || !b.gameObject.activeInHierarchy) return;
            if (building > 0)
            {
                if (!b.held) { b.held = true; held.Add(b); }
                return;
            }
            if (!b.awoken) { b.awoken = true; b.DoAwake(); }
            if (b.enabled && !b.onEnabled && !b.destroyed && b.gameObject.activeInHierarchy) { b.onEnabled = true; b.DoEnable(); }
        }

        internal static void Sleep(Behaviour b)
        {
            if (b.onEnabled) { b.onEnabled = false; b.DoDisable(); }
        }

        // SetActive or a new parent: objects whose activeInHierarchy changes wake or sleep; sleeping stops coroutines.
        internal static void ChangeHierarchy(GameObject root, Action change)
        {
            List<GameObject> tree = root.transform.Tree();
            var was = tree.ConvertAll(go => go.activeInHierarchy);
            change();
            for (int i = 0; i < tree.Count; i++)
            {
                bool now = tree[i].activeInHierarchy;
                if (now == was[i]) continue;
                foreach (Component c in tree[i].components.ToArray())
                {
                    var b = c as Behaviour;
                    if (b == null) continue;
                    if (now) Wake(b);
                    else { Sleep(b); StopCoroutines(b as MonoBehaviour, null); }
                }
            }
        }

        // ---- destruction

        internal static void ScheduleDestroy(Object o, float t) { doomed.Add(new KeyValuePair<Object, double>(o, Time.now + t)); }

        static void DestroyDue()
        {
            for (int i = 0; i < doomed.Count; i++)
            {
                if (doomed[i].Value > Time.now) continue;
                Object o = doomed[i].Key;
                doomed.RemoveAt(i--);
                if (!o.destroyed) DestroyNow(o);
            }
            Compact();
        }

        static void DestroyNow(Object o)
        {
            var go = o as GameObject;
            var c = o as Component;
            if (go != null)
            {
                foreach (GameObject g in go.transform.Tree())
                {
                    foreach (Component k in g.components.ToArray()) Kill(k);
                    g.destroyed = true;
                }
                go.transform.Attach(null);
            }
            else if (c != null && !(c is Transform))
            {
                Kill(c);
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void Kill(Component c)
        {
            var b = c as Behaviour;
            if (b != null)
            {
                Sleep(b);
                StopCoroutines(b as MonoBehaviour, null);
                if (b.awoken) b.DoDestroy();
            }
            c.destroyed = true;
        }

        static void Compact()
        {
            objects.RemoveAll(go => go.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        // ---- messages

        static readonly Dictionary<ValueTuple<Type, string, int>, MethodInfo> messageCache = new Dictionary<ValueTuple<Type, string, int>, MethodInfo>();

        // The most derived declaration of a method with that name and parameter count, private ones too.
        internal static MethodInfo FindMessage(Type type, string name, int argc)
        {
            var key = ValueTuple.Create(type, name, argc);
            MethodInfo found;
            if (messageCache.TryGetValue(key, out found)) return found;
            for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == argc) { found = m; break; }
            return messageCache[key] = found;
        }

        // Calls the message if the script has it; a returned IEnumerator runs as a coroutine.
        internal static bool Send(MonoBehaviour b, string name, params object[] args)
        {
            MethodInfo m = FindMessage(b.GetType(), name, args.Length);
            if (m == null && args.Length > 0) { m = FindMessage(b.GetType(), name, 0); args = new object[0]; }
            if (m == null) return false;
            try
            {
                var e = m.Invoke(b, args) as IEnumerator;
                if (e != null) b.StartCoroutine(e);
            }
            catch (TargetInvocationException x) { Report(b, name, x.InnerException); }
            return true;
        }

        static void SendAll(GameObject go, string name, params object[] args)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour && !c.destroyed) Send((MonoBehaviour)c, name, args);
        }

        internal static void Report(Object where, string what, Exception e)
        {
            ExceptionCount++;
            Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n  in " +
                ((object)where == null ? what : where.GetType().Name + "." + what + " of '" + where.name + "'") + "\n" + e.StackTrace);
        }

        // ---- coroutines and Invoke

        internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine, string name)
        {
            if (!b.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(b, routine, name);
            coroutines.Add(c);
            c.Step();
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour b, string name)
        {
            if (b == null) return;
            foreach (Coroutine c in coroutines)
                if (c.owner == b && (name == null || c.name == name)) c.done = true;
        }

        internal static void Invoke(MonoBehaviour b, string name, float time)
        {
            invokes.Add(new Call { owner = b, name = name, at = Time.now + time });
        }

        static void RunInvokes()
        {
            foreach (Call c in invokes.ToArray())
            {
                if (c.at > Time.now) continue;
                invokes.Remove(c);
                if (!c.owner.destroyed) Send(c.owner, c.name);
            }
        }

        // ---- triggers and taps

        // Overlapping boxes of active colliders, at least one a trigger: enter once, exit when apart
        // (no exit when one is deactivated or destroyed, as in Unity).
        static void Triggers()
        {
            var cols = new List<Collider>();
            foreach (GameObject go in objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components) if (c is Collider && ((Collider)c).enabled) cols.Add((Collider)c);
            var boxes = cols.ConvertAll(c => c.bounds);
            var now = new Dictionary<long, Collider[]>();
            var enter = new List<Collider[]>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    // Here any pair with a trigger counts without a Rigidbody, and messages come
                    // after LateUpdate. Unity sends trigger messages only when one of the two has
                    // a Rigidbody, and it sends them from its physics step.
                    if (!cols[i].isTrigger && !cols[j].isTrigger || !boxes[i].Intersects(boxes[j])) continue;
                    Collider a = cols[i].id < cols[j].id ? cols[i] : cols[j], b = a == cols[i] ? cols[j] : cols[i];
                    long key = (long)a.id << 32 | (uint)b.id;
                    now[key] = new[] { a, b };
                    if (!touching.ContainsKey(key)) enter.Add(now[key]);
                }
            var exit = new List<Collider[]>();
            foreach (var p in touching)
                if (!now.ContainsKey(p.Key) && Alive(p.Value[0]) && Alive(p.Value[1])) exit.Add(p.Value);
            touching = now;
            foreach (Collider[] p in exit)
            {
                SendAll(p[0].gameObject, "OnTriggerExit", p[1]);
                SendAll(p[1].gameObject, "OnTriggerExit", p[0]);
            }
            // No OnTriggerStay is sent while a pair stays overlapping, while Unity sends it for
            // each touching pair on every physics update.
            foreach (Collider[] p in enter)
            {
                SendAll(p[0].gameObject, "OnTriggerEnter", p[1]);
                SendAll(p[1].gameObject, "OnTriggerEnter", p[0]);
            }
        }

        static bool Alive(Collider c) { return !c.destroyed && c.enabled && c.gameObject.activeInHierarchy; }

        // A touch that began: OnMouseDown on the collider that the main camera's ray hits.
        static void MouseDown()
        {
            // Only touches that began lead to a message here, and it is always OnMouseDown. Unity
            // sends OnMouseDown from mouse presses, which touches simulate by default, and it also
            // sends OnMouseUp and OnMouseDrag, which this stub never sends.
            foreach (Touch t in Input.touches)
            {
                Camera cam = Camera.main;
                RaycastHit hit;
                if (t.phase == TouchPhase.Began && cam != null && Physics.Raycast(cam.ScreenPointToRay(t.position), out hit))
                    SendAll(hit.collider.gameObject, "OnMouseDown");
            }
        }
    }
}
