/*
 * Fills a combo box with amount-field choices. It adds up to eight names from the first
 * tw_Parametr row, then pw_Pole entries whose pwp_TypObiektu is -14 and pwp_Typ is 3 or 4. A
 * "(brak)" fallback is added if nothing was found, and the first item is selected.
 */
using System.Linq;
using System.Data;

namespace Telvotia.Controls
{
    public class PoleKwotoweTwComboBox : BriralorDBComboBox
    {
        public override void Fill()
        {
            Items.Clear();

            var atrybuty = DBUtils.Sql.TableFromQuery("SELECT twp_Nazwa1,twp_Nazwa2,twp_Nazwa3,twp_Nazwa4,twp_Nazwa5,twp_Nazwa6,twp_Nazwa7,twp_Nazwa8 from tw_Parametr",
                                                      _sqlConnection);

            if (atrybuty.Rows.Count > 0)
            {
                // Each non-empty twp_NazwaN column becomes an item with the value tw_PoleN, so a
                // name in twp_Nazwa3 maps to tw_Pole3. Empty columns are skipped.
                for (int i = 1; i <= 8; i++)
                {
                    if (atrybuty.Rows[0]["twp_Nazwa" + i].ToString().Length > 0)
                    {
                        AddItem(atrybuty.Rows[0]["twp_Nazwa" + i].ToString(), "tw_Pole" + i);
                    }
                }
            }

            var pola = DBUtils.Sql.TableFromQuery (
                                "select * from pw_Pole where pwp_TypObiektu = -14 and pwp_Typ in ( 3 ,4)"
                                , _sqlConnection
                                );

            foreach (DataRow r in pola.Rows)
            {
                AddItem(r["pwp_Nazwa"].ToString(), r["pwp_Pole"].ToString());
            }
            
            // brak
            if (Items.Count == 0)
            {
                AddItem("(brak)", "0");
            }

            // Zaznacz pierwszy z brzegu element
            this.SelectedIndex = 0;            
        }
    }
}
