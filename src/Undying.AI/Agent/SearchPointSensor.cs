/*
 * Every frame, collects colliders on the actor layer within searchRadius and keeps the
 * IPointOfInterest with the highest priority as the investigate target. Value reports whether one
 * was found. AroundInvestigatePosition uses the bound ObstacleAvoidanceAgent to check that the
 * agent is heading to that point and has nearly reached it.
 */
using Undying.Constants;
using Undying.GameCharacter.Partner;
using UnityAtoms;
using UnityAtoms.BaseAtoms;
using UnityEngine;
using UnityEngine.AI;

public class SearchPointSensor : AIBasicSensor, IDataBind<ObstacleAvoidanceAgent>
{
    [SerializeField]
    private float searchRadius = 5f;

    [SerializeField]
    private float aroundDistance = 0.5f;

    private ObstacleAvoidanceAgent _avoidanceAgent;

    /// <summary>
    /// Reused buffer of 16 slots; colliders past the first 16 hits are not considered.
    /// </summary>
    private readonly Collider[] _tempCollider = new Collider[16];

    public bool HasInvestigateTarget { get; private set; }
    public IPointOfInterest InvestigateTarget { get; private set; }

    public bool AroundInvestigatePosition => CheckAroundPointOfInterest();

    public override bool Value => HasInvestigateTarget;

    public void Bind(ObstacleAvoidanceAgent context)
    {
        _avoidanceAgent = context;
    }

    private void Update()
    {
        InvestigateTarget = SearchSurroundingPointOfInterest();
        HasInvestigateTarget = InvestigateTarget != null;
    }

    private IPointOfInterest SearchSurroundingPointOfInterest()
    {
        var radius = searchRadius;
        var findCount = Physics.OverlapSphereNonAlloc(transform.position,
            radius, _tempCollider, GameConstants.ACTOR_LAYER_MASK);
        // Starting at -1 means a point with negative priority is never picked. On equal priority,
        // the first one found wins.
        var maxPriority = -1;
        IPointOfInterest target = null;
        for (int i = 0; i < findCount; i++)
        {
            if (_tempCollider[i].TryGetComponent<IPointOfInterest>(out var pointOfInterest))
            {
                var priority = pointOfInterest.GetPriority();
                if (priority > maxPriority)
                {
                    maxPriority = priority;
                    target = pointOfInterest;
                }
            }
        }

        return target;
    }

    /// <summary>
    /// 是否走到了兴趣点
    /// </summary>
    /// <returns></returns>
    private bool CheckAroundPointOfInterest()
    {
        if (InvestigateTarget == null)
        {
            return false;
        }

        // Three conditions must all hold. The navigation destination must lie within about 0.71 m
        // of the target's anchor (squared distance under 0.5), the path must no longer be pending,
        // and the remaining distance must be under aroundDistance.
        return (Vector3.SqrMagnitude(InvestigateTarget.GetAnchor().transform.position -
                                     _avoidanceAgent.NativeAgent.destination) < 0.5f)
               && (!_avoidanceAgent.NativeAgent.pathPending) &&
               (_avoidanceAgent.GetRemainDistance() < aroundDistance);
    }
}
