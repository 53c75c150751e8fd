/*
 * Maps the columns of imported rows, taken from a ';'-separated text line or a DataRow, onto named
 * fields and passes them to an overridable Zapisz that returns a STATUS_ZAPISU_* code. First a
 * schema is loaded into m_Schemat, which maps a field name to a 1-based column number. It comes
 * either from the quadanix_SchematyKolumny table for a schema id or from one of the fixed
 * WczytajSchemat* methods. SetConnection must run before any row is inserted, because it creates
 * m_Wartosci and stores the connection that the queries use. For each row, the insert methods
 * clear m_Wartosci, fill it through WstawWartosc and then call Zapisz, where subclasses read the
 * values.
 */
using System;
using System.Data.SqlClient;
using System.Collections;
using System.Data;
using Telvotia.DBUtils;

namespace Telvotia.Import
{
    public class ObiektImportowany
    {
        // synchronizacja
        public const int SYNC_TOWAR_ID = 99;
        public const int SYNC_SYMBOL = 1;
        public const int SYNC_KOD_KRESKOWY = 2;
        public const int SYNC_SYMBOL_U_DOSTAWCY = 3;
        public const int SYNC_POLE_WLASNE_1 = 4;
        public const int SYNC_POLE_WLASNE_2 = 5;
        public const int SYNC_POLE_WLASNE_3 = 6;
        public const int SYNC_POLE_WLASNE_4 = 7;
        public const int SYNC_POLE_WLASNE_5 = 8;
        public const int SYNC_POLE_WLASNE_6 = 9;
        public const int SYNC_POLE_WLASNE_7 = 10;
        public const int SYNC_POLE_WLASNE_8 = 11;
        public const int SYNC_NIP = 12;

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

        public const int NIEAKTYWNY_POMIN = 1;
        public const int NIEAKTYWNY_AKTYWUJ = 2;

        public const int WYSWIETLAJ_BRAK = 1;
        public const int WYSWIETLAJ_DODAWANY = 2;
        public const int WYSWIETLAJ_POPRAWIANY = 3;
        public const int WYSWIETLAJ_WSZYSTKO = 4;

        public const int BRAK_DODAWAJ_JAKO_USL_JEDN = 1;
        public const int BRAK_DODAJ = 2;
        public const int BRAK_POMIN = 3;


        /// <summary>
        /// Return codes of Zapisz and the WstawWartosci* methods: the insert methods return
        /// POMINIETY or BLAD when they fail themselves, BRAK for a deleted DataRow, and otherwise
        /// whatever Zapisz returns.
        /// </summary>
        public const int STATUS_ZAPISU_OK = 1;
        public const int STATUS_ZAPISU_BLAD = 2;
        public const int STATUS_ZAPISU_OSTRZEZENIE = 3;
        public const int STATUS_ZAPISU_POMINIETY = 4;
        public const int STATUS_ZAPISU_BRAK = 5;

        public string m_strNazwa;

        public SqlConnection _sqlConn;

        public BledyImportuClass m_Bledy;
        public Hashtable m_Pola;
        public Hashtable m_PolaTekstowe;

        /// <summary>
        /// Field name to value for the row being inserted; cleared at the start of each row and
        /// filled before Zapisz is called.
        /// </summary>
        public Hashtable m_Wartosci;
        public object m_oSferaObject;

        /// <summary>
        /// Field name to 1-based source column number; one column may be mapped to several names.
        /// </summary>
        public Hashtable m_Schemat;
        /// <summary>
        /// Field name to a constant string added to every row by WstawWartosciWgSchematuEx only;
        /// stays null unless WczytajSchematHardcodedSprzedazDowg runs.
        /// </summary>
        public Hashtable m_SchematWartosciStale;
        public int m_nObslugaBledu;
        public int m_nWyswietlanie;
        public string m_strFormatDaty;
        public int m_nTrybAktualizacji;
        public int m_nObslugaNieaktywnego;
        public bool m_bPominPuste;

        public DataTable m_DaneDoWczytania;
        public int m_nIdObiektu;

        /// <summary>
        /// m_Schemat, m_Wartosci and m_Bledy stay null here, so SetConnection and a schema loader
        /// must both run before rows are inserted.
        /// </summary>
        public ObiektImportowany()
        {
            m_nIdObiektu = -1;
            m_bPominPuste = false;
            m_strFormatDaty = "yyyy-MM-dd";
            m_nWyswietlanie = WYSWIETLAJ_BRAK;
            m_strNazwa = "";
        }

        public void WczytajSchematGarnebexUber2017()
        {
            // Hashtable.Add throws on a duplicate key; in that case the catch swallows it and
            // m_Schemat keeps only the pairs added before the failing one.
            try
            {
                // Each loader replaces m_Schemat with a new table; both dates here read column 5,
                // so one source column fills two fields.
                m_Schemat = new Hashtable();

                m_Schemat.Add("Nr dokumentu", 6);
                m_Schemat.Add("Uwagi", 7);
                m_Schemat.Add("Wartość brutto", 2);
                m_Schemat.Add("Data wystawienia", 5);
                m_Schemat.Add("Data sprzedaży", 5);
                m_Schemat.Add("vat_8", 4);

            }
            catch (Exception e)
            {
            }

        }

        public void WczytajSchematGarnebexUberFaktury2018()
        {
            try
            {
                m_Schemat = new Hashtable();

                m_Schemat.Add("Nr dokumentu", 6);
                m_Schemat.Add("Wartość brutto", 2);
                m_Schemat.Add("Data wystawienia", 5);
                m_Schemat.Add("Data sprzedaży", 5);
                m_Schemat.Add("Nazwa kontrahenta", 9);
                m_Schemat.Add("Nazwa kontrahenta - pełna", 9);
                // The constants serve as column numbers here, so the address is read from column
                // 11 and the NIP from column 10.
                m_Schemat.Add("Adres kontrahenta", SYNC_POLE_WLASNE_8);
                m_Schemat.Add("NIP kontrahenta", SYNC_POLE_WLASNE_7);
                m_Schemat.Add("vat_8", 4);
                m_Schemat.Add("VATvat_8", 3);

            }
            catch (Exception e)
            {
            }

        }

        /// <summary>
        /// Same mapping as WczytajSchematGarnebexUberFaktury2018, except that column 4 is read as
        /// vat_23 and there is no VATvat_8 field.
        /// </summary>
        public void WczytajSchematGarnebexUberFaktury2017()
        {
            try
            {
                m_Schemat = new Hashtable();

                m_Schemat.Add("Nr dokumentu", 6);
                m_Schemat.Add("Wartość brutto", 2);
                m_Schemat.Add("Data wystawienia", 5);
                m_Schemat.Add("Data sprzedaży", 5);
                m_Schemat.Add("Nazwa kontrahenta", 9);
                m_Schemat.Add("Nazwa kontrahenta - pełna", 9);
                m_Schemat.Add("Adres kontrahenta", SYNC_POLE_WLASNE_8);
                m_Schemat.Add("NIP kontrahenta", SYNC_POLE_WLASNE_7);
                m_Schemat.Add("vat_23", 4);

            }
            catch (Exception e)
            {
            }

        }


        public void WczytajSchematHardcoded_2_2019()
        {
            try
            {
                m_Schemat = new Hashtable();

                // Three fields read column 8 and two read column 2, so each of those fields
                // receives the same string.
                m_Schemat.Add("vat_0", 8);
                m_Schemat.Add("Wartość netto", 8);
                m_Schemat.Add("Wartość brutto", 8);
                m_Schemat.Add("Nazwa kontrahenta - pełna", 2);
                m_Schemat.Add("Symbol kontrahenta", 2);
                m_Schemat.Add("Data wystawienia", 1);

            }
            catch (Exception e)
            {
            }

        }

        public void WczytajSchematHardcoded_11_2018()
        {
            try
            {
                m_Schemat = new Hashtable();

                m_Schemat.Add("vat_23", 4);
                m_Schemat.Add("Wartość netto", 4);
                m_Schemat.Add("Wartość brutto", 5);
                m_Schemat.Add("NIP kontrahenta", 9);
                m_Schemat.Add("Nazwa kontrahenta - pełna", 8);
                m_Schemat.Add("Symbol kontrahenta", 9);
                m_Schemat.Add("Nr dokumentu", 3);
                m_Schemat.Add("Data wystawienia", 13);
            }
            catch (Exception e)
            {
            }

        }
        

        public void WczytajSchematHardcoded2016()
        {
            try
            {
                m_Schemat = new Hashtable();

                m_Schemat.Add("Nr dokumentu", 2);
                m_Schemat.Add("Kontrahent (NIP,Nazwa,Adres,Kod,Miejscowość)", 5);
                m_Schemat.Add("Wartość brutto", 6);
                m_Schemat.Add("Data wystawienia", 3);
                m_Schemat.Add("Data sprzedaży", 4);
                m_Schemat.Add("vat_23", 15);
                // vat_5 reads column 11 and vat_0 column 10 through the SYNC_POLE_WLASNE_*
                // constants.
                m_Schemat.Add("vat_5", SYNC_POLE_WLASNE_8);
                m_Schemat.Add("vat_oo", 8);
                m_Schemat.Add("vat_npo", 9);
                m_Schemat.Add("vat_0", SYNC_POLE_WLASNE_7);
                m_Schemat.Add("vat_8", 13);
                m_Schemat.Add("vat_zw", 7);

            }
            catch (Exception e)
            {
            }
        }

        public void WczytajSchematHardcodedSprzedazDowg()
        {
            try {
				
				// No other loader assigns or resets m_SchematWartosciStale, so once this runs,
				// "Rodzaj" = "2" is added to every row by WstawWartosciWgSchematuEx even after a
				// different schema is loaded.
				m_SchematWartosciStale = new Hashtable();
				m_SchematWartosciStale.Add("Rodzaj","2");

                m_Schemat = new Hashtable();

				
				
                m_Schemat.Add("Nr dokumentu",2);
                m_Schemat.Add("Symbol kontrahenta",3);
                m_Schemat.Add("Nazwa kontrahenta",4);
				m_Schemat.Add("Nazwa kontrahenta - pełna",4);
                m_Schemat.Add("Adres kontrahenta",5);
                m_Schemat.Add("Kod pocztowy kontrahenta",6);
                m_Schemat.Add("Miasto kontrahenta",7);
                m_Schemat.Add("NIP kontrahenta",9);
				// Wartość netto and vat_23 both read column 10 (SYNC_POLE_WLASNE_7), and Wartość
				// brutto reads column 12 through SYNC_NIP.
				m_Schemat.Add("Wartość netto",SYNC_POLE_WLASNE_7);
                m_Schemat.Add("Wartość VAT",SYNC_POLE_WLASNE_8);
                m_Schemat.Add("Wartość brutto",SYNC_NIP); 
                m_Schemat.Add("Data wystawienia",13); 
                m_Schemat.Add("Data sprzedaży",14); 
                m_Schemat.Add("Termin płatności",14); 
                m_Schemat.Add("Kraj kontrahenta (symbol)",8); 
                m_Schemat.Add("Koszt",16); 
                m_Schemat.Add("vat_23",SYNC_POLE_WLASNE_7);
            }
            catch (Exception e)
            {
            }
        }

        public void WczytajSchematHardcoded()
        {
        }

        /// <summary>
        /// Also returns false when m_Schemat is still null or the name is null, since the resulting
        /// exception is caught.
        /// </summary>
        public bool CzySchematZawieraPole(string strNazwaPola)
        {
            try
            {
                if (m_Schemat.ContainsKey(strNazwaPola))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// m_Schemat is replaced before the query, so a failing query leaves it empty. Rows arrive
        /// ordered by column number and each Add has its own catch, so a field name listed twice
        /// keeps its lowest column while the rest still load. The column number is stored as the
        /// object the query returns; WstawWartosciWgSchematuEx later unboxes it with (int), which
        /// throws unless it is an int.
        /// </summary>
        public virtual void WczytajSchemat(int nIdSchematu)
        {
            try
            {
                m_Schemat = new Hashtable();
                DataTable dt = Sql.TableFromQuery("SELECT tps_NazwaPola,tps_NrKolumny from quadanix_SchematyKolumny where tps_IdSchematu = " + nIdSchematu.ToString() + " order by tps_NrKolumny ", this._sqlConn);
                foreach (DataRow dr in dt.Rows)
                {
                    try
                    {
                        m_Schemat.Add(dr["tps_NazwaPola"], dr["tps_NrKolumny"]);
                    }
                    catch (Exception e)
                    {
                    }
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Every call discards the collected values and creates a new error object. The connection
        /// and collections are set before InitPola, so a subclass override can already use
        /// _sqlConn, m_Wartosci and m_Bledy.
        /// </summary>
        public void SetConnection(SqlConnection sqlConn)
        {
            
            m_Wartosci = new Hashtable();

            m_Bledy = new BledyImportuClass();
            m_Bledy.Init(sqlConn);

            this._sqlConn = sqlConn;

            InitPola();
        }

        public void SetSferaObject(object oSferaObject)
        {
            m_oSferaObject = oSferaObject;
        }

        protected virtual void InitPola()
        {
        }

        /// <summary>
        /// A name already present in m_Wartosci makes Add throw. The first value is then kept, the
        /// error is appended to BledyImportu.txt and false is returned; the insert methods ignore
        /// this result.
        /// </summary>
        public virtual bool WstawWartosc(string strNazwaPola, object oValue)
        {
            try
            {

                m_Wartosci.Add(strNazwaPola, oValue);
                
                return true;
            }
            catch (Exception e)
            {
                BriralorLog.getInstance().SimpleWriteToLogAppend("[WstawWartosc] błąd: " + e.Message.ToString(),"BledyImportu.txt",BriralorLog.LOG_ERROR,true);
                return false;
            }
        }

        // w metodzie 'Zapisz' w klasach potomnych powinna się odbywać faktyczna synchronizacja 
        public virtual int Zapisz(int nNrWiersza)
        {
            // The base version writes nothing and reports success, so a class that does not
            // override Zapisz makes every row look saved.
            return STATUS_ZAPISU_OK;
        }

        /// <summary>
        /// Returns field nNrPola (1-based) of a ';'-separated line. A field that starts with '"' is
        /// read up to its closing quote and returned without the quotes, so a ';' inside quotes
        /// does not split it.
        /// </summary>
        private string WartoscPolaCSV(string strLinia, int nNrPola)
        {
            int nPoczatek = -1;
            int nKoniec = -1;

            // Skips the nNrPola-1 fields before the wanted one; a field starting with '"' is
            // skipped to just past its closing quote, which should be the following ';'. Example:
            // in "x;\"b;c\";d;" field 3 leaves nPoczatek at 7 and returns "d".
            for (int i = 0; i < nNrPola - 1; i++)
            {
                if (strLinia.IndexOf("\"", nPoczatek + 1) == (nPoczatek + 1))
                {
                    nPoczatek = strLinia.IndexOf("\"", nPoczatek + 2);
                    nPoczatek++;
                }
                else
                {
                    nPoczatek = strLinia.IndexOf(";", nPoczatek + 1);
                }
            }

            // A quoted field ends at its closing quote, so a ';' inside the quotes stays in the
            // value; nPoczatek moves onto the opening quote, so the quotes are left out.
            if (strLinia.IndexOf("\"", nPoczatek + 1) == (nPoczatek + 1))
            {
                nKoniec = strLinia.IndexOf("\"", nPoczatek + 2);
                nPoczatek++;
            }
            else
            {
                // When no ';' follows the field, nKoniec is -1, the Substring length turns
                // negative and Substring throws, which the callers catch.
                nKoniec = strLinia.IndexOf(";", nPoczatek + 1);
            }

            // nPoczatek points at the separator (or quote) before the field, -1 for the first
            // field. Example: in "a;b;c", field 2 gives nPoczatek=1 and nKoniec=3, so
            // Substring(2,1) returns "b"; in "x;\"b;c\";d", field 2 returns "b;c".
            return strLinia.Substring(nPoczatek + 1, nKoniec - nPoczatek - 1);
        }


        /// <summary>
        /// Reads the schema straight from quadanix_SchematyKolumny on every call, one query per
        /// row, and ignores m_Schemat and m_SchematWartosciStale. tps_NrKolumny is 1-based, so
        /// column 3 reads rw[2]. Any failure, including an out-of-range column or an exception from
        /// Zapisz, is written to the console and the row counts as STATUS_ZAPISU_POMINIETY.
        /// </summary>
        public virtual int WstawWartosciWgSchematuEx2(DataRow rw, int nNrWiersza, int nIdSchematu)
        {
            try
            {
                DataTable dt = Sql.TableFromQuery("SELECT tps_NazwaPola,tps_NrKolumny from quadanix_SchematyKolumny where tps_IdSchematu = " + nIdSchematu.ToString() + " order by tps_NrKolumny ", this._sqlConn);
                m_Wartosci.Clear();

                foreach (DataRow dr in dt.Rows)
                {
                    int nrKol = (int)dr["tps_NrKolumny"];
                    object nazwaPola = dr["tps_NazwaPola"].ToString();
                    string wartosc = rw[nrKol-1].ToString();
                    WstawWartosc(nazwaPola.ToString(), wartosc);
                }
              

                return Zapisz(nNrWiersza);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message.ToString());
                return STATUS_ZAPISU_POMINIETY;
            }
        }

        public virtual int WstawWartosciWgSchematuEx(DataRow rw, int nNrWiersza)
        {
            try
            {
                // Reading any value of a deleted DataRow throws, so such a row is reported as
                // STATUS_ZAPISU_BRAK before the loop.
                if (rw.RowState == DataRowState.Deleted) return STATUS_ZAPISU_BRAK;
                
                m_Wartosci.Clear();

                // Values are inserted in Hashtable order, not column order. A schema column past
                // rw's last column throws, so the whole row becomes STATUS_ZAPISU_POMINIETY
                // without Zapisz being called.
                foreach (object name in m_Schemat.Keys)
                {
                    int val = (int)m_Schemat[name];
                    string strValue = rw[val-1].ToString();
                    WstawWartosc(name.ToString(), strValue);
                }
                                
                // Constants go in after the columns, so a constant whose name is also a schema
                // field is rejected by WstawWartosc and the column value stays.
                if (m_SchematWartosciStale != null)
                {
                    foreach (object name in m_SchematWartosciStale.Keys)
                    {
                        string val = m_SchematWartosciStale[name].ToString();
                        WstawWartosc(name.ToString(), val);
                    }
                }

                return Zapisz(nNrWiersza);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message.ToString());
                return STATUS_ZAPISU_POMINIETY;

            }
        }

        public virtual int WstawWartosciWgSchematu(string strLinijka, int nNrWiersza)
        {
            try
            {
                m_Wartosci.Clear();


                foreach (object name in m_Schemat.Keys)
                {
                    int val = (int)m_Schemat[name];
                    // The appended ";;;;" gives the line's last field a closing separator and adds
                    // three empty fields after it. For "a;b", fields 3 to 5 come back as empty
                    // strings, while field 6 makes Substring throw and the row returns
                    // STATUS_ZAPISU_BLAD.
                    string strValue = WartoscPolaCSV(strLinijka + ";;;;", val);
                    WstawWartosc(name.ToString(), strValue);
                }
                return Zapisz(nNrWiersza);
            }
            catch (Exception e)
            {
                // Unlike the DataRow variants, a failure here is neither logged nor printed and
                // gives STATUS_ZAPISU_BLAD.
                return STATUS_ZAPISU_BLAD;
            }
        }

        /// <summary>
        /// The base version returns null, so callers must expect null unless a subclass overrides
        /// it.
        /// </summary>
        public virtual DataTable GetPola()
        {
            return null;
        }
    }
}
