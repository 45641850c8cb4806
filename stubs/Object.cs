// Stand-in for the Unity engine: objects, components and the messages the engine sends them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // As in Unity, the object goes at the end of the frame.
        public static void Destroy(Object obj) => Engine.destroyQueue.Add(obj);

        public static T FindFirstObjectByType<T>() where T : Object
        {
            foreach (var go in Engine.objects.Where(o => o.activeInHierarchy))
            {
                T found = go.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return null;
        }

        // A destroyed object compares equal to null and is false, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object obj) => obj != null;
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class Sprite : Object
    {
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value)
                    return;
                isEnabled = value;
                if (this is MonoBehaviour behaviour && behaviour.awoken && gameObject.activeInHierarchy)
                    behaviour.Send(value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal bool awoken;
        internal bool started;

        internal bool IsLive => enabled && gameObject.activeInHierarchy && !destroyed;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            Engine.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine) => coroutine?.Stop();

        // Messages are the script's own methods, found by name.
        internal void Send(string message, params object[] args)
        {
            var key = (GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
            {
                method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                messages[key] = method;
            }
            // A message that throws stops the whole frame here, because the exception reaches the
            // engine's caller; Unity logs it and goes on with the other scripts.
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal void Wake()
        {
            awoken = true;
            Send("Awake");
            if (enabled && gameObject.activeInHierarchy)
                Send("OnEnable");
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public string tag { get; set; } = "Untagged";
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                // A scene being loaded wakes its components only once all of them exist.
                if (Engine.loading)
                    Engine.pendingAwake.Add(behaviour);
                else if (activeInHierarchy)
                    behaviour.Wake();
            }
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(found);
            return found.ToArray();
        }

        private void Collect<T>(List<T> found)
        {
            if (!activeInHierarchy)
                return;
            found.AddRange(components.OfType<T>());
            foreach (var child in transform.children)
                child.gameObject.Collect(found);
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value)
                return;
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (wasActive != activeInHierarchy)
                Propagate(value);
        }

        private void Propagate(bool active)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                if (!active)
                {
                    Engine.StopCoroutines(behaviour);
                    if (behaviour.awoken && behaviour.enabled)
                        behaviour.Send("OnDisable");
                }
                else if (!behaviour.awoken)
                    behaviour.Wake();
                else if (behaviour.enabled)
                    behaviour.Send("OnEnable");
            }
            foreach (var child in transform.children.ToList())
            {
                if (child.gameObject.activeSelf)
                    child.gameObject.Propagate(active);
            }
        }

        /// <summary>
        /// Only an exact name matches here; Unity's GameObject.Find also accepts a path with
        /// slashes.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        public static GameObject FindWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
    }

    public class Transform : Component
    {
        private Vector3 localPosition;
        internal Transform parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            // Only translation is applied: a parent's rotation and scale do not affect the world
            // position here, as they do in Unity.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public void Translate(Vector3 translation) => position += translation;

        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = world;
        }
    }
}
