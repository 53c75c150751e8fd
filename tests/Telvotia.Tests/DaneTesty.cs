/*
 * Integration tests for the Telvotia.DBUtils data helpers, run against the SQL Server database
 * that the Srodowisko fixture provides: the static Sql helpers, the customer, goods and document
 * data classes, TowarUtils price changes, files stored in tables, delimited-file import and HTML
 * export. The helpers Sql_, Towar and Kontrahent insert rows with fixed ids by joining SQL text.
 * The tests keep to separate id ranges (customers 501–511, goods 601–641) so their rows do not
 * collide. Company data, VAT rates and warehouse names are not inserted here, so they come from
 * the database as the fixture leaves it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using Telvotia.DBUtils;
using Xunit;

namespace Telvotia.Tests
{
    [Collection("Baza")]
    public class DaneTesty
    {
        private Srodowisko m_Sr;
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own connection from
        /// Polaczenie.
        /// </summary>
        private SqlConnection m_Conn;

        public DaneTesty(Srodowisko sr)
        {
            m_Sr = sr;
            m_Conn = sr.Polaczenie();
        }

        /// <summary>
        /// The return value is ignored. A failing statement throws SqlException and fails the test
        /// that called it.
        /// </summary>
        private void Sql_(string strSql)
        {
            new SqlCommand(strSql, m_Conn).ExecuteNonQuery();
        }

        /// <summary>Goods nId with prices 1..3 (net nId, 2*nId, 3*nId) and the given flags.</summary>
        private void Towar(int nId, string strSymbol, bool bZablokowany = false)
        {
            // Supplier symbol is "D" plus the symbol and the base barcode is "590" plus the id.
            // For example, Towar(601, "KLUCZ") gives DKLUCZ and 590601, which the goods lookups
            // search for later.
            Sql_("INSERT INTO tw__Towar (tw_Id, tw_Symbol, tw_Nazwa, tw_Rodzaj, tw_Zablokowany, tw_IdVatSp, tw_IdVatZak, tw_DostSymbol, tw_PodstKodKresk, tw_JednMiary) VALUES (" +
                nId + ", '" + strSymbol + "', 'Towar " + strSymbol + "', 1, " + (bZablokowany ? 1 : 0) + ", 1, 1, 'D" + strSymbol + "', '590" + nId + "', 'szt.')");
            // Net price 0 is always 1 and gross price 1 is nId × 1.23, written with the invariant
            // culture so SQL gets a decimal point. For example, 601 gives 739.23.
            Sql_("INSERT INTO tw_Cena (tc_Id, tc_IdTowar, tc_CenaNetto0, tc_CenaNetto1, tc_CenaNetto2, tc_CenaNetto3, tc_CenaBrutto1) VALUES (" +
                nId + ", " + nId + ", 1, " + nId + ", " + 2 * nId + ", " + 3 * nId + ", " + (nId * 1.23m).ToString(System.Globalization.CultureInfo.InvariantCulture) + ")");
        }

        private void Kontrahent(int nId, string strSymbol, string strNIP)
        {
            // Customer group 1 and email kh<id>@test.pl are fixed. The group row itself must
            // exist, as DaneKontrahenta inserts it first.
            Sql_("INSERT INTO kh__Kontrahent (kh_Id, kh_Symbol, kh_Zablokowany, kh_AdresDostawy, kh_Osoba, kh_IdGrupa, kh_Email, kh_Regon) VALUES (" + nId + ", '" + strSymbol + "', 0, 1, 0, 1, 'kh" + nId + "@test.pl', '111')");
            // The main address (type 1) gets id nId × 10 and carries the NIP and the full name.
            Sql_("INSERT INTO adr__Ewid (adr_Id, adr_IdObiektu, adr_TypAdresu, adr_Nazwa, adr_NazwaPelna, adr_NIP, adr_Adres, adr_Kod, adr_Miejscowosc, adr_IdPanstwo) VALUES (" +
                (nId * 10) + ", " + nId + ", 1, 'Kh " + strSymbol + "', 'Kontrahent " + strSymbol + "', '" + strNIP + "', 'Polna 1', '00-001', 'Warszawa', 1)");
            // A second address of type 11, with id nId × 10 + 1, in Radom. For 501 it makes the
            // delivery address "Magazyn ALFA Leśna 2, 00-002 Radom".
            Sql_("INSERT INTO adr__Ewid (adr_Id, adr_IdObiektu, adr_TypAdresu, adr_Nazwa, adr_Adres, adr_Kod, adr_Miejscowosc, adr_IdPanstwo) VALUES (" +
                (nId * 10 + 1) + ", " + nId + ", 11, 'Magazyn " + strSymbol + "', 'Leśna 2', '00-002', 'Radom', 1)");
        }

        [Fact]
        public void PomocnicySql()
        {
            Assert.True(Sql.ExecuteCommand("INSERT INTO sl_Rabat (rt_Id, rt_Nazwa) VALUES (1, 'Stały'), (2, 'Sezon')", m_Conn));
            // Both inserted rows are updated, so the row count returned is 2.
            Assert.Equal(2, Sql.ExecuteCommandNumberRows("UPDATE sl_Rabat SET rt_Nazwa = rt_Nazwa + ' %' WHERE rt_Id IN (1, 2)", m_Conn));
            int nWiersze = 0;
            // The ref argument receives the number of deleted rows.
            Assert.True(Sql.ExecuteCommandNoTimeoutRA("DELETE FROM sl_Rabat WHERE rt_Id = 2", m_Conn, ref nWiersze));
            Assert.Equal(1, nWiersze);
            int nLiczba = 0;
            // Returns the first value and puts the number of rows in the ref argument. Only id 1
            // is left, so it gives "Stały %" and 1.
            Assert.Equal("Stały %", Sql.GetValueFromQueryEx("SELECT rt_Nazwa FROM sl_Rabat", m_Conn, ref nLiczba));
            Assert.Equal(1, nLiczba);
            // A query with no rows gives null.
            Assert.Null(Sql.GetValueFromQuery("SELECT rt_Nazwa FROM sl_Rabat WHERE rt_Id = 99", m_Conn));
            Assert.True(Sql.JestWpisWBazie("rt_Id", "sl_Rabat", "1", m_Conn));
            Assert.False(Sql.JestWpisWBazie("rt_Id", "sl_Rabat", "2", m_Conn));
            Assert.Equal(1, Sql.DataTableFromQueryNoLock("SELECT * FROM sl_Rabat", m_Conn).Rows.Count);
            // Nieudane zapytanie nie zostawia otwartej transakcji na połączeniu.
            Assert.Null(Sql.DataTableFromQueryNoLock("SELECT brak FROM sl_Rabat", m_Conn));
            // The same connection still serves a query after the failed one above.
            Assert.Equal(1, Sql.TableFromQuery("SELECT * FROM sl_Rabat", m_Conn).Rows.Count);

            Assert.False(Sql.ExecuteCommand("INSERT INTO nie_ma (x) VALUES (1)", m_Conn));
            Assert.Null(Sql.TableFromQuery("SELECT * FROM nie_ma", m_Conn));
            // The Throw variant lets the SqlException out, unlike TableFromQuery, which returns
            // null.
            Assert.Throws<SqlException>(() => Sql.TableFromQueryThrow("SELECT * FROM nie_ma", m_Conn));
            Assert.Equal(1, Sql.TableFromQuery("SELECT TOP 1 rt_Id FROM sl_Rabat", m_Conn).Rows.Count);

            Assert.True(Sql.AddObjectToDB("vw_Rabaty", "CREATE VIEW vw_Rabaty AS SELECT rt_Id FROM sl_Rabat", m_Conn));
            // The view already exists, so a second add returns false.
            Assert.False(Sql.AddObjectToDB("vw_Rabaty", "CREATE VIEW vw_Rabaty AS SELECT rt_Id FROM sl_Rabat", m_Conn));
            // Replaces the view's definition, so the view now returns rt_Nazwa instead of rt_Id.
            Sql.UpdateObjectInDB("vw_Rabaty", "CREATE VIEW vw_Rabaty AS SELECT rt_Nazwa FROM sl_Rabat", m_Conn);
            Assert.Equal("Stały %", Sql.GetValueFromQuery("SELECT * FROM vw_Rabaty", m_Conn));
            Sql.DeleteObjectInDB("vw_Rabaty", "DROP VIEW vw_Rabaty", m_Conn);
            // After the drop, the existence check no longer finds the view.
            Assert.False(Sql.ExistsInDB("vw_Rabaty", m_Conn));

            SqlConnection zamkniete = m_Sr.Polaczenie();
            zamkniete.Close();
            // The connection is closed before the call, and the test still expects the value 1.
            Assert.Equal(1, Sql.GetValueFromQueryGetBack("SELECT rt_Id FROM sl_Rabat", zamkniete, 1));
        }

        [Fact]
        public void DaneFirmy()
        {
            Assert.Equal("Firma Testowa Sp. z o.o.", Sql.NazwaPodmiotu(m_Conn));
            Assert.Equal("Firma Testowa", Sql.KrotkaNazwaPodmiotu(m_Conn));
            Assert.Equal("123456785", Sql.RegonPodmiotu(m_Conn));
            Assert.Equal("Wrocław", Sql.Gmina(m_Conn));
            Assert.Equal("dolnośląskie", Sql.Wojewodztwo(m_Conn));
            // The full address "Długa 5/2" is split into street, house number 5 and flat number 2
            // below.
            Assert.Equal("Długa 5/2", Sql.AdresPodmiotu(m_Conn));
            Assert.Equal("Długa", Sql.UlicaPodmiotu(m_Conn));
            Assert.Equal("5", Sql.NrDomuPodmiotu(m_Conn));
            Assert.Equal("2", Sql.NrLokaluPodmiotu(m_Conn));
            Assert.Equal("50-001", Sql.KodPocztPodmiotu(m_Conn));
            Assert.Equal("Wrocław", Sql.PocztaPodmiotu(m_Conn));
            Assert.Equal("Wrocław", Sql.MiejscPodmiotu(m_Conn));
            Assert.Equal("Polska", Sql.KrajPodmiotu(m_Conn));
            Assert.Equal("biuro@firma.test", Sql.EmailPodmiotu(m_Conn));
            Assert.Equal("725-180-12-34", Sql.NIPPodmiotu(m_Conn));
            Assert.Equal("71 123 45 67", Sql.TelefonPodmiotu(m_Conn));
            Assert.Equal("Bank Testowy", Sql.BankPodmiotu(m_Conn));
            Assert.Equal("12 1020 0000 0000 0000 0000 0001", Sql.RachunekPodmiotu(m_Conn));
        }

        [Fact]
        public void DaneKontrahenta()
        {
            // Group 1 is the group that the Kontrahent helper assigns through kh_IdGrupa.
            Sql_("INSERT INTO sl_GrupaKh (grk_Id, grk_Nazwa) VALUES (1, 'Hurt')");
            Kontrahent(501, "ALFA", "PL 521-000-11-22");
            Kontrahent(502, "BETA", "952-000-33-44");
            IxrozaDaneKontrahenta kh = new IxrozaDaneKontrahenta(501, m_Conn);
            Assert.Equal("ALFA", kh.Symbol);
            Assert.Equal("Kontrahent ALFA", kh.NazwaPelna);
            Assert.Equal("Hurt", kh.Grupa);
            Assert.Equal("Polska", kh.Panstwo);
            Assert.Equal("Radom", kh.MiejscowoscDostawy);
            Assert.Equal("kh501@test.pl", kh.Email);
            Assert.Equal("Kontrahent ALFA", Sql.NazwaKontrahenta(m_Conn, 501));
            Assert.Equal("Polna 1", Sql.AdresKontrahenta(m_Conn, 501));
            Assert.Equal("00-001", Sql.KodPocztKontrahenta(m_Conn, 501));
            Assert.Equal("Warszawa", Sql.MiejscKontrahenta(m_Conn, 501));
            Assert.Equal("952-000-33-44", Sql.NIPKontrahenta(m_Conn, 502));
            Assert.Equal("Magazyn ALFA Leśna 2, 00-002 Radom", Sql.AdresDostawyKontrahenta(m_Conn, 501));
            // The lower-case "alfa" is expected to find ALFA.
            Assert.Equal(501, Sql.IdKontrahentaFromSymbol("alfa", m_Conn));
            // The NIP is stored as "PL 521-000-11-22", yet the bare digits find it.
            Assert.Equal(501, Sql.IdKontrahentaFromNIP("5210001122", m_Conn));
            Assert.Equal(502, Sql.IdKontrahentaFromNIP_Kraj("9520003344", m_Conn, "Polska"));
            // Asking with the EU code DE finds nothing for this Polish NIP and gives null.
            Assert.Null(Sql.IdKontrahentaFromNIP_SymbolUE("9520003344", m_Conn, "DE"));
            Sql.UstawCecheKontrahentowi(501, 7, m_Conn);
            // The same feature set twice must leave a single row, which the count of 1 below
            // checks.
            Sql.UstawCecheKontrahentowi(501, 7, m_Conn);
            Assert.Equal(1, Sql.GetValueFromQuery("SELECT COUNT(*) FROM kh_CechaKh WHERE ck_IdKhnt = 501 AND ck_IdCecha = 7", m_Conn));
            Sql.UsunCecheKontrahentowi(501, 7, m_Conn);
            Assert.Equal(0, Sql.GetValueFromQuery("SELECT COUNT(*) FROM kh_CechaKh WHERE ck_IdKhnt = 501", m_Conn));
        }

        private decimal Cena(int nId, string strKolumna)
        {
            // The cast to decimal throws if the price row or column value is missing.
            return (decimal)Sql.GetValueFromQuery("SELECT " + strKolumna + " FROM tw_Cena WHERE tc_IdTowar = " + nId, m_Conn);
        }

        [Fact]
        public void ZmianyCenPrzeliczajaPozostaleKolumny()
        {
            for (int nId = 611; nId <= 616; nId++)
            {
                Towar(nId, "C" + nId);
                // Goods 611–616 start with net0 100, net1 125, markup1 25 and net2 130.
                Sql_("UPDATE tw_Cena SET tc_CenaNetto0 = 100, tc_CenaNetto1 = 125, tc_Narzut1 = 25, tc_CenaNetto2 = 130 WHERE tc_IdTowar = " + nId);
            }
            // Net0 becomes 110 and net1 stays 125. Profit is 125 − 110 = 15, markup is 15 / 110 =
            // 13.64 %, margin is 15 / 125 = 12 %, and gross1 is 125 × 1.23 = 153.75.
            TowarUtils.ZmienCene(611, 110m, 0, true, m_Conn);
            Assert.Equal(15m, Cena(611, "tc_Zysk1"));
            Assert.Equal(13.64m, Cena(611, "tc_Narzut1"));
            Assert.Equal(12m, Cena(611, "tc_Marza1"));
            Assert.Equal(153.75m, Cena(611, "tc_CenaBrutto1"));
            // With false, the 184.5 is taken as gross: net1 = 184.5 / 1.23 = 150, and markup =
            // (150 − 110) / 110 = 36.36 %.
            TowarUtils.ZmienCene(611, 184.5m, 1, false, m_Conn);
            Assert.Equal(150m, Cena(611, "tc_CenaNetto1"));
            Assert.Equal(36.36m, Cena(611, "tc_Narzut1"));

            // Net0 200 with the markup of 25 % kept gives net1 200 × 1.25 = 250.
            TowarUtils.ZmienCeneEx(612, 200m, 0, true, m_Conn, true);
            Assert.Equal(250m, Cena(612, "tc_CenaNetto1"));
            Assert.Equal(25m, Cena(612, "tc_Narzut1"));
            // Net1 stays 125 and the markup stays 25, so the profit becomes 125 − 200 = −75.
            TowarUtils.ZmienCeneBezZmianyNarzutu(613, 200m, 0, true, m_Conn, false);
            Assert.Equal(125m, Cena(613, "tc_CenaNetto1"));
            Assert.Equal(25m, Cena(613, "tc_Narzut1"));
            Assert.Equal(-75m, Cena(613, "tc_Zysk1"));
            // The id list is passed as SQL list text. Level 2 net 50 gives gross 61.5, and 616,
            // which is not in the list, keeps 130.
            TowarUtils.ZmienCeneZbiorczo(" (614, 615) ", 50m, 2, true, m_Conn);
            Assert.Equal(61.5m, Cena(614, "tc_CenaBrutto2"));
            Assert.Equal(50m, Cena(615, "tc_CenaNetto2"));
            Assert.Equal(130m, Cena(616, "tc_CenaNetto2"));
            // The base price 80 with the 25 % markup kept gives net1 100 and gross1 123.
            TowarUtils.ZmienCeneKartotekowaIPrzeliczPozostale("616", 80m, m_Conn, true);
            Assert.Equal(100m, Cena(616, "tc_CenaNetto1"));
            Assert.Equal(123m, Cena(616, "tc_CenaBrutto1"));
            // An empty entry in the id list is expected to raise FormatException.
            Assert.Throws<FormatException>(() => TowarUtils.ZmienCeneZbiorczo("1,,2", 5m, 1, true, m_Conn));
            Towar(617, "C617");
            Towar(618, "C618");
            // Towar gives net1 equal to the id (617 and 618), and net0 is set to 90 here.
            Sql_("UPDATE tw_Cena SET tc_CenaNetto0 = 90 WHERE tc_IdTowar IN (617, 618)");
            // Gross 135.30 at level 0 gives net0 135.30 / 1.23 = 110.
            TowarUtils.ZmienCene(617, 135.30m, 0, false, m_Conn);
            Assert.Equal(110m, Cena(617, "tc_CenaNetto0"));
            Assert.Equal(135.30m, Cena(617, "tc_CenaBrutto0"));
            // Zysk poziomu 1 liczony od nowej ceny netto poziomu 0, także zbiorczo.
            Assert.Equal(507m, Cena(617, "tc_Zysk1"));
            TowarUtils.ZmienCeneZbiorczo("618", 135.30m, 0, false, m_Conn);
            Assert.Equal(508m, Cena(618, "tc_Zysk1"));
        }

        [Fact]
        public void DaneTowaruICeny()
        {
            Towar(601, "KLUCZ");
            // The second goods item is blocked, which matters for the "active" lookups below.
            Towar(602, "STARY", true);
            // An extra barcode in tw_KodKreskowy, separate from the base barcode 590601.
            Sql_("INSERT INTO tw_KodKreskowy (kk_Id, kk_IdTowar, kk_Kod) VALUES (1, 601, '123456')");
            QuadanixDaneTowaru tw = new QuadanixDaneTowaru(601, m_Conn, true);
            Assert.Equal("Towar KLUCZ", tw.Nazwa);
            // Level 2 is 2 × 601 = 1202 and gross 1 is 601 × 1.23 = 739.23. The 23 % rate comes
            // from VAT id 1 in the database.
            Assert.Equal(1202m, tw.Cena(2));
            Assert.Equal(739.23m, tw.CenaB(1));
            Assert.Equal(23m, tw.VatSprzedazyStawka);
            Assert.Equal("szt.", tw.JM);
            // Pole własne towaru o nazwie takiej jak pole kontrahenta; brak towaru to błąd, nie puste dane.
            Sql_("INSERT INTO pw_Pole (pwp_Id, pwp_TypObiektu, pwp_Pole, pwp_Nazwa, pwp_Typ) VALUES (21, -12, 'pwd_Tekst02', 'Odcień', 1), (22, -14, 'pwd_Tekst03', 'Odcień', 1)");
            Sql_("INSERT INTO pw_Dane (pwd_Id, pwd_TypObiektu, pwd_IdObiektu, pwd_Tekst02, pwd_Tekst03) VALUES (21, -14, 601, 'zły', 'beżowy')");
            Assert.Equal("beżowy", new QuadanixDaneTowaru(601, m_Conn, true).WartoscPolaWlasnego("Odcień", m_Conn));
            Assert.ThrowsAny<Exception>(() => new QuadanixDaneTowaru(699, m_Conn));
            Assert.Equal(601, Sql.IdTowaruFromSymbol("KLUCZ", m_Conn));
            Assert.Equal(602, Sql.IdTowaruFromSymbol("STARY", m_Conn));
            // The blocked item is found by symbol, but the active-only lookup gives null.
            Assert.Null(Sql.IdAktywnegoTowaruFromSymbol("STARY", m_Conn));
            Assert.Equal(601, Sql.IdTowaruFromDostSymbol("DKLUCZ", m_Conn));
            // The extra barcode is found by the active lookup, and the base barcode by
            // IdTowaruFromKK.
            Assert.Equal(601, Sql.IdAktywnegoTowaruFromKK("123456", m_Conn));
            Assert.Equal(601, Sql.IdTowaruFromKK("590601", m_Conn));
            Assert.Equal(1803m, Sql.PobierzCene(601, 3, m_Conn));
            // Level −2 is expected to give the same price as level 2.
            Assert.Equal(1202m, Sql.PobierzCene(601, -2, m_Conn));
            // No purchase documents yet, so 0.
            Assert.Equal(0m, Sql.OstatniaCenaZakupu(601, m_Conn));
            Towar(603, "ZERO");
            Sql_("INSERT INTO dok__Dokument (dok_Id, dok_Typ, dok_DataWyst) VALUES (72, 1, '2024-01-05 00:00:00')");
            // This line has ob_IloscMag 0, and the last purchase price of 603 is still expected to
            // be 0.
            Sql_("INSERT INTO dok_Pozycja (ob_Id, ob_DokHanId, ob_TowId, ob_CenaNetto, ob_Ilosc, ob_IloscMag) VALUES (702, 72, 603, 10, 1, 0)");
            Assert.Equal(0m, Sql.OstatniaCenaZakupu(603, m_Conn));
            Sql_("INSERT INTO dok__Dokument (dok_Id, dok_Typ, dok_DataWyst) VALUES (70, 1, '2024-01-10 00:00:00'), (71, 1, '2024-02-10 00:00:00')");
            Sql_("INSERT INTO dok_Pozycja (ob_Id, ob_DokHanId, ob_TowId, ob_CenaNetto, ob_Ilosc, ob_IloscMag) VALUES (700, 70, 601, 10, 1, 1), (701, 71, 601, 12.5, 2, 2)");
            // Of the two purchases, the later one (10 Feb, 12.5) is chosen over the earlier one
            // (10 Jan, 10).
            Assert.Equal(12.5m, Sql.OstatniaCenaZakupu(601, m_Conn));
            Sql.PrzypiszCecheDoTowaru(3, 601, m_Conn);
            Assert.Equal(1, Sql.GetValueFromQuery("SELECT COUNT(*) FROM tw_CechaTw WHERE cht_IdTowar = 601 AND cht_IdCecha = 3", m_Conn));
            Sql.UsunCecheTowarowi(601, 3, m_Conn);
            Assert.Equal(0, Sql.GetValueFromQuery("SELECT COUNT(*) FROM tw_CechaTw WHERE cht_IdTowar = 601", m_Conn));
        }
    
        [Fact]
        public void NaglowekIPozycjaDokumentu()
        {
            Kontrahent(511, "NAB", "111-222-33-44");
            Towar(621, "DOK1");
            Sql_("INSERT INTO sl_Kategoria (kat_Id, kat_Nazwa, kat_Typ, kat_Opis) VALUES (3, 'Sprzedaż', 2, '')");
            Sql_("INSERT INTO dok__Dokument (dok_Id, dok_Typ, dok_Podtyp, dok_MagId, dok_NrPelny, dok_NrPelnyOryg, dok_PlatnikId, dok_OdbiorcaId, dok_DataWyst, dok_DataMag, " +
                "dok_KatId, dok_Tytul, dok_Waluta, dok_WalutaKurs, dok_WartNetto, dok_WartVAT, dok_WartBrutto, dok_KwGotowka, dok_CenyPoziom, dok_MechanizmPodzielonejPlatnosci) VALUES " +
                "(80, 2, 1, 1, 'FS 1/2024', 'ORG/1', 511, 511, '2024-03-05 00:00:00', '2024-03-04 00:00:00', 3, 'Faktura', 'PLN', 1, 100, 23, 123, 123, 2, 0)");
            Sql_("INSERT INTO dok_Pozycja (ob_Id, ob_DokHanId, ob_TowId, ob_JM, ob_Ilosc, ob_CenaNetto, ob_CenaBrutto, ob_VatId, ob_WartNetto, ob_WartVAT, ob_WartBrutto) " +
                "VALUES (800, 80, 621, 'szt.', 4, 25, 30.75, 1, 90, 20.7, 110.7)");
            QuadanixDokumentNaglowek dok = new QuadanixDokumentNaglowek(80, m_Conn);
            Assert.Equal("FS 1/2024", dok.NrDokumentu);
            Assert.Equal("NAB", dok.NabywcaSymbol);
            Assert.Equal("Kontrahent NAB", dok.NabywcaNazwaPelna);
            Assert.Equal(new DateTime(2024, 3, 5), dok.DataWystawienia);
            Assert.Equal(123m, dok.WartoscBrutto);
            Assert.Equal("Sprzedaż", dok.Kategoria);
            // Type 2 sits in the upper 16 bits and subtype 1 in the lower: 2 × 65536 + 1 = 131073.
            Assert.Equal(2 * 65536 + 1, dok.TypDlugi);
            // Warehouse 1 and its name come from the database, not from this test.
            Assert.Equal("Magazyn główny", dok.MagazynNazwa);
            Assert.False(dok.PodzielonaPlatnosc);
            Assert.Equal(2, dok.NrCeny);
            // Dokument w euro po kursie 4: kwoty w walucie to kwoty w złotych podzielone przez kurs.
            Sql_("INSERT INTO dok__Dokument (dok_Id, dok_Typ, dok_Podtyp, dok_MagId, dok_NrPelny, dok_PlatnikId, dok_OdbiorcaId, dok_DataWyst, dok_DataMag, dok_KatId, " +
                "dok_Waluta, dok_WalutaKurs, dok_WartNetto, dok_WartVAT, dok_WartBrutto, dok_CenyPoziom, dok_MechanizmPodzielonejPlatnosci) VALUES " +
                "(81, 2, 1, 1, 'FS 2/2024', 511, 511, '2024-03-05 00:00:00', '2024-03-04 00:00:00', 3, 'EUR', 4, 400, 92, 492, 2, 0)");
            // 492 PLN / rate 4 = 123.
            Assert.Equal(123m, new QuadanixDokumentNaglowek(81, m_Conn).WartoscBrutto);
            // Missing header and line ids throw instead of giving empty objects.
            Assert.ThrowsAny<Exception>(() => new QuadanixDokumentNaglowek(89, m_Conn));
            Assert.ThrowsAny<Exception>(() => new QuadanixDokumentPozycja(899, m_Conn));
            QuadanixDokumentPozycja poz = new QuadanixDokumentPozycja(800, m_Conn);
            Assert.Equal("DOK1", poz.SymbolTowaru);
            Assert.Equal("Towar", poz.RodzajTowaru);
            Assert.Equal(4m, poz.Ilosc);
            // Line net value 90 / quantity 4 = 22.5, below the list price of 25.
            Assert.Equal(22.5m, poz.CenaNettoPoRabacie);
            // VAT id 1 gives the symbol "23".
            Assert.Equal("23", poz.SymbolVat);
            Assert.Equal(110.7m, poz.WartoscBrutto);
        }

        [Fact]
        public void StanIWartoscTowaruNaDzien()
        {
            Towar(631, "STAN");
            // Dwie dostawy (5 szt. po 10 i 3 szt. po 20) i wydanie 2 szt. z pierwszej.
            Sql_("INSERT INTO dok_MagRuch (mr_Id, mr_SeriaId, mr_PozId, mr_DoId, mr_TowId, mr_MagId, mr_Data, mr_Ilosc) VALUES " +
                "(1, 1, 901, NULL, 631, 1, '2024-01-10 00:00:00', 5), (2, 2, 902, NULL, 631, 1, '2024-02-01 00:00:00', 3), (3, 1, 903, 1, 631, NULL, '2024-02-15 00:00:00', 2)");
            Sql_("INSERT INTO dok_MagWart (mw_Id, mw_SeriaId, mw_PozId, mw_Data, mw_Cena) VALUES (1, 1, 901, '2024-01-10 00:00:00', 10), (2, 2, 902, '2024-02-01 00:00:00', 20)");
            // On 31 Jan only the first receipt of 5 counts.
            Assert.Equal(5m, Sql.StanTowaruNaDzienWMagazynie(631, "(1)", new DateTime(2024, 1, 31), m_Conn));
            // "(-1)" on 20 Feb is expected to count 5 + 3 − 2 = 6.
            Assert.Equal(6m, Sql.StanTowaruNaDzienWMagazynie(631, "(-1)", new DateTime(2024, 2, 20), m_Conn));
            // Warehouse 2 has no movements, so 0.
            Assert.Equal(0m, Sql.StanTowaruNaDzienWMagazynie(631, "(2)", new DateTime(2024, 2, 20), m_Conn));
            // 3 left from the first receipt at 10 plus 3 at 20: 30 + 60 = 90.
            Assert.Equal(90m, Sql.WartoscTowaruNaDzienWMagazynie(631, "(1)", new DateTime(2024, 2, 20), m_Conn));
            Assert.Equal(new DateTime(2024, 1, 10), Sql.PierwszyPrzychodTowaruDoMagazynow(631, "(1)", m_Conn));
            // With no receipt, the far-off date 2950-01-01 is returned.
            Assert.Equal(new DateTime(2950, 1, 1), Sql.PierwszyPrzychodTowaruDoMagazynow(631, "(2)", m_Conn));
            // Przychód wpisany później, ale z wcześniejszą datą, jest pierwszym.
            Sql_("INSERT INTO dok_MagRuch (mr_Id, mr_SeriaId, mr_PozId, mr_DoId, mr_TowId, mr_MagId, mr_Data, mr_Ilosc) VALUES (4, 4, 904, NULL, 631, 1, '2023-12-01 00:00:00', 1)");
            Assert.Equal(new DateTime(2023, 12, 1), Sql.PierwszyPrzychodTowaruDoMagazynow(631, "(1)", m_Conn));
        }

        [Fact]
        public void FlagiPolaWlasneIdentyfikatoryUzytkownicy()
        {
            Sql_("INSERT INTO pd_Uzytkownik (uz_Id, uz_Nazwisko, uz_Imie, uz_Identyfikator) VALUES (4, 'Nowak', 'Jan', 'JN')");
            // The operator name is surname then first name.
            Assert.Equal(4, Sql.IdPersoneluFromOperator(m_Conn, "Nowak Jan"));
            Assert.Equal(4, Sql.IdPersoneluFromIdentyfikator(m_Conn, "JN"));
            // An unknown identifier gives −1.
            Assert.Equal(-1, Sql.IdPersoneluFromIdentyfikator(m_Conn, "XX"));

            Sql.UstawFlageNaDokumencie(80, 2, 8, 4, m_Conn, "pierwszy");
            // Same document and flag group: flag 3 replaces flag 2 in the one row, and with true
            // the new comment is added after the old one on a new line.
            Sql.UstawFlageNaDokumencie(80, 3, 8, 4, m_Conn, "drugi", true);
            DataTable flagi = Sql.TableFromQuery("SELECT flw_IdFlagi, flw_Komentarz FROM fl_Wartosc WHERE flw_IdObiektu = 80 AND flw_IdGrupyFlag = 8", m_Conn);
            Assert.Equal(1, flagi.Rows.Count);
            Assert.Equal(3, flagi.Rows[0][0]);
            Assert.Equal("pierwszy\r\ndrugi", flagi.Rows[0][1]);

            Sql.CreateIdentyfikator("sl_CrmRegion", m_Conn);
            int nId = Sql.GetIdentyfikator("sl_CrmRegion", m_Conn);
            // After GetIdentyfikator gives nId, the logging variant is expected to give the next
            // number, nId + 1.
            Assert.Equal(nId + 1, Sql.GetIdentyfikatorExLog("sl_CrmRegion", m_Conn, Path.Combine(m_Sr.Katalog, "id.txt")));

            // The field named Kolor maps to the column pwd_Tekst01 for object type −14.
            Sql_("INSERT INTO pw_Pole (pwp_Id, pwp_TypObiektu, pwp_Pole, pwp_Nazwa, pwp_Typ) VALUES (1, -14, 'pwd_Tekst01', 'Kolor', 1)");
            // The Ex variant takes the field name, the other one takes the column name. The value
            // is SQL literal text, hence the quotes.
            Assert.True(Sql.SetExtendedFieldValueEx(-14, "Kolor", 641, "'zielony'", m_Conn));
            Assert.True(Sql.SetExtendedFieldValue(-14, "pwd_Kwota01", 641, "12.5", m_Conn));
            // An unknown field name returns false.
            Assert.False(Sql.SetExtendedFieldValueEx(-14, "Brak", 641, "'x'", m_Conn));
            DataTable pola = Sql.TableFromQuery("SELECT pwd_Tekst01, pwd_Kwota01 FROM pw_Dane WHERE pwd_TypObiektu = -14 AND pwd_IdObiektu = 641", m_Conn);
            // Both writes land in one data row for object 641.
            Assert.Equal(1, pola.Rows.Count);
            Assert.Equal("zielony", pola.Rows[0][0]);
            Assert.Equal(12.5m, pola.Rows[0][1]);
        }

        [Fact]
        public void PlikiWBazie()
        {
            string strPlik = Path.Combine(m_Sr.Katalog, "plik.bin");
            byte[] dane = new byte[5000];
            // Seed 1 makes the 5000 bytes the same on every run.
            new Random(1).NextBytes(dane);
            File.WriteAllBytes(strPlik, dane);
            Assert.True(Sql.DodajPlikDoBazy(strPlik, 1, "zd_Id", "zd_Zdjecie", "tw_ZdjecieTw", m_Conn));
            string strOdczyt = m_Sr.Katalog + "\\odczyt\\plik.bin";
            Assert.True(Sql.ZapiszPlikZBazy(strOdczyt, "zd_Id", "zd_Zdjecie", "tw_ZdjecieTw", 1, m_Conn));
            Assert.Equal(dane, File.ReadAllBytes(Path.Combine(m_Sr.Katalog, "odczyt", "plik.bin")));

            File.WriteAllBytes(strPlik, new byte[] { 1, 2, 3 });
            // Both update methods are expected to replace the stored bytes, first with 1,2,3 and
            // then with 4,5.
            Assert.True(Sql.ZaktualizujPlikWBazie(strPlik, 1, "zd_Id", "zd_Zdjecie", "tw_ZdjecieTw", m_Conn));
            Assert.Equal(new byte[] { 1, 2, 3 }, Sql.GetValueFromQuery("SELECT zd_Zdjecie FROM tw_ZdjecieTw WHERE zd_Id = 1", m_Conn));
            File.WriteAllBytes(strPlik, new byte[] { 4, 5 });
            Assert.True(Sql.AktualizujPlikWBazie(strPlik, 1, "zd_Id", "zd_Zdjecie", "tw_ZdjecieTw", m_Conn));
            Assert.Equal(new byte[] { 4, 5 }, Sql.GetValueFromQuery("SELECT zd_Zdjecie FROM tw_ZdjecieTw WHERE zd_Id = 1", m_Conn));

            // The Ex variant writes 7 into zd_IdTowar and uses zd_Id 2 as the row key.
            Assert.True(Sql.DodajPlikDoBazyEx(strPlik, 7, "zd_IdTowar", "zd_Zdjecie", "tw_ZdjecieTw", m_Conn, 2, "zd_Id"));
            Assert.Equal(7, Sql.GetValueFromQuery("SELECT zd_IdTowar FROM tw_ZdjecieTw WHERE zd_Id = 2", m_Conn));

            // The name with an apostrophe must be stored as is, and the extension "bin" is taken
            // from the file name without its dot.
            Sql.ZapiszPlikDoBibliotekiDokumentow(strPlik, 80, 2, "Umowa O'Neil", m_Conn);
            DataTable bib = Sql.TableFromQuery("SELECT bib_Nazwa, bib_Rozszerzenie, bip_Zawartosc FROM bib_Dokument JOIN bib_ZawartoscPliku ON bip_IdDokumentu = bib_Id", m_Conn);
            Assert.Equal("Umowa O'Neil", bib.Rows[0]["bib_Nazwa"]);
            Assert.Equal("bin", bib.Rows[0]["bib_Rozszerzenie"]);
            Assert.Equal(new byte[] { 4, 5 }, bib.Rows[0]["bip_Zawartosc"]);
        }

        [Fact]
        public void PlikRozdzielanyDoTabeli()
        {
            string strPlik = Path.Combine(m_Sr.Katalog, "dane.csv");
            // The file is written in code page 1250. The quoted field contains the separator, and
            // prices use a decimal comma.
            File.WriteAllText(strPlik, "Symbol;Nazwa;Cena\r\nA1;\"Młotek; duży\";12,50\r\nB2;Gwóźdź;0,10\r\n", System.Text.Encoding.GetEncoding(1250));
            // With a header, column names get their index and an underscore as a prefix, and the
            // quoted field keeps its semicolon.
            DataTable dt = Sql.TableFromFile(strPlik, 5, true, ";", false);
            Assert.Equal(new[] { "0_Symbol", "1_Nazwa", "2_Cena" }, new[] { dt.Columns[0].ColumnName, dt.Columns[1].ColumnName, dt.Columns[2].ColumnName });
            Assert.Equal(2, dt.Rows.Count);
            Assert.Equal("Młotek; duży", dt.Rows[0][1]);
            Assert.Equal("Gwóźdź", dt.Rows[1][1]);
            // Without a header, the header line becomes data, so there are 3 rows.
            DataTable bezNaglowka = Sql.TableFromFileEx(strPlik, 5, false, ";", false, System.Text.Encoding.GetEncoding(1250));
            Assert.Equal(3, bezNaglowka.Rows.Count);
            Assert.Equal("Symbol", bezNaglowka.Rows[0][0]);
            // Here the quoted field is expected to be split at the semicolon, leaving "\"Młotek"
            // in the second column.
            DataTable utf = Sql.TableFromFileEx2(strPlik, 6, true, ";", false, System.Text.Encoding.GetEncoding(1250), false);
            Assert.Equal("\"Młotek", utf.Rows[0][1]);
            // Type 2 with a header gives the ACE 12.0 provider with HDR=YES, and type 1 gives Jet
            // 4.0.
            Assert.Equal("Provider=Microsoft.ACE.OLEDB.12.0;Data Source=c:\\a.xlsx;Extended Properties=\"Excel 12.0 Xml;HDR=YES;IMEX=1\";",
                Utlis.GetExcelConnectionString("c:\\a.xlsx", 2, true));
            Assert.Contains("Microsoft.Jet.OLEDB.4.0", Utlis.GetExcelConnectionString("a.xls", 1, false));
        }

        [Fact]
        public void EksportDoHtml()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Nazwa", typeof(string));
            dt.Columns.Add("Kwota", typeof(decimal));
            dt.Rows.Add("Młotek", 12.5m);
            string strHtml = Sql.DataTableToHtml(dt);
            // Header cells get a grey background.
            Assert.Contains("<TH BGCOLOR='#c0c0c0'>Kwota</TH>", strHtml);
            Assert.Contains(">Młotek</TD>", strHtml);
            Assert.Contains("12", Sql.DataTableToHtmlEx(dt));
            dt.Columns.Add("Data", typeof(DateTime));
            dt.Rows[0]["Data"] = new DateTime(2024, 5, 6);
            dt.Rows.Add("Obcęgi", 3m);
            string strHtmlEx = Sql.DataTableToHtmlEx(dt);
            // Dates are written as yyyy-MM-dd, the second row's empty date gives an empty cell,
            // and no #ALIGN# placeholder is left.
            Assert.Contains("<TD align='left'>2024-05-06</TD>", strHtmlEx);
            Assert.Contains("<TD align='left'></TD>", strHtmlEx);
            Assert.DoesNotContain("#ALIGN#", strHtmlEx);
            using (System.Windows.Forms.DataGridView grid = new System.Windows.Forms.DataGridView())
            using (System.Windows.Forms.Form okno = new System.Windows.Forms.Form())
            {
                okno.Controls.Add(grid);
                grid.AllowUserToAddRows = false;
                grid.DataSource = dt;
                // The grid sits in a shown form so that data binding fills its rows before export.
                okno.Show();
                string strGrid = Sql.DataGridViewToHtmlEx(grid);
                Assert.Contains("Młotek", strGrid);
                Assert.Contains("Kwota", strGrid);
                // Wiersz nowego rekordu ma puste komórki.
                grid.AllowUserToAddRows = true;
                // The new-record row does not stop the export.
                Assert.Contains("Młotek", Sql.DataGridViewToHtmlEx(grid));
                okno.Close();
            }
        }
    }
}
