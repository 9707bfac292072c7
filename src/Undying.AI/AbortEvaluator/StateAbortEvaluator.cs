/*
 * Decides abort from the agent's world states. It returns true as soon as any withStates entry is
 * present or any withoutStates entry is absent.
 */
using SGoap;
using UnityEngine;

public class StateAbortEvaluator : CodyBasicAbortEvaluator
{
    [SerializeField]
    string[] withStates = System.Array.Empty<string>();

    [SerializeField]
    string[] withoutStates = System.Array.Empty<string>();

    public override bool Evaluate(IContext context)
    {
        foreach (var state in withStates)
        {
            if (agent.States.HasState(state))
            {
                return true;
            }
        }

        foreach (var state in withoutStates)
        {
            if (!agent.States.HasState(state))
            {
                return true;
            }
        }

        // Both lists are empty by default, and then nothing triggers an abort.
        return false;
    }
}
