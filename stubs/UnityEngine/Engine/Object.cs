// Stand-in for the Unity engine (host): base of every engine object; destroyed objects compare equal to null.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string m_Name = string.Empty;
        internal bool m_bDestroyed;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        /// <summary>Destroys the object at the end of the current frame.</summary>
        public static void Destroy(Object obj) { Engine.DestroyLater(obj); }
        public static void DestroyObject(Object obj) { Engine.DestroyLater(obj); }
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { Engine.DestroyNow(obj); }

        public static Object Instantiate(Object original) { return Engine.Clone(original, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null, null); }

        /// <summary>A copy for an object that is not part of a hierarchy (a text asset, a texture...).</summary>
        internal virtual Object CloneAsset() { return (Object)MemberwiseClone(); }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_bDestroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && m_bDestroyed); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
    }
}
