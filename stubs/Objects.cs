// Stand-in of the Unity engine's object model (Object, GameObject, Component, MonoBehaviour,
// Transform), just what the game's scripts call; Engine.cs drives it. Plain, not a renderer.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        static bool IsNull(Object o) => o is null || o.destroyed;

        public static implicit operator bool(Object o) => !IsNull(o);

        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => base.GetHashCode();

        internal Object Copy() => (Object)MemberwiseClone();

        /// <summary>Copies a GameObject with its children and components.</summary>
        public static Object Instantiate(Object original)
        {
            // Only GameObjects can be copied here; passing a component throws
            // InvalidCastException. Unity clones the component's whole object and returns the
            // matching component of the copy.
            return Engine.Clone((GameObject)original);
        }

        public static void Destroy(Object obj, float t = 0)
        {
            Engine.Destroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            Transform t = target is GameObject go ? go.transform : ((Component)target).transform;
            while (t.parent != null)
            {
                t = t.parent;
            }
            t.gameObject.persistent = true;
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true, persistent;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];

        public GameObject gameObject => this;

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            Engine.ActiveChanged(this, was);
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components)
            {
                if (c is T found && !c.destroyed)
                {
                    return found;
                }
            }
            return null;
        }

        public T[] GetComponents<T>() where T : class
        {
            return components.FindAll(c => c is T && !c.destroyed).ConvertAll(c => c as T).ToArray();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            Engine.Added(c);
            return c;
        }

        public void SendMessage(string methodName)
        {
            Engine.Send(this, methodName, null, true);
        }

        public void SendMessage(string methodName, object value)
        {
            Engine.Send(this, methodName, new[] { value }, true);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            Engine.Send(this, methodName, null, options == SendMessageOptions.RequireReceiver);
        }

        /// <summary>The first active object of that name, as in Unity.</summary>
        public static GameObject Find(string name)
        {
            return Engine.objects.Find(go => go.name == name && go.activeInHierarchy);
        }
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

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }
    }

    /// <summary>
    /// This class has no enabled flag, so every awoken script on an active object gets Update and
    /// messages. Unity skips scripts whose enabled is false.
    /// </summary>
    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time)
        {
            Engine.Schedule(this, methodName, time, -1);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.Schedule(this, methodName, time, repeatRate);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    /// <summary>
    /// World values are the parent's plus the local ones: no rotation or scale is composed.
    /// </summary>
    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Vector3 eulerAngles
        {
            get => parent == null ? localEulerAngles : parent.eulerAngles + localEulerAngles;
            set => localEulerAngles = parent == null ? value : value - parent.eulerAngles;
        }

        public Quaternion localRotation
        {
            get => Quaternion.Euler(localEulerAngles);
            set => localEulerAngles = value.eulerAngles;
        }

        /// <summary>Setting it keeps the world position and angles, as in Unity.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 p = position, e = eulerAngles;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
                eulerAngles = e;
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }
}
