// Stand-in for the Unity engine (host): a scene object holding a Transform and components.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_bActive = true;
        /// <summary>Part of the scene (false for templates made by Resources.Load).</summary>
        internal bool m_bLive;
        /// <summary>Made from a prefab template: adds a missing stand-in component when the project asks for it.</summary>
        internal bool m_bAutoAdd;
        /// <summary>Made for a field of its parent's component (a prefab part).</summary>
        internal bool m_bPart;
        internal bool m_bDestroying;
        readonly Transform m_Transform;

        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool live)
        {
            this.name = name;
            m_bLive = live;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (live) Engine.AddRoot(this);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return m_Transform; } }
        public bool activeSelf { get { return m_bActive; } }
        public bool activeInHierarchy
        {
            get
            {
                if (!m_bLive || m_bDestroyed) return false;
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_bActive) return false;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_bActive == value) return;
            Engine.ChangeHierarchy(this, () => m_bActive = value);
        }

        public Collider collider
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (Collider)GetComponentFor(typeof(Collider), Assembly.GetCallingAssembly()); }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            if (c is MonoBehaviour mb && m_bLive)
            {
                Engine.Register(mb);
                if (activeInHierarchy) Engine.Activate(mb);
            }
            return c;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public T GetComponent<T>() { return (T)(object)GetComponentFor(typeof(T), Assembly.GetCallingAssembly()); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Component GetComponent(Type type) { return GetComponentFor(type, Assembly.GetCallingAssembly()); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public T GetComponentInChildren<T>()
        {
            Component c = FindInChildren(typeof(T), false);
            if (c == null) c = AutoAdd(typeof(T), Assembly.GetCallingAssembly());
            return (T)(object)c;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in m_Components)
            {
                if (!c.m_bDestroyed && c is T t) found.Add(t);
            }
            return found.ToArray();
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            CollectInChildren(typeof(T), includeInactive, c => found.Add((T)(object)c));
            return found.ToArray();
        }

        internal Component GetComponentFor(Type type, Assembly caller)
        {
            Component c = FindComponent(type);
            return c != null ? c : AutoAdd(type, caller);
        }

        internal Component FindComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (!c.m_bDestroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        /// <summary>
        /// A prefab-made object gets the component that the project's code asks for, since the
        /// prefab would have held it (a project component with its widget fields filled as a
        /// prefab's). The stand-in's own lookups (NGUI) never add.
        /// </summary>
        Component AutoAdd(Type type, Assembly caller)
        {
            Assembly engine = typeof(Component).Assembly;
            if (!m_bAutoAdd || m_bDestroyed || caller == engine) return null;
            if (type == typeof(Collider)) type = typeof(BoxCollider);
            if (!Engine.IsConcreteComponent(type) || type == typeof(Transform)) return null;
            // A part asked for a project class that its owner carries answers with the owner's (as
            // PartyWnd.EndPlay asks a page's m_Tween for its PartyObj): the prefab may hold that
            // part on the owner itself.
            if (m_bPart && type.Assembly != engine && transform.parent != null)
            {
                Component owner = transform.parent.gameObject.FindComponent(type);
                if (owner != null) return owner;
            }
            Component c = AddComponent(type);
            if (type.Assembly != engine) Resources.FillFields(this, c, new List<Type>());
            return c;
        }

        internal Component FindInChildren(Type type, bool includeInactive)
        {
            Component first = null;
            CollectInChildren(type, includeInactive, c => { if (first == null) first = c; });
            return first;
        }

        void CollectInChildren(Type type, bool includeInactive, Action<Component> found)
        {
            if (!includeInactive && !activeInHierarchy && m_bLive) return;
            if (!includeInactive && !m_bActive) return;
            foreach (Component c in m_Components.ToArray())
            {
                if (!c.m_bDestroyed && type.IsInstanceOfType(c)) found(c);
            }
            foreach (Transform child in m_Transform.m_Children.ToArray())
            {
                child.m_GameObject.CollectInChildren(type, includeInactive, found);
            }
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        /// <summary>Calls the named method on every MonoBehaviour of this object.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in m_Components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.m_bDestroyed && Engine.CallMessage(mb, methodName, value)) received = true;
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        /// <summary>Calls the named method on every MonoBehaviour of this object and of each parent above it.</summary>
        public void SendMessageUpwards(string methodName)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent) t.m_GameObject.SendMessage(methodName, null, SendMessageOptions.DontRequireReceiver);
        }
    }
}
