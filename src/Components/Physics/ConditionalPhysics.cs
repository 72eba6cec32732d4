/*
 * Makes an object that never moves and blocks pushes until a shared integer equals a set value. It
 * then fires its event once and can remove itself.
 */
using UnityEngine;
using UnityEngine.Events;
using SkateSkape.DataObjects.Variables;

namespace SkateSkape.Components.Physics
{
    public class ConditionalPhysics : PhysicsObject
    {
        [SerializeField]
        private IntegerValue condition;
        [SerializeField]
        private int conditionValue;

        [SerializeField]
        private bool destroyOnCondition;

        [SerializeField]
        private UnityEvent onCondition;

        private bool invoked = false;

        protected override float SetMovementDistance(Vector2 direction, float speed)
        {
            Movement = 0;

            if (condition && condition.Value == conditionValue)
            {
                if (!invoked)
                {
                    onCondition.Invoke();
                }
                invoked = true;
                if (destroyOnCondition)
                {
                    Destroy(gameObject);
                    // The returned step distance is positive, for example 0.64 for a 0.02 s fixed
                    // step at speed 32, so the pushing object takes it as its Movement and goes
                    // on.
                    return speed;
                }
            }

            return 0;
        }
    }
}
