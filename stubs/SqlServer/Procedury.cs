// Stand-in for SQL Server with the ERP's database: the ERP's stored procedures and functions that
// the library calls, written from their callers.
//   spIdentyfikator @nazwa, @liczba, @wynik OUTPUT - next id(s) for a table (ins_Ident counter,
//                   never below the table's highest id)
//   spSub_CenyPoziom_<n> @TowId, @Cena OUTPUT       - the goods' net price of level n
//   spxTwEwid_Select @search, @count, @magId         - ids of active goods whose symbol or name
//                                                      contains the text, with stock in the warehouse
//   dbo.fnInsMul(a, b, n)                            - a * b rounded to n places
//   dbo.fnMAKE_DOKPARAM(typ, podtyp)                 - the document kind as one number: typ * 65536 + podtyp
using System;
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    /// <summary>
    /// Wykonaj picks a procedure by its name, with brackets and a leading dbo. removed and case
    /// ignored, reads and writes its parameters through Param, and runs SQLite statements on the
    /// given connection. ZarejestrujFunkcje must run before any SQL that calls fnInsMul or
    /// fnMAKE_DOKPARAM, since SQLite knows these functions only once they are registered.
    /// </summary>
    internal static class Procedury
    {
        [SqliteFunction(Name = "fnInsMul", Arguments = 3, FuncType = FunctionType.Scalar)]
        public class FnInsMul : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                if (args[0] is DBNull || args[1] is DBNull)
                    return DBNull.Value;
                // Math.Round rounds a half to the even digit, so 0.25 * 0.5 to 2 places gives
                // 0.12, whereas T-SQL's ROUND gives 0.13; the product is also taken in double
                // here, not decimal.
                return Math.Round(Convert.ToDouble(args[0]) * Convert.ToDouble(args[1]), Convert.ToInt32(args[2]));
            }
        }

        [SqliteFunction(Name = "fnMAKE_DOKPARAM", Arguments = 2, FuncType = FunctionType.Scalar)]
        public class FnMakeDokParam : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return Convert.ToInt64(args[0] is DBNull ? 0 : args[0]) * 65536 + Convert.ToInt64(args[1] is DBNull ? 0 : args[1]);
            }
        }

        internal static void ZarejestrujFunkcje()
        {
            SqliteFunction.RegisterFunction(typeof(FnInsMul));
            SqliteFunction.RegisterFunction(typeof(FnMakeDokParam));
        }

        private static Parametr Param(List<Parametr> parametry, string strNazwa)
        {
            foreach (Parametr p in parametry)
                if (string.Equals(p.Nazwa.TrimStart('@'), strNazwa, StringComparison.OrdinalIgnoreCase))
                    return p;
            throw new ArgumentException("Brak parametru @" + strNazwa);
        }

        private static object Skalar(SqliteConnection conn, string strSql, params object[] wartosci)
        {
            SqliteCommand cmd = new SqliteCommand(strSql, conn);
            for (int i = 0; i < wartosci.Length; i++)
                cmd.Parameters.AddWithValue("@p" + i, wartosci[i]);
            return cmd.ExecuteScalar();
        }

        /// <summary>Runs the procedure; its result set, if it has one, is returned.</summary>
        internal static DataTable Wykonaj(SqliteConnection conn, string strNazwa, List<Parametr> parametry)
        {
            string strProc = strNazwa.Replace("[", "").Replace("]", "");
            if (strProc.StartsWith("dbo.", StringComparison.OrdinalIgnoreCase))
                strProc = strProc.Substring(4);

            if (string.Equals(strProc, "spIdentyfikator", StringComparison.OrdinalIgnoreCase))
            {
                string strTabela = (string)Param(parametry, "nazwa").Wartosc;
                int nLiczba = Convert.ToInt32(Param(parametry, "liczba").Wartosc ?? 1);
                string strKolumnaId = null;
                using (SqliteDataReader r = new SqliteCommand("PRAGMA table_info([" + strTabela.Replace("]", "") + "])", conn).ExecuteReader())
                    if (r.Read())
                        strKolumnaId = r.GetString(1);
                long nMaxTabeli = strKolumnaId == null ? 0 :
                    Convert.ToInt64(Skalar(conn, "SELECT IFNULL(MAX([" + strKolumnaId + "]), 0) FROM [" + strTabela.Replace("]", "") + "]"));
                object oLicznik = Skalar(conn, "SELECT ido_Wartosc FROM ins_Ident WHERE ido_Nazwa = @p0", strTabela);
                long nWynik = Math.Max(oLicznik == null || oLicznik is DBNull ? 0 : Convert.ToInt64(oLicznik), nMaxTabeli) + 1;
                if (oLicznik == null)
                    Skalar(conn, "INSERT INTO ins_Ident (ido_Typ, ido_Nazwa, ido_Wartosc) VALUES (1, @p0, @p1)", strTabela, nWynik + nLiczba - 1);
                else
                    Skalar(conn, "UPDATE ins_Ident SET ido_Wartosc = @p1 WHERE ido_Nazwa = @p0", strTabela, nWynik + nLiczba - 1);
                Param(parametry, "wynik").Wartosc = (int)nWynik;
                return null;
            }

            if (strProc.StartsWith("spSub_CenyPoziom_", StringComparison.OrdinalIgnoreCase))
            {
                int nPoziom = int.Parse(strProc.Substring("spSub_CenyPoziom_".Length));
                object oCena = Skalar(conn, "SELECT tc_CenaNetto" + nPoziom + " FROM tw_Cena WHERE tc_IdTowar = @p0", Convert.ToInt32(Param(parametry, "TowId").Wartosc));
                Param(parametry, "Cena").Wartosc = oCena == null || oCena is DBNull ? 0m : Convert.ToDecimal(oCena);
                return null;
            }

            if (string.Equals(strProc, "spxTwEwid_Select", StringComparison.OrdinalIgnoreCase))
            {
                SqliteCommand cmd = new SqliteCommand("SELECT tw_Id, tw_Symbol, tw_Nazwa, IFNULL(st_Stan, 0) AS Stan FROM tw__Towar " +
                    "LEFT JOIN tw_Stan ON st_TowId = tw_Id AND st_MagId = @mag WHERE tw_Zablokowany = 0 AND (tw_Symbol LIKE @tekst OR tw_Nazwa LIKE @tekst) " +
                    "ORDER BY tw_Symbol LIMIT @ile", conn);
                cmd.Parameters.AddWithValue("@tekst", "%" + Param(parametry, "search").Wartosc + "%");
                cmd.Parameters.AddWithValue("@ile", Convert.ToInt32(Param(parametry, "count").Wartosc));
                cmd.Parameters.AddWithValue("@mag", Convert.ToInt32(Param(parametry, "magId").Wartosc));
                DataTable tbl = new DataTable();
                using (SqliteDataReader r = cmd.ExecuteReader())
                    tbl.Load(r);
                foreach (DataColumn kol in tbl.Columns)
                {
                    kol.ExtendedProperties["nazwa"] = kol.ColumnName;
                    kol.Caption = "";
                }
                return tbl;
            }

            // An unknown name throws InvalidOperationException here, whereas SQL Server answers
            // with a SqlException saying it could not find the stored procedure.
            throw new InvalidOperationException("Nie znaleziono procedury składowanej '" + strNazwa + "'.");
        }
    }
}
