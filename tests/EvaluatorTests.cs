/*
 * Checks the usable and abort evaluators through whole plans: which action the agent picks for
 * which goal, and when a running action may be interrupted for a higher goal. Craft outranks Idle
 * throughout, and the craft action is usable only once Craft has a goal target.
 */
using UnityAtoms.BaseAtoms;
using UnityEngine;
using Xunit;

public class EvaluatorTests : SceneTest
{
    [Fact]
    public void UsableEvaluatorsDecideWhichActionIsPlannedForWhichGoal()
    {
        var agent = AddAgent("Craft", "Idle");
        // This action produces Idle but is usable only while Craft is being planned, so it never
        // serves Idle.
        AddAnimation("Idle", 5f, Add<GoalUsableEvaluator>("possibleGoals", new[] { "Craft" }));
        // Wander is usable for Idle but not for Craft, even though it also produces Craft. With no
        // Craft target yet, the only plan is wander for Idle.
        var wander = AddAnimation("Idle", 5f, Add<GoalUsableEvaluator>("possibleGoals", new[] { "Craft", "Idle" },
            "imposibleGoals", new[] { "Craft" }));
        wander.AfterEffects = new[] { "Craft", "Idle" };
        var craft = AddAnimation("Craft", 5f, Add<GoalTargetUsableEvaluator>("goal", "Craft"));
        Frames(1);
        Assert.Same(wander, agent.CurrentAction);
        Assert.Equal("Idle", agent.CurrentGoal.Key);
        agent.SetGoalTarget("Craft", Character);
        Frames(1);
        Assert.Same(craft, agent.CurrentAction);
        Assert.Equal("Craft", agent.CurrentGoal.Key);
    }

    [Fact]
    public void HoldHandsAbortEvaluatorLetsTheActionBeInterruptedUnlessHandsAreHeld()
    {
        var agent = AddAgent("Craft", "Idle");
        var holdHands = new BoolReference { Value = true };
        var evaluator = Add<HoldHandsFollowAbortEvaluator>("forceHoldHandsVariable", holdHands);
        var hangAround = Engine.Set(AddAction<HangAroundAction>("Idle"), "canAbortEvaluator", evaluator);
        var craft = AddAnimation("Craft", 5f, Add<GoalTargetUsableEvaluator>("goal", "Craft"));
        // The first frame plans hangAround for Idle, because craft has no target yet.
        Frames(1);
        agent.SetGoalTarget("Craft", Character);
        Frames(1);
        // While hands are held, hangAround cannot abort, even though Craft now has a plan.
        Assert.Same(hangAround, agent.CurrentAction);
        holdHands.Value = false;
        Frames(1);
        Assert.Same(craft, agent.CurrentAction);
    }

    [Fact]
    public void StateAbortEvaluatorInterruptsWithItsStatesOrWithoutItsOtherStates()
    {
        var agent = AddAgent("Craft", "Idle");
        var evaluator = Add<StateAbortEvaluator>("withStates", new[] { "Alarmed" }, "withoutStates", new[] { "Calm" });
        var hangAround = Engine.Set(AddAction<HangAroundAction>("Idle"), "canAbortEvaluator", evaluator);
        var craft = AddAnimation("Craft", 5f, Add<GoalTargetUsableEvaluator>("goal", "Craft"));
        // With Calm present and Alarmed absent, the evaluator gives no abort.
        agent.States.SetState("Calm", 1);
        Frames(1);
        agent.SetGoalTarget("Craft", Character);
        Frames(1);
        Assert.Same(hangAround, agent.CurrentAction);
        agent.States.SetState("Alarmed", 1);
        Frames(1);
        Assert.Same(craft, agent.CurrentAction);
        agent.States.RemoveState("Alarmed");
        // With these one-entry lists, the evaluator is true when Alarmed is present or Calm is
        // absent.
        Assert.False(evaluator.Evaluate(agent));
        agent.States.RemoveState("Calm");
        Assert.True(evaluator.Evaluate(agent));
    }
}
