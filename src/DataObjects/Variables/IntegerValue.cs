/*
 * Shared integer asset whose runtime value starts at initialValue when enabled and is clamped on
 * every change, from 0 to 99999 by default.
 */
using UnityEngine;

namespace SkateSkape.DataObjects.Variables
{
    [CreateAssetMenu(fileName = "New String Value", menuName = "Variables/Integer Value")]
    public class IntegerValue : ScriptableObject
    {
        [SerializeField]
        private int initialValue;
        [SerializeField]
        private int limit = 99999;
        [SerializeField]
        private int lowerLimit = 0;

        public int Value { get; private set; }

        private void OnEnable() => Value = initialValue;
        public void ModValue(int mod) => Value = Mathf.Clamp(Value + mod, lowerLimit, limit);
        public void SetValue(int value) => Value = Mathf.Clamp(value, lowerLimit, limit);
        /// <summary>
        /// The new limit applies only to later changes; a current value above it stays until the
        /// next ModValue or SetValue.
        /// </summary>
        public void SetLimit(int value) => limit = value;
    }
}
