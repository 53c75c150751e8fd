/*
 * Static helpers put ADO.NET, ADODB and the InsERT GT COM library behind short calls for one SQL
 * Server business database: opening connections, running commands and queries, reading single
 * values, loading text or Excel files, and moving file bytes in and out of tables. Connection
 * helpers build a SqlConnection from parts, parse those parts from an ADODB connection string, or
 * start a GT object and take the connection it exposes. Most other helpers splice values into SQL
 * text and end in GetValueFromQuery, TableFromQuery or ExecuteCommand. Those catch exceptions, log
 * them through BriralorLog and return null or false instead of throwing.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Data.OleDb;
using System.Data;
using ADODB;
using System.Reflection;
using System.Windows.Forms;
using System.Data.SqlClient;
using ZestManLib;
using InsERT;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic.FileIO;




namespace Telvotia.DBUtils
{
    /// <summary>
    /// Every member is static and no field is kept, so each call works only on the SqlConnection,
    /// ADODB objects or files passed in; opening, sharing and closing those stays with the caller.
    /// </summary>
    public class Sql
    {

        /// <summary>
        /// Finds a user id by comparing strOperator with surname, one space and first name joined
        /// in SQL, so the argument must use that order, e.g. "Surname Given". Returns -1 both when
        /// no row matches and when the query fails, so callers cannot tell the two apart. With
        /// duplicate names the first row the server returns wins.
        /// </summary>
        public static int IdPersoneluFromOperator(SqlConnection sqlCon, string strOperator)
        {
            try
            {
                int nRet = -1;
                // Null becomes an empty string and each single quote is doubled, so a value like
                // a'b reaches SQL as a''b and stays inside the literal.
                string strSql = "SELECT uz_Id from pd_Uzytkownik WHERE uz_Nazwisko+' '+uz_Imie = '" + (strOperator ?? "").Replace("'", "''") + "'";
                DataTable tbl = new DataTable();
                SqlDataAdapter adap = new SqlDataAdapter(strSql, sqlCon);
                adap.Fill(tbl);
                if (tbl.Rows.Count > 0)
                {
                    // The direct int cast assumes uz_Id comes back as int; any other type, or
                    // DBNull, throws and ends in the catch below with -1.
                    nRet = (int)tbl.Rows[0]["uz_Id"];
                }
                return nRet;
            }
            catch (Exception ex)
            {
                // The failure is logged to Errors.txt with the looked-up name and the exception
                // text, then mapped to the same -1 as the not-found case.
                BriralorLog.getInstance().SimpleWriteToLogAppend("błąd pobrania identyfikatora użytkownika " + strOperator + " " + ex.Message, "Errors.txt", BriralorLog.LOG_ERROR, true);
                return -1;
            }
        }

        /// <summary>
        /// Same lookup as IdPersoneluFromOperator but keyed on uz_Identyfikator, with the same
        /// quote doubling, first-row choice and -1 result for both no match and error.
        /// </summary>
        public static int IdPersoneluFromIdentyfikator(SqlConnection sqlCon, string strIdentyfikator)
        {
            try
            {
                int nRet = -1;
                string strSql = "SELECT uz_Id from pd_Uzytkownik WHERE uz_Identyfikator = '" + (strIdentyfikator ?? "").Replace("'", "''") + "'";
                DataTable tbl = new DataTable();
                SqlDataAdapter adap = new SqlDataAdapter(strSql, sqlCon);
                adap.Fill(tbl);
                if (tbl.Rows.Count > 0)
                {
                    nRet = (int)tbl.Rows[0]["uz_Id"];
                }
                return nRet;
            }
            catch (Exception ex)
            {
                BriralorLog.getInstance().SimpleWriteToLogAppend("błąd pobrania identyfikatora użytkownika " + strIdentyfikator + " " + ex.Message, "Errors.txt", BriralorLog.LOG_ERROR, true);
                return -1;
            }
        }

        /// <summary>
        /// Decides whether the given NIP is accepted. The result is true if the NIP on the address
        /// row of type 8 equals it once hyphens are stripped, if that stored NIP is the literal
        /// "1111111111", or if today is still before dataSpr. Failing that, the same three tests
        /// run against pd_LicNIP from pd__Podmiot. Any exception, including a null strNip, no
        /// address row or a DBNull NIP, is logged and gives false.
        /// </summary>
        public static bool SprawdzPoprawnoscPodmiotu(SqlConnection sqlCon, string strNip, DateTime dataSpr)
        {
            try
            {
                string strSql = "select adr_NIP from adr__Ewid where adr_TypAdresu = 8";
                DataTable tbl = new DataTable();
                SqlDataAdapter adap = new SqlDataAdapter(strSql, sqlCon);
                adap.Fill(tbl);
                // Rows[0] throws when no address row exists and the string cast throws on DBNull;
                // both land in the catch and yield false.
                string strNIP2 = (string)tbl.Rows[0].ItemArray.GetValue(0);
                strNIP2 = strNIP2.Replace("-", "");
                // Both sides lose hyphens before comparing, e.g. a stored "123-456-32-18" and an
                // argument "1234563218" compare equal; spaces or a country prefix are not removed
                // here.
                strNip = strNip.Replace("-", "");

                // The date test alone makes the method return true for any NIP while
                // DateTime.Today is earlier than dataSpr.
                if (strNIP2.CompareTo("1111111111") == 0 || strNIP2.CompareTo(strNip) == 0 || DateTime.Today < dataSpr)
                {
                    return true;
                }

                // Second source: pd_LicNIP is compared without stripping hyphens from the stored
                // value. GetValueFromQuery returns null when pd__Podmiot has no row, and
                // objNip.ToString() then throws into the catch, so the method returns false.
                strSql = "select pd_LicNIP from pd__Podmiot";
                object objNip = GetValueFromQuery(strSql, sqlCon);
                if (objNip.ToString().CompareTo("1111111111") == 0 || strNip.CompareTo(objNip.ToString()) == 0 || DateTime.Today < dataSpr)
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                BriralorLog.getInstance().SimpleWriteToLogAppend("błąd sprawdzania poprawności podmiotu, nip:" + strNip + " " + ex.Message, "Errors.txt", 0, true);
                return false;
            }
        }

        /// <summary>
        /// Convenience overload: takes the ADODB connection behind the COM data object, does not
        /// start GT (bUzyjSfery false) and discards objGT, returning only an open SqlConnection or
        /// null.
        /// </summary>
        public static SqlConnection PrepareConnection(IZestawienieComDane pZestawienieComDane)
        {
            object objGT=null;
            return PrepareConnection(pZestawienieComDane,false,InsERT.ProduktEnum.ProduktInsERTSubiekt,ref objGT);
        }

        /// <summary>
        /// Same as the overload above but starting from an ADODB.Connection the caller already
        /// holds.
        /// </summary>
        public static SqlConnection PrepareConnectionFromADO(ADODB.Connection cnn)
        {
            object objGT = null;
            return PrepareConnection(cnn, false, InsERT.ProduktEnum.ProduktInsERTSubiekt, ref objGT);
        }



        /// <summary>
        /// Rebuilds the server, catalog and credentials from conn.ConnectionString, configures a GT
        /// object with them and starts it, returning the started product object. After starting, it
        /// opens and closes a separate SqlConnection built from the same parts as a reachability
        /// check. If that check throws, the started object is not returned and the result is null.
        /// The caller's conn is only read, never opened or closed.
        /// </summary>
        public static object GetSferaObjFromConnection(SqlConnection conn, InsERT.ProduktEnum eSfera)
        {
            object objGT=null;
            try
            {
                // Keys are searched in a lowercased copy so "Data Source=" and "data source=" both
                // match, while values are cut from the original string so their letter case is
                // kept.
                string strData = conn.ConnectionString.ToLower();

                bool bUzyjLoginu = false;
                // A "user id=" key selects a SQL login with mixed authentication; without it the
                // code takes the Windows authentication path.
                if (strData.IndexOf("user id=") > -1)
                {
                    bUzyjLoginu = true;
                }

                string strConn = "";
                
                InsERT.GT oGT = new GTClass();

                if(bUzyjLoginu)
                {
                    string strFind = "data source=";
                    int iIndex = strData.IndexOf(strFind);
                    // Each value runs from just after its key up to the next ';'. Example: in
                    // "data source=SRV\I1;initial catalog=DB;user id=u;" the key sits at 0 and the
                    // next ';' at 18, so Substring(12, 6) gives "SRV\I1". A missing key, or a last
                    // pair with no closing ';', makes IndexOf return -1 and the following call
                    // throw, which ends in the catch with null.
                    int nIndexEnd = strData.IndexOf(";", iIndex, strData.Length - iIndex);
                    string strServer = conn.ConnectionString.Substring(iIndex + strFind.Length, nIndexEnd - (iIndex + strFind.Length));

                    strFind = "initial catalog=";
                    iIndex = strData.IndexOf(strFind);
                    nIndexEnd = strData.IndexOf(";", iIndex, strData.Length - iIndex);
                    string strBase = conn.ConnectionString.Substring(iIndex + strFind.Length, nIndexEnd - (iIndex + strFind.Length));

                    strFind = "user id=";
                    iIndex = strData.IndexOf(strFind);
                    nIndexEnd = strData.IndexOf(";", iIndex, strData.Length - iIndex);
                    string strUser = conn.ConnectionString.Substring(iIndex + strFind.Length, nIndexEnd - (iIndex + strFind.Length));

                    // The password is optional: without a "password=" key strPass stays empty and
                    // the rebuilt connection string leaves the password pair out.
                    string strPass = "";
                    strFind = "password=";
                    iIndex = strData.IndexOf(strFind);

                    if (iIndex > -1)
                    {
                        nIndexEnd = strData.IndexOf(";", iIndex, strData.Length - iIndex);   
                        strPass = conn.ConnectionString.Substring(iIndex + strFind.Length, nIndexEnd - (iIndex + strFind.Length));
                    }

                    if (strPass == "")
                    {
                        strConn = "user id=" + strUser + ";data source=" + strServer + ";initial catalog=" + strBase + ";";
                    }
                    else
                    {
                        strConn = "user id=" + strUser + ";password=" + strPass + ";data source=" + strServer + ";initial catalog=" + strBase + ";";
                    }

                    // Mixed authentication hands the parsed user and password to GT as well, so GT
                    // logs in with the same SQL account as the probe connection.
                    oGT.Autentykacja = InsERT.AutentykacjaEnum.AutentykacjaMieszana;
                    oGT.Baza = strBase;
                    oGT.Produkt = eSfera;
                    oGT.Serwer = strServer;
                    oGT.Uzytkownik = strUser;
                    oGT.UzytkownikHaslo = strPass;
                }
                else
                {
                    string strFind = "data source=";
                    int iIndex = strData.IndexOf(strFind);
                    int nIndexEnd = strData.IndexOf(";", iIndex, strData.Length - iIndex);
                    string strServer = conn.ConnectionString.Substring(iIndex + strFind.Length, nIndexEnd - (iIndex + strFind.Length));

                    strFind = "initial catalog=";
                    iIndex = strData.IndexOf(strFind);
                    nIndexEnd = strData.IndexOf(";", iIndex, strData.Length - iIndex);
                    string strBase = conn.ConnectionString.Substring(iIndex + strFind.Length, nIndexEnd - (iIndex + strFind.Length));

                    // Windows branch: the probe uses integrated security and GT gets no user or
                    // password, only server, base and product.
                    strConn = "integrated security=SSPI;data source=" + strServer + ";persist security info=False;initial catalog=" + strBase + ";";

                    oGT.Autentykacja = InsERT.AutentykacjaEnum.AutentykacjaWindows;
                    oGT.Baza = strBase;
                    oGT.Serwer = strServer;
                    oGT.Produkt = eSfera;
                }
                // GT is started before the probe connection is tried, so a server that GT can
                // reach but the probe cannot still yields null.
                objGT = oGT.Uruchom(0, 0);
                SqlConnection objSql = new SqlConnection(strConn);
                // Open then Close only proves the parsed connection string works; this
                // SqlConnection is dropped and not returned.
                objSql.Open();       
                objSql.Close();
                return objGT;
            }
            catch (Exception ex)
            {
                // Any parsing, GT or connection failure is logged to Errors.txt and reported as
                // null, so callers must null-check the result before casting it to a product type.
                BriralorLog.getInstance().SimpleWriteToLogAppend("błąd pobierania obiektu Sfery " + ex.Message, "Errors.txt", BriralorLog.LOG_ERROR, true);
                return null;
            }
        }

        /// <summary>
        /// A positive nNrCeny reads the stored net price column for that level; zero or negative is
        /// flipped in sign and sent to the computed-price procedure. Examples: 3 reads column
        /// tc_CenaNetto3, -2 calls spSub_CenyPoziom_2, and 0 calls spSub_CenyPoziom_0. When no
        /// tw_Cena row exists for the product the result is 0.
        /// </summary>
        public static decimal PobierzCene(int nIdTowaru, int nNrCeny,SqlConnection sqlCon)
        {

            if (nNrCeny <= 0)
                return PobierzCeneWyliczana(nIdTowaru, nNrCeny * -1, sqlCon);

            // The column name is built from the number, so a level with no matching tc_CenaNetto
            // column makes the query fail; GetValueFromQuery then logs it and returns null, which
            // also gives 0.
            object obj = GetValueFromQuery("SELECT tc_CenaNetto" + nNrCeny.ToString() + " from tw_Cena where tc_IdTowar=" + nIdTowaru.ToString(), sqlCon);
            if (obj != null)
                return (decimal)obj;

            return 0;
        }

        public static decimal PobierzCeneWyliczana(int nIdTowaru, int nNrCeny, SqlConnection sqlCon)
        {
            try
            {

                SqlCommand cmd = sqlCon.CreateCommand();
                cmd.CommandType = CommandType.StoredProcedure;

                SqlParameter prm = cmd.Parameters.Add("@TowId", SqlDbType.Int, 4);
                prm.Direction = ParameterDirection.Input;
                prm.Value = nIdTowaru;

                // The output parameter is declared as money with a starting value of 0; the
                // procedure's assignment replaces it once ExecuteNonQuery returns.
                SqlParameter prmRes = cmd.Parameters.Add("@Cena", SqlDbType.Money, 8);
                prmRes.Direction = ParameterDirection.Output;
                prmRes.Value = 0m;

                cmd.CommandText = "spSub_CenyPoziom_" + nNrCeny.ToString();
                cmd.ExecuteNonQuery();

                return (decimal)prmRes.Value;
                
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Makes sure ins_Ident has a counter row for strTabela, inserting (1, name, 0) when the
        /// lookup returns null. The VALUES list relies on the table's column order. Because
        /// GetValueFromQuery also returns null on a failed query, a lookup error leads to an insert
        /// attempt, whose own failure ExecuteCommand logs.
        /// </summary>
        public static void CreateIdentyfikator(string strTabela, SqlConnection sqlCon)
        {
            object obj = GetValueFromQuery("SELECT ido_Wartosc from ins_Ident where ido_nazwa = '" + (strTabela ?? "").Replace("'", "''") + "' ", sqlCon);
            if (obj == null)
            {
                ExecuteCommand("INSERT INTO ins_Ident VALUES (1,'" + (strTabela ?? "").Replace("'", "''") + "',0)", sqlCon);
            }
        }

        public static int GetIdentyfikator(string strTabela, SqlConnection sqlCon)
        {
            try
            {

                SqlCommand cmd = sqlCon.CreateCommand();
                cmd.CommandType = CommandType.StoredProcedure;

                // @nazwa is declared varchar(50), so table names are expected to fit that length.
                SqlParameter prm = cmd.Parameters.Add("@nazwa", SqlDbType.VarChar, 50);
                prm.Direction = ParameterDirection.Input;
                prm.Value = strTabela;
                SqlParameter prmLiczba = cmd.Parameters.Add("@liczba", SqlDbType.Int);
                prmLiczba.Direction = ParameterDirection.Input;
                prmLiczba.Value = 1;
                SqlParameter prmRes = cmd.Parameters.Add("@wynik", SqlDbType.Int);
                prmRes.Direction = ParameterDirection.Output;

                cmd.CommandText = "spIdentyfikator";
                cmd.ExecuteNonQuery();

                object obj = prmRes.Value;
                if (obj != null)
                    return (int)obj;

                return -1;
            }
            catch (Exception ex)
            {
                BriralorLog.getInstance().SimpleWriteToLogAppend("błąd pobrania identyfikatora do tabeli " + strTabela + " " + ex.Message, "Errors.txt", BriralorLog.LOG_ERROR, true);
                return -1;
            }
        }

        /// <summary>
        /// Identical to GetIdentyfikator except that a failure is written to the full log path
        /// strLogFile instead of Errors.txt.
        /// </summary>
        public static int GetIdentyfikatorExLog(string strTabela, SqlConnection sqlCon, string strLogFile)
        {
            try
            {

                SqlCommand cmd = sqlCon.CreateCommand();
                cmd.CommandType = CommandType.StoredProcedure;

                SqlParameter prm = cmd.Parameters.Add("@nazwa", SqlDbType.VarChar, 50);
                prm.Direction = ParameterDirection.Input;
                prm.Value = strTabela;
                SqlParameter prmLiczba = cmd.Parameters.Add("@liczba", SqlDbType.Int);
                prmLiczba.Direction = ParameterDirection.Input;
                prmLiczba.Value = 1;
                SqlParameter prmRes = cmd.Parameters.Add("@wynik", SqlDbType.Int);
                prmRes.Direction = ParameterDirection.Output;

                cmd.CommandText = "spIdentyfikator";
                cmd.ExecuteNonQuery();

                object obj = prmRes.Value;
                if (obj != null)
                    return (int)obj;

                return -1;
            }
            catch (Exception ex)
            {
                BriralorLog.getInstance().SimpleWriteToLogAppendFullPath("błąd pobrania identyfikatora do tabeli " + strTabela + " " + ex.Message, strLogFile, BriralorLog.LOG_ERROR, true);
                return -1;
            }
        }


        /// <summary>
        /// Resolves the descriptive field name strNazwaPolaOpisowa for object type nObiektTyp to
        /// the physical pw_Dane column through pw_Pole, then writes strValue there. It updates the
        /// existing pw_Dane row for the object, or inserts one with a fresh id. Returns false when
        /// the field name is unknown, when the write fails, or on any exception.
        /// </summary>
        public static bool SetExtendedFieldValueEx(int nObiektTyp, string strNazwaPolaOpisowa, int nIdObiektu, string strValue, SqlConnection sqlConn)
        {
            bool bRes = false;
            string strNazwaPola = "";

            // A missing field and a failed lookup both return null here and end the method with
            // false before anything is written.
            object obj = GetValueFromQuery("select pwp_Pole from pw_Pole where pwp_Nazwa = '" + (strNazwaPolaOpisowa ?? "").Replace("'", "''") + "' and pwp_TypObiektu = " + nObiektTyp.ToString(), sqlConn);
            if (obj == null)
                return false;

            strNazwaPola = obj.ToString();

            try
            {
                // Placeholders are swapped with Replace; the numeric ids need no quoting because
                // they are ints turned into text.
                string strSql = "SELECT pwd_Id from pw_Dane where pwd_TypObiektu = #TYP# AND pwd_IdObiektu = #ID# ";
                strSql = strSql.Replace("#TYP#", nObiektTyp.ToString());
                strSql = strSql.Replace("#ID#", nIdObiektu.ToString());

                object objValue = GetValueFromQuery(strSql, sqlConn);
                // With no pw_Dane row for this object yet, a new one is created with an id drawn
                // from the pw_Dane counter; otherwise the existing row is updated in place.
                if (objValue == null)
                {
                    int nNewId = GetIdentyfikator("pw_Dane", sqlConn);
                    // Replacing #ID# cannot touch #ID_OBIEKTU#, because the character after ID
                    // differs, so the order of these Replace calls does not change the result.
                    strSql = "INSERT INTO pw_Dane (pwd_Id,pwd_TypObiektu,pwd_IdObiektu,#POLE#) VALUES (#ID#,#TYP#,#ID_OBIEKTU#,#WARTOSC#)";
                    strSql = strSql.Replace("#POLE#", strNazwaPola);
                    strSql = strSql.Replace("#ID#", nNewId.ToString());
                    strSql = strSql.Replace("#TYP#", nObiektTyp.ToString());
                    strSql = strSql.Replace("#ID_OBIEKTU#", nIdObiektu.ToString());
                    // strValue is inserted as raw SQL text, so the caller passes it already as a
                    // literal: a number like 12.5, or a string wrapped and escaped like 'abc'. A
                    // bare word would be read as a column name.
                    strSql = strSql.Replace("#WARTOSC#", strValue);
                    bRes = ExecuteCommand(strSql, sqlConn);
                }
                else
                {
                    // The cast assumes pwd_Id is int; the update targets that single row by its
                    // key.
                    int nDaneId = (int)objValue;
                    strSql = "UPDATE pw_Dane SET #POLE# = #WARTOSC# WHERE pwd_Id = #ID# ";
                    strSql = strSql.Replace("#POLE#", strNazwaPola);
                    strSql = strSql.Replace("#ID#", nDaneId.ToString());
                    strSql = strSql.Replace("#WARTOSC#", strValue);
                    bRes = ExecuteCommand(strSql, sqlConn);
                }
                return bRes;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Same upsert as SetExtendedFieldValueEx, but strNazwaPola must already be the physical
        /// pw_Dane column name. No pw_Pole lookup is made, so an unknown name fails only when the
        /// SQL runs, and the method then returns false.
        /// </summary>
        public static bool SetExtendedFieldValue(int nObiektTyp, string strNazwaPola, int nIdObiektu, string strValue, SqlConnection sqlConn)
        {
            bool bRes = false;
            try
            {
                string strSql = "SELECT pwd_Id from pw_Dane where pwd_TypObiektu = #TYP# AND pwd_IdObiektu = #ID# ";
                strSql = strSql.Replace("#TYP#", nObiektTyp.ToString());
                strSql = strSql.Replace("#ID#", nIdObiektu.ToString());

                object objValue = GetValueFromQuery(strSql, sqlConn);
                if (objValue == null)
                {
                    int nNewId = GetIdentyfikator("pw_Dane", sqlConn);
                    strSql = "INSERT INTO pw_Dane (pwd_Id,pwd_TypObiektu,pwd_IdObiektu,#POLE#) VALUES (#ID#,#TYP#,#ID_OBIEKTU#,#WARTOSC#)";
                    strSql = strSql.Replace("#POLE#", strNazwaPola);
                    strSql = strSql.Replace("#ID#", nNewId.ToString());
                    strSql = strSql.Replace("#TYP#", nObiektTyp.ToString());
                    strSql = strSql.Replace("#ID_OBIEKTU#", nIdObiektu.ToString());
                    strSql = strSql.Replace("#WARTOSC#", strValue);
                    bRes = ExecuteCommand(strSql, sqlConn);
                }
                else
                {
                    // When several pw_Dane rows exist for the object, only the first one found is
                    // updated, since GetValueFromQuery takes row 0.
                    int nDaneId = (int)objValue;
                    strSql = "UPDATE pw_Dane SET #POLE# = #WARTOSC# WHERE pwd_Id = #ID# ";
                    strSql = strSql.Replace("#POLE#", strNazwaPola);
                    strSql = strSql.Replace("#ID#", nDaneId.ToString());
                    strSql = strSql.Replace("#WARTOSC#", strValue);
                    bRes = ExecuteCommand(strSql, sqlConn);
                }
                return bRes;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Parses server, catalog and credentials from the ADODB connection string the same way
        /// GetSferaObjFromConnection does, and returns an open SqlConnection built from them. GT is
        /// prepared either way but started only when bUzyjSfery is true; its result goes to objGT.
        /// The caller owns the returned open connection and must close it. Any failure is logged
        /// and gives null.
        /// </summary>
        public static SqlConnection PrepareConnection(ADODB.Connection cnn, bool bUzyjSfery, InsERT.ProduktEnum eSfera, ref object objGT)
        {
            try
            {

                // musimy zrobic connection bo bez autentykacji nie bedzie mozliwe do win32 polaczyc sie

                string strData = cnn.ConnectionString.ToLower();

                // Same switch as above: a "user id=" key means SQL login, otherwise integrated
                // security.
                bool bUzyjLoginu = false;
                if (strData.IndexOf("user id=") > -1)
                {
                    bUzyjLoginu = true;
                }

                string strConn = "";

                InsERT.GT oGT = new GTClass();


                if (bUzyjLoginu)
                {
                    string strFind = "data source=";
                    int iIndex = strData.IndexOf(strFind);
                    // Value extraction follows the key-to-next-semicolon rule; a missing key or an
                    // unterminated last pair throws and the method returns null.
                    int nIndexEnd = strData.IndexOf(";", iIndex, strData.Length - iIndex);
                    string strServer = cnn.ConnectionString.Substring(iIndex + strFind.Length, nIndexEnd - (iIndex + strFind.Length));

                    strFind = "initial catalog=";
                    iIndex = strData.IndexOf(strFind);
                    nIndexEnd = strData.IndexOf(";", iIndex, strData.Length - iIndex);
                    string strBase = cnn.ConnectionString.Substring(iIndex + strFind.Length, nIndexEnd - (iIndex + strFind.Length));

                    strFind = "user id=";
                    iIndex = strData.IndexOf(strFind);
                    nIndexEnd = strData.IndexOf(";", iIndex, strData.Length - iIndex);
                    string strUser = cnn.ConnectionString.Substring(iIndex + strFind.Length, nIndexEnd - (iIndex + strFind.Length));

                    string strPass = "";
                    strFind = "password=";
                    iIndex = strData.IndexOf(strFind);

                    if (iIndex > -1)
                    {
                        nIndexEnd = strData.IndexOf(";", iIndex, strData.Length - iIndex);
                        strPass = cnn.ConnectionString.Substring(iIndex + strFind.Length, nIndexEnd - (iIndex + strFind.Length));
                    }

                    // An empty or absent password leaves the password pair out of the rebuilt
                    // string.
                    if (strPass == "")
                    {
                        strConn = "user id=" + strUser + ";data source=" + strServer + ";initial catalog=" + strBase + ";";
                    }
                    else
                    {
                        strConn = "user id=" + strUser + ";password=" + strPass + ";data source=" + strServer + ";initial catalog=" + strBase + ";";
                    }

                    oGT.Autentykacja = InsERT.AutentykacjaEnum.AutentykacjaMieszana;
                    oGT.Baza = strBase;
                    oGT.Produkt = eSfera;
                    oGT.Serwer = strServer;
                    oGT.Uzytkownik = strUser;
                    oGT.UzytkownikHaslo = strPass;
                }
                else
                {
                    string strFind = "data source=";
                    int iIndex = strData.IndexOf(strFind);
                    int nIndexEnd = strData.IndexOf(";", iIndex, strData.Length - iIndex);
                    string strServer = cnn.ConnectionString.Substring(iIndex + strFind.Length, nIndexEnd - (iIndex + strFind.Length));

                    strFind = "initial catalog=";
                    iIndex = strData.IndexOf(strFind);
                    nIndexEnd = strData.IndexOf(";", iIndex, strData.Length - iIndex);
                    string strBase = cnn.ConnectionString.Substring(iIndex + strFind.Length, nIndexEnd - (iIndex + strFind.Length));

                    strConn = "integrated security=SSPI;data source=" + strServer + ";persist security info=False;initial catalog=" + strBase + ";";

                    oGT.Autentykacja = InsERT.AutentykacjaEnum.AutentykacjaWindows;
                    oGT.Baza = strBase;
                    oGT.Serwer = strServer;
                    oGT.Produkt = eSfera;
                }

                // When bUzyjSfery is false, objGT is left exactly as the caller passed it in.
                if (bUzyjSfery)
                    objGT = oGT.Uruchom(0, 0);

                // The connection is opened before returning; a failed Open is logged and mapped to
                // null like every other error here.
                SqlConnection objSql = new SqlConnection(strConn);
                objSql.Open();
                return objSql;

            }
            catch (Exception ex)
            {
                BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy tworzeniu połączenia do bazy " + ex.Message, "Errors.txt", BriralorLog.LOG_ERROR, true);
                return null;
            }
        }

        /// <summary>
        /// Takes the Connection property of the COM data object as an ADODB.Connection and
        /// delegates. The cast happens outside any try, so an object of another type throws to the
        /// caller instead of returning null.
        /// </summary>
        public static SqlConnection PrepareConnection(ZestManLib.IZestawienieComDane pZestawienieComDane, bool bUzyjSfery, InsERT.ProduktEnum eSfera, ref object objGT)
        {
            ADODB.Connection cnn = (ADODB.Connection)pZestawienieComDane.Connection;
            return PrepareConnection(cnn, bUzyjSfery, eSfera, ref objGT);
        }

        /// <summary>
        /// Delegates to the nine-argument PrepareConnection with an empty operator name and
        /// password, so GT is started without setting an operator.
        /// </summary>
        public static SqlConnection PrepareConnection(string strSerwer, string strBaza,string strUzytkownik,string strHaslo,bool bAutentykacja,InsERT.ProduktEnum eSfera,ref object objGT)
        {
            return PrepareConnection(strSerwer, strBaza, strUzytkownik, strHaslo, bAutentykacja, eSfera, "", "" ,ref objGT);
        }


         /// <summary>
         /// Builds and starts a GT object from explicit settings and returns the SqlConnection
         /// exposed by the started product object, not one it opens itself. bAutentykacja true
         /// means Windows authentication; false passes strUzytkownik and strHaslo for a SQL login.
         /// It differs from the nine-argument PrepareConnection in the second Uruchom argument and
         /// in carrying no step counter.
         /// </summary>
         public static SqlConnection PrepareConnectionWTle(string strSerwer, string strBaza, string strUzytkownik, string strHaslo, bool bAutentykacja, InsERT.ProduktEnum eSfera,string strGTUser,string strGTPass,ref object objGT)
         {
             try
             {
                 InsERT.GT oGT = new GTClass();

                 if (!bAutentykacja)
                 {
                     oGT.Autentykacja = InsERT.AutentykacjaEnum.AutentykacjaMieszana;
                     oGT.Baza = strBaza;
                     oGT.Produkt = eSfera;
                     oGT.Serwer = strSerwer;
                     oGT.Uzytkownik = strUzytkownik;
                     oGT.UzytkownikHaslo = strHaslo;
                 }
                 else
                 {
                     oGT.Autentykacja = InsERT.AutentykacjaEnum.AutentykacjaWindows;
                     oGT.Baza = strBaza;
                     oGT.Serwer = strSerwer;
                     oGT.Produkt = eSfera;
                 }

                 // Operator credentials are set only for a non-empty strGTUser; an empty string
                 // leaves GT's operator fields unset.
                 if (strGTUser != "")
                 {
                     oGT.Operator = strGTUser;
                     oGT.OperatorHaslo = strGTPass;
                 }

                 objGT = oGT.Uruchom(0, 4); // operator i auto modyfikacje

                 // The started object is cast to the class for eSfera and its PolaczenieAdoNet4_0
                 // property is returned as SqlConnection. objGT is already assigned at this point,
                 // so for a product not listed here the caller gets a started object but a null
                 // connection.
                 switch (eSfera)
                 {
                     case InsERT.ProduktEnum.ProduktInsERTGratyfikant:
                         InsERT.Gratyfikant oGratyfikant = (InsERT.Gratyfikant)objGT;
                         return (SqlConnection)oGratyfikant.Baza.PolaczenieAdoNet4_0;
                     case InsERT.ProduktEnum.ProduktInsERTSubiekt:
                         InsERT.Subiekt oSubiekt = (InsERT.Subiekt)objGT;
                         return (SqlConnection)oSubiekt.Baza.PolaczenieAdoNet4_0;
                     case InsERT.ProduktEnum.ProduktInsERTRewizor:
                         InsERT.Rewizor oRewizor = (InsERT.Rewizor)objGT;
                         return (SqlConnection)oRewizor.Baza.PolaczenieAdoNet4_0;
                     case InsERT.ProduktEnum.ProduktInsERTGastro:
                         InsERT.Gestor oGestor = (InsERT.Gestor)objGT;
                         return (SqlConnection)oGestor.Baza.PolaczenieAdoNet4_0;
					 
                 }
                 return null;
             }
             catch (Exception ex)
             {
                 // Failures, including a cast that does not match eSfera, are logged to Errors.txt
                 // and returned as null; objGT may already hold the started object.
                 BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy tworzeniu połączenia (PrepareConnectionWTle) : " + ex.Message, "Errors.txt", BriralorLog.LOG_ERROR, true);
                 return null;
             }
         }

         /// <summary>
         /// Same as PrepareConnectionWTle but started with Uruchom(0, 0) and with a step counter
         /// for diagnosis. nOstOpNr is set before each GT call, so the logged "ost.op" value names
         /// the last step reached. A value of 1 means the GTClass constructor failed, 2 to 13 a
         /// property assignment, 14 Uruchom itself, and 15 the cast or the connection property.
         /// </summary>
         public static SqlConnection PrepareConnection(string strSerwer, string strBaza, string strUzytkownik, string strHaslo, bool bAutentykacja, InsERT.ProduktEnum eSfera,string strGTUser,string strGTPass,ref object objGT)
         {
			 // Starts at 1 so an exception from new GTClass() is still reported with a step
			 // number.
			 int nOstOpNr = 1;
             try
             {
                 InsERT.GT oGT = new GTClass();

                 if (!bAutentykacja)
                 {
					 nOstOpNr = 2;
                     oGT.Autentykacja = InsERT.AutentykacjaEnum.AutentykacjaMieszana;
					 nOstOpNr = 3;
                     oGT.Baza = strBaza;
					 nOstOpNr = 4;
                     oGT.Produkt = eSfera;
					 nOstOpNr = 5;
                     oGT.Serwer = strSerwer;
					 nOstOpNr = 6;
                     oGT.Uzytkownik = strUzytkownik;
					 nOstOpNr = 7;
                     oGT.UzytkownikHaslo = strHaslo;
                 }
                 else
                 {
					 nOstOpNr = 8;
                     oGT.Autentykacja = InsERT.AutentykacjaEnum.AutentykacjaWindows;
					 nOstOpNr = 9;
                     oGT.Baza = strBaza;
					 nOstOpNr = 10;
                     oGT.Serwer = strSerwer;
					 nOstOpNr = 11;
                     oGT.Produkt = eSfera;
                 }

                 if (strGTUser != "")
                 {
					 nOstOpNr = 12;
                     oGT.Operator = strGTUser;
					 nOstOpNr = 13;
                     oGT.OperatorHaslo = strGTPass;
                 }

				 // Step 14 marks the start of the product, so an exception raised by Uruchom is
				 // logged with "ost.op: 14".
				 nOstOpNr = 14;
                 objGT = oGT.Uruchom(0, 0);

				 nOstOpNr = 15;
                 switch (eSfera)
                 {
                     case InsERT.ProduktEnum.ProduktInsERTGratyfikant:
                         InsERT.Gratyfikant oGratyfikant = (InsERT.Gratyfikant)objGT;
                         return (SqlConnection)oGratyfikant.Baza.PolaczenieAdoNet4_0;
                     case InsERT.ProduktEnum.ProduktInsERTSubiekt:
                         InsERT.Subiekt oSubiekt = (InsERT.Subiekt)objGT;
                         return (SqlConnection)oSubiekt.Baza.PolaczenieAdoNet4_0;
                     case InsERT.ProduktEnum.ProduktInsERTRewizor:
                         InsERT.Rewizor oRewizor = (InsERT.Rewizor)objGT;
                         return (SqlConnection)oRewizor.Baza.PolaczenieAdoNet4_0;
                     case InsERT.ProduktEnum.ProduktInsERTGastro:
                         InsERT.Gestor oGestor = (InsERT.Gestor)objGT;
                         return (SqlConnection)oGestor.Baza.PolaczenieAdoNet4_0;
                 }
                 return null;
             }
             catch (Exception ex)
             {
                 // The counter is appended to the message so the log shows which step threw, e.g.
                 // "... ost.op: 15" when the cast to the product class failed.
                 BriralorLog.getInstance().SimpleWriteToLogAppend("Net 4.5.1 błąd przy tworzeniu połączenia (PrepareConnection): " + ex.Message + " ost.op: " + nOstOpNr.ToString(), "Errors.txt", BriralorLog.LOG_ERROR, true);
                 return null;
             }
         }

        /// <summary>
        /// Opens a plain SqlConnection from parts without GT. An empty server or base returns null
        /// at once and without a log entry. Otherwise the caller receives an open connection it
        /// must close, or null with the error logged.
        /// </summary>
        public static SqlConnection PrepareConnection(string strSerwer,string strBaza,string strUzytkownik,string strHaslo,bool bAutentykacja)
        {
            if (strSerwer == "" || strBaza == "")
                return null;


            string strData;
            string strError= "";

            // bAutentykacja true selects integrated security and ignores strUzytkownik and
            // strHaslo.
            if (bAutentykacja)
            {
                strData = "integrated security=SSPI;data source=" + strSerwer + ";persist security info=False;initial catalog=" + strBaza + ";";
                strError = strData;
            }
            else
            {
                // An empty password drops the password pair, so the login is attempted with the
                // user id alone.
                if (strHaslo == "")
                {
                    strData = "user id=" + strUzytkownik + ";data source=" + strSerwer + ";initial catalog=" + strBaza + ";";
                    strError = strData;
                }
                else
                {
                    strData = "user id=" + strUzytkownik + ";password=" + strHaslo + ";data source=" + strSerwer + ";initial catalog=" + strBaza + ";";
                    // strError is the same string minus the password, so the log line can show
                    // server, base and user without the password.
                    strError = "user id=" + strUzytkownik + ";data source=" + strSerwer + ";initial catalog=" + strBaza + ";";
                }
            }
            
            SqlConnection cnn;
            try
            {
                cnn = new SqlConnection(strData);
                cnn.Open();
                return cnn;
            }
            catch (Exception ex)
            {
                // The exception text and the connection description are joined with no separator
                // between them.
                BriralorLog.getInstance().SimpleWriteToLogAppend("błąd połączenia  " + ex.Message + strError , "Errors.txt", BriralorLog.LOG_ERROR, true);
                cnn = null;
                return null;
            }
        }

        /// <summary>
        /// Same as the five-argument PrepareConnection, but errors go to the full log path
        /// strLogPath.
        /// </summary>
        public static SqlConnection PrepareConnectionExLog(string strSerwer, string strBaza, string strUzytkownik, string strHaslo, bool bAutentykacja,string strLogPath)
        {
            if (strSerwer == "" || strBaza == "")
                return null;


            string strData;
            string strError = "";

            if (bAutentykacja)
            {
                strData = "integrated security=SSPI;data source=" + strSerwer + ";persist security info=False;initial catalog=" + strBaza + ";";
                strError = strData;
            }
            else
            {
                if (strHaslo == "")
                {
                    strData = "user id=" + strUzytkownik + ";data source=" + strSerwer + ";initial catalog=" + strBaza + ";";
                    strError = strData;
                }
                else
                {
                    strData = "user id=" + strUzytkownik + ";password=" + strHaslo + ";data source=" + strSerwer + ";initial catalog=" + strBaza + ";";
                    strError = "user id=" + strUzytkownik + ";data source=" + strSerwer + ";initial catalog=" + strBaza + ";";
                }
            }

            SqlConnection cnn;
            try
            {
                cnn = new SqlConnection(strData);
                cnn.Open();
                return cnn;
            }
            catch (Exception ex)
            {
                BriralorLog.getInstance().SimpleWriteToLogAppendFullPath("błąd połączenia  " + ex.Message + strError, strLogPath, BriralorLog.LOG_ERROR, true);
                cnn = null;
                return null;
            }
        }
     
        /// <summary>
        /// Central single-value read used by most lookups here: it returns column 0 of row 0, or
        /// null when the query gives no rows or fails. A NULL in the database comes back as
        /// DBNull.Value, not null, so callers that need both cases check them separately. The
        /// adapter opens a closed connection itself and closes it again after Fill.
        /// </summary>
        public static object GetValueFromQuery(string strSql, SqlConnection conn)
        {
            try
            {
                DataTable tbl = new DataTable();
                SqlDataAdapter adap = new SqlDataAdapter(strSql, conn);                
                adap.Fill(tbl);
                // tbl is never null at this point; the row count check alone separates empty
                // results from data.
                if (tbl != null && tbl.Rows.Count > 0)
                    return tbl.Rows[0][0];
                else return null;
            }
            catch (Exception ex)
            {
                // Failures are logged at info level to Log.txt, not Errors.txt, and echoed to the
                // console; the caller sees the same null as for an empty result.
                BriralorLog.getInstance().SimpleWriteToLogAppend("get value from query , brak rekordów " + strSql + " " + ex.Message, "Log.txt", BriralorLog.LOG_INFO, true);

                Console.WriteLine("GetValueFromQuery: " + ex.Message.ToString());
                return null;
            }
        }

        /// <summary>
        /// Reads column 0 of row 0 with one retry. The first failure (nNrProby 1) swaps in the
        /// connection from BriralorApplication and calls itself with nNrProby 2; a second failure
        /// logs and returns null. An empty result also counts as a failure here, because Rows[0]
        /// throws, so it too causes the reconnect and a second attempt before null.
        /// </summary>
        public static object GetValueFromQueryGetBack(string strSql, SqlConnection conn, int nNrProby)
        {
            try
            {
                DataTable tbl = new DataTable();
                SqlDataAdapter adap = new SqlDataAdapter(strSql, conn);
                adap.Fill(tbl);
                return tbl.Rows[0][0];                
            }
            catch (Exception ex)
            {
                if (nNrProby > 1)
                {
                    BriralorLog.getInstance().SimpleWriteToLogAppend("get value from query , brak rekordów " + strSql + " " + ex.Message, "Log.txt", BriralorLog.LOG_INFO, true);
                    Console.WriteLine("GetValueFromQuery: " + ex.Message.ToString());
                    return null;
                }
                else
                {
                    // The conn parameter is replaced only inside this call; the caller's own
                    // variable is unchanged.
                    conn = BriralorApplication.getInstance().get_SqlConnection();
                    return GetValueFromQueryGetBack(strSql, conn, 2);
                }
                
            }
        }

        /// <summary>
        /// Like GetValueFromQuery but also reports the row count through nLiczbaRek. Example: a
        /// query returning 3 rows sets nLiczbaRek to 3 and returns row 0's first value. With 0 rows
        /// Rows[0] throws, so nLiczbaRek is set to 0, the empty result is logged, and null is
        /// returned.
        /// </summary>
        public static object GetValueFromQueryEx(string strSql, SqlConnection conn,ref int nLiczbaRek)
        {
            try
            {
                DataTable tbl = new DataTable();
                SqlDataAdapter adap = new SqlDataAdapter(strSql, conn);
                adap.Fill(tbl);
                nLiczbaRek = tbl.Rows.Count;
                return tbl.Rows[0][0];
            }
            catch (Exception ex)
            {
                nLiczbaRek = 0;
                BriralorLog.getInstance().SimpleWriteToLogAppend("get value from query , brak rekordów " + strSql + " " + ex.Message, "Log.txt", BriralorLog.LOG_INFO, true);

                Console.WriteLine("GetValueFromQuery: " + ex.Message.ToString());
                return null;
            }
        }

        /// <summary>
        /// Same single-value read, logging at error level to the full path strLog; an empty result
        /// throws at Rows[0] and is logged the same way as a real error.
        /// </summary>
        public static object GetValueFromQueryExLog(string strSql, SqlConnection conn,string strLog)
        {
            try
            {
                DataTable tbl = new DataTable();
                SqlDataAdapter adap = new SqlDataAdapter(strSql, conn);
                adap.Fill(tbl);
                return tbl.Rows[0][0];
            }
            catch (Exception ex)
            {
                BriralorLog.getInstance().SimpleWriteToLogAppendFullPath("get value from query , brak rekordów " + strSql + " " + ex.Message, strLog, BriralorLog.LOG_ERROR, true);
                Console.WriteLine("GetValueFromQuery: " + ex.Message.ToString());
                return null;
            }
        }

        /// <summary>
        /// Runs a non-query command on the caller's open connection; a failure is logged only as a
        /// warning in Warnings.txt and returned as false.
        /// </summary>
        public static bool ExecuteCommandSoft(string sqlCommand, SqlConnection conn)
        {
            try
            {                
                SqlCommand command = new SqlCommand();
                command.Connection = conn;
                command.CommandText = sqlCommand;
                command.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                BriralorLog.getInstance().SimpleWriteToLogAppend("błąd wykonywania komendy Sql " + sqlCommand + " " + ex.Message, "Warnings.txt", BriralorLog.LOG_WARNING, true);
                return false;
            }
        }

        /// <summary>
        /// Runs a non-query command with a very large CommandTimeout, in seconds, for long-running
        /// statements. After a failure the connection is reopened if it ended up Closed, so the
        /// shared connection stays usable for the next call; the method still returns false.
        /// </summary>
        public static bool ExecuteCommandNoTimeout(string sqlCommand, SqlConnection conn)
        {
            try
            {
                SqlCommand command = new SqlCommand();
                command.Connection = conn;
                command.CommandTimeout = 99999999;
                command.CommandText = sqlCommand;
                command.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                BriralorLog.getInstance().SimpleWriteToLogAppend("błąd wykonywania komendy Sql " + sqlCommand + " " + ex.Message, "Errors.txt", BriralorLog.LOG_ERROR, true);
                if (conn.State == ConnectionState.Closed)
                    conn.Open();
                return false;
            }
        }

        /// <summary>
        /// Like ExecuteCommandNoTimeout but returns the ExecuteNonQuery count through
        /// nRowsAffected, e.g. 4 for an UPDATE touching 4 rows. On failure nRowsAffected keeps the
        /// value the caller passed in, and the connection is not reopened.
        /// </summary>
        public static bool ExecuteCommandNoTimeoutRA(string sqlCommand, SqlConnection conn,ref int nRowsAffected)
        {
            try
            {
                SqlCommand command = new SqlCommand();
                command.Connection = conn;
                command.CommandTimeout = 99999999;
                command.CommandText = sqlCommand;
                nRowsAffected = command.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                BriralorLog.getInstance().SimpleWriteToLogAppend("błąd wykonywania komendy Sql " + sqlCommand + " " + ex.Message, "Errors.txt", BriralorLog.LOG_ERROR, true);
                return false;
            }
        }

        /// <summary>
        /// Basic non-query runner that most insert, update and delete helpers here end in. It needs
        /// an open connection and uses the default command timeout. It returns true on success and
        /// false after logging the SQL text and message to Errors.txt.
        /// </summary>
        public static bool ExecuteCommand(string sqlCommand,SqlConnection conn)
        {
            try
            {
                SqlCommand command = new SqlCommand();
                command.Connection = conn;
                command.CommandText = sqlCommand;
                command.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                BriralorLog.getInstance().SimpleWriteToLogAppend("błąd wykonywania komendy Sql " + sqlCommand + " " + ex.Message, "Errors.txt", BriralorLog.LOG_ERROR, true);
                return false;
            }
        }

        /// <summary>
        /// Returns the ExecuteNonQuery count, or 0 after logging an error, so an error and a
        /// statement that touched no rows look the same to the caller.
        /// </summary>
        public static int ExecuteCommandNumberRows(string sqlCommand, SqlConnection conn)
        {
            try
            {
                SqlCommand command = new SqlCommand();
                command.Connection = conn;
                command.CommandText = sqlCommand;
                return command.ExecuteNonQuery();                
            }
            catch (Exception ex)
            {
                BriralorLog.getInstance().SimpleWriteToLogAppend("błąd wykonywania komendy Sql " + sqlCommand + " " + ex.Message, "Errors.txt", BriralorLog.LOG_ERROR, true);
                return 0;
            }
        }


        /// <summary>
        /// True when sysobjects holds at least one object with exactly this name, whatever its type
        /// (table, view, procedure and so on); false when none exists or the check fails.
        /// DeleteObjectInDB, UpdateObjectInDB and AddObjectToDB build on this.
        /// </summary>
        public static bool ExistsInDB(string strName,SqlConnection sqlCon)
        {
            try
            {
                string strSqlCmd = "select * from sysobjects where name = '" + (strName ?? "").Replace("'", "''") + "'";
                DataTable tbl = new DataTable();
                SqlDataAdapter adap = new SqlDataAdapter(strSqlCmd, sqlCon);
                adap.Fill(tbl);
                if(tbl.Rows.Count > 0)
                    return true;
            }
            catch (Exception ex)
            {
                BriralorLog.getInstance().SimpleWriteToLogAppend("błąd sprawdzania  " + strName + " " + ex.Message, "Errors.txt", BriralorLog.LOG_ERROR, true);
                return false;

            }

            return false;
            
        }

        /// <summary>
        /// Runs a query inside a read-uncommitted transaction named "Zapytanie", so reads do not
        /// wait on other sessions' write locks and may see uncommitted data. conn must be open and
        /// must not already be in a transaction, since a SqlConnection allows only one at a time.
        /// Returns the filled table, or null after logging.
        /// </summary>
        public static DataTable DataTableFromQueryNoLock(string strSql,SqlConnection conn)
        {
            SqlTransaction transaction = null;
            try
            {
                
                transaction = conn.BeginTransaction(IsolationLevel.ReadUncommitted, "Zapytanie");
                // The command must be given the transaction explicitly; SqlClient refuses to run a
                // command on a connection with a pending local transaction unless the command is
                // attached to it.
                SqlCommand cmd = new SqlCommand(strSql, conn, transaction);
                SqlDataAdapter adap = new SqlDataAdapter(cmd);
                // A timeout of 999999 seconds lets long reports finish.
                adap.SelectCommand.CommandTimeout = 999999;
                DataTable tbl = new DataTable();

                adap.Fill(tbl);
                // Commit ends the transaction so the connection can start another one on the next
                // call.
                transaction.Commit();
                return tbl;
            }
            catch (Exception ex) 
            {
                // A failed query leaves the transaction open on the shared connection.
                if (transaction != null)
                    transaction.Rollback();
                BriralorLog.getInstance().SimpleWriteToLogAppend("błąd SQL  " + strSql + " " + ex.Message, "Errors.txt", BriralorLog.LOG_ERROR, true);
                return null;
            }


        }

        /// <summary>
        /// TableFromQuery with a 999999-second command timeout; returns null after logging on
        /// failure.
        /// </summary>
        public static DataTable TableFromQueryNoTimeout(string strQuery,SqlConnection sqlCon)
        {
            try
            {
                DataTable tbl = new DataTable();
                SqlDataAdapter adap = new SqlDataAdapter(strQuery, sqlCon);
                adap.SelectCommand.CommandTimeout = 999999;
                adap.Fill(tbl);

                return tbl;

            }
            catch (Exception ex)
            {
                BriralorLog.getInstance().SimpleWriteToLogAppend("błąd SQL  " + strQuery + " " + ex.Message, "Errors.txt", BriralorLog.LOG_ERROR, true);
                return null;
            }
        }

        /// <summary>
        /// Fills a DataTable from the query. An empty result is a table with columns and no rows,
        /// while a failed query is logged and gives null, so callers can tell the two apart.
        /// </summary>
        public static DataTable TableFromQuery(string strQuery,SqlConnection sqlCon)
        {
            try
            {
                DataTable tbl = new DataTable();
                SqlDataAdapter adap = new SqlDataAdapter(strQuery, sqlCon);
                adap.Fill(tbl);

                return tbl;
                
            }
            catch (Exception ex)
            {
                BriralorLog.getInstance().SimpleWriteToLogAppend("błąd SQL  " + strQuery + " " + ex.Message, "Errors.txt", BriralorLog.LOG_ERROR, true);
                return null;
            }
        }

        /// <summary>
        /// Query with one retry. On the first failure it logs a reconnect note to
        /// LogSzczegolowy.txt, takes the connection from BriralorApplication and runs again with
        /// nNrProby 2; a second failure logs to Errors.txt and returns null. Unlike
        /// GetValueFromQueryGetBack, an empty result is not a failure here and returns an empty
        /// table.
        /// </summary>
        public static DataTable TableFromQueryGetBack(string strQuery, SqlConnection sqlCon, int nNrProby)
        {
            try
            {
                DataTable tbl = new DataTable();
                SqlDataAdapter adap = new SqlDataAdapter(strQuery, sqlCon);
                adap.Fill(tbl);
                return tbl;
            }
            catch (Exception ex)
            {
                if (nNrProby > 1)
                {
                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd SQL  " + strQuery + " " + ex.Message, "Errors.txt", BriralorLog.LOG_ERROR, true);
                    return null;
                }
                else
                {
                    sqlCon = BriralorApplication.getInstance().get_SqlConnection();
                    BriralorLog.getInstance().SimpleWriteToLogAppend("Odnawianie połączenia z SQL serwerem", "LogSzczegolowy.txt", BriralorLog.LOG_INFO, true);
                    return TableFromQueryGetBack(strQuery, sqlCon, 2);
                }
                
            }
        }

        /// <summary>
        /// Writes the query text to strLog before running it, then on failure writes it again with
        /// the error, both at error level; the return values follow TableFromQuery.
        /// </summary>
        public static DataTable TableFromQueryExLog(string strQuery, SqlConnection sqlCon,string strLog)
        {
            try
            {
                DataTable tbl = new DataTable();
                SqlDataAdapter adap = new SqlDataAdapter(strQuery, sqlCon);
                BriralorLog.getInstance().SimpleWriteToLogAppendFullPath(strQuery, strLog, BriralorLog.LOG_ERROR, true);
                adap.Fill(tbl);

                return tbl;

            }
            catch (Exception ex)
            {
                BriralorLog.getInstance().SimpleWriteToLogAppendFullPath("błąd SQL  " + strQuery + " " + ex.Message, strLog, BriralorLog.LOG_ERROR, true);
                return null;
            }
        }

        /// <summary>
        /// Same read as TableFromQuery but nothing is logged and errors reach the caller. The catch
        /// rethrows with throw ex, which restarts the exception's stack trace at this method.
        /// </summary>
        public static DataTable TableFromQueryThrow(string strQuery, SqlConnection sqlCon)
        {
            try
            {
                DataTable tbl = new DataTable();
                SqlDataAdapter adap = new SqlDataAdapter(strQuery, sqlCon);
                adap.Fill(tbl);

                return tbl;

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Runs strSql only when an object named strName exists. The two are not checked against
        /// each other, so the caller must pass a script that drops or deletes that same object.
        /// Errors are logged by ExecuteCommand and not reported back.
        /// </summary>
        public static void DeleteObjectInDB(string strName, string strSql, SqlConnection sqlCon)
        {
            if (ExistsInDB(strName,sqlCon))
            {
                // wykonaj delete
                ExecuteCommand(strSql, sqlCon);
            }
        }

        /// <summary>
        /// Deploys a script whether or not the object exists. If strName is found, CREATE is turned
        /// into ALTER so the existing object is changed in place; otherwise the script runs as
        /// given and creates it.
        /// </summary>
        public static void UpdateObjectInDB(string strName,string strSql, SqlConnection sqlCon)
        {
            // Replace is case-sensitive and applies to every occurrence: "CREATE" and "create"
            // become "ALTER", a mixed "Create" stays, and the word is changed inside the body too.
            // Example: "create procedure p as ..." on an existing p runs as "ALTER procedure p as
            // ...".
            if (ExistsInDB(strName, sqlCon))
            {
                // zamienic slowa
                strSql = strSql.Replace("CREATE", "ALTER").Replace("create","ALTER");                                
            }


            // The script runs in both cases; a failure is logged by ExecuteCommand and ignored
            // here.
            ExecuteCommand(strSql, sqlCon);
           
        }

        /// <summary>
        /// Starts GT from a startup XML configuration and returns the product's PolaczenieAdoNet4_0
        /// connection, with the started object in oGT. The authentication mode comes from the XML
        /// via Utlis.ExtractFromXMLStartowy. The server, base and user values it also extracts, and
        /// those read back from the started object, stay local. On any failure the error is logged
        /// and null returned.
        /// </summary>
        public static SqlConnection UruchomGTZXML2015(string strXML,InsERT.ProduktEnum eSfera,ref object oGT)
        {
            try
            {
                
                int nAut = 0;
                string  strBaza = "", strSerwer = "";

                GT oGTR = new GTClass();
                oGTR.Konfiguracja = strXML;

                string strUzytkownikBazy = "";
                string strHasloBazy = "";
                Utlis.ExtractFromXMLStartowy(strXML, ref strSerwer, ref strBaza, ref nAut,ref strUzytkownikBazy,ref strHasloBazy);

                bool bAut = false;
                // Only an extracted value of exactly 1 selects Windows authentication; any other
                // value, including the initial 0 when nothing is extracted, selects mixed
                // authentication.
                if (nAut == 1)
                    bAut = true;

                if (bAut)
                {
                    oGTR.Autentykacja = InsERT.AutentykacjaEnum.AutentykacjaWindows;
                }
                else
                {
                    oGTR.Autentykacja = InsERT.AutentykacjaEnum.AutentykacjaMieszana;
                }

                // oGT is assigned as soon as GT starts, so a product not handled in the switch
                // returns null with oGT already set.
                oGT = oGTR.Uruchom(2,0);

                SqlConnection conn = null;

                string strUzytkownik;
                switch (eSfera)
                {
                    case ProduktEnum.ProduktInsERTSubiekt:
                        Subiekt oSubiekt = (Subiekt)oGT;
                        strSerwer = oSubiekt.Baza.Serwer;
                        strBaza = oSubiekt.Baza.Nazwa;
                        strUzytkownik = oSubiekt.OperatorNazwa;
                        conn = (SqlConnection)oSubiekt.Baza.PolaczenieAdoNet4_0;
                        break;
                    case ProduktEnum.ProduktInsERTRewizor:
                        InsERT.Rewizor oRewizor = (InsERT.Rewizor)oGT;
                        strSerwer = oRewizor.Baza.Serwer;
                        strBaza = oRewizor.Baza.Nazwa;
                        strUzytkownik = oRewizor.OperatorNazwa;
                        conn = (SqlConnection)oRewizor.Baza.PolaczenieAdoNet4_0;
                        break;
                    case ProduktEnum.ProduktInsERTGratyfikant:
                        InsERT.Gratyfikant oGratyfikant = (InsERT.Gratyfikant)oGT;
                        strSerwer = oGratyfikant.Baza.Serwer;
                        strBaza = oGratyfikant.Baza.Nazwa;
                        strUzytkownik = oGratyfikant.OperatorNazwa;
                        conn = (SqlConnection)oGratyfikant.Baza.PolaczenieAdoNet4_0;
                        break;
                    case ProduktEnum.ProduktInsERTGastro:
                        InsERT.Gestor oGestor = (InsERT.Gestor)oGT;
                        strSerwer = oGestor.Baza.Serwer;
                        strBaza = oGestor.Baza.Nazwa;
                        strUzytkownik = oGestor.OperatorNazwa;
                        conn = (SqlConnection)oGestor.Baza.PolaczenieAdoNet4_0;
                        break;
                }                
                
                return conn;
            }
            catch (Exception ex)
            {
                BriralorLog.getInstance().SimpleWriteToLogAppend("Błąd w UruchomGTZXML2015: " + ex.Message.ToString(), "Errors.txt", BriralorLog.LOG_ERROR, true);
                return null;
            }
        }
        
        /// <summary>
        /// Starts GT from the startup XML like UruchomGTZXML2015, but the authentication mode comes
        /// from bAutentykacja and the connection returned is PolaczenieAdoNet instead of
        /// PolaczenieAdoNet4_0. Server and base are first filled from the XML. For the four handled
        /// products they are then overwritten with the values the started object reports, together
        /// with the operator name. Any exception returns null with no log entry.
        /// </summary>
        public static SqlConnection UruchomGTZXMLa(string strXML, InsERT.ProduktEnum eSfera, bool bAutentykacja, ref object oGT,ref string strBaza,ref string strSerwer, ref string strUzytkownik)
        {
            try
            {
                GT oGTR = new GTClass();

                if (bAutentykacja)
                {
                    oGTR.Autentykacja = InsERT.AutentykacjaEnum.AutentykacjaWindows;
                }
                else
                {
                    oGTR.Autentykacja = InsERT.AutentykacjaEnum.AutentykacjaMieszana;
                }

                oGTR.Konfiguracja = strXML;
                int nAut = 0;
                string strUzytkownikBazy = "";
                string strHasloBazy = "";
                // Fills strSerwer and strBaza from the XML; for a product outside the switch these
                // XML values are what the caller receives, and strUzytkownik keeps its incoming
                // value.
                Utlis.ExtractFromXMLStartowy(strXML, ref strSerwer, ref strBaza, ref nAut,ref strUzytkownikBazy,ref strHasloBazy);
                oGT = oGTR.Uruchom(2, 0);

                SqlConnection conn = null;
                
                switch(eSfera)
                {
                    case ProduktEnum.ProduktInsERTSubiekt:
                        Subiekt oSubiekt = (Subiekt)oGT;                        
                        strSerwer = oSubiekt.Baza.Serwer;
                        strBaza = oSubiekt.Baza.Nazwa;
                        strUzytkownik = oSubiekt.OperatorNazwa;
                        conn = (SqlConnection)oSubiekt.Baza.PolaczenieAdoNet;
                        break;
                    case ProduktEnum.ProduktInsERTRewizor:
                        InsERT.Rewizor oRewizor = (InsERT.Rewizor)oGT;
                        strSerwer = oRewizor.Baza.Serwer;
                        strBaza = oRewizor.Baza.Nazwa;
                        strUzytkownik = oRewizor.OperatorNazwa;
                        conn = (SqlConnection)oRewizor.Baza.PolaczenieAdoNet;
                        break;
                    case ProduktEnum.ProduktInsERTGratyfikant:
                        InsERT.Gratyfikant oGratyfikant = (InsERT.Gratyfikant)oGT;
                        strSerwer = oGratyfikant.Baza.Serwer;
                        strBaza = oGratyfikant.Baza.Nazwa;
                        strUzytkownik = oGratyfikant.OperatorNazwa;
                        conn = (SqlConnection)oGratyfikant.Baza.PolaczenieAdoNet;
                        break;
                    case ProduktEnum.ProduktInsERTGastro:
                        InsERT.Gestor oGestor = (InsERT.Gestor)oGT;
                        strSerwer = oGestor.Baza.Serwer;
                        strBaza = oGestor.Baza.Nazwa;
                        strUzytkownik = oGestor.OperatorNazwa;
                        conn = (SqlConnection)oGestor.Baza.PolaczenieAdoNet;
                        break;
                }
                return conn;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Creates an object only when no object with that name exists. It returns false without
        /// running anything if the object already exists, otherwise the result of ExecuteCommand.
        /// </summary>
        public static bool AddObjectToDB(string strName,string strSql, SqlConnection sqlCon)
        {
            if (ExistsInDB(strName, sqlCon))
            {
                return false;
            }

            return ExecuteCommand(strSql, sqlCon);
        }


        /// <summary>
        /// Writes the blob in column strPolePlik of the row where strPoleId equals nId to the file
        /// strPath, overwriting any existing file. The folder is everything before the last
        /// backslash, e.g. "C:\out\a.pdf" gives "C:\out", and is created first. Returns false when
        /// the path has no backslash, the row is missing, the value is DBNull or empty, or anything
        /// else fails.
        /// </summary>
        public static bool ZapiszPlikZBazy(string strPath,string strPoleId,string strPolePlik,string strTabela, int nId,SqlConnection conn)
        {
            try
            {
                string strDir = strPath.Substring(0, strPath.LastIndexOf("\\"));
                BriralorLog.CreateDir(strDir);

                string strSql = "SELECT #POLE_PLIK# FROM #TABELA# WHERE #POLE_ID# = " + nId.ToString();
                strSql = strSql.Replace("#POLE_PLIK#",strPolePlik);
                strSql = strSql.Replace("#TABELA#", strTabela);
                strSql = strSql.Replace("#POLE_ID#", strPoleId);
                // TableFromQuery returns null on a query error, so Rows below throws and the catch
                // returns false.
                DataTable tbl = TableFromQuery(strSql,conn);

                Byte[] btNowy = null;
                // The column must hold binary data; casting DBNull to byte[] throws and ends in
                // the catch.
                btNowy = (Byte[])(tbl.Rows[0][strPolePlik]);
                
                if (btNowy != null && btNowy.Length >0)
                {
                    FileStream fs = new FileStream(strPath, FileMode.Create, FileAccess.Write);
                    fs.Write(btNowy, 0, btNowy.Length);
                    fs.Close();
                    return true;
                }
                else
                    return false;

            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Loads the file strPath and stores its bytes in column strPolePlik of the row whose
        /// strPoleId equals nIdDokumentu, binding the data and the id as parameters.
        /// FileMode.OpenOrCreate creates a missing file empty, so a wrong path stores zero bytes
        /// rather than failing. Returns false on any exception.
        /// </summary>
        public static bool ZaktualizujPlikWBazie(string strPath, int nIdDokumentu, string strPoleId, string strPolePlik, string strTabela,SqlConnection conn)
        {
            try
            {
                FileStream fs = new FileStream(strPath, FileMode.OpenOrCreate,
                   FileAccess.Read);
                // Create a byte array of file stream length
                byte[] ImageData = new byte[fs.Length];
                //Read block of bytes from stream into the byte array
                fs.Read(ImageData, 0, System.Convert.ToInt32(fs.Length));
                //Close the File Stream

                fs.Close();

                // Table and column names go in by text replacement, while the blob and the id are
                // bound as @Plik and @Id.
                string strSql = "UPDATE #TABELA# SET #POLE_PLIK# = @Plik WHERE #POLE_ID# = @Id ";
                strSql = strSql.Replace("#POLE_ID#", strPoleId);
                strSql = strSql.Replace("#POLE_PLIK#", strPolePlik);
                strSql = strSql.Replace("#TABELA#", strTabela);

                SqlCommand command = new SqlCommand(strSql, conn);
                command.Parameters.AddWithValue("@Plik", ImageData);
                // The id is sent as text; SQL Server converts it to the column's type when
                // comparing.
                command.Parameters.AddWithValue("@Id", nIdDokumentu.ToString());
                command.ExecuteNonQuery();
                ExecuteCommand(strSql,conn);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Inserts one row with two ids and a file's bytes through a SqlDataAdapter. The select
        /// with WHERE id = 0 only gives the adapter the table schema and keys. The new row is added
        /// to that in-memory table, and Update sends it through the explicit INSERT command.
        /// Returns false on any exception.
        /// </summary>
        public static bool DodajPlikDoBazyEx(string strPath, int nIdDokumentu, string strPoleId, string strPolePlik, string strTabela, SqlConnection conn,int nIdWpisu,string strPoleId2)
        {
            try
            {
                // #POLE_ID2# is replaced before #POLE_ID#, and #POLE_ID# cannot match inside
                // #POLE_ID2# anyway, since the next character differs.
                string strSql = "Select #POLE_ID2#,#POLE_ID#,#POLE_PLIK# From #TABELA# WHERE #POLE_ID#  = 0";
                strSql = strSql.Replace("#POLE_ID2#", strPoleId2);
                strSql = strSql.Replace("#POLE_ID#", strPoleId);
                strSql = strSql.Replace("#POLE_PLIK#", strPolePlik);
                strSql = strSql.Replace("#TABELA#", strTabela);
                
                SqlDataAdapter cmd = new SqlDataAdapter(strSql, conn);
                DataSet ds = new DataSet("MyImages");

                // AddWithKey brings primary-key information into the filled table along with the
                // columns.
                cmd.MissingSchemaAction = MissingSchemaAction.AddWithKey;
                // OpenOrCreate means a missing file is created empty and stored as zero bytes.
                FileStream fs = new FileStream(strPath, FileMode.OpenOrCreate, FileAccess.Read);

                byte[] ImageData = new byte[fs.Length];

                fs.Read(ImageData, 0, System.Convert.ToInt32(fs.Length));
                fs.Close();
                 
                // If rows with id 0 already exist they are loaded unchanged, and Update sends only
                // rows in the Added state, so just the new row is inserted.
                cmd.Fill(ds, "MyImages");
                DataRow workRow = ds.Tables["MyImages"].NewRow();
                workRow[strPoleId2] = nIdWpisu;
                workRow[strPoleId] = nIdDokumentu;
                workRow[strPolePlik] = ImageData;
                ds.Tables["MyImages"].Rows.Add(workRow);

                
                strSql = "INSERT INTO #TABELA# (#ID#,#POLE_ID#, #POLE_PLIK#) VALUES (@IdWpisu,@Id, @Plik)";
                strSql = strSql.Replace("#ID#", strPoleId2);
                strSql = strSql.Replace("#POLE_ID#", strPoleId);
                strSql = strSql.Replace("#POLE_PLIK#", strPolePlik);                
                strSql = strSql.Replace("#TABELA#", strTabela);
                    
                SqlCommand command = new SqlCommand(strSql, conn);
                    
                // Each parameter is bound to a source column of the DataTable, so Update fills
                // @IdWpisu, @Id and @Plik from the added row's values.
                command.Parameters.Add("@IdWpisu", SqlDbType.Int, 5, strPoleId2);

                command.Parameters.Add("@Id", SqlDbType.Int, 5, strPoleId);

                command.Parameters.Add("@Plik", SqlDbType.Image, 0, strPolePlik);


                cmd.InsertCommand = command;
                cmd.Update(ds, "MyImages");

                return true;                    
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Same adapter-based insert as DodajPlikDoBazyEx with only one id column: the file's bytes
        /// and nIdDokumentu go into a new row of strTabela.
        /// </summary>
        public static bool DodajPlikDoBazy(string strPath, int nIdDokumentu, string strPoleId, string strPolePlik, string strTabela,SqlConnection conn)
        {
            try
            {
                
                string strSql = "Select #POLE_ID#,#POLE_PLIK# From #TABELA# WHERE #POLE_ID#  = 0";
                strSql = strSql.Replace("#POLE_ID#", strPoleId);
                strSql = strSql.Replace("#POLE_PLIK#", strPolePlik);
                strSql = strSql.Replace("#TABELA#", strTabela);
                
                SqlDataAdapter cmd = new SqlDataAdapter(strSql, conn);
                DataSet ds = new DataSet("MyImages");
                cmd.MissingSchemaAction = MissingSchemaAction.AddWithKey;
                FileStream fs = new FileStream(strPath, FileMode.OpenOrCreate, FileAccess.Read);

                byte[] ImageData = new byte[fs.Length];

                fs.Read(ImageData, 0, System.Convert.ToInt32(fs.Length));
                fs.Close();


                cmd.Fill(ds, "MyImages");
                DataRow workRow = ds.Tables["MyImages"].NewRow();
                workRow[strPoleId] = nIdDokumentu;
                workRow[strPolePlik] = ImageData;
                ds.Tables["MyImages"].Rows.Add(workRow);

                
                // The INSERT lists only the id and file columns, so any other column of the table
                // must accept NULL or have a default.
                strSql = "INSERT INTO #TABELA# (#POLE_ID#, #POLE_PLIK#) VALUES (@Id, @Plik)";
                strSql = strSql.Replace("#POLE_ID#", strPoleId);
                strSql = strSql.Replace("#POLE_PLIK#", strPolePlik);
                strSql = strSql.Replace("#TABELA#", strTabela);

                SqlCommand command = new SqlCommand(strSql, conn);
                command.Parameters.Add("@Id", SqlDbType.Int, 5, strPoleId);

                command.Parameters.Add("@Plik", SqlDbType.Image, 0, strPolePlik);


                cmd.InsertCommand = command;
                cmd.Update(ds, "MyImages");
                return true;
                    
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Replaces the file stored for nIdDokumentu. It reuses the adapter pattern of a schema
        /// select and one added row. The command given as InsertCommand is an UPDATE, so Update
        /// runs it for the added row and changes the existing row instead of inserting one. Returns
        /// false on any exception.
        /// </summary>
        public static bool AktualizujPlikWBazie(string strPath, int nIdDokumentu, string strPoleId, string strPolePlik, string strTabela,SqlConnection conn)
        {
            try
            {
                string strSql = "Select #POLE_ID#,#POLE_PLIK# From #TABELA# WHERE #POLE_ID#  = -999999 ";
                strSql = strSql.Replace("#POLE_ID#", strPoleId);
                strSql = strSql.Replace("#POLE_PLIK#", strPolePlik);
                strSql = strSql.Replace("#TABELA#", strTabela);
                
                SqlDataAdapter cmd = new SqlDataAdapter(strSql, conn);
                DataSet ds = new DataSet("MyImages");
                cmd.MissingSchemaAction = MissingSchemaAction.AddWithKey;
                FileStream fs = new FileStream(strPath, FileMode.OpenOrCreate, FileAccess.Read);

                byte[] ImageData = new byte[fs.Length];

                fs.Read(ImageData, 0, System.Convert.ToInt32(fs.Length));
                fs.Close();

                cmd.Fill(ds, "MyImages");
                DataRow workRow = ds.Tables["MyImages"].NewRow();
                workRow[strPoleId] = nIdDokumentu;
                workRow[strPolePlik] = ImageData;
                ds.Tables["MyImages"].Rows.Add(workRow);

                
                strSql = "UPDATE #TABELA# SET #POLE_PLIK# = @Plik WHERE #POLE_ID# = @Id ";
                strSql = strSql.Replace("#POLE_ID#", strPoleId);
                strSql = strSql.Replace("#POLE_PLIK#", strPolePlik);
                strSql = strSql.Replace("#TABELA#", strTabela);
                
                SqlCommand command = new SqlCommand(strSql, conn);
                // These parameters carry fixed values rather than source-column bindings, so the
                // command uses nIdDokumentu and the file bytes directly.
                command.Parameters.Add(new SqlParameter("@Id", nIdDokumentu));
                command.Parameters.Add(new SqlParameter("@Plik", ImageData));

                cmd.InsertCommand = command;
                cmd.Update(ds, "MyImages");
                
                return true;
                    
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Maps a CLR column type to an ADODB field type by its full type name, for
        /// ConvertToRecordset. Decimal maps to adCurrency and byte[] to adBinary; string and any
        /// unlisted type fall to adVarChar.
        /// </summary>
        private static ADODB.DataTypeEnum TranslateType(Type columnType)
        {
            switch (columnType.UnderlyingSystemType.ToString()){ 
                case "System.Boolean":
                    return ADODB.DataTypeEnum.adBoolean;
                case "System.Byte":
                    return ADODB.DataTypeEnum.adUnsignedTinyInt;
                case "System.Char":
                    return ADODB.DataTypeEnum.adChar;
                case "System.DateTime":
                    return ADODB.DataTypeEnum.adDate;
                case "System.Decimal":
                    return ADODB.DataTypeEnum.adCurrency;
                case "System.Double":
                    return ADODB.DataTypeEnum.adDouble;
                case "System.Int16":
                    return ADODB.DataTypeEnum.adSmallInt;
                case "System.Int32":
                    return ADODB.DataTypeEnum.adInteger;
                case "System.Int64":
                    return ADODB.DataTypeEnum.adBigInt;
                case "System.SByte":
                    return ADODB.DataTypeEnum.adTinyInt;
                case "System.Single":
                    return ADODB.DataTypeEnum.adSingle;
                case "System.UInt16":
                    return ADODB.DataTypeEnum.adUnsignedSmallInt;
                case "System.UInt32":
                    return ADODB.DataTypeEnum.adUnsignedInt;
                case "System.UInt64":
                    return ADODB.DataTypeEnum.adUnsignedBigInt;
                case "System.Byte[]":
                    return ADODB.DataTypeEnum.adBinary;
                default:
                    return DataTypeEnum.adVarChar;
            }
        } 

        /// <summary>
        /// Copies an ADODB recordset into a DataTable named "Test" with one column per field.
        /// Double, numeric and currency fields become Decimal columns, integer and bigint become
        /// Int32, date types DateTime, and text types String. Every other type also becomes String
        /// and is echoed to the console. Any error is logged and the rows copied so far are
        /// returned rather than thrown.
        /// </summary>
        public static DataTable RStoDT_Report(ADODB.Recordset rs)
        {
			DataTable tbl=new DataTable("Test");

            
        
			try
			{
        
				foreach (ADODB.Field oField in rs.Fields)
				{
					// This DataColumn only carries the chosen DataType; a new column with the
					// field's name and that type is what gets added to the table.
					DataColumn column=new DataColumn("column");
					switch(oField.Type)
					{
						case ADODB.DataTypeEnum.adDouble:
						case ADODB.DataTypeEnum.adNumeric:
						case ADODB.DataTypeEnum.adCurrency:
							column.DataType=System.Type.GetType("System.Decimal");
							break;
						case ADODB.DataTypeEnum.adInteger:
						case ADODB.DataTypeEnum.adBigInt:
							// bigint lands in an Int32 column, so a value outside the Int32 range
							// makes Rows.Add throw and ends the copy at that row.
							column.DataType=System.Type.GetType("System.Int32");
							break;
						case ADODB.DataTypeEnum.adDBTimeStamp:
						case ADODB.DataTypeEnum.adDate:
						case ADODB.DataTypeEnum.adDBDate:
							column.DataType=System.Type.GetType("System.DateTime");
							break;
						case ADODB.DataTypeEnum.adChar:
						case ADODB.DataTypeEnum.adWChar:
						case ADODB.DataTypeEnum.adVarChar:
						case ADODB.DataTypeEnum.adLongVarChar:
							column.DataType=System.Type.GetType("System.String");
							break;
						case ADODB.DataTypeEnum.adSingle:
						default:
							System.Console.WriteLine(oField.Type);
							column.DataType=System.Type.GetType("System.String");
							break;
					}
        			tbl.Columns.Add(new DataColumn(oField.Name,column.DataType));
				}
        
				// MoveFirst is skipped on an empty recordset; on a non-empty one it rewinds so
				// every row is copied regardless of the current position.
				if (rs.EOF != true)
					rs.MoveFirst();
        
				while (rs.EOF != true)
				{
					// Values are copied in field order into an object array that Rows.Add converts
					// to the column types; a NULL field arrives as DBNull and stays DBNull.
					object[] MyObject = new object[rs.Fields.Count];
					int iColumn = 0;
					foreach (ADODB.Field oField in rs.Fields)
					{						
						MyObject[iColumn]=oField.Value;
						iColumn++;
					}
					tbl.Rows.Add(MyObject);
					rs.MoveNext();
				}
			}
			catch (Exception ex)
			{
				BriralorLog.getInstance().SimpleWriteToLogAppend("Błąd przy konwersji ADODBRS do DAtaTable: " + ex.ToString(), "Errors.txt", BriralorLog.LOG_ERROR, true);
			}

			return tbl;
		}

        /// <summary>
        /// Same copy as RStoDT_Report with a different type map: only currency becomes Decimal,
        /// numeric becomes Double, and double and single become String.
        /// </summary>
        public static DataTable RStoDT(ADODB.Recordset rs,bool bKonwertujLatin2=false)
        {
			DataTable tbl=new DataTable("Test");

            
        
			try
			{
        
				foreach (ADODB.Field oField in rs.Fields)
				{
					DataColumn column=new DataColumn("column");
					switch(oField.Type)
					{
						case ADODB.DataTypeEnum.adCurrency:
							column.DataType=System.Type.GetType("System.Decimal");
							break;
						case ADODB.DataTypeEnum.adInteger:
						case ADODB.DataTypeEnum.adBigInt:
							column.DataType=System.Type.GetType("System.Int32");
							break;
						case ADODB.DataTypeEnum.adDBTimeStamp:
						case ADODB.DataTypeEnum.adDate:
						case ADODB.DataTypeEnum.adDBDate:
							column.DataType=System.Type.GetType("System.DateTime");
							break;
						case ADODB.DataTypeEnum.adNumeric:
							column.DataType=System.Type.GetType("System.Double");
							break;
						case ADODB.DataTypeEnum.adChar:
						case ADODB.DataTypeEnum.adWChar:
						case ADODB.DataTypeEnum.adVarChar:
						case ADODB.DataTypeEnum.adLongVarChar:
							column.DataType=System.Type.GetType("System.String");
							break;
						case ADODB.DataTypeEnum.adSingle:
						case ADODB.DataTypeEnum.adDouble:
						default:
							System.Console.WriteLine(oField.Type);
							column.DataType=System.Type.GetType("System.String");
							break;
					}
					tbl.Columns.Add(new DataColumn(oField.Name, column.DataType));


				}
				if (rs.EOF != true)
				{

					rs.MoveFirst();
				}
    
				while (rs.EOF != true)
				{
					// Each row is read field by field and added as one object array; a conversion
					// failure stops the loop, is logged, and leaves the earlier rows in the
					// returned table.
					object[] MyObject = new object[rs.Fields.Count];
					int iColumn = 0;
					foreach (ADODB.Field oField in rs.Fields)
					{						
						MyObject[iColumn]=oField.Value;
						iColumn++;
					}
					tbl.Rows.Add(MyObject);
					
					rs.MoveNext();
				}
				
			}
			catch (Exception ex)
			{
				BriralorLog.getInstance().SimpleWriteToLogAppend("Błąd przy konwersji ADODBRS do DataTable: " + ex.ToString(), "Errors.txt", BriralorLog.LOG_ERROR, true);
			}
        
			return tbl;
		}

        /// <summary>
        /// Links feature nIdCechy to product nIdTowaru unless the link already exists, using a new
        /// id from the tw_CechaTw counter. The INSERT relies on the table's column order: id,
        /// product, feature. Errors are written only to the console.
        /// </summary>
        public static void PrzypiszCecheDoTowaru(int nIdCechy, int nIdTowaru, SqlConnection conn)
        {
            try
            {
                object objPrzypisana = GetValueFromQuery("SELECT cht_IdCecha from tw_CechaTw where cht_IdCecha = " + nIdCechy.ToString() + " AND cht_IdTowar = " + nIdTowaru.ToString(), conn);
                if (objPrzypisana == null)
                {
                    int nIdWpisu = GetIdentyfikator("tw_CechaTw", conn);
                    string strSql = "INSERT INTO tw_CechaTw values (" + nIdWpisu.ToString() + " , " + nIdTowaru.ToString() + "," + nIdCechy.ToString() + ")";
                    ExecuteCommand(strSql, conn);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Przepisz ceche do towaru: " + ex.Message.ToString());
            }
        }
		/// <summary>
		/// Builds a disconnected, client-side ADODB recordset with the same columns and rows as
		/// inTable. Fields are appended before Open, with types from TranslateType, the column's
		/// MaxLength, and a nullable attribute when AllowDBNull is set. Each DataRow then becomes
		/// one AddNew followed by value assignment by column index, so field order matches column
		/// order.
		/// </summary>
		public static ADODB.Recordset ConvertToRecordset(DataTable inTable)
		{
			ADODB.Recordset result = new ADODB.Recordset();
			result.CursorLocation = ADODB.CursorLocationEnum.adUseClient;
    
			ADODB.Fields resultFields = result.Fields;
			System.Data.DataColumnCollection inColumns = inTable.Columns;
			
        
			foreach (DataColumn inColumn in inColumns)
            {
                resultFields.Append(inColumn.ColumnName, TranslateType(inColumn.DataType),
					inColumn.MaxLength, inColumn.AllowDBNull ?
					FieldAttributeEnum.adFldIsNullable :
					FieldAttributeEnum.adFldUnspecified,null);
            }
        
			// Opening with Missing source and connection creates an empty recordset from the
			// appended fields, with a static cursor and optimistic locking so rows can be added.
			result.Open(System.Reflection.Missing.Value,
				System.Reflection.Missing.Value,
				CursorTypeEnum.adOpenStatic,
				LockTypeEnum.adLockOptimistic, 0);
        
			foreach (DataRow inRow in inTable.Rows)
			{
				result.AddNew(System.Reflection.Missing.Value, System.Reflection.Missing.Value);
				for (int columnIndex = 0; columnIndex < inColumns.Count; columnIndex++)
				{
					resultFields[columnIndex].Value = inRow[columnIndex];
				}
			}
			return result;
		} 

        /// <summary>
        /// Returns the first tw_Id with this exact symbol, or null when there is none or the query
        /// fails. Calling ToString on a null strSymbol throws before any query runs, and nothing
        /// here catches it.
        /// </summary>
        public static object IdTowaruFromSymbol(string strSymbol,SqlConnection conn)
		{
            return GetValueFromQuery("SELECT tw_Id from tw__Towar where tw_Symbol='" + strSymbol.ToString().Replace("'","''") + "'", conn);
		}

        /// <summary>
        /// Same as IdTowaruFromSymbol, but only rows with tw_Zablokowany = 0 are considered.
        /// </summary>
        public static object IdAktywnegoTowaruFromSymbol(string strSymbol,SqlConnection conn)
        {
            return GetValueFromQuery("SELECT tw_Id from tw__Towar where tw_Symbol='" + strSymbol.ToString().Replace("'", "''") + "' and tw_Zablokowany = 0 ", conn);
        }

        /// <summary>
        /// Looks up by tw_DostSymbol instead of tw_Symbol, again only rows with tw_Zablokowany = 0.
        /// </summary>
        public static object IdAktywnegoTowaruFromDostSymbol(string strSymbol, SqlConnection conn)
        {
            return GetValueFromQuery("SELECT tw_Id from tw__Towar where tw_DostSymbol='" + strSymbol.ToString().Replace("'", "''") + "'  and tw_Zablokowany = 0 ", conn);
        } 
		
		/// <summary>
		/// The NOLOCK hint lets the read skip waiting on locks, at the cost of possibly seeing
		/// uncommitted rows.
		/// </summary>
		public static object IdTowaruFromSymbolNoLock(string strSymbol, SqlConnection conn)
		{
            return GetValueFromQuery("SELECT tw_Id from tw__Towar WITH (NOLOCK) where tw_Symbol='" + strSymbol.ToString().Replace("'", "''") + "'", conn);
		}
		

        /// <summary>
        /// Supplier-symbol lookup without the tw_Zablokowany filter; the first matching row wins.
        /// </summary>
        public static object IdTowaruFromDostSymbol(string strSymbol, SqlConnection conn)
        {
            return GetValueFromQuery("SELECT tw_Id from tw__Towar where tw_DostSymbol='" + strSymbol.ToString().Replace("'", "''") + "'", conn);
        }
        
        
        /// <summary>
        /// Looks up a contractor id by exact kh_Symbol; null when none matches or the query fails.
        /// </summary>
        public static object IdKontrahentaFromSymbol(string strSymbol, SqlConnection conn)
        {
            return GetValueFromQuery("SELECT kh_Id from kh__Kontrahent where kh_Symbol='" + strSymbol.ToString().Replace("'", "''") + "'", conn);
        }


        /// <summary>
        /// Finds a contractor whose address of type 1 carries this NIP, ignoring formatting on both
        /// sides. The argument loses hyphens, spaces and every "PL", and the SQL applies the same
        /// three REPLACEs to adr_NIP. Example: "PL 123-456-32-18" and a stored "123 456 32 18" both
        /// become "1234563218". Only rows with kh_Zablokowany = 0 count.
        /// </summary>
        public static object IdKontrahentaFromNIP(string strNIP, SqlConnection conn)
        {
            strNIP = strNIP.Replace("-", "").Replace(" ","").Replace("PL","");                        
            return GetValueFromQuery("SELECT kh_Id from kh__Kontrahent inner join adr__Ewid on adr_IdObiektu = kh_Id and adr_TypAdresu = 1 where REPLACE(REPLACE(REPLACE(adr_NIP,'-',''),' ',''),'PL','') ='" + strNIP.ToString().Replace("'","''") + "' and kh_Zablokowany = 0 ", conn);
        }

        /// <summary>
        /// Like IdKontrahentaFromNIP but without removing "PL", and the address must belong to the
        /// country whose pa_Nazwa equals strKraj exactly.
        /// </summary>
        public static object IdKontrahentaFromNIP_Kraj(string strNIP, SqlConnection conn,string strKraj)
        {
            strNIP = strNIP.Replace("-", "").Replace(" ", "");
            return GetValueFromQuery("SELECT kh_Id from kh__Kontrahent inner join adr__Ewid on adr_IdObiektu = kh_Id and adr_TypAdresu = 1 \r\ninner join sl_Panstwo on pa_Id = adr_IdPanstwo\r\nwhere REPLACE(REPLACE(adr_NIP,'-',''),' ','') ='" + strNIP.ToString().Replace("'", "''") + "' and pa_Nazwa = '" + (strKraj ?? "").Replace("'", "''") + "' and kh_Zablokowany = 0  ", conn);
        }
        
        /// <summary>
        /// Same as the country-name variant but matched on pa_KodPanstwaUE against strSymbolUE.
        /// </summary>
        public static object IdKontrahentaFromNIP_SymbolUE(string strNIP, SqlConnection conn, string strSymbolUE)
        {
            strNIP = strNIP.Replace("-", "").Replace(" ", "");
            return GetValueFromQuery("SELECT kh_Id from kh__Kontrahent inner join adr__Ewid on adr_IdObiektu = kh_Id and adr_TypAdresu = 1 \r\ninner join sl_Panstwo on pa_Id = adr_IdPanstwo\r\nwhere REPLACE(REPLACE(adr_NIP,'-',''),' ','') ='" + strNIP.ToString().Replace("'", "''") + "' and pa_KodPanstwaUE = '" + (strSymbolUE ?? "").Replace("'", "''") + "' and kh_Zablokowany = 0  ", conn);
        }

        /// <summary>
        /// Matches the barcode against the product's basic code or any extra code in
        /// tw_KodKreskowy. The left join keeps products that have no extra codes, so they still
        /// match on the basic code. Both #KOD# placeholders get the same escaped value.
        /// </summary>
        public static object IdTowaruFromKK(string strKodKreskowy, SqlConnection conn)
        {
            string strSql = "SELECT tw_Id from tw__Towar left join tw_KodKreskowy on kk_IdTowar = tw_Id where \r\ntw_PodstKodKresk = '#KOD#' or kk_Kod = '#KOD#'";
            strSql = strSql.Replace("#KOD#", (strKodKreskowy ?? "").Replace("'", "''"));
            return GetValueFromQuery(strSql, conn);
        }

        public static object IdAktywnegoTowaruFromKK(string strKodKreskowy, SqlConnection conn)
        {
            // The parentheses keep the OR inside the tw_Zablokowany = 0 filter, so blocked
            // products are excluded whichever code matches.
            string strSql = "SELECT tw_Id from tw__Towar left join tw_KodKreskowy on kk_IdTowar = tw_Id where tw_Zablokowany = 0 and\r\n(tw_PodstKodKresk = '#KOD#' or kk_Kod = '#KOD#') ";
            strSql = strSql.Replace("#KOD#", (strKodKreskowy ?? "").Replace("'", "''"));
            return GetValueFromQuery(strSql, conn);
        }
        
        /// <summary>
        /// Loads a file into a DataTable. An nTyp above 4 means a delimited text file read with the
        /// given encoding; 4 or below means an Excel file opened through OLE DB with a connection
        /// string from Utlis.GetExcelConnectionString. All text-file columns are strings. Errors
        /// are logged, then rethrown when bThrow is true; otherwise null is returned.
        /// </summary>
        public static DataTable TableFromFileEx(string strFileName, int nTyp, bool bWierszStartowy, string strSeparator, bool bThrow, System.Text.Encoding ec)
        {
            try
            {
                DataTable tbl = new DataTable();
                if (nTyp > 4)
                {
                    TextFieldParser parser = new TextFieldParser(strFileName,ec);
                    parser.TextFieldType = FieldType.Delimited;
                    parser.SetDelimiters(strSeparator);
                    string[] istrField;

                    // The first record always defines the columns, named index_value so duplicate
                    // or empty headers stay unique: a header "Nazwa;Cena;Nazwa" gives "0_Nazwa",
                    // "1_Cena", "2_Nazwa". An empty file makes ReadFields return null, and the
                    // loop then throws into the outer catch.
                    istrField = parser.ReadFields();            
                    for(int i=0;i<istrField.Length;i++)
                    {
                                      
                        DataColumn col = new DataColumn(i.ToString() + "_" + istrField[i].ToString(), System.Type.GetType("System.String"));
                        tbl.Columns.Add(col);
                    }

                    // bWierszStartowy false means the first record is data, so it names the
                    // columns and is also added as the first row.
                    if(!bWierszStartowy)
                    {
                        DataRow row = tbl.NewRow();
                        for(int i=0;i<tbl.Columns.Count;i++)
                        {
                            row[i] = istrField[i];
                        }
                        tbl.Rows.Add(row);
                    }

                    while (!parser.EndOfData)
                    {
                        //Processing row
                        istrField = parser.ReadFields();
                        DataRow row = tbl.NewRow();
                        // A record with more fields than columns loses the extras, each caught and
                        // ignored; a shorter record leaves the remaining cells DBNull.
                        for (int i = 0; i < istrField.Length; i++)
                        {
                            try
                            {
                                row[i] = istrField[i];
                            }
                            catch (Exception)
                            {

                            }
                        }
                        tbl.Rows.Add(row);
                    }
                    parser.Close();
                }
                else
                {
                    string strConnection = Utlis.GetExcelConnectionString(strFileName, nTyp, bWierszStartowy);

                    // EXCEL

                    OleDbConnection oleDbConn = new OleDbConnection(strConnection);
                    oleDbConn.Open();

                    // Every table in the workbook schema is read into the same DataTable, so rows
                    // from several sheets are appended and columns are matched by name. Names
                    // containing FilterDatabase, Print_Area or wydruku are skipped. DISTINCT drops
                    // duplicate rows within each sheet, and a sheet whose Fill fails is skipped
                    // silently.
                    DataTable dbSchema = oleDbConn.GetSchema("Tables");
                    try
                    {
                        foreach (DataRow schemaRow in dbSchema.Rows)
                        {
                            string strTableName = (string)schemaRow["TABLE_NAME"];

                            string cmdText = "SELECT DISTINCT * FROM [" + strTableName + "]";

                            if (strTableName.IndexOf("FilterDatabase") < 0 && strTableName.IndexOf("Print_Area") < 0 && strTableName.IndexOf("wydruku") < 0)
                            {
                                OleDbDataAdapter adapter = new OleDbDataAdapter(cmdText, oleDbConn);

                                try
                                {
                                    try
                                    {
                                        adapter.Fill(tbl);
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                                finally
                                {
                                    if (adapter != null)
                                        adapter.Dispose();
                                }
                            }
                        }
                    }
					finally 
					{  
						// The schema table is disposed and the OLE DB connection closed even when
						// a sheet read throws.
						if (dbSchema != null)
							dbSchema.Dispose();
						oleDbConn.Close();
					}
                }
                return tbl;
                
            }
            catch (Exception ex)
            {
                BriralorLog.getInstance().SimpleWriteToLogAppend("Otwieranie pliku: " + strFileName + " błąd: " + ex.Message.ToString(), "Errors.txt", BriralorLog.LOG_ERROR, true);
                if (bThrow)
                {
                    throw ex;
                }
                return null;
            }
        }

        /// <summary>
        /// Reads with the Windows-1250 encoding and quoted fields enabled, through
        /// TableFromFileEx2.
        /// </summary>
        public static DataTable TableFromFile(string strFileName, int nTyp, bool bWierszStartowy, string strSeparator, bool bThrow)
        {
            return TableFromFileEx2(strFileName, nTyp, bWierszStartowy, strSeparator, bThrow, System.Text.Encoding.GetEncoding("Windows-1250"),true);
        }
        /// <summary>
        /// Same split as TableFromFileEx between text and Excel, with quote handling chosen by
        /// bEnclosedQuotes and a recovery path for text lines the parser rejects. The Excel branch
        /// differs: only the first table in the schema is read, and without DISTINCT.
        /// </summary>
        public static DataTable TableFromFileEx2(string strFileName, int nTyp, bool bWierszStartowy, string strSeparator, bool bThrow, System.Text.Encoding encoding, bool bEnclosedQuotes = true)
        {
            try
            {
                DataTable tbl = new DataTable();
                if (nTyp > 4)
                {
                    TextFieldParser parser = new TextFieldParser(strFileName, encoding);
                    parser.TextFieldType = FieldType.Delimited;
                    parser.HasFieldsEnclosedInQuotes = bEnclosedQuotes;
                    parser.SetDelimiters(strSeparator);
                    string[] istrField;

                    istrField = parser.ReadFields();
                    for (int i = 0; i < istrField.Length; i++)
                    {

                        DataColumn col = new DataColumn(i.ToString() + "_" + istrField[i].ToString(), System.Type.GetType("System.String"));
                        tbl.Columns.Add(col);
                    }

                    if (!bWierszStartowy)
                    {
                        DataRow firstrow = tbl.NewRow();
                        for (int i = 0; i < tbl.Columns.Count; i++)
                        {
                            firstrow[i] = istrField[i];
                        }
                        tbl.Rows.Add(firstrow);
                    }

                    while (!parser.EndOfData)
                    {
                        //Processing row
                        try
                        {
                            istrField = parser.ReadFields();
                            DataRow row = tbl.NewRow();
                            for (int i = 0; i < istrField.Length; i++)
                            {
                                try
                                {
                                    row[i] = istrField[i];
                                }
                                catch (Exception)
                                {
                                }
                            }
                            tbl.Rows.Add(row);
                        }
                        catch (Exception exf)
                        {
                            // A rejected line is rescued only if it starts with a quote: the first
                            // and last characters are cut and the rest is split on
                            // quote-separator-quote. Example with ";" and the raw line
                            // "a";"b"c";"d": trimming gives a";"b"c";"d, and splitting gives a,
                            // b"c and d. Any other rejected line is rethrown, which ends the whole
                            // read in the outer catch.
                            if (parser.ErrorLine.StartsWith(@""""))
                            {
                                var line = parser.ErrorLine.Substring(1, parser.ErrorLine.Length - 2);
                                istrField = line.Split(new []{"\"" + strSeparator + "\""},StringSplitOptions.None);
                            }
                            else
                            {
                                throw;
                            }

                            DataRow row = tbl.NewRow();
                            for (int i = 0; i < istrField.Length; i++)
                            {
                                try
                                {
                                    row[i] = istrField[i];
                                }
                                catch (Exception)
                                {
                                    // Extra fields past the last column are dropped here too, each
                                    // one writing the parse error message to the console.
                                    Console.WriteLine(exf.Message.ToString());
                                }
                            }
                            tbl.Rows.Add(row);
                        }

                    }
                    parser.Close();
                }
                else
                {
                    string strConnection = Utlis.GetExcelConnectionString(strFileName, nTyp, bWierszStartowy);

                    // EXCEL

                    OleDbConnection oleDbConn = new OleDbConnection(strConnection);
                    oleDbConn.Open();
                    int nIndex = 0;
                    DataTable dbSchema = oleDbConn.GetSchema("Tables");
                    try
                    {
                        foreach (DataRow schemaRow in dbSchema.Rows)
                        {
                            // nIndex counts schema rows, and only the first one, nIndex 1, is
                            // considered; later sheets are not read.
                            nIndex = nIndex + 1;

                            if (nIndex < 2)
                            {
                                string strTableName = (string)schemaRow["TABLE_NAME"];

                                string cmdText = "SELECT * FROM [" + strTableName + "]";

                                if (strTableName.IndexOf("FilterDatabase") < 0 && strTableName.IndexOf("Print_Area") < 0 && strTableName.IndexOf("wydruku") < 0)
                                {
                                    OleDbDataAdapter adapter = new OleDbDataAdapter(cmdText, oleDbConn);

                                    try
                                    {
                                        try
                                        {
                                            adapter.Fill(tbl);
                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }
                                    finally
                                    {
                                        if (adapter != null)
                                            adapter.Dispose();
                                    }
                                }
                            }
                        }
                    }
					finally 
					{  
						if (dbSchema != null)
							dbSchema.Dispose();
						oleDbConn.Close();
					}
                }

                return tbl;
            }
            catch (Exception ex)
            {
                BriralorLog.getInstance().SimpleWriteToLogAppend("Otwieranie pliku: " + strFileName + " błąd: " + ex.Message.ToString(), "Errors.txt", BriralorLog.LOG_ERROR, true);
                if (bThrow)
                {
                    throw ex;
                }
                return null;
            }
        }

        /// <summary>
        /// Text or Excel load with two extra controls. bPomin1Wiersz throws away the first record
        /// so the second one names the columns. nMaxRows caps the number of columns, not rows, e.g.
        /// 3 keeps fields 0 to 2 of every record. Text is read with Encoding.Default.
        /// </summary>
        public static DataTable TableFromFileEx(string strFileName, int nTyp, bool bWierszStartowy, string strSeparator, bool bThrow, bool bPomin1Wiersz, int nMaxRows)
        {
            try
            {
                DataTable tbl = new DataTable();
                if (nTyp > 4)
                {
                    TextFieldParser parser = new TextFieldParser(strFileName, System.Text.Encoding.Default);
                    parser.TextFieldType = FieldType.Delimited;
                    parser.SetDelimiters(strSeparator);
                    string[] istrField;

                    istrField = parser.ReadFields();
                    // With bPomin1Wiersz the first record is read and discarded; the second record
                    // then plays the header role, and is also added as data when bWierszStartowy
                    // is false.
                    if (bPomin1Wiersz)
                        istrField = parser.ReadFields();

                    for (int i = 0; i < istrField.Length && i < nMaxRows; i++)
                    {
                        DataColumn col = new DataColumn(i.ToString() + "_" + istrField[i].ToString(), System.Type.GetType("System.String"));
                        tbl.Columns.Add(col);
                    }

                    if (!bWierszStartowy)
                    {
                        DataRow firstrow = tbl.NewRow();
                        for (int i = 0; i < tbl.Columns.Count && i < nMaxRows; i++)
                        {
                            try
                            {
                                firstrow[i] = istrField[i];
                            }
                            catch (Exception)
                            {
                            }
                        }
                        tbl.Rows.Add(firstrow);
                    }

                    while (!parser.EndOfData)
                    {
                        //Processing row
                        istrField = parser.ReadFields();
                        DataRow row = tbl.NewRow();
                        // Fields at or past nMaxRows are never read, and any beyond the column
                        // count fail and are ignored.
                        for (int i = 0; i < istrField.Length && i < nMaxRows; i++)
                        {
                            try
                            {
                                row[i] = istrField[i];
                            }
                            catch (Exception)
                            {

                            }
                        }
                        tbl.Rows.Add(row);
                    }
                    parser.Close();
                }
                else
                {
                    string strConnection = Utlis.GetExcelConnectionString(strFileName, nTyp, bWierszStartowy);

                    // EXCEL

                    OleDbConnection oleDbConn = new OleDbConnection(strConnection);
                    oleDbConn.Open();

                    DataTable dbSchema = oleDbConn.GetSchema("Tables");

				    try
    				{

	                    foreach (DataRow schemaRow in dbSchema.Rows)
                        {
                            string strTableName = (string)schemaRow["TABLE_NAME"];

                            string cmdText = "SELECT DISTINCT * FROM [" + strTableName + "]";

                            // Only FilterDatabase entries are skipped here, and a Fill failure is
                            // not caught inside the loop, so it ends the load in the outer catch.
                            if(strTableName.IndexOf("FilterDatabase") < 0)
						    {
							    OleDbDataAdapter adapter = new OleDbDataAdapter(cmdText ,oleDbConn);
    							
							    try
							    {
								    adapter.Fill(tbl);
							    }
							    finally 
							    {  
								    if (adapter != null)
									    adapter.Dispose();
							    }
						    }
                        }
                    }
					finally 
					{  
						if (dbSchema != null)
							dbSchema.Dispose();
						oleDbConn.Close();
					}
                }
                return tbl;
            }
            catch (Exception ex)
            {
                BriralorLog.getInstance().SimpleWriteToLogAppend("Otwieranie pliku: " + strFileName + " błąd: " + ex.Message.ToString(), "Errors.txt", BriralorLog.LOG_ERROR, true);
                if (bThrow)
                {
                    throw ex;
                }
                return null;
            }
        }

        

        /// <summary>
        /// Sets the flag for one object in flag group nTypFlagi. An existing fl_Wartosc row for
        /// that group and object is updated, otherwise one is inserted; both paths stamp GetDate()
        /// and nIdUzytkownika. A negative nIdDokumentu is logged and skipped, while 0 passes
        /// through. All errors are logged and swallowed.
        /// </summary>
        public static void UstawFlageNaDokumencie(int nIdDokumentu, int nIdFlagi, int nTypFlagi, int nIdUzytkownika, SqlConnection conn, string strKomentarz = "",bool bDopiszKomentarzDoIstn=false)
        {
            try
            {
                if (nIdDokumentu < 0)
                {
                    BriralorLog.getInstance().SimpleWriteToLogAppend("Id dokumentu = 0 ->Return", "UstawianieFlagSQL.txt", BriralorLog.LOG_INFO, true);
                    return;
                }
                string strSql = "select flw_IdFlagi from fl_Wartosc where flw_IdGrupyFlag = " + nTypFlagi.ToString() + " AND flw_IdObiektu = " + nIdDokumentu.ToString();

                // GetValueFromQuery returns null both for no row and for a failed lookup, so a
                // lookup error leads to the insert path.
                if (GetValueFromQuery(strSql, conn) != null)
                {
                    strSql = "update fl_Wartosc set flw_IdFlagi = #ID_FLAGI#,flw_IdUzytkownika = #ID_UZYTKOWNIKA#,flw_CzasOstatniejZmiany = GetDate(),flw_Komentarz = '#KOMENTARZ#' WHERE flw_IdGrupyFlag = #TYP_FLAGI# AND flw_IdObiektu = #ID_DOKUMENTU# ";
                }
                else
                {
                    // The insert relies on fl_Wartosc column order: group, 0, object id, flag id,
                    // comment, user id, timestamp.
                    strSql = "insert into fl_Wartosc values (#TYP_FLAGI#,0,#ID_DOKUMENTU#,#ID_FLAGI#,'#KOMENTARZ#',#ID_UZYTKOWNIKA#,GetDate()) ";
                }

                strSql = strSql.Replace("#ID_DOKUMENTU#", nIdDokumentu.ToString());
                strSql = strSql.Replace("#TYP_FLAGI#", nTypFlagi.ToString());
                strSql = strSql.Replace("#ID_FLAGI#", nIdFlagi.ToString());
                
                // With bDopiszKomentarzDoIstn the stored comment is read and the new one appended
                // after a line break: stored "A" plus new "B" gives "A\r\nB". On the insert path
                // there is no stored row, so the comment is used alone.
                if (bDopiszKomentarzDoIstn)
                {
                    object obj=GetValueFromQuery("select flw_Komentarz from fl_Wartosc where flw_IdGrupyFlag = " + nTypFlagi.ToString() + " AND flw_IdObiektu = " + nIdDokumentu.ToString(),conn);
                    if (obj != null && obj != DBNull.Value)
                        strKomentarz = obj.ToString() + "\r\n" + strKomentarz;
                }
                // Quotes are doubled after the concatenation, so both the stored and the new text
                // are escaped; a null comment becomes empty.
                strSql = strSql.Replace("#KOMENTARZ#", (strKomentarz ?? "").Replace("'", "''"));
                
                
                strSql = strSql.Replace("#ID_UZYTKOWNIKA#", nIdUzytkownika.ToString());

                // The final SQL is logged before it runs, leaving a trace of every flag change in
                // UstawianieFlagSQL.txt; the ExecuteCommand result is not checked.
                BriralorLog.getInstance().SimpleWriteToLogAppend("Uruchamianie SQL" + strSql, "UstawianieFlagSQL.txt", BriralorLog.LOG_INFO, true);

                ExecuteCommand(strSql, conn);

            }
            catch (Exception ex)
            {
                BriralorLog.getInstance().SimpleWriteToLogAppend("Błąd w UstawFlageNaDokumencie " + ex.Message.ToString(), "Errors.txt", BriralorLog.LOG_ERROR, true);
            }
        }

        /// <summary>
        /// Returns the date of the earliest movement of the product in the given warehouses.
        /// strMagazyny is spliced as a parenthesised SQL list, e.g. "(1,3)"; a list containing -1,
        /// such as "(-1)", makes "-1 in" true and counts every warehouse. No movement, or any
        /// error, gives a fixed far-future date, so callers compare against it rather than checking
        /// for null.
        /// </summary>
        public static DateTime PierwszyPrzychodTowaruDoMagazynow(int nIdTowaru, string strMagazyny, SqlConnection conn)
        {
            try
            {
                string strQuery = "select  top 1 mr_Data from dok_MagRuch where mr_TowId = " + nIdTowaru.ToString() +
                    " and (mr_MagId in "+ strMagazyny + "  OR (-1 in " + strMagazyny + "  ) ) and mr_MagId is not null order by mr_Data ";

                object obj= GetValueFromQuery(strQuery, conn);
                
                if (obj != null)
                {
                    // The cast assumes mr_Data is a datetime; a DBNull value would throw and also
                    // yield the far-future date.
                    return (DateTime)obj;
                }
                else 
                {
                    return new DateTime(2950, 1, 1);
                }

            }
            catch (Exception)
            {
                return new DateTime(2950, 1, 1);
            }
        }

        /// <summary>
        /// Values the product's stock on dtData in the listed warehouses as remaining quantity
        /// times latest price. For each movement A up to dtData, R totals the quantities of
        /// movements linked back to it through mr_DoId by that day. A minus R is the remainder, and
        /// only rows with something left are kept. W is the newest dok_magwart entry for A's series
        /// on or before dtData, by latest mw_data and then highest mw_pozid. Example: 10 in at
        /// price 5 with 4 linked out gives 6 × 5 = 30.
        /// </summary>
        public static decimal WartoscTowaruNaDzienWMagazynie(int nIdTowaru, string strMagazyny,DateTime dtData, SqlConnection conn)
        {
            try
            {
                // Dates are written as yyyyMMdd, which SQL Server reads the same under any
                // language setting; strMagazyny follows the same list and -1 rule as
                // PierwszyPrzychodTowaruDoMagazynow.
                string strQuery = "select \t\r\nsum(dbo.fnInsMul( (A.mr_ilosc-isnull(R.mr_ilosc,0) )  , W.mw_cena, 2 )) as [Wartosc]  \r\nfrom \tdok_magruch A  inner join tw__towar T on A.mr_TowId = T.tw_Id  \r\ninner join dok_magwart W on A.mr_SeriaId = W.mw_SeriaId  left join ((select isnull( sum( C.mr_ilosc ), 0 ) mr_ilosc, C.mr_doId from dok_magruch C where C.mr_data<='" + dtData.ToString("yyyyMMdd") + "' group by C.mr_doId)) R on R.mr_DoId = A.mr_id  where \t\r\nW.mw_pozid in (SELECT TOP 1 T.mw_pozid  FROM dok_magwart T  \r\nWHERE T.mw_SeriaId = W.mw_seriaid and T.mw_data<='" + dtData.ToString("yyyyMMdd") + "'  ORDER BY mw_data DESC, mw_pozid DESC) \r\nand  (A.mr_magid in " + strMagazyny + @" or (-1 in " + strMagazyny + @" ) and A.mr_MagId is not null)
 and 
A.mr_data<='"+ dtData.ToString("yyyyMMdd") + @"' and  A.mr_ilosc > isnull(R.mr_ilosc,0)  
and tw_Id = "+nIdTowaru.ToString()+@"group by t.tw_id"; 

                object obj = GetValueFromQuery(strQuery, conn);
                if (obj != null)
                {
                    // With no matching rows there is no group and no row, so GetValueFromQuery
                    // returns null and the method returns 0.
                    return (decimal)obj;
                }
                else
                {
                    return 0;
                }

            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Same remaining-quantity calculation as WartoscTowaruNaDzienWMagazynie without the price
        /// multiplication, so it returns the quantity left on dtData; in the example there, 10 in
        /// and 4 out give 6. The join to dok_magwart still limits rows to series with a price entry
        /// on or before dtData.
        /// </summary>
        public static decimal StanTowaruNaDzienWMagazynie(int nIdTowaru, string strMagazyny, DateTime dtData, SqlConnection conn)
        {
            try
            {
                string strQuery = "select \t\r\nsum(A.mr_ilosc-isnull(R.mr_ilosc,0))  as [Ilość]  \r\nfrom \tdok_magruch A  inner join tw__towar T on A.mr_TowId = T.tw_Id  \r\ninner join dok_magwart W on A.mr_SeriaId = W.mw_SeriaId  left join ((select isnull( sum( C.mr_ilosc ), 0 ) mr_ilosc, C.mr_doId from dok_magruch C where C.mr_data<='" + dtData.ToString("yyyyMMdd") + "' group by C.mr_doId)) R on R.mr_DoId = A.mr_id  where \t\r\nW.mw_pozid in (SELECT TOP 1 T.mw_pozid  FROM dok_magwart T  \r\nWHERE T.mw_SeriaId = W.mw_seriaid and T.mw_data<='" + dtData.ToString("yyyyMMdd") + "'  ORDER BY mw_data DESC, mw_pozid DESC) \r\nand  (A.mr_magid in " + strMagazyny + @" or (-1 in " + strMagazyny + @" ) and A.mr_MagId is not null)
 and 
A.mr_data<='" + dtData.ToString("yyyyMMdd") + @"' and  A.mr_ilosc > isnull(R.mr_ilosc,0)  
and tw_Id = " + nIdTowaru.ToString() + @"group by t.tw_id";

                object obj = GetValueFromQuery(strQuery, conn);
                if (obj != null)
                {
                    return (decimal)obj;
                }
                else
                {
                    return 0;
                }

            }
            catch (Exception)
            {
                return 0;
            }
        }
        
        /// <summary>
        /// Registers a file in the document library and stores its content. Two ids are drawn
        /// first, from the bib_Dokument and bib_ZawartoscPliku counters. A bib_Dokument row is then
        /// inserted with the description, extension, size and fixed user id 1, and the bytes are
        /// stored through DodajPlikDoBazyEx, linked by bip_IdDokumentu. Errors are logged, not
        /// returned; a missing file makes FileInfo.Length throw after the ids were drawn but before
        /// anything is inserted.
        /// </summary>
        public static void ZapiszPlikDoBibliotekiDokumentow(string strNazwaPliku, int nIdObiektu, int nTypObiektu, string strOpisowaNazwaPliku, SqlConnection conn)
        {
            try
            {
                int nId = GetIdentyfikator("bib_Dokument",conn);
                int nIdZawartosci = GetIdentyfikator("bib_ZawartoscPliku",conn);

                string strSql = "insert into bib_Dokument VALUES (#ID_WPISU#,#TYP_OBIEKTU#,#ID_OBIEKTU#,'#NAZWA_PLIKU#','','#ROZSZERZENIE#',1,0,GetDate(),#ID_UZYTKA#,GETDATE(),#ID_UZYTKA#,#ROZMIAR#,0,NULL)";
                
                strSql = strSql.Replace("#ID_WPISU#", nId.ToString());
                strSql = strSql.Replace("#ID_OBIEKTU#",nIdObiektu.ToString());
                strSql = strSql.Replace("#TYP_OBIEKTU#",nTypObiektu.ToString());
                strSql = strSql.Replace("#NAZWA_PLIKU#", (strOpisowaNazwaPliku ?? "").Replace("'", "''"));

                string strRozszerzenie = "txt";
                // The extension is the text after the last dot, but only if a dot appears after
                // the first character: "scan.pdf" gives "pdf", while "README" and ".hidden" fall
                // back to "txt".
                if (strNazwaPliku.IndexOf(".") > 0)
                {
                    strRozszerzenie = strNazwaPliku.Substring(strNazwaPliku.LastIndexOf(".") + 1);
                }

                strSql = strSql.Replace("#ROZSZERZENIE#", strRozszerzenie);
                FileInfo fi = new FileInfo(strNazwaPliku);

                long lsize = fi.Length;

                // The size is stored in whole kilobytes by integer division, e.g. 2500 bytes gives
                // 2 and a 500-byte file gives 0.
                strSql = strSql.Replace("#ROZMIAR#", (lsize / 1024).ToString());

                strSql = strSql.Replace("#ID_UZYTKA#", "1");

                ExecuteCommand(strSql, conn);// dodanie wpisu w bib_Dokument

                // The ExecuteCommand result above is not checked, so the content is stored even if
                // the bib_Dokument insert failed.
                Telvotia.DBUtils.Sql.DodajPlikDoBazyEx(strNazwaPliku, nId, "bip_IdDokumentu", "bip_Zawartosc", "bib_ZawartoscPliku", conn, nIdZawartosci, "bip_Id");// dodanie do bib_ZawartoscPliku
            }
            catch (Exception ex)
            {
                BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy zapisie do biblioteki dok:" + ex.Message.ToString(), "C:\\B2BLog\\PobieraniePotwierdzeniaRozrachunku.txt", BriralorLog.LOG_ERROR, true);
            }
        }

        /// <summary>
        /// Reads the full name from the address row of type 8. Like every text getter below, it
        /// calls ToString on the result of GetValueFromQuery. No row gives null, whose
        /// NullReferenceException is caught and returned as "". A NULL column gives DBNull, whose
        /// text is also "".
        /// </summary>
        public static string NazwaPodmiotu(SqlConnection conn)
        {
            try
            {
                return GetValueFromQuery("SELECT adr_NazwaPelna from adr__Ewid where adr_TypAdresu = 8", conn).ToString();
            }
            catch (Exception )
            {
            	return "";
            }
        }

        /// <summary>
        /// Short-name counterpart of NazwaPodmiotu, read from the same type-8 address row.
        /// </summary>
        public static string KrotkaNazwaPodmiotu(SqlConnection conn)
        {
            try
            {
                return GetValueFromQuery("SELECT adr_Nazwa from adr__Ewid where adr_TypAdresu = 8", conn).ToString();
            }
            catch (Exception )
            {
            	return "";
            }
        }

        /// <summary>
        /// Reads pd_Regon from pd__Podmiot; with several rows, the first one returned wins.
        /// </summary>
        public static string RegonPodmiotu(SqlConnection conn)
        {
            try
            {
                return GetValueFromQuery("select pd_Regon from pd__Podmiot", conn).ToString();
            }
            catch (Exception )
            {
            	return "";
            }
        }

        /// <summary>
        /// Joins the type-8 address to sl_Gmina; an address without a matching sl_Gmina row returns
        /// no row and so "".
        /// </summary>
        public static string Gmina(SqlConnection conn)
        {
            try
            {
                return GetValueFromQuery("SELECT gm_Nazwa from adr__Ewid inner join sl_Gmina on gm_Id = adr_IdGminy where adr_TypAdresu = 8", conn).ToString();
            }
            catch (Exception )
            {
            	return "";
            }
        }

        /// <summary>
        /// The inner join to sl_Wojewodztwo means an unmatched adr_IdWojewodztwo gives no row and
        /// the result "".
        /// </summary>
        public static string Wojewodztwo(SqlConnection conn)
        {
            try
            {
                return GetValueFromQuery("SELECT woj_Nazwa from adr__Ewid inner join sl_Wojewodztwo on woj_Id = adr_IdWojewodztwo where adr_TypAdresu = 8", conn).ToString();
            }
            catch (Exception )
            {
            	return "";
            }
        }
        
        /// <summary>
        /// adr_Adres of the type-8 row, with the same null and DBNull handling as NazwaPodmiotu.
        /// </summary>
        public static string AdresPodmiotu(SqlConnection conn)
        {
            try
            {
                return GetValueFromQuery("SELECT adr_Adres from adr__Ewid where adr_TypAdresu = 8", conn).ToString();
            }
            catch (Exception )
            {
            	return "";
            }
        }

        public static string UlicaPodmiotu(SqlConnection conn)
        {
            try
            {
                return GetValueFromQuery("SELECT adr_Ulica from adr__Ewid where adr_TypAdresu = 8", conn).ToString();
            }
            catch (Exception )
            {
            	return "";
            }
        }

        public static string NrDomuPodmiotu(SqlConnection conn)
        {
            try
            {
                return GetValueFromQuery("SELECT adr_NrDomu from adr__Ewid where adr_TypAdresu = 8", conn).ToString();
            }
            catch (Exception )
            {
            	return "";
            }
        }

        public static string NrLokaluPodmiotu(SqlConnection conn)
        {
            try
            {
                return GetValueFromQuery("SELECT adr_NrLokalu from adr__Ewid where adr_TypAdresu = 8", conn).ToString();
            }
            catch (Exception )
            {
            	return "";
            }
        }

        public static string KodPocztPodmiotu(SqlConnection conn)
        {
            try
            {
                return GetValueFromQuery("SELECT adr_Kod from adr__Ewid where adr_TypAdresu = 8", conn).ToString();
            }
            catch (Exception )
            {
            	return "";
            }
        }

        public static string PocztaPodmiotu(SqlConnection conn)
        {
            try
            {
                return GetValueFromQuery("SELECT adr_Poczta from adr__Ewid where adr_TypAdresu = 8", conn).ToString();
            }
            catch (Exception )
            {
            	return "";
            }
        }

        public static string MiejscPodmiotu(SqlConnection conn)
        {
            try
            {
                return GetValueFromQuery("SELECT adr_Miejscowosc from adr__Ewid where adr_TypAdresu = 8", conn).ToString();
            }
            catch (Exception )
            {
            	return "";
            }
        }

        /// <summary>
        /// The inner join to sl_Panstwo means a type-8 address without a matching country gives "".
        /// </summary>
        public static string KrajPodmiotu(SqlConnection conn)
        {
            try
            {
                return GetValueFromQuery("SELECT pa_Nazwa from adr__Ewid inner join sl_Panstwo on pa_Id = adr_IdPanstwo where adr_TypAdresu = 8", conn).ToString();
            }
            catch (Exception )
            {
            	return "";
            }
        }
        /// <summary>
        /// pd_Email from the first pd__Podmiot row.
        /// </summary>
        public static string EmailPodmiotu(SqlConnection conn)
        {
            try
            {
                return GetValueFromQuery("select pd_Email from pd__Podmiot", conn).ToString();
            }
            catch (Exception )
            {
            	return "";
            }
        }

        /// <summary>
        /// The NIP is returned as stored, hyphens included, unlike the normalised comparisons in
        /// SprawdzPoprawnoscPodmiotu.
        /// </summary>
        public static string NIPPodmiotu(SqlConnection conn)
        {
            try
            {
                return GetValueFromQuery("SELECT adr_NIP from adr__Ewid where adr_TypAdresu = 8", conn).ToString();
            }
            catch (Exception )
            {
            	return "";
            }
        }

        public static string TelefonPodmiotu(SqlConnection conn)
        {
            try
            {
                return GetValueFromQuery("SELECT adr_Telefon from adr__Ewid where adr_TypAdresu = 8", conn).ToString();
            }
            catch (Exception )
            {
            	return "";
            }
        }

        /// <summary>
        /// Takes the bank account row with rb_TypObiektu = 0 and rb_Podstawowy = 1; if several
        /// qualify, the first one returned wins.
        /// </summary>
        public static string BankPodmiotu(SqlConnection conn)
        {
            try
            {
                return GetValueFromQuery("select rb_Nazwa from rb__RachBankowy  where rb_TypObiektu = 0 and rb_Podstawowy = 1", conn).ToString();
            }
            catch (Exception )
            {
            	return "";
            }
        }

        /// <summary>
        /// Same account row as BankPodmiotu, returning its rb_Numer.
        /// </summary>
        public static string RachunekPodmiotu(SqlConnection conn)
        {
            try
            {
                return GetValueFromQuery("select rb_Numer from rb__RachBankowy  where rb_TypObiektu = 0 and rb_Podstawowy = 1", conn).ToString();
            }
            catch (Exception)
            {
            	return "";
            }
        }


        /// <summary>
        /// These contractor getters read the address row of type 1 whose adr_IdObiektu is nId; an
        /// unknown id gives "".
        /// </summary>
        public static string NazwaKontrahenta(SqlConnection conn,int nId)
        {
            try
            {
                return GetValueFromQuery("SELECT adr_NazwaPelna from adr__Ewid where adr_TypAdresu = 1 and adr_IdObiektu = " + nId.ToString(), conn).ToString();
            }
            catch (Exception )
            {
            	return "";
            }
        }

        public static string AdresKontrahenta(SqlConnection conn, int nId)
        {
            try
            {
                return GetValueFromQuery("SELECT adr_Adres from adr__Ewid where adr_TypAdresu = 1 and adr_IdObiektu = " + nId.ToString(), conn).ToString();
            }
            catch (Exception )
            {
            	return "";
            }
        }

        public static string KodPocztKontrahenta(SqlConnection conn, int nId)
        {
            try
            {
                return GetValueFromQuery("SELECT adr_Kod from adr__Ewid where adr_TypAdresu = 1 and adr_IdObiektu = " + nId.ToString(), conn).ToString();
            }
            catch (Exception )
            {
            	return "";
            }
        }

        public static string MiejscKontrahenta(SqlConnection conn, int nId)
        {
            try
            {
                return GetValueFromQuery("SELECT adr_Miejscowosc from adr__Ewid where adr_TypAdresu = 1 and adr_IdObiektu = " + nId.ToString(), conn).ToString();
            }
            catch (Exception )
            {
            	return "";
            }
        }

        /// <summary>
        /// The contractor's NIP as stored, without any normalisation.
        /// </summary>
        public static string NIPKontrahenta(SqlConnection conn, int nId)
        {
            try
            {
                return GetValueFromQuery("SELECT adr_NIP from adr__Ewid where adr_TypAdresu = 1 and adr_IdObiektu = " + nId.ToString(), conn).ToString();
            }
            catch (Exception )
            {
            	return "";
            }
        }

        /// <summary>
        /// Builds one delivery line, "name address, postcode city", for contractor nId. A type-11
        /// address is joined only when kh_AdresDostawy = 1, and each part falls back separately to
        /// the type-1 address when the delivery value is NULL. If a part is NULL in both, the whole
        /// concatenation is NULL and the result is "".
        /// </summary>
        public static string AdresDostawyKontrahenta(SqlConnection conn, int nId)
        {
            try
            {
                string strSql = @"
select 
IsNull(AD.adr_Nazwa,AG.adr_NazwaPelna)+' '+ IsNull(AD.adr_Adres,AG.adr_Adres)+', '+ISNULL(AD.adr_Kod,AG.adr_Kod)+' '+ISNULL(AD.adr_Miejscowosc,AG.adr_Miejscowosc) from 
kh__Kontrahent 
inner join adr__Ewid AG on kh_Id = AG.adr_IdObiektu and AG.adr_TypAdresu = 1
left join adr__Ewid AD on kh_Id = AD.adr_IdObiektu and AD.adr_TypAdresu = 11 and kh_AdresDostawy = 1 where kh_Id = " + nId.ToString();
                return GetValueFromQuery(strSql, conn).ToString();
            }
            catch (Exception )
            {
            	return "";
            }
        }
        

        /// <summary>
        /// Price per stock unit from the newest purchase line of the product among documents of
        /// type 1 or 5, newest by issue date then document id. b is the line that a.ob_DoId points
        /// to; its values add to a's when present. The result is (price sum × quantity sum) /
        /// stock-quantity sum. NULLIF turns a zero divisor into NULL, which ISNULL makes 0.
        /// Example: price 10, quantity 2, stock quantity 4, no b: 10 × 2 / 4 = 5.
        /// </summary>
        public static decimal OstatniaCenaZakupu(int nIdTowaru, SqlConnection conn)
        {
            string strSql = @"SELECT TOP 1 ISNULL(((a.ob_CenaNetto+ISNULL(b.ob_CenaNetto,0))*(a.ob_Ilosc+ISNULL(b.ob_Ilosc,0))) / 
NULLIF((a.ob_IloscMag+ISNULL(b.ob_IloscMag,0)),0),0)
FROM dok_Pozycja a WITH (NOLOCK)
LEFT JOIN dok_Pozycja b WITH (NOLOCK) ON b.ob_Id = a.ob_DoId
JOIN dok__Dokument WITH (NOLOCK) ON dok_Id = a.ob_DokHanId 
WHERE a.ob_TowId = @TowId AND dok_Typ IN (1,5) 
ORDER BY dok_DataWyst DESC, dok_Id DESC            ";
            // The @TowId token is replaced as text, not bound as a parameter; the id is an int, so
            // the text is just digits. No line found gives 0.
            strSql = strSql.Replace("@TowId", nIdTowaru.ToString());

            object obj = GetValueFromQuery(strSql,conn);
            if (obj != null)
                return (decimal)obj;
            return 0;
        }

        /// <summary>
        /// Renders a DataTable as an HTML table with gray header cells. Headers and rows are
        /// written only when the table has rows, so an empty table yields only the opening and
        /// closing tags. Decimal columns show two decimals right aligned, in the current culture's
        /// format, e.g. 1234.5 as "1234.50" or "1234,50". DBNull decimals give an empty cell; every
        /// other column uses ToString with no alignment.
        /// </summary>
        public static string DataTableToHtml(DataTable tbl)
        {
            string strRet = "";

            // template dla tabeli
            string strTemplate = "<TABLE class=\"MsoTableGrid\" border=\"0\" cellspacing=\"5\" cellpadding=\"5\" style=\"border-collapse:collapse\">\r\n";
            strRet += strTemplate;

            // naglowek

            string strNaglowek = "<TR>#NAGLOWKI#</TR>";
            if (tbl.Rows.Count > 0)
            {

                string strNags = "";
                // tworzenie nagłówkow
                string strNagTemplate = "<TH BGCOLOR='#c0c0c0'>#NAZWA#</TH>";
                for (int iCol = 0; iCol < tbl.Columns.Count; iCol++)
                {
                    strNags += strNagTemplate.Replace("#NAZWA#", tbl.Columns[iCol].ColumnName);
                }

                strNaglowek = strNaglowek.Replace("#NAGLOWKI#", strNags);
                strRet  += strNaglowek;

                // zawartość

                string strRowTemplate = "<TR>#ZAWARTOSC#</TR>\r\n";
                string strColTemp = "<TD#ALIGN#>#NAZWA#</TD>";
                foreach (DataRow dr in tbl.Rows)
                {
                    string strWiersz = "";
                    for (int iCol = 0; iCol < tbl.Columns.Count; iCol++)
                    {
                        string strCol = "";

                        // The default text is set first and replaced for decimal columns; the
                        // #ALIGN# placeholder is filled in every branch, so it never reaches the
                        // output.
                        strCol = strColTemp.Replace("#NAZWA#", dr[iCol].ToString());

                        if (tbl.Columns[iCol].DataType == System.Type.GetType("System.Decimal"))
                        {
                            if(dr[iCol] != DBNull.Value)
                            {
                                decimal dDec =(decimal) dr[iCol];
                                strCol = strColTemp.Replace("#NAZWA#",dDec.ToString("0.00"));
                                strCol = strCol.Replace("#ALIGN#", " align='right'");
                            }
                            else
                            {
                                strCol = strColTemp.Replace("#NAZWA#", "");
                                strCol = strCol.Replace("#ALIGN#", "");
                            }
                            
                        }
                        else
                        {
                            strCol = strCol.Replace("#ALIGN#", "");
                        }
                        
                        strWiersz += strCol;
                    }
                    strRet += strRowTemplate.Replace("#ZAWARTOSC#",strWiersz);
                }
            }

            strRet += @"</TABLE>";

            return strRet;
        }

        /// <summary>
        /// True when a row exists whose strPole equals strWartosc. The value goes into the SQL as
        /// raw text, so strings must be passed quoted, e.g. "'ABC'", while a number can be passed
        /// as is. Failed queries and NULL values both count as absent.
        /// </summary>
        public static bool JestWpisWBazie(string strPole,string strTabela,string strWartosc,SqlConnection conn)
        {
            try
            {
                
                object obj= GetValueFromQuery("SELECT " + strPole + " FROM " + strTabela + " WHERE " + strPole + " = " + strWartosc,conn);
                if(obj != null && obj != DBNull.Value)
                    return true;
                return false;
            }
            catch (Exception)
            {
            	return false;
            }
        }

        /// <summary>
        /// Renders a DataGridView as HTML, with headers taken from the column Name rather than
        /// HeaderText. Formatting follows each cell's runtime value type, not the column type.
        /// Decimals use the column's n0 to n4 format as fixed decimals, right aligned; DateTime is
        /// yyyy-MM-dd, left aligned; int is centred; anything else is plain text. The new-row line,
        /// when shown, is part of grid.Rows and yields a row of empty cells.
        /// </summary>
        public static string DataGridViewToHtmlEx(DataGridView grid)
        {
            string strRet = "";

            // template dla tabeli
            

            string strTemplate = "<TABLE>";
            strRet += strTemplate;

            // naglowek

            string strNaglowek = "<TR>#NAGLOWKI#</TR>";
            if (grid.Rows.Count > 0)
            {

                string strNags = "";
                // tworzenie nagłówkow
                string strNagTemplate = "<TH BGCOLOR='#c0c0c0'>#NAZWA#</TH>";
                for (int iCol = 0; iCol < grid.Columns.Count; iCol++)
                {
                    strNags += strNagTemplate.Replace("#NAZWA#", grid.Columns[iCol].Name);
                }

                strNaglowek = strNaglowek.Replace("#NAGLOWKI#", strNags);
                strRet += strNaglowek;

                // zawartość

                string strRowTemplate = "<TR>#ZAWARTOSC#</TR>\r\n";
                string strColTemp = "<TD#ALIGN#>#NAZWA#</TD>";
                foreach (DataGridViewRow dr in grid.Rows)
                {
                    string strWiersz = "";
                    for (int iCol = 0; iCol < grid.Columns.Count; iCol++)
                    {
                        string strCol = "";

                        // Convert.ToString turns a null cell value into an empty string, so empty
                        // cells do not throw.
                        strCol = strColTemp.Replace("#NAZWA#", Convert.ToString(dr.Cells[iCol].Value));

                        if (dr.Cells[iCol].Value is decimal)
                        {
                            string strFormatowanie = grid.Columns[iCol].DefaultCellStyle.Format;
                            if (dr.Cells[iCol].Value != DBNull.Value)
                            {
                                decimal dDec = (decimal)dr.Cells[iCol].Value;
                                // Only n0 to n4 are mapped, e.g. n2 turns 3.14159 into "3.14"; any
                                // other format string leaves the plain ToString text, still right
                                // aligned.
                                switch (strFormatowanie)
                                {
                                    case "n0":
                                        strCol = strColTemp.Replace("#NAZWA#", dDec.ToString("0"));
                                        break;
                                    case "n1":
                                        strCol = strColTemp.Replace("#NAZWA#", dDec.ToString("0.0"));
                                        break;
                                    case "n2":
                                        strCol = strColTemp.Replace("#NAZWA#", dDec.ToString("0.00"));
                                        break;
                                    case "n3":
                                        strCol = strColTemp.Replace("#NAZWA#", dDec.ToString("0.000"));
                                        break;
                                    case "n4":
                                        strCol = strColTemp.Replace("#NAZWA#", dDec.ToString("0.0000"));
                                        break;
                                }
                                strCol = strCol.Replace("#ALIGN#", " align='right'");
                            }
                            else
                            {
                                strCol = strColTemp.Replace("#NAZWA#", "");
                                strCol = strCol.Replace("#ALIGN#", " align='right'");
                            } 
                        }
                        else if (dr.Cells[iCol].Value is DateTime)
                        {
                            if (dr.Cells[iCol].Value != DBNull.Value)
                            {
                                DateTime dt = (DateTime)dr.Cells[iCol].Value;
                                strCol = strColTemp.Replace("#NAZWA#", dt.ToString("yyyy-MM-dd"));
                                strCol = strCol.Replace("#ALIGN#", " align='left'");
                            } 
                        }
                        else if (dr.Cells[iCol].Value is int)
                        {
                            if (dr.Cells[iCol].Value != DBNull.Value)
                            {
                                int i = (int)dr.Cells[iCol].Value;
                                strCol = strColTemp.Replace("#NAZWA#", i.ToString());
                                strCol = strCol.Replace("#ALIGN#", " align='center'");
                            }
                            else
                            {
                                strCol = strColTemp.Replace("#NAZWA#", "");
                                strCol = strCol.Replace("#ALIGN#", " align='center'");
                            } 
                        }
                        else
                        {
                            strCol = strCol.Replace("#ALIGN#", "");
                        }

                        strWiersz += strCol;
                    } 

                    strRet += strRowTemplate.Replace("#ZAWARTOSC#", strWiersz);
                } 
            }

            strRet += @"</TABLE>";

            return strRet;
        }


        /// <summary>
        /// Adds feature nIdCechy to contractor nIdKontrahenta unless the link already exists, using
        /// an id from the kh_CechaKh counter. The INSERT relies on the column order id, contractor,
        /// feature. All errors are swallowed without logging.
        /// </summary>
        public static void UstawCecheKontrahentowi(int nIdKontrahenta, int nIdCechy, SqlConnection conn)
        {
            try
            {
                object obj = GetValueFromQuery("SELECT ck_Id from kh_CechaKh WHERE ck_IdCecha = " + nIdCechy.ToString() + " and ck_IdKhnt = " + nIdKontrahenta.ToString(), conn);
                if (obj == null)
                {
                    int nId = GetIdentyfikator("kh_CechaKh", conn);
                    string strSql = "INSERT INTO kh_CechaKh VALUES (#ID#,#ID_KHNT#,#ID_CECHY#)";
                    strSql = strSql.Replace("#ID#",nId.ToString());
                    strSql = strSql.Replace("#ID_KHNT#",nIdKontrahenta.ToString());
                    strSql = strSql.Replace("#ID_CECHY#",nIdCechy.ToString());
                    ExecuteCommand(strSql, conn);
                }
            }
            catch (Exception )
            {
            	
            }
        }

        /// <summary>
        /// Removes the feature link by its ck_Id; if duplicate links exist, only the first one
        /// found is deleted per call.
        /// </summary>
        public static void UsunCecheKontrahentowi(int nIdKontrahenta, int nIdCechy, SqlConnection conn)
        {
            try
            {
                object obj = GetValueFromQuery("SELECT ck_Id from kh_CechaKh WHERE ck_IdCecha = " + nIdCechy.ToString() + " and ck_IdKhnt = " + nIdKontrahenta.ToString(), conn);
                if (obj != null)
                {
                    string strSql = "DELETE FROM kh_CechaKh WHERE ck_Id = " + obj.ToString();
                    ExecuteCommand(strSql, conn);
                }
            }
            catch (Exception )
            {

            }
        }

        /// <summary>
        /// Product version of UsunCecheKontrahentowi working on tw_CechaTw: it deletes the first
        /// matching link by cht_Id and silently ignores errors.
        /// </summary>
        public static void UsunCecheTowarowi(int nIdTowaru, int nIdCechy, SqlConnection conn)
        {
            try
            {
                object obj = GetValueFromQuery("SELECT cht_Id from tw_CechaTw WHERE cht_IdCecha = " + nIdCechy.ToString() + " and cht_IdTowar = " + nIdTowaru.ToString(), conn);
                if (obj != null)
                {
                    string strSql = "DELETE FROM tw_CechaTw WHERE cht_Id = " + obj.ToString();
                    ExecuteCommand(strSql, conn);
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Same layout as DataTableToHtml but with a plain &lt;TABLE&gt; tag, DateTime columns as
        /// yyyy-MM-dd left aligned and Int32 columns centred. DBNull cells are empty but keep their
        /// column's alignment. Types are read from the column, so a decimal held in an Object
        /// column is printed with ToString.
        /// </summary>
        public static string DataTableToHtmlEx(DataTable tbl)
        {
            string strRet = "";

            // template dla tabeli
            string strTemplate = "<TABLE>";
            strRet += strTemplate;

            // naglowek

            string strNaglowek = "<TR>#NAGLOWKI#</TR>";
            if (tbl.Rows.Count > 0)
            {

                string strNags = "";
                // tworzenie nagłówkow
                string strNagTemplate = "<TH BGCOLOR='#c0c0c0'>#NAZWA#</TH>";
                for (int iCol = 0; iCol < tbl.Columns.Count; iCol++)
                {
                    strNags += strNagTemplate.Replace("#NAZWA#", tbl.Columns[iCol].ColumnName);
                }

                strNaglowek = strNaglowek.Replace("#NAGLOWKI#", strNags);
                strRet += strNaglowek;

                // zawartość

                string strRowTemplate = "<TR>#ZAWARTOSC#</TR>\r\n";
                string strColTemp = "<TD#ALIGN#>#NAZWA#</TD>";
                foreach (DataRow dr in tbl.Rows)
                {
                    string strWiersz = "";
                    for (int iCol = 0; iCol < tbl.Columns.Count; iCol++)
                    {
                        string strCol = "";

                        strCol = strColTemp.Replace("#NAZWA#", dr[iCol].ToString());

                        if (tbl.Columns[iCol].DataType == System.Type.GetType("System.Decimal"))
                        {
                            if (dr[iCol] != DBNull.Value)
                            {
                                decimal dDec = (decimal)dr[iCol];
                                strCol = strColTemp.Replace("#NAZWA#", dDec.ToString("0.00"));
                                strCol = strCol.Replace("#ALIGN#", " align='right'");
                            }
                            else
                            {
                                strCol = strColTemp.Replace("#NAZWA#", "");
                                strCol = strCol.Replace("#ALIGN#", " align='right'");
                            }

                        }
                        else if (tbl.Columns[iCol].DataType == System.Type.GetType("System.DateTime"))
                        {
                            if (dr[iCol] != DBNull.Value)
                            {
                                DateTime dt = (DateTime)dr[iCol];
                                strCol = strColTemp.Replace("#NAZWA#", dt.ToString("yyyy-MM-dd"));
                                strCol = strCol.Replace("#ALIGN#", " align='left'");
                            }
                            else
                            {
                                strCol = strColTemp.Replace("#NAZWA#", "");
                                strCol = strCol.Replace("#ALIGN#", " align='left'");
                            }

                        }
                        else if (tbl.Columns[iCol].DataType == System.Type.GetType("System.Int32"))
                        {
                            if (dr[iCol] != DBNull.Value)
                            {
                                int i = (int)dr[iCol];
                                strCol = strColTemp.Replace("#NAZWA#", i.ToString());
                                strCol = strCol.Replace("#ALIGN#", " align='center'");
                            }
                            else
                            {
                                strCol = strColTemp.Replace("#NAZWA#", "");
                                strCol = strCol.Replace("#ALIGN#", " align='center'");
                            }

                        }
                        else
                        {
                            strCol = strCol.Replace("#ALIGN#", "");
                        }

                        strWiersz += strCol;
                    }
                    strRet += strRowTemplate.Replace("#ZAWARTOSC#", strWiersz);
                }
            }

            strRet += @"</TABLE>";

            return strRet;
        }
    }
}
