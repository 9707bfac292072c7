/*
 * Holds a player to help and an attack target; fit, urgency and priority keep the base defaults.
 */
using SGoap;
using Undying.GameCharacter.Player;

namespace Undying
{
    public class ProtectGoal : GoalInstance
    {
        public IPlayer HelpTarget;
        public IAttackTarget AttackTarget;
        
        public ProtectGoal(Goal goal) : base(goal)
        {
        }
    }
}
