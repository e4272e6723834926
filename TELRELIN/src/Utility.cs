using System;
using System.Threading;

namespace TELRELIN
{
    public static class Utility
    {
        private static Random m_Random = new Random();
        private static long m_lUnique = DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond;

        /// <summary>Seeds the random source and the unique-ID counter from the clock.</summary>
        public static void Initialize()
        {
            m_Random = new Random(Environment.TickCount);
            Interlocked.Exchange(ref m_lUnique, DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond);
        }

        /// <summary>A new ID on every read: the counter goes up by one each time.</summary>
        public static long lUnique
        {
            get { return Interlocked.Increment(ref m_lUnique); }
        }

        /// <summary>Drops the fraction (toward zero).</summary>
        public static int ToInt(float fValue) { return (int)fValue; }
        public static int ToInt(double dValue) { return (int)dValue; }
        public static uint ToUInt(float fValue) { return (uint)fValue; }
        public static uint ToUInt(double dValue) { return (uint)dValue; }

        /// <summary>A non-negative random int.</summary>
        public static int GetRandomInt()
        {
            lock (m_Random) return m_Random.Next();
        }

        /// <summary>A random int from min to max, both included.</summary>
        public static int GetRandomInt(int min, int max)
        {
            lock (m_Random) return m_Random.Next(min, max + 1);
        }

        /// <summary>A random float from min to max.</summary>
        public static float GetRandomFloat(float min, float max)
        {
            lock (m_Random) return min + (float)m_Random.NextDouble() * (max - min);
        }

        private static readonly string[] m_SQLWords = { "'", "\"", "\\", ";", "--", "/*", "*/" };

        /// <summary>True when the text holds a quote, backslash, semicolon or SQL comment mark.</summary>
        public static bool IsSQLFilterWord(string pText)
        {
            if (string.IsNullOrEmpty(pText))
                return false;
            foreach (string pWord in m_SQLWords)
            {
                if (pText.Contains(pWord))
                    return true;
            }
            return false;
        }
    }
}
