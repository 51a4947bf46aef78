// Stand-in for the Unity engine: objects, components and transforms, with only the members that
// src/ and example/ call.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Base of everything the engine owns.
    /// </summary>
    public class Object
    {
        public string name;

        /// <summary>
        /// Clones the whole hierarchy at the position; the rotation stands for identity only.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            return Engine.Clone(original, position);
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            Engine.Destroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            Engine.kept.Add((GameObject)target);
        }
    }

    /// <summary>
    /// An object of the scene, or of a prefab when the host made it with Engine.Prefab.
    /// </summary>
    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform = new Transform();
        internal readonly List<Component> components = new List<Component>();
        internal bool asset;
        internal bool destroyed;

        public GameObject(string name)
        {
            this.name = name;
            transform.gameObject = this;
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Engine.Attach(this, component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Looks on this object first, then depth first through its children.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
            {
                if (found != null)
                {
                    break;
                }
                found = child.gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.objects.FirstOrDefault(go => go.tag == tag);
        }
    }

    /// <summary>
    /// Anything attached to a GameObject.
    /// </summary>
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public string tag => gameObject.tag;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        internal Component Copy()
        {
            return (Component)MemberwiseClone();
        }
    }

    /// <summary>
    /// A script: the engine calls its Awake, Start, Update and other messages by name.
    /// </summary>
    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    /// <summary>
    /// World position, rotation as Euler angles, scale, and the hierarchy. Children keep their
    /// world position when parented and move with their parent.
    /// </summary>
    public class Transform : Component
    {
        private Vector3 worldPosition;
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 eulerAngles;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        public Vector3 position
        {
            get => worldPosition;
            set => Move(value - worldPosition);
        }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                if (value != null && value.gameObject.asset)
                {
                    Engine.MakeAsset(gameObject);
                }
            }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// Turns the forward axis (+z) towards the target.
        /// </summary>
        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            float flat = System.MathF.Sqrt(d.x * d.x + d.z * d.z);
            eulerAngles = new Vector3(-Mathf.Atan2(d.y, flat) * Mathf.Rad2Deg, Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0f);
        }

        private void Move(Vector3 delta)
        {
            worldPosition = worldPosition + delta;
            foreach (Transform child in children)
            {
                child.Move(delta);
            }
        }
    }
}
