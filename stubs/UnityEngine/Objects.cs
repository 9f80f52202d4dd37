// Stand-in for the Unity engine's scene objects: Object, GameObject, components and MonoBehaviour with
// the engine's call order (Awake inside AddComponent, or on activation for a component added to an
// inactive object; Start before the first Update, OnDestroy), and coroutines (null, WaitForSeconds,
// async operations, nested enumerators and coroutines).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public string name { get; set; }

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        public static Object Instantiate(Object original) => Instantiate<Object>(original);

        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is GameObject go)
                return go.Clone(null) as T;
            // Anything but a GameObject is returned itself, not copied; Unity's Instantiate makes
            // a new copy of any object.
            return original;
        }

        /// <summary>
        /// Does nothing; Unity keeps the object alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        /// <summary>
        /// Unity destroys at the end of the frame; here a GameObject is only flagged, while a
        /// component is removed and sent OnDestroy at once.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
                go.destroyed = true;
            else if (obj is Component c)
                c.gameObject.RemoveComponent(c);
        }

        internal static void DestroyImmediate(GameObject go)
        {
            foreach (var child in go.transform.children.ToArray())
                DestroyImmediate(child.gameObject);
            foreach (var c in go.components.ToArray())
                go.RemoveComponent(c);
            go.destroyed = true;
            Player.Scene.Remove(go);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var go in Player.Scene)
            {
                if (!go.activeInHierarchy || go.destroyed)
                    continue;
                foreach (var c in go.components)
                    if (c is T t)
                        return t;
            }
            return null;
        }

        /// <summary>
        /// Only the name, where Unity adds the type in parentheses.
        /// </summary>
        public override string ToString() => name;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal PrefabInfo prefab;
        bool active = true;

        public Transform transform { get; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = new Transform { gameObjectRef = this };
            components.Add(transform);
            if (inScene)
                Player.Scene.Add(this);
        }

        /// <summary>
        /// Activation sends Awake and OnEnable only to scripts never woken, and deactivating sends
        /// no OnDisable; Unity sends OnEnable and OnDisable on every change.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
            if (activeInHierarchy)
                Wake();
        }

        /// <summary>Components added while the object was inactive get Awake and OnEnable once it is active.</summary>
        void Wake()
        {
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.awoken)
                    mb.Wake();
            foreach (var child in transform.children.ToArray())
                if (child.gameObject.active)
                    child.gameObject.Wake();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type) => AddComponent(type, null);

        /// <summary>A prefab's serialized fields are set before Awake, as in the engine.</summary>
        internal Component AddComponent(Type type, JObject fields)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObjectRef = this;
            c.name = name;
            components.Add(c);
            if (fields != null)
                JsonConvert.PopulateObject(fields.ToString(), c);
            if (c is MonoBehaviour mb && prefab == null && activeInHierarchy)
                mb.Wake();
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T t)
                    return t;
            return default(T);
        }

        internal void RemoveComponent(Component c)
        {
            if (!components.Remove(c))
                return;
            if (c is MonoBehaviour mb)
            {
                Player.Coroutines.RemoveAll(co => co.owner == mb);
                mb.Send("OnDestroy");
            }
            c.destroyed = true;
        }

        /// <summary>Finds an active object by name, or by a path of names from a root object.</summary>
        public static GameObject Find(string name)
        {
            var parts = name.Split('/');
            foreach (var go in Player.Scene)
            {
                if (go.transform.parent != null || go.name != parts[0] || !go.activeInHierarchy)
                    continue;
                var t = go.transform;
                for (var i = 1; i < parts.Length && t != null; i++)
                    t = t.Find(parts[i]);
                if (t != null)
                    return t.gameObject;
            }
            foreach (var go in Player.Scene)
                if (go.name == name && go.activeInHierarchy)
                    return go;
            return null;
        }

        internal GameObject Clone(Transform parent)
        {
            var info = prefab;
            var copy = new GameObject(parent == null ? name + "(Clone)" : name);
            if (parent != null)
                copy.transform.SetParent(parent);
            foreach (var child in transform.children.ToArray())
                child.gameObject.Clone(copy.transform);
            if (info != null)
            {
                foreach (var component in info.Components)
                    copy.AddComponent(PrefabInfo.FindType(component.Key), component.Value);
            }
            else
            {
                // Without prefab data only the component types are copied: field values and
                // transform positions keep their defaults, while Unity copies serialized fields.
                foreach (var c in components)
                    if (!(c is Transform))
                        copy.AddComponent(c.GetType());
            }
            return copy;
        }
    }

    internal class PrefabInfo
    {
        /// <summary>Type name and serialized fields (or null) of each component.</summary>
        public List<KeyValuePair<string, JObject>> Components = new List<KeyValuePair<string, JObject>>();

        internal static Type FindType(string fullName)
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                var type = asm.GetType(fullName);
                if (type != null)
                    return type;
            }
            throw new TypeLoadException("Prefab component type not found: " + fullName);
        }
    }

    public class Component : Object
    {
        internal GameObject gameObjectRef;
        public GameObject gameObject => gameObjectRef;
        public Transform transform => gameObjectRef.transform;
        public T GetComponent<T>() => gameObjectRef.GetComponent<T>();
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Transform parent { get; private set; }
        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// The local position stays as it was; Unity's SetParent by default keeps the world
        /// position and recalculates the local one.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public Transform Find(string childName)
        {
            var t = this;
            foreach (var part in childName.Split('/'))
            {
                t = t.children.Find(c => c.gameObject.name == part);
                if (t == null)
                    return null;
            }
            return t;
        }

        public IEnumerator GetEnumerator() => children.GetEnumerator();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting it sends no OnEnable or OnDisable, unlike Unity.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
    }

    public class ScriptableObject : Object
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal bool awoken;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(this, routine);
            Player.Coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.done = true;
                Player.Coroutines.Remove(routine);
            }
        }

        public void StopAllCoroutines()
        {
            Player.Coroutines.RemoveAll(co => co.owner == this);
        }

        internal void Wake()
        {
            awoken = true;
            Send("Awake");
            Send("OnEnable");
        }

        internal void RunStart()
        {
            if (started)
                return;
            started = true;
            Send("Start");
        }

        /// <summary>Calls a lifecycle method by name, as the engine does; an exception is logged.</summary>
        internal void Send(string method)
        {
            for (var type = GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                var m = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m == null)
                    continue;
                try
                {
                    var result = m.Invoke(this, null);
                    if (result is IEnumerator routine)
                        StartCoroutine(routine);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException);
                }
                return;
            }
        }
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get; internal set; }
        public virtual float progress => isDone ? 1f : 0f;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitingFor;
        float resumeTime;
        int stepFrame = -1;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        /// <summary>Runs the routine until its next yield that is still waiting.</summary>
        internal void Step()
        {
            if (done || !Ready() || (waitingFor == null && stepFrame == Time.frameCount))
                return;
            stepFrame = Time.frameCount;
            waitingFor = null;
            while (stack.Count > 0)
            {
                bool moved;
                try
                {
                    moved = stack.Peek().MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish();
                    return;
                }
                if (!moved)
                {
                    stack.Pop();
                    continue;
                }
                var current = stack.Peek().Current;
                if (current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                waitingFor = current;
                if (current is WaitForSeconds wait)
                    resumeTime = Time.time + wait.seconds;
                return;
            }
            Finish();
        }

        void Finish()
        {
            done = true;
            Player.Coroutines.Remove(this);
        }

        bool Ready()
        {
            switch (waitingFor)
            {
                case null:
                    return true;
                case WaitForSeconds _:
                    return Time.time >= resumeTime;
                case AsyncOperation op:
                    return op.isDone;
                case Coroutine co:
                    return co.done;
                default:
                    return true;
            }
        }
    }
}
