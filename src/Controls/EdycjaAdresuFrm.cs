using System;
using System.Drawing;
using System.Windows.Forms;

namespace Telvotia.Controls
{
    /// <summary>
    /// Edycja czterech pól adresu: nazwy, ulicy z numerem, kodu pocztowego i miejscowości. Pola
    /// m_str* są wypełniane przed pokazaniem okna i przepisywane z powrotem po OK.
    /// </summary>
    public class EdycjaAdresuFrm : Form
    {
        public string m_strNazwa;
        public string m_strAdres;
        public string m_strKod;
        public string m_strMiejscowosc;

        public TextBox txtNazwa;
        public TextBox txtAdres;
        public TextBox txtKod;
        public TextBox txtMiejscowosc;
        public Button btnOK;
        private Button btnAnuluj;

        public EdycjaAdresuFrm()
        {
            this.Text = "Adres";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ClientSize = new Size(360, 160);
            txtNazwa = DodajPole("Nazwa", 10);
            txtAdres = DodajPole("Adres", 38);
            txtKod = DodajPole("Kod pocztowy", 66);
            txtMiejscowosc = DodajPole("Miejscowość", 94);
            btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(194, 126) };
            btnAnuluj = new Button { Text = "Anuluj", DialogResult = DialogResult.Cancel, Location = new Point(275, 126) };
            btnOK.Click += new EventHandler(this.btnOK_Click);
            this.Controls.Add(btnOK);
            this.Controls.Add(btnAnuluj);
            this.AcceptButton = btnOK;
            this.CancelButton = btnAnuluj;
            this.Load += new EventHandler(this.EdycjaAdresuFrm_Load);
        }

        private TextBox DodajPole(string strEtykieta, int nY)
        {
            this.Controls.Add(new Label { Text = strEtykieta, Location = new Point(10, nY + 3), AutoSize = true });
            TextBox txt = new TextBox { Location = new Point(100, nY), Width = 250 };
            this.Controls.Add(txt);
            return txt;
        }

        private void EdycjaAdresuFrm_Load(object sender, EventArgs e)
        {
            txtNazwa.Text = m_strNazwa;
            txtAdres.Text = m_strAdres;
            txtKod.Text = m_strKod;
            txtMiejscowosc.Text = m_strMiejscowosc;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            m_strNazwa = txtNazwa.Text;
            m_strAdres = txtAdres.Text;
            m_strKod = txtKod.Text;
            m_strMiejscowosc = txtMiejscowosc.Text;
        }
    }
}
