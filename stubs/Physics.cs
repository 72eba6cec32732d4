// Stand-in for the Unity engine: 2D colliders and raycasts on a grid of 1x1 boxes.
using System;

namespace UnityEngine
{
    public class Collider2D : Component { }

    /// <summary>
    /// A 1x1 box around its object's position.
    /// </summary>
    public class BoxCollider2D : Collider2D { }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public float distance { get; internal set; }

        public static implicit operator bool(RaycastHit2D hit) => hit.collider;
    }

    public static class Physics2D
    {
        /// <summary>
        /// The nearest box within distance, skipping boxes that hold the origin.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            RaycastHit2D nearest = new RaycastHit2D();
            foreach (BoxCollider2D box in Object.FindObjectsOfType<BoxCollider2D>())
            {
                Vector2 centre = box.transform.position;
                if (Math.Abs(origin.x - centre.x) <= 0.5f && Math.Abs(origin.y - centre.y) <= 0.5f)
                    continue;
                float enter = 0, exit = distance;
                if (!Slab(origin.x, direction.x, centre.x, ref enter, ref exit) || !Slab(origin.y, direction.y, centre.y, ref enter, ref exit))
                    continue;
                if (!nearest || enter < nearest.distance)
                    nearest = new RaycastHit2D { collider = box, distance = enter };
            }
            return nearest;
        }

        /// <summary>
        /// Narrows enter..exit to where the ray lies between centre - 0.5 and centre + 0.5 on one axis.
        /// </summary>
        private static bool Slab(float origin, float direction, float centre, ref float enter, ref float exit)
        {
            if (direction == 0)
                return Math.Abs(origin - centre) <= 0.5f;
            float a = (centre - 0.5f - origin) / direction, b = (centre + 0.5f - origin) / direction;
            enter = Math.Max(enter, Math.Min(a, b));
            exit = Math.Min(exit, Math.Max(a, b));
            return enter <= exit;
        }
    }
}
