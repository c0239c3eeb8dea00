// Stand-in for the Unity engine: only the members that src/ and the start call, and the engine's
// player loop, which loads levels and calls the scripts' Awake, Start and Update as Unity does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// Only null tests false here; in Unity a destroyed object also tests false.
        /// </summary>
        public static implicit operator bool(Object exists)
        {
            return exists != null;
        }

        public static Object Instantiate(Object original)
        {
            GameObject source = (GameObject)original;
            GameObject copy = new GameObject(source.name + "(Clone)");
            copy.components.Clear();
            foreach (Component component in source.components)
            {
                // A clone keeps its script's awoken and started flags, so a copy of an awoken
                // script gets no Awake or Start, unlike Unity, which wakes and starts every new
                // copy.
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            copy.SetActive(source.activeSelf);
            PlayerLoop.Wake(copy);
            return copy;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }

        public static void DestroyImmediate(Object obj)
        {
            PlayerLoop.Destroy((GameObject)obj);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            AddComponent<Transform>();
            PlayerLoop.objects.Add(this);
        }

        public bool activeSelf { get; private set; }

        public Transform transform
        {
            get { return GetComponent<Transform>(); }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            if (component is Transform)
            {
                components.Remove(transform);
            }
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Only the flag changes here; Awake waits for the next WakeAll, whereas Unity wakes an
        /// object as soon as it is activated.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        /// <summary>
        /// Inactive objects are found too, unlike Unity's Find, which returns only active ones.
        /// </summary>
        public static GameObject Find(string name)
        {
            return PlayerLoop.objects.Find(o => o.name == name);
        }

        /// <summary>
        /// A method that no component has is skipped silently, where Unity's default SendMessage
        /// reports an error.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (Component component in components)
            {
                PlayerLoop.Call(component, methodName);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;
    }

    public class Transform : Component
    {
        public Vector3 position;

        /// <summary>
        /// The same as position here, since the stub has no parents; in Unity localPosition is
        /// relative to the parent.
        /// </summary>
        public Vector3 localPosition
        {
            get { return position; }
            set { position = value; }
        }
    }

    public class RectTransform : Transform
    {
    }

    public class SpriteRenderer : Component
    {
        public bool enabled = true;
        /// <summary>
        /// Starts as all zeros here; Unity's SpriteRenderer starts white.
        /// </summary>
        public Color color;
    }

    public class AudioSource : Component
    {
        public bool mute;
    }

    public class Sprite : Object
    {
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            a = 1;
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    /// <summary>
    /// Saved to a file in the working folder, so that the next launch reads them.
    /// </summary>
    public static class PlayerPrefs
    {
        const string path = "PlayerPrefs.txt";

        public static int GetInt(string key)
        {
            int value;
            return Read().TryGetValue(key, out value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> prefs = Read();
            prefs[key] = value;
            File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
        }

        static Dictionary<string, int> Read()
        {
            Dictionary<string, int> prefs = new Dictionary<string, int>();
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    int at = line.LastIndexOf('=');
                    prefs[line.Substring(0, at)] = int.Parse(line.Substring(at + 1));
                }
            }
            return prefs;
        }
    }

    public static class Application
    {
        public static int loadedLevel { get; private set; }

        /// <summary>
        /// Destroys every object not kept by DontDestroyOnLoad, makes the level's objects and wakes them.
        /// </summary>
        public static void LoadLevel(int index)
        {
            loadedLevel = index;
            PlayerLoop.objects.FindAll(o => !o.kept).ForEach(PlayerLoop.Destroy);
            PlayerLoop.levels[index]();
            PlayerLoop.WakeAll();
        }
    }

    /// <summary>
    /// The engine's player loop: the objects of the loaded level, the levels the start registers,
    /// and the lifecycle methods, found by name as Unity finds them.
    /// </summary>
    public static class PlayerLoop
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly List<Action> levels = new List<Action>();

        /// <summary>
        /// Awake for objects set active since, Start once before a script's first Update, then Update.
        /// </summary>
        public static void Frame()
        {
            WakeAll();
            foreach (MonoBehaviour script in ActiveScripts())
            {
                if (!script.started)
                {
                    script.started = true;
                    Call(script, "Start");
                }
            }
            foreach (MonoBehaviour script in ActiveScripts())
            {
                if (script.started)
                {
                    Call(script, "Update");
                }
            }
        }

        internal static void WakeAll()
        {
            foreach (GameObject o in objects.ToArray())
            {
                Wake(o);
            }
        }

        internal static void Wake(GameObject o)
        {
            if (!o.activeSelf)
            {
                return;
            }
            foreach (MonoBehaviour script in o.components.OfType<MonoBehaviour>())
            {
                if (!script.awoken)
                {
                    script.awoken = true;
                    Call(script, "Awake");
                }
            }
        }

        /// <summary>
        /// The object leaves the level, and its scripts that were awoken get OnDestroy.
        /// </summary>
        internal static void Destroy(GameObject o)
        {
            objects.Remove(o);
            foreach (MonoBehaviour script in o.components.OfType<MonoBehaviour>().Where(s => s.awoken))
            {
                Call(script, "OnDestroy");
            }
        }

        static List<MonoBehaviour> ActiveScripts()
        {
            return objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        internal static void Call(Component component, string methodName)
        {
            MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
            {
                method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }
    }
}
