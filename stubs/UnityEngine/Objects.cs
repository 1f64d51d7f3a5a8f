// A stand-in for the Unity engine: objects, components and the transform hierarchy.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public virtual string name { get; set; }
    internal bool destroyed;
    public static implicit operator bool(Object o) => o is not null && !o.destroyed;
    public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
    public static bool operator !=(Object a, Object b) => !(a == b);
    /// <summary>
    /// Only a GameObject is destroyed; a component passed here is left in place, unlike Unity,
    /// which removes it.
    /// </summary>
    public static void Destroy(Object o) { if (o is GameObject g) Engine.doomed.Add(g); }

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
    {
        var map = new Dictionary<Object, Object>();
        // The original must be a GameObject; Unity can also instantiate from a component, which
        // here throws an invalid cast.
        var copy = Copy((GameObject)(Object)original, map);
        foreach (var c in map.Values.OfType<MonoBehaviour>())
            foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (f.GetValue(c) is Object o && map.TryGetValue(o, out var n)) f.SetValue(c, n);
        copy.name += "(Clone)";
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        return (T)(Object)copy;
    }
    static GameObject Copy(GameObject g, Dictionary<Object, Object> map)
    {
        var c = new GameObject(g.name) { tag = g.tag, active = g.active };
        (map[g], map[g.transform]) = (c, c.transform);
        (c.transform.position, c.transform.rotation) = (g.transform.position, g.transform.rotation);
        foreach (var k in g.components.Skip(1))
        {
            var n = (Component)k.MemberwiseClone();
            n.gameObject = c;
            c.components.Add(n);
            map[k] = n;
        }
        foreach (var child in g.transform.children) Copy(child.gameObject, map).transform.parent = c.transform;
        return c;
    }
}

public class GameObject : Object
{
    public List<Component> components = new();
    public string tag = "Untagged";
    internal bool active = true;
    public Transform transform { get; }
    public GameObject gameObject => this;
    public bool activeInHierarchy => active && (!transform.parent || transform.parent.gameObject.activeInHierarchy);

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.scene.Add(this);
    }
    public void SetActive(bool value) => active = value;
    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this };
        components.Add(c);
        return c;
    }
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
    public T[] GetComponentsInChildren<T>() => Tree().Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
    internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this);

    static IEnumerable<GameObject> Active => Engine.scene.Where(o => o.activeInHierarchy);
    /// <summary>
    /// Names are compared whole; Unity's Find also accepts a path through the hierarchy, with
    /// slashes.
    /// </summary>
    public static GameObject Find(string name) => Active.FirstOrDefault(o => o.name == name);
    /// <summary>
    /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
    /// </summary>
    public static GameObject FindGameObjectWithTag(string tag) => Active.FirstOrDefault(o => o.tag == tag);
    public static GameObject[] FindGameObjectsWithTag(string tag) => Active.Where(o => o.tag == tag).ToArray();
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public override string name { get => gameObject.name; set => gameObject.name = value; }
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    internal virtual void Step() { }
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool awoken, started;
    public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
}

public class Transform : Component
{
    Vector3 local;
    Quaternion localRotation = Quaternion.identity;
    Transform parentTransform;
    internal List<Transform> children = new();

    public Vector3 position
    {
        get => parent ? parent.rotation * local + parent.position : local;
        set => local = parent ? Quaternion.Inverse(parent.rotation) * (value - parent.position) : value;
    }
    public Quaternion rotation
    {
        get => parent ? parent.rotation * localRotation : localRotation;
        set => localRotation = parent ? Quaternion.Inverse(parent.rotation) * value : value;
    }
    public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
    public Vector3 forward => rotation * new Vector3(0, 0, 1);
    public Transform parent
    {
        get => parentTransform;
        set
        {
            var (p, r) = (position, rotation);
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
            (position, rotation) = (p, r);
        }
    }
    public Transform GetChild(int index) => children[index];
    public void Rotate(float x, float y, float z) => rotation = rotation * Quaternion.Euler(new Vector3(x, y, z));
}
