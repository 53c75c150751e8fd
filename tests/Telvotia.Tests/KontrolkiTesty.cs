/*
 * UI tests for the Telvotia controls. Each control is placed on a form that is shown, so child
 * dialogs can open from it. Dialogs a control opens are answered through a disposable Uzytkownik
 * scope: its callback receives the opened form and drives it, while the action that opens the
 * dialog runs inside the using block. Protected handlers and private menu fields are reached by
 * reflection to click links, choose menu items and send keys. Results are read back through
 * GetCurrentVal, captions and fields, and the data lists rely on rows inserted straight into the
 * shared test database.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Telvotia.Controls;
using Telvotia.Forms;
using Xunit;

namespace Telvotia.Tests
{
    /// <summary>
    /// Tests in one xUnit collection do not run in parallel, so the shown form and the shared
    /// database are not touched by two tests at the same time.
    /// </summary>
    [Collection("Baza")]
    public class KontrolkiTesty : IDisposable
    {
        private Srodowisko m_Sr;
        private SqlConnection m_Conn;
        /// <summary>
        /// The host form for all controls of one test. It is shown in the constructor and closed in
        /// Dispose, which xUnit calls after each test.
        /// </summary>
        private Form m_Okno = new Form();

        public KontrolkiTesty(Srodowisko sr)
        {
            m_Sr = sr;
            m_Conn = sr.Polaczenie();
            m_Okno.Show();
        }

        public void Dispose()
        {
            m_Okno.Close();
        }

        /// <summary>
        /// Adds the control to the host form and returns it, so it can be created and used in one
        /// expression.
        /// </summary>
        private T Dodaj<T>(T kontrolka) where T : Control
        {
            m_Okno.Controls.Add(kontrolka);
            return kontrolka;
        }

        // Kliknięcie łącza kontrolki tak, jak robi to użytkownik.
        private static void KliknijLacze(Control kontrolka)
        {
            // OnLinkClicked is protected, so it is invoked by reflection with the label's first
            // link. A control without a LinkLabel child throws at First().
            LinkLabel lacze = kontrolka.Controls.OfType<LinkLabel>().First();
            typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(lacze, new object[] { new LinkLabelLinkClickedEventArgs(lacze.Links[0]) });
        }

        /// <summary>
        /// Menu items are private fields, read by name through reflection and clicked. A wrong name
        /// makes GetField return null, and the call then throws.
        /// </summary>
        private static void Menu(Control kontrolka, string strPole)
        {
            ((ToolStripMenuItem)kontrolka.GetType().GetField(strPole, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(kontrolka)).PerformClick();
        }

        [Fact]
        public void ZakresDatZUstawieniamiIOknami()
        {
            WyborDaty daty = Dodaj(new WyborDaty());
            // InitDefault covers the last seven days up to today. GetCurrentVal returns the range
            // as two quoted yyyyMMdd values joined by AND.
            daty.InitDefault();
            Assert.Equal("'" + DateTime.Today.AddDays(-7).ToString("yyyyMMdd") + "' AND '" + DateTime.Today.ToString("yyyyMMdd") + "'", daty.GetCurrentVal());
            // The current month starts on day 1 and ends one day before the same day of the next
            // month, which is the month's last day.
            Menu(daty, "bieżącyMiesiącToolStripMenuItem");
            Assert.Equal(1, daty.m_dtDataOd.Day);
            Assert.Equal(daty.m_dtDataOd.AddMonths(1).AddDays(-1), daty.m_dtDataDo);
            // The callback sets both pickers and confirms with button2 before the menu click that
            // opened the dialog returns.
            using (new Uzytkownik(f =>
            {
                Uzytkownik.Kontrolka<DateTimePicker>(f, "dtOd").Value = new DateTime(2024, 2, 3);
                Uzytkownik.Kontrolka<DateTimePicker>(f, "dtDo").Value = new DateTime(2024, 3, 4);
                Uzytkownik.Kontrolka<Button>(f, "button2").PerformClick();
                return true;
            }))
                Menu(daty, "dowolnyOkresToolStripMenuItem");
            Assert.Equal("'20240203' AND '20240304'", daty.GetCurrentVal());
            Assert.Contains("od: 2024-02-03 do 2024-03-04", daty.GetWholeCaption());
            // The custom range is saved under the key Okres. The month chosen next is later
            // replaced when LoadSettings reads that key back.
            daty.SaveSettings("Okres");
            using (new Uzytkownik(f =>
            {
                WyborMiesiacaForm miesiac = (WyborMiesiacaForm)f;
                // Index 10 selects the eleventh month, so the range runs from its first day to its
                // thirtieth.
                miesiac.cbMiesiac.SelectedIndex = 10;
                miesiac.numRok.Value = 2023;
                miesiac.btnOK.PerformClick();
                return true;
            }))
                Menu(daty, "dowolnyMiesiącToolStripMenuItem");
            Assert.Equal("'20231101' AND '20231130'", daty.GetCurrentVal());
            Assert.Contains("listopad 2023", daty.GetWholeCaption());
            daty.LoadSettings("Okres");
            Assert.Equal("'20240203' AND '20240304'", daty.GetCurrentVal());

            // Niezablokowany: od dnia po dacie blokady z pd_Blokada.
            new SqlCommand("INSERT INTO pd_Blokada (bl_Id, bl_BlokadaSubiekt) VALUES (1, '2024-03-31 00:00:00')", m_Conn).ExecuteNonQuery();
            // The control needs the connection to read the lock row. The range starts the day
            // after the lock and ends at the fixed upper bound in the assert.
            daty._sqlConn = m_Conn;
            Menu(daty, "nieToolStripMenuItem");
            Assert.Equal("'20240401' AND '21991231'", daty.GetCurrentVal());
            // SetCurrentVal with type NIEZABLOKOWANY computes the same range again from the
            // database.
            daty.SetCurrentVal(new WyborDaty.DaneOkresu { m_nTyp = WyborDaty.NIEZABLOKOWANY });
            Assert.Equal("'20240401' AND '21991231'", daty.GetCurrentVal());
            // For POWYZEJ_N_DNI the day count is copied into m_nWartoscN.
            daty.SetCurrentVal(new WyborDaty.DaneOkresu { m_nTyp = WyborDaty.POWYZEJ_N_DNI, m_nWartoscN = 45 });
            Assert.Equal(45, daty.m_nWartoscN);

            BriralorDateTimePicker data = Dodaj(new BriralorDateTimePicker());
            data.SetCurrentVal("20240229");
            Assert.Equal("20240229", data.GetCurrentVal());

            // WyborZakresowFrm reads its second range and checkbox from the registry values
            // prefixed Zakres2, so these writes decide what the dialog shows.
            BriralorApplication.getInstance().WriteIntToRegistry("Zakres2Typ", WyborDaty.DOWOLNY_OKRES);
            BriralorApplication.getInstance().WriteStringToRegistry("Zakres2DataOd", "20240110");
            BriralorApplication.getInstance().WriteStringToRegistry("Zakres2DataDo", "20240120");
            BriralorApplication.getInstance().WriteIntToRegistry("Zakres2Uwzgledniaj", 1);
            string strZakres = null;
            using (new Uzytkownik(f =>
            {
                // The form's state is captured inside the callback. The form is then closed so
                // that ShowDialog returns.
                strZakres = (string)Uzytkownik.Kontrolka<WyborDaty>(f, "wyborDaty2").GetCurrentVal() + (Uzytkownik.Kontrolka<CheckBox>(f, "chZakres2").Checked ? " tak" : " nie");
                f.Close();
                return true;
            }))
                new WyborZakresowFrm().ShowDialog();
            Assert.Equal("'20240110' AND '20240120' tak", strZakres);
        }

        [Fact]
        public void WyborSciezkiPrzezOknoPliku()
        {
            WyborSciezki sciezka = Dodaj(new WyborSciezki());
            // Open mode with the csv extension. The file is written first, so the open dialog has
            // an existing file to accept.
            sciezka.Init(WyborSciezki.TRYB_OPEN, "csv");
            string strPlik = System.IO.Path.Combine(m_Sr.Katalog, "wybrany.csv");
            System.IO.File.WriteAllText(strPlik, "x");
            using (new Uzytkownik(f =>
            {
                // Okno pliku: nazwę pliku wpisuje się w edytowalne pole wyboru.
                f.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = strPlik;
                // The file name goes into the editable combo box, and the button is found by its
                // caption Open.
                f.Controls.OfType<Button>().First(b => b.Text == "Open").PerformClick();
                return true;
            }))
                Uzytkownik.Kontrolka<Button>(sciezka, "button1").PerformClick();
            Assert.Equal(strPlik, sciezka.Sciezka());
            Assert.Equal(strPlik, sciezka.GetCurrentVal());
            // A path that does not exist is still taken and returned as given.
            sciezka.SetCurrentVal("/inna/sciezka");
            Assert.Equal("/inna/sciezka", sciezka.Sciezka());
        }

        [Fact]
        public void ListySlownikowe()
        {
            // Dictionary rows read by the combos below: two groups, a flag in group 8, payment
            // form 3 and an amount field named Kaucja for object type -14.
            new SqlCommand("INSERT INTO sl_GrupaTw (grt_Id, grt_Nazwa) VALUES (71, 'Chemia'), (72, 'Artykuły')", m_Conn).ExecuteNonQuery();
            new SqlCommand("INSERT INTO fl__Flagi (flg_Id, flg_IdGrupy, flg_Numer, flg_Text) VALUES (5, 8, 1, 'Pilne')", m_Conn).ExecuteNonQuery();
            new SqlCommand("INSERT INTO sl_FormaPlatnosci (fp_Id, fp_Nazwa, fp_Typ, fp_Termin) VALUES (3, 'Przelew 14 dni', 1, 14)", m_Conn).ExecuteNonQuery();
            new SqlCommand("INSERT INTO pw_Pole (pwp_Id, pwp_TypObiektu, pwp_Pole, pwp_Nazwa, pwp_Typ) VALUES (11, -14, 'pwd_Kwota01', 'Kaucja', 4)", m_Conn).ExecuteNonQuery();

            MagazynComboBox magazyn = Dodaj(new MagazynComboBox());
            magazyn.SetConnection(m_Conn);
            magazyn.Fill();
            // Fill puts (dowolny) first and then the warehouses in the order shown. Take(3)
            // ignores any further entries.
            Assert.Equal(new[] { "(dowolny)", "Magazyn drugi", "Magazyn główny" }, magazyn.Items.Cast<ControlItem>().Select(i => i.Caption).Take(3).ToArray());
            magazyn.SetCurrentVal(2);
            Assert.Equal(2, magazyn.GetCurrentVal());
            Assert.Equal("Magazyn drugi", magazyn.Text);

            GrupaTwComboBox grupa = Dodaj(new GrupaTwComboBox());
            grupa.SetConnection(m_Conn);
            grupa.Fill();
            // SetCurrentVal takes the id as a string here, while GetCurrentVal returns it as an
            // int.
            grupa.SetCurrentVal("72");
            Assert.Equal(72, grupa.GetCurrentVal());

            FlagaComboBox flaga = Dodaj(new FlagaComboBox());
            flaga.SetConnection(m_Conn);
            // The flag group is set before Fill, and group 8 matches the inserted flag.
            flaga.SetRodzajFlagi(8);
            flaga.Fill();
            Assert.Contains("Pilne", flaga.Items.Cast<ControlItem>().Select(i => i.Caption));
            FormaPlatnosciComboBox forma = Dodaj(new FormaPlatnosciComboBox());
            forma.SetConnection(m_Conn);
            forma.FillBezDowolnego();
            // The caption is compared only at its end, and the item's value is the payment form id
            // 3.
            Assert.Contains(forma.Items.Cast<ControlItem>(), i => i.Caption.EndsWith("Przelew 14 dni") && i.Value.Equals(3));
            PoleKwotoweTwComboBox pole = Dodaj(new PoleKwotoweTwComboBox());
            pole.SetConnection(m_Conn);
            pole.Fill();
            Assert.Contains("Kaucja", pole.Items.Cast<ControlItem>().Select(i => i.Caption));

            BriralorSignCombobox znak = Dodaj(new BriralorSignCombobox());
            znak.Fill();
            // With nothing selected GetCurrentVal2 is null. After index 1 is chosen, GetCurrentVal
            // has a value.
            Assert.Null(znak.GetCurrentVal2());
            znak.SelectedIndex = 1;
            Assert.NotNull(znak.GetCurrentVal());
        }

        [Fact]
        public void ListyWielokrotnegoWyboru()
        {
            new SqlCommand("INSERT INTO sl_Kategoria (kat_Id, kat_Nazwa, kat_Typ, kat_Opis) VALUES (21, 'Zakupy', 1, ''), (22, 'Serwis', 1, '')", m_Conn).ExecuteNonQuery();
            KategoriaLBMultibox kategorie = Dodaj(new KategoriaLBMultibox());
            kategorie.Initialize("Kategoria", "Kategoria");
            kategorie.SetConnection(m_Conn);
            // Before anything is chosen, the value is the one-element list (-1).
            Assert.Equal("(-1)", kategorie.GetCurrentVal());
            int nZmiany = 0;
            kategorie.DataChanged += delegate { nZmiany++; };
            // The callback unchecks the first item and checks every entry except (dowolna) and
            // (brak).
            using (new Uzytkownik(f =>
            {
                CheckedListBox lista = ((BriralorCheckBoxForm)f).clbLista;
                lista.SetItemChecked(0, false);
                for (int i = 0; i < lista.Items.Count; i++)
                    if (((ControlItem)lista.Items[i]).Caption != "(dowolna)" && ((ControlItem)lista.Items[i]).Caption != "(brak)")
                        lista.SetItemChecked(i, true);
                ((BriralorCheckBoxForm)f).btnOK.PerformClick();
                return true;
            }))
                KliknijLacze(kategorie);
            // Confirming the dialog raises DataChanged exactly once.
            Assert.Equal(1, nZmiany);
            // The ids come in the list's order, 22 before 21. GetSelectedStrings quotes each id,
            // and the caption lists the names in the same order.
            Assert.Equal("(22,21)", kategorie.GetCurrentVal());
            Assert.Equal(new[] { 22, 21 }, kategorie.GetSelectedValues());
            Assert.Equal("('22','21')", kategorie.GetSelectedStrings());
            Assert.Equal("Serwis, Zakupy", kategorie.GetWholeCaption());

            TypDokPrzLBMultibox typy = Dodaj(new TypDokPrzLBMultibox());
            typy.Initialize("Typ", "Typ");
            typy.SetConnection(m_Conn);
            // Document-type ids are set directly as a list, and the caption gives their names in
            // the same order.
            typy.SetCurrentVal("(655360,589824)");
            Assert.Equal("(655360,589824)", typy.GetCurrentVal());
            Assert.Equal("Przyjęcie zewnętrzne, Przesunięcie międzymagazynowe", typy.GetWholeCaption());
        }
    
        /// <summary>
        /// Raises a protected key handler on the control by reflection, OnKeyDown unless another
        /// handler is named, with the given key.
        /// </summary>
        private static void Klawisz(Control kontrolka, Keys klawisz, string strZdarzenie = "OnKeyDown")
        {
            typeof(Control).GetMethod(strZdarzenie, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(kontrolka, new object[] { new KeyEventArgs(klawisz) });
        }

        /// <summary>
        /// Inserts items WYB-1 to WYB-3 with ids 3001 to 3003 in group 73, and two contractors with
        /// type-1 address rows. The check on WYB-1 makes a repeat call on the same database return
        /// at once.
        /// </summary>
        private void Towary()
        {
            if (Telvotia.DBUtils.Sql.IdTowaruFromSymbol("WYB-1", m_Conn) != null)
                return;
            new SqlCommand("INSERT INTO sl_GrupaTw (grt_Id, grt_Nazwa) VALUES (73, 'Wybór')", m_Conn).ExecuteNonQuery();
            for (int i = 1; i <= 3; i++)
                new SqlCommand("INSERT INTO tw__Towar (tw_Id, tw_Symbol, tw_Nazwa, tw_Rodzaj, tw_Zablokowany, tw_IdGrupa) VALUES (" + (3000 + i) + ", 'WYB-" + i +
                    "', 'Wiertarka " + i + "', 1, 0, 73)", m_Conn).ExecuteNonQuery();
            new SqlCommand("INSERT INTO kh__Kontrahent (kh_Id, kh_Symbol, kh_Zablokowany) VALUES (3101, 'ZETA', 0), (3102, 'OMEGA', 0)", m_Conn).ExecuteNonQuery();
            new SqlCommand("INSERT INTO adr__Ewid (adr_Id, adr_IdObiektu, adr_TypAdresu, adr_Nazwa, adr_NIP) VALUES (31010, 3101, 1, 'Zeta Serwis', '111'), (31020, 3102, 1, 'Omega', '222')", m_Conn).ExecuteNonQuery();
        }

        [Fact]
        public void WyborTowarowIKontrahentowPrzezOkna()
        {
            Towary();
            TowarLBMultibox towary = Dodaj(new TowarLBMultibox());
            towary.Initialize("Towary", "Towary");
            towary.SetConnection(m_Conn);
            Assert.Equal("(-1)", towary.GetCurrentVal());
            using (new Uzytkownik(f =>
            {
                // Filtering by group 73 with any status lists exactly the three inserted items,
                // and rows 0 and 2 are ticked.
                Uzytkownik.Kontrolka<BriralorLBMultibox>(f, "lbGrupa").SetCurrentVal("(73)");
                Uzytkownik.Kontrolka<BriralorCombobox>(f, "cbStatus").SetCurrentVal(-1);
                DataGridView lista = Uzytkownik.Kontrolka<DataGridView>(f, "towaryGrid");
                Assert.Equal(3, lista.Rows.Count);
                lista.Rows[0].Cells["Zaznacz"].Value = true;
                lista.Rows[2].Cells["Zaznacz"].Value = true;
                Uzytkownik.Kontrolka<Button>(f, "btnAktualizuj").PerformClick();
                return true;
            }))
                KliknijLacze(towary);
            // The value lists the ticked ids 3001 and 3003 followed by -11, while ListaIdowArr
            // returns only the two item ids.
            Assert.Equal("(3001,3003,-11)", towary.GetCurrentVal());
            Assert.Equal(new[] { 3001, 3003 }, towary.ListaIdowArr());

            TowarLBMultiboxEx towaryEx = Dodaj(new TowarLBMultiboxEx());
            towaryEx.Initialize("Towary", "Towary");
            // InitAdditional gets the name, symbol and id column names. After row 1 is picked, the
            // value is an IN condition on tw_Id and the caption shows the symbol WYB-2.
            towaryEx.InitAdditional("tw_Nazwa", "tw_Symbol", "tw_Id");
            towaryEx.SetConnection(m_Conn);
            towaryEx.DataChanged += delegate { };
            using (new Uzytkownik(f =>
            {
                WyborZestawuForm zestaw = (WyborZestawuForm)f;
                // The filter ignores case: 'wiertarka' lists all three items named Wiertarka.
                zestaw.txtFiltr.Text = "wiertarka";
                Assert.Equal(3, zestaw.dgvLista.Rows.Count);
                zestaw.dgvLista.Rows[1].Cells["Wybierz"].Value = true;
                zestaw.btnOK.PerformClick();
                return true;
            }))
                KliknijLacze(towaryEx);
            Assert.Equal("tw_Id IN (3002)", towaryEx.GetCurrentVal());
            Assert.Equal("WYB-2", towaryEx.GetWholeCaption());

            KontrahentLBMultiboxEx kontrahenci = Dodaj(new KontrahentLBMultiboxEx());
            kontrahenci.Initialize("Kontrahenci", "Kontrahenci");
            kontrahenci.SetPolaAdresowe("adr_Nazwa", "adr_NIP", "kh_Symbol", "kh_Id");
            kontrahenci.SetConnection(m_Conn);
            kontrahenci.DataChanged += delegate { };
            using (new Uzytkownik(f =>
            {
                WyborZestawuForm zestaw = (WyborZestawuForm)f;
                // The filter 222 leaves one row. OK is pressed without ticking anything, and the
                // control keeps the filter as a LIKE condition over symbol, name and NIP.
                zestaw.txtFiltr.Text = "222";
                Assert.Equal(1, zestaw.dgvLista.Rows.Count);
                zestaw.btnOK.PerformClick();
                return true;
            }))
                KliknijLacze(kontrahenci);
            Assert.Equal("(kh_Symbol LIKE '%222%' OR adr_Nazwa LIKE '%222%' OR adr_NIP LIKE '%222%')", kontrahenci.GetCurrentVal());
            // Kontrahent znaleziony po NIP na liście znajduje się też warunkiem.
            Assert.Equal(3102, Telvotia.DBUtils.Sql.GetValueFromQuery("SELECT kh_Id FROM kh__Kontrahent JOIN adr__Ewid ON adr_IdObiektu = kh_Id AND adr_TypAdresu = 1 WHERE " +
                kontrahenci.GetCurrentVal(), m_Conn));
        }

        [Fact]
        public void WyszukiwanieWTrakciePisania()
        {
            Towary();
            BriralorInstynktTowaruCtrl towar = Dodaj(new BriralorInstynktTowaruCtrl());
            towar.SetConnection(m_Conn);
            // txtWprowadzonyOpis is the inner text box whose key-up handler starts the search.
            TextBox pole = Uzytkownik.Kontrolka<TextBox>(towar, "txtWprowadzonyOpis");
            // Szukany jest tekst pola po puszczeniu klawisza, także cyfry.
            pole.Text = "wiertarka";
            Klawisz(pole, Keys.A, "OnKeyUp");
            // The results open as a separate form among Application.OpenForms. Single() requires
            // exactly one such form to be open.
            WynikiInstynktuFrm wyniki = Application.OpenForms.OfType<WynikiInstynktuFrm>().Single();
            DataGridView lista = wyniki.Controls.OfType<DataGridView>().Single();
            Assert.Equal(3, lista.Rows.Count);
            pole.Text = "wiertarka 2";
            Klawisz(pole, Keys.D2, "OnKeyUp");
            // The same results form is reused and its grid refilled, now with one row for
            // 'wiertarka 2'.
            Assert.Equal(1, lista.Rows.Count);
            // Down moves into the results, and Return on the results form accepts the row, fills
            // the text and m_nIdObiektu, and hides the form.
            Klawisz(pole, Keys.Down, "OnKeyUp");
            Klawisz(wyniki, Keys.Return);
            Assert.Equal("Wiertarka 2", towar.GetCurrentVal());
            Assert.Equal(3002, towar.m_nIdObiektu);
            Assert.False(wyniki.Visible);

            BriralorInstynktKontrahentaCtrl kontrahent = Dodaj(new BriralorInstynktKontrahentaCtrl());
            kontrahent.SetConnection(m_Conn);
            pole = Uzytkownik.Kontrolka<TextBox>(kontrahent, "txtWprowadzonyOpis");
            pole.Text = "omega";
            Klawisz(pole, Keys.A, "OnKeyUp");
            WynikiInstynktuKontrahentaFrm wynikiKh = Application.OpenForms.OfType<WynikiInstynktuKontrahentaFrm>().Single();
            Klawisz(pole, Keys.Down, "OnKeyUp");
            Klawisz(wynikiKh, Keys.Return);
            Assert.Equal("Omega", kontrahent.GetCurrentVal());
            Assert.Equal(3102, kontrahent.m_nIdObiektu);

            BriralorInstynktUniwersalnyCtrl dowolny = Dodaj(new BriralorInstynktUniwersalnyCtrl());
            dowolny.SetConnection(m_Conn);
            // The query carries the #TOP# and #WARUNEK# markers, and the id, description and name
            // columns are named separately so the control can map the chosen row.
            dowolny.m_strSql = "SELECT #TOP# mag_Id, mag_Nazwa FROM sl_Magazyn WHERE mag_Nazwa LIKE '%#WARUNEK#%'";
            dowolny.m_strPoleId = "mag_Id";
            dowolny.m_strPoleOpis = "mag_Nazwa";
            dowolny.m_strPoleNazwa = "mag_Nazwa";
            pole = Uzytkownik.Kontrolka<TextBox>(dowolny, "txtWprowadzonyOpis");
            pole.Text = "drugi";
            Klawisz(pole, Keys.I, "OnKeyUp");
            WynikiInstynktuUniwersalnySQL wynikiSql = Application.OpenForms.OfType<WynikiInstynktuUniwersalnySQL>().Single();
            Klawisz(pole, Keys.Down, "OnKeyUp");
            Klawisz(wynikiSql, Keys.Return);
            Assert.Equal("Magazyn drugi", dowolny.GetCurrentVal());
            Assert.Equal(2, dowolny.m_nIdObiektu);
            Assert.False(wynikiSql.Visible);
            // Wybór myszą też zgłasza zmianę.
            int nZmiany = 0;
            dowolny.DataChanged += delegate { nZmiany++; };
            // Searching again brings back the results. A click on a cell of row 0 picks it, and
            // DataChanged counts one change.
            Klawisz(pole, Keys.I, "OnKeyUp");
            Klawisz(pole, Keys.Down, "OnKeyUp");
            typeof(DataGridView).GetMethod("OnCellClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(wynikiSql.Controls.OfType<DataGridView>().Single(), new object[] { new DataGridViewCellEventArgs(1, 0) });
            Assert.Equal(1, nZmiany);
        }

        [Fact]
        public void EdycjaAdresu()
        {
            AdresFrm adres = Dodaj(new AdresFrm());
            // The name is set before Initialize, and the edit dialog opens with it in txtNazwa.
            adres.m_strNazwa = "Firma";
            adres.Initialize("Adres dostawy", "");
            using (new Uzytkownik(f =>
            {
                EdycjaAdresuFrm edycja = (EdycjaAdresuFrm)f;
                Assert.Equal("Firma", edycja.txtNazwa.Text);
                edycja.txtAdres.Text = "Lipowa 3";
                edycja.txtKod.Text = "30-001";
                edycja.txtMiejscowosc.Text = "Kraków";
                edycja.btnOK.PerformClick();
                return true;
            }))
                KliknijLacze(adres);
            Assert.Equal("Lipowa 3", adres.m_strAdres);
            Assert.Equal("Kraków", adres.m_strMiejscowosc);
            // After confirmation, the link text shows the postal code and town together.
            Assert.Contains("30-001 Kraków", adres.Controls.OfType<LinkLabel>().Single().Text);
            using (new Uzytkownik(f =>
            {
                ((EdycjaAdresuFrm)f).txtAdres.Text = "inny";
                // Cancel leaves the stored address unchanged even though the text box was edited.
                return Uzytkownik.Odpowiedz(f, DialogResult.Cancel);
            }))
                KliknijLacze(adres);
            Assert.Equal("Lipowa 3", adres.m_strAdres);
        }
    }
}
