/*
 * Specialises the multibox to list flags. On SetConnection it fills the dialog with fl__Flagi rows
 * from group m_nRodzajFlagi, ordered by text, passing "(dowolna)" and "(brak)" as the extra
 * entries, then sets the current value to -1. Its InitializeComponent relabels the link "Flaga:".
 */
using System.Linq;
using Telvotia.Forms;
using System.Data.SqlClient;
using System.ComponentModel;


namespace Telvotia.Controls
{
    public class FlagaLBMultibox : BriralorLBMultibox
    {
        public int m_nRodzajFlagi;

        private System.ComponentModel.IContainer components = null;

        public FlagaLBMultibox()
            : base()
        {
            InitializeComponent();
        }

        protected override void FillWithPreparedSql(SqlConnection conn)
        {
            if (m_ChbForm == null)
            {
                m_ChbForm = new BriralorCheckBoxForm("Flaga", "Flaga");
            }
            // m_nRodzajFlagi is read here, so it must be set before SetConnection is called.
            m_ChbForm.FillWithQuery("select flg_Id,flg_Text,flg_Numer from fl__Flagi where flg_IdGrupy = " + this.m_nRodzajFlagi.ToString() + " ORDER by flg_Text ", "flg_Id", "flg_Text", "(dowolna)", "(brak)");

            this.m_ChbForm.SetCurrentVal(-1);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // linkLabel1
            // 
            this.linkLabel1.Size = new System.Drawing.Size(36, 13);
            this.linkLabel1.Text = "Flaga:";
            // 
            // FlagaLBMultibox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "FlagaLBMultibox";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
