// Stand-in for Microsoft ActiveX Data Objects (ADODB): a connection that carries its connection
// string, and an in-memory client-side recordset (fields appended, rows added with AddNew, read with
// MoveFirst/MoveNext/EOF). Only the members that the library calls are here.
using System;
using System.Collections;
using System.Collections.Generic;

namespace ADODB
{
    public enum DataTypeEnum
    {
        adEmpty = 0, adSmallInt = 2, adInteger = 3, adSingle = 4, adDouble = 5, adCurrency = 6, adDate = 7,
        adBoolean = 11, adTinyInt = 16, adUnsignedTinyInt = 17, adUnsignedSmallInt = 18, adUnsignedInt = 19,
        adBigInt = 20, adUnsignedBigInt = 21, adNumeric = 131, adDBDate = 133, adDBTimeStamp = 135,
        adBinary = 128, adChar = 129, adWChar = 130, adVarChar = 200, adLongVarChar = 201
    }

    public enum FieldAttributeEnum { adFldUnspecified = -1, adFldIsNullable = 0x20 }
    public enum CursorLocationEnum { adUseServer = 2, adUseClient = 3 }
    public enum CursorTypeEnum { adOpenForwardOnly = 0, adOpenStatic = 3 }
    public enum LockTypeEnum { adLockReadOnly = 1, adLockOptimistic = 3 }

    public class Connection
    {
        public string ConnectionString { get; set; }
    }

    public class Field
    {
        internal Recordset m_Rs;
        internal int m_nIndex;
        public string Name { get; internal set; }
        public DataTypeEnum Type { get; internal set; }
        public int DefinedSize { get; internal set; }

        public object Value
        {
            get { return m_Rs.BiezacyWiersz()[m_nIndex]; }
            set { m_Rs.BiezacyWiersz()[m_nIndex] = value; }
        }
    }

    public class Fields : IEnumerable
    {
        private List<Field> m_Lista = new List<Field>();
        private Recordset m_Rs;
        internal Fields(Recordset rs) { m_Rs = rs; }

        public int Count { get { return m_Lista.Count; } }

        public Field this[object index]
        {
            get
            {
                // A name that no field has gives null in this stub, unlike ADO, which raises an
                // error.
                if (index is string)
                    return m_Lista.Find(f => string.Equals(f.Name, (string)index, StringComparison.OrdinalIgnoreCase));
                return m_Lista[Convert.ToInt32(index)];
            }
        }

        public void Append(string Name, DataTypeEnum Type, int DefinedSize, FieldAttributeEnum Attrib, object FieldValue)
        {
            if (m_Rs.m_bOtwarty)
                throw new InvalidOperationException("Pola dodaje się przed otwarciem zestawu rekordów.");
            m_Lista.Add(new Field { m_Rs = m_Rs, m_nIndex = m_Lista.Count, Name = Name, Type = Type, DefinedSize = DefinedSize });
        }

        public IEnumerator GetEnumerator() { return m_Lista.GetEnumerator(); }
    }

    public class Recordset
    {
        internal bool m_bOtwarty;
        private List<object[]> m_Wiersze = new List<object[]>();
        private int m_nPozycja;

        public Recordset() { Fields = new Fields(this); }

        public Fields Fields { get; private set; }
        public CursorLocationEnum CursorLocation { get; set; }
        public bool EOF { get { return m_nPozycja >= m_Wiersze.Count; } }
        public bool BOF { get { return m_nPozycja < 0 || m_Wiersze.Count == 0; } }

        /// <summary>
        /// This stub ignores every argument, while ADO's Open uses the source, connection, cursor
        /// type and lock type.
        /// </summary>
        public void Open(object Source, object ActiveConnection, CursorTypeEnum CursorType, LockTypeEnum LockType, int Options)
        {
            m_bOtwarty = true;
            m_nPozycja = 0;
        }

        /// <summary>
        /// FieldList and Values are ignored here; ADO writes the given values into the new record.
        /// </summary>
        public void AddNew(object FieldList, object Values)
        {
            if (!m_bOtwarty)
                throw new InvalidOperationException("Zestaw rekordów nie jest otwarty.");
            m_Wiersze.Add(new object[Fields.Count]);
            m_nPozycja = m_Wiersze.Count - 1;
        }

        public void MoveFirst() { m_nPozycja = 0; }
        /// <summary>
        /// At EOF this stub keeps the position, while ADO raises an error.
        /// </summary>
        public void MoveNext() { if (!EOF) m_nPozycja++; }

        internal object[] BiezacyWiersz()
        {
            if (EOF)
                throw new InvalidOperationException("Brak bieżącego rekordu.");
            return m_Wiersze[m_nPozycja];
        }
    }
}
