/*
 * Progress dialog for a multi-step operation that reads its progress from shared
 * BriralorApplication properties instead of receiving updates directly. The constructor seeds both
 * bars from the current MaxValue/CurrentValue pairs, and Load stamps the start time. Each timer
 * tick rereads those properties and updates the bars, the descriptions and the elapsed clock. The
 * dialog closes itself once m_bLongOperationInProgress turns false, and button1 lets the user
 * clear that flag to stop the work. Closing with DialogResult.OK makes the base form save this
 * dialog's placement under "DlugaOperacjaFrm".
 */
using System;
using System.Windows.Forms;

namespace Telvotia
{
    public partial class DlugaOperacjaFrm :  Telvotia.Forms.BriralorForm
    {
        /// <summary>
        /// Progress arrives through BriralorApplication properties: MaxValue and CurrentValue, plus the
        /// "2" pair. These must hold boxed ints for the casts to succeed.
        /// </summary>
        public int m_nCurrentVal;
        public int m_nTotalVal;
        public int m_nCurrentVal2;
        public int m_nTotalVal2;

        /// <summary>
        /// Start of the elapsed-time clock, set in the Load handler; every tick subtracts it from
        /// DateTime.Now.
        /// </summary>
        public DateTime m_dtPoczatek;

        public string m_strOpis;
        public string m_strOpis2;
        public DlugaOperacjaFrm()
        {
            // Set before InitializeComponent and Load because the base form builds the registry
            // key for this dialog's placement from this name.
            _strFormName = "DlugaOperacjaFrm";
            InitializeComponent();

           



            object maxVal = BriralorApplication.getInstance().GetProperty("MaxValue");
            object currentVal = BriralorApplication.getInstance().GetProperty("CurrentValue");

            if (maxVal != null)
                m_nTotalVal = (int) maxVal;

            if (currentVal != null)
                m_nCurrentVal = (int) currentVal;


            //dolaczone
            object maxVal2 = BriralorApplication.getInstance().GetProperty("MaxValue2");
            object currentVal2 = BriralorApplication.getInstance().GetProperty("CurrentValue2");

            if (maxVal2 != null)
                m_nTotalVal2 = (int)maxVal2;

            if (currentVal2 != null)
                m_nCurrentVal2 = (int)currentVal2;

            //zebrane


            progressBar1.Maximum = m_nTotalVal;
            // ProgressBar.Value must lie within Minimum..Maximum, so a current value above the
            // total is not applied and the bar keeps its previous position.
            if (m_nCurrentVal <= progressBar1.Maximum)
                progressBar1.Value = m_nCurrentVal;


            //dolaczone
            progressBar2.Maximum = m_nTotalVal2;
            if (m_nCurrentVal2 <= progressBar2.Maximum)
                progressBar2.Value = m_nCurrentVal2;
            //zebrane

        }

        private void button2_Click(object sender, EventArgs e)
        {

        }

        private void button1_Click(object sender, EventArgs e)
        {

            // Both the IsProgress property and the shared flag are cleared. DialogResult.OK then
            // makes the base OnFormClosing save the dialog's placement.
            BriralorApplication.getInstance().SetProperty("IsProgress","0");

            BriralorApplication.getInstance().m_bLongOperationInProgress = false;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {

            // Once the operation has cleared the shared flag, the form hides and closes with OK,
            // which goes through the base OnFormClosing and saves settings.
            if (BriralorApplication.getInstance().m_bLongOperationInProgress == false)
            {
                { this.Hide();
                    
                    DialogResult = DialogResult.OK;
                    Close();
                }
                return;
            }

            object maxVal = BriralorApplication.getInstance().GetProperty("MaxValue");

            // A null property keeps the last known total, so a missing MaxValue never resets the
            // bar.
            if (maxVal != null)
                m_nTotalVal = (int) maxVal;

            progressBar1.Maximum = m_nTotalVal;

            object currentVal = BriralorApplication.getInstance().GetProperty("CurrentValue");

            if (currentVal != null)
                m_nCurrentVal = (int)currentVal;

            // This is the same guard as in the constructor. A count beyond the total leaves the
            // bar where it was, while lblOpis still prints the raw count.
            if (m_nCurrentVal <= progressBar1.Maximum)
                progressBar1.Value =m_nCurrentVal;






            //dolaczone
            object maxVal2 = BriralorApplication.getInstance().GetProperty("MaxValue2");

            // The second bar and label are shown only while MaxValue2 is above 0.
            if (maxVal2 != null)
                m_nTotalVal2 = (int) maxVal2;
            
            // jeżeli to ma pokazywać to mustbe większe od 0 
            // w przciwnym wypadku chować

            if (m_nTotalVal2 > 0)
            {
                // When MaxValue2 is null, m_nTotalVal2 keeps its previous value. Visibility
                // therefore follows the last non-null total, including one read in the
                // constructor.
                lblOpis2.Visible = true;
                progressBar2.Visible = true;
                progressBar2.Maximum = m_nTotalVal2;

                object currentVal2 = BriralorApplication.getInstance().GetProperty("CurrentValue2");

                if (currentVal2 != null)
                    m_nCurrentVal2 = (int)currentVal2;

                if (m_nCurrentVal2 <= progressBar2.Maximum)
                    progressBar2.Value = m_nCurrentVal2;
            }
            else
            {
                lblOpis2.Visible = false;
                progressBar2.Visible = false;
            }

            //zebrane

            TimeSpan span = DateTime.Now - m_dtPoczatek;


            #region Licznik czasu

            // TimeSpan.Hours excludes whole days, so after 24 hours the clock starts again from
            // zero hours.
            string hour = span.Hours.ToString();
            string minute = span.Minutes.ToString();
            string second = span.Seconds.ToString();

            string dzienPostem = "";

            // The hour part is added only when it is non-zero, and minutes and seconds are padded
            // to two digits. For example, 1 h 5 min 7 s gives "1:05:07", and 0 h 3 min 9 s gives
            // "03:09".
            if (hour != "0") dzienPostem = hour + ":";
            if (minute.Length == 1) minute = "0" + minute;
            if (second.Length == 1) second = "0" + second;

            dzienPostem = dzienPostem + minute + ":" + second.ToString();
            
            #endregion

            //dodawanie opisu na pasek postepu;  
            // jeżeli nie mamie opisu to tego nie pokażemmy
            object opis = BriralorApplication.getInstance().GetProperty("ProgresDescription");

            // When ProgresDescription is null, the label keeps its previous text, starting with
            // the designer's "(brak)". Otherwise it reads, for example, "Import 3 / 10" for
            // description "Import", current 3 and total 10.
            if (opis != null)
            {
                lblOpis.Text = opis+" "+m_nCurrentVal.ToString()+" / "+m_nTotalVal.ToString();
            }

            // The second description is read only while the second bar is shown, so a stale
            // lblOpis2 text stays hidden along with it.
            if (m_nTotalVal2 > 0)
            { 
            //dodawanie opisu na pasek postepu;  
            // jeżeli nie mamie opisu to tego nie pokażemmy
                object opis2 = BriralorApplication.getInstance().GetProperty("ProgresDescription2");

                if (opis2 != null)
                {
                    lblOpis2.Text = opis2 +" "+ m_nCurrentVal2.ToString()+" / "+m_nTotalVal2.ToString();
                }
            }
            //pokazujemy czas zachowany time span jako pens na całych operacjvach
            // nie tylko na tej jednej operacji - której opis jest w LBl_opis
            lblTimeSpan.Text = dzienPostem;
        }

        private void DlugieZapytanieDoBazyFrm_Load(object sender, EventArgs e)
        {
            // Set on Load rather than in the constructor, so the clock counts from when the dialog
            // is shown.
            m_dtPoczatek = DateTime.Now;
        }

        private void DlugieZapytanieDoBazyFrm_KeyDown(object sender, KeyEventArgs e)
        {

        }
    }
}
