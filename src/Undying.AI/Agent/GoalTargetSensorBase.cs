/*
 * Sensor whose Value is true whenever the subclass returns a non-null goal target.
 */
using UnityEngine;

public abstract class GoalTargetSensorBase : AIBasicSensor
{
    public object GoalTarget => GetGoalTarget();
    public override bool Value => GoalTarget != null;

    protected abstract object GetGoalTarget();
}
