// Stand-in for the Unity engine, the host: only what this project calls. Engine plays the player
// loop for the components added to GameObjects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public override string ToString() => $"({x}, {y}, {z})";
    }

    public static class Debug
    {
        public static bool isDebugBuild { get; set; } = true;

        public static void Log(object message) => Console.WriteLine(message);

        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public enum HideFlags
    {
        HideInHierarchy
    }

    public enum KeyCode
    {
        Escape
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android
    }

    public class Object
    {
        public string name { get; set; }
        public HideFlags hideFlags { get; set; }

        /// <summary>
        /// There are no scenes to unload.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
    }

    public class MonoBehaviour : Component
    {
    }

    public sealed class GameObject : Object
    {
        public GameObject(string name)
        {
            this.name = name;
        }

        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component
        {
            var component = (T)Activator.CreateInstance(typeof(T), true);
            component.gameObject = this;
            Engine.Add(component);
            return component;
        }
    }

    public class ScriptableObject : Object
    {
    }

    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    public sealed class SerializeField : Attribute
    {
    }

    public static class Application
    {
        /// <summary>
        /// Set by a host that plays another device; isDebugBuild likewise.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

        public static string persistentDataPath => Path.Combine(Path.GetTempPath(), "persistent");

        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();

        internal static void Reset() => quitting = null;
    }

    public static class Input
    {
        public static bool GetKeyUp(KeyCode key) => Engine.ReleasedKeys.Contains(key);
    }

    public static class Resources
    {
        /// <summary>
        /// Reads the asset kept as Resources/path.json beside the program; null when there is none.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            using (var json = JsonDocument.Parse(File.ReadAllText(file)))
            {
                return (T)Read(json.RootElement, typeof(T));
            }
        }

        /// <summary>
        /// Fills lists and serialized fields by name.
        /// </summary>
        private static object Read(JsonElement json, Type type)
        {
            if (type.IsPrimitive || type == typeof(string)) return json.Deserialize(type);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in json.EnumerateArray()) list.Add(Read(item, type.GetGenericArguments()[0]));
                return list;
            }

            var value = Activator.CreateInstance(type, true);
            foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) &&
                    json.TryGetProperty(field.Name, out var property))
                {
                    field.SetValue(value, Read(property, field.FieldType));
                }
            }

            return value;
        }
    }

    /// <summary>
    /// Stand-in only: plays the engine. Awake runs when a component is added; focus, pause and
    /// frames go to the components of active GameObjects.
    /// </summary>
    public static class Engine
    {
        private static readonly List<Component> Components = new List<Component>();
        internal static KeyCode[] ReleasedKeys = new KeyCode[0];

        public static void SendFocus(bool hasFocus) => SendAll("OnApplicationFocus", hasFocus);

        public static void SendPause(bool pauseStatus) => SendAll("OnApplicationPause", pauseStatus);

        /// <summary>
        /// One frame: Update on every live component, with the given keys released in it.
        /// </summary>
        public static void Frame(params KeyCode[] releasedKeys)
        {
            ReleasedKeys = releasedKeys;
            SendAll("Update");
            ReleasedKeys = new KeyCode[0];
        }

        /// <summary>
        /// Forgets every component and quitting handler, as a fresh start of the player.
        /// </summary>
        public static void Reset()
        {
            Components.Clear();
            Application.Reset();
        }

        internal static void Add(Component component)
        {
            Components.Add(component);
            Send(component, "Awake");
        }

        private static void SendAll(string message, params object[] args)
        {
            foreach (var component in Components.Where(c => c.gameObject.activeSelf).ToArray())
            {
                Send(component, message, args);
            }
        }

        private static void Send(Component component, string message, params object[] args) =>
            component.GetType()
                .GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(component, args);
    }
}
