/*
 * Shared string asset whose runtime value starts at initialValue when enabled; SetValue replaces
 * it without checks, and readers see the change at once.
 */
using UnityEngine;

namespace SkateSkape.DataObjects.Variables
{
    [CreateAssetMenu(fileName = "New String Value", menuName = "Variables/String Value")]
    public class StringValue : ScriptableObject
    {
        [SerializeField]
        protected string initialValue;

        public string Value { get; private set; }

        private void OnEnable() => Value = initialValue;
        public void SetValue(string value) => Value = value;
    }
}
