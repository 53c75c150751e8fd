/*
 * Shows the groups from sl_GrupaTw in a grid and lets the user pick one group or, when
 * m_bMultipleChoice is set, tick several. The constructor configures the grid under its own key,
 * the Load handler fills it and adapts it to the chosen mode, and the OK handler copies the choice
 * into public fields before closing with DialogResult.OK. A caller sets m_bMultipleChoice before
 * showing the form, then reads m_nIdGrupy in single mode or m_WybraneIdy and m_strListaIdow in
 * multiple mode; the fields of the other mode are left untouched.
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
    public partial class WyborGrupyTwForm : BriralorForm
    {
        /// <summary>
        /// Pozwala wybrac jedna lub kilka grup
        /// </summary>
        public WyborGrupyTwForm()
        {
            _strFormName = "WyborGrupyTwForm";
            InitializeComponent();

            grupyGrid.m_bEnableCopy = true;
            grupyGrid.m_bEnableRefresh = true;
            grupyGrid.m_bEnableParametry = true;
            grupyGrid.m_bEnableFilter = true;
            grupyGrid.m_bEnableSearch = true;
            grupyGrid.m_bEnableMenu = true;

            // grt_Id is the grid's id column; the same name is hidden in RefreshGrid and read back
            // in the OK handler.
            grupyGrid.m_strColId = "grt_Id";

            grupyGrid.setKeyName("grupyTwGrid");

            // Registers the grid under grupyTwGrid, the same key given to setKeyName just above.
            AddToGridsHashtable(grupyGrid, "grupyTwGrid");

            grupyGrid.Initialize();
        }
        /// <summary>
        /// Id grupy wybranej
        /// </summary>
        public int m_nIdGrupy;

        void RefreshGrid()
        {
            // Wybierz is a constant bit column, so each row starts with an unticked checkbox and
            // nothing is chosen at first.
            string sql = "SELECT convert(bit,0) As Wybierz,grt_Id,grt_Nazwa As Grupa from sl_GrupaTw ";
            
            DataTable dt = Sql.TableFromQuery(sql,_sqlConn);
            grupyGrid.DataSource = dt;

            grupyGrid.Columns["grt_Id"].Visible = false;
        }

        private void btnAktualizuj_Click(object sender, EventArgs e)
        {
            // Single mode reads the highlighted row, multiple mode the ticked checkboxes, matching
            // how MultiSelect is set on Load.
            if (!m_bMultipleChoice)
            {
                if (grupyGrid.SelectedRows.Count == 0)
                {
                    Utlis.ShowInfo("Nie wybrano żadnej grupy");
                    return;
                }             
                // Only reached when a row is selected, so GetSelectedValue has a row to read.
                m_nIdGrupy = (Int32)grupyGrid.GetSelectedValue("grt_Id");
            }
            else
            {
                int nIle = 0;
                // The list is wrapped in brackets and closed by -1: ticked ids 2 and 9 give
                // "(2,9,-1)", and no ticks give "(-1)", so it never holds an empty list.
                string ListaIdow = "(";

                foreach (DataGridViewRow row in grupyGrid.Rows)
                {
                    if (row.Cells["Wybierz"].Value != null)
                    {
                        if ((bool)row.Cells["Wybierz"].Value == true)
                        {
                            ListaIdow += row.Cells["grt_Id"].Value.ToString() + ",";
                            nIle++;
                        }
                    }
                }
                ListaIdow += "-1)";

                // Tablica wibranych id
                m_WybraneIdy = new int[nIle];

                // The array was sized by the count from the first pass; this pass fills it in grid
                // row order with the same null and true checks, so every slot is written.
                int i = 0;
                foreach (DataGridViewRow row in grupyGrid.Rows)
                {
                    if (row.Cells["Wybierz"].Value != null)
                    {
                        if ((bool)row.Cells["Wybierz"].Value == true)
                        {
                            m_WybraneIdy[i] = (int)row.Cells["grt_Id"].Value;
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

        private void WyborGrupyTwForm_Load(object sender, EventArgs e)
        {
            
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Cancelling keeps every result field unchanged.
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
            foreach (DataGridViewRow row in grupyGrid.Rows)
            {
                row.Cells["Wybierz"].Value = true;
            }
        }

        private void lnkDeselectAll_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Unticks every row; like its partner link it is hidden unless several groups may be
            // chosen.
            foreach (DataGridViewRow row in grupyGrid.Rows)
            {
                row.Cells["Wybierz"].Value = false;
            }
        }

        private void WyborGrupyTwForm_Load_2(object sender, EventArgs e)
        {
            // LoadData is called before RefreshGrid, which queries through _sqlConn.
            LoadData();

            RefreshGrid();

            // Because m_bMultipleChoice is read here, a caller has to set it before the form is
            // shown.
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
