// Small working replacement of SGoap's Agent (an asset-store package no registry serves), written from its callers:
// it plans, goal by goal in priority order, a chain of usable actions that reaches the goal, and runs it.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SGoap
{
    public class Agent : MonoBehaviour, IContext
    {
        public List<Goal> Goals;

        private Action[] _actions;
        private List<Action> _plan;
        private int _step;

        public List<Goal> OrderedGoals { get; private set; }
        public States States { get; } = new States();
        public Goal CurrentGoal { get; private set; }
        public Action CurrentAction { get; private set; }

        /// <summary>The key of the goal being planned; null outside planning.</summary>
        public string TempGoal { get; private set; }

        public virtual void Start()
        {
            OrderedGoals = Goals.OrderByDescending(goal => goal.Priority).ToList();
            _actions = GetComponentsInChildren<Action>(true);
            foreach (var action in _actions)
            {
                action.Context = this;
            }
        }

        protected virtual void PreReplan()
        {
        }

        public void ForceReplan()
        {
            CurrentAction?.OnFailed();
            CurrentAction = null;
            CurrentGoal = null;
            Plan();
        }

        private void Update()
        {
            if (CurrentAction == null)
            {
                Plan();
            }
            else if (CurrentAction.CanAbort() &&
                     OrderedGoals.Take(OrderedGoals.IndexOf(CurrentGoal)).Any(goal => PlanFor(goal) != null))
            {
                ForceReplan();
            }

            if (CurrentAction == null || CurrentAction.Perform() != EActionStatus.Complete)
            {
                return;
            }

            CurrentAction.PostPerform();
            _step++;
            CurrentAction = _step < _plan.Count && _plan[_step].PrePerform() ? _plan[_step] : null;
            if (CurrentAction == null)
            {
                CurrentGoal = null;
            }
        }

        private void Plan()
        {
            PreReplan();
            foreach (var goal in OrderedGoals)
            {
                var plan = PlanFor(goal);
                if (plan != null && plan[0].PrePerform())
                {
                    CurrentGoal = goal;
                    CurrentAction = plan[0];
                    _plan = plan;
                    _step = 0;
                    return;
                }
            }
        }

        private List<Action> PlanFor(Goal goal)
        {
            if (States.HasState(goal.Key))
            {
                return null;
            }

            TempGoal = goal.Key;
            var plan = FindChain(new[] { goal.Key }, _actions.Length);
            TempGoal = null;
            return plan;
        }

        /// <summary>Backward search: a chain of usable actions, in running order, that reaches every needed state.</summary>
        private List<Action> FindChain(IEnumerable<string> needs, int depth)
        {
            var open = needs.Where(key => !States.HasState(key)).ToList();
            if (open.Count == 0)
            {
                return new List<Action>();
            }

            if (depth == 0)
            {
                return null;
            }

            foreach (var action in _actions.Where(action => action.AfterEffects.Contains(open[0]) && action.IsUsable()))
            {
                var chain = FindChain(open.Except(action.AfterEffects).Union(action.PreConditions), depth - 1);
                if (chain != null)
                {
                    chain.Add(action);
                    return chain;
                }
            }

            return null;
        }
    }
}
