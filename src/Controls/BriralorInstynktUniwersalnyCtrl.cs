/*
 * Backs a text box with a floating WynikiInstynktuUniwersalnySQL results window that follows the
 * user's typing. The KeyUp handler drives it: Enter moves focus on, Down moves into the window's
 * first row, and other keys reposition the window and search again with the typed text and the
 * connection from SetConnection. TextChanged records the text length that the KeyUp test compares
 * with, and Leave hides the window. Outside code can raise DataChanged through TriggerDataChanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using Telvotia;

namespace Telvotia.Controls
{
    public partial class BriralorInstynktUniwersalnyCtrl : UserControl, BriralorControl
    {
        public string m_strOpisGlowny;
        public int m_nIdObiektu;
        public string m_strSql;
        public string m_strPoleId;
        public string m_strPoleOpis;
        public string m_strPoleNazwa;

        public SqlConnection _sqlConn;
        /// <summary>
        /// Created lazily on the first searching key and reused for later ones. Dispose releases it
        /// with the control.
        /// </summary>
        WynikiInstynktuUniwersalnySQL m_WynikiInstynktuFrm;

        public int m_nDlugoscTekstu;

      

        /// <summary>
        /// Recurses through Parent until it reaches a control without one, and returns that topmost
        /// control.
        /// </summary>
        private Control GetOldestParent(Control ctrl)
        {

           
            if (ctrl.Parent == null)
            {
                return ctrl;
            }
            return GetOldestParent(ctrl.Parent);
        }

        /// <summary>
        /// Within this class, this event is raised only by TriggerDataChanged.
        /// </summary>
        public event EventHandler DataChanged;

        public void TriggerDataChanged()
        {
            // Raises DataChanged with a null sender and null arguments, when anyone listens.
            if (this.DataChanged != null)
                this.DataChanged(null, null);
            
        }

         public BriralorInstynktUniwersalnyCtrl()
        {
            InitializeComponent();
            
        }

        public void SetLinkColor(System.Drawing.Color col)
        {

        }

        public string GetWholeCaption()
        {
            return "";
        }

        public int[] GetSelectedValues()
        {
            return null;
        }

        public string GetSelectedStrings()
        {
            return "";
        }

        public void Initialize(string strNazwa, string strCaption)
        {
            this.m_strOpisGlowny = strCaption;

            RefreshTitle();
        }

        protected virtual void FillWithPreparedSql(SqlConnection conn)
        {

        }

        public void Init()
        {

        }

        public void RefreshTitle()
        {
          

        }


        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
           
        }

        /// <summary>
        /// oVal must not be null, since ToString is called on it. The text change then updates
        /// m_nDlugoscTekstu through TextChanged.
        /// </summary>
        public void SetCurrentVal(object oVal)
        {
            txtWprowadzonyOpis.Text = oVal.ToString();
            RefreshTitle();
        }

        public object GetCurrentVal()
        {
            // The value is the box's current text, whatever the results window last showed.
            return txtWprowadzonyOpis.Text.ToString();
        }

        public string GetSpecialTag()
        {
            return "";
        }

        public void SetConnection(System.Data.SqlClient.SqlConnection conn)
        {
            _sqlConn = conn;
        }

        public void RemoveAllItems()
        {
        }

        public void AddItem(string strDisplay, int nId)
        {
        }

        public void FillWithQuery(string strSql, string strIdCol, string strCaption, string strDowolny, string strBrak)
        {
        }

        private void BriralorLBMultibox_Load(object sender, EventArgs e)
        {

        }

        private void briralorTextBox1_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {

                if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Return)
                {
                    // Moves to the next tab stop, including nested controls, and wraps at the end.
                    // The return skips the search for Enter.
                    this.SelectNextControl((Control)sender, true, true, true, true);
                    return;
                }

                // Searches unless the text is exactly one character shorter than the recorded
                // length. TextChanged records each new length before KeyUp runs, so typing gives,
                // for example, 4+1 != 4. Keys that do not edit the text, such as Left, search
                // again too.
                if (txtWprowadzonyOpis.Text.Length + 1 != m_nDlugoscTekstu && e.KeyCode != Keys.Down)
                {
                    if (m_WynikiInstynktuFrm == null)
                    {
                        m_WynikiInstynktuFrm = new WynikiInstynktuUniwersalnySQL();
                    }

                    m_WynikiInstynktuFrm.StartPosition = FormStartPosition.Manual;
                    Control parent = GetOldestParent(this);

                    // Combines the top control's Location with this control's Location relative to
                    // its direct parent, 85 pixels lower. For example, a form at (100,200) and a
                    // control at (10,20) give (110,305).
                    m_WynikiInstynktuFrm.Location = new System.Drawing.Point(parent.Location.X + this.Location.X, parent.Location.Y + this.Location.Y + 85);



                    m_WynikiInstynktuFrm._sqlConnn = this._sqlConn;
                    // KeyUp comes after the key reached the text, so the text is searched as typed.
                    m_WynikiInstynktuFrm.m_strTekst = txtWprowadzonyOpis.Text;
                    m_WynikiInstynktuFrm.m_nLiczbaPozycji = 20;
                    m_WynikiInstynktuFrm.m_Parent = this;
                    m_WynikiInstynktuFrm.TopMost = true;
                    m_WynikiInstynktuFrm.Show();
                    m_WynikiInstynktuFrm.Przelicz();
                    // Records the length after this key. TextChanged updates it again once the text
                    // changes.
                    m_nDlugoscTekstu = txtWprowadzonyOpis.Text.Length;
                }
                if (e.KeyCode == Keys.Down)
                {
                    // Down has no effect until a searching key has created the window.
                    if (m_WynikiInstynktuFrm != null)
                    {
                        m_WynikiInstynktuFrm.Focus();
                        m_WynikiInstynktuFrm.SelectFirstRow();
                    }

                }
            }
            catch (Exception)
            {

            }
        }

        private void txtWprowadzonyOpis_TextChanged(object sender, EventArgs e)
        {
            m_nDlugoscTekstu = txtWprowadzonyOpis.Text.Length;
        }

        private void txtWprowadzonyOpis_Leave(object sender, EventArgs e)
        {
            try
            {
                // If no window was ever created, the exception thrown here is caught and ignored.
                m_WynikiInstynktuFrm.Hide();
            }
            catch (Exception)
            {
            }
        }




    }
}
