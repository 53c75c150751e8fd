// Stand-in for SQL Server with the ERP's database: a small TDS 7.4 listener on 127.0.0.1 that
// Mono's SqlClient connects to. Each batch and each parameterized command is rewritten from
// T-SQL (TSql.cs) and run on one SQLite database file (Mono.Data.Sqlite); the ERP's stored
// procedures and functions that the library calls are in Procedury.cs, its tables in schema.sql.
// Any login is accepted; encryption is not supported.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    public class TdsServer : IDisposable
    {
        private TcpListener m_Listener;
        private volatile bool m_bStop;
        public string PlikBazy { get; private set; }
        public int Port { get; private set; }

        public TdsServer(string strPlikBazy, int nPort)
        {
            PlikBazy = strPlikBazy;
            m_Listener = new TcpListener(IPAddress.Loopback, nPort);
        }

        /// <summary>Creates the ERP schema in a new database file and starts listening.</summary>
        public void Start()
        {
            Procedury.ZarejestrujFunkcje();
            using (SqliteConnection conn = Otworz())
            {
                SqliteCommand cmdSchemat = new SqliteCommand("SELECT COUNT(*) FROM sqlite_master WHERE name = 'tw__Towar'", conn);
                if (Convert.ToInt32(cmdSchemat.ExecuteScalar()) == 0)
                {
                    using (StreamReader sr = new StreamReader(typeof(TdsServer).Assembly.GetManifestResourceStream("schema.sql")))
                        new SqliteCommand(sr.ReadToEnd(), conn).ExecuteNonQuery();
                }
                TSql.OdswiezKolumny(conn);
            }
            m_Listener.Start();
            Port = ((IPEndPoint)m_Listener.LocalEndpoint).Port;
            Thread watek = new Thread(Nasluchuj);
            watek.IsBackground = true;
            watek.Start();
        }

        internal SqliteConnection Otworz()
        {
            SqliteConnection conn = new SqliteConnection("Data Source=" + PlikBazy + ";Version=3;Journal Mode=WAL;");
            conn.Open();
            using (SqliteCommand cmd = new SqliteCommand("PRAGMA busy_timeout = 10000", conn))
                cmd.ExecuteNonQuery();
            return conn;
        }

        private void Nasluchuj()
        {
            while (!m_bStop)
            {
                TcpClient klient;
                try
                {
                    klient = m_Listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                Thread watek = new Thread(() => new Sesja(this, klient).Obsluz());
                watek.IsBackground = true;
                watek.Start();
            }
        }

        public void Dispose()
        {
            m_bStop = true;
            m_Listener.Stop();
        }

        public static void Main(string[] args)
        {
            int nPort = args.Length > 0 ? int.Parse(args[0]) : 1433;
            string strPlik = args.Length > 1 ? args[1] : "erp.db";
            bool bNowa = !File.Exists(strPlik);
            TdsServer serwer = new TdsServer(strPlik, nPort);
            serwer.Start();
            // An optional SQL file fills a new database (for example the example program's data).
            if (bNowa && args.Length > 2)
                using (SqliteConnection conn = serwer.Otworz())
                using (SqliteCommand cmd = new SqliteCommand(File.ReadAllText(args[2]), conn))
                    cmd.ExecuteNonQuery();
            Console.WriteLine("SQL Server stand-in on 127.0.0.1," + serwer.Port + " database " + strPlik);
            Thread.Sleep(Timeout.Infinite);
        }
    }

    /// <summary>The tokens of one server answer, sent as TDS packets of type 4.</summary>
    internal class Odpowiedz
    {
        internal MemoryStream m_Dane = new MemoryStream();
        internal BinaryWriter W;
        internal static readonly byte[] Kolacja = { 0x15, 0x04, 0xD0, 0x00, 0x00 };

        internal Odpowiedz() { W = new BinaryWriter(m_Dane); }

        internal void BVarchar(string str)
        {
            W.Write((byte)str.Length);
            W.Write(Encoding.Unicode.GetBytes(str));
        }

        internal void UsVarchar(string str)
        {
            W.Write((ushort)str.Length);
            W.Write(Encoding.Unicode.GetBytes(str));
        }

        internal void EnvChange(byte nTyp, byte[] nowa, byte[] stara)
        {
            W.Write((byte)0xE3);
            W.Write((ushort)(3 + nowa.Length + stara.Length));
            W.Write(nTyp);
            W.Write((byte)(nTyp == 7 || nTyp >= 8 ? nowa.Length : nowa.Length / 2));
            W.Write(nowa);
            W.Write((byte)(nTyp == 7 || nTyp >= 8 ? stara.Length : stara.Length / 2));
            W.Write(stara);
        }

        internal void Done(byte nToken, ushort nStatus, ushort nCmd, long nWiersze)
        {
            W.Write(nToken);
            W.Write(nStatus);
            W.Write(nCmd);
            W.Write(nWiersze);
        }

        internal void Blad(string strTekst)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter b = new BinaryWriter(ms);
            b.Write(50000);
            b.Write((byte)1);
            b.Write((byte)16);
            b.Write((ushort)strTekst.Length);
            b.Write(Encoding.Unicode.GetBytes(strTekst));
            b.Write((byte)0);
            b.Write((byte)0);
            b.Write(1);
            W.Write((byte)0xAA);
            W.Write((ushort)ms.Length);
            W.Write(ms.ToArray());
        }

        internal void Wyslij(Stream strumien, int nRozmiarPakietu)
        {
            byte[] dane = m_Dane.ToArray();
            int nPoz = 0;
            byte nNr = 1;
            do
            {
                int n = Math.Min(nRozmiarPakietu - 8, dane.Length - nPoz);
                bool bOstatni = nPoz + n >= dane.Length;
                byte[] pakiet = new byte[n + 8];
                pakiet[0] = 0x04;
                pakiet[1] = (byte)(bOstatni ? 1 : 0);
                pakiet[2] = (byte)((n + 8) >> 8);
                pakiet[3] = (byte)(n + 8);
                pakiet[6] = nNr++;
                Array.Copy(dane, nPoz, pakiet, 8, n);
                strumien.Write(pakiet, 0, pakiet.Length);
                nPoz += n;
            } while (nPoz < dane.Length);
            strumien.Flush();
        }
    }

    /// <summary>One client connection with its own SQLite connection.</summary>
    internal class Sesja
    {
        private TdsServer m_Serwer;
        private TcpClient m_Klient;
        private NetworkStream m_Strumien;
        private SqliteConnection m_Baza;
        private SqliteTransaction m_Transakcja;
        private int m_nPakiet = 4096;
        private long m_nNrTransakcji;

        internal Sesja(TdsServer serwer, TcpClient klient)
        {
            m_Serwer = serwer;
            m_Klient = klient;
        }

        internal void Obsluz()
        {
            try
            {
                m_Strumien = m_Klient.GetStream();
                m_Baza = m_Serwer.Otworz();
                using (m_Baza)
                {
                    while (true)
                    {
                        byte nTyp;
                        byte[] dane = CzytajWiadomosc(out nTyp);
                        if (dane == null)
                            break;
                        Odpowiedz odp = new Odpowiedz();
                        switch (nTyp)
                        {
                            case 0x12: Prelogin(odp); break;
                            case 0x10: Login(odp, dane); break;
                            case 0x01: Wykonawca.Wsad(this, odp, Encoding.Unicode.GetString(dane, Naglowki(dane), dane.Length - Naglowki(dane))); break;
                            case 0x03: Wykonawca.Rpc(this, odp, new CzytnikRpc(dane, Naglowki(dane))); break;
                            case 0x0E: Transakcja(odp, dane); break;
                            // An attention only gets its acknowledging DONE. Each request is
                            // answered in full before the next message is read, so nothing is
                            // cancelled, unlike SQL Server, which stops the running request.
                            case 0x06: odp.Done(0xFD, 0x20, 0, 0); break;
                            default: odp.Blad("Nieobsługiwany pakiet " + nTyp); odp.Done(0xFD, 2, 0, 0); break;
                        }
                        odp.Wyslij(m_Strumien, m_nPakiet);
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
            }
            finally
            {
                m_Klient.Close();
            }
        }

        internal SqliteConnection Baza { get { return m_Baza; } }
        internal SqliteTransaction TransakcjaBazy { get { return m_Transakcja; } }

        private static int Naglowki(byte[] dane)
        {
            return dane.Length >= 4 ? BitConverter.ToInt32(dane, 0) : 0;
        }

        private byte[] CzytajWiadomosc(out byte nTyp)
        {
            MemoryStream wynik = new MemoryStream();
            byte[] naglowek = new byte[8];
            nTyp = 0;
            while (true)
            {
                if (!Czytaj(naglowek, 8))
                    return null;
                nTyp = naglowek[0];
                int nDlugosc = (naglowek[2] << 8) | naglowek[3];
                byte[] dane = new byte[nDlugosc - 8];
                if (!Czytaj(dane, dane.Length))
                    return null;
                wynik.Write(dane, 0, dane.Length);
                if ((naglowek[1] & 1) != 0)
                    return wynik.ToArray();
            }
        }

        private bool Czytaj(byte[] bufor, int n)
        {
            int nPoz = 0;
            while (nPoz < n)
            {
                int nOdczyt = m_Strumien.Read(bufor, nPoz, n - nPoz);
                if (nOdczyt <= 0)
                    return false;
                nPoz += nOdczyt;
            }
            return true;
        }

        private void Prelogin(Odpowiedz odp)
        {
            byte[] opcje = { 0x00, 0, 21, 0, 6, 0x01, 0, 27, 0, 1, 0x02, 0, 28, 0, 1, 0x04, 0, 29, 0, 1, 0xFF };
            odp.W.Write(opcje);
            odp.W.Write(new byte[] { 15, 0, 0x07, 0xD0, 0, 0 });
            odp.W.Write((byte)2);
            odp.W.Write((byte)0);
            odp.W.Write((byte)0);
        }

        private void Login(Odpowiedz odp, byte[] dane)
        {
            int nPozBazy = BitConverter.ToUInt16(dane, 68);
            int nDlBazy = BitConverter.ToUInt16(dane, 70);
            // The database name from the login is only echoed back: any name, or ERP when none is
            // given, uses the same SQLite file, whereas SQL Server refuses a login to a database
            // it does not have.
            string strBaza = nDlBazy > 0 ? Encoding.Unicode.GetString(dane, nPozBazy, nDlBazy * 2) : "ERP";
            odp.EnvChange(1, Encoding.Unicode.GetBytes(strBaza), Encoding.Unicode.GetBytes("master"));
            // The packet size is always reported as 4096, and the size the client asks for in its
            // login is ignored; SQL Server normally switches to the client's requested size.
            odp.EnvChange(4, Encoding.Unicode.GetBytes(m_nPakiet.ToString()), Encoding.Unicode.GetBytes(m_nPakiet.ToString()));
            odp.EnvChange(7, Odpowiedz.Kolacja, new byte[0]);
            string strProgram = "SqlServerStandIn";
            odp.W.Write((byte)0xAD);
            odp.W.Write((ushort)(1 + 4 + 1 + strProgram.Length * 2 + 4));
            odp.W.Write((byte)1);
            odp.W.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            odp.BVarchar(strProgram);
            odp.W.Write(new byte[] { 15, 0, 0x07, 0xD0 });
            odp.Done(0xFD, 0, 0, 0);
        }

        private void Transakcja(Odpowiedz odp, byte[] dane)
        {
            int nPoz = Naglowki(dane);
            int nRodzaj = BitConverter.ToUInt16(dane, nPoz);
            byte[] deskryptor = BitConverter.GetBytes(m_nNrTransakcji);
            try
            {
                // Only begin, commit and rollback requests act. The isolation level sent with a
                // begin and the new-transaction flag of a commit or rollback are ignored. Any
                // other request, such as a save point, gets a plain DONE and nothing happens,
                // unlike SQL Server.
                if (nRodzaj == 5)
                {
                    m_Transakcja = m_Baza.BeginTransaction();
                    m_nNrTransakcji++;
                    deskryptor = BitConverter.GetBytes(m_nNrTransakcji);
                    odp.EnvChange(8, deskryptor, new byte[0]);
                }
                else if (nRodzaj == 7 || nRodzaj == 8)
                {
                    if (m_Transakcja != null)
                    {
                        if (nRodzaj == 7)
                            m_Transakcja.Commit();
                        else
                            m_Transakcja.Rollback();
                        m_Transakcja = null;
                    }
                    odp.EnvChange((byte)(nRodzaj == 7 ? 9 : 10), new byte[0], deskryptor);
                }
                odp.Done(0xFD, 0, 0, 0);
            }
            catch (Exception ex)
            {
                odp.Blad(ex.Message);
                odp.Done(0xFD, 2, 0, 0);
            }
        }
    }
}
