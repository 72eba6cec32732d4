/*
 * Removes the object on the first movement query and returns a full unit, so whatever reaches it
 * keeps going.
 */
using UnityEngine;
using UnityEngine.Events;

namespace SkateSkape.Components.Physics
{
    public class PickupPhysics : PhysicsObject
    {
        protected override float SetMovementDistance(Vector2 direction, float speed)
        {
            Destroy(this.gameObject);
            return 1;
        }
    }
}
