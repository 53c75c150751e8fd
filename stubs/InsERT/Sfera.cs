// Stand-in for the ERP's COM API (namespace InsERT): the start object GT and the programs it starts.
// GT.Uruchom opens a SqlConnection to the server and database it names (settings or the XML start
// file read by Wczytaj/Konfiguracja) and hands back the program object whose Baza gives that
// connection. Only the members that the library calls are here.
using System;
using System.Data.SqlClient;
using System.Xml;

namespace InsERT
{
    /// <summary>
    /// GT gathers connection settings in its properties, optionally from the start file, and
    /// Uruchom turns them into one open SqlConnection; that connection is shared through _Baza with
    /// the program object Uruchom returns. Only Subiekt gets managers, while Rewizor, Gratyfikant
    /// and Gestor carry nothing but Baza and OperatorNazwa.
    /// </summary>
    public enum ProduktEnum
    {
        gtaProduktSubiekt = 1, ProduktInsERTSubiekt = 1,
        gtaProduktRewizor = 2, ProduktInsERTRewizor = 2,
        gtaProduktGratyfikant = 3, ProduktInsERTGratyfikant = 3,
        gtaProduktGestor = 4, ProduktInsERTGastro = 4
    }

    public enum AutentykacjaEnum
    {
        gtaAutentykacjaWindows = 0, AutentykacjaWindows = 0,
        gtaAutentykacjaMieszana = 1, AutentykacjaMieszana = 1
    }

    public enum KontrahentTypEnum
    {
        gtaKontrahentTypDostawca = 1, gtaKontrahentTypOdbiorca = 2, gtaKontrahentTypDostawcaOdbiorca = 0
    }

    public class GT
    {
        public AutentykacjaEnum Autentykacja { get; set; }
        public string Baza { get; set; }
        public string Serwer { get; set; }
        public ProduktEnum Produkt { get; set; }
        public string Uzytkownik { get; set; }
        public string UzytkownikHaslo { get; set; }
        public string Operator { get; set; }
        public string OperatorHaslo { get; set; }
        public string Konfiguracja { get; set; }

        /// <summary>
        /// Reads the XML start file: elements Serwer, Baza, Autentykacja (1 = Windows), Uzytkownik,
        /// Haslo, Operator, OperatorHaslo and Produkt (number), each optional.
        /// </summary>
        public void Wczytaj(string strPath)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(strPath);
            XmlElement root = doc.DocumentElement;
            Serwer = Wartosc(root, "Serwer", Serwer);
            Baza = Wartosc(root, "Baza", Baza);
            Uzytkownik = Wartosc(root, "Uzytkownik", Uzytkownik);
            UzytkownikHaslo = Wartosc(root, "Haslo", UzytkownikHaslo);
            Operator = Wartosc(root, "Operator", Operator);
            OperatorHaslo = Wartosc(root, "OperatorHaslo", OperatorHaslo);
            if (root["Autentykacja"] != null)
                Autentykacja = root["Autentykacja"].InnerText.Trim() == "1" ? AutentykacjaEnum.AutentykacjaWindows : AutentykacjaEnum.AutentykacjaMieszana;
            if (root["Produkt"] != null)
                Produkt = (ProduktEnum)int.Parse(root["Produkt"].InnerText.Trim());
        }

        private static string Wartosc(XmlElement root, string strNazwa, string strDomyslna)
        {
            return root[strNazwa] != null ? root[strNazwa].InnerText.Trim() : strDomyslna;
        }

        /// <summary>Starts the program named by Produkt; the flags only steer the real program's window.</summary>
        public object Uruchom(int nTryb, int nFlagi)
        {
            // nTryb and nFlagi are both ignored and OperatorHaslo is never checked, so any
            // operator name starts the program here, where the real GT refuses an operator who
            // cannot log in.
            if (!string.IsNullOrEmpty(Konfiguracja) && string.IsNullOrEmpty(Serwer))
                Wczytaj(Konfiguracja);
            if (Produkt == 0)
                Produkt = ProduktEnum.ProduktInsERTSubiekt;

            SqlConnectionStringBuilder csb = new SqlConnectionStringBuilder();
            csb.DataSource = Serwer;
            csb.InitialCatalog = Baza;
            if (Autentykacja == AutentykacjaEnum.AutentykacjaWindows)
                csb.IntegratedSecurity = true;
            else
            {
                csb.UserID = Uzytkownik ?? "";
                csb.Password = UzytkownikHaslo ?? "";
            }
            SqlConnection conn = new SqlConnection(csb.ConnectionString);
            conn.Open();

            _Baza baza = new _Baza(Serwer, Baza, conn);
            string strOperator = Operator ?? "";
            switch (Produkt)
            {
                case ProduktEnum.ProduktInsERTRewizor: return new Rewizor(baza, strOperator);
                case ProduktEnum.ProduktInsERTGratyfikant: return new Gratyfikant(baza, strOperator);
                case ProduktEnum.ProduktInsERTGastro: return new Gestor(baza, strOperator);
                default: return new Subiekt(baza, strOperator);
            }
        }
    }

    public class GTClass : GT
    {
    }

    public class _Baza
    {
        public _Baza(string strSerwer, string strNazwa, SqlConnection conn)
        {
            Serwer = strSerwer;
            Nazwa = strNazwa;
            Polaczenie = conn;
        }

        internal SqlConnection Polaczenie;
        public string Serwer { get; private set; }
        public string Nazwa { get; private set; }
        public object PolaczenieAdoNet4_0 { get { return Polaczenie; } }
        public object PolaczenieAdoNet { get { return Polaczenie; } }
    }

    public class ProgramSfery
    {
        public ProgramSfery(_Baza baza, string strOperator)
        {
            Baza = baza;
            OperatorNazwa = strOperator;
        }

        public _Baza Baza { get; private set; }
        public string OperatorNazwa { get; private set; }
    }

    public class Subiekt : ProgramSfery
    {
        public Subiekt(_Baza baza, string strOperator) : base(baza, strOperator)
        {
            TowaryManager = new TowaryManager(baza.Polaczenie);
            KontrahenciManager = new KontrahenciManager(baza.Polaczenie);
        }

        public TowaryManager TowaryManager { get; private set; }
        public KontrahenciManager KontrahenciManager { get; private set; }
    }

    public class Rewizor : ProgramSfery
    {
        public Rewizor(_Baza baza, string strOperator) : base(baza, strOperator) { }
    }

    public class Gratyfikant : ProgramSfery
    {
        public Gratyfikant(_Baza baza, string strOperator) : base(baza, strOperator) { }
    }

    public class Gestor : ProgramSfery
    {
        public Gestor(_Baza baza, string strOperator) : base(baza, strOperator) { }
    }

    public class Navireo
    {
    }
}
