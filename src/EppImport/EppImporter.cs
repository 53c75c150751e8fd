/*
 * Turns semicolon-separated import lines into product records and writes them, with any collected
 * document positions, as a Windows-1250 EPP text file. A row object gets a connection through
 * SetConnection, a column schema from WczytajSchemat or a hardcoded loader, and its EppImporter
 * through SetParent. WstawWartosciWgSchematu then cuts each schema column out of a line into
 * m_Wartosci and calls the virtual Zapisz. EppTowar.Zapisz turns those values into quoted EPP
 * fields, prices and features, and registers itself with the importer under its symbol unless that
 * symbol is already there. EppImporter.ZapiszPlik finally writes the header, the positions and the
 * TOWARY, CENNIK, GRUPYTOWAROW and CECHYTOWAROW sections from the collected objects.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.IO;
using Telvotia;
using Telvotia.DBUtils;

namespace Telvotia.EppImport
{
    public class ObiektImportowanyEpp
    {
        /// <summary>
        /// Constant groups for object kind, add/update mode, error handling and save status; of
        /// these, the methods here return only STATUS_ZAPISU_OK and STATUS_ZAPISU_BLAD, besides a
        /// plain 0 from EppTowar.Zapisz.
        /// </summary>
        public const int RODZAJ_TOWARY = 1;
        public const int RODZAJ_KONTRAHENCI = 2;
        public const int RODZAJ_DOKUMENTY = 3;
        public const int RODZAJ_DEKRETACJA = 4;

        public const int TRYB_DODAWANIE = 1;
        public const int TRYB_AKTUALIZACJA = 2;
        public const int TRYB_DODAWANIE_I_AKTUALIZACJA = 3;

        public const int BLAD_IGNORUJ = 1;
        public const int BLAD_NAPRAW = 2;
        public const int BLAD_PRZERWIJ = 3;

        public const int STATUS_ZAPISU_OK = 1;
        public const int STATUS_ZAPISU_BLAD = 2;
        public const int STATUS_ZAPISU_OSTRZEZENIE = 3;
        public const int STATUS_ZAPISU_POMINIETY = 4;

        /// <summary>
        /// Maps database column names to display labels; filled by InitPola in subclasses.
        /// </summary>
        public Hashtable m_Pola;

        /// <summary>
        /// Field name to raw text for the line being processed; created by SetConnection and
        /// cleared at the start of each WstawWartosciWgSchematu call.
        /// </summary>
        public Hashtable m_Wartosci;

        /// <summary>
        /// Field name to 1-based column number in the import line.
        /// </summary>
        public Hashtable m_Schemat;

        public EppImporter m_Parent;

        public SqlConnection _sqlConn;

        #region Schematy...

        public void WczytajSchematHardcoded2016()
        {
            try
            {
                m_Schemat = new Hashtable();
                // Two names may share a column, as Nr dokumentu and Data wystawienia both read
                // column 2; the keys must differ, since a repeated key makes Add throw and the
                // catch ends loading there.
                m_Schemat.Add("Nr dokumentu", 2);
                m_Schemat.Add("Kontrahent (NIP,Nazwa,Adres,Kod,Miejscowość)", 5);
                m_Schemat.Add("Symbol kontrahenta", 3);
                m_Schemat.Add("Wartość brutto", 6);
                m_Schemat.Add("Data wystawienia", 2);
                m_Schemat.Add("Data sprzedaży", 3);
                m_Schemat.Add("vat_23", 15);
                m_Schemat.Add("vat_5", 11);
                m_Schemat.Add("vat_oo", 8);
                m_Schemat.Add("vat_npo", 9);
                m_Schemat.Add("vat_0", 10);
                m_Schemat.Add("vat_8", 13);
                m_Schemat.Add("vat_zw", 7);
            }
            catch (Exception) {
            }
        }

        public void WczytajSchematHardcodedZakup()
        {
        }

        public void WczytajSchematHardcoded()
        {
        }

        public void WczytajSchematHardcoded2()
        {
        }

        public void WczytajSchemat( int nIdSchematu )
        {
            try
            {
                m_Schemat = new Hashtable();
                DataTable dt = Sql.TableFromQuery( "SELECT tps_NazwaPola,tps_NrKolumny from quadanix_SchematyKolumny where tps_IdSchematu = "+nIdSchematu.ToString()+" order by tps_NrKolumny ",
                                                   _sqlConn );
                foreach (DataRow dr in dt.Rows)
                {
                    try
                    {
                        // A field name that appears twice makes Add throw; the catch skips it, so
                        // with rows ordered by column the lowest column number for that name is
                        // kept.
                        m_Schemat.Add(dr["tps_NazwaPola"], dr["tps_NrKolumny"]);
                    }
                    catch (Exception)
                    {

                    }
                }
            }
            catch (Exception)
            {

            }
        }

        #endregion

        public void SetConnection(SqlConnection sqlConn)
        {
            // Values are reset here, so SetConnection must come before any WstawWartosc call, and
            // InitPola runs after the connection is stored so an override can use it.
            m_Wartosci = new Hashtable();
            _sqlConn = sqlConn;
            InitPola();
        }

        protected virtual void InitPola()
        {
            
        }

        public virtual bool WstawWartosc( string strNazwaPola, Object oValue )
        {
            try
            {
                // Hashtable.Add throws on a key already present, so a second value for the same
                // field is logged and refused with false rather than overwriting the first.
                m_Wartosci.Add(strNazwaPola, oValue);
                return true;
            }
            catch (Exception ex)
            {
                BriralorLog.getInstance().SimpleWriteToLogAppend( "[WstawWartosc] błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                return false;
            }
        }

        /// <summary>
        /// Returns 1-based field nNrPola. A field that starts with a quote runs to its closing
        /// quote and is returned without the quotes, so a separator inside it does not split.
        /// Example: "a;bb;c" field 2 gives "bb"; "\"x;y\";z" field 1 gives "x;y", field 2 "z".
        /// </summary>
        private string WartoscPolaCSV(string strLinia, int nNrPola)
        {
            // nPosOd holds the index of the separator before the current field; -1 stands for the
            // start of the line.
            int nPosOd = -1;
            int nPosDo = 0;
            for (int i = 0; i < nNrPola - 1; i++)
            {
                // A quote right after the separator opens a quoted field: the search for its
                // closing quote starts past the opening one, and the index after the closing quote
                // is taken as the next separator.
                if (strLinia.IndexOf("\"", nPosOd + 1) == nPosOd + 1)
                {
                    nPosOd = strLinia.IndexOf("\"", nPosOd + 2);
                    nPosOd++;
                }
                else
                    nPosOd = strLinia.IndexOf(";", nPosOd + 1);
            }
            // Finds where the wanted field ends; for a quoted field nPosOd also moves onto the
            // opening quote so the substring drops both quotes.
            int nPosDoTemp = 0;
            if (strLinia.IndexOf("\"", nPosOd + 1) == nPosOd + 1)
            {
                nPosDoTemp = strLinia.IndexOf("\"", nPosOd + 2);
                nPosOd++;
            }
            else
                nPosDoTemp = strLinia.IndexOf(";", nPosOd + 1);
            nPosDo = nPosDoTemp;
            // If the wanted field has no separator after it, IndexOf gives -1 and Substring throws
            // ArgumentOutOfRangeException; the caller pads the line for this reason.
            return strLinia.Substring(nPosOd + 1, nPosDo - nPosOd - 1);
        }

        public void SetParent( EppImporter parent )
        {
            m_Parent = parent;
        }

        /// <summary>
        /// The base save does nothing and reports success; subclasses override it to turn
        /// m_Wartosci into their own record.
        /// </summary>
        public virtual int Zapisz( int nNrWiersza)
        {
            // Tu powinien być wyłącznie ten kod, którego nie można opłaszczyć tylko tabelarycznie
            // Cała reszta powino być kierowana przez robienie wstaw wg schematu....na wspólne metody
            return STATUS_ZAPISU_OK;
        }

        public virtual int WstawWartosciWgSchematu( string strLinijka, int nNrWiersza )
        {
            int nIndex;
            string strWartosc;
            int nWynik;
            try
            {
                // Clearing first keeps WstawWartosc from refusing keys left over from the previous
                // line.
                m_Wartosci.Clear();

                foreach (Object oklucz in m_Schemat.Keys)
                {
                    // The unboxing cast needs the schema value to be a boxed int; any other type
                    // throws and the line is reported as STATUS_ZAPISU_BLAD.
                    nIndex = (int)m_Schemat[oklucz];
                    // Four extra separators let columns up to three past the line's last field
                    // come back empty: "a;b" becomes "a;b;;;;", where column 5 is "" and column 6
                    // still throws.
                    strWartosc = WartoscPolaCSV(strLinijka + ";;;;", nIndex);

                    WstawWartosc(oklucz.ToString(), strWartosc);
                }

                nWynik = Zapisz(nNrWiersza);
            }
            catch (Exception)
            {
                // Any exception ends up here, including a missing column or a null m_Wartosci or
                // m_Schemat when SetConnection or a schema loader was not called.
                nWynik = STATUS_ZAPISU_BLAD;
            }

            return nWynik;
        }

        public virtual DataTable GetPola()
        {
            return null;
        }
    }

    /// <summary>
    /// Product record whose string fields hold ready-made EPP tokens, quotes included for text,
    /// which LinijkaTowaru joins as they are.
    /// </summary>
    public class EppTowar : ObiektImportowanyEpp
    {
        public String m_strGrupa;
        /// <summary>
        /// Feature names, kept unique by DodajCeche.
        /// </summary>
        public ArrayList m_Cechy;
        /// <summary>
        /// Price name to net price as a decimal.
        /// </summary>
        public Hashtable m_Ceny;
        public String m_nTyp;
        public String m_strSymbol;
        public String m_strDostSymbol;
        public String m_strKodKreskowy;
        public String m_strNazwa;
        public String m_strOpis;
        public String m_strNazwaDlaUF;
        public String m_strSWW;
        public String m_strPkwiu;
        public String m_strJM;
        public String m_strStawkaVatSp;
        public String m_cyVatProcentSp;
        public String m_strStawkaVatZak;
        public String m_cyVatProcentZak;
        public String m_cyOstCenaZak;
        public String m_cyCenaZakWalutowa;
        public String m_strJMZak;
        public String m_cyKursWaluty;
        public String m_strSymbolWaluty;
        public String m_strKodOpakowania;
        public String m_strJMStanuMin;
        public String m_cyStanMin;
        public String m_nCzasDostawy;
        public String m_strProducent;
        public String m_dtDataWaznosci;
        public String m_nDataWaznosci;
        public String m_strJMObj;
        public String m_cyObjTowaru;
        public String m_cyIloscRoboczog;
        public String m_strRodzajRoczogodz;
        public String m_nCenaOtwarta;
        public String m_strUwagiTowaru;
        public String m_nPodstawaKalkulacji;
        public String m_nWazonyNaWadzeEtykuet;
        public String m_strWlasne1;
        public String m_strWlasne2;
        public String m_strWlasne3;
        public String m_strWlasne4;
        public String m_strWlasne5;
        public String m_strWlasne6;
        public String m_strWlasne7;
        public String m_strWlasne8;

        /// <summary>
        /// Called from SetConnection, not from the constructor, so m_Pola is null until a
        /// connection is set.
        /// </summary>
        protected override void InitPola()
        {
            // Templatka...
            m_Pola = new Hashtable();
            m_Pola.Add("tw_Nazwa", "Nazwa");
            m_Pola.Add("tw_Symbol", "Symbol");
            m_Pola.Add("tw_EAN", "Kod kreskowy");
            m_Pola.Add("tw_Opis", "Opis");
            m_Pola.Add("tw_JM", "JM");
            m_Pola.Add("tw_VAT", "VAT [%]");
            m_Pola.Add("Grupa", "Grupa");
            m_Pola.Add("Cecha1", "Cecha 1");
            m_Pola.Add("Cecha2", "Cecha 2");
            m_Pola.Add("Cecha3", "Cecha 3");
            m_Pola.Add("Cecha4", "Cecha 4");
            m_Pola.Add("JM1_Nazwa", "Dodatkowa JM 1 - nazwa");
            m_Pola.Add("JM1_Przelicznik", "Dodatkowa JM 1 - przelicznik");
            m_Pola.Add("JM2_Nazwa", "Dodatkowa JM 2 - nazwa");
            m_Pola.Add("JM2_Przelicznik", "Dodatkowa JM 2 - przelicznik");
            m_Pola.Add("tw_Pkwiu", "Pkwiu");
            m_Pola.Add("tw_SWW", "SWW");
            m_Pola.Add("tw_IdDostawcy", "Podstawowy dostawca (symbol kontrahenta)");
            m_Pola.Add("tw_DostSymbol", "Symbol towaru u dostawcy");
            m_Pola.Add("tw_UrzNazwa", "Nazwa dla urządzeń fiskalnych");
            m_Pola.Add("tw_PLU", "PLU");
            m_Pola.Add("tw_StanMin", "Stan minimalny");
            m_Pola.Add("tw_WWW", "Adres WWW");
            m_Pola.Add("tw_Masa", "Masa");
            m_Pola.Add("tw_Objetosc", "Objętość");
            m_Pola.Add("tw_KodCN", "Kod towaru wg CN");
            m_Pola.Add("tw_Rodzaj", "Rodzaj (T - towar,U - usługa)");
            m_Pola.Add("tw_OtwartaCena", "Otwarta cena na kasie (T - tak, N - nie)");
            m_Pola.Add("tw_DoWazenia", "Towar przeznaczony do ważenia (T - tak N - nie)");
            m_Pola.Add("tw_Uwagi", "Uwagi");
            m_Pola.Add("tw_Charakterystyka", "Charakterystyka");
            m_Pola.Add("tw_IdProducenta", "Producent");
            m_Pola.Add("tw_SymbolKompletu", "Symbol kompletu");
        }

        public void DodajCeche( String strCecha )
        {
            // Empty strings and repeats are ignored, so each feature appears once in WypiszCechy.
            if( strCecha != "" && !m_Cechy.Contains( strCecha ) )
                m_Cechy.Add( strCecha );
        }

        public void DodajCeneNetto( String strCena, Decimal cyCena )
        {
            // The first price under a given name wins; later ones are dropped.
            if( !m_Ceny.ContainsKey( strCena ))
                m_Ceny.Add( strCena, cyCena );
        }

        public void DodajCeneBrutto( String strCena, Decimal cyCena )
        {
            if (!m_Ceny.ContainsKey( strCena) )
            {
                // TryParse overwrites this 23 in every case, with 0 when the rate cannot be
                // parsed, so an unreadable rate leaves the price undivided.
                decimal cyKoefVat = 23;
                // The dot becomes a comma before parsing with the current culture, so this expects
                // a culture whose decimal separator is a comma.
                Decimal.TryParse( m_cyVatProcentSp.Replace( ".", ","), out cyKoefVat );
                if( cyKoefVat != 0 )
                    cyCena /= ( 1 + ( cyKoefVat / 100 ) );
                m_Ceny.Add(strCena, cyCena);
            }
        }
              
        public String WypiszGrupy()
        {
            // A product without a group yields an empty string, which ZapiszPlik skips; the line
            // ends with a comma and no line break.
            if (m_strGrupa.Length > 0)
                return "\"" + m_strSymbol + "\",\"" + m_strGrupa + "\",";
            return "";
        }

        public String WypiszCechy()
        {
            String strWynik = "";
            if (m_Cechy.Count > 0)
            {
                for (int i = 0; i < m_Cechy.Count; i++)
                {
                    // One line per feature, each ending in CRLF, so ZapiszPlik writes the result
                    // with Write, not WriteLine.
                    strWynik += "\"" + m_strSymbol + "\",\"" + m_Cechy[i].ToString() + "\"\r\n";
                }
            }
            return strWynik;
        }


        public String WypiszCeny()
        {
            String strWynik = "";
            // One CRLF-terminated line per price, in Hashtable order.
            foreach (Object oKey in m_Ceny.Keys)
            {
                String strTemp = "\"" + m_strSymbol + "\",\"" + oKey.ToString() + "\",";
                Decimal cyCena = (Decimal)m_Ceny[oKey];
                Decimal cyCenaVat = 23;
                Decimal.TryParse( m_cyVatProcentSp.Replace( ".", ","), out cyCenaVat );
                // Gross is rounded to two places but printed with four, like every number here,
                // with the comma turned back into a dot.
                Decimal cyCenaBrutto = Decimal.Round( cyCena + (cyCena * cyCenaVat / 100),2);
                strTemp += cyCena.ToString("0.0000").Replace( ",", ".") + ",";
                strTemp += cyCenaBrutto.ToString("0.0000").Replace( ",", ".") + ",";
                // Ustalanie narzutu
                Decimal cyOstCenaZak= 0;
                Decimal.TryParse( m_cyOstCenaZak.Replace( ".", ","), out cyOstCenaZak );
                Decimal cyNarzut = 0;
                if( cyOstCenaZak > 0 )
                    cyNarzut = (cyCena - cyOstCenaZak) / cyOstCenaZak * 100;
                Decimal cyKwota = 0;
                // The amount is computed even with no purchase price, where it equals the net
                // price.
                cyKwota = cyCena - cyOstCenaZak;

                Decimal cyMarza = 0;
                if (cyCena > 0)
                    cyMarza = (cyKwota / cyCena) * 100;
                strTemp += cyNarzut.ToString("0.0000").Replace(",", ".") + ",";
                strTemp += cyMarza.ToString("0.0000").Replace(",", ".") + ",";
                strTemp += cyKwota.ToString("0.0000").Replace(",", ".") + "\r\n";
                strWynik += strTemp;
            }
            
            return strWynik;
        }

        /// <summary>
        /// Empty text defaults are the two-character token "" so the field is written as an empty
        /// quoted string; numbers default to 0 or 0.0000, and units and VAT rates to szt and 23.
        /// </summary>
        public EppTowar()
        {
            m_Cechy = new ArrayList();
            m_Ceny = new Hashtable();

            m_strGrupa = "";

            String s = "\"\"";
            String n = "0";
            String sm = "0.0000";

            m_nTyp = "1";
            m_strSymbol = s;
            m_strDostSymbol = s;
            m_strKodKreskowy = s;
            m_strNazwa = s;
            m_strOpis = s;
            m_strNazwaDlaUF = s;
            m_strSWW = s;
            m_strPkwiu = s;
            m_strJM = "\"szt\"";
            m_strStawkaVatSp = "\"23\"";
            m_cyVatProcentSp = "23.0000";
            m_strStawkaVatZak = "\"23\"";
            m_cyVatProcentZak = "23.0000";
            m_cyOstCenaZak = sm;
            m_cyCenaZakWalutowa = sm;
            m_strJMZak = "\"szt\"";
            m_cyKursWaluty = sm;
            m_strSymbolWaluty = s;
            m_strKodOpakowania = s;
            m_strJMStanuMin = s;
            m_cyStanMin = sm;
            m_nCzasDostawy = n;
            // These few stay truly empty and are written as empty fields.
            m_strProducent = "";
            m_dtDataWaznosci = "";
            m_nDataWaznosci = "";
            m_strJMObj = "";
            m_cyObjTowaru = sm;
            m_cyIloscRoboczog = sm;
            m_strRodzajRoczogodz = s;
            m_nCenaOtwarta = "0";
            m_strUwagiTowaru = s;
            m_nPodstawaKalkulacji = "0";
            m_nWazonyNaWadzeEtykuet = "0";
            m_strWlasne1 = s;
            m_strWlasne2 = s;
            m_strWlasne3 = s;
            m_strWlasne4 = s;
            m_strWlasne5 = s;
            m_strWlasne6 = s;
            m_strWlasne7 = s;
            m_strWlasne8 = s;
        }

        /// <summary>
        /// Joins the fields with commas in a fixed order; only the symbol is quoted here, and every
        /// other field must already carry its own quotes or numeric format.
        /// </summary>
        public String LinijkaTowaru()
        {
            String strWynik = "";
            strWynik += m_nTyp + ",";
            strWynik += "\"" + m_strSymbol + "\",";
            strWynik += m_strDostSymbol + ",";
            strWynik += m_strKodKreskowy + ",";
            strWynik += m_strNazwa + ",";
            strWynik += m_strOpis + ",";
            strWynik += m_strNazwaDlaUF + ",";
            strWynik += m_strSWW + ",";
            strWynik += m_strPkwiu + ",";
            strWynik += m_strJM + ",";
            strWynik += m_strStawkaVatSp + ",";
            strWynik += m_cyVatProcentSp + ",";
            strWynik += m_strStawkaVatZak + ",";
            strWynik += m_cyVatProcentZak + ",";
            strWynik += m_cyOstCenaZak + ",";
            strWynik += m_cyCenaZakWalutowa + ",";
            strWynik += m_strJMZak + ",";
            strWynik += m_cyKursWaluty + ",";
            strWynik += m_strSymbolWaluty + ",";
            strWynik += m_strKodOpakowania + ",";
            strWynik += m_strJMStanuMin + ",";
            strWynik += m_cyStanMin + ",";
            strWynik += m_nCzasDostawy + ",";
            strWynik += m_strProducent + ",";
            strWynik += m_dtDataWaznosci + ",";
            strWynik += m_nDataWaznosci + ",";
            strWynik += m_strJMObj + ",";
            strWynik += m_cyObjTowaru + ",";
            strWynik += m_cyIloscRoboczog + ",";
            strWynik += m_strRodzajRoczogodz + ",";
            strWynik += m_nCenaOtwarta + ",";
            strWynik += m_strUwagiTowaru + ",";
            strWynik += m_nPodstawaKalkulacji + ",";
            strWynik += m_nWazonyNaWadzeEtykuet + ",";
            strWynik += m_strWlasne1 + ",";
            strWynik += m_strWlasne2 + ",";
            strWynik += m_strWlasne3 + ",";
            strWynik += m_strWlasne4 + ",";
            strWynik += m_strWlasne5 + ",";
            strWynik += m_strWlasne6 + ",";
            strWynik += m_strWlasne7 + ",";
            strWynik += m_strWlasne8;
            return strWynik;
        }

        public override int Zapisz(int nNrWiersza)
        {
            int nWynik = STATUS_ZAPISU_OK;
            try
            {
                // The name joins the trimmed name with item code, color and size, doubles inner
                // quotes, wraps it in quotes and uppercases it: Koszula, K1, red, M gives "KOSZULA
                // K1_RED_M". Each key read here must exist in m_Wartosci, since a missing one
                // yields null and ToString throws.
                m_strNazwa = m_Wartosci["Nazwa towaru"].ToString().Trim() + " " + m_Wartosci["ITEM CODE"].ToString() + "_" + m_Wartosci["COLOR"].ToString() + "_" + m_Wartosci["SIZE"].ToString();
                m_strNazwa = m_strNazwa.Replace("\"", "\"\"");
                m_strNazwa = "\"" + m_strNazwa + "\"";
                m_strNazwa = m_strNazwa.ToUpper();
                m_strNazwaDlaUF = m_strNazwa.ToUpper();
                // The trimmed EAN becomes the symbol, the key under which the importer stores the
                // product; the barcode copy doubles quotes but is not wrapped in them.
                m_strSymbol = m_Wartosci["EAN CODE"].ToString().Trim();
                m_strKodKreskowy = m_strSymbol.Replace( "\"", "\"\"");
                m_strGrupa = m_Wartosci["ITEM DESCRIPTION"].ToString().Replace("\"", "\"\"").Trim();
                m_strWlasne1 = "\"" + m_Wartosci["Pole Własne 1"].ToString().Replace("\"", "\"\"").Trim() + "\"";
                m_strWlasne2 = "\"" + m_Wartosci["Pole Własne 2"].ToString().Replace("\"", "\"\"").Trim() + "\"";
                m_strWlasne3 = "\"" + m_Wartosci["Pole Własne 3"].ToString().Replace("\"", "\"\"").Trim() + "\"";
                m_strWlasne4 = "\"" + m_Wartosci["Pole Własne 4"].ToString().Replace("\"", "\"\"").Trim() + "\"";
                m_strWlasne5 = "\"" + m_Wartosci["Pole Własne 5"].ToString().Replace("\"", "\"\"").Trim() + "\"";

                Decimal cyPrice = 0;
                // Unparseable prices become 0; the purchase price is stored as a four-place token
                // with a dot.
                Decimal.TryParse(m_Wartosci["Cena netto zakupu"].ToString().Replace( ".", ","), out cyPrice);
                m_cyOstCenaZak = cyPrice.ToString("0.0000").Replace(",", ".");
                Decimal cyPriceBrutto = 0;
                Decimal.TryParse(m_Wartosci["Cena detaliczna brutto sprzedaży"].ToString().Replace(".", ","), out cyPriceBrutto);
                // The retail price arrives gross and is stored net under the name detaliczna,
                // using the sales VAT rate, which this method does not change.
                DodajCeneBrutto("detaliczna", cyPriceBrutto );
                String strTemp = m_Wartosci["Cecha dodatkowa"].ToString();

                DodajCeche( strTemp.Replace( "\"", "\"\""));
                strTemp = m_Wartosci["COLOR"].ToString().Trim();
                // The color is stored with a C prefix, so it is never dropped as empty, unlike the
                // other two features.
                DodajCeche("C"+strTemp.Replace("\"", "\"\""));
                strTemp = m_Wartosci["SIZE"].ToString().Trim();
                DodajCeche(strTemp.Replace("\"", "\"\""));

                // A symbol already present leaves the first product in place and returns 0, which
                // is none of the STATUS_ZAPISU values; exceptions are logged and also return 0.
                if (!m_Parent.TowarIstnieje(m_strSymbol ))
                {
                    m_Parent.AddTowar(m_strSymbol, this);
                    nWynik = STATUS_ZAPISU_OK;
                }
                else
                    nWynik = 0;
            }
            catch (Exception ex)
            {
                BriralorLog.getInstance().SimpleWriteToLogAppend( "[Zapisz] - wystąpił błąd: " + ex.Message.ToString(), "BledyImportu.txt", BriralorLog.LOG_ERROR, true);
                nWynik = 0;
            }

            return nWynik;
        }
    }

    public class EppImporter
    {
        private String _strInfo = "[INFO]";
        /// <summary>
        /// The timestamp is taken when the importer is created, not when the file is written.
        /// </summary>
        private String _strInfoVal = "\"1.04\",3,1250,\"Subiekt GT\",\"Podmiot\",\"Podmiot\",\"Podmiot\",\"Miejscowość\",,\"\",\"11111111111\",\"RS\",\"Magazyn główny\",,,0,,,\" Administrator\","
            + DateTime.Now.ToString("yyyyMMddHHmmss");
        private String _strInfoData = "\"1.05\",0,1250,\"Subiekt GT\",\"SGT\",\"SGT\",\"Konwerter do EPP\",\"Wrocław\",\"11-111\",\"Przykładowa 1A\",\"111-11-11-111\",\"MAG\",\"GLOWNY\",\"MAG_GLOWNY\",,1,#DATA_OD#000000,#DATA_DO#000000,\"#WYSTAWIL#\",#DATA_GODZ_KOMUNIKACJI#,\"Polska\",\"PL\",,0 ";

        private String g_strNaglowek = "[NAGLOWEK]";
        private String g_strZawartosc = "[ZAWARTOSC]";

        private String g_strTowary = "\"TOWARY\"";
        private String g_strCennik = "\"CENNIK\"";
        private String g_strGrupyTowarow = "\"GRUPYTOWAROW\"";
        private String g_strCechy = "\"CECHYTOWAROW\"";

        private String g_strEmptyLine = "";

        /// <summary>
        /// #DATA_WYST#, #WALUTA# and #KURS# are placeholders that ZapiszPlik replaces in a copy for
        /// each file, leaving this template unchanged.
        /// </summary>
        private String g_strNaglowekVal = "\"PW\",1,0,1,,,\"1/2009\",,20011230000000,,,\"\",\"\",\"\",\"\",\"\",\"\",\"\",\"Magazyn\",\"Przyjęcie magazynowe\",\"Miejscowość\",#DATA_WYST#,#DATA_WYST#,#DATA_WYST#,1,1,,0.0000,0.0000,0.0000,0.0000,,0.0000,\"Gotówka\",20090320000000,0.0000,0.0000,0,0,0,,\";Administrator\",,,0.0000,0.0000,\"#WALUTA#\",#KURS#,,,,,,0";
        // Metody...
        public EppImporter()
        {
            m_nLicznikPozycji = 0;
            m_Towary = new Hashtable();
            m_PozycjeDok = new Hashtable();
        }

        public Hashtable m_Towary;
        public Hashtable m_PozycjeDok;
        public Hashtable m_Dokumenty;
        public int m_nLicznikPozycji;

        public bool TowarIstnieje( String strSymbol )
        {
            if( m_Towary.ContainsKey(strSymbol))
                return true;
            return false;
        }
        public void AddTowar(String strSymbol, EppTowar towar)
        {
            // Hashtable.Add throws for a symbol already stored, so callers check TowarIstnieje
            // first, as EppTowar.Zapisz does.
            m_Towary.Add(strSymbol, towar);
        }

        public void AddPozycje(PozycjaDokumentuEpp poz)
        {
            // Incrementing before storing makes keys run 1, 2, 3 in call order, which ZapiszPlik
            // relies on to write positions in sequence with their number in front.
            m_nLicznikPozycji++;
            m_PozycjeDok.Add(m_nLicznikPozycji, poz);
        }

        public void ZapiszPlik(String strNazwaPliku)
        {
            // The file is overwritten and written in the Windows-1250 code page.
            StreamWriter writer = new StreamWriter(strNazwaPliku, false, System.Text.Encoding.GetEncoding("Windows-1250"));
            writer.WriteLine(_strInfo);
            writer.WriteLine(_strInfoVal);
            writer.WriteLine(g_strEmptyLine);
            writer.WriteLine(g_strNaglowek);
            // Issue dates become today's date with a 000000 time, and the currency becomes PLN at
            // rate 1.0000.
            string g_strNaglowekVal2 = g_strNaglowekVal.Replace("#DATA_WYST#", DateTime.Today.ToString("yyyyMMdd") + "000000");
            g_strNaglowekVal2 = g_strNaglowekVal2.Replace("#WALUTA#", "PLN");
            g_strNaglowekVal2 = g_strNaglowekVal2.Replace("#KURS#", "1.0000");
                
            writer.WriteLine(g_strNaglowekVal2);
            writer.WriteLine(g_strEmptyLine);
            writer.WriteLine(g_strZawartosc);
            // Walks every counter value so positions come out in insertion order; missing numbers
            // are skipped.
            for (int i = 1; i <= m_nLicznikPozycji; i++)
            {
                if (m_PozycjeDok.ContainsKey(i))
                {
                    PozycjaDokumentuEpp poz = (PozycjaDokumentuEpp)m_PozycjeDok[i];
                    String strWiersz = i.ToString() + "," + poz.Linijka();
                    writer.WriteLine(strWiersz);
                }
            }

            writer.WriteLine(g_strEmptyLine);
            writer.WriteLine(g_strNaglowek);
            writer.WriteLine(g_strTowary);
            writer.WriteLine(g_strEmptyLine);
            writer.WriteLine(g_strZawartosc);
            // Product sections enumerate the same Hashtable, whose order is not insertion order
            // but is the same in each loop while the table is unchanged.
            foreach( Object oKey in m_Towary.Keys )
            {
                EppTowar obj = (EppTowar)m_Towary[oKey];
                String strLinia = obj.LinijkaTowaru();
                writer.WriteLine(strLinia);
            }

            writer.WriteLine(g_strEmptyLine);
            writer.WriteLine(g_strNaglowek);
            writer.WriteLine(g_strCennik);
            writer.WriteLine(g_strEmptyLine);
            writer.WriteLine(g_strZawartosc);

            foreach (Object oKey in m_Towary.Keys)
            {
                EppTowar obj = (EppTowar)m_Towary[oKey];
                String strLinia = obj.WypiszCeny();
                // Write, not WriteLine, since WypiszCeny already ends each line.
                writer.Write(strLinia);
            }
            writer.WriteLine(g_strEmptyLine);
            writer.WriteLine(g_strNaglowek);
            writer.WriteLine(g_strGrupyTowarow);
            writer.WriteLine(g_strEmptyLine);
            writer.WriteLine(g_strZawartosc);
            foreach (Object oKey in m_Towary.Keys)
            {
                EppTowar obj = (EppTowar)m_Towary[oKey];
                String strLinia = obj.WypiszGrupy();
                // Products without a group are left out.
                if( strLinia.Length > 0 )
                    writer.WriteLine(strLinia);
            }

            writer.WriteLine(g_strEmptyLine);
            writer.WriteLine(g_strNaglowek);
            writer.WriteLine(g_strCechy);
            writer.WriteLine(g_strEmptyLine);
            writer.WriteLine(g_strZawartosc);
            foreach (Object oKey in m_Towary.Keys)
            {
                EppTowar obj = (EppTowar)m_Towary[oKey];
                String strLinia = obj.WypiszCechy();
                writer.Write(strLinia);
            }

            writer.Close();

        }
    }
}
