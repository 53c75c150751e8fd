/*
 * Loads one contractor by id into public fields with a single query. The query joins the
 * contractor to its address of type 1, its address of type 11, the country of each address and its
 * group. Only the first returned row is read. If no row comes back, every field keeps its default
 * and no error is raised. Any exception is written to the error log and thrown again to the
 * caller.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Telvotia.DBUtils;

namespace Telvotia
{
    public class IxrozaDaneKontrahenta
    {
        /// <summary>
        /// Set only when a row was found, so it stays 0 for a contractor that was not loaded and
        /// can be used to tell the two cases apart.
        /// </summary>
        public int m_nIdKontrahenta;
        public string NIP;
        public string NazwaPelna; 
        public string Nazwa; 
        public string Imie; 
        public string Nazwisko; 
        public string Symbol; 
        public string Uwagi; 
        public string Grupa; 
        public string Adres; 
        public string Kod; 
        public string Miejscowosc;
        /// <summary>
        /// -1 when the main address has no country, because the query replaces a null id with -1.
        /// </summary>
        public int PanstwoId;
        public string Panstwo; 
        public string Email; 
        public string Telefon;
        public string Regon; 
        public bool Osoba; 
        public string Pole1; 
        public string Pole2; 
        public string Pole3; 
        public string Pole4; 
        public string Pole5; 
        public string Pole6; 
        public string Pole7; 
        public string Pole8;
        public string AdresDostawy;
        public string KodDostawy;
        public string MiejscowoscDostawy;
        public string NazwaDostawy;
        public string PanstwoDostawy;
        public string AnalitykaDostawcy;
        public string AnalitykaOdbiorcy;
        /// <summary>
        /// Runs the query synchronously on the caller's connection, which must already be usable;
        /// the constructor neither opens nor closes it.
        /// </summary>
        public IxrozaDaneKontrahenta(int nIdKontrahenta,SqlConnection conn)
        {
            try
            {
                // The id is an int, so concatenation can only add digits to the SQL. Both address
                // joins are inner joins: a contractor that lacks either an address of type 1 or
                // one of type 11 returns no row. The IsNull defaults give '(brak)' for the group,
                // '' for the main country name and the analytics numbers, and -1 for the country
                // id. The delivery country comes from a left join and can be null.
                DataTable dt = Sql.TableFromQuery("select ADR_GL.adr_NIP,ADR_GL.adr_NazwaPelna,ADR_GL.adr_Nazwa,kh_Symbol,kh_Uwagi,IsNull(grk_Nazwa,'(brak)') As Grupa,\r\nADR_GL.adr_adres,ADR_GL.adr_Kod,ADR_GL.adr_Miejscowosc,IsNull(ADR_GL.adr_IdPanstwo,-1) As adr_IdPanstwo ,IsNull(PA_GLWN.pa_Nazwa,'') As Panstwo,\r\nkh_Email,ADR_GL.adr_Telefon,kh_Osoba,kh_Regon,IsNull(kh_NrAnalitykaD,'') As AnalitykaDostawcy,IsNull(kh_NrAnalitykaO,'') As AnalitykaOdbiorcy,\r\nkh_Pole1,kh_Pole2,kh_Pole3,kh_Pole4,kh_Pole5,kh_Pole6,kh_Pole7,kh_Pole8,\r\nADR_DST.adr_Nazwa As NazwaDostawy,ADR_DST.adr_Adres As AdresDostawy,ADR_DST.adr_Kod As KodPocztowyDostawy,ADR_DST.adr_Miejscowosc As MiejscowoscDostawy,PA_DST.pa_Nazwa As PanstwoDostawy\r\n\r\n\r\nfrom kh__Kontrahent \r\ninner join adr__Ewid ADR_GL on ADR_GL.adr_IdObiektu = kh_Id and ADR_GL.adr_TypAdresu = 1 left join sl_Panstwo PA_GLWN on PA_GLWN.pa_Id = ADR_GL.adr_IdPanstwo\r\ninner join adr__Ewid ADR_DST on ADR_DST.adr_IdObiektu = kh_Id and ADR_DST.adr_TypAdresu = 11 left join sl_Panstwo PA_DST on PA_DST.pa_Id = ADR_DST.adr_IdPanstwo\r\nleft join sl_GrupaKh on grk_Id = kh_IdGrupa\r\nwhere  kh_Id =  " + nIdKontrahenta.ToString(), conn);

                // An empty table leaves all strings null, PanstwoId 0 and Osoba false. If the
                // joins return several rows, the values come from row 0 only.
                if (dt !=null && dt.Rows.Count > 0)
                {
                    m_nIdKontrahenta = nIdKontrahenta;
                    // ToString on a DBNull value gives an empty string, so null columns end up as
                    // "" and not null.
                    NIP = dt.Rows[0]["adr_NIP"].ToString();
                    NazwaPelna = dt.Rows[0]["adr_NazwaPelna"].ToString();
                    Nazwa = dt.Rows[0]["adr_Nazwa"].ToString();
                    Symbol = dt.Rows[0]["kh_Symbol"].ToString();
                    Uwagi = dt.Rows[0]["kh_Uwagi"].ToString();
                    Grupa = dt.Rows[0]["Grupa"].ToString();
                    Adres = dt.Rows[0]["adr_Adres"].ToString();
                    Kod = dt.Rows[0]["adr_Kod"].ToString();
                    Miejscowosc = dt.Rows[0]["adr_Miejscowosc"].ToString();

                    // A direct unboxing cast works only because IsNull rules out DBNull and the
                    // column must come back as an int. Any other type throws InvalidCastException,
                    // which the catch below logs.
                    PanstwoId = (int)dt.Rows[0]["adr_IdPanstwo"];
                    Panstwo = dt.Rows[0]["Panstwo"].ToString();
                    this.Email = dt.Rows[0]["kh_Email"].ToString();
                    this.Telefon = dt.Rows[0]["adr_Telefon"].ToString();
                    // A null kh_Osoba would come back as DBNull, and unboxing it to bool throws
                    // InvalidCastException.
                    this.Osoba = (bool)dt.Rows[0]["kh_Osoba"];
                    this.Regon = dt.Rows[0]["kh_Regon"].ToString();
                    this.AnalitykaDostawcy = dt.Rows[0]["AnalitykaDostawcy"].ToString();
                    this.AnalitykaOdbiorcy = dt.Rows[0]["AnalitykaOdbiorcy"].ToString();

                    this.Pole1 = dt.Rows[0]["kh_Pole1"].ToString();
                    this.Pole2 = dt.Rows[0]["kh_Pole2"].ToString();
                    this.Pole3 = dt.Rows[0]["kh_Pole3"].ToString();
                    this.Pole4 = dt.Rows[0]["kh_Pole4"].ToString();
                    this.Pole5 = dt.Rows[0]["kh_Pole5"].ToString();
                    this.Pole6 = dt.Rows[0]["kh_Pole6"].ToString();
                    this.Pole7 = dt.Rows[0]["kh_Pole7"].ToString();
                    this.Pole8 = dt.Rows[0]["kh_Pole8"].ToString();
                    this.AdresDostawy = dt.Rows[0]["AdresDostawy"].ToString();
                    this.KodDostawy = dt.Rows[0]["KodPocztowyDostawy"].ToString();
                    this.MiejscowoscDostawy = dt.Rows[0]["MiejscowoscDostawy"].ToString();
                    this.NazwaDostawy = dt.Rows[0]["NazwaDostawy"].ToString();
                    this.PanstwoDostawy = dt.Rows[0]["PanstwoDostawy"].ToString();

                }
            }
            catch (Exception ex)
            {
                // The caller gets the failure, not a partly filled contractor.
                BriralorLog.getInstance().SimpleWriteToLogAppend("Błąd przy pobieraniu danych kontrahenta : " + nIdKontrahenta.ToString() + " " + ex.Message, "Errors.txt");
                // A bare throw keeps the original stack trace for the caller.
                throw;
            }

        }
    }
}
