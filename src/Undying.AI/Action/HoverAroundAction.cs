/*
 * Picks a random reachable point close by in PrePerform and moves toward it at hoverSpeed. It
 * completes once within aroundDistance on the horizontal plane, and the base then starts its
 * cooldown, 5 s by default.
 */
using System.Linq;
using SGoap;
using UnityEngine;
using UnityEngine.AI;

public class HoverAroundAction : AIBasicAction, IDataBind<ObstacleAvoidanceAgent>
{
    [SerializeField]
    private float aroundDistance = 0.5f;

    [SerializeField]
    private float cooldownTime = 5f;

    [SerializeField]
    private float hoverSpeed = 1f;

    private ObstacleAvoidanceAgent avoidanceAgent;

    private Vector3 hoverAroundPosition;
    private NavMeshPath navMeshPath;
    public override float CooldownTime => cooldownTime;

    private void Start()
    {
        navMeshPath = new NavMeshPath();
    }

    public void Bind(ObstacleAvoidanceAgent context)
    {
        avoidanceAgent = context;
    }

    public override bool PrePerform()
    {
        if (!base.PrePerform())
        {
            return false;
        }

        // insideUnitSphere with y zeroed gives a horizontal offset shorter than 1, and scaling by
        // 1 to 3 keeps the target under 3 m away. For example, offset (0.4, 0, -0.3) with scale 2
        // becomes (0.8, 0, -0.6).
        var randomOffset = Random.insideUnitSphere;
        randomOffset.y = 0f;
        var randomScale = Random.Range(1f, 3f);

        var currentPosition = transform.position;
        var randomPosition = currentPosition + (randomOffset * randomScale);

        // If no path can be computed, PrePerform returns false and the action does not start.
        if (NavMesh.CalculatePath(currentPosition, randomPosition, NavMesh.AllAreas, navMeshPath))
        {
            hoverAroundPosition = navMeshPath.corners.Last();

            return true;
        }

        return false;
    }


    public override EActionStatus Perform()
    {
        if (!CheckAroundHoverPosition())
        {
            avoidanceAgent.TargetSpeed = hoverSpeed;
            avoidanceAgent.SetDestination(hoverAroundPosition);
            return EActionStatus.Running;
        }

        return EActionStatus.Complete;
    }

    public override bool PostPerform()
    {
        return base.PostPerform();
    }

    private bool CheckAroundHoverPosition()
    {
        var position = transform.position;

        // Height is dropped, so a point on a slope or step still counts as reached.
        Vector3 offset = hoverAroundPosition - position;
        offset.y = 0;
        return offset.magnitude < aroundDistance;
    }
}
