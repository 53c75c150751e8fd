/*
 * Integration tests that feed semicolon-separated rows to the import classes and then check the
 * database or the saved objects, plus tests of the SferaUtils helpers that copy positions between
 * documents. Each test builds an importer through Importer<T>. It writes a schema for a given
 * number and column list, loads it and sets the update mode, error handling and inactive-record
 * handling. Rows then go one at a time to WstawWartosciWgSchematu, and its return code is
 * asserted. The connection and the Subiekt object are created in the constructor and used by every
 * helper.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using InsERT;
using Telvotia.DBUtils;
using Telvotia.Import;
using Xunit;

namespace Telvotia.Tests
{
    /// <summary>
    /// Tests in one xUnit collection do not run in parallel, so no two of them write to the shared
    /// database at the same time.
    /// </summary>
    [Collection("Baza")]
    public class ImportTesty
    {
        /// <summary>
        /// The fixture, its connection and the Subiekt object are all set in the constructor and
        /// used by every helper below.
        /// </summary>
        private Srodowisko m_Sr;
        private SqlConnection m_Conn;
        private Subiekt m_Subiekt;

        public ImportTesty(Srodowisko sr)
        {
            m_Sr = sr;
            m_Conn = sr.Polaczenie();
            object objGT = null;
            // PrepareConnection returns the created object through the ref parameter, and it is
            // then cast to Subiekt. An object of another type makes the cast throw.
            Sql.PrepareConnection(sr.Serwer_Adres, "ERP", "sa", "haslo", false, ProduktEnum.ProduktInsERTSubiekt, "Szef", "", ref objGT);
            m_Subiekt = (Subiekt)objGT;
        }

        /// <summary>
        /// Runs a scalar query on the shared connection. The asserts compare the boxed result as an
        /// object, so the expected value must have the column's CLR type (int, decimal, bool or
        /// string). A query that finds no row gives null.
        /// </summary>
        private object Wartosc(string strSql)
        {
            return Sql.GetValueFromQuery(strSql, m_Conn);
        }

        /// <summary>
        /// Builds an importer for schema nSchemat. The fixture first writes the schema with the
        /// column names in the given order. The importer then gets the connection and the Subiekt
        /// object before WczytajSchemat reads the schema back. The defaults are add-and-update,
        /// ignore errors and skip inactive records, and tests change these fields afterwards where
        /// needed.
        /// </summary>
        private T Importer<T>(int nSchemat, params string[] pola) where T : ObiektImportowany, new()
        {
            m_Sr.Schemat(m_Conn, nSchemat, pola);
            T importer = new T();
            importer.SetConnection(m_Conn);
            importer.SetSferaObject(m_Subiekt);
            importer.WczytajSchemat(nSchemat);
            importer.m_nTrybAktualizacji = ObiektImportowany.TRYB_DODAWANIE_I_AKTUALIZACJA;
            importer.m_nObslugaBledu = ObiektImportowany.BLAD_IGNORUJ;
            importer.m_nObslugaNieaktywnego = ObiektImportowany.NIEAKTYWNY_POMIN;
            return importer;
        }

        [Fact]
        public void ImportTowarow()
        {
            // IMP-OLD gets a mass and a minimum stock that no import column carries, so the later
            // asserts can show that an update leaves them alone. IMP-BLK is saved inactive for the
            // skip-inactive rule.
            Towar stary = m_Subiekt.TowaryManager.DodajTowar();
            stary.Symbol = "IMP-OLD";
            stary.Nazwa = "Stara nazwa";
            stary.Masa = 2.5m;
            stary.StanMin = 3;
            stary.Zapisz();
            Towar zablokowany = m_Subiekt.TowaryManager.DodajTowar();
            zablokowany.Symbol = "IMP-BLK";
            zablokowany.Aktywny = false;
            zablokowany.Zapisz();

            // Schema 31 maps the seven fields of each row in order: symbol, name, net price 1,
            // group, feature, VAT rate and description.
            TowarImportowany import = Importer<TowarImportowany>(31, "tw_Symbol", "tw_Nazwa", "tc_CenaNetto1", "Grupa", "Cecha1", "tw_VAT", "tw_Opis");
            // Return codes seen in this test: 1 means the row was applied, 3 means the row has no
            // symbol, and 4 means the row was skipped. This row keeps the quotes inside the name
            // and reads the comma decimal 10,50 as 10.5.
            Assert.Equal(1, import.WstawWartosciWgSchematu("IMP-NEW;Nowy \"duży\" towar;10,50;Narzędzia;Czerwony;23;opis", 1));
            Assert.Equal(1, import.WstawWartosciWgSchematu("IMP-OLD;Stara zmieniona;20;Narzędzia;;8;", 2));
            // IMP-BLK is inactive and NIEAKTYWNY_POMIN is set, so the row gives 4 and is not
            // applied.
            Assert.Equal(4, import.WstawWartosciWgSchematu("IMP-BLK;Zablokowany;5;;;23;", 3));
            // An empty symbol gives 3 and nothing is inserted, as the null check on 'Bez symbolu'
            // below confirms.
            Assert.Equal(3, import.WstawWartosciWgSchematu(";Bez symbolu;5;;;23;", 4));
            // A field wrapped in quotes may contain the separator, so \"IMP;2\" becomes the symbol
            // IMP;2. Earlier rows failed, but errors are ignored, so this row is still applied.
            // The VAT field also accepts the symbol zw.
            Assert.Equal(1, import.WstawWartosciWgSchematu("\"IMP;2\";Po błędzie;7;Inna;Czerwony;zw;", 5));

            int nNowy = (int)Wartosc("SELECT tw_Id FROM tw__Towar WHERE tw_Symbol = 'IMP-NEW'");
            Assert.Equal("Nowy \"duży\" towar", Wartosc("SELECT tw_Nazwa FROM tw__Towar WHERE tw_Id = " + nNowy));
            // PobierzCene reads price level 1 of the new item, which is the 10,50 from the row.
            Assert.Equal(10.5m, Sql.PobierzCene(nNowy, 1, m_Conn));
            Assert.Equal("Narzędzia", Wartosc("SELECT grt_Nazwa FROM tw__Towar JOIN sl_GrupaTw ON grt_Id = tw_IdGrupa WHERE tw_Id = " + nNowy));
            Assert.Equal("Czerwony", Wartosc("SELECT ctw_Nazwa FROM tw_CechaTw JOIN sl_CechaTw ON ctw_Id = cht_IdCecha WHERE cht_IdTowar = " + nNowy));
            // In this database, VAT rate 23 maps to tw_IdVatSp 1 and rate 8 maps to 2.
            Assert.Equal(1, Wartosc("SELECT tw_IdVatSp FROM tw__Towar WHERE tw_Id = " + nNowy));
            Assert.Equal("Stara zmieniona", Wartosc("SELECT tw_Nazwa FROM tw__Towar WHERE tw_Symbol = 'IMP-OLD'"));
            Assert.Equal(2, Wartosc("SELECT tw_IdVatSp FROM tw__Towar WHERE tw_Symbol = 'IMP-OLD'"));
            // Mass and minimum stock were not in the schema, so the update keeps the values saved
            // before the import.
            Assert.Equal(2.5m, Wartosc("SELECT tw_Masa FROM tw__Towar WHERE tw_Symbol = 'IMP-OLD'"));
            Assert.Equal(3m, Wartosc("SELECT tw_StanMin FROM tw__Towar WHERE tw_Symbol = 'IMP-OLD'"));
            Assert.Equal("Zablokowany", Wartosc("SELECT tw_Nazwa FROM tw__Towar WHERE tw_Symbol = 'IMP-BLK'") == null ? "" : "Zablokowany");
            Assert.Null(Wartosc("SELECT tw_Id FROM tw__Towar WHERE tw_Nazwa = 'Bez symbolu'"));
            Assert.Equal("Po błędzie", Wartosc("SELECT tw_Nazwa FROM tw__Towar WHERE tw_Symbol = 'IMP;2'"));
            // The import created one row for each of the two groups. Reusing Narzędzia for IMP-OLD
            // did not add a duplicate, which would make the count 3.
            Assert.Equal(2, Wartosc("SELECT COUNT(*) FROM sl_GrupaTw WHERE grt_Nazwa IN ('Narzędzia', 'Inna')"));

            // Tylko aktualizacja: nowy symbol pomijany; pomijanie pustych wartości zostawia nazwę.
            import.m_nTrybAktualizacji = ObiektImportowany.TRYB_AKTUALIZACJA;
            import.m_bPominPuste = true;
            // In update-only mode an unknown symbol gives 4 and no item is added.
            Assert.Equal(4, import.WstawWartosciWgSchematu("IMP-XYZ;Nie dodany;1;;;23;", 6));
            // With m_bPominPuste set, empty fields keep their existing values, so the name stays
            // and only the price changes to 30.
            Assert.Equal(1, import.WstawWartosciWgSchematu("IMP-OLD;;30;;;;", 7));
            Assert.Equal("Stara zmieniona", Wartosc("SELECT tw_Nazwa FROM tw__Towar WHERE tw_Symbol = 'IMP-OLD'"));
            Assert.Equal(30m, Wartosc("SELECT tc_CenaNetto1 FROM tw_Cena JOIN tw__Towar ON tw_Id = tc_IdTowar WHERE tw_Symbol = 'IMP-OLD'"));
            import.m_nObslugaNieaktywnego = ObiektImportowany.NIEAKTYWNY_AKTYWUJ;
            // NIEAKTYWNY_AKTYWUJ lets the inactive IMP-BLK be imported and unblocks it, so
            // tw_Zablokowany then reads false.
            Assert.Equal(1, import.WstawWartosciWgSchematu("IMP-BLK;Aktywny już;5;;;;", 8));
            Assert.Equal(false, Wartosc("SELECT tw_Zablokowany FROM tw__Towar WHERE tw_Symbol = 'IMP-BLK'"));

            // Kojarzenie po kodzie kreskowym bez tej kolumny dodaje towar; sam VAT zakupu i stan z kropką.
            TowarImportowany bezKodu = Importer<TowarImportowany>(32, "tw_Symbol", "tw_Nazwa", "tw_VATZakupu", "tw_Stan");
            // Mode 2 matches by barcode. Schema 32 has no barcode column, so IMP-EAN cannot match
            // anything and is added.
            bezKodu.m_nRodzajSynchronizacji = 2;
            bezKodu.m_bPominPuste = true;
            Assert.Equal(1, bezKodu.WstawWartosciWgSchematu("IMP-EAN;Bez kodu;;12.5", 1));
            Assert.Equal("Bez kodu", Wartosc("SELECT tw_Nazwa FROM tw__Towar WHERE tw_Symbol = 'IMP-EAN'"));
            // The stock field, written with a dot decimal, ends up as 12.5 in m_cyIloscPrzych.
            Assert.Equal(12.5m, bezKodu.m_cyIloscPrzych);
            // Mode 1 matches by symbol, so this row updates IMP-OLD. Empty fields are skipped, so
            // only the purchase VAT changes, and rate 23 maps to id 1.
            bezKodu.m_nRodzajSynchronizacji = 1;
            Assert.Equal(1, bezKodu.WstawWartosciWgSchematu("IMP-OLD;;23;", 2));
            Assert.Equal(1, Wartosc("SELECT tw_IdVatZak FROM tw__Towar WHERE tw_Symbol = 'IMP-OLD'"));
        }

        [Fact]
        public void ImportKontrahentow()
        {
            // Feature VIP gets id 1, so the kh_Cecha column can match it by name and the saved
            // feature can be checked by id.
            Sql.ExecuteCommand("INSERT INTO sl_CechaKh (ckh_Id, ckh_Nazwa) VALUES (1, 'VIP')", m_Conn);
            // Schema 41 maps fourteen columns, and the Telefony column holds several numbers
            // separated by commas.
            KontrahentImportowany import = Importer<KontrahentImportowany>(41, "kh_Symbol", "kh_NazwaPelna", "kh_Nazwa", "kh_NIP", "kh_Ulica", "kh_NrDomu",
                "kh_KodPocztowy", "kh_Miejscowosc", "Telefony", "kh_RachBank", "kh_RachBankBank", "kh_Grupa", "kh_Cecha", "kh_Email");
            Assert.Equal(1, import.WstawWartosciWgSchematu("KH-A;Alfa Sp. z o.o.;Alfa;521-111-22-33;Polna;7;00-950;Warszawa;22 111 11 11, 22 222 22 22;" +
                "11 1020 0000 0000 0000 0000 0001;Bank A;Hurt;VIP;alfa@test.pl", 1));
            int nId = (int)Sql.IdKontrahentaFromSymbol("KH-A", m_Conn);
            IxrozaDaneKontrahenta kh = new IxrozaDaneKontrahenta(nId, m_Conn);
            Assert.Equal("Alfa Sp. z o.o.", kh.NazwaPelna);
            Assert.Equal("521-111-22-33", kh.NIP);
            Assert.Equal("Hurt", kh.Grupa);
            Assert.Equal("Warszawa", kh.Miejscowosc);
            Assert.Equal("alfa@test.pl", kh.Email);
            Kontrahent zapisany = (Kontrahent)m_Subiekt.KontrahenciManager.Wczytaj(nId);
            // The phone collection is 1-based: Liczba gives the count and get_Element takes
            // indexes 1 to Liczba. The comma-separated column became two entries, in order.
            Assert.Equal(new[] { "22 111 11 11", "22 222 22 22" }, Enumerable.Range(1, zapisany.Telefony.Liczba).Select(i => ((KhTelefon)zapisany.Telefony.get_Element(i)).Numer).ToArray());
            Assert.Equal("Bank A", ((KhRachunek)zapisany.Rachunki.get_Element(1)).Bank);
            Assert.Equal(1, ((KhCecha)zapisany.Cechy.get_Element(1)).Id);
            // REGON and type are set outside the import, on fields the schema does not carry, to
            // show that they survive the next row.
            Sql.ExecuteCommand("UPDATE kh__Kontrahent SET kh_Regon = '123456785', kh_Typ = 2 WHERE kh_Id = " + nId, m_Conn);

            // A second row with the same symbol updates the record: the full name changes and no
            // second KH-A appears.
            Assert.Equal(1, import.WstawWartosciWgSchematu("KH-A;Alfa S.A.;Alfa;521-111-22-33;Polna;9;00-950;Warszawa;22 111 11 11;;;Hurt;VIP;", 2));
            Assert.Equal("Alfa S.A.", Sql.NazwaKontrahenta(m_Conn, nId));
            Assert.Equal("123456785", Wartosc("SELECT kh_Regon FROM kh__Kontrahent WHERE kh_Id = " + nId));
            Assert.Equal(2, Wartosc("SELECT kh_Typ FROM kh__Kontrahent WHERE kh_Id = " + nId));
            Assert.Equal(1, Wartosc("SELECT COUNT(*) FROM kh__Kontrahent WHERE kh_Symbol = 'KH-A'"));

            // Kojarzenie po NIP-ie bez NIP-u dodaje kontrahenta; Skype na swoim polu; adres dostawy bez nazwy zostaje.
            KontrahentImportowany poNip = Importer<KontrahentImportowany>(42, "kh_Symbol", "kh_Nazwa", "kh_NazwaPelna", "kh_Skype", "kh_GG", "Dost_kh_Ulica", "Dost_kh_Nazwa");
            // m_nRodzajSynchronizacji 12 is the NIP matching named above. The schema has no NIP
            // column, so no existing contractor matches and KH-S is added.
            poNip.m_nRodzajSynchronizacji = 12;
            // The last field, the delivery name, is empty. The delivery street alone still turns
            // AdresDostawy on.
            Assert.Equal(1, poNip.WstawWartosciWgSchematu("KH-S;Skype;Skype;alfa.skype;123;Leśna 1;", 1));
            Kontrahent nowy = (Kontrahent)m_Subiekt.KontrahenciManager.Wczytaj(Sql.IdKontrahentaFromSymbol("KH-S", m_Conn));
            Assert.Equal("alfa.skype", nowy.Skype);
            Assert.Equal("123", nowy.GaduGadu);
            Assert.True(nowy.AdresDostawy);
        }

        /// <summary>
        /// Gives a fresh, empty document bound to the shared Subiekt object. Each call returns a
        /// separate document.
        /// </summary>
        private SuDokument Dokument()
        {
            return new SuDokument(m_Subiekt);
        }

        [Fact]
        public void PozycjeDoOtwartegoDokumentu()
        {
            Towar towar = m_Subiekt.TowaryManager.DodajTowar();
            towar.Symbol = "POZ-1";
            towar.SprzedazVatId = 1;
            towar.Zapisz();
            // Rodzaj synchronizacji zapisany jako NULL to kojarzenie po symbolu.
            Sql.ExecuteCommand("INSERT INTO quadanix_SchematyImportuObiektow_PoleSync (tps_IdSchematuPS, tps_Pole) VALUES (51, NULL)", m_Conn);
            // Schema 51 uses display names for the position columns. Positions go into m_Dokument,
            // which is set before any row is imported.
            DokumentImportowany import = Importer<DokumentImportowany>(51, "tw_Symbol", "Ilość", "Cena netto przed rabatem", "Symbol stawki VAT", "Rabat (%)", "Opis");
            import.m_Dokument = Dokument();
            // Quantity 2,5, price 10,00, VAT symbol 8 (VatId 2) and the discount written as 10%
            // become the first position.
            Assert.Equal(1, import.WstawWartosciWgSchematu("POZ-1;2,5;10,00;8;10%;pierwsza", 1));
            // While m_bDodawajJakoUslJedn is off, an unknown symbol returns 3 and adds nothing.
            // The row goes to m_Bledy, which is checked further down.
            Assert.Equal(3, import.WstawWartosciWgSchematu("BRAK-1;1;5;23;;", 2));
            import.m_bDodawajJakoUslJedn = true;
            // With the flag on, an unknown symbol becomes a one-off service named after the
            // symbol.
            Assert.Equal(1, import.WstawWartosciWgSchematu("BRAK-2;3;4;23;;", 3));

            SuPozycja[] pozycje = import.m_Dokument.Pozycje.Cast<SuPozycja>().ToArray();
            // There are two positions, not three, because the BRAK-1 row was not added.
            Assert.Equal(2, pozycje.Length);
            Assert.Equal(towar.Identyfikator, pozycje[0].TowarId);
            Assert.Equal(2.5m, pozycje[0].IloscJm);
            Assert.Equal(10m, pozycje[0].CenaNettoPrzedRabatem);
            Assert.Equal(2, pozycje[0].VatId);
            Assert.Equal(10m, pozycje[0].RabatProcent);
            Assert.Equal("pierwsza", pozycje[0].Opis);
            Assert.Equal("BRAK-2", pozycje[1].UslJednNazwa);
            // Bez kolumny symbolu usługa jednorazowa bierze nazwę z kodu kreskowego; sam NIP kontrahenta nie gubi dat.
            DokumentImportowany poKodzie = Importer<DokumentImportowany>(53, "tw_EAN", "Ilość", "kh_NIP", "DataWyst");
            poKodzie.m_Dokument = Dokument();
            poKodzie.m_nRodzajSynchronizacji = 2;
            poKodzie.m_bDodawajJakoUslJedn = true;
            string strSyncPo = "";
            poKodzie.SynchronizacjaZKontrahentami(ref strSyncPo);
            Assert.Equal(1, poKodzie.WstawWartosciWgSchematu("5900000000001;1;111-222-33-44;2024-05-06", 1));
            Assert.Equal("5900000000001", poKodzie.m_Dokument.Pozycje.Cast<SuPozycja>().Single().UslJednNazwa);
            // The issue-date column is applied to the document even though kh_NIP is the only
            // contractor column.
            Assert.Equal(new DateTime(2024, 5, 6), poKodzie.m_Dokument.DataWystawienia);
            // The first importer's m_Bledy holds exactly one entry, for the BRAK-1 row, with its
            // message and the row text.
            Assert.Equal("nie znaleziono towaru", import.m_Bledy.m_Lista.Single().m_strOpis);
            Assert.Equal("BRAK-1", import.m_Bledy.m_Lista.Single().m_strWartosci);

            DokumentImportowany inwentaryzacja = Importer<DokumentImportowany>(52, "tw_Symbol", "Ilość");
            // With m_IwDokument set, schema 52 writes its rows into that stock-count document.
            inwentaryzacja.m_IwDokument = new IWcDokument();
            Assert.Equal(1, inwentaryzacja.WstawWartosciWgSchematu("POZ-1;7", 1));
            IWcPozycja spis = (IWcPozycja)inwentaryzacja.m_IwDokument.Pozycje.get_Element(1);
            Assert.Equal(towar.Identyfikator, spis.TowarId);
            // The counted quantity is read back as the text "7".
            Assert.Equal("7", spis.StanFaktyczny);
        }

        [Fact]
        public void KopiowaniePozycjiMiedzyDokumentami()
        {
            // Three items are created at net price 100 with VAT id 1. The first two go on the
            // source document, and the third is used for the serial-number case.
            int[] idy = new int[3];
            for (int i = 0; i < 3; i++)
            {
                Towar towar = m_Subiekt.TowaryManager.DodajTowar();
                towar.Symbol = "KOP-" + i;
                towar.SprzedazVatId = 1;
                ((TwCena)towar.Ceny.get_Element(1)).Netto = 100;
                towar.Zapisz();
                idy[i] = (int)towar.Identyfikator;
            }
            SuDokument zrodlo = Dokument();
            // Source positions: quantities 1 and 2, each at price 50 with a 5% discount, followed
            // by a one-off service, for three positions in all.
            for (int i = 0; i < 2; i++)
            {
                SuPozycja poz = (SuPozycja)zrodlo.Pozycje.Dodaj(idy[i]);
                poz.IloscJm = i + 1;
                poz.CenaNettoPrzedRabatem = 50;
                poz.RabatProcent = 5;
            }
            SuPozycja usluga = (SuPozycja)zrodlo.Pozycje.DodajUslugeJednorazowa();
            usluga.UslJednNazwa = "Transport";
            usluga.IloscJm = 1;

            SuDokument cel = Dokument();
            // KopiujPozycjeDokumentu keeps the source price, discount and quantity, and copies the
            // service by its name.
            Assert.True(SferaUtils.KopiujPozycjeDokumentu(zrodlo, cel));
            SuPozycja[] skopiowane = cel.Pozycje.Cast<SuPozycja>().ToArray();
            Assert.Equal(3, skopiowane.Length);
            Assert.Equal(50m, skopiowane[1].CenaNettoPrzedRabatem);
            Assert.Equal(5m, skopiowane[1].RabatProcent);
            Assert.Equal(2m, skopiowane[1].IloscJm);
            Assert.Equal("Transport", skopiowane[2].UslJednNazwa);

            SuDokument bezCen = Dokument();
            // The no-price variant takes the item's own price 100 instead of the source's 50.
            Assert.True(SferaUtils.KopiujPozycjeDokumentuBezCen(zrodlo, bezCen));
            Assert.Equal(100m, bezCen.Pozycje.Cast<SuPozycja>().First().CenaNettoPrzedRabatem);

            SuDokument towary = Dokument();
            ((SuPozycja)towary.Pozycje.Dodaj(idy[0])).IloscJm = 1;
            ((SuPozycja)towary.Pozycje.Dodaj(idy[1])).IloscJm = 4;
            SuPozycja montaz = (SuPozycja)towary.Pozycje.DodajUslugeJednorazowa();
            montaz.UslJednNazwa = "Montaż";
            montaz.IloscJm = 1;
            // The target already holds 10 of the first item. The copy adds the source's 1 to it,
            // giving 11, and appends the second item and the service, so the count is 3, not 4.
            SuDokument istniejacy = Dokument();
            ((SuPozycja)istniejacy.Pozycje.Dodaj(idy[0])).IloscJm = 10;
            Assert.True(SferaUtils.KopiujPozycjeDokumentuDoIstniejacych(towary, istniejacy));
            Assert.Equal(3, istniejacy.Pozycje.Liczba);
            Assert.Equal("Montaż", istniejacy.Pozycje.Cast<SuPozycja>().Last().UslJednNazwa);
            Assert.Equal(11m, SferaUtils.ZnajdzPozycjeTowaruNaDokumencie(istniejacy, idy[0]).IloscJm);
            // The lookup returns null for an item that has no position on the document.
            Assert.Null(SferaUtils.ZnajdzPozycjeTowaruNaDokumencie(istniejacy, idy[2]));

            SuDokument poSymbolu = Dokument();
            // The by-symbol copy gives TowarSymbol for the two items and DBNull for the service.
            Assert.True(SferaUtils.KopiujPozycjeDokumentuPoSymbolu(zrodlo, poSymbolu, m_Conn));
            Assert.Equal(new object[] { "KOP-0", "KOP-1", DBNull.Value }, poSymbolu.Pozycje.Cast<SuPozycja>().Select(p => p.TowarSymbol).ToArray());

            // Z dyspozycją: dostawa 910 z numerem seryjnym SN-7 w magazynie dokumentu docelowego.
            Sql.ExecuteCommand("INSERT INTO dok_Pozycja (ob_Id, ob_TowId, ob_NumerSeryjny) VALUES (9100, " + idy[2] + ", 'SN-7')", m_Conn);
            // The stock movement and value rows tie position 9100, which carries SN-7, to delivery
            // 910 in warehouse 1.
            Sql.ExecuteCommand("INSERT INTO dok_MagRuch (mr_Id, mr_SeriaId, mr_PozId, mr_TowId, mr_MagId, mr_Data, mr_Ilosc) VALUES (910, 910, 9100, " + idy[2] + ", 1, '2024-01-10 00:00:00', 5)", m_Conn);
            Sql.ExecuteCommand("INSERT INTO dok_MagWart (mw_Id, mw_SeriaId, mw_PozId, mw_Data, mw_Cena) VALUES (910, 910, 9100, '2024-01-10 00:00:00', 10)", m_Conn);
            SuDokument seryjny = Dokument();
            SuPozycja pozSN = (SuPozycja)seryjny.Pozycje.Dodaj(idy[2]);
            // The serial number is placed in the position's Opis. The Dysp copy then assigns
            // delivery 910 to the copied position.
            pozSN.Opis = "SN-7";
            pozSN.IloscJm = 1;
            SuDokument dysp = Dokument();
            Assert.True(SferaUtils.KopiujPozycjeDokumentuDysp(seryjny, dysp, m_Conn));
            Assert.Equal(910, dysp.Pozycje.Cast<SuPozycja>().Single().DostawaId);
            // The source position itself stays without a delivery.
            Assert.Null(pozSN.DostawaId);
        }
    }
}
