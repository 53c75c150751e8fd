using System;
using System.Drawing;
using System.Windows.Forms;

namespace Telvotia.Grid
{
    /// <summary>
    /// Wyszukiwanie na liście (Ctrl+F): fraza trafia do grid.m_strSearchPhrase, a przyciski
    /// szukają dalej, w górę albo od początku (potem F3 i Ctrl+Shift+F3 na liście).
    /// </summary>
    public class WyszukiwanieGridForm : Form
    {
        public BriralorGrid grid;
        public TextBox txtFraza;
        public Button btnDalej, btnWGore, btnOdPoczatku;

        public WyszukiwanieGridForm()
        {
            this.Text = "Szukaj";
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.StartPosition = FormStartPosition.CenterParent;
            this.TopMost = true;
            this.ClientSize = new Size(330, 70);
            txtFraza = new TextBox { Location = new Point(10, 10), Width = 310 };
            btnDalej = new Button { Text = "Szukaj dalej", Location = new Point(10, 38), Width = 95 };
            btnWGore = new Button { Text = "W górę", Location = new Point(115, 38), Width = 95 };
            btnOdPoczatku = new Button { Text = "Od początku", Location = new Point(220, 38), Width = 100 };
            btnDalej.Click += delegate { Szukaj(0); };
            btnWGore.Click += delegate { Szukaj(1); };
            btnOdPoczatku.Click += delegate { Szukaj(2); };
            this.Controls.AddRange(new Control[] { txtFraza, btnDalej, btnWGore, btnOdPoczatku });
            this.AcceptButton = btnDalej;
            this.KeyPreview = true;
            this.KeyDown += new KeyEventHandler(this.WyszukiwanieGridForm_KeyDown);
        }

        // nKierunek: 0 - dalej, 1 - w górę, 2 - od początku
        public void Szukaj(int nKierunek)
        {
            grid.m_strSearchPhrase = txtFraza.Text;
            if (nKierunek == 1)
                grid.WyszukajWGridzieUp();
            else if (nKierunek == 2)
                grid.WyszukajWGridzieOdPoczatku();
            else
                grid.WyszukajWGridzie();
        }

        private void WyszukiwanieGridForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
                Close();
        }
    }

    /// <summary>
    /// Wyszukiwanie tylko w dół listy: Enter szuka następnego wiersza z frazą.
    /// </summary>
    public class WyszukiwanieWDolGridForm : Form
    {
        public BriralorGrid grid;
        public TextBox txtFraza;
        public Button btnSzukaj;

        public WyszukiwanieWDolGridForm()
        {
            this.Text = "Szukaj w dół";
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.StartPosition = FormStartPosition.CenterParent;
            this.TopMost = true;
            this.ClientSize = new Size(330, 40);
            txtFraza = new TextBox { Location = new Point(10, 10), Width = 210 };
            btnSzukaj = new Button { Text = "Szukaj dalej", Location = new Point(225, 8), Width = 95 };
            btnSzukaj.Click += new EventHandler(this.btnSzukaj_Click);
            this.Controls.AddRange(new Control[] { txtFraza, btnSzukaj });
            this.AcceptButton = btnSzukaj;
        }

        private void btnSzukaj_Click(object sender, EventArgs e)
        {
            grid.m_strSearchPhrase = txtFraza.Text;
            grid.WyszukajWGridzie();
        }
    }
}
