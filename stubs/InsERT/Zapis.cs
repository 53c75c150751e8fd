// Stand-in for the ERP's COM API (namespace InsERT): how the stand-in's objects are stored.
// One row per object in the ERP table that the library's SQL reads, written with parameters.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace InsERT
{
    internal static class Zapis
    {
        internal static int NowyId(SqlConnection conn, string strTabela, string strPoleId)
        {
            SqlCommand cmd = new SqlCommand("SELECT ISNULL(MAX(" + strPoleId + "),0)+1 FROM " + strTabela, conn);
            return Convert.ToInt32(cmd.ExecuteScalar());
        }

        /// <summary>The ERP refuses to save an object whose symbol another row of the table has; returns its id.</summary>
        internal static int SprawdzSymbol(SqlConnection conn, string strTabela, string strPrefiks, string strSymbol, object oId, string strObiekt)
        {
            if (string.IsNullOrEmpty(strSymbol))
                throw new InvalidOperationException("Brak symbolu: " + strObiekt + ".");
            SqlCommand cmd = new SqlCommand("SELECT COUNT(*) FROM " + strTabela + " WHERE " + strPrefiks + "_Symbol = @symbol AND " + strPrefiks + "_Id <> @id", conn);
            cmd.Parameters.AddWithValue("@symbol", strSymbol);
            cmd.Parameters.AddWithValue("@id", oId is DBNull ? -1 : oId);
            if (Convert.ToInt32(cmd.ExecuteScalar()) > 0)
                throw new InvalidOperationException(char.ToUpper(strObiekt[0]) + strObiekt.Substring(1) + " o symbolu " + strSymbol + " już istnieje.");
            return oId is DBNull ? NowyId(conn, strTabela, strPrefiks + "_Id") : (int)oId;
        }

        /// <summary>Inserts or updates the row whose strPoleId is nId with the given columns.</summary>
        internal static void ZapiszWiersz(SqlConnection conn, string strTabela, string strPoleId, int nId, IDictionary<string, object> kolumny)
        {
            SqlCommand cmd = new SqlCommand("SELECT COUNT(*) FROM " + strTabela + " WHERE " + strPoleId + " = @id", conn);
            cmd.Parameters.AddWithValue("@id", nId);
            bool bIstnieje = Convert.ToInt32(cmd.ExecuteScalar()) > 0;

            cmd = new SqlCommand("", conn);
            cmd.Parameters.AddWithValue("@id", nId);
            List<string> nazwy = new List<string>();
            int n = 0;
            foreach (KeyValuePair<string, object> kv in kolumny)
            {
                string strParam = "@p" + (n++);
                nazwy.Add(bIstnieje ? kv.Key + " = " + strParam : strParam);
                cmd.Parameters.AddWithValue(strParam, kv.Value ?? DBNull.Value);
            }
            if (bIstnieje)
                cmd.CommandText = "UPDATE " + strTabela + " SET " + string.Join(", ", nazwy) + " WHERE " + strPoleId + " = @id";
            else
                cmd.CommandText = "INSERT INTO " + strTabela + " (" + strPoleId + ", " + string.Join(", ", kolumny.Keys) + ") VALUES (@id, " + string.Join(", ", nazwy) + ")";
            cmd.ExecuteNonQuery();
        }

        internal static DataRow Wczytaj(SqlConnection conn, string strSql, int nId)
        {
            SqlDataAdapter adap = new SqlDataAdapter(strSql, conn);
            adap.SelectCommand.Parameters.AddWithValue("@id", nId);
            DataTable tbl = new DataTable();
            adap.Fill(tbl);
            return tbl.Rows.Count > 0 ? tbl.Rows[0] : null;
        }

        internal static DataTable Tabela(SqlConnection conn, string strSql, int nId)
        {
            SqlDataAdapter adap = new SqlDataAdapter(strSql, conn);
            adap.SelectCommand.Parameters.AddWithValue("@id", nId);
            DataTable tbl = new DataTable();
            adap.Fill(tbl);
            return tbl;
        }

        internal static void Wykonaj(SqlConnection conn, string strSql, params object[] wartosci)
        {
            SqlCommand cmd = new SqlCommand(strSql, conn);
            for (int i = 0; i < wartosci.Length; i++)
                cmd.Parameters.AddWithValue("@p" + i, wartosci[i] ?? DBNull.Value);
            cmd.ExecuteNonQuery();
        }

        /// <summary>Writes the own fields set by name into pw_Dane, in the columns pw_Pole names.</summary>
        internal static void ZapiszPolaWlasne(SqlConnection conn, int nTypObiektu, int nId, Dictionary<string, object> pola)
        {
            foreach (KeyValuePair<string, object> kv in pola)
            {
                SqlCommand cmd = new SqlCommand("SELECT pwp_Pole FROM pw_Pole WHERE pwp_TypObiektu = @typ AND pwp_Nazwa = @nazwa", conn);
                cmd.Parameters.AddWithValue("@typ", nTypObiektu);
                cmd.Parameters.AddWithValue("@nazwa", kv.Key);
                object oPole = cmd.ExecuteScalar();
                if (oPole == null || oPole == DBNull.Value)
                    throw new ArgumentException("Nie ma pola własnego " + kv.Key);
                cmd = new SqlCommand("SELECT pwd_Id FROM pw_Dane WHERE pwd_TypObiektu = @typ AND pwd_IdObiektu = @id", conn);
                cmd.Parameters.AddWithValue("@typ", nTypObiektu);
                cmd.Parameters.AddWithValue("@id", nId);
                object oIdDanych = cmd.ExecuteScalar();
                int nIdDanych = oIdDanych == null ? NowyId(conn, "pw_Dane", "pwd_Id") : Convert.ToInt32(oIdDanych);
                Dictionary<string, object> kolumny = new Dictionary<string, object>();
                kolumny["pwd_TypObiektu"] = nTypObiektu;
                kolumny["pwd_IdObiektu"] = nId;
                kolumny[oPole.ToString()] = kv.Value;
                ZapiszWiersz(conn, "pw_Dane", "pwd_Id", nIdDanych, kolumny);
            }
        }

        internal static object Wartosc(DataRow row, string strKolumna)
        {
            return row == null || row[strKolumna] == DBNull.Value ? null : row[strKolumna];
        }
    }

    /// <summary>A collection of the ERP's kind: Liczba items, get_Element counted from 1.</summary>
    public class Kolekcja<T> : System.Collections.IEnumerable
    {
        internal List<T> m_Lista = new List<T>();
        public int Liczba { get { return m_Lista.Count; } }
        public object get_Element(int i) { return m_Lista[i - 1]; }
        internal T Dodany(T element) { m_Lista.Add(element); return element; }
        public System.Collections.IEnumerator GetEnumerator() { return m_Lista.GetEnumerator(); }
    }
}
