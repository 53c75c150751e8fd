/*
 * Loads one document header into public fields. The constructor runs a single query joining the
 * document with its category, payer and recipient contractors, their type-1 addresses and
 * countries, the warehouse and the currency, then copies the first result row field by field.
 * Foreign-currency totals are derived from the stored PLN totals and the rate. A step marker
 * tracks progress, so any failed read or cast appends the id, message and marker to Errors.txt and
 * rethrows, leaving the caller with no object.
 */
using System;
using System.Linq;

namespace Telvotia
{
    public class QuadanixDokumentNaglowek
    {
        public int m_nIdDokumentu;
        /// <summary>
        /// Holds the ToString() of dok_DoDokId, so despite the object type it is a string, and an
        /// empty one when the column is NULL.
        /// </summary>
        public object DoDokId;

        public string NrDokumentu;
        public string NrOryginalny;
        /// <summary>
        /// Buyer fields come from the contractor in dok_PlatnikId and its address row with
        /// adr_TypAdresu = 1. Each text column is either wrapped in Isnull or read through
        /// ToString(), so a document without a payer leaves empty strings rather than failing.
        /// </summary>
        public string NabywcaNIP;
        public string NabywcaSymbol;
        public string NabywcaNazwa;
        public string NabywcaAnalitykaO;
        public string NabywcaAnalitykaD;
        public string NabywcaNazwaPelna;
        public string NabywcaAdres;
        public string NabywcaUlica;
        public string NabywcaNrDomu;
        public string NabywcaNrLokalu;
        public string NabywcaPanstwo;
        public string NabywcaPanstwoKod;
       

        public string NabywcaRegon;

        public string OdbiorcaUlica;
        public string OdbiorcaNrDomu;
        public string OdbiorcaNrLokalu;

        /// <summary>
        /// A NULL dok_DoDokNrPelny becomes an empty string. The date beside it falls back to the
        /// server's GetDate() in the query, so it is never NULL but can then carry the server's
        /// current time of day.
        /// </summary>
        public string DoDokNrPelny;
        public DateTime DoDokDataWyst ;
            

        public string NabywcaMiejscowosc;
        public string NabywcaKodPocztowy;

        /// <summary>
        /// Recipient fields follow dok_OdbiorcaId instead of dok_PlatnikId, with the same
        /// empty-string fallbacks as the buyer fields.
        /// </summary>
        public string OdbiorcaNIP;
        public string OdbiorcaSymbol;
        public string OdbiorcaNazwa;
        public string OdbiorcaNazwaPelna;
        public string OdbiorcaAdres;
        public string OdbiorcaPanstwo;
        public string OdbiorcaPanstwoKod;

        public string OdbiorcaRegon;

        /// <summary>
        /// These Today defaults are all overwritten by a successful load. DataZakDost,
        /// DataOtrzymania, TerminRealizacji and TerminPlatnosci fall back to GETDATE() in SQL, so
        /// they may hold a time of day. DataWystawienia and DataSprzedazy have no fallback, so a
        /// NULL there makes the DateTime cast throw.
        /// </summary>
        public DateTime DataWystawienia = DateTime.Today;
        public DateTime DataSprzedazy = DateTime.Today;
        public DateTime DataOtrzymania = DateTime.Today;
        public DateTime DataZakDost = DateTime.Today;
        public DateTime TerminRealizacji= DateTime.Today;
        public DateTime TerminPlatnosci= DateTime.Today;
        /// <summary>
        /// NrCeny reads dok_CenyPoziom without Isnull, so a NULL fails its int cast. CenyTyp falls
        /// back to 0.
        /// </summary>
        public int NrCeny;
        public string NazwaCeny;
        public int CenyTyp;

        /// <summary>
        /// Waluta selects how WartoscNetto, WartoscBrutto and WartoscVAT are derived. Any value
        /// other than exactly "PLN", including the empty string a NULL column becomes, means
        /// division by WalutaKurs.
        /// </summary>
        public string Waluta;
        public string WalutaNazwa;
        public decimal WalutaKurs;
        public int NettoBrutto;
        public decimal WartoscNetto;
        public decimal WartoscBrutto;
        public decimal WartoscVAT;

        public decimal WartoscNettoPLN;
        public decimal WartoscBruttoPLN;
        public decimal WartoscVATPLN;

        /// <summary>
        /// Payment amounts fall back to 0 in the query, so a NULL amount reads as 0 instead of
        /// failing the decimal cast.
        /// </summary>
        public decimal PlatnoscGotowka;
        public decimal PlatnoscPrzelew;
        public decimal PlatnoscKarta;
        public decimal PlatnoscRaty;
        public decimal PlatnoscKredytKupiecki;
        /// <summary>
        /// Keeps the raw dok_PlatId cell, so it can be DBNull.Value. PlatId below holds the same
        /// column as a string.
        /// </summary>
        public object PlatnoscKredytKupieckiID;

        /// <summary>
        /// Each holds the ToString() of its id column, so it is a string and is empty when the
        /// column is NULL.
        /// </summary>
        public object KartaId;
        public object PlatId;
        public object RatyId;

     

        /// <summary>
        /// IdKategorii is -1 when dok_KatId is NULL, through the query's Isnull. Kategoria is empty
        /// whenever the left join finds no category row.
        /// </summary>
        public string Kategoria;
        public int IdKategorii;

        public string OdbiorcaKodPocztowy;
        public string OdbiorcaMiejscowosc;
        public string OdbiorcaEmail;
        public string NabywcaEmail;
        public string OdbiorcaTelefon;
        public string NabywcaTelefon;
        public string MiejsceWystawienia;
        public string Tytul;
        public string Podtytul;
        public string MagazynSymbol;
        public string MagazynNazwa;

        public string Uwagi;

        /// <summary>
        /// NabywcaId and OdbiorcaId are -1 when the left join finds no contractor. MagazynId has no
        /// fallback, so a NULL dok_MagId fails its cast.
        /// </summary>
        public int  NabywcaId;
        public int  OdbiorcaId;
        public int  MagazynId;

        /// <summary>
        /// TypDlugi is the value dbo.fnMAKE_DOKPARAM returns for dok_Typ and dok_Podtyp; Typ is the
        /// raw dok_Typ.
        /// </summary>
        public int  TypDlugi;
        public int  Typ;

        /// <summary>
        /// Read by a plain bool cast, so a NULL in dok_MechanizmPodzielonejPlatnosci fails the
        /// whole load.
        /// </summary>
        public bool PodzielonaPlatnosc;
       
        /// <summary>
        /// nIdDokumentu is appended to the SQL as its decimal text. Every read uses Rows[0], so if
        /// the address joins return several rows, all but the first are ignored.
        /// </summary>
        public QuadanixDokumentNaglowek(int nIdDokumentu, System.Data.SqlClient.SqlConnection conn)
        {
            // Starts at "1", so a failure inside the query itself is logged with the same marker
            // that is written again after DoDokId.
            string lastOp = "1";
            try
            {
                System.Data.DataTable dtNagl = DBUtils.Sql.TableFromQuery(
                    @"SELECT dok_Id,
dok_DoDokId,
dok_Typ As Typ,
dok_NrPelny As NrDokumentu,
dok_NrPelnyOryg As NrOryginalny,
Isnull(NABYWCA.kh_Id,-1) As NabywcaId,
Isnull(ODBIORCA.kh_Id,-1) As OdbiorcaId ,
Isnull(NABYWCA.kh_Symbol,'') As NabywcaSymbol,
Isnull(ODBIORCA.kh_Symbol,'') As OdbiorcaSymbol,
Isnull(ADRES_NABYWCY.adr_NazwaPelna,'') As NabywcaNazwaPelna,
Isnull(ADRES_NABYWCY.adr_Nazwa,'') As NabywcaNazwa,
Isnull(ADRES_NABYWCY.adr_NIP,'') As NabywcaNIP,
Isnull(ADRES_ODBIORCY.adr_NIP,'') As OdbiorcaNIP,

Isnull(ADRES_NABYWCY.adr_Adres,'') As NabywcaAdres,
Isnull(ADRES_NABYWCY.adr_Miejscowosc,'') As NabywcaMiejscowosc,
Isnull(ADRES_NABYWCY.adr_Kod,'') As NabywcaKodPocztowy,

Isnull(ADRES_NABYWCY.adr_Ulica,'') As NabywcaUlica,
Isnull(ADRES_NABYWCY.adr_NrDomu,'') As NabywcaNrDomu,
Isnull(ADRES_NABYWCY.adr_NrLokalu,'') As NabywcaNrLokalu,

Isnull(ADRES_ODBIORCY.adr_NazwaPelna,'') As OdbiorcaNazwaPelna,
Isnull(ADRES_ODBIORCY.adr_Nazwa,'') As OdbiorcaNazwa,
Isnull(ADRES_ODBIORCY.adr_Adres,'') As OdbiorcaAdres,
Isnull(ADRES_ODBIORCY.adr_Miejscowosc,'') As OdbiorcaMiejscowosc,
Isnull(ADRES_ODBIORCY.adr_Kod,'') As OdbiorcaKodPocztowy,

Isnull(ADRES_ODBIORCY.adr_Ulica,'') As OdbiorcaUlica,
Isnull(ADRES_ODBIORCY.adr_NrDomu,'') As OdbiorcaNrDomu,
Isnull(ADRES_ODBIORCY.adr_NrLokalu,'') As OdbiorcaNrLokalu,

Isnull(NABYWCA.kh_NrAnalitykaO,'') As NabywcaAnalitykaO,
Isnull(NABYWCA.kh_NrAnalitykaD,'') As NabywcaAnalitykaD,

Isnull(dok_CenyTyp,0) As CenyTyp,
dok_DataWyst As DataWystawienia,
dok_DataMag As DataSprzedazy,
Isnull(dok_DataZakonczenia,GetDate()) As DataZakDost,
Isnull(dok_DataOtrzym,GetDate()) As DataOtrzymania,
dok_MscWyst As MiejsceWystawienia,
Isnull(dok_TerminRealizacji,GETDATE()) As TerminRealizacji,
Isnull(dok_PlatTermin,GETDATE()) As TerminPlatnosci,
dok_Uwagi As Uwagi,
dok_WartNetto As WartoscNettoPLN,
dok_WartBrutto As WartoscBruttoPLN,
dok_WartVAT As WartoscVATPLN,
dok_Waluta As Waluta,
dok_WalutaKurs As WalutaKurs,
wl_Nazwa As WalutaNazwa,
dok_MagId As MagazynId,
dbo.fnMAKE_DOKPARAM(dok_Typ, dok_Podtyp) As TypDlugi,
Isnull(NABYWCA.kh_Email,'') As NabywcaEmail,
Isnull(ODBIORCA.kh_Email,'') As OdbiorcaEmail,
Isnull(ADRES_ODBIORCY.adr_Telefon,'') As OdbiorcaTelefon,
Isnull(ADRES_NABYWCY.adr_Telefon,'') As NabywcaTelefon,
Isnull(mag_Symbol,'') As MagazynSymbol,
Isnull(mag_Nazwa,'') As MagazynNazwa,
PANSTWO_NAB.pa_Nazwa As NabywcaPanstwo,
PANSTWO_NAB.pa_KodPanstwaUE As NabywcaPanstwoKod,
PANSTWO_ODB.pa_Nazwa As OdbiorcaPanstwo,
PANSTWO_ODB.pa_KodPanstwaUE As OdbiorcaPanstwoKod,
dok_CenyPoziom AS NrCeny,
ISNUll(dok_KwGotowka,0) As PlatnoscGotowka,
ISNUll(dok_KwPrzelew,0) As PlatnoscPrzelew,
ISNUll(dok_KwKarta,0) As PlatnoscKarta,
ISNUll(dok_KwKredyt,0)  As PlatnoscRaty,
ISNUll(dok_KwDoZaplaty,0) As PlatnoscKredytKupiecki,
dok_PlatId As PlatnoscKredytKupieckiID,
Isnull(dok_KatId,-1) As dok_KatId,
Isnull(kat_Nazwa,'') As Kategoria,
dok_Tytul,dok_Podtytul,
dok_KartaId,dok_PlatId,dok_KredytId,

dok_DoDokNrPelny,
Isnull(dok_DoDokDataWyst ,GetDate() ) As dok_DoDokDataWyst,dok_Typ,
Isnull(NABYWCA.kh_Regon,'') As NabywcaRegon,
Isnull(ODBIORCA.kh_Regon,'') As OdbiorcaRegon,
dok_MechanizmPodzielonejPlatnosci

from dok__Dokument 
left join sl_Kategoria on kat_Id = dok_KatId
left join kh__Kontrahent NABYWCA ON NABYWCA.kh_Id = dok_PlatnikId 
left join kh__Kontrahent ODBIORCA ON ODBIORCA.kh_Id = dok_OdbiorcaId 
left join adr__Ewid ADRES_NABYWCY on ADRES_NABYWCY.adr_IdObiektu = NABYWCA.kh_Id and ADRES_NABYWCY.adr_TypAdresu = 1
left join adr__Ewid ADRES_ODBIORCY on ADRES_ODBIORCY.adr_IdObiektu = ODBIORCA.kh_Id and ADRES_ODBIORCY.adr_TypAdresu = 1
left join sl_Magazyn on mag_Id = dok_MagId 
left join sl_Panstwo PANSTWO_NAB ON PANSTWO_NAB.pa_Id = ADRES_NABYWCY.adr_IdPanstwo
left join sl_Panstwo PANSTWO_ODB ON PANSTWO_ODB.pa_Id = ADRES_ODBIORCY.adr_IdPanstwo
left join sl_Waluta on wl_Symbol = dok_Waluta
where dok_Id = " + nIdDokumentu.ToString(), conn);

                // If the id matches no document, the first Rows[0] access below throws
                // IndexOutOfRangeException and the log shows marker 0.
                m_nIdDokumentu = nIdDokumentu;
                lastOp = "0";

                DoDokId = dtNagl.Rows[0]["dok_DoDokId"].ToString();
                lastOp = "1";

                Kategoria = dtNagl.Rows[0]["Kategoria"].ToString();
                lastOp = "2";
                // Unboxing casts like this need the cell to be exactly the named CLR type. A
                // column of another integer width throws InvalidCastException, which is logged
                // with the preceding marker.
                IdKategorii = (int)dtNagl.Rows[0]["dok_KatId"];
                lastOp = "3";
                Tytul = dtNagl.Rows[0]["dok_Tytul"].ToString();
                lastOp = "4";
                Podtytul = dtNagl.Rows[0]["dok_Podtytul"].ToString();
                lastOp = "5";
                NrDokumentu = dtNagl.Rows[0]["NrDokumentu"].ToString();
                lastOp = "6";
                NrOryginalny = dtNagl.Rows[0]["NrOryginalny"].ToString();
                lastOp = "7";
                NabywcaSymbol = dtNagl.Rows[0]["NabywcaSymbol"].ToString();
                lastOp = "8";
                NabywcaNazwa = dtNagl.Rows[0]["NabywcaNazwa"].ToString();
                lastOp = "9";
                NabywcaNazwaPelna = dtNagl.Rows[0]["NabywcaNazwaPelna"].ToString();
                lastOp = "10";
                NabywcaAdres = dtNagl.Rows[0]["NabywcaAdres"].ToString();
                lastOp = "11";
                NabywcaMiejscowosc = dtNagl.Rows[0]["NabywcaMiejscowosc"].ToString();
                lastOp = "12";
                NabywcaKodPocztowy = dtNagl.Rows[0]["NabywcaKodPocztowy"].ToString();
                lastOp = "13";
                NabywcaAnalitykaO= dtNagl.Rows[0]["NabywcaAnalitykaO"].ToString();
                lastOp = "14";
                NabywcaAnalitykaD = dtNagl.Rows[0]["NabywcaAnalitykaD"].ToString();
                lastOp = "15";
                OdbiorcaSymbol = dtNagl.Rows[0]["OdbiorcaSymbol"].ToString();
                lastOp = "16";
                OdbiorcaNazwa = dtNagl.Rows[0]["OdbiorcaNazwa"].ToString();
                lastOp = "17";
                OdbiorcaNazwaPelna = dtNagl.Rows[0]["OdbiorcaNazwaPelna"].ToString();
                lastOp = "18";
                OdbiorcaAdres = dtNagl.Rows[0]["OdbiorcaAdres"].ToString();
                lastOp = "19";
                OdbiorcaKodPocztowy = dtNagl.Rows[0]["OdbiorcaKodPocztowy"].ToString();
                lastOp = "20";
                OdbiorcaMiejscowosc = dtNagl.Rows[0]["OdbiorcaMiejscowosc"].ToString();
                lastOp = "21";
                // A NULL issue date has no fallback, so this cast throws. The log then reads "ost
                // op: 21", because each marker names the last step that succeeded.
                DataWystawienia = (DateTime)dtNagl.Rows[0]["DataWystawienia"];
                lastOp = "22";
                DataSprzedazy = (DateTime)dtNagl.Rows[0]["DataSprzedazy"];
                lastOp = "23";
                DataOtrzymania = (DateTime)dtNagl.Rows[0]["DataOtrzymania"];
                lastOp = "24";
                DataZakDost = (DateTime)dtNagl.Rows[0]["DataZakDost"];
                lastOp = "25";
                TerminRealizacji = (DateTime)dtNagl.Rows[0]["TerminRealizacji"];
                lastOp = "26";
                TerminPlatnosci = (DateTime)dtNagl.Rows[0]["TerminPlatnosci"];
                lastOp = "27";
                Uwagi = dtNagl.Rows[0]["Uwagi"].ToString();
                lastOp = "28";
                WartoscNettoPLN = (decimal)dtNagl.Rows[0]["WartoscNettoPLN"];
                lastOp = "29";
                WartoscBruttoPLN = (decimal)dtNagl.Rows[0]["WartoscBruttoPLN"];
                lastOp = "30";
                WartoscVATPLN = (decimal)dtNagl.Rows[0]["WartoscVATPLN"];
                lastOp = "31";
                CenyTyp = (int)dtNagl.Rows[0]["CenyTyp"];
                NrCeny = (int)dtNagl.Rows[0]["NrCeny"];
                lastOp = "32";
                // WalutaKurs has no fallback, so a NULL rate fails here under marker 32.
                WalutaKurs = (decimal)dtNagl.Rows[0]["WalutaKurs"];
                lastOp = "33";
                Waluta = dtNagl.Rows[0]["Waluta"].ToString();
                lastOp = "34";
                WalutaNazwa = dtNagl.Rows[0]["WalutaNazwa"].ToString();
                lastOp = "35";
                PlatnoscGotowka = (decimal)dtNagl.Rows[0]["PlatnoscGotowka"];
                lastOp = "36";
                PlatnoscPrzelew = (decimal)dtNagl.Rows[0]["PlatnoscPrzelew"];
                lastOp = "37";
                PlatnoscKarta = (decimal)dtNagl.Rows[0]["PlatnoscKarta"];
                lastOp = "38";
                PlatnoscRaty = (decimal)dtNagl.Rows[0]["PlatnoscRaty"];
                lastOp = "39";
                PlatnoscKredytKupiecki = (decimal)dtNagl.Rows[0]["PlatnoscKredytKupiecki"];
                lastOp = "40";
                PlatnoscKredytKupieckiID = dtNagl.Rows[0]["PlatnoscKredytKupieckiID"];
                // Worked example: a PLN net total of 1000.00 with WalutaKurs 4.00 gives
                // WartoscNetto 250.00. A rate of 0 throws DivideByZeroException, which is logged
                // under marker 40.
                if (Waluta != "PLN")
                {
                    lastOp = "40";
                    WartoscNetto = (decimal)dtNagl.Rows[0]["WartoscNettoPLN"] / WalutaKurs;
                    lastOp = "41";
                    WartoscBrutto = (decimal)dtNagl.Rows[0]["WartoscBruttoPLN"] / WalutaKurs;
                    lastOp = "42";
                    WartoscVAT = (decimal)dtNagl.Rows[0]["WartoscVATPLN"] / WalutaKurs;
                    lastOp = "43";
                }
                else
                {
                    // For PLN documents the foreign-currency fields equal the PLN ones, so
                    // WartoscNetto holds the document-currency value in both branches.
                    lastOp = "44";
                    WartoscNetto = (decimal)dtNagl.Rows[0]["WartoscNettoPLN"];
                    lastOp = "45";
                    WartoscBrutto= (decimal)dtNagl.Rows[0]["WartoscBruttoPLN"];
                    lastOp = "46";
                    WartoscVAT = (decimal)dtNagl.Rows[0]["WartoscVATPLN"];
                }

                lastOp = "47";
                NabywcaId = (int)dtNagl.Rows[0]["NabywcaId"]; 
                lastOp = "48";
                OdbiorcaId = (int)dtNagl.Rows[0]["OdbiorcaId"]; 
                lastOp = "49";
                MagazynId = (int)dtNagl.Rows[0]["MagazynId"];
                lastOp = "50";
                TypDlugi = (int)dtNagl.Rows[0]["TypDlugi"];
                lastOp = "51";
                NabywcaNIP = dtNagl.Rows[0]["NabywcaNIP"].ToString();
                lastOp = "52";
                OdbiorcaNIP = dtNagl.Rows[0]["OdbiorcaNIP"].ToString();
                lastOp = "53";
                OdbiorcaEmail = dtNagl.Rows[0]["OdbiorcaEmail"].ToString();
                lastOp = "54";
                NabywcaEmail = dtNagl.Rows[0]["NabywcaEmail"].ToString(); 
                lastOp = "55";
                OdbiorcaTelefon = dtNagl.Rows[0]["OdbiorcaTelefon"].ToString(); 
                lastOp = "56";
                NabywcaTelefon = dtNagl.Rows[0]["NabywcaTelefon"].ToString();
                lastOp = "57";
                MiejsceWystawienia = dtNagl.Rows[0]["MiejsceWystawienia"].ToString();
                lastOp = "58";
                MagazynSymbol = dtNagl.Rows[0]["MagazynSymbol"].ToString();
                lastOp = "59";
                MagazynNazwa = dtNagl.Rows[0]["MagazynNazwa"].ToString();
           
                lastOp = "60";
                NabywcaUlica = dtNagl.Rows[0]["NabywcaUlica"].ToString();
                lastOp = "61";
                NabywcaNrDomu = dtNagl.Rows[0]["NabywcaNrDomu"].ToString();
                lastOp = "62";
                NabywcaNrLokalu = dtNagl.Rows[0]["NabywcaNrLokalu"].ToString();
                lastOp = "63";     
                OdbiorcaUlica  = dtNagl.Rows[0]["OdbiorcaUlica"].ToString();
                lastOp = "64";
                OdbiorcaNrDomu  = dtNagl.Rows[0]["OdbiorcaNrDomu"].ToString();
                lastOp = "65";
                OdbiorcaNrLokalu  = dtNagl.Rows[0]["OdbiorcaNrLokalu"].ToString();
               lastOp = "66";
                NabywcaPanstwo = dtNagl.Rows[0]["NabywcaPanstwo"].ToString();
                lastOp = "67";
                NabywcaPanstwoKod = dtNagl.Rows[0]["NabywcaPanstwoKod"].ToString();
                lastOp = "68";
                OdbiorcaPanstwo = dtNagl.Rows[0]["OdbiorcaPanstwo"].ToString();
                lastOp = "69";
                OdbiorcaPanstwoKod = dtNagl.Rows[0]["OdbiorcaPanstwoKod"].ToString();
                lastOp = "70";
                KartaId = dtNagl.Rows[0]["dok_KartaId"].ToString();
                lastOp = "71";
                PlatId = dtNagl.Rows[0]["dok_PlatId"].ToString();
                lastOp = "72";
                RatyId = dtNagl.Rows[0]["dok_KredytId"].ToString();
                lastOp = "73";
                // Reads the separately selected dok_Typ column rather than the Typ alias; both
                // come from the same column.
                Typ = (int)dtNagl.Rows[0]["dok_Typ"];
                lastOp = "74";

                DoDokNrPelny = dtNagl.Rows[0]["dok_DoDokNrPelny"].ToString();
                lastOp = "75";
                DoDokDataWyst = (DateTime)dtNagl.Rows[0]["dok_DoDokDataWyst"];
                lastOp = "76";
                OdbiorcaRegon  = dtNagl.Rows[0]["OdbiorcaRegon"].ToString();
                lastOp = "77";

                NabywcaRegon   = dtNagl.Rows[0]["NabywcaRegon"].ToString();
                lastOp = "78";

                // This is the last read and no marker follows it, so a failure here logs 78.
                PodzielonaPlatnosc = (bool)dtNagl.Rows[0]["dok_MechanizmPodzielonejPlatnosci"];

            }
            catch (System.Exception ex)
            {
                // Failure is logged and passed on to the caller, not a partly filled header.
                BriralorLog logger = BriralorLog.getInstance();
                // The marker names the step before the failure; for example "ost op: 47" means
                // reading NabywcaId failed.
                logger.SimpleWriteToLogAppend("Błąd przy pobieraniu nagłówka dokumentu : " + nIdDokumentu.ToString() + " " + ex.Message.ToString() + " ost op: " + lastOp,"Errors.txt");
                // A bare throw rethrows the same exception with its original stack trace.
                throw;
            }
 
        }
    }
}
