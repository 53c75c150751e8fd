/*
 * Helpers over Subiekt COM objects: starting Subiekt from a configuration file, finding a document
 * position by product id, and several ways to copy one document's positions into another. Each
 * copy variant walks dokSrc.Pozycje and adds either a product position through Dodaj or a one-off
 * service through DodajUslugeJednorazowa. It then sets unit, quantity and, depending on the
 * variant, price, VAT rate or discount, and releases each created position with ZwolnijObiektCOM;
 * the destination collection is released in finally. Errors are logged to Errors.txt and returned
 * as false, and positions added before an error stay on dokDst. QuadanixDokumentPozycja reads one
 * position row from the database into plain fields.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using InsERT;


namespace Telvotia
{
    public class SferaUtils
    {
        // Zwalnia obiekt Sfery, gdy jest obiektem COM (zwykły obiekt .NET nie ma czego zwalniać)
        private static void ZwolnijObiektCOM(object obiekt)
        {
            if (System.Runtime.InteropServices.Marshal.IsComObject(obiekt))
                System.Runtime.InteropServices.Marshal.ReleaseComObject(obiekt);
        }

        /// <summary>
        /// Loads the configuration from xmlPath and starts Subiekt. Any failure is logged and
        /// returns null, so callers must check the result before using it.
        /// </summary>
        public static InsERT.Subiekt UruchomSubiekta(string xmlPath)
        {
            try
            {
                InsERT.GT gt = new InsERT.GT();
                gt.Produkt = InsERT.ProduktEnum.gtaProduktSubiekt;
                gt.Konfiguracja = xmlPath;
                gt.Wczytaj(xmlPath);
                return (InsERT.Subiekt)gt.Uruchom(0, 0);
            }
            catch (Exception es)
            {
                BriralorLog.getInstance().SimpleWriteToLogAppend("błąd uruchomienia Subiekta " + es.Message, "Errors.txt", BriralorLog.LOG_ERROR, true);
                return null;
            }
        }

        public static InsERT.SuPozycja ZnajdzPozycjeTowaruNaDokumencie(InsERT.SuDokument dok, int nIdTowaru)
        {
            try
            {
                InsERT.SuPozycja pozRetValue = null;
                // The loop does not stop at a match, so when a product occurs on several positions
                // the last one is returned. Positions without a product id are skipped because &&
                // stops before the int cast. Errors give null without a log entry.
                foreach (InsERT.SuPozycja poz in dok.Pozycje)
                {
                    if (poz.TowarId != null && poz.TowarId.ToString() != "" && (int)(poz.TowarId) == nIdTowaru)
                    {
                        pozRetValue = poz;
                    }
                }
                return pozRetValue;
            }
            catch (System.Exception es)
            {
                return null;
            }
        }



        /// <summary>
        /// Merges source positions into dokDst: a product already on dokDst gets the source
        /// quantity added, and anything else becomes a new position.
        /// </summary>
        public static bool KopiujPozycjeDokumentuDoIstniejacych(InsERT.SuDokument dokSrc, InsERT.SuDokument dokDst)
        {
            InsERT.SuPozycje pozycje = null;
            try
            {
                foreach (InsERT.SuPozycja pozSrc in dokSrc.Pozycje)
                {
                    InsERT.SuPozycja pozDst = null;
                    if (pozSrc.TowarId.ToString() != "")
                        pozDst = ZnajdzPozycjeTowaruNaDokumencie(dokDst, (int)(pozSrc.TowarId));
                    // The lookup scans dokDst.Pozycje as it stands at that moment. A product
                    // repeated on the source therefore merges into the position added for its
                    // first occurrence: source quantities 2 and 3 end as one position of 5.
                    pozycje = dokDst.Pozycje;
                    if (pozDst == null)
                    {
                        if (pozSrc.TowarId.ToString() != "")
                        {
                            pozDst = (InsERT.SuPozycja)pozycje.Dodaj((int)(pozSrc.TowarId));
                        }
                        else
                        {
                            pozDst = (InsERT.SuPozycja)pozycje.DodajUslugeJednorazowa();
                            pozDst.UslJednNazwa = pozSrc.UslJednNazwa;
                            pozDst.Opis = pozSrc.Opis;
                        }
                        pozDst.Jm = pozSrc.Jm;
                        pozDst.IloscJm = pozSrc.IloscJm;
                        pozDst.CenaNettoPrzedRabatem = pozSrc.CenaNettoPrzedRabatem;
                        ZwolnijObiektCOM(pozDst);
                    }
                    else
                    {
                        // Both quantities are unboxed as decimal and added. The existing
                        // position's unit and price stay as they were.
                        pozDst.IloscJm = (decimal)pozDst.IloscJm + (decimal)pozSrc.IloscJm;
                    }
                    pozDst = null;
                }
                return true;
            }
            catch (Exception es)
            {
                BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy kopiowaniu zawartości dokumentu " + es.Message, "Errors.txt", BriralorLog.LOG_ERROR, true);
                return false;
            }
            finally
            {
                // Only the collection fetched in the last iteration is held here. Any outcome,
                // failure included, releases it before the result is returned.
                if (pozycje != null)
                {
                    ZwolnijObiektCOM(pozycje);
                    pozycje = null;
                }
            }
        }

        /// <summary>
        /// Copies every source position as a new one and, for products, also dispositions the
        /// quantity against a stock movement that a query on conn finds.
        /// </summary>
        public static bool KopiujPozycjeDokumentuDysp(InsERT.SuDokument dokSrc, InsERT.SuDokument dokDst, System.Data.SqlClient.SqlConnection conn)
        {
            InsERT.SuPozycje pozycje = null;
            try
            {
                foreach (InsERT.SuPozycja pozSrc in dokSrc.Pozycje)
                {
                    InsERT.SuPozycja pozDst = null;
                    pozycje = dokDst.Pozycje;
                    if (pozSrc.TowarId.ToString() != "")
                    {
                        pozDst = (InsERT.SuPozycja)pozycje.Dodaj((int)(pozSrc.TowarId));
                    }
                    else
                    {
                        pozDst = (InsERT.SuPozycja)pozycje.DodajUslugeJednorazowa();
                        pozDst.UslJednNazwa = pozSrc.UslJednNazwa;
                        pozDst.Opis = pozSrc.Opis;
                    }
                    pozDst.Jm = pozSrc.Jm;
                    pozDst.IloscJm = pozSrc.IloscJm;
                    // The source position's Opis is matched against ob_NumerSeryjny on the
                    // original receipt position.
                    string strSNSrc = pozSrc.Opis.ToString();
                    if (pozSrc.TowarId.ToString() != "")
                    {
                        // The stock state is taken as of the destination's issue date, so dokDst
                        // must have DataWystawienia set before this call; the cast throws on a
                        // non-DateTime value.
                        DateTime dDok = (DateTime)dokDst.DataWystawienia;
                        // For each stock movement of this product in the sending warehouse (any
                        // warehouse when MagazynNadawczyId is -1), computes the quantity left at
                        // the issue date. That is the movement quantity minus the sum of movements
                        // linked to it through mr_DoId up to that date. Only movements with
                        // something left qualify, and only through their latest dok_MagWart row up
                        // to that date and an original receipt carrying the serial number. Quotes
                        // in the serial number are doubled to keep the literal intact.
                        string strSql = "select "
                        + "A.mr_Id As MrId,sum(A.mr_ilosc-isnull(R.mr_ilosc,0))  as [Ilość]"
                        + "	from	dok_magruch A  inner join tw__towar T on A.mr_TowId = T.tw_Id"
                        + " left join dok_MagRuch MR_ORYG_PRZYJ ON  MR_ORYG_PRZYJ.mr_SeriaId = A.mr_SeriaId and MR_ORYG_PRZYJ.mr_Id = MR_ORYG_PRZYJ.mr_SeriaId"
                        + " left join dok_Pozycja POZ_IN ON POZ_IN.ob_Id = A.mr_PozId"
                        + " left join dok_Pozycja POZ_ORYG_IN ON POZ_ORYG_IN.ob_Id = MR_ORYG_PRZYJ.mr_PozId"
                        + " left join dok__Dokument DOK_IN ON DOK_IN.dok_Id = POZ_IN.ob_DokMagId"
                        + " left join dok__Dokument DOK_ORYG_IN ON DOK_ORYG_IN.dok_Id = POZ_ORYG_IN.ob_DokMagId"
                        + "	inner join dok_magwart W on A.mr_SeriaId = W.mw_SeriaId " +
                          " left join ((select isnull( sum( C.mr_ilosc ), 0 ) mr_ilosc, C.mr_doId from dok_magruch C " +
                          " where C.mr_data<= '" + dDok.ToString("yyyyMMdd") + "' group by C.mr_doId)) R on R.mr_DoId = A.mr_id  where "
                        + "	W.mw_pozid in (SELECT TOP 1 T.mw_pozid  FROM dok_magwart T  "
                        + "	WHERE T.mw_SeriaId = W.mw_seriaid and T.mw_data <= '" + dDok.ToString("yyyyMMdd") + "' ORDER BY mw_data DESC, mw_pozid DESC) "
                        + "	and  (A.mr_magid = " + dokDst.MagazynNadawczyId.ToString() + " or (-1 = " + dokDst.MagazynNadawczyId.ToString() + " ) and A.mr_MagId is not null)"
                        + "	 and "
                        + "	A.mr_data<='" + dDok.ToString("yyyyMMdd") + "' and  A.mr_ilosc > isnull(R.mr_ilosc,0)  "
                        + "	and tw_Id = " + pozSrc.TowarId.ToString() + " and POZ_ORYG_IN.ob_NumerSeryjny = '" + strSNSrc.Replace("'", "''").ToString()
                        + "' group by t.tw_id,A.mr_Id";
                        // The result goes to Dysponuj as it is. When it is null, no disposition is
                        // made and the position keeps only the copied quantity.
                        object wynik = Telvotia.DBUtils.Sql.GetValueFromQuery(strSql, conn);
                        if (wynik != null)
                        {
                            try
                            {
                                // A failed disposition is swallowed, so the copy carries on and
                                // the method can still return true.
                                pozDst.Dysponuj(wynik, pozSrc.IloscJm);
                            }
                            catch(Exception es)
                            {
                            }
                        }
                    }
                    pozDst.CenaNettoPrzedRabatem = pozSrc.CenaNettoPrzedRabatem;
                    ZwolnijObiektCOM(pozDst);
                    pozDst = null;
                }
                return true;
            }
            catch (Exception es)
            {
                BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy kopiowaniu zawartości dokumentu " + es.Message, "Errors.txt", BriralorLog.LOG_ERROR, true);
                return false;
            }
            finally
            {
                if (pozycje != null)
                {
                    ZwolnijObiektCOM(pozycje);
                    pozycje = null;
                }
            }
        }

        /// <summary>
        /// Copies positions without any price or discount field, carrying over description, VAT
        /// rate id, unit and quantity.
        /// </summary>
        public static bool KopiujPozycjeDokumentuBezCen(InsERT.SuDokument dokSrc, InsERT.SuDokument dokDst)
        {
            InsERT.SuPozycje pozycje = null;
            try
            {
                foreach (InsERT.SuPozycja pozSrc in dokSrc.Pozycje)
                {
                    InsERT.SuPozycja pozDst = null;
                    pozycje = dokDst.Pozycje;
                    if (pozSrc.TowarId.ToString() != "")
                    {
                        pozDst = (InsERT.SuPozycja)pozycje.Dodaj((int)(pozSrc.TowarId));
                        try
                        {
                            // Failures when assigning Opis are ignored, so a description that
                            // cannot be set does not stop the copy.
                            pozDst.Opis = pozSrc.Opis;
                        }
                        catch (Exception es)
                        {
                        }
                    }
                    else
                    {
                        pozDst = (InsERT.SuPozycja)pozycje.DodajUslugeJednorazowa();
                        pozDst.UslJednNazwa = pozSrc.UslJednNazwa;
                        try
                        {
                            pozDst.Opis = pozSrc.Opis;
                        }
                        catch (Exception es)
                        {
                        }
                    }
                    pozDst.VatId = pozSrc.VatId;
                    pozDst.Jm = pozSrc.Jm;
                    pozDst.IloscJm = pozSrc.IloscJm;
                    ZwolnijObiektCOM(pozDst);
                    pozDst = null;
                }
                return true;
            }
            catch (Exception es)
            {
                BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy kopiowaniu zawartości dokumentu " + es.Message, "Errors.txt", BriralorLog.LOG_ERROR, true);
                return false;
            }
            finally
            {
                if (pozycje != null)
                {
                    ZwolnijObiektCOM(pozycje);
                    pozycje = null;
                }
            }
        }

        /// <summary>
        /// Copies every position as a new one, with VAT rate id, unit, quantity, net price before
        /// discount and discount percent. Opis is copied only for one-off services.
        /// </summary>
        public static bool KopiujPozycjeDokumentu(InsERT.SuDokument dokSrc, InsERT.SuDokument dokDst)
        {
            InsERT.SuPozycje pozycje = null;
            try
            {
                foreach (InsERT.SuPozycja pozSrc in dokSrc.Pozycje)
                {
                    InsERT.SuPozycja pozDst = null;
                    pozycje = dokDst.Pozycje;
                    if (pozSrc.TowarId.ToString() != "")
                    {
                        pozDst = (InsERT.SuPozycja)pozycje.Dodaj((int)(pozSrc.TowarId));
                    }
                    else
                    {
                        pozDst = (InsERT.SuPozycja)pozycje.DodajUslugeJednorazowa();
                        pozDst.UslJednNazwa = pozSrc.UslJednNazwa;
                        try
                        {
                            pozDst.Opis = pozSrc.Opis;
                        }
                        catch (Exception es)
                        {
                        }
                    }
                    pozDst.VatId = pozSrc.VatId;
                    pozDst.Jm = pozSrc.Jm;
                    pozDst.IloscJm = pozSrc.IloscJm;
                    pozDst.CenaNettoPrzedRabatem = pozSrc.CenaNettoPrzedRabatem;
                    pozDst.RabatProcent = pozSrc.RabatProcent;
                    ZwolnijObiektCOM(pozDst);
                    pozDst = null;
                }

                return true;
            }
            catch (Exception es)
            {
                BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy kopiowaniu zawartości dokumentu " + es.Message, "Errors.txt", BriralorLog.LOG_ERROR, true);
                return false;
            }
            finally
            {
                if (pozycje != null)
                {
                    ZwolnijObiektCOM(pozycje);
                    pozycje = null;
                }
            }
        }

        /// <summary>
        /// Adds each product by looking up the destination product id from the source symbol on
        /// connDst, instead of reusing the source TowarId.
        /// </summary>
        public static bool KopiujPozycjeDokumentuPoSymbolu(InsERT.SuDokument dokSrc, InsERT.SuDokument dokDst, System.Data.SqlClient.SqlConnection connDst)
        {
            InsERT.SuPozycje pozycje = null;
            string strSymbolTowaru = "";
            // last_op holds the step started last, so the log entry shows where a position failed.
            string last_op = "";
            try
            {
                foreach (InsERT.SuPozycja pozSrc in dokSrc.Pozycje)
                {
                    strSymbolTowaru = pozSrc.TowarSymbol.ToString();

                    try
                    {
                        last_op = "inicjowanie pozDst";
                        InsERT.SuPozycja pozDst = null;
                        last_op = "inicjowanie Pozycje";
                        pozycje = dokDst.Pozycje;
                        last_op = "pozSrc.TowarId != null && pozSrc.TowarId.ToString() != '' ";
                        if (pozSrc.TowarId != null && pozSrc.TowarId.ToString() != "")
                        {
                            last_op = "string strSymbol = pozSrc.TowarSymbol.ToString(); ";
                            string strSymbol = pozSrc.TowarSymbol.ToString();
                            last_op = " oIdTw = Telvotia.DBUtils.Sql.IdTowaruFromSymbol(strSymbol, connDst); ";
                            Object oIdTw = Telvotia.DBUtils.Sql.IdTowaruFromSymbol(strSymbol, connDst);
                            last_op = " if (oIdTw != null) ";
                            // When no product has the symbol, pozDst stays null and the next
                            // assignment throws. The method then logs the symbol and last_op and
                            // returns false, and positions added before that stay on dokDst.
                            if (oIdTw != null)
                            {
                                last_op = " pozDst = (InsERT.SuPozycja)pozycje.Dodaj(oIdTw); id tw: " + oIdTw.ToString();
                                // The looked-up id is unboxed as int, so a value of any other type
                                // throws here.
                                pozDst = (InsERT.SuPozycja)pozycje.Dodaj((int)oIdTw);
                            }
                        }
                        else
                        {
                            last_op = " (InsERT.SuPozycja)pozycje.DodajUslugeJednorazowa()  ";
                            pozDst = (InsERT.SuPozycja)pozycje.DodajUslugeJednorazowa();
                            last_op = " pozDst.UslJednNazwa = pozSrc.UslJednNazwa; ";
                            pozDst.UslJednNazwa = pozSrc.UslJednNazwa;
                            last_op = " pozDst.Opis = pozSrc.Opis; ";
                            pozDst.Opis = pozSrc.Opis;
                        }
                        last_op = " pozDst.Jm = pozSrc.Jm; ";
                        pozDst.Jm = pozSrc.Jm;
                        last_op = " pozDst.IloscJm = pozSrc.IloscJm; ";
                        pozDst.IloscJm = pozSrc.IloscJm;
                        last_op = " pozDst.CenaNettoPrzedRabatem = pozSrc.CenaNettoPrzedRabatem; ";
                        pozDst.CenaNettoPrzedRabatem = pozSrc.CenaNettoPrzedRabatem;
                        ZwolnijObiektCOM(pozDst);
                        pozDst = null;
                    }
                    catch (Exception es)
                    {
                        // Unlike the other copy methods, the log entry here also names the product
                        // symbol and the last step.
                        BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy kopiowaniu zawartości dokumentu " + es.Message + " symbol tw: " + strSymbolTowaru + " ost op" + last_op, "Errors.txt", BriralorLog.LOG_ERROR, true);
                        return false;
                    }
                }
                return true;
            }
            catch (Exception es)
            {
                BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy kopiowaniu zawartości dokumentu " + es.Message + " symbol tw: " + strSymbolTowaru + " ost op" + last_op, "Errors.txt", BriralorLog.LOG_ERROR, true);
                return false;
            }
            finally
            {
                if (pozycje != null)
                {
                    ZwolnijObiektCOM(pozycje);
                    pozycje = null;
                }
            }
        }
    }


    /// <summary>
    /// Snapshot of one document position with product, price, VAT and value fields, filled by the
    /// constructor from the database.
    /// </summary>
    public class QuadanixDokumentPozycja
    {
        public int IdPozycji;
        public int IdTowaru;
        public string SymbolTowaru;
        public string RodzajTowaru;
        public string NazwaTowaru;
        public string JM;
        public decimal Ilosc;
        public int PoziomCen;
        public string Waluta;
        public decimal WalutaKurs;
        public decimal CenaNetto;
        public decimal CenaBrutto;
        public int VatId;
        public decimal StawkaVat;
        public string SymbolVat;
        public decimal CenaNettoPoRabacie;
        public decimal CenaBruttoPoRabacie;
        public decimal WartoscNetto;
        public decimal WartoscBrutto;
        public decimal WartoscVAT;

        public QuadanixDokumentPozycja(int nIdPozycji, System.Data.SqlClient.SqlConnection conn)
        {
            try
            {
                // The document is joined on either the warehouse or the trade document id, and
                // only the first row is read. tw_Rodzaj becomes a label for 1, 2, 4 or 9 and is
                // empty otherwise. Unit prices after discount are the value divided by the
                // quantity, rounded to 2 places (100.00 / 3 gives 33.33), and fall back to the
                // list price when the quantity is 0.
                DataTable dt_pozycja = Telvotia.DBUtils.Sql.TableFromQuery("select ob_Id,tw_Id,tw_Symbol,case when tw_Rodzaj =1 then 'Towar' when tw_Rodzaj = 2 then 'Usługa'\r\n"
                    + "when tw_Rodzaj = 4 then 'Opakowanie' when tw_Rodzaj = 9 then 'Komplet' else '' END As Rodzaj,tw_Nazwa,ob_JM,ob_Ilosc,dok_CenyPoziom,dok_Waluta,dok_WalutaKurs,\r\n"
                    + "ob_CenaNetto,ob_CenaBrutto,ob_VatId,vat_Stawka,vat_Symbol,case when ob_Ilosc <> 0 then ROUND(ob_WartNetto/ob_Ilosc,2) else ob_CenaNetto END As CenaNettoPoRabacie,\r\n"
                    + "case when ob_Ilosc <> 0 then ROUND(ob_WartBrutto/ob_Ilosc,2) else ob_CenaBrutto END As CenaBruttoPoRabacie,ob_WartNetto,ob_WartBrutto,ob_WartVAT\r\n"
                    + "from dok_Pozycja inner join tw__Towar on tw_Id = ob_TowId inner join dok__Dokument on dok_Id = ob_DokMagId or dok_Id = ob_DokHanId \r\n"
                    + "left join sl_StawkaVAT ON vat_Id = ob_VatId where ob_Id = " + nIdPozycji.ToString(), conn);
                // Each field is unboxed with a direct cast. A missing row throws at Rows[0], and a
                // NULL column also throws, for example vat_Stawka when the left join finds no VAT
                // rate. Both are logged and rethrown.
                this.IdPozycji = (int)(dt_pozycja.Rows[0]["ob_Id"]);
                this.IdTowaru = (int)(dt_pozycja.Rows[0]["tw_Id"]);
                this.SymbolTowaru = dt_pozycja.Rows[0]["tw_Symbol"].ToString();
                this.RodzajTowaru = dt_pozycja.Rows[0]["Rodzaj"].ToString();
                this.NazwaTowaru = dt_pozycja.Rows[0]["tw_Nazwa"].ToString();
                this.JM = dt_pozycja.Rows[0]["ob_JM"].ToString();
                this.Ilosc = (decimal)(dt_pozycja.Rows[0]["ob_Ilosc"]);
                this.PoziomCen = (int)(dt_pozycja.Rows[0]["dok_CenyPoziom"]);
                this.Waluta = (dt_pozycja.Rows[0]["dok_Waluta"]).ToString();
                this.WalutaKurs = (decimal)(dt_pozycja.Rows[0]["dok_WalutaKurs"]);
                this.CenaNetto = (decimal)(dt_pozycja.Rows[0]["ob_CenaNetto"]);
                this.CenaBrutto = (decimal)(dt_pozycja.Rows[0]["ob_CenaBrutto"]);
                this.VatId = (int)(dt_pozycja.Rows[0]["ob_VatId"]);
                this.StawkaVat = (decimal)(dt_pozycja.Rows[0]["vat_Stawka"]);
                this.SymbolVat = dt_pozycja.Rows[0]["vat_Symbol"].ToString();
                this.CenaNettoPoRabacie = (decimal)(dt_pozycja.Rows[0]["CenaNettoPoRabacie"]);
                this.CenaBruttoPoRabacie = (decimal)(dt_pozycja.Rows[0]["CenaBruttoPoRabacie"]);
                this.WartoscNetto = (decimal)(dt_pozycja.Rows[0]["ob_WartNetto"]);
                this.WartoscBrutto = (decimal)(dt_pozycja.Rows[0]["ob_WartBrutto"]);
                this.WartoscVAT = (decimal)(dt_pozycja.Rows[0]["ob_WartVAT"]);
            }
            catch (Exception es)
            {
                // The caller gets the failure, not a position with zero fields.
                BriralorLog.getInstance().SimpleWriteToLogAppend("Błąd przy pobieraniu pozycji dokumentu : " + nIdPozycji.ToString() + " " + es.Message, "Errors.txt");
                throw;
            }
        }
    }
}
