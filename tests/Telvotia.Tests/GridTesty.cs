/*
 * Drives a BriralorGrid inside a real WinForms window against the test database. The constructor
 * seeds forty goods once, builds a query whose #SYMBOL# placeholder is filled from a registered
 * text box, and loads the list. Each test then presses shortcuts through the grid's key handler or
 * calls its methods, and checks rows, selection, filters, colors, clipboard, files and printouts.
 * Forms the grid opens are handed to Uzytkownik callbacks that fill them in and confirm them. The
 * seeded rows are shared by all tests, so the one test that renames a product restores it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Telvotia.Controls;
using Telvotia.Grid;
using Xunit;

namespace Telvotia.Tests
{
    [Collection("Baza")]
    public class GridTesty : IDisposable
    {
        private Srodowisko m_Sr;
        private SqlConnection m_Conn;
        /// <summary>
        /// Each test instance gets one window, grid and filter text box; Dispose closes the window.
        /// </summary>
        private Form m_Okno = new Form();
        private BriralorGrid m_Grid = new BriralorGrid();
        private BriralorTextBox m_Symbol = new BriralorTextBox();
        /// <summary>
        /// Static so the forty goods are inserted only once per run, even though xUnit creates a
        /// new instance for every test; inserting again would repeat the fixed ids.
        /// </summary>
        private static bool m_bDane;

        public GridTesty(Srodowisko sr)
        {
            m_Sr = sr;
            m_Conn = sr.Polaczenie();
            if (!m_bDane)
            {
                for (int i = 1; i <= 40; i++)
                {
                    // Ids 2001–2040, symbols G001–G040, names Towar 1 to Towar 40. Item i is
                    // priced at i + 0.5, from 1.5 to 40.5.
                    new SqlCommand("INSERT INTO tw__Towar (tw_Id, tw_Symbol, tw_Nazwa, tw_Rodzaj, tw_Zablokowany) VALUES (" + (2000 + i) + ", 'G" + i.ToString("000") +
                        "', 'Towar " + i + "', 1, 0)", m_Conn).ExecuteNonQuery();
                    new SqlCommand("INSERT INTO tw_Cena (tc_Id, tc_IdTowar, tc_CenaNetto1) VALUES (" + (2000 + i) + ", " + (2000 + i) + ", " + i + ".5)", m_Conn).ExecuteNonQuery();
                }
                m_bDane = true;
            }
            // Lista jak w programie: zapytanie z parametrem z zarejestrowanej kontrolki.
            m_Okno.Size = new Size(600, 400);
            m_Okno.Controls.Add(m_Symbol);
            m_Okno.Controls.Add(m_Grid);
            m_Grid.Location = new Point(0, 30);
            m_Grid.Size = new Size(580, 330);
            m_Grid.AllowUserToAddRows = false;
            m_Grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // Rows are identified by tw_Id, the column the selection and marking checks read.
            m_Grid.m_strColId = "tw_Id";
            m_Grid.m_strTytul = "Towary testowe";
            m_Grid.m_bEnableRefresh = m_Grid.m_bEnableSearch = m_Grid.m_bEnableFilter = m_Grid.m_bEnablePrint = true;
            m_Grid.m_bEnableMenu = m_Grid.m_bEnableInfo = m_Grid.m_bEnableZaznacz = m_Grid.m_bEnableWarunkowyKolor = true;
            // Key under which the grid keeps its layout. A second grid with the same key reads it
            // back in the column layout test.
            m_Grid.setKeyName(@"Telvotia\TelvotiaTesty\Lista\towary");
            m_Grid.SetConnection(m_Conn);
            m_Grid.SetQuery("SELECT convert(bit, 0) As Zaznacz, tw_Id, tw_Symbol, tw_Nazwa, tc_CenaNetto1 As Cena FROM tw__Towar " +
                "JOIN tw_Cena ON tc_IdTowar = tw_Id WHERE tw_Symbol LIKE '#SYMBOL#%' ORDER BY tw_Symbol");
            // Binds #SYMBOL# in the query to the text box, so F5 rereads the list using the box's
            // current text. The initial G matches all forty symbols.
            m_Grid.AddToControlsHashtable(m_Symbol, "#SYMBOL#");
            m_Symbol.Text = "G";
            m_Grid.Initialize();
            m_Okno.Show();
            m_Grid.RefreshGrid(m_Conn);
        }

        public void Dispose()
        {
            // Runs after every test, so each test starts with a new window and grid.
            m_Okno.Close();
            m_Okno.Dispose();
        }

        private void Klawisz(Keys klawisz)
        {
            // Calls the grid's key handler directly with the key combination, so shortcuts work
            // without focus or real keyboard events.
            m_Grid.EdycjaDokumentuForm_KeyDown(m_Grid, new KeyEventArgs(klawisz));
        }

        private string Biezacy()
        {
            return m_Grid.CurrentRow.Cells["tw_Symbol"].Value.ToString();
        }

        [Fact]
        public void WczytanieZParametremOdswiezenieIZachowanieZaznaczenia()
        {
            Assert.Equal(40, m_Grid.Rows.Count);
            // G00 matches G001–G009, so nine rows are expected.
            m_Symbol.Text = "G00";
            Klawisz(Keys.F5);
            Assert.Equal(9, m_Grid.Rows.Count);
            Assert.Contains("LIKE 'G00%'", m_Grid.GetGridSql());
            m_Grid.ClearSelection();
            // Row 4 is G005, id 2005.
            m_Grid.Rows[4].Selected = true;
            Assert.Equal(2005, m_Grid.GetSelectedValue("tw_Id"));
            // Renaming id 2040 to G000 makes it match G00 and sort first. The refresh must keep id
            // 2005 selected even though it moves from row 4 to row 5.
            new SqlCommand("UPDATE tw__Towar SET tw_Symbol = 'G000' WHERE tw_Id = 2040", m_Conn).ExecuteNonQuery();
            Klawisz(Keys.F5);
            // The symbol is restored right after the refresh and before the checks, because other
            // tests use the seeded rows. The grid still holds the ten rows it read.
            new SqlCommand("UPDATE tw__Towar SET tw_Symbol = 'G040' WHERE tw_Id = 2040", m_Conn).ExecuteNonQuery();
            Assert.Equal(10, m_Grid.Rows.Count);
            Assert.Single(m_Grid.SelectedRows.Cast<DataGridViewRow>());
            Assert.Equal(2005, m_Grid.SelectedRows[0].Cells["tw_Id"].Value);

            m_Grid.ClearSelection();
            // With full-row selection, a cell in row 1 selects that row, which is G001 (id 2001)
            // now that G000 sorts first.
            m_Grid.Rows[1].Cells[2].Selected = true;
            m_Grid.ZachowajSelekcjeKom();
            m_Grid.ClearSelection();
            m_Grid.PrzywrocSelekcjeKom();
            Assert.Equal(2001, m_Grid.SelectedRows[0].Cells["tw_Id"].Value);

            // Apostrof wpisany w pole idzie do zapytania jako wartość parametru.
            m_Symbol.Text = "G0'";
            // An empty list with no error is expected, because no symbol starts with G0'.
            Klawisz(Keys.F5);
            Assert.Empty(m_Grid.Rows.Cast<DataGridViewRow>());
        }

        [Fact]
        public void WyszukiwanieWPrzodIWstecz()
        {
            // Starts at G001 in the tw_Symbol column.
            m_Grid.CurrentCell = m_Grid.Rows[0].Cells[2];
            // Ctrl+F opens the search form, which is then found among the open forms.
            Klawisz(Keys.Control | Keys.F);
            WyszukiwanieGridForm szukaj = Application.OpenForms.OfType<WyszukiwanieGridForm>().Single();
            szukaj.txtFraza.Text = "towar 1";
            // The search ignores case and starts after the current row: from G001, the next name
            // containing towar 1 is Towar 10.
            szukaj.btnDalej.PerformClick();
            Assert.Equal("G010", Biezacy());
            Klawisz(Keys.F3);
            Assert.Equal("G011", Biezacy());
            // Ctrl+Shift+F3 searches backward, G011 to G010 and then G001.
            Klawisz(Keys.Control | Keys.Shift | Keys.F3);
            Assert.Equal("G010", Biezacy());
            Klawisz(Keys.Control | Keys.Shift | Keys.F3);
            Assert.Equal("G001", Biezacy());
            // Searching from the top finds G001 itself as the first match.
            szukaj.btnOdPoczatku.PerformClick();
            Assert.Equal("G001", Biezacy());
            szukaj.txtFraza.Text = "towar 4";
            // The new phrase searches on from G001 and finds G004.
            szukaj.btnDalej.PerformClick();
            Assert.Equal("G004", Biezacy());
            szukaj.Close();
        }

        [Fact]
        public void FiltrZawezaWierszeIZglaszaZdarzenie()
        {
            int nZdarzenia = 0;
            // Counts Filtered events; confirming the dialog once must raise exactly one.
            m_Grid.Filtered += delegate { nZdarzenia++; };
            // Uzytkownik passes the form opened by Ctrl+F8 to this callback, which fills in two
            // filter rows and confirms.
            using (new Uzytkownik(f =>
            {
                AdvFilterForm filtr = f as AdvFilterForm;
                FilterControlForm wiersz = filtr.m_Wiersze[0];
                wiersz.SetPole("tw_Nazwa");
                wiersz.SetOperator(3);
                wiersz.SetWartosc("towar 2");
                filtr.DodajWiersz().SetPole("Cena");
                filtr.m_Wiersze[1].SetWarunek(1);
                filtr.m_Wiersze[1].SetOperator(6);
                filtr.m_Wiersze[1].SetWartosc("39,5");
                filtr.btnOK.PerformClick();
                return true;
            }))
                Klawisz(Keys.Control | Keys.F8);
            Assert.Equal(1, nZdarzenia);
            // The phrase shows what the chosen operator and condition indexes produce, with 39,5
            // written as 39.5.
            Assert.Equal("[tw_Nazwa] LIKE '%towar 2%' OR [Cena]> 39.5", m_Grid.m_strFilterPhrase);
            // Traced: Towar 2 and Towar 20–29 contain towar 2 (11 rows), and only Towar 40 (40.5)
            // is priced above 39.5, giving 12. Towar 39 at exactly 39.5 is left out.
            Assert.Equal(12, m_Grid.Rows.Count);
            Assert.Equal(2, m_Grid.m_Filters.Count);
            // Turning the filter off and reapplying it brings back all 40 rows.
            m_Grid.m_bFilterOn = false;
            m_Grid.TriggerFilterPhrase();
            Assert.Equal(40, m_Grid.Rows.Count);

            // Data w polskiej kulturze i operator "<>" oferowany dla dat.
            BriralorGrid daty = new BriralorGrid { AllowUserToAddRows = false, m_strColId = "Id", m_bEnableFilter = true };
            m_Okno.Controls.Add(daty);
            // A second grid is bound to a DataTable instead of a query, with two dates one day
            // apart.
            DataTable dt = new DataTable();
            dt.Columns.Add("Id", typeof(int));
            dt.Columns.Add("Data", typeof(DateTime));
            dt.Rows.Add(1, new DateTime(2024, 5, 10));
            dt.Rows.Add(2, new DateTime(2024, 5, 11));
            daty.DataSource = dt;
            using (new Uzytkownik(f =>
            {
                FilterControlForm wiersz = ((AdvFilterForm)f).m_Wiersze[0];
                wiersz.SetPole("Data");
                wiersz.SetOperator(9);
                wiersz.SetWartoscDt(new DateTime(2024, 5, 10));
                ((AdvFilterForm)f).btnOK.PerformClick();
                return true;
            }))
                daty.EdycjaDokumentuForm_KeyDown(daty, new KeyEventArgs(Keys.Control | Keys.F8));
            // The date literal uses #yyyy/MM/dd# regardless of the Polish date format, and only
            // row 2 (11 May) remains.
            Assert.Equal("[Data]<> #2024/05/10#", daty.m_strFilterPhrase);
            Assert.Equal(2, (int)daty.Rows.Cast<DataGridViewRow>().Single().Cells["Id"].Value);
        }

        [Fact]
        public void KoloryWarunkoweWierszy()
        {
            using (new Uzytkownik(f =>
            {
                KoloryWarunkoweForm kolory = f as KoloryWarunkoweForm;
                // The condition compares Cena with 3,5 and paints the background red. The checks
                // below show row 2 (3.5) meets it and row 3 (4.5) does not.
                kolory.cbPole.SetCurrentVal("Cena");
                kolory.cbOperator.SetCurrentVal(7);
                kolory.txtWartosc.Text = "3,5";
                kolory.btnKolorTla.BackColor = Color.Red;
                kolory.btnDodaj.PerformClick();
                // Enabling the rules before OK is what sets m_bKoloryOn.
                kolory.chkWlaczone.Checked = true;
                kolory.btnOK.PerformClick();
                return true;
            }))
                m_Grid.KolorowanieWarunkowe();
            Assert.True(m_Grid.m_bKoloryOn);
            KoloryWarunkowe warunek = (KoloryWarunkowe)m_Grid.m_KoloryWarunkowe[0];
            Assert.True(warunek.SprawdzWarunek(m_Grid.Rows[2]));
            Assert.False(warunek.SprawdzWarunek(m_Grid.Rows[3]));
            // Selection is cleared so highlighted cells do not cover the background being
            // measured.
            m_Grid.ClearSelection();
            using (Bitmap obraz = new Bitmap(m_Grid.Width, m_Grid.Height))
            {
                m_Grid.DrawToBitmap(obraz, new Rectangle(0, 0, obraz.Width, obraz.Height));
                int nWierszeCzerwone = 0;
                // Counts red pixels down a vertical line through the middle of the tw_Nazwa
                // column.
                for (int y = 0; y < obraz.Height; y++)
                    if (obraz.GetPixel(m_Grid.Columns["tw_Nazwa"].Width / 2 + m_Grid.GetColumnDisplayRectangle(m_Grid.Columns["tw_Nazwa"].Index, false).X, y).ToArgb() == Color.Red.ToArgb())
                        nWierszeCzerwone++;
                // Three red rows are expected (rows 0–2, priced 1.5 to 3.5), at 15 to 25 pixels
                // per row.
                Assert.InRange(nWierszeCzerwone, 3 * 15, 3 * 25);
            }
        }

        [Fact]
        public void KopiowanieHtmlICsv()
        {
            // G01 leaves G010–G019, ten rows.
            m_Symbol.Text = "G01";
            Klawisz(Keys.F5);
            // Ctrl+X is expected to put the rows on the clipboard as tab-separated text, with a
            // header row and comma decimals.
            Klawisz(Keys.Control | Keys.X);
            string strSchowek = Clipboard.GetText();
            Assert.StartsWith("Zaznacz\ttw_Id\ttw_Symbol\ttw_Nazwa\tCena\t", strSchowek);
            Assert.Contains("G012\tTowar 12\t12,5", strSchowek);
            // The alignment attribute is stripped so the cell check does not depend on it.
            Assert.Contains("<TD>Towar 15</TD>", m_Grid.GridToHtml().Replace(" align='left'", ""));
            string strPlik = Path.Combine(m_Sr.Katalog, "lista.csv");
            m_Grid.ZapiszDoPlikuCSV(strPlik);
            string[] linie = File.ReadAllLines(strPlik, System.Text.Encoding.GetEncoding(1250));
            // A header plus ten rows, semicolon-separated, ending with Towar 19.
            Assert.Equal(11, linie.Length);
            Assert.StartsWith("Zaznacz;tw_Id;tw_Symbol;tw_Nazwa;Cena;", linie[0]);
            Assert.Contains("Towar 19", linie[10]);
        }

        private static bool Tusz(Bitmap strona, int nOd, int nDo)
        {
            // Samples every second pixel in both directions between rows nOd and nDo, and reports
            // whether any pixel is dark (brightness below 0.5).
            for (int x = 0; x < strona.Width; x += 2)
                for (int y = nOd; y < nDo; y += 2)
                    if (strona.GetPixel(x, y).GetBrightness() < 0.5f)
                        return true;
            return false;
        }

        [Fact]
        public void WydrukStronyZTytulemIWierszami()
        {
            m_Grid.ReInitializePrint();
            int nStrony = 0;
            // Every form the print command opens is confirmed with OK. The preview dialog is first
            // rendered to page images for inspection.
            using (new Uzytkownik(f =>
            {
                if (f is PrintPreviewDialog)
                {
                    PrintDocument dokument = ((PrintPreviewDialog)f).Document;
                    PreviewPrintController podglad = new PreviewPrintController();
                    // PreviewPrintController renders the pages to images instead of a printer, so
                    // GetPreviewPageInfo can return them.
                    dokument.PrintController = podglad;
                    dokument.Print();
                    PreviewPageInfo[] strony = podglad.GetPreviewPageInfo();
                    nStrony = strony.Length;
                    Bitmap pierwsza = (Bitmap)strony[0].Image;
                    // Tytuł na górze strony i wiersze niżej.
                    Assert.True(Tusz(pierwsza, 0, pierwsza.Height / 8));
                    // The top eighth of the first page must hold the title, and the band from a
                    // quarter to half the height must hold rows.
                    Assert.True(Tusz(pierwsza, pierwsza.Height / 4, pierwsza.Height / 2));
                }
                return Uzytkownik.Odpowiedz(f, DialogResult.OK);
            }))
                Klawisz(Keys.Control | Keys.P);
            Assert.True(nStrony >= 1);

            // Wydruk na drukarkę PDF (CUPS, ustawioną przez .ci/run): tytuł, nagłówki i wartości w tekście pliku.
            string strKatalog = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
            // Set one second back so a PDF written in the same second as the print still counts as
            // new.
            DateTime dtOd = DateTime.Now.AddSeconds(-1);
            m_Grid.ReInitializePrint();
            using (new Uzytkownik(f => Uzytkownik.Odpowiedz(f, DialogResult.OK)))
                Assert.Equal(DialogResult.OK, m_Grid.DrukujListeImmidiate());
            string strTekst = "";
            // Polls every 500 ms, up to 60 tries (about 30 s), until a PDF written since dtOd
            // yields text containing G010. If none appears, the text stays empty and the checks
            // below fail.
            for (int i = 0; i < 60 && !strTekst.Contains("G010"); i++)
            {
                System.Threading.Thread.Sleep(500);
                foreach (string strPdf in Directory.Exists(strKatalog) ? Directory.GetFiles(strKatalog, "*.pdf") : new string[0])
                    if (File.GetLastWriteTime(strPdf) >= dtOd)
                    {
                        // Given - as the output, pdftotext writes to standard output, which is
                        // read to the end before waiting for exit.
                        System.Diagnostics.Process pdf = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("pdftotext", "\"" + strPdf + "\" -")
                            { UseShellExecute = false, RedirectStandardOutput = true });
                        strTekst = pdf.StandardOutput.ReadToEnd();
                        pdf.WaitForExit();
                    }
            }
            Assert.Contains("Towary testowe", strTekst);
            Assert.Contains("tw_Symbol", strTekst);
            Assert.Contains("Towar 10", strTekst);
        }
    
        [Fact]
        public void UkladKolumnParametryListyIInformacje()
        {
            // Width 177 is the value the second grid must read back.
            m_Grid.Columns["tw_Nazwa"].Width = 177;
            m_Grid.AddToHiddenColumns("tw_Id");
            m_Grid.AddToHiddenColumns("Zaznacz");
            m_Grid.RemoveFromHiddenColumns("Zaznacz");
            // Applies the hidden list: tw_Id stays hidden, while Zaznacz was removed from the list
            // and shows.
            m_Grid.LoadDefaultSettings();
            Assert.False(m_Grid.Columns["tw_Id"].Visible);
            Assert.True(m_Grid.Columns["Zaznacz"].Visible);
            using (new Uzytkownik(f =>
            {
                // Each row of dgvKolumny in the Ctrl+F10 dialog describes one column; the header
                // and format edits take effect on OK.
                DataGridView kolumny = ((ParametryListy)f).dgvKolumny;
                foreach (DataGridViewRow wiersz in kolumny.Rows)
                {
                    if ((string)wiersz.Cells["Kolumna"].Value == "tw_Symbol")
                        wiersz.Cells["Nagłówek"].Value = "Symbol towaru";
                    if ((string)wiersz.Cells["Kolumna"].Value == "Cena")
                        wiersz.Cells["Format"].Value = "n1";
                }
                ((ParametryListy)f).btnOK.PerformClick();
                return true;
            }))
                Klawisz(Keys.Control | Keys.F10);
            Assert.Equal("Symbol towaru", m_Grid.Columns["tw_Symbol"].HeaderText);
            Assert.Equal("n1", m_Grid.Columns["Cena"].DefaultCellStyle.Format);

            // The second grid shares only the key and the query, so width, format, header and
            // visibility can reach it only through saved settings.
            BriralorGrid druga = new BriralorGrid();
            m_Okno.Controls.Add(druga);
            druga.setKeyName(@"Telvotia\TelvotiaTesty\Lista\towary");
            druga.SetQuery(m_Grid.GetQuery());
            druga.RefreshGrid(m_Conn);
            druga.LoadColumnsWidth();
            druga.LoadColumnSettings();
            Assert.Equal(177, druga.Columns["tw_Nazwa"].Width);
            Assert.Equal("n1", druga.Columns["Cena"].DefaultCellStyle.Format);
            Assert.Equal("Symbol towaru", druga.Columns["tw_Symbol"].HeaderText);
            Assert.False(druga.Columns["tw_Id"].Visible);

            // The version set on the application object must be shown by the form opened from the
            // Informacje (F1) menu item.
            BriralorApplication.getInstance().SetVersion("3.1");
            string strWersja = null;
            using (new Uzytkownik(f =>
            {
                strWersja = ((Forms.OProgramieForm)f).lblWersja.Text;
                return Uzytkownik.Odpowiedz(f, DialogResult.OK);
            }))
                m_Grid.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(m => m.Text == "Informacje (F1)").PerformClick();
            Assert.Equal("3.1", strWersja);
        }

        [Fact]
        public void ZaznaczanieSumyIFormaty()
        {
            m_Grid.ClearSelection();
            m_Grid.Rows[1].Selected = true;
            m_Grid.Rows[3].Selected = true;
            // Space marks the selected rows 1 and 3 (ids 2002, 2004); pressing it again unmarks
            // them.
            Klawisz(Keys.Space);
            Assert.Equal(2, m_Grid.LiczbaZaznaczonych());
            // The id list is bracketed and ends with 0, so with nothing marked it reads (0).
            Assert.Equal("(2002,2004,0)", m_Grid.ListaZaznaczonychIdow());
            Assert.Equal(new[] { 2002, 2004 }, m_Grid.TablicaZaznaczonychIdow());
            Klawisz(Keys.Space);
            Assert.Equal(0, m_Grid.LiczbaZaznaczonych());
            m_Grid.ZaznaczWszystko();
            Assert.Equal(40, m_Grid.LiczbaZaznaczonych());
            m_Grid.OdznaczWszystko();
            Assert.Equal("(0)", m_Grid.ListaZaznaczonychIdow());

            // Traced: prices i + 0.5 for i = 1..40 sum to 820 + 20 = 840. Ids 2000 + i sum to
            // 80000 + 820 = 80820, which is 40 × 2020 + 20.
            Assert.Equal(840m, m_Grid.SumaKolumny("Cena"));
            Assert.Equal(2040, m_Grid.MaxWartKolumny("tw_Id"));
            Assert.Equal(40 * 2020 + 20, m_Grid.SumaKolumnyInt("tw_Id"));
            m_Symbol.Text = "G00";
            Klawisz(Keys.F5);
            // After narrowing to G001–G009, the visible sum is 1.5 + … + 9.5 = 45 + 4.5 = 49.5.
            Assert.Equal(49.5m, m_Grid.SumaKolumnyWidoczne("Cena"));
            m_Grid.SetAllCurrencyColumn();
            Assert.Equal("n2", m_Grid.Columns["Cena"].DefaultCellStyle.Format);
            // In Polish formatting, n2 shows 1.5 as 1,50; after SetIloscCalk the same value shows
            // as a whole number, 2.
            Assert.Equal("1,50", m_Grid.Rows[0].Cells["Cena"].FormattedValue);
            m_Grid.SetIloscCalk("Cena");
            Assert.Equal("2", m_Grid.Rows[0].Cells["Cena"].FormattedValue);
        }

        [Fact]
        public void KolumnaSlownikowa()
        {
            BriralorDataGridViewComboBoxColumn kolumna = new BriralorDataGridViewComboBoxColumn();
            kolumna.Name = "Jm";
            // Display texts are mapped to values 1 and 2.
            kolumna.AddItem("sztuka", 1);
            kolumna.AddItem("kilogram", 2);
            m_Grid.Columns.Add(kolumna);
            m_Grid.CurrentCell = m_Grid.Rows[3].Cells["tw_Symbol"];
            // SelectValue and GetCurrentVal act on the current row's cell. Row 3 gets 2 (kilogram)
            // and row 5 gets 1, and returning to row 3 reads 2 again, so each row keeps its own
            // value.
            kolumna.SelectValue(2);
            Assert.Equal(2, kolumna.GetCurrentVal());
            Assert.Equal("kilogram", m_Grid.Rows[3].Cells["Jm"].FormattedValue);
            m_Grid.CurrentCell = m_Grid.Rows[5].Cells["tw_Symbol"];
            kolumna.SelectValue(1);
            Assert.Equal(1, kolumna.GetCurrentVal());
            m_Grid.CurrentCell = m_Grid.Rows[3].Cells["tw_Symbol"];
            Assert.Equal(2, kolumna.GetCurrentVal());
        }
    }
}
