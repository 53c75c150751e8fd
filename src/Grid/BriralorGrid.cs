using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Text;
using Printing.DataGridViewPrint.DotNet2.Tools;
using Telvotia.Controls;

namespace Telvotia.Grid
{
    /// <summary>
    /// Every settings method reads or writes under Software\&lt;_keyName&gt; in HKEY_LOCAL_MACHINE
    /// or HKEY_CURRENT_USER, chosen by BriralorApplication's m_bLocalMachine, so setKeyName has to
    /// be called before any save or load. The selection, checkbox and id-list helpers all read the
    /// column named by m_strColId and cast its values to int.
    /// </summary>
    public class BriralorGrid : DataGridView
    {
        /// <summary>
        /// Sets every feature flag off and both filtering and colouring inactive, so a new grid
        /// behaves like a plain read-only list until a caller turns features on and calls
        /// Initialize.
        /// </summary>
        public BriralorGrid()
        {
            // The formatting handler is attached once here and runs on every cell paint, but it
            // does nothing until m_bEnableWarunkowyKolor is set and the rules are switched on with
            // m_bKoloryOn.
            this.CellFormatting += new DataGridViewCellFormattingEventHandler(BriralorGrid_CellFormatting);
            this.m_bStalaKolejnoscKolumn = false;
            m_bKolorowanyWarunkowo = false;
            m_Filters = new ArrayList();
            m_KoloryWarunkowe = new ArrayList();
            _hiddenColumns = new ArrayList();
            _totallyHiddenColumns = new ArrayList();
            m_strColId = "";
            // With the new-row placeholder turned off, Rows holds only data rows, so loops that
            // cast the id or "Zaznacz" cell of every row never meet the placeholder's empty cells.
            base.AllowUserToAddRows = false;
            this.m_bEnableParametry = false;
            this.m_bEnableMenu = false;
            this.m_bEnableSearch = false;
            this.m_bEnableCopy = false;
            this.m_bEnablePrint = false;
            this.m_bEnableRefresh = false;
            this.m_bEnableInfo = false;
            this.m_bEnableSaveSettings = false;
            this.m_bEnableWarunkowyKolor = false;
            this.m_bEnableFilter = false;
            this.m_bKoloryOn = false;
            this.m_bFilterOn = false;
            this.m_strFilteredField = "";
            this.m_nFilterOperator = 0;
            this.m_strFilterValue = "";
            this.m_strFilterPhrase = "";
            // Maps placeholder text in the query template to the control whose current value
            // replaces it. It is filled through AddToControlsHashtable.
            _briralorControls = new Hashtable();
            // All keyboard shortcuts go through this one handler. Each shortcut is checked
            // separately, so one key press can match more than one branch.
            this.KeyDown += new KeyEventHandler(this.EdycjaDokumentuForm_KeyDown);
        }

        /// <summary>
        /// Dispatches the grid's shortcuts. Search keys react only when m_bEnableSearch or
        /// m_bEnableSearchEx is set, and print, refresh, filter and the Space checkbox toggle have
        /// their own flags. Ctrl+F10 and Ctrl+X work no matter which flags are set.
        /// </summary>
        public void EdycjaDokumentuForm_KeyDown(object sender, KeyEventArgs e)
        {
            if(this.m_bEnableSearch == true)
            {
                // Opens a modeless search window that holds a reference to this grid. Each Ctrl+F
                // press creates another window.
                if(e.Control && e.KeyCode == Keys.F)
                {
                    WyszukiwanieGridForm okno = new WyszukiwanieGridForm();
                    okno.grid = this;
                    okno.Show();
                }
                // Ctrl+Shift+F3 has to be tested before plain F3 and must return, because KeyCode
                // is F3 in both cases and the plain F3 branch below would also run a downward
                // search.
                if(e.KeyCode == Keys.F3 && e.Control && e.Shift)
                {
                    this.WyszukajWGridzieUp();
                    return;
                }
                if(e.KeyCode == Keys.F3)
                {
                    this.WyszukajWGridzie();
                }
            }
            if(this.m_bEnableSearchEx == true)
            {
                if(e.Control && e.KeyCode == Keys.F)
                {
                    WyszukiwanieWDolGridForm okno = new WyszukiwanieWDolGridForm();
                    okno.grid = this;
                    okno.Show();
                }
                if(e.KeyCode == Keys.F3)
                {
                    this.WyszukajWGridzie();
                }
            }
            // Forces the parameters flag on before opening the dialog, so the shortcut works even
            // when the grid was set up without it.
            if(e.KeyCode == Keys.F10 && e.Control)
            {
                this.m_bEnableParametry = true;
                this.Parametry();
            }
            if(e.KeyCode == Keys.X && e.Control)
            {
                this.copyToClipboard();
            }
            if(this.m_bEnablePrint == true && e.KeyCode == Keys.P && e.Control)
            {
                this.DrukujListe();
            }
            // Uses the connection stored by SetConnection. RefreshGrid returns at once when that
            // connection or the query is null, so F5 does nothing before both are set.
            if(e.KeyCode == Keys.F5 && this.m_bEnableRefresh == true)
            {
                this.RefreshGrid(_sqlConn);
            }
            if(this.m_bEnableFilter == true && e.KeyCode == Keys.F8 && e.Control)
            {
                this.Filtruj();
            }
            // Space sets the "Zaznacz" checkbox of every selected row to the opposite of the first
            // selected row's value. For example, if the first selected row is ticked, all selected
            // rows become unticked.
            if(m_bEnableZaznacz && this.SelectedRows.Count > 0)
            {
                try
                {
                    // This is evaluated on every key press while rows are selected. A missing
                    // "Zaznacz" column or a null value makes the cast throw, and the empty catch
                    // then skips the toggle.
                    bool bOdznacz = !(bool)(this.SelectedRows[0].Cells["Zaznacz"].Value);
                    if(e.KeyCode == Keys.Space)
                    {
                        foreach(DataGridViewRow w in this.SelectedRows)
                        {
                            w.Cells["Zaznacz"].Value = bOdznacz;
                        }
                    }
                } catch(Exception x)
                {
                }
            }
        }

        /// <summary>
        /// Raised with null event args after a filter phrase has been applied, in Filtruj and in
        /// LoadFilterSettings. Both calls sit in try blocks, so having no subscribers only ends up
        /// in the empty catch.
        /// </summary>
        public event EventHandler Filtered;

        #region Pola
        /// <summary>
        /// When true, RefreshGrid does not restore the previous sort after loading new data.
        /// RefreshGridNoTimeout does not read this flag.
        /// </summary>
        public bool m_bDisableSort;
        /// <summary>
        /// Turns on the Space-key toggle, which needs a bool column named "Zaznacz".
        /// </summary>
        public bool m_bEnableZaznacz;
        public bool m_bEnableParametry;
        public bool m_bEnableSearch;
        /// <summary>
        /// Alternative search mode: Ctrl+F opens WyszukiwanieWDolGridForm instead of
        /// WyszukiwanieGridForm, and there is no upward-search shortcut.
        /// </summary>
        public bool m_bEnableSearchEx;
        public bool m_bEnableMenu;
        public bool m_bEnableCopy;
        public bool m_bEnablePrint;
        public bool m_bEnableRefresh;
        public bool m_bEnableInfo;
        public bool m_bEnableSaveSettings;
        public bool m_bEnableFilter;
        public bool m_bEnableWarunkowyKolor;
        /// <summary>
        /// When true, LoadColumnSettings keeps the current column order and does not reapply the
        /// saved DisplayIndex values.
        /// </summary>
        public bool m_bStalaKolejnoscKolumn;
        /// <summary>
        /// Name of the registry subkey under Software that holds this grid's widths, sort, filters,
        /// colour rules and per-column subkeys.
        /// </summary>
        private String _keyName;

        /// <summary>
        /// Raw SQL template that still contains the placeholder keys of _briralorControls.
        /// RefreshGrid and the GetGridSql methods substitute the values each time and never change
        /// the template itself.
        /// </summary>
        private String _strQuery;

        //tymczasowa selekcja wierszy - zanim zostanie odświeżony grid.
        public ArrayList _selekcja = new ArrayList();
        /// <summary>
        /// Text looked up case-insensitively as a substring of visible cell values. An empty string
        /// makes the search methods return without moving.
        /// </summary>
        public String m_strSearchPhrase;
        /// <summary>
        /// Title text for the print header. The print initializers copy it into a TitlePrintBlock
        /// when they run, so a later change to this field affects printing only after the next
        /// initialization.
        /// </summary>
        public String m_strTytul;
        public String m_strStopka;
        /// <summary>
        /// GridFilter entries built by the filter dialog or AddToFilter. In this class they are
        /// only stored, saved and loaded; the grid's rows are filtered by m_strFilterPhrase.
        /// </summary>
        public System.Collections.ArrayList m_Filters;
        /// <summary>
        /// Ordered KoloryWarunkowe rules. CellFormatting checks all of them for every cell, so when
        /// several rules match, the colours of the last one in the list win.
        /// </summary>
        public System.Collections.ArrayList m_KoloryWarunkowe;
        /// <summary>
        /// Whether m_strFilterPhrase is applied as the DataTable DefaultView.RowFilter. When false,
        /// TriggerFilterPhrase clears the filter and every row shows.
        /// </summary>
        public bool m_bFilterOn;
        /// <summary>
        /// Master switch for applying the colour rules while painting, loaded from and saved to the
        /// KoloryWarunkoweOn registry value.
        /// </summary>
        public bool m_bKoloryOn;
        public string m_strFilteredField;
        /// <summary>
        /// Name of the int id column used by GetSelectedId, the selection save and restore methods
        /// and the checked-id lists. The empty default makes those lookups throw, and their catches
        /// return -1, null or nothing.
        /// </summary>
        public string m_strColId;
        public int m_nFilterOperator;
        public string m_strFilterValue;
        /// <summary>
        /// A DataView RowFilter expression received from the filter dialog or loaded from the
        /// registry value FilterPhrase.
        /// </summary>
        public string m_strFilterPhrase;
        /// <summary>
        /// Connection used by the F5 key, the refresh menu item and the information window. Set it
        /// with SetConnection.
        /// </summary>
        private SqlConnection _sqlConn;
        /// <summary>
        /// Set only by Initialize when conditional colouring is enabled. The colour-rule load and
        /// save methods return at once while it is false, so Initialize must run before
        /// LoadColumnSettings for the rules to be read.
        /// </summary>
        protected bool m_bKolorowanyWarunkowo;
        //przetrzymuje dane z gridów: key - nazwa control'a, values - wartosc
        private Hashtable _briralorControls;
        /// <summary>
        /// Columns hidden by LoadDefaultSettings, which is virtual and can be overridden.
        /// _totallyHiddenColumns is applied through the separate HideTotallyHidden call.
        /// </summary>
        public ArrayList _hiddenColumns;
        public ArrayList _totallyHiddenColumns;
        /// <summary>
        /// Despite its name, this holds the m_strColId value of the first selected row, not a row
        /// index. PrzywrocSelekcje scrolls to the row carrying that id.
        /// </summary>
        public int _nFirstDisplayedRow;
        #endregion

        /// <summary>
        /// Stores the connection for later refreshes and for the information window. It does not
        /// load any data.
        /// </summary>
        public void SetConnection(SqlConnection conn)
        {
            _sqlConn = conn;
        }

        #region Kolory warunkowe
        /// <summary>
        /// Event-signature adapter so the parameterless Koloruj can be attached to Sorted and
        /// DataSourceChanged and called with null arguments.
        /// </summary>
        private void Koloruj(object sender, EventArgs e)
        {
            this.Koloruj();
        }
        #endregion
        /// <summary>
        /// Colours a cell by testing its whole row against each rule. The test runs for every
        /// painted cell, so a grid with many rules pays that cost on each repaint.
        /// </summary>
        private void BriralorGrid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if(this.m_bEnableWarunkowyKolor)
            {
                for(int i = 0; i < this.m_KoloryWarunkowe.Count; i++)
                {
                    KoloryWarunkowe filtr = (KoloryWarunkowe)this.m_KoloryWarunkowe[i];
                    // The rule is tested even while m_bKoloryOn is false, and only the colour
                    // assignment depends on that switch. Each match overwrites the ForeColor and
                    // BackColor set by earlier matches.
                    if(filtr.SprawdzWarunek(this.Rows[e.RowIndex]))
                    {
                        if(this.m_bKoloryOn)
                        {
                            e.CellStyle.ForeColor = filtr.m_KolorTekstu;
                            e.CellStyle.BackColor = filtr.m_KolorTla;
                        }
                    }
                }
            }
        }

        #region Pobieranie informacji z grida
        /// <summary>
        /// With exactly one fully selected row, returns its index. Otherwise returns the row of the
        /// first selected cell. With nothing selected, indexing SelectedCells throws and -1 is
        /// returned.
        /// </summary>
        public int GetSelectedRowIndex()
        {
            try
            {
                if(this.SelectedRows.Count == 1)
                {
                    return this.SelectedRows[0].Index;
                }
                // This also handles several selected rows: SelectedCells[0] is used, which need
                // not be the topmost row.
                return this.SelectedCells[0].RowIndex;
            }catch(Exception x)
            {
                return -1;
            }
        }

        /// <summary>
        /// Same row choice as GetSelectedRowIndex. Returns null when nothing is selected or when
        /// strColumnName does not name a column, because the cell lookup throws.
        /// </summary>
        public object GetSelectedValue(String strColumnName)
        {
            try
            {
                if(this.SelectedRows.Count == 1)
                    return this.SelectedRows[0].Cells[strColumnName].Value;
                return this.Rows[this.SelectedCells[0].RowIndex].Cells[strColumnName].Value;
            } catch(Exception r)
            {
                return null;
            }
        }

        /// <summary>
        /// A row counts as selected when any one of its cells is selected, which covers both
        /// full-row and cell selection modes.
        /// </summary>
        public bool IsRowSelected(DataGridViewRow rw)
        {
            try
            {
                foreach(DataGridViewCell kom in rw.Cells)
                {
                    if(kom.Selected == true)
                        return true;
                }
                return false;
            } catch(Exception r)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the int id of the selected row, chosen as in GetSelectedRowIndex, or -1 when
        /// nothing is selected. A DBNull or non-int id makes the cast throw, which also gives -1.
        /// </summary>
        public int GetSelectedId()
        {
            try
            {
                if(this.SelectedRows.Count == 1)
                {
                    return (int)this.SelectedRows[0].Cells[m_strColId].Value;
                }
                if(this.SelectedCells.Count > 0)
                    return (int)this.Rows[this.SelectedCells[0].RowIndex].Cells[m_strColId].Value;
                return -1;
            }catch(Exception x)
            {
                return -1;
            }
        }

        #endregion

        #region Wyszukiwanie
        /// <summary>
        /// Searches downward from the row below the current cell, makes the first visible column of
        /// the match current and selects that row. It does not wrap around, so past the last match
        /// nothing changes.
        /// </summary>
        public void WyszukajWGridzie()
        {
            try
            {
                if(m_strSearchPhrase == "")
                {
                    return;
                }
                // With no current cell, Search is not called and actRow stays 0, so the first row
                // is made current.
                int actRow = 0;
                if(this.CurrentCell != null)
                {
                    actRow = this.Search(this.CurrentCell.RowIndex,m_strSearchPhrase);
                }
                int selColIndex = this.GetFirstVisibleColumn();
                if(actRow >= 0)
                {
                    if(selColIndex >= 0)
                    {
                        this.CurrentCell = this.Rows[actRow].Cells[selColIndex];
                    }
                    // Selecting the row leaves any other selected rows as they are; only the
                    // current cell has been moved.
                    this.Rows[actRow].Selected = true;
                }
            }catch(Exception d)
            {
            }
        }
        
        /// <summary>
        /// Returns the index of the lowest-numbered visible column in the Columns collection, not
        /// in display order, or -1 when every column is hidden.
        /// </summary>
        public int GetFirstVisibleColumn()
        {
            int index = -1;
            bool found = false;
            for(int c = 0; (!found) && c < this.Columns.Count; c++)
            {
                if(this.Columns[c].Visible)
                {
                    found = true;
                    index = c;
                }
            }
            return index;
        }

        /// <summary>
        /// Same as WyszukajWGridzie, but the search always starts at the first row.
        /// </summary>
        public void WyszukajWGridzieOdPoczatku()
        {
            try
            {
                if(m_strSearchPhrase == "")
                {
                    return;
                }
                int actRow = 0;
                // Passing -1 makes Search begin at row 0, because it starts at nRowStart + 1.
                actRow = this.Search(-1,m_strSearchPhrase);
                int selColIndex = this.GetFirstVisibleColumn();
                if(actRow >= 0)
                {
                    if(selColIndex >= 0)
                    {
                        this.CurrentCell = this.Rows[actRow].Cells[selColIndex];
                    }
                    this.Rows[actRow].Selected = true;
                }
            }catch(Exception d)
            {
            }
        }

        /// <summary>
        /// Searches upward from the row above the current cell. With no current cell, reading
        /// RowIndex throws and the empty catch leaves the grid unchanged.
        /// </summary>
        public void WyszukajWGridzieUp()
        {
            try
            {
                if (m_strSearchPhrase == "")
                {
                    return;
                }
                int actRow = this.SearchUp(this.CurrentCell.RowIndex, m_strSearchPhrase);
                int selColIndex = this.GetFirstVisibleColumn();
                if (actRow >= 0)
                {
                    if (selColIndex >= 0)
                    {
                        this.CurrentCell = this.Rows[actRow].Cells[selColIndex];
                    }
                    this.Rows[actRow].Selected = true;
                }
            }
            catch (Exception d)
            {
            }
        }

        /// <summary>
        /// Returns the first row after nRowStart in which any visible column's raw value contains
        /// strSearch, or -1. The comparison uses current-culture, case-insensitive IndexOf on
        /// Value.ToString(), not on the formatted display text.
        /// </summary>
        public int Search(int nRowStart, String strSearch)
        {
            for(int r = nRowStart + 1; r < this.Rows.Count; r++)
            {
                for(int c = 0; c < this.Columns.Count; c++)
                {
                    if(this.Columns[c].Visible)
                    {
                        if(this.Rows[r].Cells[c].Value != null)
                        {
                            // Example: strSearch "kow" matches a cell holding "Kowalski" in row 3
                            // when the search starts at row 1, so 3 is returned. Null cells are
                            // skipped, and a null strSearch makes IndexOf throw.
                            if(this.Rows[r].Cells[c].Value.ToString().IndexOf(strSearch, StringComparison.CurrentCultureIgnoreCase) >= 0)
                            {
                                return r;
                            }
                        }
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Mirror of Search going toward row 0, starting at the row above nRowStart. It returns -1
        /// when nRowStart is 0 or when nothing earlier matches.
        /// </summary>
        public int SearchUp(int nRowStart, String strSearch)
        {
            for(int r = nRowStart - 1; r >= 0; r--)
            {
                for(int c = 0; c < this.Columns.Count; c++)
                {
                    if (this.Columns[c].Visible)
                    {
                        if (this.Rows[r].Cells[c].Value != null)
                        {
                            if (this.Rows[r].Cells[c].Value.ToString().IndexOf(strSearch, StringComparison.CurrentCultureIgnoreCase) >= 0)
                            {
                                return r;
                            }
                        }
                    }
                }
            }
            return -1;
        }

        #endregion

        #region Setters and Getters

        /// <summary>
        /// Sets the template used on the next refresh. The grid is not reloaded until RefreshGrid
        /// or RefreshGridNoTimeout is called.
        /// </summary>
        public void SetQuery( String strQuery)
        {
            _strQuery = strQuery;
        }

        public String GetQuery()
        {
            return _strQuery;
        }

        /// <summary>
        /// Opens the list parameters dialog modally, giving it this grid to work on.
        /// </summary>
        public void Parametry()
        {
            ParametryListy okno = new ParametryListy();
            okno.m_grid = this;
            okno.ShowDialog();
        }

        /// <summary>
        /// Builds a readable SQL string by putting each control's current value text directly in
        /// place of its key, with no SQL parameters. For example, "WHERE id = #ID#" with value 7
        /// gives "WHERE id = 7".
        /// </summary>
        public String GetGridSql()
        {
            String strQuery = this._strQuery;

            try
            {
                foreach(Object key in _briralorControls.Keys)
                {
                    BriralorControl kontrolka = (BriralorControl) _briralorControls[key];
                    strQuery = strQuery.Replace(key.ToString(),kontrolka.GetCurrentVal().ToString());
                }
                return strQuery;
            } catch(Exception s)
            {
                // On failure, such as a null template or a control returning null, the exception
                // message is returned in place of SQL, so callers get text that is not a query.
                return s.Message.ToString();
            }
        }

        /// <summary>
        /// Like GetGridSql, but keys that begin with "##" are left in the text as they are.
        /// </summary>
        public String GetGridSqlWithParams()
        {
            String strQuery = this._strQuery;

            try
            {
                foreach(Object key in _briralorControls.Keys)
                {
                    // IndexOf("##") != 0 is true whenever the key does not start with "##",
                    // including keys with "##" further inside.
                    if(key.ToString().IndexOf("##") != 0)
                    {
                        BriralorControl kontrolka = (BriralorControl)_briralorControls[key];
                        strQuery = strQuery.Replace(key.ToString(), kontrolka.GetCurrentVal().ToString());
                    }
                }
                return strQuery;
            }
            catch (Exception s)
            {
                return s.Message.ToString();
            }
        }
        

        // Wartość kontrolki stojąca w zapytaniu w apostrofach idzie jako parametr @pN, poza nimi - jako tekst
        private String WstawWartosc(SqlCommand cmd, String strQuery, String strKlucz, Object oWartosc)
        {
            // Each call adds one parameter named after the current count, so successive keys get
            // @p0, @p1 and so on. The parameter is added even when every occurrence of the key
            // lies outside quotes and it is never referenced.
            String strNazwa = "@p" + cmd.Parameters.Count.ToString();
            String strWartosc = oWartosc.ToString();
            cmd.Parameters.AddWithValue(strNazwa, strWartosc);
            // Replaces every occurrence. The search resumes after the inserted text, so text
            // inserted in place of a key is not scanned again.
            for (int nPos = strQuery.IndexOf(strKlucz); nPos >= 0; nPos = strQuery.IndexOf(strKlucz, nPos))
            {
                // An even number of pieces when splitting the prefix on apostrophes means an odd
                // number of apostrophes before the key, so the key sits inside a string literal.
                // For "a = '#X#'" the prefix "a = '" splits into 2 pieces, so the key becomes "' +
                // @p0 + '", giving "a = '' + @p0 + ''". Outside quotes, the raw value text is
                // inserted.
                String strWstaw = strQuery.Substring(0, nPos).Split('\'').Length % 2 == 0 ? "' + " + strNazwa + " + '" : strWartosc;
                strQuery = strQuery.Remove(nPos, strKlucz.Length).Insert(nPos, strWstaw);
                nPos += strWstaw.Length;
            }
            return strQuery;
        }

        /// <summary>
        /// Reloads the grid: it substitutes every registered control into a copy of the template,
        /// fills a new DataTable through a SqlDataAdapter, and then restores the sort column and
        /// the id-based selection. Any error is logged to Errors.txt and leaves the old data in
        /// place.
        /// </summary>
        public void RefreshGrid( SqlConnection sqlConn)
        {
            String strParam = "";
            String strQuery = this._strQuery;
            // Returns silently when there is no connection or no template, so calling it early is
            // harmless.
            if(sqlConn == null || strQuery == null)
            {
                return;
            }
            try
            {
                // A single command collects the parameters for all keys, and its text is set only
                // after every substitution is done.
                SqlCommand cmd = new SqlCommand("", sqlConn);
                foreach (Object key in _briralorControls.Keys)
                {
                    strParam = key.ToString();
                    // A failing control, for example one whose value is null, is skipped with its
                    // key written to the console. Its placeholder then stays in the query text.
                    try
                    {
                        BriralorControl kontrolka = (BriralorControl)_briralorControls[key];
                        strQuery = WstawWartosc(cmd, strQuery, key.ToString(), kontrolka.GetCurrentVal());
                    }
                    catch (Exception f)
                    {
                        Console.WriteLine(strParam);
                    }
                }

                DataTable tabela = new DataTable();
                cmd.CommandText = strQuery;
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                adapter.Fill(tabela);
                DataGridViewColumn sortCol = null;
                System.Windows.Forms.SortOrder sortOrder = System.Windows.Forms.SortOrder.None;
                // The sorted column and direction are captured before DataSource is replaced,
                // because a new data source resets the grid's sort.
                if(!this.m_bDisableSort)
                {
                    if(this.SortedColumn != null)
                    {
                        sortCol = this.SortedColumn;
                        sortOrder = this.SortOrder;
                    }
                }
                // The selection has to be saved while the old rows still exist; after DataSource
                // is assigned, SelectedRows refers to the new data.
                ZachowajSelekcje();
                this.DataSource = tabela;
                if(sortCol != null)
                {
                    String strSortOrder = sortOrder.ToString();
                    // Looked up again by name, because the columns of the new DataTable can be
                    // different objects from the captured one. A column missing from the new
                    // result set ends up in the catch.
                    DataGridViewColumn col = Columns[sortCol.Name];
                    if(strSortOrder == "Ascending")
                        Sort(col, System.ComponentModel.ListSortDirection.Ascending);
                    else
                        Sort(col, System.ComponentModel.ListSortDirection.Descending);
                }
                // Restored after sorting, so the scroll position and selection apply to the final
                // row order.
                PrzywrocSelekcje();
            }
            catch (Exception r)
            {
                Console.WriteLine(strParam);
                BriralorLog.getInstance().SimpleWriteToLogAppend(r.Message + " BŁĄD przy odświeżaniu grida: \n" + strQuery, "Errors.txt", BriralorLog.LOG_ERROR, true);
            }
        }

        /// <summary>
        /// Same flow as RefreshGrid, but with no null guard, no per-key error handling and a very
        /// long command timeout, and it always restores the previous sort whatever m_bDisableSort
        /// says.
        /// </summary>
        public void RefreshGridNoTimeout(SqlConnection sqlConn)
        {
            String strQuery = this._strQuery;
            try
            {
                SqlCommand cmd = new SqlCommand("", sqlConn);
                foreach (Object key in _briralorControls.Keys)
                {
                    BriralorControl kontrolka = (BriralorControl)_briralorControls[key];
                    strQuery = WstawWartosc(cmd, strQuery, key.ToString(), kontrolka.GetCurrentVal());
                }

                DataTable tabela = new DataTable();
                cmd.CommandText = strQuery;
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                // CommandTimeout is in seconds, so 999999 lets a slow query run for more than
                // eleven days before ADO.NET gives up.
                adapter.SelectCommand.CommandTimeout = 999999;
                adapter.Fill(tabela);
                DataGridViewColumn sortCol = null;
                System.Windows.Forms.SortOrder sortOrder = System.Windows.Forms.SortOrder.None;
                if(SortedColumn != null)
                {
                    sortCol = this.SortedColumn;
                    sortOrder = this.SortOrder;
                }
                ZachowajSelekcje();
                this.DataSource = tabela;
                if(sortCol != null)
                {
                    String strSortOrder = sortOrder.ToString();
                    DataGridViewColumn col = Columns[sortCol.Name];
                    if (strSortOrder == "Ascending")
                        Sort(col, System.ComponentModel.ListSortDirection.Ascending);
                    else
                        Sort(col, System.ComponentModel.ListSortDirection.Descending);
                }
                PrzywrocSelekcje();
            }
            catch (Exception r)
            {
                BriralorLog.getInstance().SimpleWriteToLogAppend(r.Message.ToString() + " BŁĄD przy odświeżaniu grida: " + strQuery, "Errors.txt", BriralorLog.LOG_ERROR, true);
            }
        }
        #endregion
            #region Menu grida
            /// <summary>
            /// Context menu created by Initialize when the grid has none of its own. The item
            /// fields below each hold the most recently added item of their kind.
            /// </summary>
            private ContextMenuStrip gridMenu;
            private Telvotia.Controls.ClonableToolStripMenuItem separatorMenuItem;
            private System.ComponentModel.IContainer components;
            private Telvotia.Controls.ClonableToolStripMenuItem kopiujListęCTRLXToolStripMenuItem;
            private Telvotia.Controls.ClonableToolStripMenuItem kopiujListęSelCTRLXToolStripMenuItem;
            private Telvotia.Controls.ClonableToolStripMenuItem parametryListyCTRLF10ToolStripMenuItem;
            private Telvotia.Controls.ClonableToolStripMenuItem szukajCTRLFToolStripMenuItem;
            private Telvotia.Controls.ClonableToolStripMenuItem szukaj_EX_CTRLFToolStripMenuItem;
            private PrintDocument printDocument;
            private PrintDialog printDialog;
            private PrintPreviewDialog printPreviewDialog;
            private Telvotia.Controls.ClonableToolStripMenuItem filterToolStripMenuItem;
            private Telvotia.Controls.ClonableToolStripMenuItem drukujListeMenuItem;
            private Telvotia.Controls.ClonableToolStripMenuItem kolorWarunkowyMenuItem;
            private Telvotia.Controls.ClonableToolStripMenuItem OdswiezListeMenuItem;
            private Telvotia.Controls.ClonableToolStripMenuItem OProgramieMenuItem;
            private Telvotia.Controls.ClonableToolStripMenuItem ZapiszUstawieniaMenuItem;
            #endregion

        #region Initialization
        /// <summary>
        /// Creates fresh print, print-dialog and preview objects and registers the grid with
        /// PrintingDataGridViewProvider. The header and footer both use m_strTytul, at 12 pt and 10
        /// pt Arial.
        /// </summary>
        public void ReInitializePrint()
        {
            printDocument = new System.Drawing.Printing.PrintDocument();
            printDialog = new PrintDialog();
            printPreviewDialog = new PrintPreviewDialog();
            printDialog.Document = printDocument;
            printDialog.UseEXDialog = true;
            printPreviewDialog.AutoScrollMargin = new System.Drawing.Size(0, 0);
            printPreviewDialog.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            printPreviewDialog.ClientSize = new System.Drawing.Size(400, 300);
            printPreviewDialog.Document = printDocument;
            printPreviewDialog.Enabled = true;
            printPreviewDialog.Name = "printPreviewDialog1";
            printPreviewDialog.Visible = false;
            // The provider is attached to this printDocument instance. Calling any initializer
            // again replaces the document, and printing goes through whichever document was
            // created last.
            PrintingDataGridViewProvider.Create
                (printDocument, this, true, true, true,
                new TitlePrintBlock(m_strTytul, Color.Black, new System.Drawing.Font("Arial", 12f)),
                null,
                new TitlePrintBlock(m_strTytul, Color.Black, new System.Drawing.Font("Arial", 10f))
                );
        }

        /// <summary>
        /// Print setup with optional landscape orientation and m_strStopka as the footer.
        /// nAlignment 1 sets the title's StringFormat alignment to Near; other values leave the new
        /// StringFormat at its defaults.
        /// </summary>
        public void ReInitializePrintDoc4(bool bLandscape, int nAlignment)
        {
            printDocument = new System.Drawing.Printing.PrintDocument();
            printDialog = new PrintDialog();
            printPreviewDialog = new PrintPreviewDialog();
            if (bLandscape)
            {
                // DefaultPageSettings returns the document's own settings object, so changing its
                // Landscape property changes the document.
                PageSettings ustawienia = printDocument.DefaultPageSettings;
                ustawienia.Landscape = true;
            }
            printDialog.Document = printDocument;
            printDialog.UseEXDialog = true;
            printPreviewDialog.AutoScrollMargin = new System.Drawing.Size(0, 0);
            printPreviewDialog.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            printPreviewDialog.ClientSize = new System.Drawing.Size(400, 300);
            printPreviewDialog.Document = printDocument;
            printPreviewDialog.Enabled = true;
            printPreviewDialog.Name = "printPreviewDialog1";
            printPreviewDialog.Visible = false;
            StringFormat formatTytulu = new StringFormat();
            if (nAlignment == 1)
            {
                formatTytulu.Alignment = StringAlignment.Near;
            }
            PrintingDataGridViewProvider.Create
                (printDocument, this, true, true, true,
                new TitlePrintBlock(m_strTytul, Color.Black, new System.Drawing.Font("Arial", 10f), formatTytulu),
                null,
                new TitlePrintBlock(m_strStopka, Color.Black, new System.Drawing.Font("Arial", 10f))
                );
        }

        /// <summary>
        /// Print setup with caller-supplied margins, given in hundredths of an inch as
        /// System.Drawing.Printing margins use, a title block and no footer.
        /// </summary>
        public void ReInitializePrintDoc3(bool bLandscape, int nMargTop, int nMargBottom, int nMargLeft, int nMargRight)
        {
            printDocument = new System.Drawing.Printing.PrintDocument();
            printDialog = new PrintDialog();
            printPreviewDialog = new PrintPreviewDialog();
            if (bLandscape)
            {
                PageSettings ustawienia = printDocument.DefaultPageSettings;
                ustawienia.Landscape = true;
            }
            PageSettings marginesy = printDocument.DefaultPageSettings;
            marginesy.Margins.Top = nMargTop;
            marginesy.Margins.Bottom = nMargBottom;
            marginesy.Margins.Left = nMargLeft;
            marginesy.Margins.Right = nMargRight;
            printDialog.Document = printDocument;
            printDialog.UseEXDialog = true;
            printPreviewDialog.AutoScrollMargin = new System.Drawing.Size(0, 0);
            printPreviewDialog.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            printPreviewDialog.ClientSize = new System.Drawing.Size(400, 300);
            printPreviewDialog.Document = printDocument;
            printPreviewDialog.Enabled = true;
            printPreviewDialog.Name = "printPreviewDialog1";
            printPreviewDialog.Visible = false;
            PrintingDataGridViewProvider.Create
                (printDocument, this, true, true, true,
                new TitlePrintBlock(m_strTytul, Color.Black, new System.Drawing.Font("Arial", 10f)),
                null,
                null
                );
        }

        /// <summary>
        /// Print setup with fixed half-inch margins, 50 hundredths on every side, plus the title
        /// and the m_strStopka footer.
        /// </summary>
        public void ReInitializePrintDoc2(bool bLandscape)
        {
            printDocument = new System.Drawing.Printing.PrintDocument();
            printDialog = new PrintDialog();
            printPreviewDialog = new PrintPreviewDialog();
            if (bLandscape)
            {
                PageSettings ustawienia = printDocument.DefaultPageSettings;
                ustawienia.Landscape = true;
            }
            PageSettings marginesy = printDocument.DefaultPageSettings;
            marginesy.Margins.Top = 50;
            marginesy.Margins.Bottom = 50;
            marginesy.Margins.Left = 50;
            marginesy.Margins.Right = 50;
            printDialog.Document = printDocument;
            printDialog.UseEXDialog = true;
            printPreviewDialog.AutoScrollMargin = new System.Drawing.Size(0, 0);
            printPreviewDialog.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            printPreviewDialog.ClientSize = new System.Drawing.Size(400, 300);
            printPreviewDialog.Document = printDocument;
            printPreviewDialog.Enabled = true;
            printPreviewDialog.Name = "printPreviewDialog1";
            printPreviewDialog.Visible = false;
            PrintingDataGridViewProvider.Create
                (printDocument, this, true, true, true,
                new TitlePrintBlock(m_strTytul, Color.Black, new System.Drawing.Font("Arial", 10f)),
                null,
                new TitlePrintBlock(m_strStopka, Color.Black, new System.Drawing.Font("Arial", 10f))
                );
        }

        /// <summary>
        /// Builds the optional parts selected by the m_bEnable* flags, so the flags must be set
        /// first. Each call creates new print objects and appends another full set of menu items.
        /// </summary>
        public void Initialize()
        {
            // Print objects exist only when m_bEnablePrint is set or a ReInitializePrint* method
            // has run. Otherwise the print methods reach a null object and their catches return.
            if(this.m_bEnablePrint)
                    {
                        printDocument = new System.Drawing.Printing.PrintDocument();
                        printDialog = new PrintDialog();
                        printPreviewDialog = new PrintPreviewDialog();
                        printDialog.Document = printDocument;
                        printDialog.UseEXDialog = true;
                        printPreviewDialog.AutoScrollMargin = new System.Drawing.Size(0, 0);
                        printPreviewDialog.AutoScrollMinSize = new System.Drawing.Size(0, 0);
                        printPreviewDialog.ClientSize = new System.Drawing.Size(400, 300);
                        printPreviewDialog.Document = printDocument;
                        printPreviewDialog.Enabled = true;
                        printPreviewDialog.Name = "printPreviewDialog1";
                        printPreviewDialog.Visible = false;
                        PrintingDataGridViewProvider.Create
                            (printDocument, this, true, true, true,
                            new TitlePrintBlock(m_strTytul, Color.Black),
                            null,
                            null
                            );
                    }

            if(this.m_bEnableMenu)
            {
                components = new System.ComponentModel.Container();
                // Reuses a context menu assigned by the form, adding a separator line before the
                // grid's own items. Otherwise it creates and attaches gridMenu.
                if(this.ContextMenuStrip == null)
                {
                    this.gridMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
                    this.gridMenu.SuspendLayout();
                    this.gridMenu.Name = "gridMenu";
                    this.gridMenu.Size = new System.Drawing.Size(215, 92);
                    this.gridMenu.ResumeLayout(false);
                    this.ContextMenuStrip = gridMenu;
                }
                else
                {
                    this.AddSeparatorMenuItem();
                }
                // Items are appended in this fixed order, each only when its flag is set.
                if(this.m_bEnableParametry)
                    this.AddParametryMenuItem();
                if(this.m_bEnableSearch)
                    this.AddSearchMenuItem();
                if(this.m_bEnableSearchEx)
                    this.AddSearchExMenuItem();
                if(this.m_bEnableFilter)
                    this.AddFilterMenuItem();
                if(this.m_bEnableCopy)
                    this.AddCopyMenuItem();
                if(this.m_bEnablePrint)
                    this.AddDrukujMenuItem();
                if(this.m_bEnableRefresh)
                    this.AddOdswiezMenuItem();
                if(this.m_bEnableInfo)
                    this.AddOProgramieMenuItem();
                if(this.m_bEnableSaveSettings)
                    this.AddSaveSettingsMenuItem();
                // Enabling the colour menu also sets m_bKolorowanyWarunkowo, which the colour-rule
                // load and save methods need before they do anything.
                if(this.m_bEnableWarunkowyKolor)
                {
                    this.AddKoloryWarunkoweMenuItem();
                    m_bKolorowanyWarunkowo = true;
                }
            }
        }
        #endregion

        #region Funkcje kolorujące
        /// <summary>
        /// Forces the displayed rows to repaint so CellFormatting reapplies the colour rules. Rows
        /// scrolled out of view are colored when they are painted later.
        /// </summary>
        public void Koloruj()
        {
            try
            {
                int iLines2Disp = this.DisplayedRowCount(true);

                int first2Disp = this.FirstDisplayedCell.RowIndex;
                // DisplayedRowCount(true) counts partly visible rows too. For example, with row 10
                // at the top and 15 rows shown, rows 10 through 24 are refreshed. With no rows,
                // FirstDisplayedCell is null and the catch ends the call.
                int bound = first2Disp + iLines2Disp - 1;
                for(int i = first2Disp; i <= bound; i++)
                {
                    foreach(DataGridViewCell kom in this.Rows[i].Cells)
                    {
                        // Assigning a cell's value back to itself makes the grid invalidate that
                        // cell, which triggers CellFormatting on the next paint without changing
                        // any data.
                        kom.Value = kom.Value;
                    }
                }
            } catch(Exception x)
            {
            }
        }
        #endregion

        #region Menu
        /// <summary>
        /// The separator is a disabled menu item whose text is a row of dashes, not a
        /// ToolStripSeparator.
        /// </summary>
        public void AddSeparatorMenuItem()
        {
            this.separatorMenuItem = new ClonableToolStripMenuItem();
            this.ContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.separatorMenuItem});
            this.separatorMenuItem.Name = "Separator";
            this.separatorMenuItem.Size = new System.Drawing.Size(214, 22);
            this.separatorMenuItem.Text = "----------------";
            this.separatorMenuItem.Enabled = false;
        }

        /// <summary>
        /// Needs ContextMenuStrip to be set already. Initialize guarantees that, but a direct call
        /// on a grid without a menu throws.
        /// </summary>
        public void AddSearchMenuItem()
        {
            this.szukajCTRLFToolStripMenuItem = new Telvotia.Controls.ClonableToolStripMenuItem();
            this.ContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.szukajCTRLFToolStripMenuItem});
            // 
            // szukajCTRLFToolStripMenuItem
            // 
            this.szukajCTRLFToolStripMenuItem.Name = "szukajCTRLFToolStripMenuItem";
            this.szukajCTRLFToolStripMenuItem.Size = new System.Drawing.Size(214, 22);
            this.szukajCTRLFToolStripMenuItem.Text = "Szukaj (CTRL F)";
            this.szukajCTRLFToolStripMenuItem.Click += new System.EventHandler(this.szukajCTRLFToolStripMenuItem_Click);
        }

        public void AddSearchExMenuItem()
        {
            this.szukaj_EX_CTRLFToolStripMenuItem = new Telvotia.Controls.ClonableToolStripMenuItem();
            this.ContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.szukaj_EX_CTRLFToolStripMenuItem});
            // 
            // szukaj_EX_CTRLFToolStripMenuItem
            // 
            this.szukaj_EX_CTRLFToolStripMenuItem.Name = "szukaj_EX_CTRLFToolStripMenuItem";
            this.szukaj_EX_CTRLFToolStripMenuItem.Size = new System.Drawing.Size(214, 22);
            this.szukaj_EX_CTRLFToolStripMenuItem.Text = "Szukaj (CTRL F)";
            this.szukaj_EX_CTRLFToolStripMenuItem.Click += new System.EventHandler(this.szukaj_EX_CTRLF_EX_ToolStripMenuItem);
        }

        public void AddFilterMenuItem()
        {
            this.filterToolStripMenuItem = new Telvotia.Controls.ClonableToolStripMenuItem();
            this.ContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.filterToolStripMenuItem});
            // 
            // filterToolStripMenuItem
            // 
            this.filterToolStripMenuItem.Name = "filterCTRLFToolStripMenuItem";
            this.filterToolStripMenuItem.Size = new System.Drawing.Size(214, 22);
            this.filterToolStripMenuItem.Text = "Filtruj (CTRL F8)";
            this.filterToolStripMenuItem.Click += new System.EventHandler(this.filterToolStripMenuItem_Click);
        }

        public void AddKoloryWarunkoweMenuItem()
        {
            this.kolorWarunkowyMenuItem = new Telvotia.Controls.ClonableToolStripMenuItem();
            this.ContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.kolorWarunkowyMenuItem});
            // 
            // kolorWarunkowyMenuItem
            // 
            this.kolorWarunkowyMenuItem.Name = "kolorWarunkowyMenuItem";
            this.kolorWarunkowyMenuItem.Size = new System.Drawing.Size(214, 22);
            this.kolorWarunkowyMenuItem.Text = "Kolorowanie warunkowe";
            this.kolorWarunkowyMenuItem.Click += new System.EventHandler(this.kolorWarunkowyMenuItem_Click);
        }

        public void AddCopyMenuItem()
        {
            this.kopiujListęCTRLXToolStripMenuItem = new Telvotia.Controls.ClonableToolStripMenuItem();
            this.ContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.kopiujListęCTRLXToolStripMenuItem});
            // 
            // kopiujListęCTRLXToolStripMenuItem
            // 
            this.kopiujListęCTRLXToolStripMenuItem.Name = "kopiujListęCTRLXToolStripMenuItem";
            this.kopiujListęCTRLXToolStripMenuItem.Size = new System.Drawing.Size(214, 22);
            // Language code 1 gives an English caption without the shortcut hint; any other code
            // keeps the default caption.
            if (BriralorApplication.getInstance().GetLang() == 1)
            {
                this.kopiujListęCTRLXToolStripMenuItem.Text = "Copy list to clipboard";
            }
            else
            {
                this.kopiujListęCTRLXToolStripMenuItem.Text = "Kopiuj listę (CTRL X)";
            }
            this.kopiujListęCTRLXToolStripMenuItem.Click += new System.EventHandler(this.kopiujListęCTRLXToolStripMenuItem_Click);
        }

        public void AddParametryMenuItem()
        {
            this.parametryListyCTRLF10ToolStripMenuItem = new Telvotia.Controls.ClonableToolStripMenuItem();
            this.ContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.parametryListyCTRLF10ToolStripMenuItem});
            // 
            // parametryListyCTRLF10ToolStripMenuItem
            // 
            this.parametryListyCTRLF10ToolStripMenuItem.Name = "parametryListyCTRLF10ToolStripMenuItem";
            this.parametryListyCTRLF10ToolStripMenuItem.Size = new System.Drawing.Size(214, 22);
            this.parametryListyCTRLF10ToolStripMenuItem.Text = "Parametry listy (CTRL F10)";
            this.parametryListyCTRLF10ToolStripMenuItem.Click += new System.EventHandler(this.parametryListyCTRLF10ToolStripMenuItem_Click);
        }

        public void AddDrukujMenuItem()
        {
            this.drukujListeMenuItem = new Telvotia.Controls.ClonableToolStripMenuItem();
            this.ContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.drukujListeMenuItem});
            // 
            // drukujListeMenuItem
            // 
            this.drukujListeMenuItem.Name = "drukujListeMenuItem";
            this.drukujListeMenuItem.Size = new System.Drawing.Size(214, 22);
            if (BriralorApplication.getInstance().GetLang() == 1)
            {
                this.drukujListeMenuItem.Text = "Print";
            }
            else
            {
                this.drukujListeMenuItem.Text = "Drukuj listę (CTRL P)";
            }
            this.drukujListeMenuItem.Click += new System.EventHandler(this.drukujListeMenuItem_Click);
        }

        public void AddOdswiezMenuItem()
        {
            this.OdswiezListeMenuItem = new Telvotia.Controls.ClonableToolStripMenuItem();
            this.ContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.OdswiezListeMenuItem});
            // 
            // OdswiezListeMenuItem
            // 
            this.OdswiezListeMenuItem.Name = "OdswiezListeMenuItem";
            this.OdswiezListeMenuItem.Size = new System.Drawing.Size(214, 22);
            this.OdswiezListeMenuItem.Text = "Odśwież listę (F5)";
            this.OdswiezListeMenuItem.Click += new System.EventHandler(this.OdswiezListeMenuItem_Click);
        }

        public void AddSaveSettingsMenuItem()
        {
            this.ZapiszUstawieniaMenuItem = new Telvotia.Controls.ClonableToolStripMenuItem();
            this.ContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ZapiszUstawieniaMenuItem});
            // 
            // ZapiszUstawieniaMenuItem
            // 
            this.ZapiszUstawieniaMenuItem.Name = "ZapiszUstawieniaMenuItem";
            this.ZapiszUstawieniaMenuItem.Size = new System.Drawing.Size(214, 22);
            this.ZapiszUstawieniaMenuItem.Text = "Zapisz ustawienia listy";
            this.ZapiszUstawieniaMenuItem.Click += new System.EventHandler(this.ZapiszUstawienia_Click);
        }

        public void AddOProgramieMenuItem()
        {
            this.OProgramieMenuItem = new Telvotia.Controls.ClonableToolStripMenuItem();
            this.ContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.OProgramieMenuItem});
            // 
            // OProgramieMenuItem
            // 
            this.OProgramieMenuItem.Name = "OProgramieMenuItem";
            this.OProgramieMenuItem.Size = new System.Drawing.Size(214, 22);
            this.OProgramieMenuItem.Text = "Informacje (F1)";
            this.OProgramieMenuItem.Click += new System.EventHandler(this.OProgramieMenuItem_Click);
        }

        private void kopiujListęCTRLXToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.copyToClipboard();
        }

        private void kopiujListęSelCTRLXToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.copyToClipboardSelected();
        }

        private void parametryListyCTRLF10ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Parametry();
        }

        private void drukujListeMenuItem_Click(object sender, EventArgs e)
        {
            this.DrukujListe();
        }

        /// <summary>
        /// Reloads with the connection from SetConnection, so the item has no effect until a
        /// connection is stored.
        /// </summary>
        private void OdswiezListeMenuItem_Click(object sender, EventArgs e)
        {
            this.RefreshGrid(this._sqlConn);
        }

        /// <summary>
        /// Shows the modal information window with the application's name and version and this
        /// grid's connection.
        /// </summary>
        private void OProgramieMenuItem_Click(object sender, EventArgs e)
        {
            Telvotia.Forms.OProgramieForm okno = new Telvotia.Forms.OProgramieForm();
            okno.Text = BriralorApplication.getInstance().GetName() + " - informacje";
            okno.SetConnection(this._sqlConn);
            okno.lblWersja.Text = BriralorApplication.getInstance().GetVersion();
            okno.ShowDialog();
        }
        /// <summary>
        /// Saves the layout first, then the widths and sort. SaveColumnSettings creates the
        /// per-column subkeys under _keyName, and SaveColumnsWidth writes its values directly into
        /// _keyName.
        /// </summary>
        private void ZapiszUstawienia_Click(object sender, EventArgs e)
        {
            this.SaveColumnSettings();
            this.SaveColumnsWidth();
        }

        #endregion

        #region "Funkcje drukujące"
        /// <summary>
        /// Prints straight to the default printer without a dialog. If no print setup has run, the
        /// null document throws and the call returns quietly.
        /// </summary>
        public void DrukujListeImmidiateEx()
        {
            try
            {
                printDocument.Print();
            }catch(Exception e)
            {
                return;
            }
        }

        /// <summary>
        /// Prints at once after the printer dialog is confirmed, with no preview. It returns the
        /// dialog result, or Cancel when the print objects are missing or printing fails.
        /// </summary>
        public DialogResult DrukujListeImmidiate()
        {
            try
            {
                DialogResult result = DialogResult.Cancel;
                result = printDialog.ShowDialog();

                if (result == DialogResult.OK)
                {
                    printDocument.Print();
                    return result;
                }
                return result;
            }
            catch (Exception e)
            {
                return DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Printer dialog first, then a modal preview owned by this grid. The preview's result is
        /// returned only when the printer dialog was confirmed.
        /// </summary>
        public DialogResult DrukujListe()
        {
            try
            {
                
                DialogResult result = DialogResult.Cancel;

                result = printDialog.ShowDialog();

                if (result == DialogResult.OK)
                {
                    return printPreviewDialog.ShowDialog(this);

                }
                return result;
            }catch(Exception e)
            {
                Console.WriteLine(e.Message.ToString());
                return DialogResult.Cancel;
            }
        }
        #endregion

        #region Otwieranie okien z menu
        private void szukajCTRLFToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WyszukiwanieGridForm okno = new WyszukiwanieGridForm();
            okno.grid = this;
            okno.Show();
        }

        private void szukaj_EX_CTRLF_EX_ToolStripMenuItem(object sender, EventArgs e)
        {
            WyszukiwanieWDolGridForm okno = new WyszukiwanieWDolGridForm();
            okno.grid = this;
            okno.Show();
        }

        /// <summary>
        /// After filtering, the displayed rows are recoloured when conditional colouring is on,
        /// since the filter changes which rows are on screen.
        /// </summary>
        private void filterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Filtruj();
            if(m_bEnableWarunkowyKolor)
            {
                this.Koloruj();
            }
        }

        private void kolorWarunkowyMenuItem_Click(object sender, EventArgs e)
        {
            this.KolorowanieWarunkowe();
        }

        #endregion

        #region Wyświetlanie okien
        /// <summary>
        /// Opens the colour-rule editor with the names of the visible columns. On OK, the rules are
        /// saved to the registry and the visible rows repainted. Any error, including one from the
        /// form, is swallowed.
        /// </summary>
        public void KolorowanieWarunkowe()
        {
            try
            {
                KoloryWarunkoweForm form = new KoloryWarunkoweForm();
                int nCount = 0;
                // Two passes, one to count and one to fill, size the array exactly. Names are
                // listed in Columns order, not display order.
                foreach (DataGridViewColumn kol in this.Columns)
                {
                    if (kol.Visible)
                    {
                        nCount++;
                    }
                }
                String[] kolumny = new String[nCount];
                int i = 0;
                foreach (DataGridViewColumn kol in this.Columns)
                {
                    if (kol.Visible)
                    {
                        kolumny[i] = kol.Name;
                        i++;
                    }
                }
                form.m_ListaPol = kolumny;
                form.m_Owner = this;
                if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    this.SaveWarunkoweKolorySettings();
                    this.Koloruj(null, null);
                }
            }
            catch (Exception t)
            {
            }
        }
        /// <summary>
        /// Applies or clears the row filter on the bound DataTable's default view. If DataSource is
        /// not a DataTable, or the phrase is not a valid filter expression, the exception is
        /// swallowed and the view stays as it was.
        /// </summary>
        public void TriggerFilterPhrase()
        {
            try
            {
                if (this.m_bFilterOn)
                {
                    ((DataTable)this.DataSource).DefaultView.RowFilter = this.m_strFilterPhrase;
                }
                else
                {
                    ((DataTable)this.DataSource).DefaultView.RowFilter = "";
                }
            }
            catch (Exception e)
            {
            }
        }
        /// <summary>
        /// Runs the filter dialog over the visible column names. On OK, it takes the dialog's
        /// phrase, applies it, restores the id-based selection, saves the filter settings and
        /// raises Filtered. m_bFilterOn is not changed here.
        /// </summary>
        public void Filtruj()
        {
            try
            {
                AdvFilterForm form = new AdvFilterForm();
                int nCount = 0;
                foreach (DataGridViewColumn kol in this.Columns)
                {
                    if (kol.Visible)
                    {
                        nCount++;
                    }
                }
                String[] kolumny = new String[nCount];
                int i = 0;
                foreach (DataGridViewColumn kol in this.Columns)
                {
                    if (kol.Visible)
                    {
                        kolumny[i] = kol.Name;
                        i++;
                    }
                }
                form.m_ListaPol = kolumny;
                form.m_Owner = this;
                if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // The selection is saved before the row filter changes, because rows leaving
                    // the view would drop out of SelectedRows.
                    this.ZachowajSelekcje();
                    this.m_strFilterPhrase = form.m_strFilterPhrase;
                    this.TriggerFilterPhrase();
                    this.PrzywrocSelekcje();
                    this.SaveFilterSettings();
                    try
                    {
                        this.Filtered(this, null);
                    }
                    catch (Exception e)
                    {
                    }
                }
            }
            catch (Exception e)
            {
            }

        }
        #endregion

        public void AddToControlsHashtable(BriralorControl control, String strName)
        {
            this._briralorControls.Add(strName, control);
        }

        /// <summary>
        /// Must be set before any save or load of settings, because every registry path is built
        /// from it.
        /// </summary>
        public void setKeyName(String strKeyName)
        {
            this._keyName = strKeyName;
        }
        #region Save and Read grid settings

        /// <summary>
        /// Writes every column's width and the current sort to Software\&lt;_keyName&gt;.
        /// OpenSubKey does not create the subkey, so a load or a SaveColumnSettings must have
        /// created it first; nothing here catches the failure.
        /// </summary>
        public void SaveColumnsWidth()
        {
            RegistryKey rk = null;
            if (BriralorApplication.getInstance().m_bLocalMachine)
                rk = Registry.LocalMachine.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
            else
                rk = Registry.CurrentUser.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
            rk = rk.OpenSubKey(this._keyName, true);
            foreach (DataGridViewColumn col in this.Columns)
            {
                // Spaces become underscores in the value name, so "Data wyst" is stored as
                // "Data_wyst". LoadColumnsWidth applies the same replacement when reading.
                rk.SetValue(col.Name.ToString().Replace(" ", "_"), col.Width);
            }
            // The sort is stored only when a column is sorted. Earlier SortColumn and SortOrder
            // values stay in place otherwise.
            if (this.SortedColumn != null)
            {
                rk.SetValue("SortColumn", this.SortedColumn.Name.ToString());
                rk.SetValue("SortOrder", this.SortOrder.ToString());
            }
        }

        /// <summary>
        /// Restores column widths and the saved sort. CreateSubKey makes the subkey if it is
        /// missing, so the first load on a machine just finds no values.
        /// </summary>
        public void LoadColumnsWidth()
        {
            String strColName = "";
            // strAlert records the last step reached, so the console message in the outer catch
            // shows where reading stopped.
            String strAlert = "1";
            try
            {
                RegistryKey rk = null;
                if (BriralorApplication.getInstance().m_bLocalMachine)
                    rk = Registry.LocalMachine.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
                else
                    rk = Registry.CurrentUser.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
                rk = rk.CreateSubKey(this._keyName);

                String strSortColName = rk.GetValue("SortColumn", "NONE").ToString();
                foreach (DataGridViewColumn col in this.Columns)
                {
                    strColName = col.Name;
                    strAlert = "1";
                    // Widths are read as DWORDs with -1 as the "not stored" default. A value
                    // stored as a different registry type fails the cast and ends the loop through
                    // the outer catch.
                    int nWidth = (int)rk.GetValue(col.Name.Replace(" ", "_"), -1);
                    strAlert = "2";
                    if (col != null && nWidth != -1)
                    {
                        try
                        {
                            strAlert = "3";
                            col.Width = nWidth;
                        }
                        catch (Exception b)
                        {
                        }
                    }
                    strAlert = "4";
                    // The saved sort column is compared with the unmodified column name, matching
                    // how SaveColumnsWidth writes it. A missing SortOrder defaults to Ascending.
                    if (col.Name.ToString() == strSortColName)
                    {
                        try
                        {
                            strAlert = "5";
                            String strSortOrder = rk.GetValue("SortOrder", "Ascending").ToString();
                            if (strSortOrder == "Ascending")
                            {
                                strAlert = "6";
                                this.Sort(col, System.ComponentModel.ListSortDirection.Ascending);
                            }
                            else
                            {
                                strAlert = "7";
                                this.Sort(col, System.ComponentModel.ListSortDirection.Descending);
                            }
                        }
                        catch (Exception b)
                        {
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(strColName + " " + e.Message.ToString() + " " + strAlert);
            }
        }
        /// <summary>
        /// Right-aligns the column and formats it with "n0", group separators and no decimals.
        /// Under en-US, 12345.6 shows as "12,346".
        /// </summary>
        public void SetIloscCalk(string strColumName)
        {
            try
            {
                this.Columns[strColumName].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                this.Columns[strColumName].DefaultCellStyle.Format = "n0";
            }
            catch (Exception e)
            {
                BriralorLog.getInstance().SimpleWriteToLogAppend("Błąd ustawiania kolumny " + strColumName + ":" + e.Message, "Errors.txt", BriralorLog.LOG_ERROR, true);
            }
        }

        /// <summary>
        /// Two-decimal number format by column position. A bad index is logged to Errors.txt and
        /// not rethrown.
        /// </summary>
        public void SetCurrencyColumn(int nIndex)
        {
            try
            {
                this.Columns[nIndex].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                this.Columns[nIndex].DefaultCellStyle.Format = "n2";
            }
            catch (Exception e)
            {
                BriralorLog.getInstance().SimpleWriteToLogAppend("Błąd ustawiania kolumny " + nIndex.ToString() + ":" + e.Message, "Errors.txt", BriralorLog.LOG_ERROR, true);
            }
        }
        
        public void SetCurrencyColumn(string strColumName)
        {
            try
            {
                this.Columns[strColumName].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                this.Columns[strColumName].DefaultCellStyle.Format = "n2";
            }
            catch (Exception e)
            {
                BriralorLog.getInstance().SimpleWriteToLogAppend("Błąd ustawiania kolumny " + strColumName + ":" + e.Message, "Errors.txt", BriralorLog.LOG_ERROR, true);
            }
        }

        /// <summary>
        /// Right-aligns the column and picks "n0" through "n10" from nIloscMiejscPoPrzecinku. For
        /// example, 3 shows 1234.5 as "1,234.500" under en-US. Values outside 0..10 change only the
        /// alignment.
        /// </summary>
        public void SetCurrencyColumnEx(string strColumName, int nIloscMiejscPoPrzecinku)
        {
            try
            {
                this.Columns[strColumName].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                switch (nIloscMiejscPoPrzecinku)
                {
                    case 0:
                        this.Columns[strColumName].DefaultCellStyle.Format = "n0";
                        break;
                    case 1:
                        this.Columns[strColumName].DefaultCellStyle.Format = "n1";
                        break;
                    case 2:
                        this.Columns[strColumName].DefaultCellStyle.Format = "n2";
                        break;
                    case 3:
                        this.Columns[strColumName].DefaultCellStyle.Format = "n3";
                        break;
                    case 4:
                        this.Columns[strColumName].DefaultCellStyle.Format = "n4";
                        break;
                    case 5:
                        this.Columns[strColumName].DefaultCellStyle.Format = "n5";
                        break;
                    case 6:
                        this.Columns[strColumName].DefaultCellStyle.Format = "n6";
                        break;
                    case 7:
                        this.Columns[strColumName].DefaultCellStyle.Format = "n7";
                        break;
                    case 8:
                        this.Columns[strColumName].DefaultCellStyle.Format = "n8";
                        break;
                    case 9:
                        this.Columns[strColumName].DefaultCellStyle.Format = "n9";
                        break;
                    case 10:
                        this.Columns[strColumName].DefaultCellStyle.Format = "n10";
                        break;
                }
            }
            catch (Exception e)
            {
                BriralorLog.getInstance().SimpleWriteToLogAppend("Błąd ustawiania kolumny " + strColumName + ":" + e.Message, "Errors.txt", BriralorLog.LOG_ERROR, true);
            }
        }

        /// <summary>
        /// Names are compared as they are when hiding, and a name added twice is simply hidden
        /// twice.
        /// </summary>
        public void AddToHiddenColumns(String strColumnName)
        {
            _hiddenColumns.Add(strColumnName);
        }

        public void AddToTotallyHiddenColumns(String strColumnName)
        {
            _totallyHiddenColumns.Add(strColumnName);
        }

        public void RemoveFromHiddenColumns(String strColumnName)
        {
            _hiddenColumns.Remove(strColumnName);
        }

        /// <summary>
        /// Hides every listed column that exists in the grid. The null check skips names with no
        /// matching column, so the list can be filled before the data is bound.
        /// </summary>
        public virtual void LoadDefaultSettings()
        {
            for(int i = 0; i < _hiddenColumns.Count; i++)
            {
                String strCn = _hiddenColumns[i].ToString();
                DataGridViewColumn col = this.Columns[strCn];
                if(col != null)
                {
                    col.Visible = false;
                }
            }
        }

        /// <summary>
        /// Works like LoadDefaultSettings for the second list. Being non-virtual, it still runs
        /// when an override of LoadDefaultSettings changes what the first list does.
        /// </summary>
        public void HideTotallyHidden()
        {
            for(int i = 0; i < _totallyHiddenColumns.Count; i++)
            {
                String strCn = _totallyHiddenColumns[i].ToString();
                DataGridViewColumn col = this.Columns[strCn];
                if(col != null)
                {
                    col.Visible = false;
                }
            }
        }

        public void ClearFilter()
        {
            m_Filters.Clear();
        }

        public void ClearKoloryWarunkowe()
        {
            m_KoloryWarunkowe.Clear();
        }

        /// <summary>
        /// Reloads the colour rules from indexed registry values. Only called from
        /// LoadColumnSettings.
        /// </summary>
        private void LoadKoloryWarunkoweSettings()
        {
            // The list is emptied even when colouring is not enabled, so a grid without it never
            // keeps stale rules.
            m_KoloryWarunkowe.Clear();
            if(!m_bKolorowanyWarunkowo)
            {
                return;
            }
            RegistryKey rk = null;
            if (BriralorApplication.getInstance().m_bLocalMachine)
                rk = Registry.LocalMachine.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
            else
                rk = Registry.CurrentUser.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
            RegistryKey rkGrid = rk.CreateSubKey(this._keyName);

            // Any stored value other than "0" turns the rules on; a missing value counts as off.
            Object onKoloryObj = rkGrid.GetValue("KoloryWarunkoweOn", "0");
            if(onKoloryObj.ToString() != "0")
            {
                m_bKoloryOn = true;
            }
            else
            {
                m_bKoloryOn = false;
            }

            int i = 0;
            bool bFound = true;
            // Reads ColFilteredField0, ColFilteredField1 and so on, and stops at the first index
            // whose field is empty or missing, or at the first value that fails to parse.
            while(bFound)
            {
                try
                {
                    KoloryWarunkowe filtr = new KoloryWarunkowe();

                    String nFilterCol = rkGrid.GetValue("ColFilteredField" + i.ToString(), "").ToString();
                    if (nFilterCol != "")
                    {
                        filtr.m_strFilteredField = nFilterCol;
                        Object nFilterType = rkGrid.GetValue("ColFilterOperator" + i.ToString(), "");
                        filtr.m_nFilterOperator = int.Parse(nFilterType.ToString());
                        filtr.m_strFilterValue = rkGrid.GetValue("ColFilterValue" + i.ToString(), "").ToString();
                        filtr.m_strFilterValue2 = rkGrid.GetValue("ColFilter2Value" + i.ToString(), "").ToString();
                        String strDateValue = rkGrid.GetValue("ColFilterDateValue" + i.ToString(), "").ToString();
                        String strDateValue2 = rkGrid.GetValue("ColFilterDate2Value" + i.ToString(), "").ToString();
                        // Dates are stored and parsed with the fr-FR culture, day first, so they
                        // read back the same whatever the user's regional settings. A missing date
                        // string fails to parse, which drops that rule and ends the loop.
                        filtr.m_dtValue = DateTime.Parse(strDateValue, System.Globalization.CultureInfo.CreateSpecificCulture("fr-FR"));
                        filtr.m_dtValue2 = DateTime.Parse(strDateValue2, System.Globalization.CultureInfo.CreateSpecificCulture("fr-FR"));
                        Object nFilterWarunek = rkGrid.GetValue("ColFilteredWarunek" + i.ToString(), "-1").ToString();
                        filtr.m_KolorTekstu = Utlis.KolorFromRGB(rkGrid.GetValue("TextColor" + i.ToString(), "").ToString());
                        filtr.m_KolorTla = Utlis.KolorFromRGB(rkGrid.GetValue("BackColor" + i.ToString(), "").ToString());
                        this.m_KoloryWarunkowe.Add(filtr);
                    }
                    else
                    {
                        bFound = false;
                    }
                    i++;
                }
                catch (Exception e)
                {
                    bFound = false;
                }
            }
            // Hooks recolouring to sort and data-source changes. Each call to this method adds
            // another pair of handlers, so repeated loads run Koloruj several times per event.
            if(m_bKolorowanyWarunkowo)
            {
                this.Sorted += new EventHandler(this.Koloruj);
                this.DataSourceChanged += new EventHandler(this.Koloruj);
            }
        }

        /// <summary>
        /// Reloads the filter entries and the phrase, and applies the phrase at once when FilterOn
        /// is set. The RowFilter assignment is outside any try, so a non-DataTable source or a bad
        /// expression escapes to LoadColumnSettings.
        /// </summary>
        private void LoadFilterSettings()
        {
            RegistryKey rk = null;
            if (BriralorApplication.getInstance().m_bLocalMachine)
                rk = Registry.LocalMachine.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
            else
                rk = Registry.CurrentUser.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
            m_Filters.Clear();
            RegistryKey rkGrid = rk.CreateSubKey(this._keyName);
            // Same on/off convention as the colour rules: any value other than "0" enables the
            // filter.
            Object onFilterObj = rkGrid.GetValue("FilterOn", "0");
            if (onFilterObj.ToString() != "0")
            {
                m_bFilterOn = true;
            }
            else
            {
                m_bFilterOn = false;
            }

            int i = 0;
            bool bFound = true;
            while (bFound)
            {
                try
                {
                    GridFilter filtr = new GridFilter();

                    String nFilterCol = rkGrid.GetValue("FilteredField" + i.ToString(), "").ToString();
                    if (nFilterCol != "")
                    {
                        filtr.m_strFilteredField = nFilterCol;
                        Object nFilterType = rkGrid.GetValue("FilterOperator" + i.ToString(), "");
                        filtr.m_nFilterOperator = int.Parse(nFilterType.ToString());
                        filtr.m_strFilterValue = rkGrid.GetValue("FilterValue" + i.ToString(), "").ToString();
                        String strDateValue = rkGrid.GetValue("FilterDateValue" + i.ToString(), "").ToString();
                        filtr.m_dtValue = DateTime.Parse(strDateValue, System.Globalization.CultureInfo.CreateSpecificCulture("fr-FR"));
                        Object nFilterWarunek = rkGrid.GetValue("FilteredWarunek" + i.ToString(), "-1").ToString();
                        // The condition is stored as text and parsed back to int; a missing value
                        // falls back to "-1" before parsing.
                        filtr.m_nWarunek = int.Parse(nFilterWarunek.ToString());
                        this.m_Filters.Add(filtr);
                    }
                    else
                    {
                        bFound = false;
                    }
                    i++;
                }
                catch (Exception e)
                {
                    bFound = false;
                }
            }
            // The phrase is the only part the grid applies to its rows. The entries loaded above
            // are kept for the filter dialog and for saving.
            m_strFilterPhrase = rkGrid.GetValue("FilterPhrase", "").ToString();
            if(m_bFilterOn)
            {
                ((DataTable)this.DataSource).DefaultView.RowFilter = m_strFilterPhrase;
                try
                {
                    this.Filtered(this, null);
                }
                catch (Exception e)
                {
                }
            }
        }

        /// <summary>
        /// Restores everything saved by SaveColumnSettings: filters, colour rules, then per-column
        /// font, header text, header font, colours, alignment, format, visibility and display
        /// order. One exception anywhere stops the rest, including the column reordering.
        /// </summary>
        public void LoadColumnSettings()
        {
            try
            {
                // Filters load first and apply the phrase to the current DataSource, so the data
                // must already be bound when this runs.
                this.LoadFilterSettings();
                this.LoadKoloryWarunkoweSettings();
                RegistryKey rk = null;
                if (BriralorApplication.getInstance().m_bLocalMachine)
                    rk = Registry.LocalMachine.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
                else
                    rk = Registry.CurrentUser.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);

                Hashtable columnOrder = new Hashtable();
                foreach (DataGridViewColumn col in this.Columns)
                {
                    Console.WriteLine(col.Name);
                    // CreateSubKey opens or creates Software\<_keyName>\<column name>, so the
                    // first load leaves empty subkeys and every value falls back to its default.
                    RegistryKey rkColumn = rk.CreateSubKey(this._keyName + "\\" + col.Name);
                    String strColFont = rkColumn.GetValue("Font", "").ToString();
                    if (strColFont != "")
                    {
                        // Sizes are stored as text in the current culture's number format and
                        // parsed back the same way, with "10" as the default.
                        float fColFontSize = float.Parse(rkColumn.GetValue("FontSize", "10").ToString());
                        FontStyle styl = FontStyle.Regular;
                        // The stored int uses the FontStyle bit values that SaveColumnSettings
                        // builds: Bold 1, Italic 2, Underline 4, Strikeout 8. For example, 3
                        // restores bold italic.
                        int nStyl = (int)rkColumn.GetValue("FontStyle", 0);
                        styl = (FontStyle)nStyl;
                        Font ColFont = new System.Drawing.Font(
                            strColFont,
                            fColFontSize, styl);
                        col.DefaultCellStyle.Font = ColFont;
                    }
                    try
                    {
                        if (rkColumn.ToString() == "tc_Zysk1")
                        {
                            Console.WriteLine("AAAAAAAAAA");
                        }
                        String strColCaption = rkColumn.GetValue("HeaderText", "").ToString();
                        if (strColCaption != "")
                        {
                            col.HeaderText = strColCaption;
                        }
                    }
                    catch (Exception c)
                    {
                        Console.WriteLine(col.Name + " " + c.Message.ToString());
                    }

                    String strColHeaderFont = rkColumn.GetValue("HeaderFont", "").ToString();
                    if (strColHeaderFont != "")
                    {
                        float fColFontSize = float.Parse(rkColumn.GetValue("HeaderFontSize", "10").ToString());
                        FontStyle styl = FontStyle.Regular;
                        int nStyl = (int)rkColumn.GetValue("HeaderFontStyle", 0);
                        styl = (FontStyle)nStyl;
                        Font ColFont = new System.Drawing.Font(
                            strColHeaderFont,
                            fColFontSize, styl);
                        col.HeaderCell.Style.Font = ColFont;
                    }

                    String strColFontColor = rkColumn.GetValue("CellColor", "").ToString();
                    // Colours are stored as ARGB integers in text. "0" is the ARGB of Color.Empty,
                    // the unset style colour, so an unset colour is skipped and not loaded as
                    // transparent black.
                    if (strColFontColor != "" && strColFontColor != "0")
                    {
                        col.DefaultCellStyle.ForeColor = Color.FromArgb(int.Parse(strColFontColor));
                    }

                    String strColBackColor = rkColumn.GetValue("CellBackColor", "").ToString();
                    if (strColBackColor != "" && strColBackColor != "0")
                    {
                        col.DefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(int.Parse(strColBackColor));
                    }

                    // Only the three Middle alignments are recognised; other stored names leave
                    // the alignment as it is.
                    String strColAligment = rkColumn.GetValue("Alignment", "NotSet").ToString();
                    if (strColAligment != "NotSet")
                    {
                        if (strColAligment == "MiddleLeft")
                            col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                        if (strColAligment == "MiddleCenter")
                            col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                        if (strColAligment == "MiddleRight")
                            col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                    }

                    String strHeaderColAligment = rkColumn.GetValue("HeaderAlignment", "NotSet").ToString();
                    if (strHeaderColAligment != "NotSet")
                    {
                        if (strHeaderColAligment == "MiddleLeft")
                            col.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
                        if (strHeaderColAligment == "MiddleCenter")
                            col.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                        if (strHeaderColAligment == "MiddleRight")
                            col.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
                    }

                    String strColFormat = rkColumn.GetValue("Format", "").ToString();
                    if (strColFormat != "")
                    {
                        col.DefaultCellStyle.Format = strColFormat;
                    }

                    // With no stored value, the column keeps its current visibility. Stored values
                    // come from SetValue on a bool, which writes "True" or "False", and bool.Parse
                    // accepts either case.
                    String strColVisible = "";
                    if (col.Visible)
                    {
                        strColVisible = rkColumn.GetValue("Visible", "true").ToString();
                    }
                    else
                    {
                        strColVisible = rkColumn.GetValue("Visible", "false").ToString();
                    }
                    col.Visible = bool.Parse(strColVisible);
                    // The Hashtable is keyed by display index. Two columns with the same stored
                    // index make Add throw, which ends the whole load in the outer catch.
                    int colOrder = (int)rkColumn.GetValue("DisplayIndex", col.DisplayIndex);
                    columnOrder.Add(colOrder, col);
                }
                // Assigning DisplayIndex 0, 1, 2... in ascending order builds the saved order,
                // because each assignment shifts only the columns after it. For example, A, B and
                // C saved at 2, 0 and 1 become B, C, A. Missing indexes return null and are
                // skipped.
                if (!this.m_bStalaKolejnoscKolumn)
                {
                    for (int i = 0; i < columnOrder.Count; i++)
                    {
                        object kom = columnOrder[i];

                        if (kom != null)
                        {
                            DataGridViewColumn col = (DataGridViewColumn)kom;
                            col.DisplayIndex = i;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message.ToString());
            }
        }

        /// <summary>
        /// Rewrites the colour rules under _keyName, first clearing slots 0 to 10 and then writing
        /// the current list from index 0. It does nothing unless Initialize has enabled conditional
        /// colouring.
        /// </summary>
        private void SaveWarunkoweKolorySettings()
        {
            if(!m_bKolorowanyWarunkowo)
            {
                return;
            }
            RegistryKey rk = null;
            if (BriralorApplication.getInstance().m_bLocalMachine)
                rk = Registry.LocalMachine.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
            else
                rk = Registry.CurrentUser.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
            RegistryKey rkGrid = rk.CreateSubKey(this._keyName);
            if(m_bKoloryOn)
            {
                rkGrid.SetValue("KoloryWarunkoweOn",1);
            }
            else
            {
                rkGrid.SetValue("KoloryWarunkoweOn", 0);
            }
            // Clearing slot n, where n is the new rule count, is enough to stop the load loop
            // there. Operator values left in old slots are never read, since loading stops at the
            // first missing field.
            for (int i = 0; i <= 10; i++)
            {
                try
                {
                    if (rkGrid.GetValue("ColFilteredField" + i.ToString()) != null)
                    {
                        rkGrid.DeleteValue("ColFilteredField" + i.ToString());
                    }

                    if (rkGrid.GetValue("ColFilteredField" + i.ToString()) != null)
                    {
                        rkGrid.DeleteValue("ColFilteredField" + i.ToString());
                    }


                    if (rkGrid.GetValue("ColFilterValue" + i.ToString()) != null)
                    {
                        rkGrid.DeleteValue("ColFilterValue" + i.ToString());
                    }

                    if (rkGrid.GetValue("ColFilter2Value" + i.ToString()) != null)
                    {
                        rkGrid.DeleteValue("ColFilter2Value" + i.ToString());
                    }

                    if (rkGrid.GetValue("ColFilterDateValue" + i.ToString()) != null)
                    {
                        rkGrid.DeleteValue("ColFilterDateValue" + i.ToString());
                    }
                    if (rkGrid.GetValue("ColFilterDate2Value" + i.ToString()) != null)
                    {
                        rkGrid.DeleteValue("ColFilterDate2Value" + i.ToString());
                    }
                    if (rkGrid.GetValue("TextColor" + i.ToString()) != null)
                    {
                        rkGrid.DeleteValue("TextColor" + i.ToString());
                    }

                    if (rkGrid.GetValue("BackColor" + i.ToString()) != null)
                    {
                        rkGrid.DeleteValue("BackColor" + i.ToString());
                    }

                }
                catch (Exception e)
                {
                }
            }
            // Rules are written in list order, so their painting priority survives a save and
            // load.
            for (int i = 0; i < this.m_KoloryWarunkowe.Count; i++)
            {
                KoloryWarunkowe filtr = (KoloryWarunkowe)this.m_KoloryWarunkowe[i];
                rkGrid.SetValue("ColFilteredField" + i.ToString(), filtr.m_strFilteredField);
                rkGrid.SetValue("ColFilterOperator" + i.ToString(), filtr.m_nFilterOperator.ToString());
                rkGrid.SetValue("ColFilterValue" + i.ToString(), filtr.m_strFilterValue.ToString());
                rkGrid.SetValue("ColFilter2Value" + i.ToString(), filtr.m_strFilterValue2.ToString());
                // Dates use fr-FR formatting to match the parse in LoadKoloryWarunkoweSettings,
                // and both dates are written even when a rule uses only one.
                rkGrid.SetValue("ColFilterDateValue" + i.ToString(), filtr.m_dtValue.ToString(System.Globalization.CultureInfo.CreateSpecificCulture("fr-FR")));
                rkGrid.SetValue("ColFilterDate2Value" + i.ToString(), filtr.m_dtValue2.ToString(System.Globalization.CultureInfo.CreateSpecificCulture("fr-FR")));
                rkGrid.SetValue("TextColor" + i.ToString(), Utlis.NazwaKoloru(filtr.m_KolorTekstu));
                rkGrid.SetValue("BackColor" + i.ToString(), Utlis.NazwaKoloru(filtr.m_KolorTla));
            }
        }

        /// <summary>
        /// Writes the on/off flag, the indexed filter entries and the phrase under _keyName. Called
        /// after every confirmed filter dialog and from SaveColumnSettings.
        /// </summary>
        private void SaveFilterSettings()
        {
            RegistryKey rk = null;
            if (BriralorApplication.getInstance().m_bLocalMachine)
                rk = Registry.LocalMachine.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
            else
                rk = Registry.CurrentUser.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
            RegistryKey rkGrid = rk.CreateSubKey(this._keyName);
            if(m_bFilterOn)
            {
                rkGrid.SetValue("FilterOn",1);
            }
            else
            {
                rkGrid.SetValue("FilterOn", 0);
            }
            for (int i = 0; i <= 10; i++)
            {
                try
                {
                    // Passing false makes DeleteValue ignore values that do not exist, so clearing
                    // unused slots does not throw.
                    rkGrid.DeleteValue("FilteredField" + i.ToString(), false);
                    rkGrid.DeleteValue("FilteredWarunek" + i.ToString(), false);
                    rkGrid.DeleteValue("FilteredField" + i.ToString(), false);
                    rkGrid.DeleteValue("FilterOperator" + i.ToString(), false);
                    rkGrid.DeleteValue("FilterValue" + i.ToString(), false);
                    rkGrid.DeleteValue("FilterDateValue" + i.ToString(), false);
                }
                catch (Exception e)
                {
                }
            }
            for (int i = 0; i < this.m_Filters.Count; i++)
            {
                GridFilter filtr = (GridFilter)this.m_Filters[i];
                rkGrid.SetValue("FilteredWarunek" + i.ToString(), filtr.m_nWarunek.ToString());
                rkGrid.SetValue("FilteredField" + i.ToString(), filtr.m_strFilteredField);
                rkGrid.SetValue("FilterOperator" + i.ToString(), filtr.m_nFilterOperator.ToString());
                rkGrid.SetValue("FilterValue" + i.ToString(), filtr.m_strFilterValue.ToString());
                rkGrid.SetValue("FilterDateValue" + i.ToString(), filtr.m_dtValue.ToString(System.Globalization.CultureInfo.CreateSpecificCulture("fr-FR")));
            }
            // The phrase is saved on its own. LoadFilterSettings applies it directly, without
            // rebuilding it from the entries.
            rkGrid.SetValue("FilterPhrase", m_strFilterPhrase);
        }
        /// <summary>
        /// Saves filters and colour rules, then one subkey per column with the style values that
        /// LoadColumnSettings reads. Widths and sort are handled separately by SaveColumnsWidth.
        /// </summary>
        public void SaveColumnSettings()
        {
            this.SaveFilterSettings();
            this.SaveWarunkoweKolorySettings();
            RegistryKey rk = null;
            if (BriralorApplication.getInstance().m_bLocalMachine)
                rk = Registry.LocalMachine.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);
            else
                rk = Registry.CurrentUser.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree);

            foreach (DataGridViewColumn col in this.Columns)
            {
                RegistryKey rkColumn = rk.CreateSubKey(this._keyName + "\\" + col.Name);
                // SetValue stores a non-string, non-int object as its ToString text, so the
                // alignment enum is saved by name, such as "MiddleCenter", which is the form
                // LoadColumnSettings compares against.
                rkColumn.SetValue("HeaderAlignment", col.HeaderCell.Style.Alignment);
                rkColumn.SetValue("Alignment", col.DefaultCellStyle.Alignment.ToString());
                rkColumn.SetValue("HeaderText", col.HeaderText.ToString());
                rkColumn.SetValue("Format", col.DefaultCellStyle.Format.ToString());
                // Visible and DisplayIndex are written for every column, so after a save the
                // current layout wins over the designer defaults on the next load.
                rkColumn.SetValue("Visible", col.Visible);
                rkColumn.SetValue("DisplayIndex", col.DisplayIndex);
                if (col.HeaderCell.Style.Font != null)
                {
                    rkColumn.SetValue("HeaderFont", col.HeaderCell.Style.Font.Name);
                    rkColumn.SetValue("HeaderFontSize", col.HeaderCell.Style.Font.Size);
                    // Rebuilds the FontStyle flag value from its four properties. For example,
                    // bold with underline gives 1 + 4 = 5.
                    int stylWartosc = 0;
                    if (col.HeaderCell.Style.Font.Bold == true)
                        stylWartosc += 1;
                    if (col.HeaderCell.Style.Font.Italic == true)
                        stylWartosc += 2;
                    if (col.HeaderCell.Style.Font.Underline == true)
                        stylWartosc += 4;
                    if (col.HeaderCell.Style.Font.Strikeout == true)
                        stylWartosc += 8;
                    rkColumn.SetValue("HeaderFontStyle", stylWartosc);
                }
                if (col.DefaultCellStyle.Font != null)
                {
                    rkColumn.SetValue("Font", col.DefaultCellStyle.Font.Name);
                    rkColumn.SetValue("FontSize", col.DefaultCellStyle.Font.Size);
                    int stylWartosc = 0;
                    if (col.DefaultCellStyle.Font.Bold == true)
                        stylWartosc += 1;
                    if (col.DefaultCellStyle.Font.Italic == true)
                        stylWartosc += 2;
                    if (col.DefaultCellStyle.Font.Underline == true)
                        stylWartosc += 4;
                    if (col.DefaultCellStyle.Font.Strikeout == true)
                        stylWartosc += 8;
                    rkColumn.SetValue("FontStyle", stylWartosc);
                }
                // ToArgb of an unset colour gives 0, which the loader treats as "not set".
                rkColumn.SetValue("CellColor", col.DefaultCellStyle.ForeColor.ToArgb().ToString());
                rkColumn.SetValue("CellBackColor", col.DefaultCellStyle.BackColor.ToArgb().ToString());
            }
        }
        #endregion

        #region Copy grid to clipboard

        /// <summary>
        /// Copies visible rows and columns as tab-separated text with a header line. Passing true
        /// to SetDataObject keeps the data on the clipboard after the application exits.
        /// </summary>
        public void copyToClipboard()
        {
            Cursor.Current = Cursors.WaitCursor;
            Clipboard.SetDataObject(lfGridToString(this), true);
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Same as copyToClipboard, but without the header line and including rows hidden with
        /// Visible = false.
        /// </summary>
        public void copyToClipboardNoHeader()
        {
            Cursor.Current = Cursors.WaitCursor;
            Clipboard.SetDataObject(lfGridToStringNoHeader(this), true);
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Copies only the selected cells of visible columns, under a header line that lists every
        /// visible column.
        /// </summary>
        public void copyToClipboardSelected()
        {
            Cursor.Current = Cursors.WaitCursor;
            Clipboard.SetDataObject(lfSelectedGridToString(this), true);
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Builds an HTML table of the visible rows with columns in Columns order, not display
        /// order. Formatted values are inserted into the markup as they are, and decimal columns
        /// are right-aligned.
        /// </summary>
        public string GridToHtmlSimple()
        {
            Cursor.Current = Cursors.WaitCursor;
            String strHtml = "";
            String strTableProps = "<TABLE class=\"MsoTableGrid\" border=\"1\" cellspacing=\"5\" cellpadding=\"5\" style=\"border-collapse:collapse\">\r\n";
            strHtml += strTableProps;
            String strHeaders = "<TR>#NAGLOWKI#</TR>";
            // An empty grid produces just the opening and closing table tags, without even a
            // header row.
            if (this.RowCount > 0)
            {
                String strHeaderCells = "";
                String strHeader = "<TH>#NAZWA#</TH>";
                for (int c = 0; c < this.Columns.Count; c++)
                {
                    if (this.Columns[c].Visible)
                    {
                        strHeaderCells += strHeader.Replace("#NAZWA#", this.Columns[c].HeaderText);
                    }
                }
                strHeaders = strHeaders.Replace("#NAGLOWKI#", strHeaderCells);
                strHtml += strHeaders;

                String strCells = "<TR>#ZAWARTOSC#</TR>\r\n";
                String strCell = "<TD#ALIGN#>#NAZWA#</TD>";
                foreach (DataGridViewRow row in this.Rows)
                {
                    if (row.Visible)
                    {
                        String strCellsContents = "";
                        for (int c = 0; c < this.Columns.Count; c++)
                        {
                            if (this.Columns[c].Visible)
                            {
                                String strCell2Append = strCell.Replace("#NAZWA#", row.Cells[c].FormattedValue.ToString());
                                // Only System.Decimal columns are right-aligned; int and double
                                // columns keep the default alignment.
                                if (this.Columns[c].ValueType == System.Type.GetType("System.Decimal"))
                                {
                                    strCell2Append = strCell2Append.Replace("#ALIGN#", " align='right'");
                                }
                                else
                                {
                                    strCell2Append = strCell2Append.Replace("#ALIGN#", "");
                                }
                                strCellsContents += strCell2Append;
                            }
                        }
                        strHtml += strCells.Replace("#ZAWARTOSC#", strCellsContents);
                    }
                }
            }
            strHtml += "</TABLE>";
            return strHtml;
        }

        /// <summary>
        /// Like GridToHtml, but each header also gets a width percentage and each cell a BGCOLOR
        /// taken from the cell's own style.
        /// </summary>
        public string GridToHtmlSzczegolowy()
        {
            Cursor.Current = Cursors.WaitCursor;
            String strHtml = "";
            String strTableProps = "<TABLE class=\"MsoTableGrid\" border=\"1\" cellspacing=\"5\" cellpadding=\"5\" style=\"border-collapse:collapse\">\r\n";
            strHtml += strTableProps;
            String strHeaders = "<TR>#NAGLOWKI#</TR>";
            if (this.RowCount > 0)
            {
                //Szerokości kolumn w procentach: 
                //width= abcol.width/this.Width
                String strHeaderCells = "";
                String strHeader = "<TH #SZER# BGCOLOR='#c0c0c0'>#NAZWA#</TH>";
                int nDisplayedCol;
                for (int c = 0; c < this.Columns.Count; c++)
                {
                    // The loop variable is a display position, and FindDisplayedColumn maps it to
                    // the column's index, so the table follows the order the user sees.
                    nDisplayedCol = FindDisplayedColumn(c);
                    if (this.Columns[nDisplayedCol].Visible)
                    {
                        String strSzer = "";
                        if (this.Width > 0)
                        {
                            strSzer = "WIDTH=#PROC#%";
                            // Column width as a share of the grid width, rounded with
                            // Decimal.Round's default banker's rounding. For example, 150 of 600
                            // pixels gives "WIDTH=25%", and 75 of 600 gives 12.5, which rounds to
                            // 12.
                            Decimal wartSzer = ((Convert.ToDecimal(this.Columns[nDisplayedCol].Width) / Convert.ToDecimal(this.Width)) * 100);
                            strSzer = strSzer.Replace("#PROC#", Decimal.Round(wartSzer, 0).ToString("0"));
                        }
                        strHeaderCells += strHeader.Replace("#NAZWA#", this.Columns[nDisplayedCol].HeaderText).Replace("#SZER#", strSzer);
                    }
                }
                strHeaders = strHeaders.Replace("#NAGLOWKI#", strHeaderCells);
                strHtml += strHeaders;

                String strCells = "<TR>#ZAWARTOSC#</TR>\r\n";
                String strCell = "<TD#ALIGN# #FONT# #COLOR#>#NAZWA#</TD>";
                foreach (DataGridViewRow row in this.Rows)
                {
                    if (row.Visible)
                    {
                        String strCellsContents = "";
                        for (int c = 0; c < this.Columns.Count; c++)
                        {
                            int nDisplayedColumn = FindDisplayedColumn(c);
                            if (this.Columns[nDisplayedColumn].Visible)
                            {
                                String strCell2Append = strCell.Replace("#NAZWA#", row.Cells[nDisplayedColumn].FormattedValue.ToString());
                                // Color.ToString gives "Color [Red]", which is stripped to "Red".
                                // An unset style colour gives "Color [Empty]", which becomes
                                // "White".
                                strCell2Append = strCell2Append.Replace("#COLOR#", "BGCOLOR='" + row.Cells[nDisplayedColumn].Style.BackColor.ToString().Replace("Color", "").Replace("Empty", "White").Replace("[", "").Replace("]", "").Trim() + "' ");
                                strCell2Append = strCell2Append.Replace("#FONT#", "");
                                if (this.Columns[nDisplayedColumn].ValueType == System.Type.GetType("System.Decimal"))
                                {
                                    strCell2Append = strCell2Append.Replace("#ALIGN#", " align='right'");
                                }
                                else
                                {
                                    strCell2Append = strCell2Append.Replace("#ALIGN#", "");
                                }
                                strCellsContents += strCell2Append;
                            }
                        }
                        strHtml += strCells.Replace("#ZAWARTOSC#", strCellsContents);
                    }
                }
            }
            strHtml += "</TABLE>";
            return strHtml;
        }

        /// <summary>
        /// Same as GridToHtmlSimple, but with columns in display order and a grey header
        /// background.
        /// </summary>
        public string GridToHtml()
        {
            Cursor.Current = Cursors.WaitCursor;
            String strHtml = "";
            String strTableProps = "<TABLE class=\"MsoTableGrid\" border=\"1\" cellspacing=\"5\" cellpadding=\"5\" style=\"border-collapse:collapse\">\r\n";
            strHtml += strTableProps;
            String strHeaders = "<TR>#NAGLOWKI#</TR>";
            if (this.RowCount > 0)
            {
                String strHeaderCells = "";
                String strHeader = "<TH BGCOLOR='#c0c0c0'>#NAZWA#</TH>";
                int nDisplayedCol;
                for (int c = 0; c < this.Columns.Count; c++)
                {
                    nDisplayedCol = FindDisplayedColumn(c);
                    if (this.Columns[nDisplayedCol].Visible)
                    {
                        strHeaderCells += strHeader.Replace("#NAZWA#", this.Columns[nDisplayedCol].HeaderText);
                    }
                }
                strHeaders = strHeaders.Replace("#NAGLOWKI#", strHeaderCells);
                strHtml += strHeaders;

                String strCells = "<TR>#ZAWARTOSC#</TR>\r\n";
                String strCell = "<TD#ALIGN#>#NAZWA#</TD>";
                foreach (DataGridViewRow row in this.Rows)
                {
                    if (row.Visible)
                    {
                        String strCellsContents = "";
                        for (int c = 0; c < this.Columns.Count; c++)
                        {
                            int nDisplayedColumn = FindDisplayedColumn(c);
                            if (this.Columns[nDisplayedColumn].Visible)
                            {
                                String strCell2Append = strCell.Replace("#NAZWA#", row.Cells[nDisplayedColumn].FormattedValue.ToString());
                                if (this.Columns[nDisplayedColumn].ValueType == System.Type.GetType("System.Decimal"))
                                {
                                    strCell2Append = strCell2Append.Replace("#ALIGN#", " align='right'");
                                }
                                else
                                {
                                    strCell2Append = strCell2Append.Replace("#ALIGN#", "");
                                }
                                strCellsContents += strCell2Append;
                            }
                        }
                        strHtml += strCells.Replace("#ZAWARTOSC#", strCellsContents);
                    }
                }
            }
            strHtml += "</TABLE>";
            return strHtml;
        }

        /// <summary>
        /// Returns the Columns index of the column shown at display position nIndex, or -1. Display
        /// indexes run from 0 to Count - 1, so any position in that range is found.
        /// </summary>
        public int FindDisplayedColumn(int nIndex)
        {
            int res = -1;
            for (int i = 0; i < this.Columns.Count; i++)
            {
                if (this.Columns[i].DisplayIndex == nIndex)
                {
                    return i;
                }
            }
            return res;
        }
        /// <summary>
        /// Writes a header of all visible columns in display order, then one line per row holding
        /// only the selected cells, each followed by a tab. Rows with no selected cell still
        /// produce an empty line.
        /// </summary>
        private String lfSelectedGridToString(DataGridView dgv)
        {
            StringBuilder f = new StringBuilder();

            // Add Header

            if (dgv.RowCount > 0)
            {
                int nColumnDisplayIndex;
                for (int n = 0; n < dgv.Columns.Count; n++)
                {
                    nColumnDisplayIndex = FindDisplayedColumn(n);
                    if (dgv.Columns[nColumnDisplayIndex].Visible == true)
                        f.Append(dgv.Columns[nColumnDisplayIndex].HeaderText + "\t");
                }
                f.Append("\r\n");

                // Add DataRows.

                int nColDisplayIndex;
                // Every row is visited, visible or not. A selected cell whose value is null makes
                // ToString throw, and nothing in this method catches it.
                foreach (DataGridViewRow w in dgv.Rows)
                {
                    for (int n = 0; n < dgv.Columns.Count; n++)
                    {
                        nColDisplayIndex = FindDisplayedColumn(n);
                        if (dgv.Columns[nColDisplayIndex].Visible == true)
                        {
                            if (w.Cells[nColDisplayIndex].Selected)
                            {
                                if (w.Cells[nColDisplayIndex].ValueType == typeof(string))
                                {
                                    if (w.Cells[nColDisplayIndex].Value.ToString().IndexOf("\n") >= 0)
                                        f.Append(w.Cells[nColDisplayIndex].Value.ToString().Replace("\r\n", " ") + "\t");
                                    else
                                        f.Append(w.Cells[nColDisplayIndex].Value.ToString().Replace("\r\n", " ") + "\t");
                                }
                                else
                                    f.Append(w.Cells[nColDisplayIndex].Value.ToString() + "\t");
                            }
                        }
                    }
                    f.Append("\r\n");
                }
            }

            return f.ToString();
        }
        /// <summary>
        /// Tab-separated text of every row without a header. A flag puts the tab before each value
        /// except the first, so lines have no trailing tab. For example, visible cells 1 and
        /// "x\r\ny" give "1\tx y".
        /// </summary>
        public String lfGridToStringNoHeader(DataGridView dgv)
        {
            StringBuilder f = new StringBuilder();

            if (dgv.RowCount > 0)
            {
                // Add DataRows.
                int nColDisplayIndex;
                bool bTabIndex;
                foreach (DataGridViewRow w in dgv.Rows)
                {
                    // Reset for each row so the first visible column of every line is written
                    // without a leading tab.
                    bTabIndex = true;
                    for (int n = 0; n < dgv.Columns.Count; n++)
                    {
                        nColDisplayIndex = FindDisplayedColumn(n);
                        if (dgv.Columns[nColDisplayIndex].Visible == true)
                        {
                            if (bTabIndex)
                            {
                                if (w.Cells[nColDisplayIndex].ValueType == typeof(string))
                                {
                                    if (Convert.ToString(w.Cells[nColDisplayIndex].Value).IndexOf("\n") >= 0)
                                        f.Append(Convert.ToString(w.Cells[nColDisplayIndex].Value).Replace("\r\n", " "));
                                    else
                                        f.Append(Convert.ToString(w.Cells[nColDisplayIndex].Value).Replace("\r\n", " "));
                                }
                                else
                                    f.Append(Convert.ToString(w.Cells[nColDisplayIndex].Value));
                                bTabIndex = false;

                            }
                            else
                            {
                                if (w.Cells[nColDisplayIndex].ValueType == typeof(string))
                                {
                                    if (Convert.ToString(w.Cells[nColDisplayIndex].Value).IndexOf("\n") >= 0)
                                        f.Append("\t" + Convert.ToString(w.Cells[nColDisplayIndex].Value).Replace("\r\n", " "));
                                    else
                                        f.Append("\t" + Convert.ToString(w.Cells[nColDisplayIndex].Value).Replace("\r\n", " "));
                                }
                                else
                                    f.Append("\t" + Convert.ToString(w.Cells[nColDisplayIndex].Value));
                            }
                        }
                    }
                    f.Append("\r\n");
                }
            }

            return f.ToString();
        }
        /// <summary>
        /// Builds the text for copyToClipboard: a header line and visible rows only, each value
        /// followed by a tab, with CRLF inside strings turned into spaces so one row stays on one
        /// line.
        /// </summary>
        public String lfGridToString(DataGridView dgv)
        {
            StringBuilder f = new StringBuilder();

            // Add Header

            if (dgv.RowCount > 0)
            {
                int nColumnDisplayIndex;
                for (int n = 0; n < dgv.Columns.Count; n++)
                {
                    nColumnDisplayIndex = FindDisplayedColumn(n);
                    if (dgv.Columns[nColumnDisplayIndex].Visible == true)
                        f.Append(dgv.Columns[nColumnDisplayIndex].HeaderText + "\t");
                }
                f.Append("\r\n");

                // Add DataRows.
                int nColDisplayIndex;

                foreach (DataGridViewRow w in dgv.Rows)
                {
                    // Rows hidden with Visible = false are skipped. Rows removed by a DataView
                    // RowFilter are not in Rows at all.
                    if (w.Visible)
                    {
                        for (int n = 0; n < dgv.Columns.Count; n++)
                        {
                            nColDisplayIndex = FindDisplayedColumn(n);
                            if (dgv.Columns[nColDisplayIndex].Visible == true)
                            {
                                if (w.Cells[nColDisplayIndex].ValueType == typeof(string))
                                {
                                    if (w.Cells[nColDisplayIndex].Value != null && w.Cells[nColDisplayIndex].Value.ToString().IndexOf("\n") >= 0)
                                        f.Append(w.Cells[nColDisplayIndex].Value.ToString().Replace("\r\n", " ") + "\t");
                                    else
                                        if (w.Cells[nColDisplayIndex].Value != null)
                                            f.Append(w.Cells[nColDisplayIndex].Value.ToString().Replace("\r\n", " ") + "\t");
                                        else
                                            f.Append("\t");
                                }
                                else if (w.Cells[nColDisplayIndex].ValueType == typeof(System.Drawing.Image))
                                {
                                    // Image columns give an empty field, since an image has no
                                    // useful text form.
                                    f.Append("\t");
                                }
                                else
                                
                                {
                                    // A null value in a non-string column makes ToString throw;
                                    // the catch writes an empty field so the columns stay aligned.
                                    try
                                    {
                                        f.Append(w.Cells[nColDisplayIndex].Value.ToString() + "\t");
                                    }
                                    catch (Exception e)
                                    {
                                        f.Append("\t");
                                        Console.WriteLine(w.ToString());
                                    }
                                }
                            }
                        }
                        f.Append("\r\n");
                    }
                }
            }

            return f.ToString();
        }

        /// <summary>
        /// Writes a semicolon-separated file: a header line of visible columns in display order,
        /// then every row. The writer is closed at the end, so the caller hands over ownership. An
        /// empty grid writes nothing before closing.
        /// </summary>
        private void lfGridToFile(DataGridView dgv, StreamWriter ws)
        {
            StringBuilder f = new StringBuilder();

            // Add Header

            if (dgv.RowCount > 0)
            {
                int nColumnDisplayIndex;
                for (int n = 0; n < dgv.Columns.Count; n++)
                {
                    nColumnDisplayIndex = FindDisplayedColumn(n);
                    if (dgv.Columns[nColumnDisplayIndex].Visible == true)
                        f.Append(dgv.Columns[nColumnDisplayIndex].HeaderText + ";");
                }
                // WriteLine on the StringBuilder writes its text, and the builder is cleared so it
                // can be reused for each line.
                ws.WriteLine(f);
                f.Remove(0, f.Length);
                // Add DataRows.
                int nColDisplayIndex;
                Object kom;
                foreach (DataGridViewRow w in dgv.Rows)
                {
                    for (int n = 0; n < dgv.Columns.Count; n++)
                    {
                        nColDisplayIndex = FindDisplayedColumn(n);
                        if (dgv.Columns[nColDisplayIndex].Visible == true)
                        {
                            if (w.Cells[nColDisplayIndex].ValueType == typeof(string))
                            {
                                kom = w.Cells[nColDisplayIndex].Value;
                                // Quotes inside a string are doubled first. The value is then
                                // wrapped in quotes only if it contains a semicolon, so a;"b"
                                // becomes "a;""b""".
                                if(kom != null && kom.ToString().IndexOf("\"") >= 0)
                                {
                                    kom = kom.ToString().Replace("\"", "\"\"");
                                }
                                if(kom != null && kom.ToString().IndexOf(";") >= 0)
                                {
                                    kom = "\"" + kom.ToString() + "\"";
                                }
                                if (kom != null && kom.ToString().IndexOf("\n") >= 0)
                                {
                                    f.Append(kom.ToString().Replace("\r\n", " ") + ";");
                                }
                                else if (w.Cells[nColDisplayIndex].Value != null)
                                {
                                    f.Append(kom.ToString().Replace("\r\n", " ") + ";");
                                }
                                else
                                {
                                    f.Append(";");
                                }
                            }
                            else if (w.Cells[nColDisplayIndex].ValueType == typeof(System.Drawing.Image))
                            {
                                f.Append(";");
                            }
                            else
                            {
                                try
                                {
                                    f.Append(w.Cells[nColDisplayIndex].Value.ToString() + ";");
                                }
                                catch (Exception e)
                                {
                                    f.Append(";");
                                    Console.WriteLine(w.ToString());
                                }
                            }
                        }
                    }
                    ws.WriteLine(f);
                    f.Remove(0, f.Length);
                }
            }

            // Closing flushes the encoded text to the file. ZapiszDoPlikuCSV relies on this and
            // does not close the writer itself.
            ws.Close();
        }

        /// <summary>
        /// Makes every column read-only except the one at index nWyjatek. A negative value locks
        /// them all, and an out-of-range index fails after all columns are already locked.
        /// </summary>
        public void SetReadOnlyColumns(int nWyjatek)
        {
            try
            {
                foreach (DataGridViewColumn col in this.Columns)
                {
                    col.ReadOnly = true;
                }
                if (nWyjatek >= 0)
                {
                    this.Columns[nWyjatek].ReadOnly = false;
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Records the m_strColId values of the fully selected rows, and the first of them as the
        /// scroll target. With no selected rows, the indexing throws, leaving the list empty and
        /// the scroll target at its previous value.
        /// </summary>
        public void ZachowajSelekcje()
        {
            try
            {
                this._selekcja.Clear();
                // SelectedRows[0] is the first entry of the selection collection, which need not
                // be the topmost row on screen.
                this._nFirstDisplayedRow = (int)this.SelectedRows[0].Cells[this.m_strColId].Value;
                foreach (DataGridViewRow w in this.SelectedRows)
                {
                    this._selekcja.Add((int)w.Cells[this.m_strColId].Value);
                }
            }
            catch (Exception r)
            {
            }
        }

        /// <summary>
        /// Selects every row whose id equals nWartosc and scrolls to the last such row. If none
        /// matches, it scrolls to the first row. A DBNull id stops the loop through the catch.
        /// </summary>
        public void UstawSelekcje(int nWartosc)
        {
            try
            {
                this.CurrentCell = null;
                foreach (DataGridViewRow w in this.SelectedRows)
                {
                    w.Selected = false;
                }
                int nWartoscC = 0;
                int nIndexZero = 0;
                foreach (DataGridViewRow w in this.Rows)
                {
                    nWartoscC = (int)w.Cells[this.m_strColId].Value;
                    if (nWartoscC == nWartosc)
                    {
                        nIndexZero = w.Index;
                        w.Selected = true;
                    }
                    else
                    {
                        w.Selected = false;
                    }
                }
                // Setting FirstDisplayedCell scrolls the grid so that row is at the top where the
                // grid can scroll that far.
                this.FirstDisplayedCell = this.Rows[nIndexZero].Cells[0];
            }
            catch (Exception r)
            {
            }
        }

        /// <summary>
        /// Counterpart of ZachowajSelekcje: it clears the selection and current cell, reselects the
        /// rows whose ids were saved, and scrolls to the saved first id, or to the first row when
        /// that id is gone.
        /// </summary>
        public void PrzywrocSelekcje()
        {
            try
            {
                this.CurrentCell = null;
                foreach (DataGridViewRow w in this.SelectedRows)
                {
                    w.Selected = false;
                }
                int nWartosc = 0;
                int nIndexZero = 0;
                foreach (DataGridViewRow w in this.Rows)
                {
                    nWartosc = (int)w.Cells[this.m_strColId].Value;
                    // Ids are compared by value, so rows keep their selection even after a reload
                    // has given them new indexes.
                    if (nWartosc == this._nFirstDisplayedRow)
                    {
                        nIndexZero = w.Index;
                    }
                    if (this._selekcja.IndexOf(nWartosc) >= 0)
                    {
                        w.Selected = true;
                    }
                    else
                    {
                        w.Selected = false;
                    }
                }
                // Tries the first six cells and keeps the last visible one as FirstDisplayedCell,
                // since a hidden cell cannot be given that role. With fewer than six columns, the
                // out-of-range index ends the loop in the catch after earlier cells were already
                // applied.
                for (int c = 0; c <= 5; c++)
                {
                    if (this.Rows[nIndexZero].Cells[c].Visible == true)
                    {
                        this.FirstDisplayedCell = this.Rows[nIndexZero].Cells[c];
                    }
                }
            }
            catch (Exception r)
            {
                Console.WriteLine(r.Message.ToString());
            }
        }

        /// <summary>
        /// Saves selection in cell mode: one id for each row that has any selected cell, without
        /// duplicates, so two cells in the same row add one entry.
        /// </summary>
        public void ZachowajSelekcjeKom()
        {
            try
            {
                this._selekcja.Clear();
                foreach (DataGridViewCell w in this.SelectedCells)
                {
                    int nId = (int)this.Rows[w.RowIndex].Cells[this.m_strColId].Value;
                    if (this._selekcja.IndexOf(nId) < 0)
                    {
                        this._selekcja.Add(nId);
                    }
                }
            }
            catch (Exception r)
            {
            }
        }

        /// <summary>
        /// Selects the whole rows whose ids were saved by either save method. Unlike
        /// PrzywrocSelekcje, it neither clears the current cell nor scrolls.
        /// </summary>
        public void PrzywrocSelekcjeKom()
        {
            try
            {
                int nWartosc = 0;
                foreach (DataGridViewRow w in this.Rows)
                {
                    nWartosc = (int)w.Cells[this.m_strColId].Value;
                    if (this._selekcja.IndexOf(nWartosc) >= 0)
                    {
                        w.Selected = true;
                    }
                    else
                    {
                        w.Selected = false;
                    }
                }
            }
            catch (Exception r)
            {
            }
        }
        /// <summary>
        /// Tab-separated text of formatted display values for visible columns in Columns order,
        /// covering every row including hidden ones.
        /// </summary>
        private String lfGridDisplayToString(DataGridView dgv)
        {
            StringBuilder f = new StringBuilder();

            // Add Header

            if (dgv.RowCount > 0)
            {
                for (int n = 0; n < dgv.Columns.Count; n++)
                {
                    if (dgv.Columns[n].Visible == true)
                        f.Append(dgv.Columns[n].HeaderText + "\t");
                }
                f.Append("\r\n");

                // Add DataRows.


                foreach (DataGridViewRow w in dgv.Rows)
                {
                    for (int n = 0; n < dgv.Columns.Count; n++)
                    {
                        if (dgv.Columns[n].Visible == true)
                        {
                            if (w.Cells[n].ValueType == typeof(string))
                            {
                                f.Append(w.Cells[n].FormattedValue.ToString() + "\t");
                            }
                            else
                            //if this cell has a different data type, then simply write it's contents
                            {
                                f.Append(w.Cells[n].FormattedValue.ToString() + "\t");
                            }
                        }
                    }
                    f.Append("\r\n");
                }
            }

            return f.ToString();
        }

        /// <summary>
        /// Largest int value of a column over all non-deleted DataTable rows, including rows hidden
        /// by a RowFilter. For example, 5, null and 12 give 12. The -999 start value is returned
        /// for an empty table, and 0 for errors such as a non-int column.
        /// </summary>
        public int MaxWartKolumny(string strColName)
        {
            try
            {
                int nValue = -999;
                DataTable tab = (DataTable)this.DataSource;

                foreach (DataRow row in tab.Rows)
                {
                    // RowState is checked first because reading a field of a deleted DataRow
                    // throws, and && never reaches that read for deleted rows.
                    if (row.RowState != DataRowState.Deleted && row[strColName] != DBNull.Value)
                    {
                        if ((int)row[strColName] > nValue)
                            nValue = (int)row[strColName];
                    }
                }
                return nValue;
            }
            catch (Exception e)
            {
                return 0;
            }
        }

        /// <summary>
        /// Sums a decimal column over every non-deleted row of the DataTable, whether or not a
        /// RowFilter currently shows it. A column of another type fails the cast and the result is
        /// 0.
        /// </summary>
        public decimal SumaKolumny(string strColName)
        {
            try
            {
                decimal nValue = 0;
                DataTable tab = (DataTable)this.DataSource;

                foreach (DataRow row in tab.Rows)
                {
                    if (row.RowState != DataRowState.Deleted && row[strColName] != DBNull.Value)
                    {
                        nValue += (decimal)row[strColName];
                    }
                }
                return nValue;
            }
            catch (Exception e)
            {
                return 0;
            }
        }

        /// <summary>
        /// Int version of SumaKolumny. Nothing guards against overflow, so a sum past int range
        /// wraps around in the default unchecked context.
        /// </summary>
        public int SumaKolumnyInt(string strColName)
        {
            try
            {
                int nValue = 0;
                DataTable tab = (DataTable)this.DataSource;

                foreach (DataRow row in tab.Rows)
                {
                    if (row.RowState != DataRowState.Deleted && row[strColName] != DBNull.Value)
                    {
                        nValue += (int)row[strColName];
                    }
                }
                return nValue;
            }
            catch (Exception e)
            {
                return 0;
            }
        }


        /// <summary>
        /// Double version of SumaKolumny; columns must hold double exactly, not float or decimal.
        /// </summary>
        public double SumaKolumnyDouble(string strColName)
        {
            try
            {
                double nValue = 0;
                DataTable tab = (DataTable)this.DataSource;

                foreach (DataRow row in tab.Rows)
                {
                    if (row.RowState != DataRowState.Deleted && row[strColName] != DBNull.Value)
                    {
                        nValue += (double)row[strColName];
                    }
                }
                return nValue;
            }
            catch (Exception e)
            {
                return 0;
            }
        }
        /// <summary>
        /// Sums a decimal column over the grid's rows instead of the table's, so rows removed by
        /// the RowFilter or hidden with Visible = false are left out.
        /// </summary>
        public decimal SumaKolumnyWidoczne(string strColName)
        {
            try
            {
                decimal nValue = 0;
                foreach (DataGridViewRow row in this.Rows)
                {
                    if (row.Visible && row.Cells[strColName].Value != null && row.Cells[strColName].Value != DBNull.Value)
                    {
                        nValue += (decimal)row.Cells[strColName].Value;
                    }
                }
                return nValue;
            }
            catch (Exception e)
            {
                return 0;
            }
        }

        /// <summary>
        /// Sums visible rows except those whose condition column's text equals strWarunekValue. A
        /// null condition value throws and the method returns 0.
        /// </summary>
        public decimal SumaKolumnyWidoczneWarunekWykluczajacy(string strColName, string strWarunekColName, string strWarunekValue)
        {
            try
            {
                decimal nValue = 0;
                foreach (DataGridViewRow row in this.Rows)
                {
                    if (row.Visible && row.Cells[strColName].Value != null && row.Cells[strColName].Value != DBNull.Value && row.Cells[strWarunekColName].Value.ToString() != strWarunekValue)
                    {
                        nValue += (decimal)row.Cells[strColName].Value;
                    }
                    else{
                        // Rows that are skipped are written to the console, which reads a column
                        // named "Nazwa". In a grid without that column, the first skipped row
                        // throws and the whole method returns 0.
                        Console.WriteLine(row.Visible ? "widoczny" : " niewidoczny " + row.Cells["Nazwa"].Value);
                    }
                }
                return nValue;
            }
            catch (Exception e)
            {
                return 0;
            }
        }

        /// <summary>
        /// Table-level sum that leaves out rows whose condition column equals strWarunekValue.
        /// DBNull.ToString() is "", so a null condition value counts as "". Errors are logged to
        /// Errors.txt and give 0.
        /// </summary>
        public decimal SumaKolumnyWybraneWierszeWykluczajacy(string strColName, string strWarunekColName, string strWarunekValue)
        {
            try
            {
                decimal nValue = 0;
                DataTable tab = (DataTable)this.DataSource;

                foreach (DataRow row in tab.Rows)
                {
                    // Example: amounts 10, 20 and 30 with statuses "A", "B" and "A" and
                    // strWarunekValue "A" give 20.
                    if (row.RowState != DataRowState.Deleted && row[strColName] != DBNull.Value && row[strWarunekColName].ToString() != strWarunekValue)
                    {
                        nValue += (decimal)row[strColName];
                    }
                }
                return nValue;
            }
            catch (Exception e)
            {
                BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy sumowaniu kolumny: " + strColName + " warunek: " + strWarunekColName +" = " + strWarunekValue + " " + e.Message.ToString(), "Errors.txt", BriralorLog.LOG_ERROR, true);
                return 0;
            }
        }

        /// <summary>
        /// Complement of the excluding sum: only rows whose condition column text equals
        /// strWarunekValue are added. With the same example data, "A" gives 40.
        /// </summary>
        public decimal SumaKolumnyWybraneWiersze(string strColName, string strWarunekColName, string strWarunekValue)
        {
            try
            {
                decimal nValue = 0;
                DataTable tab = (DataTable)this.DataSource;

                foreach (DataRow row in tab.Rows)
                {
                    if (row.RowState != DataRowState.Deleted && row[strColName] != DBNull.Value && row[strWarunekColName].ToString() == strWarunekValue)
                    {
                        nValue += (decimal)row[strColName];
                    }
                }
                return nValue;
            }
            catch (Exception e)
            {
                BriralorLog.getInstance().SimpleWriteToLogAppend("błąd przy sumowaniu kolumny: " + strColName + " warunek: " + strWarunekColName + " = " + strWarunekValue + " " + e.Message.ToString(), "Errors.txt", BriralorLog.LOG_ERROR, true);
                return 0;
            }
        }


        /// <summary>
        /// Counts ticked "Zaznacz" rows. One null or DBNull checkbox makes the cast throw, and the
        /// whole count becomes 0.
        /// </summary>
        public int LiczbaZaznaczonych()
        {
            try
            {
                int res = 0;
                foreach (DataGridViewRow w in this.Rows)
                {
                    if ((bool)w.Cells["Zaznacz"].Value == true)
                        res++;
                }
                return res;
            }
            catch (Exception e)
            {
                return 0;
            }
        }

        /// <summary>
        /// Builds an SQL IN list from the ids of ticked rows, skipping rows with DBNull or empty
        /// ids, such as "(3,7,0)". Returns "" when the loop throws.
        /// </summary>
        public string ListaZaznaczonychIdow()
        {
            try
            {
                String res = @"(";
                foreach (DataGridViewRow w in this.Rows)
                {
                    if (w.Cells["Zaznacz"].Value != DBNull.Value && (bool)w.Cells["Zaznacz"].Value == true && w.Cells[this.m_strColId].Value != DBNull.Value && w.Cells[this.m_strColId].Value != null && w.Cells[this.m_strColId].Value.ToString() != "")
                    {
                        res += w.Cells[this.m_strColId].Value.ToString() + ",";
                    }
                }
                // The closing "0)" ends the list so that it is never empty: with nothing ticked,
                // the result is "(0)".
                res += "0)";
                return res;
            }
            catch (Exception e)
            {
                return "";
            }
        }


        /// <summary>
        /// Two passes over the rows, one counting ticked ones and one copying their int ids, give
        /// an exactly sized array. Any null checkbox or non-int id makes the method return null.
        /// </summary>
        public int[] TablicaZaznaczonychIdow()
        {
            try
            {
                int nIle = 0;
                foreach (DataGridViewRow w in this.Rows)
                {
                    if ((bool)w.Cells["Zaznacz"].Value == true)
                        nIle++;
                }

                int[] ids = new int[nIle];
                int j = 0;
                foreach (DataGridViewRow w in this.Rows)
                {
                    if ((bool)w.Cells["Zaznacz"].Value == true)
                    {
                        ids[j] = (int)w.Cells[this.m_strColId].Value;
                        j++;
                    }
                }
                return ids;
            }
            catch (Exception e)
            {
                return null;
            }
        }

        /// <summary>
        /// Appends one filter entry to m_Filters. It changes neither the phrase nor the displayed
        /// rows, and it is persisted only by the next SaveFilterSettings.
        /// </summary>
        public void AddToFilter(int nWarunekFiltr,
            string strPoleFiltra,
            int nOperatorFiltra,
            string strWartoscFiltra,
            DateTime dtData
            )
        {
            GridFilter filtr = new GridFilter();
            filtr.m_nWarunek = nWarunekFiltr;
            filtr.m_strFilteredField = strPoleFiltra;
            filtr.m_strFilterValue = strWartoscFiltra;
            filtr.m_dtValue = dtData;
            filtr.m_nFilterOperator = nOperatorFiltra;
            this.m_Filters.Add(filtr);
        }

        /// <summary>
        /// Appends a colour rule. CellFormatting reads the list directly, so the rule shows at the
        /// next repaint, but it is saved only when SaveWarunkoweKolorySettings runs.
        /// </summary>
        public void AddToWarunkoweKolory(
            string strPoleFiltra,
            int nOperatorFiltra,
            string strWartoscFiltra,
            DateTime dtData,
            Color kolorTekstu,
            Color kolorTla,
            String strWartoscFiltra2,
            DateTime dtData2
        )
        {
            KoloryWarunkowe kolor = new KoloryWarunkowe();
            kolor.m_strFilteredField = strPoleFiltra;
            kolor.m_strFilterValue = strWartoscFiltra;
            kolor.m_strFilterValue2 = strWartoscFiltra2;
            kolor.m_dtValue2 = dtData2;
            kolor.m_dtValue = dtData;
            kolor.m_nFilterOperator = nOperatorFiltra;
            kolor.m_KolorTekstu = kolorTekstu;
            kolor.m_KolorTla = kolorTla;
            this.m_KoloryWarunkowe.Add(kolor);
        }

        public void RemoveFilter()
        {
            this.m_Filters.Clear();
        }

        public void RemoveKoloryWarunkowe()
        {
            this.m_KoloryWarunkowe.Clear();
        }

        /// <summary>
        /// Applies SetCurrencyColumnEx to every DataTable column whose DataType full name matches
        /// one of the listed names. The DataTable column name must also be the grid column's name
        /// for the lookup to work.
        /// </summary>
        public void SetAllCurrencyColumnEx(int nIloscMiejscPoPrzecinku)
        {
            try
            {
                DataTable tab = (DataTable)this.DataSource;
                foreach (DataColumn kolumna in tab.Columns)
                {
                    if (kolumna.DataType.ToString() == "System.Decimal")
                    {
                        this.SetCurrencyColumnEx(kolumna.ColumnName, nIloscMiejscPoPrzecinku);
                    }
                    if (kolumna.DataType.ToString() == "System.Float")
                    {
                        this.SetCurrencyColumnEx(kolumna.ColumnName, nIloscMiejscPoPrzecinku);
                    }
                    if (kolumna.DataType.ToString() == "System.Double")
                    {
                        this.SetCurrencyColumnEx(kolumna.ColumnName, nIloscMiejscPoPrzecinku);
                    }
                }

            }
            catch (Exception e)
            {
            }
        }
        /// <summary>
        /// Gives every decimal column of the bound DataTable the two-decimal format. If DataSource
        /// is not a DataTable, the cast fails silently.
        /// </summary>
        public void SetAllCurrencyColumn()
        {
            try
            {
                DataTable tab = (DataTable)this.DataSource;
                foreach (DataColumn kolumna in tab.Columns)
                {
                    if (kolumna.DataType.ToString() == "System.Decimal")
                    {
                        this.SetCurrencyColumn(kolumna.ColumnName);
                    }
                }

            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Ticks "Zaznacz" in every row. Without that column, the first row throws and the catch
        /// stops the loop.
        /// </summary>
        public void ZaznaczWszystko()
        {
            try
            {
                foreach (DataGridViewRow row in this.Rows)
                {
                    row.Cells["Zaznacz"].Value = true;
                }
            }
            catch (Exception e)
            {
            }
        }

        public void OdznaczWszystko()
        {
            try
            {
                foreach (DataGridViewRow row in this.Rows)
                {
                    row.Cells["Zaznacz"].Value = false;
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Overwrites strFileName with the semicolon-separated export, encoded as Windows-1250.
        /// lfGridToFile closes the writer when it finishes.
        /// </summary>
        public void ZapiszDoPlikuCSV(String strFileName)
        {
            StreamWriter ws = new StreamWriter(strFileName, false, System.Text.Encoding.GetEncoding("Windows-1250"));
            this.lfGridToFile(this, ws);
        }
        #endregion
    }
}
