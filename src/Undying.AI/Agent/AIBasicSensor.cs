/*
 * Base sensor that exposes a boolean Value and receives its AIAgent through IDataBind.
 */
using UnityEngine;

public abstract class AIBasicSensor : MonoBehaviour, IDataBind<AIAgent>
{
    protected AIAgent Agent;
    public abstract bool Value { get; }

    public void Bind(AIAgent context)
    {
        Agent = context;
    }
}
