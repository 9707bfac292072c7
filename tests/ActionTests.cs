/*
 * Checks how single actions move, wait, cool down and abort by stepping a fresh scene in 0.1 s
 * frames and measuring how far the character moves each frame. RunWhile measures only while the
 * agent keeps the given action, so each test runs one frame for the agent to plan, then measures,
 * then checks the agent once the action has ended.
 */
using System;
using UnityEngine;
using Xunit;

public class ActionTests : SceneTest
{
    /// <summary>Runs frames while the agent runs the action: the character's largest step and its still frames at the end.</summary>
    private (float maxStep, int stillFrames) RunWhile(AIAgent agent, SGoap.Action action)
    {
        var position = Character.transform.position;
        var maxStep = 0f;
        var stillFrames = 0;
        // The cap is 100 frames, 10 s of game time, so an action that never ends cannot stall the
        // test; the loop stops on the first frame the agent holds a different action or none.
        for (var i = 0; i < 100 && agent.CurrentAction == action; i++)
        {
            Frames(1);
            var step = (Character.transform.position - position).magnitude;
            maxStep = Math.Max(maxStep, step);
            // Any movement resets the count, so the result counts only the still frames at the end
            // of the run.
            stillFrames = step < 1e-5f ? stillFrames + 1 : 0;
            position = Character.transform.position;
        }

        return (maxStep, stillFrames);
    }

    [Fact]
    public void HangAroundWalksToANearbyPointStaysAndCompletes()
    {
        var agent = AddAgent("Idle");
        var hangAround = Engine.Set(AddAction<HangAroundAction>("Idle"), "stayTime", 1f);
        Frames(1);
        var (maxStep, stillFrames) = RunWhile(agent, hangAround);
        // The loop has just stopped, so null here means the action completed and was not replaced
        // by another.
        Assert.Null(agent.CurrentAction);
        // At 0.1 s per frame, 2 m/s allows at most 0.2 m per frame, and the extra 0.0001 absorbs
        // float rounding.
        Assert.True(maxStep <= 0.2001f, $"walked {maxStep} m in a frame at 2 m/s");
        // A 1 s stay at 0.1 s per frame gives 10 still frames, and the range allows one frame
        // either way.
        Assert.InRange(stillFrames, 9, 11);
        Assert.InRange(Character.transform.position.x, -5f, 5f);
        Assert.InRange(Character.transform.position.z, -5f, 5f);
    }

    [Fact]
    public void HoverAroundMovesAtHoverSpeedThenWaitsOutItsCooldown()
    {
        var agent = AddAgent("Idle");
        var hover = Engine.Set(AddAction<HoverAroundAction>("Idle"), "hoverSpeed", 1f, "cooldownTime", 5f,
            "aroundDistance", 0.01f);
        Frames(1);
        var (maxStep, _) = RunWhile(agent, hover);
        // At 1 m/s and 0.1 s per frame, the character moves at most 0.1 m per frame.
        Assert.True(maxStep <= 0.1001f, $"hovered {maxStep} m in a frame at 1 m/s");
        Assert.InRange(Character.transform.position.magnitude, 0f, 3f);
        Assert.False(hover.PrePerform());
        Assert.False(hover.CanAbort());
        // 30 frames are 3 s, short of the 5 s cooldown, and the agent's IsUsable rejects an action
        // whose Cooldown is active.
        Frames(30);
        Assert.Null(agent.CurrentAction);
        for (var i = 0; i < 30 && agent.CurrentAction == null; i++)
        {
            Frames(1);
        }

        Assert.Same(hover, agent.CurrentAction);
    }

    [Fact]
    public void AnimationRunsWhileItsPlayerPlaysAndStopsItWhenAborted()
    {
        var agent = AddAgent("Flee", "Craft");
        var craft = AddAnimation("Craft", 1f);
        var flee = AddAnimation("Flee", 5f, Add<GoalTargetUsableEvaluator>("goal", "Flee"));
        var player = craft.GetComponent<Undying.AnimationPlayer>();
        Frames(5);
        Assert.Same(craft, agent.CurrentAction);
        Assert.True(player.Playing);
        // At 13 frames, 1.3 s, craft's 1 s animation has ended.
        Frames(8);
        Assert.Null(agent.CurrentAction);
        Frames(10);
        Assert.Same(craft, agent.CurrentAction);
        // Flee's action becomes usable, so the agent replans through ForceReplan, whose OnFailed
        // call on craft must stop its player.
        agent.SetGoalTarget("Flee", Character);
        Frames(1);
        Assert.Same(flee, agent.CurrentAction);
        Assert.False(player.Playing);
    }
}
