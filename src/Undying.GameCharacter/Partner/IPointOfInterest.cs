/*
 * Gives a priority number and the GameObject to use as its anchor.
 */
using UnityEngine;

namespace Undying.GameCharacter.Partner
{
    public interface IPointOfInterest
    {
        int GetPriority();
        GameObject GetAnchor();
    }
}
