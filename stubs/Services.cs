// Stand-in for the Unity engine: time, logging, resources, saved preferences, scenes, events,
// UI text and input values.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class TextArea : Attribute
    {
        public TextArea(int minLines, int maxLines) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenu : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    public static class Time
    {
        /// <summary>
        /// Both are fixed at 0.02 here; in Unity deltaTime is the measured length of the last
        /// frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float fixedDeltaTime => 0.02f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// Draws nothing here; Unity draws the line in the Scene view for the given duration.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// Only raises quitting here, so the process keeps running; Unity's Quit closes the player.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>
        /// Reads Resources/&lt;path&gt;.txt beside the program; null where it is missing.
        /// </summary>
        public static T Load<T>(string path) where T : TextAsset, new()
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new T { name = Path.GetFileName(path), text = File.ReadAllText(file) } : null;
        }
    }

    public static class PlayerPrefs
    {
        private static string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        private static Dictionary<string, int> values;

        /// <summary>
        /// Stand-in only: the file that Save writes; setting it reads what the file holds on next use.
        /// </summary>
        public static string File
        {
            get => file;
            set
            {
                file = value;
                values = null;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key) => Values.GetValueOrDefault(key);
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void Save() => System.IO.File.WriteAllLines(file, Values.Select(p => $"{p.Key}={p.Value}"));

        private static Dictionary<string, int> Values => values ?? Load();

        internal static Dictionary<string, int> Load() => values = !System.IO.File.Exists(file) ? new Dictionary<string, int>()
            : System.IO.File.ReadAllLines(file).Select(l => l.Split('=')).Where(p => p.Length == 2).ToDictionary(p => p[0], p => int.Parse(p[1]));
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        private static string loading;
        private static Scene active;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>
        /// Stand-in only: true while a load waits for the next frame.
        /// </summary>
        public static bool Loading => loading != null;

        public static Scene GetActiveScene() => active;
        public static void LoadScene(string sceneName) => loading = sceneName;

        /// <summary>
        /// Every scene object goes, then sceneLoaded is raised for the new scene.
        /// </summary>
        internal static void FinishLoad()
        {
            if (loading == null)
                return;
            Engine.ClearScene();
            active = new Scene { name = loading };
            loading = null;
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            loading = null;
            active = new Scene();
            sceneLoaded = null;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() => listeners.ForEach(call => call());
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text { get; set; }
    }
}

namespace UnityEngine.InputSystem
{
    public class InputValue
    {
        private readonly object value;

        /// <summary>
        /// Stand-in only: Unity's input system makes it with the control's value.
        /// </summary>
        public InputValue(object value) => this.value = value;

        public T Get<T>() => (T)value;
    }
}
