// Stand-in for the Unity engine: the host's side of it. The host registers scenes and runs frames;
// this class keeps the live objects, sends messages by name, checks trigger spheres, and carries
// out destroys and scene loads at the end of a frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// What the engine does between the host and the scripts.
    /// </summary>
    public static class Engine
    {
        /// <summary>
        /// Every live object of the loaded scene and of those kept across loads.
        /// </summary>
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static string scene;
        internal static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly List<(Object target, float seconds)> doomed = new List<(Object, float)>();
        private static List<(Collider, Collider)> touching = new List<(Collider, Collider)>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static string pendingScene;
        private static bool inFrame;
        private static bool building;

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>
        /// An object that stays out of every scene, as a prefab asset does; Instantiate brings
        /// copies of it to life.
        /// </summary>
        public static GameObject Prefab(string name)
        {
            GameObject prefab = new GameObject(name);
            MakeAsset(prefab);
            return prefab;
        }

        /// <summary>
        /// One frame: Start where it is due, trigger messages, Update, the Animators, then the
        /// destroys and the scene load that the frame asked for.
        /// </summary>
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            inFrame = true;
            Input.BeginFrame();
            List<MonoBehaviour> scripts = objects.SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour script in scripts.Where(s => !s.started))
            {
                script.started = true;
                Send(script, "Start");
            }
            CheckTriggers();
            foreach (MonoBehaviour script in scripts)
            {
                Send(script, "Update");
            }
            foreach (Animator animator in objects.SelectMany(go => go.components.OfType<Animator>()).ToList())
            {
                animator.Tick(deltaTime);
            }
            for (int i = 0; i < doomed.Count; i++)
            {
                doomed[i] = (doomed[i].target, doomed[i].seconds - deltaTime);
            }
            foreach ((Object target, float seconds) in doomed.Where(d => d.seconds <= 0f).ToList())
            {
                doomed.Remove((target, seconds));
                Remove(target);
            }
            Input.EndFrame();
            inFrame = false;
            if (pendingScene != null)
            {
                string next = pendingScene;
                pendingScene = null;
                Load(next);
            }
        }

        /// <summary>
        /// Destroys every object that was not kept and builds the scene; asked for during a frame,
        /// this waits for the frame's end.
        /// </summary>
        internal static void Load(string name)
        {
            if (inFrame)
            {
                pendingScene = name;
                return;
            }
            foreach (GameObject go in objects.Where(go => go.transform.parent == null && !kept.Contains(go)).ToList())
            {
                Remove(go);
            }
            List<GameObject> before = objects.ToList();
            building = true;
            scenes[name]();
            building = false;
            scene = name;
            WakeUp(objects.Except(before).ToList());
        }

        internal static void Attach(GameObject go, Component component)
        {
            component.gameObject = go;
            go.components.Add(component);
            if (!go.asset && !building)
            {
                Send(component, "Awake");
            }
        }

        internal static void MakeAsset(GameObject go)
        {
            go.asset = true;
            objects.Remove(go);
            foreach (Transform child in go.transform.children)
            {
                MakeAsset(child.gameObject);
            }
        }

        internal static GameObject Clone(GameObject original, Vector3 position)
        {
            List<GameObject> made = new List<GameObject>();
            GameObject copy = Copy(original, null, made);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.eulerAngles = new Vector3(0f, 0f, 0f);
            WakeUp(made);
            return copy;
        }

        internal static void Destroy(Object target, float seconds)
        {
            doomed.Add((target, seconds));
        }

        /// <summary>
        /// Sends a message to every script on the object, as animation events and triggers do.
        /// </summary>
        internal static void SendToScripts(GameObject go, string message, object argument)
        {
            foreach (MonoBehaviour script in go.components.OfType<MonoBehaviour>().ToList())
            {
                Send(script, message, argument);
            }
        }

        private static GameObject Copy(GameObject original, Transform parent, List<GameObject> made)
        {
            GameObject go = new GameObject(original.name) { tag = original.tag };
            made.Add(go);
            go.transform.position = original.transform.position;
            go.transform.eulerAngles = original.transform.eulerAngles;
            go.transform.localScale = original.transform.localScale;
            go.transform.parent = parent;
            foreach (Component component in original.components)
            {
                Component clone = component.Copy();
                clone.gameObject = go;
                go.components.Add(clone);
            }
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, go.transform, made);
            }
            return go;
        }

        private static void WakeUp(List<GameObject> gameObjects)
        {
            foreach (Component component in gameObjects.SelectMany(go => go.components).ToList())
            {
                Send(component, "Awake");
            }
        }

        private static void Remove(Object target)
        {
            if (target is Component component)
            {
                component.gameObject.components.Remove(component);
                return;
            }
            GameObject go = (GameObject)target;
            go.destroyed = true;
            objects.Remove(go);
            kept.Remove(go);
            foreach (Transform child in go.transform.children.ToList())
            {
                Remove(child.gameObject);
            }
            go.transform.parent = null;
        }

        /// <summary>
        /// Every collider is a trigger sphere. A pair that starts or stops overlapping sends
        /// OnTriggerEnter or OnTriggerExit to each side's scripts, naming the other collider.
        /// </summary>
        private static void CheckTriggers()
        {
            List<Collider> colliders = objects.SelectMany(go => go.components.OfType<Collider>()).ToList();
            List<(Collider, Collider)> now = new List<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i];
                    Collider b = colliders[j];
                    if (a.gameObject != b.gameObject
                        && Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius)
                    {
                        now.Add((a, b));
                    }
                }
            }
            foreach ((Collider a, Collider b) in now.Except(touching))
            {
                SendToScripts(a.gameObject, "OnTriggerEnter", b);
                SendToScripts(b.gameObject, "OnTriggerEnter", a);
            }
            foreach ((Collider a, Collider b) in touching.Except(now))
            {
                if (a.gameObject.destroyed || b.gameObject.destroyed)
                {
                    continue;
                }
                SendToScripts(a.gameObject, "OnTriggerExit", b);
                SendToScripts(b.gameObject, "OnTriggerExit", a);
            }
            touching = now;
        }

        /// <summary>
        /// Calls the named method, private ones included, when the component has it. An exception
        /// in a script is logged and the frame goes on, as in the engine.
        /// </summary>
        private static void Send(Component component, string message, object argument = null)
        {
            (Type, string) key = (component.GetType(), message);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                methods[key] = method;
            }
            try
            {
                method?.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }
    }
}
