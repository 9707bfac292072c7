/*
 * Allows the action to abort whenever the forced hold-hands flag is false, and forbids aborting
 * while the flag is true.
 */
using SGoap;
using UnityAtoms.BaseAtoms;
using UnityEngine;

public class HoldHandsFollowAbortEvaluator : CodyBasicAbortEvaluator
{
    [SerializeField]
    private BoolReference forceHoldHandsVariable;

    public override bool Evaluate(IContext context)
    {
        if (forceHoldHandsVariable.Value == false)
        {
            return true;
        }

        return false;
    }
}
