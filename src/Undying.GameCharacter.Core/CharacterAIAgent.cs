/*
 * SGoap agent that pairs each configured Goal with a GoalInstance built by a provider. It uses
 * those instances to reorder goals before replanning and to force a replan when a stronger goal
 * needs immediate action. Start binds child components, then fills two maps, one keyed by goal and
 * one by goal key; subclasses hook OnGoalInstanceInitialized once both exist. FixedUpdate ticks
 * every instance, then looks for a goal that should preempt, unless the running action refuses to
 * abort. Sorting puts goals whose condition fits first, in descending priority.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SGoap;
using UnityEngine;

namespace Undying
{
    public class CharacterAIAgent : Agent
    {
        [SerializeField]
        private GoalInstanceProviderBase goalInstanceProvider;

        private Dictionary<Goal, GoalInstance> _goalInstanceDic;
        private Dictionary<string, GoalInstance> _goalInstanceLookUpDic;
        private List<Goal> _needForceReplanGoalList;
        /// <summary>
        /// The lookup throws if CurrentGoal was not among Goals when Start ran.
        /// </summary>
        public GoalInstance CurrentGoalInstance => CurrentGoal == null ? null : _goalInstanceDic[CurrentGoal];

        public override void Start()
        {
            base.Start();
            _needForceReplanGoalList = new List<Goal>();
            // Binding happens before the maps are built, so a bound child calling GetGoalInstance
            // at this point gets null.
            HandleDataBind();
            _goalInstanceDic = new Dictionary<Goal, GoalInstance>();
            _goalInstanceLookUpDic = new Dictionary<string, GoalInstance>();
            foreach (var goal in Goals)
            {
                var goalInstance = goalInstanceProvider.CreateGoalInstance(goal);
                _goalInstanceDic.Add(goal, goalInstance);
                // Add throws on a repeated goal or a repeated key, so goal keys must be unique.
                _goalInstanceLookUpDic.Add(goal.Key, goalInstance);
            }

            OnGoalInstanceInitialized();
        }

        private void FixedUpdate()
        {
            foreach (var pair in _goalInstanceDic)
            {
                pair.Value.Update();
            }

            // A running action that cannot abort blocks preemption, although every instance has
            // still been updated this step.
            if (CurrentAction != null)
            {
                if (!CurrentAction.CanAbort())
                {
                    return;
                }
            }

            _needForceReplanGoalList.Clear();
            // OrderedGoals is only re-sorted in PreReplan, so this scan follows the order from the
            // last replan. The first goal that fits, wants to run now and strictly beats the
            // current goal's priority is taken, and the scan stops. With no current goal the bar
            // is -1, so any fitting, urgent goal with priority 0 or more qualifies.
            for (int i = 0; i < OrderedGoals.Count; i++)
            {
                var goal = OrderedGoals[i];
                var goalInstance = _goalInstanceDic[goal];
                var currentPriority = CurrentGoal != null ? _goalInstanceDic[CurrentGoal].Priority : -1;
                if (goalInstance.GoalConditionFit && goalInstance.NeedPerformImmediately &&
                    goalInstance.Priority > currentPriority)
                {
                    _needForceReplanGoalList.Add(goal);
                    break;
                }
            }

            if (_needForceReplanGoalList.Count > 0)
            {
                ForceReplan();
                if (_needForceReplanGoalList.Count > 1)
                {
                    Debug.LogError($"Multiply Goal Need ForceReplan:");
                    foreach (var needForceReplanGoal in _needForceReplanGoalList)
                    {
                        Debug.LogError(needForceReplanGoal.Key);
                    }
                }
            }
        }

        protected virtual void OnGoalInstanceInitialized()
        {
        }

        /// <summary>
        /// Returns null before Start has built the maps or for an unknown key.
        /// </summary>
        public GoalInstance GetGoalInstance(string goalKey)
        {
            if (_goalInstanceLookUpDic == null)
            {
                return null;
            }

            if (_goalInstanceLookUpDic.TryGetValue(goalKey, out var goalInstance))
            {
                return goalInstance;
            }

            return null;
        }

        private void HandleDataBind()
        {
            foreach (var iData in GetComponentsInChildren<IDataBind<CharacterAIAgent>>(true))
            {
                iData.Bind(this);
            }

            foreach (var iData in GetComponentsInChildren<IDataBind<IPartner>>(true))
            {
                // Every binder gets the IPartner on this same GameObject; GetComponent yields null
                // if there is none.
                iData.Bind(GetComponent<IPartner>());
            }
        }

        /// <summary>
        /// Runs before each replan so the planner meets fitting, high-priority goals first.
        /// </summary>
        protected override void PreReplan()
        {
            SortGoals();
        }

        public void SortGoals()
        {
            OrderedGoals.Sort(Compare);
        }

        int Compare(Goal a, Goal b)
        {
            var goalInstanceA = _goalInstanceDic[a];
            var goalInstanceB = _goalInstanceDic[b];
            return Compare(goalInstanceA, goalInstanceB);
        }

        /// <summary>
        /// A goal whose condition does not fit scores -1 and sorts after every fitting goal with
        /// non-negative priority. For example, A fits with 3, B fits with 5 and C does not fit: the
        /// scores are 3, 5, -1, giving the order B, A, C. List.Sort is not stable, so equal scores
        /// may swap.
        /// </summary>
        private int Compare(GoalInstance a, GoalInstance b)
        {
            var valueA = a.GoalConditionFit ? a.Priority : -1;
            var valueB = b.GoalConditionFit ? b.Priority : -1;
            return InvertCompare(Comparer<int>.Default.Compare(valueA, valueB));
        }

        /// <summary>
        /// Flips the comparison's sign so the sort runs in descending order.
        /// </summary>
        private int InvertCompare(int input)
        {
            if (input > 0) return -1;
            if (input < 0) return 1;

            return 0;
        }

        /// <summary>
        /// Logs each goal in current order with its fit flag and priority, one per line.
        /// </summary>
        private void PrintGoals()
        {
            var stringBuilder = new StringBuilder();
            foreach (var goal in OrderedGoals)
            {
                var goalInstance = _goalInstanceDic[goal];
                stringBuilder.Append($"Goal:{goal.Key}," +
                                     $"ConditionFit:{goalInstance.GoalConditionFit}," +
                                     $"Priority:{goalInstance.Priority}\n");
            }

            Debug.Log(stringBuilder);
        }
    }
}
