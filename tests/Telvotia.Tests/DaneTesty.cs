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
        private SqlConnection m_Conn;

        public DaneTesty(Srodowisko sr)
        {
            m_Sr = sr;
            m_Conn = sr.Polaczenie();
        }

        private void Sql_(string strSql)
        {
            new SqlCommand(strSql, m_Conn).ExecuteNonQuery();
        }

        /// <summary>Goods nId with prices 1..3 (net nId, 2*nId, 3*nId) and the given flags.</summary>
        private void Towar(int nId, string strSymbol, bool bZablokowany = false)
        {
            Sql_("INSERT INTO tw__Towar (tw_Id, tw_Symbol, tw_Nazwa, tw_Rodzaj, tw_Zablokowany, tw_IdVatSp, tw_IdVatZak, tw_DostSymbol, tw_PodstKodKresk, tw_JednMiary) VALUES (" +
                nId + ", '" + strSymbol + "', 'Towar " + strSymbol + "', 1, " + (bZablokowany ? 1 : 0) + ", 1, 1, 'D" + strSymbol + "', '590" + nId + "', 'szt.')");
            Sql_("INSERT INTO tw_Cena (tc_Id, tc_IdTowar, tc_CenaNetto0, tc_CenaNetto1, tc_CenaNetto2, tc_CenaNetto3, tc_CenaBrutto1) VALUES (" +
                nId + ", " + nId + ", 1, " + nId + ", " + 2 * nId + ", " + 3 * nId + ", " + (nId * 1.23m).ToString(System.Globalization.CultureInfo.InvariantCulture) + ")");
        }

        private void Kontrahent(int nId, string strSymbol, string strNIP)
        {
            Sql_("INSERT INTO kh__Kontrahent (kh_Id, kh_Symbol, kh_Zablokowany, kh_AdresDostawy, kh_Osoba, kh_IdGrupa, kh_Email, kh_Regon) VALUES (" + nId + ", '" + strSymbol + "', 0, 1, 0, 1, 'kh" + nId + "@test.pl', '111')");
            Sql_("INSERT INTO adr__Ewid (adr_Id, adr_IdObiektu, adr_TypAdresu, adr_Nazwa, adr_NazwaPelna, adr_NIP, adr_Adres, adr_Kod, adr_Miejscowosc, adr_IdPanstwo) VALUES (" +
                (nId * 10) + ", " + nId + ", 1, 'Kh " + strSymbol + "', 'Kontrahent " + strSymbol + "', '" + strNIP + "', 'Polna 1', '00-001', 'Warszawa', 1)");
            Sql_("INSERT INTO adr__Ewid (adr_Id, adr_IdObiektu, adr_TypAdresu, adr_Nazwa, adr_Adres, adr_Kod, adr_Miejscowosc, adr_IdPanstwo) VALUES (" +
                (nId * 10 + 1) + ", " + nId + ", 11, 'Magazyn " + strSymbol + "', 'Leśna 2', '00-002', 'Radom', 1)");
        }

        [Fact]
        public void PomocnicySql()
        {
            Assert.True(Sql.ExecuteCommand("INSERT INTO sl_Rabat (rt_Id, rt_Nazwa) VALUES (1, 'Stały'), (2, 'Sezon')", m_Conn));
            Assert.Equal(2, Sql.ExecuteCommandNumberRows("UPDATE sl_Rabat SET rt_Nazwa = rt_Nazwa + ' %' WHERE rt_Id IN (1, 2)", m_Conn));
            int nWiersze = 0;
            Assert.True(Sql.ExecuteCommandNoTimeoutRA("DELETE FROM sl_Rabat WHERE rt_Id = 2", m_Conn, ref nWiersze));
            Assert.Equal(1, nWiersze);
            int nLiczba = 0;
            Assert.Equal("Stały %", Sql.GetValueFromQueryEx("SELECT rt_Nazwa FROM sl_Rabat", m_Conn, ref nLiczba));
            Assert.Equal(1, nLiczba);
            Assert.Null(Sql.GetValueFromQuery("SELECT rt_Nazwa FROM sl_Rabat WHERE rt_Id = 99", m_Conn));
            Assert.True(Sql.JestWpisWBazie("rt_Id", "sl_Rabat", "1", m_Conn));
            Assert.False(Sql.JestWpisWBazie("rt_Id", "sl_Rabat", "2", m_Conn));
            Assert.Equal(1, Sql.DataTableFromQueryNoLock("SELECT * FROM sl_Rabat", m_Conn).Rows.Count);

            Assert.False(Sql.ExecuteCommand("INSERT INTO nie_ma (x) VALUES (1)", m_Conn));
            Assert.Null(Sql.TableFromQuery("SELECT * FROM nie_ma", m_Conn));
            Assert.Throws<SqlException>(() => Sql.TableFromQueryThrow("SELECT * FROM nie_ma", m_Conn));
            Assert.Equal(1, Sql.TableFromQuery("SELECT TOP 1 rt_Id FROM sl_Rabat", m_Conn).Rows.Count);

            Assert.True(Sql.AddObjectToDB("vw_Rabaty", "CREATE VIEW vw_Rabaty AS SELECT rt_Id FROM sl_Rabat", m_Conn));
            Assert.False(Sql.AddObjectToDB("vw_Rabaty", "CREATE VIEW vw_Rabaty AS SELECT rt_Id FROM sl_Rabat", m_Conn));
            Sql.UpdateObjectInDB("vw_Rabaty", "CREATE VIEW vw_Rabaty AS SELECT rt_Nazwa FROM sl_Rabat", m_Conn);
            Assert.Equal("Stały %", Sql.GetValueFromQuery("SELECT * FROM vw_Rabaty", m_Conn));
            Sql.DeleteObjectInDB("vw_Rabaty", "DROP VIEW vw_Rabaty", m_Conn);
            Assert.False(Sql.ExistsInDB("vw_Rabaty", m_Conn));

            SqlConnection zamkniete = m_Sr.Polaczenie();
            zamkniete.Close();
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
            Assert.Equal(501, Sql.IdKontrahentaFromSymbol("alfa", m_Conn));
            Assert.Equal(501, Sql.IdKontrahentaFromNIP("5210001122", m_Conn));
            Assert.Equal(502, Sql.IdKontrahentaFromNIP_Kraj("9520003344", m_Conn, "Polska"));
            Assert.Null(Sql.IdKontrahentaFromNIP_SymbolUE("9520003344", m_Conn, "DE"));
            Sql.UstawCecheKontrahentowi(501, 7, m_Conn);
            Sql.UstawCecheKontrahentowi(501, 7, m_Conn);
            Assert.Equal(1, Sql.GetValueFromQuery("SELECT COUNT(*) FROM kh_CechaKh WHERE ck_IdKhnt = 501 AND ck_IdCecha = 7", m_Conn));
            Sql.UsunCecheKontrahentowi(501, 7, m_Conn);
            Assert.Equal(0, Sql.GetValueFromQuery("SELECT COUNT(*) FROM kh_CechaKh WHERE ck_IdKhnt = 501", m_Conn));
        }

        [Fact]
        public void DaneTowaruICeny()
        {
            Towar(601, "KLUCZ");
            Towar(602, "STARY", true);
            Sql_("INSERT INTO tw_KodKreskowy (kk_Id, kk_IdTowar, kk_Kod) VALUES (1, 601, '123456')");
            QuadanixDaneTowaru tw = new QuadanixDaneTowaru(601, m_Conn, true);
            Assert.Equal("Towar KLUCZ", tw.Nazwa);
            Assert.Equal(1202m, tw.Cena(2));
            Assert.Equal(739.23m, tw.CenaB(1));
            Assert.Equal(23m, tw.VatSprzedazyStawka);
            Assert.Equal("szt.", tw.JM);
            Assert.Equal(601, Sql.IdTowaruFromSymbol("KLUCZ", m_Conn));
            Assert.Equal(602, Sql.IdTowaruFromSymbol("STARY", m_Conn));
            Assert.Null(Sql.IdAktywnegoTowaruFromSymbol("STARY", m_Conn));
            Assert.Equal(601, Sql.IdTowaruFromDostSymbol("DKLUCZ", m_Conn));
            Assert.Equal(601, Sql.IdAktywnegoTowaruFromKK("123456", m_Conn));
            Assert.Equal(601, Sql.IdTowaruFromKK("590601", m_Conn));
            Assert.Equal(1803m, Sql.PobierzCene(601, 3, m_Conn));
            Assert.Equal(1202m, Sql.PobierzCene(601, -2, m_Conn));
            Assert.Equal(0m, Sql.OstatniaCenaZakupu(601, m_Conn));
            Sql_("INSERT INTO dok__Dokument (dok_Id, dok_Typ, dok_DataWyst) VALUES (70, 1, '2024-01-10 00:00:00'), (71, 1, '2024-02-10 00:00:00')");
            Sql_("INSERT INTO dok_Pozycja (ob_Id, ob_DokHanId, ob_TowId, ob_CenaNetto, ob_Ilosc, ob_IloscMag) VALUES (700, 70, 601, 10, 1, 1), (701, 71, 601, 12.5, 2, 2)");
            Assert.Equal(12.5m, Sql.OstatniaCenaZakupu(601, m_Conn));
            Sql.PrzypiszCecheDoTowaru(3, 601, m_Conn);
            Assert.Equal(1, Sql.GetValueFromQuery("SELECT COUNT(*) FROM tw_CechaTw WHERE cht_IdTowar = 601 AND cht_IdCecha = 3", m_Conn));
            Sql.UsunCecheTowarowi(601, 3, m_Conn);
            Assert.Equal(0, Sql.GetValueFromQuery("SELECT COUNT(*) FROM tw_CechaTw WHERE cht_IdTowar = 601", m_Conn));
        }
    }
}
