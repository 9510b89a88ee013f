// Stand-in of the Unity engine, not Unity: its objects, behaviours, coroutines and frame loop,
// with only what src/Player.cs, the SocketIO replacement, the example and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static void Destroy(Object obj) => Engine.Destroy((GameObject)obj);

        public static void DontDestroyOnLoad(Object target) => (target as GameObject ?? ((Component)target).gameObject).kept = true;

        public static Object[] FindObjectsOfType(Type type) =>
            Engine.objects.SelectMany(o => o.components).Where(type.IsInstanceOfType).ToArray<Object>();
    }

    public class GameObject : Object
    {
        internal bool kept;
        internal bool destroyed;
        internal readonly List<Component> components = new();

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => !destroyed;

        // Scenes are not shipped: the object at that path is made the first time it is looked for.
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name) ?? new GameObject(name);

        public T GetComponent<T>() where T : Component, new() => components.OfType<T>().FirstOrDefault() ?? AddComponent<T>();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour)
                Engine.Awake(behaviour);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
    }

    public class Behaviour : Component
    {
        bool on = true;

        public bool enabled
        {
            get => on;
            set { on = value; Engine.Show(this, "enabled = " + value); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public static void print(object message) => Debug.Log(message);
    }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public class WaitForSeconds : CustomYieldInstruction
    {
        readonly double until;

        public WaitForSeconds(float seconds) => until = Engine.Now + seconds;

        public override bool keepWaiting => Engine.Now < until;
    }

    public class WaitForSecondsRealtime : WaitForSeconds
    {
        public WaitForSecondsRealtime(float time) : base(time) { }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogException(Exception exception)
        {
            Engine.Exceptions++;
            Console.WriteLine(exception);
        }
    }

    // The stand-in's own part, no Unity API: the frame loop that the example and the tests run,
    // and the screen, where each visible change is printed as one line naming the object's path.
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new();
        static readonly List<MonoBehaviour> starting = new();
        static readonly List<(MonoBehaviour owner, IEnumerator routine)> routines = new();
        static readonly Stopwatch clock = Stopwatch.StartNew();

        internal static double Now => clock.Elapsed.TotalSeconds;

        // Exceptions printed from callbacks, handlers and coroutines, for the tests to require none.
        public static int Exceptions { get; internal set; }

        public static bool QuitRequested { get; internal set; }

        // One frame: Start for the behaviours added since the last, Update for the others, then each
        // coroutine whose yield is over.
        public static void Frame()
        {
            var started = starting.ToArray();
            starting.Clear();
            foreach (var behaviour in started.Where(b => !b.gameObject.destroyed))
                Call(behaviour, "Start");
            foreach (var behaviour in objects.ToArray().SelectMany(o => o.components).OfType<MonoBehaviour>().Except(starting).ToArray())
                Call(behaviour, "Update");
            foreach (var entry in routines.ToArray())
            {
                if (entry.owner.gameObject.destroyed)
                    routines.Remove(entry);
                else if (!(entry.routine.Current is CustomYieldInstruction wait && wait.keepWaiting))
                    Step(entry);
            }
        }

        // Destroys every object and coroutine, so that a test starts on an empty world.
        public static void Reset()
        {
            foreach (var o in objects.ToArray())
                Destroy(o);
            starting.Clear();
            routines.Clear();
            Exceptions = 0;
            QuitRequested = false;
        }

        internal static void Show(Component component, string change) => Console.WriteLine(component.gameObject.name + ": " + change);

        internal static void Awake(MonoBehaviour behaviour)
        {
            starting.Add(behaviour);
            Call(behaviour, "Awake");
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var entry = (owner, routine);
            routines.Add(entry);
            Step(entry);
        }

        internal static void Destroy(GameObject gameObject)
        {
            if (gameObject.destroyed)
                return;
            gameObject.destroyed = true;
            objects.Remove(gameObject);
            foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>())
                Call(behaviour, "OnDestroy");
        }

        internal static void DropScene()
        {
            foreach (var o in objects.Where(o => !o.kept).ToArray())
                Destroy(o);
        }

        static void Step((MonoBehaviour owner, IEnumerator routine) entry)
        {
            try
            {
                if (entry.routine.MoveNext())
                    return;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            routines.Remove(entry);
        }

        static void Call(MonoBehaviour behaviour, string message)
        {
            try
            {
                behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }
}
