/*
 * Extends the SGoap agent with a map from goal key to an arbitrary target object. In Awake it
 * hands itself, its NavMeshAgent and its ObstacleAvoidanceAgent to every child component that
 * implements the matching IDataBind interface. Lookups return null for a missing key, and the
 * current-goal variants use CurrentGoal.Key.
 */
using System.Collections.Generic;
using UnityEngine;

public class AIAgent : SGoap.Agent
{
    [SerializeField]
    private UnityEngine.AI.NavMeshAgent navMeshAgent;

    [SerializeField]
    private ObstacleAvoidanceAgent obstacleAvoidanceAgent;

    private Dictionary<string, object> _goalTargetDic;

    private void Awake()
    {
        _goalTargetDic = new Dictionary<string, object>();
        // Passing true includes inactive children, so components that are disabled at this point
        // are still bound.
        foreach (var iData in GetComponentsInChildren<IDataBind<AIAgent>>(true))
        {
            iData.Bind(this);
        }

        foreach (var iData in GetComponentsInChildren<IDataBind<UnityEngine.AI.NavMeshAgent>>(true))
        {
            iData.Bind(navMeshAgent);
        }

        foreach (var iData in GetComponentsInChildren<IDataBind<ObstacleAvoidanceAgent>>(true))
        {
            iData.Bind(obstacleAvoidanceAgent);
        }
    }

    public object GetCurrentGoalTarget()
    {
        if (CurrentGoal == null)
        {
            return null;
        }

        if (_goalTargetDic.TryGetValue(CurrentGoal.Key, out object target))
        {
            return target;
        }

        return null;
    }

    public object GetGoalTarget(string goal)
    {
        if (_goalTargetDic.TryGetValue(goal, out object target))
        {
            return target;
        }

        return null;
    }

    public void SetCurrentGoalTarget(GameObject target)
    {
        // Requires a current goal; the target is stored under its key and replaces any earlier
        // one.
        _goalTargetDic[CurrentGoal.Key] = target;
    }

    public void SetGoalTarget(string goal, object target)
    {
        _goalTargetDic[goal] = target;
    }

    public void ClearAllGoalTarget()
    {
        _goalTargetDic.Clear();
    }
}
