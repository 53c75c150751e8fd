/*
 * Exercises the library's main-window base class through a small subclass, against the database
 * and settings that the shared Srodowisko fixture prepares. The first test checks that position
 * and control text survive a close and reopen, that hidden key chords change the log level, and
 * that a non-numeric saved width still lets Load run. The other tests cover the login dialog shown
 * when no server is stored, the one-time licence agreement, and the demo mode after a rejected
 * licence code. Each test answers modal windows through Uzytkownik, whose Okna list records every
 * window as type name, colon and caption. The tests then assert on that list.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using Telvotia.Controls;
using Telvotia.DBUtils;
using Telvotia.Forms;
using Xunit;

namespace Telvotia.Tests
{
    /// <summary>A program's main window, as an add-on builds it on the library.</summary>
    public class OknoGlowne : BriralorMainForm
    {
        /// <summary>
        /// Public so the test can type a value and read it back after a reopen; its only link to
        /// the base form is the registration in InitControls.
        /// </summary>
        public BriralorTextBox txtFiltr = new BriralorTextBox();

        /// <summary>
        /// bUmowa goes into m_bShowLicence, and UmowaLicencyjnaTylkoRaz passes true to get the
        /// licence agreement on first Show.
        /// </summary>
        public OknoGlowne(bool bUmowa)
        {
            SetFormName("OknoGlowne");
            m_bShowLicence = bUmowa;
            // The label and link are made and added here; after Show, Etykieta reads this label,
            // which the first test expects to hold the server and database.
            m_DBLabel = new BriralorLabel();
            m_PolaczenieLink = new LinkLabel();
            Controls.Add(m_DBLabel);
            Controls.Add(m_PolaczenieLink);
            Controls.Add(txtFiltr);
            // Manual keeps the Left and Top the form is given instead of a location Windows picks,
            // so the restored 123,45 can be compared exactly.
            StartPosition = FormStartPosition.Manual;
        }

        protected override void InitControls()
        {
            // Registers txtFiltr by name in the base form, the only link between this box and the
            // base form's handling of its controls.
            AddToControlsHashtable(txtFiltr, "txtFiltr");
        }

        public string Etykieta { get { return m_DBLabel.Text; } }
        public SqlConnection Polaczenie { get { return _sqlConn; } }
        /// <summary>
        /// Calls the base ProcessKeyDown with a synthetic KeyEventArgs, so key chords run without
        /// focus or a real keyboard.
        /// </summary>
        public void Klawisz(Keys klawisz) { ProcessKeyDown(new KeyEventArgs(klawisz)); }
    }

    /// <summary>
    /// Classes in one xUnit collection share a single Srodowisko instance and do not run in
    /// parallel, which these tests need because they change the same registry settings.
    /// </summary>
    [Collection("Baza")]
    public class OknaTesty
    {
        private Srodowisko m_Sr;
        public OknaTesty(Srodowisko sr) { m_Sr = sr; }

        [Fact]
        public void OknoZapamietujePolozenieIWartosciKontrolek()
        {
            using (OknoGlowne okno = new OknoGlowne(false))
            {
                okno.Show();
                Assert.Equal("127.0.0.1," + m_Sr.Serwer.Port + "   ERP", okno.Etykieta);
                Assert.NotNull(okno.Polaczenie);
                okno.Left = 123;
                okno.Top = 45;
                okno.txtFiltr.Text = "abc";
                okno.DialogResult = DialogResult.OK;
                okno.Close();
            }
            // The second window must come back with the position and text the first one had when
            // it closed.
            using (OknoGlowne okno = new OknoGlowne(false))
            {
                okno.Show();
                Assert.Equal(123, okno.Left);
                Assert.Equal(45, okno.Top);
                Assert.Equal("abc", okno.txtFiltr.Text);
                using (Uzytkownik u = new Uzytkownik(f => Uzytkownik.Odpowiedz(f, DialogResult.OK)))
                {
                    okno.Klawisz(Keys.Control | Keys.Alt | Keys.Shift | Keys.I);
                    Assert.Equal(BriralorLog.LOG_INFO, BriralorLog.getInstance().m_LogLevel);
                    okno.Klawisz(Keys.Control | Keys.Alt | Keys.Shift | Keys.E);
                    // Okna counts every modal window the two chords opened; two are expected in
                    // total.
                    Assert.Equal(2, u.Okna.Count);
                }
                // Checked after the Uzytkownik is disposed, so an error caught in its action has
                // already been rethrown.
                Assert.Equal(BriralorLog.LOG_ERROR, BriralorLog.getInstance().m_LogLevel);
                okno.Close();
            }
            // Zapisana szerokość, która nie jest liczbą, nie zatrzymuje zdarzenia Load.
            using (Microsoft.Win32.RegistryKey klucz = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Telvotia\TelvotiaTesty\OknoGlowne"))
                klucz.SetValue("Width", "szeroko");
            using (OknoGlowne okno = new OknoGlowne(false))
            {
                bool bLoad = false;
                // Attached before Show, because Load is raised during the first Show.
                okno.Load += delegate { bLoad = true; };
                okno.Show();
                Assert.True(bLoad);
                okno.Close();
            }
        }

        [Fact]
        public void BezUstawienPolaczeniaOknoLogowania()
        {
            BriralorApplication app = BriralorApplication.getInstance();
            // An empty server setting is expected to make Show open LogForm.
            app.WriteStringToRegistry("Serwer", "");
            try
            {
                using (Uzytkownik u = new Uzytkownik(f =>
                {
                    // Returning false for other windows takes them out of the handled set, so a
                    // later timer tick offers them to this action again.
                    LogForm logowanie = f as LogForm;
                    if (logowanie == null)
                        return false;
                    logowanie.txtSerwer.Text = m_Sr.Serwer_Adres;
                    logowanie.txtHaslo.Text = "nowe";
                    logowanie.btnOK.PerformClick();
                    return true;
                }))
                using (OknoGlowne okno = new OknoGlowne(false))
                {
                    okno.Show();
                    Assert.Contains("LogForm:Połączenie z bazą danych", u.Okna);
                    Assert.Equal("ERP", okno.Polaczenie.Database);
                    okno.Close();
                }
                // The values typed into LogForm are expected to be stored as the new settings.
                Assert.Equal(m_Sr.Serwer_Adres, app.getSerwer());
                Assert.Equal("nowe", app.getHaslo());
            }
            finally
            {
                // Restores the fixture's server and scrambled password; getHaslo then returns
                // plain "haslo" again, as other tests expect.
                app.WriteStringToRegistry("Serwer", m_Sr.Serwer_Adres);
                app.WriteStringToRegistry("Haslo", Utlis.ScramblePass("haslo"));
            }
        }

        [Fact]
        public void UmowaLicencyjnaTylkoRaz()
        {
            // Clears acceptance so the first pass must show the agreement.
            BriralorApplication.getInstance().WriteIntToRegistry("LicencjaZaakceptowana", 0);
            for (int i = 0; i < 2; i++)
                using (Uzytkownik u = new Uzytkownik(f => f is LicencjaForm && Uzytkownik.Odpowiedz(f, DialogResult.OK)))
                using (OknoGlowne okno = new OknoGlowne(true))
                {
                    okno.Show();
                    // Pass 0 expects one LicencjaForm, pass 1 none, because acceptance was stored.
                    Assert.Equal(i == 0 ? 1 : 0, u.Okna.Count);
                    okno.Close();
                }
            Assert.Equal(1, BriralorApplication.getInstance().ReadIntFromRegistry("LicencjaZaakceptowana", 0));
        }

        [Fact]
        public void BezKoduLicencjiWersjaDemoIBlednyKodOdrzucony()
        {
            SqlConnection conn = m_Sr.Polaczenie();
            BriralorApplication app = BriralorApplication.getInstance();
            app.SetProductCode("TSTPROG");
            app.SetProductCheck("KONTROLA01");
            app.SetSprawdzajLicencje(true);
            // Yesterday's date puts the expiry in the past.
            app.SetDataWaznosci(DateTime.Today.AddDays(-1));
            try
            {
                using (Uzytkownik u = new Uzytkownik(f =>
                {
                    WprowadzLicencjeForm licencja = f as WprowadzLicencjeForm;
                    if (licencja == null)
                        return Uzytkownik.Odpowiedz(f, f.Text == "Brak licencji" ? DialogResult.Yes : DialogResult.OK);
                    Uzytkownik.Kontrolka<TextBox>(licencja, "txtNrLicencji").Text = "ABCDEFGHIJ";
                    Uzytkownik.Kontrolka<Button>(licencja, "btnRejestruj").PerformClick();
                    licencja.Close();
                    return true;
                }))
                using (OknoGlowne okno = new OknoGlowne(false))
                {
                    okno.Show();
                    // The exact order: the missing-licence box, the code entry dialog, then a box
                    // captioned with the program name.
                    Assert.Equal(new[] { "MessageBoxForm:Brak licencji", "WprowadzLicencjeForm:Wprowadź numer licencji", "MessageBoxForm:TelvotiaTesty" }, u.Okna);
                    okno.Close();
                }
                Assert.True(app.IsDemo());
                // The rejected code is expected not to be stored in the licence row.
                Assert.Equal("", Sql.GetValueFromQuery("SELECT lic_NrLicencji FROM quadanix_Licencja WHERE lic_KodProgramu = 'TSTPROG'", conn));
            }
            finally
            {
                // Turns licence checking off so later tests in the collection see no licence
                // dialogs.
                app.SetSprawdzajLicencje(false);
            }
        }
    }
}
