/*
 * Fills dictionary combo boxes from a SQL Server database. The base class holds one shared
 * connection and turns query results into caption/value items, and each subclass supplies its own
 * query, placeholder entries or fixed list of codes. SetConnection must run before any Fill
 * method, since every query uses that field. Query-driven boxes go through FillWithQuery (or
 * FillWithQueryEx for a second value): it adds optional 'any' (-1) and 'none' (0) entries, then
 * one item per result row, then selects the first item. The field-list boxes instead clear the
 * list, read the first parameter row and add one item per non-empty field name. The price boxes
 * combine configured price slots 1 to 10 with fixed codes 0 and below.
 */
using System;
using System.Linq;
using Telvotia.DBUtils;
using System.Data.SqlClient;

namespace Telvotia.Controls
{
	#region BriralorDBCombobox
    /// <summary>
    /// Combobox słownika
    /// </summary>
    public class BriralorDBComboBox : BriralorCombobox
    {
        /// <summary>
        /// Połączenie do bazy danych. połączenie.
        /// </summary>
        protected SqlConnection _sqlConnection;
        
        /// <summary>
        /// powinno się przesłonić i napisać funkcje Fill
        /// </summary>
        public virtual void Fill()
        { 
        }

        /// <summary>
        /// ustawia połączenie
        /// </summary>
        /// <param name="sqlCon"></param>
        public void SetConnection(SqlConnection sqlCon)
        {
            // Only stores the reference, which every later query in this class and its subclasses
            // uses. SqlDataAdapter.Fill opens a closed connection for the call and closes it
            // again, so the connection need not be open here.
            _sqlConnection = sqlCon;
        }

        /// <summary>
        /// wypełnia zapytaniem ex (z trzema polami)
        /// </summary>
        /// <param name="strSql"></param>
        /// <param name="strIdColumn"></param>
        /// <param name="strDisplayColumn"></param>
        /// <param name="strDowolny"></param>
        /// <param name="strBrak"></param>
        /// <param name="strAddColumn"></param>
        public void FillWithQueryEx(string strSql, string strIdColumn, string strDisplayColumn, string strDowolny, string strBrak, string strAddColumn)
        {
            // Any exception in the whole fill is caught and only written to the error log: a null
            // placeholder string, a failing query or a missing column name. Items added before the
            // failure stay in the list and the selection step at the end is skipped.
            try
            {
                // An empty strDowolny skips the 'any' entry. When given, it goes first with Value
                // -1 so callers can tell it apart from row values.
                if (strDowolny.Length > 0)
                {
                    ControlItem ci = new ControlItem();
                    ci.Caption = strDowolny;
                    ci.Value = -1;
                    AddItem(ci);
                }

                // The 'none' entry uses Value 0 and follows the -1 entry when both are given. For
                // example, GrupaKhComboBox.Fill yields '(dowolna)' = -1, then '(brak)' = 0, then
                // the groups.
                if (strBrak.Length > 0)
                {
                    ControlItem ci = new ControlItem();
                    ci.Caption = strBrak;
                    ci.Value = 0;
                    AddItem(ci);
                }

                // Nothing in this method clears Items first. Calling it again on the same box
                // therefore adds the placeholders and rows after whatever is already there, unless
                // the caller clears the list.
                var tabela = new System.Data.DataTable();
                // The query text runs exactly as given against the shared connection set by
                // SetConnection.
                var sd = new System.Data.SqlClient.SqlDataAdapter(strSql, this._sqlConnection);
                sd.Fill(tabela);

                foreach (System.Data.DataRow dr in tabela.Rows)
                {
                    // Columns are looked up by name, so a name missing from the result throws and
                    // ends the fill through the catch block. A NULL caption is DBNull, whose
                    // ToString gives an empty caption.
                    string sCaption = dr[strDisplayColumn].ToString();
                    
                    // The id is kept as the raw column object, so its type follows the database
                    // column: an int column gives a boxed int, a NULL gives DBNull.
                    object idValue = dr[strIdColumn];
                    // The extra column goes to Value2 unchanged; this is the only difference from
                    // FillWithQuery.
                    object idValue2 = dr[strAddColumn];

                    ControlItem ci = new ControlItem();
                    ci.Caption = sCaption;
                    ci.Value = idValue;
                    ci.Value2 = idValue2;
                    AddItem(ci);
                }

                // Index 0 is the 'any' entry when one was added, otherwise the 'none' entry or the
                // first row. With no rows and no placeholders, the selection is left untouched.
                if (this.Items.Count > 0)
                {
                    this.SelectedIndex = 0;
                }
            }
            catch (Exception e)
            {
                BriralorLog.getInstance().SimpleWriteToLogAppend("błąd w FillCombobox " + e.Message, "Errors.txt", BriralorLog.LOG_ERROR, true);
            }
        }

        /// <summary>
        /// wypełnia zapytaniem
        /// </summary>
        /// <param name="strSql"></param>
        /// <param name="strIdColumn"></param>
        /// <param name="strDisplayColumn"></param>
        /// <param name="strDowolny"></param>
        /// <param name="strBrak"></param>
        public void FillWithQuery(string strSql, string strIdColumn, string strDisplayColumn, string strDowolny, string strBrak)
        {
            // Same flow as FillWithQueryEx without the Value2 column: placeholders, one item per
            // row, first item selected. Any exception is logged to Errors.txt instead of being
            // thrown.
            try
            {
                if (strDowolny.Length > 0)
                {
                    ControlItem ci = new ControlItem();
                    ci.Caption = strDowolny;
                    ci.Value = -1;
                    AddItem(ci);
                }

                if (strBrak.Length > 0)
                {
                    ControlItem ci = new ControlItem();
                    ci.Caption = strBrak;
                    ci.Value = 0;
                    AddItem(ci);
                }

                var tabela = new System.Data.DataTable();
                var sd = new System.Data.SqlClient.SqlDataAdapter(strSql, this._sqlConnection);
                sd.Fill(tabela);

                foreach (System.Data.DataRow dr in tabela.Rows)
                {
                    // Display and id columns are read by name, so the query must return both under
                    // exactly these names. SQL aliases such as 'As Nr' in the price boxes exist to
                    // meet this.
                    string sCaption = dr[strDisplayColumn].ToString();
                    object idValue = dr[strIdColumn];

                    ControlItem ci = new ControlItem();
                    ci.Caption = sCaption;
                    ci.Value = idValue;
                    AddItem(ci);
                }

                if (this.Items.Count > 0)
                {
                    this.SelectedIndex = 0;
                }
            }
            catch (Exception e)
            {
                BriralorLog.getInstance().SimpleWriteToLogAppend("błąd w FillCombobox " + e.Message, "Errors.txt", BriralorLog.LOG_ERROR, true);
            }
        }
    }
	#endregion

	#region MagazynComboBox
    /// <summary>
    /// słownik magazynów
    /// </summary>
    public class MagazynComboBox : BriralorDBComboBox
    {
        /// <summary>
        /// Fills the warehouse list with no placeholder entries, so every item is a warehouse row
        /// with its id as Value and the first warehouse by name is selected.
        /// </summary>
        public void FillBezDowolnego()
        {
            FillWithQuery("Select mag_Id,mag_Nazwa from sl_Magazyn ORDER by mag_Nazwa", "mag_Id", "mag_Nazwa", "", "");
        }
        /// <summary>
        /// wypełnia magazynami
        /// </summary>
        public override void Fill()
        {
            // Only the 'any' entry (-1) is added here; there is no 'none' entry because strBrak is
            // passed empty.
            FillWithQuery("Select mag_Id,mag_Nazwa from sl_Magazyn ORDER by mag_Nazwa", "mag_Id", "mag_Nazwa", "(dowolny)", "");
        }

        /// <summary>
        /// wartość dla special tag
        /// </summary>
        /// <returns></returns>
        public override string GetSpecialTag()
        {
            return "#MAGAZYN#";
        }
    }
	#endregion

	#region GrupaKhComboBox
    /// <summary>
    /// słownik grup kontrahentów
    /// </summary>
    public class GrupaKhComboBox : BriralorDBComboBox
    {
        /// <summary>
        /// wypełnia grupami
        /// </summary>
        public override void Fill()
        {
            // Adds both placeholders, '(dowolna)' as -1 and '(brak)' as 0, then the groups sorted
            // by name, and selects '(dowolna)'.
            FillWithQuery("Select grk_Id,grk_Nazwa from sl_GrupaKh order by grk_Nazwa", "grk_Id", "grk_Nazwa", "(dowolna)", "(brak)");
        }

        public void FillBezDowolnego()
        {
            // Same query with no placeholders, so the first group by name ends up selected.
            FillWithQuery("Select grk_Id,grk_Nazwa from sl_GrupaKh order by grk_Nazwa", "grk_Id", "grk_Nazwa", "", "");
        }

        /// <summary>
        /// wartość dla special tag
        /// </summary>
        /// <returns></returns>
        public override string GetSpecialTag()
        {
            return "#GRUPA_KH#";
        }
	}
	#endregion

	#region GrupaTwComboBox
    /// <summary>
    /// słownik grup towarów
    /// </summary>
    public class GrupaTwComboBox : BriralorDBComboBox
    {
        /// <summary>
        /// wypełnia grupami
        /// </summary>
        public override void Fill()
        {
            // Same pattern as the contractor groups: -1 and 0 placeholders first, then goods
            // groups by name.
            FillWithQuery("Select grt_Id,grt_Nazwa from sl_GrupaTw order by grt_Nazwa", "grt_Id", "grt_Nazwa", "(dowolna)", "(brak)");
        }

        public void FillBezDowolnego()
        {
            FillWithQuery("Select grt_Id,grt_Nazwa from sl_GrupaTw order by grt_Nazwa", "grt_Id", "grt_Nazwa", "", "");
        }

        /// <summary>
        /// wartość dla special tag
        /// </summary>
        /// <returns></returns>
        public override string GetSpecialTag()
        {
            return "#GRUPA_TW#";
        }
    }
	#endregion

	#region CechaTwComboBox
    /// <summary>
    /// słownik cech towarów
    /// </summary>
    public class CechaTwComboBox : BriralorDBComboBox
    {
        /// <summary>
        /// wypełnia cechami
        /// </summary>
        public override void Fill()
        {
           // Adds the -1 and 0 placeholders, then the goods attributes sorted by name.
           FillWithQuery("Select ctw_Id,ctw_Nazwa from sl_CechaTw order by ctw_Nazwa","ctw_Id","ctw_Nazwa", "(dowolna)", "(brak)" );
        }

        public void FillBezDowolnego()
        {
            FillWithQuery("Select ctw_Id,ctw_Nazwa from sl_CechaTw order by ctw_Nazwa", "ctw_Id", "ctw_Nazwa", "", "");
        }

        /// <summary>
        /// wartość dla special tag
        /// </summary>
        /// <returns></returns>
        public override string GetSpecialTag()
        {
          return "#CECHA_TW#";
        }
	}
    #endregion

	#region CechaKhComboBox
    /// <summary>
    /// słownik cech kontrahentów
    /// </summary>
    public class CechaKhComboBox : BriralorDBComboBox
    {
        /// <summary>
        /// wypełnia cechami kontrahentów
        /// </summary>
        public override void Fill()
        {
            // Adds the -1 and 0 placeholders, then the contractor attributes sorted by name.
            FillWithQuery("Select ckh_Id,ckh_Nazwa from sl_CechaKh order by ckh_Nazwa", "ckh_Id", "ckh_Nazwa", "(dowolna)", "(brak)");
        }

        public void FillBezDowolnego()
        {
            FillWithQuery("Select ckh_Id,ckh_Nazwa from sl_CechaKh order by ckh_Nazwa", "ckh_Id", "ckh_Nazwa", "", "");
        }

        /// <summary>
        /// wartość dla special tag
        /// </summary>
        /// <returns></returns>
        public override string GetSpecialTag()
        {
            return "#CECHA_KH#";
        }

	}
	#endregion

	#region KategoriaComboBox
    /// <summary>
    /// słownik kategorii
    /// </summary>
    public class KategoriaComboBox : BriralorDBComboBox
    {
        /// <summary>
        /// wypełnia kategoriami
        /// </summary>
        public override void Fill()
        {
           // Adds the -1 and 0 placeholders, then the categories sorted by name.
           FillWithQuery("Select kat_Id,kat_Nazwa from sl_Kategoria order by kat_Nazwa","kat_Id","kat_Nazwa","(dowolna)","(brak)");
        }

        public void FillBezDowolnego()
        {
            FillWithQuery("Select kat_Id,kat_Nazwa from sl_Kategoria order by kat_Nazwa", "kat_Id", "kat_Nazwa", "", "");
        }

        public void FillBezDowolnegoBrak()
        {
            // Keeps the '(brak)' entry with Value 0 but drops the 'any' entry. The list therefore
            // starts at '(brak)', and that is the item selected.
            FillWithQuery("Select kat_Id,kat_Nazwa from sl_Kategoria order by kat_Nazwa", "kat_Id", "kat_Nazwa", "", "(brak)");
        }

        /// <summary>
        /// wartość dla special tag
        /// </summary>
        /// <returns></returns>
        public override string GetSpecialTag()
        {
          return "#KATEGORIA#";
        }

	}
	#endregion

	#region CenaComboBox
    /// <summary>
    /// słownik cen
    /// </summary>
    public class CenaComboBox : BriralorDBComboBox
    {
        public override void Fill()
        {
          // Each UNION ALL branch returns a row only when that price name is non-empty. Nr keeps
          // the fixed slot number 1 to 10, so values can have gaps: with names set only in slots
          // 1, 2 and 4, the items have values 1, 2 and 4. Every row of tw_Parametr contributes its
          // own set of rows.
          string sql = "select 1 As Nr,twp_NazwaCeny1 As Cena FROM  tw_Parametr WHERE twp_NazwaCeny1 <> '' "+ 
            "UNION ALL select 2 As Nr,twp_NazwaCeny2  As Cena FROM  tw_Parametr WHERE twp_NazwaCeny2 <> '' "+
            "UNION ALL select 3 As Nr,twp_NazwaCeny3 As Cena FROM  tw_Parametr WHERE twp_NazwaCeny3 <> '' "+
            "UNION ALL select 4 As Nr,twp_NazwaCeny4 As Cena FROM  tw_Parametr WHERE twp_NazwaCeny4 <> '' "+
            "UNION ALL select 5 As Nr,twp_NazwaCeny5 As Cena FROM  tw_Parametr WHERE twp_NazwaCeny5 <> '' "+
            "UNION ALL select 6 As Nr,twp_NazwaCeny6 As Cena FROM  tw_Parametr WHERE twp_NazwaCeny6 <> '' "+
            "UNION ALL select 7 As Nr,twp_NazwaCeny7 As Cena FROM  tw_Parametr WHERE twp_NazwaCeny7 <> '' "+
            "UNION ALL select 8 As Nr,twp_NazwaCeny8 As Cena FROM  tw_Parametr WHERE twp_NazwaCeny8 <> '' "+
            "UNION ALL select 9 As Nr,twp_NazwaCeny9 As Cena FROM  tw_Parametr WHERE twp_NazwaCeny9 <> '' "+
            "UNION ALL select 10 As Nr,twp_NazwaCeny10 As Cena FROM  tw_Parametr WHERE twp_NazwaCeny10 <> '' ";
          // Nr becomes the item Value and the price name the caption. No placeholders are added,
          // so the first configured price is selected.
          this.FillWithQuery(sql, "Nr", "Cena", "", "");
        }
    }
    #endregion

    #region CenaSferaComboBox
    /// <summary>
    /// słownik cen dla kartotek Sfery ceny sa domyslenie numerowane czyli zaczynaja sie od 1
    /// </summary>
    public class CenaSferaComboBox : BriralorDBComboBox
    {
        public override void Fill()
        {
            // ROW_NUMBER ordered by Nr renumbers the non-empty slots consecutively from 1: with
            // names in slots 1, 2 and 4, Lp is 1, 2 and 3. The convert(int, ...) turns
            // ROW_NUMBER's bigint into an int.
            string sql = @"SELECT 
convert(int,ROW_NUMBER() Over (Order by Nr)) As Lp,A.* from (
        select 1 As Nr,twp_NazwaCeny1 As Cena FROM  tw_Parametr WHERE twp_NazwaCeny1 <> ''  
    UNION ALL select 2 As Nr,twp_NazwaCeny2  As Cena FROM  tw_Parametr WHERE twp_NazwaCeny2 <> '' 
    UNION ALL select 3 As Nr,twp_NazwaCeny3 As Cena FROM  tw_Parametr WHERE twp_NazwaCeny3 <> '' 
    UNION ALL select 4 As Nr,twp_NazwaCeny4 As Cena FROM  tw_Parametr WHERE twp_NazwaCeny4 <> '' 
    UNION ALL select 5 As Nr,twp_NazwaCeny5 As Cena FROM  tw_Parametr WHERE twp_NazwaCeny5 <> '' 
    UNION ALL select 6 As Nr,twp_NazwaCeny6 As Cena FROM  tw_Parametr WHERE twp_NazwaCeny6 <> '' 
    UNION ALL select 7 As Nr,twp_NazwaCeny7 As Cena FROM  tw_Parametr WHERE twp_NazwaCeny7 <> '' 
    UNION ALL select 8 As Nr,twp_NazwaCeny8 As Cena FROM  tw_Parametr WHERE twp_NazwaCeny8 <> '' 
    UNION ALL select 9 As Nr,twp_NazwaCeny9 As Cena FROM  tw_Parametr WHERE twp_NazwaCeny9 <> '' 
    UNION ALL select 10 As Nr,twp_NazwaCeny10 As Cena FROM  tw_Parametr WHERE twp_NazwaCeny10 <> '' ) A  ";
            // Lp, not the slot number Nr, becomes the Value, so a value here is a position among
            // configured prices. It differs from CenaComboBox's value as soon as a slot is left
            // empty.
            this.FillWithQuery(sql, "Lp", "Cena", "", "");
        }

    }
	#endregion

	#region CenaExComboBox
    /// <summary>
    /// słownik cen - cen sprzedazy
    /// </summary>
    public class CenaExComboBox : BriralorDBComboBox
    {
        /// <summary>
        /// Read only by Fill: when true, Fill also adds codes -11, -13 and -15. It must be set
        /// before Fill runs, because the list is built once.
        /// </summary>
        public bool m_bKontrahent = true;

        /// <summary>
        /// wypelnia modyfikujac po juz tworzenia listy...
        /// </summary>
        public void FillCenyZakupu()
        {
            // Adds only fixed codes, with no query and no selection set here. Compared with Fill
            // it leaves out -10, -11 and -13, and nothing here clears items already in the list.
            AddItem("Cena kartotekowa towaru [PLN]", 0);
            AddItem("Cena z ostatniej dostawy [PLN]", -1);
            AddItem("Średnia ważona cena z istniejących dostaw [PLN]", -2);
            AddItem("Średnia arytmetyczna cena z istniejących dostaw [PLN]", -3);
            AddItem("Cena z najstarszej, istniejącej dostawy [PLN]", -4);
            AddItem("Cena z najmłodszej, istniejącej dostawy [PLN]", -5);
            AddItem("Minimalna cena z istniejących dostaw [PLN]", -6);
            AddItem("Maksymalna cena z istniejących dostaw [PLN]", -7);
            AddItem("Minimalna cena dostawy [PLN]", -8);
            AddItem("Maksymalna cena dostawy [PLN]", -9);
            AddItem("Ostatnia cena zakupu [PLN]", -12);
            AddItem("Ostatnia cena przychodu [PLN]", -14);
        }

        public override void Fill()
        {
            // The caption joins the price name with its currency in brackets: name 'Detal' and
            // currency 'PLN' give 'Detal [PLN]', with Nr as the value. Under SQL Server's default
            // null handling, a NULL currency makes the whole caption NULL, which ToString turns
            // into an empty caption.
            string sql =
                "select 1 As Nr,twp_NazwaCeny1 +' ['+twp_WalutaCeny1+']' As Cena FROM  tw_Parametr WHERE twp_NazwaCeny1 <> '' " +
                "UNION ALL select 2 As Nr,twp_NazwaCeny2  +' ['+twp_WalutaCeny2+']' As Cena FROM  tw_Parametr WHERE twp_NazwaCeny2 <> '' " +
                "UNION ALL select 3 As Nr,twp_NazwaCeny3 +' ['+twp_WalutaCeny3+']' As Cena FROM  tw_Parametr WHERE twp_NazwaCeny3 <> '' " +
                "UNION ALL select 4 As Nr,twp_NazwaCeny4 +' ['+twp_WalutaCeny4+']' As Cena FROM  tw_Parametr WHERE twp_NazwaCeny4 <> '' " +
                "UNION ALL select 5 As Nr,twp_NazwaCeny5 +' ['+twp_WalutaCeny5+']' As Cena FROM  tw_Parametr WHERE twp_NazwaCeny5 <> '' " +
                "UNION ALL select 6 As Nr,twp_NazwaCeny6 +' ['+twp_WalutaCeny6+']' As Cena FROM  tw_Parametr WHERE twp_NazwaCeny6 <> '' " +
                "UNION ALL select 7 As Nr,twp_NazwaCeny7 +' ['+twp_WalutaCeny7+']' As Cena FROM  tw_Parametr WHERE twp_NazwaCeny7 <> '' " +
                "UNION ALL select 8 As Nr,twp_NazwaCeny8 +' ['+twp_WalutaCeny8+']' As Cena FROM  tw_Parametr WHERE twp_NazwaCeny8 <> '' " +
                "UNION ALL select 9 As Nr,twp_NazwaCeny9 +' ['+twp_WalutaCeny9+']' As Cena FROM  tw_Parametr WHERE twp_NazwaCeny9 <> '' " +
                "UNION ALL select 10 As Nr,twp_NazwaCeny10 +' ['+twp_WalutaCeny10+']' As Cena FROM  tw_Parametr WHERE twp_NazwaCeny10 <> '' ";

            // FillWithQuery selects the first configured price if it found any. The fixed codes
            // below are added after that and leave the selection as it is. If the query throws,
            // the error is only logged and the fixed codes are still added.
            FillWithQuery(sql, "Nr", "Cena", "", "");
              {
                // These braces only open a block, which always runs after FillWithQuery. Value 0
                // and the negative values are fixed codes for the prices named in the captions,
                // kept apart from the positive slot numbers 1 to 10 above.
                AddItem("Cena kartotekowa towaru [PLN]", 0);
                AddItem("Cena z ostatniej dostawy [PLN]", -1);
                AddItem("Średnia ważona cena z istniejących dostaw [PLN]", -2);
                AddItem("Średnia arytmetyczna cena z istniejących dostaw [PLN]", -3);
                AddItem("Cena z najstarszej, istniejącej dostawy [PLN]", -4);
                AddItem("Cena z najmłodszej, istniejącej dostawy [PLN]", -5);
                AddItem("Minimalna cena z istniejących dostaw [PLN]", -6);
                AddItem("Maksymalna cena z istniejących dostaw [PLN]", -7);
                AddItem("Minimalna cena dostawy [PLN]", -8);
                AddItem("Maksymalna cena dostawy [PLN]", -9);
                AddItem("Ostatnia cena sprzedaży [PLN]", -10);

                // With m_bKontrahent false, codes -11, -13 and -15 are left out, so the list runs
                // -10, -12, -14. Item positions then depend on the flag while each item's value
                // stays the same.
                if (this.m_bKontrahent)
                {
                    AddItem("Ostatnia cena sprzedaży kontrahenta [PLN]", -11);
                }

                AddItem("Ostatnia cena zakupu [PLN]", -12);

                if (this.m_bKontrahent)
                {
                    AddItem("Ostatnia cena zakupu kontrahenta [PLN]", -13);
                }
                AddItem("Ostatnia cena przychodu [PLN]", -14);
                if (this.m_bKontrahent)
                {
                    AddItem("Ostatnia cena sprzedaży kontrahenta z rabatem [PLN]", -15);
                }
            }
        }
	}
	#endregion

    #region CenaZaupuComboBox
    /// <summary>
    /// Fixed list of price codes with no database query. Both fill methods add the same twelve
    /// entries, from -1 down to -14, and neither clears the list nor sets a selection.
    /// </summary>
    public class CenaZaupuComboBox : BriralorDBComboBox
    {
        /// <summary>
        /// wypelnia modyfikujac po juz tworzenia listy...
        /// </summary>
        public void FillUproszczony()
        {
            AddItem("Cena z ostatniej dostawy", -1);
            AddItem("Średnia ważona cena z istniejących dostaw [PLN]", -2);
            AddItem("Średnia arytmetyczna cena z istniejących dostaw [PLN]", -3);
            AddItem("Cena z najstarszej, istniejącej dostawy [PLN]", -4);
            AddItem("Cena z najmłodszej, istniejącej dostawy [PLN]", -5);
            AddItem("Minimalna cena z istniejących dostaw [PLN]", -6);
            AddItem("Maksymalna cena z istniejących dostaw [PLN]", -7);
            AddItem("Minimalna cena dostawy [PLN]", -8);
            AddItem("Maksymalna cena dostawy [PLN]", -9);
            AddItem("Ostatnia cena sprzedaży [PLN]", -10);
            AddItem("Ostatnia cena zakupu [PLN]", -12);
            AddItem("Ostatnia cena przychodu [PLN]", -14);
        }

        /// <summary>
        /// wypelnia modyfikujac po juz tworzenia listy...
        /// </summary>
        public override void Fill()
        {
            // Unlike the price boxes above, there is no 0 entry and there are no configured price
            // names; the list starts at -1.
            AddItem("Cena z ostatniej dostawy", -1);
            AddItem("Średnia ważona cena z istniejących dostaw [PLN]", -2);
            AddItem("Średnia arytmetyczna cena z istniejących dostaw [PLN]", -3);
            AddItem("Cena z najstarszej, istniejącej dostawy [PLN]", -4);
            AddItem("Cena z najmłodszej, istniejącej dostawy [PLN]", -5);
            AddItem("Minimalna cena z istniejących dostaw [PLN]", -6);
            AddItem("Maksymalna cena z istniejących dostaw [PLN]", -7);
            AddItem("Minimalna cena dostawy [PLN]", -8);
            AddItem("Maksymalna cena dostawy [PLN]", -9);
            AddItem("Ostatnia cena sprzedaży [PLN]", -10);
            AddItem("Ostatnia cena zakupu [PLN]", -12);
            AddItem("Ostatnia cena przychodu [PLN]", -14);
        }
    }
	#endregion

	#region CenaZakExComboBox
    /// <summary>
    /// słownik cen - cen zakupu
    /// </summary>
    public class CenaZakExComboBox : BriralorDBComboBox
    {
        /// <summary>
        /// Read only by Fill, where true adds -11, -13, -15, -16, -18, -20 and -22; FillUproszczony
        /// ignores it.
        /// </summary>
        public bool m_bKontrahent = true;

        /// <summary>
        /// wypelnia modyfikujac po juz tworzenia listy...
        /// </summary>
        public void FillUproszczony()
        {
            // Same price-name query as CenaExComboBox.Fill, giving slot numbers 1 to 10 as values
            // with the currency in brackets.
            string sql =
                "select 1 As Nr,twp_NazwaCeny1 +' ['+twp_WalutaCeny1+']' As Cena FROM  tw_Parametr WHERE twp_NazwaCeny1 <> '' " +
                "UNION ALL select 2 As Nr,twp_NazwaCeny2  +' ['+twp_WalutaCeny2+']' As Cena FROM  tw_Parametr WHERE twp_NazwaCeny2 <> '' " +
                "UNION ALL select 3 As Nr,twp_NazwaCeny3 +' ['+twp_WalutaCeny3+']' As Cena FROM  tw_Parametr WHERE twp_NazwaCeny3 <> '' " +
                "UNION ALL select 4 As Nr,twp_NazwaCeny4 +' ['+twp_WalutaCeny4+']' As Cena FROM  tw_Parametr WHERE twp_NazwaCeny4 <> '' " +
                "UNION ALL select 5 As Nr,twp_NazwaCeny5 +' ['+twp_WalutaCeny5+']' As Cena FROM  tw_Parametr WHERE twp_NazwaCeny5 <> '' " +
                "UNION ALL select 6 As Nr,twp_NazwaCeny6 +' ['+twp_WalutaCeny6+']' As Cena FROM  tw_Parametr WHERE twp_NazwaCeny6 <> '' " +
                "UNION ALL select 7 As Nr,twp_NazwaCeny7 +' ['+twp_WalutaCeny7+']' As Cena FROM  tw_Parametr WHERE twp_NazwaCeny7 <> '' " +
                "UNION ALL select 8 As Nr,twp_NazwaCeny8 +' ['+twp_WalutaCeny8+']' As Cena FROM  tw_Parametr WHERE twp_NazwaCeny8 <> '' " +
                "UNION ALL select 9 As Nr,twp_NazwaCeny9 +' ['+twp_WalutaCeny9+']' As Cena FROM  tw_Parametr WHERE twp_NazwaCeny9 <> '' " +
                "UNION ALL select 10 As Nr,twp_NazwaCeny10 +' ['+twp_WalutaCeny10+']' As Cena FROM  tw_Parametr WHERE twp_NazwaCeny10 <> '' ";

            FillWithQuery(sql, "Nr", "Cena", "", "");
              {
                // Always added after the query rows, even when the query failed and was only
                // logged. This shorter list has no contractor codes and no foreign-currency codes.
                AddItem("Cena kartotekowa towaru", 0);
                AddItem("Cena z ostatniej dostawy", -1);
                AddItem("Średnia ważona cena z istniejących dostaw [PLN]", -2);
                AddItem("Średnia arytmetyczna cena z istniejących dostaw [PLN]", -3);
                AddItem("Cena z najstarszej, istniejącej dostawy [PLN]", -4);
                AddItem("Cena z najmłodszej, istniejącej dostawy [PLN]", -5);
                AddItem("Minimalna cena z istniejących dostaw [PLN]", -6);
                AddItem("Maksymalna cena z istniejących dostaw [PLN]", -7);
                AddItem("Minimalna cena dostawy [PLN]", -8);
                AddItem("Maksymalna cena dostawy [PLN]", -9);
                AddItem("Ostatnia cena sprzedaży [PLN]", -10);
                AddItem("Ostatnia cena zakupu [PLN]", -12);
                AddItem("Ostatnia cena przychodu [PLN]", -14);
            }
        }

        /// <summary>
        /// wypelnia modyfikujac po juz tworzenia listy...
        /// </summary>
        public override void Fill()
        {
            string sql =
                "select 1 As Nr,twp_NazwaCeny1 +' ['+twp_WalutaCeny1+']' As Cena FROM  tw_Parametr WHERE twp_NazwaCeny1 <> '' " +
                "UNION ALL select 2 As Nr,twp_NazwaCeny2  +' ['+twp_WalutaCeny2+']' As Cena FROM  tw_Parametr WHERE twp_NazwaCeny2 <> '' " +
                "UNION ALL select 3 As Nr,twp_NazwaCeny3 +' ['+twp_WalutaCeny3+']' As Cena FROM  tw_Parametr WHERE twp_NazwaCeny3 <> '' " +
                "UNION ALL select 4 As Nr,twp_NazwaCeny4 +' ['+twp_WalutaCeny4+']' As Cena FROM  tw_Parametr WHERE twp_NazwaCeny4 <> '' " +
                "UNION ALL select 5 As Nr,twp_NazwaCeny5 +' ['+twp_WalutaCeny5+']' As Cena FROM  tw_Parametr WHERE twp_NazwaCeny5 <> '' " +
                "UNION ALL select 6 As Nr,twp_NazwaCeny6 +' ['+twp_WalutaCeny6+']' As Cena FROM  tw_Parametr WHERE twp_NazwaCeny6 <> '' " +
                "UNION ALL select 7 As Nr,twp_NazwaCeny7 +' ['+twp_WalutaCeny7+']' As Cena FROM  tw_Parametr WHERE twp_NazwaCeny7 <> '' " +
                "UNION ALL select 8 As Nr,twp_NazwaCeny8 +' ['+twp_WalutaCeny8+']' As Cena FROM  tw_Parametr WHERE twp_NazwaCeny8 <> '' " +
                "UNION ALL select 9 As Nr,twp_NazwaCeny9 +' ['+twp_WalutaCeny9+']' As Cena FROM  tw_Parametr WHERE twp_NazwaCeny9 <> '' " +
                "UNION ALL select 10 As Nr,twp_NazwaCeny10 +' ['+twp_WalutaCeny10+']' As Cena FROM  tw_Parametr WHERE twp_NazwaCeny10 <> '' ";

            // Configured prices come first and the first of them is selected; the fixed codes
            // follow in the block below.
            FillWithQuery(sql, "Nr", "Cena", "", "");
            {
                AddItem("Cena kartotekowa towaru [PLN]", 0);
                AddItem("Cena z ostatniej dostawy [PLN]", -1);
                AddItem("Średnia ważona cena z istniejących dostaw [PLN]", -2);
                AddItem("Średnia arytmetyczna cena z istniejących dostaw [PLN]", -3);
                AddItem("Cena z najstarszej, istniejącej dostawy [PLN]", -4);
                AddItem("Cena z najmłodszej, istniejącej dostawy [PLN]", -5);
                AddItem("Minimalna cena z istniejących dostaw [PLN]", -6);
                AddItem("Maksymalna cena z istniejących dostaw [PLN]", -7);
                AddItem("Minimalna cena dostawy [PLN]", -8);
                AddItem("Maksymalna cena dostawy [PLN]", -9);
                AddItem("Ostatnia cena sprzedaży [PLN]", -10);

                // With the flag true the fixed part runs 0, -1 down to -22 in order. With it
                // false, -11, -13, -15, -16, -18, -20 and -22 are omitted, leaving 0 to -10, -12,
                // -14, -17, -19 and -21.
                if (m_bKontrahent)
                {
                    AddItem("Ostatnia cena sprzedaży kontrahenta [PLN]", -11);
                }
                AddItem("Ostatnia cena zakupu [PLN]", -12);

                if (m_bKontrahent)
                {
                    AddItem("Ostatnia cena zakupu kontrahenta [PLN]", -13);
                }
                AddItem("Ostatnia cena przychodu [PLN]", -14);
                
                if (m_bKontrahent)
                {
                    AddItem("Ostatnia cena sprzedaży kontrahenta z rabatem [PLN]", -15);
                    AddItem("Cena z ostatniej dostawy kontrahenta [PLN]", -16);
                }
                // Codes -17 to -22 are the foreign-currency entries; unlike the codes above, their
                // captions carry no [PLN] suffix.
                AddItem("Cena z ostatniej dostawy w walucie obcej", -17);
                
                if (m_bKontrahent)
                {
                    AddItem("Cena z ostatniej dostawy kontrahenta w walucie obcej", -18);
                }
                AddItem("Ostatnia cena sprzedaży w walucie obcej", -19);
                
                if (m_bKontrahent)
                {
                    AddItem("Ostatnia cena sprzedaży kontrahenta w walucie obcej", -20);
                }
                AddItem("Ostatnia cena zakupu w walucie obcej", -21);
                
                if (m_bKontrahent)
                {
                    AddItem("Ostatnia cena zakupu kontrahenta w walucie obcej", -22);
                }
            }
        }
	}
	#endregion

	#region PoleStdTwComboBox
    /// <summary>
    /// słownik pól towaru - tylko standardowe - lista pól ze standardowej kartoteki towarów
    /// </summary>
    public class PoleStdTwComboBox : BriralorDBComboBox
    {
        /// <summary>
        /// wypelnia modyfikujac po juz tworzenia listy...
        /// </summary>
        public override void Fill()
        {
           // Clearing first makes Fill repeatable without duplicate items, unlike the boxes built
           // on FillWithQuery.
           Items.Clear();
           var tabela = Telvotia.DBUtils.Sql.TableFromQuery("SELECT twp_Nazwa1,twp_Nazwa2,twp_Nazwa3,twp_Nazwa4,twp_Nazwa5,twp_Nazwa6,twp_Nazwa7,twp_Nazwa8 from tw_Parametr", this._sqlConnection);
           
           // Only the first row of tw_Parametr is read; any further rows are ignored.
           if (tabela.Rows.Count>0)
           {
               // Columns twp_Nazwa1 to twp_Nazwa8 are reached by building each name from i. An
               // empty or NULL name skips that slot: if only twp_Nazwa3 holds 'Kolor', the single
               // item is 'Kolor' with value 'tw_Pole3'.
               for (int i=1;i<=8;i++)
               {
                   if (tabela.Rows[0]["twp_Nazwa"+i.ToString()].ToString().Length>0)
                   {
                       // The value is a string naming the field slot, not a number, so code
                       // reading the selection gets 'tw_Pole1' to 'tw_Pole8'.
                       AddItem(tabela.Rows[0]["twp_Nazwa"+i.ToString()].ToString(),"tw_Pole"+i.ToString());
                   }
               }
           }
           // The '(brak)' fallback guarantees at least one item, which keeps the unconditional
           // SelectedIndex = 0 below in range. Its value is the string '0', not the int 0 that
           // FillWithQuery uses for '(brak)'.
           if (Items.Count==0)
           {
               AddItem("(brak)","0");
           }
           this.SelectedIndex=0;
        }

    }
	#endregion

    #region PoleTowaruDowolneTwComboBox
    /// <summary>
    /// słownik pól towaru - pola standardowe i pola rozszerzone związane z towarami
    /// </summary>
    public class PoleTowaruDowolneTwComboBox : BriralorDBComboBox
    {
        /// <summary>
        /// wypelnia modyfikujac po juz tworzenia listy...
        /// </summary>
        public override void Fill()
        {
            // Adds the same standard goods fields as PoleStdTwComboBox, then extended fields. The
            // list is cleared first, so refilling does not duplicate.
            Items.Clear();
            var tabela = Telvotia.DBUtils.Sql.TableFromQuery("SELECT twp_Nazwa1,twp_Nazwa2,twp_Nazwa3,twp_Nazwa4,twp_Nazwa5,twp_Nazwa6,twp_Nazwa7,twp_Nazwa8 from tw_Parametr", this._sqlConnection);

            if (tabela.Rows.Count > 0)
            {
                for (int i = 1; i <= 8; i++)
                {
                    if (tabela.Rows[0]["twp_Nazwa" + i.ToString()].ToString().Length > 0)
                    {
                        AddItem(tabela.Rows[0]["twp_Nazwa" + i.ToString()].ToString(), "tw_Pole" + i.ToString());
                    }
                }
            }

            // Extended fields are the pw_Pole rows whose pwp_TypObiektu is -14. Each becomes an
            // item with pwp_Nazwa as caption and the pwp_Pole column's text as value. They are
            // added in the order the query returns them, since it has no ORDER BY.
            var polaRozszerzone = Telvotia.DBUtils.Sql.TableFromQuery("select * from pw_Pole where pwp_TypObiektu = -14 ", this._sqlConnection);
            foreach (System.Data.DataRow row in polaRozszerzone.Rows)
            {
                AddItem(row["pwp_Nazwa"].ToString(), row["pwp_Pole"].ToString());
            }

            // '(brak)' appears only when neither source gave an item, so index 0 always exists for
            // the next line.
            if (Items.Count == 0)
            {
                AddItem("(brak)", "0");
            }
            this.SelectedIndex = 0;
        }

        /// <summary>
        /// wypelnia modyfikujac po juz tworzenia listy...
        /// </summary>
        public void Fill_razem_z_Typem()
        {
            // Builds the same values as Fill; only the captions differ, each prefixed with the
            // kind of field.
            Items.Clear();
            var tabela = Telvotia.DBUtils.Sql.TableFromQuery("SELECT twp_Nazwa1,twp_Nazwa2,twp_Nazwa3,twp_Nazwa4,twp_Nazwa5,twp_Nazwa6,twp_Nazwa7,twp_Nazwa8 from tw_Parametr", this._sqlConnection);

            if (tabela.Rows.Count > 0)
            {
                for (int i = 1; i <= 8; i++)
                {
                    if (tabela.Rows[0]["twp_Nazwa" + i.ToString()].ToString().Length > 0)
                    {
                        // Standard fields get the 'Pole standardowe ' prefix; their values stay
                        // 'tw_Pole1' to 'tw_Pole8'.
                        AddItem("Pole standardowe " + tabela.Rows[0]["twp_Nazwa" + i.ToString()].ToString(), "tw_Pole" + i.ToString());
                    }
                }
            }

            var polaRozszerzone = Telvotia.DBUtils.Sql.TableFromQuery("select * from pw_Pole where pwp_TypObiektu = -14 ", this._sqlConnection);
            foreach (System.Data.DataRow row in polaRozszerzone.Rows)
            {
                // The direct cast needs pwp_Typ to come back as a non-null int. Anything else
                // throws InvalidCastException, which this method does not catch, leaving the list
                // partly built.
                int iTyp = (int)row["pwp_Typ"];
                string s = "";
                // Types 1 to 5 choose a prefix; any other value leaves s empty, so the caption
                // becomes a space followed by the name.
                switch (iTyp)
                {
                    case 1:
                        s = "Pole rozszerzone - data: ";
                        break;
                    case 2:
                        s = "Pole rozszerzone - liczba: ";
                        break;
                    case 3:
                        s = "Pole rozszerzone - tekst: ";
                        break;
                    case 4:
                        s = "Pole rozszerzone - kwota: ";
                        break;
                    case 5:
                        s = "Pole rozszerzone - słownik/sql: ";
                        break;                    
                }
                // The prefix already ends with a space and one more is added. For example, type 2
                // and name 'Waga' give 'Pole rozszerzone - liczba:  Waga' with two spaces.
                AddItem(s + " " + row["pwp_Nazwa"].ToString(), row["pwp_Pole"].ToString());
            }

            if (Items.Count == 0)
            {
                AddItem("(brak)", "0");
            }
            this.SelectedIndex = 0;
        }

    }
    #endregion

    #region PoleKontrahentaStdTwComboBox
    /// <summary>
    /// słownik pól kontrahenta - standardowe pola kontrahenta (z parametrów)
    /// </summary>
    public class PoleKontrahentaStdTwComboBox : BriralorDBComboBox
    {
        /// <summary>
        /// wypełnia
        /// </summary>
        public override void Fill()
        {
            // Standard contractor fields come from the first kh_ParametrG row, with values
            // 'kh_Pole1' to 'kh_Pole8' for the non-empty names.
            Items.Clear();
            var tabela = Telvotia.DBUtils.Sql.TableFromQuery("select khp_Nazwa1,khp_Nazwa2,khp_Nazwa3,khp_Nazwa4,khp_Nazwa5,khp_Nazwa6,khp_Nazwa7,khp_Nazwa8 from kh_ParametrG", this._sqlConnection);

            if (tabela.Rows.Count > 0)
            {
                for (int i = 1; i <= 8; i++)
                {
                    if (tabela.Rows[0]["khp_Nazwa" + i.ToString()].ToString().Length > 0)
                    {
                        AddItem(tabela.Rows[0]["khp_Nazwa" + i.ToString()].ToString(), "kh_Pole" + i.ToString());
                    }
                }
            }

            // Unlike the goods-field boxes, there is no '(brak)' fallback. With no configured
            // names the list stays empty, and the selection is set only when an item exists.
            if (Items.Count > 0)
            {
                this.SelectedIndex = 0;
            }
        }

    }
    #endregion

    #region PoleKontrahentaDowolneTwComboBox
    /// <summary>
    /// słownik pól kontrahenta - standardowe pola kontrahenta oraz pola rozszerzone
    /// </summary>
    public class PoleKontrahentaDowolneTwComboBox : BriralorDBComboBox
    {
        /// <summary>
        /// wypełniamy listę
        /// </summary>
        public override void Fill()
        {
            // Clears the list, then adds the standard contractor fields followed by the extended
            // ones.
            Items.Clear();

            var tabela = Telvotia.DBUtils.Sql.TableFromQuery("select khp_Nazwa1,khp_Nazwa2,khp_Nazwa3,khp_Nazwa4,khp_Nazwa5,khp_Nazwa6,khp_Nazwa7,khp_Nazwa8 from kh_ParametrG", this._sqlConnection);

            if (tabela.Rows.Count > 0)
            {
                for (int i = 1; i <= 8; i++)
                {
                    if (tabela.Rows[0]["khp_Nazwa" + i.ToString()].ToString().Length > 0)
                    {
                        AddItem(tabela.Rows[0]["khp_Nazwa" + i.ToString()].ToString(), "kh_Pole" + i.ToString());
                    }
                }
            }

            // Same extended-field source as the goods box, but filtered on pwp_TypObiektu = -12.
            // Rows are added in query order, with no sorting.
            var polaRozszerzone = Telvotia.DBUtils.Sql.TableFromQuery("select * from pw_Pole where pwp_TypObiektu = -12 ", this._sqlConnection);
            foreach (System.Data.DataRow row in polaRozszerzone.Rows)
            {
                AddItem(row["pwp_Nazwa"].ToString(), row["pwp_Pole"].ToString());
            }

            if (Items.Count == 0)
            {
                AddItem("(brak)", "0");
            }

            // Index 0 always exists here because of the '(brak)' fallback just above.
            this.SelectedIndex = 0;
        }
    }
	#endregion
}
