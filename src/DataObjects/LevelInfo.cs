/*
 * Asset holding a level's display name and help text, read only through properties; the help field
 * gets a 20-line box in the Inspector.
 */
using UnityEngine;

namespace SkateSkape.DataObjects
{
    [CreateAssetMenu()]
    public class LevelInfo : ScriptableObject
    {
        [SerializeField]
        private string levelName;
        public string LevelName { get => levelName; }

        [TextArea(20,20)]
        [SerializeField]
        private string helpText;
        public string HelpText { get => helpText; }

    }

}
