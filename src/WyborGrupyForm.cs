/*
 * Shows the groups from sl_GrupaKh in a grid and lets the user pick one group or, when
 * m_bMultipleChoice is set, tick several. The constructor configures the grid, the Load handler
 * fills it and adapts it to the chosen mode, and the OK handler copies the choice into public
 * fields before closing with DialogResult.OK. A caller sets m_bMultipleChoice before showing the
 * form, then reads m_nIdGrupy in single mode or m_WybraneIdy and m_strListaIdow in multiple mode;
 * the fields of the other mode are left untouched.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Telvotia.DBUtils;
using Telvotia.Forms;

namespace Telvotia
{
    /// <summary>
    /// Pozawala wybrac jedna lub kilka grup
    /// </summary>
    public partial class WyborGrupyForm : BriralorForm
    {
        /// <summary>
        /// Pozwala wybrac jedna lub kilka grup
        /// </summary>
        public WyborGrupyForm()
        {
            _strFormName = "WyborGrupyForm";
            InitializeComponent();

            grupyGrid.m_bEnableCopy = true;
            grupyGrid.m_bEnableRefresh = true;
            grupyGrid.m_bEnableParametry = true;
            grupyGrid.m_bEnableFilter = true;
            grupyGrid.m_bEnableSearch = true;
            grupyGrid.m_bEnableMenu = true;

            // grk_Id is the grid's id column; the same name is hidden in RefreshGrid and read back
            // in the OK handler.
            grupyGrid.m_strColId = "grk_Id";

            grupyGrid.setKeyName("grupyGrid");

            // The key passed here matches the one given to setKeyName, so both calls refer to the
            // grid by the same name.
            AddToGridsHashtable(grupyGrid, "grupyGrid");

            grupyGrid.Initialize();
        }
        /// <summary>
        /// Id grupy wybranej
        /// </summary>
        public int m_nIdGrupy;

        void RefreshGrid()
        {
            // The constant bit column Wybierz gives every row an unticked checkbox, so the list
            // always starts with nothing chosen.
            string sql = "SELECT convert(bit,0) As Wybierz,grk_Id,grk_Nazwa As Grupa from sl_GrupaKh ";
            DataTable dt = Sql.TableFromQuery(sql,_sqlConn);
            grupyGrid.DataSource = dt;

            grupyGrid.Columns["grk_Id"].Visible = false;
        }

        private void btnAktualizuj_Click(object sender, EventArgs e)
        {
            // Single mode takes the highlighted row, multiple mode the ticked checkboxes;
            // MultiSelect follows the same flag.
            if (!m_bMultipleChoice)
            {
                if (grupyGrid.SelectedRows.Count == 0)
                {
                    Utlis.ShowInfo("Nie wybrano żadnej grupy");
                    return;
                }             
                // Only reached with at least one selected row, so GetSelectedValue has a row to
                // read.
                m_nIdGrupy = (Int32)grupyGrid.GetSelectedValue("grk_Id");
            }
            else
            {
                int nIle = 0;
                // Builds a bracketed list closed by -1: ticked ids 3 and 7 give "(3,7,-1)", and no
                // ticks give "(-1)", so the text never holds an empty list.
                string ListaIdow = "(";

                foreach (DataGridViewRow row in grupyGrid.Rows)
                {
                    if (row.Cells["Wybierz"].Value != null)
                    {
                        if ((bool)row.Cells["Wybierz"].Value == true)
                        {
                            ListaIdow += row.Cells["grk_Id"].Value.ToString() + ",";
                            nIle++;
                        }
                    }
                }
                ListaIdow += "-1)";

                // Tablica wibranych id
                m_WybraneIdy = new int[nIle];

                // The first pass only counts ticks to size the array; this pass fills it in grid
                // row order, and both passes use the same null and true checks so the count
                // matches the entries.
                int i = 0;
                foreach (DataGridViewRow row in grupyGrid.Rows)
                {
                    if (row.Cells["Wybierz"].Value != null)
                    {
                        if ((bool)row.Cells["Wybierz"].Value == true)
                        {
                            m_WybraneIdy[i] = (int)row.Cells["grk_Id"].Value;
                            i++;
                        }
                    }

                }
                m_strListaIdow = ListaIdow;
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        private void FillCombos()
        {

        }

        private void WyborGrupyForm_Load(object sender, EventArgs e)
        {
            
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Cancel leaves every result field as it was.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Kolekcja strign ze zaznaczonych id rozdzielona ","-ami
        /// </summary>
        public string m_strListaIdow;
        /// <summary>
        /// Zwraca liste ids wybranych grup
        /// </summary>
        public int[] m_WybraneIdy;
        public bool m_bMultipleChoice;

        private void lnkSelectAll_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // These links are hidden in single mode, so ticking all rows only happens when several
            // groups may be chosen.
            foreach (DataGridViewRow row in grupyGrid.Rows)
            {
                row.Cells["Wybierz"].Value = true;
            }
        }

        private void lnkDeselectAll_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            foreach (DataGridViewRow row in grupyGrid.Rows)
            {
                row.Cells["Wybierz"].Value = false;
            }
        }

        private void WyborGrupyForm_Load_1(object sender, EventArgs e)
        {
            // LoadData runs before RefreshGrid, which queries through _sqlConn.
            LoadData();

            RefreshGrid();

            // m_bMultipleChoice is read here, so it has to be set before the form is shown.
            grupyGrid.MultiSelect = m_bMultipleChoice;
            if (!m_bMultipleChoice)
            {
                lnkDeselectAll.Visible = false;
                lnkSelectAll.Visible = false;

                grupyGrid.Columns["Wybierz"].Visible = false;
            
            }
        }
    }
}
