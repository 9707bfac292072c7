/*
 * Goal instance that fits while an attack target is set. It asks to preempt only when the
 * follow-main-player goal does not fit and the given attack action is usable.
 */
using SGoap;

namespace Undying
{
    public class AttackGoal : GoalInstance
    {
        public IAttackTarget AttackTarget;
        public float Timer;
        private GoalInstance _followMainPlayerGoal;
        private readonly Action _anlingAttackAction;

        public AttackGoal(Goal goal, Action anlingAttackAction) : base(goal)
        {
            _anlingAttackAction = anlingAttackAction;
        }

        /// <summary>
        /// Must be called before NeedPerformImmediately is read, since that getter reads the follow
        /// goal directly.
        /// </summary>
        public void Init(GoalInstance followMainPlayerGoal)
        {
            _followMainPlayerGoal = followMainPlayerGoal;
        }

        public override bool NeedPerformImmediately
        {
            get { return !_followMainPlayerGoal.GoalConditionFit && _anlingAttackAction.IsUsable(); }
        }

        public override bool GoalConditionFit => AttackTarget != null;
    }
}
