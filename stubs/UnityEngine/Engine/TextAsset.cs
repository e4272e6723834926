// Stand-in for the Unity engine (host): a text or data file loaded by Resources.Load.
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }

        public byte[] bytes { get { return m_Bytes; } }
        public string text { get { return new StreamReader(new MemoryStream(m_Bytes)).ReadToEnd(); } }
    }
}
