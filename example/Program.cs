// The start: does the engine's part only. It builds the scene of one character in code, runs frames of 0.1 s
// for 30 s of game time and prints each change of goal and action with the character's position.
using System;
using System.Collections.Generic;
using SGoap;
using Undying;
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
            new Goal { Key = "Idle", Priority = 1 }
        };

        var sensors = Child(cody, "Sensors");
        var homeSensor = Engine.Set(sensors.AddComponent<HomeSensor>(), "homeLevels", new[] { "Home" },
            "levelIdVariable", new StringVariable { Value = "Home" }, "atHomeVariable", new BoolVariable());
        var craftSensor = sensors.AddComponent<CraftSensor>();

        var hover = Engine.Set(Child(cody, "HoverAround").AddComponent<HoverAroundAction>(), "cooldownTime", 5f);
        hover.AfterEffects = new[] { "Idle" };
        hover.UsableEvaluators = new UsableEvaluator[] { Usable<GoalUsableEvaluator>(hover, "possibleGoals", new[] { "Idle" }) };

        var hangAround = Engine.Set(Child(cody, "HangAround").AddComponent<HangAroundAction>(), "stayTime", 3f);
        hangAround.AfterEffects = new[] { "Idle" };
        hangAround.UsableEvaluators = new UsableEvaluator[] { Usable<SensorUsableEvaluator>(hangAround, "sensors",
            new List<AIBasicSensor> { homeSensor }) };

        var craftObject = Child(cody, "Craft");
        var craft = Engine.Set(craftObject.AddComponent<AnimationAction>(), "animationPlayer",
            Engine.Set(craftObject.AddComponent<AnimationPlayer>(), "duration", 3f));
        craft.AfterEffects = new[] { "Craft" };
        craft.UsableEvaluators = new UsableEvaluator[] { Usable<SensorUsableEvaluator>(craft, "sensors",
            new List<AIBasicSensor> { craftSensor }) };

        var printed = "";
        while (Time.time < 30f)
        {
            if (Math.Abs(Time.time - 12f) < 0.01f)
            {
                Console.WriteLine("t=12.0 Cody is given a craft target");
                agent.SetGoalTarget("Craft", craftObject);
            }

            if (Math.Abs(Time.time - 20f) < 0.01f)
            {
                Console.WriteLine("t=20.0 Cody's craft target is cleared");
                agent.ClearAllGoalTarget();
            }

            Engine.Frame(0.1f);
            var line = $"Cody: goal {agent.CurrentGoal?.Key ?? "-"}, action {agent.CurrentAction?.name ?? "-"}";
            if (line != printed)
            {
                Console.WriteLine($"t={Time.time:F1} {line} at {cody.transform.position}");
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
