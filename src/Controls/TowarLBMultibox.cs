/*
 * Shows a link label followed by a summary label, and wraps a multiple-choice WyborTowarowForm.
 * Initialize must come first because it creates the dialog that every other member reads. Clicking
 * the link shows the dialog, and on OK the summary is rebuilt and DataChanged is raised.
 * GetCurrentVal returns the dialog's m_strListaIdow, with "(-1)" when nothing is chosen.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using Telvotia.Tools;
using Telvotia.Dialogs;
using System.Windows.Forms.VisualStyles;
using Telvotia.Reports;

namespace Telvotia.Controls
{
    public partial class TowarLBMultibox : UserControl, BriralorControl
    {
        public DateTime m_dtDataOd;
        public DateTime m_dtDataDo;
        public string m_strOpisGlowny;

        WyborTowarowForm m_ChbForm;

        public TowarLBMultibox()
        {
            InitializeComponent();
        }

        public void SetLinkColor(Color col) 
        {
            this.linkLabel1.LinkColor = col;
        }

        /// <summary>
        /// Each call creates a new dialog, so any earlier selection and connection set through
        /// SetConnection are dropped.
        /// </summary>
        public void Initialize(string strNazwa, string strCaption) 
        {
            m_strOpisGlowny = strCaption;
            m_ChbForm = new WyborTowarowForm();
            m_ChbForm.m_bMultipleChoice = true;
            
            RefreshTitle();
        }

        /// <summary>
        /// Sets only the link text and does not move lblOkres; RefreshTitle does both.
        /// </summary>
        public void Init() 
        {
            linkLabel1.Text = m_strOpisGlowny;
        }

        public int[] ListaIdowArr() 
        {
            return m_ChbForm.m_WybraneIdy;
        }

        /// <summary>
        /// lblOkres is placed 5 px right of the link. With the link at X=4 and 40 px wide, it lands
        /// at X=49. An empty or null caption shows "(dowolny)".
        /// </summary>
        public void RefreshTitle() 
        {
            linkLabel1.Text = m_strOpisGlowny;
            lblOkres.Location = new Point(linkLabel1.Location.X + linkLabel1.Size.Width + 5, linkLabel1.Location.Y);
            lblOkres.Text = m_ChbForm.m_strWholeCaption;
            if ((m_ChbForm.m_strWholeCaption == "") || (m_ChbForm.m_strWholeCaption == null))
                lblOkres.Text = "(dowolny)";

            // If the caption is too wide it is replaced by a count. For a 351 px control with a 40
            // px link the limit is 331 px, so a wider label shows something like "(7 wybranych)".
            if (lblOkres.Width > this.Width - linkLabel1.Width + 20)
                lblOkres.Text = "(" + m_ChbForm.m_WybraneIdy.Length.ToString() + " wybranych)";
        }

        public string GetWholeCaption() 
        {
            return lblOkres.Text;
        }

        public event EventHandler DataChanged;

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (m_ChbForm.ShowDialog() == DialogResult.OK)
            {
                this.RefreshTitle();
                if (this.DataChanged != null)
                    this.DataChanged(this, null);
            }
        }

        /// <summary>
        /// oVal is ignored. The selection lives only in the dialog, so this just redraws the
        /// labels.
        /// </summary>
        public void SetCurrentVal(object oVal)
        {
            RefreshTitle();
        }

        /// <summary>
        /// An empty or null list is replaced by "(-1)" so that the caller always gets a non-empty
        /// string.
        /// </summary>
        public object GetCurrentVal()
        {
            if ((m_ChbForm.m_strListaIdow == "") || (m_ChbForm.m_strListaIdow == null))
                return "(-1)";

            return m_ChbForm.m_strListaIdow;
        }

        public string GetSpecialTag()
        {
            return "";
        }

        public void SetConnection(SqlConnection conn)
        {
            m_ChbForm.SetConnection(conn);
        }

        private void TowarLBMultibox_Load(object sender, EventArgs e)
        {

        }
    }
}
