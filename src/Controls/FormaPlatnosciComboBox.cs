/*
 * Fills a combo box with payment forms from sl_FormaPlatnosci, each name prefixed by a label
 * chosen from fp_Typ, plus two fixed entries with negative ids.
 */
using System.Linq;

namespace Telvotia.Controls
{
    public class FormaPlatnosciComboBox : BriralorDBComboBox
    {
        public void FillBezDowolnego()
        {
            // Ordering by fp_Typ puts the fixed entries (-2, then -1) ahead of table rows with a
            // non-negative fp_Typ.
            FillWithQueryEx(
                "select \r\n" +
                "fp_Id, case when fp_Typ = 0 then 'Płatność odroczona - '\r\n" +
                "when fp_Typ in (1,2) then 'Płatność kartą - '\r\n" +
                "when fp_Typ = 3  then 'Kredyt ratalny - ' else '' END + fp_Nazwa As Forma,fp_Typ\r\n" +
                " from sl_FormaPlatnosci \r\n" +
                " union all\r\n" +
                " select -1 As fp_Id, 'Gotówka' As Forma, -1 as fp_Typ\r\n" +
                " union all\r\n" +
                " select -2 As fp_Id, 'Zapłacono przelewem' As Forma, -2 As fp_Typ\r\n" +
                " order by fp_Typ",
                "fp_Id", "Forma", "", "",
                            "fp_Typ"
                            );

        }
    }
}
