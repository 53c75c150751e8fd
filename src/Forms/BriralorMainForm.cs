/*
 * Sets up a base main window that finds a SQL connection, optionally paired with an InsERT product
 * object, and then loads its data. OnLoad takes the connection from one of three places: a
 * start-up XML file named in the registry, the application's own connection, or a Sfera-based
 * call. If none is found, OnLoad calls Polacz to show a login dialog. Both paths normally end in
 * RefreshDBInfo. RefreshDBInfo asks for licence acceptance if needed, fills the connection label,
 * checks the licence and sets demo mode, then reloads dynamic combos and data. _sqlConn,
 * m_oSferaObject and _bDataInitialized are shared by all these steps, and the flag fields must be
 * set before the form loads.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;

using Telvotia.Controls;
using Telvotia.DBUtils;
using Telvotia.Grid;

namespace Telvotia.Forms
{
    /// <summary>
    /// Main windows derive from this form. They override the empty virtual hooks (InitControls,
    /// LoadStaticControls, LoadDynamicConrolsWithSqlConn, RefreshGrid, UpdateObjectsInDB) that
    /// OnLoad and RefreshDBInfo call in a fixed order.
    /// </summary>
    public class BriralorMainForm : BriralorForm
    {
        /// <summary>
        /// Shown as a Yes/No question in RefreshDBInfo when the licence check fails. Answering Yes
        /// opens WprowadzLicencjeForm.
        /// </summary>
        protected string m_strDemoTekst;
        /// <summary>
        /// When false, OnLoad hides m_DBLabel and m_PolaczenieLink.
        /// </summary>
        public bool m_bConnectionVisible;
        protected string m_strNIP;
        /// <summary>
        /// Either control may be null. Every use checks it first, and clicking the link runs
        /// Polacz.
        /// </summary>
        protected BriralorLabel m_DBLabel;
        protected LinkLabel m_PolaczenieLink;
        
        /// <summary>
        /// When true, OnLoad connects through a Sfera route, and Polacz copies the Sfera settings
        /// into the login dialog and keeps the object it returns.
        /// </summary>
        protected bool m_bUzyjSfery;
        /// <summary>
        /// Background mode: OnLoad uses the application's plain connection and gets the product
        /// object separately, without a login.
        /// </summary>
        protected bool m_bSferaWTle;
        /// <summary>
        /// Skips every connection attempt in OnLoad, including the Polacz fallback.
        /// </summary>
        protected bool m_bNoDatabase;

        /// <summary>
        /// When true, a missing connection does not open Polacz. RefreshDBInfo then runs without a
        /// connection and the label shows "(brak)".
        /// </summary>
        protected bool m_bPozwolNaBrakPolaczenia;

        /// <summary>
        /// Chooses whether OnLoad reuses an existing product object or asks for a new one.
        /// </summary>
        protected bool m_bNowaInstancjaSfery;

        /// <summary>
        /// Selects which cast SetDBLabelNaPodstXML applies to m_oSferaObject. It is also passed to
        /// the login dialogs and to the XML start-up call.
        /// </summary>
        public InsERT.ProduktEnum _eSfera;
        /// <summary>
        /// Stays null until OnLoad or Polacz fills it. Its real type must match _eSfera, or the
        /// label falls back to "(brak)".
        /// </summary>
        protected object m_oSferaObject;

        protected bool _bPolaczenieSferyKonieczne;

        /// <summary>
        /// XML mode: OnLoad reads the start-file path from the registry, Polacz uses XMLLogForm,
        /// and the label is built from the product object.
        /// </summary>
        public bool m_bPolaczenieNaPodstawieXML;
        /// <summary>
        /// When true, OnLoad calls LateLoadData after RefreshGrid.
        /// </summary>
        protected bool m_bLateLoadDataOn;

        /// <summary>
        /// When true, RefreshDBInfo asks for licence acceptance once and then records it in the
        /// registry.
        /// </summary>
        protected bool m_bShowLicence;
        public bool m_bNoGT;

        /// <summary>
        /// With these defaults a database connection is required and LateLoadData runs. KeyPreview
        /// lets Form1_KeyDown see keys before the focused control does.
        /// </summary>
        public BriralorMainForm()
        {
            m_bPozwolNaBrakPolaczenia = false;
            m_bNoDatabase = false;
            m_bNoGT = false;
            m_bShowLicence = false;
            m_bNowaInstancjaSfery = false;
            m_bLateLoadDataOn = true;
            m_bPolaczenieNaPodstawieXML = false;

            m_strDemoTekst = "Program niezarejestrowany. Znaczna część jego funkcjonalności będzie zablokowana.\n" +
                             "W celu zapoznania się z programem zalecamy pracę na podmiocie przykładowym Subiekta (o NIPie 111-111-11-11)\n" + 
                             "W celu uzyskaniu numeru licencji należy skontaktować się z dystrybutorem oprogramowania lub z producentem - firmą Telvotia.\n" +
                             "www.producent.example\n" + 
                             "biuro@producent.example\n" +
                             "Czy chcesz wprowadzić numer licencji?";

            m_bConnectionVisible = true;

            m_strNIP = "";

            m_bSferaWTle = false;
            _bPolaczenieSferyKonieczne = false;
            m_bUzyjSfery = false;
            KeyPreview = true;

            m_oSferaObject = null;
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a single-quoted T-SQL literal; for
        /// example a'b becomes a''b. A null input stays null.
        /// </summary>
        private static string EscapeSql(string strValue)
        {
            return strValue == null ? null : strValue.Replace("'", "''");
        }

        /// <summary>
        /// Returns true when the company uses the sample tax number, or when the stored permanent
        /// code has the same length as the tax number and LicManager accepts it. It also returns
        /// true when the lengths differ but the timed code decodes to a date after today. Every
        /// other outcome returns false, including no connection and any exception.
        /// </summary>
        private bool SprawdzPoprawnoscKoduLic()
        {
            try
            {
                if (_sqlConn != null)
                {
                    // Dashes are stripped from the tax number, so 111-111-11-11 becomes
                    // 1111111111, the sample number the demo text points to.
                    object oNIP = Sql.GetValueFromQuery("select adr_NIP from adr__Ewid where adr_TypAdresu = 8", _sqlConn);

                    string strNIP = oNIP.ToString();
                    strNIP = strNIP.Replace("-", "");
                    if (strNIP == "1111111111")
                    {
                        return true;
                    }

                    string strEnovaCode = EscapeSql(BriralorApplication.getInstance().GetProductCode());

                    object oRes = Sql.GetValueFromQuery("SELECT lic_NrLicencji FROM quadanix_Licencja WHERE lic_KodProgramu = '" + strEnovaCode + "'", _sqlConn);

                    LicManager enovaLicMngr = new LicManager();

                    // Sprawdzanie poprawnosci licencji tego programu
                    if (strNIP.Length == oRes.ToString().Length)
                    {
                        // A failed permanent check here falls straight to return false. The timed
                        // table is read only when the lengths differ.
                        if (enovaLicMngr.SprawdzKodLicencji(strNIP, oRes.ToString()) == true)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        // Sprawdzam daty ...
                        oRes = Sql.GetValueFromQuery("SELECT licc_NrLicencji FROM quadanix_LicencjaCzas WHERE licc_KodProgramu = '" + strEnovaCode + "'", _sqlConn);

                        // Today is only the default. SprawdzDateZKodu overwrites it through ref
                        // when it can decode a date.
                        DateTime dataKoniec = DateTime.Today;

                        if (enovaLicMngr.SprawdzDateZKodu(oRes.ToString(), ref dataKoniec) == false)
                        {
                            return false;
                        }

                        // A date before today fails and a date after today passes. A date equal to
                        // today matches neither branch and ends at return false.
                        if (dataKoniec < DateTime.Today)
                        {
                            return false;
                        }
                        else if (dataKoniec > DateTime.Today)
                        {
                            return true;
                        }
                    }

                    return false;
                }

                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        protected virtual void InitControls() { }
        protected virtual void UpdateObjectsInDB() { }

        /// <summary>
        /// Shows XMLLogForm or LogForm and copies the Sfera flags into it. On OK it takes over the
        /// dialog's connection and, in Sfera mode, its product object.
        /// </summary>
        protected virtual void Polacz()
        {
            if (m_bPolaczenieNaPodstawieXML == true)
            {
                XMLLogForm lForm = new XMLLogForm();

                if (m_bUzyjSfery == true)
                {
                    lForm._bUzyjSfery = m_bUzyjSfery;
                    lForm._eSfera = _eSfera;
                    lForm._bPolaczenieSferyKonieczne = _bPolaczenieSferyKonieczne;

                    if (m_bSferaWTle == true)
                    {
                        lForm._bSferaWTle = true;
                    }
                }

                // In XML mode, Cancel returns without calling RefreshDBInfo, so nothing is
                // reloaded.
                if (lForm.ShowDialog() == DialogResult.OK)
                {
                    // Replaces the connection even when the dialog returns null.
                    _sqlConn = lForm._sqlConn;

                    if (_sqlConn != null)
                    {
                        if (m_bUzyjSfery == true)
                        {
                            m_oSferaObject = lForm._objGT;
                        }
                    }

                    RefreshDBInfo();
                }
                else
                {
                    return;
                }
            }
            else
            {
                LogForm logForm = new LogForm();

                if (m_bUzyjSfery == true)
                {
                    logForm._bUzyjSfery = m_bUzyjSfery;
                    logForm._eSfera = _eSfera;
                    logForm._bPolaczenieSferyKonieczne = _bPolaczenieSferyKonieczne;

                    if (m_bSferaWTle == true)
                    {
                        logForm._bSferaWTle = true;
                    }
                }

                // m_bNoGT is passed only to LogForm, not to XMLLogForm.
                logForm.m_bNoGT = this.m_bNoGT;

                if (logForm.ShowDialog() == DialogResult.OK)
                {
                    _sqlConn = logForm._sqlConn;

                    if (_sqlConn != null)
                    {
                        if (m_bUzyjSfery == true)
                        {
                            m_oSferaObject = logForm._objGT;
                        }
                    }
                }

                // In the plain branch RefreshDBInfo runs whatever the dialog returns. After Cancel
                // the label therefore shows "(brak)" and combos get their placeholder.
                RefreshDBInfo();
            }
        }

        /// <summary>
        /// Null-safe, so forms without a connection label can still call it.
        /// </summary>
        protected void SetDBLabelText(string strText)
        {
            if (m_DBLabel != null)
            {
                m_DBLabel.Text = strText;
            }
        }

        /// <summary>
        /// Creates quadanix_LicencjaCzas when it does not exist, and adds an empty code row for this
        /// product. The UPDATE in WprowadzLicencjeForm needs that row to exist. Errors are only
        /// logged.
        /// </summary>
        private void UpdateLicTableCzasInfo()
        {
            try
            {
                // Both columns are nvarchar(12), which holds 10-character codes.
                string strCreate =
                            "CREATE TABLE [dbo].[quadanix_LicencjaCzas]( \n" +
                            "[licc_NrLicencji] [nvarchar](12) COLLATE Polish_CI_AS NOT NULL, \n" +
                            "[licc_KodProgramu] [nvarchar](12) COLLATE Polish_CI_AS NOT NULL \n" +
                            ") ON [PRIMARY]";

                if (Sql.ExistsInDB("quadanix_LicencjaCzas", _sqlConn) == false)
                {
                    Sql.UpdateObjectInDB("quadanix_LicencjaCzas", strCreate, _sqlConn);
                }

                string strEnovaCode = EscapeSql(BriralorApplication.getInstance().GetProductCode());

                object oRes = Sql.GetValueFromQuery("SELECT licc_NrLicencji FROM quadanix_LicencjaCzas WHERE licc_KodProgramu = '" + strEnovaCode + "'", _sqlConn);

                // The row is inserted only when the lookup finds none, so later calls add no
                // second row for the same product code.
                if (oRes == null || oRes == DBNull.Value)
                {
                    string strInsert = "INSERT INTO quadanix_LicencjaCzas VALUES ('','" + strEnovaCode + "')";

                    Sql.ExecuteCommand(strInsert, _sqlConn);
                }
            }
            catch (Exception e)
            {
                BriralorLog.getInstance().SimpleWriteToLogAppend("Sprawdzanie licencji, błąd: " + e.Message, "Errors.txt", 0, true);
            }
        }

        /// <summary>
        /// Same as UpdateLicTableCzasInfo, but for the permanent-license table quadanix_Licencja.
        /// </summary>
        private void UpdateLicTableInfo()
        {
            try
            {
                string strCreate = 
                            "CREATE TABLE [dbo].[quadanix_Licencja]( \n" +
                            "[lic_NrLicencji] [nvarchar](12) COLLATE Polish_CI_AS NOT NULL, \n" +
                            "[lic_KodProgramu] [nvarchar](12) COLLATE Polish_CI_AS NOT NULL \n" +
                            ") ON [PRIMARY]";

                if (Sql.ExistsInDB("quadanix_Licencja", _sqlConn) == false)
                {
                    Sql.UpdateObjectInDB("quadanix_Licencja", strCreate, _sqlConn);
                }

                string strEnovaCode = EscapeSql(BriralorApplication.getInstance().GetProductCode());

                object oRes = Sql.GetValueFromQuery("SELECT lic_NrLicencji FROM quadanix_Licencja WHERE lic_KodProgramu = '" + strEnovaCode + "'", _sqlConn);

                // Its empty code fails SprawdzKodLicencji until a code is registered, which keeps
                // the program in demo mode.
                if (oRes == null || oRes == DBNull.Value)
                {
                    string strInsert = "INSERT INTO quadanix_Licencja VALUES ('','" + strEnovaCode + "')";

                    Sql.ExecuteCommand(strInsert, _sqlConn);
                }
            }
            catch (Exception e)
            {
                BriralorLog.getInstance().SimpleWriteToLogAppend("Sprawdzanie licencji, błąd: " + e.Message, "Errors.txt", 0, true);
            }
        }

        /// <summary>
        /// Reads server, database and operator from the product object using the cast chosen by
        /// _eSfera. Any other _eSfera value leaves all three strings empty, so the label shows only
        /// spaces. Any exception, such as a null or mismatched object, shows "(brak)".
        /// </summary>
        private void SetDBLabelNaPodstXML()
        {
            try
            {
                string strSerwer = "";
                string strBaza = "";
                string strOperator = "";

                switch (_eSfera)
                {
                    case InsERT.ProduktEnum.gtaProduktSubiekt:
                        InsERT.Subiekt lSubiekt;
                        lSubiekt = (InsERT.Subiekt)m_oSferaObject;
                        
                        strSerwer = ((InsERT._Baza)lSubiekt.Baza).Serwer;
                        strBaza = ((InsERT._Baza)lSubiekt.Baza).Nazwa;
                        strOperator = lSubiekt.OperatorNazwa;
                        break;
                    case InsERT.ProduktEnum.gtaProduktRewizor:
                        InsERT.Rewizor oRewizor;
                        oRewizor = (InsERT.Rewizor)m_oSferaObject;

                        strSerwer = ((InsERT._Baza)oRewizor.Baza).Serwer;
                        strBaza = ((InsERT._Baza)oRewizor.Baza).Nazwa;
                        strOperator = oRewizor.OperatorNazwa;
                        break;
                    case InsERT.ProduktEnum.gtaProduktGratyfikant:
                        InsERT.Gratyfikant oGratyfikant;
                        oGratyfikant = (InsERT.Gratyfikant)m_oSferaObject;

                        strSerwer = ((InsERT._Baza)oGratyfikant.Baza).Serwer;
                        strBaza = ((InsERT._Baza)oGratyfikant.Baza).Nazwa;
                        strOperator = oGratyfikant.OperatorNazwa;
                        break;
                    case InsERT.ProduktEnum.gtaProduktGestor:
                        InsERT.Gestor oGestor;
                        oGestor = (InsERT.Gestor)m_oSferaObject;

                        strSerwer = ((InsERT._Baza)oGestor.Baza).Serwer;
                        strBaza = ((InsERT._Baza)oGestor.Baza).Nazwa;
                        strOperator = oGestor.OperatorNazwa;
                        break;
                }

                SetDBLabelText(strSerwer + " " + strBaza + " " + strOperator);
            }
            catch (Exception)
            {
                SetDBLabelText("(brak)");
            }
        }

        /// <summary>
        /// Licence acceptance comes first. Refusing sets Cancel, closes the form and returns before
        /// any data loads. With a connection, it sets the label, may check the licence, then runs
        /// UpdateObjectsInDB. Combos and data always reload, with _bDataInitialized false until
        /// both finish.
        /// </summary>
        protected virtual void RefreshDBInfo()
        {
            // jesli jest wlaczone sprawdzanie licencji
            if (m_bShowLicence == true)
            {
                // The default 0 means not yet accepted. Writing 1 after OK means the dialog is
                // shown only once for that registry location.
                int iLic = BriralorApplication.getInstance().ReadIntFromRegistry("LicencjaZaakceptowana", 0);
                if (iLic == 0)
                {
                    LicencjaForm licForm = new LicencjaForm();

                    if (licForm.ShowDialog() == DialogResult.OK)
                    {
                        BriralorApplication.getInstance().WriteIntToRegistry("LicencjaZaakceptowana", 1);
                    }
                    else
                    {
                        this.DialogResult = DialogResult.Cancel;
                        this.Close();
                        return;
                    }
                }
            }

            if (_sqlConn != null)
            {
                if (m_bPolaczenieNaPodstawieXML == true)
                {
                    SetDBLabelNaPodstXML();
                }
                else
                {
                    string strServer = BriralorApplication.getInstance().ReadStringFromRegistry("Serwer", "", "");
                    string strDB = BriralorApplication.getInstance().ReadStringFromRegistry("Baza", "", "");

                    SetDBLabelText(strServer + "   " + strDB);
                }
                
                // Checking starts only when the application asks for it and today is after
                // GetDataWaznosci. The two licence tables and their product rows are created first
                // because SprawdzPoprawnoscKoduLic queries both.
                if (BriralorApplication.getInstance().SprawdzajLicencje() == true && DateTime.Today > BriralorApplication.getInstance().GetDataWaznosci())
                {
                    // Stworzenie w bazie tabel ktore pozwola na rejestracje
                    // Jesli to instalacja tego produktu sprzed zmian Telvotiaowych
                    UpdateLicTableInfo();

                    // Stworzenie w bazie tabel ktore pozwola na rejestracje
                    // Jesli to instalacja tego produktu sprzed zmian Telvotiaowych
                    UpdateLicTableCzasInfo();

                    // Sprawdzić czy wprowadzona licencja jest OK
                    if (SprawdzPoprawnoscKoduLic() == false)
                    {
                        // Jesli nie to pokazać info ze jest to wersja demo
                        BriralorApplication.getInstance().SetDemo(true);

                        // Demo mode is switched on before the question. A successful entry in
                        // WprowadzLicencjeForm clears it with SetDemo(false), and the dialog
                        // result is not read here.
                        if (MessageBox.Show(m_strDemoTekst, "Brak licencji", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            WprowadzLicencjeForm licForm = new WprowadzLicencjeForm();
                            licForm.SetConnection(_sqlConn);
                            licForm.ShowDialog();
                        }
                    }
                    else
                    {
                        BriralorApplication.getInstance().SetDemo(false);
                    }
                }

                // The subclass hook runs only when a connection exists.
                UpdateObjectsInDB();
            }
            else
            {
                SetDBLabelText("(brak)");
            }

            _bDataInitialized = false;

            LoadDynamicConrols();
            LoadData();

            _bDataInitialized = true;
        }
        
        protected virtual void LoadStaticControls()
        {
        }

        /// <summary>
        /// Every dynamic combo is emptied. Without a connection each gets a single "(brak)" item.
        /// With one, each is cast to BriralorDBComboBox, so every entry in _briralorDynCombos must be of
        /// that type.
        /// </summary>
        protected virtual void LoadDynamicConrols()
        {
            BriralorCombobox tCombo;
            // Without a connection each combo gets a single "(brak)" item with value 0 and selects
            // it. With a connection the combos are left empty for their database load.
            foreach (object lStringId in _briralorDynCombos.Keys)
            {
                tCombo = (BriralorCombobox)_briralorDynCombos[lStringId];
                tCombo.Items.Clear();

                if (_sqlConn == null)
                {
                    tCombo.AddItem("(brak)", 0);
                    tCombo.SelectedIndex = 0;
                }
            }

            BriralorDBComboBox dbCombo;
            if (_sqlConn != null)
            {
                // ustawienie polaczenia took combomboxow
                foreach (object lcList in _briralorDynCombos.Keys)
                {
                    dbCombo = (BriralorDBComboBox)_briralorDynCombos[lcList];
                    dbCombo.SetConnection(_sqlConn);
                }

                // The subclass hook runs after every combo has received the connection.
                LoadDynamicConrolsWithSqlConn();
            }
        }

        protected virtual void LoadDynamicConrolsWithSqlConn()
        { }

        protected virtual void RefreshGrid()
        {
        }

        private void m_PolaczenieLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Polacz();
        }

        /// <summary>
        /// InitControls runs first so m_DBLabel and m_PolaczenieLink exist before they are hidden
        /// or wired. The connection is then chosen from the flags, and LoadStaticControls runs
        /// before Polacz or RefreshDBInfo. RefreshGrid and LateLoadData run last, with
        /// _bDataInitialized false around them.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            InitControls();

            // Jesli wylaczone jest wyswietlane polaczenia to zostan ukryte kontrolki DBLabel i PolaczenieLink
            if (m_bConnectionVisible == false)
            {
                if (m_PolaczenieLink != null) { m_PolaczenieLink.Visible = false; }
                if (m_DBLabel != null) { m_DBLabel.Visible = false; }
            }

            // This handler fires for keys aimed at child controls only because KeyPreview is set
            // in the constructor.
            this.KeyDown += new KeyEventHandler(Form1_KeyDown);

            if (m_PolaczenieLink != null) 
                m_PolaczenieLink.LinkClicked += new LinkLabelLinkClickedEventHandler(m_PolaczenieLink_LinkClicked);

            base.OnLoad(e);

            if (m_bPolaczenieNaPodstawieXML == true)
            {
                Microsoft.Win32.RegistryKey rKey = null;

                if (BriralorApplication.getInstance().m_bLocalMachine == true)
                {
                    // The key is opened writable because CreateSubKey below creates the program
                    // key under Telvotia when it is missing.
                    rKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software", Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree);
                }
                else
                {
                    rKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software", Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree);
                }
                
                rKey = rKey.CreateSubKey("Telvotia\\" + BriralorApplication.getInstance().GetName()); // klucz programu

                string strXMLPath = (string)rKey.GetValue("XMLStartowy", "");
                // The cast requires the stored value to be an integer. Only the value 1 passes
                // true to UruchomGTZXMLa.
                int iXML_Authentication = (int)rKey.GetValue("XMLAutentykcja", 0);
                string strServerName = "";
                string strDBName = "";
                string strOperatorName = "";

                // An empty path leaves _sqlConn unset, so the Polacz fallback below opens unless a
                // missing connection is allowed.
                if (strXMLPath != "")
                {
                    _sqlConn = Sql.UruchomGTZXMLa(strXMLPath, _eSfera, iXML_Authentication == 1, ref m_oSferaObject, ref strServerName, ref strDBName, ref strOperatorName);
                }
            }
            else
            {

                // Plain mode uses the application connection alone. Background mode pairs it with
                // a Subiekt object. Otherwise the connection comes with the product object, or a
                // new object is created without a login.
                if (!m_bNoDatabase)
                {
                    if (m_bUzyjSfery == false)
                    {
                        _sqlConn = BriralorApplication.getInstance().get_SqlConnection();
                    }
                    else if (m_bSferaWTle == true)
                    {
                        _sqlConn = BriralorApplication.getInstance().get_SqlConnection();

                        if (m_bNowaInstancjaSfery == false)
                        {
                            // Both background branches ask for Subiekt whatever _eSfera holds.
                            BriralorApplication.getInstance().getGTObjectWTle(InsERT.ProduktEnum.gtaProduktSubiekt, ref m_oSferaObject);
                        }
                        else
                        {
                            // Pobranie i utworzenie nowego obiektu
                            BriralorApplication.getInstance().getGTObjectWTleNowy(InsERT.ProduktEnum.gtaProduktSubiekt, ref m_oSferaObject);
                        }
                    }
                    else
                    {
                        if (m_bNowaInstancjaSfery == false)
                        {
                            _sqlConn = BriralorApplication.getInstance().get_SqlConnectionWithSferaObj(_eSfera, ref m_oSferaObject);
                        }
                        else
                        {
                            _sqlConn = BriralorApplication.getInstance().get_SqlConnection();

                            // Pobranie i utworzenie nowego obiektu - nie wymaga logowania
                            BriralorApplication.getInstance().getGTObjectWTleEx(_eSfera, ref m_oSferaObject, true, true);
                        }
                    }
                }
               
            }
            LoadStaticControls();

            // Polacz runs only when there is no connection, a database is needed and a missing
            // connection is not allowed. Otherwise RefreshDBInfo runs directly, and it handles a
            // null connection.
            if (_sqlConn == null && !m_bNoDatabase && !m_bPozwolNaBrakPolaczenia)
            {
                Polacz();
            }
            else
            {
                RefreshDBInfo();
            }

            _bDataInitialized = false;
            RefreshGrid();

            if (m_bLateLoadDataOn == true)
            {
                LateLoadData();
            }

            _bDataInitialized = true;

        }


        /// <summary>
        /// Forwards the key to every visible grid that is not focused, then to ProcessKeyDown.
        /// Every value in _briralorGrids must be a BriralorGrid or the cast throws.
        /// </summary>
        protected void Form1_KeyDown(object sender, KeyEventArgs e)
        {
            foreach (object lcList in _briralorGrids.Keys)
            {
                BriralorGrid lGrid = (BriralorGrid)_briralorGrids[lcList];

                if (lGrid.Focused == false && lGrid.Visible == true)
                {
                    lGrid.EdycjaDokumentuForm_KeyDown(sender, e);
                }
            }

            ProcessKeyDown(e);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ClientSize = new System.Drawing.Size(725, 338);
            this.KeyPreview = true;
            this.Name = "BriralorMainForm";
            this.ResumeLayout(false);
        }
    }
}
