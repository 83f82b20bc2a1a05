// A plain stand-in for Unity: objects, components, behaviours and their transforms, as the scripts use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object obj) => obj is not null && !obj.destroyed;

        /// <summary>
        /// A component passed here throws an invalid cast in this stub, while Unity's Destroy also
        /// takes a component and removes only that component.
        /// </summary>
        public static void Destroy(Object obj) => Engine.doomed.Add((GameObject)obj);

        // Copies a prefab into the scene; fields that pointed into the prefab point into the copy.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer };
            var map = new Dictionary<object, object> { [original] = copy };
            copy.components.Clear();
            foreach (var c in original.components)
            {
                // The copies join the clone without Awake or OnEnable, and the original's children
                // are not copied, unlike Unity, which clones the whole hierarchy and wakes it.
                copy.components.Add((Component)(map[c] = c.MemberwiseClone()));
            }
            foreach (var c in copy.components)
            {
                for (var t = c.GetType(); t != typeof(Object); t = t.BaseType)
                {
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.GetValue(c) is object v && map.TryGetValue(v, out var to))
                        {
                            f.SetValue(c, to);
                        }
                    }
                }
            }
            copy.transform = copy.GetComponent<Transform>();
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool active = true;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; internal set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active != value)
            {
                active = value;
                // Only this object's own scripts get the message, whatever its parents' state,
                // while Unity sends it through the children too and only when activeInHierarchy
                // changes.
                Engine.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (Engine.objects.Contains(this) && activeInHierarchy)
            {
                Engine.Call(c, "OnEnable");
            }
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public bool CompareTag(string tag) => this.tag == tag;
        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Live().FirstOrDefault(o => o.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    }

    // A child's localPosition is measured from its parent and turns with the parent's localScale.
    public class Transform : Component
    {
        public Transform parent;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation;

        public Vector3 position
        {
            // The parent's rotation and z scale are ignored, while Unity applies the full parent
            // transform.
            get => parent == null ? localPosition : parent.position + new Vector3(localPosition.x * parent.localScale.x, localPosition.y * parent.localScale.y, localPosition.z);
            set => localPosition = parent == null ? value : new Vector3((value.x - parent.position.x) / parent.localScale.x, (value.y - parent.position.y) / parent.localScale.y, value.z);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
        public void Invoke(string methodName, float time) => Engine.After(this, time, methodName, () => Engine.Call(this, methodName));
        public void CancelInvoke(string methodName) => Engine.timers.RemoveAll(t => t.owner == this && t.name == methodName);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    // Keeps its parameters; a trigger counts how often it was set. The host ties a trigger to the message its clip's event sends.
    public class Animator : Component
    {
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        internal readonly Dictionary<string, (string message, float at)> events = new Dictionary<string, (string, float)>();

        public void SetTrigger(string name)
        {
            parameters[name] = (parameters.TryGetValue(name, out var n) ? (int)n : 0) + 1;
            if (events.TryGetValue(name, out var e))
            {
                Engine.After(this, e.at, null, () => Engine.Send(gameObject, e.message));
            }
        }

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetInteger(string name, int value) => parameters[name] = value;
    }

    public class SpriteRenderer : Component { }
}
