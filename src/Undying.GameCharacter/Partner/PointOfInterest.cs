/*
 * Returns its inspector priority, 0 by default, and its anchor object, or its own game object when
 * no anchor is set.
 */
using UnityEngine;

namespace Undying.GameCharacter.Partner
{
    public class PointOfInterest : MonoBehaviour, IPointOfInterest
    {
        [SerializeField]
        private int priority;

        [SerializeField]
        private GameObject anchor;

        public int GetPriority()
        {
            return priority;
        }

        public GameObject GetAnchor()
        {
            return anchor != null ? anchor : gameObject;
        }
    }
}
