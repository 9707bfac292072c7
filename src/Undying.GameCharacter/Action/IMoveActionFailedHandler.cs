/*
 * Callback for a failed move action that receives the next performing action.
 */
namespace Undying
{
    public interface IMoveActionFailedHandler
    {
        void OnMoveActionFailed(IPerformingAction nextAction);
    }
}
