/*
 * Checks the character agent, which gets a goal instance for each goal from a
 * GoalInstanceProvider, reorders goals before planning, and leaves a running action for a higher
 * goal. Every test shares a 1 s attack animation that needs the HasTarget state. No action
 * produces that state, so attack can be planned only after Aim sets it. Goal priorities are given
 * explicitly here, not by list order.
 */
using System.Linq;
using SGoap;
using Undying;
using Undying.GameCharacter.Player;
using UnityEngine;
using Xunit;

public class CharacterAgentTests : SceneTest
{
    /// <summary>
    /// This empty component counts as both partner and player and sits on the character itself.
    /// </summary>
    private class Partner : MonoBehaviour, IPartner, IPlayer
    {
    }

    /// <summary>
    /// An empty attack target, which Aim assigns.
    /// </summary>
    private class Target : IAttackTarget
    {
    }

    private class Binder : MonoBehaviour, IDataBind<CharacterAIAgent>, IDataBind<IPartner>
    {
        public object[] Bound = new object[2];

        public void Bind(CharacterAIAgent context) => Bound[0] = context;
        public void Bind(IPartner context) => Bound[1] = context;
    }

    /// <summary>An action as the game writes them: it runs until aborted, and only its canAbortEvaluator lets it.</summary>
    private class StandStill : AIBasicAction
    {
        public override EActionStatus Perform() => EActionStatus.Running;
    }

    /// <summary>
    /// The attack action is made anew for each test, since xUnit builds one class instance per
    /// test.
    /// </summary>
    private readonly AnimationAction attack;

    public CharacterAgentTests()
    {
        attack = AddAnimation("Attack", 1f);
        attack.PreConditions = new[] { "HasTarget" };
    }

    private CharacterAIAgent AddCharacterAgent(params (string key, int priority)[] goals)
    {
        // Sit is listed as a command goal, and the Start test expects a CommandGoal instance for
        // it.
        var provider = Engine.Set(Character.AddComponent<GoalInstanceProvider>(), "attackAction", attack,
            "commandGoals", new[] { "Sit" });
        var agent = Engine.Set(Character.AddComponent<CharacterAIAgent>(), "goalInstanceProvider", provider);
        agent.Goals = goals.Select(goal => new Goal { Key = goal.key, Priority = goal.priority }).ToList();
        return agent;
    }

    /// <summary>
    /// Aim sets HasTarget, which the attack action's precondition needs, and gives the Attack goal
    /// instance its target.
    /// </summary>
    private static void Aim(CharacterAIAgent agent)
    {
        agent.States.SetState("HasTarget", 1);
        ((AttackGoal)agent.GetGoalInstance("Attack")).AttackTarget = new Target();
    }

    [Fact]
    public void StartMakesAGoalInstanceForEachGoalAndHandsOnAgentAndPartner()
    {
        var partner = Character.AddComponent<Partner>();
        var binder = Add<Binder>();
        // This is the only action for any goal: Attack lacks HasTarget, and Protect and Sit have
        // no actions, so after one frame FollowMainPlayer's instance is current.
        AddAnimation("FollowMainPlayer", 10f);
        var agent = AddCharacterAgent(("Attack", 10), ("Protect", 8), ("Sit", 6), ("FollowMainPlayer", 5));
        Frames(1);
        Assert.IsType<AttackGoal>(agent.GetGoalInstance("Attack"));
        Assert.IsType<ProtectGoal>(agent.GetGoalInstance("Protect"));
        Assert.IsType<CommandGoal>(agent.GetGoalInstance("Sit"));
        Assert.IsType<NormalGoal>(agent.GetGoalInstance("FollowMainPlayer"));
        Assert.Null(agent.GetGoalInstance("Unknown"));
        Assert.All(agent.Goals, goal => Assert.Equal(goal.Priority, agent.GetGoalInstance(goal.Key).Priority));
        Assert.Same(agent.GetGoalInstance("FollowMainPlayer"), agent.CurrentGoalInstance);
        Assert.Equal(new object[] { agent, partner }, binder.Bound);
    }

    [Fact]
    public void GoalsAreSortedFitFirstByPriorityBeforeEachPlan()
    {
        // With no cooldown on Protect, only goal order can keep Protect from being planned again.
        var protect = Engine.Set(AddAnimation("Protect", 1f), "coolDown", 0f);
        var agent = AddCharacterAgent(("Protect", 20), ("Attack", 10), ("FollowMainPlayer", 5));
        Frames(1);
        Assert.Same(protect, agent.CurrentAction);
        Aim(agent);
        Assert.True(agent.GetGoalInstance("Attack").GoalConditionFit);
        // After 1.2 s, Protect's 1 s animation has ended. Protect has priority 20 and Attack 10,
        // yet attack is expected, because goals whose condition fits are sorted first.
        Frames(12);
        Assert.Same(attack, agent.CurrentAction);
        Assert.Equal(new[] { "Attack", "Protect" }, agent.OrderedGoals.Take(2).Select(goal => goal.Key));
    }

    [Fact]
    public void AttackTargetForcesAReplanOnlyWhenTheActionCanAbortAndTheAttackIsUsable()
    {
        // Follow never completes, so only an abort can replace it.
        var follow = AddAction<StandStill>("FollowMainPlayer");
        var agent = AddCharacterAgent(("Attack", 10), ("FollowMainPlayer", 5));
        Frames(1);
        Aim(agent);
        // Without an abort evaluator, follow is expected to stay, since the agent looks for a
        // higher goal only when the running action can abort.
        Frames(2);
        Assert.Same(follow, agent.CurrentAction);
        Engine.Set(follow, "canAbortEvaluator", Add<HoldHandsFollowAbortEvaluator>());
        // A 3 s attack cooldown makes attack unusable, so follow stays for 20 frames (2 s) even
        // though it can now abort.
        attack.Cooldown.Run(3f);
        Frames(20);
        Assert.Same(follow, agent.CurrentAction);
        // By 3.5 s the cooldown is over, and the agent replans into attack.
        Frames(15);
        Assert.Same(attack, agent.CurrentAction);
        Assert.Same(agent.GetGoalInstance("Attack"), agent.CurrentGoalInstance);
    }
}
