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
            BriralorApplication app = BriralorApplication.getInstance();
            app.SetName("TelvotiaTesty");
            app.WriteStringToRegistry("Serwer", Serwer_Adres);
            app.WriteStringToRegistry("Baza", "ERP");
            app.WriteIntToRegistry("Autentykacja", 0);
            app.WriteStringToRegistry("Uzytkownik", "sa");
            app.WriteStringToRegistry("Haslo", Utlis.ScramblePass("haslo"));
            BriralorLog.getInstance().SetLogFolder(Katalog);
            ZapiszRejestr();
        }

        /// <summary>
        /// Writes the program's registry keys to disk now: Mono keeps each key path in its own
        /// cache and saves changes seconds later, so a read through "Name\" + "" (an empty
        /// subkey) sees only what is on disk.
        /// </summary>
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
        }
    }

    [CollectionDefinition("Baza")]
    public class KolekcjaBazy : ICollectionFixture<Srodowisko> { }
}
