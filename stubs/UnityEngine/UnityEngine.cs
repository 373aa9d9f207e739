// A plain stand-in for the Unity engine, the game's host: not Unity itself, only the members the
// game's scripts call, so that they build and run outside the editor. Engine plays the engine's
// part of running frames.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static void Destroy(Object obj)
        {
            // Removal is immediate here, and a destroyed GameObject's children stay in the scene;
            // Unity destroys the children too and defers destruction until after the current
            // Update loop.
            if (obj is GameObject g)
            {
                Engine.scene.Remove(g);
                g.transform.parent = null;
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
            }
        }

        // The models are blank, so a copy keeps only the name and the tag.
        public static GameObject Instantiate(GameObject original)
        {
            GameObject copy = new GameObject(original.name + "(Clone)");
            copy.tag = original.tag;
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        /// <summary>
        /// transform is not in components here, so GetComponent&lt;Transform&gt;() gives null,
        /// unlike Unity.
        /// </summary>
        public Transform transform = new Transform();
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform.gameObject = this;
            Engine.scene.Add(this);
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return null;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            Engine.Call(c, "Awake");
            Engine.Call(c, "OnEnable");
            return c;
        }

        /// <summary>
        /// Results come in creation order, which Program relies on; Unity promises no order and
        /// throws for a tag that is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.scene.FindAll(g => g.tag == tag).ToArray();
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.scene.Find(g => g.tag == tag);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        private Transform parentTransform;
        private List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            // Setting parent keeps localPosition here, so the world position moves with the
            // parent; Unity's parent setter keeps the world position instead.
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)System.Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float distance = Distance(current, target);
            if (distance <= maxDistanceDelta)
            {
                return target;
            }
            float f = maxDistanceDelta / distance;
            Vector3 d = target - current;
            return new Vector3(current.x + d.x * f, current.y + d.y * f, current.z + d.z * f);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            System.Console.WriteLine(message);
        }
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        // An int range leaves out max; an empty range gives min.
        public static int Range(int min, int max)
        {
            return max <= min ? min : random.Next(min, max);
        }
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
    }

    public static class Time
    {
        public static float deltaTime;
    }

    /// <summary>
    /// The engine's part: the scene's objects, and the frames that call each behaviour's
    /// Awake, OnEnable, Start and Update, found by name as Unity finds them.
    /// </summary>
    public static class Engine
    {
        internal static List<GameObject> scene = new List<GameObject>();

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject g in scene)
            {
                foreach (Component c in g.components)
                {
                    if (c is MonoBehaviour b)
                    {
                        behaviours.Add(b);
                    }
                }
            }
            foreach (MonoBehaviour b in behaviours)
            {
                if (!b.started && IsLive(b))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (MonoBehaviour b in behaviours)
            {
                if (IsLive(b))
                {
                    Call(b, "Update");
                }
            }
        }

        public static void Clear()
        {
            scene.Clear();
        }

        internal static void Call(Component c, string method)
        {
            c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, System.Type.EmptyTypes)?.Invoke(c, null);
        }

        private static bool IsLive(MonoBehaviour b)
        {
            return scene.Contains(b.gameObject) && b.gameObject.components.Contains(b);
        }
    }
}
