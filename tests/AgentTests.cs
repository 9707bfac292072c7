/*
 * Checks what the AI agent and the obstacle avoidance agent do in a fresh scene: handing
 * themselves and the movers to child components, keeping goal targets per goal key, and walking to
 * a destination.
 */
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class AgentTests : SceneTest
{
    /// <summary>
    /// Each Bind overload records what it received in its own slot, so one equality check covers
    /// all three.
    /// </summary>
    private class Binder : MonoBehaviour, IDataBind<AIAgent>, IDataBind<NavMeshAgent>, IDataBind<ObstacleAvoidanceAgent>
    {
        public object[] Bound = new object[3];

        public void Bind(AIAgent context) => Bound[0] = context;
        public void Bind(NavMeshAgent context) => Bound[1] = context;
        public void Bind(ObstacleAvoidanceAgent context) => Bound[2] = context;
    }

    [Fact]
    public void AwakeHandsAgentAndMoversToChildrenThatAsk()
    {
        var agent = AddAgent();
        var binder = Add<Binder>();
        // The binder is disabled before the first frame, so the binding has to reach a disabled
        // child too.
        binder.enabled = false;
        Frames(1);
        Assert.Equal(new object[] { agent, NavMeshAgent, AvoidanceAgent }, binder.Bound);
    }

    [Fact]
    public void GoalTargetsAreSetReadForTheCurrentGoalAndCleared()
    {
        var agent = AddAgent("Craft");
        AddAnimation("Craft", 5f);
        Frames(1);
        // Craft's 5 s animation keeps Craft as the current goal, so a target stored under another
        // key leaves the current goal without one.
        agent.SetGoalTarget("Other", "target");
        Assert.Null(agent.GetCurrentGoalTarget());
        agent.SetCurrentGoalTarget(Character);
        Assert.Same(Character, agent.GetCurrentGoalTarget());
        Assert.Equal("target", agent.GetGoalTarget("Other"));
        agent.ClearAllGoalTarget();
        Assert.Null(agent.GetGoalTarget("Craft"));
        Assert.Null(agent.GetGoalTarget("Other"));
    }

    [Fact]
    public void AvoidanceAgentWalksToDestinationAtItsSpeedTurnedTowardIt()
    {
        var destination = new Vector3(3f, 0f, 4f);
        // The destination is 5 m away along (0.6, 0, 0.8), and 10 frames at 2 m/s cover 2 m, which
        // ends at (1.2, 0, 1.6).
        AvoidanceAgent.TargetSpeed = 2f;
        AvoidanceAgent.SetDestination(destination);
        Frames(10);
        Assert.Equal(1.2f, Character.transform.position.x, 3);
        Assert.Equal(1.6f, Character.transform.position.z, 3);
        Assert.Equal(Quaternion.LookRotation(destination, Vector3.up).y, Character.transform.rotation.y, 3);
        Frames(20);
        // 30 frames cover 6 m, past the 5 m to the destination. In the stub only SetPath sets the
        // NavMeshAgent's destination, so this also shows the path was handed to it.
        Assert.Equal(0f, AvoidanceAgent.GetRemainDistance(), 3);
        Assert.Equal(destination.x, NavMeshAgent.destination.x, 3);
    }
}
