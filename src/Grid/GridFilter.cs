using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Telvotia.Grid
{
    /// <summary>
    /// Jeden warunek filtra listy (wiersz okna AdvFilterForm): spójnik z poprzednim warunkiem
    /// (-1 brak, 0 i, 1 lub), pole, operator (kody jak w FilterControlForm) i wartość.
    /// </summary>
    public class GridFilter
    {
        public int m_nWarunek = -1;
        public string m_strFilteredField = "";
        public int m_nFilterOperator;
        public string m_strFilterValue = "";
        public DateTime m_dtValue = DateTime.Today;
    }

    /// <summary>
    /// Kolor warunkowy: wiersze, w których pole spełnia warunek, dostają kolor tekstu i tła.
    /// Operatory: 1 ma wartość, 2 zaczyna się od, 3 zawiera, 4 =, 5 &lt;, 6 &gt;, 7 &lt;=, 8 &gt;=,
    /// 9 &lt;&gt;, 10 różny od, 11 nie zawiera. Dla pól dat porównywana jest m_dtValue.
    /// </summary>
    public class KoloryWarunkowe
    {
        public string m_strFilteredField = "";
        public int m_nFilterOperator;
        public string m_strFilterValue = "";
        public string m_strFilterValue2 = "";
        public DateTime m_dtValue = DateTime.Today;
        public DateTime m_dtValue2 = DateTime.Today;
        public Color m_KolorTekstu = Color.Black;
        public Color m_KolorTla = Color.White;

        public bool SprawdzWarunek(DataGridViewRow row)
        {
            try
            {
                object oWartosc = row.Cells[m_strFilteredField].Value;
                if (oWartosc == null || oWartosc == DBNull.Value)
                    return false;

                string strTekst = oWartosc.ToString();
                switch (m_nFilterOperator)
                {
                    case 1: return string.Compare(strTekst, m_strFilterValue, true) == 0;
                    case 2: return strTekst.StartsWith(m_strFilterValue, StringComparison.CurrentCultureIgnoreCase);
                    case 3: return strTekst.IndexOf(m_strFilterValue, StringComparison.CurrentCultureIgnoreCase) >= 0;
                    case 10: return string.Compare(strTekst, m_strFilterValue, true) != 0;
                    case 11: return strTekst.IndexOf(m_strFilterValue, StringComparison.CurrentCultureIgnoreCase) < 0;
                }

                int nPorownanie;
                if (oWartosc is DateTime)
                    nPorownanie = ((DateTime)oWartosc).Date.CompareTo(m_dtValue.Date);
                else
                    nPorownanie = Convert.ToDecimal(oWartosc).CompareTo(decimal.Parse(m_strFilterValue.Replace(",", "."), CultureInfo.InvariantCulture));

                switch (m_nFilterOperator)
                {
                    case 4: return nPorownanie == 0;
                    case 5: return nPorownanie < 0;
                    case 6: return nPorownanie > 0;
                    case 7: return nPorownanie <= 0;
                    case 8: return nPorownanie >= 0;
                    case 9: return nPorownanie != 0;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
