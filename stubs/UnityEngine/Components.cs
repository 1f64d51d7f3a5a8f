// A stand-in for the Unity engine: physics, sprites, sound and the camera.
using System.Collections.Generic;
using N = System.Numerics;

namespace UnityEngine;

public class Rigidbody : Component
{
    public float mass = 1, drag;
    public Vector3 angularVelocity;
    N.Vector3 velocity, force;
    public void AddForce(Vector3 f) => force += (N.Vector3)f;
    internal override void Step()
    {
        velocity = (velocity + force / mass * Time.deltaTime) / (1 + drag * Time.deltaTime);
        force = N.Vector3.Zero;
        transform.position = (N.Vector3)transform.position + velocity * Time.deltaTime;
    }
}

// Every collider is a sphere here.
public class Collider : Behaviour
{
    public bool isTrigger;
    public float radius = 0.5f;
}
public class SphereCollider : Collider { }

public class Collision
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
}

public class Renderer : Behaviour
{
    public string sortingLayerName = "Default";
}
public class SpriteRenderer : Renderer
{
    public Sprite sprite;
}
// A blank placeholder: a name only.
public class Sprite : Object { }

// No sound device: plays are counted by the name of their object.
public class AudioSource : Behaviour
{
    public static List<string> played = new();
    public void Play() => played.Add(name);
}

// Orthographic, looking straight down: screen 800 x 600 px, 60 px a unit, centred under the camera.
public class Camera : Behaviour
{
    public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    public Vector3 ScreenToWorldPoint(Vector3 p)
    {
        var c = transform.position;
        // p.z is ignored here; Unity takes it as the distance from the camera.
        return new(c.x + (p.x - 400) / 60, c.y, c.z + (p.y - 300) / 60);
    }
}
