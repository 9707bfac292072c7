// The start: does the engine's part only. It builds the scene of two characters in code, runs frames of 0.1 s
// for 30 s of game time and prints each change of goal and action with the character's position.
using System;
using System.Collections.Generic;
using SGoap;
using Undying;
using Undying.Constants;
using Undying.GameCharacter.Partner;
using UnityAtoms.BaseAtoms;
using UnityEngine;
using UnityEngine.AI;

public static class Program
{
    /// <summary>
    /// Has no members; an instance is only a non-null IAttackTarget that Aim can hand to the attack
    /// goal.
    /// </summary>
    private class Enemy : IAttackTarget
    {
    }

    /// <summary>
    /// Holds the last printed status line per agent, so Print writes a line only when the goal or
    /// action changes.
    /// </summary>
    private static readonly Dictionary<Agent, string> Printed = new Dictionary<Agent, string>();

    public static void Main()
    {
        var cody = new GameObject("Cody");
        var navMeshAgent = cody.AddComponent<NavMeshAgent>();
        // Engine.Set fills serialized fields from name and value pairs; both agents share Cody's
        // one NavMeshAgent.
        var avoidanceAgent = Engine.Set(cody.AddComponent<ObstacleAvoidanceAgent>(), "navMeshAgent", navMeshAgent);
        var agent = Engine.Set(cody.AddComponent<AIAgent>(), "navMeshAgent", navMeshAgent,
            "obstacleAvoidanceAgent", avoidanceAgent);
        // Each goal key matches the after effect that Use gives to one of Cody's actions below.
        agent.Goals = new List<Goal>
        {
            new Goal { Key = "Craft", Priority = 3 },
            new Goal { Key = "Investigate", Priority = 2 },
            new Goal { Key = "Idle", Priority = 1 }
        };

        var sensors = Child(cody, "Sensors");
        var homeSensor = Engine.Set(sensors.AddComponent<HomeSensor>(), "homeLevels", new[] { "Home" },
            "levelIdVariable", new StringVariable { Value = "Home" }, "atHomeVariable", new BoolVariable());
        var craftSensor = sensors.AddComponent<CraftSensor>();
        var searchPointSensor = sensors.AddComponent<SearchPointSensor>();

        // On layer 8 with a collider 2 units from Cody, it is found by an actor-layer overlap
        // query of radius 2 or more.
        var pointOfInterest = new GameObject("PointOfInterest") { layer = GameConstants.ACTOR_LAYER };
        pointOfInterest.transform.position = new Vector3(2f, 0f, 0f);
        pointOfInterest.AddComponent<Collider>();
        pointOfInterest.AddComponent<PointOfInterest>();

        // Each action gets its own child object, and Usable then adds the evaluators to that same
        // object.
        var hover = Engine.Set(Child(cody, "HoverAround").AddComponent<HoverAroundAction>(), "cooldownTime", 5f);
        Use(hover, "Investigate", Usable<SensorUsableEvaluator>(hover, "sensors",
            new List<AIBasicSensor> { searchPointSensor }));

        var hangAround = Engine.Set(Child(cody, "HangAround").AddComponent<HangAroundAction>(), "stayTime", 3f);
        Use(hangAround, "Idle", Usable<SensorUsableEvaluator>(hangAround, "sensors",
            new List<AIBasicSensor> { homeSensor }));
        // Shared by the abort evaluator and by the events at t=10 and t=15, which turn it on and
        // off.
        var holdHands = new BoolReference();
        Engine.Set(hangAround, "canAbortEvaluator",
            Usable<HoldHandsFollowAbortEvaluator>(hangAround, "forceHoldHandsVariable", holdHands));

        var craft = Animation(cody, "Craft", 3f);
        Use(craft, "Craft", Usable<SensorUsableEvaluator>(craft, "sensors", new List<AIBasicSensor> { craftSensor }));

        var anling = new GameObject("Anling");
        Use(Animation(anling, "FollowMainPlayer", 10f), "FollowMainPlayer");
        var attack = Animation(anling, "Attack", 2f);
        Use(attack, "Attack");
        attack.PreConditions = new[] { "HasAttackTarget" };
        // The provider builds the Attack goal as an AttackGoal holding this action.
        var provider = Engine.Set(anling.AddComponent<GoalInstanceProvider>(), "attackAction", attack);
        var anlingAgent = Engine.Set(anling.AddComponent<CharacterAIAgent>(), "goalInstanceProvider", provider);
        anlingAgent.Goals = new List<Goal>
        {
            new Goal { Key = "Attack", Priority = 10 },
            new Goal { Key = "FollowMainPlayer", Priority = 5 }
        };

        var events = new (float time, string text, System.Action act)[]
        {
            (10f, "the player holds Cody's hand", () => holdHands.Value = true),
            (12f, "Cody is given a craft target", () => agent.SetGoalTarget("Craft", craft.gameObject)),
            (14f, "Anling sees an enemy", () => Aim(anlingAgent, new Enemy())),
            (15f, "the player lets go of Cody's hand", () => holdHands.Value = false),
            (19f, "Anling's enemy is gone", () => Aim(anlingAgent, null)),
            (22f, "Cody's craft target is cleared", () => agent.ClearAllGoalTarget())
        };
        // Time.time advances only inside Engine.Frame, so the loop runs about 300 frames of 0.1 s.
        while (Time.time < 30f)
        {
            foreach (var (time, text, act) in events)
            {
                // Float sums of 0.1 drift, hence the tolerance. Because it is under the 0.1 step,
                // each event fires at most once.
                if (Math.Abs(Time.time - time) < 0.01f)
                {
                    Console.WriteLine($"t={time:F1} {text}");
                    // Events run before the frame, so the change is seen by that frame's updates.
                    act();
                }
            }

            Engine.Frame(0.1f);
            Print(agent, $"point of interest sensed: {searchPointSensor.HasInvestigateTarget}, " +
                         $"hang around can abort: {hangAround.CanAbort()}");
            var attackGoal = anlingAgent.GetGoalInstance("Attack");
            Print(anlingAgent, $"attack goal fit: {attackGoal.GoalConditionFit}, " +
                               $"needs to perform now: {attackGoal.GoalConditionFit && attackGoal.NeedPerformImmediately}");
        }
    }

    /// <summary>
    /// Sets the attack goal's target and mirrors it in the HasAttackTarget state that the attack
    /// action requires; null clears both.
    /// </summary>
    private static void Aim(CharacterAIAgent agent, Enemy enemy)
    {
        ((AttackGoal)agent.GetGoalInstance("Attack")).AttackTarget = enemy;
        if (enemy != null)
        {
            agent.States.SetState("HasAttackTarget", 1);
        }
        else
        {
            agent.States.RemoveState("HasAttackTarget");
        }
    }

    private static void Print(Agent agent, string detail)
    {
        // The position is kept out of this line, so movement alone prints nothing.
        var line = $"{agent.name}: goal {agent.CurrentGoal?.Key ?? "-"}, action {agent.CurrentAction?.name ?? "-"}";
        // An agent not yet printed gives null here, so its first line always prints.
        if (Printed.GetValueOrDefault(agent) != line)
        {
            Console.WriteLine($"t={Time.time:F1} {line} at {agent.transform.position} ({detail})");
            Printed[agent] = line;
        }
    }

    private static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    /// <summary>
    /// Builds a child holding an AnimationPlayer of the given duration in seconds and an
    /// AnimationAction wired to it.
    /// </summary>
    private static AnimationAction Animation(GameObject parent, string name, float duration)
    {
        var child = Child(parent, name);
        var player = Engine.Set(child.AddComponent<AnimationPlayer>(), "duration", duration);
        return Engine.Set(child.AddComponent<AnimationAction>(), "animationPlayer", player);
    }

    /// <summary>
    /// Replaces the after effects with this one effect; with no evaluators given, params passes an
    /// empty array.
    /// </summary>
    private static void Use(SGoap.Action action, string effect, params UsableEvaluator[] evaluators)
    {
        action.AfterEffects = new[] { effect };
        action.UsableEvaluators = evaluators;
    }

    /// <summary>
    /// Adds the evaluator to the action's own game object and fills its fields from name and value
    /// pairs.
    /// </summary>
    private static T Usable<T>(Component action, params object[] fieldValues) where T : UsableEvaluator
    {
        return Engine.Set(action.gameObject.AddComponent<T>(), fieldValues);
    }
}
