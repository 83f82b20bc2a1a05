// A plain stand-in for the Unity player that loads the scripts: the host controls that Unity has no API for
// (boot, step a frame with the keys held, register a scene's builder, keep a prefab out of the scene,
// tie an Animator trigger to its clip's event), and the frame loop that sends the scripts their messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Timer
        {
            public Component owner;
            public float due;
            public string name;
            public Action act;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static readonly List<Timer> timers = new List<Timer>();
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        internal static int? sceneToLoad;
        internal static int scene;
        public static int frame { get; private set; }
        public static bool quit { get; internal set; }

        public static IReadOnlyList<GameObject> Objects => objects;
        public static IEnumerable<GameObject> Live() => objects.Where(o => o.activeInHierarchy);
        public static void Register(int buildIndex, Action build) => builders[buildIndex] = build;
        public static GameObject Prefab(GameObject obj)
        {
            objects.Remove(obj);
            return obj;
        }
        public static void Event(Animator animator, string trigger, string message, float at) => animator.events[trigger] = (message, at);

        // Starts anew: prefs from the file (none: in memory only), a fresh display, then scene 0.
        public static void Boot(string prefsFile)
        {
            frame = 0;
            Time.time = 0;
            quit = false;
            Input.held.Clear();
            Random.numbers = new System.Random(0);
            PlayerPrefs.Load(prefsFile);
            Screen.SetResolution(1920, 1080, false);
            QualitySettings.level = 0;
            Load(0);
        }

        // One frame: Start for behaviours new this frame, FixedUpdate, physics, Update, coroutines and Invoke timers due,
        // objects destroyed this frame removed, then a scene asked for is loaded.
        public static void Frame(params KeyCode[] keys)
        {
            Input.before = Input.held;
            Input.held = new HashSet<KeyCode>(keys);
            frame++;
            Time.time += Time.deltaTime;
            var run = Live().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (var b in run.Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (var b in run.Where(b => b.gameObject.activeInHierarchy))
            {
                Call(b, "FixedUpdate");
            }
            Physics2D.Simulate();
            foreach (var b in run.Where(b => b.gameObject.activeInHierarchy))
            {
                Call(b, "Update");
            }
            foreach (var t in timers.Where(t => t.due <= Time.time + 0.001f).ToList())
            {
                timers.Remove(t);
                if (t.owner)
                {
                    t.act();
                }
            }
            foreach (var o in doomed.ToList())
            {
                Kill(o);
            }
            doomed.Clear();
            if (sceneToLoad is int index)
            {
                Load(index);
            }
        }

        static void Load(int index)
        {
            foreach (var o in objects.ToList())
            {
                Kill(o);
            }
            sceneToLoad = null;
            timers.Clear();
            Physics2D.touching.Clear();
            Physics2D.ignored.Clear();
            scene = index;
            builders[index]();
        }

        static void Kill(GameObject obj)
        {
            if (!obj)
            {
                return;
            }
            foreach (var child in objects.Where(o => o.transform.parent == obj.transform).ToList())
            {
                Kill(child);
            }
            if (obj.activeInHierarchy)
            {
                Send(obj, "OnDisable");
            }
            obj.destroyed = true;
            obj.components.ForEach(c => c.destroyed = true);
            objects.Remove(obj);
        }

        internal static void Run(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                After(owner, (routine.Current as WaitForSeconds)?.seconds ?? 0, null, () => Run(owner, routine));
            }
        }

        internal static void After(Component owner, float seconds, string name, Action act) =>
            timers.Add(new Timer { owner = owner, due = Time.time + seconds, name = name, act = act });

        internal static void Send(GameObject obj, string message, object arg = null)
        {
            if (obj)
            {
                obj.components.OfType<MonoBehaviour>().ToList().ForEach(b => Call(b, message, arg));
            }
        }

        // Calls a script's message by name; an exception is printed and the frame goes on, as Unity's console does.
        internal static void Call(Component target, string message, object arg = null)
        {
            var m = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                m?.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine($"{e.InnerException.GetType().Name} in {target.GetType().Name}.{message}: {e.InnerException.Message}");
            }
        }
    }
}
