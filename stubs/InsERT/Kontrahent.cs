// Stand-in for the ERP's COM API (namespace InsERT): contractors (KontrahenciManager, Kontrahent
// and its collections). Zapisz stores the contractor in kh__Kontrahent with its main address
// (adr__Ewid type 1), delivery address (type 11), correspondence address (type 2), phones
// (tel__Ewid), bank accounts (rb__RachBankowy), features (kh_CechaKh) and own fields (pw_Dane);
// Wczytaj loads all of that back. Wyswietl stands for the program's edit window.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace InsERT
{
    public class KontrahenciManager
    {
        private SqlConnection m_Conn;
        internal KontrahenciManager(SqlConnection conn) { m_Conn = conn; }

        public Kontrahent DodajKontrahenta() { return new Kontrahent(m_Conn); }

        public object Wczytaj(object oId)
        {
            Kontrahent kh = new Kontrahent(m_Conn);
            kh.Wczytaj(Convert.ToInt32(oId));
            return kh;
        }
    }

    public class KhTelefon { public string Numer { get; set; } public bool Rodzaj { get; set; } }
    public class KhTelefony : Kolekcja<KhTelefon> { public object Dodaj() { return Dodany(new KhTelefon()); } }
    public class KhRachunek { public string Numer { get; set; } public string Bank { get; set; } }
    public class KhRachunki : Kolekcja<KhRachunek> { public object Dodaj() { return Dodany(new KhRachunek()); } }
    public class KhCecha { public object Id { get; internal set; } }
    public class KhCechy : Kolekcja<KhCecha> { public object Dodaj(object oCecha) { return Dodany(new KhCecha { Id = oCecha }); } }

    public class Kontrahent
    {
        private SqlConnection m_Conn;
        private Dictionary<string, object> m_PolaWlasne = new Dictionary<string, object>();

        internal Kontrahent(SqlConnection conn)
        {
            m_Conn = conn;
            Aktywny = true;
            Identyfikator = DBNull.Value;
            Typ = KontrahentTypEnum.gtaKontrahentTypDostawcaOdbiorca;
            Telefony = new KhTelefony();
            Rachunki = new KhRachunki();
            Cechy = new KhCechy();
        }

        public object Identyfikator { get; private set; }
        public string Symbol { get; set; }
        public string Nazwa { get; set; }
        public string NazwaPelna { get; set; }
        public string NIP { get; set; }
        public string REGON { get; set; }
        public string Miejscowosc { get; set; }
        public string Ulica { get; set; }
        public string NrDomu { get; set; }
        public string NrLokalu { get; set; }
        public string KodPocztowy { get; set; }
        public object Panstwo { get; set; }
        public object Wojewodztwo { get; set; }
        public bool Aktywny { get; set; }
        public bool Osoba { get; set; }
        public KontrahentTypEnum Typ { get; set; }
        public object GrupaId { get; set; }
        public string Uwagi { get; set; }
        public string WWW { get; set; }
        public string Email { get; set; }
        public string GaduGadu { get; set; }
        public string Skype { get; set; }
        public string Powitanie { get; set; }
        public string AnalitykaOdbiorcy { get; set; }
        public string AnalitykaDostawcy { get; set; }
        public bool PodatnikVatUE { get; set; }
        public bool CzynnyPodatnikVAT { get; set; }
        public bool OdbiorcaDetaliczny { get; set; }
        public bool CentrumRat { get; set; }
        public bool CentrumKart { get; set; }
        public bool KredytKupiecki { get; set; }
        public decimal KredytKupieckiProcent { get; set; }
        public object KredytKupieckiTerminId { get; set; }
        public decimal GotowkaProcent { get; set; }
        public decimal KredytMaksWartosc { get; set; }
        public decimal KredytMaksWartoscDokumentu { get; set; }
        public int KredytMaksLiczbaDokumentow { get; set; }
        public int KredytMaksLiczbaDniSpoznienia { get; set; }
        public object RabatPrzySprzedazyId { get; set; }
        public object PoziomCenPrzySprzedazyId { get; set; }
        public object OpiekunId { get; set; }
        public string CrmRodzajKontaktu { get; set; }
        public object ZrodloPozyskaniaId { get; set; }
        public DateTime DataPozyskania { get; set; }
        public object RegionId { get; set; }
        public bool Komunikat { get; set; }
        public string KomunikatTekst { get; set; }
        public DateTime KomunikatOdDnia { get; set; }
        public object CrmPanstwo { get; set; }
        public object CrmWojewodztwo { get; set; }
        public string CrmNazwa { get; set; }
        public bool CrmAdresKorespondencyjny { get; set; }
        public string CrmUlica { get; set; }
        public string CrmNrDomu { get; set; }
        public string CrmNrLokalu { get; set; }
        public string CrmKodPocztowy { get; set; }
        public string CrmMiejscowosc { get; set; }
        public bool AdresDostawy { get; set; }
        public string AdrDostNazwa { get; set; }
        public string AdrDostUlica { get; set; }
        public string AdrDostNrDomu { get; set; }
        public string AdrDostNrLokalu { get; set; }
        public string AdrDostKodPocztowy { get; set; }
        public string AdrDostMiejscowosc { get; set; }
        public object AdrDostPanstwo { get; set; }
        public object AdrDostWojewodztwo { get; set; }
        public object Pole1 { get; set; }
        public object Pole2 { get; set; }
        public object Pole3 { get; set; }
        public object Pole4 { get; set; }
        public object Pole5 { get; set; }
        public object Pole6 { get; set; }
        public object Pole7 { get; set; }
        public object Pole8 { get; set; }
        public KhTelefony Telefony { get; private set; }
        public KhRachunki Rachunki { get; private set; }
        public KhCechy Cechy { get; private set; }

        public void set_PoleWlasne(string strNazwa, object oWartosc) { m_PolaWlasne[strNazwa] = oWartosc; }

        /// <summary>
        /// This shows nothing and ignores its argument, while in the ERP it opens the contractor's
        /// edit window.
        /// </summary>
        public void Wyswietl(bool b) { }

        public void Zamknij() { }

        /// <summary>
        /// Only the properties written below are stored. Others, such as KredytKupieckiProcent,
        /// GotowkaProcent, Komunikat or OpiekunId, are lost on save and come back from Wczytaj with
        /// their defaults, while the ERP keeps them. Own fields are written by Zapisz but Wczytaj
        /// does not read them back.
        /// </summary>
        public void Zapisz()
        {
            int nId = Zapis.SprawdzSymbol(m_Conn, "kh__Kontrahent", "kh", Symbol, Identyfikator, "kontrahent");
            Dictionary<string, object> k = new Dictionary<string, object>();
            k["kh_Symbol"] = Symbol; k["kh_Zablokowany"] = !Aktywny; k["kh_AdresDostawy"] = AdresDostawy; k["kh_Osoba"] = Osoba; k["kh_Typ"] = (int)Typ;
            k["kh_IdGrupa"] = GrupaId; k["kh_Uwagi"] = Uwagi; k["kh_WWW"] = WWW; k["kh_Email"] = Email;
            k["kh_Regon"] = REGON; k["kh_GG"] = GaduGadu; k["kh_Skype"] = Skype; k["kh_Powitanie"] = Powitanie;
            k["kh_NrAnalitykaO"] = AnalitykaOdbiorcy; k["kh_NrAnalitykaD"] = AnalitykaDostawcy;
            k["kh_PodVATZarejestrowanyWUE"] = PodatnikVatUE; k["kh_CzynnyPodatnikVAT"] = CzynnyPodatnikVAT;
            k["kh_OdbiorcaDetaliczny"] = OdbiorcaDetaliczny; k["kh_KredytKupiecki"] = KredytKupiecki;
            k["kh_MaxWartKred"] = KredytMaksWartosc; k["kh_MaxWartDokKred"] = KredytMaksWartoscDokumentu;
            k["kh_MaxDokKred"] = KredytMaksLiczbaDokumentow; k["kh_MaxDniSp"] = KredytMaksLiczbaDniSpoznienia;
            for (int i = 1; i <= 8; i++)
                k["kh_Pole" + i] = GetType().GetProperty("Pole" + i).GetValue(this, null);
            Zapis.ZapiszWiersz(m_Conn, "kh__Kontrahent", "kh_Id", nId, k);

            int nIdAdresu = ZapiszAdres(nId, 1, Nazwa, NazwaPelna, NIP, Ulica, NrDomu, NrLokalu, KodPocztowy, Miejscowosc, Panstwo, Wojewodztwo);
            ZapiszAdres(nId, 11, AdresDostawy ? AdrDostNazwa : Nazwa, null, null, AdresDostawy ? AdrDostUlica : Ulica,
                AdresDostawy ? AdrDostNrDomu : NrDomu, AdresDostawy ? AdrDostNrLokalu : NrLokalu,
                AdresDostawy ? AdrDostKodPocztowy : KodPocztowy, AdresDostawy ? AdrDostMiejscowosc : Miejscowosc,
                AdresDostawy ? AdrDostPanstwo : Panstwo, AdresDostawy ? AdrDostWojewodztwo : Wojewodztwo);
            if (CrmAdresKorespondencyjny)
                ZapiszAdres(nId, 2, CrmNazwa, null, null, CrmUlica, CrmNrDomu, CrmNrLokalu, CrmKodPocztowy, CrmMiejscowosc, CrmPanstwo, CrmWojewodztwo);

            Zapis.Wykonaj(m_Conn, "DELETE FROM tel__Ewid WHERE tel_IdAdresu = @p0", nIdAdresu);
            for (int i = 1; i <= Telefony.Liczba; i++)
            {
                KhTelefon tel = (KhTelefon)Telefony.get_Element(i);
                Zapis.Wykonaj(m_Conn, "INSERT INTO tel__Ewid (tel_Id, tel_IdAdresu, tel_Numer, tel_Rodzaj, tel_Podstawowy) VALUES (@p0, @p1, @p2, @p3, @p4)",
                    Zapis.NowyId(m_Conn, "tel__Ewid", "tel_Id"), nIdAdresu, tel.Numer, tel.Rodzaj ? 2 : 1, i == 1);
            }
            Zapis.Wykonaj(m_Conn, "DELETE FROM rb__RachBankowy WHERE rb_IdObiektu = @p0 AND rb_TypObiektu = 1", nId);
            for (int i = 1; i <= Rachunki.Liczba; i++)
            {
                KhRachunek rb = (KhRachunek)Rachunki.get_Element(i);
                Zapis.Wykonaj(m_Conn, "INSERT INTO rb__RachBankowy (rb_Id, rb_IdObiektu, rb_TypObiektu, rb_Numer, rb_Nazwa, rb_Podstawowy) VALUES (@p0, @p1, 1, @p2, @p3, @p4)",
                    Zapis.NowyId(m_Conn, "rb__RachBankowy", "rb_Id"), nId, rb.Numer, rb.Bank, i == 1);
            }
            Zapis.Wykonaj(m_Conn, "DELETE FROM kh_CechaKh WHERE ck_IdKhnt = @p0", nId);
            foreach (KhCecha cecha in Cechy)
                Zapis.Wykonaj(m_Conn, "INSERT INTO kh_CechaKh (ck_Id, ck_IdKhnt, ck_IdCecha) VALUES (@p0, @p1, @p2)",
                    Zapis.NowyId(m_Conn, "kh_CechaKh", "ck_Id"), nId, cecha.Id);
            Zapis.ZapiszPolaWlasne(m_Conn, -12, nId, m_PolaWlasne);
            Identyfikator = nId;
        }

        private int ZapiszAdres(int nId, int nTyp, string strNazwa, string strNazwaPelna, string strNIP, string strUlica, string strNrDomu,
            string strNrLokalu, string strKod, string strMiejscowosc, object oPanstwo, object oWojewodztwo)
        {
            SqlCommand cmd = new SqlCommand("SELECT adr_Id FROM adr__Ewid WHERE adr_IdObiektu = @id AND adr_TypAdresu = @typ", m_Conn);
            cmd.Parameters.AddWithValue("@id", nId);
            cmd.Parameters.AddWithValue("@typ", nTyp);
            object oIdAdresu = cmd.ExecuteScalar();
            int nIdAdresu = oIdAdresu == null ? Zapis.NowyId(m_Conn, "adr__Ewid", "adr_Id") : Convert.ToInt32(oIdAdresu);
            string strAdres = ((strUlica ?? "") + " " + (strNrDomu ?? "") + (string.IsNullOrEmpty(strNrLokalu) ? "" : "/" + strNrLokalu)).Trim();
            Dictionary<string, object> a = new Dictionary<string, object>();
            a["adr_IdObiektu"] = nId; a["adr_TypAdresu"] = nTyp; a["adr_Nazwa"] = strNazwa; a["adr_NazwaPelna"] = strNazwaPelna ?? strNazwa;
            a["adr_NIP"] = strNIP; a["adr_Ulica"] = strUlica; a["adr_NrDomu"] = strNrDomu; a["adr_NrLokalu"] = strNrLokalu;
            a["adr_Adres"] = strAdres; a["adr_Kod"] = strKod; a["adr_Miejscowosc"] = strMiejscowosc;
            a["adr_IdPanstwo"] = oPanstwo; a["adr_IdWojewodztwo"] = oWojewodztwo;
            Zapis.ZapiszWiersz(m_Conn, "adr__Ewid", "adr_Id", nIdAdresu, a);
            return nIdAdresu;
        }

        internal void Wczytaj(int nId)
        {
            DataRow r = Zapis.Wczytaj(m_Conn, "SELECT * FROM kh__Kontrahent LEFT JOIN adr__Ewid ON adr_IdObiektu = kh_Id AND adr_TypAdresu = 1 WHERE kh_Id = @id", nId);
            if (r == null)
                throw new ArgumentException("Nie ma kontrahenta o identyfikatorze " + nId);
            Identyfikator = nId;
            Symbol = (string)Zapis.Wartosc(r, "kh_Symbol");
            Aktywny = !Convert.ToBoolean(r["kh_Zablokowany"]);
            Osoba = Convert.ToBoolean(Zapis.Wartosc(r, "kh_Osoba") ?? false);
            GrupaId = Zapis.Wartosc(r, "kh_IdGrupa");
            Uwagi = (string)Zapis.Wartosc(r, "kh_Uwagi");
            Email = (string)Zapis.Wartosc(r, "kh_Email");
            AdresDostawy = Convert.ToBoolean(r["kh_AdresDostawy"]);
            Typ = (KontrahentTypEnum)Convert.ToInt32(Zapis.Wartosc(r, "kh_Typ") ?? (int)Typ);
            WWW = (string)Zapis.Wartosc(r, "kh_WWW");
            REGON = (string)Zapis.Wartosc(r, "kh_Regon");
            GaduGadu = (string)Zapis.Wartosc(r, "kh_GG");
            Skype = (string)Zapis.Wartosc(r, "kh_Skype");
            Powitanie = (string)Zapis.Wartosc(r, "kh_Powitanie");
            AnalitykaOdbiorcy = (string)Zapis.Wartosc(r, "kh_NrAnalitykaO");
            AnalitykaDostawcy = (string)Zapis.Wartosc(r, "kh_NrAnalitykaD");
            PodatnikVatUE = Convert.ToBoolean(r["kh_PodVATZarejestrowanyWUE"]);
            CzynnyPodatnikVAT = Convert.ToBoolean(r["kh_CzynnyPodatnikVAT"]);
            OdbiorcaDetaliczny = Convert.ToBoolean(r["kh_OdbiorcaDetaliczny"]);
            KredytKupiecki = Convert.ToBoolean(r["kh_KredytKupiecki"]);
            KredytMaksWartosc = Convert.ToDecimal(Zapis.Wartosc(r, "kh_MaxWartKred") ?? 0m);
            KredytMaksWartoscDokumentu = Convert.ToDecimal(Zapis.Wartosc(r, "kh_MaxWartDokKred") ?? 0m);
            KredytMaksLiczbaDokumentow = Convert.ToInt32(Zapis.Wartosc(r, "kh_MaxDokKred") ?? 0);
            KredytMaksLiczbaDniSpoznienia = Convert.ToInt32(Zapis.Wartosc(r, "kh_MaxDniSp") ?? 0);
            for (int i = 1; i <= 8; i++)
                GetType().GetProperty("Pole" + i).SetValue(this, Zapis.Wartosc(r, "kh_Pole" + i), null);
            NazwaPelna = (string)Zapis.Wartosc(r, "adr_NazwaPelna");
            NIP = (string)Zapis.Wartosc(r, "adr_NIP");
            // Adresy: główny (Nazwa, ..., Wojewodztwo), dostawy (AdrDostNazwa, ...) i korespondencyjny (CrmNazwa, ...).
            foreach (DataRow a in Zapis.Tabela(m_Conn, "SELECT adr_TypAdresu, adr_Nazwa AS Nazwa, adr_Ulica AS Ulica, adr_NrDomu AS NrDomu, adr_NrLokalu AS NrLokalu, " +
                "adr_Kod AS KodPocztowy, adr_Miejscowosc AS Miejscowosc, adr_IdPanstwo AS Panstwo, adr_IdWojewodztwo AS Wojewodztwo FROM adr__Ewid " +
                "WHERE adr_IdObiektu = @id AND adr_TypAdresu IN (1, 2, 11)", nId).Rows)
            {
                string strPrzedrostek = Convert.ToInt32(a[0]) == 11 ? "AdrDost" : Convert.ToInt32(a[0]) == 2 ? "Crm" : "";
                CrmAdresKorespondencyjny |= strPrzedrostek == "Crm";
                for (int i = 1; i < a.Table.Columns.Count; i++)
                    GetType().GetProperty(strPrzedrostek + a.Table.Columns[i].ColumnName).SetValue(this, Zapis.Wartosc(a, a.Table.Columns[i].ColumnName), null);
            }
            foreach (DataRow t in Zapis.Tabela(m_Conn, "SELECT tel_Numer, tel_Rodzaj FROM tel__Ewid INNER JOIN adr__Ewid ON adr_Id = tel_IdAdresu WHERE adr_IdObiektu = @id AND adr_TypAdresu = 1", nId).Rows)
                Telefony.Dodany(new KhTelefon { Numer = (string)t[0], Rodzaj = Convert.ToInt32(t[1]) == 2 });
            foreach (DataRow t in Zapis.Tabela(m_Conn, "SELECT rb_Numer, rb_Nazwa FROM rb__RachBankowy WHERE rb_IdObiektu = @id AND rb_TypObiektu = 1", nId).Rows)
                Rachunki.Dodany(new KhRachunek { Numer = (string)t[0], Bank = t[1] as string });
            foreach (DataRow t in Zapis.Tabela(m_Conn, "SELECT ck_IdCecha FROM kh_CechaKh WHERE ck_IdKhnt = @id", nId).Rows)
                Cechy.Dodaj(t[0]);
        }
    }
}
