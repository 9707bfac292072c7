/*
 * Declares no members, so implementing it adds nothing but the type.
 */
namespace Undying
{
    public interface IPerformingAction
    {
    }
}
