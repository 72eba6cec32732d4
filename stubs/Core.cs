// Stand-in for the Unity engine: objects, components, assets and the frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal bool destroyed;

        public string name { get; set; }

        /// <summary>
        /// False when null or destroyed, as in Unity.
        /// </summary>
        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) => original.Clone(position);
        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj) => Engine.destroying.Add(obj);
        public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() => Engine.Components.OfType<T>().ToArray();

        /// <summary>
        /// Stand-in only: fills serialized fields by name, as Unity does when it loads an asset.
        /// </summary>
        public void Fill(params (string name, object value)[] fields)
        {
            foreach (var (field, value) in fields)
                Fields(GetType()).First(f => f.Name == field).SetValue(this, value);
            foreach (var f in Fields(GetType()).Where(f => f.FieldType == typeof(Events.UnityEvent) && f.GetValue(this) == null))
                f.SetValue(this, new Events.UnityEvent());
        }

        /// <summary>
        /// Calls a message such as Awake or Update by name, private and inherited ones included.
        /// </summary>
        internal void Send(string message)
        {
            for (Type t = GetType(); t != null; t = t.BaseType)
            {
                MethodInfo method = t.GetMethod(message, Members, Type.EmptyTypes);
                if (method != null)
                {
                    method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
                    return;
                }
            }
        }

        internal Object Copy() => (Object)MemberwiseClone();

        private static IEnumerable<FieldInfo> Fields(Type type) =>
            type == null ? Enumerable.Empty<FieldInfo>() : type.GetFields(Members).Concat(Fields(type.BaseType));
    }

    public class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();

        public Transform transform { get; }
        internal bool InScene { get; }
        internal IEnumerable<Component> Components => components;

        public GameObject(string name) : this(name, true) { }

        private GameObject(string name, bool inScene)
        {
            this.name = name;
            InScene = inScene;
            transform = new Transform { gameObject = this };
            if (inScene)
                Engine.objects.Add(this);
        }

        /// <summary>
        /// Stand-in only: a prefab, an asset outside the scene that is never updated, hit or removed.
        /// </summary>
        public static GameObject Prefab(string name) => new GameObject(name, false);

        /// <summary>
        /// The fields are filled before Awake, which runs at once for an object in the scene.
        /// </summary>
        public T AddComponent<T>(params (string name, object value)[] fields) where T : Component, new()
        {
            T component = new T { gameObject = this };
            component.Fill(fields);
            components.Add(component);
            if (InScene)
                component.Send("Awake");
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        internal GameObject Clone(Vector3 position)
        {
            GameObject copy = new GameObject(name);
            copy.transform.position = position;
            foreach (Component component in components)
            {
                Component clone = (Component)component.Copy();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            foreach (Component clone in copy.components)
                clone.Send("Awake");
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component { }

    public class Transform : Component
    {
        public Vector3 position { get; set; }

        public void Translate(Vector3 translation) => position += translation;
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// OnEnable runs once the given serialized fields are filled, as when Unity loads the asset.
        /// </summary>
        public static T CreateInstance<T>(params (string name, object value)[] fields) where T : ScriptableObject, new()
        {
            T asset = new T { name = typeof(T).Name };
            asset.Fill(fields);
            asset.Send("OnEnable");
            return asset;
        }
    }

    /// <summary>
    /// Stand-in only: the engine's own loop, which the host drives a frame at a time.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroying = new List<Object>();

        /// <summary>
        /// Like Unity's Script Execution Order: listed types run first, in this order.
        /// </summary>
        public static readonly List<Type> ExecutionOrder = new List<Type>();

        internal static IEnumerable<Component> Components => objects.SelectMany(o => o.Components);

        /// <summary>
        /// Finishes a pending scene load, runs FixedUpdate and Update, then removes what was destroyed.
        /// </summary>
        public static void Frame()
        {
            SceneManager.FinishLoad();
            List<Component> running = Components.OrderBy(c => (uint)ExecutionOrder.IndexOf(c.GetType())).ToList();
            running.ForEach(c => c.Send("FixedUpdate"));
            running.ForEach(c => c.Send("Update"));
            destroying.ForEach(Remove);
            destroying.Clear();
        }

        /// <summary>
        /// Starts the engine afresh: no scene, no order, no listeners, the stored PlayerPrefs.
        /// </summary>
        public static void Reset()
        {
            ClearScene();
            destroying.Clear();
            ExecutionOrder.Clear();
            SceneManager.Reset();
            PlayerPrefs.Load();
        }

        internal static void ClearScene() => objects.ToList().ForEach(Remove);

        private static void Remove(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject gameObject)
            {
                objects.Remove(gameObject);
                foreach (Component component in gameObject.Components)
                    component.destroyed = true;
            }
        }
    }
}
