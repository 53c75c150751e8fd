/*
 * Imports one product row at a time through the InsERT product objects, with some columns written
 * by direct SQL. InitPola builds m_Pola, the map of every key Zapisz understands to its display
 * label; part of it comes from the custom field names and price levels defined in the database.
 * WczytajSchemat reads which column identifies an existing product. Zapisz uses that column to
 * find or create the product, applies each key of m_Wartosci to it, then saves or shows it. It
 * ends with SQL updates keyed by the saved id. AktualizujJM fills up to five extra units of
 * measure, and UstawCene sets one price level.
 */
using System;
using System.Collections;
using System.Data;
using System.Net;
using InsERT;
using Telvotia.DBUtils;

namespace Telvotia.Import
{
	/// <summary>
	/// Uses the base class's m_Wartosci (the row's values by key), _sqlConn and m_oSferaObject,
	/// plus the mode fields m_nTrybAktualizacji, m_nObslugaNieaktywnego, m_nWyswietlanie,
	/// m_bPominPuste and m_nObslugaBledu. Of the inherited fields it assigns only m_Pola and
	/// m_nIdObiektu.
	/// </summary>
	public class TowarImportowany : ObiektImportowany
	{
		/// <summary>
		/// Chooses the column Zapisz matches against tw__Towar: 99 the product id, 1 the symbol, 2
		/// the main barcode, 3 the supplier's symbol. Any other value does no lookup, so every row
		/// is treated as a new product.
		/// </summary>
		public int m_nRodzajSynchronizacji;

		/// <summary>
		/// Warehouse id that the tw_Stan branch of Zapisz uses to pick the current stock row from
		/// tw_Stan.
		/// </summary>
		public int m_nIdMagDoStanow;

		/// <summary>
		/// Set by the tw_Stan branch to the amount by which the file stock exceeds the current
		/// stock, with m_cyIloscRozch zeroed. When the two stocks are equal, both fields keep their
		/// earlier values.
		/// </summary>
		public decimal m_cyIloscPrzych;

		/// <summary>
		/// Counterpart of m_cyIloscPrzych: the amount by which the current stock exceeds the file
		/// stock, with m_cyIloscPrzych zeroed.
		/// </summary>
		public decimal m_cyIloscRozch;

		/// <summary>
		/// Loads the base schema, then reads the sync column for schema nId. IsNull turns a stored
		/// NULL into 0, which matches no case in Zapisz's switch. The direct int cast requires the
		/// column to come back as an int.
		/// </summary>
		public override void WczytajSchemat(int nId)
		{
			base.WczytajSchemat(nId);
			object value = Sql.GetValueFromQuery("SELECT IsNull(tps_Pole,0) FROM quadanix_SchematyImportuObiektow_PoleSync WHERE tps_IdSchematuPS = " + nId, _sqlConn);
			// When no row is found, the value set earlier stays in place, which is 1 if InitPola
			// has run.
			if (value != null && value != DBNull.Value)
			{
				m_nRodzajSynchronizacji = ((int)(value));
			}
		}

		/**
		 * Metoda ustawia mozliwe wartosci pol XML 
		 */
		protected override void InitPola()
		{
			// Defaults to matching by symbol; WczytajSchemat overwrites this when it runs
			// afterwards and finds a schema row.
			m_nRodzajSynchronizacji = 1;
			// A new table is built on each call, so keys from an earlier database state do not
			// remain.
			m_Pola = new Hashtable();
			m_Pola.Add(("tw_Id"), ("IdTowaru (tw_Id)"));
			m_Pola.Add(("Aktywny"), ("Aktywny"));
			m_Pola.Add(("tw_Nazwa"), ("Nazwa"));
			m_Pola.Add(("tw_Symbol"), ("Symbol"));
			m_Pola.Add(("tw_EAN"), ("Kod kreskowy"));
			m_Pola.Add(("tw_EAN2"), ("Dodatkowy kod kreskowy"));
			m_Pola.Add(("tw_EAN3"), ("Dodatkowy kod kreskowy 2"));
			m_Pola.Add(("tw_PelnaCharaketerystyka"), ("Pełna charakterystyka"));
			m_Pola.Add(("tw_SklepInternetowy"), ("Pozycja do sklepu internetowego (T - tak,N - nie)"));
			m_Pola.Add(("tw_SerwisAukcyjny"), ("Pozycja do serwisu aukcyjnego (T - tak,N - nie)"));
			m_Pola.Add(("tw_SprzedazMobilna"), ("Pozycja do sprzedaży mobilnej (T - tak,N - nie)"));
			m_Pola.Add(("tw_Opis"), ("Opis"));
			m_Pola.Add(("tw_Stan"), ("Stan"));
			m_Pola.Add(("tw_JM"), ("JM"));
			m_Pola.Add(("tw_VAT"), ("VAT [%]"));
			m_Pola.Add(("tw_VATZakupu"), ("VAT zakupu [%]"));
			// Reads the eight product text field names from the first row of tw_Parametr, so the
			// method throws if that table is empty. Only named slots get a tw_Pole key: names in
			// slots 1 and 4 give tw_Pole1 and tw_Pole4.
			DataTable tblParametry = Sql.TableFromQuery("SELECT twp_Nazwa1,twp_Nazwa2,twp_Nazwa3,twp_Nazwa4,twp_Nazwa5,twp_Nazwa6,twp_Nazwa7,twp_Nazwa8 from tw_Parametr", _sqlConn);
			int i;
			for (i = 1; i <= 8; i += 1)
			{
				if (tblParametry.Rows[0]["twp_Nazwa"+i].ToString().Length > 0)
				{
					m_Pola.Add(("tw_Pole"+i), ("Pole własne "+tblParametry.Rows[0]["twp_Nazwa"+i].ToString()));
				}
			}
			// Custom fields for object type -14 come from pw_Pole. The key joins the type digit
			// and the name, so type 3 with name Kolor gives pwr_3Kolor, which Zapisz later splits
			// at positions 4 and 5.
			DataTable tblPolaWlasne = Sql.TableFromQuery("select pwp_Typ,pwp_Nazwa from pw_Pole where pwp_TypObiektu = -14", _sqlConn);
			foreach (DataRow dr in tblPolaWlasne.Rows)
			{
				// Hashtable.Add throws ArgumentException on a repeated key, so two pw_Pole rows
				// with the same type and name stop InitPola here.
				m_Pola.Add(("pwr_"+dr["pwp_Typ"]+dr["pwp_Nazwa"]), ("Pole własne "+dr["pwp_Nazwa"]));
				if ((int)dr["pwp_Typ"] == 5 || (int)dr["pwp_Typ"] == 6)  //Lista wartosci lub Tabela wartosci
				{
					// The pwri_ key lets a row supply the stored value itself instead of the
					// displayed text; Zapisz passes it to set_PoleWlasne unchanged.
					m_Pola.Add(("pwri_"+dr["pwp_Nazwa"]), ("Pole własne "+dr["pwp_Nazwa"]+" - identyfikator "));
				}
			}
			// Slot 0 is the catalogue price; Zapisz reads it directly and does not pass it through
			// UstawCene.
			m_Pola.Add(("tc_CenaNetto0"), ("Cena kartotekowa"));
			// Price level keys are numbered by a running count of named levels, not by slot. Names
			// only in slots 1 and 3 give tc_CenaNetto1/tc_CenaBrutto1 and
			// tc_CenaNetto2/tc_CenaBrutto2, and Zapisz uses that number as the index into
			// towar.Ceny.
			DataTable tblNazwyCen = Sql.TableFromQuery("SELECT twp_NazwaCeny1,twp_NazwaCeny2,twp_NazwaCeny3,twp_NazwaCeny4,twp_NazwaCeny5,twp_NazwaCeny6,twp_NazwaCeny7,twp_NazwaCeny8,twp_NazwaCeny9,twp_NazwaCeny10 from tw_Parametr", _sqlConn);
			int iLicz = 0;
			for (i = 1; i <= 10; i += 1)
			{
				if (tblNazwyCen.Rows[0]["twp_NazwaCeny"+i].ToString().Length > 0)
				{
					iLicz += 1;
					m_Pola.Add(("tc_CenaNetto"+iLicz), ("Cena "+tblNazwyCen.Rows[0]["twp_NazwaCeny"+i].ToString()+" netto"));
					m_Pola.Add(("tc_CenaBrutto"+iLicz), ("Cena "+tblNazwyCen.Rows[0]["twp_NazwaCeny"+i].ToString()+" brutto"));
				}
			}
			m_Pola.Add(("Grupa"), ("Grupa"));
			m_Pola.Add(("Cecha1"), ("Cecha 1"));
			m_Pola.Add(("Cecha2"), ("Cecha 2"));
			m_Pola.Add(("Cecha3"), ("Cecha 3"));
			m_Pola.Add(("Cecha4"), ("Cecha 4"));
			m_Pola.Add(("Cecha5"), ("Cecha 5"));
			m_Pola.Add(("Cecha6"), ("Cecha 6"));
			m_Pola.Add(("Cecha7"), ("Cecha 7"));
			m_Pola.Add(("Cecha8"), ("Cecha 8"));
			m_Pola.Add(("JM1_Nazwa"), ("Dodatkowa JM 1 - nazwa"));
			m_Pola.Add(("JM1_Przelicznik"), ("Dodatkowa JM 1 - przelicznik"));
			m_Pola.Add(("JM2_Nazwa"), ("Dodatkowa JM 2 - nazwa"));
			m_Pola.Add(("JM2_Przelicznik"), ("Dodatkowa JM 2 - przelicznik"));
			m_Pola.Add(("JM3_Nazwa"), ("Dodatkowa JM 3 - nazwa"));
			m_Pola.Add(("JM3_Przelicznik"), ("Dodatkowa JM 3 - przelicznik"));
			m_Pola.Add(("JM4_Nazwa"), ("Dodatkowa JM 4 - nazwa"));
			m_Pola.Add(("JM4_Przelicznik"), ("Dodatkowa JM 4 - przelicznik"));
			m_Pola.Add(("JM5_Nazwa"), ("Dodatkowa JM 5 - nazwa"));
			m_Pola.Add(("JM5_Przelicznik"), ("Dodatkowa JM 5 - przelicznik"));
			m_Pola.Add(("tw_UzupJM"), ("Intrastat - uzupełniająca JM"));
			m_Pola.Add(("tw_Pkwiu"), ("Pkwiu"));
			m_Pola.Add(("tw_SWW"), ("SWW"));
			m_Pola.Add(("tw_IdDostawcy"), ("Podstawowy dostawca (symbol kontrahenta)"));
			m_Pola.Add(("tw_DostSymbol"), ("Symbol towaru u dostawcy"));
			m_Pola.Add(("tw_UrzNazwa"), ("Nazwa dla urządzeń fiskalnych"));
			m_Pola.Add(("tw_PLU"), ("PLU"));
			m_Pola.Add(("tw_StanMin"), ("Stan minimalny"));
			m_Pola.Add(("tw_WWW"), ("Adres WWW"));
			m_Pola.Add(("tw_Masa"), ("Masa"));
			m_Pola.Add(("tw_Objetosc"), ("Objętość"));
			m_Pola.Add(("tw_KodCN"), ("Intrastat - Kod towaru wg CN"));
			m_Pola.Add(("tw_KodKraju"), ("Intrastat - Kod kraju pochodzenia"));
			m_Pola.Add(("tw_Rodzaj"), ("Rodzaj (T - towar,U - usługa,O - opakowanie,K - komplet)"));
			m_Pola.Add(("tw_OtwartaCena"), ("Otwarta cena na kasie (T - tak, N - nie)"));
			m_Pola.Add(("tw_DoWazenia"), ("Towar przeznaczony do ważenia (T - tak N - nie)"));
			m_Pola.Add(("tw_Uwagi"), ("Uwagi"));
			m_Pola.Add(("tw_Charakterystyka"), ("Charakterystyka"));
			m_Pola.Add(("tw_IdProducenta"), ("Producent (symbol kontrahenta)"));
			m_Pola.Add(("tw_SymbolKompletu"), ("Symbol kompletu"));
			m_Pola.Add(("tw_ID_Producenta"), ("Producent (id kontrahenta)"));
			m_Pola.Add(("tw_ID_Dostawcy"), ("Podstawowy dostawca  (id kontrahenta)"));
			m_Pola.Add(("tw_Zdjecie"), ("Zdjęcie (ścieżka do pliku)"));
			m_Pola.Add(("tw_ZdjecieURL"), ("Zdjęcie (URL do pliku)"));
			m_Pola.Add(("Model"), ("Model"));
		}

		/// <summary>
		/// Reads the value stored under strNazwaPola, swaps dots for commas and parses it with the
		/// current culture, so "12.50" becomes "12,50". A value that does not parse leaves the
		/// price unchanged. Any exception, such as a missing value, is swallowed here and never
		/// reaches the import log.
		/// </summary>
		private void UstawCene(TwCena cena, bool bNetto, string strNazwaPola)
		{
			try
			{
				string strCena = m_Wartosci[(strNazwaPola)].ToString();
				strCena = strCena.Replace(".", ",");
				decimal cyCena = 0;
				if (decimal.TryParse(strCena, out cyCena))
				{
					if (bNetto)
						cena.Netto = cyCena;
					else
						cena.Brutto = cyCena;
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Imports the current row. Returns 1 after a save or display, 4 when the update mode or an
		/// inactive product skips the row, 3 or 2 after a failed save depending on m_nObslugaBledu,
		/// and 2 when anything escapes the outer try. The steps run in order: lookup, load or
		/// create, apply each key, save, then the SQL updates that need the saved id.
		/// </summary>
		public override int Zapisz(int nNrWiersza)
		{
			try
			{
				bool bPokaz = false;
				Towar towar = null;
				// The Sfera object must be a Subiekt; otherwise the cast throws and the outer
				// catch returns 2.
				Subiekt subiekt = ((Subiekt)(m_oSferaObject));
				// These four values drive the lookup below, and the EAN is used again for the main
				// barcode update after the save.
				object EAN = m_Wartosci[("tw_EAN")];
				object Symbol = m_Wartosci[("tw_Symbol")];
				object TowarId = m_Wartosci[("tw_Id")];
				object DostSymbol = m_Wartosci[("tw_DostSymbol")];
				// Starts as null, so a row without a value in the key column adds a new product.
				// Each lookup replaces it with an id, or with null when nothing is found.
				object TowarIdtmp = null;
				// -1 means tw_SprzedazMobilna was not applied, so the closing UPDATE is skipped; 0
				// or 1 is written after the save.
				int nSprzedazMobilna = -1;
				string strUzupJM = "";
				// Only used to name the product in the skip messages.
				string obsglaIdentyfikator = "";

				switch (m_nRodzajSynchronizacji) 
				{
					// The id must parse as an int before it goes into the query; text such as
					// "12a" gives no match, so the row is treated as a new product.
					case 99:
						if (TowarId != null)
						{
							int nTowarId;
							if (int.TryParse(TowarId.ToString(), out nTowarId))
								TowarIdtmp = Sql.GetValueFromQuery("SELECT tw_Id from tw__Towar WHERE tw_Id = " + nTowarId + " ", _sqlConn);
							else
								TowarIdtmp = null;
							obsglaIdentyfikator = TowarId.ToString();
						}
						break;
					case 1:
						if (Symbol != null)
						{
							// Quotes are doubled before the symbol is placed inside the SQL string
							// literal, so AB'C becomes AB''C.
							TowarIdtmp = Sql.GetValueFromQuery("SELECT tw_Id from tw__Towar WHERE tw_Symbol='" + Symbol.ToString().Replace("'", "''") + "' ", _sqlConn);
							obsglaIdentyfikator = Symbol.ToString();
						}
						break;
					case 2:
						if (EAN != null)
						{
							TowarIdtmp = Sql.GetValueFromQuery("SELECT tw_Id from tw__Towar WHERE tw_PodstKodKresk='" + EAN.ToString().Replace("'", "''") + "' ", _sqlConn);
							obsglaIdentyfikator = EAN.ToString();
						}
						break;
					case 3:
						if (DostSymbol != null)
						{
							TowarIdtmp = Sql.GetValueFromQuery("SELECT tw_Id from tw__Towar WHERE tw_DostSymbol='" + DostSymbol.ToString().Replace("'", "''") + "' ", _sqlConn);
							obsglaIdentyfikator = DostSymbol.ToString();
						}
						break;
				}
				// This only writes to the log; execution continues and the mode checks below still
				// decide what happens to the row.
				if ((Symbol == null && EAN == null) && TowarIdtmp == null)
				{
					BriralorLog.getInstance().SimpleWriteToLogAppend("[Zapisz] - nie można zapisać towaru bez symbolu/kodu kreskowego", "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
				}
				bool bDodawanyTowar = false;
				// A match counts only when it is neither null nor DBNull. Update mode 2 or 3 loads
				// the existing product for changes; mode 1 skips it with code 4.
				if (TowarIdtmp != null && TowarIdtmp != DBNull.Value)
				{
					if (m_nTrybAktualizacji == 3 || m_nTrybAktualizacji == 2)
					{
						towar = ((Towar)(subiekt.TowaryManager.Wczytaj(TowarIdtmp)));
						// An inactive product is either reactivated and saved at once, when
						// m_nObslugaNieaktywnego is 2, or closed and skipped with code 4.
						if (((bool)(towar.Aktywny)) == false)
						{
							if (m_nObslugaNieaktywnego == 2)
							{
								BriralorLog.getInstance().SimpleWriteToLogAppend("Wiersz nr:" + nNrWiersza + "  towar aktywowany: " + towar.Symbol, "TowaryAktywowane.txt", BriralorLog.LOG_ERROR, true);
								towar.Aktywny = true;
								towar.Zapisz();
							}
							else
							{
								BriralorLog.getInstance().SimpleWriteToLogAppend("Wiersz nr:" + nNrWiersza + " pominięty towar: " + towar.Symbol + " nieaktywny", "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
								towar.Zamknij();
								return 4;
							}
						}
					}
					else
					{
						BriralorLog.getInstance().SimpleWriteToLogAppend("Wiersz nr:" + nNrWiersza + " pominięty, towar : " + obsglaIdentyfikator, "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
						return 4;
					}
				}
				else if (TowarIdtmp == null || TowarIdtmp == DBNull.Value)
				{
					// Update mode 1 or 3 allows adding; mode 2 skips the row. tw_Rodzaj picks the
					// kind: U service, K set, O packaging, each in either case. Any other text, or
					// no value, gives a plain product.
					if (m_nTrybAktualizacji == 3 || m_nTrybAktualizacji == 1)
					{
						//dodawanie
						bDodawanyTowar = true;
						object uRodzaj = m_Wartosci[("tw_Rodzaj")];
						if (uRodzaj != null)
						{
							if (uRodzaj.ToString() == "U" || uRodzaj.ToString() == "u")
							{
								towar = subiekt.TowaryManager.DodajUsluge();
							}
							else if (uRodzaj.ToString() == "K" || uRodzaj.ToString() == "k")
							{
								towar = subiekt.TowaryManager.DodajKomplet();
							}
							else if (uRodzaj.ToString() == "O" || uRodzaj.ToString() == "o")
							{
								towar = subiekt.TowaryManager.DodajOpakowanie();
							}
							else
							{
								//domyslny towar
								towar = subiekt.TowaryManager.DodajTowar();
							}
						}
						else
						{
							//domyslny towar
							towar = subiekt.TowaryManager.DodajTowar();
						}
						
					}
					else
					{
						BriralorLog.getInstance().SimpleWriteToLogAppend("Wiersz nr:" + nNrWiersza + " pominięty, towar : " + obsglaIdentyfikator, "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
						return 4;
					}
				}
				// Decides whether the product is shown instead of saved: 1 never, 2 only new
				// products, 3 only existing ones, 4 always. Any other value leaves bPokaz false.
				switch (m_nWyswietlanie) 
				{
					case 1:
						/* zapisz zawsze*/
						bPokaz = false;
						break;

					case 2:
						/*pokazuj tylko dodany */
						if (bDodawanyTowar)
							bPokaz = true;
						else
							bPokaz = false;
						break;

					case 3:
						/*pokazuj tylko zmieniony */
						if (bDodawanyTowar)
							bPokaz = false;
						else
							bPokaz = true;
						break;

					case 4:
						bPokaz = true;
						break;
				}
				// These three are collected in the key loop and written by SQL after the save,
				// once the product id is known.
				string strJM = "";
				string strPojazniaj = "";
				string strOtwarcia = "";

				// The catalogue price is parsed as it is, without the dot-to-comma swap the other
				// prices get; text that does not parse leaves the price unchanged.
				if (m_Wartosci.ContainsKey ("tc_CenaNetto0")) {
					if (!m_bPominPuste || m_Wartosci["tc_CenaNetto0"].ToString () != "") {
						var strCenaKartot = m_Wartosci["tc_CenaNetto0"].ToString ();
						decimal cenakart = 0;
						if (decimal.TryParse (strCenaKartot, out cenakart)) {
							towar.CenaKartotekowa = cenakart;
						}
					}
				}

				// VAT is resolved by symbol first. When no symbol matches, the rate is tried as a
				// number after removing % and spaces: "23%" is looked up as vat_Stawka = 23. The
				// parsed rate is written back with a dot so SQL reads it as a number.
				if (m_Wartosci.ContainsKey ("tw_VAT") || m_Wartosci.ContainsKey ("tw_VATZakupu")) {
					// With skipping on, the emptiness check looks at tw_VAT and falls back to
					// tw_VATZakupu only when tw_VAT is null.
					if (!m_bPominPuste || (m_Wartosci ["tw_VAT"] ?? m_Wartosci ["tw_VATZakupu"]).ToString () != "") {
						decimal cySt = 0;
						object oVatSp = null;
						if(m_Wartosci ["tw_VAT"] != null)
							oVatSp = Sql.GetValueFromQuery ("SELECT vat_Id from sl_StawkaVat where vat_Symbol = '" + m_Wartosci ["tw_VAT"].ToString ().Replace ("'", "''") + "' order by vat_Id ", _sqlConn);
						object oVatZak = null;
						if(m_Wartosci ["tw_VATZakupu"] != null)
							oVatZak = Sql.GetValueFromQuery ("SELECT vat_Id from sl_StawkaVat where vat_Symbol = '" + m_Wartosci ["tw_VATZakupu"].ToString ().Replace ("'", "''") + "' order by vat_Id ", _sqlConn);
						if (oVatSp == null && m_Wartosci ["tw_VAT"] != null && decimal.TryParse(m_Wartosci["tw_VAT"].ToString().Replace(".", ",") .Replace ("%", "") .Trim (), out cySt)) {
							oVatSp = Sql.GetValueFromQuery ("SELECT vat_Id from sl_StawkaVat where vat_Stawka = " + cySt.ToString ().Replace (",", ".") + " order by vat_Id ", _sqlConn);
						}
						if (oVatZak == null && m_Wartosci ["tw_VATZakupu"] != null && decimal.TryParse(m_Wartosci["tw_VATZakupu"].ToString().Replace(".", ",") .Replace ("%", "") .Trim (), out cySt)) {
							oVatZak = Sql.GetValueFromQuery ("SELECT vat_Id from sl_StawkaVat where vat_Stawka = " + cySt.ToString ().Replace (",", ".") + " order by vat_Id ", _sqlConn);
						}
						// The sale rate is set first because the purchase rate is compared with
						// it. A purchase rate equal to the sale rate is left following the sale
						// rate; a different one turns VatZakJakPrzySp off before ZakupVatId is
						// set.
						if (oVatSp != null) {
							towar.SprzedazVatId = ((int)(oVatSp));
						}
						if (oVatZak != null && ((int)(towar.SprzedazVatId))!= ((int)(oVatZak))) {
							towar.VatZakJakPrzySp = false;
							towar.ZakupVatId = ((int)(oVatZak));
						}
					}
				}

				bool bJMDodatkowe = false;
				// Each key in the row is applied in turn. An exception from one key is logged with
				// the key and value, and the loop continues, so one bad cell does not stop the
				// product. With m_bPominPuste set, empty cells are skipped and the product keeps
				// its current values.
				foreach (var strKey in m_Wartosci.Keys) {
					try {
						if (!m_bPominPuste || m_Wartosci [strKey.ToString ()].ToString ().Length > 0) {
							switch (strKey.ToString ()) {
                                case "tw_Stan":
                                    decimal cyStanAktualny = 0;
									Console.WriteLine (towar.Identyfikator.ToString ());

                                    // When the identifier is empty, the current stock stays 0, so
                                    // the whole file amount goes to m_cyIloscPrzych.
                                    if (towar.Identyfikator.ToString() != "")
                                    {
										object oStan = Sql.GetValueFromQuery ("SELECT st_Stan from tw_Stan where st_TowId = " + towar.Identyfikator.ToString () + " and st_MagId = " +  m_nIdMagDoStanow, _sqlConn);
										if (oStan != null) {
											cyStanAktualny = ((decimal)(oStan));
										}
									}
									string strStan = m_Wartosci["tw_Stan"].ToString();
									decimal cyST = 0;
									// A dot is read as the decimal comma; an unreadable cell leaves the stock as it is.
									if (!decimal.TryParse(strStan.Replace(".", ","), out cyST))
										break;
									// For example, current stock 10 and file stock 15 give
									// m_cyIloscPrzych 5 and m_cyIloscRozch 0; file stock 7 gives
									// m_cyIloscRozch 3 and m_cyIloscPrzych 0. Only these fields
									// change, and the stock itself is not written here.
									if (cyST > cyStanAktualny) {
										m_cyIloscPrzych = cyST - cyStanAktualny;
										m_cyIloscRozch = 0;
									}
									if (cyST < cyStanAktualny) {
										m_cyIloscRozch = cyStanAktualny - cyST;
										m_cyIloscPrzych = 0;
									}
									break;
								case "tw_Charakterystyka":
									try {
										towar.Charakterystyka= m_Wartosci["tw_Charakterystyka"].ToString();
									} catch (Exception)
									{
										BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu charaktertstyki towaru: " + m_Wartosci["tw_Charakterystyka"], "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
									}
									break;
								case "Aktywny":
									try {
										// Only 0, N or NIE in any case deactivate the product; any
										// other text, including an empty one when skipping is off,
										// activates it.
										if (m_Wartosci["Aktywny"].ToString() == "0" || m_Wartosci["Aktywny"].ToString().ToUpper() == "N" || m_Wartosci["Aktywny"].ToString().ToUpper() == "NIE")
										{
											towar.Aktywny = false;
										}
										else
										{
											towar.Aktywny = true;
										}
									} catch (Exception)
									{
									}
									break;
								case "tw_Nazwa":
									try {
										// Names are cut to 50 characters before assignment,
										// symbols to 20, and descriptions and remarks to 255.
										if (m_Wartosci["tw_Nazwa"].ToString().Length > 50)
										{
											towar.Nazwa= m_Wartosci["tw_Nazwa"].ToString().Substring(0, 50);
										}
										else
										{
											towar.Nazwa = m_Wartosci["tw_Nazwa"].ToString();
										}
									} catch (Exception)
									{
										BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu nazwy towaru: " + m_Wartosci["tw_Nazwa"], "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
									}
									break;
								case "tw_Symbol":
									try {
										string strSymbol = m_Wartosci["tw_Symbol"].ToString();
										if (strSymbol.Length > 20)
										{
											towar.Symbol = strSymbol.Substring(0, 20);
										}
										else
										{
											towar.Symbol = strSymbol;
										}
									} catch (Exception)
									{
										BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu symbolu towaru: " + m_Wartosci["tw_Symbol"], "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
									}
									break;
								case "tw_Opis":
									try {
										if (m_Wartosci["tw_Opis"].ToString().Length > 255)
										{
											towar.Opis= m_Wartosci["tw_Opis"].ToString().Substring(0, 255);
										}
										else
										{
											towar.Opis = m_Wartosci["tw_Opis"].ToString();
										}
									} catch (Exception)
									{
										BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy wprowadzaniu opisu towaru: " + m_Wartosci["tw_Opis"], "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
									}
									break;
								case "twp_Nazwa1":
									towar.Pole1 = m_Wartosci["twp_Nazwa1"].ToString();
									break;
								case "twp_Nazwa2":
									towar.Pole2 = m_Wartosci["twp_Nazwa2"].ToString();
									break;
								case "twp_Nazwa3":
									towar.Pole3 = m_Wartosci["twp_Nazwa3"].ToString();
									break;
								case "twp_Nazwa4":
									towar.Pole4 = m_Wartosci["twp_Nazwa4"].ToString();
									break;
								case "twp_Nazwa5":
									towar.Pole5 = m_Wartosci["twp_Nazwa5"].ToString();
									break;
								case "twp_Nazwa6":
									towar.Pole6 = m_Wartosci["twp_Nazwa6"].ToString();
									break;
								case "twp_Nazwa7":
									towar.Pole7 = m_Wartosci["twp_Nazwa7"].ToString();
									break;
								case "twp_Nazwa8":
									towar.Pole8 = m_Wartosci["twp_Nazwa8"].ToString();
									break;
								case "tc_CenaNetto1":
									// towar.Ceny is indexed from 1, and the number in the key
									// picks the level. The netto and brutto keys for one number
									// therefore change the same TwCena.
									TwCena cenaNetto1 = ((TwCena)(towar.Ceny.get_Element(1)));
									UstawCene(cenaNetto1, true, "tc_CenaNetto1");
									break;
								case "tc_CenaNetto2": 
									TwCena cenaNetto2 = ((TwCena)(towar.Ceny.get_Element(2)));
									UstawCene(cenaNetto2, true, "tc_CenaNetto2");
									break;
								case "tc_CenaNetto3":
									TwCena cenaNetto3 = ((TwCena)(towar.Ceny.get_Element(3)));
									UstawCene(cenaNetto3, true, "tc_CenaNetto3");
									break;
								case "tc_CenaNetto4":
									TwCena cenaNetto4 = ((TwCena)(towar.Ceny.get_Element(4)));
									UstawCene(cenaNetto4, true, "tc_CenaNetto4");
									break;
								case "tc_CenaNetto5":
									TwCena cenaNetto5 = ((TwCena)(towar.Ceny.get_Element(5)));
									UstawCene(cenaNetto5, true, "tc_CenaNetto5");
									break;
								case "tc_CenaNetto6":
									TwCena cenaNetto6 = ((TwCena)(towar.Ceny.get_Element(6)));
									UstawCene(cenaNetto6, true, "tc_CenaNetto6");
									break;
								case "tc_CenaNetto7":
									TwCena cenaNetto7 = ((TwCena)(towar.Ceny.get_Element(7)));
									UstawCene(cenaNetto7, true, "tc_CenaNetto7");
									break;
								case "tc_CenaNetto8":
									TwCena cenaNetto8 = ((TwCena)(towar.Ceny.get_Element(8)));
									UstawCene(cenaNetto8, true, "tc_CenaNetto8");
									break;
								case "tc_CenaNetto9":
									TwCena cenaNetto9 = ((TwCena)(towar.Ceny.get_Element(9)));
									UstawCene(cenaNetto9, true, "tc_CenaNetto9");
									break;
								case "tc_CenaNetto10":
									TwCena cenaNetto10 = ((TwCena)(towar.Ceny.get_Element(10)));
									UstawCene(cenaNetto10, true, "tc_CenaNetto10");
									break;
								case "tc_CenaBrutto1":
									TwCena cenaBrutto1 = ((TwCena)(towar.Ceny.get_Element(1)));
									UstawCene(cenaBrutto1, false, "tc_CenaBrutto1");
									break;
								case "tc_CenaBrutto2":
									TwCena cenaBrutto2 = ((TwCena)(towar.Ceny.get_Element(2)));
									UstawCene(cenaBrutto2, false, "tc_CenaBrutto2");
									break;
								case "tc_CenaBrutto3":
									TwCena cenaBrutto3 = ((TwCena)(towar.Ceny.get_Element(3)));
									UstawCene(cenaBrutto3, false, "tc_CenaBrutto3");
									break;
								case "tc_CenaBrutto4":
									TwCena cenaBrutto4 = ((TwCena)(towar.Ceny.get_Element(4)));
									UstawCene(cenaBrutto4, false, "tc_CenaBrutto4");
									break;
								case "tc_CenaBrutto5":
									TwCena cenaBrutto5 = ((TwCena)(towar.Ceny.get_Element(5)));
									UstawCene(cenaBrutto5, false, "tc_CenaBrutto5");
									break;
								case "tc_CenaBrutto6":
									TwCena cenaBrutto6 = ((TwCena)(towar.Ceny.get_Element(6)));
									UstawCene(cenaBrutto6, false, "tc_CenaBrutto6");
									break;
								case "tc_CenaBrutto7":
									TwCena cenaBrutto7 = ((TwCena)(towar.Ceny.get_Element(7)));
									UstawCene(cenaBrutto7, false, "tc_CenaBrutto7");
									break;
								case "tc_CenaBrutto8":
									TwCena cenaBrutto8 = ((TwCena)(towar.Ceny.get_Element(8)));
									UstawCene(cenaBrutto8, false, "tc_CenaBrutto8");
									break;
								case "tc_CenaBrutto9":
									TwCena cenaBrutto9 = ((TwCena)(towar.Ceny.get_Element(9)));
									UstawCene(cenaBrutto9, false, "tc_CenaBrutto9");
									break;
								case "tc_CenaBrutto10":
									TwCena cenaBrutto10 = ((TwCena)(towar.Ceny.get_Element(10)));
									UstawCene(cenaBrutto10, false, "tc_CenaBrutto10");
									break;
								// The base unit is only remembered here; it is written to the
								// three unit columns after the save.
								case "tw_JM":
									strJM = m_Wartosci["tw_JM"].ToString();
									break;
								case "tw_UzupJM":
									strUzupJM = m_Wartosci["tw_UzupJM"].ToString();
									break;
								case "Grupa":
									// Groups are matched by exact name and created on first use. A
									// new id from GetIdentyfikator is inserted with a NULL third
									// column, so later rows naming the same group reuse it.
									if (m_Wartosci["Grupa"].ToString() != "")
									{
										object oGrupa = Sql.GetValueFromQuery("SELECT grt_Id from sl_GrupaTw where grt_Nazwa = '" + m_Wartosci["Grupa"].ToString().Replace("'", "''") + "'", _sqlConn);
										if (oGrupa == null && m_Wartosci["Grupa"].ToString() != "")
										{
											oGrupa = Sql.GetIdentyfikator("sl_GrupaTw", _sqlConn);
											Sql.ExecuteCommand("INSERT INTO sl_GrupaTw values (" + oGrupa + ",'" + m_Wartosci["Grupa"].ToString().Replace("'", "''") + "',NULL)", _sqlConn);
										}
										if (oGrupa != null)
										{
											towar.GrupaId = oGrupa;
										}
									}
									break;
								case "Model":
									// Models and features use the same find-or-create step as
									// groups. An empty value still runs the lookup but inserts
									// nothing, so it is assigned only if a row with an empty name
									// already exists.
									object oModel = Sql.GetValueFromQuery("SELECT mdt_Id from sl_ModelTw where mdt_Nazwa = '" + m_Wartosci[strKey.ToString()].ToString().Replace("'", "''") + "' ", _sqlConn);
									if (oModel == null && m_Wartosci[strKey.ToString()].ToString() != "")
									{
										oModel = Sql.GetIdentyfikator("sl_ModelTw", _sqlConn);
										Sql.ExecuteCommand("INSERT INTO sl_ModelTw VALUES (" + oModel + ",'" + m_Wartosci[strKey.ToString()].ToString().Replace("'", "''") + "' )", _sqlConn);
									}
									if (oModel != null)
									{
										towar.ModelId = oModel;
									}
									break;
								case "Cecha1":
								case "Cecha2":
								case "Cecha3":
								case "Cecha4":
								case "Cecha5":
								case "Cecha6":
								case "Cecha7":
								case "Cecha8":
									object oCech = Sql.GetValueFromQuery("SELECT ctw_Id from sl_CechaTw where ctw_Nazwa = '" + m_Wartosci[strKey.ToString()].ToString().Replace("'", "''") + "' ", _sqlConn);
									if (oCech == null && m_Wartosci[strKey.ToString()].ToString() != "")
									{
										oCech = Sql.GetIdentyfikator("sl_CechaTw", _sqlConn);
										Sql.ExecuteCommand("INSERT INTO sl_CechaTw VALUES (" + oCech + ",'" + m_Wartosci[strKey.ToString()].ToString().Replace("'", "''") + "' )", _sqlConn);
									}
									if (oCech != null)
									{
										// The new feature is checked against those the product
										// already carries, so a feature named in two Cecha
										// columns, or already present, is added only once.
										bool bCechaIstnieje = false;
										for (int p = 1; p <= towar.Cechy.Liczba; p += 1)
										{
											TwCecha twCechaTemp = ((TwCecha)(towar.Cechy.get_Element(p)));
											if (((int)(twCechaTemp.Id)) == ((int)(oCech)))
											{
												bCechaIstnieje = true;
											}
										}
										if (!bCechaIstnieje)
										{
											towar.Cechy.Dodaj(oCech);
										}
									}
									break;
								case "tw_Pole1":
									towar.Pole1=(m_Wartosci["tw_Pole1"]);
									break;
								case "tw_Pole2":
									towar.Pole2 = (m_Wartosci["tw_Pole2"]);
									break;
								case "tw_Pole3":
									towar.Pole3 = (m_Wartosci["tw_Pole3"]);
									break;
								case "tw_Pole4":
									towar.Pole4 = (m_Wartosci["tw_Pole4"]);
									break;
								case "tw_Pole5":
									towar.Pole5 = (m_Wartosci["tw_Pole5"]);
									break;
								case "tw_Pole6":
									towar.Pole6 = (m_Wartosci["tw_Pole6"]);
									break;
								case "tw_Pole7":
									towar.Pole7 = (m_Wartosci["tw_Pole7"]);
									break;
								case "tw_Pole8":
									towar.Pole8 = (m_Wartosci["tw_Pole8"]);
									break;
								case "tw_Pkwiu":
									towar.PKWiU = (m_Wartosci["tw_Pkwiu"]);
									break;
								case "tw_SWW":
									towar.SWW = (m_Wartosci["tw_SWW"]);
									break;
								// A supplier or producer given by symbol is resolved to kh_Id, and
								// an unknown symbol leaves the current link. The tw_ID_ variants
								// take the id directly and only print a parse error.
								case "tw_IdDostawcy":
									string strIdDostawcy = m_Wartosci["tw_IdDostawcy"].ToString();
									object oDostawcaId = Sql.GetValueFromQuery("SELECT kh_Id from kh__Kontrahent where kh_Symbol='" + strIdDostawcy.Replace("'", "''") + "' ", _sqlConn);
									if (oDostawcaId == null)
									{
										break;
									}
									towar.DostawcaId = oDostawcaId;
									break;
								case "tw_IdProducenta":
									string strIdProducenta = m_Wartosci["tw_IdProducenta"].ToString();
									object oProducentID = Sql.GetValueFromQuery("SELECT kh_Id from kh__Kontrahent where kh_Symbol='" + strIdProducenta.Replace("'", "''") + "' ", _sqlConn);
									if (oProducentID == null)
									{
										break;
									}
									towar.ProducentId = oProducentID;
									break;
								case "tw_ID_Producenta":
									try {
										towar.ProducentId = int.Parse(m_Wartosci["tw_ID_Producenta"].ToString());
									} catch (Exception ex) {
										Console.WriteLine (ex.Message.ToString ());
									}
									break;
								case "tw_ID_Dostawcy":
									try {
										towar.DostawcaId = int.Parse(m_Wartosci["tw_ID_Dostawcy"].ToString());
									} catch (Exception ex) {
										Console.WriteLine (ex.Message.ToString ());
									}
									break;
								case "tw_ZdjecieURL":
									try {
										// The picture is downloaded into an Img folder under the
										// current directory, named after the last /-separated part
										// of the URL. The full path must still start with that
										// folder; a name that resolves elsewhere throws, and the
										// error is only printed.
										BriralorLog.CreateDir (Utlis.getCurrentDir () + "\\Img");
										using (var client = new WebClient()) {
											string pobranyUrl = m_Wartosci["tw_ZdjecieURL"].ToString().Trim();
											string sNazwaObrazka = System.IO.Path.GetFileName (pobranyUrl.Substring (pobranyUrl.LastIndexOf ("/") + 1));
											string katalogImg = System.IO.Path.GetFullPath (Utlis.getCurrentDir () + "\\Img");
											string path = System.IO.Path.GetFullPath (System.IO.Path.Combine (katalogImg, sNazwaObrazka));
											if (!path.StartsWith (katalogImg.TrimEnd ('\\') + "\\", StringComparison.OrdinalIgnoreCase)) {
												throw new ArgumentException ("Nieprawidłowa nazwa pliku zdjęcia: " + sNazwaObrazka);
											}
											client.DownloadFile(pobranyUrl, path);
											long lRozmiarPliku = new System.IO.FileInfo (path).Length;
											// Only a non-empty download is attached.
											if (lRozmiarPliku > 0) {
												//pobranoobraz
												bool bIstnieje = false;
												bool bGlowne = false;
												// A stored picture whose byte length equals the file
												// size counts as the same picture, so a 2048-byte
												// download beside a 2048-byte stored picture is not
												// added. The new picture becomes the main one only
												// when none of the stored pictures is main.
												if (towar.Identyfikator.ToString () != "")
												{
													string strSqlZdjecia = "SELECT zd_Glowne,zd_Zdjecie from tw_ZdjecieTw WHERE zd_IdTowar = "+towar.Identyfikator.ToString();
													DataTable tblZdjecia = Sql.TableFromQuery(strSqlZdjecia,_sqlConn);
													foreach (DataRow drZdjecie in tblZdjecia.Rows)
													{
														if (tblZdjecia.Rows.Count > 0)
														{
															byte[] bZdj = null;
															bZdj = ((byte[])(drZdjecie["zd_Zdjecie"]));
															if(lRozmiarPliku == bZdj.Length) {
																bIstnieje = true;
															}
															if((bool)drZdjecie["zd_Glowne"]) {
																bGlowne = true;
															}
														}
													}
												}
												if(!bIstnieje) {
													TwZdjecie twZdj = ((TwZdjecie)(towar.Zdjecia.Dodaj(path)));
													if(!bGlowne)
														twZdj.Glowne = true;
												}
											}
										}
									} catch (Exception ex) {
										Console.WriteLine (ex.Message.ToString ());
									}
									break;
								case "tw_Zdjecie":
									try { 
										string strZdjecie = m_Wartosci["tw_Zdjecie"].ToString().Trim();
										Console.WriteLine (strZdjecie);
										// A local path is attached on the same terms as a
										// downloaded picture: the file must exist, and it is
										// skipped when a stored picture has exactly its size.
										if(System.IO.File.Exists(m_Wartosci["tw_Zdjecie"].ToString().Trim())) 
										{
											long lRozmiarPliku = new System.IO.FileInfo (m_Wartosci["tw_Zdjecie"].ToString().Trim()).Length;

											bool bIstnieje = false;
											bool bGlowne = false;
											if (towar.Identyfikator.ToString () != "")
											{
												string strSqlZdjecia = "SELECT zd_Glowne,zd_Zdjecie from tw_ZdjecieTw WHERE zd_IdTowar = "+towar.Identyfikator.ToString();
												DataTable tblZdjecia = Sql.TableFromQuery(strSqlZdjecia,_sqlConn);
												foreach (DataRow drZdjecie in tblZdjecia.Rows)
												{
													if (tblZdjecia.Rows.Count > 0)
													{
														byte[] bZdj = null;
														bZdj = ((byte[])(drZdjecie["zd_Zdjecie"]));
														if(lRozmiarPliku == bZdj.Length) {
															bIstnieje = true;
														}
														if((bool)drZdjecie["zd_Glowne"]) {
															bGlowne = true;
														}
													}
												}
											}
											if(!bIstnieje) {
												TwZdjecie twZdj = ((TwZdjecie)(towar.Zdjecia.Dodaj(m_Wartosci["tw_Zdjecie"].ToString().Trim())));
												if(!bGlowne)
													twZdj.Glowne = true;
											}
										}
									} catch (Exception) {
									}
									break;
								case "tw_DostSymbol":
									towar.SymbolUDostawcy=(m_Wartosci["tw_DostSymbol"]);
									break;
								case "tw_UrzNazwa":
									towar.NazwaDlaUF = (m_Wartosci["tw_UrzNazwa"]);
									break;
								case "tw_PLU":
									towar.PLU = (m_Wartosci["tw_PLU"]);
									break;
								case "tw_StanMin":
									decimal cyStanMin = 0;
									// Minimum stock, weight and volume use the dot-to-comma swap,
									// and each is left unchanged when its text does not parse.
									if (!decimal.TryParse(m_Wartosci["tw_StanMin"].ToString().Replace(".", ","), out cyStanMin))
									{
										break;
									}
									towar.StanMin = cyStanMin;
									break;
								case "tw_WWW":
									towar.WWW = (m_Wartosci["tw_WWW"]);
									break;
								case "tw_Masa":
									decimal cyMasa = 0;
									if (!decimal.TryParse(m_Wartosci["tw_Masa"].ToString().Replace(".", ","), out cyMasa))
									{
										break;
									}
									towar.Masa = cyMasa;
									break;
								case "tw_Objetosc":
									decimal cyObjętość = 0;
									if (!decimal.TryParse(m_Wartosci["tw_Objetosc"].ToString().Replace(".", ","), out cyObjętość))
									{
										break;
									}
									towar.Objetosc = cyObjętość;
									break;
								case "tw_KodCN":
									try {
										string strKodCN = m_Wartosci["tw_KodCN"].ToString();
										// Spaces are removed on both sides before comparing, so
										// "8471 30 00" matches a stored "84713000", and the stored
										// spelling is the one assigned.
										object oKodCN = Sql.GetValueFromQuery("select kcn_KodCN from sl_KodCN where REPLACE(kcn_KodCN,' ','') = '" + strKodCN.Replace(" ", "").Replace("'", "''") + "' ", _sqlConn);
										if (oKodCN != null) {
											towar.IntrastatKodWgCN = oKodCN.ToString();
										}
									} catch (Exception)
									{
										
									}
									break;
								case "tw_KodKraju":
									string strKodKraju = m_Wartosci["tw_KodKraju"].ToString();
									object oKodKraju = Sql.GetValueFromQuery("SELECT krp_Id from sl_KrajPochodzenia where krp_Kod = '" + strKodKraju.Replace("'", "''") + "' ", _sqlConn);
									if (oKodKraju == null)
									{
										break;
									}
									towar.IntrastatKrajPochodzeniaId = oKodKraju;
									break;
								// The open price and weighing flags are only collected here and
								// written by SQL after the save.
								case "tw_OtwartaCena":
									strOtwarcia = m_Wartosci["tw_OtwartaCena"].ToString();
									break;
								case "tw_DoWazenia":
									strPojazniaj = m_Wartosci["tw_DoWazenia"].ToString();
									break;
								case "tw_Uwagi":
									try {
										if (m_Wartosci["tw_Uwagi"].ToString().Length > 255)
										{
											towar.Uwagi=(m_Wartosci["tw_Uwagi"].ToString().Substring(0, 255));
										}
										else
										{
											towar.Uwagi = m_Wartosci["tw_Uwagi"];
										}
									} catch (Exception)
									{
									}
									break;
								case "tw_PelnaCharaketerystyka":
									Console.WriteLine (m_Wartosci[strKey.ToString()].ToString());
									towar.Charakterystyka = m_Wartosci[strKey.ToString()].ToString();
									break;
								case "tw_SklepInternetowy":
									string strkIn = m_Wartosci[strKey.ToString()].ToString();
									// T or TAK in any case, or 1, sets the flag; anything else
									// clears it.
									if(strkIn.ToUpper() == "T" || strkIn.ToUpper() == "TAK" || strkIn == "1") {
										towar.DoSklepuInternetowego = true;
									} else {
										towar.DoSklepuInternetowego = false;
									}
									break;
								case "tw_SerwisAukcyjny":
									string sSerwis = m_Wartosci[strKey.ToString()].ToString();
									if(sSerwis.ToUpper() == "T" || sSerwis.ToUpper() == "TAK" || sSerwis == "1") {
										towar.DoSerwisuAukcyjnego = true;
									} else {
										towar.DoSerwisuAukcyjnego = false;
									}
									break;
								case "tw_SprzedazMobilna":
									string strSprzedazMobilna = m_Wartosci[strKey.ToString()].ToString();
									if(strSprzedazMobilna.ToUpper() == "T" || strSprzedazMobilna.ToUpper() == "TAK" || strSprzedazMobilna == "1") {
										nSprzedazMobilna = 1;
									} else {
										nSprzedazMobilna = 0;
									}

									break;
								case "tw_EAN2":
								case "tw_EAN3":
									// An extra barcode is added only when the product does not
									// already carry the same code text, so importing the same file
									// again adds no duplicates.
									string sKod = m_Wartosci[strKey.ToString()].ToString();
									TwKodyKreskowe kodyTowaru = towar.KodyKreskowe;
									bool bCzyDodac = true;
									for (int q = 1; q <= kodyTowaru.Liczba; q += 1)
									{
										TwKodKreskowy kodKreskowyTowaru = ((TwKodKreskowy)(kodyTowaru.get_Element(q)));
										if (kodKreskowyTowaru.Kod.ToString() == sKod)
											bCzyDodac = false;
									}
									if (bCzyDodac == false)
										break;
									towar.KodyKreskowe.Dodaj(sKod);
									break;
								case "JM1_Nazwa":
								case "JM2_Nazwa":
								case "JM3_Nazwa":
								case "JM4_Nazwa":
								case "JM5_Nazwa":
								case "JM1_Przelicznik":
								case "JM2_Przelicznik":
								case "JM3_Przelicznik":
								case "JM4_Przelicznik":
								case "JM5_Przelicznik":
									// All five unit slots are handled by one AktualizujJM call at
									// the first JM key seen; the flag stops later JM keys from
									// running it again.
									if (!bJMDodatkowe) {
										AktualizujJM (towar);
										bJMDodatkowe = true;
									}
									break;
							}
						}
						// Custom fields are handled outside the switch. pwri keys carry the stored
						// value and go straight to set_PoleWlasne, while pwr_ keys carry text
						// converted by the type digit. A pwri_ key never passes the pwr_ test
						// because its fourth character is i.
						if (!m_bPominPuste || m_Wartosci[strKey.ToString()].ToString() != "")
						{
							if (strKey.ToString().Length > 4 && strKey.ToString().Substring(0, 4) == "pwri")
							{
								string strNazwaPolaWlasnego = strKey.ToString().Substring(5);
								object strWartoscPolaWlasnego = m_Wartosci[strKey];
								towar.set_PoleWlasne(strNazwaPolaWlasnego, strWartoscPolaWlasnego);
							}
							if (strKey.ToString().Length > 4 && strKey.ToString().Substring(0, 4) == "pwr_")
							{
								Console.WriteLine (strKey.ToString ());
								Console.WriteLine (m_Wartosci[strKey]);
								string strNazwaPolaWlasnego = strKey.ToString().Substring(5);
								// For pwr_2Ilosc the type is 2 and the name is Ilosc.
								int nTypPola = int.Parse(strKey.ToString().Substring(4, 1));
								Console.WriteLine (m_Wartosci[strKey]);

								switch (nTypPola)
								{
								    case 1:
									    towar.set_PoleWlasne(strNazwaPolaWlasnego, m_Wartosci[strKey]);
									    break;
								    case 2:
									    // Type 2 keeps only the integer part: "12.7" becomes
									    // "12,7", then "12", then 12. Type 4 parses the whole
									    // number after the same swap. A parse failure in either
									    // goes to the import log.
									    string strPolaWlasne = m_Wartosci[strKey].ToString().Replace(".", ",");
									    if (strPolaWlasne.IndexOf(",") >= 0)
									    {
										    strPolaWlasne = strPolaWlasne.Substring(0, strPolaWlasne.IndexOf(","));
									    }
									    towar.set_PoleWlasne(strNazwaPolaWlasnego, int.Parse(strPolaWlasne));
									    break;
								    case 3:
									    towar.set_PoleWlasne(strNazwaPolaWlasnego, m_Wartosci[strKey].ToString());
									    break;
								    case 4:
									    towar.set_PoleWlasne(strNazwaPolaWlasnego, decimal.Parse(m_Wartosci[strKey].ToString().Replace(".", ",")));
									    break;
								    case 5:
								    case 6:
									    try
									    {
										    // Types 5 and 6 read the field's stored select query
										    // and take its first column as the id and its second
										    // as the shown text. They then look up the id whose
										    // text equals the cell. No match, or any error, leaves
										    // the field unchanged.
										    string strSql = "SELECT pwp_Select from pw_Pole where pwp_TypObiektu = -14 and pwp_Nazwa = '" + strNazwaPolaWlasnego.Replace("'", "''") + "' ";
										    strSql = Sql.GetValueFromQuery(strSql, _sqlConn).ToString();
										    DataTable tblPolaSelect = Sql.TableFromQuery(strSql,_sqlConn);
										    string strPoleK = tblPolaSelect.Columns[0].ColumnName;
										    string strPoleV = tblPolaSelect.Columns[1].ColumnName;
										    string strSqlWartoscId = "SELECT "+strPoleK+" FROM ("+strSql+") A WHERE A."+strPoleV+"='"+m_Wartosci[strKey].ToString().Replace("'", "''")+"' ";
										    object oIdWartosci = Sql.GetValueFromQuery(strSqlWartoscId, _sqlConn);
										    if (oIdWartosci != null)
										    {
											    towar.set_PoleWlasne(strNazwaPolaWlasnego, oIdWartosci);
										    }
									    } catch (Exception) {}
									    break;
								}
							}
						}
					} catch (Exception ep) {
						BriralorLog.getInstance().SimpleWriteToLogAppend(ep.ToString()+" błąd przy wprowadzaniu: " + strKey.ToString () + " : " + m_Wartosci[strKey].ToString() + " " + ep.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
					}
				}
				try
				{
					// The product is saved or shown before the direct SQL updates, because those
					// updates need towar.Identyfikator, which is read before Zamknij.
					if (bPokaz)
						towar.Wyswietl(false);
					else
						towar.Zapisz();

					string iIdTowaru = towar.Identyfikator.ToString();
					// The int cast throws if the identifier is not an int, and the catch below
					// then handles it like a failed save.
					m_nIdObiektu = ((int)(towar.Identyfikator));
					towar.Zamknij();
					if(nSprzedazMobilna >= 0)
						Sql.ExecuteCommand("UPDATE tw__Towar set tw_SprzedazMobilna = " + nSprzedazMobilna.ToString() + " where tw_Id = " + iIdTowaru.ToString() + "", _sqlConn);

					// The single unit from tw_JM is written to the base, purchase and sale unit
					// columns alike.
					if(strJM != "" && iIdTowaru != "")
						Sql.ExecuteCommand ("UPDATE tw__Towar set tw_JednMiary = '" + strJM.Replace("'", "''") + "',tw_JednMiaryZak ='" + strJM.Replace("'", "''") + "',tw_JednMiarySprz='" + strJM.Replace("'", "''") + "'  where tw_Id = " + iIdTowaru + "", _sqlConn);

					if(strUzupJM != "" && iIdTowaru != "") {
						// The supplementary unit must already be one of the product's units,
						// matched by jm_IdJednMiary; otherwise tw_IdUJM stays as it was.
						object oJednMiary = Sql.GetValueFromQuery ("SELECT jm_Id from tw_JednMiary where jm_IdTowar = " + iIdTowaru + " and jm_IdJednMiary = '" + strUzupJM.Replace("'", "''") + "' ", _sqlConn);
						if(oJednMiary != null)
							Sql.ExecuteCommand ("UPDATE tw__Towar set tw_IdUJM = " + oJednMiary.ToString() + " WHERE tw_Id = " + iIdTowaru, _sqlConn);
					}
					
					// The main barcode is written by SQL using the EAN read at the start; an empty
					// value leaves the stored code unchanged.
					if ((EAN != null) && EAN.ToString() != "")
						Sql.ExecuteCommand("UPDATE tw__Towar set tw_PodstKodKresk = '" + EAN.ToString().Replace("'", "''") + "' where tw_Id = " + iIdTowaru.ToString() + "", _sqlConn);

					if (strPojazniaj != ""  && iIdTowaru != "")
					{
						// Only T in either case means 1; any other non-empty text writes 0.
						if (strPojazniaj == "T" || strPojazniaj == "t")
							strPojazniaj = "1";
						else
							strPojazniaj = "0";
						Sql.ExecuteCommand("UPDATE tw__Towar set tw_WagaEtykiet = " + strPojazniaj + " where tw_Id = " + iIdTowaru.ToString() + "", _sqlConn);
					}
					if (strOtwarcia != "" && iIdTowaru != "")
					{
						if (strOtwarcia == "T" || strOtwarcia == "t")
							strOtwarcia = "1";
						else
							strOtwarcia = "0";
						Sql.ExecuteCommand("UPDATE tw__Towar set tw_OtwartaCena = " + strOtwarcia + " where tw_Id = " + iIdTowaru.ToString() + "", _sqlConn);
					}
					return 1;
				}
				catch (Exception ex)
				{
					// Handles a failure while saving or during the SQL updates. After logging,
					// m_nObslugaBledu decides the outcome: 2 shows the product and returns 1, 1
					// closes it and returns 3, 3 closes it and returns 2. Any other value returns
					// 2 without closing the product.
					BriralorLog.getInstance().SimpleWriteToLogAppend("[Zapisz] - nie można zapisać towaru: " + towar.Nazwa + " " + towar.Symbol + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
					if (m_nObslugaBledu == 2)
					{
						towar.Wyswietl(false);
						towar.Zamknij();
						return 1;
					}
					if (m_nObslugaBledu == 1)
					{
						BriralorLog.getInstance().SimpleWriteToLogAppend("[Zapisz] - nie można zapisać towaru: " + towar.Nazwa + " " + towar.Symbol + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
						towar.Zamknij();
						return 3;
					}
					if (m_nObslugaBledu == 3)
					{
						BriralorLog.getInstance().SimpleWriteToLogAppend("[Zapisz] - nie można zapisać towaru: " + towar.Nazwa + " " + towar.Symbol + " błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
						towar.Zamknij();
					}
					return 2;
				}
			}
			catch (Exception ex)
			{
				// Errors raised before the save step land here, and the method returns 2 without
				// closing the product.
				BriralorLog.getInstance().SimpleWriteToLogAppend("[Zapisz] - wystąpił błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
			}
			return 2;
		}

		/// <summary>
		/// Fills extra units 1 to 5 from the JMn_Nazwa and JMn_Przelicznik keys. Slot n reuses the
		/// product's n-th unit when there are more than n-1 units, and otherwise adds a unit with a
		/// placeholder code. For example, a product with one unit and JM2 data gets a new unit. A
		/// slot is changed only when its name is non-empty or its ratio is above 0.
		/// </summary>
		private void AktualizujJM(Towar towar)
		{
			decimal cyPrzelJM1 = 0;
			decimal cyPrzelJM2 = 0;
			decimal cyPrzelJM3 = 0;
			decimal cyPrzelJM4 = 0;
			decimal cyPrzelJM5 = 0;
			if (m_Wartosci["JM1_Przelicznik"] != null)
			{
				// Ratios are parsed with the current culture and no dot swap, so an unparsable
				// ratio stays 0.
				decimal.TryParse(m_Wartosci["JM1_Przelicznik"].ToString(), out cyPrzelJM1);
			}
			if (m_Wartosci["JM2_Przelicznik"] != null)
			{
				decimal.TryParse(m_Wartosci["JM2_Przelicznik"].ToString(), out cyPrzelJM2);
			}
			if (m_Wartosci["JM3_Przelicznik"] != null)
			{
				decimal.TryParse(m_Wartosci["JM3_Przelicznik"].ToString(), out cyPrzelJM3);
			}
			if (m_Wartosci["JM4_Przelicznik"] != null)
			{
				decimal.TryParse(m_Wartosci["JM4_Przelicznik"].ToString(), out cyPrzelJM4);
			}
			if (m_Wartosci["JM5_Przelicznik"] != null)
			{
				decimal.TryParse(m_Wartosci["JM5_Przelicznik"].ToString(), out cyPrzelJM5);
			}
			if ((m_Wartosci["JM1_Nazwa"] != null && m_Wartosci["JM1_Nazwa"].ToString().Length > 0) || cyPrzelJM1 > 0)
			{
				TwJm jm = null;
				if (towar.Miary.Liczba > 0)
				{
					jm = ((TwJm)(towar.Miary.get_Element(1)));
				}
				else
				{
					jm = ((TwJm)(towar.Miary.Dodaj("jm1")));
				}
				// The name and ratio are each assigned whenever their key holds a value. An empty
				// name therefore blanks the placeholder code, and an unparsable ratio beside a
				// name sets the ratio to 0.
				if (m_Wartosci["JM1_Nazwa"] != null)
				{
					jm.Kod = m_Wartosci["JM1_Nazwa"].ToString();
				}
				if (m_Wartosci["JM1_Przelicznik"] != null)
				{
					jm.Przelicznik = cyPrzelJM1;
				}
			}
			if ((m_Wartosci["JM2_Nazwa"] != null && m_Wartosci["JM2_Nazwa"].ToString().Length > 0) || cyPrzelJM2 > 0)
			{
				TwJm jm2 = null;
				if (towar.Miary.Liczba > 1)
				{
					jm2 = ((TwJm)(towar.Miary.get_Element(2)));
				}
				else
				{
					jm2 = ((TwJm)(towar.Miary.Dodaj("jm2")));
				}
				if (m_Wartosci["JM2_Nazwa"] != null)
				{
					jm2.Kod = m_Wartosci["JM2_Nazwa"].ToString();
				}
				if (m_Wartosci["JM2_Przelicznik"] != null)
				{
					jm2.Przelicznik = cyPrzelJM2;
				}
			}
			if ((m_Wartosci["JM3_Nazwa"] != null && m_Wartosci["JM3_Nazwa"].ToString().Length > 0) || cyPrzelJM3 > 0)
			{
				TwJm jm3 = null;
				if (towar.Miary.Liczba > 2)
				{
					jm3 = ((TwJm)(towar.Miary.get_Element(3)));
				}
				else
				{
					jm3 = ((TwJm)(towar.Miary.Dodaj("jm3")));
				}
				if (m_Wartosci["JM3_Nazwa"] != null)
				{
					jm3.Kod = m_Wartosci["JM3_Nazwa"].ToString();
				}
				if (m_Wartosci["JM3_Przelicznik"] != null)
				{
					jm3.Przelicznik = cyPrzelJM3;
				}
			}
			if ((m_Wartosci["JM4_Nazwa"] != null && m_Wartosci["JM4_Nazwa"].ToString().Length > 0) || cyPrzelJM4 > 0)
			{
				TwJm jm4 = null;
				if (towar.Miary.Liczba > 3)
				{
					jm4 = ((TwJm)(towar.Miary.get_Element(4)));
				}
				else
				{
					jm4 = ((TwJm)(towar.Miary.Dodaj("jm4")));
				}
				if (m_Wartosci["JM4_Nazwa"] != null)
				{
					jm4.Kod = m_Wartosci["JM4_Nazwa"].ToString();
				}
				if (m_Wartosci["JM4_Przelicznik"] != null)
				{
					jm4.Przelicznik = cyPrzelJM4;
				}
			}
			if ((m_Wartosci["JM5_Nazwa"] != null && m_Wartosci["JM5_Nazwa"].ToString().Length > 0) || cyPrzelJM5 > 0)
			{
				TwJm jm5 = null;
				if (towar.Miary.Liczba > 4)
				{
					jm5 = ((TwJm)(towar.Miary.get_Element(5)));
				}
				else
				{
					jm5 = ((TwJm)(towar.Miary.Dodaj("jm5")));
				}
				if (m_Wartosci["JM5_Nazwa"] != null)
				{
					jm5.Kod = m_Wartosci["JM5_Nazwa"].ToString();
				}
				if (m_Wartosci["JM5_Przelicznik"] != null)
				{
					jm5.Przelicznik = cyPrzelJM5;
				}
			}
		}

		public TowarImportowany()
		{
		}
	}
}
