// A plain stand-in for the Unity engine, not the engine: its objects, components and hierarchy, with
// only the members that the scripts in src/ call and the few that a host needs to build a scene.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        // A copy of original's object with its children and components, at the root. A field of a
        // copied component that points into the original's hierarchy points into the copy.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var copies = new Dictionary<Object, Object>();
            Object source = original;
            GameObject copy = Copy((source as GameObject ?? ((Component)source).gameObject).transform, null, copies);
            foreach (Component clone in copies.Values.OfType<Component>())
            {
                for (Type type = clone.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(clone) is Object value && copies.TryGetValue(value, out Object mapped))
                        {
                            field.SetValue(clone, mapped);
                        }
                    }
                }
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Awake(copies.Values.OfType<GameObject>());
            return (T)copies[original];
        }

        static GameObject Copy(Transform source, Transform parent, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(source.name);
            copy.SetActive(parent == null || source.gameObject.activeSelf);
            copy.transform.parent = parent;
            copy.transform.position = source.position;
            copy.transform.rotation = source.rotation;
            copies[source.gameObject] = copy;
            copies[source] = copy.transform;
            foreach (Component component in source.gameObject.components)
            {
                if (component is Transform) continue;
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
                copies[component] = clone;
            }
            foreach (Transform child in source.children)
            {
                Copy(child, copy.transform, copies);
            }
            return copy;
        }

        // The object and its children are gone at the end of the frame.
        public static void Destroy(GameObject obj)
        {
            Engine.destroyed.Add(obj);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        public static void print(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class GameObject : Object
    {
        // Every object of the scene, in the order they were made.
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        public Transform transform { get; }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in components)
            {
                if (component is T found) return found;
            }
            return null;
        }

        // An active object of the scene with that name, or null.
        public static GameObject Find(string name)
        {
            return scene.Find(o => o.name == name && o.activeInHierarchy);
        }
    }

    // Children need not move with their parent: each position is the object's own.
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 position;
        public Quaternion rotation;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform FindChild(string name)
        {
            return children.Find(child => child.name == name);
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }
}
