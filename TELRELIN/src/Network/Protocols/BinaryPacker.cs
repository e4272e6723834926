/*
 * Builds an outgoing byte buffer: each Pack call appends one value through a BinaryWriter over one
 * MemoryStream, in call order, so the reader must take fields in that same order. GetBuffer
 * returns a copy of everything packed so far, and packing may go on after it.
 */
using System.IO;
using System.Text;

namespace TELRELIN.Network.Protocols
{
    /// <summary>
    /// Writes values little-endian into a growing buffer; strings as a u32 byte length and UTF-8.
    /// </summary>
    public class BinaryPacker
    {
        MemoryStream m_Stream = new MemoryStream();
        BinaryWriter m_Writer;

        public BinaryPacker()
        {
            m_Writer = new BinaryWriter(m_Stream);
        }

        public void PackBool(bool value) { m_Writer.Write(value); }
        public void PackU8(byte value) { m_Writer.Write(value); }
        public void PackS8(sbyte value) { m_Writer.Write(value); }
        public void PackU16(ushort value) { m_Writer.Write(value); }
        public void PackS16(short value) { m_Writer.Write(value); }
        public void PackU32(uint value) { m_Writer.Write(value); }
        public void PackS32(int value) { m_Writer.Write(value); }
        public void PackU64(ulong value) { m_Writer.Write(value); }
        public void PackS64(long value) { m_Writer.Write(value); }
        public void PackF32(float value) { m_Writer.Write(value); }
        public void PackF64(double value) { m_Writer.Write(value); }

        public void PackString(string value)
        {
            // A null string packs like an empty one: a zero length and no bytes.
            byte[] bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
            // The prefix counts UTF-8 bytes, not characters: "é" packs as length 2, then two
            // bytes.
            m_Writer.Write((uint)bytes.Length);
            m_Writer.Write(bytes);
        }

        public byte[] GetBuffer()
        {
            // Flush moves any bytes the writer still holds into the stream before ToArray copies
            // it.
            m_Writer.Flush();
            return m_Stream.ToArray();
        }
    }
}
