// Stand-in for the ERP's COM API (namespace InsERT): goods (TowaryManager, Towar and its
// collections). Zapisz stores the goods in tw__Towar with its prices (tw_Cena), features
// (tw_CechaTw), barcodes (tw_KodKreskowy), pictures (tw_ZdjecieTw) and own fields (pw_Dane);
// Wczytaj loads them back. Wyswietl stands for the program's edit window and stores nothing.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;

namespace InsERT
{
    /// <summary>
    /// Each Towar holds its fields in memory and touches the database only in Zapisz and Wczytaj.
    /// Those run every statement at once on the connection that GT.Uruchom opened, with no
    /// transaction around them.
    /// </summary>
    public class TowaryManager
    {
        private SqlConnection m_Conn;
        internal TowaryManager(SqlConnection conn) { m_Conn = conn; }

        public Towar DodajTowar() { return new Towar(m_Conn, 1); }
        public Towar DodajUsluge() { return new Towar(m_Conn, 2); }
        public Towar DodajOpakowanie() { return new Towar(m_Conn, 4); }
        public Towar DodajKomplet() { return new Towar(m_Conn, 9); }
        public object Wczytaj(object oId) { return WczytajTowar(oId); }

        public Towar WczytajTowar(object oId)
        {
            Towar towar = new Towar(m_Conn, 1);
            towar.Wczytaj(Convert.ToInt32(oId));
            return towar;
        }
    }

    public class TwCena { public decimal Netto { get; set; } public decimal Brutto { get; set; } }
    public class TwCeny : Kolekcja<TwCena> { }
    public class TwJm { public string Kod { get; set; } public decimal Przelicznik { get; set; } }
    public class TwMiary : Kolekcja<TwJm> { public object Dodaj(string strJm) { return Dodany(new TwJm { Kod = strJm, Przelicznik = 1 }); } }
    public class TwCecha { public object Id { get; internal set; } }
    public class TwCechy : Kolekcja<TwCecha> { public object Dodaj(object oCecha) { return Dodany(new TwCecha { Id = oCecha }); } }
    public class TwKodKreskowy { public object Kod { get; internal set; } }
    public class TwKodyKreskowe : Kolekcja<TwKodKreskowy> { public object Dodaj(string strKod) { return Dodany(new TwKodKreskowy { Kod = strKod }); } }
    public class TwZdjecie { public string Plik { get; internal set; } public bool Glowne { get; set; } }
    public class TwZdjecia : Kolekcja<TwZdjecie> { public object Dodaj(string strPath) { return Dodany(new TwZdjecie { Plik = strPath }); } }

    public class Towar
    {
        private SqlConnection m_Conn;
        private int m_nRodzaj;
        private Dictionary<string, object> m_PolaWlasne = new Dictionary<string, object>();

        internal Towar(SqlConnection conn, int nRodzaj)
        {
            m_Conn = conn;
            m_nRodzaj = nRodzaj;
            Aktywny = true;
            Identyfikator = DBNull.Value;
            Ceny = new TwCeny();
            for (int i = 0; i < 10; i++)
                Ceny.Dodany(new TwCena());
            Miary = new TwMiary();
            Miary.Dodaj("szt.");
            Cechy = new TwCechy();
            KodyKreskowe = new TwKodyKreskowe();
            Zdjecia = new TwZdjecia();
        }

        public object Identyfikator { get; private set; }
        public string Symbol { get; set; }
        public string Nazwa { get; set; }
        public string Opis { get; set; }
        public bool Aktywny { get; set; }
        public object Uwagi { get; set; }
        public string Charakterystyka { get; set; }
        public object SymbolUDostawcy { get; set; }
        public object GrupaId { get; set; }
        public object SprzedazVatId { get; set; }
        public object ZakupVatId { get; set; }
        public bool VatZakJakPrzySp { get; set; }
        public decimal CenaKartotekowa { get; set; }
        public object Pole1 { get; set; }
        public object Pole2 { get; set; }
        public object Pole3 { get; set; }
        public object Pole4 { get; set; }
        public object Pole5 { get; set; }
        public object Pole6 { get; set; }
        public object Pole7 { get; set; }
        public object Pole8 { get; set; }
        public object ModelId { get; set; }
        public object PKWiU { get; set; }
        public object SWW { get; set; }
        public object DostawcaId { get; set; }
        public object ProducentId { get; set; }
        public object NazwaDlaUF { get; set; }
        public object PLU { get; set; }
        public decimal StanMin { get; set; }
        public object WWW { get; set; }
        public decimal Masa { get; set; }
        public decimal Objetosc { get; set; }
        public string IntrastatKodWgCN { get; set; }
        public object IntrastatKrajPochodzeniaId { get; set; }
        public bool DoSklepuInternetowego { get; set; }
        public bool DoSerwisuAukcyjnego { get; set; }
        public TwCeny Ceny { get; private set; }
        public TwMiary Miary { get; private set; }
        public TwCechy Cechy { get; private set; }
        public TwKodyKreskowe KodyKreskowe { get; private set; }
        public TwZdjecia Zdjecia { get; private set; }

        public void set_PoleWlasne(string strNazwa, object oWartosc) { m_PolaWlasne[strNazwa] = oWartosc; }

        public void Wyswietl(bool b) { }

        public void Zamknij() { }

        public void Zapisz()
        {
            int nId = Zapis.SprawdzSymbol(m_Conn, "tw__Towar", "tw", Symbol, Identyfikator, "towar");
            Dictionary<string, object> k = new Dictionary<string, object>();
            k["tw_Symbol"] = Symbol; k["tw_Nazwa"] = Nazwa ?? ""; k["tw_Opis"] = Opis; k["tw_Rodzaj"] = m_nRodzaj;
            k["tw_Zablokowany"] = !Aktywny; k["tw_Uwagi"] = Uwagi; k["tw_Charakterystyka"] = Charakterystyka;
            k["tw_DostSymbol"] = SymbolUDostawcy; k["tw_IdGrupa"] = GrupaId; k["tw_IdVatSp"] = SprzedazVatId;
            k["tw_IdVatZak"] = VatZakJakPrzySp ? SprzedazVatId : ZakupVatId;
            k["tw_Pole1"] = Pole1; k["tw_Pole2"] = Pole2; k["tw_Pole3"] = Pole3; k["tw_Pole4"] = Pole4;
            k["tw_Pole5"] = Pole5; k["tw_Pole6"] = Pole6; k["tw_Pole7"] = Pole7; k["tw_Pole8"] = Pole8;
            k["tw_PKWiU"] = PKWiU; k["tw_SWW"] = SWW; k["tw_IdDostawcy"] = DostawcaId; k["tw_IdProducenta"] = ProducentId;
            k["tw_UrzNazwa"] = NazwaDlaUF; k["tw_PLU"] = PLU; k["tw_StanMin"] = StanMin; k["tw_WWW"] = WWW;
            k["tw_Masa"] = Masa; k["tw_Objetosc"] = Objetosc; k["tw_KodCN"] = IntrastatKodWgCN;
            k["tw_SklepInternetowy"] = DoSklepuInternetowego; k["tw_SerwisAukcyjny"] = DoSerwisuAukcyjnego;
            k["tw_JednMiary"] = ((TwJm)Miary.get_Element(1)).Kod;
            k["tw_PodstKodKresk"] = KodyKreskowe.Liczba > 0 ? ((TwKodKreskowy)KodyKreskowe.get_Element(1)).Kod : null;
            Zapis.ZapiszWiersz(m_Conn, "tw__Towar", "tw_Id", nId, k);

            Dictionary<string, object> ceny = new Dictionary<string, object>();
            ceny["tc_IdTowar"] = nId;
            ceny["tc_CenaNetto0"] = CenaKartotekowa;
            for (int i = 1; i <= 10; i++)
            {
                ceny["tc_CenaNetto" + i] = ((TwCena)Ceny.get_Element(i)).Netto;
                ceny["tc_CenaBrutto" + i] = ((TwCena)Ceny.get_Element(i)).Brutto;
            }
            Zapis.ZapiszWiersz(m_Conn, "tw_Cena", "tc_Id", nId, ceny);

            Zapis.Wykonaj(m_Conn, "DELETE FROM tw_CechaTw WHERE cht_IdTowar = @p0", nId);
            foreach (TwCecha cecha in Cechy)
                Zapis.Wykonaj(m_Conn, "INSERT INTO tw_CechaTw (cht_Id, cht_IdTowar, cht_IdCecha) VALUES (@p0, @p1, @p2)",
                    Zapis.NowyId(m_Conn, "tw_CechaTw", "cht_Id"), nId, cecha.Id);
            Zapis.Wykonaj(m_Conn, "DELETE FROM tw_KodKreskowy WHERE kk_IdTowar = @p0", nId);
            for (int i = 2; i <= KodyKreskowe.Liczba; i++)
                Zapis.Wykonaj(m_Conn, "INSERT INTO tw_KodKreskowy (kk_Id, kk_IdTowar, kk_Kod) VALUES (@p0, @p1, @p2)",
                    Zapis.NowyId(m_Conn, "tw_KodKreskowy", "kk_Id"), nId, ((TwKodKreskowy)KodyKreskowe.get_Element(i)).Kod);
            foreach (TwZdjecie zdjecie in Zdjecia)
                if (zdjecie.Plik != null)
                {
                    Zapis.Wykonaj(m_Conn, "INSERT INTO tw_ZdjecieTw (zd_Id, zd_IdTowar, zd_Zdjecie, zd_Glowne) VALUES (@p0, @p1, @p2, @p3)",
                        Zapis.NowyId(m_Conn, "tw_ZdjecieTw", "zd_Id"), nId, File.ReadAllBytes(zdjecie.Plik), zdjecie.Glowne);
                    zdjecie.Plik = null;
                }
            Zapis.ZapiszPolaWlasne(m_Conn, -14, nId, m_PolaWlasne);
            Identyfikator = nId;
        }

        /// <summary>
        /// Pictures, own fields and units after the first are not read back in this stub, so after
        /// loading Zdjecia is empty and Miary holds only the stored unit, unlike the real Towar.
        /// </summary>
        internal void Wczytaj(int nId)
        {
            DataRow r = Zapis.Wczytaj(m_Conn, "SELECT * FROM tw__Towar LEFT JOIN tw_Cena ON tc_IdTowar = tw_Id WHERE tw_Id = @id", nId);
            if (r == null)
                throw new ArgumentException("Nie ma towaru o identyfikatorze " + nId);
            Identyfikator = nId;
            m_nRodzaj = Convert.ToInt32(r["tw_Rodzaj"]);
            Symbol = (string)Zapis.Wartosc(r, "tw_Symbol");
            Nazwa = (string)Zapis.Wartosc(r, "tw_Nazwa");
            Opis = (string)Zapis.Wartosc(r, "tw_Opis");
            Aktywny = !Convert.ToBoolean(r["tw_Zablokowany"]);
            Uwagi = Zapis.Wartosc(r, "tw_Uwagi");
            Charakterystyka = (string)Zapis.Wartosc(r, "tw_Charakterystyka");
            SymbolUDostawcy = Zapis.Wartosc(r, "tw_DostSymbol");
            GrupaId = Zapis.Wartosc(r, "tw_IdGrupa");
            SprzedazVatId = Zapis.Wartosc(r, "tw_IdVatSp");
            ZakupVatId = Zapis.Wartosc(r, "tw_IdVatZak");
            for (int i = 1; i <= 8; i++)
                GetType().GetProperty("Pole" + i).SetValue(this, Zapis.Wartosc(r, "tw_Pole" + i), null);
            PKWiU = Zapis.Wartosc(r, "tw_PKWiU");
            SWW = Zapis.Wartosc(r, "tw_SWW");
            DostawcaId = Zapis.Wartosc(r, "tw_IdDostawcy");
            ProducentId = Zapis.Wartosc(r, "tw_IdProducenta");
            NazwaDlaUF = Zapis.Wartosc(r, "tw_UrzNazwa");
            PLU = Zapis.Wartosc(r, "tw_PLU");
            WWW = Zapis.Wartosc(r, "tw_WWW");
            StanMin = Convert.ToDecimal(Zapis.Wartosc(r, "tw_StanMin") ?? 0m);
            Masa = Convert.ToDecimal(Zapis.Wartosc(r, "tw_Masa") ?? 0m);
            Objetosc = Convert.ToDecimal(Zapis.Wartosc(r, "tw_Objetosc") ?? 0m);
            DoSklepuInternetowego = Convert.ToBoolean(r["tw_SklepInternetowy"]);
            DoSerwisuAukcyjnego = Convert.ToBoolean(r["tw_SerwisAukcyjny"]);
            IntrastatKodWgCN = (string)Zapis.Wartosc(r, "tw_KodCN");
            if (Zapis.Wartosc(r, "tw_JednMiary") != null)
                ((TwJm)Miary.get_Element(1)).Kod = (string)r["tw_JednMiary"];
            if (Zapis.Wartosc(r, "tw_PodstKodKresk") != null)
                KodyKreskowe.Dodaj((string)r["tw_PodstKodKresk"]);
            if (Zapis.Wartosc(r, "tc_CenaNetto0") != null)
                CenaKartotekowa = Convert.ToDecimal(r["tc_CenaNetto0"]);
            for (int i = 1; i <= 10; i++)
            {
                TwCena cena = (TwCena)Ceny.get_Element(i);
                cena.Netto = Convert.ToDecimal(Zapis.Wartosc(r, "tc_CenaNetto" + i) ?? 0m);
                cena.Brutto = Convert.ToDecimal(Zapis.Wartosc(r, "tc_CenaBrutto" + i) ?? 0m);
            }
            foreach (DataRow c in Zapis.Tabela(m_Conn, "SELECT cht_IdCecha FROM tw_CechaTw WHERE cht_IdTowar = @id", nId).Rows)
                Cechy.Dodaj(c[0]);
            foreach (DataRow c in Zapis.Tabela(m_Conn, "SELECT kk_Kod FROM tw_KodKreskowy WHERE kk_IdTowar = @id", nId).Rows)
                KodyKreskowe.Dodaj((string)c[0]);
        }
    }
}
