/*
 * Base form that persists window placement, registered control values and grid layouts in the
 * registry, one subkey per form name. OnLoad applies the stored placement before Load fires.
 * LoadData and LateLoadData restore control values and grid settings from the same key.
 * SaveSettings writes all of it back, and OnFormClosing calls it only when the dialog closes with
 * OK. Subclasses register controls through the AddTo... helpers and must set _strFormName before
 * loading, since every key path is built from it. ProcessKeyDown maps keyboard shortcuts to log
 * levels and a credits screen.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Input;
using Microsoft.Win32;



using Telvotia.Controls;
using Telvotia.Grid;

using Application = System.Windows.Forms.Application;
using Cursor = System.Windows.Forms.Cursor;
using MessageBox = System.Windows.Forms.MessageBox;


namespace Telvotia.Forms
{
    /// <summary>
    /// Base dialog that keeps its placement and the values of registered controls under
    /// Software\Telvotia\&lt;application name&gt;\&lt;_strFormName&gt;. The root is HKLM when
    /// m_bLocalMachine is set, otherwise HKCU.
    /// </summary>
    public class BriralorForm : Form
    {
        #region "Zmienne"

        protected SqlConnection _sqlConn;
        public bool _bDataInitialized;
        public bool _bNoShowDialogFromLogowanie;
        public bool _bCloseAfterShow;
        public bool _bPokazujSerwer;

        /// <summary>
        /// Registry subkey name shared by placement, control values and grid settings; it must be
        /// set before OnLoad runs.
        /// </summary>
        public string _strFormName;
        /// <summary>
        /// Keyed by registry value name; each control's current value is saved and restored under
        /// that name.
        /// </summary>
        public Hashtable _briralorControls;
        public Hashtable _briralorDynCombos;
        private DateTimePicker dateTimePicker1;
        /// <summary>
        /// Keyed by grid name, which becomes the last segment of that grid's own registry key.
        /// </summary>
        public Hashtable _briralorGrids;


        public virtual void OdswiezListe()
        {
        }

        public void SetFormName(string strFrmName)
        {
            _strFormName = strFrmName;
        }

        /// <summary>
        /// A duplicate name is ignored, so the first control registered under a name stays; the
        /// other two helpers work the same way. Hashtable enumeration order is unspecified, so
        /// loading and saving visit entries in no fixed order.
        /// </summary>
        protected void AddToDynCombosHashtable(BriralorControl control, string strName)
        {
            if (_briralorDynCombos.ContainsKey(strName) == false)
            {
                _briralorDynCombos.Add(strName, control);
            }
        }

        protected void AddToControlsHashtable(BriralorControl control, string strName)
        {
            if (_briralorControls.ContainsKey(strName) == false)
            {
                _briralorControls.Add(strName, control);
            }
        }

        protected void AddToGridsHashtable(BriralorGrid control, string strName)
        {
            if (_briralorGrids.ContainsKey(strName) == false)
            {
                _briralorGrids.Add(strName, control);
            }
        }

        #endregion
        #region "Funkcje"

        public BriralorForm()
        {
            _bDataInitialized = false;
            _briralorControls = new Hashtable();
            _briralorGrids = new Hashtable();
            _briralorDynCombos=new Hashtable();
            _bNoShowDialogFromLogowanie = false;
            _bCloseAfterShow = true;
            _bPokazujSerwer = false;
            _strFormName = "";
        }

        public BriralorForm(string strFormName)
        {
            _bDataInitialized = false;
            _briralorControls = new Hashtable();
            _briralorGrids = new Hashtable();
            _briralorDynCombos = new Hashtable();
            _bNoShowDialogFromLogowanie = false;
            _bCloseAfterShow = true;
            _bPokazujSerwer = false;
            _strFormName = strFormName;
        }

        public void SetConnection(SqlConnection conn)
        {
            _sqlConn = conn;
        }

        private void InitializeComponent()
        {
            this.dateTimePicker1 = new System.Windows.Forms.DateTimePicker();
            this.SuspendLayout();
            // 
            // dateTimePicker1
            // 
            this.dateTimePicker1.Location = new System.Drawing.Point(61, 142);
            this.dateTimePicker1.Name = "dateTimePicker1";
            this.dateTimePicker1.Size = new System.Drawing.Size(200, 20);
            this.dateTimePicker1.TabIndex = 0;
            // 
            // BriralorForm
            // 
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Controls.Add(this.dateTimePicker1);
            this.Name = "BriralorForm";
            this.Load += new System.EventHandler(this.BriralorForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BriralorForm_FormClosing);
            this.ResumeLayout(false);


        }

        protected void BriralorForm_Load(object sender, EventArgs e)
        {

        }

        protected virtual void SaveData()
        {
            
        }

        protected override void OnLoad(EventArgs e)
        {


            try
            {
                RegistryKey key;

                if (BriralorApplication.getInstance().m_bLocalMachine)
                {
                 key = Registry.LocalMachine.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
                }
                else
                {
                    key = Registry.CurrentUser.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
                }

                    // CreateSubKey opens the key or creates the whole path, so on a first run the
                    // key is empty and every GetValue below falls back to its default.
                    key = key.CreateSubKey("Telvotia\\" + BriralorApplication.getInstance().GetName() + "\\" + _strFormName);


                // The casts expect REG_DWORD values, which SaveSettings produces by writing ints.
                // Any other stored type throws, and the catch then skips the remaining placement
                // steps. Width and Height default to -1, which the range checks reject, so the
                // designer size stays.
                int nWidth = (int) key.GetValue("Width", -1);
                int nHeight = (int) key.GetValue("Height", -1);
                int nLeft = (int) key.GetValue("Left", Left);
                int nTop = (int) key.GetValue("Top", Top);

                // Stored values are applied only within 0..1799 for position and 0..1999 for size.
                // For example, a saved Left of 2100 is ignored and the form keeps its own Left.
                if (nLeft > -1 && nLeft < 1800)
                    Left = nLeft;
                if (nTop > -1 && nTop < 1800)
                    Top = nTop;

                int nMax = (int) key.GetValue("Maximized", 0);

                if (nMax == 1)
                    WindowState = FormWindowState.Maximized;

                // Size is restored only for a sizable border, so fixed dialogs keep their designer
                // size even when a size was saved.
                if (FormBorderStyle == FormBorderStyle.Sizable)
                {
                    if (nWidth > -1 && nWidth < 2000)
                        Width = nWidth;

                    if (nHeight > -1 && nHeight < 2000)
                        Height = nHeight;
                }

            }
            catch (Exception er)
            {
                // Failures go to the console only, and the form still loads with whatever
                // placement was applied before the failure.
                Console.WriteLine(er.Message.ToString());
            }
            // Load is raised after the stored placement has been applied, or failed to.
            base.OnLoad(e);
        }

        protected virtual void LateLoadData()
        {
            try
            {
                 // The flag is false while grids load and becomes true afterwards even when an
                 // exception is caught, so it marks that loading has finished, not that it
                 // succeeded.
                 _bDataInitialized = false;
               

                foreach (object val in _briralorGrids.Keys)
                {
                    BriralorGrid grid = (BriralorGrid)_briralorGrids[val];

                    BriralorGrid t = grid;
                    // Each grid gets its own key below the form's key, named after its
                    // registration name, before any of its settings are read.
                    t.setKeyName("Telvotia\\" + BriralorApplication.getInstance().GetName() + "\\" + _strFormName + "\\" + val.ToString());

                    grid.LoadDefaultSettings();
                    grid.LoadColumnsWidth();
                    grid.LoadColumnSettings();
                    grid.HideTotallyHidden();
                }


                _bDataInitialized = true;
            }
            catch (Exception ex)
            {
                _bDataInitialized = true;
                BriralorLog.getInstance().SimpleWriteToLogAppend("błąd ładowania danych do grida " + ex.Message,
                    "Errors.txt", BriralorLog.LOG_ERROR);
            }
        }

        /// <summary>
        /// Restores each registered control from the value stored under its name in the form's key;
        /// unlike OnLoad, it logs failures to a file.
        /// </summary>
        protected virtual void LoadData()
        {
            // Holds the name currently being restored, so the error log shows which value failed.
            string strWybrany = "";

            try
            {

                RegistryKey key;

                if (BriralorApplication.getInstance().m_bLocalMachine)
                {
                    key = Registry.LocalMachine.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
                }
                else
                {
                    key = Registry.CurrentUser.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
                }

                key = key.CreateSubKey("Telvotia\\" + BriralorApplication.getInstance().GetName() + "\\" + _strFormName);

                
                foreach (object val in _briralorControls.Keys)
                {
                    strWybrany = val.ToString();
                    object o = key.GetValue(val.ToString(), null);

                    BriralorControl c = (BriralorControl)_briralorControls[val];

                    // A missing value leaves the control's current value untouched.
                    if (o != null)
                    {
                        c.SetCurrentVal(o);
                    }
                }
                

                // Here the flag is set only on success. An exception leaves it as it was and stops
                // restoring the remaining controls.
                _bDataInitialized = true;
            }
            catch (Exception e)
            {
                BriralorLog.getInstance().SimpleWriteToLogAppend("błąd ładowania danych do kontrolek " + e.Message + " " + strWybrany,
                    "Erorrs.txt", BriralorLog.LOG_ERROR);
            }

        }

        /// <summary>
        /// Writes back what OnLoad, LoadData and LateLoadData read: placement as ints, each
        /// registered control's non-null value, then each grid's column settings and widths.
        /// </summary>
        public virtual void SaveSettings()
        {
            RegistryKey key;

            if (BriralorApplication.getInstance().m_bLocalMachine)
            {
                key = Registry.LocalMachine.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
            }
            else
            {
                key = Registry.CurrentUser.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
            }
      ;
            // OpenSubKey with write access expects the form's key to exist already; OnLoad creates
            // it with CreateSubKey.
            key = key.OpenSubKey("Telvotia\\" + BriralorApplication.getInstance().GetName() + "\\" + _strFormName, true);
            key.SetValue("Width", Width);
            key.SetValue("Height", Height);
            key.SetValue("Left", Left);
            key.SetValue("Top", Top);

            // Stored as 1 or 0 because OnLoad maximizes only on exactly 1.
            if (WindowState == FormWindowState.Maximized)
                key.SetValue("Maximized", 1);
            else
                key.SetValue("Maximized", 0);

            foreach (object val in _briralorControls.Keys)
            {
                BriralorControl c = (BriralorControl)_briralorControls[val];

                // Null values are skipped, so a value saved earlier under that name stays in the
                // registry.
                if (c.GetCurrentVal() != null)
                {
                    key.SetValue(val.ToString(), c.GetCurrentVal());
                }
            }

            foreach (object val in _briralorGrids.Keys)
            {
                BriralorGrid grid = (BriralorGrid)_briralorGrids[val];

                grid.SaveColumnSettings();
                grid.SaveColumnsWidth();
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs args)
        {
            try
            {



                // Settings are saved only when the dialog closes with OK, so a cancelled dialog
                // keeps its previous placement and values. If saving throws, the error is logged
                // and base.OnFormClosing is not reached, so FormClosing subscribers are not raised
                // for that close.
                if (DialogResult == DialogResult.OK)
                    SaveSettings();

                base.OnFormClosing(args);
            }
            catch (Exception er)
            {
                BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy zamykaniu okna dialogowego" + er.Message,
                    "Errors.txt", BriralorLog.LOG_ERROR);
            }
        }
        protected virtual void ProcessKeyDown(System.Windows.Forms.KeyEventArgs e)
        {


            // Ctrl+Alt+Shift with I, O or E sets the log level to 2, 1 or 0 and tells the user
            // which level is now on.
            if ((e.Control == true) && (e.KeyCode == Keys.I) && (e.Alt == true) && (e.Shift == true))
            {
                Utlis.ShowInfo("Logowanie włączone - poziom INFORMACJE");
                BriralorLog.getInstance().SetLogLevel(2);
            }

            if ((e.Control == true) && (e.KeyCode == Keys.O) && (e.Alt == true) && (e.Shift == true))
            {
                Utlis.ShowInfo("Logowanie włączone - poziom OSTRZEŻENIA");
                BriralorLog.getInstance().SetLogLevel(1);
            }

            if ((e.Control == true) && (e.KeyCode == Keys.E) && (e.Alt == true) && (e.Shift == true))
            {
                Utlis.ShowInfo("Logowanie włączone - poziom tylko poważne BŁĘDY");

                BriralorLog.getInstance().SetLogLevel(0);
            }

            // F1 is matched without checking modifiers. The registry value CreditsType, defaulting
            // to 0, picks the credits screen, and values outside 0..6 show nothing.
            if ((e.KeyCode == Keys.F1) && (BriralorApplication.getInstance().m_bDisableCredits==false))
            {
                int nCreditsType = BriralorApplication.getInstance().ReadIntFromRegistry("CreditsType", 0);

                switch (nCreditsType)
                {
                    case 0:
                        Utlis.ShowCredits();
                        break;
                    case 1:
                        Utlis.ShowCreditsTalbeNor2013GS();
                        break;
                    case 2:
                        Utlis.ShowCreditsTalbeNor2013();
                        break;
                    case 3:
                        Utlis.ShowCreditsTalbeNorSiodemka();
                        break;
                    case 4:
                        Utlis.ShowCreditsTalbeNor2013Jalmeto();
                        break;
                    case 5:
                        Utlis.ShowCreditsTalbeNor2013Agro();
                        break;
                    case 6:
                        Utlis.ShowCreditsTalbeNorLorberix();
                        break;

                }

            }
        }

        protected void BriralorForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            
        }

        #endregion
    }
}
