/*
 * Shows a product-picking dialog whose grid is filled from a SQL template. Filter values from the
 * multiboxes and combos are pasted into the template's #...# placeholders, and each filter change
 * reloads the grid. The confirmed choice goes back through public fields: one product, a checked
 * set, or "any". The Load handler fixes the call order: fill filters, LoadData, optionally
 * RefreshGrid, LateLoadData, then switch on the instinct search. That search narrows the loaded
 * rows through a stored procedure and a DataView RowFilter. _bDataInitialized is the shared flag
 * that keeps event handlers from reloading while a load is in progress.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using Telvotia.Forms;

namespace Telvotia
{
	/// <summary>
	/// Callers set the public m_ fields before showing the dialog. After an OK result they read
	/// m_strListaIdow, m_nIdTowaru, m_WybraneIdy and m_strWholeCaption.
	/// </summary>
	public class WyborTowarowForm : BriralorForm
	{
        
		#region GETTERY I SETTERY

		/// <summary>
		/// Load only applies this when it is greater than zero. The constructor's -1 leaves the
		/// kind filter at "(dowolny)".
		/// </summary>
		public int m_nRodzaj;
		public int m_nIdTowaru;
		/// <summary>
		/// When false, the "Towar dowolny" checkbox is hidden. A double-click or Enter then
		/// confirms the dialog directly.
		/// </summary>
		public bool m_bAllowDowolny;
		/// <summary>
		/// Chooses between collecting rows ticked in the Zaznacz column (true) and taking the
		/// single selected row (false).
		/// </summary>
		public bool m_bMultipleChoice;
		/// <summary>
		/// Output as a parenthesised, comma-separated list ready for a SQL IN clause. It is "(-1)"
		/// when "any" was chosen and is only set in the multi-choice and "any" paths.
		/// </summary>
		public string m_strListaIdow;
		public string m_strWholeCaption;
		/// <summary>
		/// Appended verbatim after the WHERE clause's closing parenthesis, so it must start with a
		/// connective, such as " AND tw_Id &gt; 10". The empty default adds nothing.
		/// </summary>
		public string m_strDodatkowyWarunek;
		/// <summary>
		/// Filled only in multi-choice mode, in grid row order.
		/// </summary>
		public int[] m_WybraneIdy;
        /// <summary>
        /// Starts the dialog with the instinct filter checked and focused, and the grid empty until
        /// text is typed.
        /// </summary>
        public bool m_bDomyslnieInstynkt;
		#endregion

		private System.ComponentModel.IContainer components;
		private Telvotia.Grid.BriralorGrid towaryGrid;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Button btnAktualizuj;
		private System.Windows.Forms.LinkLabel lnkDeselectAll;
		private System.Windows.Forms.LinkLabel lnkSelectAll;
		private Telvotia.Controls.BriralorCheckBox chDowolny;
		private Telvotia.Controls.BriralorLBMultibox lbGrupa;
		private Telvotia.Controls.BriralorLBMultibox lbCecha;
		private Telvotia.Controls.BriralorLBMultibox lbRodzaj;
		private Telvotia.Controls.BriralorLBMultibox lbMagazyn;
		private Telvotia.Controls.BriralorLBMultibox lbFlaga;
		private Telvotia.Controls.BriralorLabel briralorLabel1;
		private Telvotia.Controls.BriralorCombobox cbStan;
		private Telvotia.Controls.BriralorLabel briralorLabel2;
		private Telvotia.Controls.BriralorCombobox cbStatus;
		private Telvotia.Controls.BriralorLabel lblLiczbaZaznaczonych;
		private Telvotia.Controls.BriralorCheckBox chInstynkt;
		private Telvotia.Controls.BriralorTextBox txtFiltrInstynkt;
		private System.Windows.Forms.Button button1;

		public void SetDodatkowaNazwa(string strNazwa)
		{
			_strFormName = strNazwa;
		}

		/// <summary>
		/// Clears _bDataInitialized while rebinding so the cell and selection events raised by
		/// binding don't start another refresh. Both the success path and the catch set it back to
		/// true.
		/// </summary>
		private void RefreshGrid(bool bWymuszony = false)
		{
        
        
            try
            {
                _bDataInitialized = false;
                // In every list filter, -1 means "no restriction". For FLAGA, 0 also keeps
                // products with no flag value. The #STAN# codes match the cbStan values: for
                // example 3 keeps rows whose summed available stock (stock minus reserved) is
                // above 0. Stock is summed over the chosen warehouses only.
                string strSql = @"SELECT convert(bit,0) As Zaznacz,tw_Id,tw_Symbol As Symbol,tw_Nazwa As Nazwa,IsNull(grt_Nazwa,'(brak)') As Grupa,
tw_PodstKodKresk As [Kod kreskowy],tw_Opis As [Opis],Stan,Dostepne As [Dostępne],tc_CenaNetto0 As [Cena kartotekowa],vat_Symbol As [VAT], 
case when zd_Id is null then 'NIE' ELSE 'TAK' END As [Zdjęcie], 
 tc_CenaNetto1 As [Cena detal.netto]
from tw__Towar 
 left join tw_ZdjecieTw on zd_IdTowar = tw_Id and zd_Glowne = 1 
 left join (
SELECT st_TowId,SUM(st_Stan-st_StanRez) As Dostepne,SUM(st_Stan) As Stan
from tw_Stan
WHERE  st_MagId in #MAGAZYN# OR -1 in #MAGAZYN#
group by st_TowId) A
ON A.st_TowId = tw_Id
left join tw_Cena on tc_IdTowar = tw_Id
left join sl_GrupaTw on grt_Id = tw_IdGrupa
left join sl_stawkaVat on vat_Id = tw_IdVatSp 
 left join fl_Wartosc ON flw_IdObiektu = tw_Id and flw_IdGrupyFlag = 19
where (-1 IN #GRUPA# OR tw_IdGrupa IN #GRUPA# ) AND 
(-1 IN #CECHA# OR tw_Id in (SELECT DISTINCT cht_IdTowar FROM tw_CechaTw WHERE cht_IdCecha IN #CECHA#))
and (tw_Zablokowany = #STATUS#
 OR #STATUS# = -1 )
 and (tw_Rodzaj IN #RODZAJ# OR -1 in #RODZAJ# )
 AND (-1 IN #FLAGA# OR (flw_IdFlagi in #FLAGA#) OR (0 in #FLAGA# and flw_idFlagi is null) )
AND (#STAN# = -1 
 OR (#STAN# = 1 
 AND Stan > 0 ) OR (#STAN# = 2 
 AND Stan <= 0 ) OR (#STAN# = 3 
 AND Dostepne > 0 ) OR (#STAN# = 4 
 AND Dostepne <= 0 ) 

 )
 #DODATKOWY_WARUNEK#
";

                // Same columns but "where 0 = 1", so the grid gets its schema and no rows.
                // Instynkt later sees zero rows and loads the full query.
                if (m_bDomyslnieInstynkt && txtFiltrInstynkt.Text == "")
                {
                    _bDataInitialized = false;
                    strSql = @"SELECT convert(bit,0) As Zaznacz,tw_Id,tw_Symbol As Symbol,tw_Nazwa As Nazwa,IsNull(grt_Nazwa,'(brak)') As Grupa,
tw_PodstKodKresk As [Kod kreskowy],tw_Opis As [Opis],Stan,Dostepne As [Dostępne],tc_CenaNetto0 As [Cena kartotekowa],vat_Symbol As [VAT], 
case when zd_Id is null then 'NIE' ELSE 'TAK' END As [Zdjęcie], 
 tc_CenaNetto1 As [Cena detal.netto]
from tw__Towar 
 left join tw_ZdjecieTw on zd_IdTowar = tw_Id and zd_Glowne = 1 
 left join (
SELECT st_TowId,SUM(st_Stan-st_StanRez) As Dostepne,SUM(st_Stan) As Stan
from tw_Stan
WHERE  st_MagId in #MAGAZYN# OR -1 in #MAGAZYN#
group by st_TowId) A
ON A.st_TowId = tw_Id
left join tw_Cena on tc_IdTowar = tw_Id
left join sl_GrupaTw on grt_Id = tw_IdGrupa
left join sl_stawkaVat on vat_Id = tw_IdVatSp 
 left join fl_Wartosc ON flw_IdObiektu = tw_Id and flw_IdGrupyFlag = 19
where 0 = 1
";
                }



                // Each value's text must fit where its placeholder sits: a parenthesised list
                // after IN, or a single number compared with "=".
                strSql = strSql.Replace("#CECHA#", lbCecha.GetCurrentVal().ToString());
                strSql = strSql.Replace("#GRUPA#", lbGrupa.GetCurrentVal().ToString());
                strSql = strSql.Replace("#RODZAJ#", lbRodzaj.GetCurrentVal().ToString());
                strSql = strSql.Replace("#MAGAZYN#", lbMagazyn.GetCurrentVal().ToString());
                strSql = strSql.Replace("#STAN#", cbStan.GetCurrentVal().ToString());
                strSql = strSql.Replace("#STATUS#", cbStatus.GetCurrentVal().ToString());
                strSql = strSql.Replace("#FLAGA#", lbFlaga.GetCurrentVal().ToString());

                strSql = strSql.Replace("#DODATKOWY_WARUNEK#", m_strDodatkowyWarunek);

                // A failed query jumps to the catch, so the grid keeps its previous data source.
                DataTable dt = Telvotia.DBUtils.Sql.TableFromQuery(strSql, _sqlConn);
                towaryGrid.DataSource = dt;
                // tw_Id stays in the table because ProcessOK and the RowFilter read it.
                towaryGrid.Columns["tw_Id"].Visible = false;

                // Everything is made read-only first, and then only the Zaznacz checkbox column is
                // reopened for editing.
                foreach (DataGridViewColumn c in towaryGrid.Columns)
                    c.ReadOnly = true;
                towaryGrid.SetAllCurrencyColumn();
                towaryGrid.Columns["Zaznacz"].ReadOnly = false;

                // With neither multi-choice nor "any" allowed, the checkbox column has no use.
                // Load applies the same rule again after LateLoadData.
                if (!m_bMultipleChoice && !m_bAllowDowolny)
                {
                    towaryGrid.Columns["Zaznacz"].Visible = false;
                }

                _bDataInitialized = true;
                OdswiezLabel();
            }
            catch (Exception)
            {
                _bDataInitialized = true;
            }
		}
        
		private void btnAktualizuj_Click(object sender, EventArgs e)
		{
			ProcessOK();
		}

		/// <summary>
		/// Takes one of three paths: "any", a single selected row, or the ticked rows. Only the
		/// first two return early without closing when nothing is chosen.
		/// </summary>
		private void ProcessOK()
		{
			if (chDowolny.Checked == true)
			{
				m_strListaIdow = "(-1)";
				m_strWholeCaption = "(dowolny)";
				DialogResult = DialogResult.OK;
				Close();
				return;
			}

			if (!m_bMultipleChoice)
			{
				// In single-choice mode, an empty selection shows a message and keeps the dialog
				// open.
				if (towaryGrid.SelectedRows.Count == 0)
				{
					Utlis.ShowInfo("Nie wybrano żadnego towaru");
					return;
				}

				m_strWholeCaption = towaryGrid.GetSelectedValue("Nazwa").ToString();
				// The cast assumes tw_Id comes back from the query as an int.
				m_nIdTowaru = (int)towaryGrid.GetSelectedValue("tw_Id");
			}
			else
			{
				// The first pass counts ticked rows and builds the IN list. The second pass fills
				// an array sized by that count, so both passes must use the same test.
				int nCount = 0;
				string strListaIdow = "(";
				foreach (DataGridViewRow dr in towaryGrid.Rows)
				{
					if (dr.Cells["Zaznacz"].Value != null && (bool)dr.Cells["Zaznacz"].Value == true)
					{
						strListaIdow += dr.Cells["tw_Id"].Value.ToString() + ",";
						nCount ++;
					}
				}
				// The -11 entry closes the trailing comma. Ticked ids 5 and 7 give "(5,7,-11)",
				// and none ticked gives "(-11)", which is still valid SQL.
				strListaIdow += "-11)";

				m_WybraneIdy = new int[nCount];

				m_strWholeCaption = "";
				int nidek = 0;
				foreach (DataGridViewRow dr in towaryGrid.Rows)
				{
					if (dr.Cells["Zaznacz"].Value != null && (bool)dr.Cells["Zaznacz"].Value == true)
					{
						m_WybraneIdy[nidek] = (int)dr.Cells["tw_Id"].Value;
						// The caption ends with a trailing ", " after the last name.
						m_strWholeCaption += dr.Cells["Nazwa"].Value.ToString() + ", ";
						nidek++;
					}
				}

				m_strListaIdow = strListaIdow;
			}

			DialogResult = DialogResult.OK;
			Close();
		}
	
		/// <summary>
		/// Defaults are set before InitializeComponent. The filter controls and the grid are then
		/// registered with the base form under fixed string keys.
		/// </summary>
		public WyborTowarowForm()
		{
			m_nRodzaj = -1;
			m_bAllowDowolny = true;
            m_bDomyslnieInstynkt = false;
			m_bMultipleChoice = false;
            _strFormName = "WyborTowarowExForm";

			m_strDodatkowyWarunek = "";
			InitializeComponent();
			lbCecha.Initialize("Cecha","Cecha");
			lbMagazyn.Initialize("Magazyn","Magazyn (do wyliczania stanu)");
			lbGrupa.Initialize("Grupa","Grupa");
			lbRodzaj.Initialize("Rodzaj","Rodzaj");
			lbFlaga.Initialize("Flaga", "Flaga");
			AddToControlsHashtable(lbCecha, "cbCechaTw");
			AddToControlsHashtable(lbMagazyn, "lbMagazyn");
			AddToControlsHashtable(lbGrupa,"lbGrupa");
			AddToControlsHashtable(lbFlaga, "lbFlaga");
			AddToControlsHashtable(cbStan,"cbStan");
			AddToControlsHashtable(lbRodzaj, "lbRodzaj");
			AddToControlsHashtable(cbStatus, "cbStatus");

			towaryGrid.m_bEnableCopy = true;
			towaryGrid.m_bEnableRefresh = true;
			towaryGrid.m_bEnableParametry = true;
			towaryGrid.m_bEnableFilter = true;
			towaryGrid.m_bEnableSearch = true;
			towaryGrid.m_bEnableMenu = true;
			towaryGrid.m_bEnableZaznacz = true;
			towaryGrid.m_strColId = "tw_Id";
			towaryGrid.setKeyName("towaryGrid");
			AddToGridsHashtable(towaryGrid, "towaryGrid");

			towaryGrid.Initialize();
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

		private void FillCombos()
		{
			// These values are the codes the #STAN# clause in RefreshGrid tests.
			cbStan.AddItem("(dowolny)", -1);
			cbStan.AddItem("niezerowy", 1);
			cbStan.AddItem("zerowy", 2);
			cbStan.AddItem("dostępność niezerowa", 3);
			cbStan.AddItem("dostępność zerowa", 4);
			cbStan.SetCurrentVal(-1);

			cbStatus.AddItem("(dowolny)", -1);
			cbStatus.AddItem("aktywny", 0);
			cbStatus.AddItem("nieaktywny", 1);
			// Defaults to 0, matching tw_Zablokowany = 0, so only active products show at first.
			cbStatus.SetCurrentVal(0);

			// Without a connection the multiboxes stay empty, and only the two combos are filled.
			if (_sqlConn != null)
			{
				lbCecha.SetConnection(_sqlConn);
				lbCecha.FillWithQuery(@"SELECT ctw_Id,ctw_Nazwa from sl_CechaTw order by ctw_Nazwa", "ctw_Id", "ctw_Nazwa", "(dowolna)", "(brak)");
				lbCecha.SetCurrentVal(-1);

				lbMagazyn.SetConnection(_sqlConn);
				lbMagazyn.FillWithQuery(@"SELECT mag_Id,mag_Nazwa from sl_Magazyn order by mag_Nazwa", "mag_Id", "mag_Nazwa", "(dowolny)", "");
				lbMagazyn.SetCurrentVal(-1);

				lbGrupa.SetConnection(_sqlConn);
				lbGrupa.FillWithQuery(@"SELECT grt_Id,grt_Nazwa from sl_GrupaTw order by grt_Nazwa", "grt_Id", "grt_Nazwa", "(dowolna)", "(brak)");
				lbGrupa.SetCurrentVal(-1);

				lbRodzaj.SetConnection(_sqlConn);
				lbRodzaj.AddItem("(dowolny)",-1);
				lbRodzaj.AddItem("Towar", 1);
				lbRodzaj.AddItem("Usługa", 2);
				lbRodzaj.AddItem("Opakowanie", 4);
				lbRodzaj.AddItem("Komplet", 8);
				lbRodzaj.SetCurrentVal(-1);

				lbFlaga.SetConnection(_sqlConn);
				// Flag group 19 matches the flw_IdGrupyFlag = 19 join in the grid query.
				lbFlaga.FillWithQuery("select flg_Id,flg_Text,flg_Numer from fl__Flagi where flg_IdGrupy = 19 ORDER by flg_Text ", "flg_Id","flg_Text","(dowolna)","(brak)");
				lbFlaga.SetCurrentVal(-1);
			}
		}


		/// <summary>
		/// Sets the label to "selected rows / ticked rows / visible rows", for example "1 / 3 /
		/// 20". If a Zaznacz cell can't be cast to bool, the catch leaves the label unchanged.
		/// </summary>
		private void OdswiezLabel()
		{

            try
            {

                if (_bDataInitialized)
                {
                    int nCount = 0;
                    int nLiczbaZaznaczonych = 0;
                    foreach (DataGridViewRow dr in towaryGrid.Rows)
                    {
                        if (dr.Visible) nCount++;
                        if ((bool)(dr.Cells["Zaznacz"].Value) == true) nLiczbaZaznaczonych++;

                    }

                    lblLiczbaZaznaczonych.Text = towaryGrid.SelectedRows.Count.ToString() + " / " + nLiczbaZaznaczonych.ToString() + " / " + nCount.ToString();
                }
            }
            catch(Exception)
            {

            }
		}

		/// <summary>
		/// Everything runs inside one try, so a failure in any step skips the steps after it.
		/// </summary>
		private void WyborTowarowForm_Load(object sender, EventArgs e)
		{
            try
            {
                FillCombos();
                LoadData();

                if (m_nRodzaj > 0)
                {
                    lbRodzaj.SetCurrentVal(m_nRodzaj);
                }



                // While the instinct filter is already checked, no full load happens here.
                if (!chInstynkt.Checked) RefreshGrid();

                if (m_bMultipleChoice)
                {
                    chDowolny.Checked = false;
                    chDowolny.Visible = false;
                }
                if (!m_bAllowDowolny)
                {
                    chDowolny.Visible = false;
                    chDowolny.Checked = false;
                }

                towaryGrid.MultiSelect = m_bMultipleChoice;

                if (!m_bMultipleChoice)
                {
                    lnkDeselectAll.Visible = false;
                    lnkSelectAll.Visible = false;
                    towaryGrid.Columns["Zaznacz"].Visible = false;
                }


                // Zaznacz visibility is set again after LateLoadData, so that step can't leave it
                // in the wrong state.
                LateLoadData();



                if (!m_bMultipleChoice)
                {
                    towaryGrid.Columns["Zaznacz"].Visible = false;
                }
                else
                {
                    towaryGrid.Columns["Zaznacz"].Visible = true;
                }
                
                if (m_bDomyslnieInstynkt)
                {
                    // Checking the box raises CheckedChanged, which runs Instynkt. With empty
                    // text, that clears the RowFilter.
                    chInstynkt.Checked = true;
                    txtFiltrInstynkt.Focus();
                    
                }
            }
            catch(Exception)
            {
                
            }
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void lnkSelectAll_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			foreach (DataGridViewRow dr in towaryGrid.Rows)
			{
				dr.Cells["Zaznacz"].Value = true;
			}
		}

		private void lnkDeselectAll_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			foreach (DataGridViewRow dr in towaryGrid.Rows)
			{
				dr.Cells["Zaznacz"].Value = false;
			}
		}

		private void cbCechaTw_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_bDataInitialized)
				RefreshGrid();
		}

		private void cbGrupaTw_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_bDataInitialized)
				RefreshGrid();
		}

		private void cbRodzaj_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_bDataInitialized)
				RefreshGrid();
		}

		private void WyborTowarowForm_KeyDown(object sender, KeyEventArgs e)
		{
			// Enter confirms only in single-choice mode with "any" disabled. KeyPreview lets the
			// form see the key before the focused control does.
			if (!m_bAllowDowolny && !m_bMultipleChoice && e.KeyCode == Keys.Return)
			{
				ProcessOK();
			}
		}

		private void towaryGrid_DoubleClick(object sender, EventArgs e)
		{
			if (!m_bAllowDowolny)
			{
				ProcessOK();
			}
		}

		private void lbRodzaj_DataChanged(object sender, EventArgs e)
		{
			if (_bDataInitialized)
			{
				RefreshGrid();
			}
		}

		private void lbGrupa_DataChanged(object sender, EventArgs e)
		{
			if (_bDataInitialized)
			{
				RefreshGrid();
			}
		}

		private void lbCecha_DataChanged(object sender, EventArgs e)
		{
			if (_bDataInitialized)
			{
				RefreshGrid();
			}
		}

		private void lbMagazyn_DataChanged(object sender, EventArgs e)
		{
			if (_bDataInitialized)
			{
				RefreshGrid();
			}
		}

		private void lbFlaga_DataChanged(object sender, EventArgs e)
		{
			if (_bDataInitialized)
			{
				RefreshGrid();
			}
		}

		private void cbStan_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_bDataInitialized)
			{
				RefreshGrid();
			}
		}

		private void cbStatus_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_bDataInitialized)
			{
				RefreshGrid();
			}
		}

		private void towaryGrid_SelectionChanged(object sender, EventArgs e)
		{
			OdswiezLabel();
		}

		private void towaryGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			if (_bDataInitialized)
			{
				// Column index 0 is Zaznacz, the first column the query selects. Only checkbox
				// edits update the counts.
				if (e.ColumnIndex == 0)
					OdswiezLabel();
			}
		}

		private void txtFiltrInstynkt_TextChanged(object sender, EventArgs e)
		{
			if (_bDataInitialized)
			{
				Instynkt();
			}
		}

		/// <summary>
		/// Runs the search only when the box is checked and the text has at least 3 characters;
		/// otherwise it clears the filter. The rows stay loaded in the DataTable, and only its
		/// DefaultView is narrowed.
		/// </summary>
		private void Instynkt()
		{
			try
			{
				if (chInstynkt.Checked && txtFiltrInstynkt.Text != "" && txtFiltrInstynkt.Text.Length >= 3)
				{
					// If the grid is empty, as after the "where 0 = 1" load, the full query runs
					// first. The text is non-empty at this point, so RefreshGrid uses the full
					// template.
					if (towaryGrid.Rows.Count == 0)
						RefreshGrid();

					SqlCommand cmd = new SqlCommand("spxTwEwid_Select", _sqlConn);
					cmd.CommandType = CommandType.StoredProcedure;
					cmd.Parameters.Add(new SqlParameter("search", txtFiltrInstynkt.Text));
					// The stored procedure receives the search text, a count of 20 and a magId of
					// 1.
					cmd.Parameters.Add(new SqlParameter("count", (object)20));
					cmd.Parameters.Add(new SqlParameter("magId", (object)1));

					DataTable dt = new DataTable();
					SqlDataAdapter da = new SqlDataAdapter(cmd);
					da.Fill(dt);

					// The list starts with 0 so it is never empty. Returned ids 5 and 9 give the
					// filter " tw_Id in (0,5,9) ".
					string strListaIdow = "(0";
					foreach (DataRow dr in dt.Rows)
					{
						strListaIdow += "," + dr["tw_Id"].ToString();
					}
					strListaIdow += ") ";

					((DataTable)towaryGrid.DataSource).DefaultView.RowFilter = " tw_Id in " + strListaIdow;
					OdswiezLabel();
				}
				else
				{
					((DataTable)towaryGrid.DataSource).DefaultView.RowFilter = "";
					OdswiezLabel();
				}
			}
			catch (Exception)
			{
			}
		}

		private void chInstynkt_CheckedChanged(object sender, EventArgs e)
		{
			if (_bDataInitialized)
			{
				Instynkt();
			}
		}

		private void WyborTowarowForm_Activated(object sender, EventArgs e)
		{
			if (m_bDomyslnieInstynkt)
			{
				txtFiltrInstynkt.Focus();
			}
		}

		private void button1_Click(object sender, EventArgs e)
		{
			// Reloads the grid with the current filters.
			RefreshGrid(true);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates the controls, sets their layout and wires the event handlers used above.
		/// KeyPreview is turned on here for the Enter handling.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WyborTowarowForm));
			this.towaryGrid = new Telvotia.Grid.BriralorGrid();
			this.btnClose = new System.Windows.Forms.Button();
			this.btnAktualizuj = new System.Windows.Forms.Button();
			this.lnkDeselectAll = new System.Windows.Forms.LinkLabel();
			this.lnkSelectAll = new System.Windows.Forms.LinkLabel();
			this.chDowolny = new Telvotia.Controls.BriralorCheckBox();
			this.lbGrupa = new Telvotia.Controls.BriralorLBMultibox();
			this.lbCecha = new Telvotia.Controls.BriralorLBMultibox();
			this.lbRodzaj = new Telvotia.Controls.BriralorLBMultibox();
			this.lbMagazyn = new Telvotia.Controls.BriralorLBMultibox();
			this.lbFlaga = new Telvotia.Controls.BriralorLBMultibox();
			this.briralorLabel1 = new Telvotia.Controls.BriralorLabel();
			this.cbStan = new Telvotia.Controls.BriralorCombobox();
			this.briralorLabel2 = new Telvotia.Controls.BriralorLabel();
			this.cbStatus = new Telvotia.Controls.BriralorCombobox();
			this.lblLiczbaZaznaczonych = new Telvotia.Controls.BriralorLabel();
			this.chInstynkt = new Telvotia.Controls.BriralorCheckBox();
			this.txtFiltrInstynkt = new Telvotia.Controls.BriralorTextBox();
			this.button1 = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.towaryGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// towaryGrid
			// 
			this.towaryGrid.AllowUserToAddRows = false;
			this.towaryGrid.AllowUserToDeleteRows = false;
			this.towaryGrid.AllowUserToOrderColumns = true;
			this.towaryGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.towaryGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.towaryGrid.Location = new System.Drawing.Point(12, 152);
			this.towaryGrid.Name = "towaryGrid";
			this.towaryGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.towaryGrid.Size = new System.Drawing.Size(774, 208);
			this.towaryGrid.TabIndex = 12;
			this.towaryGrid.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.towaryGrid_CellValueChanged);
			this.towaryGrid.SelectionChanged += new System.EventHandler(this.towaryGrid_SelectionChanged);
			this.towaryGrid.DoubleClick += new System.EventHandler(this.towaryGrid_DoubleClick);
			// 
			// btnClose
			// 
			this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClose.Location = new System.Drawing.Point(710, 384);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 32);
			this.btnClose.TabIndex = 17;
			this.btnClose.Text = "Anluluj";
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// btnAktualizuj
			// 
			this.btnAktualizuj.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnAktualizuj.Location = new System.Drawing.Point(628, 384);
			this.btnAktualizuj.Name = "btnAktualizuj";
			this.btnAktualizuj.Size = new System.Drawing.Size(76, 32);
			this.btnAktualizuj.TabIndex = 16;
			this.btnAktualizuj.Text = "OK";
			this.btnAktualizuj.UseVisualStyleBackColor = true;
			this.btnAktualizuj.Click += new System.EventHandler(this.btnAktualizuj_Click);
			// 
			// lnkDeselectAll
			// 
			this.lnkDeselectAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lnkDeselectAll.AutoSize = true;
			this.lnkDeselectAll.Location = new System.Drawing.Point(149, 363);
			this.lnkDeselectAll.Name = "lnkDeselectAll";
			this.lnkDeselectAll.Size = new System.Drawing.Size(97, 13);
			this.lnkDeselectAll.TabIndex = 14;
			this.lnkDeselectAll.TabStop = true;
			this.lnkDeselectAll.Text = "Odznacz wszystkie";
			this.lnkDeselectAll.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkDeselectAll_LinkClicked);
			// 
			// lnkSelectAll
			// 
			this.lnkSelectAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lnkSelectAll.AutoSize = true;
			this.lnkSelectAll.Location = new System.Drawing.Point(9, 363);
			this.lnkSelectAll.Name = "lnkSelectAll";
			this.lnkSelectAll.Size = new System.Drawing.Size(96, 13);
			this.lnkSelectAll.TabIndex = 13;
			this.lnkSelectAll.TabStop = true;
			this.lnkSelectAll.Text = "Zaznacz wszystkie";
			this.lnkSelectAll.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkSelectAll_LinkClicked);
			// 
			// chDowolny
			// 
			this.chDowolny.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.chDowolny.Location = new System.Drawing.Point(15, 393);
			this.chDowolny.Name = "chDowolny";
			this.chDowolny.Size = new System.Drawing.Size(98, 17);
			this.chDowolny.TabIndex = 15;
			this.chDowolny.Text = "Towar dowolny";
			this.chDowolny.UseVisualStyleBackColor = true;
			// 
			// lbGrupa
			// 
			this.lbGrupa.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lbGrupa.Location = new System.Drawing.Point(15, 46);
			this.lbGrupa.Name = "lbGrupa";
			this.lbGrupa.Size = new System.Drawing.Size(351, 30);
			this.lbGrupa.TabIndex = 2;
			this.lbGrupa.DataChanged += new System.EventHandler(this.lbGrupa_DataChanged);
			// 
			// lbCecha
			// 
			this.lbCecha.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lbCecha.Location = new System.Drawing.Point(15, 82);
			this.lbCecha.Name = "lbCecha";
			this.lbCecha.Size = new System.Drawing.Size(351, 30);
			this.lbCecha.TabIndex = 4;
			this.lbCecha.DataChanged += new System.EventHandler(this.lbCecha_DataChanged);
			// 
			// lbRodzaj
			// 
			this.lbRodzaj.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lbRodzaj.Location = new System.Drawing.Point(15, 10);
			this.lbRodzaj.Name = "lbRodzaj";
			this.lbRodzaj.Size = new System.Drawing.Size(351, 30);
			this.lbRodzaj.TabIndex = 0;
			this.lbRodzaj.DataChanged += new System.EventHandler(this.lbRodzaj_DataChanged);
			// 
			// lbMagazyn
			// 
			this.lbMagazyn.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lbMagazyn.Location = new System.Drawing.Point(372, 10);
			this.lbMagazyn.Name = "lbMagazyn";
			this.lbMagazyn.Size = new System.Drawing.Size(351, 30);
			this.lbMagazyn.TabIndex = 1;
			this.lbMagazyn.DataChanged += new System.EventHandler(this.lbMagazyn_DataChanged);
			// 
			// lbFlaga
			// 
			this.lbFlaga.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lbFlaga.Location = new System.Drawing.Point(372, 46);
			this.lbFlaga.Name = "lbFlaga";
			this.lbFlaga.Size = new System.Drawing.Size(351, 30);
			this.lbFlaga.TabIndex = 3;
			this.lbFlaga.DataChanged += new System.EventHandler(this.lbFlaga_DataChanged);
			// 
			// briralorLabel1
			// 
			this.briralorLabel1.AutoSize = true;
			this.briralorLabel1.Location = new System.Drawing.Point(372, 87);
			this.briralorLabel1.Name = "briralorLabel1";
			this.briralorLabel1.Size = new System.Drawing.Size(32, 13);
			this.briralorLabel1.TabIndex = 5;
			this.briralorLabel1.Text = "Stan:";
			// 
			// cbStan
			// 
			this.cbStan.DisplayMember = "Caption";
			this.cbStan.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbStan.FormattingEnabled = true;
			this.cbStan.Location = new System.Drawing.Point(410, 84);
			this.cbStan.Name = "cbStan";
			this.cbStan.Size = new System.Drawing.Size(144, 21);
			this.cbStan.TabIndex = 6;
			this.cbStan.SelectedIndexChanged += new System.EventHandler(this.cbStan_SelectedIndexChanged);
			// 
			// briralorLabel2
			// 
			this.briralorLabel2.AutoSize = true;
			this.briralorLabel2.Location = new System.Drawing.Point(574, 87);
			this.briralorLabel2.Name = "briralorLabel2";
			this.briralorLabel2.Size = new System.Drawing.Size(40, 13);
			this.briralorLabel2.TabIndex = 7;
			this.briralorLabel2.Text = "Status:";
			// 
			// cbStatus
			// 
			this.cbStatus.DisplayMember = "Caption";
			this.cbStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbStatus.FormattingEnabled = true;
			this.cbStatus.Location = new System.Drawing.Point(620, 84);
			this.cbStatus.Name = "cbStatus";
			this.cbStatus.Size = new System.Drawing.Size(144, 21);
			this.cbStatus.TabIndex = 8;
			this.cbStatus.SelectedIndexChanged += new System.EventHandler(this.cbStatus_SelectedIndexChanged);
			// 
			// lblLiczbaZaznaczonych
			// 
			this.lblLiczbaZaznaczonych.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblLiczbaZaznaczonych.AutoSize = true;
			this.lblLiczbaZaznaczonych.Location = new System.Drawing.Point(707, 106);
			this.lblLiczbaZaznaczonych.Name = "lblLiczbaZaznaczonych";
			this.lblLiczbaZaznaczonych.Size = new System.Drawing.Size(13, 13);
			this.lblLiczbaZaznaczonych.TabIndex = 11;
			this.lblLiczbaZaznaczonych.Text = "0";
			// 
			// chInstynkt
			// 
			this.chInstynkt.Location = new System.Drawing.Point(15, 122);
			this.chInstynkt.Name = "chInstynkt";
			this.chInstynkt.Size = new System.Drawing.Size(130, 24);
			this.chInstynkt.TabIndex = 9;
			this.chInstynkt.Text = "Filtruj wg \"insTynktu\":";
			this.chInstynkt.UseVisualStyleBackColor = true;
			this.chInstynkt.CheckedChanged += new System.EventHandler(this.chInstynkt_CheckedChanged);
			// 
			// txtFiltrInstynkt
			// 
			this.txtFiltrInstynkt.Location = new System.Drawing.Point(152, 124);
			this.txtFiltrInstynkt.Name = "txtFiltrInstynkt";
			this.txtFiltrInstynkt.Size = new System.Drawing.Size(359, 20);
			this.txtFiltrInstynkt.TabIndex = 10;
			this.txtFiltrInstynkt.TextChanged += new System.EventHandler(this.txtFiltrInstynkt_TextChanged);
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(599, 123);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(75, 23);
			this.button1.TabIndex = 18;
			this.button1.Text = "Odśwież";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// WyborTowarowForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(792, 428);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.txtFiltrInstynkt);
			this.Controls.Add(this.chInstynkt);
			this.Controls.Add(this.lblLiczbaZaznaczonych);
			this.Controls.Add(this.cbStatus);
			this.Controls.Add(this.briralorLabel2);
			this.Controls.Add(this.cbStan);
			this.Controls.Add(this.briralorLabel1);
			this.Controls.Add(this.lbFlaga);
			this.Controls.Add(this.lbMagazyn);
			this.Controls.Add(this.lbRodzaj);
			this.Controls.Add(this.lbCecha);
			this.Controls.Add(this.lbGrupa);
			this.Controls.Add(this.chDowolny);
			this.Controls.Add(this.lnkDeselectAll);
			this.Controls.Add(this.lnkSelectAll);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnAktualizuj);
			this.Controls.Add(this.towaryGrid);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.Name = "WyborTowarowForm";
			this.Text = "Wybierz towary";
			this.Activated += new System.EventHandler(this.WyborTowarowForm_Activated);
			this.Load += new System.EventHandler(this.WyborTowarowForm_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.WyborTowarowForm_KeyDown);
			((System.ComponentModel.ISupportInitialize)(this.towaryGrid)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
