/*
 * Base action that gets its agent through IDataBind and refuses to start while its cooldown is
 * active. It restarts the cooldown after a successful run.
 */
using System;
using SGoap;
using UnityEngine;

/// <summary>
/// 基本的行为实现
/// </summary>
public abstract class AIBasicAction : SGoap.Action, IDataBind<AIAgent>
{
    [SerializeField]
    private UsableEvaluator canAbortEvaluator;

    protected Agent agent;
    protected AIAgent Agent => agent as AIAgent;

    public override bool CanAbort()
    {
        // With no evaluator assigned, the action can never be aborted.
        return canAbortEvaluator != null && canAbortEvaluator.Evaluate(agent);
    }

    public void Bind(AIAgent context)
    {
        agent = context;
    }

    public override bool PrePerform()
    {
        return !Cooldown.Active;
    }

    public override bool PostPerform()
    {
        Cooldown.Run(CooldownTime);
        return true;
    }
}
