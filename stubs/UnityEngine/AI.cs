// Stand-in for the Unity engine's navigation (UnityEngine.AI), not Unity's code: one flat walkable
// floor at y = 0 and an agent that walks straight to its destination.
namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position;
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            // Unity searches the baked mesh for the nearest point within maxDistance; here y is
            // simply set to 0.
            hit = new NavMeshHit { position = new Vector3(sourcePosition.x, 0f, sourcePosition.z) };
            return System.Math.Abs(sourcePosition.y) <= maxDistance;
        }
    }

    public class NavMeshAgent : MonoBehaviour
    {
        bool hasDestination;
        Vector3 target;
        public float speed = 3.5f, stoppingDistance;

        public Vector3 destination { get { return hasDestination ? target : transform.position; } }
        public float remainingDistance { get { return hasDestination ? Vector3.Distance(transform.position, target) : 0f; } }

        public bool SetDestination(Vector3 point)
        {
            target = point;
            hasDestination = true;
            return true;
        }

        void Update()
        {
            if (hasDestination) transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
        }
    }
}
