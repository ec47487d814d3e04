// Stand-in for the Unity engine: the UnityEngine types the scripts use, and its frame loop (Engine.RunFrame).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour
    {
        public GameObject gameObject;

        /// <summary>
        /// Does nothing in this stub, while Unity keeps the object alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(GameObject target)
        {
        }

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(routine);
        }
    }

    public class GameObject
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        private readonly List<MonoBehaviour> components = new List<MonoBehaviour>();
        public string name;

        public GameObject()
        {
            all.Add(this);
        }

        public GameObject(string name) : this()
        {
            this.name = name;
        }

        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Engine.Call(component, "Awake");
            return component;
        }

        public static GameObject Find(string name)
        {
            return all.Find(g => g.name == name);
        }

        /// <summary>
        /// A component without the method is skipped silently here, while Unity's SendMessage logs
        /// an error by default when nothing receives it.
        /// </summary>
        public void SendMessage(string method, params object[] args)
        {
            foreach (MonoBehaviour component in components.ToArray())
                Engine.Call(component, method, args);
        }
    }

    public static class Engine
    {
        private static readonly List<(IEnumerator routine, float left)> waiting = new List<(IEnumerator, float)>();

        internal static void Call(object target, string method, params object[] args)
        {
            MethodInfo info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info != null)
                info.Invoke(target, args);
        }

        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                WaitForSeconds wait = routine.Current as WaitForSeconds;
                waiting.Add((routine, wait == null ? 0 : wait.seconds));
            }
        }

        /// <summary>
        /// Only Update is sent. Unity also calls Start once before a component's first Update,
        /// which this stub never does.
        /// </summary>
        public static void RunFrame(float seconds)
        {
            var routines = waiting.ToArray();
            waiting.Clear();
            Time.unscaledDeltaTime = seconds;
            foreach (GameObject go in GameObject.all.ToArray())
                go.SendMessage("Update");
            foreach (var (routine, left) in routines)
            {
                if (left > seconds)
                    waiting.Add((routine, left - seconds));
                else
                    Resume(routine);
            }
            Input.touches = new Touch[0];
        }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WWW : IDisposable
    {
        public readonly string text;

        /// <summary>
        /// Reads a local file at once, while Unity's WWW fetches a URL in the background.
        /// </summary>
        public WWW(string path)
        {
            text = File.ReadAllText(path);
        }

        public void Dispose()
        {
        }
    }

    public static class Application
    {
        public static readonly string streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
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
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory, while Unity saves them between runs.
        /// </summary>
        private static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue)
        {
            return ints.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }

        public static void DeleteKey(string key)
        {
            ints.Remove(key);
        }
    }

    public static class Time
    {
        public static float unscaledDeltaTime;
    }

    public enum TouchPhase
    {
        Began
    }

    public struct Vector2
    {
        public float x;
        public float y;
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        public static Touch[] touches = new Touch[0];

        public static int touchCount { get { return touches.Length; } }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        private readonly Type type;

        public AndroidJavaClass(string className)
        {
            type = Type.GetType(className, true);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            CallStatic<object>(methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public))
                if (method.Name == methodName && method.GetParameters().Length == args.Length)
                    return (T)method.Invoke(null, args);
            throw new MissingMethodException(type.FullName, methodName);
        }

        public T GetStatic<T>(string fieldName)
        {
            return (T)type.GetField(fieldName).GetValue(null);
        }
    }
}
