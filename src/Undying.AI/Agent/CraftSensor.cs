/*
 * Reports true while the agent holds a non-null goal target under the craftGoal key. The check is
 * refreshed every frame.
 */
using UnityEngine;

public class CraftSensor : AIBasicSensor
{
    [SerializeField]
    private string craftGoal = "Craft";
    
    private bool hasCraftTarget;
    public override bool Value => hasCraftTarget;

    private void Update()
    {
        if (Agent.GetGoalTarget(craftGoal) != null)
        {
            hasCraftTarget = true;
        }
        else
        {
            hasCraftTarget = false;
        }
    }
}
