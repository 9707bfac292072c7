/*
 * Empty; Program's Enemy implements it to serve as an attack target.
 */
namespace Undying
{
    public interface IAttackTarget
    {
    }
}
