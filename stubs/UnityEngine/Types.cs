// Stand-in for the Unity engine: values, maths, input, time and the built-in components, with only
// the members that src/ and example/ call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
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

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        /// <summary>
        /// t is clamped to 0..1.
        /// </summary>
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    /// <summary>
    /// Stands for the identity rotation only.
    /// </summary>
    public struct Quaternion
    {
        public static Quaternion identity => default;
    }

    public static class Mathf
    {
        public const float Rad2Deg = 57.29578f;

        public static float Atan2(float y, float x) => MathF.Atan2(y, x);

        public static float Abs(float f) => MathF.Abs(f);

        /// <summary>
        /// The shortest turn from current to target, in -180..180 degrees.
        /// </summary>
        public static float DeltaAngle(float current, float target) => ((target - current) % 360f + 540f) % 360f - 180f;
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        /// <summary>
        /// The max is left out.
        /// </summary>
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public static class Application
    {
        /// <summary>
        /// Set by Quit; the host ends the program when it sees it.
        /// </summary>
        public static bool quitRequested;

        public static void Quit() => quitRequested = true;
    }

    /// <summary>
    /// The host sets the axes and presses buttons; a press is down for the next frame only.
    /// </summary>
    public static class Input
    {
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static readonly HashSet<string> pressed = new HashSet<string>();
        private static readonly HashSet<string> down = new HashSet<string>();

        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);

        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        public static void PressButton(string buttonName) => pressed.Add(buttonName);

        internal static void BeginFrame()
        {
            down.UnionWith(pressed);
            pressed.Clear();
        }

        internal static void EndFrame() => down.Clear();
    }

    /// <summary>
    /// Every collider here is a trigger sphere around its object's position.
    /// </summary>
    public class Collider : Component
    {
        public float radius = 0.5f;
    }

    /// <summary>
    /// States in a ring, each a looping clip with a length, animation events (function names at
    /// times, sent to the object's scripts) and the trigger that leaves it for the next state. A
    /// trigger stays set until a transition takes it.
    /// </summary>
    public class Animator : Component
    {
        private readonly List<(string name, float length, string trigger, (float time, string function)[] events)> states =
            new List<(string, float, string, (float, string)[])>();
        private readonly HashSet<string> triggers = new HashSet<string>();
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private int current;
        private float time;

        public string stateName => states.Count == 0 ? null : states[current].name;

        public void AddState(string name, float length, string trigger, params (float time, string function)[] events)
        {
            states.Add((name, length, trigger, events));
        }

        public void SetTrigger(string name) => triggers.Add(name);

        public void SetBool(string name, bool value) => bools[name] = value;

        /// <summary>
        /// Plays the clip on. Events fire from the start of a loop up to its end inclusive; a
        /// trigger set by an event at the end takes the transition before the clip loops again.
        /// </summary>
        internal void Tick(float deltaTime)
        {
            if (states.Count == 0)
            {
                return;
            }
            TakeTrigger(0f);
            float from = time;
            time += deltaTime;
            float length = states[current].length;
            if (time < length)
            {
                Fire(from, time, false);
                return;
            }
            Fire(from, length, true);
            time -= length;
            TakeTrigger(time);
            Fire(0f, time, false);
        }

        private void TakeTrigger(float startTime)
        {
            string trigger = states[current].trigger;
            if (trigger != null && triggers.Remove(trigger))
            {
                current = (current + 1) % states.Count;
                time = startTime;
            }
        }

        private void Fire(float from, float to, bool toEnd)
        {
            foreach ((float at, string function) in states[current].events.Where(e => e.time >= from && (e.time < to || toEnd && e.time <= to)))
            {
                Engine.SendToScripts(gameObject, function, null);
            }
        }
    }

    public class AudioSource : Component
    {
        public bool isPlaying;

        public void Play() => isPlaying = true;
    }

    public class Texture : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public void SetTexture(string name, Texture value) => textures[name] = value;

        public Texture GetTexture(string name) => textures.GetValueOrDefault(name);
    }

    /// <summary>
    /// Its material is the renderer's own copy, made when first asked for.
    /// </summary>
    public class SkinnedMeshRenderer : Component
    {
        private Material ownMaterial;

        public Material material => ownMaterial ??= new Material();
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }
}
