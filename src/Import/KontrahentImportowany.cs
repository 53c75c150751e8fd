/*
 * Imports a single contractor row into the InsERT Kontrahent object model. InitPola fills m_Pola
 * with import keys and their labels, adding keys built from custom-field definitions read over
 * _sqlConn. WczytajSchemat defers to the base class, then reads which column identifies an
 * existing contractor. Zapisz uses that mode to look up the contractor by symbol or NIP. The
 * update mode then decides whether to load it, create a new one or skip the row. Values from
 * m_Wartosci go through one large switch, the object is saved and closed, and a few columns are
 * patched by SQL keyed on the saved id.
 */
using InsERT;
using System;
using System.Collections;
using System.Data;
using System.Linq;
using Telvotia.DBUtils;

namespace Telvotia.Import
{
    /// <summary>
    /// Import handler for contractors. It builds on ObiektImportowany, whose shared members are
    /// used throughout: m_Pola, m_Wartosci, m_oSferaObject, _sqlConn, m_nTrybAktualizacji,
    /// m_nObslugaNieaktywnego and m_nObslugaBledu. Subclass code supplies the field catalogue in
    /// InitPola and the per-row write in Zapisz. Errors are mostly swallowed and appended to
    /// BledyImportu.txt, so a row can be saved with some fields missing while the log lists what
    /// went wrong.
    /// </summary>
    public class KontrahentImportowany : ObiektImportowany
    {
        /// <summary>
        /// Chooses how Zapisz finds an existing contractor. With 1 it matches kh_Symbol, with 12 it
        /// matches the NIP through Sql.IdKontrahentaFromNIP. Any other value runs no lookup, so
        /// every row goes down the new-contractor path. InitPola sets it to 1, and WczytajSchemat
        /// can overwrite it from the schema tables.
        /// </summary>
        public int m_nRodzajSynchronizacji;

        /// <summary>
        /// Builds the catalogue of import keys. Each key is the string Zapisz switches on, and each
        /// value is the Polish label stored with it. The fixed entries come first, then custom
        /// fields defined in pw_Pole, then the eight generic kh_Pole slots whose labels are
        /// configured in kh_ParametrG. Three database reads happen here, so _sqlConn must already
        /// be usable when this runs.
        /// </summary>
        protected override void InitPola()
        {
            m_nRodzajSynchronizacji = 1;
            // A fresh Hashtable replaces any earlier catalogue. Hashtable.Add throws
            // ArgumentException on a duplicate key, so a custom field whose generated key collides
            // with an existing one makes InitPola fail part-way through.
            m_Pola = new System.Collections.Hashtable();
            m_Pola.Add("kh_Nazwa", "Nazwa");
            m_Pola.Add("kh_Symbol", "Symbol");
            m_Pola.Add("kh_Typ", "Typ");
            m_Pola.Add("kh_Komunikat", "Komunikat");
            m_Pola.Add("kh_KomunikatZawsze", "Komunikat - wyświetlaj zawsze");
            m_Pola.Add("kh_KomunikatDataOd", "Komunikat - wyświetlaj od daty");
            m_Pola.Add("kh_GG", "GaduGadu");
            m_Pola.Add("kh_Skype", "Skype");
            m_Pola.Add("kh_Regon", "Regon");
            m_Pola.Add("kh_Region", "Region");
            m_Pola.Add("kh_Rodzaj", "Rodzaj");
            m_Pola.Add("kh_NazwaPelna", "Nazwa pełna");
            m_Pola.Add("kh_NazwaPelna2", "Nazwa pełna 2 linijka");
            m_Pola.Add("kh_NazwaPelna3", "Nazwa pełna 3 linijka");
            m_Pola.Add("kh_Opiekun", "CRM - opiekun (nazwisko imię)");
            m_Pola.Add("kh_Kontakt", "CRM - preferowany kontakt z kontrahentem");
            m_Pola.Add("kh_ZrodloPozyskania", "CRM - źródło pozyskania");
            m_Pola.Add("kh_Powitanie", "CRM - powitanie");
            m_Pola.Add("kh_DataPozyskania", "CRM - data pozyskania");
            m_Pola.Add("kh_Rabat", "Rabat przy sprzedaży");
            m_Pola.Add("kh_NrCeny", "Poziom cen przy sprzedaży (numer)");
            m_Pola.Add("kh_PoziomCen", "Poziom cen przy sprzedaży");
            m_Pola.Add("kh_KredytKupiecki", "Zezwalaj na kredyt kupiecki");
            m_Pola.Add("kh_KredytKupiecki_Procent", "Kredyt kupiecki - procent");
            m_Pola.Add("kh_FormaPlatnosci", "Forma płatności");
			// The value expected for this key is a payment-form name followed by its day count in
			// the exact form that Zapisz rebuilds in SQL, for example "Name (14 dni)". This is
			// different from the plain kh_FormaPlatnosci key above, which matches the name alone.
			m_Pola.Add("kh_FormaPlatnosciIloscDni", "Forma płatności (+ ilość dni)");
            m_Pola.Add("kh_CentrumAutoryzacjiKartPlatn", "Centrum autoryzacji kart płatniczych");
            m_Pola.Add("kh_CentrumObslugiRat", "Centrum obsługi ratalnej");
            m_Pola.Add("kh_OdbiorcaDetaliczny", "Odbiorca detaliczny");
            m_Pola.Add("kh_CzynnyPodatnikVAT", "Czynny podatnik VAT");
            m_Pola.Add("kh_PodVATZarejestrowanyWUE", "Podatnik zarejestrowany w UE");
            m_Pola.Add("kh_MaxDniSp", "Maks.liczba dni spóźnienia");
            m_Pola.Add("kh_MaxDokKred", "Maks.liczba dokumentów na kredyt");
            m_Pola.Add("kh_MaxWartDokKred", "Maksymalna wartość jednego dokumentu na kredyt");
            m_Pola.Add("kh_MaxWartKred", "Maksymalna wartość całego kredytu");
            m_Pola.Add("kh_Ulica", "Adres - ulica");
            m_Pola.Add("kh_NrDomu", "Adres - nr domu");
            m_Pola.Add("kh_NrLokalu", "Adres - nr lokalu");
            m_Pola.Add("kh_KodPocztowy", "Adres - kod pocztowy");
            m_Pola.Add("kh_Miejscowosc", "Adres - miejscowość");
            m_Pola.Add("kh_Wojewodztwo", "Adres - województwo");
            m_Pola.Add("kh_Panstwo", "Adres - państwo");
            m_Pola.Add("kh_NIP", "NIP");
            m_Pola.Add("kh_Pesel", "Pesel");
            m_Pola.Add("kh_StronaWWW", "Strona WWW");
            m_Pola.Add("kh_Email", "Email");
            m_Pola.Add("kh_AnalitykaO", "Analityka odbiorcy");
            m_Pola.Add("kh_AnalitykaD", "Analityka dostawcy");
            m_Pola.Add("kh_Imie", "Imię");
            m_Pola.Add("kh_Nazwisko", "Nazwisko");
            m_Pola.Add("Koresp_kh_Ulica", "Adres korespondencyjny - ulica");
            m_Pola.Add("Koresp_kh_NrDomu", "Adres korespondencyjny - nr domu");
            m_Pola.Add("Koresp_kh_NrLokalu", "Adres korespondencyjny - nr lokalu");
            m_Pola.Add("Koresp_kh_KodPocztowy", "Adres korespondencyjny - kod pocztowy");
            m_Pola.Add("Koresp_kh_Miejscowosc", "Adres korespondencyjny - miejscowość");
            m_Pola.Add("Koresp_kh_Nazwa", "Adres korespondencyjny - nazwa");
			m_Pola.Add("Koresp_kh_Wojewodztwo", "Adres korespondencyjny - województwo");
            m_Pola.Add("Koresp_kh_Panstwo", "Adres korespondencyjny - państwo");
			m_Pola.Add("Dost_kh_Wojewodztwo", "Adres dostawy - województwo");
            m_Pola.Add("Dost_kh_Panstwo", "Adres dostawy - państwo");
            m_Pola.Add("Dost_kh_Ulica", "Adres dostawy - ulica");
            m_Pola.Add("Dost_kh_NrDomu", "Adres dostawy - nr domu");
            m_Pola.Add("Dost_kh_NrLokalu", "Adres dostawy - nr lokalu");
            m_Pola.Add("Dost_kh_KodPocztowy", "Adres dostawy - kod pocztowy");
            m_Pola.Add("Dost_kh_Miejscowosc", "Adres dostawy - miejscowość");
            m_Pola.Add("Dost_kh_Nazwa", "Adres dostawy - nazwa");
            m_Pola.Add("Telefon", "Telefon");
            m_Pola.Add("Telefon2", "Telefon 2");
            m_Pola.Add("Telefon3", "Telefon 3");
            m_Pola.Add("Telefon4", "Telefon 4");
            m_Pola.Add("Faks", "Faks");
            // A single cell may hold several numbers separated by commas. Zapisz splits it, trims
            // each piece and hands the non-empty ones to DodajTelefon, which skips numbers the
            // contractor already has.
            m_Pola.Add("Telefony", "Telefony (rozdzielone przecinkami)");
            m_Pola.Add("kh_RachBank", "Rachunek bankowy");
            m_Pola.Add("kh_RachBank2", "Rachunek bankowy 2");
            m_Pola.Add("kh_RachBankBank", "Rachunek bankowy - nazwa banku");
            m_Pola.Add("kh_RachBank2Bank", "Rachunek bankowy 2 - nazwa banku");
            m_Pola.Add("kh_Grupa", "Grupa");
            m_Pola.Add("kh_Cecha", "Cecha1");
            m_Pola.Add("kh_Cecha2", "Cecha2");
            m_Pola.Add("kh_Cecha3", "Cecha3");
            m_Pola.Add("kh_Cecha4", "Cecha4");
            // Like Telefony, this key takes a comma-separated list. The pieces are not trimmed,
            // though, so the spacing around the commas becomes part of the feature name that
            // PrzypiszCeche looks up or creates.
            m_Pola.Add("kh_Cechy", "Cechy (rozdzielone przecinkami");
            m_Pola.Add("kh_Uwagi", "Uwagi");
            // Reads the custom-field definitions for the object type filtered by pwp_TypObiektu.
            // Each definition becomes one or two import keys. The type is read with an int cast
            // below, so pwp_Typ must come back as an int.
            System.Data.DataTable dtPolaWlasne = Sql.TableFromQuery(@"select pwp_Typ,pwp_Nazwa from pw_Pole where pwp_TypObiektu = -12", this._sqlConn);
            foreach (System.Data.DataRow drR in dtPolaWlasne.Rows)
            {
                // The key packs the one-digit type and the field name together, so Zapisz can
                // recover both by position. For example, type 3 with name "Kolor" gives
                // "pwr_3Kolor". Zapisz reads character 4 as the type and everything from character
                // 5 onward as the name.
                m_Pola.Add("pwr_" + drR["pwp_Typ"].ToString() + drR["pwp_Nazwa"].ToString(), "Pole własne " + drR["pwp_Nazwa"].ToString());
                // Types 5 and 6 are the select-list fields handled by the "pole select" branch in
                // Zapisz. For these an extra "pwri_" key is added so the file can supply the
                // stored identifier directly instead of the displayed value that the "pwr_" key
                // expects.
                if ((int)drR["pwp_Typ"] == 5 || (int)drR["pwp_Typ"] == 6)
                {
                    m_Pola.Add("pwri_" + drR["pwp_Nazwa"].ToString(), "Pole własne " + drR["pwp_Nazwa"].ToString() + " - identyfikator ");
                }
            }
			{
				// kh_ParametrG is read as a single row holding the labels of the eight generic
				// fields. The code indexes Rows[0] without checking the row count, so the table
				// must contain at least one row or the loop below throws.
				System.Data.DataTable dtPolaWlasneKh = Sql.TableFromQuery(@"SELECT khp_Nazwa1,khp_Nazwa2,khp_Nazwa3,khp_Nazwa4,khp_Nazwa5,khp_Nazwa6,khp_Nazwa7,khp_Nazwa8 from kh_ParametrG", this._sqlConn);
				for (int x = 1; x <= 8; x++)
				{
					// An empty label means the slot is not configured, so no key is offered for
					// it. Zapisz still has cases for kh_Pole1 to kh_Pole8, but they only fire when
					// the key is present in m_Wartosci.
					if (dtPolaWlasneKh.Rows[0]["khp_Nazwa" + x.ToString()].ToString().Length > 0)
					{
						// The slot number x is taken straight from the column name. For example,
						// khp_Nazwa3 = "Kolor" yields key "kh_Pole3" labelled "Pole własne Kolor",
						// and Zapisz later assigns that value to kontrahent.Pole3.
						m_Pola.Add("kh_Pole" + x.ToString(), "Pole własne " + dtPolaWlasneKh.Rows[0]["khp_Nazwa" + x.ToString()].ToString());
					}
				}
			}
        }
        /// <summary>
        /// Adds one phone number to the contractor unless the same number is already listed.
        /// Telefon, Telefon2 to 4 and each piece of Telefony go through here. Exceptions are caught
        /// and logged to BledyImportu.txt instead of being thrown, so one bad number does not stop
        /// the rest of the row.
        /// </summary>
        private void DodajTelefon(InsERT.Kontrahent kontrahent,string strNrTel)
        {
            try
            {
                bool bDodaj = true;
                //sprawdz czy juz taki sam nie ma
                for (int nT = 1; nT <= kontrahent.Telefony.Liczba; nT++)
                {
                    // The InsERT collections are indexed from 1 to Liczba inclusive, which is why
                    // the loop starts at 1 and uses <=.
                    InsERT.KhTelefon numerTel = (InsERT.KhTelefon)kontrahent.Telefony.get_Element(nT);
                    // The match is an exact string comparison with no normalisation. For example,
                    // "123 456" and "123456" count as different numbers and both get added.
                    if (numerTel.Numer.ToString() == strNrTel)
                        bDodaj = false;
                }
                if (bDodaj)
                {
                    // Dodaj creates an empty entry in the collection, and the number is then
                    // written into it.
                    InsERT.KhTelefon numerTelefonu = (InsERT.KhTelefon)kontrahent.Telefony.Dodaj();
                    numerTelefonu.Numer = strNrTel;
                }

            }
            catch (Exception ex)
            {
                // The error goes to BledyImportu.txt together with the offending number. The
                // caller continues as if the call had succeeded.
                BriralorLog.getInstance().SimpleWriteToLogAppend("Błąd przy dodawaniu telefonu " + strNrTel + " dla kontrahenta: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
            }
        }
        /// <summary>
        /// Assigns a feature (cecha) to the contractor by name. It creates the dictionary entry in
        /// sl_CechaKh when the name is new and not empty, and it does not add the same id twice.
        /// Errors are logged, not thrown.
        /// </summary>
        private void PrzypiszCeche(InsERT.Kontrahent kh,string strCecha)
        {
            try
            {
                // A null result is treated as "no feature with this name". Quotes are doubled so
                // that names containing an apostrophe still form a valid literal.
                object cecha = Sql.GetValueFromQuery(@"SELECT ckh_Id from sl_CechaKh where ckh_Nazwa = '" + strCecha.Replace("'", "''") + @"' ", this._sqlConn);
                // An empty name that finds no row leaves cecha null. Nothing is created or
                // assigned in that case, which is how blank Cecha cells end up being ignored.
                if (cecha == null && strCecha != "")
                {
                    // The new id comes from Sql.GetIdentyfikator for the table and is then written
                    // with a plain INSERT of the id and the name. The id must be obtained before
                    // the INSERT because it is part of the inserted row.
                    cecha = Sql.GetIdentyfikator("sl_CechaKh", this._sqlConn);
                    string nazwa = strCecha.Replace("'", "''");
                    //dodanie grupy do slownika
                    Sql.ExecuteCommand("INSERT INTO sl_CechaKh VALUES (" + cecha + ",'" + nazwa + "' )", this._sqlConn);
                }

                if (cecha != null)
                {
                    bool bNieDodawaj = false;
                    //sprawdzenie, czy juz taka cecha jest przypisana
                    for (int wk = 1; wk <= kh.Cechy.Liczba; wk++)
                    {
                        InsERT.KhCecha cechakh = (InsERT.KhCecha)kh.Cechy.get_Element(wk);
                        // Both sides are unboxed to int before comparing, so the stored id and the
                        // looked-up id must both be boxed ints. Otherwise the cast throws and the
                        // catch below logs the failure.
                        if ((int)cechakh.Id == (int)cecha)
                            bNieDodawaj = true;
                    }
                    if (!bNieDodawaj)
                    {
                        // Dodaj receives the feature id, not a name, so the lookup or creation
                        // above has to happen first.
                        kh.Cechy.Dodaj(cecha);
                    }
                }
            }
            catch (Exception ex)
            {
                BriralorLog.getInstance().SimpleWriteToLogAppend("Błąd przy przypisywaniu cechy " + strCecha + " dla kontrahenta: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
            }
        }
        /// <summary>
        /// Loads the import schema through the base class, then reads the matching mode for schema
        /// nId. A missing row leaves m_nRodzajSynchronizacji unchanged, for example the 1 set in
        /// InitPola.
        /// </summary>
        public override void WczytajSchemat(int nId)
        {
            base.WczytajSchemat(nId);
            // IsNull turns a stored NULL into 0. Since 0 matches neither case of the switch in
            // Zapisz, a schema with an empty mode imports every row as new, as far as updates
            // allow.
            object rodzajSync = Sql.GetValueFromQuery(@"SELECT IsNull(tps_Pole,0) FROM quadanix_SchematyImportuObiektow_PoleSync WHERE tps_IdSchematuPS = " + nId.ToString(), this._sqlConn);
            // GetValueFromQuery's null is checked along with DBNull.Value. The int cast requires
            // tps_Pole to come back as an int.
            if (rodzajSync != null && rodzajSync != DBNull.Value)
                m_nRodzajSynchronizacji = (int)rodzajSync;
        }
        /// <summary>
        /// Writes one row (nNrWiersza, used only in log messages) into the InsERT object model.
        /// Return values seen here: 4 when the row is skipped by mode or inactivity, 1 on success
        /// or after an error shown with m_nObslugaBledu 2, 3 for m_nObslugaBledu 1, and 2 for other
        /// errors and unexpected exceptions.
        /// </summary>
        public override int Zapisz(int nNrWiersza)
        {
            try
            {
                InsERT.Kontrahent kontrahent = null;
                // m_oSferaObject is cast to InsERT.Subiekt, so the base class must have set it to
                // that type before Zapisz runs; otherwise the outer catch turns the cast failure
                // into return code 2.
                InsERT.Subiekt sfera = (InsERT.Subiekt)m_oSferaObject;
                // The symbol and NIP are read whatever the matching mode is, because the check
                // after the switch looks at both of them.
                object oSymbol = this.m_Wartosci["kh_Symbol"];
                object oNip = this.m_Wartosci["kh_NIP"];
                object idKh = null;
                // Only modes 1 and 12 set idKh. For any other mode idKh stays null, so the
                // contractor is always treated as not found.
                switch (m_nRodzajSynchronizacji)
                {
                    case 1  : //symbol
                        if (oSymbol != null)
                        {
                            // A symbol match must be exact. A null result means no contractor has
                            // this symbol.
                            idKh = Sql.GetValueFromQuery(@"SELECT kh_Id from kh__Kontrahent WHERE kh_Symbol='" + oSymbol.ToString().Replace("'", "''") + @"' ", this._sqlConn);
                            oSymbol.ToString();
                        }
                        break;
                    case 12 : //nip
                        if (oNip != null)
                        {
                            // The NIP matching rules belong to Sql.IdKontrahentaFromNIP.
                            idKh = Sql.IdKontrahentaFromNIP(oNip.ToString(), this._sqlConn);
                            oNip.ToString();
                        }
                        break;
                }
                // Missing both values is only logged. Execution continues, and with no lookup
                // result the row follows the new-contractor branch if m_nTrybAktualizacji allows
                // it.
                if(oNip == null && oSymbol == null)
                    BriralorLog.getInstance().SimpleWriteToLogAppend("[Zapisz] - nie można zapisać kontrahenta bez nipu i symbolu", "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                // Both null and DBNull.Value mean the contractor was not found.
                if (idKh != null && idKh != DBNull.Value)
                {
                    // Existing contractors are updated only when m_nTrybAktualizacji is 2 or 3.
                    // With 1 (or any other value) a found contractor is skipped with code 4. The
                    // branch below creates new ones only for 1 or 3, so 3 both updates and
                    // inserts.
                    if (this.m_nTrybAktualizacji == 3 || this.m_nTrybAktualizacji == 2)
                    {
                        kontrahent = (InsERT.Kontrahent)(sfera.KontrahenciManager.Wczytaj(idKh));
                        // Aktywny is cast to bool here. An inactive contractor is either switched
                        // back on, when m_nObslugaNieaktywnego is 2, or left untouched and the row
                        // is skipped.
                        if ((bool)kontrahent.Aktywny == false)
                        {
                            if (this.m_nObslugaNieaktywnego == 2)
                            {
                                BriralorLog.getInstance().SimpleWriteToLogAppend("Wiersz nr:" + nNrWiersza.ToString() + "  kontrahent aktywowany: " + kontrahent.Symbol + " nieaktywny", "KontrahenciAktywowani.txt", BriralorLog.LOG_ERROR, true);
                                // The reactivation is logged to KontrahenciAktywowani.txt before
                                // the flag is set. The change is only stored when
                                // kontrahent.Zapisz runs further down.
                                kontrahent.Aktywny = true;
                            }

                            else
                            {
                                BriralorLog.getInstance().SimpleWriteToLogAppend("Wiersz nr:" + nNrWiersza.ToString() + " pominięty kontrahent: " + kontrahent.Symbol + " nieaktywny", "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                // The loaded object is closed before returning so that it is not
                                // left open when the row is skipped.
                                kontrahent.Zamknij();
                                return 4;
                            }
                        }
                    }
                    else
                    {
                        // Here the contractor exists but the update mode does not allow changes.
                        // Nothing was loaded, so there is nothing to close.
                        BriralorLog.getInstance().SimpleWriteToLogAppend("Wiersz nr:" + nNrWiersza.ToString() + " pominięty", "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                        return 4;
                    }
                }
                else
                {
                    if (this.m_nTrybAktualizacji == 3 || this.m_nTrybAktualizacji == 1)
                    {
                        // DodajKontrahenta returns a new unsaved contractor. It gets an id only at
                        // kontrahent.Zapisz after the field loop.
                        kontrahent = sfera.KontrahenciManager.DodajKontrahenta();
                    }
                    else
                    {
                        BriralorLog.getInstance().SimpleWriteToLogAppend("Wiersz nr:" + nNrWiersza.ToString() + " pominięty", "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                        return 4;
                    }
                }
                // Each value in m_Wartosci is applied by its key. Keys with no case in the switch,
                // for example kh_Imie, kh_Pesel or kh_NazwaPelna2, are not written here; some are
                // read by other cases or by the SQL after saving. The key order decides which
                // write lands last when two keys set the same property.
                foreach (Object key in this.m_Wartosci.Keys)
                {
                    // This catch covers cases without their own try and the custom-field parsing
                    // below. It logs the full exception with the key and value and moves on, so
                    // one bad key does not abort the row.
                    try
                    {
                        
                        switch (key.ToString())
                        {
                            // A non-empty value is matched against the payment-form name with its
                            // day count appended in SQL. When no form matches, the current
                            // KredytKupieckiTerminId is kept.
                            case "kh_FormaPlatnosciIloscDni":
                                try
                                {
                                    string platnosc = this.m_Wartosci[key.ToString()].ToString();
                                    if (platnosc != "")
                                    {
                                        // The SQL builds fp_Nazwa + " (" + trimmed fp_Termin + "
                                        // dni)" and compares it with the input. For example, a
                                        // form named "Przelew" with term 14 matches the cell
                                        // "Przelew (14 dni)" only, with one space and that exact
                                        // suffix. Only forms with fp_Typ 0 are considered.
                                        object idTermin = Sql.GetValueFromQuery(@"select fp_Id from sl_FormaPlatnosci where fp_Typ = 0 and fp_Nazwa + ' ('+LTRIM(RTRIM(STR(fp_Termin)))+' dni)' = '" + platnosc.Replace("'", "''") + @"' ", this._sqlConn);
                                        if (idTermin != null)
                                            kontrahent.KredytKupieckiTerminId = idTermin;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy ustawianiu formy płatności dla kontrahenta: " + this.m_Wartosci["kh_FormaPlatnosci"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
                            case "kh_FormaPlatnosci":
                                try
                                {
                                    string platnosc = this.m_Wartosci[key.ToString()].ToString();
                                    if (platnosc != "")
                                    {
                                        // This is the same target property as the key above,
                                        // matched on the plain name. If a row supplies both keys,
                                        // whichever is processed last wins.
                                        object idTermin = Sql.GetValueFromQuery(@"select fp_Id from sl_FormaPlatnosci where fp_Typ = 0 and fp_Nazwa = '" + platnosc.Replace("'", "''") + @"' ", this._sqlConn);
                                        if (idTermin != null)
                                            kontrahent.KredytKupieckiTerminId = idTermin;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy ustawianiu formy płatności dla kontrahenta: " + this.m_Wartosci["kh_FormaPlatnosci"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
                            // The percentage is parsed with decimal.TryParse, which follows the
                            // current culture's decimal separator. A value that does not parse
                            // leaves both percentages as they were.
                            case "kh_KredytKupiecki_Procent":
                                try
                                {
                                    object procent = this.m_Wartosci[key.ToString()];
                                    decimal dProcent = 0;
                                    if (decimal.TryParse(procent.ToString(), out dProcent))
                                    {
                                        kontrahent.KredytKupieckiProcent = dProcent;
                                        // The cash share is kept as the complement of the credit
                                        // share. For example, a credit percent of 30 sets
                                        // GotowkaProcent to 70; an input of 120 would give -20,
                                        // since no range is enforced here.
                                        kontrahent.GotowkaProcent = 100 - (decimal)kontrahent.KredytKupieckiProcent;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy ustawianiu procentu kredyty kupiecki dla kontrahenta, " + this.m_Wartosci["kh_KredytKupiecki_Procent"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
                            // The flag is true only for "TAK", in any letter case. Any other text,
                            // including an empty cell, sets it to false, so a blank column clears
                            // the flag on an existing contractor. The same rule applies to the
                            // next five flag keys.
                            case "kh_PodVATZarejestrowanyWUE":
                                try
                                {
                                    object vatUe = this.m_Wartosci[key.ToString()];
                                    kontrahent.PodatnikVatUE = (vatUe.ToString().ToUpper() == "TAK") ;
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy ustawianiu kh_OdbiorcaDetaliczny: " + this.m_Wartosci["kh_PodVATZarejestrowanyWUE"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
                            case "kh_CzynnyPodatnikVAT":
                                try
                                {
                                    object vat = this.m_Wartosci[key.ToString()];
                                    kontrahent.CzynnyPodatnikVAT =( vat.ToString().ToUpper() == "TAK");
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy ustawianiu kh_OdbiorcaDetaliczny: " + this.m_Wartosci["kh_CzynnyPodatnikVAT"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
                            case "kh_OdbiorcaDetaliczny":
                                try
                                {
                                    object odbiorcaDetaliczny = this.m_Wartosci[key.ToString()];
                                    kontrahent.OdbiorcaDetaliczny = (odbiorcaDetaliczny.ToString().ToUpper() == "TAK");
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy ustawianiu kh_OdbiorcaDetaliczny: " + this.m_Wartosci["kh_OdbiorcaDetaliczny"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
                            case "kh_CentrumObslugiRat":
                                try
                                {
                                    object centrumRat = this.m_Wartosci[key.ToString()];
                                    kontrahent.CentrumRat = (centrumRat.ToString().ToUpper() == "TAK");
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy ustawianiu kh_CentrumObslugiRat: " + this.m_Wartosci["kh_CentrumObslugiRat"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
                            case "kh_CentrumAutoryzacjiKartPlatn":
                                try
                                {
                                    object centrumKart = this.m_Wartosci[key.ToString()];
                                    kontrahent.CentrumKart = (centrumKart.ToString().ToUpper() == "TAK");
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy ustawianiu CentrumAutoryzacjiKartPlatn: " + this.m_Wartosci["kh_CentrumAutoryzacjiKartPlatn"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
                            case "kh_KredytKupiecki":
                                try
                                {
                                    object kredyt = this.m_Wartosci[key.ToString()];
                                    kontrahent.KredytKupiecki = (kredyt.ToString().ToUpper() == "TAK");
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy ustawianiu zezwolenia na kredyt kupiecki dla kontrahenta: " + this.m_Wartosci["kh_KredytKupiecki"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
                            // This case has no own try, so an exception from the splitting goes to
                            // the per-key catch. DodajTelefon catches its own errors.
                            case "Telefony":
                                string strTelefony = this.m_Wartosci["Telefony"].ToString();
                                // Each loop takes the text before the first comma and keeps the
                                // rest. For example, "111, 222,,333 " produces "111", then "222"
                                // after trimming, then an empty piece that is skipped; the
                                // remainder "333 " is trimmed and added after the loop.
                                while (strTelefony.IndexOf(",") >= 0)
                                {
                                    string strTelKrotki = strTelefony.Substring(0, strTelefony.IndexOf(","));
                                    strTelefony = strTelefony.Substring(strTelefony.IndexOf(",") + 1);
                                    strTelKrotki = strTelKrotki.Trim();
                                    if (strTelKrotki != "")
                                        DodajTelefon(kontrahent, strTelKrotki);
                                }
                                if (strTelefony != "")
                                {
                                    strTelefony = strTelefony.Trim();
                                    if (strTelefony != "")
                                        DodajTelefon(kontrahent, strTelefony);
                                }
                                break;
                            // The list is split the same way as Telefony but without trimming. For
                            // example, "A, B" assigns "A" and " B", and the second name keeps its
                            // leading space when it is looked up or created in sl_CechaKh.
                            case "kh_Cechy":
                                string strCechy = this.m_Wartosci["kh_Cechy"].ToString();
                                while (strCechy.IndexOf(",") >= 0)
                                {
                                    string strCechaKrotka = strCechy.Substring(0, strCechy.IndexOf(","));
                                    strCechy = strCechy.Substring(strCechy.IndexOf(",") + 1);
                                    if (strCechaKrotka != "")
                                        PrzypiszCeche(kontrahent, strCechaKrotka);
                                }
                                if (strCechy != "")
                                {
                                    PrzypiszCeche(kontrahent, strCechy);
                                }
                                break;
                            // Four single-feature columns share one handler. Empty cells reach
                            // PrzypiszCeche and end up doing nothing unless sl_CechaKh has an
                            // entry with an empty name.
                            case "kh_Cecha":
                            case "kh_Cecha2":
                            case "kh_Cecha3":
                            case "kh_Cecha4":
                                PrzypiszCeche(kontrahent, this.m_Wartosci[key].ToString());
                                break;
                            case "kh_AnalitykaO":
                                try
                                {
                                    kontrahent.AnalitykaOdbiorcy = this.m_Wartosci["kh_AnalitykaO"].ToString();
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu analityki odbiorcy kontrahenta: " + this.m_Wartosci["kh_AnalitykaO"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
                            case "kh_AnalitykaD":
                                try
                                {
                                    kontrahent.AnalitykaDostawcy = this.m_Wartosci["kh_AnalitykaD"].ToString();
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu analityki dostawcy kontrahenta: " + this.m_Wartosci["kh_AnalitykaD"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
                            // The name is cut to its first 50 characters before assignment. For
                            // example, a 55-character name is stored as its first 50. The same
                            // limit is applied again after the loop when the name is built from
                            // other fields.
                            case "kh_Nazwa":
                                try
                                {
                                    string strNazwa = this.m_Wartosci["kh_Nazwa"].ToString();
                                    if (strNazwa.Length > 50)
                                    {
                                        strNazwa = strNazwa.Substring(0, 50);
                                    }
                                    kontrahent.Nazwa = strNazwa;
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu nazwy kontrahenta: " + this.m_Wartosci["kh_Nazwa"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
                            // This case has no own try. A discount name with no match in sl_Rabat
                            // leaves RabatPrzySprzedazyId unchanged.
                            case "kh_Rabat":
                                string strRabat = this.m_Wartosci["kh_Rabat"].ToString();
                                object rabat = Sql.GetValueFromQuery(@"select rt_Id from sl_Rabat where rt_Nazwa = '" + strRabat.Replace("'", "''") + @"' ", this._sqlConn);
                                if (rabat != null)
                                {
                                    kontrahent.RabatPrzySprzedazyId = rabat;
                                }
                                break;
                            // The cell text is passed straight through as the price level id, with
                            // no lookup. It shares its target with kh_PoziomCen, and whichever key
                            // is processed last wins.
                            case "kh_NrCeny":
                                object nrCeny = this.m_Wartosci["kh_NrCeny"].ToString();
                                    if (nrCeny != null)
                                    {
                                        kontrahent.PoziomCenPrzySprzedazyId = nrCeny;
                                    }
                                break;
                            // Maps a price-level name to its number 1 to 10 by unpivoting the ten
                            // twp_NazwaCenyN columns of tw_Parametr. Unnamed levels are excluded.
                            // For example, if twp_NazwaCeny3 holds "Hurtowa", the input "Hurtowa"
                            // yields 3. When two levels share a name, the value GetValueFromQuery
                            // picks from several rows decides the result.
                            case "kh_PoziomCen":
                                string strCena = this.m_Wartosci["kh_PoziomCen"].ToString();
                                object nrCeny2 = Sql.GetValueFromQuery(@"
select Nr

FROM
(
select 1 As Nr,twp_NazwaCeny1 As Cena FROM  tw_Parametr WHERE twp_NazwaCeny1 <> '' 
    UNION ALL select 2 As Nr,twp_NazwaCeny2  As Cena FROM  tw_Parametr WHERE twp_NazwaCeny2 <> '' 
    UNION ALL select 3 As Nr,twp_NazwaCeny3 As Cena FROM  tw_Parametr WHERE twp_NazwaCeny3 <> '' 
    UNION ALL select 4 As Nr,twp_NazwaCeny4 As Cena FROM  tw_Parametr WHERE twp_NazwaCeny4 <> '' 
    UNION ALL select 5 As Nr,twp_NazwaCeny5 As Cena FROM  tw_Parametr WHERE twp_NazwaCeny5 <> '' 
    UNION ALL select 6 As Nr,twp_NazwaCeny6 As Cena FROM  tw_Parametr WHERE twp_NazwaCeny6 <> '' 
    UNION ALL select 7 As Nr,twp_NazwaCeny7 As Cena FROM  tw_Parametr WHERE twp_NazwaCeny7 <> '' 
    UNION ALL select 8 As Nr,twp_NazwaCeny8 As Cena FROM  tw_Parametr WHERE twp_NazwaCeny8 <> '' 
    UNION ALL select 9 As Nr,twp_NazwaCeny9 As Cena FROM  tw_Parametr WHERE twp_NazwaCeny9 <> '' 
    UNION ALL select 10 As Nr,twp_NazwaCeny10 As Cena FROM  tw_Parametr WHERE twp_NazwaCeny10 <> '' 
    )
    A WHERE A.Cena = '" + strCena.Replace("'", "''") + @"' ", this._sqlConn);
                                if (nrCeny2 != null)
                                {
                                    kontrahent.PoziomCenPrzySprzedazyId = nrCeny2;
                                }
                                break;
                            // The supervisor is a user matched by full name after trimming the
                            // cell. "Nazwisko Imie" order is tried first, then "Imie Nazwisko". An
                            // empty cell or a name matching neither order leaves OpiekunId
                            // unchanged.
                            case "kh_Opiekun":
                                string strOpiekun = this.m_Wartosci["kh_Opiekun"].ToString();
                                strOpiekun = strOpiekun.Trim();
                                if(strOpiekun != "" )
                                {
                                object idOpiekun = Sql.GetValueFromQuery(@"select uz_Id from pd_Uzytkownik where LTRIM(RTRIM((uz_Nazwisko+' '+uz_Imie))) = '" + strOpiekun.Replace("'", "''") + @"' ", this._sqlConn);
                                    if(idOpiekun != null )
                                    {
                                        kontrahent.OpiekunId = idOpiekun;
                                    }
                                    else
                                    {
                                        // This is the fallback for files that write the first name
                                        // first. The comparison again trims both ends of the
                                        // concatenated name.
                                        idOpiekun = Sql.GetValueFromQuery(@"select uz_Id from pd_Uzytkownik where LTRIM(RTRIM((uz_Imie+' '+uz_Nazwisko))) = '" + strOpiekun.Replace("'", "''") + @"' ", this._sqlConn);
                                    if(idOpiekun != null )
                                    {
                                        kontrahent.OpiekunId = idOpiekun;
                                    }
                                    }
                                }
                                break;
                            // This is assigned as text with no lookup and no own try. An exception
                            // from the property goes to the per-key catch.
                            case "kh_Kontakt":
                                string strKontakt = this.m_Wartosci["kh_Kontakt"].ToString();
                                kontrahent.CrmRodzajKontaktu = strKontakt;
                                break;
                            case "kh_ZrodloPozyskania":
                                string strZrodlo = this.m_Wartosci["kh_ZrodloPozyskania"].ToString();
                                object zrodlo = Sql.GetValueFromQuery(@"select zpo_Id from sl_CrmZrodloPozyskania where zpo_Nazwa = '" + strZrodlo.Replace("'", "''") + @"' ", this._sqlConn);
                                if(zrodlo != null)
                                {
                                    kontrahent.ZrodloPozyskaniaId = zrodlo;
                                }
                                break;
                            case "kh_Powitanie":
                                kontrahent.Powitanie = this.m_Wartosci["kh_Powitanie"].ToString();
                                break;
                            // The acquisition date is set only when Utlis.DateTimeFromString
                            // reports success. For unparseable text the existing date is kept, not
                            // the DateTime.Today starting value.
                            case "kh_DataPozyskania":
                                string dataString = this.m_Wartosci["kh_DataPozyskania"].ToString();
                                DateTime data = DateTime.Today;
                                if (Telvotia.Import.Utlis.DateTimeFromString(dataString, ref data))
                                {
                                    kontrahent.DataPozyskania = data;
                                }
                                break;
                            // An empty region or a name not found in sl_CrmRegion leaves RegionId
                            // as it was.
                            case "kh_Region":
                                try
                                {
                                    string strRegion = this.m_Wartosci["kh_Region"].ToString();
                                    if (strRegion != "")
                                    {
                                        object idReg = Sql.GetValueFromQuery(@"SELECT reg_Id from  sl_CrmRegion where reg_Nazwa = '" + strRegion.Replace("'", "''") + @"' ", this._sqlConn);
                                        if (idReg != null)
                                        {
                                            kontrahent.RegionId = idReg;
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu regionu kontrahenta: " + this.m_Wartosci["kh_Region"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
                            case "kh_GG":
                                try
                                {
                                    kontrahent.GaduGadu = this.m_Wartosci["kh_GG"].ToString();
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu nr GaduGadu: " + this.m_Wartosci["kh_GG"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
                            case "kh_Skype":
                                try
                                {
                                    kontrahent.Skype = this.m_Wartosci["kh_Skype"].ToString();
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu nr Skype: " + this.m_Wartosci["kh_Skype"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
                            case "kh_Regon":
                                try
                                {
                                    kontrahent.REGON = this.m_Wartosci["kh_Regon"].ToString();
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu regonu kontrahenta: " + this.m_Wartosci["kh_Regon"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
                            // On an existing contractor found by symbol this rewrites the same
                            // value. In NIP mode it can change the symbol of the matched
                            // contractor.
                            case "kh_Symbol":
                                try
                                {
                                    kontrahent.Symbol  = this.m_Wartosci["kh_Symbol"].ToString();
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu symbolu kontrahenta: " + this.m_Wartosci["kh_Symbol"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
                            // The value is matched after ToUpper. "D" or "DOSTAWCA" sets supplier,
                            // "O" or "ODBIORCA" sets recipient, and anything else, including an
                            // empty cell, sets the combined supplier-and-recipient type.
                            case "kh_Typ":
                                try
                                {
                                    string typString = this.m_Wartosci["kh_Typ"].ToString().ToUpper();
                                    switch (typString)
                                    {
                                        case "DOSTAWCA" :
                                        case "D":
                                            kontrahent.Typ = InsERT.KontrahentTypEnum.gtaKontrahentTypDostawca;
                                            break;
                                        case "O":
                                        case "ODBIORCA":
                                            kontrahent.Typ = InsERT.KontrahentTypEnum.gtaKontrahentTypOdbiorca;
                                            break;
                                        default :
                                            kontrahent.Typ = InsERT.KontrahentTypEnum.gtaKontrahentTypDostawcaOdbiorca;
                                            break;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu typu kontrahenta: " + this.m_Wartosci["kh_Typ"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
                            // The message is switched on and its text set only for non-empty
                            // input. An empty cell leaves an existing message and its flag
                            // unchanged.
                            case "kh_Komunikat":
                                try
                                {
                                    if (this.m_Wartosci["kh_Komunikat"].ToString().Length > 0)
                                    {
                                        kontrahent.Komunikat = true;
                                        kontrahent.KomunikatTekst = this.m_Wartosci["kh_Komunikat"].ToString();
                                    }
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu komunikatu kontrahenta: " + this.m_Wartosci["kh_Komunikat"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
                            // The return value of DateTimeFromString is not checked. The date
                            // assigned is whatever dataKomunikatu holds after the call, starting
                            // from today.
                            case "kh_KomunikatDataOd":
                                try
                                {
                                    object dataOd = this.m_Wartosci[key.ToString()];
                                    if (dataOd != null)
                                    {
                                        DateTime dataKomunikatu = DateTime.Today;
                                        Telvotia.Import.Utlis.DateTimeFromString(dataOd.ToString(), ref dataKomunikatu);
                                        kontrahent.KomunikatOdDnia = dataKomunikatu;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy ustawianiu daty wyświetlania komunikatu: " + this.m_Wartosci["kh_KomunikatDataOd"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
                            // The contractor becomes a person for "O", "2" or "OSOBA" in any
                            // letter case. Every other value, including empty, makes it a company.
                            case "kh_Rodzaj":
                                try
                                {
                                    if (this.m_Wartosci["kh_Rodzaj"].ToString().ToUpper() == "O" ||
                                        this.m_Wartosci["kh_Rodzaj"].ToString().ToUpper() == "2" ||
                                        this.m_Wartosci["kh_Rodzaj"].ToString().ToUpper() == "OSOBA")
                                        kontrahent.Osoba = true;
                                    else kontrahent.Osoba = false;
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu rodzaju kontrahenta: " + this.m_Wartosci["kh_Rodzaj"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
                            case "kh_NazwaPelna":
                                try
                                {
                                    /*nazwa pelna 2,3*/
                                    string nzwPe = this.m_Wartosci["kh_NazwaPelna"].ToString();
                                    string nzwPe2 = "";
                                    string nzwPe3 = "";
                                    if (this.m_Wartosci["kh_NazwaPelna2"] != null)
                                    {
                                        nzwPe2 = this.m_Wartosci["kh_NazwaPelna2"].ToString();
                                    }
                                    if (this.m_Wartosci["kh_NazwaPelna3"] != null)
                                    {
                                        nzwPe3 = this.m_Wartosci["kh_NazwaPelna3"].ToString();
                                    }
                                    if (nzwPe2.Length > 0)
                                    {
                                        nzwPe = nzwPe + "\r\n" + nzwPe2;
                                    }
                                    if (nzwPe3.Length > 0)
                                    {
                                        nzwPe = nzwPe + "\r\n" + nzwPe3;
                                    }
                                    /*koniec nazwa pelna 2,3*/
                                    kontrahent.NazwaPelna = nzwPe;
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu nazwy pełnej kontrahenta: " + this.m_Wartosci["kh_NazwaPelna"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
                            case "kh_Ulica":
                                try
                                {
                                    kontrahent.Ulica = this.m_Wartosci["kh_Ulica"].ToString();
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu ulicy kontrahenta: " + this.m_Wartosci["kh_Ulica"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
                            case "kh_NrDomu":
                                try
                                {
                                    kontrahent.NrDomu = this.m_Wartosci["kh_NrDomu"].ToString();
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu nr domu kontrahenta: " + this.m_Wartosci["kh_NrDomu"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
                            case "kh_NrLokalu":
                                try
                                {
                                    kontrahent.NrLokalu = this.m_Wartosci["kh_NrLokalu"].ToString();
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu nr domu kontrahenta: " + this.m_Wartosci["kh_NrLokalu"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
                            case "kh_KodPocztowy":
                                try
                                {
                                    kontrahent.KodPocztowy = this.m_Wartosci["kh_KodPocztowy"].ToString();
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu kodu pocztowego kontrahenta: " + this.m_Wartosci["kh_KodPocztowy"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
                            // A non-empty country name is looked up in sl_Panstwo. Unlike the
                            // region lookup, the result is assigned whether or not a row was
                            // found. The correspondence and delivery country keys below do the
                            // same for their own properties.
                            case "kh_Panstwo":
                                try
                                {
                                    if (this.m_Wartosci["kh_Panstwo"].ToString().Length > 0)
                                    {
                                        object panstwo = Sql.GetValueFromQuery(@"SELECT pa_Id from sl_Panstwo where pa_Nazwa = '" + this.m_Wartosci["kh_Panstwo"].ToString().Replace("'", "''") + @"' ", this._sqlConn);
                                        kontrahent.Panstwo = panstwo;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu państwa kontrahenta: " + this.m_Wartosci["kh_Panstwo"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
                            case "Koresp_kh_Panstwo":
                                try
                                {
                                    if (this.m_Wartosci["Koresp_kh_Panstwo"].ToString().Length > 0)
                                    {
                                        object panstwo = Sql.GetValueFromQuery(@"SELECT pa_Id from sl_Panstwo where pa_Nazwa = '" + this.m_Wartosci["Koresp_kh_Panstwo"].ToString().Replace("'", "''") + @"' ", this._sqlConn);
                                        kontrahent.CrmPanstwo = panstwo;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu państwa adresu koresp. kontrahenta: " + this.m_Wartosci["Koresp_kh_Panstwo"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
                            case "Dost_kh_Panstwo":
                                try
                                {
                                    if (this.m_Wartosci["Dost_kh_Panstwo"].ToString().Length > 0)
                                    {
                                        object panstwo = Sql.GetValueFromQuery(@"SELECT pa_Id from sl_Panstwo where pa_Nazwa = '" + this.m_Wartosci["Dost_kh_Panstwo"].ToString().Replace("'", "''") + @"' ", this._sqlConn);
                                        kontrahent.AdrDostPanstwo = panstwo;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu państwa adresu dost. kontrahenta: " + this.m_Wartosci["Dost_kh_Panstwo"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
							// The voivodeship is resolved by name the same way, again without a
							// null check, and the correspondence and delivery variants follow.
							case "kh_Wojewodztwo":
                                try
                                {
                                    if (this.m_Wartosci["kh_Wojewodztwo"].ToString().Length > 0)
                                    {
                                        object wojewodztwo = Sql.GetValueFromQuery(@"SELECT woj_Id from sl_Wojewodztwo where woj_Nazwa = '" + this.m_Wartosci["kh_Wojewodztwo"].ToString().Replace("'", "''") + @"' ", this._sqlConn);
                                        kontrahent.Wojewodztwo = wojewodztwo;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu województwa kontrahenta: " + this.m_Wartosci["kh_Wojewodztwo"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
							case "Koresp_kh_Wojewodztwo":
                                try
                                {
                                    if (this.m_Wartosci["Koresp_kh_Wojewodztwo"].ToString().Length > 0)
                                    {
                                        object wojewodztwo = Sql.GetValueFromQuery(@"SELECT woj_Id from sl_Wojewodztwo where woj_Nazwa = '" + this.m_Wartosci["Koresp_kh_Wojewodztwo"].ToString().Replace("'", "''") + @"' ", this._sqlConn);
                                        kontrahent.CrmWojewodztwo = wojewodztwo;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu koresp. województwa kontrahenta: " + this.m_Wartosci["Koresp_kh_Wojewodztwo"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
							case "Dost_kh_Wojewodztwo":
                                try
                                {
                                    if (this.m_Wartosci["Dost_kh_Wojewodztwo"].ToString().Length > 0)
                                    {
                                        object wojewodztwo = Sql.GetValueFromQuery(@"SELECT woj_Id from sl_Wojewodztwo where woj_Nazwa = '" + this.m_Wartosci["Dost_kh_Wojewodztwo"].ToString().Replace("'", "''") + @"' ", this._sqlConn);
                                        kontrahent.AdrDostWojewodztwo = wojewodztwo;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu adr. dost. województwa kontrahenta: " + this.m_Wartosci["Dost_kh_Wojewodztwo"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
                            case "kh_Miejscowosc":
                                try
                                {
                                    kontrahent.Miejscowosc = this.m_Wartosci["kh_Miejscowosc"].ToString();
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu miejscowości kontrahenta: " + this.m_Wartosci["kh_Miejscowosc"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
                            case "kh_NIP":
                                try
                                {
                                    kontrahent.NIP = this.m_Wartosci["kh_NIP"].ToString();
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu NIPu kontrahenta: " + this.m_Wartosci["kh_NIP"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
                            case "kh_StronaWWW":
                                try
                                {
                                    kontrahent.WWW = this.m_Wartosci["kh_StronaWWW"].ToString();
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu strony WWW kontrahenta: " + this.m_Wartosci["kh_StronaWWW"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
                            case "kh_Email":
                                try
                                {
                                    kontrahent.Email = this.m_Wartosci["kh_Email"].ToString();
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu adresu Email kontrahenta: " + this.m_Wartosci["kh_Email"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
                            // A non-empty name is stored as is. An empty name instead sets the
                            // correspondence-address flag from whether Koresp_kh_Ulica has text,
                            // so the flag matches the Koresp_kh_Ulica case in whatever order the
                            // two keys are processed.
                            case "Koresp_kh_Nazwa":
                                try
                                {
                                    if (this.m_Wartosci["Koresp_kh_Nazwa"].ToString().Length > 0)
                                    {
                                        kontrahent.CrmNazwa = this.m_Wartosci["Koresp_kh_Nazwa"].ToString();
                                    }
                                    else
                                    {
                                        // Without a name the address stays on when its street is imported.
                                        kontrahent.CrmAdresKorespondencyjny = Convert.ToString(this.m_Wartosci["Koresp_kh_Ulica"]).Length > 0;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu nazwy kontrahenta do korespondencji: " + this.m_Wartosci["Koresp_kh_Nazwa"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
                            // The street drives the correspondence-address flag. Non-empty text
                            // turns it on and stores the street, and empty text turns it off. The
                            // number, postcode and town keys below are written without touching
                            // the flag.
                            case "Koresp_kh_Ulica":
                                try
                                {
                                    if (this.m_Wartosci["Koresp_kh_Ulica"].ToString().Length > 0)
                                    {
                                        kontrahent.CrmAdresKorespondencyjny = true;
                                        kontrahent.CrmUlica = this.m_Wartosci["Koresp_kh_Ulica"].ToString();
                                    }
                                    else
                                    {
                                        kontrahent.CrmAdresKorespondencyjny = false;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu ulicy koresp. kontrahenta: " + this.m_Wartosci["Koresp_kh_Ulica"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
                            case "Koresp_kh_NrDomu":
                                try
                                {
                                    kontrahent.CrmNrDomu = this.m_Wartosci["Koresp_kh_NrDomu"].ToString();
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu nr domu koresp. kontrahenta: " + this.m_Wartosci["Koresp_kh_NrDomu"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
                            case "Koresp_kh_NrLokalu":
                                try
                                {
                                    kontrahent.CrmNrLokalu = this.m_Wartosci["Koresp_kh_NrLokalu"].ToString();
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu nr lokalu koresp. kontrahenta: " + this.m_Wartosci["Koresp_kh_NrLokalu"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
                            case "Koresp_kh_KodPocztowy":
                                try
                                {
                                    kontrahent.CrmKodPocztowy = this.m_Wartosci["Koresp_kh_KodPocztowy"].ToString();
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu kodu pocztowego koresp. kontrahenta: " + this.m_Wartosci["Koresp_kh_KodPocztowy"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
                            case "Koresp_kh_Miejscowosc":
                                try
                                {
                                    kontrahent.CrmMiejscowosc = this.m_Wartosci["Koresp_kh_Miejscowosc"].ToString();
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu miejscowości koresp. kontrahenta: " + this.m_Wartosci["Koresp_kh_Miejscowosc"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
                            // An empty delivery name sets AdresDostawy from whether Dost_kh_Ulica
                            // has text, which can turn the delivery address off. A non-empty name
                            // is stored without changing the flag.
                            case "Dost_kh_Nazwa":
                                try
                                {
                                    if (this.m_Wartosci["Dost_kh_Nazwa"].ToString().Length > 0)
                                    {
                                        kontrahent.AdrDostNazwa = this.m_Wartosci["Dost_kh_Nazwa"].ToString();
                                    }
                                    else
                                    {
                                        // Without a name the address stays on when its street is imported.
                                        kontrahent.AdresDostawy = Convert.ToString(this.m_Wartosci["Dost_kh_Ulica"]).Length > 0;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu nazwy dostawy kontrahenta: " + this.m_Wartosci["Dost_kh_Nazwa"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
                            // The eight generic fields receive the raw cell object with no
                            // conversion. The keys exist only for slots given a label in
                            // kh_ParametrG.
                            case "kh_Pole1":
                                kontrahent.Pole1 = this.m_Wartosci["kh_Pole1"];
                                break;
                            case "kh_Pole2":
                                kontrahent.Pole2 = this.m_Wartosci["kh_Pole2"];
                                break;
                            case "kh_Pole3":
                                kontrahent.Pole3 = this.m_Wartosci["kh_Pole3"];
                                break;
                            case "kh_Pole4":
                                kontrahent.Pole4 = this.m_Wartosci["kh_Pole4"];
                                break;
                            case "kh_Pole5":
                                kontrahent.Pole5 = this.m_Wartosci["kh_Pole5"];
                                break;
                            case "kh_Pole6":
                                kontrahent.Pole6 = this.m_Wartosci["kh_Pole6"];
                                break;
                            case "kh_Pole7":
                                kontrahent.Pole7 = this.m_Wartosci["kh_Pole7"];
                                break;
                            case "kh_Pole8":
                                kontrahent.Pole8 = this.m_Wartosci["kh_Pole8"];
                                break;
                            // A non-empty street turns the delivery address on. An empty one
                            // leaves the flag alone; only the empty-name case above can turn it
                            // off.
                            case "Dost_kh_Ulica":
                                try
                                {
                                    if (this.m_Wartosci["Dost_kh_Ulica"].ToString().Length > 0)
                                    {
                                        kontrahent.AdresDostawy = true;
                                        kontrahent.AdrDostUlica = this.m_Wartosci["Dost_kh_Ulica"].ToString();
                                    }
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu ulicy dost. kontrahenta: " + this.m_Wartosci["Dost_kh_Ulica"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
                            case "Dost_kh_NrDomu":
                                try
                                {
                                    kontrahent.AdrDostNrDomu = this.m_Wartosci["Dost_kh_NrDomu"].ToString();
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu nr domu dost. kontrahenta: " + this.m_Wartosci["Dost_kh_NrDomu"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
                            case "Dost_kh_NrLokalu":
                                try
                                {
                                    kontrahent.AdrDostNrLokalu = this.m_Wartosci["Dost_kh_NrLokalu"].ToString();
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu nr lokalu dost. kontrahenta: " + this.m_Wartosci["Dost_kh_NrLokalu"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
                            case "Dost_kh_KodPocztowy":
                                try
                                {
                                    kontrahent.AdrDostKodPocztowy = this.m_Wartosci["Dost_kh_KodPocztowy"].ToString();
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu kodu pocztowego dost. kontrahenta: " + this.m_Wartosci["Dost_kh_KodPocztowy"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
                            case "Dost_kh_Miejscowosc":
                                try
                                {
                                    kontrahent.AdrDostMiejscowosc = this.m_Wartosci["Dost_kh_Miejscowosc"].ToString();
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu miejscowości dost. kontrahenta: " + this.m_Wartosci["Dost_kh_Miejscowosc"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
                            // The credit limit is parsed as a decimal under the current culture.
                            // Text that does not parse leaves the limit unchanged. The
                            // per-document limit follows the same rule.
                            case "kh_MaxWartKred":
                                try
                                {
                                    string MaxWartKred = this.m_Wartosci["kh_MaxWartKred"].ToString();
                                    decimal maxWartKredyt = 0;
                                    if (decimal.TryParse(MaxWartKred, out maxWartKredyt))
                                    {
                                        kontrahent.KredytMaksWartosc = maxWartKredyt;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu maks.wartości kredytu" + this.m_Wartosci["kh_MaxWartKred"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
                            case "kh_MaxWartDokKred":
                                try
                                {
                                    string MaxWartDokKred = this.m_Wartosci["kh_MaxWartDokKred"].ToString();
                                    decimal maxWartDokKredyt = 0;
                                    if (decimal.TryParse(MaxWartDokKred, out maxWartDokKredyt))
                                    {
                                        kontrahent.KredytMaksWartoscDokumentu = maxWartDokKredyt;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu maks.wartości dokumentu na kredyt" + this.m_Wartosci["kh_MaxWartDokKred"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
                            // The counts are parsed with int.TryParse, so a value such as "3.0" or
                            // "3,5" fails and leaves the stored count unchanged. The same applies
                            // to the days-late limit below.
                            case "kh_MaxDokKred":
                                try
                                {
                                    string maxDokKred = this.m_Wartosci["kh_MaxDokKred"].ToString();
                                    int maxIleDokKred = 0;
                                    if (int.TryParse(maxDokKred, out maxIleDokKred))
                                    {
                                        kontrahent.KredytMaksLiczbaDokumentow = maxIleDokKred;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu maks.liczby dok kredytowanych " + this.m_Wartosci["kh_MaxDokKred"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
                            case "kh_MaxDniSp":
                                try
                                {
                                    string maxDni = this.m_Wartosci["kh_MaxDniSp"].ToString();
                                    int maxDniSp = 0;
                                    if (int.TryParse(maxDni, out maxDniSp))
                                    {
                                        kontrahent.KredytMaksLiczbaDniSpoznienia = maxDniSp;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu maks.liczby dni spóźn. " + this.m_Wartosci["kh_MaxDniSp"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
                            // Four single-number columns share this handler and go through
                            // DodajTelefon. An empty cell is not filtered out here.
                            case "Telefon":
                            case "Telefon2":
                            case "Telefon3":
                            case "Telefon4":
                                try
                                {
                                    string telefon = this.m_Wartosci[key].ToString();
                                    DodajTelefon(kontrahent, telefon);
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu telefonu kontrahenta: " + this.m_Wartosci[key].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
                            // The fax is added as a phone entry, but only after checking every
                            // existing phone number, so a fax equal to an already-added phone
                            // number is not added again.
                            case "Faks":
                                try
                                {
                                    string Faks = this.m_Wartosci[key].ToString();
                                    bool bNieDodawaj = false;
                                    //sprawdz czy juz taki sam nie ma
                                    for (int nT = 1; nT <= kontrahent.Telefony.Liczba; nT++)
                                    {
                                        InsERT.KhTelefon numerTel = (InsERT.KhTelefon)kontrahent.Telefony.get_Element(nT);
                                        if (numerTel.Numer.ToString() == Faks)
                                            bNieDodawaj = true;
                                    }

                                    if (!bNieDodawaj)
                                    {
                                        InsERT.KhTelefon numerTelefonu = (InsERT.KhTelefon)kontrahent.Telefony.Dodaj();
                                        // Rodzaj is set to true on the new entry before the number
                                        // is written. This is the only thing that sets the fax
                                        // entry apart from the numbers added by DodajTelefon.
                                        numerTelefonu.Rodzaj = true;
                                        numerTelefonu.Numer = Faks;
                                    }

                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu telefonu kontrahenta: " + this.m_Wartosci[key].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
                            // Empty numbers are skipped. An account already on the contractor with
                            // exactly the same text is not added again, and its bank name is not
                            // updated.
                            case "kh_RachBank":
                            case "kh_RachBank2":
                                try
                                {
                                    string numer = this.m_Wartosci[key].ToString();
                                    bool bNieDodawaj = false;

                                    if (numer.Length > 0)
                                    {
                                        //sprawdz czy juz taki sam nie ma
                                        for (int nT = 1; nT <= kontrahent.Rachunki.Liczba; nT++)
                                        {
                                            InsERT.KhRachunek nrKonta = (InsERT.KhRachunek)kontrahent.Rachunki.get_Element(nT);
                                            if (nrKonta.Numer.ToString() == numer)
                                                bNieDodawaj = true;
                                        }

                                        if (!bNieDodawaj)
                                        {
                                            InsERT.KhRachunek nrKonta = (InsERT.KhRachunek)kontrahent.Rachunki.Dodaj();
                                            nrKonta.Numer = numer;
                                            // The bank name defaults to "Nr rachunku". It is
                                            // replaced by kh_RachBankBank for the first account or
                                            // kh_RachBank2Bank for the second, but only when that
                                            // value is present and not empty.
                                            string nazwaBanku = "Nr rachunku";
                                            if (key.ToString() == "kh_RachBank")
                                            {
                                                object bank = this.m_Wartosci["kh_RachBankBank"];
                                                if (bank != null)
                                                    if (bank.ToString().Length > 0)
                                                        nazwaBanku = bank.ToString();
                                            }
                                            else
                                            {
                                                object bank = this.m_Wartosci["kh_RachBank2Bank"];
                                                if (bank != null)
                                                    if (bank.ToString().Length > 0)
                                                        nazwaBanku = bank.ToString();
                                            }
                                            nrKonta.Bank = nazwaBanku;
                                        }
                                    }

                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu rachunku bankowego kontrahenta: " + this.m_Wartosci[key].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
                            // The group is resolved like a feature in PrzypiszCeche. An unknown
                            // non-empty name is inserted into sl_GrupaKh with an id from
                            // Sql.GetIdentyfikator and then assigned. This case has no own try, so
                            // a failure goes to the per-key catch.
                            case "kh_Grupa":
                                object grupa = Sql.GetValueFromQuery(@"SELECT grk_Id from sl_GrupaKh where grk_Nazwa = '" + this.m_Wartosci["kh_Grupa"].ToString().Replace("'", "''") + @"'", this._sqlConn);
                                if (grupa == null && this.m_Wartosci["kh_Grupa"].ToString() != "")
                                {
                                    grupa = Sql.GetIdentyfikator("sl_GrupaKh", this._sqlConn);
                                    //dodanie grupy do slownika
                                    Sql.ExecuteCommand("INSERT INTO sl_GrupaKh values (" + grupa.ToString() + ",'" + this.m_Wartosci["kh_Grupa"].ToString().Replace("'", "''") + @"')", this._sqlConn);
                                }
                                if (grupa != null)
                                {
                                    kontrahent.GrupaId = grupa;
                                }
                                break;
                            case "kh_Uwagi":
                                try
                                {
                                    kontrahent.Uwagi = this.m_Wartosci["kh_Uwagi"].ToString();
                                }
                                catch (Exception ex)
                                {
                                    BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu uwag kontrahenta: " + this.m_Wartosci["kh_Uwagi"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                                }
                                break;
                        }
                        // A "pwri_" key carries a select-field identifier that is written without
                        // translation. Substring(5) drops the "pwri_" prefix, and the Length > 4
                        // test keeps Substring(0, 4) from throwing on short keys.
                        if (key.ToString().Length > 4 && key.ToString().Substring(0, 4) == "pwri")
                        {
                            string polewl = key.ToString().Substring(5);
                            kontrahent.set_PoleWlasne(polewl, this.m_Wartosci[key]);
                        }
                        // "pwr_" keys encode the field type in the character right after the
                        // prefix. The two prefix tests cannot both match, because character 3 is
                        // "i" in one and "_" in the other.
                        if (key.ToString().Length > 4 && key.ToString().Substring(0, 4) == "pwr_")
                        {
                            string value = key.ToString().Substring(5);
                            // int.Parse of one character assumes a single-digit type. For example,
                            // "pwr_4Waga" gives type 4 and name "Waga".
                            int nTyp = int.Parse(key.ToString().Substring(4, 1));
                            switch (nTyp)
                            {
                                case 1:
                                    kontrahent.set_PoleWlasne(value, this.m_Wartosci[key]);
                                    break;
                                case 2:
                                    // Integer fields accept a decimal point or comma and drop the
                                    // fraction. For example, "12.7" becomes "12,7", is cut to "12"
                                    // and is stored as 12. Empty text makes int.Parse throw, which
                                    // the per-key catch logs.
                                    string strInt = this.m_Wartosci[key].ToString().Replace(".", ",");
                                    if (strInt.IndexOf(",") >= 0)
                                    {
                                        strInt = strInt.Substring(0, strInt.IndexOf(","));
                                    }
                                    kontrahent.set_PoleWlasne(value, int.Parse(strInt));
                                    break;
                                case 3:
                                    kontrahent.set_PoleWlasne(value, this.m_Wartosci[key].ToString());
                                    break;
                                case 4:
                                    // Dots are turned into commas before decimal.Parse, so the
                                    // result follows the current culture's separator. Where the
                                    // separator is a comma, "3.5" and "3,5" both give 3.5.
                                    kontrahent.set_PoleWlasne(value, decimal.Parse(this.m_Wartosci[key].ToString().Replace(".", ",")));
                                    break;
                                case 5:
                                case 6:
                                    // pole select
                                    string komendaSql = @"select pwp_Select from pw_Pole where pwp_TypObiektu = -12 and pwp_Nazwa = '" + value.Replace("'", "''") + @"' ";
                                    // The stored pwp_Select text of the field is itself a query.
                                    // It is run once here only to learn its column names.
                                    komendaSql = Sql.GetValueFromQuery(komendaSql, this._sqlConn).ToString();
                                    System.Data.DataTable dtPolaSelect = Sql.TableFromQuery(komendaSql, this._sqlConn);
                                    // The first column is taken as the identifier and the second
                                    // as the displayed value. The stored query must return at
                                    // least two columns, otherwise Columns[1] throws.
                                    string columnNameKey = dtPolaSelect.Columns[0].ColumnName;
                                    string columnNameValue = dtPolaSelect.Columns[1].ColumnName;
                                    // The stored query is wrapped as subquery A and filtered on
                                    // the displayed value. For example, columns (Id, Nazwa) and
                                    // input "Czerwony" give SELECT Id FROM (...) A WHERE
                                    // A.Nazwa='Czerwony'. No match leaves the field unchanged.
                                    string komendaWartoscIdSql = "SELECT " + columnNameKey + " FROM (" + komendaSql + ") A WHERE A." + columnNameValue + "='" + this.m_Wartosci[key].ToString().Replace("'", "''") + "' ";
                                    object iid = Sql.GetValueFromQuery(komendaWartoscIdSql, this._sqlConn);
                                    if (iid != null)
                                        kontrahent.set_PoleWlasne(value, iid);
                                    break;
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        BriralorLog.getInstance().SimpleWriteToLogAppend(ex.ToString() + " błąd przy wprowadzaniu: " + key.ToString() + " : " + this.m_Wartosci[key].ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                    }
                }
                // The fallbacks and the save run after every key has been applied. An exception
                // here is handled according to m_nObslugaBledu instead of the outer catch.
                try
                {
                    // An empty full name is built as kh_Imie, a space and kh_Nazwisko, then
                    // trimmed. For example, only a surname " B" trims to "B". Missing keys are
                    // skipped through ContainsKey.
                    if (kontrahent.NazwaPelna.ToString() == "")
                    {
                        String nazwaPelna = "";
                        if (this.m_Wartosci.ContainsKey("kh_Imie"))
                            nazwaPelna += this.m_Wartosci["kh_Imie"].ToString();
                        if (this.m_Wartosci.ContainsKey("kh_Nazwisko"))
                            nazwaPelna += " " + this.m_Wartosci["kh_Nazwisko"].ToString();
                        nazwaPelna = nazwaPelna.Trim();
                        try
                        {
                            kontrahent.NazwaPelna = nazwaPelna;
                        }
                        catch (Exception)
                        {
                            BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu nazwy pełnej kontrahenta: " + nazwaPelna, "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                        }
                    }
                    // An empty short name is built the same way. A present kh_Nazwisko key also
                    // marks the contractor as a person, even when its value is empty.
                    if (kontrahent.Nazwa.ToString() == "")
                    {
                        String nazwa = "";
                        if (this.m_Wartosci.ContainsKey("kh_Imie"))
                            nazwa += this.m_Wartosci["kh_Imie"].ToString();
                        if (this.m_Wartosci.ContainsKey("kh_Nazwisko"))
                        {
                            nazwa += " " + this.m_Wartosci["kh_Nazwisko"].ToString();
                            try
                            {
                                // Failure to set Osoba is ignored on purpose, so the name can
                                // still be filled in.
                                kontrahent.Osoba = true;
                            }
                            catch (Exception)
                            {
                            }
                        }
                        nazwa = nazwa.Trim();
                        // The same 50-character cut as in the kh_Nazwa case is applied before
                        // assignment.
                        if (nazwa.Length > 50)
                        {
                            nazwa = nazwa.Substring(0, 50);
                        }
                        try
                        {
                            kontrahent.Nazwa = nazwa;
                        }
                        catch (Exception)
                        {
                            BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu nazwy kontrahenta: " + nazwa, "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                        }
                    }
                    // If the short name is still empty, it falls back to the first 50 characters
                    // of the full name. For example, a 60-character full name gives a 50-character
                    // short name. A full name joined with CRLF keeps the line break if it falls
                    // within those 50 characters.
                    if (kontrahent.Nazwa.ToString().Length == 0 && kontrahent.NazwaPelna.ToString().Length > 0)
                    {
                        string nazwaTmp = kontrahent.NazwaPelna.ToString();
                        if (nazwaTmp.Length > 50)
                        {
                            nazwaTmp = nazwaTmp.Substring(0, 50);
                        }
                        kontrahent.Nazwa = nazwaTmp;
                    }
                    Console.WriteLine(kontrahent.KredytKupieckiProcent.ToString());
                    // kontrahent.Zapisz stores the object. Every SQL update below targets kh_Id =
                    // id, so they can only run after the row exists and its identifier is known.
                    kontrahent.Zapisz();
                    // The identifier is read before Zamknij closes the object; the updates below
                    // use this copy.
                    string id = kontrahent.Identyfikator.ToString();
                    kontrahent.Zamknij();

                    // The PESEL is written directly to kh__Kontrahent after saving instead of
                    // through the object. It is written even when empty, so an empty cell clears
                    // the stored value.
                    if (this.m_Wartosci.ContainsKey("kh_Pesel"))
                    {
                        try
                        {
                            string peselv = this.m_Wartosci["kh_Pesel"].ToString();
                            Sql.ExecuteCommand(@"UPDATE kh__Kontrahent set kh_Pesel = '" + peselv.Replace("'", "''") + @"' WHERE kh_Id = " + id, this._sqlConn);
                        }
                        catch (Exception ex)
                        {
                            BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu PESELU kontrahenta: " + this.m_Wartosci["kh_Pesel"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                        }
                    }
                    // The first name is written by SQL only when it is non-empty. The address-name
                    // update further down reads this column back.
                    if (this.m_Wartosci.ContainsKey("kh_Imie") && this.m_Wartosci["kh_Imie"].ToString().Length > 0)
                    {
                        try
                        {
                            string imie = this.m_Wartosci["kh_Imie"].ToString();
                            Sql.ExecuteCommand(@"UPDATE kh__Kontrahent set kh_Imie = '" + imie.Replace("'", "''") + @"' WHERE kh_Id = " + id, this._sqlConn);
                        }
                        catch (Exception ex)
                        {
                            BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu imienia kontrahenta: " + this.m_Wartosci["kh_Imie"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                        }
                    }
                    // When a Telefon key is present, the phone on the contractor's type-1 address
                    // is set to the tel__Ewid number marked tel_Podstawowy = 1 and tel_Rodzaj = 1
                    // for that address. Errors here are swallowed without a log entry.
                    if (this.m_Wartosci.ContainsKey("Telefon"))
                    {
                        try
                        {
                            string commandAdr = @"UPDATE AG 
SET AG.adr_Telefon = tel_Numer
from adr__Ewid AG inner join tel__Ewid on tel_IdAdresu = adr_Id
where tel_Podstawowy = 1 and tel_Rodzaj = 1 and adr_TypAdresu = 1 and  adr_IdObiektu  = " + id;
                            Sql.ExecuteCommand(commandAdr, this._sqlConn);
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                    // The surname is written by SQL when non-empty. That also triggers the
                    // address-name updates below, which combine it with the kh_Imie stored just
                    // before.
                    if (this.m_Wartosci.ContainsKey("kh_Nazwisko") && this.m_Wartosci["kh_Nazwisko"].ToString().Length > 0)
                    {
                        try
                        {
                            string nazwisko = this.m_Wartosci["kh_Nazwisko"].ToString();
                            Sql.ExecuteCommand(@"UPDATE kh__Kontrahent set kh_Nazwisko = '" + nazwisko.Replace("'", "''") + @"' WHERE kh_Id = " + id, this._sqlConn);
                        }
                        catch (Exception ex)
                        {
                            BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu nazwiska kontrahenta: " + this.m_Wartosci["kh_Nazwisko"].ToString() + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                        }

                        /*spolszczenie nazwy dla osoby fizycznej*/
                        try
                        {
                            // The contractor's type-1 address name is overwritten with the trimmed
                            // "kh_Imie kh_Nazwisko" taken from the saved row, replacing the name
                            // set through the object.
                            string commandAdr = @"UPDATE AG 
SET 
adr_Nazwa = LTRIM(RTRIM(kh_Imie+' ' +kh_Nazwisko))
from adr__Ewid AG inner join kh__Kontrahent on kh_Id = adr_IdObiektu and adr_TypAdresu = 1
where kh_Id = " + id;
                            // Address history rows are updated too, but only where adrh_Nazwa is
                            // empty, so existing history names are kept. Both updates run in
                            // sequence, and their errors are swallowed without logging.
                            string commandAdrH = @"UPDATE AH 
SET 
adrh_Nazwa = LTRIM(RTRIM(kh_Imie+' ' +kh_Nazwisko))
from adr_Historia AH inner join adr__Ewid on adr_Id = adrh_IdAdresu inner join kh__Kontrahent on kh_Id = adr_IdObiektu and adr_TypAdresu = 1
where kh_Id = " + id + " and adrh_Nazwa = ''";
                            Sql.ExecuteCommand(commandAdr, this._sqlConn);
                            Sql.ExecuteCommand(commandAdrH, this._sqlConn);
                        }
                        catch (Exception ex)
                        {

                        }
                        /*koniec spolszczenia*/
                    }
                    // Success is reported even if some fields failed and were only logged.
                    return 1;
                }
                catch (Exception ex)
                {
                    BriralorLog.getInstance().SimpleWriteToLogAppend(@"[Zapisz] - nie można zapisać kontrahenta: " + kontrahent.Nazwa + " " + kontrahent.Symbol + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                    // A save failure is logged first. m_nObslugaBledu then decides the rest: 2
                    // shows the contractor with Wyswietl(false), closes it and reports success
                    // (1); 1 logs again, closes and returns 3.
                    if (this.m_nObslugaBledu == 2)
                    {
                        // Wyswietl(false) is called before Zamknij, so the object is shown while
                        // it is still open.
                        kontrahent.Wyswietl(false);
                        kontrahent.Zamknij();
                        return 1;
                    }
                    else if (this.m_nObslugaBledu == 1)
                    {
                        BriralorLog.getInstance().SimpleWriteToLogAppend(@"[Zapisz] - nie można zapisać kontrahenta: " + kontrahent.Nazwa + " " + kontrahent.Symbol + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                        kontrahent.Zamknij();
                        return 3;
                    }
                    else
                    {
                        // For 3 the contractor is logged again and closed before returning 2. Any
                        // other value returns 2 without closing it.
                        if (this.m_nObslugaBledu == 3)
                        {
                            BriralorLog.getInstance().SimpleWriteToLogAppend(@"[Zapisz] - nie można zapisać kontrahenta: " + kontrahent.Nazwa + " " + kontrahent.Symbol + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                            kontrahent.Zamknij();
                        }
                        return 2;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions not caught inside, such as a failed cast of m_oSferaObject or a
                // lookup failure, end here with code 2. They carry only the exception message, not
                // the row number.
                BriralorLog.getInstance().SimpleWriteToLogAppend("Wystąpił nieoczekiwany wyjątek: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                return 2;
            }

        }
    }
}
