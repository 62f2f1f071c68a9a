// Stand-in for the Unity engine's clock, keyboard, log, random numbers and scene loading, and the
// frame loop that a host (the example or the tests) drives with Application.PlayFrame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { None, Space, UpArrow, DownArrow, RightArrow, LeftArrow, A, D, S, W }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
    }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>();
        static HashSet<KeyCode> heldBefore = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return held.Contains(key) && !heldBefore.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return !held.Contains(key) && heldBefore.Contains(key);
        }

        internal static void Hold(params KeyCode[] keys)
        {
            heldBefore = held;
            held = new HashSet<KeyCode>(keys);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        // The integer Range excludes max, as in the engine.
        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }
    }

    public static class Application
    {
        static int nPendingLevel = -1;
        static float fPhysicsTime;
        static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        // For hosts: the scenes in build order, each a builder that makes its objects.
        public static List<Action> sceneBuilders = new List<Action>();
        public static int loadedLevel { get; private set; }

        // The scene loads at the end of the frame.
        public static void LoadLevel(int index)
        {
            nPendingLevel = index;
        }

        // For hosts: ends the play; every object leaves, kept ones too, and the keys are released.
        public static void Quit()
        {
            RemoveObjects(g => true);
            started.Clear();
            touching.Clear();
            nPendingLevel = -1;
            fPhysicsTime = 0;
            Input.Hold();
        }

        // For hosts: one frame with these keys held: Start, trigger messages at each physics step of
        // Time.fixedDeltaTime that the frame completes (a short frame may have none), Update, then the
        // end of the frame.
        public static void PlayFrame(float deltaTime, params KeyCode[] keys)
        {
            Time.deltaTime = deltaTime;
            Input.Hold(keys);

            // Objects made by a Start start in the same frame.
            MonoBehaviour[] newBehaviours;
            while ((newBehaviours = Object.FindObjectsOfType<MonoBehaviour>().Where(b => !started.Contains(b)).ToArray()).Length > 0)
            {
                foreach (MonoBehaviour behaviour in newBehaviours)
                {
                    started.Add(behaviour);
                    behaviour.Message("Start");
                }
            }

            for (fPhysicsTime += deltaTime; fPhysicsTime >= Time.fixedDeltaTime; fPhysicsTime -= Time.fixedDeltaTime)
            {
                // Two colliders overlap when their objects are at most the sum of their radii apart; a
                // pair sends messages when one is a trigger and one of the objects has a Rigidbody.
                Collider[] colliders = Object.FindObjectsOfType<Collider>();
                HashSet<(Collider, Collider)> nowTouching = new HashSet<(Collider, Collider)>();
                for (int i = 0; i < colliders.Length; i++)
                {
                    for (int j = i + 1; j < colliders.Length; j++)
                    {
                        Collider a = colliders[i], b = colliders[j];
                        if ((a.isTrigger || b.isTrigger) && (a.rigidbody != null || b.rigidbody != null) && a.gameObject != b.gameObject
                            && (a.transform.position - b.transform.position).magnitude <= a.radius + b.radius)
                            nowTouching.Add((a, b));
                    }
                }
                foreach ((Collider a, Collider b) in nowTouching)
                    SendTrigger(touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter", a, b);
                foreach ((Collider a, Collider b) in touching.Except(nowTouching))
                    SendTrigger("OnTriggerExit", a, b);
                touching = nowTouching;
            }

            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>().Where(b => started.Contains(b)))
                behaviour.Message("Update");

            RemoveObjects(g => g.bDestroying);
            if (nPendingLevel >= 0)
            {
                loadedLevel = nPendingLevel;
                nPendingLevel = -1;
                RemoveObjects(g => !g.bKeep);
                Console.WriteLine("Scene " + loadedLevel + " loads");
                sceneBuilders[loadedLevel]();
            }
        }

        static void SendTrigger(string methodName, Collider a, Collider b)
        {
            foreach ((GameObject target, Collider other) in new[] { (a.gameObject, b), (b.gameObject, a) })
            {
                if (target != null && target.activeInHierarchy)
                {
                    foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().ToArray())
                        behaviour.Message(methodName, other);
                }
            }
        }

        static void RemoveObjects(Func<GameObject, bool> leaves)
        {
            foreach (GameObject obj in GameObject.live)
                obj.bDestroyed = leaves(obj);
            GameObject.live.RemoveAll(g => g.bDestroyed);
        }
    }
}
