/*
 * Each frame, mirrors whether this object is within aroundDistance of a position supplied by the
 * subclass into a state named by the subclass. The state is set to 1 when near and removed
 * otherwise.
 */
using UnityEngine;

public abstract class AroundSensor : AIBasicSensor
{
    [SerializeField]
    private float aroundDistance = 0.7f;

    public bool AroundTarget { get; private set; }
    private float currentDistance;

    protected abstract string GetState();
    protected abstract Vector3 GetTargetPosition();

    private void Update()
    {
        AroundTarget = CheckAroundTarget();
        var state = GetState();
        if (AroundTarget)
        {
            Agent.States.SetState(state, 1);
        }
        else
        {
            Agent.States.RemoveState(state);
        }
    }

    private bool CheckAroundTarget()
    {
        // Full 3D distance, so a height difference counts too.
        currentDistance = (transform.position - GetTargetPosition()).magnitude;

        return currentDistance < aroundDistance;
    }
}
