using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace Telvotia
{
    public class Utlis
    {
        // Klucz, którym hasła są zapisywane w rejestrze (ScramblePass / UnScramblePass)
        private static readonly byte[] m_KluczHasla = Encoding.ASCII.GetBytes("Telvotia");

        public static string getCurrentDir()
        {
            return Directory.GetCurrentDirectory();
        }

        public static string ScramblePass(string strPass)
        {
            byte[] bajty = Encoding.UTF8.GetBytes(strPass ?? "");
            for (int i = 0; i < bajty.Length; i++)
                bajty[i] ^= (byte)(m_KluczHasla[i % m_KluczHasla.Length] + i);
            return Convert.ToBase64String(bajty);
        }

        public static string UnScramblePass(string strPass)
        {
            byte[] bajty = Convert.FromBase64String(strPass ?? "");
            for (int i = 0; i < bajty.Length; i++)
                bajty[i] ^= (byte)(m_KluczHasla[i % m_KluczHasla.Length] + i);
            return Encoding.UTF8.GetString(bajty);
        }

        public static void ShowInfo(string strText)
        {
            MessageBox.Show(strText, BriralorApplication.getInstance().GetName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static void ShowWarning(string strText)
        {
            MessageBox.Show(strText, BriralorApplication.getInstance().GetName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public static void ShowCredits()
        {
            BriralorApplication app = BriralorApplication.getInstance();
            ShowInfo(app.GetName() + " " + app.GetVersion() + "\r\n" + app.GetWebsite());
        }

        public static void ShowCreditsTalbeNor2013GS() { ShowCredits(); }
        public static void ShowCreditsTalbeNor2013() { ShowCredits(); }
        public static void ShowCreditsTalbeNorSiodemka() { ShowCredits(); }
        public static void ShowCreditsTalbeNor2013Jalmeto() { ShowCredits(); }
        public static void ShowCreditsTalbeNor2013Agro() { ShowCredits(); }
        public static void ShowCreditsTalbeNorLorberix() { ShowCredits(); }

        // Data zapisana jako "yyyyMMdd"; tekst, który nie jest datą, daje dzień dzisiejszy
        public static DateTime DateTimeFromSQLString(string strDate)
        {
            DateTime dt;
            if (DateTime.TryParseExact((strDate ?? "").Trim(), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                return dt;
            return DateTime.Today;
        }

        // Odczytuje datę z tekstu (także z godziną po spacji); zwraca true, gdy się udało
        public static bool DateTimeFromString(string strDate, ref DateTime dt)
        {
            string str = (strDate ?? "").Replace("\"", "").Trim();
            if (str.IndexOf(' ') > 0)
                str = str.Substring(0, str.IndexOf(' '));
            DateTime dtWynik;
            string[] formaty = { "yyyy-MM-dd", "dd-MM-yyyy", "dd.MM.yyyy", "yyyy.MM.dd", "yyyyMMdd", "yyyy/MM/dd", "dd/MM/yyyy", "d.M.yyyy", "yyyy-M-d" };
            if (DateTime.TryParseExact(str, formaty, CultureInfo.InvariantCulture, DateTimeStyles.None, out dtWynik)
                || DateTime.TryParse(str, out dtWynik))
            {
                dt = dtWynik;
                return true;
            }
            return false;
        }

        public static string MonthName(int nMonth)
        {
            return new CultureInfo("pl-PL").DateTimeFormat.GetMonthName(nMonth);
        }

        public static string SkrocString(string str, int nMaxLen)
        {
            if (str == null)
                return "";
            return str.Length > nMaxLen ? str.Substring(0, nMaxLen) : str;
        }

        // Okienko z pytaniem o jedną liczbę całkowitą; true, gdy wpisano liczbę i wybrano OK
        public static bool GetSingleInt32(string strTitle, string strLabel, string strDefault, ref int nValue)
        {
            using (Form form = new Form())
            {
                form.Text = strTitle;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterParent;
                form.ClientSize = new Size(260, 90);
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                Label lbl = new Label { Text = strLabel, Location = new Point(10, 12), AutoSize = true };
                TextBox txt = new TextBox { Name = "txtWartosc", Text = strDefault, Location = new Point(120, 9), Width = 130 };
                Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(94, 55) };
                Button btnAnuluj = new Button { Text = "Anuluj", DialogResult = DialogResult.Cancel, Location = new Point(175, 55) };
                form.Controls.AddRange(new Control[] { lbl, txt, btnOK, btnAnuluj });
                form.AcceptButton = btnOK;
                form.CancelButton = btnAnuluj;

                int n;
                if (form.ShowDialog() == DialogResult.OK && int.TryParse(txt.Text.Trim(), out n))
                {
                    nValue = n;
                    return true;
                }
                return false;
            }
        }

        // Kolor zapisywany w rejestrze jako "R,G,B"; pusty lub błędny zapis daje Color.Empty
        public static Color KolorFromRGB(string strRGB)
        {
            string[] skladowe = (strRGB ?? "").Split(',');
            int r, g, b;
            if (skladowe.Length == 3 && int.TryParse(skladowe[0], out r) && int.TryParse(skladowe[1], out g) && int.TryParse(skladowe[2], out b))
                return Color.FromArgb(r, g, b);
            return Color.Empty;
        }

        public static string NazwaKoloru(Color color)
        {
            if (color.IsEmpty)
                return "";
            return color.R.ToString() + "," + color.G.ToString() + "," + color.B.ToString();
        }

        // Plik startowy XML programu: elementy Serwer, Baza, Autentykacja (1 - Windows),
        // Uzytkownik i Haslo
        public static void ExtractFromXMLStartowy(string strXML, ref string strSerwer, ref string strBaza, ref int nAutentykacja, ref string strUzytkownik, ref string strHaslo)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(strXML);
            XmlElement root = doc.DocumentElement;
            if (root["Serwer"] != null) strSerwer = root["Serwer"].InnerText.Trim();
            if (root["Baza"] != null) strBaza = root["Baza"].InnerText.Trim();
            if (root["Autentykacja"] != null) nAutentykacja = int.Parse(root["Autentykacja"].InnerText.Trim());
            if (root["Uzytkownik"] != null) strUzytkownik = root["Uzytkownik"].InnerText.Trim();
            if (root["Haslo"] != null) strHaslo = root["Haslo"].InnerText.Trim();
        }

        // nTyp: 1 - xls (Jet), 2 - xlsx, 3 - xlsm, 4 - xlsb (ACE); bWierszStartowy - pierwszy wiersz to nagłówki
        public static string GetExcelConnectionString(string strFileName, int nTyp, bool bWierszStartowy)
        {
            string strHDR = bWierszStartowy ? "YES" : "NO";
            string strDostawca = "Microsoft.ACE.OLEDB.12.0";
            string strWersja = "Excel 12.0";
            switch (nTyp)
            {
                case 1:
                    strDostawca = "Microsoft.Jet.OLEDB.4.0";
                    strWersja = "Excel 8.0";
                    break;
                case 2:
                    strWersja = "Excel 12.0 Xml";
                    break;
                case 3:
                    strWersja = "Excel 12.0 Macro";
                    break;
            }
            return "Provider=" + strDostawca + ";Data Source=" + strFileName + ";Extended Properties=\"" + strWersja + ";HDR=" + strHDR + ";IMEX=1\";";
        }
    }
}

namespace Telvotia.Import
{
    public class Utlis : Telvotia.Utlis
    {
    }
}
