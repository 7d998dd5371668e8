// Stands in for the Unity engine: Time, Screen, touch Input, Camera projection, box colliders and raycasts.
using System;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now, real;
        internal static float unscaledDelta;
        static float scale = 1;

        public static float deltaTime { get; private set; }
        public static float time { get { return (float)now; } }
        public static float timeScale { get { return scale; } set { scale = value; } }
        /// <summary>
        /// This is the sum of the frame lengths given to Engine.Frame, not the wall-clock time that
        /// Unity reports.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)real; } }
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            real += dt;
            unscaledDelta = dt;
            // The frame length is not capped here, while Unity limits deltaTime to
            // Time.maximumDeltaTime.
            deltaTime = dt * scale;
            now += deltaTime;
        }
        internal static void Reset() { now = real = 0; scale = 1; deltaTime = 0; frameCount = 0; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 720;
        public static int height { get; private set; } = 1280;
        /// <summary>
        /// The fullscreen argument is ignored here, while Unity switches full-screen mode with it.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        /// <summary>Host only: a touch for Engine.SetTouches.</summary>
        public Touch(int fingerId, Vector2 position, Vector2 deltaPosition, TouchPhase phase) : this()
        {
            this.fingerId = fingerId;
            this.position = position;
            this.deltaPosition = deltaPosition;
            this.phase = phase;
        }
        public int fingerId { get; private set; }
        public Vector2 position { get; private set; }
        public Vector2 deltaPosition { get; private set; }
        public TouchPhase phase { get; private set; }
    }

    public static class Input
    {
        static Touch[] current = new Touch[0];
        public static Touch[] touches { get { return (Touch[])current.Clone(); } internal set { current = value; } }
        public static int touchCount { get { return current.Length; } }
    }

    // One simple projection both ways: the view straight ahead of the camera, Screen.height pixels
    // showing 2 * orthographicSize world units.
    public class Camera : Behaviour
    {
        /// <summary>Half the view's height in world units.</summary>
        public float orthographicSize { get; set; } = 5;

        public static Camera main
        {
            get
            {
                foreach (Behaviour b in Engine.behaviours)
                    if (b is Camera && b.onEnabled && b.gameObject.tag == "MainCamera") return (Camera)b;
                return null;
            }
        }

        float ppu { get { return Screen.height / (2 * orthographicSize); } }

        /// <summary>
        /// The projection here is always orthographic, whatever the camera's settings, while a
        /// Unity camera is perspective by default.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            Quaternion r = transform.rotation;
            return new Vector3(Screen.width / 2f + Vector3.Dot(d, r * Vector3.right) * ppu,
                               Screen.height / 2f + Vector3.Dot(d, r * Vector3.up) * ppu,
                               Vector3.Dot(d, r * Vector3.forward));
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Quaternion r = transform.rotation;
            Vector3 o = transform.position + r * Vector3.right * ((position.x - Screen.width / 2f) / ppu)
                                           + r * Vector3.up * ((position.y - Screen.height / 2f) / ppu);
            return new Ray(o, r * Vector3.forward);
        }

        internal override void CopyFrom(Component src) { base.CopyFrom(src); orthographicSize = ((Camera)src).orthographicSize; }
    }

    public struct Bounds
    {
        public Vector3 min, max;
        public Vector3 center { get { return (min + max) / 2; } }
        public bool Intersects(Bounds b)
        {
            // Strict comparisons mean boxes that only touch at a face do not intersect here, while
            // Unity's Bounds.Intersects counts touching boxes.
            return min.x < b.max.x && max.x > b.min.x && min.y < b.max.y && max.y > b.min.y && min.z < b.max.z && max.z > b.min.z;
        }
    }

    // A box (Unity's BoxCollider): center and size in the object's own space.
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        public Bounds bounds
        {
            get
            {
                var b = new Bounds { min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = new Vector3(float.MinValue, float.MinValue, float.MinValue) };
                for (int i = 0; i < 8; i++)
                {
                    var corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
                    Vector3 p = transform.TransformPoint(center + Vector3.Scale(corner, size));
                    b.min = new Vector3(Math.Min(b.min.x, p.x), Math.Min(b.min.y, p.y), Math.Min(b.min.z, p.z));
                    b.max = new Vector3(Math.Max(b.max.x, p.x), Math.Max(b.max.y, p.y), Math.Max(b.max.z, p.z));
                }
                return b;
            }
        }

        internal override void CopyFrom(Component src)
        {
            var c = (Collider)src;
            enabled = c.enabled; isTrigger = c.isTrigger; center = c.center; size = c.size;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) { return origin + direction * distance; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);   // all but "Ignore Raycast"

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray, out hitInfo, distance, DefaultRaycastLayers); }

        // The nearest box the ray enters within distance, among enabled colliders of active objects.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            float best = distance;
            foreach (GameObject go in Engine.objects)
            {
                if ((layerMask & 1 << go.layer) == 0 || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    var col = c as Collider;
                    float d;
                    // The test uses the world axis-aligned bounds of the collider, so a rotated
                    // box is hit over its enclosing box, while Unity tests the rotated box itself.
                    if (col == null || !col.enabled || !Enter(ray, col.bounds, out d) || d > best) continue;
                    best = d;
                    hitInfo = new RaycastHit { collider = col, distance = d, point = ray.GetPoint(d) };
                }
            }
            return hitInfo.collider != null;
        }

        // Slab test; a ray starting inside a box does not hit it.
        static bool Enter(Ray r, Bounds b, out float d)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            float[] o = { r.origin.x, r.origin.y, r.origin.z }, dir = { r.direction.x, r.direction.y, r.direction.z };
            float[] lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
            for (int i = 0; i < 3; i++)
            {
                if (dir[i] == 0) { if (o[i] < lo[i] || o[i] > hi[i]) { d = 0; return false; } continue; }
                float t1 = (lo[i] - o[i]) / dir[i], t2 = (hi[i] - o[i]) / dir[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            d = near;
            return near <= far && near >= 0;
        }
    }
}
