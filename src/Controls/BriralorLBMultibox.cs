/*
 * Wraps a BriralorCheckBoxForm selection dialog behind a link label, with a second label
 * summarising the current selection. Clicking the link opens the dialog; on OK the summary is
 * redrawn and DataChanged is raised. SetConnection passes the connection to the dialog and then
 * calls the virtual FillWithPreparedSql, which subclasses override to load their items. Almost
 * every member reads m_ChbForm, so Initialize must run before them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using Telvotia.Forms;

namespace Telvotia.Controls
{
    public partial class BriralorLBMultibox : UserControl, BriralorControl
    {
        public event EventHandler DataChanged;

        public DateTime m_dtDataOd;
        public DateTime m_dtDataDo;
        public string m_strOpisGlowny;
        /// <summary>
        /// Created in Initialize, or by a subclass's FillWithPreparedSql when still null. The
        /// selection state lives here.
        /// </summary>
        protected BriralorCheckBoxForm m_ChbForm;

        public BriralorLBMultibox()
        {
           
            InitializeComponent();
        
        }

        public void SetLinkColor(System.Drawing.Color col)
        {
            this.linkLabel1.LinkColor = col;
        }

        public string GetWholeCaption()
        {
            return m_ChbForm.m_strWholeCaption;
        }

        public int[] GetSelectedValues()
        {
            return m_ChbForm.m_SelectedValues;
        }

        /// <summary>
        /// Builds a parenthesised, comma-separated list of quoted strings, doubling any single
        /// quotes. For example, a and x'y give ('a','x''y'). The Substring drops the trailing comma
        /// before the closing parenthesis.
        /// </summary>
        public string GetSelectedStrings()
        {
            string strSelected = "(";
            for (int x = 0; x < m_ChbForm.m_SelectedStrings.Length; x++)
            {
                strSelected += "'" + m_ChbForm.m_SelectedStrings[x].ToString().Replace("'", "''") + "',";
            }
            strSelected = strSelected.Substring(0, strSelected.Length - 1) + ")";
            return strSelected;
        }

        public void Initialize(string strNazwa, string strCaption)
        {
            this.m_strOpisGlowny = strCaption;
            m_ChbForm = new BriralorCheckBoxForm(strNazwa, strCaption);
            RefreshTitle();
        }

        protected virtual void FillWithPreparedSql(SqlConnection conn)
        {

        }

        public void Init()
        {
            this.linkLabel1.Text = m_strOpisGlowny;

        }

        public void RefreshTitle()
        {
            this.linkLabel1.Text = m_strOpisGlowny;
         
            // Places the summary label 5 pixels to the right of the link label, on the same row.
            this.lblOkres.Location = new System.Drawing.Point(this.linkLabel1.Location.X + this.linkLabel1.Size.Width + 5, this.linkLabel1.Location.Y);
            lblOkres.Text = m_ChbForm.m_strWholeCaption;

            // Because of operator precedence, the threshold is (Width - link width) + 20. With a
            // width of 351 and a link 43 wide, a label over 328 pixels is replaced by a count such
            // as "(3 wybranych)", but only when selected values exist.
            if (lblOkres.Width > (this.Width - linkLabel1.Width+20))
            {
                if (m_ChbForm.m_SelectedValues != null)
                {
                    lblOkres.Text = "(" + m_ChbForm.m_SelectedValues.Length.ToString() + " wybranych)";
                }
            }
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Any exception from the dialog or from the handlers is swallowed.
                if (this.m_ChbForm.ShowDialog() == DialogResult.OK)
                {
                    this.RefreshTitle();
                    // Raised only after OK and after the caption is refreshed, with this control
                    // as the sender.
                    DataChanged(this, null);
                }
            }
            catch (Exception)
            {

            }
        }

        public void SetCurrentVal(object oVal)
        {
            // Clearing first makes the new value replace the old selection rather than add to it.
            this.m_ChbForm.ClearSelection();
            m_ChbForm.SetCurrentVal(oVal);
            RefreshTitle();
        }

        public object GetCurrentVal()
        {
            return m_ChbForm.GetCurrentVal();
        }

        public string GetSpecialTag()
        {
            return "";
        }

        /// <summary>
        /// The connection reaches the dialog before FillWithPreparedSql runs, so a subclass's query
        /// can use it. The caption is then refreshed to match.
        /// </summary>
        public void SetConnection(System.Data.SqlClient.SqlConnection conn)
        {
            m_ChbForm.SetConnection(conn);
            FillWithPreparedSql(conn);
            RefreshTitle();
        }

        public void RemoveAllItems()
        {
            m_ChbForm.Clear();
        }

        public void AddItem(string strDisplay, int nId)
        {
            m_ChbForm.AddItem(strDisplay, nId.ToString());
        }

        public void FillWithQuery(string strSql, string strIdCol, string strCaption, string strDowolny, string strBrak)
        {
            m_ChbForm.FillWithQuery(strSql, strIdCol, strCaption, strDowolny, strBrak);
        }

        private void BriralorLBMultibox_Load(object sender, EventArgs e)
        {

        }


    }
}
