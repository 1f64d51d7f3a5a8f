// A stand-in for the Unity engine: the frame loop, scenes, time, input and the log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    public static List<(string name, Action build)> scenes = new();
    public static List<GameObject> scene = new();
    internal static List<GameObject> doomed = new();
    internal static int next = -1;
    static List<(MonoBehaviour owner, IEnumerator routine, float until)> routines = new();
    static HashSet<(Collider, Collider)> touching = new();

    static List<T> Live<T>() => scene.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToList();
    static List<MonoBehaviour> Running() => Live<MonoBehaviour>().Where(b => b.started && b.enabled).ToList();

    // One frame; true when it ended by loading a scene.
    public static bool Frame()
    {
        var behaviours = Live<MonoBehaviour>();
        foreach (var b in behaviours) if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
        foreach (var b in behaviours) if (!b.started) { b.started = true; Call(b, "Start"); }
        // FixedUpdate runs exactly once per frame here; Unity may run it zero or several times in
        // one frame.
        foreach (var b in Running()) Call(b, "FixedUpdate");
        foreach (var c in Live<Component>()) c.Step();
        var colliders = Live<Collider>().Where(c => c.enabled).ToList();
        for (int i = 0; i < colliders.Count; i++)
            for (int j = i + 1; j < colliders.Count; j++) Contact(colliders[i], colliders[j]);
        foreach (var b in Running()) Call(b, "Update");
        var waiting = routines;
        routines = new();
        foreach (var r in waiting)
            if (r.owner) { if (Time.time < r.until) routines.Add(r); else Resume(r.owner, r.routine); }
        foreach (var g in doomed)
        {
            g.transform.parent?.children.Remove(g.transform);
            foreach (var o in g.Tree().ToList()) Remove(o);
        }
        doomed.Clear();
        bool load = next >= 0;
        if (load)
        {
            foreach (var o in scene.ToList()) Remove(o);
            Application.loadedLevel = next;
            next = -1;
            scenes[Application.loadedLevel].build();
        }
        Time.time += Time.deltaTime;
        return load;
    }

    static void Contact(Collider a, Collider b)
    {
        bool touch = Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius;
        if (a.isTrigger || b.isTrigger)
        {
            // Triggers get only OnTriggerStay here, even with no Rigidbody on either side; Unity
            // also sends OnTriggerEnter and OnTriggerExit and needs a Rigidbody on one of the two.
            if (touch) { Send(a.gameObject, "OnTriggerStay", b); Send(b.gameObject, "OnTriggerStay", a); }
        }
        else if (!touch) touching.Remove((a, b));
        else if (touching.Add((a, b)))
        {
            // No OnCollisionStay or OnCollisionExit is ever sent, unlike Unity.
            Send(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
            Send(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
        }
    }

    static void Remove(GameObject o)
    {
        o.destroyed = true;
        o.components.ForEach(c => c.destroyed = true);
        scene.Remove(o);
    }

    internal static void Resume(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine.MoveNext()) routines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
    }

    // Unity's messages, private methods included; false when no script has it.
    public static bool Send(GameObject o, string message, params object[] args) =>
        o.components.OfType<MonoBehaviour>().ToList().Count(b => Call(b, message, args)) > 0;

    static bool Call(MonoBehaviour b, string message, params object[] args)
    {
        var method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (method == null) return false;
        try { method.Invoke(b, args); }
        catch (Exception e) { Console.Error.WriteLine($"{b.GetType().Name}.{message}: {(e.InnerException ?? e).Message}"); }
        return true;
    }
}

public static class Application
{
    public static bool isPlaying = true;
    public static int loadedLevel;
    public static void LoadLevel(string name) => LoadLevel(Engine.scenes.FindIndex(s => s.name == name));
    public static void LoadLevel(int index) => Engine.next = index;
    public static void Quit() => isPlaying = false;
}

public class WaitForSeconds
{
    internal float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public static class Time
{
    public static float time;
    /// <summary>
    /// Fixed here: in Unity Time.deltaTime changes with the frame rate, while every stub frame
    /// lasts 0.02 s.
    /// </summary>
    public const float deltaTime = 0.02f;
}

public enum KeyCode { Z, Q, S, D, E, UpArrow, DownArrow, LeftArrow, RightArrow, Escape, Mouse0, Mouse1 }

public static class Input
{
    public static HashSet<KeyCode> keys = new();
    public static Vector3 mousePosition;
    public static bool GetKey(KeyCode key) => keys.Contains(key);
}

public static class Debug
{
    public static void Log(object message) => Console.Error.WriteLine(message);
}
