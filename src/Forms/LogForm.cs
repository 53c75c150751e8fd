using System;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using Telvotia.DBUtils;

namespace Telvotia.Forms
{
    /// <summary>
    /// Logowanie do bazy: serwer, baza, autentykacja, użytkownik i hasło (oraz operator programu,
    /// gdy używana jest Sfera). Po udanym połączeniu ustawienia trafiają tam, skąd czyta je
    /// BriralorApplication (hasła zaszyfrowane), a okno zwraca _sqlConn i _objGT.
    /// </summary>
    public class LogForm : Form
    {
        public bool _bUzyjSfery;
        public InsERT.ProduktEnum _eSfera = InsERT.ProduktEnum.gtaProduktSubiekt;
        public bool _bPolaczenieSferyKonieczne;
        public bool _bSferaWTle;
        public bool m_bNoGT;
        public SqlConnection _sqlConn;
        public object _objGT;

        public TextBox txtSerwer, txtBaza, txtUzytkownik, txtHaslo, txtOperator, txtHasloOperatora;
        public ComboBox cbAutentykacja;
        public Button btnOK, btnTest;
        private Button btnAnuluj;
        private int m_nY = 10;

        public LogForm()
        {
            this.Text = "Połączenie z bazą danych";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            txtSerwer = DodajPole("Serwer");
            txtBaza = DodajPole("Baza danych");
            this.Controls.Add(new Label { Text = "Autentykacja", Location = new Point(10, m_nY + 3), AutoSize = true });
            cbAutentykacja = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(130, m_nY), Width = 200 };
            cbAutentykacja.Items.AddRange(new object[] { "SQL Server", "Windows" });
            this.Controls.Add(cbAutentykacja);
            m_nY += 28;
            txtUzytkownik = DodajPole("Użytkownik");
            txtHaslo = DodajPole("Hasło");
            txtHaslo.UseSystemPasswordChar = true;
            txtOperator = DodajPole("Operator");
            txtHasloOperatora = DodajPole("Hasło operatora");
            txtHasloOperatora.UseSystemPasswordChar = true;
            btnTest = new Button { Text = "Testuj", Location = new Point(10, m_nY + 5) };
            btnOK = new Button { Text = "OK", Location = new Point(174, m_nY + 5) };
            btnAnuluj = new Button { Text = "Anuluj", DialogResult = DialogResult.Cancel, Location = new Point(255, m_nY + 5) };
            btnTest.Click += new EventHandler(this.btnTest_Click);
            btnOK.Click += new EventHandler(this.btnOK_Click);
            this.Controls.AddRange(new Control[] { btnTest, btnOK, btnAnuluj });
            this.AcceptButton = btnOK;
            this.CancelButton = btnAnuluj;
            this.ClientSize = new Size(340, m_nY + 40);
            this.Load += new EventHandler(this.LogForm_Load);
        }

        private TextBox DodajPole(string strEtykieta)
        {
            this.Controls.Add(new Label { Text = strEtykieta, Location = new Point(10, m_nY + 3), AutoSize = true });
            TextBox txt = new TextBox { Location = new Point(130, m_nY), Width = 200 };
            this.Controls.Add(txt);
            m_nY += 28;
            return txt;
        }

        private void LogForm_Load(object sender, EventArgs e)
        {
            BriralorApplication app = BriralorApplication.getInstance();
            txtSerwer.Text = app.getSerwer();
            txtBaza.Text = app.getBaza();
            cbAutentykacja.SelectedIndex = app.getAutentykacja() == 0 ? 0 : 1;
            txtUzytkownik.Text = app.getUzytkownik();
            txtHaslo.Text = app.getHaslo();
            txtOperator.Text = app.ReadStringFromRegistry("GTUser", "");
            txtHasloOperatora.Text = Utlis.UnScramblePass(app.ReadStringFromRegistry("GTPass", ""));
            bool bOperator = _bUzyjSfery && !m_bNoGT;
            txtOperator.Enabled = bOperator;
            txtHasloOperatora.Enabled = bOperator;
        }

        private bool Autentykacja()
        {
            return cbAutentykacja.SelectedIndex == 1;
        }

        private void btnTest_Click(object sender, EventArgs e)
        {
            SqlConnection conn = Sql.PrepareConnection(txtSerwer.Text, txtBaza.Text, txtUzytkownik.Text, txtHaslo.Text, Autentykacja());
            if (conn != null)
            {
                conn.Close();
                Utlis.ShowInfo("Połączenie działa");
            }
            else
            {
                Utlis.ShowWarning("Nie można połączyć się z bazą danych");
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            _sqlConn = Sql.PrepareConnection(txtSerwer.Text, txtBaza.Text, txtUzytkownik.Text, txtHaslo.Text, Autentykacja());
            if (_sqlConn == null)
            {
                Utlis.ShowWarning("Nie można połączyć się z bazą danych");
                return;
            }

            if (_bUzyjSfery && !m_bNoGT)
            {
                object objGT = null;
                if (_bSferaWTle)
                    Sql.PrepareConnectionWTle(txtSerwer.Text, txtBaza.Text, txtUzytkownik.Text, txtHaslo.Text, Autentykacja(), _eSfera, txtOperator.Text, txtHasloOperatora.Text, ref objGT);
                else
                    Sql.PrepareConnection(txtSerwer.Text, txtBaza.Text, txtUzytkownik.Text, txtHaslo.Text, Autentykacja(), _eSfera, txtOperator.Text, txtHasloOperatora.Text, ref objGT);
                _objGT = objGT;
                if (_objGT == null && _bPolaczenieSferyKonieczne)
                {
                    Utlis.ShowWarning("Nie można uruchomić programu dla podanego operatora");
                    return;
                }
            }

            BriralorApplication app = BriralorApplication.getInstance();
            app.WriteStringToRegistry("Serwer", txtSerwer.Text);
            app.WriteStringToRegistry("Baza", txtBaza.Text);
            app.WriteIntToRegistry("Autentykacja", cbAutentykacja.SelectedIndex);
            app.WriteStringToRegistry("Uzytkownik", txtUzytkownik.Text);
            app.WriteStringToRegistry("Haslo", Utlis.ScramblePass(txtHaslo.Text));
            app.WriteStringToRegistry("GTUser", txtOperator.Text);
            app.WriteStringToRegistry("GTPass", Utlis.ScramblePass(txtHasloOperatora.Text));
            this.DialogResult = DialogResult.OK;
        }
    }

    /// <summary>
    /// Logowanie na podstawie pliku startowego XML (wartości XMLStartowy i XMLAutentykcja w
    /// rejestrze); uruchamia obiekt Sfery i zwraca jego połączenie.
    /// </summary>
    public class XMLLogForm : Form
    {
        public bool _bUzyjSfery;
        public InsERT.ProduktEnum _eSfera = InsERT.ProduktEnum.gtaProduktSubiekt;
        public bool _bPolaczenieSferyKonieczne;
        public bool _bSferaWTle;
        public SqlConnection _sqlConn;
        public object _objGT;

        public TextBox txtPlikXML;
        public CheckBox chkWindows;
        public Button btnOK;
        private Button btnAnuluj;

        public XMLLogForm()
        {
            this.Text = "Połączenie na podstawie pliku startowego";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ClientSize = new Size(400, 100);
            this.Controls.Add(new Label { Text = "Plik startowy", Location = new Point(10, 13), AutoSize = true });
            txtPlikXML = new TextBox { Location = new Point(100, 10), Width = 290 };
            chkWindows = new CheckBox { Text = "Autentykacja Windows", Location = new Point(100, 38), AutoSize = true };
            btnOK = new Button { Text = "OK", Location = new Point(234, 68) };
            btnAnuluj = new Button { Text = "Anuluj", DialogResult = DialogResult.Cancel, Location = new Point(315, 68) };
            btnOK.Click += new EventHandler(this.btnOK_Click);
            this.Controls.AddRange(new Control[] { txtPlikXML, chkWindows, btnOK, btnAnuluj });
            this.AcceptButton = btnOK;
            this.CancelButton = btnAnuluj;
            this.Load += new EventHandler(this.XMLLogForm_Load);
        }

        private void XMLLogForm_Load(object sender, EventArgs e)
        {
            txtPlikXML.Text = BriralorApplication.getInstance().ReadStringFromRegistry("XMLStartowy", "");
            chkWindows.Checked = BriralorApplication.getInstance().ReadIntFromRegistry("XMLAutentykcja", 0) == 1;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string strBaza = "", strSerwer = "", strOperator = "";
            object objGT = null;
            _sqlConn = Sql.UruchomGTZXMLa(txtPlikXML.Text, _eSfera, chkWindows.Checked, ref objGT, ref strBaza, ref strSerwer, ref strOperator);
            if (_sqlConn == null)
            {
                Utlis.ShowWarning("Nie można uruchomić programu na podstawie pliku startowego");
                return;
            }
            _objGT = objGT;
            BriralorApplication.getInstance().WriteStringToRegistry("XMLStartowy", txtPlikXML.Text);
            BriralorApplication.getInstance().WriteIntToRegistry("XMLAutentykcja", chkWindows.Checked ? 1 : 0);
            this.DialogResult = DialogResult.OK;
        }
    }

    /// <summary>
    /// Umowa licencyjna programu; OK oznacza akceptację.
    /// </summary>
    public class LicencjaForm : Form
    {
        public TextBox txtUmowa;
        public Button btnAkceptuje;
        private Button btnNieAkceptuje;

        public LicencjaForm()
        {
            BriralorApplication app = BriralorApplication.getInstance();
            this.Text = "Umowa licencyjna";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ClientSize = new Size(500, 360);
            txtUmowa = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Location = new Point(10, 10), Size = new Size(480, 300) };
            txtUmowa.Text = "Umowa licencyjna programu " + app.GetName() + " " + app.GetVersion() + "\r\n\r\n" +
                "Program jest udostępniany na warunkach licencji producenta. Korzystanie z programu oznacza akceptację tych warunków.";
            btnAkceptuje = new Button { Text = "Akceptuję", DialogResult = DialogResult.OK, Location = new Point(300, 322), Width = 90 };
            btnNieAkceptuje = new Button { Text = "Nie akceptuję", DialogResult = DialogResult.Cancel, Location = new Point(400, 322), Width = 90 };
            this.Controls.AddRange(new Control[] { txtUmowa, btnAkceptuje, btnNieAkceptuje });
            this.AcceptButton = btnAkceptuje;
            this.CancelButton = btnNieAkceptuje;
        }
    }
}
