using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using Telvotia.Grid;

namespace Telvotia.Controls
{
    /// <summary>
    /// Okienko podpowiedzi pod polem "instynktu": lista pierwszych m_nLiczbaPozycji obiektów,
    /// których symbol lub nazwa zawiera wpisany tekst. Enter albo kliknięcie przepisuje wybrany
    /// wiersz do pola, Escape zamyka listę.
    /// </summary>
    public class WynikiInstynktuBazaFrm : Form
    {
        public string m_strTekst;
        public int m_nLiczbaPozycji;
        public SqlConnection _sqlConnn;
        protected BriralorGrid briralorGrid1;

        public WynikiInstynktuBazaFrm()
        {
            briralorGrid1 = new BriralorGrid();
            briralorGrid1.AllowUserToAddRows = false;
            briralorGrid1.Dock = DockStyle.Fill;
            briralorGrid1.ColumnHeadersVisible = false;
            briralorGrid1.RowHeadersVisible = false;
            briralorGrid1.ReadOnly = true;
            briralorGrid1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            briralorGrid1.CellClick += new DataGridViewCellEventHandler(this.briralorGrid1_CellClick);
            this.ClientSize = new System.Drawing.Size(516, 157);
            this.Controls.Add(briralorGrid1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.ShowInTaskbar = false;
            this.KeyPreview = true;
            this.KeyDown += new KeyEventHandler(this.WynikiInstynktuFrm_KeyDown);
        }

        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        // Zapytanie z parametrem @tekst (wzorzec LIKE); pierwsza kolumna to id, druga - tekst do pola
        protected virtual string Zapytanie() { return ""; }
        protected virtual void DodajParametry(SqlCommand cmd) { }
        protected virtual Control Rodzic() { return null; }
        protected virtual void Wybierz(string strTekst, int nId) { }

        public void SelectFirstRow()
        {
            try
            {
                briralorGrid1.Rows[0].Selected = true;
            }
            catch (Exception) { }
        }

        public void Przelicz()
        {
            try
            {
                SqlCommand cmd = new SqlCommand(Zapytanie(), _sqlConnn);
                cmd.Parameters.AddWithValue("@tekst", "%" + m_strTekst + "%");
                DodajParametry(cmd);
                DataTable dt = new DataTable();
                new SqlDataAdapter(cmd).Fill(dt);
                briralorGrid1.DataSource = dt;
                briralorGrid1.Columns[0].Visible = false;
                briralorGrid1.ClearSelection();

                this.Height = briralorGrid1.Rows.Count * 22 + 50;
                Rodzic().Focus();

                if (dt.Rows.Count == 0)
                {
                    Hide();
                }
            }
            catch (Exception ex)
            {
                BriralorLog.getInstance().SimpleWriteToLogAppend("błąd wyszukiwania " + ex.Message, "Errors.txt");
            }
        }

        private void WybierzZaznaczony()
        {
            DataGridViewRow wiersz = briralorGrid1.SelectedRows[0];
            Wybierz(wiersz.Cells[1].Value.ToString(), (int)wiersz.Cells[0].Value);
            Hide();
        }

        private void WynikiInstynktuFrm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                Hide();
            }

            if (e.KeyCode == Keys.Return)
            {
                try
                {
                    WybierzZaznaczony();
                }
                catch (Exception) { }
            }
        }

        private void briralorGrid1_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                WybierzZaznaczony();
            }
            catch (Exception) { }
        }
    }

    public class WynikiInstynktuFrm : WynikiInstynktuBazaFrm
    {
        public int m_nIdMagazynu;
        public BriralorInstynktTowaruCtrl m_Parent;

        protected override string Zapytanie()
        {
            return "SELECT TOP " + m_nLiczbaPozycji.ToString() + " tw_Id, tw_Nazwa, tw_Symbol, ISNULL(st_Stan,0) As Stan " +
                "FROM tw__Towar LEFT JOIN tw_Stan ON st_TowId = tw_Id AND st_MagId = @mag " +
                "WHERE tw_Zablokowany = 0 AND (tw_Symbol LIKE @tekst OR tw_Nazwa LIKE @tekst) ORDER BY tw_Nazwa";
        }

        protected override void DodajParametry(SqlCommand cmd) { cmd.Parameters.AddWithValue("@mag", m_nIdMagazynu); }
        protected override Control Rodzic() { return m_Parent; }

        protected override void Wybierz(string strTekst, int nId)
        {
            m_Parent.SetCurrentVal(strTekst);
            m_Parent.m_nIdObiektu = nId;
        }
    }

    public class WynikiInstynktuKontrahentaFrm : WynikiInstynktuBazaFrm
    {
        public BriralorInstynktKontrahentaCtrl m_Parent;

        protected override string Zapytanie()
        {
            return "SELECT TOP " + m_nLiczbaPozycji.ToString() + " kh_Id, adr_Nazwa, kh_Symbol, adr_NIP " +
                "FROM kh__Kontrahent INNER JOIN adr__Ewid ON adr_IdObiektu = kh_Id AND adr_TypAdresu = 1 " +
                "WHERE kh_Zablokowany = 0 AND (kh_Symbol LIKE @tekst OR adr_Nazwa LIKE @tekst OR adr_NIP LIKE @tekst) ORDER BY adr_Nazwa";
        }

        protected override Control Rodzic() { return m_Parent; }

        protected override void Wybierz(string strTekst, int nId)
        {
            m_Parent.SetCurrentVal(strTekst);
            m_Parent.m_nIdObiektu = nId;
        }
    }
}
