/*
 * Plays an animation through AnimationPlayer and stays Running until playback ends. Any playback
 * still going is stopped on completion or failure, and the action can always be aborted.
 */
using System.Threading;
using SGoap;
using Undying;
using Undying.GameCharacter.Player;
using UnityAtoms.BaseAtoms;
using UnityEngine;

public class AnimationAction : AIBasicAction, IDataBind<IPartner>, IDataBind<ObstacleAvoidanceAgent>
{
    [SerializeField]
    private AnimationPlayer animationPlayer;

    [SerializeField]
    private float coolDown = 1f;

    private IPartner partner;
    private ObstacleAvoidanceAgent avoidanceAgent;
    public override float CooldownTime => coolDown;


    public void Bind(IPartner context)
    {
        partner = context;
    }

    public void Bind(ObstacleAvoidanceAgent context)
    {
        avoidanceAgent = context;
    }


    public override bool CanAbort()
    {
        return true;
    }

    /// <summary>
    /// This overrides the base without calling it, so the cooldown is not checked here. The bound
    /// partner is cast to IPlayer, and the cast throws if the partner is not one.
    /// </summary>
    public override bool PrePerform()
    {
        animationPlayer.Play(CancellationToken.None, (IPlayer)partner);
        return true;
    }

    public override EActionStatus Perform()
    {
        if (!animationPlayer.Playing)
        {
            return EActionStatus.Complete;
        }

        return EActionStatus.Running;
    }

    public override bool PostPerform()
    {
        if (animationPlayer.Playing)
        {
            animationPlayer.Stop();
        }

        // The base call starts the coolDown timer, so a finished animation blocks a new run for
        // that long.
        return base.PostPerform();
    }

    /// <summary>
    /// Stops a still-playing animation but does not start the cooldown.
    /// </summary>
    public override void OnFailed()
    {
        if (animationPlayer.Playing)
        {
            animationPlayer.Stop();
        }
    }
}
