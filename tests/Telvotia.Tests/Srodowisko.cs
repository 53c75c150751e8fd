using System;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Threading;
using SqlServerStandIn;
using Telvotia;
using Xunit;

namespace Telvotia.Tests
{
    /// <summary>
    /// One SQL Server stand-in on a free port with a fresh database, the program's settings
    /// pointing at it (as the login dialog stores them), and the host's Polish culture.
    /// </summary>
    public class Srodowisko : IDisposable
    {
        public TdsServer Serwer;
        public string Katalog;

        public Srodowisko()
        {
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("pl-PL");
            Thread.CurrentThread.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture;
            Katalog = Path.Combine(Path.GetTempPath(), "telvotia-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Katalog);
            Serwer = new TdsServer(Path.Combine(Katalog, "erp.db"), 0);
            Serwer.Start();
            // Every run starts from empty program settings.
            Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(@"Software\Telvotia\TelvotiaTesty", false);
            Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(@"Software\Telvotia\TelvotiaTesty", false);
            BriralorApplication app = BriralorApplication.getInstance();
            app.SetName("TelvotiaTesty");
            app.WriteStringToRegistry("Serwer", Serwer_Adres);
            app.WriteStringToRegistry("Baza", "ERP");
            app.WriteIntToRegistry("Autentykacja", 0);
            app.WriteStringToRegistry("Uzytkownik", "sa");
            app.WriteStringToRegistry("Haslo", Utlis.ScramblePass("haslo"));
            BriralorLog.getInstance().SetLogFolder(Katalog);
            ZapiszRejestr();
            using (SqlConnection conn = Polaczenie())
            {
                foreach (string strSql in DaneFirmy)
                    new SqlCommand(strSql, conn).ExecuteNonQuery();
                // Tabele schematów importu zakłada program tak, jak podaje README.
                new SqlCommand(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "quadanix_SchematyImportu.sql")), conn).ExecuteNonQuery();
            }
        }

        /// <summary>The company, its bank account and the dictionaries that most jobs read.</summary>
        private static readonly string[] DaneFirmy =
        {
            "INSERT INTO sl_StawkaVAT (vat_Id, vat_Symbol, vat_Nazwa, vat_Stawka, vat_CzyWidoczna) VALUES (1, '23', '23%', 23, 1), (2, '8', '8%', 8, 1), (3, 'zw', 'zwolniona', 0, 1)",
            "INSERT INTO sl_Magazyn (mag_Id, mag_Symbol, mag_Nazwa) VALUES (1, 'MAG', 'Magazyn główny'), (2, 'MAG2', 'Magazyn drugi')",
            "INSERT INTO sl_Panstwo (pa_Id, pa_Nazwa, pa_KodPanstwaUE) VALUES (1, 'Polska', 'PL'), (2, 'Niemcy', 'DE')",
            "INSERT INTO sl_Wojewodztwo (woj_Id, woj_Nazwa) VALUES (1, 'dolnośląskie')",
            "INSERT INTO sl_Gmina (gm_Id, gm_Nazwa) VALUES (1, 'Wrocław')",
            "INSERT INTO adr__Ewid (adr_Id, adr_IdObiektu, adr_TypAdresu, adr_Nazwa, adr_NazwaPelna, adr_NIP, adr_Adres, adr_Ulica, adr_NrDomu, adr_NrLokalu, " +
                "adr_Kod, adr_Miejscowosc, adr_Poczta, adr_Telefon, adr_IdPanstwo, adr_IdWojewodztwo, adr_IdGminy) VALUES (1, 1, 8, 'Firma Testowa', " +
                "'Firma Testowa Sp. z o.o.', '725-180-12-34', 'Długa 5/2', 'Długa', '5', '2', '50-001', 'Wrocław', 'Wrocław', '71 123 45 67', 1, 1, 1)",
            "INSERT INTO pd__Podmiot (pd_Id, pd_LicNIP, pd_Regon, pd_Email) VALUES (1, '7251801234', '123456785', 'biuro@firma.test')",
            "INSERT INTO rb__RachBankowy (rb_Id, rb_IdObiektu, rb_TypObiektu, rb_Numer, rb_Nazwa, rb_Podstawowy) VALUES (1, 1, 0, '12 1020 0000 0000 0000 0000 0001', 'Bank Testowy', 1)",
        };

        /// <summary>
        /// Writes the program's registry keys to disk now: Mono keeps each key path in its own
        /// cache and saves changes seconds later, so a read through "Name\" + "" (an empty
        /// subkey) sees only what is on disk.
        /// </summary>
        /// <summary>Stores an import layout: field names in the order of their 1-based columns.</summary>
        public void Schemat(SqlConnection conn, int nId, params string[] pola)
        {
            for (int i = 0; i < pola.Length; i++)
            {
                SqlCommand cmd = new SqlCommand("INSERT INTO quadanix_SchematyKolumny (tps_IdSchematu, tps_NazwaPola, tps_NrKolumny) VALUES (@id, @pole, @nr)", conn);
                cmd.Parameters.AddWithValue("@id", nId);
                cmd.Parameters.AddWithValue("@pole", pola[i]);
                cmd.Parameters.AddWithValue("@nr", i + 1);
                cmd.ExecuteNonQuery();
            }
        }

        public static void ZapiszRejestr()
        {
            foreach (Microsoft.Win32.RegistryKey korzen in new[] { Microsoft.Win32.Registry.CurrentUser, Microsoft.Win32.Registry.LocalMachine })
                using (Microsoft.Win32.RegistryKey klucz = korzen.CreateSubKey(@"Software\Telvotia\" + BriralorApplication.getInstance().GetName()))
                    klucz.Flush();
        }

        public string Serwer_Adres { get { return "127.0.0.1," + Serwer.Port; } }

        public SqlConnection Polaczenie()
        {
            return BriralorApplication.getInstance().get_SqlConnection();
        }

        public void Dispose()
        {
            Serwer.Dispose();
            Directory.Delete(Katalog, true);
        }
    }

    [CollectionDefinition("Baza")]
    public class KolekcjaBazy : ICollectionFixture<Srodowisko> { }
}
