/*
 * Fills the checkbox dialog of the base BriralorLBMultibox with a fixed list of document types
 * instead of running SQL. Each entry pairs a caption with a numeric code held as a string, and
 * "-1" is the catch-all entry that is preselected.
 */
using System.Windows.Forms;
using System.Data.SqlClient;
using Telvotia.Tools;
using Telvotia.Dialogs;
using System.Windows.Forms.VisualStyles;
using Telvotia.Reports;

namespace Telvotia.Controls
{
    public partial class TypDokPrzLBMultibox : BriralorLBMultibox
    {
        public TypDokPrzLBMultibox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The dialog is created only if the base class has none yet. The entries are then added to
        /// whichever dialog is there.
        /// </summary>
        protected override void FillWithPreparedSql(SqlConnection conn)
        {
            if (m_ChbForm == null)
                m_ChbForm = new Forms.BriralorCheckBoxForm("Typ dokumentu przyjęcia", "Typ dokumentu przyjęcia");
                
            m_ChbForm.AddItem("(dowolny dokument przyjęcia)","-1");
            m_ChbForm.AddItem("Przyjęcie zewnętrzne","655360");
            m_ChbForm.AddItem("Przyjęcie zewnętrzne automatyczne","655361");
            m_ChbForm.AddItem("Przyjęcie zewnętrzne z VAT","655362");
            m_ChbForm.AddItem("Zwrot z przyjęia magazynowego","2293760");
            m_ChbForm.AddItem("Przesunięcie międzymagazynowe","589824");
            m_ChbForm.AddItem("Przychód wewnętrzny","786432");            
            // Passes -1, the code of the catch-all first entry.
            m_ChbForm.SetCurrentVal(-1);
        }
    }
}
