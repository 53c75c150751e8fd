using System;
using System.Drawing;
using System.Windows.Forms;
using Telvotia.Controls;

namespace Telvotia.Grid
{
    /// <summary>
    /// Kolory warunkowe listy: warunki (pole, operator, wartość) z kolorem tekstu i tła,
    /// zapisywane w m_Owner.m_KoloryWarunkowe; "Kolorowanie włączone" ustawia m_Owner.m_bKoloryOn.
    /// </summary>
    public class KoloryWarunkoweForm : Form
    {
        public string[] m_ListaPol;
        public BriralorGrid m_Owner;
        public ListBox lbWarunki;
        public BriralorCombobox cbPole, cbOperator;
        public TextBox txtWartosc;
        public DateTimePicker dtWartosc;
        public Button btnKolorTekstu, btnKolorTla, btnDodaj, btnUsun, btnOK;
        public CheckBox chkWlaczone;
        private Button btnAnuluj;

        public KoloryWarunkoweForm()
        {
            this.Text = "Kolory warunkowe";
            this.StartPosition = FormStartPosition.CenterParent;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.ClientSize = new Size(560, 300);
            lbWarunki = new ListBox { Location = new Point(10, 10), Size = new Size(540, 160) };
            cbPole = new BriralorCombobox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(10, 180), Width = 140 };
            cbOperator = new BriralorCombobox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(160, 180), Width = 110 };
            string[] operatory = { "ma wartość", "zaczyna się od", "zawiera", "=", "<", ">", "<=", ">=", "<>", "różny od", "nie zawiera" };
            for (int i = 0; i < operatory.Length; i++)
                cbOperator.AddItem(operatory[i], i + 1);
            txtWartosc = new TextBox { Location = new Point(280, 180), Width = 130 };
            dtWartosc = new DateTimePicker { Location = new Point(420, 180), Width = 130 };
            btnKolorTekstu = new Button { Text = "Tekst", ForeColor = Color.Black, Location = new Point(10, 212) };
            btnKolorTla = new Button { Text = "Tło", BackColor = Color.White, Location = new Point(90, 212) };
            btnDodaj = new Button { Text = "Dodaj", Location = new Point(390, 212) };
            btnUsun = new Button { Text = "Usuń", Location = new Point(475, 212) };
            chkWlaczone = new CheckBox { Text = "Kolorowanie włączone", Location = new Point(10, 262), AutoSize = true };
            btnOK = new Button { Text = "OK", Location = new Point(390, 260) };
            btnAnuluj = new Button { Text = "Anuluj", DialogResult = DialogResult.Cancel, Location = new Point(475, 260) };
            btnKolorTekstu.Click += delegate { WybierzKolor(btnKolorTekstu, true); };
            btnKolorTla.Click += delegate { WybierzKolor(btnKolorTla, false); };
            btnDodaj.Click += new EventHandler(this.btnDodaj_Click);
            btnUsun.Click += new EventHandler(this.btnUsun_Click);
            btnOK.Click += new EventHandler(this.btnOK_Click);
            this.Controls.AddRange(new Control[] { lbWarunki, cbPole, cbOperator, txtWartosc, dtWartosc, btnKolorTekstu, btnKolorTla,
                btnDodaj, btnUsun, chkWlaczone, btnOK, btnAnuluj });
            this.CancelButton = btnAnuluj;
            this.Load += new EventHandler(this.KoloryWarunkoweForm_Load);
        }

        private void KoloryWarunkoweForm_Load(object sender, EventArgs e)
        {
            foreach (string strPole in m_ListaPol)
                cbPole.AddItem(strPole, strPole);
            if (cbPole.Items.Count > 0)
                cbPole.SelectedIndex = 0;
            cbOperator.SelectedIndex = 0;
            chkWlaczone.Checked = m_Owner.m_bKoloryOn;
            OdswiezListe();
        }

        private void WybierzKolor(Button btn, bool bTekst)
        {
            using (ColorDialog dlg = new ColorDialog())
            {
                dlg.Color = bTekst ? btn.ForeColor : btn.BackColor;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    if (bTekst)
                        btn.ForeColor = dlg.Color;
                    else
                        btn.BackColor = dlg.Color;
                }
            }
        }

        private void OdswiezListe()
        {
            lbWarunki.Items.Clear();
            foreach (KoloryWarunkowe kolor in m_Owner.m_KoloryWarunkowe)
                lbWarunki.Items.Add(kolor.m_strFilteredField + " [" + kolor.m_nFilterOperator + "] " + kolor.m_strFilterValue +
                    " : " + Utlis.NazwaKoloru(kolor.m_KolorTekstu) + " / " + Utlis.NazwaKoloru(kolor.m_KolorTla));
        }

        private void btnDodaj_Click(object sender, EventArgs e)
        {
            m_Owner.AddToWarunkoweKolory(cbPole.GetCurrentVal().ToString(), (int)cbOperator.GetCurrentVal(), txtWartosc.Text, dtWartosc.Value,
                btnKolorTekstu.ForeColor, btnKolorTla.BackColor, "", dtWartosc.Value);
            OdswiezListe();
        }

        private void btnUsun_Click(object sender, EventArgs e)
        {
            if (lbWarunki.SelectedIndex >= 0)
            {
                m_Owner.m_KoloryWarunkowe.RemoveAt(lbWarunki.SelectedIndex);
                OdswiezListe();
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            m_Owner.m_bKoloryOn = chkWlaczone.Checked;
            this.DialogResult = DialogResult.OK;
        }
    }
}
