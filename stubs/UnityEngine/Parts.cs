// Plain stand-in for the Unity engine and the Unity packages this project imports, written from
// this project's callers: navigation on the ground plane, audio as timed clips, an animator that
// holds its animation events as data, screen widgets printed as text, and input actions fed by the
// host. No path finding, mixing or drawing. It is not the engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        private float volumeValue = 1;
        private float played;
        public bool isPlaying { get; private set; }
        public float volume { get => volumeValue; set => volumeValue = Mathf.Clamp(value, 0, 1); }

        public void Play()
        {
            if (clip == null) { return; }
            isPlaying = true;
            played = 0;
            Console.WriteLine($"sound {clip.name}");
        }

        public void Stop() { isPlaying = false; }

        internal override void Tick(float deltaTime)
        {
            if (isPlaying && !loop && (played += deltaTime) >= clip.length) { isPlaying = false; }
        }
    }

    /// <summary>
    /// Parameters, and animation events as a clip holds them: a function sent to the object a set
    /// time after a bool parameter turned true, or after the object started when none is named.
    /// </summary>
    public class Animator : Behaviour
    {
        public List<(string function, float time, string parameter)> events = new List<(string, float, string)>();
        private readonly Dictionary<string, float> values = new Dictionary<string, float>();
        private readonly Dictionary<int, float> clocks = new Dictionary<int, float>();

        public void AddEvent(string function, float time, string parameter = null) { events.Add((function, time, parameter)); }
        public void SetBool(string name, bool value) { values[name] = value ? 1 : 0; }
        public void SetFloat(string name, float value) { values[name] = value; }

        internal override void Tick(float deltaTime)
        {
            for (int i = 0; i < events.Count; i++)
            {
                (string function, float time, string parameter) = events[i];
                if (parameter != null && !(values.TryGetValue(parameter, out float on) && on != 0))
                {
                    clocks.Remove(i);
                    continue;
                }
                float clock = clocks.TryGetValue(i, out float c) ? c : 0;
                if (clock < 0) { continue; }
                clocks[i] = clock + deltaTime >= time ? -1 : clock + deltaTime;
                if (clocks[i] < 0) { gameObject.SendMessage(function); }
            }
        }
    }
}

namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position;
    }

    /// <summary>The walkable area is the ground plane y = 0.</summary>
    public static class NavMesh
    {
        public const int AllAreas = -1;

        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = new Vector3(sourcePosition.x, 0, sourcePosition.z) };
            return Math.Abs(sourcePosition.y) <= maxDistance;
        }
    }

    /// <summary>Walks straight to its destination and stops within stoppingDistance of it.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, radius = 0.5f, height = 2, stoppingDistance;
        public bool isStopped;
        private Vector3 target;
        private bool hasTarget;
        public Vector3 velocity { get; private set; }
        public bool hasPath => hasTarget && Ahead.magnitude > stoppingDistance;
        private Vector3 Ahead => new Vector3(target.x - transform.position.x, 0, target.z - transform.position.z);

        public Vector3 destination
        {
            get => hasTarget ? target : transform.position;
            set
            {
                NavMesh.SamplePosition(value, out NavMeshHit hit, float.MaxValue, NavMesh.AllAreas);
                target = hit.position;
                hasTarget = true;
            }
        }

        internal override void Tick(float deltaTime)
        {
            Vector3 ahead = Ahead;
            float distance = ahead.magnitude;
            velocity = isStopped || !hasPath ? Vector3.zero : ahead / distance * speed;
            if (velocity == Vector3.zero) { return; }
            transform.position += ahead / distance * Math.Min(speed * deltaTime, distance);
            transform.rotation = Quaternion.LookRotation(ahead);
        }
    }
}

namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        public float minValue, maxValue = 1;
        private float current;
        public float value { get => current; set => current = Mathf.Clamp(value, minValue, maxValue); }
    }

    /// <summary>Holds the object and method that the scene wires to its click.</summary>
    public class Button : Behaviour
    {
        public GameObject target;
        public string method;
        public void Click() { target.SendMessage(method); }
    }
}

namespace UnityEngine.UIElements
{
    public class StyleSheet : Object { }
}

namespace TMPro
{
    public enum TextAlignmentOptions { Center, MidlineLeft }

    /// <summary>Prints its text on standard output when it changes while the object is active.</summary>
    public class TMP_Text : UnityEngine.Behaviour
    {
        private string current = "";
        public TextAlignmentOptions alignment;

        public string text
        {
            get => current;
            set
            {
                bool changed = value != current;
                current = value;
                if (changed && gameObject.activeInHierarchy) { Console.WriteLine($"text {name}: {value}"); }
            }
        }
    }
}

namespace UnityEngine.InputSystem
{
    public enum InputActionType { Value, Button }

    /// <summary>
    /// An action and its bindings, fired from the controls the host presses by their Unity names.
    /// </summary>
    public class InputAction
    {
        private static readonly List<InputAction> enabledActions = new List<InputAction>();
        private static readonly HashSet<string> pressed = new HashSet<string>();
        private readonly List<string> bindings = new List<string>();
        private readonly Dictionary<string, Vector2> parts = new Dictionary<string, Vector2>();
        private Vector2 vector;
        private object inProgress;

        public string name { get; }
        public event Action<CallbackContext> performed, canceled;

        public InputAction(string name = null, InputActionType type = default, string binding = null)
        {
            this.name = name;
            if (binding != null) { bindings.Add(binding); }
        }

        public struct CallbackContext
        {
            internal object value;
            public T ReadValue<T>() where T : struct => (T)value;
        }

        public struct CompositeSyntax
        {
            internal InputAction action;

            public CompositeSyntax With(string name, string binding)
            {
                action.parts[binding] = name == "Up" ? new Vector2(0, 1) : name == "Down" ? new Vector2(0, -1) : name == "Left" ? new Vector2(-1, 0) : new Vector2(1, 0);
                return this;
            }
        }

        public CompositeSyntax AddCompositeBinding(string composite) => new CompositeSyntax { action = this };

        public void Enable() { if (!enabledActions.Contains(this)) { enabledActions.Add(this); } }

        /// <summary>Disabling an action that is in progress cancels it.</summary>
        public void Disable()
        {
            if (enabledActions.Remove(this) && inProgress != null)
            {
                vector = Vector2.zero;
                Fire(false, inProgress is Vector2 ? (object)Vector2.zero : 0f);
            }
        }

        private static bool Bound(string path, string control) => path.EndsWith("/" + control);

        private void Fire(bool perform, object value)
        {
            inProgress = perform ? value : null;
            (perform ? performed : canceled)?.Invoke(new CallbackContext { value = value });
        }

        private void Changed(string control, bool down)
        {
            if (bindings.Any(b => Bound(b, control))) { Fire(down, down ? 1f : 0f); }
            if (!parts.Keys.Any(b => Bound(b, control))) { return; }
            float x = 0, y = 0;
            foreach (KeyValuePair<string, Vector2> part in parts.Where(p => pressed.Any(c => Bound(p.Key, c))))
            {
                x += part.Value.x;
                y += part.Value.y;
            }
            float length = MathF.Sqrt(x * x + y * y);
            Vector2 now = length > 1 ? new Vector2(x / length, y / length) : new Vector2(x, y);
            if (now == vector) { return; }
            vector = now;
            Fire(now != Vector2.zero, now);
        }

        /// <summary>The host presses (down) or releases a control, such as e, w, leftShift or leftButton.</summary>
        public static void Set(string control, bool down)
        {
            if (down ? !pressed.Add(control) : !pressed.Remove(control)) { return; }
            foreach (InputAction action in enabledActions.ToList()) { action.Changed(control, down); }
        }

        /// <summary>The host moves the mouse by a delta.</summary>
        public static void MoveMouse(Vector2 delta)
        {
            foreach (InputAction action in enabledActions.Where(a => a.bindings.Any(b => Bound(b, "delta"))).ToList())
            {
                action.Fire(true, delta);
            }
        }

        internal static void ResetAll()
        {
            enabledActions.Clear();
            pressed.Clear();
        }
    }
}
