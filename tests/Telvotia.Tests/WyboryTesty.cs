/*
 * Drives the selection dialogs through their controls against a test database. Each test inserts
 * rows with raw SQL, gives a form the shared connection and its input fields, then opens it with
 * ShowDialog inside a using block whose Uzytkownik lambda works on that form: it reads the grid,
 * sets filters or cells and clicks the confirm button. After the dialog closes, the test checks
 * the result fields the form filled in. Every test in the "Baza" collection shares the Srodowisko
 * fixture, and xUnit does not run tests of one collection in parallel.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using Telvotia.Controls;
using Xunit;

namespace Telvotia.Tests
{
    [Collection("Baza")]
    public class WyboryTesty
    {
        private Srodowisko m_Sr;
        private SqlConnection m_Conn;

        public WyboryTesty(Srodowisko sr)
        {
            m_Sr = sr;
            // A single connection, taken once from the fixture, serves both the inserts and every
            // form under test.
            m_Conn = sr.Polaczenie();
        }

        /// <summary>
        /// Runs a statement on the shared connection and discards the affected-row count; the tests
        /// only use it for INSERTs.
        /// </summary>
        private void Sql_(string strSql)
        {
            new SqlCommand(strSql, m_Conn).ExecuteNonQuery();
        }

        [Fact]
        public void WyborDokumentow()
        {
            Sql_("INSERT INTO kh__Kontrahent (kh_Id, kh_Symbol, kh_Zablokowany) VALUES (4001, 'DOKA', 0), (4002, 'DOKB', 0)");
            Sql_("INSERT INTO adr__Ewid (adr_Id, adr_IdObiektu, adr_TypAdresu, adr_Nazwa) VALUES (40010, 4001, 1, 'Kupiec Alfa'), (40020, 4002, 1, 'Kupiec Beta')");
            // Three documents have type 2 and one (4104) has type 1, so with m_nTypDok = 2 the
            // grid should start with 4101–4103 only.
            Sql_("INSERT INTO dok__Dokument (dok_Id, dok_Typ, dok_MagId, dok_NrPelny, dok_OdbiorcaId, dok_DataWyst, dok_WartNetto, dok_WartBrutto) VALUES " +
                "(4101, 2, 1, 'FS 7/2024', 4001, '2024-06-10 00:00:00', 10, 12.3), (4102, 2, 1, 'FS 8/2024', 4002, '2024-06-11 00:00:00', 20, 24.6), " +
                "(4103, 2, 1, 'FS 9/2024', 4001, '2024-06-12 00:00:00', 30, 36.9), (4104, 1, 1, 'FZ 1/2024', 4001, '2024-06-12 00:00:00', 5, 6.15)");
            BriralorApplication app = BriralorApplication.getInstance();
            // Fixes the period to 1–30 June 2024, which contains all four issue dates, so only the
            // document type narrows the first listing.
            app.WriteIntToRegistry("Okres_RodzajOkresu", WyborDaty.DOWOLNY_OKRES);
            app.WriteStringToRegistry("Okres_DataOd", "20240601");
            app.WriteStringToRegistry("Okres_DataDo", "20240630");

            WyborDokumentowForm wybor = new WyborDokumentowForm();
            wybor.SetConnection(m_Conn);
            wybor.m_nTypDok = 2;
            wybor.m_nTypFlagi = -1;
            wybor.m_bMultipleChoice = true;
            // The lambda gets the open form as f; disposing Uzytkownik after ShowDialog returns
            // ends its part.
            using (new Uzytkownik(f =>
            {
                DataGridView lista = Uzytkownik.Kontrolka<DataGridView>(f, "dokumentyGrid");
                // The ids are sorted before comparing, so grid row order does not matter.
                Assert.Equal(new[] { 4101, 4102, 4103 }, lista.Rows.Cast<DataGridViewRow>().Select(w => (int)w.Cells["dok_Id"].Value).OrderBy(n => n).ToArray());
                // 'alfa' in lower case is expected to match 'Kupiec Alfa' (4001), leaving invoices
                // 4101 and 4103 after the refresh.
                Uzytkownik.Kontrolka<TextBox>(f, "txtNazwaKhZawiera").Text = "alfa";
                Uzytkownik.Kontrolka<Button>(f, "button1").PerformClick();
                Assert.Equal(2, lista.Rows.Count);
                // In multiple-choice mode the choice comes from the Zaznacz check cells, not from
                // row selection.
                foreach (DataGridViewRow wiersz in lista.Rows)
                    wiersz.Cells["Zaznacz"].Value = true;
                Uzytkownik.Kontrolka<Button>(f, "btnAktualizuj").PerformClick();
                return true;
            }))
                Assert.Equal(DialogResult.OK, wybor.ShowDialog());
            // Both chosen ids come first and -11 closes the list; m_nLiczbaWybranych of 2 shows
            // that the trailing entry is not counted.
            Assert.Equal("(4101,4103,-11)", wybor.m_strListaIdow);
            Assert.Equal(2, wybor.m_nLiczbaWybranych);

            // Without m_bMultipleChoice the form returns a single document, and the test takes it
            // from the selected grid row.
            WyborDokumentowForm pojedynczy = new WyborDokumentowForm();
            pojedynczy.SetConnection(m_Conn);
            pojedynczy.m_nTypDok = 2;
            pojedynczy.m_nTypFlagi = -1;
            using (new Uzytkownik(f =>
            {
                // Okno pamięta filtr z poprzedniego wyboru.
                Assert.Equal("alfa", Uzytkownik.Kontrolka<TextBox>(f, "txtNazwaKhZawiera").Text);
                // Emptying the filter brings back 4102, whose buyer is 'Kupiec Beta'.
                Uzytkownik.Kontrolka<TextBox>(f, "txtNazwaKhZawiera").Text = "";
                Uzytkownik.Kontrolka<Button>(f, "button1").PerformClick();
                DataGridView lista = Uzytkownik.Kontrolka<DataGridView>(f, "dokumentyGrid");
                lista.ClearSelection();
                lista.Rows.Cast<DataGridViewRow>().Single(w => (int)w.Cells["dok_Id"].Value == 4102).Selected = true;
                Uzytkownik.Kontrolka<Button>(f, "btnAktualizuj").PerformClick();
                return true;
            }))
                pojedynczy.ShowDialog();
            Assert.Equal(4102, pojedynczy.m_nIdDokumentu);
            // The caption is the document's dok_NrPelny.
            Assert.Equal("FS 8/2024", pojedynczy.m_strWholeCaption);
        }

        [Fact]
        public void WyborGrup()
        {
            Sql_("INSERT INTO sl_GrupaKh (grk_Id, grk_Nazwa) VALUES (81, 'Detal'), (82, 'Eksport')");
            Sql_("INSERT INTO sl_GrupaTw (grt_Id, grt_Nazwa) VALUES (91, 'Farby'), (92, 'Kleje')");
            WyborGrupyForm grupy = new WyborGrupyForm();
            grupy.SetConnection(m_Conn);
            grupy.m_bMultipleChoice = true;
            using (new Uzytkownik(f =>
            {
                DataGridView lista = Uzytkownik.Kontrolka<DataGridView>(f, "grupyGrid");
                foreach (DataGridViewRow wiersz in lista.Rows)
                    wiersz.Cells["Wybierz"].Value = (string)wiersz.Cells["Grupa"].Value == "Eksport";
                Uzytkownik.Kontrolka<Button>(f, "btnAktualizuj").PerformClick();
                return true;
            }))
                grupy.ShowDialog();
            // The id string ends with -1 here, while m_WybraneIdy holds only the real id.
            Assert.Equal("(82,-1)", grupy.m_strListaIdow);
            Assert.Equal(new[] { 82 }, grupy.m_WybraneIdy);

            // The product-group form returns one group from the selected row.
            WyborGrupyTwForm grupyTw = new WyborGrupyTwForm();
            grupyTw.SetConnection(m_Conn);
            using (new Uzytkownik(f =>
            {
                DataGridView lista = Uzytkownik.Kontrolka<DataGridView>(f, "grupyGrid");
                lista.ClearSelection();
                lista.Rows.Cast<DataGridViewRow>().First(w => (string)w.Cells["Grupa"].Value == "Kleje").Selected = true;
                Uzytkownik.Kontrolka<Button>(f, "btnAktualizuj").PerformClick();
                return true;
            }))
                grupyTw.ShowDialog();
            Assert.Equal(92, grupyTw.m_nIdGrupy);
        }

        [Fact]
        public void WyborTowaruPojedynczego()
        {
            Sql_("INSERT INTO sl_GrupaTw (grt_Id, grt_Nazwa) VALUES (93, 'Lakiery')");
            // Both products are in group 93; only 4202 has tw_Zablokowany = 1.
            Sql_("INSERT INTO tw__Towar (tw_Id, tw_Symbol, tw_Nazwa, tw_Rodzaj, tw_Zablokowany, tw_IdGrupa) VALUES (4201, 'LAK-1', 'Lakier bezbarwny', 1, 0, 93), (4202, 'LAK-2', 'Lakier biały', 1, 1, 93)");
            WyborTowarowForm wybor = new WyborTowarowForm();
            wybor.SetConnection(m_Conn);
            using (new Uzytkownik(f =>
            {
                Uzytkownik.Kontrolka<BriralorLBMultibox>(f, "lbGrupa").SetCurrentVal("(93)");
                // With group 93 and status 1 the grid is expected to show one row, and the result
                // (4202) shows it is the blocked product.
                Uzytkownik.Kontrolka<BriralorCombobox>(f, "cbStatus").SetCurrentVal(1);
                DataGridView lista = Uzytkownik.Kontrolka<DataGridView>(f, "towaryGrid");
                Assert.Equal(1, lista.Rows.Count);
                lista.Rows[0].Selected = true;
                Uzytkownik.Kontrolka<Button>(f, "btnAktualizuj").PerformClick();
                return true;
            }))
                wybor.ShowDialog();
            Assert.Equal(4202, wybor.m_nIdTowaru);
            Assert.Equal("Lakier biały", wybor.m_strWholeCaption);
        }

        [Fact]
        public void DostawyTowaruDoPrzesuniecia()
        {
            Sql_("INSERT INTO tw__Towar (tw_Id, tw_Symbol, tw_Nazwa, tw_Rodzaj, tw_Zablokowany) VALUES (4301, 'DST-1', 'Śruba', 1, 0)");
            Sql_("INSERT INTO dok_Pozycja (ob_Id, ob_TowId, ob_Opis) VALUES (4311, 4301, 'Dostawa A'), (4312, 4301, 'Dostawa B')");
            // Series 4321 (store 2) takes in 10 and row 4323 moves 3 out of it (mr_DoId 4321),
            // giving stock 10 − 3 = 7. Series 4322 (store 2) holds 4. Series 4324 sits in store 1,
            // the same as m_nIdGlowny, and the expected grid has no row for it.
            Sql_("INSERT INTO dok_MagRuch (mr_Id, mr_SeriaId, mr_PozId, mr_DoId, mr_TowId, mr_MagId, mr_Data, mr_Ilosc) VALUES " +
                "(4321, 4321, 4311, NULL, 4301, 2, '2024-01-05 00:00:00', 10), (4322, 4322, 4312, NULL, 4301, 2, '2024-02-05 00:00:00', 4), " +
                "(4323, 4321, 4313, 4321, 4301, NULL, '2024-03-01 00:00:00', 3), (4324, 4324, 4314, NULL, 4301, 1, '2024-01-07 00:00:00', 6)");
            Sql_("INSERT INTO dok_MagWart (mw_Id, mw_SeriaId, mw_PozId, mw_Data, mw_Cena) VALUES (4331, 4321, 4311, '2024-01-05 00:00:00', 2), " +
                "(4332, 4322, 4312, '2024-02-05 00:00:00', 3), (4334, 4324, 4314, '2024-01-07 00:00:00', 2)");
            PrzesunieciaRozmontowania.DostawyTowaruFrm dostawy = new PrzesunieciaRozmontowania.DostawyTowaruFrm();
            dostawy.SetConnection(m_Conn);
            dostawy.m_nIdTowaru = 4301;
            dostawy.m_strListaMagazynow = "(1,2)";
            dostawy.m_nIdGlowny = 1;
            dostawy.m_strNazwaTowaru = "Śruba";
            dostawy.m_cyIloscPotrzebna = 5;
            // Filled inside the lambda and checked after the dialog closes, so a failed assertion
            // does not happen while the form is open.
            string[] wiersze = null;
            using (new Uzytkownik(f =>
            {
                // The grid is looked up by type, so the form must hold exactly one DataGridView
                // directly in Controls.
                DataGridView lista = f.Controls.OfType<DataGridView>().Single();
                // Each row becomes "store description stock"; stock is decimal and is formatted
                // without decimals, e.g. 7.
                wiersze = lista.Rows.Cast<DataGridViewRow>().Select(w => w.Cells["Magazyn"].Value + " " + w.Cells["Opis dostawy"].Value + " " + ((decimal)w.Cells["Stan"].Value).ToString("0")).ToArray();
                // Enters 5 and 4, each equal to or below the row's stock (7 and 4).
                lista.Rows[0].Cells["Ilość do przesunięcia"].Value = 5m;
                lista.Rows[1].Cells["Ilość do przesunięcia"].Value = 4m;
                Uzytkownik.Kontrolka<Button>(f, "button2").PerformClick();
                return true;
            }))
                Assert.Equal(DialogResult.OK, dostawy.ShowDialog());
            Assert.Equal(new[] { "MAG2 Dostawa A 7", "MAG2 Dostawa B 4" }, wiersze);
            // Each result row holds the series id, the store (2) and the quantity entered for that
            // series.
            Assert.Equal(new[] { "4321 2 5", "4322 2 4" }, dostawy.m_tblDostawyDoPrzesuniecia.Rows.Cast<DataRow>().Select(w => w[0] + " " + w[1] + " " + ((decimal)w[2]).ToString("0")).ToArray());
        }
    }
}
