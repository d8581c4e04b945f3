// Stand-in for the Unity engine (UnityEngine), which can't be had here: only the members the
// project calls, plus what the host does for them (waking components, destroying objects,
// Unity's null check). It renders nothing and runs no frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static readonly List<Object> live = new List<Object>();
        private bool destroyed;

        public string name { get; set; }

        internal static void Register(Object obj)
        {
            live.Add(obj);
        }

        /// <summary>
        /// Unlike Unity, which by default skips inactive objects, this stub also returns components
        /// of inactive GameObjects, taking the first one registered.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            return live.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Destruction happens at once here; Unity delays it to the end of the current frame, so
        /// there the object still compares unequal to null until then.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj == null) return;
            (obj as GameObject)?.DestroyComponents();
            (obj as Component)?.OnHostDestroy();
            obj.destroyed = true;
            live.Remove(obj);
        }

        // Calls a message method (Awake, OnDestroy, Reset...) declared on the type or a base type,
        // private or not, as the engine does.
        internal void CallMessage(string method)
        {
            for (var type = GetType(); type != null; type = type.BaseType)
            {
                var info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public |
                    BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (info != null)
                {
                    info.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
                    return;
                }
            }
        }

        // Unity's null check: a destroyed object equals null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }
    }

    public class Component : Object
    {
        private bool awake;

        public GameObject gameObject { get; internal set; }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal void Wake()
        {
            if (awake) return;
            awake = true;
            CallMessage("Awake");
        }

        internal void OnHostDestroy()
        {
            if (awake) CallMessage("OnDestroy");
        }
    }

    public class MonoBehaviour : Component
    {
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Unlike Unity, no Awake or OnEnable is called on the new asset here.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T();
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();
        private bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            Register(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            Register(component);
            if (active) component.Wake();
            return component;
        }

        public T GetComponent<T>()
        {
            return components.Where(c => c != null).OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Activation only wakes each component once; unlike Unity, no OnEnable runs on each
        /// activation.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
            if (!active) return;
            foreach (var component in components.ToList())
            {
                if (component != null) component.Wake();
            }
        }

        /// <summary>
        /// A component without the method is skipped silently, whereas Unity's SendMessage by
        /// default logs an error when nothing receives it.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (var component in components.ToList())
            {
                component.CallMessage(methodName);
            }
        }

        internal void DestroyComponents()
        {
            foreach (var component in components.ToList())
            {
                Destroy(component);
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Console.WriteLine(format, args);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }

        public static void LogErrorFormat(Object context, string format, params object[] args)
        {
            LogError(string.Format(format, args) + " (" + context?.name + ")");
        }

        public static void LogException(Exception exception)
        {
            LogError(exception);
        }
    }

    // Kept in memory for the life of the process.
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public static string GetString(string key)
        {
            return values.TryGetValue(key, out var value) ? value : "";
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }
    }

    public static class Application
    {
        // The OS language, from the UI culture (LANG on Linux), by the neutral culture's English
        // name; Chinese by script.
        public static SystemLanguage systemLanguage
        {
            get
            {
                var culture = CultureInfo.CurrentUICulture;
                bool traditional = false;
                while (!culture.Parent.Equals(CultureInfo.InvariantCulture))
                {
                    traditional |= culture.Name.Contains("Hant");
                    culture = culture.Parent;
                }

                if (culture.Name == "zh")
                    return traditional ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                return Enum.TryParse(culture.EnglishName, out SystemLanguage language) ? language : SystemLanguage.Unknown;
            }
        }

        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
    }

    public enum SystemLanguage
    {
        Unknown,
        English,
        German,
        French,
        Spanish,
        Polish,
        Russian,
        Korean,
        ChineseSimplified,
        ChineseTraditional,
        SerboCroatian
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenu : Attribute
    {
        public string fileName;
        public string menuName;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The argument is ignored: unlike Unity, AddComponent never adds the required component
        /// here.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
        }
    }
}
