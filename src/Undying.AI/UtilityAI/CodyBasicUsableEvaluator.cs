/*
 * Usable-evaluator base that receives its AIAgent through IDataBind for subclasses.
 */
using SGoap;
using UnityEngine;

public abstract class CodyBasicUsableEvaluator : UsableEvaluator, IDataBind<AIAgent>
{
    protected AIAgent Agent;

    public void Bind(AIAgent context)
    {
        Agent = context;
    }
}
