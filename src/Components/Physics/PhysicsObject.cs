/*
 * Moves an object along a grid in straight slides. FixedUpdate asks SetMovementDistance how far
 * the object may go, and while the way is clear the answer is 1, set again on every step, so the
 * slide lasts until something is in the way. Update spends that distance frame by frame. When it
 * runs out, the speed is cleared and the position is rounded to whole units. Pushes pass on to any
 * PhysicsObject that is hit.
 */
using UnityEngine;
using UnityEngine.Events;

namespace SkateSkape.Components.Physics
{
    public class PhysicsObject : MonoBehaviour
    {
        [SerializeField]
        protected UnityEvent onCollide;

        /// <summary>
        /// Keeps onCollide from firing on every fixed step while the same object stays in front.
        /// </summary>
        private PhysicsObject lastCollided;

        public float Movement { get; protected set; }
        public Vector2 CurrentDirection { get; set; }
        public float CurrentSpeed { get; set; }
        
        private void Update()
        {
            if (Movement > 0)
            {
                float moveSpeed = Mathf.Min(Time.deltaTime * CurrentSpeed, Movement);
                this.transform.Translate(CurrentDirection * moveSpeed);
                Movement -= moveSpeed;
            }
        }

        private void FixedUpdate()
        {
            if (CurrentDirection != Vector2.zero && CurrentDirection.magnitude <= 1 && CurrentSpeed > 0)
                Movement = SetMovementDistance(CurrentDirection, Time.fixedDeltaTime * CurrentSpeed);

            if (Movement <= 0)
            {
                Movement = 0;
                CurrentSpeed = 0;
                this.transform.position = Vector3Int.RoundToInt(this.transform.position);
            }
        }

        protected RaycastHit2D Ray(Vector2 position, Vector2 direction, float distance, bool colourset = true)
        {
            Color successColor = colourset ? Color.green : Color.blue;
            Color hitColor = colourset ? Color.red : Color.yellow;

            RaycastHit2D hit = Physics2D.Raycast(position, direction, distance);

            // The line is as long as direction, not distance, and lasts 2 seconds; red or yellow
            // marks a hit.
            Debug.DrawLine(position, position + direction, hit.collider ? hitColor : successColor, 2);

            return hit;
        }

        protected virtual float SetMovementDistance(Vector2 direction, float speed)
        {
            RaycastHit2D result = Ray(transform.position, direction, 1);
            if (result)
            {
                // Stops half a unit short of what was hit: a hit at 0.8 leaves 0.3, and a hit
                // closer than 0.5 leaves 0.
                Movement = Mathf.Max(result.distance - 0.5f, 0);

                PhysicsObject physicsObject = result.collider.gameObject.GetComponent<PhysicsObject>();
                if (physicsObject)
                {
                    if (lastCollided != physicsObject)
                    {
                        physicsObject.onCollide.Invoke();
                    }
                    lastCollided = physicsObject;
                    physicsObject.CurrentDirection = CurrentDirection;
                    physicsObject.CurrentSpeed = CurrentSpeed;
                    // The hit object is first given this object's direction and speed. If it can
                    // move, this object takes its distance, so pushing something movable carries
                    // on.
                    float otherMove = physicsObject.SetMovementDistance(direction, speed);
                    if (otherMove > 0)
                        Movement = otherMove;
                }

                return Movement;
            }
            return 1;
        }
    }
}
