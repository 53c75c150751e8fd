/*
 * Tests BriralorApplication's settings, kept in memory, in the registry, in a .reg file and in a
 * database table, then its wait dialog and progress window for long operations, and BriralorLog's
 * levels and files. Every test takes the object from getInstance, so settings, open windows and
 * log configuration carry over between tests. The log test puts its level and folder back in a
 * finally block, and the .reg test does the same for the current directory, so later tests in the
 * collection see the earlier values.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Telvotia.DBUtils;
using Xunit;

namespace Telvotia.Tests
{
    /// <summary>
    /// Every class in the "Baza" collection shares one Srodowisko fixture, which xUnit passes to
    /// the constructor, and xUnit does not run these classes in parallel with one another.
    /// </summary>
    [Collection("Baza")]
    public class CoreTesty
    {
        private Srodowisko m_Sr;
        public CoreTesty(Srodowisko sr) { m_Sr = sr; }

        [Fact]
        public void UstawieniaProgramuWPamieciIRejestrze()
        {
            BriralorApplication app = BriralorApplication.getInstance();
            app.SetVersion("2.15");
            app.SetProperty("Klucz", 7);
            // A second write to the same key replaces the first value, so the read below gives 8.
            app.SetProperty("Klucz", 8);
            Assert.Equal(8, app.GetProperty("Klucz"));
            // Storing null and then 9 checks that a null value does not block a later write to the
            // same key.
            app.SetProperty("Klucz", null);
            app.SetProperty("Klucz", 9);
            Assert.Equal(9, app.GetProperty("Klucz"));
            // A key that was never set gives back the default passed as the second argument.
            Assert.Equal("brak", app.GetPropertyString("NieMa", "brak"));
            Assert.Equal("2.15", app.GetVersion());

            app.WriteIntToRegistry("Liczba", 42);
            app.WriteStringToRegistry("Tekst", "zażółć");
            Assert.Equal(42, app.ReadIntFromRegistry("Liczba", 0));
            Assert.Equal("zażółć", app.ReadStringFromRegistry("Tekst", ""));
            // "Tekst" holds text, so the integer read is expected to fall back to the default 5.
            Assert.Equal(5, app.ReadIntFromRegistry("Tekst", 5));
            app.WriteIntToRegistryLOCAL("LiczbaLokalna", 3);
            app.WriteStringToRegistryLOCAL("TekstLokalny", "abc");
            Srodowisko.ZapiszRejestr();
            Assert.Equal(3, app.ReadIntFromRegistryLOCAL("LiczbaLokalna", "", 0));
            Assert.Equal("abc", app.ReadStringFromRegistryLOCAL("TekstLokalny", "", ""));
        }

        [Fact]
        public void DomyslneUstawieniaZPlikuReg()
        {
            string strKatalog = Environment.CurrentDirectory;
            // The .reg file is written and loaded by a relative name, so the current directory is
            // moved to the test binaries and put back in finally.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            try
            {
                // The file is UTF-16 with a version 5.00 header. The escaped quotes must come back
                // as MAG "1", and dword:0000000e is hex for 14.
                File.WriteAllText("domyslne.reg", "Windows Registry Editor Version 5.00\r\n\r\n" +
                    "[HKEY_CURRENT_USER\\Software\\Telvotia\\TelvotiaTesty\\Domyslne]\r\n\"Magazyn\"=\"MAG \\\"1\\\"\"\r\n\"Dni\"=dword:0000000e\r\n",
                    System.Text.Encoding.Unicode);
                BriralorApplication.getInstance().LoadDefaultSettingsFromRegFile("domyslne.reg");
                Assert.Equal("MAG \"1\"", BriralorApplication.getInstance().ReadStringFromRegistry("Magazyn", "Domyslne", ""));
                Assert.Equal(14, BriralorApplication.getInstance().ReadIntFromRegistry("Dni", "Domyslne", 0));
            }
            finally
            {
                Environment.CurrentDirectory = strKatalog;
            }
        }

        [Fact]
        public void UstawieniaWBazieDanych()
        {
            SqlConnection conn = m_Sr.Polaczenie();
            BriralorApplication app = BriralorApplication.getInstance();
            app.CreateSettingsDB(conn);
            // The second call checks that creating the settings table again, when it already
            // exists, does not fail.
            app.CreateSettingsDB(conn);
            // The apostrophe in the value tests quoting inside the SQL. The next write to the same
            // key must update the row, which the count of 1 at the end confirms.
            app.WriteStringToDatabase("Sciezka", "C:\\O'Brien", conn);
            app.WriteStringToDatabase("Sciezka", "D:\\Nowa", conn);
            app.WriteIntToDatabase("Limit", 12, conn, "mag1");
            Assert.Equal("D:\\Nowa", app.ReadStringFromDatabase("Sciezka", conn, ""));
            Assert.Equal(12, app.ReadIntFromDatabase("Limit", "", conn, 0, "mag1"));
            // A value written under "mag1" is not visible under "mag2", so the default -1 comes
            // back.
            Assert.Equal(-1, app.ReadIntFromDatabase("Limit", "", conn, -1, "mag2"));
            Assert.Equal(1, Sql.GetValueFromQuery("SELECT COUNT(*) FROM quadanix_UniwersalneUstawienia WHERE tuu_Klucz = 'Sciezka'", conn));
        }

        [Fact]
        public void DlugieZapytanieZOknemOczekiwania()
        {
            SqlConnection conn = m_Sr.Polaczenie();
            BriralorApplication app = BriralorApplication.getInstance();
            // No row has id 100, so the result is an empty table rather than null.
            DataTable dt = app.TableFromQueryWait("SELECT vat_Symbol FROM sl_StawkaVAT WHERE vat_Id = 100", conn);
            Assert.NotNull(dt);
            Assert.Equal(0, dt.Rows.Count);
            // Polls for up to 50 × 100 ms, that is 5 seconds, until the wait dialog field has been
            // set.
            for (int i = 0; i < 50 && app._infoQueryFrm == null; i++)
                Thread.Sleep(100);
            Assert.NotNull(app._infoQueryFrm);
            // A query on a missing table gives null instead of throwing.
            Assert.Null(app.TableFromQueryWait("SELECT * FROM nie_ma_tabeli", conn));
            // Each wait dialog closes itself once its query has ended.
            for (int i = 0; i < 50 && Application.OpenForms.OfType<DlugieZapytanieDoBazyFrm>().Any(); i++)
                Thread.Sleep(100);
            Assert.Empty(Application.OpenForms.OfType<DlugieZapytanieDoBazyFrm>());
        }

        [Fact]
        public void DlugaOperacjaZPaskiemPostepu()
        {
            BriralorApplication app = BriralorApplication.getInstance();
            app.SetProperty("MaxValue", 10);
            app.SetProperty("CurrentValue", 3);
            app.SetProperty("ProgresDescription", "Import");
            // The three properties set above feed the progress window, whose label is expected to
            // read "Import 3 / 10".
            app.DlugaOperacja(m_Sr.Polaczenie());
            string strOpis = "";
            for (int i = 0; i < 100 && !strOpis.EndsWith("3 / 10"); i++)
            {
                Thread.Sleep(100);
                DlugaOperacjaFrm okno = app._longOpFrm;
                // Invoke needs a window handle, so the label is read on the form's thread only
                // after the handle exists.
                if (okno != null && okno.IsHandleCreated)
                    strOpis = (string)okno.Invoke((Func<string>)(() => Uzytkownik.Kontrolka<Label>(okno, "lblOpis").Text));
            }
            Assert.Equal("Import 3 / 10", strOpis);
            // Clearing this flag ends the operation, after which the window is expected to hide
            // and close with DialogResult.OK.
            app.m_bLongOperationInProgress = false;
            for (int i = 0; i < 50 && app._longOpFrm.Visible; i++)
                Thread.Sleep(100);
            Assert.False(app._longOpFrm.Visible);
            Assert.Equal(DialogResult.OK, app._longOpFrm.DialogResult);
        }

        [Fact]
        public void LogiPoziomyIPliki()
        {
            BriralorLog log = BriralorLog.getInstance();
            string strKatalog = Path.Combine(m_Sr.Katalog, "logi");
            log.SetLogFolder(strKatalog);
            // With the level at warning, the LOG_INFO line and i1 are dropped. The call without a
            // level is expected to be written, with a time prefix before " błąd", and the call
            // passing false writes its text bare.
            log.SetLogLevel(BriralorLog.LOG_WARNING);
            try
            {
                log.SimpleWriteToLogAppend("błąd", "Test.txt");
                log.SimpleWriteToLogAppend("info", "Test.txt", BriralorLog.LOG_INFO);
                log.SimpleWriteToLogAppend("bez czasu", "Test.txt", BriralorLog.LOG_WARNING, false);
                log.CloseLog();
                log.LogError("e1");
                log.LogWarning("w1");
                log.LogInfo("i1");
                log.CloseLog();
                string[] linie = File.ReadAllLines(Path.Combine(strKatalog, "Test.txt"));
                Assert.Equal(2, linie.Length);
                Assert.EndsWith(" błąd", linie[0]);
                Assert.Equal("bez czasu", linie[1]);
                Assert.Equal(new[] { "e1", "w1" }, File.ReadAllLines(Path.Combine(strKatalog, "TelvotiaLog.txt")));
                // Dzienny plik błędów trafia do podfolderów Err i Log.
                log.WriteToLogAppend("dzienny", "Test.txt", BriralorLog.LOG_ERROR, false);
                // The daily file name starts with today's date as yyMMdd and an underscore, for
                // example 240506_Test.txt on 6 May 2024.
                string strPlik = DateTime.Today.ToString("yyMMdd") + "_Test.txt";
                Assert.Equal("dzienny", File.ReadAllText(Path.Combine(strKatalog, "Err", strPlik)).Trim());
                Assert.Equal("dzienny", File.ReadAllText(Path.Combine(strKatalog, "Log", strPlik)).Trim());
            }
            finally
            {
                // Restores the level and folder that the other tests expect.
                log.SetLogLevel(BriralorLog.LOG_ERROR);
                log.SetLogFolder(m_Sr.Katalog);
            }
        }
    }
}
