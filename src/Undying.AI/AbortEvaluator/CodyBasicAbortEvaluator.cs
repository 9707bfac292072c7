/// <summary>
/// Abort evaluator base that receives its AIAgent through IDataBind and keeps it for subclasses.
/// </summary>
public abstract class CodyBasicAbortEvaluator : SGoap.UsableEvaluator, IDataBind<AIAgent>
{
    protected AIAgent agent;

    public void Bind(AIAgent context)
    {
        agent = context;
    }
}
