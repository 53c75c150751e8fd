/*
 * Shows a dialog that lists documents from the database in a grid and returns the user's choice
 * through public fields. The caller sets the m_ fields before showing it, and Load uses them to
 * set up the period picker, fill the combos, load the saved settings and build the first query.
 * RefreshGrid builds the SQL text by replacing #...# placeholders with control values and the m_
 * fields, then rebinds the grid. Most filter handlers rerun it only once _bDataInitialized is set.
 * The OK button writes the result fields: a caption and either one id, a list of ticked ids, or
 * the "(-1)" any-document marker.
 */
using System;
using System.Windows.Forms;
using System.Data;
using Telvotia.DBUtils;
using Telvotia.Forms;
using Telvotia.Controls;

namespace Telvotia
{
    public partial class WyborDokumentowForm : BriralorForm
    {
        /// <summary>
        /// Count of ticked rows, set only by the multiple-choice path of the OK button.
        /// </summary>
        public int m_nLiczbaWybranych = 0;
        /// <summary>
        /// When true, RefreshGrid reads m_nTypDok from cbTypDokumentu and overrides whatever the
        /// caller set.
        /// </summary>
        public bool m_bPozwolNaWyborTypu = false; // ustawiane dla rozwiniętego wyboru dowolnego dokumentu w grupie dokumentów

        /// <summary>
        /// Above 0, Load passes this with m_dtOd and m_dtDo to the period picker; otherwise a
        /// default period of type 5 covering the last 30 days is used.
        /// </summary>
        public int m_nRodzajOkresu = -1;
        /// <summary>
        /// Set only when single choice is confirmed.
        /// </summary>
        public int m_nIdDokumentu;
        /// <summary>
        /// When false, Load hides and clears chDowolny, so the "(-1)" result cannot be produced.
        /// </summary>
        public bool m_bAllowDowolny = true;
        /// <summary>
        /// The #TYP_DOK# placeholder is replaced with -1 before m_nTypDok is substituted, so
        /// m_nTypDok still picks the query and the status clause but no longer filters rows.
        /// </summary>
        public bool m_bTypDokDowolny = false; // wystawienie wszystkich dokumentów niezależnie od tego jakiego typu
        /// <summary>
        /// Switches between picking one selected row and ticking rows in the Zaznacz column.
        /// </summary>
        public bool m_bMultipleChoice = false;
        /// <summary>
        /// Parenthesised id list, e.g. ticks on ids 12 and 15 give "(12,15,-11)"; "(-1)" when
        /// chDowolny is checked.
        /// </summary>
        public string m_strListaIdow;
        public string m_strWholeCaption;
        public int[] m_WybraneIdy;
        /// <summary>
        /// -1 turns the type filter off through the "#TYP_DOK# = -1" term of the query.
        /// </summary>
        public int m_nTypDok = -1;
        /// <summary>
        /// Above 0 the flag combo is filled for this group; below 0 the flag controls are hidden
        /// and the "#TYP_FLAGI# &lt; 0" term lets every row through; 0 keeps the controls but
        /// offers only "(dowolna)".
        /// </summary>
        public int m_nTypFlagi;
        public DateTime m_dtOd;
        public DateTime m_dtDo;
        /// <summary>
        /// Inserted verbatim into the WHERE clause as a condition; the default "1 = 1" matches
        /// every row.
        /// </summary>
        public string m_strWarunekKontrahenta = "1 = 1";

        

        /// <summary>
        /// Grid options are set before dokumentyGrid.Initialize so they are in place when it runs;
        /// dok_Id matches the id alias both queries return.
        /// </summary>
        public WyborDokumentowForm()
        {
            _strFormName = "WyborDokumentowFrm";
            InitializeComponent();

            dokumentyGrid.m_bEnableCopy = true;
            dokumentyGrid.m_bEnableRefresh = true;
            dokumentyGrid.m_bEnableParametry = true;
            dokumentyGrid.m_bEnableFilter = true;
            dokumentyGrid.m_bEnableSearch = true;
            dokumentyGrid.m_bEnableMenu = true;
            dokumentyGrid.m_bEnablePrint = true;
            dokumentyGrid.m_bEnableZaznacz = true;


            dokumentyGrid.m_strColId = "dok_Id";
            dokumentyGrid.setKeyName("dokumentyGrid");
            AddToGridsHashtable(dokumentyGrid, "dokumentyGrid");

            AddToControlsHashtable(cbFlaga, "cbFlaga");
            AddToControlsHashtable(cbMagazyn, "cbMagazyn");
            AddToControlsHashtable(cbStatus, "cbStatus");
            AddToControlsHashtable(txtNazwaKhZawiera, "txtNazwaKhZawiera");
            AddToControlsHashtable(cbKategoria, "cbKategoria");
            AddToControlsHashtable(cbTypDokumentu, "cbTypDokumentu");
           
            dokumentyGrid.Initialize();

        }

        /// <summary>
        /// Failures of any step show a warning and leave the grid bound to its previous data.
        /// </summary>
        private void RefreshGrid()
        {
            try
            {
                if (m_bPozwolNaWyborTypu)
                {
                    m_nTypDok = (int)cbTypDokumentu.GetCurrentVal();
                }

                // Zaznacz is a bit 0 column so multiple choice has checkboxes. The left joins keep
                // documents without an address or flag row. An empty name text skips the name
                // filter through "'#NAZWA#' = ''". The flag term passes when the flag is -1, when
                // the flag group is negative, when the flag matches, or when 0 is chosen and the
                // document has no flag.
                string strQuery = @"SELECT convert(bit,0) As Zaznacz,dok_Id,dok_DataWyst As [Data wystawienia], dok_NrPelny As [Numer],dok_NrPelnyOryg As [Nr oryginalny],
               adr_Nazwa As [Kontrahent],dok_WartNetto As [Wartość netto],dok_WartBrutto As [Wartość brutto],dok_Uwagi As [Uwagi],dok_Podtytul As [Podtytuł]
               from dok__Dokument left join adr__Ewid on adr_IdObiektu = dok_OdbiorcaId and adr_TypAdresu = 1
                left join kh__Kontrahent on kh_Id = dok_OdbiorcaId
                left join fl_Wartosc ON flw_IdObiektu = dok_Id and flw_IdGrupyFlag = #TYP_FLAGI#
               where (adr_Nazwa like '%#NAZWA#%' OR '#NAZWA#' = '') AND
               (-1 = #MAGAZYN# OR dok_MagId = #MAGAZYN# ) AND 
               (-1 = #KATEGORIA# OR dok_KatId = #KATEGORIA# ) AND 
               (dok_DataWyst BETWEEN #OKRES# ) and (dok_TYp = #TYP_DOK# OR #TYP_DOK# = -1 ) AND (#WARUNEK_KONTRAHENTA#) AND
            ( (#FLAGA# = -1) OR (#TYP_FLAGI# < 0) OR (#FLAGA# = flw_IdFlagi) OR (#FLAGA# = 0 and flw_IdFlagi is null) )
                ";

                // Uses the same column aliases, so the code after it works on both tables; it has
                // no name, type or flag placeholders, so those replacements leave it unchanged.
                if (m_nTypDok == (int)TypDokumentu.iwRozliczenie)
                {
                    strQuery = @"SELECT convert(bit,0) As Zaznacz,iw_Id As dok_Id,iw_DataWyst As [Data wystawienia], iw_NrPelny As [Numer],'' As [Nr oryginalny],
'' As [Kontrahent],iw_Wartosc As [Wartość netto],iw_Wartosc As [Wartość brutto],iw_Uwagi As [Uwagi],iw_Podtytul As [Podtytuł]
 from iw__Dokument 
where 
(-1 = #MAGAZYN# OR iw_MagId = #MAGAZYN# ) AND 
(-1 = #KATEGORIA# OR iw_KatId = #KATEGORIA# ) AND 
(iw_DataWyst BETWEEN #OKRES# )
                ";
                }
                if (m_bTypDokDowolny)
                {
                    strQuery = strQuery.Replace("#TYP_DOK#", "-1");
                }

                // cbStatus values are tested as bits against dok_StatusEx: 5 matches a document
                // with dok_StatusEx 4 because 4 & 5 = 4 > 0, while 0 can only match through the
                // term that needs dok_StatusEx 0 and dok_Status 6 or 7.
                if (m_nTypDok == Stale.TYP_ZK || m_nTypDok == (int)TypDokumentu.dokZamZak)
                {
                    strQuery += " AND ((#STATUS_REALIZACJI# = -1 OR (dok_StatusEx & #STATUS_REALIZACJI# > 0 OR (#STATUS_REALIZACJI# = dok_StatusEx AND 0 = #STATUS_REALIZACJI# AND dok_Status in (6,7) ) )) \n"
                        + "AND NOT (#STATUS_REALIZACJI# = 5 and (dok_Status = 8 and dok_StatusEx %2 = 0) ) OR (#STATUS_REALIZACJI# = 5 and (dok_Status <> 8 or dok_StatusEx = 3)  ))";

                    // Done before the general replacements because this placeholder appears only
                    // in the appended clause.
                    strQuery = strQuery.Replace("#STATUS_REALIZACJI#", cbStatus.GetCurrentVal().ToString());
                }

                // Single quotes are doubled so a name such as O'Neil stays inside the SQL string
                // literal.
                strQuery = strQuery.Replace("#NAZWA#", txtNazwaKhZawiera.Text.ToString().Replace("'", "''"));
                strQuery = strQuery.Replace("#FLAGA#", cbFlaga.GetCurrentVal().ToString());
                strQuery = strQuery.Replace("#TYP_FLAGI#", m_nTypFlagi.ToString());
                // The string form of the period value is placed after BETWEEN, so it must supply
                // both bounds joined by AND.
                strQuery = strQuery.Replace("#OKRES#", wyborDaty1.GetCurrentVal().ToString());
                strQuery = strQuery.Replace("#MAGAZYN#", cbMagazyn.GetCurrentVal().ToString());
                strQuery = strQuery.Replace("#KATEGORIA#", cbKategoria.GetCurrentVal().ToString());
                strQuery = strQuery.Replace("#TYP_DOK#", m_nTypDok.ToString());
                strQuery = strQuery.Replace("#WARUNEK_KONTRAHENTA#", m_strWarunekKontrahenta);
                DataTable dtTable = Sql.TableFromQuery(strQuery, _sqlConn);
                dokumentyGrid.DataSource = dtTable;
                // All columns are made read-only first and then Zaznacz is reopened, so only the
                // checkbox can be edited; dok_Id stays hidden but is still read by the OK button.
                dokumentyGrid.Columns["dok_Id"].Visible = false;
                foreach (DataGridViewColumn dgvc in dokumentyGrid.Columns)
                {
                    dgvc.ReadOnly = true;
                }
                dokumentyGrid.Columns["Zaznacz"].ReadOnly = false;
                dokumentyGrid.SetAllCurrencyColumn();
            }
            catch (Exception ex)
            {
                Utlis.ShowWarning(ex.Message.ToString());
            }
        }

        private void btnAktualizuj_Click(object sender, EventArgs e)
        {
            // Checked chDowolny takes precedence over any selection and returns without reading
            // the grid.
            if (chDowolny.Checked)
            {
                m_strListaIdow = "(-1)";
                m_strWholeCaption = "(dowolny)";
                DialogResult = DialogResult.OK;
                Close();
                return;
            }
            if (m_bMultipleChoice == false)
            {
                if (dokumentyGrid.SelectedRows.Count == 0)
                {
                    Utlis.ShowInfo("Nie wybrano żadnego dokumentu");
                    return;
                }
                // Only the selected row is read here; m_strListaIdow and m_WybraneIdy are not set
                // in this path.
                m_strWholeCaption = dokumentyGrid.GetSelectedValue("Numer").ToString();
                m_nIdDokumentu = (int)dokumentyGrid.GetSelectedValue("dok_Id");
            }
            else
            {
                // Two passes over the rows: the first counts ticks to size m_WybraneIdy and builds
                // the id list, the second fills the array and caption. With no ticks the result is
                // "(-11)", an empty array and a count of 0, and the dialog still closes with OK.
                int i = 0;
                string strQuery = "(";
                foreach (DataGridViewRow dgvr in dokumentyGrid.Rows)
                {
                    // A cell without a value is treated as unticked.
                    if (dgvr.Cells["Zaznacz"].Value != null && (bool)dgvr.Cells["Zaznacz"].Value)
                    {
                        strQuery += dgvr.Cells["dok_Id"].Value.ToString() + ",";
                        i++;
                    }
                }
                // The closing -11 follows the trailing comma left by the loop, so the list is
                // always valid SQL IN syntax.
                strQuery += "-11)";
                m_WybraneIdy = new int[i];
                m_nLiczbaWybranych = i;
                m_strWholeCaption = "";
                i = 0;
                foreach (DataGridViewRow dgvr in dokumentyGrid.Rows)
                {
                    if (dgvr.Cells["Zaznacz"].Value != null && (bool)dgvr.Cells["Zaznacz"].Value)
                    {
                        m_WybraneIdy[i] = (Int32)dgvr.Cells["dok_Id"].Value;
                        // Each number is followed by ", ", so the caption ends with that
                        // separator.
                        m_strWholeCaption += dgvr.Cells["Numer"].Value.ToString() + ", ";
                        i++;
                    }
                }
                m_strListaIdow = strQuery;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void cbGrupaKh_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_bDataInitialized)
            {
                RefreshGrid();
            }
        }

        private void cbCechaKh_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_bDataInitialized)
            {
                RefreshGrid();
            }
        }

        /// <summary>
        /// Must run before RefreshGrid, whose GetCurrentVal calls read these combos.
        /// </summary>
        private void FillCombos()
        {
            if (_sqlConn != null)
            {
                cbMagazyn.SetConnection(_sqlConn);
                cbKategoria.SetConnection(_sqlConn);
                cbMagazyn.Fill();
                cbKategoria.Fill();
            }
            else
            {
                // Without a connection the only item has value 0, so the query filters on id 0
                // rather than on -1.
                cbMagazyn.AddItem("(brak)", 0);
                cbKategoria.AddItem("(brak)", 0);
            }


            if (m_nTypFlagi > 0)
            {
                cbFlaga.SetConnection(_sqlConn);
                cbFlaga.SetRodzajFlagi(m_nTypFlagi);
                cbFlaga.Fill();
            }
            else
            {
                cbFlaga.AddItem("(dowolna)", -1);
                cbFlaga.SetCurrentVal(-1);
            }

            // The order type gets the shorter status list without the advance-payment values; both
            // lists start on value 0.
            if (m_nTypDok == (int)TypDokumentu.dokZamZak)
            {
                cbStatus.AddItem("(dowolny)", -1);
                cbStatus.AddItem("niezrealizowane", 0);
                cbStatus.AddItem("zrealizowane częściowo", 1);
                cbStatus.AddItem("zrealizowane całkowicie", 4);
                cbStatus.AddItem("niezrealizowane i częściowo zrealizowane", 5);
                cbStatus.SetCurrentVal(0);
            }
            else
            {
                cbStatus.AddItem("(dowolny)", -1);
                cbStatus.AddItem("niezrealizowane", 0);
                cbStatus.AddItem("zrealizowane częściowo", 1);
                cbStatus.AddItem("zrealizowane całkowicie", 4);
                cbStatus.AddItem("zrealizowane zaliczką cząstkową", 8);
                cbStatus.AddItem("zrealizowane zaliczką końcową", 16);
                cbStatus.AddItem("niezrealizowane i częściowo zrealizowane", 5);
                cbStatus.SetCurrentVal(0);
            }

            // Used only when m_bPozwolNaWyborTypu shows this combo; the value 2 entry is selected
            // by default.
            cbTypDokumentu.AddItem("Faktura zakupu", 1);
            cbTypDokumentu.AddItem("Faktura sprzedaży",2);
            cbTypDokumentu.AddItem("Korekta faktury zakupu", 5);
            cbTypDokumentu.AddItem("Korekta faktury sprzedaży",6);
            cbTypDokumentu.AddItem("Przesunięcie MM",9);
            cbTypDokumentu.AddItem("Przyjęcie PZ",10);
            cbTypDokumentu.AddItem("Wydanie WZ",11);
            cbTypDokumentu.AddItem("Przychód PW",12);
            cbTypDokumentu.AddItem("Rozchód RW",13);
            cbTypDokumentu.AddItem("Zwrot detaliczny",14);
            cbTypDokumentu.AddItem("Zamówienie od klienta",16);
            cbTypDokumentu.AddItem("Zamówienie do dostawcy",15);
            cbTypDokumentu.AddItem("Paragon", 21);
            cbTypDokumentu.SetCurrentVal(2);

            
        }

        /// <summary>
        /// The order of steps matters: the period default is set before its settings are loaded,
        /// the combos are filled before LoadData and RefreshGrid, and RefreshGrid is called
        /// directly because the filter handlers do nothing until _bDataInitialized is set.
        /// </summary>
        private void WyborDokumentowForm_Load(object sender, EventArgs e)
        {
            if (m_bPozwolNaWyborTypu)
            {
                briralorLabel6.Visible = true;
                cbTypDokumentu.Visible = true;
            }
            // The status filter is shown only for the two order types that get the status clause
            // in RefreshGrid.
            if (m_nTypDok != Stale.TYP_ZK && m_nTypDok != (int)TypDokumentu.dokZamZak)
            {
                cbStatus.Visible = false;
                briralorLabel5.Visible = false;
            }


            if (m_nTypFlagi < 0)
            {
                briralorLabel3.Visible = false;
                cbFlaga.Visible = false;
            }

            if (m_nRodzajOkresu > 0)
            {
                WyborDaty.DaneOkresu dok = new WyborDaty.DaneOkresu();
                dok.m_nTyp = m_nRodzajOkresu;
                dok.m_dtDataDo = m_dtDo;
                dok.m_dtDataOd = m_dtOd;
                wyborDaty1.SetCurrentVal(dok);
            }
            else
            {
                WyborDaty.DaneOkresu dok = new WyborDaty.DaneOkresu();
                dok.m_nTyp = 5;
                dok.m_dtDataDo = DateTime.Today;
                dok.m_dtDataOd = DateTime.Today.AddDays(-30);
                wyborDaty1.SetCurrentVal(dok);
            }


            wyborDaty1.LoadSettings("Okres");
            FillCombos();
            LoadData();
            RefreshGrid();

            // In multiple-choice mode chDowolny is always hidden and cleared, even when
            // m_bAllowDowolny is true.
            if (m_bMultipleChoice)
            {
                chDowolny.Checked = false;
                chDowolny.Visible = false;
            }
            if (m_bAllowDowolny == false)
            {
                chDowolny.Visible = false;
                chDowolny.Checked = false;
            }
            else
            {
                chDowolny.Visible = !m_bMultipleChoice;
            }

            dokumentyGrid.MultiSelect = m_bMultipleChoice;

            if (m_bMultipleChoice == false)
            {
                lnkDeselectAll.Visible = false;
                lnkSelectAll.Visible = false;
                // The column check guards the case where RefreshGrid failed and the grid has no
                // columns.
                if (dokumentyGrid.Columns.Contains("Zaznacz"))
                    dokumentyGrid.Columns["Zaznacz"].Visible = false;
            }
            LateLoadData();
        }

        /// <summary>
        /// Repeats the column visibility from Load so it holds after the base class's late loading;
        /// the multiple-choice branch assumes the Zaznacz column exists.
        /// </summary>
        protected override void LateLoadData()
        {
            base.LateLoadData();
            if (m_bMultipleChoice == false)
            {
                lnkDeselectAll.Visible = false;
                lnkSelectAll.Visible = false;
                if (dokumentyGrid.Columns.Contains("Zaznacz"))
                    dokumentyGrid.Columns["Zaznacz"].Visible = false;
            }
            else
            {
                lnkDeselectAll.Visible = true;
                lnkSelectAll.Visible = true;
                dokumentyGrid.Columns["Zaznacz"].Visible = true;
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Ticks every row currently bound; the links are visible only in multiple-choice mode.
        /// </summary>
        private void lnkSelectAll_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            foreach(DataGridViewRow dgvr in dokumentyGrid.Rows){
                dgvr.Cells["Zaznacz"].Value = true;
            }
        }

        private void lnkDeselectAll_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            foreach(DataGridViewRow dgvr in dokumentyGrid.Rows){
                dgvr.Cells["Zaznacz"].Value = false;
            }
        }

        private void cbCechaTw_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_bDataInitialized)
            {
                RefreshGrid();
            }
        }

        private void cbGrupaTw_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_bDataInitialized)
            {
                RefreshGrid();
            }
        }

        private void cbRodzaj_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_bDataInitialized)
            {
                RefreshGrid();
            }
        }

        private void kategoriaComboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_bDataInitialized)
            {
                RefreshGrid();
            }
        }

        private void wyborDaty1_DataChanged(object sender, EventArgs e)
        {
            if (_bDataInitialized)
            {
                RefreshGrid();
            }
        }

        private void cbMagazyn_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_bDataInitialized)
            {
                RefreshGrid();
            }
        }

        /// <summary>
        /// Refreshes without the _bDataInitialized check, as does button1_Click.
        /// </summary>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            RefreshGrid();
        }

        private void cbFlaga_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_bDataInitialized)
            {
                RefreshGrid();
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            RefreshGrid();
        }

        /// <summary>
        /// Saves the form and period settings whether the dialog ends with OK or Cancel.
        /// </summary>
        private void WyborDokumentowForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            SaveSettings();
            wyborDaty1.SaveSettings("Okres");
        }

        /// <summary>
        /// Changes only m_nTypDok and the status controls; the grid keeps its old rows until a
        /// refresh or another filter change reruns RefreshGrid.
        /// </summary>
        private void cbTypDokumentu_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_bPozwolNaWyborTypu && _bDataInitialized)
            {
                m_nTypDok = (int)cbTypDokumentu.GetCurrentVal();
                EnableControls();
            }
        }

        /// <summary>
        /// The list is cleared first so switching types does not duplicate items; it mirrors the
        /// status lists built in FillCombos.
        /// </summary>
        private void EnableControls()
        {
            if (m_nTypDok == (int)TypDokumentu.dokZamZak)
            {
                cbStatus.Items.Clear();
                cbStatus.AddItem("(dowolny)", -1);
                cbStatus.AddItem("niezrealizowane", 0);
                cbStatus.AddItem("zrealizowane częściowo", 1);
                cbStatus.AddItem("zrealizowane całkowicie", 4);
                cbStatus.AddItem("niezrealizowane i częściowo zrealizowane", 5);
                cbStatus.SetCurrentVal(0);
            }
            else
            {
                cbStatus.Items.Clear();
                cbStatus.AddItem("(dowolny)", -1);
                cbStatus.AddItem("niezrealizowane", 0);
                cbStatus.AddItem("zrealizowane częściowo", 1);
                cbStatus.AddItem("zrealizowane całkowicie", 4);
                cbStatus.AddItem("zrealizowane zaliczką cząstkową", 8);
                cbStatus.AddItem("zrealizowane zaliczką końcową", 16);
                cbStatus.AddItem("niezrealizowane i częściowo zrealizowane", 5);
                cbStatus.SetCurrentVal(0);
            }

            if (m_nTypDok != Stale.TYP_ZK && m_nTypDok != (int)TypDokumentu.dokZamZak)
            {
                cbStatus.Visible = false;
                briralorLabel5.Visible = false;
            }
            else
            {
                cbStatus.Visible = true;
                briralorLabel5.Visible = true;
            }
        }

    }
}
