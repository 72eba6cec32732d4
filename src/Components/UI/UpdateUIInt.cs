/*
 * Each frame rewrites the Text on the same GameObject as prefix, shared integer and suffix, so a
 * value of 5 with prefix "Turns: " shows "Turns: 5".
 */
using UnityEngine;
using UnityEngine.UI;

namespace SkateSkape.Components.UI
{
    public class UpdateUIInt : MonoBehaviour
    {
        [SerializeField]
        private string prefix;
        [SerializeField]
        private string suffix;

        [SerializeField]
        private DataObjects.Variables.IntegerValue value;

        private Text textField;

        private void Awake() => textField = GetComponent<Text>();
        private void Update() => textField.text = $"{prefix}{value.Value}{suffix}";
    }

}
