// Stand-in for SQL Server with the ERP's database: runs a batch or an RPC on SQLite and writes the
// results as TDS tokens (COLMETADATA, ROW, DONE, RETURNVALUE). Column types come from SQLite's
// declared type where there is one (money, decimal, int, bit, datetime, text, blob), else from the
// values; a convert(type, ...) column keeps the type that the T-SQL named.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    internal class Parametr
    {
        internal string Nazwa;
        internal bool Wyjsciowy;
        internal byte Typ;
        internal byte Dlugosc;
        internal byte Precyzja, Skala;
        internal object Wartosc;
    }

    /// <summary>Reads the RPC request: the procedure name or id and its parameters.</summary>
    internal class CzytnikRpc
    {
        private byte[] m_Dane;
        private int m_nPoz;
        internal string Procedura;
        internal List<Parametr> Parametry = new List<Parametr>();

        internal CzytnikRpc(byte[] dane, int nPoz)
        {
            m_Dane = dane;
            m_nPoz = nPoz;
            int nDl = U16();
            // Of the procedures sent by id, only sp_executesql is recognized; any other id becomes
            // "?", whereas SQL Server also runs the other system procedures sent by id, such as
            // sp_prepare and sp_execute.
            if (nDl == 0xFFFF)
                Procedura = U16() == 10 ? "sp_executesql" : "?";
            else
                Procedura = Tekst(nDl);
            U16();
            while (m_nPoz < m_Dane.Length && m_Dane[m_nPoz] != 0x80 && m_Dane[m_nPoz] != 0xFF)
            {
                Parametr p = new Parametr();
                p.Nazwa = Tekst(m_Dane[m_nPoz++]);
                p.Wyjsciowy = (m_Dane[m_nPoz++] & 1) != 0;
                p.Wartosc = Wartosc(p);
                Parametry.Add(p);
            }
        }

        private int U16() { int n = BitConverter.ToUInt16(m_Dane, m_nPoz); m_nPoz += 2; return n; }
        private int I32() { int n = BitConverter.ToInt32(m_Dane, m_nPoz); m_nPoz += 4; return n; }
        private byte[] Bajty(int n) { byte[] b = new byte[n]; Array.Copy(m_Dane, m_nPoz, b, 0, n); m_nPoz += n; return b; }
        private string Tekst(int nZnaki) { string s = Encoding.Unicode.GetString(m_Dane, m_nPoz, nZnaki * 2); m_nPoz += nZnaki * 2; return s; }

        private byte[] Plp()
        {
            ulong nCalosc = BitConverter.ToUInt64(m_Dane, m_nPoz);
            m_nPoz += 8;
            if (nCalosc == ulong.MaxValue)
                return null;
            MemoryStream ms = new MemoryStream();
            int nKawalek;
            while ((nKawalek = I32()) > 0)
                ms.Write(Bajty(nKawalek), 0, nKawalek);
            return ms.ToArray();
        }

        private object Wartosc(Parametr p)
        {
            p.Typ = m_Dane[m_nPoz++];
            switch (p.Typ)
            {
                case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24:
                    {
                        p.Dlugosc = m_Dane[m_nPoz++];
                        int n = m_Dane[m_nPoz++];
                        if (n == 0)
                            return null;
                        byte[] b = Bajty(n);
                        if (p.Typ == 0x26)
                            return n == 1 ? b[0] : n == 2 ? BitConverter.ToInt16(b, 0) : n == 4 ? BitConverter.ToInt32(b, 0) : BitConverter.ToInt64(b, 0);
                        if (p.Typ == 0x68)
                            return b[0] != 0;
                        if (p.Typ == 0x6D)
                            return n == 4 ? BitConverter.ToSingle(b, 0) : BitConverter.ToDouble(b, 0);
                        if (p.Typ == 0x6E)
                            return n == 4 ? BitConverter.ToInt32(b, 0) / 10000m : (((long)BitConverter.ToInt32(b, 0) << 32) | BitConverter.ToUInt32(b, 4)) / 10000m;
                        if (p.Typ == 0x24)
                            return new Guid(b).ToString();
                        if (n == 4)
                            return new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(b, 0)).AddMinutes(BitConverter.ToUInt16(b, 2));
                        return new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(b, 0)).AddMilliseconds(BitConverter.ToUInt32(b, 4) / 0.3);
                    }
                case 0x6A: case 0x6C:
                    {
                        p.Dlugosc = m_Dane[m_nPoz++];
                        p.Precyzja = m_Dane[m_nPoz++];
                        p.Skala = m_Dane[m_nPoz++];
                        int n = m_Dane[m_nPoz++];
                        if (n == 0)
                            return null;
                        bool bDodatnia = m_Dane[m_nPoz++] == 1;
                        byte[] b = Bajty(n - 1);
                        byte[] b16 = new byte[16];
                        Array.Copy(b, b16, b.Length);
                        return new decimal(BitConverter.ToInt32(b16, 0), BitConverter.ToInt32(b16, 4), BitConverter.ToInt32(b16, 8), !bDodatnia, p.Skala);
                    }
                case 0x28:
                    {
                        int n = m_Dane[m_nPoz++];
                        if (n == 0)
                            return null;
                        byte[] b = Bajty(3);
                        return new DateTime(1, 1, 1).AddDays(b[0] | (b[1] << 8) | (b[2] << 16));
                    }
                case 0x2A:
                    {
                        p.Skala = m_Dane[m_nPoz++];
                        int n = m_Dane[m_nPoz++];
                        if (n == 0)
                            return null;
                        byte[] b = Bajty(n);
                        long nCzas = 0;
                        for (int i = n - 4; i >= 0; i--)
                            nCzas = (nCzas << 8) | b[i];
                        int nDni = b[n - 3] | (b[n - 2] << 8) | (b[n - 1] << 16);
                        return new DateTime(1, 1, 1).AddDays(nDni).AddTicks(nCzas * (long)Math.Pow(10, 7 - p.Skala));
                    }
                case 0xA7: case 0xAF: case 0xE7: case 0xEF: case 0xA5: case 0xAD:
                    {
                        bool bTekst = p.Typ != 0xA5 && p.Typ != 0xAD;
                        int nMax = U16();
                        // The five collation bytes of a character parameter are skipped, and
                        // non-Unicode text is always decoded with code page 1250, whereas SQL
                        // Server uses the collation sent with the parameter.
                        if (bTekst)
                            m_nPoz += 5;
                        byte[] b;
                        if (nMax == 0xFFFF)
                            b = Plp();
                        else
                        {
                            int n = U16();
                            b = n == 0xFFFF ? null : Bajty(n);
                        }
                        if (b == null)
                            return null;
                        if (!bTekst)
                            return b;
                        return p.Typ == 0xE7 || p.Typ == 0xEF ? Encoding.Unicode.GetString(b) : Encoding.GetEncoding(1250).GetString(b);
                    }
                case 0x22: case 0x23: case 0x63:
                    {
                        I32();
                        if (p.Typ != 0x22)
                            m_nPoz += 5;
                        int n = I32();
                        if (n == -1)
                            return null;
                        byte[] b = Bajty(n);
                        return p.Typ == 0x22 ? (object)b : p.Typ == 0x63 ? Encoding.Unicode.GetString(b) : Encoding.GetEncoding(1250).GetString(b);
                    }
            }
            throw new NotSupportedException("Nieobsługiwany typ parametru 0x" + p.Typ.ToString("X2"));
        }
    }

    internal static class Wykonawca
    {
        private const byte DONE = 0xFD, DONEPROC = 0xFE, DONEINPROC = 0xFF;

        internal static void Wsad(Sesja sesja, Odpowiedz odp, string strSql)
        {
            Wykonaj(sesja, odp, strSql, new List<Parametr>(), DONE, true);
        }

        internal static void Rpc(Sesja sesja, Odpowiedz odp, CzytnikRpc rpc)
        {
            bool bOk;
            List<Parametr> wyjscie = new List<Parametr>();
            if (rpc.Procedura == "sp_executesql")
            {
                List<Parametr> parametry = rpc.Parametry.GetRange(Math.Min(2, rpc.Parametry.Count), Math.Max(0, rpc.Parametry.Count - 2));
                bOk = Wykonaj(sesja, odp, (string)rpc.Parametry[0].Wartosc, parametry, DONEINPROC, false);
            }
            else
            {
                try
                {
                    DataTable wynik = Procedury.Wykonaj(sesja.Baza, rpc.Procedura, rpc.Parametry);
                    if (wynik != null)
                    {
                        Wyniki(odp, wynik, new Dictionary<string, string>());
                        odp.Done(DONEINPROC, 0x11, 0xC1, wynik.Rows.Count);
                    }
                    bOk = true;
                }
                catch (Exception ex)
                {
                    odp.Blad(ex.Message);
                    bOk = false;
                }
            }
            odp.W.Write((byte)0x79);
            // The return status is always 0 or -6, not a value set by a procedure's RETURN as on
            // SQL Server.
            odp.W.Write(bOk ? 0 : -6);
            // For sp_executesql, output parameters go back with the values the client sent, since
            // the statements never write to them; SQL Server returns the values the batch
            // assigned.
            for (int i = 0; i < rpc.Parametry.Count; i++)
                if (rpc.Parametry[i].Wyjsciowy)
                    WartoscZwrotna(odp, i, rpc.Parametry[i]);
            odp.Done(DONEPROC, (ushort)(bOk ? 0 : 2), 0, 0);
        }

        private static bool Wykonaj(Sesja sesja, Odpowiedz odp, string strSql, List<Parametr> parametry, byte nDone, bool bOstatniBezMore)
        {
            List<string> instrukcje = TSql.Podziel(strSql);
            for (int i = 0; i < instrukcje.Count; i++)
            {
                bool bOstatnia = i == instrukcje.Count - 1;
                ushort nMore = (ushort)(bOstatnia && bOstatniBezMore ? 0 : 1);
                try
                {
                    Dictionary<string, string> typy = new Dictionary<string, string>();
                    string strSqlite = TSql.Przepisz(instrukcje[i], typy);
                    if (strSqlite == null)
                    {
                        odp.Done(nDone, nMore, 0, 0);
                        continue;
                    }
                    SqliteCommand cmd = new SqliteCommand(strSqlite, sesja.Baza, sesja.TransakcjaBazy);
                    foreach (string strZmienna in TSql.Zmienne(strSqlite))
                    {
                        Parametr p = parametry.Find(x => string.Equals(x.Nazwa, strZmienna, StringComparison.OrdinalIgnoreCase));
                        if (p == null)
                            throw new InvalidOperationException("Must declare the scalar variable \"" + strZmienna + "\".");
                        if (!cmd.Parameters.Contains(strZmienna))
                            cmd.Parameters.AddWithValue(strZmienna, DoSqlite(p.Wartosc));
                    }
                    using (SqliteDataReader r = cmd.ExecuteReader())
                    {
                        if (r.FieldCount > 0)
                        {
                            DataTable tbl = Tabela(r);
                            Wyniki(odp, tbl, typy);
                            odp.Done(nDone, (ushort)(0x10 | nMore), 0xC1, tbl.Rows.Count);
                        }
                        else
                            odp.Done(nDone, (ushort)(0x10 | nMore), 0xC3, Math.Max(0, r.RecordsAffected));
                    }
                    if (strSqlite.TrimStart().StartsWith("CREATE", StringComparison.OrdinalIgnoreCase) || strSqlite.TrimStart().StartsWith("ALTER", StringComparison.OrdinalIgnoreCase))
                        TSql.OdswiezKolumny(sesja.Baza);
                }
                catch (Exception ex)
                {
                    odp.Blad(ex.Message);
                    // The batch stops at the first statement that fails, whereas SQL Server goes
                    // on with the next statement after many statement-level errors.
                    odp.Done(nDone, (ushort)(bOstatniBezMore ? 2 : 3), 0, 0);
                    return false;
                }
            }
            if (instrukcje.Count == 0)
                odp.Done(nDone, (ushort)(bOstatniBezMore ? 0 : 1), 0, 0);
            return true;
        }

        internal static object DoSqlite(object o)
        {
            // Dates are bound as text to whole seconds and decimals as double, so milliseconds and
            // decimal digits beyond double precision are lost, unlike SQL Server, which keeps
            // datetime to about 1/300 s and decimal exactly.
            if (o == null)
                return DBNull.Value;
            if (o is DateTime)
                return ((DateTime)o).ToString("yyyy-MM-dd HH:mm:ss");
            if (o is bool)
                return (bool)o ? 1 : 0;
            if (o is decimal)
                return (double)(decimal)o;
            return o;
        }

        /// <summary>Reads all rows, keeping the declared type of each column in its Caption.</summary>
        private static DataTable Tabela(SqliteDataReader r)
        {
            DataTable tbl = new DataTable();
            for (int i = 0; i < r.FieldCount; i++)
            {
                string strNazwa = r.GetName(i);
                while (tbl.Columns.Contains(strNazwa))
                    strNazwa += "_";
                DataColumn kol = tbl.Columns.Add(strNazwa, typeof(object));
                kol.Caption = (r.GetDataTypeName(i) ?? "").ToLowerInvariant();
                kol.ExtendedProperties["nazwa"] = r.GetName(i);
            }
            while (r.Read())
            {
                object[] wiersz = new object[r.FieldCount];
                for (int i = 0; i < r.FieldCount; i++)
                {
                    try
                    {
                        wiersz[i] = r.GetValue(i);
                    }
                    catch (Exception)
                    {
                        wiersz[i] = r.IsDBNull(i) ? (object)DBNull.Value : r.GetString(i);
                    }
                }
                tbl.Rows.Add(wiersz);
            }
            return tbl;
        }

        // Typ kolumny TDS: i - int, l - bigint, b - bit, f - float, m - money, d - decimal, t - datetime, s - tekst, x - bajty
        private static char TypKolumny(DataTable tbl, DataColumn kol, Dictionary<string, string> typy)
        {
            string strWskazany;
            if (typy.TryGetValue(((string)kol.ExtendedProperties["nazwa"] ?? kol.ColumnName).ToLowerInvariant(), out strWskazany))
            {
                char cWskazany = TypDeklarowany(strWskazany);
                bool bPasuje = cWskazany != ' ';
                foreach (DataRow wiersz in tbl.Rows)
                    if (bPasuje && wiersz[kol] is string && "ilmdfbt".IndexOf(cWskazany) >= 0)
                    {
                        string s = (string)wiersz[kol];
                        double d;
                        bPasuje = cWskazany == 't' ? TSql.JestData(s) : double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d);
                    }
                if (bPasuje)
                    return cWskazany;
            }
            char cTyp = TypDeklarowany(kol.Caption);
            return cTyp != ' ' ? cTyp : TypWartosci(tbl, kol);
        }

        private static char TypDeklarowany(string strDekl)
        {
            if (strDekl.Contains("bigint")) return 'l';
            if (strDekl.Contains("int")) return 'i';
            if (strDekl.Contains("bit") || strDekl.Contains("bool")) return 'b';
            if (strDekl.Contains("money")) return 'm';
            if (strDekl.Contains("dec") || strDekl.Contains("numeric")) return 'd';
            if (strDekl.Contains("float") || strDekl.Contains("real") || strDekl.Contains("double")) return 'f';
            if (strDekl.Contains("date") || strDekl.Contains("time")) return 't';
            if (strDekl.Contains("char") || strDekl.Contains("text")) return 's';
            if (strDekl.Contains("binary") || strDekl.Contains("image") || strDekl.Contains("blob")) return 'x';
            return ' ';
        }

        private static char TypWartosci(DataTable tbl, DataColumn kol)
        {
            char cTyp = ' ';
            foreach (DataRow wiersz in tbl.Rows)
            {
                object o = wiersz[kol];
                char c;
                if (o is DBNull) continue;
                if (o is long || o is int)
                    c = Convert.ToInt64(o) > int.MaxValue || Convert.ToInt64(o) < int.MinValue ? 'l' : 'i';
                else if (o is double || o is decimal || o is float) c = 'd';
                else if (o is bool) c = 'b';
                else if (o is DateTime) c = 't';
                else if (o is byte[]) c = 'x';
                else c = TSql.JestData(o.ToString()) ? 't' : 's';
                if (cTyp == ' ' || (cTyp == 'i' && (c == 'l' || c == 'd')) || (cTyp == 'l' && c == 'd'))
                    cTyp = c;
                else if (cTyp != c && !((cTyp == 'l' || cTyp == 'd') && (c == 'i' || c == 'l')))
                    cTyp = 's';
            }
            return cTyp == ' ' ? 's' : cTyp;
        }

        private static void TypInfo(BinaryWriter w, char cTyp)
        {
            switch (cTyp)
            {
                case 'i': w.Write((byte)0x26); w.Write((byte)4); break;
                case 'l': w.Write((byte)0x26); w.Write((byte)8); break;
                case 'b': w.Write((byte)0x68); w.Write((byte)1); break;
                case 'f': w.Write((byte)0x6D); w.Write((byte)8); break;
                case 'm': w.Write((byte)0x6E); w.Write((byte)8); break;
                // Every decimal column is declared as decimal(38,4), and ZapiszWartosc rounds its
                // values to four places, whereas SQL Server keeps each column's own precision and
                // scale.
                case 'd': w.Write((byte)0x6A); w.Write((byte)17); w.Write((byte)38); w.Write((byte)4); break;
                // Every date or time column goes out as datetime, so date, time and datetime2
                // values reach the client as datetime in 1/300 s steps.
                case 't': w.Write((byte)0x6F); w.Write((byte)8); break;
                case 'x': w.Write((byte)0xA5); w.Write((ushort)0xFFFF); break;
                // Every text column goes out as nvarchar(max) with one fixed collation and every
                // binary column as varbinary(max), whatever length or collation the schema gives.
                default: w.Write((byte)0xE7); w.Write((ushort)0xFFFF); w.Write(Odpowiedz.Kolacja); break;
            }
        }

        private static void Wyniki(Odpowiedz odp, DataTable tbl, Dictionary<string, string> typy)
        {
            char[] rodzaje = new char[tbl.Columns.Count];
            odp.W.Write((byte)0x81);
            odp.W.Write((ushort)tbl.Columns.Count);
            for (int i = 0; i < tbl.Columns.Count; i++)
            {
                rodzaje[i] = TypKolumny(tbl, tbl.Columns[i], typy);
                odp.W.Write(0);
                // Each column is sent as nullable with user type 0 and no table name, whatever its
                // definition says, unlike SQL Server, which reports the column's real nullability.
                odp.W.Write((ushort)1);
                TypInfo(odp.W, rodzaje[i]);
                odp.BVarchar((string)tbl.Columns[i].ExtendedProperties["nazwa"] ?? tbl.Columns[i].ColumnName);
            }
            foreach (DataRow wiersz in tbl.Rows)
            {
                odp.W.Write((byte)0xD1);
                for (int i = 0; i < tbl.Columns.Count; i++)
                    ZapiszWartosc(odp.W, rodzaje[i], wiersz[i]);
            }
        }

        private static void ZapiszWartosc(BinaryWriter w, char cTyp, object o)
        {
            bool bNull = o == null || o is DBNull;
            if (cTyp == 's' || cTyp == 'x')
            {
                if (bNull)
                {
                    w.Write(ulong.MaxValue);
                    return;
                }
                byte[] b = cTyp == 'x' ? (o as byte[] ?? Encoding.UTF8.GetBytes(o.ToString())) : Encoding.Unicode.GetBytes(Tekst(o));
                w.Write((ulong)b.Length);
                if (b.Length > 0)
                {
                    w.Write(b.Length);
                    w.Write(b);
                }
                w.Write(0);
                return;
            }
            if (bNull)
            {
                w.Write((byte)0);
                return;
            }
            switch (cTyp)
            {
                case 'i': w.Write((byte)4); w.Write(Convert.ToInt32(o is bool ? ((bool)o ? 1 : 0) : o)); break;
                case 'l': w.Write((byte)8); w.Write(Convert.ToInt64(o)); break;
                case 'b': w.Write((byte)1); w.Write((byte)(Logiczna(o) ? 1 : 0)); break;
                case 'f': w.Write((byte)8); w.Write(Convert.ToDouble(o, CultureInfo.InvariantCulture)); break;
                case 'm':
                    {
                        long n = (long)decimal.Round(Liczba(o) * 10000m);
                        w.Write((byte)8);
                        w.Write((int)(n >> 32));
                        w.Write((int)(n & 0xFFFFFFFF));
                        break;
                    }
                case 'd':
                    {
                        decimal d = decimal.Round(Liczba(o), 4) * 10000m;
                        d = decimal.Truncate(d);
                        int[] bity = decimal.GetBits(d);
                        w.Write((byte)17);
                        w.Write((byte)(d < 0 ? 0 : 1));
                        w.Write(bity[0]);
                        w.Write(bity[1]);
                        w.Write(bity[2]);
                        w.Write(0);
                        break;
                    }
                case 't':
                    {
                        DateTime dt = o is DateTime ? (DateTime)o : DateTime.Parse(o.ToString(), CultureInfo.InvariantCulture);
                        w.Write((byte)8);
                        w.Write((dt.Date - new DateTime(1900, 1, 1)).Days);
                        w.Write((uint)Math.Round(dt.TimeOfDay.TotalMilliseconds * 0.3));
                        break;
                    }
            }
        }

        private static string Tekst(object o)
        {
            if (o is double || o is decimal || o is float)
                return Convert.ToString(o, CultureInfo.InvariantCulture);
            if (o is DateTime)
                return ((DateTime)o).ToString("yyyy-MM-dd HH:mm:ss");
            if (o is bool)
                return (bool)o ? "1" : "0";
            return o.ToString();
        }

        private static decimal Liczba(object o)
        {
            if (o is string)
                return decimal.Parse((string)o, NumberStyles.Float, CultureInfo.InvariantCulture);
            if (o is bool)
                return (bool)o ? 1 : 0;
            return Convert.ToDecimal(o, CultureInfo.InvariantCulture);
        }

        private static bool Logiczna(object o)
        {
            if (o is bool)
                return (bool)o;
            if (o is string)
                return (string)o == "1" || string.Equals((string)o, "true", StringComparison.OrdinalIgnoreCase);
            return Convert.ToInt64(o) != 0;
        }

        private static void WartoscZwrotna(Odpowiedz odp, int nNr, Parametr p)
        {
            char cTyp;
            switch (p.Typ)
            {
                case 0x26: cTyp = p.Dlugosc == 8 ? 'l' : 'i'; break;
                case 0x68: cTyp = 'b'; break;
                case 0x6D: cTyp = 'f'; break;
                case 0x6E: cTyp = 'm'; break;
                case 0x6A: case 0x6C: cTyp = 'd'; break;
                case 0x6F: cTyp = 't'; break;
                case 0xA5: case 0xAD: case 0x22: cTyp = 'x'; break;
                default: cTyp = 's'; break;
            }
            odp.W.Write((byte)0xAC);
            odp.W.Write((ushort)nNr);
            odp.BVarchar(p.Nazwa);
            odp.W.Write((byte)1);
            odp.W.Write(0);
            odp.W.Write((ushort)1);
            TypInfo(odp.W, cTyp);
            ZapiszWartosc(odp.W, cTyp, p.Wartosc);
        }
    }
}
