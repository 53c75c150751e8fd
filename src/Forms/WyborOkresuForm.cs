using System;
using System.Windows.Forms;

namespace Telvotia.Forms
{
    /// <summary>
    /// Wybiera zakres dat. Ustawia m_dtData, m_dtDataDo na wybrane daty.
    /// </summary>
    public partial class WyborOkresuForm : Form
    {

        /// <summary>
        /// Wybiera zakres dat. Ustawia m_dtData, m_dtDataDo na wybrane daty
        /// </summary>
        public WyborOkresuForm()
        {
            // Defaults cover the last seven days ending today, e.g. today the 10th gives the 3rd
            // to the 10th. Callers set these public fields before showing the form, because Load
            // copies them into the pickers.
            m_strTytul = "";
            m_bPojedynczaData = false;
            m_dtData = DateTime.Today.AddDays(-7);
            m_dtDataDo = DateTime.Today;
            InitializeComponent();
        }

        /// <summary>
        /// Pokazuje tylko pojedyncza date data
        /// </summary>
        public bool m_bPojedynczaData;
        /// <summary>
        /// Dowolny inny tytul niz od i do
        /// </summary>
        public string m_strTytul;
        /// <summary>
        /// Poczatek wybranego zakresu dat
        /// </summary>
        public DateTime m_dtData;
        /// <summary>
        /// Koniec wybranego zakresu dat
        /// </summary>
        public DateTime m_dtDataDo;

        private void WyborMiesiacaForm_Load(object sender, EventArgs e)
        {

            
            // Single-date mode hides the "Do" picker and its label, so only dtOd is shown.
            if (m_bPojedynczaData)
            {
                dtDo.Visible = false;
                briralorLabel2.Visible = false;
                briralorLabel1.Text = "Data: ";
                this.Text = "Wybierz datę";
            }

            dtOd.Value = m_dtData;
            dtDo.Value = m_dtDataDo;

            // This runs after the single-date label is set, so a custom title always replaces
            // "Data: ".
            if (!string.IsNullOrEmpty(m_strTytul))
            {
                briralorLabel1.Text=m_strTytul;
            }
            
        }

        private void button2_Click(object sender, EventArgs e)
        {
            ProcessOK();
        }

        private void ProcessOK()
        {
            m_dtData = dtOd.Value;
            m_dtDataDo = dtDo.Value;

            // The hidden picker is ignored here, so in single-date mode both fields hold the same
            // date.
            if (m_bPojedynczaData)
            {
                m_dtDataDo = m_dtData;
            }
            
            DialogResult = DialogResult.OK;
            Close();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void WyborOkresuForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }

            // KeyPreview is on, so the form sees keys first. Enter confirms unless the Anuluj
            // button has focus.
            if (e.KeyCode == Keys.Return && !this.button1.Focused)
            {
                ProcessOK();
            }
        }
    }
}
