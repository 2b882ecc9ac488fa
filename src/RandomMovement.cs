/*
 * Makes a NavMeshAgent wander. Whenever the agent is within its stopping distance, a random point
 * inside range of centrePoint is snapped to the nearest NavMesh position and set as the new
 * destination.
 */
using UnityEngine;
using UnityEngine.AI;

public class RandomMovement : MonoBehaviour {
    public NavMeshAgent agent;
    public float range;
    public Transform centrePoint;
    // Use this for initialization
    void Start () {
        // Replaces any agent assigned in the inspector with the one on this object.
        agent = GetComponent<NavMeshAgent>();
	}

    // Update is called once per frame
    void Update()
    {
        if (agent.remainingDistance <= agent.stoppingDistance)
        {
            Vector3 point;
            if (RandomPoint(centrePoint.position, range, out point))
            {
                // Draws a blue marker for one second, visible only in the Scene view.
                Debug.DrawRay(point, Vector3.up, Color.blue, 1.0f);
                agent.SetDestination(point);
            }
        }
    }

    bool RandomPoint(Vector3 center, float range, out Vector3 result)
    {
        // insideUnitSphere scaled by range can land above or below the mesh, which is why the
        // point is sampled onto the NavMesh next.
        Vector3 randomPoint = center + Random.insideUnitSphere * range;
        NavMeshHit hit;
        // Searches within 1 unit of the point; if nothing is found, no destination is set and a
        // new point is tried next frame.
        if (NavMesh.SamplePosition(randomPoint, out hit, 1.0f, NavMesh.AllAreas))
        {
            result = hit.position;
            return true;
        }
        else
        {
            result = Vector3.zero;
            return false;
        }
    }
}
