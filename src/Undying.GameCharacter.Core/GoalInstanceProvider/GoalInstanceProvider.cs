/*
 * Builds each goal's instance from its key, checking the keys in order: the attack key gives an
 * AttackGoal holding attackAction, the protect key a ProtectGoal, any key in commandGoals a
 * CommandGoal, and anything else a NormalGoal. It keeps the follow-main-player instance and the
 * last attack goal built. After every creation it calls Init on that attack goal with the follow
 * instance known so far.
 */
using SGoap;
using UnityEngine;

namespace Undying
{
    public class GoalInstanceProvider : GoalInstanceProviderBase
    {
        [SerializeField]
        private string attackGoal = "Attack";

        [SerializeField]
        private string protectGoal = "Protect";

        [SerializeField]
        private string followMainPlayerGoal = "FollowMainPlayer";

        [SerializeField]
        private string[] commandGoals = System.Array.Empty<string>();

        [SerializeField]
        private Action attackAction;

        private AttackGoal _attackGoal;
        private GoalInstance _followMainPlayerGoal;

        public override GoalInstance CreateGoalInstance(Goal goal)
        {
            var goalInstance = Create(goal);
            if (goal.Key == followMainPlayerGoal)
            {
                _followMainPlayerGoal = goalInstance;
            }

            // Keeps the earlier attack goal when this instance is not one.
            _attackGoal = goalInstance as AttackGoal ?? _attackGoal;
            _attackGoal?.Init(_followMainPlayerGoal);
            return goalInstance;
        }

        private GoalInstance Create(Goal goal)
        {
            if (goal.Key == attackGoal)
            {
                return new AttackGoal(goal, attackAction);
            }

            if (goal.Key == protectGoal)
            {
                return new ProtectGoal(goal);
            }

            if (System.Array.IndexOf(commandGoals, goal.Key) >= 0)
            {
                return new CommandGoal(goal);
            }

            return new NormalGoal(goal);
        }
    }
}
