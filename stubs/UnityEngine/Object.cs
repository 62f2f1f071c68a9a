// Stand-in for the Unity engine, written from what the game's scripts call: objects, components and
// the live scene. It is not the engine; it only lets the scripts run.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool bDestroying, bDestroyed, bKeep;

        internal virtual bool IsAlive()
        {
            return !bDestroyed;
        }

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool bAlive = !ReferenceEquals(a, null) && a.IsAlive() || !ReferenceEquals(b, null) && b.IsAlive();
            return !bAlive || ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        // Copies a GameObject with its components and their field values; the copy is live and active.
        public static Object Instantiate(Object original)
        {
            GameObject source = (GameObject)original;
            GameObject clone = new GameObject(source.name + "(Clone)");
            clone.components = source.components.Select(c => c.CloneFor(clone)).ToList();
            clone.transform = clone.GetComponent<Transform>();
            return clone;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = (GameObject)Instantiate(original);
            clone.transform.position = position;
            return clone;
        }

        // The object leaves at the end of the frame.
        public static void Destroy(Object obj)
        {
            obj.bDestroying = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            target.bKeep = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return GameObject.live.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal static List<GameObject> live = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        bool bActive = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            live.Add(this);
        }

        public Transform transform { get; internal set; }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public bool activeSelf { get { return bActive; } }
        public bool activeInHierarchy
        {
            get { return bActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public static GameObject Find(string name)
        {
            return live.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public void SetActive(bool value)
        {
            bActive = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        // For hosts: takes the object out of the live scene as a prefab, which gets no messages and
        // which Find does not see; Instantiate copies it.
        public void MakePrefab()
        {
            live.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        internal override bool IsAlive()
        {
            return gameObject.IsAlive();
        }

        internal Component CloneFor(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        public Vector3 localPosition;

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        // Setting the parent keeps the world position, as in the engine.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 vWorld = position;
                parentTransform = value;
                position = vWorld;
            }
        }

        public void Translate(Vector3 translation)
        {
            position += translation;
        }
    }

    public class MonoBehaviour : Component
    {
        // Finds a message by name, private or inherited, as the engine does; what it throws is
        // written out and the frame goes on.
        internal void Message(string methodName, params object[] args)
        {
            BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(methodName, flags);
                if (method != null)
                {
                    try
                    {
                        method.Invoke(this, method.GetParameters().Length == 0 ? null : args);
                    }
                    catch (TargetInvocationException e)
                    {
                        Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " (" + GetType().Name + "." + methodName + ")");
                    }
                    return;
                }
            }
        }
    }
}
