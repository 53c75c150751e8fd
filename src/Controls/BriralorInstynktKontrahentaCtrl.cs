/*
 * Backs a text box with a floating WynikiInstynktuKontrahentaFrm results window that follows the
 * user's typing. The KeyUp handler drives it: Enter moves focus on, Down moves focus into the
 * window's first row, and other keys reposition the window and search again with the typed text
 * and the connection from SetConnection. TextChanged records the text length that the KeyUp test
 * compares against, and Leave hides the window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using Telvotia;

namespace Telvotia.Controls
{
    public partial class BriralorInstynktKontrahentaCtrl : UserControl, BriralorControl
    {
        public string m_strOpisGlowny;
        public int m_nIdObiektu;
        public SqlConnection _sqlConn;
        /// <summary>
        /// Created on the first key that triggers a search, then reused for every later one.
        /// Dispose releases it together with the control.
        /// </summary>
        WynikiInstynktuKontrahentaFrm m_WynikiInstynktuFrm;

        public int m_nDlugoscTekstu;

        public BriralorInstynktKontrahentaCtrl()
        {
            InitializeComponent();
        }



        public void Initialize(string strNazwa, string strCaption)
        {
            this.m_strOpisGlowny = strCaption;
            RefreshTitle();
        }

       

        public void Init()
        {

        }

        public void RefreshTitle()
        {
        }

        public void SetCurrentVal(object oVal)
        {
            txtWprowadzonyOpis.Text = oVal.ToString();
            RefreshTitle();
        }

        public object GetCurrentVal()
        {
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

        /// <summary>
        /// Recursively follows Parent up the chain and returns the topmost control. On the way it
        /// adds every control's Location, the topmost one's included, to posX and posY, and writes
        /// each control to the console. For example, a control at (10,20) in a panel at (5,5) on a
        /// form at (100,200) yields (115,225).
        /// </summary>
        private Control GetOldestParent(Control ctrl, ref int posX, ref int posY)
        {

            Console.WriteLine(ctrl.ToString());
            if (ctrl.Parent == null)
            {
                posX += ctrl.Location.X;
                posY += ctrl.Location.Y;
                return ctrl;
            }
            posX += ctrl.Location.X;
            posY += ctrl.Location.Y;
            return GetOldestParent(ctrl.Parent, ref posX, ref posY);
        }

        private void briralorTextBox1_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {

                if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Return)
                {
                    // Enter moves focus to the next tab stop, wrapping at the end. The return
                    // skips the search entirely.
                    this.SelectNextControl((Control)sender, true, true, true, true);
                    return;
                }

                // Searches unless the text is exactly one character shorter than the recorded
                // length. TextChanged records the new length first, so a typed letter gives, for
                // example, 4+1 != 4. Keys that leave the text unchanged, such as Left, also search
                // again.
                if (txtWprowadzonyOpis.Text.Length + 1 != m_nDlugoscTekstu && e.KeyCode != Keys.Down)
                {
                    if (m_WynikiInstynktuFrm == null)
                    {
                        m_WynikiInstynktuFrm = new WynikiInstynktuKontrahentaFrm();
                    }

                    m_WynikiInstynktuFrm.StartPosition = FormStartPosition.Manual;

                    int x = 0;
                    int y = 0;

                    GetOldestParent(this, ref x, ref y);

                    // With the example sum of (115,225), the window opens at (115,310), 85 pixels
                    // lower.
                    m_WynikiInstynktuFrm.Location = new System.Drawing.Point(x, y + 85);
                    m_WynikiInstynktuFrm._sqlConnn = this._sqlConn;
                    // KeyUp comes after the key reached the text, so the text is searched as typed.
                    m_WynikiInstynktuFrm.m_strTekst = txtWprowadzonyOpis.Text;
                    m_WynikiInstynktuFrm.m_nLiczbaPozycji = 20;
                    m_WynikiInstynktuFrm.m_Parent = this;
                    m_WynikiInstynktuFrm.TopMost = true;
                    m_WynikiInstynktuFrm.Show();
                    m_WynikiInstynktuFrm.Przelicz();
                    // Stores the length after this key so the next KeyUp compares against it.
                    m_nDlugoscTekstu = txtWprowadzonyOpis.Text.Length;
                }
                if (e.KeyCode == Keys.Down)
                {
                    // The window only exists after a key has triggered a search, so pressing Down
                    // before any typing does nothing.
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
                // If the window was never created, the exception this throws is caught and
                // ignored.
                m_WynikiInstynktuFrm.Hide();
            }
            catch (Exception)
            {
            }
        }




    }
}
