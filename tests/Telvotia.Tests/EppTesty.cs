/*
 * Exercises the EPP export classes end to end. Each test builds goods, documents or postings,
 * either in memory or from semicolon-separated rows mapped through a column schema stored in the
 * test database. It then writes an EPP file into the environment's folder, reads it back and
 * checks single lines or line fragments. Sekcja finds a section by its quoted title line and
 * returns its content rows, so checks do not depend on where a section sits in the file. The
 * posting test first inserts a contractor that the first posted row must be matched to by NIP.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text;
using Telvotia.EppImport;
using Telvotia.Import;
using Xunit;

namespace Telvotia.Tests
{
    /// <summary>
    /// The Baza collection makes xUnit run these tests one at a time, not in parallel with other
    /// classes of the same collection, and hand the shared Srodowisko to the constructor.
    /// </summary>
    [Collection("Baza")]
    public class EppTesty
    {
        private Srodowisko m_Sr;
        private SqlConnection m_Conn;

        public EppTesty(Srodowisko sr)
        {
            m_Sr = sr;
            // xUnit builds a new instance for every test method, so each test takes its own
            // connection from the shared environment.
            m_Conn = sr.Polaczenie();
        }

        private string[] Plik(string strNazwa)
        {
            // Reads a file the exporter wrote into the environment folder, decoding it with code
            // page 1250 so Polish letters such as in Sprzedaż compare equal.
            return File.ReadAllLines(Path.Combine(m_Sr.Katalog, strNazwa), Encoding.GetEncoding(1250));
        }

        // Wiersze sekcji: linie po [ZAWARTOSC] sekcji o danej nazwie, do pustej linii
        private static string[] Sekcja(string[] linie, string strNazwa)
        {
            // Section titles are whole quoted lines, so callers pass e.g. "\"TOWARY\"". The
            // content begins after the first [ZAWARTOSC] line that follows that title.
            int i = Array.IndexOf(linie, strNazwa);
            Assert.True(i >= 0, "brak sekcji " + strNazwa);
            i = Array.IndexOf(linie, "[ZAWARTOSC]", i) + 1;
            // Stopping at [NAGLOWEK] as well as at a blank line keeps the next section's header
            // out of the result when no blank line comes first.
            return linie.Skip(i).TakeWhile(l => l != "" && l != "[NAGLOWEK]").ToArray();
        }

        [Fact]
        public void TowaryZPlikuDoDokumentuPW()
        {
            // Stores column schema 21 through the connection. The rows below give their fields in
            // this order, and WczytajSchemat(21) reads the schema back for every item.
            m_Sr.Schemat(m_Conn, 21, "EAN CODE", "Nazwa towaru", "ITEM CODE", "COLOR", "SIZE", "ITEM DESCRIPTION", "Pole Własne 1", "Pole Własne 2",
                "Pole Własne 3", "Pole Własne 4", "Pole Własne 5", "Cena netto zakupu", "Cena detaliczna brutto sprzedaży", "Cecha dodatkowa");
            // The first row has a quoted name containing the separator and uses comma decimals.
            // The second row uses a dot decimal for the purchase price and leaves the own fields
            // and the extra feature empty.
            string[] wiersze =
            {
                "5900001;\"Koszula; lniana\";K12;RED;M;Koszule;a;b;c;d;e;40,00;123,00;Lato",
                "5900002;Spodnie;S7;BLUE;L;Spodnie;;;;;;50.00;246,00;",
            };
            EppImporter importer = new EppImporter();
            for (int i = 0; i < wiersze.Length; i++)
            {
                // Each row gets its own EppTowar bound to the connection and to the importer. The
                // row number passed in is 1-based.
                EppTowar towar = new EppTowar();
                towar.SetConnection(m_Conn);
                towar.WczytajSchemat(21);
                towar.SetParent(importer);
                Assert.Equal(ObiektImportowanyEpp.STATUS_ZAPISU_OK, towar.WstawWartosciWgSchematu(wiersze[i], i + 1));
                if (i == 1)
                    towar.m_nTyp = "2";
                // One position per item, with quantity i + 2 (2 and 3) at net price 100.
                importer.AddPozycje(new PozycjaDokumentuEpp { m_strSymbol = towar.m_strSymbol, m_cyIlosc = i + 2, m_cyCenaNetto = 100m });
            }
            importer.ZapiszPlik(Path.Combine(m_Sr.Katalog, "towary.epp"));

            string[] linie = Plik("towary.epp");
            Assert.Equal("[INFO]", linie[0]);
            Assert.StartsWith("\"PW\",", linie[Array.IndexOf(linie, "[NAGLOWEK]") + 1]);
            // Position rows: skip to the PW header line, skip it and the two lines after it, then
            // take lines up to the first blank one.
            string[] pozycje = linie.SkipWhile(l => !l.StartsWith("\"PW\"")).Skip(3).TakeWhile(l => l != "").ToArray();
            // Cuts each position after the first closing quote, so only the leading fields through
            // the symbol are compared.
            Assert.Equal(new[] { "1,1,\"5900001\",", "2,1,\"5900002\"," }, pozycje.Select(p => p.Substring(0, p.IndexOf("\",") + 2)).ToArray());
            // Second position traced: quantity 3 × net 100.0000 = 300.0000, 23% of 300 = 69.0000,
            // and gross 369.0000. Unit gross 123.0000 is 100 × 1.23. Amounts are written with a
            // dot and four decimals.
            Assert.Contains(",3.0000,3.0000,0.0000,100.0000,123.0000,23.0000,300.0000,69.0000,369.0000,", pozycje[1]);
            // Sorted so the checks go by symbol rather than by write order.
            string[] towary = Sekcja(linie, "\"TOWARY\"").OrderBy(t => t).ToArray();
            // The symbol and the unquoted numeric field come from the EAN. The name is upper-cased
            // and followed by ITEM CODE, COLOR and SIZE joined with underscores, and it keeps the
            // semicolon from the quoted field.
            Assert.StartsWith("1,\"5900001\",\"\",5900001,\"KOSZULA; LNIANA K12_RED_M\",", towary[0]);
            Assert.StartsWith("2,\"5900002\",", towary[1]);
            // The first item's detaliczna entry must match as one exact fragment, including every
            // price figure.
            Assert.Contains("\"5900001\",\"detaliczna\",100.0000,123.0000,150.0000,60.0000,60.0000", Sekcja(linie, "\"CENNIK\""));
            // ITEM DESCRIPTION ends up as the item's goods group.
            Assert.Contains("\"5900002\",\"Spodnie\",", Sekcja(linie, "\"GRUPYTOWAROW\""));
            // The expected features come from the extra feature column, from COLOR with a C
            // prefix, and from SIZE.
            string[] cechy = Sekcja(linie, "\"CECHYTOWAROW\"");
            Assert.Contains("\"5900001\",\"Lato\"", cechy);
            Assert.Contains("\"5900001\",\"CRED\"", cechy);
            Assert.Contains("\"5900002\",\"L\"", cechy);
        }

        [Fact]
        public void KilkaDokumentowZKontrahentamiWJednymPliku()
        {
            EppMultiDokImporter importer = new EppMultiDokImporter();
            // Two FS documents, each with its own contractor. Quotes inside the names check that
            // embedded quotes are doubled in the file.
            for (int i = 1; i <= 2; i++)
            {
                EppDokument dok = new EppDokument();
                dok.m_strTypDok = "FS";
                dok.m_strNrDok = "FS " + i + "/2024";
                dok.m_strSymbolKh = "KH" + i;
                dok.m_strNazwaPelnaKh = "Klient \"" + i + "\"";
                dok.m_strMiejscowosc = "Opole";
                // The date is given as yyyyMMdd; the file holds it with a zero time, e.g.
                // 20240502000000.
                dok.m_strDataWystawienia = "2024050" + i;
                dok.AddPozycje(new PozycjaDokumentuEpp { m_strSymbol = "T" + i, m_cyIlosc = 1, m_cyCenaNetto = 10m * i });
                importer.AddDokument(dok);
                // The contractor is registered under the document's contractor symbol, with its
                // short name left empty.
                importer.AddKontrahenta(dok.m_strSymbolKh, new EppKontrahent { m_strSymbol = "KH" + i, m_strNazwa = "", m_strNazwaPelna = "Klient " + i,
                    m_strMiejscowosc = "Opole", m_strKod = "45-001", m_strNIP = "754-000-00-0" + i, m_strUlica = "Ozimska \"" + i + "\"" });
            }
            importer.ZapiszPlik(Path.Combine(m_Sr.Katalog, "dokumenty.epp"));

            string[] linie = Plik("dokumenty.epp");
            // Sorting puts FS 1/2024 first regardless of write order.
            string[] naglowki = linie.Where(l => l.StartsWith("\"FS\",")).OrderBy(l => l).ToArray();
            Assert.Equal(2, naglowki.Length);
            Assert.Contains("\"FS 1/2024\"", naglowki[0]);
            // The full name Klient "2" must appear with each inner quote doubled.
            Assert.Contains("\"KH2\",\"Klient \"\"2\"\"\"", naglowki[1]);
            Assert.Contains(",20240502000000,", naglowki[1]);
            // One position line per document, each numbered 1.
            Assert.Equal(2, linie.Count(l => l.StartsWith("1,1,\"T")));
            string[] kontrahenci = Sekcja(linie, "\"KONTRAHENCI\"");
            string strKh1 = kontrahenci.Single(k => k.StartsWith("0,\"KH1\","));
            // The empty short name is expected to come out as the full name, and the street's
            // quotes are doubled like the names.
            Assert.StartsWith("0,\"KH1\",\"Klient 1\",\"Klient 1\",\"Opole\",\"45-001\",\"Ozimska \"\"1\"\"\",\"754-000-00-01\",", strKh1);
            Assert.EndsWith(",\"Polska\",\"PL\",0", strKh1);
            Assert.Contains("\"GRUPYKONTRAHENTOW\"", linie);
            Assert.Contains("\"CECHYKONTRAHENTOW\"", linie);
            // Goods group and feature sections appear once for the whole file, not once per
            // document.
            Assert.Equal(1, linie.Count(l => l == "\"GRUPYTOWAROW\""));
            Assert.Equal(1, linie.Count(l => l == "\"CECHYTOWAROW\""));
        }

        // Zapis dekretów sprzedaży do magazynu MAG według schematu kolumn nSchemat
        private DekretImportowany Dekret(int nSchemat)
        {
            // Creates a new posting object per call, loaded with the given schema and the fixed
            // warehouse, category, document type, contractor kind and VAT settings shared by both
            // parts of the posting test.
            DekretImportowany dekret = new DekretImportowany();
            dekret.SetConnection(m_Conn);
            dekret.WczytajSchemat(nSchemat);
            dekret.m_strMagazyn = "MAG";
            dekret.m_strKategoria = "Sprzedaż";
            dekret.m_strTypDok = "FS";
            dekret.m_strRodzajKh = "Odbiorca";
            dekret.m_strTypTransakcjiVAT = "0";
            dekret.m_strPustySymbolStawkiVAT = "23";
            return dekret;
        }

        [Fact]
        public void DekretacjaWierszyDoPliku()
        {
            // Existing contractor STALY with an address row holding NIP 899-000-11-22. The first
            // posted row gives that NIP with a PL prefix and must resolve to symbol STALY.
            new SqlCommand("INSERT INTO kh__Kontrahent (kh_Id, kh_Symbol, kh_Zablokowany) VALUES (521, 'STALY', 0)", m_Conn).ExecuteNonQuery();
            new SqlCommand("INSERT INTO adr__Ewid (adr_Id, adr_IdObiektu, adr_TypAdresu, adr_Nazwa, adr_NIP) VALUES (5210, 521, 1, 'Stały', '899-000-11-22')", m_Conn).ExecuteNonQuery();
            m_Sr.Schemat(m_Conn, 22, "Nr dokumentu", "NIP kontrahenta", "Nazwa kontrahenta - pełna", "Adres kontrahenta", "Kod pocztowy kontrahenta",
                "Miasto kontrahenta", "Wartość netto", "Wartość VAT", "Wartość brutto", "Data wystawienia", "Data sprzedaży", "vat_23");
            DekretImportowany dekret = Dekret(22);
            // With contractor saving on, both the matched contractor and the new one land in the
            // KONTRAHENCI section.
            dekret.m_bZapisujKontrahentow = true;
            // InitDokument opens the output before any row is added, and ZapiszDokument writes it
            // after the last row. The file is read only after that.
            dekret.InitDokument(Path.Combine(m_Sr.Katalog, "dekret.epp"));
            // Each accepted row returns 1. The ISO dates in the row come out as 20240510000000 and
            // 20240509000000.
            Assert.Equal(1, dekret.WstawWartosciWgSchematu("F/1/24;PL 899-000-11-22;Stały klient;Polna 1;45-100;Opole;100,00;23,00;123,00;2024-05-10;2024-05-09;100,00", 1));
            // The quoted name contains the separator and must stay whole. No seeded contractor has
            // this NIP.
            Assert.Equal(1, dekret.WstawWartosciWgSchematu("F/2/24;555-000-11-22;\"Nowy; klient\";Leśna 2;45-200;Nysa;200,00;46,00;246,00;2024-05-11;2024-05-11;200,00", 2));
            dekret.ZapiszDokument();

            string[] linie = Plik("dekret.epp");
            Assert.Equal("[INFO]", linie[0]);
            // The second line carries the warehouse set in Dekret.
            Assert.Contains("\"MAG\"", linie[1]);
            string[] dokumenty = linie.Where(l => l.StartsWith("\"FS\",")).ToArray();
            Assert.Equal(2, dokumenty.Length);
            Assert.Contains(",\"F/1/24\",", dokumenty[0]);
            Assert.Contains(",\"STALY\",", dokumenty[0]);
            Assert.Contains(",\"555-000-11-22\",\"Nowy; klient\",", dokumenty[1]);
            Assert.Contains("\"Sprzedaż\"", dokumenty[0]);
            Assert.Contains(",20240510000000,20240509000000,", dokumenty[0]);
            // Both documents carry a 23 rate line, so at least two such lines are expected.
            Assert.True(linie.Count(l => l.StartsWith("\"23\",23.0000,")) >= 2);
            string[] kontrahenci = Sekcja(linie, "\"KONTRAHENCI\"");
            Assert.Equal(2, kontrahenci.Length);
            Assert.Contains(kontrahenci, k => k.Contains("\"STALY\""));
            Assert.Contains(kontrahenci, k => k.Contains("\"Nysa\""));

            // Autonumer z datami dostaw, waluta bez kursu, centrum rozliczeniowe, kontrahent z kilkuwierszową nazwą.
            m_Sr.Schemat(m_Conn, 23, "Nr dokumentu", "Kontrahent (NIP,Nazwa,Adres,Kod,Miejscowość)", "Wartość netto", "Wartość VAT", "Wartość brutto",
                "Data wystawienia", "Waluta", "Centrum rozliczeniowe", "StawkaVAT", "NettoW1Stawce");
            DekretImportowany auto = Dekret(23);
            auto.m_bAutoNumer = true;
            auto.m_strMaskaAutonumeru = "A {NR}/{ROK}";
            auto.m_bDatyZakonczeniaDostawy = true;
            auto.m_dtDataZakonczeniaDostawy = new DateTime(2024, 5, 31);
            auto.InitDokument(Path.Combine(m_Sr.Katalog, "auto.epp"));
            // The contractor cell holds NIP, two name lines, street, and postcode with city,
            // separated by line feeds. The two name lines are expected joined with a space.
            Assert.Equal(1, auto.WstawWartosciWgSchematu("F/3/24;111-222-33-44\nFirma\nDruga linia\nUlica 1\n45-100 Opole;100,00;23,00;123,00;2024-05-10;EUR;KARTA1;23;100,00", 1));
            // Nieczytelna stawka VAT nie jest księgowana jako 0%.
            auto.WstawWartosciWgSchematu("F/4/24;111-222-33-44\nFirma\nUlica 1\n45-100 Opole;50,00;0,00;50,00;2024-05-10;PLN;;xyz;50,00", 2);
            auto.ZapiszDokument();
            linie = Plik("auto.epp");
            // The unreadable rate xyz in the second row must not produce a line starting with
            // "zw".
            Assert.DoesNotContain(linie, l => l.StartsWith("\"zw\","));
            string strDok = linie.First(l => l.StartsWith("\"FS\","));
            // Mask A {NR}/{ROK} yields A 1/2024 for the first document.
            Assert.Contains("\"A 1/2024\"", strDok);
            Assert.Contains("\"Firma Druga linia\"", strDok);
            Assert.Contains("\"KARTA1\"", strDok);
            // EUR with no rate given is expected with 1.0000 in the document line.
            Assert.Contains(",1.0000,", strDok);
            // The delivery end date set above appears on a line after the number prefixed with FS.
            Assert.Contains("\"FS A 1/2024\",20240531000000", linie);
        }
    }
}
