using System;
using System.Collections;

namespace Telvotia.EppImport
{
    /// <summary>
    /// One document block: [NAGLOWEK], the header line, an empty line, [ZAWARTOSC], the numbered
    /// position lines and a closing empty line.
    /// </summary>
    public class EppDokument
    {
        public string m_strTypDok = "";
        public string m_strWaluta = "PLN";
        /// <summary>
        /// Amounts and the rate are inserted as text, so they must already use a dot as the decimal
        /// separator, as the defaults do.
        /// </summary>
        public string m_strKursWaluty = "1.0000";

        public string m_strNrDok = "";
        public string m_strNrPelnyOryg = "";
        /// <summary>
        /// Dates are expected as yyyyMMdd. ZapiszDokument appends "000000" to make a 14-digit date
        /// and time at midnight.
        /// </summary>
        public string m_strDataWystawienia = "";
        public string m_strDataOtrzymania = "";
        public string m_strTerminPlatnosci = "";
        public string m_strSymbolKh = "";
        public string m_strMiejscowosc = "";
        public string m_strNazwaPelnaKh = "";

        public string m_strWartNetto = "0.0000";
        public string m_strWartVat = "0.0000";
        public string m_strWartBrutto = "0.0000";

        //1 - numer pozycji
        private int m_nLicznikPozycji;

        private string g_strNaglowek = "[NAGLOWEK]";
        private string g_strZawartosc = "[ZAWARTOSC]";
        private string g_strEmptyLine = "";
        // http://sprzedaz.optima-sa.pl/download/eppimporter_formatyplikow.pdf
        // https://rozrachunki.radixpro.pl/content/instrukcja-importu-dokumentów-faktur-wydruków-do-systemu-eppwin/4227/#28-Format-importu-Kontrahenci-Format-88KONTRAHENCI


        //  Format importu dokumentów                                    (90DOKUMENT)
        //2.7.1    Format pliku dla DW, DH, SW                         (90.dw, 90.dh, 90.sw)
        //NAGLOWEK (1 wiersz)                                                         form.
        // 0 D - nag.0
        // 1 D - nag.1
        // 2 N - NUMER
        // 3 N - ZAREZERWOWANY (zawsze '')
        // 4 T - NR_PELNY_ORYG
        // 5 N - ID_ORYG
        // 6 T - NR_DOK
        // 7 - NIE UZYWANE
        // 8 D - DATA_WYST
        // 9 - NIE UZYWANE
        // 10 - NIE UZYWANE
        // 11 T - SYMBOL_KH
        // 12 T - NAZWA_KH
        // 13 T - NAZWA_PELNA_KH
        // 14 - NIE UZYWANE
        // 15 - NIE UZYWANE
        // 16 - NIE UZYWANE
        // 17 - NIE UZYWANE
        // 18 - NIE UZYWANE
        // 19 - NIE UZYWANE
        // 20 T - MIEJSCOWOSC
        // 21 D - DATA_WYST
        // 22 D - DATA_SPRZ
        // 23 D - DATA_OTRZ
        // 24 N - ID_TYP_SPRZ
        // 25 N - ID_ADRES_SPRZ
        // 26 - NIE UZYWANE
        // 27 C - KURS_WALUTY
        // 28 C - WART_NETTO
        // 29 C - WART_VAT
        // 30 C - WART_BRUTTO
        // 31 - NIE UZYWANE
        // 32 C - WART_WALUTA
        // 33 - NIE UZYWANE
        // 34 - NIE UZYWANE
        // 35 D - TERMIN_PLATNOSCI
        // 36 N - ADRES_NIEZNANY
        // 37 N - KOM_PRZYCISK
        // 38 - NIE UZYWANE
        // 39 - NIE UZYWANE
        // 40 T - OPEARATOR
        // 41 - NIE UZYWANE
        // 42 - NIE UZYWANE
        // 43 - NIE UZYWANE
        // 44 C - WART_WALUTA_NETTO
        // 45 C - WART_WALUTA_VAT
        // 46 T - KOD_WALUTY
        // 47 C - KURS_B_WALUTY
        // 48 - ID_SPLATA_TERM
        // 49 - ZAREZERWOWANY (zawsze '')
        // 50 - NIE UZYWANE
        // 51 - NIE UZYWANE
        // 52 - NIE UZYWANE
        // 53 N - CZY_IMPORT_SYMBOL
        // 54 - NIE UZYWANE
        private string g_strNaglowekVal =
            "\"#TYP#\",1,0,1,\"#NR_ORYG#\",,\"#NR_DOK#\",," +
            "20011230000000,,," + 
            "\"#SYMBOL_KH#\",\"#NAZWA_KH#\",\"#NAZWA_PELNA_KH#\",\"\",\"\",\"\",\"\"," + 
            "\"Sprzedaż\",\"Faktura sprzedaży\",\"#MIEJSCOWOSC#\",#DATA_WYST#," + 
            "#DATA_WYST#,#DATA_OTRZ#,1,1,,0.0000," + 
            "#WART_NETTO#,#WART_VAT#,#WART_BRUTTO#," + 
            ",0.0000,\"Gotówka\",#TERMIN_PLATNOSCI#," +
            "0.0000,0.0000,0,0,0,," +
            "\";Administrator\","+ // nazwa tego co zrobil edycje
            ",," + 
            "0.0000,0.0000," +
            "\"#WALUTA#\"," + //"PLN", "EUR"
            "#KURS#," +
            ",,,,,,0";

        // https://rozrachunki.radixpro.pl/content/instrukcja-importu-dokumentów-faktur-wydruków-do-systemu-eppwin/4227/#28-Format-importu-Kontrahenci-Format-88KONTRAHENCI

// NAGLOWEK (1 wiersz)
// 0 N - zawsze '0'
// 1 N - NR_DOK
// 2 N - ID_MAG
// 3 T - KOD_MAG
// 4 T - SYMBOL_TOWARU
// 5 T - NAZWA_TOWARU
// 6 C - ILOSC_MAG
// 7 - NIE UZYWANE
// 8 C - WART_W_MAG
// 9 - NIE UZYWANE
// 10 - NIE UZYWANE
// 11 - NIE UZYWANE
// 12 - NIE UZYWANE
// 13 C - CENA_MAG_NETTO
// 14 C - CENA_MAG_BRUTTO
// 15 N - ID_VAT_SPRZ
// 16 - NIE UZYWANE
// 17 C - STAWKA_VAT_SPRZ
// 18 T - KOD_SYMBOL_DOD
// 19 T - WARTOSC_SYMBOL_DOD
// 20 N - ZAKUP_SPRZEDAZ
// 21 - NIE UZYWANE
// 22 C - STAWKA_VAT_ZAK
// 23 - NIE UZYWANE
// 24 N - TYP_POZ
// 25 N - INDEKS_POZ
// 26 N - DOMYSLNY_MAGAZYN
// 27 N - USLUGA
// 28 T - KWT
// 29 C - CENA_NETTO_WAL
// 30 C - CENA_BRUTTO_WAL
// 31 C - ILOSC_TOWARU
// 32 T - INNA_JM
// 33 N - TYP_INNEJ_JM
// 34 C - W_INNEJ_NA_MAG
// 35 - NIE UZYWANE
// 36 - NIE UZYWANE
// 37 - NIE UZYWANE
// 38 T - KOD_PODATKU
// 39 T - NR_PARTII
// 40 D - DATA_WAZNOSCI
// 41 N - ZAREZERWOWANY (zawsze '0')
// 42 N - CZY_IMPORT_IILOSC
// 43 N - CZY_IMPORT_CENNYCH
// 44 N - CZY_IMPORT_WARTOSCI
// 45 N - ZAREZERWOWANY (zawsze '0')
// 46 C - NETTO_WAL_ZALEZ_INE
// 47 C - CENA_BRUTTO_WAL_ZALEZ_INE


        private Hashtable m_PozycjeDok;

        public EppDokument()
        {
            m_PozycjeDok = new Hashtable();
        }

        /// <summary>
        /// Using the running number as the key keeps insertion order, which a Hashtable alone does
        /// not. ZapiszDokument walks the keys 1..counter.
        /// </summary>
        public void AddPozycje(PozycjaDokumentuEpp poz)
        {
            m_nLicznikPozycji++;
            m_PozycjeDok.Add(m_nLicznikPozycji, poz);
        }

        public string ZapiszDokument()
        {
            string strDok = "";

            strDok = strDok + g_strNaglowek + "\r\n";
            string strLinijka = g_strNaglowekVal;
            // Replace changes every occurrence, so the issue date also fills the sale-date field.
            strLinijka = strLinijka.Replace("#DATA_WYST#", m_strDataWystawienia + "000000");
            // An empty receipt date or payment term falls back to the issue date.
            if (m_strDataOtrzymania != "")
            {
                strLinijka = strLinijka.Replace("#DATA_OTRZ#", m_strDataOtrzymania + "000000");
            }
            else
            {
                strLinijka = strLinijka.Replace("#DATA_OTRZ#", m_strDataWystawienia + "000000");
            }
            if (m_strTerminPlatnosci != "")
            {
                strLinijka = strLinijka.Replace("#TERMIN_PLATNOSCI#", m_strTerminPlatnosci + "000000");
            }
            else
            {
                strLinijka = strLinijka.Replace("#TERMIN_PLATNOSCI#", m_strDataWystawienia + "000000");
            }
            // These values go in without doubling quotes; only the customer fields below are
            // escaped.
            strLinijka = strLinijka.Replace("#NR_ORYG#", m_strNrPelnyOryg);
            strLinijka = strLinijka.Replace("#WALUTA#", m_strWaluta);
            strLinijka = strLinijka.Replace("#TYP#", m_strTypDok);
            strLinijka = strLinijka.Replace("#NR_DOK#", m_strNrDok);

            strLinijka = strLinijka.Replace("#WART_NETTO#", m_strWartNetto);
            strLinijka = strLinijka.Replace("#WART_VAT#", m_strWartVat);
            strLinijka = strLinijka.Replace("#WART_BRUTTO#", m_strWartBrutto);


            // A quote inside a quoted field is written twice, e.g. Firma "A" becomes Firma ""A"".
            strLinijka = strLinijka.Replace("#SYMBOL_KH#", m_strSymbolKh.Replace("\"", "\"\""));
            // The 50-character cut is made before escaping, so a name with quotes can come out
            // longer. For example, 50 characters containing two quotes give 52.
            if (m_strNazwaPelnaKh.Length > 50)
            {
                strLinijka = strLinijka.Replace("#NAZWA_KH#", m_strNazwaPelnaKh.Substring(0, 50).Replace("\"", "\"\""));
            }
            else
            {
                strLinijka = strLinijka.Replace("#NAZWA_KH#", m_strNazwaPelnaKh.Replace("\"", "\"\""));
            }

            strLinijka = strLinijka.Replace("#NAZWA_PELNA_KH#", m_strNazwaPelnaKh.Replace("\"", "\"\""));
            strLinijka = strLinijka.Replace("#MIEJSCOWOSC#", m_strMiejscowosc.Replace("\"", "\"\""));
            strLinijka = strLinijka.Replace("#KURS#", m_strKursWaluty);

            strDok = strDok + strLinijka + "\r\n";
            strDok = strDok + g_strEmptyLine + "\r\n";
            strDok = strDok + g_strZawartosc + "\r\n";

            for (int i = 1; i <= m_nLicznikPozycji; i++)
            {
                if (m_PozycjeDok.ContainsKey(i))
                {
                    PozycjaDokumentuEpp pp = (PozycjaDokumentuEpp)(m_PozycjeDok[i]);
                    // Each position line starts with its number and a comma, e.g. "3," followed by
                    // the position's own fields.
                    string strLinijkaPozycji = i.ToString() + "," + pp.Linijka();
                    strDok = strDok + strLinijkaPozycji + "\r\n";
                }
            }
            // The trailing empty line separates this block from the next one, because the exporter
            // writes blocks back to back with Write.
            strDok = strDok + g_strEmptyLine + "\r\n";

            return strDok;

        }
    }
}
