// Stand-in for the Unity engine (host): assets by path under Engine.ResourcesRoot. Text and data files
// give a TextAsset; a prefab gives a template object carrying the MonoBehaviour named after it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string[] s_TextExtensions = { ".txt", ".xml", ".json", ".bytes", ".csv", ".html", ".htm", ".yaml", ".fnt" };
        static readonly string[] s_ImageExtensions = { ".png", ".jpg", ".jpeg", ".tga", ".psd" };
        static readonly string[] s_SoundExtensions = { ".ogg", ".wav", ".mp3" };
        /// <summary>
        /// A null array or list of parts gets this many made-up entries, where Unity would restore
        /// the length saved in the prefab.
        /// </summary>
        const int ArrayParts = 20;

        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static Dictionary<string, Type> s_Classes;
        static int s_AssemblyCount;

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        /// <summary>
        /// The asset at <paramref name="path"/>, loaded once. Null only when no file exists and the type or
        /// the path's last part cannot make one.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = Engine.ResourcesRoot + "|" + path + "|" + systemTypeInstance.FullName;
            if (s_Cache.TryGetValue(key, out Object cached) && cached != null)
            {
                GameObject go = cached as GameObject ?? (cached as Component)?.gameObject;
                if (go == null || !go.m_bLive) return cached;
            }
            Object asset = LoadNew(path.Trim('/'), systemTypeInstance);
            if (asset != null) s_Cache[key] = asset;
            return asset;
        }

        /// <summary>
        /// Nothing is unloaded here, where Unity frees assets that are no longer referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

        internal static void ClearCache() { s_Cache.Clear(); }

        static Object LoadNew(string path, Type type)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            string file = FindFile(path);
            string ext = file == null ? null : Path.GetExtension(file).ToLowerInvariant();
            if (file != null && s_TextExtensions.Contains(ext) && type.IsAssignableFrom(typeof(TextAsset)))
            {
                return new TextAsset(File.ReadAllBytes(file)) { name = name };
            }
            // From here on, a missing file does not mean null as it does in Unity: an asset is
            // made from the requested type or the name alone, so a path with no file can still
            // yield a texture, a clip, a template or a component.
            if (type == typeof(TextAsset) || name.Length == 0) return null;
            bool image = file != null && s_ImageExtensions.Contains(ext);
            bool sound = file != null && s_SoundExtensions.Contains(ext);
            // Whether or not an image file exists, the texture is a blank 2x2 placeholder, where
            // Unity would read the file's pixels and size.
            if (typeof(Texture).IsAssignableFrom(type) || (type == typeof(Object) && image)) return new Texture2D(2, 2) { name = name };
            // The clip carries no sound from any file, unlike a clip that Unity loads.
            if (type == typeof(AudioClip) || (type == typeof(Object) && sound)) return new AudioClip { name = name };
            if (type != typeof(Object) && type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type)) return null;

            // The template is built from the class whose name matches the path's last part, where
            // Unity would return the saved prefab.
            GameObject template = MakeTemplate(name);
            if (!typeof(Component).IsAssignableFrom(type)) return template;
            Component c = template.FindComponent(type);
            if (c == null && Engine.IsConcreteComponent(type)) c = template.AddComponent(type);
            return c;
        }

        /// <summary>The file ResourcesRoot/path.ext, matching names without regard to case.</summary>
        static string FindFile(string path)
        {
            string dir = Engine.ResourcesRoot;
            string[] parts = path.Split('/');
            for (int i = 0; i < parts.Length - 1; i++)
            {
                if (!Directory.Exists(dir)) return null;
                dir = Directory.GetDirectories(dir).FirstOrDefault(d => string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase));
                if (dir == null) return null;
            }
            if (!Directory.Exists(dir)) return null;
            string name = parts[parts.Length - 1];
            return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
                .FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// A prefab stand-in (not in the scene): an object named <paramref name="name"/> carrying the
        /// MonoBehaviour of that class name, its null serialized engine/NGUI fields filled with child parts.
        /// </summary>
        static GameObject MakeTemplate(string name)
        {
            GameObject go = new GameObject(name, false);
            go.m_bAutoAdd = true;
            Type cls = FindClass(name);
            if (cls != null) FillFields(go, go.AddComponent(cls), new List<Type>());
            return go;
        }

        static Type FindClass(string name)
        {
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            if (s_Classes == null || assemblies.Length != s_AssemblyCount)
            {
                s_AssemblyCount = assemblies.Length;
                s_Classes = new Dictionary<string, Type>();
                Assembly engine = typeof(Component).Assembly;
                foreach (Assembly a in assemblies)
                {
                    if (a != engine && !a.GetReferencedAssemblies().Any(n => n.Name == engine.GetName().Name)) continue;
                    Type[] types;
                    try { types = a.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                    foreach (Type t in types)
                    {
                        if (t.IsNested || !Engine.IsConcreteComponent(t)) continue;
                        if (!s_Classes.TryGetValue(t.Name, out Type known) || (t.Namespace == null && known.Namespace != null)) s_Classes[t.Name] = t;
                    }
                }
            }
            return s_Classes.TryGetValue(name, out Type found) ? found : null;
        }

        static bool IsPart(Type t)
        {
            return t == typeof(GameObject) || t == typeof(Transform) || t == typeof(Collider)
                || (t.Assembly == typeof(Component).Assembly && Engine.IsConcreteComponent(t));
        }

        /// <summary>One of the project's own MonoBehaviours, a part of the prefab where no code stores into the field.</summary>
        static bool IsOwnPart(Type t, FieldInfo f)
        {
            return typeof(MonoBehaviour).IsAssignableFrom(t) && t.Assembly != typeof(Component).Assembly
                && Engine.IsConcreteComponent(t) && !FieldStores.IsStored(f);
        }

        static object MakePart(GameObject owner, string name, Type t, List<Type> building)
        {
            if (building.Contains(t)) return null;
            GameObject part = new GameObject(name, false);
            part.m_bAutoAdd = true;
            part.m_bPart = true;
            Engine.Reparent(part.transform, owner.transform);
            if (t == typeof(GameObject)) return part;
            if (t == typeof(Transform)) return part.transform;
            Component c = part.AddComponent(t == typeof(Collider) ? typeof(BoxCollider) : t);
            if (t.Assembly != typeof(Component).Assembly) FillFields(part, c, building);
            return c;
        }

        /// <summary>
        /// Fills the component's null serialized fields as its prefab would: engine and NGUI parts, and
        /// parts of the project's own classes that no code stores into, each class once on a branch.
        /// </summary>
        internal static void FillFields(GameObject go, Component c, List<Type> building)
        {
            building = new List<Type>(building) { c.GetType() };
            List<Type> chain = new List<Type>();
            for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) chain.Insert(0, t);
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(HideInInspector)) || f.IsInitOnly || f.IsNotSerialized) continue;
                    Type ft = f.FieldType;
                    object value = f.GetValue(c);
                    Type element = ft.IsArray ? ft.GetElementType() : ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : ft;
                    if (!IsPart(element) && !IsOwnPart(element, f)) continue;
                    if (ft.IsArray)
                    {
                        Array array = (Array)value ?? Array.CreateInstance(ft.GetElementType(), ArrayParts);
                        for (int i = 0; i < array.Length; i++)
                        {
                            if (array.GetValue(i) == null) array.SetValue(MakePart(go, f.Name + "[" + i + "]", element, building), i);
                        }
                        f.SetValue(c, array);
                    }
                    else if (value == null && element != ft)
                    {
                        IList list = (IList)Activator.CreateInstance(ft);
                        for (int i = 0; i < ArrayParts && !building.Contains(element); i++) list.Add(MakePart(go, f.Name + "[" + i + "]", element, building));
                        f.SetValue(c, list);
                    }
                    else if (value == null)
                    {
                        f.SetValue(c, MakePart(go, f.Name, ft, building));
                    }
                }
            }
        }
    }
}
