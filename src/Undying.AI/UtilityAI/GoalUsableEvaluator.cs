/*
 * Filters usability on the agent's TempGoal. With no bound agent or no TempGoal it allows use.
 * Otherwise the goal must appear in possibleGoals when that filter is on, and must not appear in
 * imposibleGoals when that filter is on.
 */
using SGoap;
using UnityEngine;

public class GoalUsableEvaluator : CodyBasicUsableEvaluator
{
    [SerializeField]
    private bool filterPossibleGoals = true;

    [SerializeField]
    private string[] possibleGoals = System.Array.Empty<string>();

    [SerializeField]
    private bool filterImposibleGoals = true;

    [SerializeField]
    private string[] imposibleGoals;

    [SerializeField]
    private bool breakpoint;
    
    public override bool Evaluate(IContext context)
    {
        if (Agent == null)
        {
            return true;
        }

        if (Agent.TempGoal == null)
        {
            return true;
        }

        var tempGoal = Agent.TempGoal;
        if (filterPossibleGoals)
        {
            // With this filter on and possibleGoals left empty, every TempGoal is rejected.
            var find = false;
            foreach (var goal in possibleGoals)
            {
                if (tempGoal == goal)
                {
                    find = true;
                    break;
                }
            }
            if (!find)
            {
                return false;
            }
        }

        if (filterImposibleGoals)
        {
            // Checked only after passing the possible-goals filter, so a goal listed in both
            // arrays is still rejected.
            foreach (var goal in imposibleGoals)
            {
                if (tempGoal == goal)
                {
                    return false;
                }
            }
        }

        return true;
    }
}
