// Stand-in for the Unity engine (host): the scene and the frame loop. A stand-in name, not Unity's:
// the player program and tests drive the engine through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal enum Phase { FixedUpdate, Update, EndOfFrame }

        /// <summary>Game time that one Frame() adds.</summary>
        public static float FrameStep = 1f / 30f;
        /// <summary>Folder that Resources.Load reads.</summary>
        public static string ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");
        /// <summary>Set by Application.LoadLevel(0): the host should Reset() and build the start scene again.</summary>
        public static bool RestartRequested;
        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested;

        static readonly List<GameObject> s_Roots = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<Object> s_PendingDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>The live root objects of the scene, in creation order.</summary>
        public static IReadOnlyList<GameObject> Roots { get { return s_Roots.ToArray(); } }

        /// <summary>
        /// Runs one frame: Start for new behaviours, FixedUpdate, Update, coroutines, LateUpdate,
        /// end-of-frame coroutines and destroys; then advances Time by FrameStep.
        /// </summary>
        public static void Frame()
        {
            Input.BeginFrame();
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_bStarted || !mb.m_bOnEnabled || mb.m_bDestroyed) continue;
                mb.m_bStarted = true;
                if (Call(mb, "Start") is IEnumerator routine) StartCoroutine(mb, routine, null);
            }
            // FixedUpdate runs exactly once per frame in this stub. Unity runs it zero or more
            // times per frame to keep its fixed timestep.
            CallAll("FixedUpdate");
            RunCoroutines(Phase.FixedUpdate);
            CallAll("Update");
            RunCoroutines(Phase.Update);
            CallAll("LateUpdate");
            RunCoroutines(Phase.EndOfFrame);
            while (s_PendingDestroy.Count > 0)
            {
                Object[] pending = s_PendingDestroy.ToArray();
                s_PendingDestroy.Clear();
                foreach (Object o in pending) DestroyNow(o);
            }
            Input.EndFrame();
            // Game time moves by the fixed FrameStep here. In Unity it follows the real time each
            // frame took.
            Time.Advance(FrameStep);
        }

        /// <summary>Destroys the whole scene and clears coroutines, input, time and loaded resources for a fresh start scene. PlayerPrefs survive.</summary>
        public static void Reset()
        {
            foreach (GameObject root in s_Roots.ToArray()) DestroyNow(root);
            s_Roots.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_PendingDestroy.Clear();
            Resources.ClearCache();
            Input.Reset();
            Time.Reset();
            RestartRequested = false;
            QuitRequested = false;
        }

        static void CallAll(string method)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_bStarted && mb.m_bOnEnabled && !mb.m_bDestroyed) Call(mb, method);
            }
        }

        /// <summary>Resumes the coroutines whose wait is over; after Update, again for those that waited on one that just ended.</summary>
        static void RunCoroutines(Phase phase)
        {
            bool stepped = true;
            while (stepped)
            {
                stepped = false;
                foreach (Coroutine co in s_Coroutines.ToArray())
                {
                    if (co.m_bDone || !co.IsReady(phase)) continue;
                    stepped = true;
                    if (!co.Step()) s_Coroutines.Remove(co);
                }
                if (phase != Phase.Update) break;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine, methodName);
            s_Coroutines.Add(co);
            if (!co.Step()) s_Coroutines.Remove(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Owner == (object)owner && match(co))
                {
                    co.m_bDone = true;
                    s_Coroutines.Remove(co);
                }
            }
        }

        static MethodInfo FindMethod(Type type, string name)
        {
            if (s_Methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (found != null) break;
            }
            s_Methods[(type, name)] = found;
            return found;
        }

        static object Invoke(MethodInfo method, object target, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        /// <summary>Calls a lifecycle method (no parameters, any access) if the behaviour's class has one.</summary>
        static object Call(MonoBehaviour mb, string name)
        {
            MethodInfo method = FindMethod(mb.GetType(), name);
            return method == null ? null : Invoke(method, mb, null);
        }

        internal static object InvokeByName(MonoBehaviour mb, string name) { return Call(mb, name); }

        /// <summary>SendMessage to one behaviour: a method of that name taking no parameter or one; false when it has none.</summary>
        internal static bool CallMessage(MonoBehaviour mb, string name, object value)
        {
            MethodInfo best = null;
            for (Type t = mb.GetType(); t != null && best == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (m.Name != name) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) { best = m; break; }
                    if (ps.Length == 0 && best == null) best = m;
                }
            }
            if (best == null) return false;
            object[] args = best.GetParameters().Length == 0 ? null : new object[] { value };
            Invoke(best, mb, args);
            return true;
        }

        internal static void AddRoot(GameObject go) { s_Roots.Add(go); }

        internal static void Register(MonoBehaviour mb) { s_Behaviours.Add(mb); }

        /// <summary>Awake (once) and OnEnable for a behaviour whose object is active in the scene.</summary>
        internal static void Activate(MonoBehaviour mb)
        {
            if (!mb.m_bAwoken)
            {
                mb.m_bAwoken = true;
                Call(mb, "Awake");
            }
            if (mb.m_Enabled && !mb.m_bOnEnabled && !mb.m_bDestroyed && mb.gameObject.activeInHierarchy)
            {
                mb.m_bOnEnabled = true;
                Call(mb, "OnEnable");
            }
        }

        static void Deactivate(MonoBehaviour mb)
        {
            if (mb.m_bOnEnabled)
            {
                mb.m_bOnEnabled = false;
                Call(mb, "OnDisable");
            }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.m_bDestroyed || !mb.m_bAwoken || !mb.gameObject.activeInHierarchy) return;
            if (mb.m_Enabled) Activate(mb);
            else Deactivate(mb);
        }

        static List<GameObject> Subtree(GameObject go)
        {
            List<GameObject> list = new List<GameObject>();
            void Walk(GameObject o)
            {
                list.Add(o);
                foreach (Transform child in o.transform.m_Children) Walk(child.m_GameObject);
            }
            Walk(go);
            return list;
        }

        /// <summary>Applies a change (SetActive, a new parent) and sends Awake/OnEnable/OnDisable to what it switched on or off.</summary>
        internal static void ChangeHierarchy(GameObject go, Action change)
        {
            List<GameObject> objects = Subtree(go);
            bool[] before = objects.ConvertAll(o => o.activeInHierarchy).ToArray();
            change();
            for (int i = 0; i < objects.Count; i++)
            {
                GameObject o = objects[i];
                bool after = o.activeInHierarchy;
                if (after == before[i]) continue;
                foreach (Component c in o.m_Components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.m_bDestroyed) continue;
                    if (after)
                    {
                        if (!o.activeInHierarchy) break;
                        Activate(mb);
                    }
                    else
                    {
                        Deactivate(mb);
                        StopCoroutines(mb, co => true);
                    }
                }
            }
        }

        /// <summary>Moves a transform in the hierarchy; an object put under a live parent joins the scene.</summary>
        internal static void Reparent(Transform t, Transform parent)
        {
            GameObject go = t.m_GameObject;
            if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
            else s_Roots.Remove(go);
            t.m_Parent = parent;
            if (parent == null)
            {
                if (go.m_bLive) s_Roots.Add(go);
                return;
            }
            parent.m_Children.Add(t);
            if (parent.m_GameObject.m_bLive && !go.m_bLive) MakeLive(go);
        }

        static void MakeLive(GameObject go)
        {
            foreach (GameObject o in Subtree(go))
            {
                o.m_bLive = true;
                foreach (Component c in o.m_Components)
                {
                    if (c is MonoBehaviour mb) Register(mb);
                }
            }
        }

        internal static void DestroyLater(Object obj)
        {
            if (obj == null || s_PendingDestroy.Contains(obj)) return;
            s_PendingDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go) DestroyGameObject(go);
            else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
            else if (obj is Component c) DestroyComponent(c);
            else obj.m_bDestroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                Deactivate(mb);
                if (mb.m_bAwoken) Call(mb, "OnDestroy");
                Forget(mb);
            }
            c.m_GameObject.m_Components.Remove(c);
            c.m_bDestroyed = true;
        }

        static void Forget(MonoBehaviour mb)
        {
            StopCoroutines(mb, co => true);
            s_Behaviours.Remove(mb);
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.m_bDestroying) return;
            go.m_bDestroying = true;
            List<GameObject> objects = Subtree(go);
            List<GameObject> active = objects.FindAll(o => o.activeInHierarchy);
            foreach (GameObject o in active)
            {
                foreach (Component c in o.m_Components.ToArray())
                {
                    if (c is MonoBehaviour mb && !mb.m_bDestroyed) Deactivate(mb);
                }
            }
            foreach (GameObject o in objects)
            {
                foreach (Component c in o.m_Components.ToArray())
                {
                    if (c is MonoBehaviour mb && !mb.m_bDestroyed && mb.m_bAwoken) Call(mb, "OnDestroy");
                }
            }
            Transform t = go.transform;
            if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
            else s_Roots.Remove(go);
            t.m_Parent = null;
            foreach (GameObject o in objects)
            {
                o.m_bDestroyed = true;
                foreach (Component c in o.m_Components)
                {
                    c.m_bDestroyed = true;
                    if (c is MonoBehaviour mb) Forget(mb);
                }
            }
        }

        internal static bool IsConcreteComponent(Type type)
        {
            return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.ContainsGenericParameters
                && type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour) && type != typeof(Transform);
        }

        /// <summary>
        /// Object.Instantiate: deep-clones a GameObject hierarchy (or the one a component sits on) into the
        /// scene, references inside it pointing at the clones; other objects are copied.
        /// </summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = original.CloneAsset();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = CopyTree(source, null, map);
            root.name = source.name + "(Clone)";
            if (position.HasValue) root.transform.localPosition = position.Value;
            if (rotation.HasValue) root.transform.localRotation = rotation.Value;
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            }
            s_Roots.Add(root);
            ChangeHierarchy(root, () => MakeLive(root));
            return original is Component ? map[original] : root;
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name, false);
            go.layer = src.layer;
            go.tag = src.tag;
            go.m_bActive = src.m_bActive;
            go.m_bAutoAdd = src.m_bAutoAdd;
            go.m_bPart = src.m_bPart;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            if (parent != null)
            {
                go.transform.m_Parent = parent;
                parent.m_Children.Add(go.transform);
            }
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_bDestroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = go;
                if (c is Behaviour b) ((Behaviour)copy).m_Enabled = b.m_Enabled;
                go.m_Components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.m_Children) CopyTree(child.m_GameObject, go.transform, map);
            return go;
        }

        static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    // Private fields are copied too, unlike Unity, which gives a clone only the
                    // fields it serializes (public or marked SerializeField).
                    if (TryCopyValue(f.GetValue(src), map, out object value)) f.SetValue(dst, value);
                }
            }
        }

        /// <summary>
        /// The value a clone's field gets: engine objects remapped into the clone, arrays and lists copied
        /// (elements remapped); collections Unity would not serialize keep the clone's own value.
        /// </summary>
        static bool TryCopyValue(object value, Dictionary<Object, Object> map, out object copy)
        {
            copy = value;
            if (value == null || value is string || value.GetType().IsValueType) return true;
            if (value is Object o)
            {
                if (map.TryGetValue(o, out Object mapped)) copy = mapped;
                return true;
            }
            if (value is Array array)
            {
                Array arrayCopy = (Array)array.Clone();
                for (int i = 0; i < arrayCopy.Length; i++)
                {
                    if (arrayCopy.GetValue(i) is Object element && map.TryGetValue(element, out Object mapped)) arrayCopy.SetValue(mapped, i);
                }
                copy = arrayCopy;
                return true;
            }
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object element in (IList)value) list.Add(element is Object elementObj && map.TryGetValue(elementObj, out Object mapped) ? mapped : element);
                copy = list;
                return true;
            }
            // An object of a serializable class is shared by the original and the clone here.
            // Unity gives the clone its own copy.
            return type.IsSerializable && !(value is IEnumerable);
        }
    }
}
