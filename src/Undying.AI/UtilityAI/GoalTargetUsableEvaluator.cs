/*
 * Usable only while the agent has a non-null target for the configured goal; before an agent is
 * bound, it allows use.
 */
using SGoap;
using UnityEngine;
using UnityEngine.AI;

public class GoalTargetUsableEvaluator : CodyBasicUsableEvaluator
{
    [SerializeField]
    private string goal;
    
    public override bool Evaluate(IContext context)
    {
        if (Agent == null)
        {
            return true;
        }

        return Agent.GetGoalTarget(goal) != null;
    }
}
