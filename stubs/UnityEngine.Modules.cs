// Stand-in for the engine's services and modules: Application, Screen, Debug, PlayerPrefs, JsonUtility, camera, renderers, audio, animation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine;

/// <summary>
/// There is no carrier-data member here, so ReachableViaLocalAreaNetwork has the value 1, unlike
/// Unity's enum, where it is 2.
/// </summary>
public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }
/// <summary>
/// There is no Assert member here, so Warning, Log and Exception are numbered one lower than in
/// Unity's enum.
/// </summary>
public enum LogType { Error, Warning, Log, Exception }
public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

public static class Application
{
    static string data;
    public static string persistentDataPath
    {
        // The path comes from an environment variable, or else a folder named savedata under the
        // working directory, and the folder is created on each read; Unity gives a fixed
        // per-platform folder.
        get { data ??= Path.GetFullPath(Environment.GetEnvironmentVariable("FARM_DATA_PATH") ?? "savedata"); Directory.CreateDirectory(data); return data; }
        // Unity's property is read-only. Here setting it also drops the cached PlayerPrefs, so the
        // next read loads that folder's prefs file.
        set { data = value; PlayerPrefs.cache = null; }
    }
    public static int targetFrameRate { get; set; } = -1;
    /// <summary>
    /// Unity reports the device's real connection through a read-only property. Here it is settable
    /// and starts as reachable over a local network.
    /// </summary>
    public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
    /// <summary>
    /// This only prints the address; no browser is opened, as Unity would do.
    /// </summary>
    public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    public static void Quit() => EngineLoop.quitRequested = true;
}

public static class Screen
{
    /// <summary>
    /// The size is fixed at 1080 by 1920 in this stub, while Unity reports the real screen.
    /// </summary>
    public static int width { get; } = 1080;
    public static int height { get; } = 1920;
    public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
}

public static class Debug
{
    static void Write(LogType t, object m, string stack = "")
    {
        var s = m?.ToString() ?? "Null";
        Console.Error.WriteLine((t == LogType.Log ? s : t + ": " + s) + (t == LogType.Exception ? "\n" + stack : ""));
    }
    /// <summary>
    /// The context argument is ignored, and output goes to standard error; Unity uses the context
    /// to link the message to an object.
    /// </summary>
    public static void Log(object message, Object context = null) => Write(LogType.Log, message);
    public static void LogWarning(object message, Object context = null) => Write(LogType.Warning, message);
    public static void LogError(object message, Object context = null) => Write(LogType.Error, message);
    public static void LogException(Exception exception, Object context = null) => Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace);
}

public static class PlayerPrefs
{
    internal static Dictionary<string, object> cache;
    static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");
    static Dictionary<string, object> Prefs
    {
        get
        {
            if (cache != null) return cache;
            cache = new Dictionary<string, object>();
            if (File.Exists(FilePath))
                foreach (var kv in System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath)))
                    cache[kv.Key] = kv.Value[0] == "i" ? int.Parse(kv.Value[1]) : kv.Value[0] == "f" ? float.Parse(kv.Value[1], CultureInfo.InvariantCulture) : (object)kv.Value[1];
            return cache;
        }
    }
    public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
    public static float GetFloat(string key, float defaultValue = 0) => Prefs.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
    public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
    public static void SetInt(string key, int value) => Prefs[key] = value;
    public static void SetFloat(string key, float value) => Prefs[key] = value;
    public static void SetString(string key, string value) => Prefs[key] = value;
    public static bool HasKey(string key) => Prefs.ContainsKey(key);
    /// <summary>
    /// Prefs reach the file only when Save is called, unlike Unity, which also writes them when the
    /// application quits.
    /// </summary>
    public static void Save()
    {
        if (cache == null) return;
        File.WriteAllText(FilePath, System.Text.Json.JsonSerializer.Serialize(cache.ToDictionary(kv => kv.Key, kv => kv.Value switch
        {
            int i => new[] { "i", i.ToString(CultureInfo.InvariantCulture) },
            float f => new[] { "f", f.ToString("R", CultureInfo.InvariantCulture) },
            _ => new[] { "s", (string)kv.Value }
        })));
    }
}

// The engine's rules: public fields and [SerializeField] private ones of [Serializable] types, arrays and
// List<T>, enums as numbers; no properties, dictionaries or object references.
public static class JsonUtility
{
    static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;
    static readonly object Skip = new object();
    sealed class Number { public string text; }
    static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

    public static string ToJson(object obj) => ToJson(obj, false);
    public static string ToJson(object obj, bool prettyPrint)
    {
        if (obj == null) return "";
        var sb = new StringBuilder(); Write(sb, obj, obj.GetType(), prettyPrint ? 0 : -1, 0); return sb.ToString();
    }
    public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
    public static object FromJson(string json, Type type)
    {
        if (string.IsNullOrEmpty(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
        var o = New(type); FromJsonOverwrite(json, o); return o;
    }
    public static void FromJsonOverwrite(string json, object objectToOverwrite)
    {
        if (string.IsNullOrEmpty(json)) return;
        object j; int i = 0;
        try { j = Parse(json, ref i); } catch (Exception e) when (!(e is ArgumentException)) { throw new ArgumentException("JSON parse error: Invalid value."); }
        if (!(j is Dictionary<string, object> d)) throw new ArgumentException("JSON must represent an object type.");
        Fill(objectToOverwrite, d);
    }

    static object New(Type t) => t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
        ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
    static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
    static Type ElemOf(Type t) => t.IsArray ? (t.GetArrayRank() == 1 ? t.GetElementType() : null) : IsList(t) ? t.GetGenericArguments()[0] : null;
    static bool Plain(Type t) => t.IsPrimitive || t == typeof(string) || t.IsEnum;
    static bool Composite(Type t) => !t.IsArray && !IsList(t) && !t.IsAbstract && !t.IsPrimitive && !typeof(Object).IsAssignableFrom(t)
        && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly;
    static bool Ok(Type t) { var e = ElemOf(t); return e != null ? Plain(e) || Composite(e) : Plain(t) || Composite(t); }

    static FieldInfo[] Fields(Type t)
    {
        if (cache.TryGetValue(t, out var fs)) return fs;
        var chain = new Stack<Type>();
        for (var b = t; b != null && b != typeof(object) && b != typeof(ValueType) && b != typeof(MonoBehaviour); b = b.BaseType) chain.Push(b);
        var l = new List<FieldInfo>();
        foreach (var b in chain)
            foreach (var f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Ok(f.FieldType)) l.Add(f);
        return cache[t] = l.ToArray();
    }

    static void NL(StringBuilder sb, int ind) { if (ind >= 0) sb.Append('\n').Append(' ', ind * 4); }
    static void Str(StringBuilder sb, string s)
    {
        sb.Append('"');
        foreach (var c in s)
            switch (c)
            {
                case '"': sb.Append("\\\""); break;
                case '\\': sb.Append("\\\\"); break;
                case '\n': sb.Append("\\n"); break;
                case '\r': sb.Append("\\r"); break;
                case '\t': sb.Append("\\t"); break;
                default: if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4")); else sb.Append(c); break;
            }
        sb.Append('"');
    }
    static void Write(StringBuilder sb, object v, Type t, int ind, int depth)
    {
        int inner = ind < 0 ? -1 : ind + 1, n = 0;
        if (t == typeof(string)) Str(sb, (string)v ?? "");
        else if (t == typeof(bool)) sb.Append((bool)v ? "true" : "false");
        else if (t.IsEnum) sb.Append(Convert.ToInt64(v));
        else if (t == typeof(float)) sb.Append(((float)v).ToString("R", Invariant));
        else if (t == typeof(double)) sb.Append(((double)v).ToString("R", Invariant));
        else if (t.IsPrimitive) sb.Append(Convert.ToString(v, Invariant));
        else if (ElemOf(t) is Type et)
        {
            sb.Append('[');
            if (v != null) foreach (var e in (IList)v) { if (n++ > 0) sb.Append(','); NL(sb, inner); Write(sb, e, et, inner, depth + 1); }
            if (n > 0) NL(sb, ind);
            sb.Append(']');
        }
        else
        {
            v ??= New(t);
            sb.Append('{');
            if (depth <= 10)
                foreach (var f in Fields(t))
                {
                    if (n++ > 0) sb.Append(',');
                    NL(sb, inner); Str(sb, f.Name); sb.Append(ind >= 0 ? ": " : ":");
                    Write(sb, f.GetValue(v), f.FieldType, inner, depth + 1);
                }
            if (n > 0) NL(sb, ind);
            sb.Append('}');
        }
    }

    static void Ws(string s, ref int i) { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; }
    static object Parse(string s, ref int i)
    {
        Ws(s, ref i);
        char c = s[i];
        if (c == '{' || c == '[')
        {
            bool obj = c == '{'; char close = obj ? '}' : ']';
            var d = new Dictionary<string, object>(); var l = new List<object>();
            i++; Ws(s, ref i);
            if (s[i] == close) { i++; return obj ? d : (object)l; }
            while (true)
            {
                if (obj)
                {
                    Ws(s, ref i);
                    var k = Parse(s, ref i) as string ?? throw new ArgumentException("JSON parse error: Missing a name for object member.");
                    Ws(s, ref i); if (s[i++] != ':') throw new ArgumentException("JSON parse error: Missing a colon after a name of object member.");
                    d[k] = Parse(s, ref i);
                }
                else l.Add(Parse(s, ref i));
                Ws(s, ref i);
                if (s[i] == ',') { i++; continue; }
                if (s[i++] != close) throw new ArgumentException("JSON parse error: Missing a comma or '" + close + "'.");
                return obj ? d : (object)l;
            }
        }
        if (c == '"')
        {
            var sb = new StringBuilder(); i++;
            for (char x; (x = s[i++]) != '"';)
            {
                if (x != '\\') { sb.Append(x); continue; }
                x = s[i++];
                sb.Append(x switch { 'n' => '\n', 'r' => '\r', 't' => '\t', 'b' => '\b', 'f' => '\f', 'u' => (char)Convert.ToInt32(s.Substring((i += 4) - 4, 4), 16), _ => x });
            }
            return sb.ToString();
        }
        foreach (var (w, val) in new[] { ("true", (object)true), ("false", false), ("null", null) })
            if (string.CompareOrdinal(s, i, w, 0, w.Length) == 0) { i += w.Length; return val; }
        int st = i;
        while (i < s.Length && "+-0123456789.eE".IndexOf(s[i]) >= 0) i++;
        if (i == st) throw new ArgumentException("JSON parse error: Invalid value.");
        return new Number { text = s.Substring(st, i - st) };
    }

    static void Fill(object o, Dictionary<string, object> d)
    {
        foreach (var f in Fields(o.GetType()))
            if (d.TryGetValue(f.Name, out var j)) { var v = Conv(j, f.FieldType, f.GetValue(o)); if (v != Skip) f.SetValue(o, v); }
    }
    static object Conv(object j, Type t, object cur)
    {
        switch (j)
        {
            case Number n when t.IsEnum: return Enum.ToObject(t, (long)double.Parse(n.text, Invariant));
            case Number n when t == typeof(float): return float.Parse(n.text, NumberStyles.Float, Invariant);
            case Number n when t == typeof(double): return double.Parse(n.text, NumberStyles.Float, Invariant);
            case Number n when t.IsPrimitive && t != typeof(bool):
                return Convert.ChangeType(decimal.TryParse(n.text, NumberStyles.Float, Invariant, out var m) ? m : (decimal)double.Parse(n.text, Invariant), t, Invariant);
            case bool b when t == typeof(bool): return b;
            case string s when t == typeof(string): return s;
            case List<object> l when ElemOf(t) is Type et:
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
                foreach (var e in l) { var v = Conv(e, et, null); list.Add(v != Skip ? v : et.IsValueType ? Activator.CreateInstance(et) : null); }
                if (!t.IsArray) return list;
                var a = Array.CreateInstance(et, list.Count); list.CopyTo(a, 0); return a;
            case Dictionary<string, object> d when Composite(t):
                var o = cur ?? New(t); Fill(o, d); return o;
        }
        return Skip;
    }
}

public class Texture : Object { public virtual int width { get; set; } public virtual int height { get; set; } }
public class Texture2D : Texture
{
    public Texture2D(int width, int height) { this.width = width; this.height = height; }
    // Reads the size from a PNG's header; other data is not decoded.
    public bool LoadImage(byte[] data, bool markNonReadable = false)
    {
        // A JPG is rejected here, unlike Unity, which decodes both PNG and JPG.
        if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
        width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
        height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
        return true;
    }
}

public sealed class Sprite : Object
{
    public Texture2D texture { get; private set; }
    public Rect rect { get; private set; }
    public Vector2 pivot { get; private set; }
    public float pixelsPerUnit { get; private set; }
    public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100)
        => new Sprite { texture = texture, rect = rect, pivot = Vector2.Scale(pivot, rect.size), pixelsPerUnit = pixelsPerUnit };
}

public sealed class Shader : Object { }
public class Material : Object
{
    readonly Dictionary<string, object> props = new Dictionary<string, object>();
    public Shader shader { get; set; }
    public Material(Shader shader) { this.shader = shader; }
    public Material(Material source) { shader = source.shader; props = new Dictionary<string, object>(source.props); name = source.name; }
    public void SetTexture(string name, Texture value) => props[name] = value;
    public void SetTextureOffset(string name, Vector2 value) => props[name + "#offset"] = value;
    public void SetTextureScale(string name, Vector2 value) => props[name + "#scale"] = value;
}

public class Renderer : Component
{
    public bool enabled { get; set; } = true;
}
public sealed class SpriteRenderer : Renderer
{
    public Sprite sprite { get; set; }
    public Color color { get; set; } = Color.white;
}
// Draws nothing, so it keeps no points.
public sealed class TrailRenderer : Renderer
{
    public void Clear() { }
}

// Draws nothing: no particles to play or stop.
public sealed class ParticleSystem : Component
{
    public void Play(bool withChildren = true) { }
    public void Stop(bool withChildren = true) { }
}

// A blank clip: the stand-in has no sound data.
public sealed class AudioClip : Object { }
// No sound device: a blank clip ends as soon as it starts, unless it loops.
public sealed class AudioSource : Behaviour
{
    bool playing, paused;
    public AudioClip clip { get; set; }
    public float volume { get; set; } = 1;
    public float pitch { get; set; } = 1;
    public bool loop { get; set; }
    public bool isPlaying => playing && !paused && loop;
    public void Play() { if (clip == null || !isActiveAndEnabled) return; playing = true; paused = false; }
    public void Stop() { playing = paused = false; }
    public void Pause() => paused = true;
    public void UnPause() => paused = false;
    public void PlayOneShot(AudioClip clip, float volumeScale = 1) { } // over at once
}

[Serializable]
internal class ClipSet
{
    internal Dictionary<string, (float length, string[] events)> clips = new Dictionary<string, (float, string[])>();
    internal string current;
    internal float t;
    internal int sent, plays;
    internal bool running;
    internal bool Play(string s, float normalizedTime = 0)
    {
        current = s; running = clips.TryGetValue(s, out var c); t = normalizedTime * (running ? c.length : 0); sent = 0; plays++; return running;
    }
    // Each event, in the order given, is sent to the object's components at its time: "Name@t" at t seconds,
    // "Name" at the clip's end; "Name:arg" passes an argument. An event that plays a clip stops this one.
    // "Hide" is not sent: it is the clip's key on the object's active flag, and hides the object.
    internal void Advance(Behaviour owner, float dt)
    {
        if (!running) return;
        var c = clips[current];
        int play = plays;
        t += dt;
        for (; sent < c.events.Length; sent++)
        {
            var at = c.events[sent].Split('@');
            if (t < (at.Length > 1 ? float.Parse(at[1], CultureInfo.InvariantCulture) : c.length)) return;
            var p = at[0].Split(':');
            object arg = p.Length < 2 ? null : int.TryParse(p[1], out var i) ? i : float.TryParse(p[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : (object)p[1];
            if (p[0] == "Hide") owner.gameObject.SetActive(false);
            else owner.gameObject.SendMessage(p[0], arg, SendMessageOptions.DontRequireReceiver);
            if (plays != play) return;
        }
        running = t < c.length;
    }
}
// A state's clip is given by AddClip; a parameter change plays the clip named "param=value" if there is one.
public class Animator : Behaviour
{
    internal ClipSet clips = new ClipSet();
    Dictionary<string, object> pars = new Dictionary<string, object>();
    public void AddClip(string state, float length, params string[] events) => clips.clips[state] = (length, events);
    /// <summary>
    /// The layer argument is ignored.
    /// </summary>
    public void Play(string stateName, int layer = -1, float normalizedTime = 0) => clips.Play(stateName, normalizedTime);
    void Set(string n, object v, bool always = false)
    {
        pars.TryGetValue(n, out var old); pars[n] = v;
        if (always || !Equals(old, v)) { var key = n + "=" + (v is bool b ? (b ? "true" : "false") : Convert.ToString(v, CultureInfo.InvariantCulture)); if (clips.clips.ContainsKey(key)) clips.Play(key); }
    }
    T Get<T>(string n) => pars.TryGetValue(n, out var v) && v is T x ? x : default;
    public void SetInteger(string name, int value) => Set(name, value);
    public int GetInteger(string name) => Get<int>(name);
    public void SetBool(string name, bool value) => Set(name, value);
    public bool GetBool(string name) => Get<bool>(name);
}
public class Animation : Behaviour
{
    internal ClipSet clips = new ClipSet();
    public void AddClip(string state, float length, params string[] events) => clips.clips[state] = (length, events);
    public bool Play(string animation) => isActiveAndEnabled && clips.Play(animation);
}

public sealed class Camera : Behaviour
{
    static readonly List<Camera> all = new List<Camera>();
    public Camera() { all.Add(this); }
    public static Camera main { get { all.RemoveAll(c => c.destroyed); return all.FirstOrDefault(c => c.go != null && c.isActiveAndEnabled && c.CompareTag("MainCamera")); } }
    public float orthographicSize { get; set; } = 5;
    public float aspect => (float)Screen.width / Screen.height;
    // Orthographic mapping of a camera looking down +z.
    public Vector3 ScreenToWorldPoint(Vector3 p)
    {
        // Only the orthographic mapping exists; the camera's rotation is not used, and there is no
        // perspective mode as in Unity.
        var c = transform.position; float h = orthographicSize, w = h * aspect;
        return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * w, c.y + (p.y / Screen.height * 2 - 1) * h, c.z + p.z);
    }
    public Vector3 WorldToScreenPoint(Vector3 v)
    {
        var c = transform.position; float h = orthographicSize, w = h * aspect;
        return new Vector3(((v.x - c.x) / w + 1) / 2 * Screen.width, ((v.y - c.y) / h + 1) / 2 * Screen.height, v.z - c.z);
    }
}

public class Collider2D : Behaviour { public Vector2 offset { get; set; } }
public class BoxCollider2D : Collider2D { public Vector2 size { get; set; } = Vector2.one; }
