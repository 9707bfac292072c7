// Small working replacement of the SGoap planner's building blocks (an asset-store package no registry serves),
// written from its callers: goals, world states, cooldowns, usable evaluators and actions.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SGoap
{
    [Serializable]
    public class Goal
    {
        public string Key;
        public int Priority;
    }

    public interface IContext
    {
    }

    public enum EActionStatus
    {
        Running,
        Complete
    }

    public class States
    {
        private readonly Dictionary<string, int> _states = new Dictionary<string, int>();

        public bool HasState(string key) => _states.ContainsKey(key);

        public void SetState(string key, int value)
        {
            _states[key] = value;
        }

        public void RemoveState(string key)
        {
            _states.Remove(key);
        }
    }

    public class Cooldown
    {
        private float _endTime;

        public bool Active => Time.time < _endTime;

        public void Run(float seconds)
        {
            _endTime = Time.time + seconds;
        }
    }

    public abstract class UsableEvaluator : MonoBehaviour
    {
        public abstract bool Evaluate(IContext context);
    }

    public abstract class Action : MonoBehaviour
    {
        public string[] PreConditions;
        public string[] AfterEffects;
        public UsableEvaluator[] UsableEvaluators;

        internal IContext Context;

        public Cooldown Cooldown { get; } = new Cooldown();
        public virtual float CooldownTime => 0f;

        public virtual bool CanAbort() => false;
        public virtual bool PrePerform() => true;
        public virtual bool PostPerform() => true;

        public virtual void OnFailed()
        {
        }

        public abstract EActionStatus Perform();

        public bool IsUsable()
        {
            return !Cooldown.Active && UsableEvaluators.All(evaluator => evaluator.Evaluate(Context));
        }
    }
}
