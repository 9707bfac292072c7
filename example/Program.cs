// The start: does the engine's part only. It builds the scene of one character in code, runs frames of 0.1 s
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
    public static void Main()
    {
        var cody = new GameObject("Cody");
        var navMeshAgent = cody.AddComponent<NavMeshAgent>();
        var avoidanceAgent = Engine.Set(cody.AddComponent<ObstacleAvoidanceAgent>(), "navMeshAgent", navMeshAgent);
        var agent = Engine.Set(cody.AddComponent<AIAgent>(), "navMeshAgent", navMeshAgent,
            "obstacleAvoidanceAgent", avoidanceAgent);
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

        var pointOfInterest = new GameObject("PointOfInterest") { layer = GameConstants.ACTOR_LAYER };
        pointOfInterest.transform.position = new Vector3(2f, 0f, 0f);
        pointOfInterest.AddComponent<Collider>();
        pointOfInterest.AddComponent<PointOfInterest>();

        var hover = Engine.Set(Child(cody, "HoverAround").AddComponent<HoverAroundAction>(), "cooldownTime", 5f);
        hover.AfterEffects = new[] { "Investigate" };
        hover.UsableEvaluators = new UsableEvaluator[] { Usable<SensorUsableEvaluator>(hover, "sensors",
            new List<AIBasicSensor> { searchPointSensor }) };

        var hangAround = Engine.Set(Child(cody, "HangAround").AddComponent<HangAroundAction>(), "stayTime", 3f);
        var holdHands = new BoolReference();
        Engine.Set(hangAround, "canAbortEvaluator",
            Usable<HoldHandsFollowAbortEvaluator>(hangAround, "forceHoldHandsVariable", holdHands));
        hangAround.AfterEffects = new[] { "Idle" };
        hangAround.UsableEvaluators = new UsableEvaluator[] { Usable<SensorUsableEvaluator>(hangAround, "sensors",
            new List<AIBasicSensor> { homeSensor }) };

        var craftObject = Child(cody, "Craft");
        var craft = Engine.Set(craftObject.AddComponent<AnimationAction>(), "animationPlayer",
            Engine.Set(craftObject.AddComponent<AnimationPlayer>(), "duration", 3f));
        craft.AfterEffects = new[] { "Craft" };
        craft.UsableEvaluators = new UsableEvaluator[] { Usable<SensorUsableEvaluator>(craft, "sensors",
            new List<AIBasicSensor> { craftSensor }) };

        var events = new (float time, string text, System.Action act)[]
        {
            (10f, "the player holds Cody's hand", () => holdHands.Value = true),
            (12f, "Cody is given a craft target", () => agent.SetGoalTarget("Craft", craftObject)),
            (15f, "the player lets go of Cody's hand", () => holdHands.Value = false),
            (22f, "Cody's craft target is cleared", () => agent.ClearAllGoalTarget())
        };
        var printed = "";
        while (Time.time < 30f)
        {
            foreach (var (time, text, act) in events)
            {
                if (Math.Abs(Time.time - time) < 0.01f)
                {
                    Console.WriteLine($"t={time:F1} {text}");
                    act();
                }
            }

            Engine.Frame(0.1f);
            var line = $"Cody: goal {agent.CurrentGoal?.Key ?? "-"}, action {agent.CurrentAction?.name ?? "-"}";
            if (line != printed)
            {
                Console.WriteLine($"t={Time.time:F1} {line} at {cody.transform.position} (point of interest " +
                                  $"sensed: {searchPointSensor.HasInvestigateTarget}, hang around can abort: {hangAround.CanAbort()})");
                printed = line;
            }
        }
    }

    private static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    private static T Usable<T>(Component action, params object[] fieldValues) where T : UsableEvaluator
    {
        return Engine.Set(action.gameObject.AddComponent<T>(), fieldValues);
    }
}
