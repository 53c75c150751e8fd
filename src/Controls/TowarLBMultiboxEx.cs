/*
 * Works like TowarLBMultibox, but wraps a WyborTowaruZstForm and returns that dialog's
 * m_strWarunek. m_nTryb controls which of m_Subiekt or m_Navireo is handed to the dialog before it
 * is shown. Captions switch between English and Polish according to BriralorApplication's
 * language. Initialize must run before InitAdditional, RefreshTitle and SetConnection, because it
 * creates the dialog they write into.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using Telvotia.Tools;
using Telvotia.Dialogs;
using System.Windows.Forms.VisualStyles;
using Telvotia.Reports;
using InsERT;
using Telvotia.Forms;

namespace Telvotia.Controls
{
    public partial class TowarLBMultiboxEx : UserControl, BriralorControl
    {
        /// <summary>
        /// Set to 1 by the constructor and copied to the dialog on every click. Mode 2 passes
        /// m_Subiekt and mode 3 passes m_Navireo; any other value passes neither.
        /// </summary>
        public int m_nTryb;
        public DateTime m_dtDataOd;
        public DateTime m_dtDataDo;
        public string m_strOpisGlowny;

        Telvotia.Forms.WyborTowaruZstForm m_ChbForm;

        public event EventHandler DataChanged;

        public Subiekt m_Subiekt;
        public Navireo m_Navireo;

        public TowarLBMultiboxEx()
        {
            this.m_nTryb = 1;
            InitializeComponent();
        }

        public void SetLinkColor(Color color)
        {
            this.linkLabel1.LinkColor = color;
        }

        /// <summary>
        /// Writes into the dialog that Initialize creates, so it must follow Initialize. Calling
        /// Initialize again discards these settings.
        /// </summary>
        public void InitAdditional(string strNazwa, string strSymbol, string strId) 
        {
            m_ChbForm.m_strPoleSymbol = strSymbol;
            m_ChbForm.m_strPoleNazwa = strNazwa;
            m_ChbForm.m_strPoleId = strId;
        }

        public void Initialize(string strNazwa, string strCaption)
        {
            m_strOpisGlowny = strCaption;
            m_ChbForm = new Telvotia.Forms.WyborTowaruZstForm();
            
            RefreshTitle();
        }

        public void Init() 
        {
            linkLabel1.Text = m_strOpisGlowny;
        }

        public void RefreshTitle() 
        {
            linkLabel1.Text = m_strOpisGlowny;
            lblOkres.Location = new Point(linkLabel1.Location.X + linkLabel1.Size.Width + 5, linkLabel1.Location.Y);
            lblOkres.Text = m_ChbForm.m_strWholeCaption;
            if ((m_ChbForm.m_strWholeCaption == "") || (m_ChbForm.m_strWholeCaption == null))
            {
                // Language 1 selects the English caption; any other value selects the Polish one.
                if (BriralorApplication.getInstance().GetLang() == 1)
                {
                    lblOkres.Text = "(any)"; 
                }
                else
                {
                    lblOkres.Text = "(dowolny)";
                }
            }

            // Uses the same width limit as TowarLBMultibox, but counts with the dialog's
            // m_nLiczbaWybranych.
            if (lblOkres.Width > this.Width - linkLabel1.Width + 20)
            {
                if (BriralorApplication.getInstance().GetLang() == 1)
                {
                    lblOkres.Text = "(" + m_ChbForm.m_nLiczbaWybranych.ToString() + " chosen)";
                }
                else
                {
                    lblOkres.Text = "(" + m_ChbForm.m_nLiczbaWybranych.ToString() + " wybranych)";
                }
            }
        }

        public string GetWholeCaption() 
        {
            return lblOkres.Text;
        }

        /// <summary>
        /// Any exception while setting up the dialog, showing it or running a DataChanged handler
        /// is caught and ignored, so the click simply ends.
        /// </summary>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                if (m_nTryb == 3)
                {
                    m_ChbForm.m_Navireo = m_Navireo;
                }
                
                if (m_nTryb == 2)
                {
                    m_ChbForm.m_Subiekt = m_Subiekt;
                }

                // The mode and objects are set on each click, so changes to m_nTryb or m_Subiekt
                // after Initialize take effect the next time the link is clicked.
                m_ChbForm.m_nTryb = m_nTryb;

                if (m_ChbForm.ShowDialog() == DialogResult.OK)
                {
                    this.RefreshTitle();
                    this.DataChanged(this, null);
                }
            }
            catch (Exception ex)
            {

            }
        }

        public void SetCurrentVal(object oVal)
        {
            RefreshTitle();
        }

        /// <summary>
        /// The dialog's m_strWarunek is returned as it is, with no "(-1)" fallback for an empty
        /// selection.
        /// </summary>
        public object GetCurrentVal()
        {
            return this.m_ChbForm.m_strWarunek;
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
