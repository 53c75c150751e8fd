/*
 * Fills a checkbox picker with a fixed list of document-type labels, each paired with a numeric
 * code passed as a string, instead of reading them from the database. The connection the base
 * class hands to FillWithPreparedSql is not used. The picker form is created on first use and kept
 * in the inherited m_ChbForm field. After the items are added, the entry with value -1 is
 * selected.
 */
using Telvotia.Forms;
using System.Data.SqlClient;

namespace Telvotia.Controls
{
    public partial class TypDok_Wszystkie_LBMultibox : BriralorLBMultibox
    {
        /// <summary>
        /// InitializeComponent only sets the inherited label's text and size and the control's
        /// scaling, so it must run before the base class lays out the label.
        /// </summary>
        public TypDok_Wszystkie_LBMultibox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Overrides the base class's fill step; the list is hard-coded, so conn can be null or
        /// closed without effect here.
        /// </summary>
        protected override void FillWithPreparedSql(SqlConnection conn)
        {
            // The picker is built only when the field is still null, so a form already set on this
            // control is kept and reused.
            if (m_ChbForm == null)
            {
                m_ChbForm = new BriralorCheckBoxForm("Typ dokumentu", "Typ dokumentu");
            }

            // This -1 entry is the one selected at the end, so it is the starting choice; its
            // value does not collide with any of the codes below.
            m_ChbForm.AddItem("(dowolny)","-1");
            m_ChbForm.AddItem("Faktura sprzedaży", "131072");
            m_ChbForm.AddItem("Faktura detaliczna", "131073");
            m_ChbForm.AddItem("Faktura zaliczkowa", "131075");
            m_ChbForm.AddItem("Faktura zaliczkowa (do zam.zal.)", "131076");
            m_ChbForm.AddItem("Faktura zaliczkowa końcowa", "131077");
            m_ChbForm.AddItem("Faktura zbiorcza", "131074");
            m_ChbForm.AddItem("Faktura VAT marża", "4063232");
            m_ChbForm.AddItem("Rachunek sprzedaży", "262144");
            m_ChbForm.AddItem("Korekta faktury sprzedaży", "393216");
            m_ChbForm.AddItem("Korekta faktury do nieistniejącego", "393217");
            m_ChbForm.AddItem("Paragon", "1376256");
            m_ChbForm.AddItem("Paragon imienny", "1376258");
            m_ChbForm.AddItem("Paragon fiskalny", "1376257");
            m_ChbForm.AddItem("Paragon odebrany z kasy", "1376259");
            m_ChbForm.AddItem("Zwrot ze sprzadaży detalicznej", "917504");
            m_ChbForm.AddItem("Zwrot do nieistniejącego", "917505");
            m_ChbForm.AddItem("Przyjęcie zewnętrzne", "655360");
            m_ChbForm.AddItem("Przyjęcie zewnętrzne automatyczne", "655361");
            m_ChbForm.AddItem("Przyjęcie zewnętrzne z VAT", "655362");
            m_ChbForm.AddItem("Zwrot z przyjęia magazynowego", "2293760");
            m_ChbForm.AddItem("Przesunięcie międzymagazynowe", "589824");
            m_ChbForm.AddItem("Przychód wewnętrzny", "786432");
            m_ChbForm.AddItem("Wydanie zewnętrzne", "720896");
            m_ChbForm.AddItem("Wydanie zewnętrzne automatyczne", "720897");
            m_ChbForm.AddItem("Wydanie zewnętrzne z VAT", "720898");
            m_ChbForm.AddItem("Zwrot z wydania zewnętrznego", "2359296");
            m_ChbForm.AddItem("Rozchód wewnętrzny", "851968");
            m_ChbForm.AddItem("Faktura zakupu", "65536");
            m_ChbForm.AddItem("Faktura zakupu zbiorcza", "65538");
            m_ChbForm.AddItem("Rachunek zakupu", "196608");
            m_ChbForm.AddItem("Faktura zakupu RR", "65537");
            m_ChbForm.AddItem("Korekta faktury VAT zakupu", "327680");
            m_ChbForm.AddItem("Faktura Korekta faktury VAT zakupu do nieistniejącego", "327681");
            m_ChbForm.AddItem("Zamówienie od klienta", "1048576");
            m_ChbForm.AddItem("Zamówienie od klienta zaliczkowe", "1048577");
            m_ChbForm.AddItem("Zamówienie do dostawcy", "983040");


            // Runs after every AddItem call so that the -1 item exists when it is selected.
            m_ChbForm.SetCurrentVal(-1);
        }
    }
}
