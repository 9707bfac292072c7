/*
 * Walks the agent to a random reachable NavMesh point within about 5 m and waits there for
 * stayTime seconds before completing. Update runs every frame: it refreshes whether the agent is
 * within aroundDistance of that point and adds to the stay timer only while it is. Perform reads
 * those fields, steering through the ObstacleAvoidanceAgent while away and stopping movement while
 * waiting. PrePerform resets the timer and picks the point before each run.
 */
using System.Linq;
using SGoap;
using UnityEngine;
using UnityEngine.AI;

public class HangAroundAction : AIBasicAction, IDataBind<ObstacleAvoidanceAgent>
{
    [SerializeField]
    private bool drawGizmos;

    [SerializeField]
    private float aroundDistance = 0.7f;

    [SerializeField]
    private float stayTime = 5f;


    private Vector3 targetPosition;

    private ObstacleAvoidanceAgent avoidanceAgent;
    private NavMeshHit hit;
    private float stayTimer;
    private bool aroundTargetPosition;
    private NavMeshPath navMeshPath;

    public void Bind(ObstacleAvoidanceAgent context)
    {
        avoidanceAgent = context;
    }

    private void Start()
    {
        hit = new NavMeshHit();
        navMeshPath = new NavMeshPath();
    }

    private void Update()
    {
        aroundTargetPosition = CheckAroundTargetPosition();
        if (aroundTargetPosition)
        {
            // This also counts while the action is not running, which is why PrePerform sets it
            // back to zero.
            stayTimer += Time.deltaTime;
        }
    }

    public override bool PrePerform()
    {
        stayTimer = 0f;
        targetPosition = GetHangAroundPosition();
        return base.PrePerform();
    }

    public override EActionStatus Perform()
    {
        if (!aroundTargetPosition)
        {
            avoidanceAgent.UseDefaultSpeed();
            avoidanceAgent.SetDestination(targetPosition);
            return EActionStatus.Running;
        }

        if (stayTimer < stayTime)
        {
            // Holds the agent still while it waits out the remaining stay time.
            avoidanceAgent.MoveEnable = false;
            return EActionStatus.Running;
        }

        return EActionStatus.Complete;
    }

    /// <summary>
    /// Tries up to five random offsets in a 10 m square around the agent. Each offset is snapped to
    /// the NavMesh within 5 m, and the end of a path that can be computed to it is used. If all
    /// five tries fail, the agent's own position comes back, and it is then already within
    /// aroundDistance.
    /// </summary>
    private Vector3 GetHangAroundPosition()
    {
        var position = transform.position;
        var hasValidTargetPosition = false;
        var targetPosition = position;
        var checkIteration = 0;

        while (!hasValidTargetPosition && checkIteration < 5)
        {
            // 在周围 5m 取点来进行 hangaround
            var radius = 5f;
            var randomXOffset = Random.Range(-radius, radius);
            var randomZOffset = Random.Range(-radius, radius);
            var randomTargetPosition = position + new Vector3(randomXOffset, 0f, randomZOffset);
            hasValidTargetPosition = NavMesh.SamplePosition(randomTargetPosition, out hit, radius, NavMesh.AllAreas);
            if (hasValidTargetPosition)
            {
                var valid = NavMesh.CalculatePath(transform.position, hit.position, NavMesh.AllAreas, navMeshPath);
                if (valid)
                {
                    // The last corner is the reachable end of the computed path, which for a
                    // partial path is not the sampled point.
                    targetPosition = navMeshPath.corners.Last();
                    return targetPosition;
                }
            }

            checkIteration++;
        }

        return targetPosition;
    }


    private bool CheckAroundTargetPosition()
    {
        // Full 3D distance, so a height difference also counts against aroundDistance.
        return (transform.position - targetPosition).magnitude < aroundDistance;
    }

    private void OnDrawGizmos()
    {
        if (drawGizmos)
        {
            Gizmos.DrawLine(transform.position, targetPosition);
            Gizmos.DrawSphere(targetPosition, 0.1f);
        }
    }
}
