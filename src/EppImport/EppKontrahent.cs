/*
 * Builds one contractor line for the import file by putting quoted field values into a fixed
 * comma-separated template. The importer keeps these objects and calls LinijkaKontrahenta for each
 * one while it writes the contractors section. WypiszGrupy and WypiszCechy return empty strings,
 * so no group or trait lines are written for contractors.
 */
using System;

namespace Telvotia.EppImport
{
    // https://rozrachunki.radixpro.pl/content/instrukcja-importu-dokumentów-faktur-wydruków-do-systemu-eppwin/4227/#28-Format-importu-Kontrahenci-Format-88KONTRAHENCI
    public class EppKontrahent
    {
        public string m_strSymbol;
        public string m_strNazwaPelna;
        public string m_strNazwa;
        public string m_strMiejscowosc;
        public string m_strKod;
        public string m_strNIP;
        public string m_strUlica;

        /// <summary>
        /// After the tax number the template's fields stay empty, except for the fixed country
        /// name, the country code and a trailing 0.
        /// </summary>
        public string g_strKontrahentZawartosc =

            "0,\"#SYMBOL#\",\"#NAZWA#\",\"#NAZWA_PELNA#\",\"#MIESCOWOSC#\"," +
            "\"#KOD#\",\"#ULICA#\",\"#NIP#\",,,,,,,,,,,,,,,,,,,,\"Polska\",\"PL\",0";

        public string LinijkaKontrahenta()
        {
            string strWartosc = g_strKontrahentZawartosc;
            strWartosc = strWartosc.Replace("#SYMBOL#", Cudzyslow(m_strSymbol));
            strWartosc = strWartosc.Replace("#MIESCOWOSC#", Cudzyslow(m_strMiejscowosc));
            // An empty short name falls back to the full name. This assignment changes the field
            // itself, so later calls already see the full name here.
            if (m_strNazwa == "")
            {
                m_strNazwa = m_strNazwaPelna;
            }
            // Only the short name is cut to its first 50 characters, and the cut happens before
            // quotes are doubled. A 60-character name keeps characters 0 to 49, while the full
            // name is written whole.
            if (m_strNazwa.Length > 50)
            {
                strWartosc = strWartosc.Replace("#NAZWA#", Cudzyslow(m_strNazwa.Substring(0, 50)));
            }
            else
            {
                strWartosc = strWartosc.Replace("#NAZWA#", Cudzyslow(m_strNazwa));
            }
            strWartosc = strWartosc.Replace("#NAZWA_PELNA#", Cudzyslow(m_strNazwaPelna));
            strWartosc = strWartosc.Replace("#KOD#", Cudzyslow(m_strKod));
            strWartosc = strWartosc.Replace("#ULICA#", Cudzyslow(m_strUlica));
            strWartosc = strWartosc.Replace("#NIP#", Cudzyslow(m_strNIP));

            return strWartosc;
        }

        // Every field of the line stands in quotes, so a quote inside a value is doubled.
        private static string Cudzyslow(string strWartosc)
        {
            // A null value stays null, and String.Replace with a null replacement removes the
            // placeholder, so the field is written as empty quotes.
            return strWartosc == null ? null : strWartosc.Replace("\"", "\"\"");
        }


        public string WypiszGrupy()
        {
            string strWartosc = "";

            return strWartosc;
        }

        public string WypiszCechy()
        {
            return "";
        }
    }
}
