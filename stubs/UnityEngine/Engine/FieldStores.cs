// Stand-in for the Unity engine (host): which fields the project's code stores into outside a
// constructor, found by walking the compiled methods' instructions (stfld) of the assemblies that
// use the engine. A prefab's own parts are the fields that no such code stores into. A field whose
// object the code destroys (Destroy or DestroyImmediate of the field or of its gameObject, as
// MainScreen.CloseWnd closes m_AfterChoice) counts as stored: a prefab's own part, once destroyed,
// would never come back, so such a field holds what the code makes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

namespace UnityEngine
{
    internal static class FieldStores
    {
        /// <summary>The assemblies already looked at, read or not.</summary>
        static readonly HashSet<Assembly> s_Read = new HashSet<Assembly>();
        static readonly HashSet<FieldInfo> s_Stored = new HashSet<FieldInfo>();
        static Dictionary<short, OpCode> s_OpCodes;

        /// <summary>True when a method of the project, other than a constructor, stores into the field or destroys its object.</summary>
        public static bool IsStored(FieldInfo field)
        {
            Assembly engine = typeof(Component).Assembly;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (!s_Read.Add(assembly) || assembly == engine || !assembly.GetReferencedAssemblies().Any(n => n.Name == engine.GetName().Name)) continue;
                Read(assembly);
            }
            return s_Stored.Contains(field.DeclaringType.IsGenericType ? field.Module.ResolveField(field.MetadataToken) : field);
        }

        static void Read(Assembly assembly)
        {
            Type[] types;
            try { types = assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
            foreach (Type t in types)
            {
                foreach (MethodInfo method in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    byte[] il = method.GetMethodBody()?.GetILAsByteArray();
                    if (il != null) ReadStores(method, il);
                }
            }
        }

        static void ReadStores(MethodInfo method, byte[] il)
        {
            if (s_OpCodes == null)
            {
                s_OpCodes = typeof(OpCodes).GetFields(BindingFlags.Public | BindingFlags.Static)
                    .Select(f => (OpCode)f.GetValue(null)).ToDictionary(o => o.Value);
            }
            int i = 0;
            FieldInfo loaded = null;
            while (i < il.Length)
            {
                short value = il[i] == 0xFE && i + 1 < il.Length ? (short)(0xFE00 | il[++i]) : il[i];
                i++;
                if (!s_OpCodes.TryGetValue(value, out OpCode op)) return;
                FieldInfo last = loaded;
                loaded = null;
                if (op == OpCodes.Stfld)
                {
                    FieldInfo f = Field(method, il, i);
                    if (f != null) s_Stored.Add(f);
                }
                else if (op == OpCodes.Ldfld)
                {
                    loaded = Field(method, il, i);
                }
                else if (last != null && (op == OpCodes.Call || op == OpCodes.Callvirt))
                {
                    // ldfld F; [callvirt get_gameObject;] call Object.Destroy/DestroyImmediate
                    MethodBase called = Method(method, il, i);
                    if (called != null && called.Name == "get_gameObject") loaded = last;
                    else if (called != null && called.DeclaringType == typeof(Object) && called.Name.StartsWith("Destroy")) s_Stored.Add(last);
                }
                i += OperandSize(op.OperandType, il, i);
            }
        }

        static FieldInfo Field(MethodInfo method, byte[] il, int at)
        {
            try
            {
                FieldInfo f = method.Module.ResolveField(BitConverter.ToInt32(il, at),
                    method.DeclaringType.IsGenericType ? method.DeclaringType.GetGenericArguments() : null,
                    method.IsGenericMethod ? method.GetGenericArguments() : null);
                return f.DeclaringType.IsGenericType ? f.Module.ResolveField(f.MetadataToken) : f;
            }
            catch (ArgumentException) { return null; }
        }

        static MethodBase Method(MethodInfo method, byte[] il, int at)
        {
            try
            {
                return method.Module.ResolveMethod(BitConverter.ToInt32(il, at),
                    method.DeclaringType.IsGenericType ? method.DeclaringType.GetGenericArguments() : null,
                    method.IsGenericMethod ? method.GetGenericArguments() : null);
            }
            catch (Exception) { return null; }
        }

        static int OperandSize(OperandType type, byte[] il, int at)
        {
            switch (type)
            {
                case OperandType.InlineNone: return 0;
                case OperandType.ShortInlineBrTarget:
                case OperandType.ShortInlineI:
                case OperandType.ShortInlineVar: return 1;
                case OperandType.InlineVar: return 2;
                case OperandType.InlineI8:
                case OperandType.InlineR: return 8;
                case OperandType.InlineSwitch: return 4 + 4 * BitConverter.ToInt32(il, at);
                default: return 4;
            }
        }
    }
}
