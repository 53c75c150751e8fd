/*
 * Lets the user set up to ten date ranges, each a WyborDaty picker with an include checkbox, and
 * keeps them in the application's registry store between sessions. When the form loads, each
 * range's type, start and end dates, count and include flag are read from keys named Zakres1…
 * through Zakres10… and pushed into the controls with the same number, with defaults for any key
 * that is absent. OK writes the same keys back from the controls and closes with DialogResult.OK.
 * Cancel closes with DialogResult.Cancel and writes nothing, so edits made in the dialog are
 * dropped. Load and Save share nothing but the key names and the date text format, so those must
 * match exactly on both sides.
 */
using System;
using System.Windows.Forms;

namespace Telvotia.Forms
{
    public partial class WyborZakresowFrm : Form
    {
        /// <summary>
        /// Only builds the controls; no registry value is read here, so a form that is constructed
        /// but never shown holds whatever the controls start with rather than the stored ranges.
        /// </summary>
        public WyborZakresowFrm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs before the form is first displayed. It builds all ten DaneOkresu objects from the
        /// registry first, then hands each one to its picker, and only then sets the ten include
        /// checkboxes. Each range N reads five keys: ZakresNTyp, ZakresNDataOd, ZakresNDataDo,
        /// ZakresNWartoscN and ZakresNUwzgledniaj.
        /// </summary>
        private void WyborZakresowFrm_Load(object sender, EventArgs e)
        {
            // The object is filled field by field; its m_nTyp takes the value that Save writes
            // from the control's m_nWybranyRodzajOkresu, so the range kind round-trips through the
            // picker and not through this object.
            Telvotia.Controls.WyborDaty.DaneOkresu Zakres1 = new Telvotia.Controls.WyborDaty.DaneOkresu();
            // A range with nothing stored starts as BIEZACY_DZIEN with count 1, and both of its
            // dates are today.
            Zakres1.m_nTyp = BriralorApplication.getInstance().ReadIntFromRegistry("Zakres1Typ", Telvotia.Controls.WyborDaty.BIEZACY_DZIEN);
            // Dates are kept as text of eight digits, year then month then day, which is the
            // format Save writes; the default is built in the same format, so a missing key goes
            // through the same parse step as a stored one.
            Zakres1.m_dtDataOd = Utlis.DateTimeFromSQLString(BriralorApplication.getInstance().ReadStringFromRegistry("Zakres1DataOd", DateTime.Today.ToString("yyyyMMdd")));
            // The end date is read on its own, so the order of the two dates is whatever was last
            // saved.
            Zakres1.m_dtDataDo = Utlis.DateTimeFromSQLString(BriralorApplication.getInstance().ReadStringFromRegistry("Zakres1DataDo", DateTime.Today.ToString("yyyyMMdd")));
            // Stored as an integer key rather than text, so unlike the dates it needs no parse
            // step.
            Zakres1.m_nWartoscN = BriralorApplication.getInstance().ReadIntFromRegistry("Zakres1WartoscN", 1);

            // Ranges 2 to 10 repeat range 1 with only the number in each key name changed; adding
            // or removing a range means changing this block, the SetCurrentVal calls, the checkbox
            // reads, both halves of Save and the controls in the designer together.
            Telvotia.Controls.WyborDaty.DaneOkresu Zakres2 = new Telvotia.Controls.WyborDaty.DaneOkresu();
            Zakres2.m_nTyp = BriralorApplication.getInstance().ReadIntFromRegistry("Zakres2Typ", Telvotia.Controls.WyborDaty.BIEZACY_DZIEN);
            Zakres2.m_dtDataOd = Utlis.DateTimeFromSQLString(BriralorApplication.getInstance().ReadStringFromRegistry("Zakres2DataOd", DateTime.Today.ToString("yyyyMMdd")));
            Zakres2.m_dtDataDo = Utlis.DateTimeFromSQLString(BriralorApplication.getInstance().ReadStringFromRegistry("Zakres2DataDo", DateTime.Today.ToString("yyyyMMdd")));
            Zakres2.m_nWartoscN = BriralorApplication.getInstance().ReadIntFromRegistry("Zakres2WartoscN", 1);

            Telvotia.Controls.WyborDaty.DaneOkresu Zakres3 = new Telvotia.Controls.WyborDaty.DaneOkresu();
            Zakres3.m_nTyp = BriralorApplication.getInstance().ReadIntFromRegistry("Zakres3Typ", Telvotia.Controls.WyborDaty.BIEZACY_DZIEN);
            Zakres3.m_dtDataOd = Utlis.DateTimeFromSQLString(BriralorApplication.getInstance().ReadStringFromRegistry("Zakres3DataOd", DateTime.Today.ToString("yyyyMMdd")));
            Zakres3.m_dtDataDo = Utlis.DateTimeFromSQLString(BriralorApplication.getInstance().ReadStringFromRegistry("Zakres3DataDo", DateTime.Today.ToString("yyyyMMdd")));
            Zakres3.m_nWartoscN = BriralorApplication.getInstance().ReadIntFromRegistry("Zakres3WartoscN", 1);

            Telvotia.Controls.WyborDaty.DaneOkresu Zakres4 = new Telvotia.Controls.WyborDaty.DaneOkresu();
            Zakres4.m_nTyp = BriralorApplication.getInstance().ReadIntFromRegistry("Zakres4Typ", Telvotia.Controls.WyborDaty.BIEZACY_DZIEN);
            Zakres4.m_dtDataOd = Utlis.DateTimeFromSQLString(BriralorApplication.getInstance().ReadStringFromRegistry("Zakres4DataOd", DateTime.Today.ToString("yyyyMMdd")));
            Zakres4.m_dtDataDo = Utlis.DateTimeFromSQLString(BriralorApplication.getInstance().ReadStringFromRegistry("Zakres4DataDo", DateTime.Today.ToString("yyyyMMdd")));
            Zakres4.m_nWartoscN = BriralorApplication.getInstance().ReadIntFromRegistry("Zakres4WartoscN", 1);

            Telvotia.Controls.WyborDaty.DaneOkresu Zakres5 = new Telvotia.Controls.WyborDaty.DaneOkresu();
            Zakres5.m_nTyp = BriralorApplication.getInstance().ReadIntFromRegistry("Zakres5Typ", Telvotia.Controls.WyborDaty.BIEZACY_DZIEN);
            Zakres5.m_dtDataOd = Utlis.DateTimeFromSQLString(BriralorApplication.getInstance().ReadStringFromRegistry("Zakres5DataOd", DateTime.Today.ToString("yyyyMMdd")));
            Zakres5.m_dtDataDo = Utlis.DateTimeFromSQLString(BriralorApplication.getInstance().ReadStringFromRegistry("Zakres5DataDo", DateTime.Today.ToString("yyyyMMdd")));
            Zakres5.m_nWartoscN = BriralorApplication.getInstance().ReadIntFromRegistry("Zakres5WartoscN", 1);

            Telvotia.Controls.WyborDaty.DaneOkresu Zakres6 = new Telvotia.Controls.WyborDaty.DaneOkresu();
            Zakres6.m_nTyp = BriralorApplication.getInstance().ReadIntFromRegistry("Zakres6Typ", Telvotia.Controls.WyborDaty.BIEZACY_DZIEN);
            Zakres6.m_dtDataOd = Utlis.DateTimeFromSQLString(BriralorApplication.getInstance().ReadStringFromRegistry("Zakres6DataOd", DateTime.Today.ToString("yyyyMMdd")));
            Zakres6.m_dtDataDo = Utlis.DateTimeFromSQLString(BriralorApplication.getInstance().ReadStringFromRegistry("Zakres6DataDo", DateTime.Today.ToString("yyyyMMdd")));
            Zakres6.m_nWartoscN = BriralorApplication.getInstance().ReadIntFromRegistry("Zakres6WartoscN", 1);

            Telvotia.Controls.WyborDaty.DaneOkresu Zakres7 = new Telvotia.Controls.WyborDaty.DaneOkresu();
            Zakres7.m_nTyp = BriralorApplication.getInstance().ReadIntFromRegistry("Zakres7Typ", Telvotia.Controls.WyborDaty.BIEZACY_DZIEN);
            Zakres7.m_dtDataOd = Utlis.DateTimeFromSQLString(BriralorApplication.getInstance().ReadStringFromRegistry("Zakres7DataOd", DateTime.Today.ToString("yyyyMMdd")));
            Zakres7.m_dtDataDo = Utlis.DateTimeFromSQLString(BriralorApplication.getInstance().ReadStringFromRegistry("Zakres7DataDo", DateTime.Today.ToString("yyyyMMdd")));
            Zakres7.m_nWartoscN = BriralorApplication.getInstance().ReadIntFromRegistry("Zakres7WartoscN", 1);

            Telvotia.Controls.WyborDaty.DaneOkresu Zakres8 = new Telvotia.Controls.WyborDaty.DaneOkresu();
            Zakres8.m_nTyp = BriralorApplication.getInstance().ReadIntFromRegistry("Zakres8Typ", Telvotia.Controls.WyborDaty.BIEZACY_DZIEN);
            Zakres8.m_dtDataOd = Utlis.DateTimeFromSQLString(BriralorApplication.getInstance().ReadStringFromRegistry("Zakres8DataOd", DateTime.Today.ToString("yyyyMMdd")));
            Zakres8.m_dtDataDo = Utlis.DateTimeFromSQLString(BriralorApplication.getInstance().ReadStringFromRegistry("Zakres8DataDo", DateTime.Today.ToString("yyyyMMdd")));
            Zakres8.m_nWartoscN = BriralorApplication.getInstance().ReadIntFromRegistry("Zakres8WartoscN", 1);

            Telvotia.Controls.WyborDaty.DaneOkresu Zakres9 = new Telvotia.Controls.WyborDaty.DaneOkresu();
            Zakres9.m_nTyp = BriralorApplication.getInstance().ReadIntFromRegistry("Zakres9Typ", Telvotia.Controls.WyborDaty.BIEZACY_DZIEN);
            Zakres9.m_dtDataOd = Utlis.DateTimeFromSQLString(BriralorApplication.getInstance().ReadStringFromRegistry("Zakres9DataOd", DateTime.Today.ToString("yyyyMMdd")));
            Zakres9.m_dtDataDo = Utlis.DateTimeFromSQLString(BriralorApplication.getInstance().ReadStringFromRegistry("Zakres9DataDo", DateTime.Today.ToString("yyyyMMdd")));
            Zakres9.m_nWartoscN = BriralorApplication.getInstance().ReadIntFromRegistry("Zakres9WartoscN", 1);

            Telvotia.Controls.WyborDaty.DaneOkresu Zakres10 = new Telvotia.Controls.WyborDaty.DaneOkresu();
            Zakres10.m_nTyp = BriralorApplication.getInstance().ReadIntFromRegistry("Zakres10Typ", Telvotia.Controls.WyborDaty.BIEZACY_DZIEN);
            Zakres10.m_dtDataOd = Utlis.DateTimeFromSQLString(BriralorApplication.getInstance().ReadStringFromRegistry("Zakres10DataOd", DateTime.Today.ToString("yyyyMMdd")));
            Zakres10.m_dtDataDo = Utlis.DateTimeFromSQLString(BriralorApplication.getInstance().ReadStringFromRegistry("Zakres10DataDo", DateTime.Today.ToString("yyyyMMdd")));
            Zakres10.m_nWartoscN = BriralorApplication.getInstance().ReadIntFromRegistry("Zakres10WartoscN", 1);

            // Each picker gets the object built from its own number; on screen wyborDaty6 to
            // wyborDaty10 sit beside chZakres6 to chZakres10, so picker N and checkbox N always
            // form one row.
            wyborDaty1.SetCurrentVal(Zakres1);
            wyborDaty2.SetCurrentVal(Zakres2);
            wyborDaty3.SetCurrentVal(Zakres3);
            wyborDaty4.SetCurrentVal(Zakres4);
            wyborDaty5.SetCurrentVal(Zakres5);
            wyborDaty6.SetCurrentVal(Zakres6);
            wyborDaty7.SetCurrentVal(Zakres7);
            wyborDaty8.SetCurrentVal(Zakres8);
            wyborDaty9.SetCurrentVal(Zakres9);
            wyborDaty10.SetCurrentVal(Zakres10);

            // Only a stored value of exactly 1 checks a box: a missing key reads as 0, and any
            // other number, such as 2 or -1, also leaves it unchecked. Setting Checked raises
            // CheckedChanged only when the value actually changes, so a box stored as 1 fires its
            // handler here and one stored as 0 does not.
            chZakres1.Checked = BriralorApplication.getInstance().ReadIntFromRegistry("Zakres1Uwzgledniaj", 0)==1;
            chZakres2.Checked = BriralorApplication.getInstance().ReadIntFromRegistry("Zakres2Uwzgledniaj", 0)==1;
            chZakres3.Checked = BriralorApplication.getInstance().ReadIntFromRegistry("Zakres3Uwzgledniaj", 0)==1;
            chZakres4.Checked = BriralorApplication.getInstance().ReadIntFromRegistry("Zakres4Uwzgledniaj", 0)==1;
            chZakres5.Checked = BriralorApplication.getInstance().ReadIntFromRegistry("Zakres5Uwzgledniaj", 0)==1;
            chZakres6.Checked = BriralorApplication.getInstance().ReadIntFromRegistry("Zakres6Uwzgledniaj", 0)==1;
            chZakres7.Checked = BriralorApplication.getInstance().ReadIntFromRegistry("Zakres7Uwzgledniaj", 0)==1;
            chZakres8.Checked = BriralorApplication.getInstance().ReadIntFromRegistry("Zakres8Uwzgledniaj", 0)==1;
            chZakres9.Checked = BriralorApplication.getInstance().ReadIntFromRegistry("Zakres9Uwzgledniaj", 0)==1;
            chZakres10.Checked = BriralorApplication.getInstance().ReadIntFromRegistry("Zakres10Uwzgledniaj", 0)==1;
        }

        private void briralorCheckBox4_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Writes every range back under the keys Load reads, taking each value from the controls'
        /// current state, so what the user changed in the dialog is what gets stored.
        /// </summary>
        private void Save()
        {
            // The kind goes into an integer key from m_nWybranyRodzajOkresu; Load turns it back
            // into DaneOkresu.m_nTyp, so both fields must use the same numbering for a range to
            // come back as it was saved.
            BriralorApplication.getInstance().WriteIntToRegistry("Zakres1Typ", wyborDaty1.m_nWybranyRodzajOkresu);
            // The "yyyyMMdd" pattern drops any time of day: only year, month and day reach the
            // store, as the eight-digit text that Load parses back.
            BriralorApplication.getInstance().WriteStringToRegistry("Zakres1DataOd", wyborDaty1.m_dtDataOd.ToString("yyyyMMdd"));
            BriralorApplication.getInstance().WriteStringToRegistry("Zakres1DataDo", wyborDaty1.m_dtDataDo.ToString("yyyyMMdd"));
            // Written as an int, matching the ReadIntFromRegistry call that Load uses for the same
            // key.
            BriralorApplication.getInstance().WriteIntToRegistry("Zakres1WartoscN", wyborDaty1.m_nWartoscN);

            BriralorApplication.getInstance().WriteIntToRegistry("Zakres2Typ", wyborDaty2.m_nWybranyRodzajOkresu);
            BriralorApplication.getInstance().WriteStringToRegistry("Zakres2DataOd", wyborDaty2.m_dtDataOd.ToString("yyyyMMdd"));
            BriralorApplication.getInstance().WriteStringToRegistry("Zakres2DataDo", wyborDaty2.m_dtDataDo.ToString("yyyyMMdd"));
            BriralorApplication.getInstance().WriteIntToRegistry("Zakres2WartoscN", wyborDaty2.m_nWartoscN);

            BriralorApplication.getInstance().WriteIntToRegistry("Zakres3Typ", wyborDaty3.m_nWybranyRodzajOkresu);
            BriralorApplication.getInstance().WriteStringToRegistry("Zakres3DataOd", wyborDaty3.m_dtDataOd.ToString("yyyyMMdd"));
            BriralorApplication.getInstance().WriteStringToRegistry("Zakres3DataDo", wyborDaty3.m_dtDataDo.ToString("yyyyMMdd"));
            BriralorApplication.getInstance().WriteIntToRegistry("Zakres3WartoscN", wyborDaty3.m_nWartoscN);

            BriralorApplication.getInstance().WriteIntToRegistry("Zakres4Typ", wyborDaty4.m_nWybranyRodzajOkresu);
            BriralorApplication.getInstance().WriteStringToRegistry("Zakres4DataOd", wyborDaty4.m_dtDataOd.ToString("yyyyMMdd"));
            BriralorApplication.getInstance().WriteStringToRegistry("Zakres4DataDo", wyborDaty4.m_dtDataDo.ToString("yyyyMMdd"));
            BriralorApplication.getInstance().WriteIntToRegistry("Zakres4WartoscN", wyborDaty4.m_nWartoscN);

            BriralorApplication.getInstance().WriteIntToRegistry("Zakres5Typ", wyborDaty5.m_nWybranyRodzajOkresu);
            BriralorApplication.getInstance().WriteStringToRegistry("Zakres5DataOd", wyborDaty5.m_dtDataOd.ToString("yyyyMMdd"));
            BriralorApplication.getInstance().WriteStringToRegistry("Zakres5DataDo", wyborDaty5.m_dtDataDo.ToString("yyyyMMdd"));
            BriralorApplication.getInstance().WriteIntToRegistry("Zakres5WartoscN", wyborDaty5.m_nWartoscN);

            BriralorApplication.getInstance().WriteIntToRegistry("Zakres6Typ", wyborDaty6.m_nWybranyRodzajOkresu);
            BriralorApplication.getInstance().WriteStringToRegistry("Zakres6DataOd", wyborDaty6.m_dtDataOd.ToString("yyyyMMdd"));
            BriralorApplication.getInstance().WriteStringToRegistry("Zakres6DataDo", wyborDaty6.m_dtDataDo.ToString("yyyyMMdd"));
            BriralorApplication.getInstance().WriteIntToRegistry("Zakres6WartoscN", wyborDaty6.m_nWartoscN);

            BriralorApplication.getInstance().WriteIntToRegistry("Zakres7Typ", wyborDaty7.m_nWybranyRodzajOkresu);
            BriralorApplication.getInstance().WriteStringToRegistry("Zakres7DataOd", wyborDaty7.m_dtDataOd.ToString("yyyyMMdd"));
            BriralorApplication.getInstance().WriteStringToRegistry("Zakres7DataDo", wyborDaty7.m_dtDataDo.ToString("yyyyMMdd"));
            BriralorApplication.getInstance().WriteIntToRegistry("Zakres7WartoscN", wyborDaty7.m_nWartoscN);

            BriralorApplication.getInstance().WriteIntToRegistry("Zakres8Typ", wyborDaty8.m_nWybranyRodzajOkresu);
            BriralorApplication.getInstance().WriteStringToRegistry("Zakres8DataOd", wyborDaty8.m_dtDataOd.ToString("yyyyMMdd"));
            BriralorApplication.getInstance().WriteStringToRegistry("Zakres8DataDo", wyborDaty8.m_dtDataDo.ToString("yyyyMMdd"));
            BriralorApplication.getInstance().WriteIntToRegistry("Zakres8WartoscN", wyborDaty8.m_nWartoscN);

            BriralorApplication.getInstance().WriteIntToRegistry("Zakres9Typ", wyborDaty9.m_nWybranyRodzajOkresu);
            BriralorApplication.getInstance().WriteStringToRegistry("Zakres9DataOd", wyborDaty9.m_dtDataOd.ToString("yyyyMMdd"));
            BriralorApplication.getInstance().WriteStringToRegistry("Zakres9DataDo", wyborDaty9.m_dtDataDo.ToString("yyyyMMdd"));
            BriralorApplication.getInstance().WriteIntToRegistry("Zakres9WartoscN", wyborDaty9.m_nWartoscN);

            BriralorApplication.getInstance().WriteIntToRegistry("Zakres10Typ", wyborDaty10.m_nWybranyRodzajOkresu);
            BriralorApplication.getInstance().WriteStringToRegistry("Zakres10DataOd", wyborDaty10.m_dtDataOd.ToString("yyyyMMdd"));
            BriralorApplication.getInstance().WriteStringToRegistry("Zakres10DataDo", wyborDaty10.m_dtDataDo.ToString("yyyyMMdd"));
            BriralorApplication.getInstance().WriteIntToRegistry("Zakres10WartoscN", wyborDaty10.m_nWartoscN);

            // Flags are written as 1 or 0, the values Load maps back to checked and unchecked. A
            // flag is stored apart from its range, so an unchecked range still has its type, dates
            // and count saved above, and ticking it again later brings them back.
            BriralorApplication.getInstance().WriteIntToRegistry("Zakres1Uwzgledniaj", chZakres1.Checked?1:0);
            BriralorApplication.getInstance().WriteIntToRegistry("Zakres2Uwzgledniaj", chZakres2.Checked?1:0);
            BriralorApplication.getInstance().WriteIntToRegistry("Zakres3Uwzgledniaj", chZakres3.Checked?1:0);
            BriralorApplication.getInstance().WriteIntToRegistry("Zakres4Uwzgledniaj", chZakres4.Checked?1:0);
            BriralorApplication.getInstance().WriteIntToRegistry("Zakres5Uwzgledniaj", chZakres5.Checked?1:0);
            BriralorApplication.getInstance().WriteIntToRegistry("Zakres6Uwzgledniaj", chZakres6.Checked?1:0);
            BriralorApplication.getInstance().WriteIntToRegistry("Zakres7Uwzgledniaj", chZakres7.Checked?1:0);
            BriralorApplication.getInstance().WriteIntToRegistry("Zakres8Uwzgledniaj", chZakres8.Checked?1:0);
            BriralorApplication.getInstance().WriteIntToRegistry("Zakres9Uwzgledniaj", chZakres9.Checked?1:0);
            BriralorApplication.getInstance().WriteIntToRegistry("Zakres10Uwzgledniaj", chZakres10.Checked?1:0);
        }

        private void briralorCheckBox10_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The values are saved before the result is set, so by the time the form closes with
        /// DialogResult.OK every key has already been written.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            // If any write in Save throws, the next two lines never run: the form stays open
            // without an OK result, and the keys written before the failure stay changed.
            Save();
            this.DialogResult = DialogResult.OK;
            // Close ends the form whether it was opened with Show or ShowDialog; for a modal form
            // the DialogResult set just above is what ShowDialog returns.
            this.Close();
        }

        private void briralorCheckBox2_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Nothing is written, so every range and flag in the store stays as Load found it, and the
        /// next time the form loads it shows those same values again.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            // This is the same result a modal form gives when it is closed from its title bar, so
            // a caller cannot tell the two apart.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
