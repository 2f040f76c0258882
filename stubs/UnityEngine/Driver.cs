// Stand-in for the Unity engine: the small frame driver that takes the place of Unity's player
// loop for the example and the tests. It is not Unity API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Driver
    {
        public static float step = 0.02f;
        public static double time;
        public static bool quit;
        internal static int frame, pending = -1;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly List<Timer> timers = new List<Timer>();
        private static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static bool building;

        /// <summary>The objects in play, in the order they were made.</summary>
        public static GameObject[] Objects => objects.ToArray();

        public static void Register(int scene, Action builder) => builders[scene] = builder;

        /// <summary>Destroys every object not kept, builds the scene, then wakes what is active.</summary>
        public static void Load(int scene)
        {
            foreach (GameObject o in objects.ToArray())
                if (!o.destroyed && o.transform.parent is null && !o.kept) o.Kill();
            building = true;
            try { builders[scene](); }
            finally { building = false; }
            AwakeAll();
        }

        public static void Frame()
        {
            frame++;
            time += step;
            StartPending();
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (Live(b) && b.started) Send(b, "Update");
            foreach (Timer t in timers.ToArray())
            {
                if (t.owner is { destroyed: true }) timers.Remove(t);
                else if (time >= t.due - 1e-6)
                {
                    if (t.repeat < 0) timers.Remove(t);
                    else t.due += t.repeat;
                    Safe(t.act);
                }
            }
            foreach (Routine r in routines.ToArray())
                if (!r.stopped && r.frame < frame && r.Ready) Step(r);
            Input.down.Clear();
            EventSystem.overUI = false;
            if (pending >= 0)
            {
                int scene = pending;
                pending = -1;
                Load(scene);
            }
        }

        /// <summary>Start for what has not started, as a new scene's first frame does before any input.</summary>
        private static void StartPending()
        {
            behaviours.RemoveAll(b => b.destroyed);
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (Live(b) && !b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
        }

        public static void Wait(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / step); i++) Frame();
        }

        /// <summary>A key held down for the next frame.</summary>
        public static void Key(KeyCode key) => Input.down.Add(key);

        /// <summary>The left button down for the next frame, at a world point, over UI or not.</summary>
        public static void Mouse(Vector3 point, bool overUI)
        {
            StartPending();
            Input.mousePosition = point;
            Input.down.Add(KeyCode.Mouse0);
            EventSystem.overUI = overUI;
        }

        /// <summary>A left click on the field: OnMouseUp goes to the objects whose collider holds the point.</summary>
        public static void Click(Vector3 point)
        {
            Mouse(point, false);
            foreach (Collider2D c in Physics2D.OverlapCircleAll(point, 0))
                foreach (MonoBehaviour b in c.gameObject.components.OfType<MonoBehaviour>().ToArray())
                    Send(b, "OnMouseUp");
        }

        /// <summary>Presses a Button or flips a Toggle; false when it is not interactable or not active.</summary>
        public static bool Press(Selectable control)
        {
            Mouse(Input.mousePosition, true);
            if (!control.interactable || !control.gameObject.activeInHierarchy) return false;
            if (control is Button button) Safe(button.onClick.Invoke);
            if (control is Toggle toggle) Safe(() => toggle.isOn = !toggle.isOn);
            return true;
        }

        /// <summary>For tests: no objects at all, no waits, time zero.</summary>
        public static void Reset()
        {
            foreach (GameObject o in objects.ToArray())
                if (!o.destroyed) o.Kill();
            behaviours.Clear();
            routines.Clear();
            timers.Clear();
            time = frame = 0;
            pending = -1;
            quit = false;
            Input.down.Clear();
        }

        internal static void AwakeAll()
        {
            if (building) return;
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (!b.awoken && !b.destroyed && b.gameObject.activeInHierarchy)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
        }

        private static bool Live(MonoBehaviour b) => !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy;

        /// <summary>Calls a message by name on the behaviour's own type or the first base type that has it.</summary>
        internal static void Send(MonoBehaviour b, string name)
        {
            if (!methods.TryGetValue((b.GetType(), name), out MethodInfo m))
            {
                for (Type t = b.GetType(); m == null && t != null; t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                        null, Type.EmptyTypes, null);
                methods[(b.GetType(), name)] = m;
            }
            if (m != null) Safe(() => m.Invoke(b, null));
        }

        // As in the engine, an exception in a script is logged and play goes on.
        private static void Safe(Action act)
        {
            try { act(); }
            catch (Exception e) { Debug.LogError(e is TargetInvocationException ? e.InnerException : e); }
        }

        internal static void Later(MonoBehaviour owner, float delay, float repeat, Action act) =>
            timers.Add(new Timer { owner = owner, due = time + delay, repeat = repeat, act = act });

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator e)
        {
            Routine r = new Routine { owner = owner, e = e };
            routines.Add(r);
            Step(r);
            return new Coroutine();
        }

        internal static void Stop(Predicate<Routine> which)
        {
            foreach (Routine r in routines.FindAll(which))
            {
                r.stopped = true;
                routines.Remove(r);
            }
        }

        private static void Step(Routine r)
        {
            bool more = false;
            Safe(() => more = r.e.MoveNext());
            if (!more || r.stopped)
            {
                Stop(x => x == r);
                return;
            }
            r.frame = frame;
            r.wait = r.e.Current;
            if (r.wait is WaitForSeconds w) r.until = time + w.seconds;
        }

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator e;
            public object wait;
            public double until;
            public int frame;
            public bool stopped;
            public bool Ready => wait is WaitForSeconds ? time >= until - 1e-6 : !(wait is WaitUntil u) || u.predicate();
        }

        private class Timer
        {
            public MonoBehaviour owner;
            public double due;
            public float repeat;
            public Action act;
        }
    }
}
