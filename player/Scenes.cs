// The scenes, built in code as the engine would load them: 0 the splash, 1 the farm, 2 the Spine example.
// Serialized fields left empty in a scene are filled by a generic filler with plain objects and blank art.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static partial class Scenes
{
    /// <summary>The game's balance data, read into GameManager's fields as the inspector would set them.</summary>
    public static string DataFile = Path.Combine(AppContext.BaseDirectory, "Resources", "GameData.json");
    static GameObject root;
    static readonly Dictionary<Type, Component> shared = new Dictionary<Type, Component>();

    /// <summary>Starts at a scene as the player does: it loads through the engine's loop, which makes it the active scene.</summary>
    public static void Start(int index)
    {
        SceneManager.sceneBuilder = Build;
        SceneManager.LoadScene(index);
        EngineLoop.Tick(0);
    }

    public static void Build(int index)
    {
        shared.Clear();
        root = new GameObject("Scene " + index);
        root.SetActive(false);
        if (index == 0) BuildSplash();
        else if (index == 1) BuildFarm();
        else BuildSpineExample();
        root.SetActive(true);
    }

    /// <summary>An object by name anywhere in the scene, active or not.</summary>
    public static GameObject Find(string name, bool required = true)
    {
        var go = Object.FindObjectsOfType<Transform>(true).Select(t => t.gameObject).FirstOrDefault(g => g.name == name);
        if (go == null && required) throw new ArgumentException("no object " + name);
        return go;
    }

    public static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent != null ? parent : root.transform, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>A component on a new object; one scene-wide instance of a game script is shared by every field of its type.</summary>
    public static T Add<T>(string name, Transform parent = null) where T : Component => (T)Add(typeof(T), name, parent);

    static Component Add(Type type, string name, Transform parent)
    {
        var go = Make(name, parent);
        var c = type == typeof(Transform) ? go.transform : go.GetComponent(type) ?? go.AddComponent(type);
        if (IsGameScript(type) && !shared.ContainsKey(type)) shared[type] = c;
        return c;
    }

    static bool IsGameScript(Type t) => typeof(MonoBehaviour).IsAssignableFrom(t) && t.Assembly == typeof(GameManager).Assembly;

    public static Sprite Blank(string name)
    {
        var s = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
        s.name = name;
        return s;
    }

    /// <summary>Fills every empty serialized reference of the scene's components, as a scene would have them set.</summary>
    public static void FillAll()
    {
        var seen = new HashSet<object>();
        for (bool more = true; more;)
        {
            more = false;
            foreach (var c in Object.FindObjectsOfType<MonoBehaviour>(true))
                if (seen.Add(c)) { Fill(c, c.transform, seen); more = true; }
        }
    }

    static IEnumerable<FieldInfo> Serialized(Type t)
    {
        for (; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly) yield return f;
    }

    static void Fill(object owner, Transform at, HashSet<object> seen)
    {
        foreach (var f in Serialized(owner.GetType()))
        {
            var v = f.GetValue(owner);
            var t = f.FieldType;
            if (v == null || (v is Object o && o == null)) f.SetValue(owner, v = Create(t, f.Name, at));
            if (t.IsArray && typeof(Object).IsAssignableFrom(t.GetElementType()))
            {
                var a = (Array)v;
                for (int i = 0; i < a.Length; i++)
                    if (a.GetValue(i) as Object == null) a.SetValue(Create(t.GetElementType(), f.Name + i, at, true), i);
            }
            else if (v is IList list && !t.IsArray && t.IsGenericType) foreach (var e in list) FillData(e, at, seen);
            else if (v is Array arr) foreach (var e in arr) FillData(e, at, seen);
            else FillData(v, at, seen);
        }
    }

    static void FillData(object v, Transform at, HashSet<object> seen)
    {
        var t = v?.GetType();
        if (t != null && t.IsClass && t != typeof(string) && !(v is Object) && t.IsDefined(typeof(SerializableAttribute)) && seen.Add(v)) Fill(v, at, seen);
    }

    /// <summary>What the inspector would hold in an empty field: plain objects, blank art, empty lists.</summary>
    static object Create(Type t, string name, Transform at, bool element = false)
    {
        if (t == typeof(GameObject)) return Make(name, at);
        if (t == typeof(Sprite)) return Blank(name);
        if (t == typeof(Texture2D)) return new Texture2D(1, 1);
        if (typeof(Component).IsAssignableFrom(t))
        {
            if (!element && IsGameScript(t) && shared.TryGetValue(t, out var c)) return c;
            return Add(t, name, at);
        }
        if (typeof(Object).IsAssignableFrom(t)) return Activator.CreateInstance(t);
        if (t == typeof(string)) return string.Empty;
        if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
        if (t.IsClass && t.GetConstructor(Type.EmptyTypes) != null) return Activator.CreateInstance(t);
        return null;
    }

    /// <summary>Sets an array field of a component to n new elements (objects named after the field).</summary>
    public static T[] Many<T>(Component owner, string field, int n, Transform at = null) where T : Object
    {
        var items = Enumerable.Range(0, n).Select(i => (T)Create(typeof(T), field + i, at ?? owner.transform, true)).ToArray();
        owner.GetType().GetField(field).SetValue(owner, items);
        return items;
    }

    public static void BuildSplash()
    {
        Add<takeData>("takeData").indexUpdate = 1;
        Add<Fbcontrol>("Fbcontrol");
        Add<SaveGame>("SaveGame");
        Add<TestFilesDownloadAudio>("TestFilesDownloadAudio");
        var spl = Add<splLoad>("splLoad");
        spl.bar = Add<Image>("loadingBar", spl.transform);
        var label = Add<textSPL>("textSPL");
        label.bar = spl.bar;
        label.txt = Add<Text>("loadingText", label.transform);
        FillAll();
    }

    public static void BuildSpineExample()
    {
        var cam = Add<Camera>("Main Camera");
        cam.tag = "MainCamera";
        cam.orthographicSize = 5;
        var boy = Add<Spine.Unity.Examples.SpineboyBeginnerModel>("spineboy");
        boy.gameObject.AddComponent<Spine.Unity.Examples.SpineboyBeginnerInput>();
        var follow = cam.gameObject.AddComponent<Spine.Unity.Examples.ConstrainedCamera>();
        follow.target = boy.transform;
        follow.offset = new Vector3(0, 1, -10);
        follow.min = new Vector3(-20, -5, -10);
        follow.max = new Vector3(20, 5, -10);
        var drag = Add<Spine.Unity.Examples.DraggableTransform>("draggable");
        drag.transform.position = new Vector3(1.5f, 2, 0);
        drag.gameObject.AddComponent<BoxCollider2D>();
        FillAll();
    }
}
