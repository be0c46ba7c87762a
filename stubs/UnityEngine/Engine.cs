// A plain stand-in for the Unity engine's player loop and scene loading, not the engine: the host
// registers a builder for each scene and runs the frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> destroyed = new List<GameObject>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // One frame: Start on each component not yet started, Update on every active component, then
        // LateUpdate on every one, then the frame's destroys.
        public static void Frame()
        {
            Input.NextFrame();
            List<MonoBehaviour> behaviours = Behaviours(GameObject.scene);
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.gameObject.activeInHierarchy && started.Add(behaviour)) Call(behaviour, "Start");
            }
            foreach (string method in new[] { "Update", "LateUpdate" })
            {
                foreach (MonoBehaviour behaviour in behaviours)
                {
                    if (behaviour.gameObject.activeInHierarchy) Call(behaviour, method);
                }
            }
            foreach (GameObject obj in destroyed)
            {
                obj.transform.parent = null;
                Remove(obj.transform);
            }
            destroyed.Clear();
        }

        // Awake on every active component of these objects: a scene once it is built, or an
        // instantiated copy at once.
        internal static void Awake(IEnumerable<GameObject> objects)
        {
            foreach (MonoBehaviour behaviour in Behaviours(objects.Where(o => o.activeInHierarchy)))
            {
                Call(behaviour, "Awake");
            }
        }

        internal static void Clear()
        {
            GameObject.scene.Clear();
            destroyed.Clear();
            started.Clear();
        }

        static List<MonoBehaviour> Behaviours(IEnumerable<GameObject> objects)
        {
            return objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
        }

        static void Remove(Transform transform)
        {
            GameObject.scene.Remove(transform.gameObject);
            foreach (Transform child in transform.children) Remove(child);
        }

        static void Call(MonoBehaviour behaviour, string name)
        {
            (Type, string) key = (behaviour.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                methods[key] = method = key.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        // Registered by the host: what builds each scene, by name.
        public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static Scene active;

        public static Scene GetActiveScene()
        {
            return active;
        }

        // Every object of the scene goes, and the scene of that name is built, then awoken.
        public static void LoadScene(string sceneName)
        {
            if (!builders.TryGetValue(sceneName, out Action build))
            {
                Console.Error.WriteLine("Scene '" + sceneName + "' couldn't be loaded: no scene of that name is in the build.");
                return;
            }
            Engine.Clear();
            build();
            active.name = sceneName;
            Engine.Awake(GameObject.scene);
        }
    }
}
