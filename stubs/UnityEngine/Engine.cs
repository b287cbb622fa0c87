// A plain stand-in for the Unity engine: the frame loop, time, input, triggers, scenes and logging.
// Engine, SceneManager.Register, Input.SetAxis, Input.Press and Application.QuitCalled are the host's
// part, which the example drives.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> Objects = new List<GameObject>();
        static readonly List<(MonoBehaviour target, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static int SceneIndex { get; private set; }

        internal static bool Alive(GameObject o) => o.activeInHierarchy && !o.destroyed;

        public static void Step(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.NextFrame();
            foreach (var behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            Triggers();
            // A behaviour made during this frame starts in the next one.
            foreach (var behaviour in Behaviours().Where(b => b.started))
            {
                if (Alive(behaviour.gameObject) && behaviour.enabled)
                {
                    Call(behaviour, "Update");
                }
            }
            foreach (var due in invokes.Where(i => i.due <= Time.time).ToList())
            {
                invokes.Remove(due);
                if (due.target)
                {
                    Call(due.target, due.method);
                }
            }
            Objects.RemoveAll(o => o.destroyed);
            if (SceneManager.requested >= 0)
            {
                Load(SceneManager.requested);
            }
        }

        public static void Load(int sceneBuildIndex)
        {
            Objects.Clear();
            invokes.Clear();
            touching.Clear();
            SceneManager.requested = -1;
            SceneIndex = sceneBuildIndex;
            SceneManager.builders[sceneBuildIndex]();
        }

        // Prefabs stay outside the scene: they never start, update or collide.
        public static GameObject Prefab(GameObject gameObject)
        {
            Objects.Remove(gameObject);
            foreach (var child in gameObject.transform.children)
            {
                Prefab(child.gameObject);
            }
            return gameObject;
        }

        internal static void Invoke(MonoBehaviour target, string method, float delay) => invokes.Add((target, method, Time.time + delay));

        static List<MonoBehaviour> Behaviours() =>
            Objects.Where(Alive).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();

        static void Triggers()
        {
            var colliders = Objects.Where(Alive).SelectMany(o => o.components.OfType<Collider>()).ToList();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject)
                    {
                        continue;
                    }
                    // Unity sends OnTriggerEnter only when one of the pair is a trigger and a
                    // rigidbody or character controller takes part, and it also sends Stay and
                    // Exit messages. This stub sends only Enter, once per new overlap, for any two
                    // colliders on different objects.
                    if (Vector3.Distance(a.transform.position, b.transform.position) >= a.Reach + b.Reach)
                    {
                        touching.Remove((a, b));
                    }
                    else if (touching.Add((a, b)))
                    {
                        foreach (var behaviour in a.gameObject.components.OfType<MonoBehaviour>())
                        {
                            Call(behaviour, "OnTriggerEnter", b);
                        }
                        foreach (var behaviour in b.gameObject.components.OfType<MonoBehaviour>())
                        {
                            Call(behaviour, "OnTriggerEnter", a);
                        }
                    }
                }
            }
        }

        // Like the engine, it finds private messages by name.
        static void Call(MonoBehaviour target, string method, params object[] arguments)
        {
            MethodInfo found = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                found?.Invoke(target, arguments);
            }
            catch (TargetInvocationException e)
            {
                // Unity logs an exception thrown by a message and goes on with the other scripts.
                // Here the exception is rethrown unwrapped, so it ends the Step and reaches the
                // caller.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Throw(e.InnerException);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale = 1;
    }

    // Unity's values: JoystickButtonN is 330 + N and Joystick1ButtonN is 350 + N.
    public enum KeyCode
    {
        JoystickButton2 = 332,
        JoystickButton3 = 333,
        JoystickButton4 = 334,
        Joystick1Button0 = 350,
        Joystick1Button1 = 351,
        Joystick1Button3 = 353
    }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static HashSet<int> pressed = new HashSet<int>();
        static HashSet<int> down = new HashSet<int>();

        public static float GetAxisRaw(string axisName) => axes.GetValueOrDefault(axisName);

        // A pad's button reports both JoystickButtonN and Joystick1ButtonN.
        public static bool GetKeyDown(KeyCode key) => down.Contains(((int)key - 330) % 20);

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        // The button is down for the next frame only.
        public static void Press(int button) => pressed.Add(button);

        public static void ResetInputAxes()
        {
            axes.Clear();
            pressed.Clear();
        }

        internal static void NextFrame()
        {
            down = pressed;
            pressed = new HashSet<int>();
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Application
    {
        public static bool QuitCalled;

        /// <summary>
        /// Unity's Quit ends the player. Here it only sets QuitCalled, which stops Scenes.Main and
        /// Scenes.Run.
        /// </summary>
        public static void Quit() => QuitCalled = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        internal static int requested = -1;

        // The scene is built at the end of the frame, as in the engine.
        public static void LoadScene(int sceneBuildIndex) => requested = sceneBuildIndex;

        public static void Register(int sceneBuildIndex, Action build) => builders[sceneBuildIndex] = build;
    }
}
