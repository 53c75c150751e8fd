/*
 * Provides a date-range picker control: a link label opens either a menu of period kinds or a
 * month dialog, and a second label shows the chosen period. Every menu handler, SetCurrentVal and
 * LoadSettings store a period-kind code plus the from/to dates, then call RefreshTitle.
 * RefreshTitle redraws the caption, recomputes dates for kinds tied to today, and raises
 * DataChanged. Callers read the result from GetCurrentVal as a quoted pair of yyyyMMdd bounds
 * joined by AND. SaveSettings and LoadSettings persist the kind, N and both dates under keys
 * prefixed with a caller-chosen name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Telvotia.Forms;
using Telvotia;
using Telvotia.DBUtils;
using System.Data.SqlClient;

namespace Telvotia.Controls
{
    /// <summary>
    /// Holds one selected period in m_nWybranyRodzajOkresu, m_dtDataOd and m_dtDataDo; every path
    /// that changes them ends in RefreshTitle, so listeners on DataChanged are notified after each
    /// change.
    /// </summary>
    public class WyborDaty : UserControl,BriralorControl
    {
        /// <summary>
        /// Read only in Init, so it must be set before the control loads to keep the "Powyżej N
        /// dni" menu item visible.
        /// </summary>
        public bool m_bPowyzejNDniVisible = false;
        /// <summary>
        /// Input record for SetCurrentVal; its dates are used only for the DOWOLNY_* kinds and
        /// m_nWartoscN only for the N-based kinds.
        /// </summary>
        public class DaneOkresu
        {
            public DateTime m_dtDataOd;
            public DateTime m_dtDataDo;
            public int m_nTyp;
            public int m_nWartoscN;
        }

        /// <summary>
        /// Period-kind codes stored in m_nWybranyRodzajOkresu and DaneOkresu.m_nTyp; RefreshTitle,
        /// SetCurrentVal and GetCurrentVal all switch on them.
        /// </summary>
        public const int BIEZACY_DZIEN = 1;
        public const int BIEZACY_MIESIAC = 2;
        public const int BIEZACY_ROK = 3;
        public const int OSTATNIE_7_DNI = 4;
        public const int OSTATNIE_30_DNI = 5;
        public const int DOWOLNY_MIESIAC = 6;
        public const int DOWOLNY_OKRES = 7;
        public const int DOWOLNY_DZIEN = 8;
        public const int NIEZABLOKOWANY = 9;
        public const int NIEOKRESLONY = 10;
        public const int OSTATNIE_N_DNI = 11;
        public const int OSTATNIE_N_MIESIECY = 12;
        public const int POWYZEJ_N_DNI = 13;
        public const int BIEZACY_TYDZIEN = 14;
        /// <summary>
        /// Modes for m_nFiltr, a separate field from the period kind, so their overlap with the
        /// kind codes 1 and 2 does not matter.
        /// </summary>
        public const int FILTR_WSZYSTKIE = 1;
        public const int FILTR_WYBRANY_MIESIAC = 2;
        /// <summary>
        /// Used only for the NIEZABLOKOWANY kind, which reads a date from the database, so it must
        /// be assigned before that kind is chosen.
        /// </summary>
        public SqlConnection _sqlConn;
        /// <summary>
        /// Raised at the end of every RefreshTitle with null event args.
        /// </summary>
        public event EventHandler DataChanged;
        public DateTime m_dtDataOd;
        public DateTime m_dtDataDo;
        /// <summary>
        /// Caption text for the link label; RefreshTitle and Init copy it into linkLabel1.
        /// </summary>
        public string m_strOpisGlowny;
        /// <summary>
        /// Shared by OSTATNIE_N_DNI and POWYZEJ_N_DNI, so choosing N for one kind also changes the
        /// other.
        /// </summary>
        public int m_nLiczbaOdjetychDni=30;
        public int m_nLiczbaOdjetychMiesiecy = 12;
        public int m_nFiltr;
        /// <summary>
        /// Current period-kind code; a value matching no case leaves the dates unchanged and the
        /// caption empty.
        /// </summary>
        public int m_nWybranyRodzajOkresu;
        /// <summary>
        /// The N value that SaveSettings persists; RefreshTitle copies the day or month count into
        /// it for the N-based kinds.
        /// </summary>
        public int m_nWartoscN;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem bToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem bieżącyMiesiącToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem bieżącyRokToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ostatnie7DniToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ostatnie30DniToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem dowolnyMiesiącToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem dowolnyOkresToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem dowolnyDzieńToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem nieToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem nieokreślonyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ostatnieNDniToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ostatnieNMiesięcyToolStripMenuItem;
        public BriralorLabel lblOkres;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.ToolStripMenuItem powyżejNToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem bieżącyTydzieńToolStripMenuItem;

        public WyborDaty()
        {
            m_bPowyzejNDniVisible = false;
            // The default filter makes a link click open the full period menu.
            m_nFiltr = FILTR_WSZYSTKIE;
            m_strOpisGlowny = "Okres: ";
            InitializeComponent();
        }
        /// <summary>
        /// The dates set here are recomputed by SetCurrentVal from today anyway, because
        /// OSTATNIE_7_DNI ignores the passed dates.
        /// </summary>
        public void InitDefault()
        {
            DaneOkresu daneOkres=new DaneOkresu();
            daneOkres.m_nTyp=OSTATNIE_7_DNI;
            daneOkres.m_dtDataDo=DateTime.Today;
            daneOkres.m_dtDataOd=DateTime.Today.AddDays(-7);
            SetCurrentVal(daneOkres);
        }
        /// <summary>
        /// Writes four values under keys built from strName; LoadSettings must be given the same
        /// strName to read them back.
        /// </summary>
        public void SaveSettings(string strName)
        {
            BriralorApplication.getInstance().WriteIntToRegistry(strName+"_RodzajOkresu",m_nWybranyRodzajOkresu);
            BriralorApplication.getInstance().WriteIntToRegistry(strName + "_WartoscN", m_nWartoscN);
            BriralorApplication.getInstance().WriteStringToRegistry(strName + "_DataOd", m_dtDataOd.ToString("yyyyMMdd"));
            BriralorApplication.getInstance().WriteStringToRegistry(strName + "_DataDo", m_dtDataDo.ToString("yyyyMMdd"));
        }
        /// <summary>
        /// LoadSettings passes OSTATNIE_7_DNI and 7 as the defaults. Both the day and the month
        /// counts take the stored N because only one N is saved, so RefreshTitle can rebuild either
        /// N-based range. For kinds tied to today, RefreshTitle then overwrites the loaded dates.
        /// </summary>
        public void LoadSettings(string strName)
        {
            m_nWybranyRodzajOkresu=BriralorApplication.getInstance().ReadIntFromRegistry(strName + "_RodzajOkresu", OSTATNIE_7_DNI);
            m_nWartoscN = BriralorApplication.getInstance().ReadIntFromRegistry(strName + "_WartoscN", 7);
            m_dtDataOd=Utlis.DateTimeFromSQLString(BriralorApplication.getInstance().ReadStringFromRegistry(strName + "_DataOd", DateTime.Today.ToString("yyyyMMdd")));
            m_dtDataDo = Utlis.DateTimeFromSQLString(BriralorApplication.getInstance().ReadStringFromRegistry(strName + "_DataDo", DateTime.Today.ToString("yyyyMMdd")));
            m_nLiczbaOdjetychDni = m_nWartoscN;
            m_nLiczbaOdjetychMiesiecy = m_nWartoscN;
            RefreshTitle();
        }
        /// <summary>
        /// Runs from the Load handler.
        /// </summary>
        public void Init()
        {
            linkLabel1.Text = m_strOpisGlowny;
            RefreshTitle();
            if(m_bPowyzejNDniVisible==false)
            {
                powyżejNToolStripMenuItem.Visible = false;

            }
        }
        /// <summary>
        /// RefreshTitle sets the same dates again for this kind; setting them here first keeps the
        /// handler self-contained.
        /// </summary>
        private void bToolStripMenuItem_Click(object sender, EventArgs e)
        {
            m_nWybranyRodzajOkresu = BIEZACY_DZIEN;
            m_dtDataOd = DateTime.Today;
            m_dtDataDo = DateTime.Today;
            RefreshTitle();
        }

        /// <summary>
        /// The first day of the month plus one month minus one day gives the last day, e.g. the
        /// 29th in a leap-year February or the 31st in January.
        /// </summary>
        private void bieżącyMiesiącToolStripMenuItem_Click(object sender, EventArgs e)
        {
            m_nWybranyRodzajOkresu = BIEZACY_MIESIAC;
            m_dtDataOd = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            m_dtDataDo = m_dtDataOd.AddMonths(1).AddDays(-1);
            RefreshTitle();
        }
        /// <summary>
        /// Returns only the period label, without the link caption.
        /// </summary>
        public string GetWholeCaption()
        {
            return lblOkres.Text;
        }


        private void bieżącyRokToolStripMenuItem_Click(object sender, EventArgs e)
        {
            m_nWybranyRodzajOkresu = BIEZACY_ROK;
            m_dtDataOd = new DateTime(DateTime.Today.Year, 1, 1);
            m_dtDataDo = m_dtDataOd.AddYears(1).AddDays(-1);
            RefreshTitle();
        }
        /// <summary>
        /// Steps back to the most recent startOfWeek day, today included. Example with Monday: a
        /// Sunday has DayOfWeek 0, so diff = 0 − 1 = −1, which becomes 6, and the result is the
        /// Monday six days earlier; a Monday gives diff 0 and stays put.
        /// </summary>
        public DateTime StartOfWeek(DateTime dt, DayOfWeek startOfWeek)
        {
            int diff = (int)dt.DayOfWeek - (int)startOfWeek;
            if (diff < 0)
            {
                diff += 7;
            }

            return dt.AddDays(-1 * diff).Date;
        }
        /// <summary>
        /// The single place that turns the stored kind into a caption and keeps the dates in step
        /// with today. Stored or restored kinds such as "current month" therefore follow the real
        /// calendar on every refresh, while DOWOLNY_* kinds keep their stored dates.
        /// </summary>
        public void RefreshTitle()
        {
            linkLabel1.Text = m_strOpisGlowny;
            // Places the period label 5 pixels to the right of the link label, whose width depends
            // on the caption text.
            lblOkres.Location = new System.Drawing.Point(linkLabel1.Location.X + linkLabel1.Size.Width+5, linkLabel1.Location.Y);
            // The caption is cleared first, so the "+=" and "=" branches below give the same
            // result.
            lblOkres.Text = "";
            switch (m_nWybranyRodzajOkresu)
            {
                case BIEZACY_DZIEN:
                    m_dtDataOd = DateTime.Today;
                    m_dtDataDo = DateTime.Today;
                    lblOkres.Text += "bieżący dzień";
                    break;
                case BIEZACY_ROK:
                    m_dtDataOd = new DateTime(DateTime.Today.Year, 1, 1);
                    m_dtDataDo = m_dtDataOd.AddYears(1).AddDays(-1);
                    lblOkres.Text += "bieżący rok";
                    break;
                case BIEZACY_MIESIAC:
                    m_dtDataOd = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                    m_dtDataDo = m_dtDataOd.AddMonths(1).AddDays(-1);
                    lblOkres.Text += "bieżący miesiąc";
                    break;
                // Weeks start on Monday and end six days later on Sunday.
                case BIEZACY_TYDZIEN:
                    m_dtDataOd = StartOfWeek(DateTime.Today,DayOfWeek.Monday);
                    m_dtDataDo = m_dtDataOd.AddDays(6);
                    lblOkres.Text += "bieżący tydzień";
                break;
                case OSTATNIE_7_DNI:
                    // The range covers eight calendar days, today and the seven before it, when
                    // both bounds are used inclusively.
                    m_dtDataOd = DateTime.Today.AddDays(-7);
                    m_dtDataDo = DateTime.Today;
                    lblOkres.Text += "ostatnie 7 dni";
                    break;
                case OSTATNIE_30_DNI:
                    m_dtDataOd = DateTime.Today.AddDays(-30);
                    m_dtDataDo = DateTime.Today;
                    lblOkres.Text += "ostatnie 30 dni";
                    break;
                // Only the caption changes here; the month dates were set by the caller.
                case DOWOLNY_MIESIAC:
                    lblOkres.Text += Utlis.MonthName(m_dtDataOd.Month) +" "+ m_dtDataOd.Year.ToString();
                    break;
                case DOWOLNY_OKRES:
                    lblOkres.Text += "od: "+m_dtDataOd.ToString("yyyy-MM-dd")+ " do "+m_dtDataDo.ToString("yyyy-MM-dd");
                    break;
                case DOWOLNY_DZIEN:
                    lblOkres.Text += m_dtDataOd.ToString("yyyy-MM-dd");
                    break;
                // Fixed wide bounds make the range match any realistic date.
                case NIEOKRESLONY:
                    lblOkres.Text = "(nieokreślony)";
                    m_dtDataOd = new DateTime(1901, 1, 1);
                    m_dtDataDo = new DateTime(2199, 12, 31);

                    break;
                // The dates were already set by whoever chose this kind, because computing them
                // needs the database.
                case NIEZABLOKOWANY:
                    lblOkres.Text = "(niezablokowany)";
                    break;
                // Copies the day count into m_nWartoscN so SaveSettings persists it; for example,
                // a count of 14 gives today minus 14 days up to today.
                case OSTATNIE_N_DNI:
                    m_dtDataOd = DateTime.Today.AddDays(-m_nLiczbaOdjetychDni);
                    m_nWartoscN = m_nLiczbaOdjetychDni;
                    m_dtDataDo = DateTime.Today;
                    lblOkres.Text = "Ostatnie " + m_nLiczbaOdjetychDni.ToString() + " dni";
                    break;
                // Example: a count of 3 starts the range three calendar months before today.
                case OSTATNIE_N_MIESIECY:
                    m_nWartoscN = m_nLiczbaOdjetychMiesiecy;
                    m_dtDataOd = DateTime.Today.AddMonths(-m_nLiczbaOdjetychMiesiecy);
                    m_dtDataDo = DateTime.Today;
                    lblOkres.Text = "Ostatnie " + m_nLiczbaOdjetychMiesiecy.ToString() + " miesięcy";
                    break;
                // The dates are left as set by the caller; only N and the caption are refreshed.
                case POWYZEJ_N_DNI:
                    m_nWartoscN = m_nLiczbaOdjetychDni;
                    lblOkres.Text = "Powyżej " + m_nLiczbaOdjetychDni.ToString() + " dni";
                    break;
            }
            // A handler that throws is logged to the console and not rethrown, so a menu click
            // still completes.
            try
            {
                if (DataChanged != null)
                    DataChanged(this, null);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message.ToString());
            }


        }

        /// <summary>
        /// In FILTR_WSZYSTKIE mode a click opens the full period menu at the cursor; in
        /// FILTR_WYBRANY_MIESIAC mode it opens only the month dialog.
        /// </summary>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (m_nFiltr == FILTR_WSZYSTKIE)
                contextMenuStrip1.Show(Cursor.Position);
            if (m_nFiltr == FILTR_WYBRANY_MIESIAC)
            {
                Telvotia.Forms.WyborMiesiacaForm wyborMiesiacaForm = new Forms.WyborMiesiacaForm();
                wyborMiesiacaForm.Location = Cursor.Position;
                // The dialog starts from the current start date, and the chosen month then runs to
                // its last day.
                wyborMiesiacaForm.m_dtData = m_dtDataOd;
                if (wyborMiesiacaForm.ShowDialog() == DialogResult.OK)
                {
                    m_dtDataOd = wyborMiesiacaForm.m_dtData;
                    m_dtDataDo = m_dtDataOd.AddMonths(1).AddDays(-1);
                    m_nWybranyRodzajOkresu = DOWOLNY_MIESIAC;
                    RefreshTitle();

                }
            }
        }

        private void ostatnie7DniToolStripMenuItem_Click(object sender, EventArgs e)
        {
            m_dtDataOd = DateTime.Today.AddDays(-7);
            m_dtDataDo = DateTime.Today;
            m_nWybranyRodzajOkresu = OSTATNIE_7_DNI;
            RefreshTitle();
        }

        private void ostatnie30DniToolStripMenuItem_Click(object sender, EventArgs e)
        {
            m_dtDataOd = DateTime.Today.AddDays(-30);
            m_dtDataDo = DateTime.Today;
            m_nWybranyRodzajOkresu = OSTATNIE_30_DNI;
            RefreshTitle();
        }

        /// <summary>
        /// The month form is disposed whether or not the user confirmed.
        /// </summary>
        private void dowolnyMiesiącToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Telvotia.Forms.WyborMiesiacaForm wyborMiesiacaForm = new Forms.WyborMiesiacaForm();
            wyborMiesiacaForm.Location = Cursor.Position;
            wyborMiesiacaForm.m_dtData = m_dtDataOd;
            if (wyborMiesiacaForm.ShowDialog() == DialogResult.OK)
            {
                m_dtDataOd = wyborMiesiacaForm.m_dtData;
                m_dtDataDo = m_dtDataOd.AddMonths(1).AddDays(-1);
                m_nWybranyRodzajOkresu = DOWOLNY_MIESIAC;
                RefreshTitle();
                
            }
            wyborMiesiacaForm.Dispose();
        }

        /// <summary>
        /// Casts oVal to DaneOkresu, so any other type throws InvalidCastException and null throws
        /// when its type field is read. Kinds tied to today ignore the passed dates, DOWOLNY_*
        /// kinds take them as given, and N-based kinds take only m_nWartoscN.
        /// </summary>
        public void SetCurrentVal(object oVal)
        {
            DaneOkresu daneOkresu = (DaneOkresu)oVal;
            m_nWybranyRodzajOkresu = daneOkresu.m_nTyp;
            switch (m_nWybranyRodzajOkresu)
            {
                case BIEZACY_DZIEN:
                    m_dtDataOd = DateTime.Today;
                    m_dtDataDo = DateTime.Today;
                    break;
                case BIEZACY_MIESIAC:
                    m_dtDataOd = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                    m_dtDataDo = m_dtDataOd.AddMonths(1).AddDays(-1);
                    break;
                case BIEZACY_TYDZIEN:
                    m_dtDataOd = StartOfWeek(DateTime.Today,DayOfWeek.Monday);
                    m_dtDataDo = m_dtDataOd.AddDays(6);
                    break;
                case BIEZACY_ROK:
                    m_dtDataOd = new DateTime(DateTime.Today.Year, 1, 1);
                    m_dtDataDo = m_dtDataOd.AddYears(1).AddDays(-1);
                    break;
                case OSTATNIE_7_DNI:
                    m_dtDataDo = DateTime.Today;
                    m_dtDataOd = m_dtDataDo.AddDays(-7);
                    break;
                case OSTATNIE_30_DNI:
                    m_dtDataDo = DateTime.Today;
                    m_dtDataOd = m_dtDataDo.AddDays(-30);
                    break;
                case DOWOLNY_MIESIAC:
                    m_dtDataOd = daneOkresu.m_dtDataOd;
                    m_dtDataDo = daneOkresu.m_dtDataDo;
                    break;
                case DOWOLNY_OKRES:
                    m_dtDataOd = daneOkresu.m_dtDataOd;
                    m_dtDataDo = daneOkresu.m_dtDataDo;
                    break;
                case DOWOLNY_DZIEN:
                    m_dtDataOd = daneOkresu.m_dtDataOd;
                    m_dtDataDo = daneOkresu.m_dtDataDo;
                    break;
                // Unlike the menu handler, this path does not catch query or cast errors, so they
                // reach the caller.
                case NIEZABLOKOWANY:
                    
                    Object obj = Sql.GetValueFromQuery("SELECT bl_BlokadaSubiekt from pd_Blokada where bl_Id = 1", _sqlConn);
                    if (obj != null)
                    {
                        DateTime dt = (DateTime)obj;
                        // The range starts the day after the date read from the database and runs
                        // to a fixed far bound.
                        m_dtDataOd = dt.AddDays(1);
                        m_dtDataDo = new DateTime(2199, 12, 31);
                    }
                    else
                    {
                        m_dtDataOd = new DateTime(1901, 1, 1);
                        m_dtDataDo = new DateTime(2199, 12, 31);
                    }
                    break;
                case NIEOKRESLONY:
                    m_dtDataOd = new DateTime(1901, 1, 1);
                    m_dtDataDo = new DateTime(2199, 12, 31);
                    break;
                case OSTATNIE_N_DNI:
                    m_dtDataDo = DateTime.Today;
                    // Stored in the day count so that RefreshTitle rebuilds the same range and
                    // copies N back into m_nWartoscN.
                    m_nLiczbaOdjetychDni = daneOkresu.m_nWartoscN;
                    m_dtDataOd = m_dtDataDo.AddDays(-1 * daneOkresu.m_nWartoscN);

                    break;
                case OSTATNIE_N_MIESIECY:
                    m_dtDataDo = DateTime.Today;
                    m_nLiczbaOdjetychMiesiecy = daneOkresu.m_nWartoscN;
                    m_dtDataOd = m_dtDataDo.AddMonths(-1 * daneOkresu.m_nWartoscN);

                    break;
                // Both bounds are today; only N carries the meaning of this kind.
                case POWYZEJ_N_DNI:
                    m_dtDataDo = DateTime.Today;
                    m_dtDataOd = DateTime.Today;
                    m_nLiczbaOdjetychDni = daneOkresu.m_nWartoscN;
                    break;
            }
            RefreshTitle();
        }
        /// <summary>
        /// Returns text of the form 'yyyyMMdd' AND 'yyyyMMdd'. For single-day kinds the start date
        /// is used for both bounds, so a stale m_dtDataDo cannot widen the range.
        /// </summary>
        public object GetCurrentVal()
        {
            switch (m_nWybranyRodzajOkresu)
            {
                case BIEZACY_DZIEN:
                case DOWOLNY_DZIEN:
                     return "'" + m_dtDataOd.ToString("yyyyMMdd") + "' AND '" + m_dtDataOd.ToString("yyyyMMdd")+"'";
                default:
                    return "'" + m_dtDataOd.ToString("yyyyMMdd") + "' AND '" + m_dtDataDo.ToString("yyyyMMdd")+"'";
            }


        }
        
        /// <summary>
        /// Always returns an empty string.
        /// </summary>
        public string GetSpecialTag()
        {
            return "";
        }

        /// <summary>
        /// The dialog starts from the current range, and both of its dates are taken only when the
        /// user confirms.
        /// </summary>
        private void dowolnyOkresToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Telvotia.Forms.WyborOkresuForm wyborOkresuForm = new Forms.WyborOkresuForm();
            wyborOkresuForm.Location = Cursor.Position;
            wyborOkresuForm.m_dtData = m_dtDataOd;
            wyborOkresuForm.m_dtDataDo = m_dtDataDo;
            if (wyborOkresuForm.ShowDialog() == DialogResult.OK)
            {
                m_dtDataOd = wyborOkresuForm.m_dtData;
                m_dtDataDo = wyborOkresuForm.m_dtDataDo;
                m_nWybranyRodzajOkresu = DOWOLNY_OKRES;
                RefreshTitle();
            }
            wyborOkresuForm.Dispose();
        }

        /// <summary>
        /// The same range dialog runs in single-date mode, and the end date is forced equal to the
        /// start date.
        /// </summary>
        private void dowolnyDzieńToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Telvotia.Forms.WyborOkresuForm wyborOkresuForm = new Forms.WyborOkresuForm();
            wyborOkresuForm.m_bPojedynczaData = true;
            wyborOkresuForm.Location = Cursor.Position;
            wyborOkresuForm.m_dtData = m_dtDataOd;
            wyborOkresuForm.m_dtDataDo = m_dtDataDo;
            if (wyborOkresuForm.ShowDialog() == DialogResult.OK)
            {
                m_dtDataOd = wyborOkresuForm.m_dtData;
                m_dtDataDo = m_dtDataOd;
                m_nWybranyRodzajOkresu = DOWOLNY_DZIEN;
                RefreshTitle();
            }
            wyborOkresuForm.Dispose();
        }

        /// <summary>
        /// The kind is set before the query runs, so if the query or the cast throws, the exception
        /// is swallowed, the old dates stay, and RefreshTitle still runs with the new kind.
        /// </summary>
        private void nieToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                m_nWybranyRodzajOkresu = NIEZABLOKOWANY;
                Object obj = Sql.GetValueFromQuery("SELECT bl_BlokadaSubiekt from pd_Blokada where bl_Id = 1", _sqlConn);
                if (obj != null)
                {
                    DateTime dt = (DateTime)obj;
                    m_dtDataOd = dt.AddDays(1);
                    m_dtDataDo = new DateTime(2199, 12, 31);
                }
                else
                {
                    m_dtDataOd = new DateTime(1901, 1, 1);
                    m_dtDataDo = new DateTime(2199, 12, 31);
                }
            }
            catch(Exception)
            {
            }

            RefreshTitle();
        }
        /// <summary>
        /// Accepts only the kinds whose dates can be computed from today; any other code is
        /// ignored, with no refresh and no event.
        /// </summary>
        public void SetRodzajOkresu(int nRodzaj)
        {
            if (nRodzaj == BIEZACY_DZIEN || nRodzaj == BIEZACY_MIESIAC || nRodzaj == BIEZACY_ROK || nRodzaj == OSTATNIE_7_DNI || nRodzaj== BIEZACY_TYDZIEN || nRodzaj== OSTATNIE_30_DNI)
            {
                m_nWybranyRodzajOkresu = nRodzaj;
                RefreshTitle();
            }
        }
        public int GetRodzajOkresu()
        {
            return m_nWybranyRodzajOkresu;
        }

        /// <summary>
        /// The same fixed wide bounds that RefreshTitle assigns for this kind.
        /// </summary>
        private void nieokreślonyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            m_nWybranyRodzajOkresu = NIEOKRESLONY;
            m_dtDataOd = new DateTime(1901, 1, 1);
            m_dtDataDo = new DateTime(2199, 12, 31);

            RefreshTitle();
        }

        /// <summary>
        /// Init needs the designer-created labels and menu, so it runs on Load rather than in the
        /// constructor.
        /// </summary>
        private void WyborDaty_Load(object sender, EventArgs e)
        {
            Init();
        }

        /// <summary>
        /// Changes only the link caption's colour, not the period label.
        /// </summary>
        public void SetLinkColor(System.Drawing.Color col)
        {
            this.linkLabel1.LinkColor = col;
        }

        /// <summary>
        /// Prompts with the current day count as the suggested value; nothing changes unless
        /// GetSingleInt32 returns true. Example: n = 10 gives today minus 10 days up to today.
        /// </summary>
        private void ostatnieNDniToolStripMenuItem_Click(object sender, EventArgs e)
        {

            int n = 0;
            if(Telvotia.Utlis.GetSingleInt32("Ostatnie N dni", "Liczba dni", m_nLiczbaOdjetychDni.ToString(),ref n) == true)
            {
                m_nLiczbaOdjetychDni = n;
                m_dtDataOd = DateTime.Today.AddDays(-n);
                m_dtDataDo = DateTime.Today;
                m_nWybranyRodzajOkresu = OSTATNIE_N_DNI;
                RefreshTitle();
            }
        }

        /// <summary>
        /// Prompts with the current month count; nothing changes unless GetSingleInt32 returns
        /// true, and RefreshTitle then rebuilds the start date from that count.
        /// </summary>
        private void ostatnieNMiesięcyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int n = 0;
            if (Telvotia.Utlis.GetSingleInt32("Ostatnie N miesięcy", "Liczba miesięcy", m_nLiczbaOdjetychMiesiecy.ToString(), ref n) == true)
            {
                m_nLiczbaOdjetychMiesiecy = n;
                m_dtDataOd = DateTime.Today.AddDays(-n);
                m_dtDataDo = DateTime.Today;
                m_nWybranyRodzajOkresu = OSTATNIE_N_MIESIECY;
                RefreshTitle();
            }
        }

        /// <summary>
        /// Shares m_nLiczbaOdjetychDni with the "last N days" kind, so the prompt starts from
        /// whichever N was set last.
        /// </summary>
        private void powyżejNToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int n = 0;
            if (Telvotia.Utlis.GetSingleInt32("Powyżej N dni", "Liczba dni", m_nLiczbaOdjetychDni.ToString(), ref n) == true)
            {
                m_nLiczbaOdjetychDni = n;
                m_dtDataOd = DateTime.Today.AddDays(-n);
                m_dtDataDo = DateTime.Today;
                m_nWybranyRodzajOkresu = POWYZEJ_N_DNI;
                RefreshTitle();
            }
        }

        /// <summary>
        /// Uses the same Monday-to-Sunday rule as RefreshTitle.
        /// </summary>
        private void bieżącyTydzieńToolStripMenuItem_Click(object sender, EventArgs e)
        {
            m_nWybranyRodzajOkresu = BIEZACY_TYDZIEN;
            m_dtDataOd = StartOfWeek(DateTime.Today, DayOfWeek.Monday);
            m_dtDataDo = m_dtDataOd.AddDays(6);
            RefreshTitle();
        }

        /// <summary>
        /// The context menu was created with components as its container, so disposing components
        /// also disposes the menu.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the menu in display order and wires each item's Click to its handler. The period
        /// label's position set here is replaced by RefreshTitle, which places it next to the link
        /// label.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.bToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bieżącyMiesiącToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bieżącyRokToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ostatnie7DniToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ostatnie30DniToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ostatnieNDniToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dowolnyMiesiącToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ostatnieNMiesięcyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dowolnyOkresToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dowolnyDzieńToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nieToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nieokreślonyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.powyżejNToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.lblOkres = new BriralorLabel();
            this.bieżącyTydzieńToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.bToolStripMenuItem,
            this.bieżącyTydzieńToolStripMenuItem,
            this.bieżącyMiesiącToolStripMenuItem,
            this.bieżącyRokToolStripMenuItem,
            this.ostatnie7DniToolStripMenuItem,
            this.ostatnie30DniToolStripMenuItem,
            this.ostatnieNDniToolStripMenuItem,
            this.dowolnyMiesiącToolStripMenuItem,
            this.ostatnieNMiesięcyToolStripMenuItem,
            this.dowolnyOkresToolStripMenuItem,
            this.dowolnyDzieńToolStripMenuItem,
            this.nieToolStripMenuItem,
            this.nieokreślonyToolStripMenuItem,
            this.powyżejNToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(180, 334);
            // 
            // bToolStripMenuItem
            // 
            this.bToolStripMenuItem.Name = "bToolStripMenuItem";
            this.bToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
            this.bToolStripMenuItem.Text = "Bieżący dzień";
            this.bToolStripMenuItem.Click += new System.EventHandler(this.bToolStripMenuItem_Click);
            // 
            // bieżącyMiesiącToolStripMenuItem
            // 
            this.bieżącyMiesiącToolStripMenuItem.Name = "bieżącyMiesiącToolStripMenuItem";
            this.bieżącyMiesiącToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
            this.bieżącyMiesiącToolStripMenuItem.Text = "Bieżący miesiąc";
            this.bieżącyMiesiącToolStripMenuItem.Click += new System.EventHandler(this.bieżącyMiesiącToolStripMenuItem_Click);
            // 
            // bieżącyRokToolStripMenuItem
            // 
            this.bieżącyRokToolStripMenuItem.Name = "bieżącyRokToolStripMenuItem";
            this.bieżącyRokToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
            this.bieżącyRokToolStripMenuItem.Text = "Bieżący rok";
            this.bieżącyRokToolStripMenuItem.Click += new System.EventHandler(this.bieżącyRokToolStripMenuItem_Click);
            // 
            // ostatnie7DniToolStripMenuItem
            // 
            this.ostatnie7DniToolStripMenuItem.Name = "ostatnie7DniToolStripMenuItem";
            this.ostatnie7DniToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
            this.ostatnie7DniToolStripMenuItem.Text = "Ostatnie 7 dni";
            this.ostatnie7DniToolStripMenuItem.Click += new System.EventHandler(this.ostatnie7DniToolStripMenuItem_Click);
            // 
            // ostatnie30DniToolStripMenuItem
            // 
            this.ostatnie30DniToolStripMenuItem.Name = "ostatnie30DniToolStripMenuItem";
            this.ostatnie30DniToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
            this.ostatnie30DniToolStripMenuItem.Text = "Ostatnie 30 dni";
            this.ostatnie30DniToolStripMenuItem.Click += new System.EventHandler(this.ostatnie30DniToolStripMenuItem_Click);
            // 
            // ostatnieNDniToolStripMenuItem
            // 
            this.ostatnieNDniToolStripMenuItem.Name = "ostatnieNDniToolStripMenuItem";
            this.ostatnieNDniToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
            this.ostatnieNDniToolStripMenuItem.Text = "Ostatnie N dni";
            this.ostatnieNDniToolStripMenuItem.Click += new System.EventHandler(this.ostatnieNDniToolStripMenuItem_Click);
            // 
            // dowolnyMiesiącToolStripMenuItem
            // 
            this.dowolnyMiesiącToolStripMenuItem.Name = "dowolnyMiesiącToolStripMenuItem";
            this.dowolnyMiesiącToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
            this.dowolnyMiesiącToolStripMenuItem.Text = "Dowolny miesiąc";
            this.dowolnyMiesiącToolStripMenuItem.Click += new System.EventHandler(this.dowolnyMiesiącToolStripMenuItem_Click);
            // 
            // ostatnieNMiesięcyToolStripMenuItem
            // 
            this.ostatnieNMiesięcyToolStripMenuItem.Name = "ostatnieNMiesięcyToolStripMenuItem";
            this.ostatnieNMiesięcyToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
            this.ostatnieNMiesięcyToolStripMenuItem.Text = "Ostatnie N miesięcy";
            this.ostatnieNMiesięcyToolStripMenuItem.Click += new System.EventHandler(this.ostatnieNMiesięcyToolStripMenuItem_Click);
            // 
            // dowolnyOkresToolStripMenuItem
            // 
            this.dowolnyOkresToolStripMenuItem.Name = "dowolnyOkresToolStripMenuItem";
            this.dowolnyOkresToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
            this.dowolnyOkresToolStripMenuItem.Text = "Dowolny okres";
            this.dowolnyOkresToolStripMenuItem.Click += new System.EventHandler(this.dowolnyOkresToolStripMenuItem_Click);
            // 
            // dowolnyDzieńToolStripMenuItem
            // 
            this.dowolnyDzieńToolStripMenuItem.Name = "dowolnyDzieńToolStripMenuItem";
            this.dowolnyDzieńToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
            this.dowolnyDzieńToolStripMenuItem.Text = "Dowolny dzień";
            this.dowolnyDzieńToolStripMenuItem.Click += new System.EventHandler(this.dowolnyDzieńToolStripMenuItem_Click);
            // 
            // nieToolStripMenuItem
            // 
            this.nieToolStripMenuItem.Name = "nieToolStripMenuItem";
            this.nieToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
            this.nieToolStripMenuItem.Text = "(niezablokowany)";
            this.nieToolStripMenuItem.Click += new System.EventHandler(this.nieToolStripMenuItem_Click);
            // 
            // nieokreślonyToolStripMenuItem
            // 
            this.nieokreślonyToolStripMenuItem.Name = "nieokreślonyToolStripMenuItem";
            this.nieokreślonyToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
            this.nieokreślonyToolStripMenuItem.Text = "(nieokreślony)";
            this.nieokreślonyToolStripMenuItem.Click += new System.EventHandler(this.nieokreślonyToolStripMenuItem_Click);
            // 
            // powyżejNToolStripMenuItem
            // 
            this.powyżejNToolStripMenuItem.Name = "powyżejNToolStripMenuItem";
            this.powyżejNToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
            this.powyżejNToolStripMenuItem.Text = "Powyżej N dni";
            this.powyżejNToolStripMenuItem.Click += new System.EventHandler(this.powyżejNToolStripMenuItem_Click);
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Location = new System.Drawing.Point(4, 4);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(38, 13);
            this.linkLabel1.TabIndex = 1;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "Okres:";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // lblOkres
            // 
            this.lblOkres.AutoSize = true;
            this.lblOkres.Location = new System.Drawing.Point(51, 4);
            this.lblOkres.Name = "lblOkres";
            this.lblOkres.Size = new System.Drawing.Size(47, 13);
            this.lblOkres.TabIndex = 2;
            this.lblOkres.Text = "Wartosc";
            // 
            // bieżącyTydzieńToolStripMenuItem
            // 
            this.bieżącyTydzieńToolStripMenuItem.Name = "bieżącyTydzieńToolStripMenuItem";
            this.bieżącyTydzieńToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
            this.bieżącyTydzieńToolStripMenuItem.Text = "Bieżący tydzień";
            this.bieżącyTydzieńToolStripMenuItem.Click += new System.EventHandler(this.bieżącyTydzieńToolStripMenuItem_Click);
            // 
            // WyborDaty
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.lblOkres);
            this.Name = "WyborDaty";
            this.Size = new System.Drawing.Size(351, 30);
            this.Load += new System.EventHandler(this.WyborDaty_Load);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
