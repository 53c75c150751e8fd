/*
 * Holds one shared instance of the program's settings: its name, language, version, demo and debug
 * flags, a free-form property bag, and the state of background queries. Persistent settings live
 * in the registry, under a subkey of Software named after GetName(), in either the current-user or
 * local-machine hive depending on m_bLocalMachine, and also in a SQL table of key/condition/value
 * rows. Connection helpers read server, database, authentication mode, user and a scrambled
 * password from that key and return a SqlConnection or a GT object. TableFromQueryWait fills
 * shared fields, starts a window thread and a query thread, then polls until QueryInThread reports
 * back. SetName must run before any registry or connection call, because every key path is built
 * from GetName().
 */
using Telvotia.DBUtils;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using InsERT;
using System.Threading;
using Microsoft.Win32;
using System.Collections;
using System.Diagnostics;


namespace Telvotia
{
    /// <summary>
    /// Singleton: the constructor is private, so callers reach the one instance through
    /// getInstance(), and the instance methods below also look up settings through getInstance()
    /// rather than this.
    /// </summary>
    public class BriralorApplication
    {
        /// <summary>
        /// The language constants are the values that GetLang and SetLang use; SetLang stores any
        /// int without checking it against them.
        /// </summary>
        public const int LANG_PL = 0;
        public const int LANG_EN = 1;

        /// <summary>
        /// An untyped name-to-value bag used through GetProperty and SetProperty; it is public, so
        /// code can also read or change the Hashtable directly.
        /// </summary>
        public Hashtable m_Properties;

        // Ustawienia programu
		int m_nLanguage = LANG_PL;

        /// <summary>
        /// Until SetName is called, every registry path uses this default name, so early reads and
        /// writes go to a subkey with this name.
        /// </summary>
        string m_strAppName = "nieznana";
        /// <summary>
        /// TableFromQueryWait writes this field and QueryInThread reads it on the worker thread, so
        /// it must be set before the worker starts.
        /// </summary>
        public string m_strCurrentSql = "";

		string m_strVersion = "0.00";  // wersja oprogramowania

		bool m_bWersjaDemo = false;    // czy wersja to demo (wersja testowa)
        bool m_bWersjaDebug = false;

        string m_strNIPNabywcy = "";
        string m_strWebsite = "";
        string m_strProductCode = "";
        string m_strProductCheck = "";

        bool m_bSprawdzajLicencje = false;
        DateTime m_dtDataWaznosciDemo = new DateTime(1976, 03, 16); // data waznosci demo

        // Globalny obiekt Sfery - w wielu modułach występuje potrzeba
        // wykorzystania GT (m.in. szablonów, raportów, etc...)
        public GT get_GTObj = null;

        // Czy trwa zapytanie w oddzielnym wątku
        public bool m_bQueryInProgress = false;

        // Czy pokazujemy lokalne ustawienia rejestrów?
        public bool m_bLocalMachine = false;

        // Czy trwa dluga operacja
        public bool m_bLongOperationInProgress = false;

        // Okienko z informacją o zapytaniu
        public DlugieZapytanieDoBazyFrm _infoQueryFrm;

        // Okienko z informacją o dłuższej operacji
        public DlugaOperacjaFrm _longOpFrm;
        
        // Połączenie z SQLEM do zapytania
        public SqlConnection m_ConnToQuery = null;

        // DataTable - wynik zapytania
        public DataTable m_DataTable;

        // Echem wyłączyć wszelkie reklamy (promocje)
        public bool m_bDisableCredits = false;

        // konstruktor domyślny    
        private BriralorApplication()
		{
            // The Hashtable is created here, so the property methods never meet a null
            // m_Properties field.
            m_Properties = new Hashtable();
        }

        public void SetProductCode(string strCode) { m_strProductCode = strCode; }

        // Właściwość aplikacji
        public object GetProperty(string strPropertyName)
        {
            try
            {
                // The Hashtable indexer returns null for a missing key, so a missing key and a key
                // stored with null both give null; a null name throws ArgumentNullException, which
                // the catch turns into null.
                if (m_Properties[strPropertyName] == null)
                {
                    return null;
                }
                else
                {
                    return m_Properties[strPropertyName];
                }
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        public string GetPropertyString(string strPropertyName, string strDefaultName)
        {
            // Converts with ToString, e.g. a stored int 42 gives "42"; a missing or null value
            // gives strDefaultName.
            object X = GetProperty(strPropertyName);

            if (X != null)
            {
                return X.ToString();
            }
            else
            {
                return strDefaultName;
            }
        }

        public void SetProperty(string strPropertyName, object oVal)
        {
            // A null name makes ContainsKey throw ArgumentNullException; the empty catch swallows
            // it and nothing is stored.
            try
            {
                // A key stored with a null value is present too, so it is reassigned, not added.
                if (m_Properties.ContainsKey(strPropertyName))
                {
                    m_Properties[strPropertyName] = oVal;
                }
                else
                {
                    m_Properties.Add(strPropertyName, oVal);
                }
            }
            catch (System.Exception)
            {
            }
        }


		/// <summary>
        /// Pobieranie bieżącego języka programu [0 - polski, 1 - angielski]
		/// </summary>
		public int GetLang()
		{
			// Returns LANG_PL (0) until SetLang changes it.
			return m_nLanguage;
		}


        // Wykonanie zapytania w tle
        public void ZapytanieWWatku()
        {
            // The query thread is a background thread, so it won't keep the process alive; nothing
            // joins it, and results come back only through m_DataTable and m_bQueryInProgress.
            ThreadStart threadDelegate = new ThreadStart(QueryInThread);

            Thread newThread = new Thread(threadDelegate);

            newThread.IsBackground = true;
            newThread.Start();
        }


        public void DlugaOperacjaWWatku()
        {
        }

        // Okienko z informacją o długim zapytaniu
        public void OknoWWatku()
        {
            // ShowDialog runs its own message loop on this new thread, so the calling thread is
            // not blocked while the window is open; the thread ends when the dialog closes.
            ThreadStart threadDelegate = new ThreadStart(InfoInThread);

            Thread newThread = new Thread(threadDelegate);

            newThread.IsBackground = true;
            newThread.Start();
        }

        /// <summary>
        /// Same pattern as OknoWWatku, but it opens the long-operation window through
        /// LongOperationInThread.
        /// </summary>
        public void OknoWWatku2()
        {
            ThreadStart threadDelegate = new ThreadStart(LongOperationInThread);
            Thread newThread = new Thread(threadDelegate);
            newThread.IsBackground = true;
            newThread.Start();
        }

        // Thread w którym wykonuje się informacja
        public void InfoInThread()
        {
            // The form is created on the worker thread, so it belongs to that thread, and under
            // WinForms rules other threads must go through Invoke to change or close it; the
            // reference is stored before ShowDialog blocks.
            _infoQueryFrm = new DlugieZapytanieDoBazyFrm();
            _infoQueryFrm.ShowDialog();			
        }

 
        public void LongOperationInThread()
        {
            // As in InfoInThread, the form belongs to this thread and _longOpFrm is assigned
            // before the dialog starts its loop.
            _longOpFrm = new DlugaOperacjaFrm();
            _longOpFrm.ShowDialog();

        }
        
        // funkcja w której znajduje się długa operacja na bazie
        public void DlugaOperacja(SqlConnection conn)
        {
            try
            {
                // The flag and the connection are set before the window thread starts, so any code
                // that reads them sees the new values.
                m_bLongOperationInProgress = true;                
                m_ConnToQuery = conn;
                
                OknoWWatku2();
                DlugaOperacjaWWatku();
            }
            catch (System.Exception ex)
            {
                BriralorLog.getInstance().SimpleWriteToLogAppend("TableFromQueryWait, błąd " + ex.Message.ToString(), "Errors.txt", BriralorLog.LOG_ERROR, true);
            }
        }
        

        // Zapytanie SQL w osobnym wątku, 
        // ze wskazaniem na oczekiwanie do momentu zakończenia zapytania
        public DataTable TableFromQueryWait(string strSql, SqlConnection conn)
        {
            try
            {
                // All shared fields are set before either thread starts, because QueryInThread
                // reads m_strCurrentSql and m_ConnToQuery as soon as it runs.
                m_bQueryInProgress = true;

                // Clearing the old result is needed, or a table left from an earlier call would
                // end the wait loop at once.
                m_DataTable = null;
                m_ConnToQuery = conn;
                m_strCurrentSql = strSql;

                OknoWWatku();
                ZapytanieWWatku();

                // Polls every 100 ms and blocks the caller. It stops when the worker clears
                // m_bQueryInProgress (on success or failure) or a table appears; e.g. a 350 ms
                // query ends the loop after about four sleeps.
                while (m_bQueryInProgress && m_DataTable == null)
                {
                    Thread.Sleep(100);
                }

                // Null means the query failed, since the worker's catch sets m_DataTable to null.
                return m_DataTable;
            }
            catch (System.Exception ex)
            {
                BriralorLog.getInstance().SimpleWriteToLogAppend("TableFromQueryWait, błąd " + ex.Message.ToString(), "Errors.txt", BriralorLog.LOG_ERROR, true);
                return null;
            }
        }


        public void QueryInThread()
        {
            try
            {
                // SET TRANSACTION ISOLATION LEVEL READ UNCOMMITTED
                // pozwala nam odczyt trwającej edycji, bez blokad
                Sql.ExecuteCommand("SET TRANSACTION ISOLATION LEVEL READ UNCOMMITTED", m_ConnToQuery);
                // The query uses the same connection whose isolation level was just changed, so
                // the uncommitted-read setting applies to it.
                m_DataTable = Sql.TableFromQueryNoTimeout(m_strCurrentSql, m_ConnToQuery);
                Sql.ExecuteCommand("SET TRANSACTION ISOLATION LEVEL READ COMMITTED", m_ConnToQuery);

                // The flag is cleared only after m_DataTable is assigned, so the waiting loop
                // finds the result when it sees the flag drop.
                m_bQueryInProgress = false;
            }
            catch (System.Exception)
            {
                // On any exception the flag is still cleared, so TableFromQueryWait stops waiting
                // and returns null.
                m_bQueryInProgress = false;
                m_DataTable = null;
            }
        }

        
        /// <summary>
        /// Zmiana bieżącego języka programu [0 - polski, 1 - angielski]
        /// </summary>
        public void SetLang(int nLang)
        {
            // No range check: values other than LANG_PL or LANG_EN are stored as given.
            m_nLanguage = nLang;
        }

        public string GetProductCode() { return m_strProductCode; }
        
        public void SetDataWaznosci(DateTime dtDataWaznosci) { m_dtDataWaznosciDemo = dtDataWaznosci; }
        public DateTime GetDataWaznosci() { return m_dtDataWaznosciDemo; }
        public bool SprawdzajLicencje() { return m_bSprawdzajLicencje; }
        public void SetSprawdzajLicencje(bool bSprawdzaj) { m_bSprawdzajLicencje = bSprawdzaj; }
        public void SetProductCheck(string strCode) { m_strProductCheck = strCode; }
        public string GetProductCheck() { return m_strProductCheck; }

        // Wyciąganie obiektu GT w ten sam sposób w różnych programach
        // a więc najlepiej skorzystać z metody globalnej biblioteki
        // W prostszych projektach można zapisać to w kilki linii kodu
        public void getGTObjectWTle(ProduktEnum eSfera, ref Object objGT)
        {
            // Uses the flag values bNowy false and bVisible false, which give nFlagi 4 in
            // getGTObjectWTleEx.
            getGTObjectWTleEx(eSfera, ref objGT, false, false);
        }

        // Wersja z parametrem: czy tworzyć nowy obiekt GT
        // konieczne w tworzonych wielu obiektach GT w jednym programie
        public void getGTObjectWTleNowy(ProduktEnum eSfera, ref Object objGT)
        {
            // bNowy true and bVisible false, which gives nFlagi 6.
            getGTObjectWTleEx(eSfera, ref objGT, true, false);
        }

        public void getGTObjectNowy(ProduktEnum eSfera, ref Object objGT)
        {
            // bNowy true and bVisible true, which gives nFlagi 2.
            getGTObjectWTleEx(eSfera, ref objGT, true, true);
        }

        public void LoadDefaultSettingsFromRegFile(string strRegFile)
        {
            // rozpoczynamy proces
            string processName = "regedit.exe";
            Process myProcess = Process.Start(processName, "/s \"" + Utlis.getCurrentDir() + @"\" + (strRegFile ?? "").Replace("\"", "") + "\"");
            //jesli czekanie na zakończenie procesu - aplikacja freeze
            myProcess.WaitForExit();
        }

        

        // Wersja pełna - dodatkowe parametry
        public void getGTObjectWTleEx(ProduktEnum eSfera, ref Object objGT, bool bNowy, bool bVisible)
        {
            try
            {
                RegistryKey key = null;
                // m_bLocalMachine picks the hive; ReadWriteSubTree opens Software for writing,
                // which CreateSubKey needs just below.
                if (BriralorApplication.getInstance().m_bLocalMachine)
                    key = Registry.LocalMachine.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
                else
                    key = Registry.CurrentUser.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);

                // CreateSubKey opens the program key or creates it if it is missing, so a first
                // run gets an empty key and every GetValue below returns its default.
                key = key.CreateSubKey(@"Telvotia\" + BriralorApplication.getInstance().GetName());
                String strSerwer = (String)key.GetValue("Serwer", "");
                String strBaza = (String)key.GetValue("Baza", "");
                
                // The cast needs a DWORD value; a value of another type throws, and the catch
                // below logs the exception and returns null in objGT.
                Int32 nAutent = (int)key.GetValue("Autentykacja", 0);
                String strUz = (String)key.GetValue("Uzytkownik", "");
                String strHaslo = Utlis.UnScramblePass((string)key.GetValue("Haslo", ""));

                String strGTUser = (String)key.GetValue("GTUser", "");
                String strGTPass = Utlis.UnScramblePass((string)key.GetValue("GTPass", ""));

                bool bAut = false;
                // An Autentykacja value of 0 selects mixed authentication and any other value
                // selects Windows authentication, e.g. 1 or 2 both mean Windows.
                if (nAutent == 0)
                    bAut = false;
                else
                    bAut = true;

                GT TGT;
                TGT = new GT();
                if (bAut == true)
                    TGT.Autentykacja = AutentykacjaEnum.gtaAutentykacjaWindows;
                else
                    TGT.Autentykacja = AutentykacjaEnum.gtaAutentykacjaMieszana;
                TGT.Baza = strBaza;
                TGT.Serwer = strSerwer;
                TGT.Produkt = eSfera;
                TGT.Uzytkownik = strUz;
                TGT.UzytkownikHaslo = strHaslo;
                TGT.Operator = strGTUser;
                TGT.OperatorHaslo = strGTPass;

                // Trace of the flags: bNowy false gives 4 whatever bVisible is; bNowy true with
                // bVisible false gives 6; bNowy true with bVisible true gives 2.
                int nFlagi = 4;

                if (bNowy && !bVisible)
                {
                    nFlagi = 6;
                }
                if (bNowy)
                {
                    if (bVisible)
                    {
                        nFlagi = 2;
                    }
                }

                // The result reaches the caller only through the ref parameter; any exception
                // above leaves objGT null after the catch.
                objGT = TGT.Uruchom(0, nFlagi);
            }
            catch (System.Exception ex)
            {
                // Connection failures are appended to their own log file, separate from
                // Errors.txt, with the full exception text.
                BriralorLog.getInstance().SimpleWriteToLogAppend("Błąd przy łączeniu się ze Sferą: " + ex.ToString(),
                "BladPolaczenia.txt", BriralorLog.LOG_ERROR, true);
                objGT = null;
            }

        } // getGTObjectWTleEx

        
        // Uwaga!!
        // Złym rozwiązaniem jest wielokrotne używanie obiektu SQL (i zestawianie połączenia)
        // nie tylko ze względu na wydajnośc ale przede wszystkim z tego względu,
        // iż niektóre komporatory od SQL (np. do generowania tabel) przysyłają kolejne wartości
        // dopiero po zamknięciu połączenia w komparatorze.
        public SqlConnection get_SqlConnectionWithSferaObj(ProduktEnum eSfera, ref Object objGT)
        {
            // Reads the same registry values as getGTObjectWTleEx but has no try block, so a
            // missing hive key or a wrong value type throws to the caller.
            RegistryKey key = null;
            if (BriralorApplication.getInstance().m_bLocalMachine)
                key = Registry.LocalMachine.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
            else
                key = Registry.CurrentUser.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);

            key = key.CreateSubKey(@"Telvotia\" + BriralorApplication.getInstance().GetName());
            String strSerwer = (String)key.GetValue("Serwer", "");
            String strBaza = (String)key.GetValue("Baza", "");
            
            Int32 nAutent = (int)key.GetValue("Autentykacja", 0);
            String strUz = (String)key.GetValue("Uzytkownik", "");
            String strHaslo = Utlis.UnScramblePass((string)key.GetValue("Haslo", ""));
            
            String strGTUser = (String)key.GetValue("GTUser", "");
            String strGTPass = Utlis.UnScramblePass((string)key.GetValue("GTPass", ""));
            

            bool bAut = false;
            if (nAutent == 0)
            { bAut = false; }
            else
            { bAut = true; }

            SqlConnection connSQL = Sql.PrepareConnection(strSerwer, strBaza, strUz, strHaslo, bAut);
            // When the plain connection can't be prepared, the method returns null before the
            // second call, so objGT is left as the caller passed it.
            if (connSQL == null)
            {
                return null;
            }

            // The second overload gets the GT credentials and fills objGT through ref; the method
            // returns connSQL from the first call, and the second call's returned connection is
            // not kept.
            if (Sql.PrepareConnection(strSerwer, strBaza, strUz, strHaslo, bAut, eSfera,
                strGTUser, strGTPass, ref objGT) == null)
            {
                return connSQL;
            }

            return connSQL;
        } // get_SqlConnectionWithSferaObj


        // zwraca serwer z pamięci
        public string getSerwer()
        {
            // Returns the raw Serwer value, or an empty string when it is missing; as with the
            // other readers, CreateSubKey creates the program key if it does not exist.
            RegistryKey key = null;
            if (BriralorApplication.getInstance().m_bLocalMachine)
                key = Registry.LocalMachine.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
            else
                key = Registry.CurrentUser.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);

            key = key.CreateSubKey(@"Telvotia\" + BriralorApplication.getInstance().GetName());
            return (String)key.GetValue("Serwer", "");
        }



        //*****************************************************
        // Blok odczytu i zapisu z rejestru
        // Stosowane dla danych, które mają być przechowywane
        // pomiędzy poszczególnymi uruchomieniami programu
        //*****************************************************

        public int ReadIntFromRegistry(String strKeyName, int nDefaultValue)
        {
            // The try covers the whole read, so a missing key path or a value that isn't an int
            // gives nDefaultValue instead of throwing.
            try
            {
                int nRet = 0;

                RegistryKey key = null;
                if (BriralorApplication.getInstance().m_bLocalMachine)
                    key = Registry.LocalMachine.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
                else
                    key = Registry.CurrentUser.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);

                key = key.CreateSubKey(@"Telvotia\" + BriralorApplication.getInstance().GetName());
                // GetValue returns nDefaultValue when the name is missing; a string value makes
                // the Int32 cast throw, which also falls back to the default.
                nRet = (Int32)key.GetValue(strKeyName, nDefaultValue);
                return nRet;
            }
            catch (System.Exception)
            {
                return nDefaultValue;
            }
        }


        public String ReadStringFromRegistry(String strKeyName, String strDefaultValue)
        {
            // This reader has no try block, so registry errors reach the caller.
            String strRet = "";
            RegistryKey key = null;
            if (BriralorApplication.getInstance().m_bLocalMachine)
                key = Registry.LocalMachine.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
            else
                key = Registry.CurrentUser.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);

            key = key.CreateSubKey(@"Telvotia\" + BriralorApplication.getInstance().GetName());
            // ToString accepts any stored type, e.g. a DWORD 5 is returned as "5"; a missing value
            // gives strDefaultValue.
            strRet = key.GetValue(strKeyName, strDefaultValue).ToString();
            return strRet;
        }

        /// <summary>
        /// Otwieranie wnetrza ustawień
        /// </summary>
        public int ReadIntFromRegistry(String strKeyName, String strSubKey, int nDefaultValue)
        {
            // Reads from the nested subkey and creates that subkey if it is missing; there is no
            // try block, so a value that isn't a DWORD throws to the caller.
            int nRet = 0;

            RegistryKey key = null;
            if (BriralorApplication.getInstance().m_bLocalMachine)
                key = Registry.LocalMachine.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
            else
                key = Registry.CurrentUser.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);

            // The subkey is appended after a backslash, e.g. Telvotia\<name>\<sub>.
            // get_SqlConnection_EX appends strSubkey with no separator, so its caller must supply
            // any leading backslash.
            key = key.CreateSubKey(@"Telvotia\" + BriralorApplication.getInstance().GetName() + "\\" + strSubKey);
            nRet = (Int32)key.GetValue(strKeyName, nDefaultValue);
            return nRet;
        }

        public String ReadStringFromRegistry(String strKeyName, String strSubKey, String strDefaultValue)
        {
            String strRet = "";
            RegistryKey key = null;
            if (BriralorApplication.getInstance().m_bLocalMachine)
                key = Registry.LocalMachine.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
            else
                key = Registry.CurrentUser.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);


            // Unlike the two-argument reader, this one casts instead of calling ToString, so a
            // DWORD stored under strKeyName throws InvalidCastException.
            key = key.CreateSubKey(@"Telvotia\" + BriralorApplication.getInstance().GetName() + "\\" + strSubKey);
            strRet = (String)key.GetValue(strKeyName, strDefaultValue);

            return strRet;
        }


        public int ReadIntFromRegistryLOCAL(String strKeyName, String strSubKey, int nDefaultValue)
        {
            // Always reads the local-machine hive, whatever m_bLocalMachine says, and opens it
            // read-only.
            int nRet = 0;

            // Tu nie potrzeba prawa zapisu..
            RegistryKey key = Registry.LocalMachine.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadSubTree);
            // OpenSubKey does not create anything, so a missing subkey gives null and the default
            // is returned below.
            key = key.OpenSubKey(@"Telvotia\" + BriralorApplication.getInstance().GetName() + "\\" + strSubKey);

            if (key == null)
            {
                return nDefaultValue;
            }

            nRet = (Int32)key.GetValue(strKeyName, nDefaultValue);

            return nRet;
        }

        public String ReadStringFromRegistryLOCAL(String strKeyName, String strSubKey, String strDefaultValue)
        {
            // Read-only local-machine counterpart of the string reader: nothing is created, and a
            // missing subkey returns strDefaultValue.
            String strRet = "";

            // Odczyt - tu nie potrzeba prawa zapisu..
            RegistryKey key = Registry.LocalMachine.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadSubTree);
            key = key.OpenSubKey(@"Telvotia\" + BriralorApplication.getInstance().GetName() + "\\" + strSubKey);

            if (key == null)
            {
                return strDefaultValue;
            }
            strRet = (String)key.GetValue(strKeyName, strDefaultValue);

            return strRet;
        }

        public void WriteIntToRegistryLOCAL(String strKeyName, int nValue)
        {
            // zapis ewentualny
            RegistryKey key = Registry.LocalMachine.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
            // Always writes to the local-machine hive, whatever m_bLocalMachine says; the key is
            // opened for writing and created only if OpenSubKey returns null.
            RegistryKey kluczProgramu = key.OpenSubKey(@"Telvotia\" + BriralorApplication.getInstance().GetName(), true);

            if (kluczProgramu == null)
            {
                kluczProgramu = key.CreateSubKey(@"Telvotia\" + BriralorApplication.getInstance().GetName());
            }

            // An int passed to SetValue is stored as a DWORD, which the int readers above can cast
            // back.
            kluczProgramu.SetValue(strKeyName, nValue);
        }

        public void CreateSettingsDB(SqlConnection conn)
        {
            // Run this before the database read and write methods; they swallow exceptions, so
            // with no table, reads return defaults and writes silently do nothing.
            if (Sql.ExistsInDB("quadanix_UniwersalneUstawienia", conn) == false)
            {
                // The table has no key or constraint, so each key/condition pair stays single only
                // because WriteStringToDatabase updates a row it finds instead of inserting
                // another.
                String strSql = "CREATE TABLE [dbo].[quadanix_UniwersalneUstawienia]( \n" +
                    "[tuu_Klucz] [varchar](255) NOT NULL, \n" +
                    "[tuu_DodatkowyWarunek] [varchar](255) NULL, \n" +
                    "[tuu_Wartosc] [varchar](255) NULL \n" +
                    ") ON [PRIMARY]";

                Sql.UpdateObjectInDB("quadanix_UniwersalneUstawienia", strSql, conn);
            }
        }

        public void WriteStringToDatabase(String strKeyName, String strValue, SqlConnection conn, string strAddCondition = "")
        {
            try
            {
                // Single quotes are doubled for the SQL literal, e.g. O'K becomes 'O''K'; a null
                // key or condition is treated as an empty string.
                string strKey = (strKeyName ?? "").Replace("'", "''");
                string strCond = (strAddCondition ?? "").Replace("'", "''");

                // Rows are matched on both key and condition; with the default condition "", only
                // rows written with "" match, because SQL NULL never equals ''.
                Object o = Sql.GetValueFromQuery(
                "SELECT tuu_Wartosc from quadanix_UniwersalneUstawienia where tuu_Klucz = '" + strKey + "' " +
                " and tuu_DodatkowyWarunek = '" + strCond + "' ", conn);

                string strSql = "";
                // Upsert: an existing row for the pair is updated, otherwise a new one is
                // inserted.
                if (o != null)
                {
                    strSql = "update quadanix_UniwersalneUstawienia set tuu_Wartosc = '" +
                          strValue.Replace("'", "''") + "' where tuu_Klucz = '" + strKey + 
                          "' and tuu_DodatkowyWarunek = '" + strCond + "' ";
                }
                else
                {
                    // The insert gives no column names, so it depends on the column order of
                    // CREATE TABLE: key, condition, value.
                    strSql = "insert into quadanix_UniwersalneUstawienia values ('" +
                        strKey + "','" + strCond + "','" + strValue.Replace("'", "''") + "') ";
                }

                // Any exception, including a null strValue failing on Replace, is swallowed, and
                // nothing is written.
                Sql.ExecuteCommand(strSql, conn);
            }
            catch (System.Exception)
            {
            }
        }

        public void WriteIntToDatabase(String strKeyName, Int32 nValue, SqlConnection conn, string strAddCondition = "")
        {
            // Integers are stored as text, e.g. 7 is stored as "7", in the same table as strings.
            WriteStringToDatabase(strKeyName, nValue.ToString(), conn, strAddCondition);
        }

        public String ReadStringFromDatabase(String strKeyName, SqlConnection conn, string strDefaultValue, string strAddCondition = "")
        {
            try
            {
                // Uses the same escaping and null handling as WriteStringToDatabase, so a read
                // finds exactly the row that a write with the same arguments created.
                string strKey = (strKeyName ?? "").Replace("'", "''");
                string strCond = (strAddCondition ?? "").Replace("'", "''");

                Object o = Sql.GetValueFromQuery(
                "SELECT tuu_Wartosc from quadanix_UniwersalneUstawienia where tuu_Klucz = '" + strKey + "' " +
                " and tuu_DodatkowyWarunek = '" + strCond + "' ", conn);

                if (o != null)
                {
                    // The stored value comes back as ToString of whatever GetValueFromQuery
                    // returned.
                    return o.ToString();
                }
                else
                {
                    return strDefaultValue;
                }
            }
            catch (System.Exception)
            {
                // Any failure, e.g. the settings table not created yet, gives the default.
                return strDefaultValue;
            }
        }

        public Int32 ReadIntFromDatabase(String strKeyName, String strValue, SqlConnection conn, Int32 nDefaultValue, string strAddCondition = "")
        {
            try
            {
                // The default is passed as text, so a missing row comes back as that text and
                // parses to the default, e.g. 5 becomes "5" and then 5.
                Object o = ReadStringFromDatabase(strKeyName, conn, nDefaultValue.ToString(), strAddCondition);
                if (o != null)
                {
                    int nRes = nDefaultValue;
                    Int32.TryParse(o.ToString().Replace(".", ","), out nRes);
                    return nRes;
                }
                else
                {
                    return nDefaultValue;
                }
            }
            catch (System.Exception)
            {
                return nDefaultValue;
            }
        }

        /// <summary>
        /// Local-machine counterpart of WriteStringToRegistry; a string passed to SetValue is
        /// stored as a string value.
        /// </summary>
        public void WriteStringToRegistryLOCAL(String strKeyName, String strValue)
        {
            // zapis ewentualny
            RegistryKey key = Registry.LocalMachine.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
            RegistryKey kluczProgramu = key.OpenSubKey(@"Telvotia\" + BriralorApplication.getInstance().GetName(), true);

            if (kluczProgramu == null)
            {
                kluczProgramu = key.CreateSubKey(@"Telvotia\" + BriralorApplication.getInstance().GetName());
            }

            kluczProgramu.SetValue(strKeyName, strValue);
        }

        /// <summary>
        /// Writes to the hive chosen by m_bLocalMachine, so the reads that use the same flag find
        /// the value.
        /// </summary>
        public void WriteIntToRegistry(String strKeyName, int nValue)
        {
            RegistryKey key = null;
            if (BriralorApplication.getInstance().m_bLocalMachine)
                key = Registry.LocalMachine.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
            else
                key = Registry.CurrentUser.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);

            // The key is opened writable; CreateSubKey runs only when it is missing, and it also
            // returns a writable key.
            RegistryKey kluczProgramu = key.OpenSubKey(@"Telvotia\" + BriralorApplication.getInstance().GetName(), true);
            if (kluczProgramu == null)
            {
                kluczProgramu = key.CreateSubKey(@"Telvotia\" + BriralorApplication.getInstance().GetName());
            }
            kluczProgramu.SetValue(strKeyName, nValue);
        }

        /// <summary>
        /// String counterpart of WriteIntToRegistry, with the same hive choice and the same way of
        /// creating the key.
        /// </summary>
        public void WriteStringToRegistry(String strKeyName, String strValue)
        {
            RegistryKey key = null;

            if (BriralorApplication.getInstance().m_bLocalMachine)
            {
                key = Registry.LocalMachine.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
            }
            else
            {
                key = Registry.CurrentUser.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
            }

            RegistryKey kluczProgramu = key.OpenSubKey(@"Telvotia\" + BriralorApplication.getInstance().GetName(), true);
            if (kluczProgramu == null)
            {
                kluczProgramu = key.CreateSubKey(@"Telvotia\" + BriralorApplication.getInstance().GetName());
            }
            kluczProgramu.SetValue(strKeyName, strValue);
        }

        //****************************************************
        // Koniec obsługi rejestrów
        //****************************************************

        public String getBaza()
        {
            // Returns the stored database name, or an empty string; the program key is created if
            // it is missing.
            RegistryKey key = null;
            if (BriralorApplication.getInstance().m_bLocalMachine)
            {
                key = Registry.LocalMachine.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
            }
            else
            {
                key = Registry.CurrentUser.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
            }
            key = key.CreateSubKey(@"Telvotia\" + BriralorApplication.getInstance().GetName());
            return (String)key.GetValue("Baza", "");
        }
        public Int32 getAutentykacja()
        {
            // The int cast has no catch here, so a non-DWORD Autentykacja value throws to the
            // caller.
            RegistryKey key = null;
            if (BriralorApplication.getInstance().m_bLocalMachine)
            {
                key = Registry.LocalMachine.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
            }
            else
            {
                key = Registry.CurrentUser.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
            }
            key = key.CreateSubKey(@"Telvotia\" + BriralorApplication.getInstance().GetName());
            return (int)key.GetValue("Autentykacja", 0);
        }

        public String getUzytkownik()
        {
            // Returns the stored SQL user name, or an empty string.
            RegistryKey key = null;
            if (BriralorApplication.getInstance().m_bLocalMachine)
            {
                key = Registry.LocalMachine.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
            }
            else
            {
                key = Registry.CurrentUser.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
            }
            key = key.CreateSubKey(@"Telvotia\" + BriralorApplication.getInstance().GetName());
            return (String)key.GetValue("Uzytkownik", "");
        }

        public String getHaslo()
        {
            RegistryKey key = null;
            if (BriralorApplication.getInstance().m_bLocalMachine)
            {
                key = Registry.LocalMachine.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
            }
            else
            {
                key = Registry.CurrentUser.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
            }
            key = key.CreateSubKey(@"Telvotia\" + BriralorApplication.getInstance().GetName());

            // The password is stored scrambled and returned after Utlis.UnScramblePass; a missing
            // value is passed in as an empty string.
            string strHaslo = Utlis.UnScramblePass((string)key.GetValue("Haslo", ""));

            return strHaslo;
        }

        public SqlConnection get_SqlConnection()
        {
            // Builds a plain SQL connection from the same registry values that the GT helpers use,
            // and returns whatever Sql.PrepareConnection returns, including null.
            RegistryKey key = null;

            if (BriralorApplication.getInstance().m_bLocalMachine)
                key = Registry.LocalMachine.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
            else
                key = Registry.CurrentUser.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);

            key = key.CreateSubKey(@"Telvotia\" + BriralorApplication.getInstance().GetName());
            String strSerwer = (String)key.GetValue("Serwer", "");
            String strBaza = (String)key.GetValue("Baza", "");
            
            Int32 nAutent = (int)key.GetValue("Autentykacja", 0);
            String strUz = (String)key.GetValue("Uzytkownik", "");

            string strHaslo = Utlis.UnScramblePass((string)key.GetValue("Haslo", ""));

            bool bAut = false;
            if (nAutent == 0)
            { bAut = false; }
            else
            { bAut = true; }

            return Sql.PrepareConnection(strSerwer, strBaza, strUz, strHaslo, bAut);

        } // get_SqlConnection


        public SqlConnection get_SqlConnection_EX(string strSubkey)
        {
            RegistryKey key = null;

            if (BriralorApplication.getInstance().m_bLocalMachine)
                key = Registry.LocalMachine.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
            else
                key = Registry.CurrentUser.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);

            // An empty strSubkey reads the main program key, exactly like get_SqlConnection;
            // "\Kopia" would read from a Kopia subkey under the program key.
            key = key.CreateSubKey(@"Telvotia\" + BriralorApplication.getInstance().GetName() + strSubkey);
            String strSerwer = (String)key.GetValue("Serwer", "");
            String strBaza = (String)key.GetValue("Baza", "");

            Int32 nAutent = (int)key.GetValue("Autentykacja", 0);
            String strUz = (String)key.GetValue("Uzytkownik", "");

            string strHaslo = Utlis.UnScramblePass((string)key.GetValue("Haslo", ""));

            bool bAut = false;
            if (nAutent == 0)
            { bAut = false; }
            else
            { bAut = true; }

            return Sql.PrepareConnection(strSerwer, strBaza, strUz, strHaslo, bAut);

        } // get_SqlConnection_EX
       

		static BriralorApplication m_Instance = null;
		/// <summary>
		/// The instance is created on the first call and reused afterwards; settings set through
		/// one caller are seen by all callers.
		/// </summary>
		public static BriralorApplication getInstance()
		{
			if (m_Instance == null)
				m_Instance = new BriralorApplication();
			return m_Instance;
		}
        /// <summary>
        /// Call this before any registry or connection method, since they all build the key path
        /// from GetName().
        /// </summary>
        public void SetName(string strName) { m_strAppName = strName; }
        public void SetDebug(bool bDebug) { m_bWersjaDebug = bDebug; }
        public Boolean IsDebug() { return m_bWersjaDebug; }
        public void SetDemo(bool bDemo) { m_bWersjaDemo = bDemo; }
        public Boolean IsDemo() { return m_bWersjaDemo; }
        public String GetName() { return m_strAppName; }
        public void SetVersion(string strVersion) { m_strVersion = strVersion; }
        public string GetVersion() { return m_strVersion; }
        /// <summary>
        /// The value is kept in m_strNIPNabywcy and returned unchanged by GetPdm.
        /// </summary>
        public void SetPdm(string strPdm) { m_strNIPNabywcy = strPdm; }
        public string GetPdm() { return m_strNIPNabywcy; }
        public void SetWebsite(string strWeb) { m_strWebsite = strWeb; }
        public string GetWebsite() { return m_strWebsite; }       
	} // BriralorApplication
} // namespace Telvotia
