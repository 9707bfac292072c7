/*
 * Runtime wrapper around an SGoap Goal that the character agent asks whether its condition holds,
 * whether it should preempt, and what its priority is. Priority defaults to the goal's own, while
 * base instances never fit and never preempt; CommandGoal and NormalGoal add nothing.
 */
using SGoap;

namespace Undying
{
    public abstract class GoalInstance
    {
   
        private readonly Goal _goal;
        
        protected GoalInstance(Goal goal) {
            _goal = goal;
        }
        
        public virtual bool GoalConditionFit => false;
        public virtual bool NeedPerformImmediately => false;
        public virtual void Update()
        {
            
        }

        public virtual int Priority => _goal.Priority;
    }

    public class CommandGoal : GoalInstance
    {
        public CommandGoal(Goal goal) : base(goal) {
        }
    }

    public class NormalGoal : GoalInstance
    {
        public NormalGoal(Goal goal) : base(goal)
        {
           
        }
    }
}
