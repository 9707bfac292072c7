/*
 * Component base that builds the GoalInstance used for each SGoap goal.
 */
using UnityEngine;

namespace Undying
{
    public abstract class GoalInstanceProviderBase : MonoBehaviour
    {
        public abstract GoalInstance CreateGoalInstance(SGoap.Goal goal);
    }
}
