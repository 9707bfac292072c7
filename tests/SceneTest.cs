/*
 * Gives every test a fresh scene: it clears the shared engine and builds a character with a
 * NavMeshAgent and an obstacle avoidance agent. Helpers add an agent, actions on child objects and
 * timed animations. The assembly attribute makes tests run one at a time, since they all share the
 * one static engine.
 */
using System.Linq;
using SGoap;
using Undying;
using UnityEngine;
using UnityEngine.AI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds a character of the real classes in code, as the example does, on a cleared stand-in engine.</summary>
public abstract class SceneTest
{
    protected readonly GameObject Character;
    protected readonly NavMeshAgent NavMeshAgent;
    protected readonly ObstacleAvoidanceAgent AvoidanceAgent;

    protected SceneTest()
    {
        // xUnit constructs the class once per test, so each test starts on an empty engine with a
        // new character.
        Engine.Clear();
        Character = new GameObject("Character");
        NavMeshAgent = Character.AddComponent<NavMeshAgent>();
        AvoidanceAgent = Engine.Set(Character.AddComponent<ObstacleAvoidanceAgent>(), "navMeshAgent", NavMeshAgent);
    }

    /// <summary>An AIAgent whose goals are given highest priority first.</summary>
    protected AIAgent AddAgent(params string[] goals)
    {
        var agent = Engine.Set(Character.AddComponent<AIAgent>(), "navMeshAgent", NavMeshAgent,
            "obstacleAvoidanceAgent", AvoidanceAgent);
        // Priority counts down from the list length, so ("Flee", "Craft") gives 2 and 1.
        agent.Goals = goals.Select((key, i) => new Goal { Key = key, Priority = goals.Length - i }).ToList();
        return agent;
    }

    /// <summary>A component on a new child of the character, its serialized fields set.</summary>
    protected T Add<T>(params object[] fieldValues) where T : Component
    {
        var child = new GameObject(typeof(T).Name);
        // Components go on children of the character, where the agent's GetComponentsInChildren
        // finds the actions.
        child.transform.SetParent(Character.transform);
        return Engine.Set(child.AddComponent<T>(), fieldValues);
    }

    protected T AddAction<T>(string effect, params UsableEvaluator[] evaluators) where T : Action
    {
        var action = Add<T>();
        action.AfterEffects = new[] { effect };
        // When no evaluators are given, this is an empty array, so the action is usable whenever
        // its cooldown is not running.
        action.UsableEvaluators = evaluators;
        return action;
    }

    protected AnimationAction AddAnimation(string effect, float duration, params UsableEvaluator[] evaluators)
    {
        var action = AddAction<AnimationAction>(effect, evaluators);
        // The player sits on the action's own object, and its duration is in seconds of game time.
        var player = Engine.Set(action.gameObject.AddComponent<AnimationPlayer>(), "duration", duration);
        return Engine.Set(action, "animationPlayer", player);
    }

    protected static void Frames(int count)
    {
        for (var i = 0; i < count; i++)
        {
            // Each frame is 0.1 s, so 10 frames make 1 s, the time base of every number in the
            // tests.
            Engine.Frame(0.1f);
        }
    }
}
