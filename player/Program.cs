// The start: does the engine player's part. Builds a scene, runs the frame loop at the game's frame rate
// and takes typed input on standard input (see README "Typed input").
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    public static int Main(string[] args)
    {
        int scene = args.Length > 0 ? int.Parse(args[0]) : 0;
        Scenes.Start(scene);
        var lines = new BlockingCollection<string>();
        new Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();
        while (!EngineLoop.quitRequested)
        {
            if (lines.TryTake(out var line, 0)) { Run(line); continue; }
            if (lines.IsCompleted) break;
            if (!EngineLoop.paused) EngineLoop.Tick(FrameTime);
            Thread.Sleep(TimeSpan.FromSeconds(FrameTime));
        }
        EngineLoop.SendApplicationQuit();
        return 0;
    }

    static float FrameTime => 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);

    /// <summary>Runs N seconds of frames at the game's frame rate (none while the application is paused).</summary>
    public static void Wait(float seconds)
    {
        for (float t = 0; t < seconds && !EngineLoop.quitRequested && !EngineLoop.paused; t += FrameTime) EngineLoop.Tick(FrameTime);
    }

    /// <summary>One line of typed input, as the user's finger would act.</summary>
    public static void Run(string line)
    {
        var w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
        try
        {
            switch (w[0])
            {
                case "wait": Wait(F(1)); return;
                case "print" when w.Length > 1:
                    // The rest of the line is one name when it names an object ("Main Camera"), else a list of names.
                    var rest = string.Join(" ", w.Skip(1));
                    foreach (var n in Scenes.Find(rest, false) != null ? new[] { rest } : w.Skip(1))
                    {
                        var go = Scenes.Find(n);
                        Console.WriteLine(n + ": " + go.transform.position + (go.activeInHierarchy ? "" : " hidden"));
                    }
                    return;
                case "print": foreach (var t in Object.FindObjectsOfType<Text>().Where(t => t.gameObject.activeInHierarchy && t.text != "")) Console.WriteLine(t.name + ": " + t.text); return;
                case "pause": EngineLoop.SendApplicationPause(true); return;
                case "resume": EngineLoop.SendApplicationPause(false); return;
                case "quit": Application.Quit(); return;
                case "show": case "hide": Scenes.Find(w[1]).SetActive(w[0] == "show"); return;
                case "mouse": Input.SetMousePosition(new Vector3(F(1), F(2), 0)); return;
                case "mousedown": case "mouseup": Input.SetMouseButton(w.Length > 1 ? int.Parse(w[1]) : 0, w[0] == "mousedown"); return;
                case "key": Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true), w[2] == "down"); return;
                case "axis": Input.SetAxis(w[1], F(2)); return;
                case "button": Input.SetButton(w[1], w[2] == "down"); return;
            }
            Call(w[0], w.Skip(1).ToArray());
        }
        catch (Exception e) { Console.WriteLine("? " + line + ": " + (e.InnerException ?? e).Message); }
    }

    /// <summary>"Type.Method args", "Type#N.Method args" (the Nth from 0, active ones first) or "objectName.Method args":
    /// calls a public method as a button's click does.</summary>
    public static object Call(string target, params string[] args)
    {
        int dot = target.LastIndexOf('.'), hash = target.IndexOf('#');
        string who = target.Substring(0, hash > 0 ? hash : dot), method = target.Substring(dot + 1);
        int nth = hash > 0 ? int.Parse(target.Substring(hash + 1, dot - hash - 1)) : 0;
        var go = Scenes.Find(who, false);
        var comps = go != null ? go.GetComponents<Component>() : Object.FindObjectsOfType<Component>().Where(c => c.GetType().Name == who).OrderBy(c => c.gameObject.activeInHierarchy ? 0 : 1).Skip(nth).Take(1).ToArray();
        foreach (var c in comps)
            foreach (var m in c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
            {
                var ps = m.GetParameters();
                if (m.Name != method || ps.Length != args.Length) continue;
                var values = ps.Select((p, i) => p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, args[i]) : Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
                return m.Invoke(m.IsStatic ? null : c, values);
            }
        throw new MissingMethodException(target);
    }
}
