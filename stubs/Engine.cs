// Stand-in for the Unity engine: the player loop, coroutines, trigger overlaps and scene loading.
// The host (example/) drives it through Engine, which Unity itself does not have.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.InputSystem;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        private static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        internal static bool loading;
        internal static int? sceneToLoad;
        internal static int activeScene;
        internal static double time;
        internal static int frameCount;

        /// <summary>
        /// The objects of the loaded scene, in the order they were made.
        /// </summary>
        public static IReadOnlyList<GameObject> Objects => objects;

        public static void RegisterScene(int buildIndex, Action build) => scenes[buildIndex] = build;

        /// <summary>
        /// Starts a run as the player does: clock and input from zero, the scene loaded in frame 0.
        /// </summary>
        public static void Boot(int buildIndex)
        {
            Unload();
            time = 0;
            frameCount = 0;
            Time.timeScale = 1f;
            InputState.Advance(Array.Empty<string>());
            sceneToLoad = buildIndex;
            Frame();
        }

        /// <summary>
        /// Runs one frame with the given controls held, such as "&lt;Keyboard&gt;/w".
        /// </summary>
        public static void Frame(params string[] held)
        {
            // Every frame advances the clock by a fixed 0.02 s times timeScale, unlike Unity,
            // where the frame time is measured; the boot frame stays at zero.
            if (frameCount++ > 0)
                time += 0.02 * Time.timeScale;

            foreach (var behaviour in Behaviours())
            {
                if (!behaviour.started && behaviour.IsLive)
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
            }

            PhysicsStep();
            Resume(true);
            InputState.Advance(held);

            // Only Start and Update are sent each frame; Unity also calls FixedUpdate and
            // LateUpdate, which no script gets here.
            foreach (var behaviour in Behaviours())
            {
                if (behaviour.started && behaviour.IsLive)
                    behaviour.Send("Update");
            }
            Resume(false);

            foreach (var obj in destroyQueue.ToList())
            {
                if (obj is GameObject go)
                    DestroyObject(go);
                else if (obj is Component component)
                    DestroyComponent(component);
            }
            destroyQueue.Clear();

            if (sceneToLoad is int index)
            {
                sceneToLoad = null;
                Load(index);
            }
        }

        /// <summary>
        /// Lets go of every control before the next frame, so holding a key again is a new press.
        /// </summary>
        public static void ReleaseAll() => InputState.held.Clear();

        private static List<MonoBehaviour> Behaviours() => objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        private static void Resume(bool fixedStep)
        {
            foreach (var coroutine in coroutines.ToList())
            {
                if (coroutine.IsReady(fixedStep))
                    coroutine.Step();
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var coroutine in coroutines.Where(c => c.owner == owner).ToList())
                coroutine.Stop();
        }

        // Circles overlap when their centres are no farther apart than the sum of their radii.
        private static void PhysicsStep()
        {
            var colliders = objects.Where(o => o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<Collider2D>())
                .Where(c => c.enabled).ToList();
            var touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // Any two enabled colliders trigger each other, unlike Unity, which also needs
                    // a Rigidbody2D on one of them; when they part, no OnTriggerExit2D is sent,
                    // whereas Unity sends it.
                    if (Vector2.Distance(a.transform.position, b.transform.position) > a.radius + b.radius)
                        continue;
                    touching.Add((a, b));
                    string message = contacts.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                    SendAll(a.gameObject, message, b);
                    SendAll(b.gameObject, message, a);
                }
            }
            contacts = touching;
        }

        private static void SendAll(GameObject go, string message, Collider2D other)
        {
            foreach (var behaviour in go.components.OfType<MonoBehaviour>().ToList())
                behaviour.Send(message, other);
        }

        private static void Load(int index)
        {
            Unload();
            activeScene = index;
            loading = true;
            scenes[index]();
            loading = false;
            var woken = pendingAwake.ToList();
            pendingAwake.Clear();
            foreach (var behaviour in woken)
            {
                if (!behaviour.awoken && behaviour.gameObject.activeInHierarchy)
                    behaviour.Wake();
            }
        }

        private static void Unload()
        {
            foreach (var go in objects.Where(o => o.transform.parent == null).ToList())
                DestroyObject(go);
            contacts.Clear();
        }

        private static void DestroyObject(GameObject go)
        {
            if (go.destroyed)
                return;
            foreach (var component in go.components.ToList())
                DestroyComponent(component);
            foreach (var child in go.transform.children.ToList())
                DestroyObject(child.gameObject);
            go.destroyed = true;
            objects.Remove(go);
        }

        private static void DestroyComponent(Component component)
        {
            if (component is MonoBehaviour behaviour)
            {
                StopCoroutines(behaviour);
                if (behaviour.awoken)
                {
                    if (behaviour.enabled && component.gameObject.activeInHierarchy)
                        behaviour.Send("OnDisable");
                    behaviour.Send("OnDestroy");
                }
            }
            component.destroyed = true;
            component.gameObject.components.Remove(component);
        }
    }

    public sealed class Coroutine
    {
        private readonly IEnumerator routine;
        internal readonly MonoBehaviour owner;
        private object wait;
        private double resumeAt;
        private int yieldFrame;
        private Coroutine waiter;
        private bool finished;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        // A yield waits at least until the next frame; a nested coroutine wakes its waiter itself.
        internal bool IsReady(bool fixedStep)
        {
            if (finished || wait is Coroutine || Engine.frameCount <= yieldFrame)
                return false;
            if (wait is WaitForFixedUpdate)
                return fixedStep;
            return !fixedStep && Engine.time + 1e-6 >= resumeAt;
        }

        internal void Step()
        {
            while (!finished)
            {
                if (!routine.MoveNext())
                {
                    Stop();
                    if (waiter != null)
                        waiter.Step();
                    return;
                }
                wait = routine.Current;
                yieldFrame = Engine.frameCount;
                resumeAt = wait is WaitForSeconds seconds ? Engine.time + seconds.seconds : 0;
                if (!(wait is Coroutine inner))
                    return;
                if (!inner.finished)
                {
                    inner.waiter = this;
                    return;
                }
            }
        }

        internal void Stop()
        {
            finished = true;
            Engine.coroutines.Remove(this);
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForFixedUpdate
    {
    }
}
