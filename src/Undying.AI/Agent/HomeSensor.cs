/*
 * Each frame, checks whether the level id in a shared string variable is one of homeLevels. The
 * result goes into AtHome, into the agent's state (set to 1 or removed) and into a shared bool
 * variable.
 */
using UnityAtoms.BaseAtoms;
using UnityEngine;

public class HomeSensor : AIBasicSensor
{
    [SerializeField]
    private string[] homeLevels = System.Array.Empty<string>();
    
    [SerializeField]
    string state = "AtHome";

    [SerializeField]
    private StringVariable levelIdVariable;

    [SerializeField]
    private BoolVariable atHomeVariable;
    
    public bool AtHome { get; private set; }
    public override bool Value => AtHome;

    private void Update()
    {
        // Skips frames until the agent has been bound, so the state and shared flag are not
        // written before then.
        if (Agent == null)
        {
            return;
        }
        
        var levelId = levelIdVariable.Value;
        AtHome = CheckIsHomeLevel(levelId);
        if (AtHome)
        {
            Agent.States.SetState(state, 1);
        }
        else
        {
            Agent.States.RemoveState(state);
        }

        atHomeVariable.Value = AtHome;
    }

    private bool CheckIsHomeLevel(string levelId)
    {
        // Exact string match, so an empty homeLevels list means the agent is never at home.
        for (int i = 0; i < homeLevels.Length; i++)
        {
            if (levelId == homeLevels[i])
            {
                return true;
            }
        }

        return false;
    }
}
