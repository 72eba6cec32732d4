/*
 * Turns directional input into a slide on the PhysicsObject on the same GameObject, and counts
 * turns. OnMove only hands over a direction and speed. PhysicsObject's update loop does the
 * moving, and its Movement value blocks new input until the slide ends.
 */
using UnityEngine;
using UnityEngine.InputSystem;

using SkateSkape.Components.Physics;
using SkateSkape.DataObjects.Variables;

namespace SkateSkape.Components.Movement
{
    public class ObjectMover : MonoBehaviour
    {
        public readonly Vector2 NORTH = new Vector2(0, 1);
        public readonly Vector2 EAST = new Vector2(1, 0);
        public readonly Vector2 SOUTH = new Vector2(0, -1);
        public readonly Vector2 WEST = new Vector2(-1, 0);

        [SerializeField]
        private float moveSpeed = 32;

        [SerializeField]
        private IntegerValue turnsTaken;
        [SerializeField]
        private IntegerValue turnsTakenRecord;

        private PhysicsObject physicsObject;

        private void Awake() => physicsObject = GetComponent<PhysicsObject>();

        public void OnMove(InputValue inputValue)
        {
            Vector2 movementVector = inputValue.Get<Vector2>();
            // Input is dropped while a slide is in progress, when there is no direction, or for
            // diagonals such as (1, 1), whose magnitude of about 1.41 exceeds 1.
            if (physicsObject.Movement > 0 || movementVector == Vector2.zero || movementVector.magnitude > 1)
                return;
            physicsObject.CurrentDirection = movementVector;
            physicsObject.CurrentSpeed = moveSpeed;

            turnsTaken.ModValue(1);
            if (turnsTaken.Value > turnsTakenRecord.Value)
                turnsTakenRecord.SetValue(turnsTaken.Value);
        }
    }
}
