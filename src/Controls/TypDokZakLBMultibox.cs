/*
 * Fills the base BriralorLBMultibox's checkbox dialog with a fixed list of document types instead
 * of running SQL. Each entry is a caption with a numeric code held as a string, and "-1" is the
 * preselected catch-all entry.
 */
using System.Windows.Forms;
using System.Data.SqlClient;
using Telvotia.Tools;
using Telvotia.Dialogs;
using System.Windows.Forms.VisualStyles;
using Telvotia.Reports;

namespace Telvotia.Controls
{
    public partial class TypDokZakLBMultibox : BriralorLBMultibox
    {
        public TypDokZakLBMultibox()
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
                m_ChbForm = new Forms.BriralorCheckBoxForm("Typ dokumentu zakupu", "Typ dokumentu zakupu");

            m_ChbForm.AddItem("(dowolny dokument zakupu)", "-1");
            m_ChbForm.AddItem("Faktura zakupu","65536");
            m_ChbForm.AddItem("Faktura zakupu zbiorcza", "65538");
            m_ChbForm.AddItem("Rachunek zakupu", "196608");
            m_ChbForm.AddItem("Faktura zakupu RR", "65537");
            m_ChbForm.AddItem("Korekta faktury VAT zakupu", "327680");
            m_ChbForm.AddItem("Faktura Korekta faktury VAT zakupu do nieistniejącego", "327681");
            // Passes -1, the code of the first, catch-all entry.
            m_ChbForm.SetCurrentVal(-1);
        }
    }
}
