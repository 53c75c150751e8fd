/*
 * Turns the values of imported rows into an EPP text file in Windows-1250 by filling string
 * templates whose #NAME# placeholders are replaced one at a time. InitPola registers the fields a
 * schema may map. InitDokument opens the file and writes the info section. Zapisz is then called
 * once per row, and ZapiszDokument ends the file by writing the gathered contractors and the
 * closing sections and closing the writer. Every row value is read through ValueFromHashtable from
 * m_Wartosci. Contractors, delivery dates, split-payment flags and JPK VAT rows collect in
 * hashtables across rows, so the calls must come in that order.
 */
namespace Telvotia.Import  
{
    using System;
    using WAOperacje;
    using System.Data;
    using System.Collections;
    using System.Data.SqlClient;
    using System.IO;
    using System.Globalization;
    /// <summary>
    /// Holds one import session: the output writer, option flags the caller sets before
    /// InitDokument, and tables filled row by row. m_strMagazyn and m_strKategoria must be strings,
    /// possibly empty, before any writing starts. InitDokument and Zapisz call Replace on them, and
    /// a null makes those calls throw into their catch blocks.
    /// </summary>
    public class DekretImportowany : ObiektImportowany
    {
        
        private string _strInfo = "[INFO]";
        /// <summary>
        /// Info line template. InitDokument fills #MAG#, #DATA_OD#, #DATA_DO#, #WYSTAWIL# and
        /// #DATA_GODZ_KOMUNIKACJI#. Each date placeholder is followed by a literal 000000, so an
        /// eight-digit yyyyMMdd date becomes a fourteen-digit date-time field. When the
        /// delivery-date option is on, InitDokument swaps only the leading version text.
        /// </summary>
        private string _strInfoData = "\"1.05.1\",0,1250,\"Subiekt GT\",\"SGT\",\"SGT\",\"Konwerter CSV EPP\",\"Wrocław\",\"54-513\",\"Przykładowa 1A\",\"111-11-11-111\",\"#MAG#\",\"GLOWNY\",\"MAG_GLOWNY\",,1,#DATA_OD#000000,#DATA_DO#000000,\"#WYSTAWIL#\",#DATA_GODZ_KOMUNIKACJI#,\"Polska\",\"PL\",,0 ";

        private string _strInfoData7 = "\"1.07\",0,1250,\"Subiekt GT\",\"SGT\",\"SGT\",\"Konwerter CSV EPP\",\"Wrocław\",\"54-513\",\"Przykładowa 1A\",\"111-11-11-111\",\"#MAG#\",\"GLOWNY\",\"MAG_GLOWNY\",,1,#DATA_OD#000000,#DATA_DO#000000,\"#WYSTAWIL#\",#DATA_GODZ_KOMUNIKACJI#,\"Polska\",\"PL\",,0 ";

        /// <summary>
        /// Info template used instead of the default one whenever m_bWersja107 is set. It differs
        /// only in its leading version text. It wins even when the delivery-date option is also on,
        /// because InitDokument assigns it last.
        /// </summary>
        private string _strInfoData8 = "\"1.08\",0,1250,\"Subiekt GT\",\"SGT\",\"SGT\",\"Konwerter CSV EPP\",\"Wrocław\",\"54-513\",\"Przykładowa 1A\",\"111-11-11-111\",\"#MAG#\",\"GLOWNY\",\"MAG_GLOWNY\",,1,#DATA_OD#000000,#DATA_DO#000000,\"#WYSTAWIL#\",#DATA_GODZ_KOMUNIKACJI#,\"Polska\",\"PL\",,0 ";
       
        /// <summary>
        /// Section marker written before every document line and before the contractor list. The
        /// paired [ZAWARTOSC] marker opens each section's data rows.
        /// </summary>
        private string _strNaglowek = "[NAGLOWEK]";
        private string _strDane = "\"#TYP_DOK#\",#STATUS_DOKUMENTU#,#STATUS_FISKALNY#,#NR_DOK#,,,\"#PELNY_NR_DOK#\",,,,,,,,,,,,\"#KATEGORIA#\",\"#KATEGORIA_PODYTUL#\",\"#MIEJSCE_WYSTAWIENIA#\",#DATA_WYST#000000,#DATA_SPRZ#000000,,#LICZBA_POZYCJI#,#WG_CEN_NETTO#,\"#AKTYWNA_CENA#\",#WART_NETTO#,#WART_VAT#,#WART_BRUTTO#,#KOSZT#,,0.0000,,#PLAT_TERMIN#000000,#DOK_GOTOWKA#,#DOK_WARTOSCRAZEM#,0,0,1,#ZALICZKOWA#,\"#WYSTAWIL#\",,,0.0000,0.0000,\"PLN\",1.0000,,,,,0,0,0,\"#KARTA_NAZWA#\",#KARTA_KWOTA#,\"#KREDYT_NAZWA#\",#KREDYT_KWOTA#,,,0";
        private string _strDaneWZDoPA = "\"#TYP_DOK#\",#STATUS_DOKUMENTU#,#STATUS_FISKALNY#,#NR_DOK#,,,\"#PELNY_NR_DOK#\",,,,,\"UZYTKOWNIK GT WIRTUALNY\",\"UZYTKOWNIK GT WIRTUALNY\",\"UZYTKOWNIK GT WIRTUALNY\",\"UZYTKOWNIK GT WIRTUALNY\",,\"UZYTKOWNIK GT WIRTUALNY\",,\"#KATEGORIA#\",\"#KATEGORIA_PODYTUL#\",\"#MIEJSCE_WYSTAWIENIA#\",#DATA_WYST#000000,#DATA_SPRZ#000000,,#LICZBA_POZYCJI#,#WG_CEN_NETTO#,\"#AKTYWNA_CENA#\",#WART_NETTO#,#WART_VAT#,#WART_BRUTTO#,#KOSZT#,,0.0000,,#PLAT_TERMIN#000000,#DOK_GOTOWKA#,#DOK_WARTOSCRAZEM#,0,0,1,0,\"#WYSTAWIL#\",,,0.0000,0.0000,\"PLN\",1.0000,,,,,0,0,0,\"POS\",0.0000,,0.0000,,,0";
        private string _strZawartosc = "[ZAWARTOSC]";
        private string _strVatZawartosc = "\"#VAT_SYMBOL#\",#VAT_PROC#,#WART_NETTO#,#WART_VAT#,#WART_BRUTTO#,#WART_NETTO_CALK#,#WART_VAT_CALK#,#WART_BRUTTO_CALK#,#WART_NETTO_POP#,#WART_VAT_POP#,#WART_BRUTTO_POP#,#WART_NETTO_POP#,#WART_VAT_POP#,#WART_BRUTTO_POP#";
        /// <summary>
        /// VAT line template used by ZapiszStawkiVAT and ZapiszStawkiVATPre, with eighteen fields:
        /// the symbol, the rate, four groups of net, VAT and gross, then four margin fields.
        /// #WART_NETTO_POP#, #WART_VAT_POP# and #WART_BRUTTO_POP# each appear twice, and one
        /// string.Replace call fills both copies.
        /// </summary>
        private string _strVatZawartosc7 = "\"#VAT_SYMBOL#\",#VAT_PROC#,#WART_NETTO#,#WART_VAT#,#WART_BRUTTO#,#WART_NETTO_CALK#,#WART_VAT_CALK#,#WART_BRUTTO_CALK#,#WART_NETTO_POP#,#WART_VAT_POP#,#WART_BRUTTO_POP#,#WART_NETTO_POP#,#WART_VAT_POP#,#WART_BRUTTO_POP#,#WART_NET_MARZA#,#WART_VAT_MARZA#,#WART_BRUTTO_MARZA#,#WART_NABYCIA_MARZA#";
		/// <summary>
		/// One JPK VAT row per document, built by UtworzWierszJPKVAT. It has twenty-seven flag
		/// placeholders followed by the document type. Each becomes 0 or 1, or an integer for the
		/// type.
		/// </summary>
		private string _strJPKVAT = "#JPK_SW#,#JPK_EE#,#JPK_TP#,#JPK_TTWNT#,#JPK_TTD#,#JPK_MRT#,#JPK_MRUZ#,#JPK_I42#,#JPK_I63#,#JPK_BSPV#,#JPK_BSPV_DOST#,#JPK_BSPV_PROW#,#JPK_MPP#,#JPK_IMP#,#JPK_01#,#JPK_02#,#JPK_03#,#JPK_04#,#JPK_05#,#JPK_06#,#JPK_07#,#JPK_08#,#JPK_09#,#JPK_10#,#JPK_11#,#JPK_12#,#JPK_13#,#TYP_DOK_RO#";

        /// <summary>
        /// Fixed block that ZapiszKoncowkeWer107 writes between the delivery dates and the
        /// split-payment rows. It holds four empty header and contents sections, then the
        /// WYMAGALNOSCMPP header. Its final [ZAWARTOSC] belongs to that last section, so the rows
        /// written right after the block fall into it.
        /// </summary>
        private string _strDodatkowe107 = "[NAGLOWEK]\r\n\"NUMERYIDENTYFIKACYJNENABYWCOW\"\r\n\r\n[ZAWARTOSC]\r\n\r\n[NAGLOWEK]\r\n\"DOKUMENTYFISKALNEVAT\"\r\n\r\n[ZAWARTOSC]\r\n\r\n[NAGLOWEK]\r\n\"OPLATYDODATKOWE\"\r\n\r\n[ZAWARTOSC]\r\n\r\n[NAGLOWEK]\r\n\"OPLATYSPECJALNE\"\r\n\r\n[ZAWARTOSC]\r\n\r\n[NAGLOWEK]\r\n\"WYMAGALNOSCMPP\"\r\n\r\n[ZAWARTOSC]\r\n";

        /// <summary>
        /// Main document line template used by Zapisz. Placeholders are found by plain substring
        /// search, so none may be contained in another. #NR_DOK# stays apart from #NR_DOK_ORYG# and
        /// #NR_DOK_KORYGOWANEGO# only because each ends with '#'. Any placeholder left unreplaced
        /// stays in the output as its literal #NAME# text.
        /// </summary>
        private string _strZawartoscObrotowego = "\"#TYP_DOK#\",#STATUS_DOKUMENTU#,#STATUS_FISKALNY#,#NR_DOK#,\"#NR_DOK_ORYG#\",,\"#PELNY_NR_DOK#\",\"#NR_DOK_KORYGOWANEGO#\",#DATA_KORYGOWANEGO#000000,\"#NR_ZAMOWIENIA#\",,\"#SYMBOL_KH#\",\"#NAZWA_KH#\",\"#PELNA_NAZWA#\",\"#MIASTO_KH#\",\"#KOD_POCZT#\",\"#ADRES#\",\"#NIP#\",\"#KATEGORIA#\",\"#KATEGORIA_PODTYTUL#\",\"#MIEJSCE_WYSTAWIENIA#\",#DATA_WYST#000000,#DATA_SPRZ#000000,#DATA_OTRZYM#000000,#LICZBA_POZYCJI#,#WG_CEN_NETTO#,\"#AKTYWNA_CENA#\",#WART_NETTO#,#WART_VAT#,#WART_BRUTTO#,#KOSZT#,,0.0000,\"#FORMA_PLATNOSCI#\",#PLAT_TERMIN#000000,#DOK_GOTOWKA#,#DOK_WARTOSCRAZEM#,0,0,1,#ZALICZKOWA#,\"#WYSTAWIL#\",,,#WART_WYD_OPAK#,#WART_PRZYJ_OPAK#,\"#WALUTA#\",#KURS#,\"#UWAGI#\",,,,0,0,#RODZAJ_TRANSAKCJI_VAT#,\"#CENTRUM_KART#\",#ZAPLACONO_KARTA#,\"#KREDYT_NAZWA#\",#ZAPLACONO_KREDYT#,,,0";
        /// <summary>
        /// Variant Zapisz switches to for PA documents when contractors are not saved. The
        /// contractor fields are empty commas and the two returnable-packaging values are fixed
        /// zeros.
        /// </summary>
        private string _strZawartoscObrotowegoBezKh = "\"#TYP_DOK#\",#STATUS_DOKUMENTU#,#STATUS_FISKALNY#,#NR_DOK#,\"#NR_DOK_ORYG#\",,\"#PELNY_NR_DOK#\",\"#NR_DOK_KORYGOWANEGO#\",#DATA_KORYGOWANEGO#000000,\"#NR_ZAMOWIENIA#\",,,,,,,,,\"#KATEGORIA#\",\"#KATEGORIA_PODTYTUL#\",\"#MIEJSCE_WYSTAWIENIA#\",#DATA_WYST#000000,#DATA_SPRZ#000000,#DATA_OTRZYM#000000,#LICZBA_POZYCJI#,#WG_CEN_NETTO#,\"#AKTYWNA_CENA#\",#WART_NETTO#,#WART_VAT#,#WART_BRUTTO#,#KOSZT#,,0.0000,\"#FORMA_PLATNOSCI#\",#PLAT_TERMIN#000000,#DOK_GOTOWKA#,#DOK_WARTOSCRAZEM#,0,0,1,#ZALICZKOWA#,\"#WYSTAWIL#\",,,0.0000,0.0000,\"#WALUTA#\",#KURS#,\"#UWAGI#\",,,,0,0,#RODZAJ_TRANSAKCJI_VAT#,\"CENTRUM_KART\",#ZAPLACONO_KARTA#,\"#KREDYT_NAZWA#\",#ZAPLACONO_KREDYT#,,,0";
        /// <summary>
        /// Cash or bank document template used by ZapiszKasowy. #DATA_WYST# appears three times,
        /// and each Replace fills all copies. #KATEGORIA# and #KATEGORIA_OPIS# can be replaced
        /// independently because neither text contains the other.
        /// </summary>
        private string _strZawartoscKasowego = "\"#TYP#\",1,#NUMER_DOK#,\"#PELNY_NR_DOK#\",#DATA_WYST#000000,#TYP_ODBIORCY#,\"#SYMBOL_KH#\",\"#NAZWA_KH#\",\"#NAZWA_PELNA#\",\"#MIASTO_KH#\",\"#KOD_POCZT#\",\"#ADRES_KH#\",\"#NIP_KH#\",,,,,,#DATA_WYST#000000,,,,,,,,,,,,,,,,\"#KATEGORIA#\",\"#KATEGORIA_OPIS#\",\"#OPIS_ZA_CO#\",1,#DATA_WYST#000000,,,#WARTOSC#,#WARTOSC#,0,,,,\"#WYSTAWIL#\",,\"#SYMBOL_KASY#\",\"#NAZWA_KASY#\",\"#ANALITYKA_KASY#\",,,,0";
        private string _strZawartoscKasowegoKh = "\"#TYP_DOK#\",1,#NUMER_DOK#,\"#PELNY_NR_DOK#\",#DATA_WYST#000000,#TYP_ODBIORCY#,\"#SYMBOL_KH#\",\"#NAZWA_KH#\",\"#NAZWA_PELNA#\",\"#MIASTO_KH#\",\"#KOD_POCZT#\",\"#ADRES_KH#\",\"#NIP_KH#\",\"#NAZWISKO_PRACOWNIKA#\",\"#IMIE_PRACOWNIKA#\",,,,#DATA_UR_PRACOWNIKA#000000,,\"#NIP_PRACOWNIKA#\",\"#UL_PRACOWNIKA#\",\"#NR_DOMU_PRACOWNIKA#\",\"#NR_LOKALU_PRACOWNIKA#\",\"#KOD_POCZT_PRACOWNIKA#\",\"#MIASTO_PRACOWNIKA#\",,,,\"#ULICA_URZEDU#\",\"#NR_DOMU_URZEDU#\",\"#MIASTO_URZEDU#\",\"#KOD_POCZT_URZEDU#\",\"#POCZTA_URZEDU#\",\"#KATEGORIA#\",\"#KATEGORIA_OPIS#\",\"#OPIS_ZA_CO#\",#DOK_WYGENEROWANY#,#DATA_WYST#000000,,,#WARTOSC#,#WARTOSC#,0,,,,\"Szef\"        ,\"Marek Przykładowy\",\"KAS\" ,\"Kasa główna\",,,\"Polska\",\"PL\",0";
        private string _strZawartoscBankowegoKh = "\"#TYP_DOK#\",1,#NUMER_DOK#,\"#PELNY_NR_DOK#\",#DATA_WYST#0000000,#TYP_ODBIORCY#,\"#SYMBOL_KH#\",\"#NAZWA_KH#\",\"#NAZWA_PELNA#\",\"#MIASTO_KH#\",\"#KOD_POCZT#\",\"#ADRES_KH#\",\"#NIP_KH#\",,,,,,19701231000000,,,,,,,,,,,,,,,,\"#KATEGORIA#\",\"#KATEGORIA_OPIS#\",\"#OPIS_ZA_CO#\",1,#DATA_WYST#000000,,,#WARTOSC#,#WARTOSC#,0,,,,\"#WYSTAWIL#\",,\"#NAZWA_BANKU#\",\"#NR_RACHUNKU#\",,,,,0";
        private string _strPracownikZawartosc = "\"#NAZWISKO#\",\"#IMIE#\",\"#DRUGIE_IMIE#\",\"#IMIE_MATKI#\",\"#IMIE_OJCA#\",#DATA_UR#000000,\"#MIEJSCE_UR#\",\"#PESEL#\",\"#NIP#\",\"#ULICA#\",\"#NR_DOMU#\",\"#NR_LOKALU#\",\"#KOD#\",\"#MIASTO#\",\"#GMINA#\",\"#POWIAT#\",\"#WOJEWODZTWO#\",\"#PANSTWO#\",,,,,,,0,2, ";
        private string _strUrzadZawartosc = "\"#NAZWA#\",\"#ULICA#\",\"#NR_DOMU#\",\"#MIASTO#\",\"#KOD#\",\"#POCZTA#\",\"#ANALITYKA#\",\"#BANK#\",\"#NR_KONTA#\"";
        private string _strKontrahenci = "\"KONTRAHENCI\"";
        /// <summary>
        /// Contractor row template, written by ZapiszDokument once per entry of m_Kontrahenci.
        /// #SYMBOL_KRAJU# occurs twice, and both copies receive the country code.
        /// </summary>
        private string _strKontrahenciZawartosc = "#DOSTAWCA_ODBIORCA#,\"#SYMBOL_KH#\",\"#NAZWA_KH#\",\"#NAZWA_PELNA#\",\"#MIASTO#\",\"#KOD_POCZTOWY#\",\"#ADRES#\",\"#NIP#\",\"#REGON#\",\"#TELEFON#\",,,\"#EMAIL#\",\"#WWW#\",,,,,,,,,,,,\"#BANK#\",\"#RACHUNEK#\",\"#KRAJ#\",\"#SYMBOL_KRAJU#\",0,\"#SYMBOL_KRAJU#\"";
        private string _strPracownicy = "\"PRACOWNICY\"";
        private string _strUrzedy = "\"URZEDY\"";
        /// <summary>
        /// When set, rows record delivery dates in m_DatyZakonczeniaDostawy, the info line carries
        /// the alternative version text, and ZapiszDokument ends the file with the delivery-date
        /// sections. When m_bWersja107 is also set, the 107 paths take over and this flag only
        /// chooses fallback dates.
        /// </summary>
        public bool m_bDatyZakonczeniaDostawy;
        /// <summary>
        /// Selects the richer layout: the info line from _strInfoData8, per-document delivery
        /// dates, split-payment flags and JPK VAT rows collected in Zapisz, and the closing
        /// sections from ZapiszKoncowkeWer107. It must be set before InitDokument, which reads it
        /// to pick the info line.
        /// </summary>
        public bool m_bWersja107;
        public string m_strFileName;
        /// <summary>
        /// Contractors to list at the end, keyed by symbol. The first row with a given symbol
        /// supplies the data, and later rows with that symbol change nothing. InitDokument
        /// recreates the table and ZapiszDokument clears it after writing.
        /// </summary>
        public Hashtable m_Kontrahenci;
        /// <summary>
        /// Maps a document key (type, a space, the number) to a fourteen-digit date-time text.
        /// Zapisz fills it and the closing methods write it. Only InitPola creates it, so it is not
        /// emptied between files unless InitPola runs again.
        /// </summary>
        public Hashtable m_DatyZakonczeniaDostawy;
        public Hashtable m_DokumentyFiskalneVAT;
        public Hashtable m_DokumentyOplatyDodatkowe;
        public Hashtable m_DokumentyOplatySpecjalne;
        /// <summary>
        /// Maps a document key to its split-payment flag, '0' or '1'. It is filled only in the 107
        /// layout.
        /// </summary>
        public Hashtable m_DokumentyWymagalnoscMPP;
        /// <summary>
        /// Maps a document key to the comma-separated row from UtworzWierszJPKVAT. It is filled
        /// only in the 107 layout and written under DOKUMENTYZNACZNIKIJPKVAT.
        /// </summary>
        public Hashtable m_DokumentyZnacznikiJPKVAT;
        /// <summary>
        /// Fallback delivery date for rows whose value is missing or unparsable. Only its date part
        /// is written, followed by 000000.
        /// </summary>
        public DateTime m_dtDataZakonczeniaDostawy;
        /// <summary>
        /// When set, Zapisz fills an empty full name, city, postal code or address from the
        /// contractor already in the database. That contractor is found by symbol first, then by
        /// NIP.
        /// </summary>
        public bool m_bUzupelaniajDaneKh;

        // DO POBRANIA Z BAZY
        public string m_strMagazyn;
        /// <summary>
        /// Fixed category for every document. An empty string makes each row's 'Kategoria' value be
        /// used instead. Quotes are doubled before writing.
        /// </summary>
        public string m_strKategoria;
        /// <summary>
        /// Document type forced on every row. 'FS lub PA' gives FS to rows with a NIP and PA to
        /// rows without. KP, KW, BP and BW send rows to ZapiszKasowy. Empty means each row's own
        /// 'Typ dokumentu' is used, FS when absent.
        /// </summary>
        public string m_strTypDok;
        /// <summary>
        /// Overrides the contractor kind: 'Dostawca' or '1' gives 1, and 'Odbiorca' or '2' gives 2.
        /// Anything else keeps each row's 'Rodzaj' value, 0 by default.
        /// </summary>
        public string m_strRodzajKh;
        /// <summary>
        /// VAT transaction kind written on every document when non-empty. Null or empty falls back
        /// to the row's 'Rodzaj transakcji VAT', parsed as an integer with 0 as default.
        /// </summary>
        public string m_strTypTransakcjiVAT;
        /// <summary>
        /// When cleared, no contractor list is written, PA documents use the template without
        /// contractor fields, and the symbol field gets the asterisk text. Contractors are still
        /// gathered in m_Kontrahenci.
        /// </summary>
        public bool m_bZapisujKontrahentow;
        /// <summary>
        /// Symbol looked up when a row's 'StawkaVAT' is empty after '%' is removed. InitPola sets
        /// its default.
        /// </summary>
        public string m_strPustySymbolStawkiVAT;
        /// <summary>
        /// Mask for generated full numbers when m_bAutoNumer is set. {NR} becomes the incremented
        /// m_nNrDokumentu, {ROK} the issue year and {MC} the issue month without zero padding. For
        /// example, '{NR}/{MC}/{ROK}' with the counter at 6 and a March issue date gives '7/3/'
        /// followed by the year.
        /// </summary>
        public string m_strMaskaAutonumeru = "";
        public bool m_bAutoNumer;
        /// <summary>
        /// Last document number used. Zapisz increments it before each use, so a counter left at 0
        /// numbers the first document 1.
        /// </summary>
        public int m_nNrDokumentu;

        /// <summary>
        /// Output writer. InitDokument opens it, and ZapiszDokument closes it through whichever
        /// closing path it takes. Text written without that final call can remain in the writer's
        /// buffer.
        /// </summary>
        public StreamWriter m_PlikEPP;
        /// <summary>
        /// Counter behind generated contractor symbols. InitDokument seeds it with the largest
        /// contractor id plus one. Each contractor not found by NIP or address advances it, and the
        /// address path uses the advanced value. With a largest id of 40, the first new symbol is
        /// IMP_EPP_42.
        /// </summary>
        public int m_nLpNowychKontrahentow;

        /// <summary>
        /// Resets the option flags and the per-document tables, then builds the two field
        /// registries. m_PolaTekstowe lists the text fields. m_Pola lists every field a schema may
        /// map, keyed by the names ValueFromHashtable later looks up, with a display label as the
        /// value. Any exception, such as a duplicate key from Hashtable.Add or a failed query, is
        /// swallowed and leaves the registries as far as they were built.
        /// </summary>
        protected override void InitPola()
        {
            try
            {
                m_bUzupelaniajDaneKh = false;
                // Fallback rate symbol for rows whose 'StawkaVAT' is empty.
                m_strPustySymbolStawkiVAT = "23";
                m_bZapisujKontrahentow = true;
                m_Kontrahenci = new Hashtable();
                m_DatyZakonczeniaDostawy = new Hashtable();
                m_DokumentyFiskalneVAT = new Hashtable();
                m_DokumentyOplatyDodatkowe = new Hashtable();
                m_DokumentyOplatySpecjalne = new Hashtable();
                m_DokumentyWymagalnoscMPP = new Hashtable();
                m_DokumentyZnacznikiJPKVAT = new Hashtable();
                m_bDatyZakonczeniaDostawy = false;
                m_bWersja107 = false;
                m_PolaTekstowe = new Hashtable();

                    
                m_PolaTekstowe.Add("Typ dokumentu", "Typ dokumentu");
                m_PolaTekstowe.Add("Nr dokumentu", "Nr dokumentu");
                m_PolaTekstowe.Add("Nr dokumentu oryginalny", "Nr dokumentu oryginalny");
                m_PolaTekstowe.Add("Symbol kontrahenta", "Symbol kontrahenta");
                m_PolaTekstowe.Add("Nazwa kontrahenta", "Nazwa kontrahenta - skrócona");
                m_PolaTekstowe.Add("Nazwa kontrahenta - pełna", "Nazwa kontrahenta - pełna");
                m_PolaTekstowe.Add("Miasto kontrahenta", "Miasto kontrahenta");
                m_PolaTekstowe.Add("Kod pocztowy kontrahenta", "Kod pocztowy kontrahenta");
                m_PolaTekstowe.Add("Adres kontrahenta", "Adres kontrahenta");
                m_PolaTekstowe.Add("Nr domu kontrahenta", "Nr domu kontrahenta");
                m_PolaTekstowe.Add("Nr lokalu kontrahenta", "Nr lokalu kontrahenta");
                m_PolaTekstowe.Add("NIP kontrahenta", "NIP kontrahenta");
                m_PolaTekstowe.Add("Kategoria", "Kategoria");
                m_PolaTekstowe.Add("Forma płatności", "Forma płatności");
                m_PolaTekstowe.Add("Wystawił", "Wystawił");
                m_PolaTekstowe.Add("Uwagi", "Uwagi");
                m_PolaTekstowe.Add("Waluta", "Waluta");
                m_PolaTekstowe.Add("Podtytuł", "Podtytuł");              
                m_PolaTekstowe.Add("Centrum rozliczeniowe", "Centrum rozliczeniowe");
                m_PolaTekstowe.Add("Płatność kredytowa - nazwa", "Płatność kredytowa - nazwa");
                m_PolaTekstowe.Add("Kontrahent (NIP,Nazwa,Adres,Kod,Miejscowość)", "Kontrahent (NIP,Nazwa,Adres,Kod,Miejscowość)");

                m_Pola = new Hashtable();
                m_Pola.Add("Typ dokumentu", "Typ dokumentu");           
                m_Pola.Add("Centrum rozliczeniowe", "Centrum rozliczeniowe");
                m_Pola.Add("Nr dokumentu", "Nr dokumentu");
                m_Pola.Add("Nr dokumentu korygowanego", "Nr dokumentu korygowanego");
                m_Pola.Add("Data wyst. dok. korygowanego", "Data wyst. dok. korygowanego");
                m_Pola.Add("Nr dokumentu oryginalny", "Nr dokumentu oryginalny");
                m_Pola.Add("Symbol kontrahenta", "Symbol kontrahenta");
                m_Pola.Add("Nazwa kontrahenta", "Nazwa kontrahenta - skrócona");
                m_Pola.Add("Nazwa kontrahenta - pełna", "Nazwa kontrahenta - pełna");
                m_Pola.Add("Miasto kontrahenta", "Miasto kontrahenta");
                m_Pola.Add("Kraj kontrahenta (symbol)", "Kraj kontrahenta (symbol)");
                m_Pola.Add("Kraj kontrahenta (nazwa)", "Kraj kontrahenta (nazwa)");
                m_Pola.Add("Kod pocztowy kontrahenta", "Kod pocztowy kontrahenta");
                m_Pola.Add("Adres kontrahenta", "Adres kontrahenta");
                m_Pola.Add("Nr domu kontrahenta", "Nr domu kontrahenta");
                m_Pola.Add("Nr lokalu kontrahenta", "Nr lokalu kontrahenta");
                m_Pola.Add("NIP kontrahenta", "NIP kontrahenta");
                m_Pola.Add("Kategoria", "Kategoria");
                m_Pola.Add("Koszt", "Koszt");
                m_Pola.Add("Data wystawienia", "Data wystawienia");
                m_Pola.Add("Data sprzedaży", "Data sprzedaży");
                m_Pola.Add("Data otrzymania", "Data otrzymania");
                m_Pola.Add("Wartość netto", "Wartość netto");
                m_Pola.Add("Wartość VAT", "Wartość VAT");
                m_Pola.Add("Wartość brutto", "Wartość brutto");
                m_Pola.Add("Termin płatności", "Termin płatności");
                m_Pola.Add("Zapłacono gotówką", "Zapłacono gotówką");
                m_Pola.Add("Zapłacono kartą", "Zapłacono kartą");
                m_Pola.Add("Forma płatności", "Forma płatności");
                m_Pola.Add("Wystawił", "Wystawił");
                m_Pola.Add("Uwagi", "Uwagi");
                m_Pola.Add("Waluta", "Waluta");
                m_Pola.Add("Kurs waluty", "Kurs waluty");
                m_Pola.Add("Wartość wydanych op.zwr.", "Wartość wydanych op.zwr.");
                m_Pola.Add("Wartość przyjętych op.zwr.", "Wartość przyjętych op.zwr.");
                // The label lists the accepted numeric codes. Zapisz parses the value itself as an
                // integer.
                m_Pola.Add("Rodzaj transakcji VAT", "Rodzaj transakcji VAT (0: krajowa,1: import/eksport,2: wewnątrzunijna,3: trójstronna)");
                m_Pola.Add("Data zakończenia dostawy", "Data zakończenia dostawy");
                // This key holds a multi-line cell that UzupelnijDane splits. Zapisz and
                // ZapiszKasowy pass the key itself as the type, which matches no case in
                // ValueFromHashtable, so the raw text comes back unchanged, line breaks included.
                m_Pola.Add("Kontrahent (NIP,Nazwa,Adres,Kod,Miejscowość)", "Kontrahent (NIP,Nazwa,Adres,Kod,Miejscowość)");
                m_Pola.Add("Podtytuł", "Podtytuł");              
                // Single-rate fields. When a row has both 'StawkaVAT' and 'NettoW1Stawce', the VAT
                // writers use one rate for the document instead of the per-rate columns.
                m_Pola.Add("StawkaVAT", "Stawka VAT (1 dla dokumentu)");
                m_Pola.Add("NettoW1Stawce", "Wartość netto w wybranej stawce VAT (1 dla dokumentu)");
                m_Pola.Add("VATW1Stawce", "Wartość VAT w wybranej VAT (1 dla dokumentu)");
                m_Pola.Add("Płatność kredytowa - kwota", "Płatność kredytowa - kwota");
                m_Pola.Add("Płatność kredytowa - nazwa", "Płatność kredytowa - nazwa");
                m_Pola.Add("Metoda kasowa", "Metoda kasowa");
                m_Pola.Add("JPK VAT - SW", "JPK VAT - SW");
                m_Pola.Add("JPK VAT - EE", "JPK VAT - EE");
                m_Pola.Add("JPK VAT - TP", "JPK VAT - TP");
                m_Pola.Add("JPK VAT - TT_WNT", "JPK VAT - TT_WNT");
                m_Pola.Add("JPK VAT - TT_D", "JPK VAT - TT_D");
                m_Pola.Add("JPK VAT - MR_T", "JPK VAT - MR_T");
                m_Pola.Add("JPK VAT - MR_UZ", "JPK VAT - MR_UZ");
                m_Pola.Add("JPK VAT - I_42", "JPK VAT - I_42");
                m_Pola.Add("JPK VAT - I_63", "JPK VAT - I_63");
                m_Pola.Add("JPK VAT - B_SPV", "JPK VAT - B_SPV");
                m_Pola.Add("JPK VAT - B_SPV_DOSTAWA", "JPK VAT - B_SPV_DOSTAWA");
                m_Pola.Add("JPK VAT - B_SPV_PROWIZJA", "JPK VAT - B_SPV_PROWIZJA");
                m_Pola.Add("JPK VAT - MPP", "JPK VAT - MPP");
                m_Pola.Add("JPK VAT - IMP", "JPK VAT - IMP");
                m_Pola.Add("JPK VAT - 01", "JPK VAT - 01");
                m_Pola.Add("JPK VAT - 02", "JPK VAT - 02");
                m_Pola.Add("JPK VAT - 03", "JPK VAT - 03");
                m_Pola.Add("JPK VAT - 04", "JPK VAT - 04");
                m_Pola.Add("JPK VAT - 05", "JPK VAT - 05");
                m_Pola.Add("JPK VAT - 06", "JPK VAT - 06");    
                m_Pola.Add("JPK VAT - 07", "JPK VAT - 07"); 
                m_Pola.Add("JPK VAT - 08", "JPK VAT - 08"); 
                m_Pola.Add("JPK VAT - 09", "JPK VAT - 09"); 
                m_Pola.Add("JPK VAT - 10", "JPK VAT - 10"); 
                m_Pola.Add("JPK VAT - 11", "JPK VAT - 11"); 
                m_Pola.Add("JPK VAT - 12", "JPK VAT - 12"); 
                m_Pola.Add("JPK VAT - 13", "JPK VAT - 13"); 
                m_Pola.Add("JPK VAT - Typ dokumentu", "JPK VAT - Typ dokumentu"); 


                // Adds two fields per visible VAT rate: 'vat_' plus the symbol for net and
                // 'VATvat_' plus the symbol for VAT. These are the keys ZapiszStawkiVAT,
                // ZapiszStawkiVATPre and WyliczNetto_JesliNieMa read. A rate with symbol 23 yields
                // 'vat_23' and 'VATvat_23'. A null table adds nothing.
                DataTable VAT = Telvotia.DBUtils.Sql.TableFromQuery("SELECT vat_Id, vat_Symbol from sl_StawkaVAT where vat_CzyWidoczna = 1", _sqlConn);
                if (VAT != null)
                { 
                    foreach (DataRow row in VAT.Rows)
                    {
                        m_Pola.Add("vat_" + row["vat_Symbol"].ToString(),"Wart. netto w stawce VAT " + row["vat_Symbol"].ToString());
                        m_Pola.Add("VATvat_" + row["vat_Symbol"].ToString(), "Wart. VAT w stawce " + row["vat_Symbol"].ToString());
                    }
                }

            }
            catch (Exception )
            {
 
            }
        }

        /// <summary>
        /// Returns true as soon as the loaded schema contains 'Metoda kasowa' or any JPK VAT field,
        /// checked in a fixed order. It returns false when none is present or when a check throws.
        /// </summary>
        public bool CzySchemat17()
        {
            try
            {
                if (CzySchematZawieraPole("Metoda kasowa"))
                {
                    return true;
                }

                if (CzySchematZawieraPole("JPK VAT - SW"))
                {
                    return true;
                }
                if (CzySchematZawieraPole("JPK VAT - EE"))
                {
                    return true;
                }
                if (CzySchematZawieraPole("JPK VAT - SW"))
                {
                    return true;
                }
                if (CzySchematZawieraPole("JPK VAT - TP"))
                {
                    return true;
                }
                if (CzySchematZawieraPole("JPK VAT - TT_WNT"))
                {
                    return true;
                }
                if (CzySchematZawieraPole("JPK VAT - TT_D"))
                {
                    return true;
                }
                if (CzySchematZawieraPole("JPK VAT - MR_T"))
                {
                    return true;
                }
                if (CzySchematZawieraPole("JPK VAT - MR_UZ"))
                {
                    return true;
                }
                if (CzySchematZawieraPole("JPK VAT - I_42"))
                {
                    return true;
                }
                if (CzySchematZawieraPole("JPK VAT - I_63"))
                {
                    return true;
                }
                if (CzySchematZawieraPole("JPK VAT - B_SPV"))
                {
                    return true;
                }
                if (CzySchematZawieraPole("JPK VAT - B_SPV_DOSTAWA"))
                {
                    return true;
                }
                if (CzySchematZawieraPole("JPK VAT - B_SPV_PROWIZJA"))
                {
                    return true;
                }
                if (CzySchematZawieraPole("JPK VAT - MPP"))
                {
                    return true;
                }
                if (CzySchematZawieraPole("JPK VAT - IMP"))
                {
                    return true;
                }
                if (CzySchematZawieraPole("JPK VAT - 01"))
                {
                    return true;
                }
                if (CzySchematZawieraPole("JPK VAT - 02"))
                {
                    return true;
                }
                if (CzySchematZawieraPole("JPK VAT - 03"))
                {
                    return true;
                }
                if (CzySchematZawieraPole("JPK VAT - 04"))
                {
                    return true;
                }
                if (CzySchematZawieraPole("JPK VAT - 05"))
                {
                    return true;
                }
                if (CzySchematZawieraPole("JPK VAT - 06"))
                {
                    return true;
                }
                if (CzySchematZawieraPole("JPK VAT - 07"))
                {
                    return true;
                }
                if (CzySchematZawieraPole("JPK VAT - 08"))
                {
                    return true;
                }
                if (CzySchematZawieraPole("JPK VAT - 09"))
                {
                    return true;
                }
                if (CzySchematZawieraPole("JPK VAT - 10"))
                {
                    return true;
                }
                if (CzySchematZawieraPole("JPK VAT - 11"))
                {
                    return true;
                }
                if (CzySchematZawieraPole("JPK VAT - 12"))
                {
                    return true;
                }
                if (CzySchematZawieraPole("JPK VAT - 13"))
                {
                    return true;
                }
                if (CzySchematZawieraPole("JPK VAT - Typ dokumentu"))
                {
                    return true;
                }


                            
                return false;
            }
            catch (Exception )
            {
                return false;
            }
        }

        /// <summary>
        /// Reads one row value by field name and normalises it by type. A missing key returns
        /// strDefaultVal, and so does any exception. A type matching no case returns the raw text
        /// untouched. DEC, INT, BIT or DT values that fail are logged to BledyImportu.txt before
        /// the default is returned.
        /// </summary>
        public string ValueFromHashtable(string strNazwaPola, string strTypPola, string strDefaultVal, string strFormatDec = "0.00")
        {
            try
            {
                if (m_Wartosci.ContainsKey(strNazwaPola))
                {
                    // The stored object is read through ToString, so any value type works. A null
                    // stored under the key throws into the outer catch and yields the default.
                    string strWartosc = m_Wartosci[strNazwaPola].ToString();

                    switch (strTypPola)
                    {
                        case "STR":
                            // STR drops one leading apostrophe and doubles every quote so the text
                            // can sit inside a quoted CSV field. For example, 'AB"C becomes AB""C.
                            if (strWartosc.Length > 0 && strWartosc.Substring(0, 1) == "'")
                            {
                                strWartosc = strWartosc.Substring(1);
                            }
                            strWartosc = strWartosc.Replace("\"", "\"\"");
                            break;
                        case "DEC":
                            decimal dec = new decimal(0);
                            // DEC turns '.' into ',', removes 'zł' and all spaces, and parses with
                            // the current culture, so it relies on a comma decimal separator
                            // there. '1 234.5 zł' parses as 1234.5, formats as '1234,50' and
                            // becomes '1234.50'. With the default format it then gains '00' and
                            // reads '1234.5000'.
                            if (!decimal.TryParse(strWartosc.Replace(".", ",").Replace("zł", "").Trim().Replace(" ", ""), out dec))
                            {
                                
                                BriralorLog.getInstance().SimpleWriteToLogAppend("BŁĄD PRZY USTAWIANIU POLA: " + strNazwaPola + " wartość: " + strWartosc, "BledyImportu.txt");
                                return strDefaultVal;
                                
                            }

                            strWartosc = dec.ToString(strFormatDec).Replace(",", ".");

                            // Only the default two-decimal format is padded to four places. A
                            // caller passing '0.0000', as the exchange rate does, gets four
                            // decimals straight from the format. Zero with the default format
                            // comes out as '0.0000', the text Zapisz compares against to detect a
                            // missing gross value.
                            if (strFormatDec == "0.00")
                            {
                            	strWartosc += "00";
                            }
                            
                            break;

                        case "INT":

                            int intWart = 0;


                            // INT also turns '.' into ','. So '12' gives '12', while a decimal
                            // such as '1.5' fails to parse, is logged and yields the default.
                            if (!int.TryParse(strWartosc.Replace(".", ","), out intWart))
                            {
                                BriralorLog.getInstance().SimpleWriteToLogAppend("BŁĄD PRZY USTAWIANIU POLA: " + strNazwaPola + " wartość: " + strWartosc, "BledyImportu.txt");
                                return strDefaultVal;
                            }

                            strWartosc = intWart.ToString();

                            break;
                            
						case "BIT":

							// BIT accepts T, TAK and 1 as '1', and N, NIE and 0 as '0', with
							// letters in any case. Anything else, including an empty string, is
							// logged and gives the default.
							if (strWartosc.ToUpper() == "T" || strWartosc.ToUpper() == "TAK" || strWartosc == "1")
                            {
							    return "1";
                            }
 							if (strWartosc.ToUpper() == "N" || strWartosc.ToUpper() == "NIE" || strWartosc == "0")
                            {
							    return "0";
                            }

                            BriralorLog.getInstance().SimpleWriteToLogAppend("BŁĄD PRZY USTAWIANIU POLA: " + strNazwaPola + " wartość: " + strWartosc,
                                                                         "BledyImportu.txt");
                            return strDefaultVal;

                        											
                        case "DT":
                            try
                            {
                            	// DT removes quotes and keeps the first ten characters of a longer
                            	// trimmed value, so a trailing time is dropped. It then parses
                            	// with m_strFormatDaty in the invariant culture and returns
                            	// yyyyMMdd. A value that still fails goes to the catch, which logs
                            	// it and returns the default unless the value is over ten
                            	// characters and has both a space and a dash.
                            	strWartosc = strWartosc.Replace("\"", "");

								if (strWartosc.Trim().Length > 10)
								{                                	
									strWartosc = strWartosc.Trim().Substring(0, 10);
								}
								
                                DateTime dtData = DateTime.Today;
                                
                                dtData = DateTime.ParseExact(strWartosc, m_strFormatDaty, CultureInfo.InvariantCulture);
                                 
                                strWartosc = dtData.ToString("yyyyMMdd");
                                Console.WriteLine(strWartosc);
                            }
                            catch (Exception)
                            {
    							if (strWartosc.Length > 10 && strWartosc.IndexOf(" ") > 0 && strWartosc.IndexOf("-") > 0)
								{
										strWartosc = strWartosc.Substring(0, strWartosc.IndexOf(" "));
			                       	   
			                       	   string strRok = "";
			                       	   string strMc = "";
			                       	   string strDz = "";

			                       	   strRok = strWartosc.Substring(0, strWartosc.IndexOf("-"));
										
			                           strMc = strWartosc.Substring(strWartosc.IndexOf("-") + 1).Substring(0, strWartosc.IndexOf("-")-1);
			                           strDz = strWartosc.Substring(strWartosc.LastIndexOf("-") + 1);

			                           Console.WriteLine(strRok + " - " + strMc + " - " + strDz);


			                           DateTime dtDate;
			                           dtDate = new DateTime(Int32.Parse(strDz), Int32.Parse(strMc), Int32.Parse(strRok));
			                           
			                           strWartosc = dtDate.ToString("yyyyMMdd");
			                           break;
								}
								else
								{
                                	BriralorLog.getInstance().SimpleWriteToLogAppend("BŁĄD PRZY USTAWIANIU POLA: " + strNazwaPola + " wartość: " + strWartosc, "BledyImportu.txt");
                                	return strDefaultVal;                            	 
						    	}                        	 
									
                         }
                            
                            break;

                    }

                    return strWartosc;
                }

                return strDefaultVal;

            }
            catch (Exception )
            {
                return strDefaultVal;
            }
        }

        /// <summary>
        /// Looks up a contractor by NIP with dashes, spaces and a "PL" prefix removed, so "PL
        /// 123-456-78-90" is searched as "1234567890", and returns its symbol. When nothing is found, the NIP text as given
        /// becomes the new symbol and the counter still grows. An exception returns "", which makes
        /// callers fall back to the address match.
        /// </summary>
        private string PobierzSymbolKontrahentaNaPdstNIP(string strNIP)
        {
            try
            {
                string strSymbol = strNIP;
                string strNIPS = strSymbol;

				strNIPS = strNIPS.Replace("-", "").ToUpper().Replace("PL", "").Replace(" ", "");
                object objIdKontrahenta = Telvotia.DBUtils.Sql.IdKontrahentaFromNIP(strNIPS, _sqlConn);

                if (objIdKontrahenta != null && objIdKontrahenta != DBNull.Value)
                {
                    SqlCommand cmd = new SqlCommand("SELECT kh_Symbol FROM kh__Kontrahent WHERE kh_Id = @id", _sqlConn);
                    cmd.Parameters.AddWithValue("@id", objIdKontrahenta);
                    // ExecuteScalar returns null when the id matches no row, and the ToString call
                    // then throws. That case also ends in the catch and returns the empty string.
                    return cmd.ExecuteScalar().ToString();
                }
                else
                {
                    m_nLpNowychKontrahentow++;
                    return strSymbol;
                }

            }
            catch (Exception )
            {
                return "";
            }

        }

        /// <summary>
        /// Finds an existing contractor whose address row of type 1 matches the row's name, city,
        /// postal code, street address and NIP exactly, and returns its symbol. Otherwise it
        /// advances m_nLpNowychKontrahentow and returns 'IMP_EPP_' plus the new count. The row's
        /// short name is compared with the stored full name. An exception returns the empty string.
        /// </summary>
        private string PobierzSymbolKontrahenta()
        {
            try
            {
                string strNazwaKh = ValueFromHashtable("Nazwa kontrahenta", "STR", "");
                string strMiastoKh = ValueFromHashtable("Miasto kontrahenta", "STR", "");
                string strKodPocztowyKh = ValueFromHashtable("Kod pocztowy kontrahenta", "STR", "");
                string strAdresKh = ValueFromHashtable("Adres kontrahenta", "STR", "");
                string strNrDomu = ValueFromHashtable("Nr domu kontrahenta", "STR", "");
                string strNrLokalu = ValueFromHashtable("Nr lokalu kontrahenta", "STR", "");

                // House and flat numbers are appended the same way Zapisz builds the written
                // address, so 'Polna', '5' and '3' compare as 'Polna 5/3'.
                if (strNrDomu.Trim().Length > 0)
                {
                    strAdresKh = strAdresKh + " " + strNrDomu.Trim();

                }
                if (strNrLokalu.Trim().Length > 0)
                {
                    strAdresKh = strAdresKh + "/" + strNrLokalu.Trim();
                }

                string strNIPKh = ValueFromHashtable("NIP kontrahenta", "STR", "");



                // All five values are compared as text, with single quotes doubled inside the SQL
                // literals. An empty value only matches an empty stored column.
                object objIdKontrahenta = Telvotia.DBUtils.Sql.GetValueFromQuery(@"SELECT kh_Symbol from kh__Kontrahent inner join adr__Ewid on adr_IdObiektu = kh_Id and adr_TypAdresu =1 
                                WHERE adr_NazwaPelna = '" + strNazwaKh.Replace("'", "''") + "' and " +
                                  @"adr_Miejscowosc = '" + strMiastoKh.Replace("'", "''") + "' and " +
                                  @"adr_Kod = '" + strKodPocztowyKh.Replace("'", "''") + "' and " +
                                  @"adr_Adres = '" + strAdresKh.Replace("'", "''") + "' and " +
                                  @"adr_NIP = '" + strNIPKh.Replace("'", "''") + "'", _sqlConn);

                if (objIdKontrahenta != null && objIdKontrahenta != DBNull.Value)
                {
                    return objIdKontrahenta.ToString();
                }
                else
                {
                    m_nLpNowychKontrahentow++;
                    return "IMP_EPP_" + m_nLpNowychKontrahentow.ToString();
                   
                }


            }
            catch (Exception )
            {
                return "";
            }

        }


        /// <summary>
        /// Splits a multi-line contractor cell into its parts. Line 1 is the NIP. Lines 2 up to the
        /// third-last are the full name, joined with a space, since the name is written on one line. The second-last line is the address. The
        /// last line is the postal code and city. The cell needs at least four lines and at most
        /// ten. Any exception is swallowed, leaving the ref values as far as they were assigned.
        /// </summary>
        private void UzupelnijDane(string strDaneKh, ref string strNIPKh, ref string strNazwaPelnaKh,ref string strNazwaKh,
                                   ref string strAdresKh, ref string strKodPocztowyKh, ref string strMiastoKh)
        {
            try
            {
                string []arrWartSpl = new string[10];                
                int nLpSpl = 0;
                
                string strTekstPozostaly = strDaneKh;

                // Each pass cuts the text at the next '\n'. A trailing newline ends the loop
                // without adding an empty part.
                while (strTekstPozostaly != "")
                {
                    string strWartoscLok = strTekstPozostaly;
                    if (strWartoscLok.IndexOf("\n") >= 0)
                    {

                        strWartoscLok = strWartoscLok.Substring(0, strWartoscLok.IndexOf("\n"));
                        strTekstPozostaly = strTekstPozostaly.Substring(strTekstPozostaly.IndexOf("\n") + 1);
                        arrWartSpl[nLpSpl] = strWartoscLok;
                    }
                    else
                    {
                        arrWartSpl[nLpSpl] = strTekstPozostaly;
                        strTekstPozostaly = "";

                    }

                    nLpSpl++;
                };
                
                int nLicznikSpl = nLpSpl;
                string strKodMiasto = arrWartSpl[nLicznikSpl-1];
                
                // With five parts, such as a NIP, 'Firma', 'Spółka', 'Polna 1' and '12-345 Nowa
                // Wieś', the full name becomes 'Firma Spółka' and the address 'Polna 1'.
                strNIPKh = arrWartSpl[0];
                strAdresKh = arrWartSpl[nLicznikSpl -2];
                strNazwaPelnaKh = arrWartSpl[1];
                for (int nLoop = 2; nLoop < nLicznikSpl - 2; nLoop++)
                {
                    strNazwaPelnaKh = strNazwaPelnaKh + " " + arrWartSpl[nLoop];
                }
                
                // The short name is the full name cut to 50 characters, the same limit the writers
                // apply.
                strNazwaKh = strNazwaPelnaKh;
                
				if (strNazwaKh.Length > 50)
				{
					strNazwaKh = strNazwaKh.Substring(0,50);
				}

                // The postal code ends at the first space found from index 3 on, and the city is
                // everything after it. So '12-345 Nowa Wieś' gives '12-345' and 'Nowa Wieś'.
                // Without such a space IndexOf returns -1 and Substring throws, so the code and
                // city keep the values they had.
                strKodPocztowyKh = strKodMiasto.Substring(0, strKodMiasto.IndexOf(" ", 3));
                strMiastoKh = strKodMiasto.Substring(strKodMiasto.IndexOf(" ", 3) + 1);
                
            }
            catch (Exception )
            {

            }
        }



        /// <summary>
        /// Writes one cash or bank document line for the current row, then a blank line, and
        /// records its contractor in m_Kontrahenci. Zapisz has already written the section header
        /// and calls this only for the KP, KW, BP and BW types. No [ZAWARTOSC] part or VAT lines
        /// follow. It returns 1, and an exception propagates to the caller.
        /// </summary>
        public int ZapiszKasowy(int nNrWiersza)
        {
            string strWartosc = _strZawartoscKasowego;

            // Under Zapisz the forced type is always one of the four cash types. The row's 'Typ
            // dokumentu', KP by default, is used only when this method is called with an empty
            // m_strTypDok.
            if (m_strTypDok != "")
            {
                strWartosc = strWartosc.Replace("#TYP#", m_strTypDok);
            }
            else
            {
                strWartosc = strWartosc.Replace("#TYP#", ValueFromHashtable("Typ dokumentu", "STR", "KP"));
            }

			// The short number is always 1, and the full number comes from the row.
			strWartosc = strWartosc.Replace("#NUMER_DOK#", "1");
			strWartosc = strWartosc.Replace("#PELNY_NR_DOK#", ValueFromHashtable("Nr dokumentu", "STR", ""));
			strWartosc = strWartosc.Replace("#DATA_WYST#", ValueFromHashtable("Data wystawienia", "DT", "00000000"));

            
            // The category and its description both take m_strKategoria when it is non-empty, and
            // the row's 'Kategoria' otherwise.
            if (m_strKategoria == "")
            {
                strWartosc = strWartosc.Replace("#KATEGORIA#", ValueFromHashtable("Kategoria", "STR", ""));
            }
            else
            {
                strWartosc = strWartosc.Replace("#KATEGORIA#", m_strKategoria.Replace("\"", "\"\""));              
            }

            if (m_strKategoria == "")
            {
                strWartosc = strWartosc.Replace("#KATEGORIA_OPIS#", ValueFromHashtable("Kategoria", "STR", ""));
            }
            else
            {
                strWartosc = strWartosc.Replace("#KATEGORIA_OPIS#", m_strKategoria.Replace("\"", "\"\""));              
            }

            strWartosc = strWartosc.Replace("#OPIS_ZA_CO#", ValueFromHashtable("Uwagi", "STR", ""));

            // Both amount fields get the row's gross value in the four-decimal form from
            // ValueFromHashtable.
            strWartosc = strWartosc.Replace("#WARTOSC#", ValueFromHashtable("Wartość brutto", "DEC", "0.0000"));
            strWartosc = strWartosc.Replace("#WYSTAWIL#", ValueFromHashtable("Wystawił", "STR", ""));
            
            // The cash desk fields have defaults for rows that do not carry them.
            strWartosc = strWartosc.Replace("#SYMBOL_KASY#", ValueFromHashtable("Symbol kasy", "STR", "KAS"));
            strWartosc = strWartosc.Replace("#NAZWA_KASY#", ValueFromHashtable("Nazwa kasy", "STR", "Kasa"));
            strWartosc = strWartosc.Replace("#ANALITYKA_KASY#", ValueFromHashtable("Analityka kasy", "STR", "1"));
            
            string strNazwaKh = ValueFromHashtable("Nazwa kontrahenta", "STR", "");
            string strNazwaPelnaKh = ValueFromHashtable("Nazwa kontrahenta - pełna", "STR", "");


            // An empty short name falls back to the full name and is then cut to 50 characters.
            if (strNazwaKh.Length == 0)
            {
                strNazwaKh = strNazwaPelnaKh;
            }

            if (strNazwaKh.Length > 50)
            {
                strNazwaKh = strNazwaKh.Substring(0, 50);
            }

            string strSymbolKh = ValueFromHashtable("Symbol kontrahenta", "STR", "");
            string strAdresKh = ValueFromHashtable("Adres kontrahenta", "STR", "");
            string strNrDomu = ValueFromHashtable("Nr domu kontrahenta", "STR", "");
            string strNrLokalu = ValueFromHashtable("Nr lokalu kontrahenta", "STR", "");

            if (strNrDomu.Trim().Length > 0)
            {
                strAdresKh = strAdresKh + " " + strNrDomu.Trim();

            }
            if (strNrLokalu.Trim().Length > 0)
            {
                strAdresKh = strAdresKh + "/" + strNrLokalu.Trim();
            }


            string strKrajKh = ValueFromHashtable("Kraj kontrahenta (symbol)", "STR", "");
            string strKrajNKh = ValueFromHashtable("Kraj kontrahenta (nazwa)", "STR", "");

            string strKodPocztowyKh = ValueFromHashtable("Kod pocztowy kontrahenta", "STR", "");
            string strMiastoKh = ValueFromHashtable("Miasto kontrahenta", "STR", "");
            string strNIP = ValueFromHashtable("NIP kontrahenta", "STR", "");

            string strDaneKh;

            // The multi-line contractor cell overrides the separate fields only when the row has
            // no symbol. A row with a symbol keeps its own NIP, name and address.
            if (strSymbolKh == "" && ValueFromHashtable("Kontrahent (NIP,Nazwa,Adres,Kod,Miejscowość)", "Kontrahent (NIP,Nazwa,Adres,Kod,Miejscowość)", "") != "")
            {
                strDaneKh = ValueFromHashtable("Kontrahent (NIP,Nazwa,Adres,Kod,Miejscowość)", "Kontrahent (NIP,Nazwa,Adres,Kod,Miejscowość)", "");
                UzupelnijDane(strDaneKh, ref strNIP, ref strNazwaPelnaKh, ref strNazwaKh, ref strAdresKh, ref strKodPocztowyKh, ref strMiastoKh);
            }

            // Symbols over 20 characters become 'S_' plus their first 18, which is exactly 20. A
            // 25-character symbol ABCDEFGHIJKLMNOPQRSTUVWXY becomes S_ABCDEFGHIJKLMNOPQR.
            if (strSymbolKh.Length > 20)
            {
                strSymbolKh = "S_" + strSymbolKh.Substring(0, 18);   
            }

            // Without a symbol, the NIP lookup runs here even for an empty NIP. An empty result
            // moves on to the address match in PobierzSymbolKontrahenta.
            if (strSymbolKh.Length == 0)
            {
                strSymbolKh = PobierzSymbolKontrahentaNaPdstNIP(strNIP);

                if (strSymbolKh.Length == 0)
                {
                    strSymbolKh = PobierzSymbolKontrahenta();
                }
            }

            strWartosc = strWartosc.Replace("#SYMBOL_KH#", strSymbolKh);
            strWartosc = strWartosc.Replace("#NAZWA_KH#", strNazwaKh);
            strWartosc = strWartosc.Replace("#PELNY_NR_DOK#", "1");
            strWartosc = strWartosc.Replace("#TYP_ODBIORCY#", "1");
            strWartosc = strWartosc.Replace("#NAZWA_PELNA#", strNazwaPelnaKh);
            strWartosc = strWartosc.Replace("#MIASTO_KH#", strMiastoKh);
            strWartosc = strWartosc.Replace("#KOD_POCZT#", strKodPocztowyKh);
            strWartosc = strWartosc.Replace("#ADRES_KH#", strAdresKh);
            strWartosc = strWartosc.Replace("#NIP_KH#", strNIP);

            // A contractor is recorded only the first time its symbol appears. ZapiszDokument
            // writes it later.
            object objJedenKontrahentKh = m_Kontrahenci[strSymbolKh];

            if (objJedenKontrahentKh == null)
            {
                Kontrahent Kh = new Kontrahent();

                Kh.strAdres = strAdresKh;
                Kh.strSymbolKraju = strKrajKh;
                Kh.strKraj = strKrajNKh;

                // When only the country code is given, the country name is read from sl_Panstwo by
                // EU code. A null result leaves the name empty.
                if (Kh.strSymbolKraju.Length > 0 && Kh.strKraj.Length == 0)
                {
                    object objNazwaKraju = Telvotia.DBUtils.Sql.GetValueFromQuery("select pa_Nazwa from sl_Panstwo where pa_KodPanstwaUE = '" + Kh.strSymbolKraju.Replace("'", "''") + "' ", _sqlConn);

                    if (objNazwaKraju != null)
                    {
                        Kh.strKraj = objNazwaKraju.ToString();
                    }
                }

                // The kind comes from the row's 'Rodzaj', 0 by default, unless m_strRodzajKh
                // forces supplier or recipient.
                Kh.strRodzaj = ValueFromHashtable("Rodzaj", "STR", "0");
   
                if (m_strRodzajKh == "Dostawca" || m_strRodzajKh == "1")
                {
                    Kh.strRodzaj = "1";
                }
                else if (m_strRodzajKh == "Odbiorca" || m_strRodzajKh == "2")
                {
                    Kh.strRodzaj = "2";
                }

                Kh.strKodPocztowy = strKodPocztowyKh;
                Kh.strMiasto = strMiastoKh;
                Kh.strNazwa = strNazwaKh;
                Kh.strNazwaPelna = strNazwaPelnaKh;

                // Each name fills the other when empty, and the short name is cut to 50
                // characters.
                if (Kh.strNazwa.Length == 0)
                {
                    Kh.strNazwa = Kh.strNazwaPelna;
                }

                if (Kh.strNazwa.Length > 50)
                {
                    Kh.strNazwa = Kh.strNazwa.Substring(0, 50);
                }

                if (Kh.strNazwaPelna.Length == 0)
                {
                    Kh.strNazwaPelna = Kh.strNazwa;
                }

                Kh.strSymbol = strSymbolKh;
                Kh.strNIP = strNIP;


                m_Kontrahenci.Add(strSymbolKh, Kh);
            }

            m_PlikEPP.WriteLine(strWartosc);
            m_PlikEPP.WriteLine();

            return 1;
        }

        /// <summary>
        /// Writes the current row as one document and returns a status. It returns 4 when the row
        /// has no number, NIP or symbol and nothing is written, 1 after a full write, and 2 when
        /// any step throws. It writes the header, picks the type and template, resolves the
        /// contractor, and fills dates, currency and amounts. It then writes the line, a blank
        /// line, [ZAWARTOSC], the VAT lines and another blank line. Anything written before an
        /// exception stays in the file.
        /// </summary>
        public override int Zapisz(int nNrWiersza)
        {
            try
            {
                if (ValueFromHashtable("Nr dokumentu", "STR", "") == "" &&
                    ValueFromHashtable("NIP kontrahenta", "STR", "") == "" &&
                    ValueFromHashtable("Symbol kontrahenta", "STR", "") == "")
                {
                    return 4;
                }

                // The header is written before the cash check, so a cash row's line from
                // ZapiszKasowy follows it too.
                m_PlikEPP.WriteLine(_strNaglowek);
                string strWartosc = _strZawartoscObrotowego;

				bool bcwierczObowiazkowy = false;
				
                string strTypDok = "";
                // In 'FS lub PA' mode a row with a NIP becomes FS and one without becomes PA. The
                // PA case sets bcwierczObowiazkowy, which later writes the asterisk symbol and
                // keeps the contractor out of m_Kontrahenci.
                if (m_strTypDok == "FS lub PA")
                {
                    string strNipKh = ValueFromHashtable("NIP kontrahenta", "STR", "");

					if (strNipKh.Length > 0)
                    {
                    	strTypDok = "FS";
                    }
                    else
                    {
	                    bcwierczObowiazkowy = true;
                    	strTypDok = "PA";
                    }
                    
                    strWartosc = strWartosc.Replace("#TYP_DOK#", strTypDok);
                }
                else if (m_strTypDok != "")
                {
                    strTypDok = m_strTypDok;
                    strWartosc = strWartosc.Replace("#TYP_DOK#", m_strTypDok);
                }
                else
                {
                    // With no forced type the row's 'Typ dokumentu' is used, FS when absent. It is
                    // read twice: once for the line and once for strTypDok.
                    strWartosc = strWartosc.Replace("#TYP_DOK#", ValueFromHashtable("Typ dokumentu", "STR", "FS"));
                    strTypDok = ValueFromHashtable("Typ dokumentu", "STR", "FS");
                }

                // A PA document with contractor saving off restarts from the template without
                // contractor fields. The type filled above was in the discarded string, so PA is
                // filled in again.
                if (strTypDok == "PA" && !m_bZapisujKontrahentow)
                {
                    strWartosc = _strZawartoscObrotowegoBezKh;
                    strWartosc = strWartosc.Replace("#TYP_DOK#", "PA");

                }


                // The cash check looks only at the forced type, so a row whose own 'Typ dokumentu'
                // is KP still goes through the document path.
                if (m_strTypDok == "KP" || m_strTypDok == "KW" || m_strTypDok == "BP" || m_strTypDok == "BW")
                {
                    return ZapiszKasowy(nNrWiersza);
                }

                // Status and fiscal status are fixed. The short number below is always 1, and the
                // full number goes in its own field.
                strWartosc = strWartosc.Replace("#STATUS_DOKUMENTU#", "1");
                strWartosc = strWartosc.Replace("#STATUS_FISKALNY#", "0");

                string strNrDok = ValueFromHashtable("Nr dokumentu", "STR", "");

                // With autonumbering, the counter advances and the mask gives the full number. The
                // issue date read here supplies {ROK} and {MC}.
                if (m_bAutoNumer)
                {
                    string strMaskaAuto;

                    strMaskaAuto = "";


                    string strDataWyst = ValueFromHashtable("Data wystawienia", "DT", "00000000");
                    DateTime dtData = DateTime.Today;

                    dtData = Utlis.DateTimeFromSQLString(strDataWyst);

                    m_nNrDokumentu ++;
                    strMaskaAuto = m_strMaskaAutonumeru.Replace("{NR}", m_nNrDokumentu.ToString()).Replace("{ROK}", dtData.Year.ToString()).Replace("{MC}", dtData.Month.ToString());

                    strWartosc = strWartosc.Replace("#NR_DOK#", "1");
                    strWartosc = strWartosc.Replace("#NR_DOK_ORYG#", ValueFromHashtable("Nr dokumentu oryginalny", "STR", ""));
                    strWartosc = strWartosc.Replace("#PELNY_NR_DOK#", strMaskaAuto);
                    // The closing sections name the document by the number written.
                    strNrDok = strMaskaAuto;

                    
                }
                else
                {
                    strWartosc = strWartosc.Replace("#NR_DOK#", "1");
                    strWartosc = strWartosc.Replace("#NR_DOK_ORYG#", ValueFromHashtable("Nr dokumentu oryginalny", "STR", ""));
                    strWartosc = strWartosc.Replace("#PELNY_NR_DOK#", ValueFromHashtable("Nr dokumentu", "STR", ""));
                }

                string strDataZakonczeniaDostawy;

                // The delivery-date key uses the number written (the autonumber when it is on),
                // prefixed with the type and a space. Only the first occurrence of a key is
                // stored, so duplicate numbers keep the first date.
                if (m_bDatyZakonczeniaDostawy && !m_bWersja107)
                {
                    strNrDok = strTypDok + " " + strNrDok;

                    // The DT value gains 000000 to form a date-time. Fourteen zeros mean the date
                    // was missing or unparsable, and m_dtDataZakonczeniaDostawy takes its place.
                    strDataZakonczeniaDostawy = ValueFromHashtable("Data zakończenia dostawy", "DT", "00000000") + "000000";
                    if (strDataZakonczeniaDostawy == "00000000000000")
                    {
                        strDataZakonczeniaDostawy = m_dtDataZakonczeniaDostawy.ToString("yyyyMMdd") + "000000";
                    }


                    if (strNrDok.Length > 0 && !m_DatyZakonczeniaDostawy.ContainsKey(strNrDok))
                    {
                        m_DatyZakonczeniaDostawy.Add(strNrDok, strDataZakonczeniaDostawy);
                    }


                }
                else if (m_bWersja107)
                {

                    // In the 107 layout the key is built the same way, so type FS and number
                    // '12/A' give 'FS 12/A'. A missing delivery date falls back to
                    // m_dtDataZakonczeniaDostawy when the delivery-date option is on, and to the
                    // issue date otherwise.
                    strNrDok = strTypDok + " " + strNrDok;

                    strDataZakonczeniaDostawy = ValueFromHashtable("Data zakończenia dostawy", "DT", "00000000") + "000000";

                    if (strDataZakonczeniaDostawy == "00000000000000")
                    {
						if (m_bDatyZakonczeniaDostawy)
						{
	                        strDataZakonczeniaDostawy = m_dtDataZakonczeniaDostawy.ToString("yyyyMMdd") + "000000";
						}
						else
						{
	                        strDataZakonczeniaDostawy = ValueFromHashtable("Data wystawienia", "DT", "00000000") + "000000";
						}
                    }
                   
                    if (strNrDok.Length > 0 && !m_DatyZakonczeniaDostawy.ContainsKey(strNrDok))
                    {
                        m_DatyZakonczeniaDostawy.Add(strNrDok, strDataZakonczeniaDostawy);
                    }


                    // The split-payment flag is the row's 'JPK VAT - MPP' read as a bit, 0 when
                    // absent. As with the dates, only the first row with a given key counts.
                    string strMPP = ValueFromHashtable("JPK VAT - MPP", "BIT", "0");

                    if (!m_DokumentyWymagalnoscMPP.ContainsKey(strNrDok))
                    {
                        m_DokumentyWymagalnoscMPP.Add(strNrDok, strMPP);
                    }


                    // The JPK VAT row is built only for a key not seen yet, so later rows with the
                    // same type and number add nothing.
                    if (!m_DokumentyZnacznikiJPKVAT.ContainsKey(strNrDok))
                    {
                        string strWartoscJPKVAT = UtworzWierszJPKVAT();

                        m_DokumentyZnacznikiJPKVAT.Add(strNrDok, strWartoscJPKVAT);

                    }

                }

                // A missing correction date becomes 00000000, which the template extends with
                // 000000.
                strWartosc = strWartosc.Replace("#NR_DOK_KORYGOWANEGO#", ValueFromHashtable("Nr dokumentu korygowanego", "STR", ""));
                strWartosc = strWartosc.Replace("#DATA_KORYGOWANEGO#", ValueFromHashtable("Data wyst. dok. korygowanego", "DT", "00000000"));
                strWartosc = strWartosc.Replace("#NR_ZAMOWIENIA#", "");

                string strNazwaKh = ValueFromHashtable("Nazwa kontrahenta", "STR", "");

                // Line breaks in the full name become spaces so the document line stays one line.
                // A name taken from the multi-line cell is already joined with spaces by
                // UzupelnijDane.
                string strNazwaPelnaKh = ValueFromHashtable("Nazwa kontrahenta - pełna", "STR", "").Replace("\r\n", " ").Replace("\n", " ");


                if (strNazwaKh.Length == 0)
                {
                    strNazwaKh = strNazwaPelnaKh;
                }

                if (strNazwaKh.Length > 50)
                {
                    strNazwaKh = strNazwaKh.Substring(0, 50); 
                }

                string strSymbolKh = ValueFromHashtable("Symbol kontrahenta", "STR", "");
                string strAdresKh = ValueFromHashtable("Adres kontrahenta", "STR", "");
                string strNrDomu = ValueFromHashtable("Nr domu kontrahenta", "STR", "");
                string strNrLokalu = ValueFromHashtable("Nr lokalu kontrahenta", "STR", "");

                // House and flat numbers join the street as 'street house/flat'.
                if (strNrDomu.Trim().Length > 0)
                {
                    strAdresKh = strAdresKh + " " + strNrDomu.Trim();

                }
                if (strNrLokalu.Trim().Length > 0)
                {
                    strAdresKh = strAdresKh + "/" + strNrLokalu.Trim();
                }


                string strKrajKh = ValueFromHashtable("Kraj kontrahenta (symbol)", "STR", "");
                string strKrajNKh = ValueFromHashtable("Kraj kontrahenta (nazwa)", "STR", "");

                string strKodPocztowyKh = ValueFromHashtable("Kod pocztowy kontrahenta", "STR", "");
                string strMiastoKh = ValueFromHashtable("Miasto kontrahenta", "STR", "");
                string strNIP = ValueFromHashtable("NIP kontrahenta", "STR", "");

                string strDaneKh;

                // As in ZapiszKasowy, the multi-line cell overrides the separate fields only when
                // the row has no symbol.
                if (strSymbolKh == "" && ValueFromHashtable("Kontrahent (NIP,Nazwa,Adres,Kod,Miejscowość)", "Kontrahent (NIP,Nazwa,Adres,Kod,Miejscowość)", "") != "")
                {
                    strDaneKh = ValueFromHashtable("Kontrahent (NIP,Nazwa,Adres,Kod,Miejscowość)", "Kontrahent (NIP,Nazwa,Adres,Kod,Miejscowość)", "");
                    UzupelnijDane(strDaneKh, ref strNIP, ref strNazwaPelnaKh, ref strNazwaKh, ref strAdresKh, ref strKodPocztowyKh, ref strMiastoKh);
                }


                if (strSymbolKh.Length > 20)
                {
                    strSymbolKh = "S_" + strSymbolKh.Substring(0, 18);   
                }


                // Here the NIP lookup runs only for a non-empty NIP. Otherwise, or when it yields
                // nothing, the address match supplies an existing or generated symbol.
                if (strSymbolKh.Length == 0)
                {
                    if (strNIP != "")
                    {
                        strSymbolKh = PobierzSymbolKontrahentaNaPdstNIP(strNIP);
                    }
                
                    if (strSymbolKh.Length == 0)
                    {
                        strSymbolKh = PobierzSymbolKontrahenta();
                    }
                }

                // The real symbol is written only when contractors are saved, a symbol was found,
                // and the row is not the PA-without-NIP case. Every other case gets the
                // twenty-asterisk text.
                if (m_bZapisujKontrahentow && strSymbolKh != "" && !bcwierczObowiazkowy)
                {
                	strWartosc = strWartosc.Replace("#SYMBOL_KH#", strSymbolKh);
            	}
                else
                {
                    strWartosc = strWartosc.Replace("#SYMBOL_KH#", "********************");
                }
                
                strWartosc = strWartosc.Replace("#NAZWA_KH#", strNazwaKh);


                object objKh;

                // Database completion looks the contractor up by symbol, then by NIP, and fills
                // only fields that are still empty. The filled values reach both the document line
                // and the contractor recorded below.
                if (m_bUzupelaniajDaneKh)
                {
                    objKh = Telvotia.DBUtils.Sql.IdKontrahentaFromSymbol(strSymbolKh, _sqlConn);

                    if (objKh == null && strNIP != "")
                    {
                        objKh = Telvotia.DBUtils.Sql.IdKontrahentaFromNIP(strNIP, _sqlConn);
                    }

                    if (objKh != null)
                    {
                        IxrozaDaneKontrahenta kh = new IxrozaDaneKontrahenta((int)objKh, _sqlConn);

                        if (strNazwaPelnaKh == "" && kh != null)
                        {
                            strNazwaPelnaKh = kh.NazwaPelna;
                        }
                        if (strMiastoKh == "" && kh != null)
                        {
                            strMiastoKh = kh.Miejscowosc;
                        }

                        if (strKodPocztowyKh == "" && kh != null)
                        {
                            strKodPocztowyKh = kh.Kod;
                        }

                        if (strAdresKh == "" && kh != null)
                        {
                            strAdresKh = kh.Adres;
                        }

                    }
                }


                strWartosc = strWartosc.Replace("#PELNA_NAZWA#", strNazwaPelnaKh);
                strWartosc = strWartosc.Replace("#MIASTO_KH#", strMiastoKh);
                strWartosc = strWartosc.Replace("#KOD_POCZT#", strKodPocztowyKh);
                strWartosc = strWartosc.Replace("#ADRES#", strAdresKh);

				if (!m_bZapisujKontrahentow && strNIP == "")
				{
					strWartosc = strWartosc.Replace("#NIP#", "");
				}
				else
				{
	                strWartosc = strWartosc.Replace("#NIP#", strNIP);
				}
                
                object objJedenKontrahentKh = m_Kontrahenci[strSymbolKh];

                // A contractor is recorded under its symbol the first time it appears, unless the
                // row is the PA-without-NIP case. Its kind, country and names follow the same
                // rules as in ZapiszKasowy.
                if (objJedenKontrahentKh == null && !bcwierczObowiazkowy)
                {
                	Kontrahent obKh = new Kontrahent();
                    
                    obKh.strAdres = strAdresKh;
                    obKh.strSymbolKraju = strKrajKh;
                    obKh.strKraj = strKrajNKh;

                    if (obKh.strSymbolKraju.Length > 0 && obKh.strKraj.Length == 0)
                    {
                        object objNazwaKraju = Telvotia.DBUtils.Sql.GetValueFromQuery("select pa_Nazwa from sl_Panstwo where pa_KodPanstwaUE = '" + obKh.strSymbolKraju.Replace("'", "''") + "' ", _sqlConn );

                        if (objNazwaKraju != null)
                        {
                            obKh.strKraj = objNazwaKraju.ToString();
                        }
                    }

                    obKh.strRodzaj = ValueFromHashtable("Rodzaj", "STR", "0");
                    
                    if (m_strRodzajKh == "Dostawca" || m_strRodzajKh == "1")
                    {
                    	obKh.strRodzaj = "1";
                    }
                    else if (m_strRodzajKh == "Odbiorca" || m_strRodzajKh == "2")
                    {
                    	obKh.strRodzaj = "2";
                    }

                    obKh.strKodPocztowy = strKodPocztowyKh;
                    obKh.strMiasto = strMiastoKh;
                    obKh.strNazwa = strNazwaKh;
                    obKh.strNazwaPelna = strNazwaPelnaKh;

                    if (obKh.strNazwa.Length == 0)
                    {
                        obKh.strNazwa = obKh.strNazwaPelna;
                    }

                    if (obKh.strNazwa.Length > 50)
                    {
                        obKh.strNazwa = obKh.strNazwa.Substring(0, 50);
                    }

                    if (obKh.strNazwaPelna.Length == 0)
                    {
                        obKh.strNazwaPelna = obKh.strNazwa;
                    }

                    obKh.strSymbol = strSymbolKh;
                    obKh.strNIP = strNIP;


                	m_Kontrahenci.Add(strSymbolKh, obKh);
                }

                // The category comes from m_strKategoria when non-empty. The subtitle and place of
                // issue are always empty.
                if (m_strKategoria == "")
                {
                    strWartosc = strWartosc.Replace("#KATEGORIA#", ValueFromHashtable("Kategoria", "STR", ""));
                }
                else
                {
                    strWartosc = strWartosc.Replace("#KATEGORIA#", m_strKategoria.Replace("\"", "\"\""));
                }
                
                strWartosc = strWartosc.Replace("#KATEGORIA_PODTYTUL#", "");
                strWartosc = strWartosc.Replace("#MIEJSCE_WYSTAWIENIA#", "");

                strWartosc = strWartosc.Replace("#DATA_WYST#", ValueFromHashtable("Data wystawienia", "DT", "00000000"));

                // An explicit payment term consumes #PLAT_TERMIN# here. The computed term further
                // down fills it only for rows with no term or an unparsable one.
                string strDataTerminu = ValueFromHashtable("Termin płatności", "DT", "00000000");
                if (strDataTerminu != "00000000")
                {
                    strWartosc = strWartosc.Replace("#PLAT_TERMIN#", strDataTerminu);
                }

                // The sale date defaults to the issue date.
                strWartosc = strWartosc.Replace("#DATA_SPRZ#", ValueFromHashtable("Data sprzedaży", "DT", ValueFromHashtable("Data wystawienia", "DT", "00000000")));

                string strDataOtrzym = ValueFromHashtable("Data otrzymania", "DT", "00000000");

                // The card centre and the currency both default to 'PLN'. The currency also
                // decides how the exchange rate is chosen below.
                string strCentrumRozliczeniowe = ValueFromHashtable("Centrum rozliczeniowe", "STR", "PLN");
                strWartosc = strWartosc.Replace("#CENTRUM_KART#", strCentrumRozliczeniowe);

                string strWaluta = ValueFromHashtable("Waluta", "STR", "PLN");

                strWartosc = strWartosc.Replace("#WALUTA#", strWaluta);

                strWartosc = strWartosc.Replace("#WART_WYD_OPAK#", ValueFromHashtable("Wartość wydanych op.zwr.", "DEC", "0.0000"));
                strWartosc = strWartosc.Replace("#WART_PRZYJ_OPAK#", ValueFromHashtable("Wartość przyjętych op.zwr.", "DEC", "0.0000"));


                // The rate is read with a four-decimal format. A missing or unparsable rate comes
                // back as '1.0000', and '4.3' comes back as '4.3000'.
                string strKurs = ValueFromHashtable("Kurs waluty", "DEC", "1.0000", "0.0000");
                // PLN always gets 1.0000. Another currency uses the rate from the file unless that
                // rate is exactly 1.0000. In that case it uses the latest average rate dated
                // strictly before the earlier of the issue and sale dates, or 1.0000 without one.
                if (strWaluta == "PLN")
                {
                    strWartosc = strWartosc.Replace("#KURS#", "1.0000");
                }
                else
                {
                    if (strKurs != "1.0000")
                    {
                        strWartosc = strWartosc.Replace("#KURS#", strKurs);
                    }
                    else
                    {
                        DateTime dtDataWyst = DateTime.Today;
                        DateTime dtDataSpr = DateTime.Today;

                        string strDataWystStr = ValueFromHashtable("Data wystawienia", "DT", "00000000");
                        string strDataSprStr = ValueFromHashtable("Data sprzedaży", "DT", "00000000");

                        dtDataWyst = Utlis.DateTimeFromSQLString(strDataWystStr);
                        dtDataSpr = Utlis.DateTimeFromSQLString(strDataSprStr);

                        DateTime dtData = dtDataWyst;

                        if (dtDataSpr < dtData)
                        {
                            dtData = dtDataSpr;
                        }

                        object objKurs = Telvotia.DBUtils.Sql.GetValueFromQuery("select top 1 wk_Sredni from sl_WalutaKurs where wk_Symbol = '" + strWaluta.Replace("'", "''") + "' and wk_Data < '" + dtData.ToString("yyyyMMdd") + "' order by wk_Data desc", _sqlConn);

                        if (objKurs != null && objKurs != DBNull.Value)
                        {
                            // The cast expects the rate column to hold a decimal. Its text form is
                            // written with a dot and four decimals.
                            decimal decKurs = (decimal)objKurs;

                            strWartosc = strWartosc.Replace("#KURS#", decKurs.ToString("0.0000").Replace(",", "."));
                        }
                        else
                        {
                            strWartosc = strWartosc.Replace("#KURS#", strKurs);
                        }

                    }
                }

                // A missing received date becomes the delivery date when that option is on, taken
                // from the row or else from m_dtDataZakonczeniaDostawy. Otherwise it becomes the
                // issue date.
                if (strDataOtrzym == "00000000")
                {
                	if (m_bDatyZakonczeniaDostawy)
                	{
                        string strDataZakonczeniaDostawy2 = ValueFromHashtable("Data zakończenia dostawy", "DT", "00000000");

                        if (strDataZakonczeniaDostawy2 == "00000000")
                        {
                            strDataZakonczeniaDostawy2 = m_dtDataZakonczeniaDostawy.ToString("yyyyMMdd");
                        }                       

                        strDataOtrzym = strDataZakonczeniaDostawy2;
                    }
                	else
                	{
                	    strDataOtrzym = ValueFromHashtable("Data wystawienia", "DT", "00000000");                   
                	}
                }

                strWartosc = strWartosc.Replace("#DATA_OTRZYM#", strDataOtrzym);
                // The item count and the two price fields are fixed for every document.
                strWartosc = strWartosc.Replace("#LICZBA_POZYCJI#", "1");
                strWartosc = strWartosc.Replace("#WG_CEN_NETTO#", "1");
                strWartosc = strWartosc.Replace("#AKTYWNA_CENA#", "Cena ostatniej dost.");

                // The net value is parsed back from its four-decimal text. Zero, whether written
                // or missing, is replaced by the sum of the per-rate 'vat_' columns. Two such
                // columns at 100.00 and 50 give a net of 150.0000.
                string strNetto = ValueFromHashtable("Wartość netto", "DEC", "0.0000", "0.00");

                decimal decWartoscNetto = new decimal(0);

                decimal.TryParse(strNetto.Replace(".", ","), out decWartoscNetto);

                if (decWartoscNetto == new decimal(0))
                {
                    decWartoscNetto = WyliczNetto_JesliNieMa();

                }


                strWartosc = strWartosc.Replace("#WART_NETTO#", decWartoscNetto.ToString("0.0000").Replace(",", "."));
                // The VAT total is taken from the row only and is not derived from the rates.
                strWartosc = strWartosc.Replace("#WART_VAT#", ValueFromHashtable("Wartość VAT", "DEC", "0.0000"));



                // The payment term is limited to fourteen days after issue. A term more than 14
                // days out, or before the issue date, is replaced by issue plus 14. For an issue
                // on day D, terms D+30 and D-2 both become D+14, while D+10 stays. A missing term
                // reads as the far-future default and is therefore always replaced.
                string strDataDok = ValueFromHashtable("Data wystawienia", "DT", "00000000");
                DateTime dtDataOkres = Utlis.DateTimeFromSQLString(strDataDok);

                string strTerminPlat = ValueFromHashtable("Termin płatności", "DT", "20391231");
                DateTime dtDataTermin = Utlis.DateTimeFromSQLString(strTerminPlat);

                TimeSpan dtRozn = dtDataTermin - dtDataOkres;


                if (dtRozn.Days > 14 || dtRozn.Days < 0)
                {
                    dtDataTermin = dtDataOkres.AddDays(14);
                }

                strWartosc = strWartosc.Replace("#PLAT_TERMIN#", dtDataTermin.ToString("yyyyMMdd"));
                // Payment amounts, cost and payment form are copied from the row. The amounts
                // default to 0.0000.
                strWartosc = strWartosc.Replace("#DOK_GOTOWKA#", ValueFromHashtable("Zapłacono gotówką", "DEC", "0.0000"));
                strWartosc = strWartosc.Replace("#ZAPLACONO_KREDYT#", ValueFromHashtable("Płatność kredytowa - kwota", "DEC", "0.0000"));
                strWartosc = strWartosc.Replace("#KREDYT_NAZWA#", ValueFromHashtable("Płatność kredytowa - nazwa", "STR", ""));

                strWartosc = strWartosc.Replace("#ZAPLACONO_KARTA#", ValueFromHashtable("Zapłacono kartą", "DEC", "0.0000"));
                strWartosc = strWartosc.Replace("#KOSZT#", ValueFromHashtable("Koszt", "DEC", "0.0000"));
				strWartosc = strWartosc.Replace("#FORMA_PLATNOSCI#", ValueFromHashtable("Forma płatności", "STR", ""));
				// A true cash-method flag writes 100 into the #ZALICZKOWA# field, and anything
				// else writes 0.
				string strMetodaKasowa = ValueFromHashtable("Metoda kasowa", "BIT", "0");
				
				if (strMetodaKasowa == "1")
				{
	                strWartosc = strWartosc.Replace("#ZALICZKOWA#", "100");				
				}
				else
				{
	                strWartosc = strWartosc.Replace("#ZALICZKOWA#", "0");
				}
                strWartosc = strWartosc.Replace("#WYSTAWIL#", ValueFromHashtable("Wystawił", "STR", ""));
                strWartosc = strWartosc.Replace("#UWAGI#", ValueFromHashtable("Uwagi", "STR", ""));


                if (m_strTypTransakcjiVAT != null && m_strTypTransakcjiVAT != "")
                {
                    strWartosc = strWartosc.Replace("#RODZAJ_TRANSAKCJI_VAT#", m_strTypTransakcjiVAT);
                }
                else
                {
                    strWartosc = strWartosc.Replace("#RODZAJ_TRANSAKCJI_VAT#", ValueFromHashtable("Rodzaj transakcji VAT", "INT", "0"));
                }


                // A gross value other than 0.0000 goes into both the gross and the total fields.
                // Otherwise ZapiszStawkiVATPre sums net plus VAT over the rates without writing
                // anything. Net 100 at rate 23 with no VAT given yields 123.0000.
                string strWartBrutto = ValueFromHashtable("Wartość brutto", "DEC", "0.0000");
                if (strWartBrutto != "0.0000")
                {
                    strWartosc = strWartosc.Replace("#WART_BRUTTO#", ValueFromHashtable("Wartość brutto", "DEC", "0.0000"));

                    strWartosc = strWartosc.Replace("#DOK_WARTOSCRAZEM#", ValueFromHashtable("Wartość brutto", "DEC", "0.0000"));
                }
                else
                {
                    decimal decWartoscBrutto = new decimal(0);

                    ZapiszStawkiVATPre(ref decWartoscBrutto);

                    strWartosc = strWartosc.Replace("#WART_BRUTTO#", decWartoscBrutto.ToString("0.0000").Replace(",", "."));

                    strWartosc = strWartosc.Replace("#DOK_WARTOSCRAZEM#", decWartoscBrutto.ToString("0.0000").Replace(",", "."));

                }

                m_PlikEPP.WriteLine(strWartosc);


                m_PlikEPP.WriteLine();

                // The VAT lines follow the document in its contents section.
                m_PlikEPP.WriteLine(_strZawartosc);
                ZapiszStawkiVAT();
                m_PlikEPP.WriteLine();
                return 1;
                
            }
            catch (Exception )
            {

                return 2;

            }
        }

        /// <summary>
        /// Builds the comma-separated JPK VAT row for the current row. Each of the twenty-seven
        /// flags is read as a bit, 0 when absent or unreadable, and the document type as an
        /// integer, 0 by default.
        /// </summary>
        private string UtworzWierszJPKVAT()
        {
            string strZapis = _strJPKVAT;

            strZapis = strZapis.Replace("#JPK_SW#", ValueFromHashtable("JPK VAT - SW", "BIT", "0"));
            strZapis = strZapis.Replace("#JPK_EE#", ValueFromHashtable("JPK VAT - EE", "BIT", "0"));
            strZapis = strZapis.Replace("#JPK_TP#", ValueFromHashtable("JPK VAT - TP", "BIT", "0"));
            strZapis = strZapis.Replace("#JPK_TTWNT#", ValueFromHashtable("JPK VAT - TT_WNT", "BIT", "0"));
            strZapis = strZapis.Replace("#JPK_TTD#", ValueFromHashtable("JPK VAT - TT_D", "BIT", "0"));
            strZapis = strZapis.Replace("#JPK_MRT#", ValueFromHashtable("JPK VAT - MR_T", "BIT", "0"));
            strZapis = strZapis.Replace("#JPK_MRUZ#", ValueFromHashtable("JPK VAT - MR_UZ", "BIT", "0"));
            strZapis = strZapis.Replace("#JPK_I42#", ValueFromHashtable("JPK VAT - I_42", "BIT", "0"));
            strZapis = strZapis.Replace("#JPK_I63#", ValueFromHashtable("JPK VAT - I_63", "BIT", "0"));
            strZapis = strZapis.Replace("#JPK_BSPV#", ValueFromHashtable("JPK VAT - B_SPV", "BIT", "0"));
            strZapis = strZapis.Replace("#JPK_BSPV_DOST#", ValueFromHashtable("JPK VAT - B_SPV_DOSTAWA", "BIT", "0"));
            strZapis = strZapis.Replace("#JPK_BSPV_PROW#", ValueFromHashtable("JPK VAT - B_SPV_PROWIZJA", "BIT", "0"));
            strZapis = strZapis.Replace("#JPK_MPP#", ValueFromHashtable("JPK VAT - MPP", "BIT", "0"));
            strZapis = strZapis.Replace("#JPK_IMP#", ValueFromHashtable("JPK VAT - IMP", "BIT", "0"));
            strZapis = strZapis.Replace("#JPK_01#", ValueFromHashtable("JPK VAT - 01", "BIT", "0"));
            strZapis = strZapis.Replace("#JPK_02#", ValueFromHashtable("JPK VAT - 02", "BIT", "0"));
            strZapis = strZapis.Replace("#JPK_03#", ValueFromHashtable("JPK VAT - 03", "BIT", "0"));
            strZapis = strZapis.Replace("#JPK_04#", ValueFromHashtable("JPK VAT - 04", "BIT", "0"));
            strZapis = strZapis.Replace("#JPK_05#", ValueFromHashtable("JPK VAT - 05", "BIT", "0"));
            strZapis = strZapis.Replace("#JPK_06#", ValueFromHashtable("JPK VAT - 06", "BIT", "0"));
            strZapis = strZapis.Replace("#JPK_07#", ValueFromHashtable("JPK VAT - 07", "BIT", "0"));
            strZapis = strZapis.Replace("#JPK_08#", ValueFromHashtable("JPK VAT - 08", "BIT", "0"));
            strZapis = strZapis.Replace("#JPK_09#", ValueFromHashtable("JPK VAT - 09", "BIT", "0"));
            strZapis = strZapis.Replace("#JPK_10#", ValueFromHashtable("JPK VAT - 10", "BIT", "0"));
            strZapis = strZapis.Replace("#JPK_11#", ValueFromHashtable("JPK VAT - 11", "BIT", "0"));
            strZapis = strZapis.Replace("#JPK_12#", ValueFromHashtable("JPK VAT - 12", "BIT", "0"));
            strZapis = strZapis.Replace("#JPK_13#", ValueFromHashtable("JPK VAT - 13", "BIT", "0"));
            strZapis = strZapis.Replace("#TYP_DOK_RO#", ValueFromHashtable("JPK VAT - Typ dokumentu", "INT", "0"));


            return strZapis;
        }

        /// <summary>
        /// Sums the row's 'vat_' net values over the visible VAT rates. Values are parsed after
        /// only swapping '.' for ',', so text carrying spaces or 'zł' fails to parse and adds
        /// nothing. A rate without a column adds nothing either. Any exception, such as from a null
        /// table, returns zero.
        /// </summary>
        public decimal WyliczNetto_JesliNieMa()
        {
            try
            {
                decimal decSuma = new decimal(0);

                DataTable VAT = Telvotia.DBUtils.Sql.TableFromQuery("SELECT vat_Id, vat_Symbol,vat_Stawka from sl_StawkaVAT where vat_CzyWidoczna = 1", _sqlConn);

                foreach (DataRow row in VAT.Rows)
                {
                    if (m_Wartosci.ContainsKey("vat_" + row["vat_Symbol"].ToString()))
                    {
                        string strWartosc = m_Wartosci["vat_" + row["vat_Symbol"].ToString()].ToString();
                        decimal decWartosc = new decimal(0);

                        if (decimal.TryParse(strWartosc.Replace(".", ","), out decWartosc))
                        {
                            decSuma = decSuma + decWartosc;
                        }

                    }
                }

                return decSuma;
            }
            catch (Exception )
            {
                return new decimal(0);
            }
        }

        /// <summary>
        /// Adds the gross value of each VAT rate of the current row to the ref total and writes
        /// nothing to the file. Zapisz uses it when the row gives no gross value. It has the same
        /// two modes as ZapiszStawkiVAT: one rate from 'StawkaVAT' with 'NettoW1Stawce', or every
        /// visible rate that has a 'vat_' column. Errors are logged or swallowed, and the total
        /// keeps whatever it had reached.
        /// </summary>
        public void ZapiszStawkiVATPre(ref decimal cyWartoscBruttoRazem)
        {
            try
            {

                DataTable VAT = Telvotia.DBUtils.Sql.TableFromQuery("SELECT vat_Id, vat_Symbol,vat_Stawka from sl_StawkaVAT where vat_CzyWidoczna = 1", _sqlConn);

                if (m_Wartosci.ContainsKey("StawkaVAT") && m_Wartosci.ContainsKey("NettoW1Stawce"))
                {
                    string strVatZawartosc = _strVatZawartosc7;


                    // The rate text loses '%' and surrounding spaces. An empty text takes
                    // m_strPustySymbolStawkiVAT.
                    string strStawka = m_Wartosci["StawkaVAT"].ToString().Replace("%", "").Trim();

                    if (strStawka == "")
                    {
                        strStawka = m_strPustySymbolStawkiVAT;
                    }

                    //Pierwszy sposób:
                    //Symbol np 23

                    string strNetto = m_Wartosci["NettoW1Stawce"].ToString();

                    // The rate is found by symbol first, then by numeric value, then by the value
                    // times 100, so '0.23' that matches neither is tried as 23. Text that does not
                    // parse leaves decStawka at zero from TryParse, which skips the last query.
                    object objVatSpr = Telvotia.DBUtils.Sql.GetValueFromQuery("SELECT vat_Id from sl_StawkaVat where vat_Symbol = '" + strStawka.Replace("'", "''") + "' order by vat_Id ", _sqlConn);

                    if (objVatSpr == null)
                    {
                        decimal decStawka = new decimal(-1);

                        if (decimal.TryParse(strStawka.Replace(".", ",").Replace("%", "").Trim(), out decStawka))
                        {
                            objVatSpr = Telvotia.DBUtils.Sql.GetValueFromQuery("SELECT vat_Id from sl_StawkaVat where vat_Stawka = " + decStawka.ToString().Replace(",", ".") + " order by vat_Id ", _sqlConn); 
                        }

                        if (objVatSpr == null && decStawka != 0)
                        {
                            decStawka = decStawka*100;
                            objVatSpr = Telvotia.DBUtils.Sql.GetValueFromQuery("SELECT vat_Id from sl_StawkaVat where vat_Stawka = " + decStawka.ToString().Replace(",", ".") + " order by vat_Id ", _sqlConn); 
                        
                        }
                    }

                    if (objVatSpr == null)
                    {
                        BriralorLog.getInstance().SimpleWriteToLogAppend("Nie znaleziono stawki VAT: " + strStawka, "BledyImportu.txt");

                    }


                    DataTable StawkaVat = Telvotia.DBUtils.Sql.TableFromQuery("SELECT vat_Symbol,vat_Stawka from sl_StawkaVat where vat_Id = " + objVatSpr.ToString(), _sqlConn);

                    try
                    {
                        strVatZawartosc = strVatZawartosc.Replace("#VAT_SYMBOL#", StawkaVat.Rows[0]["vat_Symbol"].ToString());
                        strVatZawartosc = strVatZawartosc.Replace("#VAT_PROC#", StawkaVat.Rows[0]["vat_Stawka"].ToString().Replace(",", "."));

                        decimal decWartoscNetto = new decimal(0);

                        if (!decimal.TryParse(strNetto.Replace(".", ",").Replace("zł", "").Trim().Replace(" ", ""), out decWartoscNetto))
                        {
                            BriralorLog.getInstance().SimpleWriteToLogAppend("Błąd przy ustawianiu wartości: vat_" + StawkaVat.Rows[0]["vat_Symbol"].ToString() + " wartość :" + strNetto, "BledyImportu.txt");
                        }
                        else
                        {
                            decimal decStawka = (decimal)StawkaVat.Rows[0]["vat_Stawka"];
                            // A missing key reads as null from the Hashtable, so the computed VAT
                            // stays in place.
                            object objVatWart = m_Wartosci["VATW1Stawce"];

                            string strVat = "";
                            if (objVatWart != null)
                            {
                                strVat = objVatWart.ToString();
                            }

                            // VAT is net times rate over 100, rounded to two places with halves
                            // away from zero. Net 0.50 at rate 5 gives 0.025, which rounds to
                            // 0.03. A parsable 'VATW1Stawce' replaces the computed value.
                            decimal decWartoscVAT = decimal.Round((decWartoscNetto * decStawka) / 100, 2, MidpointRounding.AwayFromZero);

                            if (strVat != "")
                            {
                                decimal decWartoscVATPod = new decimal(0);

                                if (decimal.TryParse(strVat.Replace(".", ","), out decWartoscVATPod))
                                {
                                    decWartoscVAT = decWartoscVATPod;
                                }
                            }

                            // Gross is net plus VAT, and the ref total grows by it.
                            decimal decWartoscBrutto = decWartoscNetto + decWartoscVAT;
                            cyWartoscBruttoRazem = cyWartoscBruttoRazem + decWartoscBrutto;

                            strVatZawartosc = strVatZawartosc.Replace("#WART_NETTO#", decWartoscNetto.ToString("0.00").Replace(",", ".") + "00");
                            strVatZawartosc = strVatZawartosc.Replace("#WART_VAT#", decWartoscVAT.ToString("0.00").Replace(",", ".") + "00");
                            strVatZawartosc = strVatZawartosc.Replace("#WART_BRUTTO#", decWartoscBrutto.ToString("0.00").Replace(",", ".") + "00");
                            strVatZawartosc = strVatZawartosc.Replace("#WART_VAT_CALK#", "0.0000");
                            strVatZawartosc = strVatZawartosc.Replace("#WART_BRUTTO_CALK#", "0.0000");
                            strVatZawartosc = strVatZawartosc.Replace("#WART_NETTO_CALK#", "0.0000");
                            strVatZawartosc = strVatZawartosc.Replace("#WART_VAT_POP#", "0.0000");
                            strVatZawartosc = strVatZawartosc.Replace("#WART_BRUTTO_POP#", "0.0000");
                            strVatZawartosc = strVatZawartosc.Replace("#WART_NETTO_POP#", "0.0000");
                            strVatZawartosc = strVatZawartosc.Replace("#WART_NET_MARZA#", "0.0000");
                            strVatZawartosc = strVatZawartosc.Replace("#WART_VAT_MARZA#", "0.0000");
                            strVatZawartosc = strVatZawartosc.Replace("#WART_BRUTTO_MARZA#", "0.0000");
                            strVatZawartosc = strVatZawartosc.Replace("#WART_NABYCIA_MARZA#", "0.0000");

                        }

                    }
                    catch (Exception e)
                    {
                        BriralorLog.getInstance().SimpleWriteToLogAppend("Wystąpił błąd: " + e.Message.ToString(), "BledyImportu.txt");
                    }


                }
                else
                {
                    // Per-rate mode walks every visible rate and uses those that have a 'vat_'
                    // column. A parsable 'VATvat_' column replaces the computed VAT for that rate.
                    foreach (DataRow row in VAT.Rows)
                    {
                        if (m_Wartosci.ContainsKey("vat_" + row["vat_Symbol"].ToString()))
                        {
                            string strVatZawartosc = _strVatZawartosc7;

                            strVatZawartosc = strVatZawartosc.Replace("#VAT_SYMBOL#", row["vat_Symbol"].ToString());
                            strVatZawartosc = strVatZawartosc.Replace("#VAT_PROC#", row["vat_Stawka"].ToString().Replace(",", "."));

                            string strNetto = m_Wartosci["vat_" + row["vat_Symbol"].ToString()].ToString();

                            decimal decWartoscNetto = new decimal(0);

                            if (!decimal.TryParse(strNetto.Replace(".", ",").Replace("zł", "").Trim().Replace(" ", ""), out decWartoscNetto))
                            {
                                BriralorLog.getInstance().SimpleWriteToLogAppend("Błąd przy ustawianiu wartości: vat_" + row["vat_Symbol"].ToString() + " wartość :" + strNetto, "BledyImportu.txt");
                            }
                            else
                            {
                                decimal decStawka = (decimal)row["vat_Stawka"];
                                decimal decWartoscVAT = decimal.Round((decWartoscNetto * decStawka) / 100, 2, MidpointRounding.AwayFromZero);

                                if (m_Wartosci.ContainsKey("VATvat_" + row["vat_Symbol"].ToString()))
                                {
                                    decimal decWartoscVATPod = new decimal(0);
                                    string strVat = m_Wartosci["VATvat_" + row["vat_Symbol"].ToString()].ToString();
                                    if (!decimal.TryParse(strVat.Replace(".", ",").Replace("zł", "").Trim().Replace(" ", "")
                                                          , out decWartoscVATPod))
                                    {
                                        BriralorLog.getInstance().SimpleWriteToLogAppend(
                                            "Błąd przy ustawianiu wartości VAT: VATvat_" + row["vat_Symbol"].ToString() +
                                            " wartość :" + strNetto, "BledyImportu.txt");
                                    }
                                    else
                                    {
                                        decWartoscVAT = decWartoscVATPod;
                                    }
                                }

                                decimal decWartoscBrutto = decWartoscNetto + decWartoscVAT;
                                cyWartoscBruttoRazem = cyWartoscBruttoRazem + decWartoscBrutto;

                                strVatZawartosc = strVatZawartosc.Replace("#WART_NETTO#", decWartoscNetto.ToString("0.00").Replace(",", ".") + "00");
                                strVatZawartosc = strVatZawartosc.Replace("#WART_VAT#", decWartoscVAT.ToString("0.00").Replace(",", ".") + "00");
                                strVatZawartosc = strVatZawartosc.Replace("#WART_BRUTTO#", decWartoscBrutto.ToString("0.00").Replace(",", ".") + "00");
                                strVatZawartosc = strVatZawartosc.Replace("#WART_VAT_CALK#", "0.0000");
                                strVatZawartosc = strVatZawartosc.Replace("#WART_BRUTTO_CALK#", "0.0000");
                                strVatZawartosc = strVatZawartosc.Replace("#WART_NETTO_CALK#", "0.0000");
                                strVatZawartosc = strVatZawartosc.Replace("#WART_VAT_POP#", "0.0000");
                                strVatZawartosc = strVatZawartosc.Replace("#WART_BRUTTO_POP#", "0.0000");
                                strVatZawartosc = strVatZawartosc.Replace("#WART_NETTO_POP#", "0.0000");
                            }

                        }
                        else
                        {
                            Console.WriteLine("Brak stawki VAT: " + row["vat_Symbol"].ToString());
                        }

                    }
                }

            }
            catch (Exception )
            {

            }
        }

        /// <summary>
        /// Writes the contents lines of the current document, one per VAT rate, with the same modes
        /// and amounts as ZapiszStawkiVATPre. Amounts are written with two decimals padded by 00,
        /// so 1234.5 appears as 1234.5000. If no visible rate has a column, or every value fails to
        /// parse, a single zero line is written instead.
        /// </summary>
        public void ZapiszStawkiVAT()
        {
            try
            {
                bool bCzyJest = false;
                // Single-rate mode looks rates up without the visibility filter. Per-rate mode
                // uses only the visible rates read here.
                DataTable VAT = Telvotia.DBUtils.Sql.TableFromQuery("SELECT vat_Id, vat_Symbol,vat_Stawka from sl_StawkaVAT where vat_CzyWidoczna = 1", _sqlConn);

                if (m_Wartosci.ContainsKey("StawkaVAT") && m_Wartosci.ContainsKey("NettoW1Stawce"))
                {
                    string strVatZawartosc = _strVatZawartosc7;

                    string strStawka = m_Wartosci["StawkaVAT"].ToString().Replace("%", "").Trim();

                    if (strStawka == "")
                    {
                        strStawka = m_strPustySymbolStawkiVAT;
                    }

                    //Pierwszy sposób:
                    //Symbol np 23

                    string strNetto = m_Wartosci["NettoW1Stawce"].ToString();

                    object objVatSpr = Telvotia.DBUtils.Sql.GetValueFromQuery("SELECT vat_Id from sl_StawkaVat where vat_Symbol = '" + strStawka.Replace("'", "''") + "' order by vat_Id ", _sqlConn);

                    if (objVatSpr == null)
                    {
                        // ZapiszStawkiVAT also retries the symbol with its dots removed, so 'A.B'
                        // is looked up as 'AB'. ZapiszStawkiVATPre does not take this step.
                        objVatSpr = Telvotia.DBUtils.Sql.GetValueFromQuery("SELECT vat_Id from sl_StawkaVat where vat_Symbol = '" + strStawka.Replace(".", "").Replace("'", "''") + "' order by vat_Id ", _sqlConn);
                    }

                    if (objVatSpr == null)
                    {
                        decimal decStawka = new decimal(-1);

                        if (decimal.TryParse(strStawka.Replace(".", ",").Replace("%", "").Trim(), out decStawka))
                        {
                            objVatSpr = Telvotia.DBUtils.Sql.GetValueFromQuery("SELECT vat_Id from sl_StawkaVat where vat_Stawka = " + decStawka.ToString().Replace(",", ".") + " order by vat_Id ", _sqlConn);
                        }

                        if (objVatSpr == null && decStawka != 0)
                        {
                            decStawka = decStawka * 100;
                            objVatSpr = Telvotia.DBUtils.Sql.GetValueFromQuery("SELECT vat_Id from sl_StawkaVat where vat_Stawka = " + decStawka.ToString().Replace(",", ".") + " order by vat_Id ", _sqlConn);

                        }
                    }

                    if (objVatSpr == null)
                    {
                        BriralorLog.getInstance().SimpleWriteToLogAppend("Nie znaleziono stawki VAT: " + strStawka, "BledyImportu.txt");

                    }


                    DataTable StawkaVat = Telvotia.DBUtils.Sql.TableFromQuery("SELECT vat_Symbol,vat_Stawka from sl_StawkaVat where vat_Id = " + objVatSpr.ToString(), _sqlConn);

                    try
                    {
                        strVatZawartosc = strVatZawartosc.Replace("#VAT_SYMBOL#", StawkaVat.Rows[0]["vat_Symbol"].ToString());
                        strVatZawartosc = strVatZawartosc.Replace("#VAT_PROC#", StawkaVat.Rows[0]["vat_Stawka"].ToString().Replace(",", "."));

                        decimal decWartoscNetto = new decimal(0);

                        if (!decimal.TryParse(strNetto.Replace(".", ",").Replace("zł", "").Trim().Replace(" ", ""), out decWartoscNetto))
                        {
                            BriralorLog.getInstance().SimpleWriteToLogAppend("Błąd przy ustawianiu wartości: vat_" + StawkaVat.Rows[0]["vat_Symbol"].ToString() + " wartość :" + strNetto, "BledyImportu.txt");
                        }
                        else
                        {
                            decimal decStawka = (decimal)StawkaVat.Rows[0]["vat_Stawka"];
                            object objVatWart = m_Wartosci["VATW1Stawce"];

                            string strVat = "";
                            if (objVatWart != null)
                            {
                                strVat = objVatWart.ToString();
                            }

                            decimal decWartoscVAT = decimal.Round((decWartoscNetto * decStawka) / 100, 2, MidpointRounding.AwayFromZero);

                            if (strVat != "")
                            {
                                decimal decWartoscVATPod = new decimal(0);

                                if (decimal.TryParse(strVat.Replace(".", ","), out decWartoscVATPod))
                                {
                                    decWartoscVAT = decWartoscVATPod;
                                }
                            }

                            decimal decWartoscBrutto = decWartoscNetto + decWartoscVAT;

                            strVatZawartosc = strVatZawartosc.Replace("#WART_NETTO#", decWartoscNetto.ToString("0.00").Replace(",", ".") + "00");
                            strVatZawartosc = strVatZawartosc.Replace("#WART_VAT#", decWartoscVAT.ToString("0.00").Replace(",", ".") + "00");
                            strVatZawartosc = strVatZawartosc.Replace("#WART_BRUTTO#", decWartoscBrutto.ToString("0.00").Replace(",", ".") + "00");
                            strVatZawartosc = strVatZawartosc.Replace("#WART_VAT_CALK#", "0.0000");
                            strVatZawartosc = strVatZawartosc.Replace("#WART_BRUTTO_CALK#", "0.0000");
                            strVatZawartosc = strVatZawartosc.Replace("#WART_NETTO_CALK#", "0.0000");
                            strVatZawartosc = strVatZawartosc.Replace("#WART_VAT_POP#", "0.0000");
                            strVatZawartosc = strVatZawartosc.Replace("#WART_BRUTTO_POP#", "0.0000");
                            strVatZawartosc = strVatZawartosc.Replace("#WART_NETTO_POP#", "0.0000");
                            strVatZawartosc = strVatZawartosc.Replace("#WART_NET_MARZA#", "0.0000");
                            strVatZawartosc = strVatZawartosc.Replace("#WART_VAT_MARZA#", "0.0000");
                            strVatZawartosc = strVatZawartosc.Replace("#WART_BRUTTO_MARZA#", "0.0000");
                            strVatZawartosc = strVatZawartosc.Replace("#WART_NABYCIA_MARZA#", "0.0000");

                            m_PlikEPP.WriteLine(strVatZawartosc);

                            bCzyJest = true;

                        }

                    }
                    catch (Exception e)
                    {
                        BriralorLog.getInstance().SimpleWriteToLogAppend("Wystąpił błąd: " + e.Message.ToString(), "BledyImportu.txt");
                    }


                }
                else
                {
                    foreach (DataRow row in VAT.Rows)
                    {
                        if (m_Wartosci.ContainsKey("vat_" + row["vat_Symbol"].ToString()))
                        {
                            string strVatZawartosc = _strVatZawartosc7;

                            strVatZawartosc = strVatZawartosc.Replace("#VAT_SYMBOL#", row["vat_Symbol"].ToString());
                            strVatZawartosc = strVatZawartosc.Replace("#VAT_PROC#", row["vat_Stawka"].ToString().Replace(",", "."));

                            string strNetto = m_Wartosci["vat_" + row["vat_Symbol"].ToString()].ToString();

                            decimal decWartoscNetto = new decimal(0);

                            if (!decimal.TryParse(strNetto.Replace(".", ",").Replace("zł", "").Trim().Replace(" ", ""), out decWartoscNetto))
                            {
                                BriralorLog.getInstance().SimpleWriteToLogAppend("Błąd przy ustawianiu wartości: vat_" + row["vat_Symbol"].ToString() + " wartość :" + strNetto, "BledyImportu.txt");
                            }
                            else
                            {
                                decimal decStawka = (decimal)row["vat_Stawka"];
                                decimal decWartoscVAT = decimal.Round((decWartoscNetto * decStawka) / 100, 2, MidpointRounding.AwayFromZero);

                                if (m_Wartosci.ContainsKey("VATvat_" + row["vat_Symbol"].ToString()))
                                {
                                    decimal decWartoscVATPod = new decimal(0);
                                    string strVat = m_Wartosci["VATvat_" + row["vat_Symbol"].ToString()].ToString();
                                    if (!decimal.TryParse(strVat.Replace(".", ",").Replace("zł", "").Trim().Replace(" ", "")
                                                          , out decWartoscVATPod))
                                    {
                                        BriralorLog.getInstance().SimpleWriteToLogAppend(
                                            "Błąd przy ustawianiu wartości VAT: VATvat_" + row["vat_Symbol"].ToString() +
                                            " wartość :" + strNetto, "BledyImportu.txt");
                                    }
                                    else
                                    {
                                        decWartoscVAT = decWartoscVATPod;
                                    }
                                }

                                decimal decWartoscBrutto = decWartoscNetto + decWartoscVAT;

                                strVatZawartosc = strVatZawartosc.Replace("#WART_NETTO#", decWartoscNetto.ToString("0.00").Replace(",", ".") + "00");
                                strVatZawartosc = strVatZawartosc.Replace("#WART_VAT#", decWartoscVAT.ToString("0.00").Replace(",", ".") + "00");
                                strVatZawartosc = strVatZawartosc.Replace("#WART_BRUTTO#", decWartoscBrutto.ToString("0.00").Replace(",", ".") + "00");
                                strVatZawartosc = strVatZawartosc.Replace("#WART_VAT_CALK#", "0.0000");
                                strVatZawartosc = strVatZawartosc.Replace("#WART_BRUTTO_CALK#", "0.0000");
                                strVatZawartosc = strVatZawartosc.Replace("#WART_NETTO_CALK#", "0.0000");
                                strVatZawartosc = strVatZawartosc.Replace("#WART_VAT_POP#", "0.0000");
                                strVatZawartosc = strVatZawartosc.Replace("#WART_BRUTTO_POP#", "0.0000");
                                strVatZawartosc = strVatZawartosc.Replace("#WART_NETTO_POP#", "0.0000");
                                strVatZawartosc = strVatZawartosc.Replace("#WART_NET_MARZA#", "0.0000");
                                strVatZawartosc = strVatZawartosc.Replace("#WART_VAT_MARZA#", "0.0000");
                                strVatZawartosc = strVatZawartosc.Replace("#WART_BRUTTO_MARZA#", "0.0000");
                                strVatZawartosc = strVatZawartosc.Replace("#WART_NABYCIA_MARZA#", "0.0000");

                                m_PlikEPP.WriteLine(strVatZawartosc);

                                bCzyJest = true;

                            }

                        }
                        else
                        {
                            Console.WriteLine("Brak stawki VAT: " + row["vat_Symbol"].ToString());

                        }

                    }
                }

                // The zero line keeps the section from being empty. It carries a fixed symbol and
                // rate text with every amount at 0.0000.
                if (!bCzyJest)
                {
                    m_PlikEPP.WriteLine("\"23\",23,0.0000,0.0000,0.0000,0.0000,0.0000,0.0000,0.0000,0.0000,0.0000,0.0000,0.0000,0.0000,0.0000,0.0000,0.0000,0.0000");
                }
            }
            catch (Exception )
            {

            }
        }

        /// <summary>
        /// Opens the output file in Windows-1250, replacing any earlier content, recreates
        /// m_Kontrahenci and writes the info section. m_bDatyZakonczeniaDostawy, m_bWersja107 and
        /// m_strMagazyn must be set beforehand. Any exception is logged to Errors.txt. If the
        /// writer itself could not be created, m_PlikEPP keeps its previous value and later writes
        /// fail.
        /// </summary>
        public void InitDokument(string strFileName)
        {
            try
            {
                string strFN = strFileName;

                m_PlikEPP = new StreamWriter(strFN, false, System.Text.Encoding.GetEncoding("Windows-1250"));

                m_Kontrahenci = new Hashtable();

                m_PlikEPP.WriteLine(_strInfo);

                string strWartosc = _strInfoData;

                // The delivery-date option changes only the version text. The 107 layout then
                // replaces the whole line, so it wins when both are set.
                if (m_bDatyZakonczeniaDostawy)
                {
                    strWartosc = _strInfoData.Replace("\"1.05.1\"", "\"1.05.4\"");
                }


                if (m_bWersja107)
                {
                    strWartosc = _strInfoData8;
                }

                // New contractor numbering starts from the largest existing id plus one, or 1 for
                // an empty table. A null result sets 0.
                object objMaxID = Telvotia.DBUtils.Sql.GetValueFromQuery("SELECT IsNull(max(kh_Id),0)+1 from kh__Kontrahent",_sqlConn);
                if (objMaxID != null)
                {
                    m_nLpNowychKontrahentow = (int)objMaxID;
                }
                else
                {
                    m_nLpNowychKontrahentow = 0;
                }
                
                // The period runs from the first to the last day of the current month. The end is
                // the first of the next month minus one day, so in a 30-day month it is day 30.
                DateTime dtData = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                DateTime dtDataDo = dtData.AddMonths(1).AddDays(-1);

                strWartosc = strWartosc.Replace("#DATA_OD#", dtData.ToString("yyyyMMdd"));
                strWartosc = strWartosc.Replace("#DATA_DO#", dtDataDo.ToString("yyyyMMdd"));
                strWartosc = strWartosc.Replace("#DATA_GODZ_KOMUNIKACJI#", DateTime.Now.ToString("yyyyMMddHHmmss"));
                strWartosc = strWartosc.Replace("#WYSTAWIL#", "Jan Kowalski");
                // Quotes in the warehouse name are doubled. A null name throws here and is logged;
                // by then the info marker is written but the info line is not.
                strWartosc = strWartosc.Replace("#MAG#", m_strMagazyn.Replace("\"", "\"\""));


                m_PlikEPP.WriteLine(strWartosc);

                m_PlikEPP.WriteLine();

            }
            catch (Exception ex) 
            {
            	BriralorLog.getInstance().SimpleWriteToLogAppend("Błąd w funkcji InitDokument: " + ex.Message.ToString(), "Errors.txt");
            	
            }
        }

        /// <summary>
        /// Ends the file after the last row. It writes the contractor section when contractors are
        /// saved and clears m_Kontrahenci. It then closes the writer, directly or through
        /// ZapiszDatyZakonczeniaDostawy or ZapiszKoncowkeWer107 depending on the flags. Every path
        /// closes m_PlikEPP, so no writes may follow.
        /// </summary>
        public void ZapiszDokument()
        {
            if (m_bZapisujKontrahentow)
            {
                m_PlikEPP.WriteLine(_strNaglowek);
                m_PlikEPP.WriteLine(_strKontrahenci);
                m_PlikEPP.WriteLine("");
                m_PlikEPP.WriteLine(_strZawartosc);

                string strKH;
                
                // Hashtable enumeration is not in insertion order, so contractors appear in hash
                // order rather than the order rows introduced them.
                foreach (object obKey in m_Kontrahenci.Keys)
                {
                    Kontrahent Kh = (Kontrahent)m_Kontrahenci[obKey];

                    strKH = _strKontrahenciZawartosc;

                    strKH = strKH.Replace("#DOSTAWCA_ODBIORCA#", Kh.strRodzaj);
                    strKH = strKH.Replace("#SYMBOL_KH#", Kh.strSymbol);
                    strKH = strKH.Replace("#NAZWA_KH#", Kh.strNazwa);
                    strKH = strKH.Replace("#NAZWA_PELNA#", Kh.strNazwaPelna);
                    strKH = strKH.Replace("#MIASTO#", Kh.strMiasto);
                    strKH = strKH.Replace("#KOD_POCZTOWY#", Kh.strKodPocztowy);
                    strKH = strKH.Replace("#ADRES#", Kh.strAdres);
                    strKH = strKH.Replace("#NIP#", Kh.strNIP);
                    // Fields the import does not carry are written empty.
                    strKH = strKH.Replace("#REGON#", "");
                    strKH = strKH.Replace("#TELEFON#", "");
                    strKH = strKH.Replace("#EMAIL#", "");
                    strKH = strKH.Replace("#BANK#", "");
                    strKH = strKH.Replace("#WWW#", "");
                    strKH = strKH.Replace("#RACHUNEK#", "");
                    strKH = strKH.Replace("#KRAJ#", Kh.strKraj);
                    strKH = strKH.Replace("#SYMBOL_KRAJU#", Kh.strSymbolKraju);
                                            

                    m_PlikEPP.WriteLine(strKH);


                }
            }
            m_Kontrahenci.Clear();

            // Without either option the file ends after the contractors. With the delivery-date
            // option alone, only the date sections are added. The 107 layout takes precedence
            // whenever it is set.
            if (!m_bDatyZakonczeniaDostawy && !m_bWersja107)
            {
                m_PlikEPP.Close();
                return;
            }


            if (m_bDatyZakonczeniaDostawy && !m_bWersja107)
            {
                ZapiszDatyZakonczeniaDostawy();
                return;
            }

            if (m_bWersja107)
            {
                ZapiszKoncowkeWer107();
            }
        }

        /// <summary>
        /// Writes the closing sections of the 107 layout and closes the file. The order is an empty
        /// payment identifier section, the delivery dates, the fixed block, the split-payment flags
        /// and the JPK VAT rows. Each data row is the quoted document key, a comma and the stored
        /// text, for example "FS 12/A",0. Rows follow Hashtable order.
        /// </summary>
        public void ZapiszKoncowkeWer107()
        {
            m_PlikEPP.WriteLine("[NAGLOWEK]");
            m_PlikEPP.WriteLine("\"IDENTYFIKATORYPLATNOSCI\"");
            m_PlikEPP.WriteLine();

            m_PlikEPP.WriteLine("[ZAWARTOSC]");
            m_PlikEPP.WriteLine();

            m_PlikEPP.WriteLine("[NAGLOWEK]");
            m_PlikEPP.WriteLine("\"DATYZAKONCZENIA\"");
            m_PlikEPP.WriteLine();

            m_PlikEPP.WriteLine("[ZAWARTOSC]");
            
            string strWartosc;
            string strDok;

            foreach (object obKey in m_DatyZakonczeniaDostawy.Keys)
            {
                strWartosc = m_DatyZakonczeniaDostawy[obKey].ToString();
                strDok = "\"" + obKey.ToString() + "\"," + strWartosc;

                m_PlikEPP.WriteLine(strDok);
            }

            // The block's last [ZAWARTOSC] belongs to WYMAGALNOSCMPP, so the split-payment rows
            // are written straight after it.
            m_PlikEPP.WriteLine(_strDodatkowe107);


            foreach (object obKey in m_DokumentyWymagalnoscMPP.Keys)
            {
                strWartosc = m_DokumentyWymagalnoscMPP[obKey].ToString();
                strDok = "\"" + obKey.ToString() + "\"," + strWartosc;

                m_PlikEPP.WriteLine(strDok);
            }

            m_PlikEPP.WriteLine();

            m_PlikEPP.WriteLine("[NAGLOWEK]");
            m_PlikEPP.WriteLine("\"DOKUMENTYZNACZNIKIJPKVAT\"");
            m_PlikEPP.WriteLine();

            m_PlikEPP.WriteLine("[ZAWARTOSC]");

            foreach (object obKey in m_DokumentyZnacznikiJPKVAT.Keys)
            {
                strWartosc = m_DokumentyZnacznikiJPKVAT[obKey].ToString();
                strDok = "\"" + obKey.ToString() + "\"," + strWartosc;

                m_PlikEPP.WriteLine(strDok);
            }

            m_PlikEPP.Close();
        }

        /// <summary>
        /// Writes the closing sections for the delivery-date option without the 107 layout, then
        /// closes the file. It writes an empty payment identifier section, the date rows as quoted
        /// key plus fourteen-digit date-time, and an empty NUMERYIDENTYFIKACYJNENABYWCOW section.
        /// </summary>
        public void ZapiszDatyZakonczeniaDostawy()
        {
            m_PlikEPP.WriteLine("[NAGLOWEK]");
            m_PlikEPP.WriteLine("\"IDENTYFIKATORYPLATNOSCI\"");
            m_PlikEPP.WriteLine();

            m_PlikEPP.WriteLine("[ZAWARTOSC]");
            m_PlikEPP.WriteLine();

            m_PlikEPP.WriteLine("[NAGLOWEK]");
            m_PlikEPP.WriteLine("\"DATYZAKONCZENIA\"");
            m_PlikEPP.WriteLine();

            m_PlikEPP.WriteLine("[ZAWARTOSC]");
            
            string strWartosc;
            string strDok;

            foreach (object obKey in m_DatyZakonczeniaDostawy.Keys)
            {
                strWartosc = m_DatyZakonczeniaDostawy[obKey].ToString();
                strDok = "\"" + obKey.ToString() + "\"," + strWartosc;

                m_PlikEPP.WriteLine(strDok);
            }

            m_PlikEPP.WriteLine();
            m_PlikEPP.WriteLine("[NAGLOWEK]");
            m_PlikEPP.WriteLine("\"NUMERYIDENTYFIKACYJNENABYWCOW\"");
            m_PlikEPP.WriteLine("[ZAWARTOSC]");
            m_PlikEPP.WriteLine();

            m_PlikEPP.Close();
        }
        /// <summary>
        /// Replaces m_Schemat with a fixed map from field name to column number. 'NIP kontrahenta'
        /// and 'Symbol kontrahenta' map to the same column 2. When both are read from it, a filled
        /// cell gives the row a symbol, so Zapisz skips the NIP and address lookups. The only rate
        /// columns are 'vat_23' and 'VATvat_23', which are the keys read by the per-rate mode of
        /// the VAT writers.
        /// </summary>
        public void WczytajSchematHardcodedJPK2019()
        {
        	m_Schemat = new Hashtable();

			m_Schemat.Add("NIP kontrahenta",2);
			m_Schemat.Add("Symbol kontrahenta",2);
			m_Schemat.Add("Nazwa kontrahenta - pełna",3);
			m_Schemat.Add("Nr dokumentu",5);
			m_Schemat.Add("Data wystawienia",6);
			m_Schemat.Add("vat_23",7);
			m_Schemat.Add("VATvat_23",8);
			m_Schemat.Add("Adres kontrahenta",15);
			m_Schemat.Add("Kod pocztowy kontrahenta",16);
			m_Schemat.Add("Miasto kontrahenta",17);
			m_Schemat.Add("JPK VAT - 01",18);
			m_Schemat.Add("JPK VAT - 02",19);
			m_Schemat.Add("JPK VAT - 03",20);
			m_Schemat.Add("JPK VAT - 04",21);
			m_Schemat.Add("JPK VAT - 05",22);
			m_Schemat.Add("JPK VAT - 06",23);
			m_Schemat.Add("JPK VAT - 07",24);
			m_Schemat.Add("JPK VAT - 08",25);
			m_Schemat.Add("JPK VAT - 09",26);
			m_Schemat.Add("JPK VAT - 10",27);
			m_Schemat.Add("JPK VAT - 11",28);
			m_Schemat.Add("JPK VAT - 12",29);
			m_Schemat.Add("JPK VAT - 13",30);
			m_Schemat.Add("JPK VAT - SW",31);
			m_Schemat.Add("JPK VAT - EE",32);
			m_Schemat.Add("JPK VAT - TP",33);
			m_Schemat.Add("JPK VAT - TT_WNT",34);
			m_Schemat.Add("JPK VAT - TT_D",35);
			m_Schemat.Add("JPK VAT - MR_T",36);
			m_Schemat.Add("JPK VAT - MR_UZ",37);
			m_Schemat.Add("JPK VAT - I_42",38);
			m_Schemat.Add("JPK VAT - I_63",39);
			m_Schemat.Add("JPK VAT - B_SPV",40);
			m_Schemat.Add("JPK VAT - B_SPV_DOSTAWA",41);
			m_Schemat.Add("JPK VAT - B_SPV_PROWIZJA",42);
			m_Schemat.Add("JPK VAT - MPP",43);
			m_Schemat.Add("JPK VAT - IMP",44);			
        }
    }
}
