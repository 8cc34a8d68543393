// Stand-in for the engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform, RectTransform, attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
public sealed class RequireComponent : Attribute
{
    public Type m_Type0, m_Type1, m_Type2;
    public RequireComponent(Type a, Type b = null, Type c = null) { m_Type0 = a; m_Type1 = b; m_Type2 = c; }
}
public enum Space { World, Self }
public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

public class Object
{
    static int ids;
    internal int id = ++ids;
    internal bool destroyed;
    string nm = "";
    public virtual string name { get => nm; set => nm = value; }
    public override string ToString() => $"{name} ({GetType().FullName})";
    public override bool Equals(object o) => (o == null || o is Object) && this == (Object)o;
    public override int GetHashCode() => id;
    static bool Alive(Object o) => (object)o != null && !o.destroyed;
    public static bool operator ==(Object a, Object b) { bool x = Alive(a), y = Alive(b); return x && y ? ReferenceEquals(a, b) : x == y; }
    public static bool operator !=(Object a, Object b) => !(a == b);

    public static void Destroy(Object obj, float t = 0) { if ((object)obj != null) EngineLoop.destroys.Add((obj, Time.time + t)); }
    public static T FindObjectOfType<T>(bool includeInactive = false) where T : Object => (T)FindObjectOfType(typeof(T), includeInactive);
    public static Object FindObjectOfType(Type type, bool includeInactive = false) => Found(type, includeInactive).FirstOrDefault();
    public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object => Found(typeof(T), includeInactive).Cast<T>().ToArray();
    static IEnumerable<Object> Found(Type t, bool inactive)
    {
        foreach (var g in GameObject.all.ToArray())
            if (!g.destroyed && (inactive || g.activeInHierarchy))
            {
                if (t.IsInstanceOfType(g)) yield return g;
                foreach (var c in g.comps) if (t.IsInstanceOfType(c)) yield return c;
            }
    }

    public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace = false) where T : Object => (T)Clone(original, parent, instantiateInWorldSpace, null, null);
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object => (T)Clone(original, parent, true, position, rotation);

    static Object Clone(Object original, Transform parent, bool world, Vector3? pos, Quaternion? rot)
    {
        var src = original as GameObject ?? (original as Component)?.gameObject;
        if (src == null)
        {
            // Any object that is neither a GameObject nor a component on one is copied shallowly
            // here, so its lists and arrays stay shared with the original, whereas Unity's
            // Instantiate gives the copy its own serialized data.
            var o = (Object)original.MemberwiseClone(); o.id = ++ids; o.name = original.name + "(Clone)"; return o;
        }
        var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        var pairs = new List<(Component, Component)>();
        var g = CloneTree(src, parent, map, pairs);
        g.name = src.name + "(Clone)";
        foreach (var (a, b) in pairs) CopyFields(a, b, map);
        foreach (var (a, b) in pairs) EngineLoop.Added(b);
        if (pos != null) { g.transform.position = pos.Value; g.transform.rotation = rot.Value; }
        else if (world) { g.transform.position = src.transform.position; g.transform.rotation = src.transform.rotation; }
        if (g.activeInHierarchy) EngineLoop.Activate(g, true);
        return original is GameObject ? g : (Object)map[original];
    }
    static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
    {
        var g = new GameObject(src.name) { tag = src.tag, self = src.self };
        if (src.transform is RectTransform) g.AddComponent(typeof(RectTransform));
        map[src] = g; map[src.transform] = g.transform; pairs.Add((src.transform, g.transform));
        g.transform.p = parent; parent?.ch.Add(g.transform);
        foreach (var c in src.comps)
            if (!(c is Transform))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = g; g.comps.Add(n); map[c] = n; pairs.Add((c, n));
            }
        foreach (var ch in src.transform.ch) CloneTree(ch.gameObject, g.transform, map, pairs);
        return g;
    }
    static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
    internal static FieldInfo[] AllFields(Type t)
    {
        if (fieldCache.TryGetValue(t, out var fs)) return fs;
        var l = new List<FieldInfo>();
        for (var b = t; b != typeof(Component); b = b.BaseType)
            if (b != typeof(MonoBehaviour))
                foreach (var f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!(b == typeof(Transform) && (f.Name == "p" || f.Name == "ch"))) l.Add(f);
        return fieldCache[t] = l.ToArray();
    }
    /// <summary>
    /// Every instance field is copied here, private and readonly ones included, along with
    /// dictionaries and delegates. Unity's Instantiate copies only serialized fields (public or
    /// [SerializeField], and never dictionaries or delegates), so other fields there keep their
    /// initializer values.
    /// </summary>
    static void CopyFields(object from, object to, Dictionary<object, object> map)
    {
        foreach (var f in AllFields(from.GetType())) f.SetValue(to, Dup(f.GetValue(from), map, 0));
    }
    // Containers and [Serializable] classes are copied, references into the cloned hierarchy point at the clone.
    static object Dup(object v, Dictionary<object, object> map, int depth)
    {
        if (v == null || v is string || v is Delegate) return v;
        if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
        var t = v.GetType();
        if (t.IsValueType || depth > 10) return v;
        if (v is Array a && a.Rank == 1)
        {
            var r = Array.CreateInstance(t.GetElementType(), a.Length);
            for (int i = 0; i < a.Length; i++) r.SetValue(Dup(a.GetValue(i), map, depth + 1), i);
            return r;
        }
        var gd = t.IsGenericType ? t.GetGenericTypeDefinition() : null;
        if (gd == typeof(List<>)) { var l = (IList)v; var r = (IList)Activator.CreateInstance(t); foreach (var e in l) r.Add(Dup(e, map, depth + 1)); return r; }
        if (gd == typeof(Dictionary<,>)) { var d = (IDictionary)v; var r = (IDictionary)Activator.CreateInstance(t); foreach (DictionaryEntry e in d) r[Dup(e.Key, map, depth + 1)] = Dup(e.Value, map, depth + 1); return r; }
        if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly)
        {
            var r = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            for (var b = t; b != null; b = b.BaseType)
                foreach (var f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(r, Dup(f.GetValue(v), map, depth + 1));
            return r;
        }
        return v;
    }
}

public sealed class GameObject : Object
{
    internal static readonly List<GameObject> all = new List<GameObject>();
    internal readonly List<Component> comps = new List<Component>();
    internal bool self = true;
    public Transform transform { get; internal set; }
    /// <summary>
    /// Any string is accepted as a tag here, while Unity raises an error for a tag not defined in
    /// the project's tag list.
    /// </summary>
    public string tag { get; set; } = "Untagged";
    public GameObject(string name)
    {
        this.name = name; transform = new Transform { go = this }; comps.Add(transform); all.Add(this);
    }
    public GameObject gameObject => this;
    public bool activeSelf => self;
    public bool activeInHierarchy => self && (transform.p == null || transform.p.gameObject.activeInHierarchy);
    public bool active { get => activeInHierarchy; set => SetActive(value); }
    public void SetActive(bool value)
    {
        // A destroyed object is left alone silently here, where Unity throws
        // MissingReferenceException on any use of a destroyed GameObject.
        if (value == self || destroyed) return;
        bool was = activeInHierarchy; self = value;
        if (was != activeInHierarchy) EngineLoop.Activate(this, value);
    }


    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
    public Component AddComponent(Type t)
    {
        if (t == typeof(RectTransform))
        {
            if (transform is RectTransform r) return r;
            var o = transform; r = new RectTransform { go = this, p = o.p, lp = o.lp, lr = o.lr, ls = o.ls };
            foreach (var c in o.ch) { c.p = r; r.ch.Add(c); }
            if (o.p != null) o.p.ch[o.p.ch.IndexOf(o)] = r;
            comps[0] = r; transform = r; o.destroyed = true;
            return r;
        }
        foreach (RequireComponent rc in t.GetCustomAttributes(typeof(RequireComponent), true))
            foreach (var x in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                if (x != null && GetComponent(x) == null) AddComponent(x);
        var n = (Component)Activator.CreateInstance(t, true);
        n.go = this; comps.Add(n);
        EngineLoop.Added(n);
        if (n is MonoBehaviour b)
        {
            EngineLoop.Call(b, "OnValidate");
            if (activeInHierarchy) EngineLoop.Wake(b);
        }
        return n;
    }
    public T GetComponent<T>() { foreach (var c in comps) if (c is T t) return t; return default; }
    public Component GetComponent(Type type) { foreach (var c in comps) if (type.IsInstanceOfType(c)) return c; return null; }
    public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
    public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Tree(this, includeInactive).SelectMany(g => g.comps.OfType<T>()).ToArray();
    static IEnumerable<GameObject> Tree(GameObject g, bool inactive)
    {
        if (!inactive && !g.activeInHierarchy) yield break;
        yield return g;
        foreach (var c in g.transform.ch.ToArray()) foreach (var x in Tree(c.gameObject, inactive)) yield return x;
    }
    public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
    {
        bool got = false;
        if (activeInHierarchy)
            foreach (var b in comps.OfType<MonoBehaviour>().ToArray()) got |= EngineLoop.Call(b, methodName, value, true);
        if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError($"SendMessage {methodName} has no receiver!");
    }
}

public class Component : Object
{
    internal GameObject go;
    public GameObject gameObject => go;
    public Transform transform => go?.transform;
    public override string name { get => go?.name; set => go.name = value; }
    public string tag { get => go.tag; set => go.tag = value; }
    public bool CompareTag(string t) => go.tag == t;
    public T GetComponent<T>() => go.GetComponent<T>();
    public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
}

public class Behaviour : Component
{
    internal bool en = true;
    public bool enabled { get => en; set { if (en == value) return; en = value; if (this is MonoBehaviour b) EngineLoop.EnableChanged(b); } }
    public bool isActiveAndEnabled => en && go != null && go.activeInHierarchy;
}

public class MonoBehaviour : Behaviour
{
    internal bool awoken, live, started;
    public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.StartCo(this, routine, null);
    public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
    public Coroutine StartCoroutine(string methodName, object value)
    {
        var m = EngineLoop.Find(GetType(), methodName);
        if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) { Debug.LogError($"Coroutine '{methodName}' couldn't be started!"); return null; }
        return EngineLoop.StartCo(this, (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null), methodName);
    }
    public void StopCoroutine(string methodName) => EngineLoop.StopCo(this, c => c.name == methodName);
    public void StopAllCoroutines() => EngineLoop.StopCo(this, c => true);
    public void Invoke(string methodName, float time) => EngineLoop.invokes.Add(new EngineLoop.Invocation { behaviour = this, methodName = methodName, due = Time.time + time });
}

public class Transform : Component, IEnumerable
{
    internal Vector3 lp, ls = Vector3.one;
    internal Quaternion lr = Quaternion.identity;
    internal Transform p;
    internal List<Transform> ch = new List<Transform>();
    public Vector3 localPosition { get => lp; set => lp = value; }
    public Vector3 localScale { get => ls; set => ls = value; }
    public Vector3 position { get => p == null ? lp : p.TransformPoint(lp); set => lp = p == null ? value : p.InverseTransformPoint(value); }
    public Quaternion rotation { get => p == null ? lr : p.rotation * lr; set => lr = p == null ? value : Quaternion.Inverse(p.rotation) * value; }
    public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
    public Vector3 lossyScale => p == null ? ls : Vector3.Scale(p.lossyScale, ls);
    public Transform parent { get => p; set => SetParent(value, true); }
    public int childCount => ch.Count;
    public Transform GetChild(int index) => ch[index];
    static float Div(float a, float b) => b == 0 ? 0 : a / b;
    static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z));
    public Vector3 TransformPoint(Vector3 v) { v = lp + lr * Vector3.Scale(ls, v); return p == null ? v : p.TransformPoint(v); }
    public Vector3 InverseTransformPoint(Vector3 v) { if (p != null) v = p.InverseTransformPoint(v); return Div(Quaternion.Inverse(lr) * (v - lp), ls); }
    public void SetParent(Transform parent) => SetParent(parent, true);
    public void SetParent(Transform parent, bool worldPositionStays)
    {
        Vector3 wp = position, ws = lossyScale; var wr = rotation;
        bool was = go.activeInHierarchy;
        p?.ch.Remove(this); p = parent; parent?.ch.Add(this);
        if (worldPositionStays) { position = wp; rotation = wr; ls = parent == null ? ws : Div(ws, parent.lossyScale); }
        if (was != go.activeInHierarchy) EngineLoop.Activate(go, !was);
    }
    public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) { var q = Quaternion.Euler(eulers); if (relativeTo == Space.Self) lr = lr * q; else rotation = q * rotation; }
    public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) => Rotate(new Vector3(x, y, z), relativeTo);
    public void Translate(Vector3 translation, Space relativeTo = Space.Self) => position += relativeTo == Space.World ? translation : rotation * translation;
    public IEnumerator GetEnumerator() => ch.ToArray().GetEnumerator();
}

public sealed class RectTransform : Transform
{
    public enum Axis { Horizontal, Vertical }
    public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
    public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
    public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
    public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
    Vector2 ParentSize => p is RectTransform r ? r.rect.size : Vector2.zero;
    public Rect rect { get { var s = sizeDelta + Vector2.Scale(anchorMax - anchorMin, ParentSize); return new Rect(-pivot.x * s.x, -pivot.y * s.y, s.x, s.y); } }
    public void SetSizeWithCurrentAnchors(Axis axis, float size) { int i = (int)axis; var d = sizeDelta; d[i] = size - (anchorMax - anchorMin)[i] * ParentSize[i]; sizeDelta = d; }
}
