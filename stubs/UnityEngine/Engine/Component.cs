// Stand-in for the Unity engine (host): a part attached to a GameObject.
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }
        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }

        public Collider collider
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (Collider)m_GameObject.GetComponentFor(typeof(Collider), Assembly.GetCallingAssembly()); }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public T GetComponent<T>() { return (T)(object)m_GameObject.GetComponentFor(typeof(T), Assembly.GetCallingAssembly()); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Component GetComponent(Type type) { return m_GameObject.GetComponentFor(type, Assembly.GetCallingAssembly()); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public T GetComponentInChildren<T>()
        {
            Component c = m_GameObject.FindInChildren(typeof(T), false);
            if (c == null) c = m_GameObject.GetComponentFor(typeof(T), Assembly.GetCallingAssembly());
            return (T)(object)c;
        }

        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }

        public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { m_GameObject.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }
    }
}
