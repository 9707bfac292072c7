/*
 * Checks that sensors turn scene facts into agent states and values: the home level, the craft
 * goal target, nearness to a point, and the best point of interest in range. Each test builds its
 * objects and runs a frame so the sensors update, then changes one fact and runs another frame.
 */
using System.Collections.Generic;
using Undying.Constants;
using Undying.GameCharacter.Partner;
using UnityAtoms.BaseAtoms;
using UnityEngine;
using Xunit;

public class SensorTests : SceneTest
{
    /// <summary>
    /// This test sensor's target is fixed at (0, 0, 3), and its state is AroundPoint.
    /// </summary>
    private class AroundPointSensor : AroundSensor
    {
        public override bool Value => AroundTarget;
        protected override string GetState() => "AroundPoint";
        protected override Vector3 GetTargetPosition() => new Vector3(0f, 0f, 3f);
    }

    private static PointOfInterest Point(Vector3 position, int priority, int layer)
    {
        var point = new GameObject("Point") { layer = layer };
        point.transform.position = position;
        point.AddComponent<Collider>();
        // Each point gets a collider, a layer and a priority, which are the inputs the search
        // sensor is tested on.
        return Engine.Set(point.AddComponent<PointOfInterest>(), "priority", priority);
    }

    [Fact]
    public void HomeSensorFollowsWhetherTheLevelIsAHomeLevel()
    {
        var agent = AddAgent();
        var level = new StringVariable { Value = "Home" };
        var atHome = new BoolVariable();
        // Home is among the home levels, so the first frame sets both the AtHome state and the
        // variable, and switching to Forest clears both.
        Add<HomeSensor>("homeLevels", new[] { "Home" }, "levelIdVariable", level, "atHomeVariable", atHome);
        Frames(1);
        Assert.True(agent.States.HasState("AtHome"));
        Assert.True(atHome.Value);
        level.Value = "Forest";
        Frames(1);
        Assert.False(agent.States.HasState("AtHome"));
        Assert.False(atHome.Value);
    }

    [Fact]
    public void CraftSensorAndSensorUsableEvaluatorFollowTheCraftTarget()
    {
        var agent = AddAgent();
        var craftSensor = Add<CraftSensor>();
        // The null entry stays in the list for the whole test, so the evaluator's results are
        // checked with it present.
        var evaluator = Add<SensorUsableEvaluator>("sensors", new List<AIBasicSensor> { craftSensor, null });
        Frames(1);
        Assert.False(evaluator.Evaluate(agent));
        agent.SetGoalTarget("Craft", Character);
        Frames(1);
        Assert.True(craftSensor.Value);
        Assert.True(evaluator.Evaluate(agent));
    }

    [Fact]
    public void AroundSensorSetsItsStateNearTheTargetOnly()
    {
        var agent = AddAgent();
        Add<AroundPointSensor>();
        Frames(1);
        Assert.False(agent.States.HasState("AroundPoint"));
        // At 0.5 m from the target the character counts as around it, but at 3 m, from the origin,
        // it does not.
        Character.transform.position = new Vector3(0f, 0f, 2.5f);
        Frames(1);
        Assert.True(agent.States.HasState("AroundPoint"));
        Character.transform.position = Vector3.zero;
        Frames(1);
        Assert.False(agent.States.HasState("AroundPoint"));
    }

    [Fact]
    public void SearchPointSensorSensesTheHighestPointInRangeOnTheActorLayer()
    {
        AddAgent();
        var sensor = Add<SearchPointSensor>("searchRadius", 5f);
        // Within 5 m of the origin on the actor layer are priorities 1 and 2. Priority 5 is on
        // another layer and priority 9 is 6 m away, so priority 2 is the best.
        Point(new Vector3(3f, 0f, 0f), 1, GameConstants.ACTOR_LAYER);
        var best = Point(new Vector3(0f, 0f, 4f), 2, GameConstants.ACTOR_LAYER);
        Point(new Vector3(0f, 0f, -2f), 5, 0);
        Point(new Vector3(6f, 0f, 0f), 9, GameConstants.ACTOR_LAYER);
        Frames(1);
        Assert.Same(best, sensor.InvestigateTarget);
        Assert.True(sensor.Value);
        Assert.False(sensor.AroundInvestigatePosition);
        AvoidanceAgent.UseDefaultSpeed();
        // Walking to the point's anchor for 25 frames (2.5 s) at the default speed should bring
        // the character around the investigate position.
        AvoidanceAgent.SetDestination(best.GetAnchor().transform.position);
        Frames(25);
        Assert.True(sensor.AroundInvestigatePosition);
        // At 20 m away, no point is within the 5 m search radius, so the sensor loses its target.
        Character.transform.position = new Vector3(20f, 0f, 0f);
        Frames(1);
        Assert.False(sensor.Value);
        Assert.Null(sensor.InvestigateTarget);
    }
}
