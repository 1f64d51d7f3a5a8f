// A stand-in for the Unity engine: navigation, UI text and scene loading.
using N = System.Numerics;

namespace UnityEngine.AI
{
    // No navmesh, no obstacles: it goes straight to its destination, facing where it goes.
    public class NavMeshAgent : Behaviour
    {
        Vector3? destination;
        public bool SetDestination(Vector3 target) { destination = target; return true; }
        internal override void Step()
        {
            if (destination is not Vector3 d || d == transform.position) return;
            N.Vector3 way = d - transform.position;
            // Unity's agent accelerates and turns gradually; this does neither.
            transform.position = (N.Vector3)transform.position + way * System.MathF.Min(1, 3.5f * Time.deltaTime / way.Length());
            transform.rotation = Quaternion.LookRotation(way);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Application.LoadLevel(sceneBuildIndex);
    }
}
