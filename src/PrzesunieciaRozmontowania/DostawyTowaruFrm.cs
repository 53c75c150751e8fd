/*
 * A dialog that lists the still-open stock deliveries of one item in the given warehouses, leaving
 * out the main warehouse, and lets the user type how much of each delivery to move. The caller
 * sets the public fields before showing it. On Load the item name and needed quantity go into the
 * labels and the grid is filled from the query. OK copies the rows with a positive quantity into
 * m_tblDostawyDoPrzesuniecia and returns DialogResult.OK; Anuluj returns Cancel.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Telvotia;
using Telvotia.DBUtils;
using Telvotia.Forms;

namespace PrzesunieciaRozmontowania
{
     public partial class DostawyTowaruFrm : BriralorForm
    {
         /// <summary>
         /// This text is pasted straight after IN in the query, so it must already be a list in
         /// parentheses, such as "(1,2,5)".
         /// </summary>
         public string m_strListaMagazynow;
         public int m_nIdTowaru;
         /// <summary>
         /// Deliveries in this warehouse are excluded even when it appears in m_strListaMagazynow.
         /// </summary>
         public int m_nIdGlowny;
         public string m_strNazwaTowaru;
        public decimal m_cyIloscPotrzebna;
         /// <summary>
         /// After OK: mr_Id, mag_Id and the typed quantity of each listed delivery with a quantity
         /// to move above 0; empty otherwise.
         /// </summary>
         public DataTable m_tblDostawyDoPrzesuniecia = new DataTable();
        public DostawyTowaruFrm()
        {
            _strFormName = "DostawyTowarFrm";
            InitializeComponent();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            // Zapisz runs before the dialog result is set, so the table is filled before the
            // caller reads it.
            Zapisz();
            DialogResult = DialogResult.OK;

            Close();
        }
        private void Zapisz()
        {
            // EndEdit commits a value that is still being typed in a cell; without it the last
            // edited quantity would be read as its old value.
            briralorGrid1.EndEdit();
            m_tblDostawyDoPrzesuniecia.Columns.Add("mr_Id", typeof(int));
            m_tblDostawyDoPrzesuniecia.Columns.Add("mag_Id", typeof(int));
            m_tblDostawyDoPrzesuniecia.Columns.Add("Ilość do przesunięcia", typeof(decimal));
            // Only rows whose typed quantity is above 0 are copied. A row with 2.5 is kept, and
            // rows with 0 or a negative number are dropped.
            foreach (DataGridViewRow wiersz in briralorGrid1.Rows)
                if (Convert.ToDecimal(wiersz.Cells["Ilość do przesunięcia"].Value) > 0)
                    m_tblDostawyDoPrzesuniecia.Rows.Add(wiersz.Cells["mr_Id"].Value, wiersz.Cells["mag_Id"].Value, wiersz.Cells["Ilość do przesunięcia"].Value);
        }

         private void RefreshGrid()
        {
             // For each original receipt series, the query adds up the quantity of every movement
             // and subtracts what later movements linked through mr_DoId have already taken,
             // counting only movements dated up to now. The comparison with B drops movements that
             // are fully used, and the TOP 1 subquery keeps only the latest valuation position of
             // each series. The result is grouped per receipt and warehouse, and the oldest
             // receipt comes first.
             string strQuery =  "select \r\n"+
                        "MRORYG.mr_Data As [Data przyjęcia],\r\n"+
                        "MRORYG.mr_Id,\r\n" +
                        "mag_Symbol As [Magazyn],\r\n" +
                        "mag_Id,\r\n"+

                        "sum(A.mr_ilosc-isnull(R.mr_ilosc,0))  as [Stan],  \r\n"+        
        
                        "P.ob_Opis As [Opis dostawy],\r\n"+

                  
                       "0.0 As [Ilość do przesunięcia]\r\n"+

                        "from \tdok_magruch A  \r\n"+
                        "left join sl_Magazyn on A.mr_MagId = mag_Id\r\n"+
                        "inner join tw__towar T on A.mr_TowId = T.tw_Id  \r\n"+
                        "inner join dok_magwart W on A.mr_SeriaId = W.mw_SeriaId  \r\n"+
                        "left join (" +
                            "(select isnull( sum( C.mr_ilosc ), 0 ) mr_ilosc, C.mr_doId from dok_magruch C where C.mr_data<=GetDate() group by C.mr_doId)" +
                        ") R \r\n"+
                        "on R.mr_DoId = A.mr_id  \r\n"+
                        "inner join dok_MagRuch MRORYG ON MRORYG.mr_Id = A.mr_SeriaId and MRORYG.mr_Id = MRORYG.mr_SeriaId\r\n"+
                        "left join dok_pozycja P on MRORYG.mr_PozId = P.ob_Id  \r\n" +
                        "where \tW.mw_pozid in (SELECT TOP 1 T.mw_pozid  " +
	                        "FROM dok_magwart T  " +
	                        "WHERE \r\n"+
                            "T.mw_SeriaId = W.mw_seriaid and T.mw_data<=GetDate() \r\n"+
                            "ORDER BY mw_data DESC, mw_pozid DESC) and "+
                        " A.mr_magid IS NOT NULL \r\n"+
                        "AND (A.mr_magid  IN  "+ m_strListaMagazynow+
                        " AND (A.mr_magid is not null) AND (A.mr_magid <> "+m_nIdGlowny.ToString()+") )\r\n"+
                        "and A.mr_data<= GetDate() and  \r\n"+
                        "A.mr_ilosc > (select isnull( sum( B.mr_ilosc ), 0 )  \r\n"+
                        "from dok_magruch B where B.mr_DoId = A.mr_id and B.mr_data<= GetDate() )\r\n"+
                        "AND tw_Id ="+m_nIdTowaru+" " +

                        "group by t.tw_id, \r\n"+
                        "t.tw_symbol, t.tw_nazwa, t.tw_JednMiary, P.ob_NumerSeryjny ,P.ob_Termin,ob_Opis,MRORYG.mr_Id,mag_Symbol,MRORYG.mr_Data,mag_Id\r\n"+
                        "order by MRORYG.mr_Data " ;
                 
             
                 
                 

        
             DataTable tData =  Sql.TableFromQuery(strQuery, _sqlConn);
             // The grid columns take the query aliases. The editable column "Ilość do
             // przesunięcia" starts at 0.0 on every row.
             briralorGrid1.DataSource = tData;
            briralorGrid1.SetAllCurrencyColumn();
            // mr_Id and mag_Id stay in the data because Zapisz reads them from the cells; they are
            // only hidden from view.
            briralorGrid1.Columns["mr_Id"].Visible = false;
            briralorGrid1.Columns["mag_Id"].Visible = false;

        }
         private void button1_Click(object sender, EventArgs e)
         {
             // After Cancel, m_tblDostawyDoPrzesuniecia has no columns and no rows.
             DialogResult = DialogResult.Cancel;
             Close();
         }

         private void DostawyTowaruFrm_Load(object sender, EventArgs e)
         {
             lblTowar.Text = m_strNazwaTowaru;
             // The needed quantity is shown with decimal.ToString, so it follows the current
             // culture's number format.
             lblIlosc.Text = m_cyIloscPotrzebna.ToString();
             RefreshGrid();
         }
    }
}
