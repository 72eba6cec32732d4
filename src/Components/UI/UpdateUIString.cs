/*
 * Each frame rewrites the Text on the same GameObject as prefix, shared string and suffix, so a
 * change to the string asset shows on the next frame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SkateSkape.Components.UI
{
    public class UpdateUIString : MonoBehaviour
    {
        [SerializeField]
        private string prefix;
        [SerializeField]
        private string suffix;

        [SerializeField]
        private DataObjects.Variables.StringValue value;

        private Text textField;

        private void Awake() => textField = GetComponent<Text>();
        private void Update() => textField.text = prefix + value.Value + suffix;
    }
}
