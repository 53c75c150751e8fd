/*
 * Shows a stored name and address as multi-line link text and lets the user edit it in a modal
 * EdycjaAdresuFrm dialog. Initialize stores the title and redraws the label. Clicking the link
 * copies the four public address fields into the dialog, copies them back only on OK, and then
 * redraws through OdswiezDaneKh.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Telvotia.Controls
{
    public partial class AdresFrm : UserControl, BriralorControl
    {
        public event EventHandler DataChanged;
        
        public AdresFrm()
        {
            InitializeComponent();
        }

        public string GetLabelText()
        {
            return m_strTytul;
        }

        public void SetLinkColor(System.Drawing.Color col)
        {

        }

        public void InitAdditional(string strNazwa, string strSymbol, string strId)
        {

        }

        /// <summary>
        /// strCaption is ignored. Only strNazwa is kept, as the title that GetLabelText returns.
        /// </summary>
        public void Initialize(string strNazwa, string strCaption)
        {
            m_strTytul = strNazwa;

            OdswiezDaneKh();
        }

        public void Init()
        {

        }

        public void RefreshTitle()
        {

        }

        public void SetPolaAdresowe(string strNazwa, string strNip, string strSymbol, string strId)
        {
            
        }


        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
           
        }

        public void SetCurrentVal(object oVal)
        {
           

            RefreshTitle();
        }

        public object GetCurrentVal()
        {
            return null;
        }

        public string GetSpecialTag()
        {
            return "";
        }

        public void SetConnection(System.Data.SqlClient.SqlConnection conn)
        {
            
        }

        private void TowarLBMultibox_Load(object sender, EventArgs e)
        {

        }

        private void linkLabel1_LinkClicked_1(object sender, LinkLabelLinkClickedEventArgs e)
        {
            EdycjaAdresuFrm EdycjaAdresuFrm = new EdycjaAdresuFrm();

            EdycjaAdresuFrm.m_strNazwa = m_strNazwa;
            EdycjaAdresuFrm.m_strMiejscowosc = m_strMiejscowosc;
            EdycjaAdresuFrm.m_strKod = m_strKod;
            EdycjaAdresuFrm.m_strAdres = m_strAdres;


            // On any result other than OK, the fields and the label stay as they were.
            if (EdycjaAdresuFrm.ShowDialog() == DialogResult.OK)
            {
                m_strNazwa = EdycjaAdresuFrm.m_strNazwa;
                m_strMiejscowosc = EdycjaAdresuFrm.m_strMiejscowosc;
                m_strKod = EdycjaAdresuFrm.m_strKod;
                m_strAdres = EdycjaAdresuFrm.m_strAdres;

                OdswiezDaneKh();
            }
        }

        /// <summary>
        /// Builds three lines: the name, the address, then the postal code and town joined by a
        /// space. For example, "A", "B", "00-950" and "C" give "A\r\nB\r\n00-950 C". Null fields
        /// concatenate as empty text, and any exception is swallowed.
        /// </summary>
        public void OdswiezDaneKh()
        {
            try
            {
                this.lblWybranyKh.Text = m_strNazwa + "\r\n" + m_strAdres + "\r\n" +
                    m_strKod + " " +
               m_strMiejscowosc;

            }
            catch (Exception)
            {

            }
        }


    }
}
