/*
 * Stops half a unit before any collider, without calling onCollide or pushing what it hits; a
 * clear path returns 1.
 */
using UnityEngine;

namespace SkateSkape.Components.Physics
{
    public class RockPhysics : PhysicsObject
    {
        protected override float SetMovementDistance(Vector2 direction, float speed)
        {
            RaycastHit2D result = Ray(transform.position, direction, 1);
            if (result)
            {
                Movement = Mathf.Max(result.distance - 0.5f, 0);

                return Movement;
            }
            return 1;
        }
    }
}
