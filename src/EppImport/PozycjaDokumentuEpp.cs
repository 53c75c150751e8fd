using System;

namespace Telvotia.EppImport
{
    /// <summary>
    /// One line of a document's [ZAWARTOSC] section. The writer puts the position number and a
    /// comma before Linijka(). Fields: goods type, symbol, discount flags and value, unit, quantity
    /// in the unit and in the stock unit, stock price, net and gross price, VAT rate, net, VAT and
    /// gross value, cost, one-off service description and name.
    /// </summary>
    public class PozycjaDokumentuEpp
    {
        // 1 - towar, 2 - usługa, 4 - opakowanie, 8 - komplet
        public int m_nTyp = 1;
        public string m_strSymbol = "";
        public string m_strJM = "szt";
        public decimal m_cyIlosc = 0;
        public decimal m_cyCenaNetto = 0;
        public decimal m_cyStawkaVat = 23;
        public decimal m_cyRabatProcent = 0;
        public decimal m_cyCenaMagazynowa = 0;
        public string m_strOpis = "";
        public string m_strNazwaUslugi = "";

        private static string Kwota(decimal cy)
        {
            return cy.ToString("0.0000", System.Globalization.CultureInfo.InvariantCulture);
        }

        private static string Tekst(string str)
        {
            return "\"" + (str ?? "").Replace("\"", "\"\"") + "\"";
        }

        public string Linijka()
        {
            decimal cyCenaPoRabacie = Decimal.Round(m_cyCenaNetto * (100 - m_cyRabatProcent) / 100, 2);
            decimal cyCenaBrutto = Decimal.Round(cyCenaPoRabacie * (100 + m_cyStawkaVat) / 100, 2);
            decimal cyNetto = Decimal.Round(cyCenaPoRabacie * m_cyIlosc, 2);
            decimal cyVat = Decimal.Round(cyNetto * m_cyStawkaVat / 100, 2);
            string strLinijka = m_nTyp.ToString() + "," + Tekst(m_strSymbol) + ",";
            strLinijka += (m_cyRabatProcent != 0 ? "1" : "0") + ",0,0,0,";
            strLinijka += Kwota(Decimal.Round(m_cyCenaNetto - cyCenaPoRabacie, 2) * m_cyIlosc) + "," + Kwota(m_cyRabatProcent) + ",";
            strLinijka += Tekst(m_strJM) + "," + Kwota(m_cyIlosc) + "," + Kwota(m_cyIlosc) + ",";
            strLinijka += Kwota(m_cyCenaMagazynowa) + "," + Kwota(cyCenaPoRabacie) + "," + Kwota(cyCenaBrutto) + "," + Kwota(m_cyStawkaVat) + ",";
            strLinijka += Kwota(cyNetto) + "," + Kwota(cyVat) + "," + Kwota(cyNetto + cyVat) + "," + Kwota(m_cyCenaMagazynowa * m_cyIlosc) + ",";
            strLinijka += Tekst(m_strOpis) + "," + Tekst(m_strNazwaUslugi);
            return strLinijka;
        }
    }
}
