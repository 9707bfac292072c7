/*
 * Empty; AnimationPlayer.Play takes one as its player argument.
 */
namespace Undying.GameCharacter.Player
{
    public interface IPlayer
    {
    }
}
