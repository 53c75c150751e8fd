/*
 * Borderless suggestion popup for a parent search control. Przelicz takes the parent's SQL
 * template and replaces #WARUNEK# with the escaped search text and #TOP# with a row limit. It
 * binds the result to the grid, hides the id column and sizes the form to the number of rows,
 * hiding the form when nothing matched. A click or Enter copies the chosen row's name and id back
 * to the parent, fires its change notification and hides the form. Before Przelicz, callers must
 * set m_Parent, _sqlConnn, m_strTekst and m_nLiczbaPozycji.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using Telvotia.DBUtils;
using Telvotia.Controls;

namespace Telvotia
{
    public partial class WynikiInstynktuUniwersalnySQL : Form
    {
        public string m_strTekst;
        public string m_strSql;
        public int m_nLiczbaPozycji;
      
        public SqlConnection _sqlConnn;
        public BriralorInstynktUniwersalnyCtrl m_Parent;

       public  WynikiInstynktuUniwersalnySQL()
        {
          InitializeComponent();
        }

       /// <summary>
       /// The popup is shown without taking focus, so typing continues in the parent control.
       /// </summary>
       protected override bool ShowWithoutActivation
       {
           get { return true; }
       }

       /// <summary>
       /// On an empty grid, Rows[0] throws; the exception is swallowed and nothing is selected.
       /// </summary>
       public void SelectFirstRow()
       {
           try
           {
               briralorGrid1.Rows[0].Selected = true;
           }
           catch (Exception) { }
           
       }

      /// <summary>
      /// Any failure, including a null table from a failed query, is swallowed here and the
      /// remaining steps are skipped.
      /// </summary>
      public void Przelicz()
        {
           try{
               DataTable dt = WynikiWyszukiwania();
               briralorGrid1.DataSource = dt;
               briralorGrid1.Columns[m_Parent.m_strPoleId].Visible = false;
               briralorGrid1.Columns[m_Parent.m_strPoleOpis].Width = this.briralorGrid1.Width;
               briralorGrid1.ClearSelection();

               // The height follows the row count: 5 rows give 5 * 22 + 50 = 160 pixels.
               this.Height = briralorGrid1.Rows.Count * 22 + 50;
               m_Parent.Focus();

               if (dt.Rows.Count == 0)
               {
                   Hide();
               }
           }
           catch (Exception) { }
        }

        private DataTable WynikiWyszukiwania()
        {
            try
            {
                // Single quotes are doubled so the text fits inside an SQL string literal: a'b
                // becomes a''b. A null text stays null, and String.Replace with a null value
                // removes #WARUNEK# entirely.
                string strTekst = m_strTekst == null ? null : m_strTekst.Replace("'", "''");
                string strSql = m_Parent.m_strSql.Replace("#WARUNEK#", strTekst);
                // With m_nLiczbaPozycji = 10, #TOP# becomes " TOP 10".
                strSql = strSql.Replace("#TOP#", " TOP " + m_nLiczbaPozycji.ToString());
                return Sql.TableFromQuery(strSql, _sqlConnn);
            }
            catch (Exception)
            { return null; }

        }

        private void WynikiInstynktuFrm_Load(object sender, EventArgs e)
        {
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
                    // The id cell is unboxed to int, so the id column must be an int; a wrong type
                    // or no selection throws, and the popup then stays open.
                    m_Parent.SetCurrentVal(briralorGrid1.GetSelectedValue(m_Parent.m_strPoleNazwa).ToString());
                    m_Parent.m_nIdObiektu = (int)briralorGrid1.GetSelectedValue(m_Parent.m_strPoleId);
                    m_Parent.TriggerDataChanged();
                    Hide();
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Does the same as Enter in the key handler, so a click and a key press give the same
        /// result.
        /// </summary>
        private void briralorGrid1_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                m_Parent.SetCurrentVal(briralorGrid1.GetSelectedValue(m_Parent.m_strPoleNazwa).ToString());
                m_Parent.m_nIdObiektu = (int)briralorGrid1.GetSelectedValue(m_Parent.m_strPoleId);
                m_Parent.TriggerDataChanged();
                Hide();
            }
            catch (Exception) { }
        }
    }
}
