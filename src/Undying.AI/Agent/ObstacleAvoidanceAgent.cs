/*
 * Moves its object toward a stored destination on every Update while movement is on. It hands
 * PathFindingUtils.MoveToward the shared NavMeshAgent, the reused path buffer and the rotation,
 * then writes the rotation back. SetDestination stores the target and turns movement on. The speed
 * comes from TargetSpeed, which UseDefaultSpeed sets to defaultSpeed.
 */
using Undying;
using UnityEngine;
using UnityEngine.AI;

public class ObstacleAvoidanceAgent : MonoBehaviour
{
    [SerializeField]
    private NavMeshAgent navMeshAgent;

    [SerializeField]
    private float defaultSpeed = 2f;

    [SerializeField]
    private float stopDistance = 0.1f;

    private Vector3 destination;
    private PathInfo pathInfo;

    public NavMeshAgent NativeAgent => navMeshAgent;
    public float TargetSpeed { get; set; }
    public bool MoveEnable { get; set; }

    private void Start()
    {
        pathInfo = new PathInfo { Path = new NavMeshPath(), Corners = new Vector3[16] };
    }

    private void Update()
    {
        if (!MoveEnable)
        {
            return;
        }

        var rotation = transform.rotation;
        PathFindingUtils.MoveToward(navMeshAgent, transform.position, destination, TargetSpeed, Time.deltaTime,
            stopDistance, ref pathInfo, ref rotation);
        transform.rotation = rotation;
    }

    public void UseDefaultSpeed()
    {
        TargetSpeed = defaultSpeed;
    }

    public void SetDestination(Vector3 target)
    {
        destination = target;
        MoveEnable = true;
    }

    /// <summary>
    /// Straight-line distance to the destination, not the length along the path.
    /// </summary>
    public float GetRemainDistance()
    {
        return Vector3.Distance(transform.position, destination);
    }
}
