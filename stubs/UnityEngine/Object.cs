// Stand-in for the game engine's scripting API: objects, components, behaviours and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_destroyed;
        string m_name = string.Empty;

        public virtual string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.m_destroyed;
            bool bNull = ReferenceEquals(b, null) || b.m_destroyed;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return this == other as Object;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name;
        }

        public static void Destroy(Object obj)
        {
            if (obj != null)
                Engine.s_destroyQueue.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component).gameObject;
            go.transform.root.gameObject.m_keep = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = source.CloneTree(null, map);
            clone.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                    Engine.CopyFields(pair.Key, pair.Value, map);
            }
            clone.Activate();
            return (T)map[original];
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Engine.s_objects.ToArray())
            {
                if (!go.activeInHierarchy)
                    continue;
                T found = go.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return null;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> m_components = new List<Component>();
        internal bool m_keep;
        internal bool m_prefab;
        bool m_active = true;
        Transform m_transform;

        public GameObject(string name)
        {
            this.name = name;
            // Every object here gets a RectTransform, while Unity gives a new GameObject a plain
            // Transform.
            m_transform = new RectTransform();
            m_transform.m_gameObject = this;
            Engine.s_objects.Add(this);
        }

        public Transform transform
        {
            get { return m_transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_active; }
        }

        public bool activeInHierarchy
        {
            get { return m_active && !m_destroyed && !m_prefab && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.s_objects)
            {
                // Only an exact name matches here; Unity's Find also takes a path with '/' between
                // names.
                if (go.name == name && go.activeInHierarchy)
                    return go;
            }
            return null;
        }

        public void SetActive(bool value)
        {
            if (m_active == value)
                return;
            if (value)
            {
                m_active = true;
                Activate();
            }
            else
            {
                List<MonoBehaviour> enabled = Behaviours(true);
                m_active = false;
                foreach (MonoBehaviour b in enabled)
                    b.Disable();
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.m_gameObject = this;
            m_components.Add(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null && activeInHierarchy && !Engine.s_loading)
                behaviour.Enable();
            return component;
        }

        public T GetComponent<T>() where T : Object
        {
            if (m_transform is T)
                return m_transform as T;
            foreach (Component c in m_components)
            {
                if (c is T && !c.m_destroyed)
                    return c as T;
            }
            return null;
        }

        public T[] GetComponents<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (Component c in m_components)
            {
                if (c is T && !c.m_destroyed)
                    found.Add(c as T);
            }
            return found.ToArray();
        }

        public T GetComponentInChildren<T>() where T : Object
        {
            if (!activeInHierarchy)
                return null;
            T found = GetComponent<T>();
            if (found != null)
                return found;
            foreach (Transform child in transform.m_children)
            {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null)
                    return found;
            }
            return null;
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in m_components.ToArray())
            {
                MethodInfo method = Engine.FindMethod(c.GetType(), methodName);
                // A component without the method is skipped silently, while Unity's default
                // SendMessage logs an error when nothing receives it.
                if (method == null)
                    continue;
                ParameterInfo[] parameters = method.GetParameters();
                method.Invoke(c, parameters.Length == 0 ? null : new object[] { value });
            }
        }

        // Awake and OnEnable for every behaviour that has just become active in the hierarchy.
        internal void Activate()
        {
            if (Engine.s_loading)
                return;
            foreach (MonoBehaviour b in Behaviours(false))
                b.Enable();
        }

        internal List<MonoBehaviour> Behaviours(bool onlyEnabled)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            if (!activeInHierarchy)
                return list;
            foreach (Component c in m_components)
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && (!onlyEnabled || b.m_enabled))
                    list.Add(b);
            }
            foreach (Transform child in transform.m_children.ToArray())
                list.AddRange(child.gameObject.Behaviours(onlyEnabled));
            return list;
        }

        internal GameObject CloneTree(Transform parent, Dictionary<Object, Object> map)
        {
            GameObject clone = new GameObject(name);
            clone.m_active = m_active;
            map[this] = clone;
            map[transform] = clone.transform;
            RectTransform from = transform as RectTransform;
            RectTransform to = clone.transform as RectTransform;
            // Only scale, position and sizeDelta reach the clone, so localEulerAngles starts at
            // zero; Unity copies rotation too.
            to.localScale = from.localScale;
            to.localPosition = from.localPosition;
            to.sizeDelta = from.sizeDelta;
            if (parent != null)
                clone.transform.SetParent(parent);
            foreach (Component c in m_components)
            {
                Component copy = (Component)Activator.CreateInstance(c.GetType());
                copy.m_gameObject = clone;
                clone.m_components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in transform.m_children)
                child.gameObject.CloneTree(clone.transform, map);
            return clone;
        }

        internal void DestroyNow()
        {
            foreach (MonoBehaviour b in Behaviours(true))
                b.Disable();
            MarkDestroyed();
            if (transform.parent != null)
                transform.parent.m_children.Remove(transform);
        }

        void MarkDestroyed()
        {
            m_destroyed = true;
            transform.m_destroyed = true;
            foreach (Component c in m_components)
                c.m_destroyed = true;
            Engine.s_objects.Remove(this);
            foreach (Transform child in transform.m_children)
                child.gameObject.MarkDestroyed();
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject
        {
            get { return m_gameObject; }
        }

        public Transform transform
        {
            get { return m_gameObject.transform; }
        }

        public override string name
        {
            get { return m_gameObject.name; }
            set { m_gameObject.name = value; }
        }

        public T GetComponent<T>() where T : Object
        {
            return m_gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>() where T : Object
        {
            return m_gameObject.GetComponentInChildren<T>();
        }
    }

    public class Transform : Component
    {
        internal List<Transform> m_children = new List<Transform>();
        Transform m_parent;

        public Vector3 localScale = Vector3.one;
        public Vector3 localPosition;

        public Transform parent
        {
            get { return m_parent; }
        }

        public Transform root
        {
            get { return m_parent == null ? this : m_parent.root; }
        }

        public int childCount
        {
            get { return m_children.Count; }
        }

        public Transform GetChild(int index)
        {
            return m_children[index];
        }

        public void SetParent(Transform parent)
        {
            bool wasActive = gameObject.activeInHierarchy;
            if (m_parent != null)
                m_parent.m_children.Remove(this);
            m_parent = parent;
            if (parent != null)
                parent.m_children.Add(this);
            if (!wasActive && gameObject.activeInHierarchy)
                gameObject.Activate();
        }

        public void SetSiblingIndex(int index)
        {
            m_parent.m_children.Remove(this);
            m_parent.m_children.Insert(Math.Min(index, m_parent.m_children.Count), this);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void Rotate(float x, float y, float z)
        {
            localEulerAngles = localEulerAngles + new Vector3(x, y, z);
        }

        public Vector3 localEulerAngles;
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);

        public Rect rect
        {
            // The rect comes from sizeDelta alone, centred as if the pivot were the middle and the
            // anchors not stretched; Unity also takes the pivot and anchors into account.
            get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); }
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_awake;
        internal bool m_started;
        internal bool m_enabled;
        internal List<Coroutine> m_coroutines = new List<Coroutine>();

        internal void Enable()
        {
            if (m_enabled || m_destroyed)
                return;
            if (!m_awake)
            {
                m_awake = true;
                Engine.Call(this, "Awake");
                if (m_destroyed || !gameObject.activeInHierarchy)
                    return;
            }
            m_enabled = true;
            Engine.Call(this, "OnEnable");
        }

        internal void Disable()
        {
            if (!m_enabled)
                return;
            m_enabled = false;
            StopAllCoroutines();
            Engine.Call(this, "OnDisable");
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine co = new Coroutine(this, routine);
            m_coroutines.Add(co);
            co.Step(null);
            return co;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                routine.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in m_coroutines.ToArray())
                co.Stop();
        }

        public void Invoke(string methodName, float time)
        {
            Engine.s_invokes.Add(new Engine.Invocation(this, methodName, Time.time + time, -1));
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.s_invokes.Add(new Engine.Invocation(this, methodName, Time.time + time, repeatRate));
        }

        public void CancelInvoke(string methodName)
        {
            Engine.s_invokes.RemoveAll(i => i.target == this && i.method == methodName);
        }

        public void CancelInvoke()
        {
            Engine.s_invokes.RemoveAll(i => i.target == this);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    // A running routine: a stack of enumerators, resumed by the frame loop when its wait is over.
    public sealed class Coroutine : YieldInstruction
    {
        MonoBehaviour m_owner;
        Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal object m_wait;
        float m_resumeAt;
        internal bool m_done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner;
            m_stack.Push(routine);
        }

        internal void Stop()
        {
            m_done = true;
            m_owner.m_coroutines.Remove(this);
        }

        internal bool Ready(bool endOfFrame)
        {
            if (m_done)
                return false;
            if (m_wait is WaitForEndOfFrame)
                return endOfFrame;
            if (endOfFrame)
                return false;
            if (m_wait is WaitForSeconds)
                return Time.time >= m_resumeAt;
            if (m_wait is Coroutine)
                return (m_wait as Coroutine).m_done;
            if (m_wait is WWW)
                return (m_wait as WWW).isDone;
            return true;
        }

        internal void Step(object unused)
        {
            while (!m_done && m_stack.Count > 0)
            {
                IEnumerator top = m_stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    // As the engine does: the error is logged and the routine ends.
                    Debug.LogError(e.ToString());
                    Stop();
                    return;
                }
                if (!more)
                {
                    m_stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator)
                {
                    m_stack.Push(current as IEnumerator);
                    continue;
                }
                m_wait = current;
                if (current is WaitForSeconds)
                    m_resumeAt = Time.time + (current as WaitForSeconds).m_seconds;
                return;
            }
            if (!m_done)
                Stop();
        }
    }
}
