/*
 * Turns messages to and from bytes and text by reflection over their public fields, so most
 * subclasses only declare fields and set ID in their constructor. Pack and Unpack go through the
 * virtual DefaultPack and DefaultUnpack, which call the virtual PackMembers and UnpackMembers, so
 * a subclass can replace either layer. Each type's field list is built once and cached, and the
 * pack, unpack, write and read walks all use that same list, which keeps the four forms in step.
 * Nested records and nested messages are written inline, without an ID.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

namespace TELRELIN.Network.Protocols
{
    /// <summary>
    /// Base of every message. The default members walk the message's public instance fields in
    /// declaration order (base-class fields first): numbers, bool, string, enums (as their
    /// underlying type), arrays and List&lt;T&gt; (a count, then the elements) and nested record
    /// classes (their own public fields). The wire form is little-endian with the ID first as u32
    /// when packed with the ID. The text form writes each value followed by ',', and a record,
    /// array or list as '{' its values '},'; '\' escapes ',', '{', '}' and '\' in strings.
    /// </summary>
    public class ProtocolBase
    {
        /// <summary>
        /// ID is a property, not a field, so the field walk skips it. It reaches the wire only as
        /// the leading u32 that DefaultPack writes when asked.
        /// </summary>
        public ProtocolID ID { get; set; }
        /// <summary>
        /// Set to the packer's buffer on each DefaultPack, replacing the earlier one; unpacking
        /// reads its own argument and leaves this alone.
        /// </summary>
        public byte[] Data { get; set; }
        /// <summary>
        /// Unpacker position after the last field, which shows how many bytes one message used when
        /// more data follows in the same array.
        /// </summary>
        public int UnpackedIndex { get; set; }

        public void Pack()
        {
            Pack(true);
        }

        public void Pack(bool packID)
        {
            DefaultPack(packID);
        }

        /// <summary>
        /// Always expects the leading u32 and overwrites ID with it, even when the constructor set
        /// a different value.
        /// </summary>
        public void Unpack(byte[] data)
        {
            DefaultUnpack(data, true);
        }

        /// <summary>
        /// text is a local copy here, so the unread rest that DefaultParse hands back is dropped;
        /// call DefaultParse directly to keep it.
        /// </summary>
        public bool Parse(string text)
        {
            return DefaultParse(ref text);
        }

        /// <summary>
        /// The text form has no ID, only the fields.
        /// </summary>
        public override string ToString()
        {
            return DefaultToString();
        }

        /// <summary>
        /// Reads only the leading u32 through a fresh unpacker. The array is not consumed, so
        /// Unpack can run on it afterwards.
        /// </summary>
        public static ProtocolID UnpackProtocolID(byte[] data)
        {
            return (ProtocolID)new BinaryUnpacker(data).GetU32();
        }

        public virtual void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            // With packID false the buffer holds just the fields, matching what PackFields writes
            // for a nested message unless PackMembers is overridden.
            if (packID)
            {
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public virtual void PackMembers(ref BinaryPacker packer)
        {
            PackFields(packer, this);
        }

        public virtual void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public virtual void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            UnpackFields(Unpacker, this);
        }

        public virtual string DefaultToString()
        {
            StringBuilder sb = new StringBuilder();
            WriteFields(sb, this);
            return sb.ToString();
        }

        /// <summary>
        /// Reads the fields from the front of text and leaves the rest in text; false when a value does
        /// not parse or the text ends early.
        /// </summary>
        public virtual bool DefaultParse(ref string text)
        {
            int pos = 0;
            bool ok = ReadFields(text, ref pos, this);
            // pos never passes text.Length, so Substring stays in range. On failure, text resumes
            // where reading stopped, and fields read before the failure keep their new values.
            text = text.Substring(pos);
            return ok;
        }

        /// <summary>
        /// Keyed by runtime type. GetOrAdd may run the builder twice under contention, but both
        /// runs produce the same array.
        /// </summary>
        static ConcurrentDictionary<Type, FieldInfo[]> s_Fields = new ConcurrentDictionary<Type, FieldInfo[]>();

        static FieldInfo[] GetFields(Type type)
        {
            return s_Fields.GetOrAdd(type, t =>
            {
                List<Type> chain = new List<Type>();
                // Collects the class chain base-first and stops before ProtocolBase and object, so
                // base-class fields come before derived ones.
                for (Type c = t; c != null && c != typeof(object) && c != typeof(ProtocolBase); c = c.BaseType)
                    chain.Insert(0, c);
                // DeclaredOnly stops a field from appearing twice in the chain. MetadataToken
                // follows declaration order, so moving a field changes both the wire and text
                // layouts.
                return chain.SelectMany(c => c.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                    .OrderBy(f => f.MetadataToken)).ToArray();
            });
        }

        static Type ListElementType(Type type)
        {
            // Only List<T> itself counts as a list; any other collection type falls through and is
            // walked as a record.
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
        }

        static void PackFields(BinaryPacker packer, object record)
        {
            foreach (FieldInfo field in GetFields(record.GetType()))
                PackValue(packer, field.FieldType, field.GetValue(record));
        }

        static void PackValue(BinaryPacker packer, Type type, object value)
        {
            if (type.IsEnum)
            {
                type = Enum.GetUnderlyingType(type);
                // Boxes the value as its underlying number so the unboxing casts in the switch
                // match; an enum over byte packs as one byte.
                value = Convert.ChangeType(value, type);
            }
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean: packer.PackBool((bool)value); return;
                case TypeCode.Byte: packer.PackU8((byte)value); return;
                case TypeCode.SByte: packer.PackS8((sbyte)value); return;
                case TypeCode.UInt16: packer.PackU16((ushort)value); return;
                case TypeCode.Int16: packer.PackS16((short)value); return;
                case TypeCode.UInt32: packer.PackU32((uint)value); return;
                case TypeCode.Int32: packer.PackS32((int)value); return;
                case TypeCode.UInt64: packer.PackU64((ulong)value); return;
                case TypeCode.Int64: packer.PackS64((long)value); return;
                case TypeCode.Single: packer.PackF32((float)value); return;
                case TypeCode.Double: packer.PackF64((double)value); return;
                case TypeCode.String: packer.PackString((string)value); return;
            }
            Type element = type.IsArray ? type.GetElementType() : ListElementType(type);
            if (element != null)
            {
                IList list = (IList)value;
                // A null array or list packs as count 0, the same bytes as an empty one. Example:
                // a uint[] of 7 and 9 packs as u32 2, then 7, then 9.
                packer.PackU32(list == null ? 0u : (uint)list.Count);
                if (list != null)
                    foreach (object item in list)
                        PackValue(packer, element, item);
                return;
            }
            // A null record packs a fresh default instance, so the reader still finds every nested
            // field; this needs a public parameterless constructor.
            PackFields(packer, value ?? Activator.CreateInstance(type));
        }

        static void UnpackFields(BinaryUnpacker unpacker, object record)
        {
            foreach (FieldInfo field in GetFields(record.GetType()))
                field.SetValue(record, UnpackValue(unpacker, field.FieldType));
        }

        static object UnpackValue(BinaryUnpacker unpacker, Type type)
        {
            if (type.IsEnum)
                return Enum.ToObject(type, UnpackValue(unpacker, Enum.GetUnderlyingType(type)));
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean: return unpacker.GetBool();
                case TypeCode.Byte: return unpacker.GetU8();
                case TypeCode.SByte: return unpacker.GetS8();
                case TypeCode.UInt16: return unpacker.GetU16();
                case TypeCode.Int16: return unpacker.GetS16();
                case TypeCode.UInt32: return unpacker.GetU32();
                case TypeCode.Int32: return unpacker.GetS32();
                case TypeCode.UInt64: return unpacker.GetU64();
                case TypeCode.Int64: return unpacker.GetS64();
                case TypeCode.Single: return unpacker.GetF32();
                case TypeCode.Double: return unpacker.GetF64();
                case TypeCode.String: return unpacker.GetString();
            }
            if (type.IsArray)
            {
                // The count is a u32 cast to int; above int.MaxValue it turns negative and
                // Array.CreateInstance throws.
                Array array = Array.CreateInstance(type.GetElementType(), (int)unpacker.GetU32());
                for (int i = 0; i < array.Length; i++)
                    array.SetValue(UnpackValue(unpacker, type.GetElementType()), i);
                return array;
            }
            Type element = ListElementType(type);
            if (element != null)
            {
                IList list = (IList)Activator.CreateInstance(type);
                // A count that turns negative as an int gives an empty list without reading any
                // elements.
                int count = (int)unpacker.GetU32();
                for (int i = 0; i < count; i++)
                    list.Add(UnpackValue(unpacker, element));
                return list;
            }
            // Built through its constructor, so a nested message's ID is set; then every public
            // field is overwritten from the data.
            object record = Activator.CreateInstance(type);
            UnpackFields(unpacker, record);
            return record;
        }

        static void WriteFields(StringBuilder sb, object record)
        {
            foreach (FieldInfo field in GetFields(record.GetType()))
                WriteValue(sb, field.FieldType, field.GetValue(record));
        }

        static void WriteValue(StringBuilder sb, Type type, object value)
        {
            if (type.IsEnum)
            {
                type = Enum.GetUnderlyingType(type);
                value = Convert.ChangeType(value, type);
            }
            TypeCode code = Type.GetTypeCode(type);
            if (code == TypeCode.String)
            {
                // Null writes like an empty string, so both read back as empty. Example: a,b
                // becomes a\,b followed by the separator.
                foreach (char c in (string)value ?? string.Empty)
                {
                    if (c == ',' || c == '{' || c == '}' || c == '\\')
                        sb.Append('\\');
                    sb.Append(c);
                }
                sb.Append(',');
                return;
            }
            if (code != TypeCode.Object)
            {
                // Numbers and bools use the invariant culture, so 1.5 writes as 1.5 and true as
                // True; enums write as their underlying number.
                sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture)).Append(',');
                return;
            }
            sb.Append('{');
            Type element = type.IsArray ? type.GetElementType() : ListElementType(type);
            if (element != null)
            {
                // A null array or list writes {}, the same as an empty one; a uint[] of 7 and 9
                // writes {7,9,},.
                if (value != null)
                    foreach (object item in (IList)value)
                        WriteValue(sb, element, item);
            }
            else
            {
                // A null record writes the fields of a default instance, matching what PackValue
                // does.
                WriteFields(sb, value ?? Activator.CreateInstance(type));
            }
            sb.Append("},");
        }

        static bool ReadFields(string text, ref int pos, object record)
        {
            foreach (FieldInfo field in GetFields(record.GetType()))
            {
                object value;
                // Stops at the first failing field; fields read before it keep their new values.
                if (!ReadValue(text, ref pos, field.FieldType, out value))
                    return false;
                field.SetValue(record, value);
            }
            return true;
        }

        static bool ReadValue(string text, ref int pos, Type type, out object value)
        {
            value = null;
            // Running out of text before a value counts as a failure, so a truncated text never
            // yields default values.
            if (pos >= text.Length)
                return false;
            // Enums and strings also land here, since GetTypeCode gives the underlying code for an
            // enum.
            if (Type.GetTypeCode(type) != TypeCode.Object)
            {
                StringBuilder token = new StringBuilder();
                // A token ends at an unescaped comma or closing brace. A backslash takes the next
                // character as is, and a backslash at the very end is kept.
                for (; pos < text.Length && text[pos] != ',' && text[pos] != '}'; pos++)
                {
                    if (text[pos] == '\\' && pos + 1 < text.Length)
                        pos++;
                    token.Append(text[pos]);
                }
                // Consumes one trailing comma; a closing brace is left for the enclosing
                // container.
                if (pos < text.Length && text[pos] == ',')
                    pos++;
                if (type.IsEnum)
                    return Enum.TryParse(type, token.ToString(), out value);
                try
                {
                    // An empty token fails for numbers and bool but gives an empty string for a
                    // string field.
                    value = Convert.ChangeType(token.ToString(), type, CultureInfo.InvariantCulture);
                    return true;
                }
                catch (Exception e) when (e is FormatException || e is OverflowException)
                {
                    return false;
                }
            }
            // Arrays, lists and records must open with a brace.
            if (text[pos] != '{')
                return false;
            pos++;
            Type element = type.IsArray ? type.GetElementType() : ListElementType(type);
            if (element != null)
            {
                IList items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                // Each element consumes its own trailing comma, so the loop runs until the
                // container's closing brace.
                while (pos < text.Length && text[pos] != '}')
                {
                    object item;
                    if (!ReadValue(text, ref pos, element, out item))
                        return false;
                    items.Add(item);
                }
                // Items are gathered in a List first because the text form writes no count.
                if (type.IsArray)
                {
                    Array array = Array.CreateInstance(element, items.Count);
                    items.CopyTo(array, 0);
                    value = array;
                }
                else
                {
                    value = items;
                }
            }
            else
            {
                value = Activator.CreateInstance(type);
                // A record reads exactly its own fields; an extra value before the closing brace
                // makes the brace check below fail.
                if (!ReadFields(text, ref pos, value))
                    return false;
            }
            if (pos >= text.Length || text[pos] != '}')
                return false;
            pos++;
            // The comma after a closing brace is optional, so the last value in a text may end
            // without one.
            if (pos < text.Length && text[pos] == ',')
                pos++;
            return true;
        }
    }
}
