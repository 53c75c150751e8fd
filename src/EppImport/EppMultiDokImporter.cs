/*
 * Collects goods, documents and contractors in three hashtables while a run lasts, then writes
 * them all into one Windows-1250 text file. The sections follow a fixed order: the info block,
 * every document, then header blocks for contractors, contractor groups, contractor traits, goods,
 * price lists, goods groups and goods traits. Callers check TowarIstnieje or KontrahentIstnieje
 * before adding, because Hashtable.Add throws on a duplicate key. Hashtable enumeration does not
 * follow insertion order, so entries within a section are not written in the order they were
 * added.
 */
using System;
using System.Text;
using System.Collections;

using System.IO;
using System.Windows.Forms;

using Telvotia.DBUtils;

namespace Telvotia.EppImport
{
    // http://sprzedaz.optima-sa.pl/download/eppimporter_formatyplikow.pdf

    public class EppMultiDokImporter
    {
        private string _strInfo = "[INFO]";
        private string _strInfoData = "\"1.05\",0,1250,\"Subiekt GT\",\"SGT\",\"SGT\",\"Konwerter do EPP\",\"Wrocław\",\"11-111\",\"Przykładowa 1A\",\"111-11-11-111\",\"MAG\",\"GLOWNY\",\"MAG_GLOWNY\",,1,#DATA_OD#000000,#DATA_DO#000000,\"#WYSTAWIL#\",#DATA_GODZ_KOMUNIKACJI#,\"Polska\",\"PL\",,0 ";
        private string g_strNaglowek = "[NAGLOWEK]";
        private string g_strZawartosc = "[ZAWARTOSC]";
        private string g_strTowary  = "\"TOWARY\"";
        private string g_strKontrahenci = "\"KONTRAHENCI\"";
        private string g_strGrupyKontrahentow = "\"GRUPYKONTRAHENTOW\"";
        private string g_strCechyKontrahentow = "\"CECHYKONTRAHENTOW\"";
        private string g_strCennik = "\"CENNIK\"";
        private string g_strGrupyTowarow = "\"GRUPYTOWAROW\"";
        private string g_strCechy = "\"CECHYTOWAROW\"";
        private string g_strEmptyLine = "";
        /// <summary>
        /// The timestamp at the end is taken once, in yyyyMMddHHmmss form, when the importer object
        /// is created, not when ZapiszPlik runs.
        /// </summary>
        private string g_strInfoVal =
                "\"1.04\",3,1250,\"Subiekt GT\",\"Podmiot\",\"Podmiot\",\"Podmiot\",\"Miejscowość\",,\"\",\"11111111111\",\"RS\",\"Magazyn główny\",,,0,"+
                ",,\" Administrator\"," + DateTime.Now.ToString("yyyyMMddHHmmss");




        // Atrybuty
        public Hashtable m_Towary; // tablica EppTowar
        /// <summary>
        /// Keyed by contractor symbol and document number joined by a space, so two documents with
        /// the same symbol and number collide.
        /// </summary>
        public Hashtable m_Dokumenty; // tablica EppDokument
        public Hashtable m_Kontrahenci; // ta;lica EppKontrahent
        public int m_nLicznikPozycji;

        public EppMultiDokImporter() // wywolywany raz na poczatku
        {
            m_nLicznikPozycji = 0;
            m_Towary = new Hashtable(); 
            m_Dokumenty = new Hashtable();
            m_Kontrahenci = new Hashtable();
            
        }
        public bool TowarIstnieje(string strSymbol)
        {
            if (m_Towary.ContainsKey(strSymbol))
            {
                return true;
            }
            return false;
        }
        public bool KontrahentIstnieje(string strSymbol)
        {
            if (m_Kontrahenci.ContainsKey(strSymbol))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Hashtable.Add throws ArgumentException on a symbol that is already present, so callers
        /// test KontrahentIstnieje first. AddTowar has the same rule with TowarIstnieje.
        /// </summary>
        public void AddKontrahenta(string strSymbol, EppKontrahent kh)
        {
            m_Kontrahenci.Add(strSymbol, kh);
        }
        public void AddTowar(string strSymbol, EppTowar towar)
        {
            m_Towary.Add(strSymbol, towar);
        }
        public void AddDokument(EppDokument dok)
        {
            // For example, symbol K001 and number FV/12 give the key "K001 FV/12". A repeated key
            // throws here instead of replacing the earlier document.
            m_Dokumenty.Add(dok.m_strSymbolKh + " " + dok.m_strNrDok, dok);
        }
 

       
        //https://rozrachunki.radixpro.pl/content/instrukcja-importu-dokumentów-faktur-wydruków-do-systemu-eppwin/4227/#28-Format-importu-Kontrahenci-Format-88KONTRAHENCI
        
        public void ZapiszPlik(string strNazwaPliku)
        {
            // The false argument overwrites any existing file instead of appending. Windows-1250
            // encodes Polish letters as single bytes.
            StreamWriter streamwriter = new StreamWriter(strNazwaPliku, false, Encoding.GetEncoding("Windows-1250"));
            streamwriter.WriteLine(_strInfo);
            streamwriter.WriteLine(g_strInfoVal);
            streamwriter.WriteLine(g_strEmptyLine);

            // Zapisuje wszystkie dokumenty...
            foreach ( object o in m_Dokumenty.Keys)
            {
                EppDokument dok = (EppDokument)(m_Dokumenty[o]);
                // Each document string already ends its lines with CRLF and closes with a blank
                // line, so Write is used here and not WriteLine.
                string strDokument = dok.ZapiszDokument();
                if (strDokument.Length > 0)
                {
                    streamwriter.Write( strDokument);
                }
            }

            // Kontrahenci...
            streamwriter.WriteLine(g_strEmptyLine);
            // Every section follows the same pattern: a header marker, the quoted section name,
            // then a content marker. The contractors section is the only one with no blank line
            // between the name and the content marker.
            streamwriter.WriteLine(g_strNaglowek);
            streamwriter.WriteLine(g_strKontrahenci);
            streamwriter.WriteLine(g_strZawartosc);
            foreach (object o in m_Kontrahenci.Keys)
            {
                EppKontrahent kh = (EppKontrahent)(m_Kontrahenci[o]);
                string strKh = kh.LinijkaKontrahenta();
                streamwriter.WriteLine(strKh);
            }


            // Grupy kontrahentow...
            streamwriter.WriteLine(g_strEmptyLine);
            streamwriter.WriteLine(g_strNaglowek);
            streamwriter.WriteLine(g_strGrupyKontrahentow);
            streamwriter.WriteLine(g_strEmptyLine);
            streamwriter.WriteLine(g_strZawartosc);
            foreach (object o in m_Kontrahenci.Keys)
            {
                EppKontrahent kh = (EppKontrahent)(m_Kontrahenci[o]);
                // WypiszGrupy returns an empty string, so this section goes out with its headers
                // only.
                string strKh = kh.WypiszGrupy();
                if (strKh.Length > 0)
                {
                    streamwriter.WriteLine(strKh);
                }
            }

            // Cechy kontrahentow...
            streamwriter.WriteLine(g_strEmptyLine);
            streamwriter.WriteLine(g_strNaglowek);
            streamwriter.WriteLine(g_strCechyKontrahentow);
            streamwriter.WriteLine(g_strEmptyLine);
            streamwriter.WriteLine(g_strZawartosc);
            foreach (object o in m_Kontrahenci.Keys)
            {
                EppKontrahent kh = (EppKontrahent)(m_Kontrahenci[o]);
                // Traits are written with Write, so any non-empty text must carry its own line
                // endings.
                string strKh = kh.WypiszCechy();
                if (strKh.Length > 0)
                {
                    streamwriter.Write(strKh);
                }
            }

            // zapisuje linijki z towarami:
            streamwriter.WriteLine(g_strEmptyLine);
            streamwriter.WriteLine(g_strNaglowek);
            streamwriter.WriteLine(g_strTowary);
            streamwriter.WriteLine(g_strEmptyLine);
            streamwriter.WriteLine(g_strZawartosc);

            foreach (object o in m_Towary.Keys)
            {
                EppTowar towar = (EppTowar)(m_Towary[o]);
                // Each goods item gives exactly one line, written with WriteLine even if it is
                // empty.
                string strTownar = towar.LinijkaTowaru();
                streamwriter.WriteLine(strTownar);
            }



            // Cenniki...
            streamwriter.WriteLine(g_strEmptyLine);
            streamwriter.WriteLine(g_strNaglowek);
            streamwriter.WriteLine(g_strCennik);
            streamwriter.WriteLine(g_strEmptyLine);
            streamwriter.WriteLine(g_strZawartosc);
            foreach (object o in m_Towary.Keys)
            {
                EppTowar towar = (EppTowar)(m_Towary[o]);
                // Prices are written with Write, so the line breaks must come from the returned
                // text itself; empty text is skipped.
                string strTownar = towar.WypiszCeny();
                if (strTownar.Length > 0)
                {
                    streamwriter.Write(strTownar);
                }
            }

            // zapisuje linijki z grupami towarow...
            streamwriter.WriteLine(g_strEmptyLine);
            streamwriter.WriteLine(g_strNaglowek);
            streamwriter.WriteLine(g_strGrupyTowarow);
            streamwriter.WriteLine(g_strEmptyLine);
            streamwriter.WriteLine(g_strZawartosc);
            foreach (object o in m_Towary.Keys)
            {
                EppTowar towar = (EppTowar)(m_Towary[o]);
                string strTownar = towar.WypiszGrupy();
                if (strTownar.Length > 0)
                {
                    streamwriter.WriteLine(strTownar);
                }
            }

            // zapisuje linijki z cechami towarow...
            streamwriter.WriteLine(g_strEmptyLine);
            streamwriter.WriteLine(g_strNaglowek);
            streamwriter.WriteLine(g_strCechy);
            streamwriter.WriteLine(g_strEmptyLine);
            streamwriter.WriteLine(g_strZawartosc);
            foreach (object o in m_Towary.Keys)
            {
                EppTowar towar = (EppTowar)(m_Towary[o]);
                string strTownar = towar.WypiszCechy();
                if (strTownar.Length > 0)
                {
                    streamwriter.Write(strTownar);
                }
            }

            // Close flushes the buffered text to disk; without it the end of the file can be lost.
            streamwriter.Close();
        }
    }
}
