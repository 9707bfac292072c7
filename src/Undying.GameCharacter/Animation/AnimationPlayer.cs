/*
 * Times an animation. Play stores the cancellation token and sets the end to now plus duration.
 * Playing stays true until Time.time reaches that end or the token is cancelled. Stop zeros the
 * end.
 */
using System.Threading;
using Undying.GameCharacter.Player;
using UnityEngine;

namespace Undying
{
    public class AnimationPlayer : MonoBehaviour
    {
        [SerializeField]
        private float duration = 1f;

        private float _endTime;
        private CancellationToken _cancellationToken;

        public bool Playing => Time.time < _endTime && !_cancellationToken.IsCancellationRequested;

        public void Play(CancellationToken cancellationToken, IPlayer player)
        {
            _cancellationToken = cancellationToken;
            _endTime = Time.time + duration;
        }

        public void Stop()
        {
            _endTime = 0f;
        }
    }
}
