/*
 * Wait dialog for a long SQL query that reports no real progress. Each timer tick advances a
 * looping bar and refreshes the elapsed time, and the form hides itself once m_bQueryInProgress
 * turns false. button1 clears that flag to cancel, and button2 writes the current SQL text to a
 * timestamped file.
 */
using System;
using System.Windows.Forms;

namespace Telvotia
{
    public partial class DlugieZapytanieDoBazyFrm : Telvotia.Forms.BriralorForm
    {
        public int m_nCurrentVal;
        public DateTime m_dtPoczatek;

        public DlugieZapytanieDoBazyFrm()
        {

            _strFormName = "LongQueryFrm";
            InitializeComponent();

            progressBar1.Value = 0;
            // A maximum of 20 only sets the length of the animation cycle; it does not measure any
            // amount of work.
            progressBar1.Maximum = 20;

        }

        private void button2_Click(object sender, EventArgs e)
        {


            // The "MMM" format gives the abbreviated month name of the current culture, so the
            // file name depends on locale.
            BriralorLog.getInstance().SimpleWriteToLogAppend(BriralorApplication.getInstance().m_strCurrentSql, "ZapytanieSQL_" + DateTime.Now.ToString("yyyyMMMdd_HHmmss") + ".txt",0,false);

        }

        private void button1_Click(object sender, EventArgs e)
        {
            BriralorApplication.getInstance().m_bQueryInProgress = false;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Unlike the multi-step dialog, this one only hides here, without Close or a
            // DialogResult, so the form object stays open.
            if (BriralorApplication.getInstance().m_bQueryInProgress == false)
            {
                this.Hide();

                return;
            }
            m_nCurrentVal++;

            // The counter runs 1..20 and wraps: from 20 the next tick gives 21, which resets to 0.
            // With the default 100 ms timer interval, one sweep of 21 ticks lasts about 2.1
            // seconds.
            if (m_nCurrentVal > progressBar1.Maximum)
                m_nCurrentVal = 0;


            progressBar1.Value = m_nCurrentVal;


            TimeSpan span = DateTime.Now - m_dtPoczatek;
            string hour = span.Hours.ToString();
            string minute = span.Minutes.ToString();
            string second = span.Seconds.ToString();

            string dzienPostem = "";

            // Same format as the multi-step dialog: hours appear only when non-zero, and minutes
            // and seconds are padded to two digits, so 75 seconds gives "01:15".
            if (hour != "0") dzienPostem = hour + ":";
            if (minute.Length == 1) minute = "0" + minute;
            if (second.Length == 1) second = "0" + second;

            dzienPostem = dzienPostem + minute + ":" + second.ToString();




            lblTimeSpan.Text = dzienPostem;
        }

        private void DlugieZapytanieDoBazyFrm_Load(object sender, EventArgs e)
        {
            m_dtPoczatek = DateTime.Now;
        }

        private void DlugieZapytanieDoBazyFrm_KeyDown(object sender, KeyEventArgs e)
        {

        }
    }
}
