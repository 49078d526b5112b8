// Stand-in for the Unity engine, which is not available here: objects, components and scripts.
// Only what the project's scripts call; the life cycle itself runs in Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // A destroyed object compares equal to null and is false, as in Unity.
        public static implicit operator bool(Object o) => !IsNull(o);

        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);

        public override int GetHashCode() => base.GetHashCode();

        private static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static T Instantiate<T>(T original) where T : Object => Copy(original, null, false, default, default);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Copy(original, parent, false, default, default);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Copy(original, null, true, position, rotation);

        public static void Destroy(Object obj) => Host.destroyQueue.Add(obj);

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (var go in Host.objects)
            {
                if (go.activeInHierarchy)
                {
                    foreach (var c in go.components)
                    {
                        if (c is T t)
                        {
                            found.Add(t);
                        }
                    }
                }
            }

            return found.ToArray();
        }

        // Copies the object with its children; public and [SerializeField] fields are copied, and a
        // reference into the copied tree points at the copy.
        private static T Copy<T>(T original, Transform parent, bool placed, Vector3 position, Quaternion rotation) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = source.CopyTree(map, parent);
            foreach (var pair in map)
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    // The walk stops below Component, and Behaviour.enabled is an auto-property
                    // whose hidden field is neither public nor [SerializeField]. A copy of a
                    // disabled script therefore comes out enabled, whereas Unity keeps the enabled
                    // state on Instantiate.
                    for (var type = from.GetType(); type != typeof(Component); type = type.BaseType)
                    {
                        foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                            {
                                var value = field.GetValue(from);
                                // A field value that is not an Object is shared, not cloned: a
                                // copied list is the same list in both objects, while Unity's
                                // serialization gives the copy its own list.
                                field.SetValue(pair.Value, value is Object o && map.TryGetValue(o, out var inside) ? inside : value);
                            }
                        }
                    }
                }
            }

            if (placed)
            {
                copy.transform.position = position;
                copy.transform.rotation = rotation;
            }

            Host.RefreshTree(copy, false);
            return (T)map[original];
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public int layer;

        public GameObject(string name = "GameObject", params Type[] components)
        {
            this.name = name;
            Add(Array.IndexOf(components, typeof(RectTransform)) >= 0 ? typeof(RectTransform) : typeof(Transform));
            foreach (var type in components)
            {
                if (!typeof(Transform).IsAssignableFrom(type))
                {
                    Add(type);
                }
            }

            Host.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public Transform transform => (Transform)components[0];

        /// <summary>
        /// The whole name is compared, so a name holding '/' is not read as a hierarchy path as
        /// Unity reads it.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (var go in Host.objects)
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }

            return null;
        }

        public void SetActive(bool value)
        {
            var was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy)
            {
                Host.RefreshTree(this, false);
            }
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }

            return default;
        }

        public T[] GetComponentsInChildren<T>() => transform.GetComponentsInChildren<T>();

        public T AddComponent<T>() where T : Component
        {
            var c = (T)Add(typeof(T));
            Host.RefreshOne(this, false);
            return c;
        }

        internal Component Add(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        internal GameObject CopyTree(Dictionary<Object, Object> map, Transform parent)
        {
            var copy = new GameObject(name, transform.GetType()) { layer = layer, activeSelf = activeSelf };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            if (transform is RectTransform rect)
            {
                ((RectTransform)copy.transform).sizeDelta = rect.sizeDelta;
            }

            copy.transform.SetParent(parent, false);
            for (var i = 1; i < components.Count; i++)
            {
                map[components[i]] = copy.Add(components[i].GetType());
            }

            foreach (var child in transform.children)
            {
                child.gameObject.CopyTree(map, copy.transform);
            }

            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        // Self first, then the active children in order.
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(transform, found);
            return found.ToArray();
        }

        private static void Collect<T>(Transform t, List<T> found)
        {
            if (!t.gameObject.activeInHierarchy)
            {
                return;
            }

            foreach (var c in t.gameObject.components)
            {
                if (c is T item)
                {
                    found.Add(item);
                }
            }

            foreach (var child in t.children)
            {
                Collect(child, found);
            }
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting enabled only stores the flag here, while in Unity it also calls OnEnable or
        /// OnDisable.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;

        internal bool on;

        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartRoutine(this, routine);

        public static void print(object message) => Debug.Log(message);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }

    public sealed class Coroutine
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }

        public string menuName { get; set; }
    }
}
