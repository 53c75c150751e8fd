using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using Telvotia;
using Telvotia.Controls;
using Telvotia.Forms;
using Telvotia.Grid;

namespace Przyklad
{
    /// <summary>
    /// Okno główne dodatku: etykieta i łącze połączenia z bazą, pole "Symbol zaczyna się od" i lista
    /// towarów, którą to pole zawęża (F5 odświeża, Ctrl+F szuka, Ctrl+F8 filtruje).
    /// </summary>
    public class OknoTowarow : BriralorMainForm
    {
        private BriralorGrid m_Towary = new BriralorGrid();
        private Telvotia.Controls.BriralorTextBox m_Symbol = new Telvotia.Controls.BriralorTextBox();

        public OknoTowarow()
        {
            SetFormName("OknoTowarow");
            Text = BriralorApplication.getInstance().GetName() + " " + BriralorApplication.getInstance().GetVersion();
            ClientSize = new System.Drawing.Size(760, 480);
            m_DBLabel = new Telvotia.BriralorLabel { Location = new System.Drawing.Point(10, 10), AutoSize = true };
            m_PolaczenieLink = new LinkLabel { Text = "Połączenie", Location = new System.Drawing.Point(650, 10), AutoSize = true };
            Label lblSymbol = new Label { Text = "Symbol zaczyna się od:", Location = new System.Drawing.Point(10, 40), AutoSize = true };
            m_Symbol.Location = new System.Drawing.Point(160, 37);
            m_Symbol.TextChanged += delegate { RefreshGrid(); };
            m_Towary.Location = new System.Drawing.Point(10, 70);
            m_Towary.Size = new System.Drawing.Size(740, 400);
            m_Towary.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_Towary.AllowUserToAddRows = false;
            m_Towary.ReadOnly = true;
            m_Towary.m_strColId = "tw_Id";
            m_Towary.m_strTytul = "Towary";
            m_Towary.m_bEnableRefresh = m_Towary.m_bEnableSearch = m_Towary.m_bEnableFilter = m_Towary.m_bEnableMenu = true;
            m_Towary.SetQuery("SELECT tw_Id, tw_Symbol As Symbol, tw_Nazwa As Nazwa, tc_CenaNetto1 As [Cena netto] FROM tw__Towar " +
                "LEFT JOIN tw_Cena ON tc_IdTowar = tw_Id WHERE tw_Zablokowany = 0 AND tw_Symbol LIKE '#SYMBOL#%' ORDER BY tw_Symbol");
            m_Towary.AddToControlsHashtable(m_Symbol, "#SYMBOL#");
            m_Towary.Initialize();
            Controls.AddRange(new Control[] { m_DBLabel, m_PolaczenieLink, lblSymbol, m_Symbol, m_Towary });
        }

        protected override void InitControls()
        {
            AddToControlsHashtable(m_Symbol, "txtSymbol");
            AddToGridsHashtable(m_Towary, "towary");
        }

        protected override void RefreshGrid()
        {
            m_Towary.SetConnection(_sqlConn);
            m_Towary.RefreshGrid(_sqlConn);
            if (m_Towary.Columns.Contains("tw_Id"))
                m_Towary.Columns["tw_Id"].Visible = false;
        }
    }

    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("pl-PL");
            BriralorApplication app = BriralorApplication.getInstance();
            app.SetName("TelvotiaPrzyklad");
            app.SetVersion("1.0");
            app.SetProductCode("PRZYKLAD");
            app.SetProductCheck("PRZYKLAD01");
            app.SetSprawdzajLicencje(true);
            // Ustawienia połączenia (serwer zastępczy na tym komputerze) z pliku .reg obok programu.
            if (Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Telvotia\TelvotiaPrzyklad") == null)
                app.LoadDefaultSettingsFromRegFile("przyklad.reg");
            Application.EnableVisualStyles();
            Application.Run(new OknoTowarow());
        }
    }
}
