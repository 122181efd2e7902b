//Stand-in for the Unity engine: the loaded scene, the frame that the host runs, time, input, quitting, resources and saved settings
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        //The objects of the loaded scene
        public static List<GameObject> objects = new List<GameObject>();
        //The scenes that the host builds, by name
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string sceneName;
        internal static string nextScene;
        internal static List<(MonoBehaviour, IEnumerator)> routines = new List<(MonoBehaviour, IEnumerator)>();
        static float fixedTime;
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        //Build a scene in place of the one loaded
        public static void Load(string name)
        {
            objects.Clear();
            routines.Clear();
            nextScene = null;
            sceneName = name;
            scenes[name]();
        }

        //Call a script's method by name, if it has one. An exception is printed and the game goes on
        public static void Call(MonoBehaviour behaviour, string method, params object[] args)
        {
            (Type, string) key = (behaviour.GetType(), method);
            if (!methods.TryGetValue(key, out MethodInfo info))
            {
                methods[key] = info = key.Item1.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            try
            {
                info?.Invoke(behaviour, args);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.InnerException ?? e);
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.ToArray().SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();
        }

        static void Send(string method)
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour && behaviour.started)
                {
                    Call(behaviour, method);
                }
            }
        }

        //One frame, in Unity's order
        public static void Frame()
        {
            // Every frame lasts a fixed 0.02 s before scaling, where Unity measures the real frame
            // time.
            Time.deltaTime = 0.02f * Time.timeScale;
            //Start each behaviour before its first frame, also those that another Start creates
            List<MonoBehaviour> fresh;
            while ((fresh = Behaviours().FindAll(b => !b.started)).Count > 0)
            {
                foreach (MonoBehaviour behaviour in fresh)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            //Fixed steps of 0.02 s for the game time passed, each moving the rigidbodies after FixedUpdate
            for (fixedTime += Time.deltaTime; fixedTime > 0.0199f; fixedTime -= 0.02f)
            {
                Send("FixedUpdate");
                foreach (Rigidbody2D body in objects.ToArray().SelectMany(o => o.GetComponents<Rigidbody2D>()))
                {
                    body.Step(0.02f);
                }
            }
            Send("Update");
            //Coroutines go on after their yield
            foreach ((MonoBehaviour, IEnumerator) routine in routines.ToArray())
            {
                if (!routine.Item1 || !routine.Item2.MoveNext())
                {
                    routines.Remove(routine);
                }
            }
            if (nextScene != null)
            {
                Load(nextScene);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1f;
    }

    public static class Input
    {
        //What the host holds, and what goes down or up in this frame
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static HashSet<string> buttonsDown = new HashSet<string>();
        public static HashSet<string> buttonsUp = new HashSet<string>();
        public static HashSet<string> keys = new HashSet<string>();
        public static HashSet<int> mouseButtonsUp = new HashSet<int>();

        public static float GetAxis(string axisName)
        {
            // An axis never set gives 0 here, where Unity throws for an axis that is not set up.
            return axes.GetValueOrDefault(axisName);
        }

        public static bool GetButtonDown(string buttonName)
        {
            return buttonsDown.Contains(buttonName);
        }

        public static bool GetButtonUp(string buttonName)
        {
            return buttonsUp.Contains(buttonName);
        }

        public static bool GetKey(string name)
        {
            // An unknown key name gives false here, where Unity throws.
            return keys.Contains(name);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return mouseButtonsUp.Contains(button);
        }
    }

    public static class Application
    {
        //The host ends its loop
        public static event Action quitting;

        public static void Quit()
        {
            quitting?.Invoke();
        }
    }

    public static class Resources
    {
        static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        //Keep a prefab under its name, out of the loaded scene
        public static void Add(GameObject prefab)
        {
            prefabs[prefab.name] = prefab;
            Engine.objects.Remove(prefab);
        }

        public static Object Load(string path)
        {
            return prefabs.GetValueOrDefault(path);
        }
    }

    public static class PlayerPrefs
    {
        //The key=value file that carries the values over to the next start
        public static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".psi-prefs");
        static string loadedPath;
        static Dictionary<string, float> values;

        static Dictionary<string, float> Values()
        {
            if (loadedPath != path)
            {
                loadedPath = path;
                values = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(kv => kv[0], kv => float.Parse(kv[1], CultureInfo.InvariantCulture)) : new Dictionary<string, float>();
            }
            return values;
        }

        //defaultValue for a key never set
        public static float GetFloat(string key, float defaultValue)
        {
            return Values().GetValueOrDefault(key, defaultValue);
        }

        public static void SetFloat(string key, float value)
        {
            if (!Values().TryGetValue(key, out float old) || old != value)
            {
                values[key] = value;
                File.WriteAllLines(path, values.Select(kv => kv.Key + "=" + kv.Value.ToString("R", CultureInfo.InvariantCulture)));
            }
        }
    }
}
