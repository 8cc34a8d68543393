// Stand-in for the engine's player loop: frame ticking, messages, coroutines, Time, Input, yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public static bool quitRequested;
        public static event Action<float> frameUpdate;
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Component> animators = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<(Object o, float at)> destroys = new List<(Object, float)>();
        internal static int pendingScene = -1;
        internal static bool inEnd;
        internal class Invocation { public MonoBehaviour behaviour; public string methodName; public float due; }

        public static void Tick(float deltaTime)
        {
            Time.Advance(deltaTime);
            // A press picks the collider under the pointer, or nothing, as the engine's mouse events do.
            if (Input.GetMouseButtonDown(0) && Camera.main != null) Input.dragTarget = Hit(Camera.main.ScreenToWorldPoint(Input.mousePosition));
            var drag = Input.dragTarget;
            if (drag != null && drag.activeInHierarchy && drag.GetComponent<Collider2D>() is Collider2D col && col.enabled)
            {
                if (Input.GetMouseButtonDown(0)) Send(drag, "OnMouseDown");
                if (Input.GetMouseButton(0)) Send(drag, "OnMouseDrag");
                if (Input.GetMouseButtonUp(0)) Send(drag, "OnMouseUp");
            }
            foreach (var b in behaviours.ToArray()) if (!b.started && b.live) { b.started = true; Call(b, "Start"); }
            // Only Update and LateUpdate passes run here, and FixedUpdate is never called, unlike
            // Unity, which calls it on its fixed timestep before Update.
            Pass("Update");
            RunCoroutines(false);
            foreach (var i in invokes.ToArray())
                if (Time.time >= i.due && invokes.Remove(i) && !i.behaviour.destroyed && !Call(i.behaviour, i.methodName))
                    Debug.LogError($"Trying to Invoke method: {i.behaviour.GetType().Name}.{i.methodName} couldn't be called.");
            Pass("LateUpdate");
            // Animators and animations advance after LateUpdate here, while Unity runs its
            // internal animation update before LateUpdate, so LateUpdate there sees the current
            // frame's pose.
            foreach (var a in animators.ToArray())
                if (((Behaviour)a).isActiveAndEnabled) (a is Animator x ? x.clips : ((Animation)a).clips).Advance((Behaviour)a, Time.deltaTime);
            frameUpdate?.Invoke(Time.deltaTime);
            foreach (var d in destroys.ToArray()) if (Time.time >= d.at) { destroys.Remove(d); Kill(d.o); }
            RunCoroutines(true);
            Input.EndFrame();
            behaviours.RemoveAll(b => b.destroyed); animators.RemoveAll(b => b.destroyed);
            if (pendingScene >= 0) LoadScene();
        }

        public static void Clear()
        {
            KillRoots();
            GameObject.all.Clear(); behaviours.Clear(); animators.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
            pendingScene = -1; SceneManager.active = 0; quitRequested = paused = false;
            Time.Reset(); Input.Reset(); PlayerPrefs.cache = null;
        }

        /// <summary>
        /// Only enabled BoxCollider2D boxes count here, as axis-aligned boxes that ignore rotation,
        /// and the earliest-created match wins. Unity's mouse events instead take the collider that
        /// a physics raycast hits, of any collider shape.
        /// </summary>
        static GameObject Hit(Vector3 p) => GameObject.all.FirstOrDefault(g => !g.destroyed && g.activeInHierarchy && g.GetComponent<BoxCollider2D>() is BoxCollider2D c && c.enabled
            && Mathf.Abs(p.x - g.transform.position.x - c.offset.x) <= c.size.x * g.transform.lossyScale.x / 2 && Mathf.Abs(p.y - g.transform.position.y - c.offset.y) <= c.size.y * g.transform.lossyScale.y / 2);

        // While the application is paused the player runs no frames.
        public static bool paused;

        public static void SendApplicationPause(bool pause)
        {
            paused = pause;
            if (pause) { SendAll("OnApplicationFocus", false); SendAll("OnApplicationPause", true); PlayerPrefs.Save(); }
            else { SendAll("OnApplicationPause", false); SendAll("OnApplicationFocus", true); }
        }

        public static void SendApplicationQuit() { SendAll("OnApplicationQuit", null); PlayerPrefs.Save(); quitRequested = true; }

        static void SendAll(string m, object arg) { foreach (var b in behaviours.ToArray()) if (!b.destroyed && b.awoken && b.gameObject.activeInHierarchy) Call(b, m, arg, arg != null); }
        static void Send(GameObject g, string m) { foreach (var b in g.comps.OfType<MonoBehaviour>().ToArray()) if (b.live) Call(b, m); }
        static void Pass(string m) { foreach (var b in behaviours.ToArray()) if (b.started && b.live) Call(b, m); }

        static void LoadScene()
        {
            int i = pendingScene; pendingScene = -1;
            KillRoots();
            SceneManager.active = i;
            SceneManager.sceneBuilder?.Invoke(i);
        }

        static void KillRoots() { foreach (var g in GameObject.all.ToArray()) if (!g.destroyed && g.transform.p == null) Kill(g); }

        static void RunCoroutines(bool end)
        {
            inEnd = end;
            foreach (var c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed) c.done = true;
                else if (c.Ready(end)) c.Step();
            }
            coroutines.RemoveAll(c => c.done);
            inEnd = false;
        }

        internal static Coroutine StartCo(MonoBehaviour b, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (!b.gameObject.activeInHierarchy) { Debug.LogError($"Coroutine couldn't be started because the the game object '{b.name}' is inactive!"); return null; }
            var c = new Coroutine { owner = b, name = name, root = routine };
            c.stack.Push(routine);
            c.Step();
            if (!c.done) coroutines.Add(c);
            return c;
        }
        internal static void StopCo(MonoBehaviour b, Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines) if (c.owner == (object)b && which(c)) c.done = true;
        }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour b) behaviours.Add(b);
            else if (c is Animator || c is Animation) animators.Add(c);
        }

        internal static void Wake(MonoBehaviour b)
        {
            bool first = !b.awoken;
            if (first) { b.awoken = true; Call(b, "Awake"); }
            if (b.en && !b.live && !b.destroyed && b.gameObject.activeInHierarchy) { b.live = true; Call(b, "OnEnable"); }
            // As the engine does, each script hears OnApplicationPause(false) as it starts, after Awake.
            if (first && !b.destroyed) Call(b, "OnApplicationPause", false, true);
        }

        internal static void Activate(GameObject g, bool on)
        {
            foreach (var c in g.comps.ToArray())
                if (c is MonoBehaviour b && !b.destroyed)
                {
                    if (on) Wake(b);
                    else { if (b.live) { b.live = false; Call(b, "OnDisable"); } b.StopAllCoroutines(); }
                }
            foreach (var t in g.transform.ch.ToArray()) if (t.gameObject.self) Activate(t.gameObject, on);
        }

        internal static void EnableChanged(MonoBehaviour b)
        {
            if (b.destroyed) return;
            if (b.en && b.awoken && !b.live && b.gameObject.activeInHierarchy) { b.live = true; Call(b, "OnEnable"); }
            else if (!b.en && b.live) { b.live = false; Call(b, "OnDisable"); }
        }

        internal static void Kill(Object o)
        {
            if ((object)o == null || o.destroyed) return;
            if (o is GameObject g)
            {
                var tree = new List<GameObject>(); Collect(g, tree);
                var bs = tree.SelectMany(x => x.comps.OfType<MonoBehaviour>()).ToArray();
                foreach (var b in bs) if (b.live) { b.live = false; Call(b, "OnDisable"); }
                foreach (var b in bs) if (b.awoken) Call(b, "OnDestroy");
                foreach (var x in tree) { x.destroyed = true; foreach (var c in x.comps) c.destroyed = true; GameObject.all.Remove(x); }
                g.transform.p?.ch.Remove(g.transform);
                invokes.RemoveAll(i => i.behaviour.destroyed);
            }
            else if (o is Component c)
            {
                // Destroying a Transform is ignored silently here, where Unity logs an error and
                // keeps the component.
                if (c is Transform) return;
                if (c is MonoBehaviour b)
                {
                    if (b.live) { b.live = false; Call(b, "OnDisable"); }
                    if (b.awoken) Call(b, "OnDestroy");
                    invokes.RemoveAll(i => i.behaviour == (object)b);
                }
                c.destroyed = true; c.gameObject.comps.Remove(c);
            }
            else o.destroyed = true;
        }
        static void Collect(GameObject g, List<GameObject> l) { l.Add(g); foreach (var t in g.transform.ch) Collect(t.gameObject, l); }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        // Messages are found by name at any visibility, inherited ones too, as the engine does.
        internal static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = m;
        }

        internal static bool Call(MonoBehaviour b, string name, object arg = null, bool withArg = false)
        {
            var m = Find(b.GetType(), name);
            if (m == null) return false;
            var ps = m.GetParameters();
            try
            {
                object[] args = null;
                if (ps.Length == 1)
                {
                    var pt = ps[0].ParameterType;
                    args = new[] { withArg && arg != null ? (pt.IsInstanceOfType(arg) ? arg : Convert.ChangeType(arg, pt)) : pt.IsValueType ? Activator.CreateInstance(pt) : null };
                }
                if (m.Invoke(b, args) is IEnumerator e) b.StartCoroutine(e);
            }
            catch (Exception ex) { Debug.LogException(ex is TargetInvocationException t ? t.InnerException : ex); }
            return true;
        }
    }

    public static class Time
    {
        static float dt, sdt;
        public static float deltaTime => dt;
        public static float smoothDeltaTime => sdt;
        public static float time { get; private set; }
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; private set; }
        internal static void Advance(float d)
        {
            // A long frame passes its full length through here, whereas Unity caps deltaTime at
            // Time.maximumDeltaTime, a third of a second by default.
            dt = d * timeScale; sdt = frameCount == 0 ? dt : sdt + (dt - sdt) * 0.2f;
            time += dt; frameCount++;
        }
        internal static void Reset() { dt = sdt = 0; time = 0; frameCount = 0; timeScale = 1; }
    }

    public static class Input
    {
        static Vector3 mouse;
        static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
        static readonly HashSet<string> buttons = new HashSet<string>(), buttonsDown = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        // The object the player's finger drags: it gets OnMouseDown/OnMouseDrag/OnMouseUp while button 0 acts.
        public static GameObject dragTarget;
        public static Vector3 mousePosition => mouse;
        public static bool GetMouseButton(int button) => held[button];
        public static bool GetMouseButtonDown(int button) => down[button];
        public static bool GetMouseButtonUp(int button) => up[button];
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        /// <summary>
        /// An axis name that was never set gives 0 here, where Unity throws an ArgumentException
        /// for an axis not set up in the Input Manager. No smoothing is applied, so GetAxis equals
        /// GetAxisRaw, while Unity smooths GetAxis for keys and joysticks.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);
        public static bool GetButton(string buttonName) => buttons.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => buttonsDown.Contains(buttonName);

        public static void SetMousePosition(Vector3 position) => mouse = position;
        public static void SetMouseButton(int button, bool pressed)
        {
            if (held[button] == pressed) return;
            held[button] = pressed; (pressed ? down : up)[button] = true;
            SetKey(KeyCode.Mouse0 + button, pressed);
        }
        public static void SetKey(KeyCode key, bool pressed) { if (!pressed) keys.Remove(key); else if (keys.Add(key)) keysDown.Add(key); }
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        public static void SetButton(string buttonName, bool pressed) { if (!pressed) buttons.Remove(buttonName); else if (buttons.Add(buttonName)) buttonsDown.Add(buttonName); }
        internal static void EndFrame()
        {
            Array.Clear(down, 0, 3); Array.Clear(up, 0, 3);
            keysDown.Clear(); buttonsDown.Clear();
        }
        internal static void Reset() { EndFrame(); Array.Clear(held, 0, 3); keys.Clear(); buttons.Clear(); axes.Clear(); mouse = Vector3.zero; dragTarget = null; }
    }

    public enum KeyCode { Escape = 27, Mouse0 = 323, Mouse1, Mouse2 }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    /// <summary>
    /// With no physics step, this wait resumes on the next frame after Update, like yield return
    /// null, while Unity resumes after the next FixedUpdate step.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// isDone stays false unless a subclass overrides it, so a coroutine yielding a plain
        /// AsyncOperation never resumes here, while Unity's operations report done once their work
        /// finishes.
        /// </summary>
        public virtual bool isDone => false;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string name;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int frame;
        internal float until;
        internal bool done;

        internal bool Ready(bool end) => wait switch
        {
            WaitForEndOfFrame _ => end && Time.frameCount >= frame,
            _ when end => false,
            WaitForSeconds _ => Time.time >= until && Time.frameCount > frame,
            Coroutine c => c.done,
            AsyncOperation a => a.isDone,
            _ => Time.frameCount > frame
        };

        internal void Step()
        {
            wait = null;
            while (!done)
            {
                if (stack.Count == 0) { done = true; break; }
                var e = stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); done = true; break; }
                if (!more) { stack.Pop(); continue; }
                var y = e.Current;
                if (y is IEnumerator n) { stack.Push(n); continue; }
                wait = y;
                frame = Time.frameCount + (y is WaitForEndOfFrame && EngineLoop.inEnd ? 1 : 0);
                if (y is WaitForSeconds w) until = Time.time + w.seconds;
                break;
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal int index;
        public int buildIndex => index;
    }
    public static class SceneManager
    {
        internal static int active;
        // The player builds scene i in code; LoadScene runs it at the end of the frame.
        public static Action<int> sceneBuilder;
        public static Scene GetActiveScene() => new Scene { index = active };
        public static void LoadScene(int sceneBuildIndex) => EngineLoop.pendingScene = sceneBuildIndex;
    }
}
