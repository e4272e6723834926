/*
 * Decodes a packet field by field: every Get call goes through Take, which slices the next count
 * bytes at Index and moves Index past them. Reads must follow the order the sender packed, and
 * setting Index lets a caller skip or reread bytes.
 */
using System;
using System.Buffers.Binary;
using System.Text;

namespace TELRELIN.Network.Protocols
{
    /// <summary>
    /// Reads what BinaryPacker wrote, from Index onwards; Index moves past each value read.
    /// </summary>
    public class BinaryUnpacker
    {
        byte[] m_Data;

        public int Index { get; set; }

        public BinaryUnpacker(byte[] data)
        {
            m_Data = data;
            Index = 0;
        }

        ReadOnlySpan<byte> Take(int count)
        {
            // When fewer than count bytes remain, the span constructor throws before Index moves,
            // so Index stays where it was.
            ReadOnlySpan<byte> span = new ReadOnlySpan<byte>(m_Data, Index, count);
            Index += count;
            return span;
        }

        /// <summary>
        /// Any nonzero byte reads as true, which matches the one-byte bool BinaryPacker writes.
        /// </summary>
        public bool GetBool() { return Take(1)[0] != 0; }
        public byte GetU8() { return Take(1)[0]; }
        public sbyte GetS8() { return (sbyte)Take(1)[0]; }
        public ushort GetU16() { return BinaryPrimitives.ReadUInt16LittleEndian(Take(2)); }
        public short GetS16() { return BinaryPrimitives.ReadInt16LittleEndian(Take(2)); }
        public uint GetU32() { return BinaryPrimitives.ReadUInt32LittleEndian(Take(4)); }
        public int GetS32() { return BinaryPrimitives.ReadInt32LittleEndian(Take(4)); }
        public ulong GetU64() { return BinaryPrimitives.ReadUInt64LittleEndian(Take(8)); }
        public long GetS64() { return BinaryPrimitives.ReadInt64LittleEndian(Take(8)); }
        public float GetF32() { return BinaryPrimitives.ReadSingleLittleEndian(Take(4)); }
        public double GetF64() { return BinaryPrimitives.ReadDoubleLittleEndian(Take(8)); }

        public string GetString()
        {
            // The prefix counts bytes, not characters; a length of 0 gives an empty string.
            int length = (int)GetU32();
            // Example: prefix 3 followed by the bytes of "abc" moves Index by 7 in all, 4 for the
            // prefix and 3 for the text.
            return Encoding.UTF8.GetString(Take(length));
        }
    }
}
