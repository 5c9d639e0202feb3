// Stand-in for the Unity engine's player loop (not the engine): frames on a simulated clock run
// Start, Update, coroutines, Invoke and OnDestroy, and swap scenes at the end of a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.Start(this, routine);

        public Coroutine StartCoroutine(string methodName) =>
            StartCoroutine((IEnumerator)Engine.Call(this, methodName));

        public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Pending(this, Engine.now + time, methodName));
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal double resumeAt;
        internal int frame;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>The frame loop that the host and the tests drive.</summary>
    public static class Engine
    {
        internal record Pending(MonoBehaviour owner, double at, string method);

        public const double FrameSeconds = 0.02;
        public static bool QuitRequested { get; internal set; }

        internal static double now;
        internal static SceneData scene = new SceneData(string.Empty);
        internal static readonly List<Pending> invokes = new List<Pending>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Action> later = new List<Action>();
        static readonly List<Object> destroying = new List<Object>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static string sceneToLoad;
        static int frame;

        /// <summary>True while anything waits: a Start, a coroutine, an Invoke, an ad event or a scene load.</summary>
        public static bool Busy =>
            coroutines.Count > 0 || invokes.Count > 0 || later.Count > 0 || sceneToLoad != null || destroying.Count > 0 ||
            behaviours.Any(b => !b.started && Live(b));

        public static void PressKey(KeyCode key) => pressed.Add(key);

        /// <summary>The loaded scene's objects, children after their parents.</summary>
        public static IEnumerable<GameObject> Objects() => scene.AllObjects();

        /// <summary>An object's components, without adding any.</summary>
        public static IReadOnlyList<Component> Components(GameObject gameObject) => gameObject.components;

        /// <summary>Runs frames while anything waits, for at most the given simulated seconds.</summary>
        public static void RunUntilIdle(double maxSeconds = 120)
        {
            var end = now + maxSeconds;
            while (Busy && now < end && !QuitRequested)
                Frame();
        }

        /// <summary>Runs frames for the given simulated seconds.</summary>
        public static void Run(double seconds)
        {
            var end = now + seconds - 1e-9;
            do Frame(); while (now < end && !QuitRequested);
        }

        /// <summary>Ends every object, coroutine and pending call, and starts the clock at 0 in an empty scene.</summary>
        public static void Reset()
        {
            foreach (var root in scene.roots.ToList())
                End(root);
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            later.Clear();
            destroying.Clear();
            pressed.Clear();
            keysDown.Clear();
            sceneToLoad = null;
            QuitRequested = false;
            now = 0;
            scene = new SceneData(string.Empty);
        }

        public static void Frame()
        {
            frame++;
            now += FrameSeconds;
            keysDown.Clear();
            keysDown.UnionWith(pressed);
            pressed.Clear();

            foreach (var b in behaviours.ToList())
                if (!b.started && Live(b))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            foreach (var b in behaviours.ToList())
                if (b.started && Live(b))
                    Call(b, "Update");
            // Here a coroutine stops only when its owner is destroyed. Unity also stops every
            // coroutine of a GameObject that is deactivated, while this loop keeps stepping them.
            foreach (var c in coroutines.ToList())
                if (c.owner.destroyed)
                    coroutines.Remove(c);
                else if (Ready(c))
                    Step(c);
            foreach (var i in invokes.Where(i => i.at <= now + 1e-9).ToList())
            {
                invokes.Remove(i);
                if (!i.owner.destroyed)
                    Call(i.owner, i.method);
            }
            var calls = later.ToList();
            later.Clear();
            foreach (var call in calls)
                Guard(call);

            foreach (var obj in destroying.ToList())
                End(obj);
            destroying.Clear();
            if (sceneToLoad != null)
                LoadPendingScene();
        }

        /// <summary>Runs an action on the next frame (the ad stand-in's events).</summary>
        internal static void Later(Action action) => later.Add(action);

        internal static void Added(MonoBehaviour behaviour, bool fill = true)
        {
            behaviour.started = false;
            behaviours.Add(behaviour);
            if (fill)
                FillFields(behaviour);
        }

        /// <summary>Fills the script's null public engine fields as a scene would.</summary>
        static void FillFields(MonoBehaviour behaviour)
        {
            // In Unity a public field that the scene left unset stays null. This stub instead
            // gives each null GameObject, AudioClip, script or component field a new object named
            // after the field.
            foreach (var field in behaviour.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (field.GetValue(behaviour) != null)
                    continue;
                if (field.FieldType == typeof(GameObject))
                    field.SetValue(behaviour, new GameObject(field.Name));
                else if (field.FieldType == typeof(AudioClip))
                    field.SetValue(behaviour, new AudioClip { name = field.Name });
                else if (typeof(MonoBehaviour).IsAssignableFrom(field.FieldType))
                {
                    // A script field holds a prefab: an object outside the scene, whose script doesn't run.
                    var prefab = new GameObject(field.Name);
                    scene.roots.Remove(prefab);
                    var script = (MonoBehaviour)prefab.AddComponent(field.FieldType);
                    behaviours.Remove(script);
                    field.SetValue(behaviour, script);
                }
                else if (typeof(Component).IsAssignableFrom(field.FieldType))
                {
                    var holder = new GameObject(field.Name);
                    field.SetValue(behaviour, field.FieldType == typeof(Transform) ? holder.transform : holder.AddComponent(field.FieldType));
                }
            }
        }

        /// <summary>
        /// Unity refuses to start a coroutine on an inactive GameObject and logs an error. This
        /// stub starts it whatever the object's state and runs it to its first yield at once.
        /// </summary>
        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static bool Ready(Coroutine c)
        {
            if (c.frame == frame)
                return false;
            switch (c.wait)
            {
                case WaitForSeconds _:
                    return now >= c.resumeAt - 1e-9;
                case WWW www:
                    www.Wait();
                    return true;
                default:
                    return true;
            }
        }

        static void Step(Coroutine c)
        {
            bool more = false;
            Guard(() => more = c.routine.MoveNext());
            if (!more)
            {
                coroutines.Remove(c);
                return;
            }
            c.frame = frame;
            c.wait = c.routine.Current;
            if (c.wait is WaitForSeconds w)
                c.resumeAt = now + w.seconds;
        }

        internal static object Call(MonoBehaviour target, string method)
        {
            var info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            object result = null;
            if (info != null)
                Guard(() => result = info.Invoke(target, null));
            return result;
        }

        static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                var error = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Debug.LogError(error);
            }
        }

        static bool Live(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        internal static void Destroy(Object obj)
        {
            if (obj != null && !destroying.Contains(obj))
                destroying.Add(obj);
        }

        static void End(Object obj)
        {
            if (obj.destroyed)
                return;
            if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                EndComponent(component);
                return;
            }
            var gameObject = (GameObject)obj;
            foreach (var o in gameObject.Tree().ToList())
            {
                o.destroyed = true;
                foreach (var c in o.components)
                    EndComponent(c);
            }
            gameObject.transform.SetParent(null, false);
            scene.roots.Remove(gameObject);
        }

        static void EndComponent(Component component)
        {
            component.destroyed = true;
            if (component is MonoBehaviour b && behaviours.Remove(b))
            {
                Call(b, "OnDestroy");
                coroutines.RemoveAll(c => c.owner == b);
                invokes.RemoveAll(i => i.owner == b);
            }
        }

        static void LoadPendingScene()
        {
            var name = sceneToLoad;
            sceneToLoad = null;
            foreach (var root in scene.roots.ToList())
                End(root);
            scene = new SceneData(name);
            SceneManager.Loaded(new Scene(scene));
        }
    }

    internal class SceneData
    {
        internal readonly string name;
        internal readonly List<GameObject> roots = new List<GameObject>();

        internal SceneData(string name) => this.name = name;

        internal IEnumerable<GameObject> AllObjects() => roots.ToList().SelectMany(r => r.Tree());
    }
}
