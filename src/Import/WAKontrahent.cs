namespace WAOperacje
{
    // Dane kontrahenta zebrane z importowanych wierszy, zapisywane w sekcji KONTRAHENCI pliku EDI++
    public class Kontrahent
    {
        public string strSymbol = "";
        public string strNazwa = "";
        public string strNazwaPelna = "";
        public string strNIP = "";
        public string strAdres = "";
        public string strKodPocztowy = "";
        public string strMiasto = "";
        public string strKraj = "";
        public string strSymbolKraju = "";
        public string strRodzaj = "";
    }
}
