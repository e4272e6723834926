using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace TELRELIN.GameData
{
    /// <summary>
    /// One table of rows V by key K. The key of a row is its first declared public field.
    /// </summary>
    public class _GAMEDATA_<K, V> where V : class, new()
    {
        private static SortedDictionary<K, V> m_Datas = new SortedDictionary<K, V>();

        /// <summary>The row with this key, or null.</summary>
        public static V GetData(K key)
        {
            V pData;
            if (key != null && m_Datas.TryGetValue(key, out pData))
                return pData;
            return null;
        }

        /// <summary>Every row, in key order.</summary>
        public static List<V> GetDataList()
        {
            return m_Datas.Values.ToList();
        }

        public static int GetMaxCount()
        {
            return m_Datas.Count;
        }

        /// <summary>The highest key, or the default key when the table is empty.</summary>
        public static K GetMaxKey()
        {
            return m_Datas.Count > 0 ? m_Datas.Keys.Last() : default(K);
        }

        /// <summary>The rows whose keys lie from minKey to maxKey, both included, in key order.</summary>
        public static List<V> RangeData(K minKey, K maxKey)
        {
            Comparer<K> cmp = Comparer<K>.Default;
            return m_Datas.Where(r => cmp.Compare(r.Key, minKey) >= 0 && cmp.Compare(r.Key, maxKey) <= 0)
                          .Select(r => r.Value).ToList();
        }

        internal static void SetRows(List<V> rows, FieldInfo keyField)
        {
            SortedDictionary<K, V> pDatas = new SortedDictionary<K, V>();
            foreach (V row in rows)
                pDatas[(K)keyField.GetValue(row)] = row;
            m_Datas = pDatas;
        }
    }

    /// <summary>
    /// Load flags, the loader and the word checks shared by every table.
    /// </summary>
    public class _GAMEDATA_
    {
        public static bool m_bLoadXmlEnd = false;
        public static bool m_bLoadPreXmlEnd = false;
        public static UnityEngine.AssetBundle g_AssetVersion = null;

        /// <summary>Class names of every table; each loads from ResDATA/XML/&lt;name&gt;.xml.</summary>
        public static string[] TableNames = new string[]
        {
            "_STRINGDATA_", "_CONNECTION_", "_VERSION_", "_WORDDATA_", "_EXPDATA_", "_HERODATA_", "_HEROGROUPDATA_",
            "CSkillData", "_BUFFDATA_", "_EQUIPDATA_", "_ITEMDATA_", "_SPECIALITEMDATA_", "_COMBINEDATA_",
            "_AREADATA_", "_MAPDATA_", "_MAPPOINTDATA_", "_WAVEDATA_", "_ADVANTRUE_", "_ACTIVITYDATA_",
            "_POINTCOLLECTIONDATA_", "_WORKSHOPDATA_", "_SPECIALNAMEDATA_", "_QUESTDATA_", "_HELPDATA_",
            "_IAB_", "_NEWHANDDATA_",
        };

        /// <summary>
        /// Fills the table named tableName from XML text (root Table, one Row per row, attributes
        /// named after the row's fields, arrays comma-separated). False when the name is unknown or
        /// the text does not parse; the table then keeps its rows.
        /// </summary>
        public static bool LoadTable(string tableName, string xmlText)
        {
            Type rowType = typeof(_GAMEDATA_).Assembly.GetType("TELRELIN.GameData." + tableName);
            if (rowType == null || xmlText == null)
                return false;
            Type tableType = rowType.BaseType;
            while (tableType != null && !(tableType.IsGenericType && tableType.GetGenericTypeDefinition() == typeof(_GAMEDATA_<,>)))
                tableType = tableType.BaseType;
            if (tableType == null)
                return false;

            FieldInfo[] fields = rowType.GetFields(BindingFlags.Public | BindingFlags.Instance).OrderBy(f => f.MetadataToken).ToArray();
            try
            {
                XElement root = XDocument.Parse(xmlText).Root;
                System.Collections.IList rows = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(rowType));
                foreach (XElement xRow in root.Elements("Row"))
                {
                    object row = Activator.CreateInstance(rowType);
                    foreach (XAttribute attr in xRow.Attributes())
                    {
                        FieldInfo field = Array.Find(fields, f => f.Name == attr.Name.LocalName);
                        if (field != null)
                            field.SetValue(row, ParseValue(field.FieldType, attr.Value));
                    }
                    rows.Add(row);
                }
                tableType.GetMethod("SetRows", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { rows, fields[0] });
            }
            catch (Exception e) when (e is System.Xml.XmlException || e is FormatException || e is OverflowException || e is ArgumentException)
            {
                return false;
            }
            return true;
        }

        private static object ParseValue(Type type, string pText)
        {
            if (type == typeof(string))
                return pText;
            if (type.IsArray)
            {
                Type elem = type.GetElementType();
                string[] parts = pText.Length == 0 ? new string[0] : pText.Split(',');
                Array arr = Array.CreateInstance(elem, parts.Length);
                for (int i = 0; i < parts.Length; i++)
                    arr.SetValue(ParseValue(elem, parts[i].Trim()), i);
                return arr;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Array arr = (Array)ParseValue(type.GetGenericArguments()[0].MakeArrayType(), pText);
                return Activator.CreateInstance(type, arr);
            }
            if (type.IsEnum)
                return Enum.Parse(type, pText);
            if (type == typeof(bool))
                return pText == "1" || string.Equals(pText, "true", StringComparison.OrdinalIgnoreCase);
            if (pText.Length == 0)
                return Activator.CreateInstance(type);
            return Convert.ChangeType(pText, type, CultureInfo.InvariantCulture);
        }

        private static bool ContainsWord(_WORDDATA_.WordType eType, string pText)
        {
            if (string.IsNullOrEmpty(pText))
                return false;
            foreach (_WORDDATA_ pWord in _WORDDATA_.GetDataList())
            {
                if (pWord.eType == eType && pWord.pWord.Length > 0 &&
                    pText.IndexOf(pWord.pWord, StringComparison.OrdinalIgnoreCase) >= 0)
                    return true;
            }
            return false;
        }

        /// <summary>True when the text holds a word from the filter list.</summary>
        public static bool IsFilterWord(string pText)
        {
            return ContainsWord(_WORDDATA_.WordType.FILTER, pText);
        }

        /// <summary>True when the text holds a word kept for the game itself (GM, system names).</summary>
        public static bool IsReservedWord(string pText)
        {
            return ContainsWord(_WORDDATA_.WordType.RESERVED, pText);
        }

        /// <summary>True when a name holds a character that names may not use.</summary>
        public static bool IsSpecialWord_Name(string pName)
        {
            return ContainsWord(_WORDDATA_.WordType.SPECIAL_NAME, pName);
        }

        /// <summary>
        /// True when the text is wider than nMaxLength, a character above U+00FF counting two.
        /// </summary>
        public static bool IsStringLengthOver(string pText, int nMaxLength)
        {
            if (pText == null)
                return false;
            int nLength = 0;
            foreach (char c in pText)
                nLength += c > '\u00FF' ? 2 : 1;
            return nLength > nMaxLength;
        }
    }
}
