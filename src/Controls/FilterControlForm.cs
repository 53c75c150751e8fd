/*
 * One row of a filter builder for a BriralorGrid. The user picks a column in cbPole, and
 * FillOperatorCombo rebuilds cbOperator from that column's ValueType and shows either txtWartosc
 * or dtData for the value. Initialize must run first, after m_ListaPol and m_bWolnoUsunac are set,
 * because it stores m_Owner and fills cbPole and cbRodzaj, which the other methods read.
 * RefreshValue copies the current choices into the public m_ fields and builds m_strFilterPhrase,
 * a bracketed-column expression that rows allowed to be deleted prefix with AND or OR so that
 * several rows can be joined. The Set methods load saved values back into the controls, and the
 * delete button only raises Deleted.
 */
using System;
using System.Windows.Forms;
using Telvotia.Grid;
using System.Windows.Forms.VisualStyles;

namespace Telvotia.Controls
{
    public partial class FilterControlForm : UserControl
    {
        /// <summary>
        /// Set to true by the constructor. When false, Initialize hides the delete button and
        /// cbRodzaj, and RefreshValue stores OPERATOR_NONE and adds no AND/OR prefix. It must be
        /// set before Initialize for the hiding to happen.
        /// </summary>
        public bool m_bWolnoUsunac;
        /// <summary>
        /// Initialize adds these names to cbPole, each as both caption and value. Each name should
        /// match a column in m_Owner.Columns, because the selected name is used to look up the
        /// column whose ValueType drives both FillOperatorCombo and RefreshValue.
        /// </summary>
        public string[] m_ListaPol;
        public string[] m_ListaOperatorowString;
        public string[] m_ListaOperatorowDecimal;
        /// <summary>
        /// These codes are the values stored in cbOperator.
        /// </summary>
        const int FILTR_WARTOSC = 1;
        const int FILTR_ZACZYNASIE = 2;
        const int FILTR_ZAWIERA = 3;
        const int FILTR_ROWNY = 4;
        const int FILTR_MNIEJSZY = 5;
        const int FILTR_WIEKSZY = 6;
        const int FILTR_MNIEJSZY_ROWNY = 7;
        const int FILTR_WIEKSZY_ROWNY = 8;
        /// <summary>
        /// FILTR_ROZNY produces "&lt;&gt;" and is offered only for Int32, Decimal and DateTime
        /// columns. FILTR_ROZNY_OD is the string form and produces NOT LIKE.
        /// </summary>
        const int FILTR_ROZNY = 9;
        const int FILTR_ROZNY_OD = 10;
        const int FILTR_NIE_ZAWIERA = 11;
        /// <summary>
        /// Set by Initialize. Its Columns supply each field's type, and its m_nFilterOperator is
        /// the operator code FillOperatorCombo tries to preselect.
        /// </summary>
        public BriralorGrid m_Owner;
        /// <summary>
        /// Built by RefreshValue. For a row allowed to be deleted, with "lub" chosen, "zawiera"
        /// chosen and the text x, it becomes " OR [Kod] LIKE '%x%'".
        /// </summary>
        public string m_strFilterPhrase;
        /// <summary>
        /// Holds OPERATOR_AND or OPERATOR_OR from cbRodzaj, or OPERATOR_NONE for a row that cannot
        /// be deleted.
        /// </summary>
        public int m_nWarunek;
        public string m_strPole;
        public int m_nOperator;
        public string m_strValue;
        public DateTime m_dtData;

        /// <summary>
        /// These are the values stored in cbRodzaj. OPERATOR_NONE is never put in the combo and
        /// marks a row without a connective.
        /// </summary>
        const int OPERATOR_NONE = -1;
        const int OPERATOR_AND = 0;
        const int OPERATOR_OR = 1;

        public FilterControlForm()
        {
            m_bWolnoUsunac = true;
            InitializeComponent();
        }

        /// <summary>
        /// Raised by the delete button with null EventArgs. The control does not remove itself.
        /// </summary>
        public event EventHandler Deleted;

        private void FilterControlForm_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Runs on every cbPole selection change. It clears cbOperator and refills it from the
        /// selected column's type: Int32, Decimal and DateTime get the six comparison codes, and
        /// String gets the five text codes. Any exception, such as a field name with no matching
        /// column, is caught and ignored, so the combo may be left partly filled.
        /// </summary>
        private void FillOperatorCombo()
        {
            try
            {
                this.cbOperator.Items.Clear();

                // The cbPole value is the column name itself, because Initialize stores each name
                // as both caption and value.
                DataGridViewColumn selColumn = m_Owner.Columns[cbPole.GetCurrentVal().ToString()];
                Type t = selColumn.ValueType;

                // The comparisons match exact types only. An Int64 or Double column gets none of
                // these items and ends up with the placeholder below.
                if ((t == Type.GetType("System.Int32")) || (t == Type.GetType("System.Decimal")) || (t == Type.GetType("System.DateTime")))
                {
                    cbOperator.AddItem("=", FILTR_ROWNY);
                    cbOperator.AddItem(">", FILTR_WIEKSZY);
                    cbOperator.AddItem("<", FILTR_MNIEJSZY);
                    cbOperator.AddItem(">=", FILTR_WIEKSZY_ROWNY);
                    cbOperator.AddItem("<=", FILTR_MNIEJSZY_ROWNY);
                    cbOperator.AddItem("<>", FILTR_ROZNY);
                }

                if (t == Type.GetType("System.String"))
                {
                    cbOperator.AddItem("ma wartość", FILTR_WARTOSC);
                    cbOperator.AddItem("zaczyna się od", FILTR_ZACZYNASIE);
                    cbOperator.AddItem("zawiera", FILTR_ZAWIERA);
                    cbOperator.AddItem("różny od", FILTR_ROZNY_OD);
                    cbOperator.AddItem("nie zawiera", FILTR_NIE_ZAWIERA);
                }

                // DateTime already received the comparison operators above, so this step only
                // switches the input. The two controls sit at the same spot, and only one of them
                // is visible at a time.
                if (t == Type.GetType("System.DateTime"))
                {
                    txtWartosc.Visible = false;
                    dtData.Visible = true;
                }
                else
                {
                    txtWartosc.Visible = true;
                    dtData.Visible = false;
                }

                // For a type such as Boolean, the only item is the placeholder with code 0. No
                // case in RefreshValue matches 0, so the phrase stays just "[column]" plus any
                // AND/OR prefix.
                if (cbOperator.Items.Count == 0)
                {
                    cbOperator.AddItem("brak", 0);
                }

                // The first item is selected before the grid's preferred operator code is applied,
                // so the combo holds a selection either way.
                cbOperator.SelectedIndex = 0;
                cbOperator.SelectValue(m_Owner.m_nFilterOperator);
            }
            catch (Exception ex)
            {

            }
        }


        /// <summary>
        /// Returns true once the fields are copied and the phrase is built. Any exception while
        /// reading the combos or looking up the column shows a warning and returns false. Fields
        /// assigned before the failure keep their new values.
        /// </summary>
        public bool RefreshValue()
        {
            bool bWynik;

            try
            {
                if (m_bWolnoUsunac == false)
                    m_nWarunek = OPERATOR_NONE;
                else
                    this.m_nWarunek = (int)this.cbRodzaj.GetCurrentVal();

                this.m_strPole = cbPole.GetCurrentVal().ToString();
                // The date and the text are both captured whichever control is visible. Only the
                // column type decides which one goes into the phrase.
                m_dtData = this.dtData.Value;
                this.m_nOperator = (int)this.cbOperator.GetCurrentVal();
                this.m_strValue = this.txtWartosc.Text;

                //przygotuj tekst do uzycia w kwerendzie
                m_strFilterPhrase = "[" + cbPole.GetCurrentVal().ToString() + "]";

                DataGridViewColumn selColumn = m_Owner.Columns[cbPole.GetCurrentVal().ToString()];
                Type t = selColumn.ValueType;

                // Only the six comparison codes are handled here. Any other code leaves just the
                // "[column]" part.
                if (t == Type.GetType("System.DateTime"))
                {
                    int nOperator = (int)cbOperator.GetCurrentVal();
                    switch (nOperator)
                    {
                        case FILTR_ROWNY:
                            // The # delimiters make a date literal, and the time part of the
                            // picker is dropped. The invariant culture keeps the '/' separators.
                            m_strFilterPhrase = m_strFilterPhrase + "= " + this.dtData.Value.ToString("#yyyy/MM/dd#", System.Globalization.CultureInfo.InvariantCulture); break;
                        case FILTR_WIEKSZY:
                            m_strFilterPhrase = m_strFilterPhrase + "> " + this.dtData.Value.ToString("#yyyy/MM/dd#", System.Globalization.CultureInfo.InvariantCulture); break;
                        case FILTR_MNIEJSZY:
                            m_strFilterPhrase = m_strFilterPhrase + "< " + this.dtData.Value.ToString("#yyyy/MM/dd#", System.Globalization.CultureInfo.InvariantCulture); break;
                        case FILTR_WIEKSZY_ROWNY:
                            m_strFilterPhrase = m_strFilterPhrase + ">= " + this.dtData.Value.ToString("#yyyy/MM/dd#", System.Globalization.CultureInfo.InvariantCulture); break;
                        case FILTR_MNIEJSZY_ROWNY:
                            m_strFilterPhrase = m_strFilterPhrase + "<= " + this.dtData.Value.ToString("#yyyy/MM/dd#", System.Globalization.CultureInfo.InvariantCulture); break;
                        case FILTR_ROZNY:
                            m_strFilterPhrase = m_strFilterPhrase + "<> " + this.dtData.Value.ToString("#yyyy/MM/dd#", System.Globalization.CultureInfo.InvariantCulture); break;
                    }                        

                }
                else
                {
                    // Single quotes are doubled so that they stay inside the quoted literal; for
                    // example, it's becomes it''s.
                    string strTekst = this.txtWartosc.Text.Replace("'", "''");
                    switch ((int)cbOperator.GetCurrentVal())
                    {
                        case FILTR_WARTOSC:
                            m_strFilterPhrase = m_strFilterPhrase + "='" + strTekst + "'"; break;
                        case FILTR_ZACZYNASIE:
                            // FILTR_ZACZYNASIE appends % only at the end, while FILTR_ZAWIERA and
                            // FILTR_NIE_ZAWIERA wrap the text in % on both sides. FILTR_ROZNY_OD
                            // adds no %.
                            m_strFilterPhrase = m_strFilterPhrase + " LIKE '" + strTekst + "%'"; break;
                        case FILTR_ZAWIERA:
                            m_strFilterPhrase = m_strFilterPhrase + " LIKE '%" + strTekst + "%'"; break;
                        case FILTR_ROZNY_OD:
                            m_strFilterPhrase = m_strFilterPhrase + " NOT LIKE '" + strTekst + "'"; break;
                        case FILTR_NIE_ZAWIERA:
                            m_strFilterPhrase = m_strFilterPhrase + " NOT LIKE '%" + strTekst + "%'"; break;

                        // The numeric codes take the raw text, unquoted and without quote
                        // doubling, and only swap commas for dots. So 12,5 with ">" gives "[X]>
                        // 12.5".
                        case FILTR_ROWNY:
                            m_strFilterPhrase = m_strFilterPhrase + "= " + this.txtWartosc.Text.Replace(",", "."); break;
                        case FILTR_WIEKSZY:
                            m_strFilterPhrase = m_strFilterPhrase + "> " + this.txtWartosc.Text.Replace(",", "."); break;
                        case FILTR_MNIEJSZY:
                            m_strFilterPhrase = m_strFilterPhrase + "< " + this.txtWartosc.Text.Replace(",", "."); break;
                        case FILTR_WIEKSZY_ROWNY:
                            m_strFilterPhrase = m_strFilterPhrase + ">= " + this.txtWartosc.Text.Replace(",", "."); break;
                        case FILTR_MNIEJSZY_ROWNY:
                            m_strFilterPhrase = m_strFilterPhrase + "<= " + this.txtWartosc.Text.Replace(",", "."); break;
                        case FILTR_ROZNY:
                            m_strFilterPhrase = m_strFilterPhrase + "<> " + this.txtWartosc.Text.Replace(",", "."); break;
                    }
                }

                // OPERATOR_AND in cbRodzaj gives " AND " and any other value gives " OR ", so
                // phrases from several rows can be appended one after another.
                if (m_bWolnoUsunac == true)
                {
                    if ((int)this.cbRodzaj.GetCurrentVal() == OPERATOR_AND)
                    {
                        m_strFilterPhrase = " AND " + m_strFilterPhrase;
                    }
                    else
                        m_strFilterPhrase = " OR " + m_strFilterPhrase;
                }

                bWynik = true;
            }
            catch (Exception e)
            {
                Utlis.ShowWarning("Należy prawidłowo wypełnić pola dotyczące filtra");                
                bWynik = false;            
            }

            return bWynik;
        }

        /// <summary>
        /// m_Owner is stored before cbPole is filled because FillOperatorCombo, which runs on any
        /// cbPole selection change, reads it. A null m_ListaPol makes the loop throw.
        /// </summary>
        public void Initialize(BriralorGrid grid)
        {
            m_Owner = grid;
            //Dodaj pola do combo która będzie określała pole po jakim chcemy filtrować
            for(int i=0;i<m_ListaPol.Length;i++)
                cbPole.AddItem(m_ListaPol[i],m_ListaPol[i]);

            cbRodzaj.AddItem(" i ", OPERATOR_AND);
            cbRodzaj.AddItem("lub", OPERATOR_OR);
            cbRodzaj.SelectedIndex = 0;
            // The hiding happens only here, so changing m_bWolnoUsunac after Initialize does not
            // change what is visible.
            if (m_bWolnoUsunac == false)
            {
                this.button1.Visible = false;
                this.cbRodzaj.Visible = false;
            }
        }

        private void cbPole_SelectedIndexChanged(object sender, EventArgs e)
        {
            FillOperatorCombo();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            this.Deleted(this,null);
        }

        public void SetWarunek(int nWarunek)
        {
            cbRodzaj.SetCurrentVal(nWarunek);
        }

        /// <summary>
        /// If this changes the cbPole selection, FillOperatorCombo runs again, clears cbOperator
        /// and reselects the grid's default. So call SetPole before SetOperator.
        /// </summary>
        public void SetPole(string strPole) 
        {
            cbPole.SetCurrentVal(strPole);
        }

        public void SetOperator(int nOperator)
        {
            cbOperator.SetCurrentVal(nOperator);
        }

        public void SetWartosc(string strWartosc)
        {
            txtWartosc.Text = strWartosc;
        }

        /// <summary>
        /// This only affects the phrase when the selected column is a DateTime column; otherwise
        /// txtWartosc is used.
        /// </summary>
        public void SetWartoscDt(DateTime valData)
        {
            dtData.Value = valData;
        }
    }
}
