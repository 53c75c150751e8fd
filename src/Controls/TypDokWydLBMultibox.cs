/*
 * Fills the base BriralorLBMultibox's checkbox dialog with a fixed list of document types instead
 * of querying. Each entry pairs a caption with a numeric code held as a string, and "-1" is the
 * catch-all entry that is preselected.
 */
using System.Windows.Forms;
using System.Data.SqlClient;
using Telvotia.Tools;
using Telvotia.Dialogs;
using System.Windows.Forms.VisualStyles;
using Telvotia.Reports;

namespace Telvotia.Controls
{
    public partial class TypDokWydLBMultibox : BriralorLBMultibox
    {
        public TypDokWydLBMultibox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A dialog is created only when the base class has none. The fixed entries are then added
        /// to it.
        /// </summary>
        protected override void FillWithPreparedSql(SqlConnection conn)
        {
            if (m_ChbForm == null)
                m_ChbForm = new Forms.BriralorCheckBoxForm("Typ dokumentu wydania", "Typ dokumentu wydania");

            m_ChbForm.AddItem("(dowolny dokument wydania)", "-1");
            m_ChbForm.AddItem("Wydanie zewnętrzne", "720896");
            m_ChbForm.AddItem("Wydanie zewnętrzne automatyczne", "720897");
            m_ChbForm.AddItem("Wydanie zewnętrzne z VAT", "720898");
            m_ChbForm.AddItem("Zwrot z wydania zewnętrznego", "2359296");
            m_ChbForm.AddItem("Przesunięcie międzymagazynowe", "589824");
            m_ChbForm.AddItem("Rozchód wewnętrzny", "851968");
            // Passes -1, the code of the first, catch-all entry.
            m_ChbForm.SetCurrentVal(-1);
        }


    }
}
