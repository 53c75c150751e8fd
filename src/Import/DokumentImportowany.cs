/*
 * Turns rows of imported values into positions on the document held in m_Dokument, or in
 * m_IwDokument when that is set, and attaches to it a contractor named by the row, creating one if
 * needed. InitPola lists the field keys a schema may map and WczytajSchemat reads how products are
 * identified. The Synchronizacja getters return the column index the schema maps for a key, or -1;
 * two of them also arm contractor attachment for Zapisz. Zapisz is then called per row. It finds
 * or creates the product, checks blocked status and stock, and fills the position.
 * PreZapiszDokument spreads the document gross total over payment percentages, so it depends on
 * positions already added.
 */
using System;
using Telvotia.DBUtils;
using System.Data;
using System.Windows.Forms;

namespace Telvotia.Import
{
    public class DokumentImportowany : ObiektImportowany
    {
        public bool m_bDodawajUslugi; // flaga dodawania usług jako towarów
        /// <summary>
        /// Target of the normal path: Zapisz adds positions to it and also writes its original
        /// number, number, contractor, dates and category, while PreZapiszDokument writes its
        /// remarks and payment amounts.
        /// </summary>
        public InsERT.SuDokument m_Dokument;
        /// <summary>
        /// When not null, Zapisz hands each resolved product to ZapiszPozycjeIwc instead of
        /// m_Dokument and skips the stock check, prices and other position fields; it also allows a
        /// product to be created or added with a zero quantity.
        /// </summary>
        public InsERT.IWcDokument m_IwDokument;
        /// <summary>
        /// Warehouse id used only by the stock query in Zapisz, which runs when
        /// m_bPomijajNiedostepne is set.
        /// </summary>
        public Int32 m_nIdMagazynu;
        /// <summary>
        /// With this set, a row asking for more than stock minus reservations is either cut down to
        /// what is available, when m_bWstawIleSieDa is set, or skipped with result 4.
        /// </summary>
        public bool m_bPomijajNiedostepne;
        /// <summary>
        /// Only read inside the stock check, so it has no effect unless m_bPomijajNiedostepne is
        /// also set.
        /// </summary>
        public bool m_bWstawIleSieDa;
        /// <summary>
        /// Set by Zapisz when a row is skipped for too little stock, pointing to
        /// BledyGenerowaniaDokumentu.txt; nothing in this class clears it again.
        /// </summary>
        public String m_strDodatkowyKomunikat;
        /// <summary>
        /// When set, a product that cannot be found is created in Zapisz from the row's symbol,
        /// name, barcode, own fields, VAT symbol, catalogue price and group.
        /// </summary>
        public bool m_bDodawajTowary;
        public bool m_bDodawajJakoUslJedn; // dodawaj jako usluge jednorazową
        /// <summary>
        /// When set, Zapisz prepends the row's tw_Uwagi_Aktualizowane text to the product's remarks
        /// and saves the product before the position is added.
        /// </summary>
        public bool m_bAktualizacjaTowaru;
        /// <summary>
        /// Makes Zapisz call WstawKontrahentaNaDokument first; InitPola clears it, and
        /// SynchronizacjaZWielomaDok or SynchronizacjaZKontrahentami set it when the schema maps a
        /// document number or contractor column.
        /// </summary>
        bool m_bWstawiajKontrahenta;
        /// <summary>
        /// Chooses how Zapisz and NumerKolumny_Ident identify a product: 1 symbol, 2 barcode, 3
        /// supplier symbol, 4 to 11 own fields 1 to 8, 99 a product id column. Any other value
        /// leaves the product unidentified, so the row is then handled as not found.
        /// </summary>
        public int m_nRodzajSynchronizacji;
        /// <summary>
        /// Builds m_Pola, mapping each field key to the label shown for it, and resets the
        /// contractor flag. The keys are the exact strings Zapisz and the other methods look up in
        /// m_Wartosci and m_Schemat, so changing one here breaks its lookups elsewhere.
        /// </summary>
        protected override void InitPola()
        {
            m_bWstawiajKontrahenta = false;
            m_Pola = new System.Collections.Hashtable();
            m_Pola.Add("tw_DostSymbol", "Symbol u dostawcy");
            m_Pola.Add("tw_Symbol", "Symbol");
            m_Pola.Add("tw_EAN", "Kod kreskowy");
            
            m_Pola.Add("Grupa towaru", "Grupa towaru");
            m_Pola.Add("tw_Uwagi_Aktualizowane", "Uwagi towaru - dopisywanie informacji");
            m_Pola.Add("Cena kartotekowa towaru", "Cena kartotekowa towaru");

            m_Pola.Add("JM", "JM");
            m_Pola.Add("Ilość", "Ilość");
            m_Pola.Add("Cena netto przed rabatem", "Cena netto przed rabatem");
            m_Pola.Add("Cena brutto przed rabatem", "Cena brutto przed rabatem");
            m_Pola.Add("Cena netto przed rabatem (podzielona przez 100)", "Cena netto przed rabatem (podzielona przez 100)");
            m_Pola.Add("Cena brutto przed rabatem (podzielona przez 100)", "Cena brutto przed rabatem (podzielona przez 100)");
            m_Pola.Add("Lp_Pozycji", "Lp pozycji");
            m_Pola.Add("Rabat (%)", "Rabat (%)");
            m_Pola.Add("Opis", "Opis pozycji na dokumencie");
            m_Pola.Add("Kod dostawy", "Kod dostawy");
            m_Pola.Add("Termin ważności", "Termin ważności");
            m_Pola.Add("Nazwa", "Nazwa");
            m_Pola.Add("Nr dokumentu", "Nr dokumentu");
            m_Pola.Add("Uwagi dokumentu", "Uwagi dokumentu");
            m_Pola.Add("Nr dokumentu (liczbowo)", "Nr dokumentu (liczbowo)");
            m_Pola.Add("Symbol stawki VAT", "Symbol stawki VAT");
            m_Pola.Add("kh_Symbol", "Kontrahent - symbol");
            m_Pola.Add("kh_NazwaPelna", "Kontrahent - nazwa pełna");
            m_Pola.Add("kh_Nazwa", "Kontrahent - nazwa skrócona");
            m_Pola.Add("kh_Adres", "Kontrahent - adres");
            m_Pola.Add("kh_Miejscowosc", "Kontrahent - miejscowość");
            m_Pola.Add("kh_Kod", "Kontrahent - kod pocztowy");
            m_Pola.Add("kh_NIP", "Kontrahent - NIP");
            m_Pola.Add("Kategoria", "Kategoria");

            m_Pola.Add("DataWyst", "Data wystawienia");
            m_Pola.Add("DataMag", "Data magazynowa");
            m_Pola.Add("DataZakDost", "Data zakończenia dostawy");
            m_Pola.Add("DataOtrzym", "Data otrzymania");
            m_Pola.Add("Termin płatności", "Termin płatności");
            m_Pola.Add("Procent zapłaty gotówką", "Procent zapłaty gotówką");
            m_Pola.Add("Procent zapłaty przelewem", "Procent zapłaty przelewem");
            m_Pola.Add("Procent zapłaty kartą", "Procent zapłaty kartą");
            m_Pola.Add("Procent zapłaty ratalny", "Procent zapłaty ratalny");
            m_Pola.Add("Procent zapłaty kredyt kupiecki", "Procent zapłaty kredyt kupiecki");
            m_Pola.Add("Rodzaj transakcji VAT", "Rodzaj transakcji VAT");
            m_Pola.Add("Waluta - symbol", "Waluta - symbol");
            m_Pola.Add("Waluta - kurs", "Waluta - kurs");
            // Own product fields are offered only when the first row of tw_Parametr gives them a
            // non-empty name; e.g. if only twp_Nazwa2 is filled, just tw_Pole2 is added, labelled
            // with that name.
            DataTable dt = Sql.TableFromQuery("SELECT twp_Nazwa1,twp_Nazwa2,twp_Nazwa3,twp_Nazwa4,twp_Nazwa5,twp_Nazwa6,twp_Nazwa7,twp_Nazwa8 from tw_Parametr", _sqlConn);
            for (int i = 1; i <= 8; i++)
            {
                if (dt.Rows[0]["twp_Nazwa" + i.ToString()].ToString().Length > 0)
                {
                    m_Pola.Add("tw_Pole" + i.ToString(), "Pole własne " + dt.Rows[0]["twp_Nazwa" + i.ToString()].ToString());
                }
            }
        }

        /// <summary>
        /// After the base schema is loaded, reads the product identification mode for schema nId. A
        /// NULL tps_Pole becomes 1 in SQL, and a missing row or null result also gives 1, so symbol
        /// matching is the default.
        /// </summary>
        public override void  WczytajSchemat(int nId)
        {
            base.WczytajSchemat(nId);
            object oValue = Sql.GetValueFromQuery("SELECT IsNull(tps_Pole,1) FROM quadanix_SchematyImportuObiektow_PoleSync WHERE tps_IdSchematuPS = " + nId.ToString(), _sqlConn);
            if(oValue != null && oValue != DBNull.Value)
            {
                // Unboxed as int, so the column must come back as a 32-bit integer; any other type
                // throws out of this method.
                m_nRodzajSynchronizacji = (int)oValue;
            }
            else
            {
                m_nRodzajSynchronizacji = 1;
            }
        }

        /// <summary>
        /// Returns the column index mapped for the first date field present, in the order issue
        /// date, warehouse date, delivery end date, receipt date. Gives -1 when none is mapped or
        /// the stored value is not a boxed int.
        /// </summary>
        public int SynchronizacjaWieluDokumentowPoDatach()
        {
            try
            {
                if (m_Schemat.ContainsKey("DataWyst"))
                {
                    return (int)m_Schemat["DataWyst"];
                }
                if (m_Schemat.ContainsKey("DataMag"))
                {
                    return (int)m_Schemat["DataMag"];
                }
                if (m_Schemat.ContainsKey("DataZakDost"))
                {
                    return (int)m_Schemat["DataZakDost"];
                }
                if (m_Schemat.ContainsKey("DataOtrzym"))
                {
                    return (int)m_Schemat["DataOtrzym"];
                }
            }
            catch (Exception)
            {
            }
            return -1;
        }

        /// <summary>
        /// Column index mapped for the text document number, or -1. As in the other one-key getters
        /// below, a stored value that is not a boxed int makes the cast throw and the catch returns
        /// -1.
        /// </summary>
        public int SynchronizacjaNumerTekstowo()
        {
            try
            {
                if (m_Schemat.ContainsKey("Nr dokumentu"))
                {
                    return (int)m_Schemat["Nr dokumentu"];
                }
            }
            catch (Exception)
            {
            }
            return -1;
        }

        /// <summary>
        /// Same lookup for the numeric document number key.
        /// </summary>
        public int SynchronizacjaNumer()
        {
            try
            {
                if (m_Schemat.ContainsKey("Nr dokumentu (liczbowo)"))
                {
                    return (int)m_Schemat["Nr dokumentu (liczbowo)"];
                }
            }
            catch (Exception)
            {
            }
            return -1;
        }

        /// <summary>
        /// Same lookup for the position ordinal key.
        /// </summary>
        public int SynchronizacjaLpPoz()
        {
            try
            {
                if (m_Schemat.ContainsKey("Lp_Pozycji"))
                {
                    return (int)m_Schemat["Lp_Pozycji"];
                }
            }
            catch (Exception)
            {
            }
            return -1;
        }

        /// <summary>
        /// Same lookup for the contractor category key.
        /// </summary>
        public int SynchronizacjaKategoria()
        {
            try
            {
                if (m_Schemat.ContainsKey("Kategoria"))
                {
                    return (int)m_Schemat["Kategoria"];
                }
            }
            catch (Exception)
            {
            }
            return -1;
        }

        /// <summary>
        /// Same lookup for the VAT transaction kind key.
        /// </summary>
        public int SynchronizacjaTranskacjaVAT()
        {
            try
            {
                if (m_Schemat.ContainsKey("Rodzaj transakcji VAT"))
                {
                    return (int)m_Schemat["Rodzaj transakcji VAT"];
                }
            }
            catch (Exception)
            {
            }
            return -1;
        }

        /// <summary>
        /// Same lookup for the currency symbol key.
        /// </summary>
        public int WalutaSymbol()
        {
            try
            {
                if (m_Schemat.ContainsKey("Waluta - symbol"))
                {
                    return (int)m_Schemat["Waluta - symbol"];
                }
            }
            catch (Exception)
            {
            }
            return -1;
        }

        /// <summary>
        /// Same lookup for the exchange rate key.
        /// </summary>
        public int WalutaKurs()
        {
            try
            {
                if (m_Schemat.ContainsKey("Waluta - kurs"))
                {
                    return (int)m_Schemat["Waluta - kurs"];
                }
            }
            catch (Exception)
            {
            }
            return -1;
        }

        /// <summary>
        /// Returns the column mapped for the document number, preferring the text form over the
        /// numeric one. In either case it arms m_bWstawiajKontrahenta so later Zapisz calls attach
        /// a contractor. When neither is mapped it returns -1 and leaves the flag as it was.
        /// </summary>
        public int SynchronizacjaZWielomaDok()
        {
            try
            {
                if (m_Schemat.ContainsKey("Nr dokumentu"))
                {
                    m_bWstawiajKontrahenta = true;
                    return (int)m_Schemat["Nr dokumentu"];
                }
                if (m_Schemat.ContainsKey("Nr dokumentu (liczbowo)"))
                {
                    m_bWstawiajKontrahenta = true;
                    return (int)m_Schemat["Nr dokumentu (liczbowo)"];
                }
                return -1;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// Picks the contractor key the schema maps, in the order NIP, symbol, full name, short
        /// name. It writes a label for that key into strSyncPo, arms m_bWstawiajKontrahenta and
        /// returns the column index. With no contractor column it returns -1 and leaves strSyncPo
        /// untouched.
        /// </summary>
        public int SynchronizacjaZKontrahentami(ref String strSyncPo)
        {
            try
            {
                if (m_Schemat.ContainsKey("kh_NIP"))
                {
                    m_bWstawiajKontrahenta = true;
                    strSyncPo = "NIP";
                    return (int)m_Schemat["kh_NIP"];
                }
                else if (m_Schemat.ContainsKey("kh_Symbol"))
                {
                    strSyncPo = "Symbol";
                    m_bWstawiajKontrahenta = true;
                    return (int)m_Schemat["kh_Symbol"];
                }
                else if (m_Schemat.ContainsKey("kh_NazwaPelna"))
                {
                    strSyncPo = "NazwaPelna";
                    m_bWstawiajKontrahenta = true;
                    return (int)m_Schemat["kh_NazwaPelna"];
                }
                else if (m_Schemat.ContainsKey("kh_Nazwa"))
                {
                    strSyncPo = "Nazwa";
                    m_bWstawiajKontrahenta = true;
                    return (int)m_Schemat["kh_Nazwa"];
                }
                return -1;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// Zapisuje pozycję dokumentu
        /// </summary>
        /// <returns>Zwraca kod wyniku zapisu pozycji</returns>
        public override int Zapisz(int nNrWiersza)
        {
            // Results used here: 1 when the row is handled or nothing needed doing, 2 when an
            // exception reaches the outer catch or handling mode 3 logs a missing product, 3 for
            // an ambiguous or missing product, 4 for a blocked product that is not reactivated or
            // for too little stock.
            try
            {
                // Contractor and document dates are attached before the first position, from the
                // same row's values; WstawKontrahentaNaDokument does nothing once the document
                // already has a contractor.
                if (m_bWstawiajKontrahenta)
                {
                    WstawKontrahentaNaDokument();
                }


                InsERT.Subiekt oSferaObject = (InsERT.Subiekt)m_oSferaObject;
                object objSymbol = m_Wartosci["tw_Symbol"];

                // A symbol column that is present but empty only prints the row number to the
                // console; processing carries on.
                if (objSymbol != null && objSymbol.ToString() == "")
                {
                    System.Console.WriteLine(nNrWiersza.ToString());
                }

                object objEAN = m_Wartosci["tw_EAN"];
                object objIdTowaru = m_Wartosci["tw_Id"];
                object objSymbolDostawcy = m_Wartosci["tw_DostSymbol"];
                object oIdTowaru = null;
                // Filled only by the own-field lookups in modes 4 to 11, through the ref argument;
                // a value above 1 rejects the row as ambiguous.
                Int32 nCalkowiteRozneOd1 = 0;


                // Identyfikacja towaru
                String strPolaKojarzenia = "";
                String strWartosci = "";
                // Each case records the field label and value for error messages and sets
                // oIdTowaru when the key has a value. A missing value leaves oIdTowaru null and
                // puts a placeholder text into strWartosci.
                switch (m_nRodzajSynchronizacji)
                {
                    case 99:
                        strPolaKojarzenia = "TwId";
                        if (objIdTowaru != null)
                        {
                            // Mode 99 takes the id straight from the row without a database check.
                            // The value must be a boxed Int32; otherwise the cast throws and the
                            // outer catch returns 2.
                            oIdTowaru = (Int32)objIdTowaru;
                            strWartosci = oIdTowaru.ToString();
                        }
                        else
                        {
                            strWartosci = "NULL (brak danych)";
                        }
                        break;
                    case 1:
                        strPolaKojarzenia = "Symbol";
                        if (objSymbol != null)
                        {
                            oIdTowaru = Sql.IdTowaruFromSymbol(objSymbol.ToString(), _sqlConn);
                            strWartosci = objSymbol.ToString();
                        }
                        else
                        {
                            strWartosci = "NULL (brak danych)";
                        }
                        break;
                    case 3:
                        strPolaKojarzenia = "Symbol u dostawcy";
                        if (objSymbolDostawcy != null)
                        {
                            oIdTowaru = Sql.IdTowaruFromDostSymbol(objSymbolDostawcy.ToString(), _sqlConn);
                            strWartosci = objSymbolDostawcy.ToString();
                        }
                        else
                        {
                            strWartosci = "NULL (brak danych)";
                        }
                        break;
                    case 2:
                        strPolaKojarzenia = "Kod kreskowy";
                        if (objEAN != null)
                        {
                            oIdTowaru = Sql.IdTowaruFromKK(objEAN.ToString(), _sqlConn);
                            strWartosci = objEAN.ToString();
                        }
                        else
                        {
                            strWartosci = "NULL (brak danych)";
                        }
                        break;
                    case 4:
                        strPolaKojarzenia = "Pole własne 1";
                        object objW1 = m_Wartosci["tw_Pole1"];
                        if (objW1 != null)
                        {
                            strWartosci = objW1.ToString();
                            // Own-field values are matched exactly, with single quotes doubled so
                            // a value such as 12'A stays one SQL string literal.
                            oIdTowaru = Sql.GetValueFromQueryEx("SELECT tw_Id from tw__Towar where tw_Pole1 = '" + objW1.ToString().Replace("'", "''") + "'", _sqlConn, ref nCalkowiteRozneOd1);
                        }
                        else
                        {
                            strWartosci = "NULL (brak danych)";
                        }
                        break;
                    case 5:
                        strPolaKojarzenia = "Pole własne 2";
                        object objW2 = m_Wartosci["tw_Pole2"];
                        if (objW2 != null)
                        {
                            oIdTowaru = Sql.GetValueFromQueryEx("SELECT tw_Id from tw__Towar where tw_Pole2 = '" + objW2.ToString().Replace("'", "''") + "'", _sqlConn, ref nCalkowiteRozneOd1);
                            strWartosci = objW2.ToString();
                        }
                        else
                        {
                            strWartosci = "NULL (brak danych)";
                        }
                        break;
                    case 6:
                        strPolaKojarzenia = "Pole własne 3";
                        object objW3 = m_Wartosci["tw_Pole3"];
                        if (objW3 != null)
                        {
                            oIdTowaru = Sql.GetValueFromQueryEx("SELECT tw_Id from tw__Towar where tw_Pole3 = '" + objW3.ToString().Replace("'", "''") + "'", _sqlConn, ref nCalkowiteRozneOd1);
                            strWartosci = objW3.ToString();
                        }
                        else
                        {
                            strWartosci = "NULL (brak danych)";
                        }
                        break;
                    case 7:
                        strPolaKojarzenia = "Pole własne 4";
                        object objW4 = m_Wartosci["tw_Pole4"];
                        if (objW4 != null)
                        {
                            oIdTowaru = Sql.GetValueFromQueryEx("SELECT tw_Id from tw__Towar where tw_Pole4 = '" + objW4.ToString().Replace("'", "''") + "'", _sqlConn, ref nCalkowiteRozneOd1);
                            strWartosci = objW4.ToString();
                        }
                        else
                        {
                            strWartosci = "NULL (brak danych)";
                        }
                        break;
                    case 8:
                        strPolaKojarzenia = "Pole własne 5";
                        object objW5 = m_Wartosci["tw_Pole5"];
                        if (objW5 != null)
                        {
                            oIdTowaru = Sql.GetValueFromQueryEx("SELECT tw_Id from tw__Towar where tw_Pole5 = '" + objW5.ToString().Replace("'", "''") + "'", _sqlConn, ref nCalkowiteRozneOd1);
                            strWartosci = objW5.ToString();
                        }
                        else
                        {
                            strWartosci = "NULL (brak danych)";
                        }
                        break;
                    case 9:
                        strPolaKojarzenia = "Pole własne 6";
                        object objW6 = m_Wartosci["tw_Pole6"];
                        if (objW6 != null)
                        {
                            oIdTowaru = Sql.GetValueFromQueryEx("SELECT tw_Id from tw__Towar where tw_Pole6 = '" + objW6.ToString().Replace("'", "''") + "'", _sqlConn, ref nCalkowiteRozneOd1);
                            strWartosci = objW6.ToString();
                        }
                        else
                        {
                            strWartosci = "NULL (brak danych)";
                        }
                        break;
                    case 10:
                        strPolaKojarzenia = "Pole własne 7";
                        object objW7 = m_Wartosci["tw_Pole7"];
                        if (objW7 != null)
                        {
                            oIdTowaru = Sql.GetValueFromQueryEx("SELECT tw_Id from tw__Towar where tw_Pole7 = '" + objW7.ToString().Replace("'", "''") + "'", _sqlConn, ref nCalkowiteRozneOd1);
                            strWartosci = objW7.ToString();
                        }
                        else
                        {
                            strWartosci = "NULL (brak danych)";
                        }
                        break;
                    case 11:
                        strPolaKojarzenia = "Pole własne 8";
                        object objW8 = m_Wartosci["tw_Pole8"];
                        if (objW8 != null)
                        {
                            oIdTowaru = Sql.GetValueFromQueryEx("SELECT tw_Id from tw__Towar where tw_Pole8 = '" + objW8.ToString().Replace("'", "''") + "'", _sqlConn, ref nCalkowiteRozneOd1);
                            strWartosci = objW8.ToString();
                        }
                        else
                        {
                            strWartosci = "NULL (brak danych)";
                        }
                        break;
                }
                // Checked before the missing-product test, so two or more products sharing an
                // own-field value stop the row with 3 even when product creation is enabled.
                if (nCalkowiteRozneOd1 > 1)
                {
                    m_Bledy.AddError("Pozycja towaru na dok.", strPolaKojarzenia, strWartosci, "znaleziono więc towarów odpowiadających podanemu identyfikatorowi");
                    return 3;
                }

                // With no product and with creation and one-off services both off, the row ends
                // here with 3 and is recorded in m_Bledy.
                if (oIdTowaru == null && m_bDodawajTowary == false && m_bDodawajJakoUslJedn == false)
                {
                    m_Bledy.AddError("Pozycja towaru na dok.", strPolaKojarzenia, strWartosci, "nie znaleziono towaru");
                    return 3;
                }

                // A missing or unreadable quantity stays 0. The dot is replaced by a comma, so the
                // parse assumes the current culture reads a comma as the decimal separator; e.g.
                // "2.5" becomes "2,5" and reads as 2.5.
                decimal nIlosc = 0;

                if (m_Wartosci["Ilość"] != null)
                    decimal.TryParse(m_Wartosci["Ilość"].ToString().Replace(".", ","), out nIlosc);

                if (m_bDodawajTowary && oIdTowaru == null)
                {
                    // Creation needs a positive quantity unless the target is an inventory
                    // document.
                    if (nIlosc > 0 || m_IwDokument != null)
                    {
                        try
                        {
                            String strSymbol = "";
                            String strSymbolDostawcy = "";
                            String strOpis = "";
                            String strEAN = "";
                            if (m_Wartosci["tw_EAN"] != null)
                            {
                                strEAN = m_Wartosci["tw_EAN"].ToString();
                            }
                            if (m_Wartosci["Nazwa"] != null)
                            {
                                strOpis = m_Wartosci["Nazwa"].ToString();
                            }
                            if (m_Wartosci["tw_DostSymbol"] != null)
                            {
                                strSymbolDostawcy = m_Wartosci["tw_DostSymbol"].ToString();
                            }
                            if (m_Wartosci["tw_Symbol"] != null)
                            {
                                strSymbol = m_Wartosci["tw_Symbol"].ToString();
                            }
                            // With no symbol in the row, the barcode text becomes the symbol of
                            // the new record.
                            if (strSymbol == null || strSymbol.Length == 0)
                            {
                                if (m_Wartosci["tw_EAN"] != null)
                                {
                                    strSymbol = m_Wartosci["tw_EAN"].ToString();
                                }
                            }


                            InsERT.Towar oTowar = null;
                            // m_bDodawajUslugi picks a service record instead of a product record;
                            // everything set below applies to either.
                            if (m_bDodawajUslugi)
                                oTowar = (InsERT.Towar)oSferaObject.TowaryManager.DodajUsluge();
                            else
                                oTowar = (InsERT.Towar)oSferaObject.TowaryManager.DodajTowar();

                            // Own fields 1 to 8 are copied only when the row has a value for them;
                            // others keep the record's defaults.
                            for (int i = 1; i <= 8; i++)
                            {
                                object obj = m_Wartosci["tw_Pole" + i.ToString()];
                                if (obj != null)
                                {
                                    switch (i)
                                    {
                                        case 1:
                                            oTowar.Pole1 = obj;
                                            break;
                                        case 2:
                                            oTowar.Pole2 = obj;
                                            break;
                                        case 3:
                                            oTowar.Pole3 = obj;
                                            break;
                                        case 4:
                                            oTowar.Pole4 = obj;
                                            break;
                                        case 5:
                                            oTowar.Pole5 = obj;
                                            break;
                                        case 6:
                                            oTowar.Pole6 = obj;
                                            break;
                                        case 7:
                                            oTowar.Pole7 = obj;
                                            break;
                                        case 8:
                                            oTowar.Pole8 = obj;
                                            break;
                                    }
                                }
                            }

                            // The VAT symbol is looked up in sl_StawkaVAT and, when found, used
                            // for both the sale and the purchase rate; an unknown symbol leaves
                            // both as they were.
                            if (m_Wartosci["Symbol stawki VAT"] != null)
                            {
                                object objSymbolStVAT = m_Wartosci["Symbol stawki VAT"].ToString();
                                object oStSsprzedazyVAT = Sql.GetValueFromQuery("SELECT vat_Id from sl_StawkaVAT where vat_Symbol = '" + objSymbolStVAT.ToString().Replace("'", "''") + "' ", _sqlConn);
                                if (oStSsprzedazyVAT != null)
                                {
                                    oTowar.SprzedazVatId = oStSsprzedazyVAT;
                                    oTowar.ZakupVatId = oStSsprzedazyVAT;
                                }
                            }

                            oTowar.Symbol = Utlis.SkrocString(strSymbol, 20);
                            if (strSymbolDostawcy != "")
                            {
                                oTowar.SymbolUDostawcy = Utlis.SkrocString(strSymbolDostawcy, 20);
                            }


                            // Each run of non-ASCII characters collapses into one question mark,
                            // e.g. "żółw" becomes "?w", before the length checks below count
                            // characters.
                            strOpis = System.Text.RegularExpressions.Regex.Replace(strOpis, @"[^\u0000-\u007F]+", "?");

                            // Names over 50 characters give Nazwa a shortened form and Opis the
                            // text up to 255; a shorter name is used as is, and an empty one falls
                            // back to the symbol.
                            if (strOpis.Length > 50)
                            {
                                oTowar.Nazwa = Utlis.SkrocString(strOpis, 50);
                                oTowar.Opis = Utlis.SkrocString(strOpis, 255);
                            }
                            else if (strOpis != "")
                            {
                                oTowar.Nazwa = strOpis;
                            }
                            else
                            {
                                oTowar.Nazwa = strSymbol;
                            }
                            // Same dot-to-comma conversion as the quantity; text that does not
                            // parse sets the catalogue price to 0.
                            if (m_Wartosci["Cena kartotekowa towaru"] != null)
                            {
                                decimal nCenaKartotekowa = 0;
                                String strCena = m_Wartosci["Cena kartotekowa towaru"].ToString();
                                decimal.TryParse(strCena.Replace(".", ","), out nCenaKartotekowa);
                                oTowar.CenaKartotekowa = nCenaKartotekowa;
                            }

                            // The group is found by exact name. A missing one is inserted with a
                            // new id from Sql.GetIdentyfikator, except when the name is empty,
                            // which leaves the group unset.
                            if (m_Wartosci["Grupa towaru"] != null)
                            {
                                object objGrupaTowarId = Sql.GetValueFromQuery("SELECT grt_Id from sl_GrupaTw where grt_Nazwa = '" + m_Wartosci["Grupa towaru"].ToString().Replace("'", "''") + "'", _sqlConn);
                                if (objGrupaTowarId == null)
                                {
                                    if (m_Wartosci["Grupa towaru"].ToString() != "")
                                    {
                                        objGrupaTowarId = Sql.GetIdentyfikator("sl_GrupaTw", _sqlConn);
                                        Sql.ExecuteCommand("INSERT INTO sl_GrupaTw values (" + objGrupaTowarId.ToString() + ",'" + m_Wartosci["Grupa towaru"].ToString().Replace("'", "''")  + "',NULL)", _sqlConn);
                                    }
                                }
                                if (objGrupaTowarId != null)
                                {
                                    oTowar.GrupaId = objGrupaTowarId;
                                }

                            }
                            // The identifier is read after Zapisz and before Zamknij, because it
                            // is needed for the barcode update and for the position below.
                            oTowar.Zapisz();
                            oIdTowaru = oTowar.Identyfikator;
                            oTowar.Zamknij();

                            // The barcode is written by a direct UPDATE of tw_PodstKodKresk once
                            // the record is saved and closed.
                            if (strEAN != "" && oIdTowaru != null)
                                Sql.ExecuteCommand("UPDATE tw__Towar set tw_PodstKodKresk = '" + strEAN.Replace("'", "''") + "' where tw_Id = " + oIdTowaru.ToString(), _sqlConn);
                        }
                        catch (Exception e)
                        {
                            // A failure while creating is only printed; oIdTowaru may then still
                            // be null, and the row continues to the checks below.
                            System.Console.WriteLine(e.Message.ToString());
                        }
                    }
                }

                // A position is made when a product id exists or one-off services are enabled, and
                // the quantity is positive or the target is an inventory document. Other rows go
                // to the handling modes in the else branch.
                if ((m_bDodawajJakoUslJedn == true || oIdTowaru != null) && (nIlosc > 0 || m_IwDokument != null))
                {
                    if (oIdTowaru != null)
                    {
                        // tw_Zablokowany true marks the product as inactive. With
                        // m_nObslugaNieaktywnego 2 it is switched back to active and logged to
                        // TowaryAktywowane.txt; any other setting logs the row to BledyImportu.txt
                        // and returns 4.
                        object objTowarAktywny = Sql.GetValueFromQuery("SELECT tw_Zablokowany from tw__Towar where tw_Id = " + oIdTowaru.ToString(), _sqlConn);
                        if ((bool)objTowarAktywny)
                        {
                            InsERT.Towar oTowar = (InsERT.Towar)oSferaObject.TowaryManager.Wczytaj(oIdTowaru);
                            if (m_nObslugaNieaktywnego == 2)
                            {
                                BriralorLog.getInstance().SimpleWriteToLogAppend("Wiersz nr:" + nNrWiersza.ToString() + "  towar aktywowany: " + oTowar.Symbol.ToString(), "TowaryAktywowane.txt", BriralorLog.LOG_ERROR, true);
                                oTowar.Aktywny = true;
                                oTowar.Zapisz();
                                oTowar.Zamknij();
                            }
                            else
                            {
                                BriralorLog.getInstance().SimpleWriteToLogAppend("Wiersz nr:" + nNrWiersza.ToString() + " pominięty towar : " + oTowar.Symbol.ToString() + " nieaktywny", "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                oTowar.Zamknij();
                                return 4;
                            }
                        }
                    }

                    // Remark example: existing "A" and new "B" give "B,A"; if "B" already occurs
                    // in the remarks they stay as they are. The product is saved either way, and
                    // any error while building the text is swallowed.
                    if (m_bAktualizacjaTowaru == true && oIdTowaru != null)
                    {
                        InsERT.Towar oTowar = oSferaObject.TowaryManager.WczytajTowar(oIdTowaru);
                        if (m_Wartosci["tw_Uwagi_Aktualizowane"] != null)
                        {
                            try
                            {
                                String strUwagi = oTowar.Uwagi.ToString();
                                String strNowe = m_Wartosci["tw_Uwagi_Aktualizowane"].ToString();
                                if (strUwagi.IndexOf(strNowe) < 0)
                                {
                                    strUwagi = strNowe + "," + strUwagi;
                                }
                                oTowar.Uwagi = Utlis.SkrocString(strUwagi, 255);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        oTowar.Zapisz();
                        oTowar.Zamknij();
                    }

                    // Inventory documents take only the product and quantity; the stock check,
                    // prices and other position fields below do not apply to them.
                    if (m_IwDokument != null)
                    {
                        return ZapiszPozycjeIwc(oIdTowaru);
                    }
                    else
                    {
                        if (m_bPomijajNiedostepne && oIdTowaru != null)
                        {
                            // Available stock is the state minus reservations in the chosen
                            // warehouse; when there is no stock row the check is skipped and the
                            // full quantity is used.
                            Object nIlDostepna = Sql.GetValueFromQuery("SELECT st_Stan - st_StanRez from tw_stan where st_TowId = " + oIdTowaru.ToString() + " and st_MagId = " + m_nIdMagazynu.ToString(), _sqlConn);
                            if (nIlDostepna != null)
                            {

                                if (m_Wartosci["JM"] != null)
                                {
                                    String strJednostka = m_Wartosci["JM"].ToString();

                                    Object objDomJednMiary = Sql.GetValueFromQuery("SELECT tw_JednMiary from tw__Towar where tw_Id = " + oIdTowaru.ToString(), _sqlConn);

                                    // When the row's unit differs from the product's base unit,
                                    // the quantity is multiplied by that unit's factor before
                                    // comparing; e.g. 3 boxes with factor 12 compares 36 against
                                    // stock.
                                    if (objDomJednMiary.ToString() != strJednostka)
                                    {
                                        //trzeba przeliczyc
                                        Object objPrzelicznik = Sql.GetValueFromQuery("select jm_Przelicznik from tw_JednMiary where jm_IdTowar = " + oIdTowaru.ToString() + " and jm_IdJednMiary = '" + strJednostka.Replace("'", "''") + "' ", _sqlConn);
                                        if (objPrzelicznik != null)
                                        {
                                            nIlosc = nIlosc * (Decimal)objPrzelicznik;
                                        }
                                    }
                                }
                                
                                // Example: need 8, available 5. With m_bWstawIleSieDa the shortage
                                // is recorded and the quantity becomes 5; if the available amount
                                // is 0 or less the row returns 4. Without it the row is logged to
                                // BledyGenerowaniaDokumentu.txt, m_strDodatkowyKomunikat is set
                                // and it returns 4.
                                if (nIlosc > (Decimal)nIlDostepna)
                                {
                                    if (m_bWstawIleSieDa)
                                    {
                                        m_Bledy.AddError("Pozycja towaru na dok.", strPolaKojarzenia, strWartosci, " ilość potrzebna: " + nIlosc + " ilość dostępna: " + nIlDostepna.ToString());
                                        nIlosc = (Decimal)nIlDostepna;
                                        if (nIlosc <= 0)
                                        {
                                            return 4;
                                        }
                                    }
                                    else
                                    {
                                        m_Bledy.AddError("Pozycja towaru na dok.", strPolaKojarzenia, strWartosci, " ilość potrzebna: " + nIlosc + " ilość dostępna: " + nIlDostepna.ToString());
                                        Object objTowarSym = Sql.GetValueFromQuery("SELECT tw_Symbol from tw__Towar where tw_Id = " + oIdTowaru.ToString(), _sqlConn);
                                        BriralorLog.getInstance().SimpleWriteToLogAppend("Nie dodano towaru: " + objTowarSym + " , za mała ilość , dostępne: " + nIlDostepna.ToString() + " potrzebne: " + nIlosc.ToString(), "BledyGenerowaniaDokumentu.txt", BriralorLog.LOG_ERROR, true);
                                        m_strDodatkowyKomunikat = "\r\nPodczas importu wystąpiły problemy. Szczegóły w pliku BledyGenerowaniaDokumentu.txt";
                                        return 4;
                                    }
                                }
                            }
                        }
                        InsERT.SuPozycja oPozycja = null;
                        // With no product id this point is reached only in one-off-service mode;
                        // the service is named after the symbol column, else the barcode, as in
                        // handling mode 2.
                        if (oIdTowaru != null)
                            oPozycja = (InsERT.SuPozycja)m_Dokument.Pozycje.Dodaj(oIdTowaru);
                        else
                        {
                            oPozycja = (InsERT.SuPozycja)m_Dokument.Pozycje.DodajUslugeJednorazowa();
                            oPozycja.UslJednNazwa = (m_Wartosci["tw_Symbol"] ?? m_Wartosci["tw_EAN"] ?? "(brak danych dotyczących symbolu towaru)").ToString();
                        }
                        

                        // Jm and IloscJm are set only when the row has those columns; the quantity
                        // here is nIlosc after any change made by the stock check.
                        if (m_Wartosci["JM"] != null)
                        {
                            oPozycja.Jm = m_Wartosci["JM"].ToString();
                        }
                        if (m_Wartosci["Ilość"] != null)
                        {
                            oPozycja.IloscJm = nIlosc;
                        }
                        // Unlike product creation, the VAT id found here is applied only to this
                        // position.
                        if (m_Wartosci["Symbol stawki VAT"] != null)
                        {
                            object objSymbolStVAT = m_Wartosci["Symbol stawki VAT"].ToString();
                            object oStSsprzedazyVAT = Sql.GetValueFromQuery("SELECT vat_Id from sl_StawkaVAT where vat_Symbol = '" + objSymbolStVAT.ToString().Replace("'", "''") + "' ", _sqlConn);
                            if (oStSsprzedazyVAT != null)
                                oPozycja.VatId = oStSsprzedazyVAT;
                        }
                        // "PLN" and "zł" are removed and the dot turned into a comma, e.g. "12.50
                        // zł" becomes 12,50. A bad net price is only printed to the console, while
                        // a bad gross price throws into the outer catch and the row returns 2.
                        if (m_Wartosci["Cena netto przed rabatem"] != null)
                        {
                            try
                            {
                                oPozycja.CenaNettoPrzedRabatem = decimal.Parse(m_Wartosci["Cena netto przed rabatem"].ToString().Replace(".", ",").Replace("PLN", "").Replace("zł", "").Trim());
                            }
                            catch (Exception e)
                            {
                                System.Console.WriteLine(e.Message.ToString());
                            }
                        }

                        if (m_Wartosci["Cena brutto przed rabatem"] != null)
                        {
                            oPozycja.CenaBruttoPrzedRabatem = decimal.Parse(m_Wartosci["Cena brutto przed rabatem"].ToString().Replace(".", ",").Replace("PLN", "").Replace("zł", "").Trim());
                        }

                        // These variants read whole hundredths, e.g. "1250" gives 12.50. Being set
                        // after the plain prices, they overwrite them when both columns are
                        // mapped.
                        if (m_Wartosci["Cena netto przed rabatem (podzielona przez 100)"] != null)
                        {
                            try
                            {
                            oPozycja.CenaNettoPrzedRabatem = decimal.Parse(m_Wartosci["Cena netto przed rabatem (podzielona przez 100)"].ToString().Replace(".", ",").Replace("PLN", "").Replace("zł", "").Trim()) /100;
                            }
                            catch (Exception e)
                            {
                                System.Console.WriteLine(e.Message.ToString());
                            }
                        }

                        if (m_Wartosci["Cena brutto przed rabatem (podzielona przez 100)"] != null)
                        {
                            oPozycja.CenaBruttoPrzedRabatem = decimal.Parse(m_Wartosci["Cena brutto przed rabatem (podzielona przez 100)"].ToString().Replace(".", ",").Replace("PLN", "").Replace("zł", "").Trim()) / 100;
                        }

                        // A percent sign is dropped, so "15%" gives 15. Null, DBNull or empty text
                        // sets no discount; text that still does not parse sets 0.
                        if (m_Wartosci["Rabat (%)"] != null && m_Wartosci["Rabat (%)"] != DBNull.Value && m_Wartosci["Rabat (%)"].ToString().Length > 0)
                        {
                            Decimal nRabat = 0;
                            Decimal.TryParse(m_Wartosci["Rabat (%)"].ToString().Replace(".", ",").Replace("%", ""), out nRabat);
                            oPozycja.RabatProcent = nRabat;
                        }

                        if (m_Wartosci["Opis"] != null)
                        {
                            oPozycja.Opis = m_Wartosci["Opis"].ToString();
                        }

                        // If the delivery code cannot be set directly, the available deliveries
                        // are searched for one with the same code, and the position's quantity is
                        // allocated from the first that accepts it; allocation errors go to
                        // Errors.txt and the search continues.
                        if(m_Wartosci["Kod dostawy"] != null)
                        {
                            try
                            {
                                oPozycja.KodDostawy = m_Wartosci["Kod dostawy"].ToString();
                            }
                            catch (Exception)
                            {
                                System.Console.WriteLine(oPozycja.TowarId.ToString());
                                InsERT.SuDostawy oDostawy = oPozycja.PodajDostepneDostawy();
                                bool bDysponowano = false;
                                foreach (InsERT.SuDostawa oDostawa in oDostawy.Dostawy)
                                {
                                    if (bDysponowano == false && oDostawa.KodDostawy.ToString() == m_Wartosci["Kod dostawy"].ToString())
                                    {
                                        try
                                        {
                                            oPozycja.Dysponuj(oDostawa.DostawaId, oPozycja.Ilosc); 
                                            bDysponowano = true;
                                        }
                                        catch (Exception e)
                                        {
                                            BriralorLog.getInstance().SimpleWriteToLogAppend("Błąd przy dysponowaniu towaru: " + e.Message.ToString(), "Errors.txt", BriralorLog.LOG_ERROR, true);
                                        }
                                    }
                                }
                            }
                        }

                        // The expiry date is set only when Utlis.DateTimeFromString reports
                        // success; otherwise the position keeps its own.
                        if (m_Wartosci["Termin ważności"] != null)
                        {
                            String strTermin = m_Wartosci["Termin ważności"].ToString();
                            DateTime dt = System.DateTime.Today;
                            if (Utlis.DateTimeFromString(strTermin, ref dt))
                            {
                                oPozycja.Termin = dt;
                            }
                        }
                        
                        // These document-level values are written again for every row, so the last
                        // row carrying them decides; a number the document rejects is ignored.
                        if (m_Wartosci["Nr dokumentu"] != null)
                        {
                            m_Dokument.NumerOryginalny = m_Wartosci["Nr dokumentu"].ToString();
                        }

                        if (m_Wartosci["Nr dokumentu (liczbowo)"] != null)
                        {
                            try
                            {
                                m_Dokument.Numer = m_Wartosci["Nr dokumentu (liczbowo)"];
                            }
                            catch (Exception)
                            {
                            }
                        }                        
                    }
                }
                else
                {
                    // Rows that got no position end here. Mode 2 adds a one-off service named
                    // after the symbol or barcode when the quantity is positive. Mode 3 logs the
                    // missing product and returns 2, mode 1 logs it and returns 3. Rows with
                    // neither symbol nor barcode, or in another mode, return 1 with no position.
                    if(m_nObslugaBledu == 2)
                    {
                        if ((objSymbol != null && objSymbol.ToString() != "") || (objEAN != null && objEAN.ToString() != ""))
                        {
                            if(nIlosc > 0)
                            {
                                InsERT.SuPozycja oPozycja = (InsERT.SuPozycja)m_Dokument.Pozycje.DodajUslugeJednorazowa();
                                Object objStrNazwaOpis = objSymbol;
                                if (objStrNazwaOpis == null)
                                    objStrNazwaOpis = objEAN;
                                if (objStrNazwaOpis == null)
                                    objStrNazwaOpis = "(brak danych dotyczących symbolu towaru)";
                                oPozycja.UslJednNazwa = objStrNazwaOpis.ToString();
                                m_Dokument.Wyswietl(false);
                            }

                        }
                    }
                    if (m_nObslugaBledu == 3)
                    {
                        if ((objSymbol != null && objSymbol.ToString() != "") || (objEAN != null && objEAN.ToString() != ""))
                        {
                            String strNazwaTow = "";
                            if(objSymbol != null)
                            {
                                strNazwaTow += objSymbol.ToString();
                            }
                            if(objEAN != null)
                            {
                                strNazwaTow += " " + objEAN.ToString();
                            }
                            BriralorLog.getInstance().SimpleWriteToLogAppend("[Wstaw pozycję] - wystąpił błąd: nie znaleziono towaru o podanym symbolu (kodzie EAN) " + strNazwaTow, "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                            return 2;
                        }
                    }
                    if (m_nObslugaBledu == 1)
                    {
                        if ((objSymbol != null && objSymbol.ToString() != "") || (objEAN != null && objEAN.ToString() != ""))
                        {
                            String strNazwaTow = "";
                            if (objSymbol != null)
                            {
                                strNazwaTow += objSymbol.ToString();
                            }
                            if (objEAN != null)
                            {
                                strNazwaTow += " " + objEAN.ToString();
                            }
                            BriralorLog.getInstance().SimpleWriteToLogAppend("[Wstaw pozycję] - wystąpił błąd: nie znaleziono towaru o podanym symbolu (kodzie EAN) " + strNazwaTow, "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                            return 3;
                        }
                    }
                }
                return 1;
            }
            catch (Exception e)
            {
                // Any other exception in the row is logged to BledyImportu.txt and reported as 2.
                BriralorLog.getInstance().SimpleWriteToLogAppend("[Wstaw pozycję] - wystąpił błąd: " + e.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                return 2;
            }
        }

        /// <summary>
        /// Adds the product to the inventory document and sets its counted stock to the raw Ilość
        /// value from the row, not the parsed nIlosc; it returns 1.
        /// </summary>
        private Int32 ZapiszPozycjeIwc(object oIdTowaru)
        {
            InsERT.IWcPozycja oPozycja = (InsERT.IWcPozycja)m_IwDokument.Pozycje.Dodaj(oIdTowaru);
            oPozycja.StanFaktyczny = m_Wartosci["Ilość"];
            return 1;
        }        

        /// <summary>
        /// Odczytuje datę z tekstu
        /// </summary>
        /// <returns>Zwraca true, gdy udało się odczytać datę</returns>
        public bool PobierzDate(String strData, ref DateTime dataNew)
        {
            try
            {
                // Quotes are removed, and text longer than ten characters after trimming is cut to
                // its first ten, dropping a trailing time, before DateTime.Parse reads it in the
                // current culture. On success dataNew is set and true returned.
                strData = strData.Replace("\"", "");
                if (strData.Trim().Length > 10)
                {
                    strData = strData.Trim().Substring(0, 10);
                }
                dataNew = DateTime.Parse(strData);
                return true;
            }
            catch (Exception)
            {
                // Fallback for text with a space and dashes, read as day-month-year before the
                // space. The month is the text between the two dashes. Failure is logged and
                // returns false.
                if (strData.Length > 10 && strData.IndexOf(" ") > 0 && strData.IndexOf("-") > 0)
                {
                    strData = strData.Substring(0, strData.IndexOf(" "));
                    String dzien = "";
                    String miesiac = "";
                    String rok = "";
                    dzien = strData.Substring(0, strData.IndexOf("-"));
                    miesiac = strData.Substring(strData.IndexOf("-") + 1, strData.LastIndexOf("-") - strData.IndexOf("-") - 1);
                    rok = strData.Substring(strData.LastIndexOf("-") + 1);

                    System.Console.WriteLine(dzien + " - " + miesiac + " - " + rok);
                    try
                    {
                        dataNew = new DateTime(int.Parse(rok), int.Parse(miesiac), int.Parse(dzien));
                        return true;
                    }
                    catch (Exception)
                    {
                        BriralorLog.getInstance().SimpleWriteToLogAppend("BŁĄD PRZY POBIERANIU DATY: " + strData, "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                        return false;
                    }
                }
                else
                {
                    BriralorLog.getInstance().SimpleWriteToLogAppend("BŁĄD PRZY POBIERANIU DATY: " + strData, "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                    return false;
                }
            }
        }

        /// <summary>
        /// Splits the document's gross total over the payment forms by the percentages in the
        /// current row, so it must run after all positions are added. Example: gross 200 and cash
        /// 25 gives a cash amount of 50. Percentages are parsed without the dot swap, and an
        /// unparsable one gives 0. Document remarks are copied too, and an exception stops the rest
        /// and is only printed.
        /// </summary>
        public void PreZapiszDokument()
        {
            try
            {
                object objTerminPlatnosci = m_Wartosci["Termin płatności"];
                object objGotowka = m_Wartosci["Procent zapłaty gotówką"];
                object objPrzelew = m_Wartosci["Procent zapłaty przelewem"];
                object objKarta = m_Wartosci["Procent zapłaty kartą"];
                object objRaty = m_Wartosci["Procent zapłaty ratalny"];
                object objKredyt = m_Wartosci["Procent zapłaty kredyt kupiecki"];
                object objUwagi = m_Wartosci["Uwagi dokumentu"];

                if (objUwagi != null)
                {
                    m_Dokument.Uwagi = objUwagi.ToString();
                }
                if (objGotowka != null)
                {
                    decimal nGotowka = 0;
                    decimal.TryParse(objGotowka.ToString(), out nGotowka);
                    m_Dokument.PlatnoscGotowkaKwota = (decimal)m_Dokument.WartoscBrutto * (nGotowka / 100);
                }
                if (objPrzelew != null)
                {
                    decimal nPrzelew = 0;
                    decimal.TryParse(objPrzelew.ToString(), out nPrzelew);
                    m_Dokument.PlatnoscPrzelewKwota = (decimal)m_Dokument.WartoscBrutto * (nPrzelew / 100);
                }
                if (objKarta != null)
                {
                    decimal nKarta = 0;
                    decimal.TryParse(objKarta.ToString(), out nKarta);
                    m_Dokument.PlatnoscKartaKwota = (decimal)m_Dokument.WartoscBrutto * (nKarta / 100);
                }
                if (objRaty != null)
                {
                    decimal nRaty = 0;
                    decimal.TryParse(objRaty.ToString(), out nRaty);
                    m_Dokument.PlatnoscRatyKwota = (decimal)m_Dokument.WartoscBrutto * (nRaty / 100);
                }
                if (objKredyt != null)
                {
                    decimal nWartoscBrutto = (decimal)m_Dokument.WartoscBrutto;
                    decimal nKredyt = 0;
                    decimal.TryParse(objKredyt.ToString(), out nKredyt);
                    m_Dokument.PlatnoscKredytKwota = nWartoscBrutto * (nKredyt / 100);

                    // The credit due date is read only when a credit percentage is given, and only
                    // a date Utlis.DateTimeFromString accepts is set.
                    if (objTerminPlatnosci != null)
                    {
                        String strData = objTerminPlatnosci.ToString();
                        DateTime dt = System.DateTime.Today;
                        if (Utlis.DateTimeFromString(strData, ref dt))
                        {
                            m_Dokument.PlatnoscKredytTermin = dt;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.Message.ToString());
            }
        }


        /// <summary>
        /// Maps the identification mode to its field name and returns the column number the schema
        /// stores for it. Returns -1 when none is stored or the lookup fails; an unknown mode
        /// searches for an empty field name.
        /// </summary>
        public Int32 NumerKolumny_Ident(int nIdSchematu)
        {
            try
            {
                String strKolumna = "";
                switch (m_nRodzajSynchronizacji)
                {
                    case 99:
                        strKolumna = "TwId";
                        break;
                    case 1:
                        strKolumna = "tw_Symbol";
                        break;
                    case 3:
                        strKolumna = "tw_DostSymbol";
                        break;
                    case 2:
                        strKolumna = "tw_EAN";
                        break;
                    case 4:
                        strKolumna = "tw_Pole1";
                        break;
                    case 5:
                        strKolumna = "tw_Pole2";
                        break;
                    case 6:
                        strKolumna = "tw_Pole3";
                        break;
                    case 7:
                        strKolumna = "tw_Pole4";
                        break;
                    case 8:
                        strKolumna = "tw_Pole5";
                        break;
                    case 9:
                        strKolumna = "tw_Pole6";
                        break;
                    case 10:
                        strKolumna = "tw_Pole7";
                        break;
                    case 11:
                        strKolumna = "tw_Pole8";
                        break;
                }
                object objNrKol = Sql.GetValueFromQuery("select tps_NrKolumny from quadanix_SchematyKolumny where tps_NazwaPola = '" + strKolumna + "' and tps_IdSchematu = " + nIdSchematu.ToString(), _sqlConn);
                if (objNrKol != null)
                {
                    return (Int32)objNrKol;
                }
                return -1;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// Attaches a contractor and the row's document dates and category. Dates and category are
        /// set first, then an existing contractor is looked up, and a new one is created from the
        /// row only if none is found.
        /// </summary>
        public void WstawKontrahentaNaDokument()
        {
            try
            {
                object obj = m_Wartosci["kh_Symbol"];
                object objNIP = m_Wartosci["kh_NIP"];
                // Runs only while the document has no contractor and the row gives a symbol or
                // NIP; Convert.ToString turns a null into empty text for this test.
                if (m_Dokument.KontrahentId.ToString() == "" && (Convert.ToString(obj) != "" || Convert.ToString(objNIP) != ""))
                {
                    //trzeba znaleźć kontrahenta i go podłączyć pod dokument
                    InsERT.Kontrahent oKontrahent = null;
                    InsERT.Subiekt oSferaObject = (InsERT.Subiekt)m_oSferaObject;
                    obj = m_Wartosci["kh_Symbol"];
                    object objNazwaPelna = m_Wartosci["kh_NazwaPelna"];
                    object objNazwa = m_Wartosci["kh_Nazwa"];
                    object objAdres = m_Wartosci["kh_Adres"];
                    object objMiejscowosc = m_Wartosci["kh_Miejscowosc"];
                    object objKodPocztowy = m_Wartosci["kh_Kod"];
                    objNIP = m_Wartosci["kh_NIP"];
                    object objKategoriaNazwa = m_Wartosci["Kategoria"];
                    object objDataWyst = m_Wartosci["DataWyst"];
                    object objDataMag = m_Wartosci["DataMag"];
                    object objDataZakDost = m_Wartosci["DataZakDost"];
                    object objDataOtrzymania = m_Wartosci["DataOtrzym"];

                    // Dates are parsed with PobierzDate. An unreadable warehouse, delivery end or
                    // receipt date falls back to the issue date, while an unreadable issue date
                    // leaves the document's own value.
                    if (objDataWyst != null)
                    {
                        DateTime dt = System.DateTime.Today;
                        if (PobierzDate(objDataWyst.ToString(), ref dt))
                        {
                            m_Dokument.DataWystawienia = dt;
                        }
                    }
                    if (objDataMag != null)
                    {
                        DateTime dt = System.DateTime.Today;
                        if (PobierzDate(objDataMag.ToString(), ref dt))
                        {
                            m_Dokument.DataMagazynowa = dt;
                        }
                        else
                        {
                            m_Dokument.DataMagazynowa = m_Dokument.DataWystawienia;
                        }
                    }
                    
                    // Errors while setting the delivery end and receipt dates are ignored, so the
                    // category and contractor steps still run.
                    try
                    {
                        if (objDataZakDost != null)
                        {
                            DateTime dt = System.DateTime.Today;
                            if (PobierzDate(objDataZakDost.ToString(), ref dt))
                            {
                                m_Dokument.DataZakonczeniaDostawy = dt;
                            }
                            else
                            {
                                m_Dokument.DataZakonczeniaDostawy = m_Dokument.DataWystawienia;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        
                    }
                    try
                    {
                        if (objDataOtrzymania != null)
                        {
                            DateTime dt = System.DateTime.Today;
                            if (PobierzDate(objDataOtrzymania.ToString(), ref dt))
                            {
                                m_Dokument.DataOtrzymania = dt;
                            }
                            else
                            {
                                m_Dokument.DataOtrzymania = m_Dokument.DataWystawienia;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        
                    }


                    object objIdKontaktnegoRekordu = "";
                    // A category not found by name is inserted with a new id, the fixed value 2
                    // and empty text, then assigned to the document; assignment errors are
                    // ignored.
                    if (objKategoriaNazwa != null)
                    {
                        object objKatId = Sql.GetValueFromQuery("SELECT kat_Id from sl_Kategoria where kat_Nazwa = '" + objKategoriaNazwa.ToString().Replace("'","''") + "' ", _sqlConn);
                        if (objKatId == null)
                        {
                            objKatId = Sql.GetIdentyfikator("sl_Kategoria", _sqlConn);
                            Sql.ExecuteCommand("INSERT INTO sl_Kategoria VALUES (" + objKatId.ToString() + ",'" + objKategoriaNazwa.ToString().Replace("'","''") + "',2,'') ", _sqlConn);
                        }
                        try
                        {
                            m_Dokument.KategoriaId = objKatId;
                            System.Console.WriteLine(m_Dokument.KategoriaId.ToString());
                        }
                        catch (Exception)
                        {

                        }
                    }

                    
                    // Lookup order is symbol in kh__Kontrahent, then full name, then short name in
                    // adr__Ewid with adr_TypAdresu 1. Only the first key present is tried, so an
                    // unmatched symbol is not retried by name, and NIP is not used for the lookup.
                    if (obj != null)
                    {
                        objIdKontaktnegoRekordu = Sql.GetValueFromQuery("SELECT kh_Id from kh__Kontrahent WHERE kh_Symbol='" + obj.ToString().Replace("'", "''") + "' ", _sqlConn);
                    }
                    else if(objNazwaPelna != null)
                    {
                        objIdKontaktnegoRekordu = Sql.GetValueFromQuery("SELECT adr_IdObiektu from adr__Ewid WHERE adr_TypAdresu =1 and adr_NazwaPelna ='" + objNazwaPelna.ToString().Replace("'", "''") + "' ", _sqlConn);
                    }
                    else if (objNazwa != null)
                    {
                        objIdKontaktnegoRekordu = Sql.GetValueFromQuery("SELECT adr_IdObiektu from adr__Ewid WHERE adr_TypAdresu =1 and adr_Nazwa ='" + objNazwa.ToString().Replace("'", "''") + "' ", _sqlConn);
                    }

                    // A match is attached and the method returns before any creation; the dates
                    // and category set above stay in place.
                    if (objIdKontaktnegoRekordu != null && objIdKontaktnegoRekordu.ToString().Length > 0)
                    {
                        m_Dokument.KontrahentId = objIdKontaktnegoRekordu;
                        return;
                    }

                    //trzeba go dodać
                    oKontrahent = (InsERT.Kontrahent)oSferaObject.KontrahenciManager.DodajKontrahenta();

                    if (obj != null)
                    {
                        String strSymbol = obj.ToString();
                        if(strSymbol.Length > 20)
                        {
                            strSymbol = strSymbol.Substring(0, 20);
                        }
                        oKontrahent.Symbol = strSymbol;
                    }
                    if (objNazwa != null)
                    {
                        String strNazwaSkr = objNazwa.ToString();
                        if (strNazwaSkr.Length > 255)
                        {
                            strNazwaSkr = strNazwaSkr.Substring(0, 255);
                        }
                        oKontrahent.NazwaPelna = strNazwaSkr;
                        if (strNazwaSkr.Length > 50)
                        {
                            strNazwaSkr = strNazwaSkr.Substring(0, 50);
                        }
                        oKontrahent.Nazwa = strNazwaSkr;
                        if(((String)oKontrahent.Symbol).Length == 0)
                        {
                            if (strNazwaSkr.Length > 20)
                            {
                                strNazwaSkr = strNazwaSkr.Substring(0, 20);
                            }
                            oKontrahent.Symbol = strNazwaSkr;
                        }
                        
                    }

                    // A full name given as well overrides NazwaPelna, and fills Nazwa or Symbol
                    // only where they are still empty.
                    if (objNazwaPelna != null)
                    {
                        String strNazwaPelna = objNazwaPelna.ToString();
                        if (strNazwaPelna.Length > 255)
                        {
                            strNazwaPelna = strNazwaPelna.Substring(0, 255);
                        }
                        oKontrahent.NazwaPelna = strNazwaPelna;
                        if (((String)oKontrahent.Nazwa).Length == 0)
                        {
                            if (strNazwaPelna.Length > 50)
                            {
                                strNazwaPelna = strNazwaPelna.Substring(0, 50);
                            }
                            oKontrahent.Nazwa = strNazwaPelna;
                        }
                        if (((String)oKontrahent.Symbol).Length == 0)
                        {
                            if (strNazwaPelna.Length > 20)
                            {
                                strNazwaPelna = strNazwaPelna.Substring(0, 20);
                            }
                            oKontrahent.Symbol = strNazwaPelna;
                        }
                    }
                    

                    // NIP, town, street and postcode are cut to 20, 40, 60 and 8 characters.
                    if (objNIP != null)
                    {
                        String strNIP = objNIP.ToString();
                        if (strNIP.Length > 20)
                        {
                            strNIP = strNIP.Substring(0, 20);
                        }
                        oKontrahent.NIP = strNIP;
                    }

                    if (objMiejscowosc != null)
                    {
                        String strMiejscowosc = objMiejscowosc.ToString();
                        if (strMiejscowosc.Length > 40)
                        {
                            strMiejscowosc = strMiejscowosc.Substring(0, 40);
                        }
                        oKontrahent.Miejscowosc = strMiejscowosc;
                    }
                    if (objAdres != null)
                    {
                        String strAdres = objAdres.ToString();
                        if (strAdres.Length > 60)
                        {
                            strAdres = strAdres.Substring(0, 60);
                        }
                        oKontrahent.Ulica = strAdres;
                    }
                    if (objKodPocztowy != null)
                    {
                        String strKodPocztowy = objKodPocztowy.ToString();
                        if (strKodPocztowy.Length > 8)
                        {
                            strKodPocztowy = strKodPocztowy.Substring(0, 8);
                        }
                        oKontrahent.KodPocztowy = strKodPocztowy;
                    }

                    // If saving throws, Wyswietl(false) is called on the contractor. Its id is
                    // then attached only when its text is not empty, and the object is closed on
                    // every path that reaches here.
                    try
                    {
                        oKontrahent.Zapisz();
                    }
                    catch (Exception)
                    {
                        oKontrahent.Wyswietl(false);
                    }
                    if (oKontrahent.Identyfikator.ToString() != "")
                        m_Dokument.KontrahentId = oKontrahent.Identyfikator;
                    oKontrahent.Zamknij();
                }

            }
            catch (Exception e)
            {
                // Any failure is only printed, so Zapisz goes on with the position.
                System.Console.WriteLine(e.Message.ToString());
            }
                
        }

    }
}
