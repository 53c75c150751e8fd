using System;
using System.Drawing;
using System.Windows.Forms;

namespace Telvotia.Forms
{
    /// <summary>
    /// Wybór miesiąca i roku; m_dtData to pierwszy dzień wybranego miesiąca.
    /// </summary>
    public class WyborMiesiacaForm : Form
    {
        public DateTime m_dtData = DateTime.Today;
        public ComboBox cbMiesiac;
        public NumericUpDown numRok;
        public Button btnOK;
        private Button btnAnuluj;

        public WyborMiesiacaForm()
        {
            this.Text = "Wybór miesiąca";
            this.StartPosition = FormStartPosition.Manual;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ClientSize = new Size(250, 80);
            cbMiesiac = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(10, 10), Width = 140 };
            for (int i = 1; i <= 12; i++)
                cbMiesiac.Items.Add(Utlis.MonthName(i));
            numRok = new NumericUpDown { Minimum = 1900, Maximum = 2100, Location = new Point(160, 10), Width = 80 };
            btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(84, 45) };
            btnAnuluj = new Button { Text = "Anuluj", DialogResult = DialogResult.Cancel, Location = new Point(165, 45) };
            btnOK.Click += new EventHandler(this.btnOK_Click);
            this.Controls.AddRange(new Control[] { cbMiesiac, numRok, btnOK, btnAnuluj });
            this.AcceptButton = btnOK;
            this.CancelButton = btnAnuluj;
            this.Load += new EventHandler(this.WyborMiesiacaForm_Load);
        }

        private void WyborMiesiacaForm_Load(object sender, EventArgs e)
        {
            cbMiesiac.SelectedIndex = m_dtData.Month - 1;
            numRok.Value = m_dtData.Year;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            m_dtData = new DateTime((int)numRok.Value, cbMiesiac.SelectedIndex + 1, 1);
        }
    }
}
