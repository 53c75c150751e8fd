/*
 * Category filter control: each fill reuses or lazily creates the base class's
 * BriralorCheckBoxForm and loads it with every category row (id and name), ordered by name, plus
 * the two entries passed as the trailing arguments. It then sets the form's current value to -1.
 */
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Telvotia.Forms;

namespace Telvotia.Controls
{
    public class KategoriaLBMultibox:BriralorLBMultibox
    {
        private IContainer components = null;
  
        public KategoriaLBMultibox() 
        {
            InitializeComponent();

            
        }
 

 
        protected override void FillWithPreparedSql(System.Data.SqlClient.SqlConnection conn)
        {


            // The form is created once and kept, so later fills re-run the query into the same
            // form instance.
            if (m_ChbForm == null)
            {
                m_ChbForm = new BriralorCheckBoxForm("Kategoria", "Kategoria");

            }
            m_ChbForm.FillWithQuery("SELECT kat_Id,kat_Nazwa from sl_Kategoria order by kat_Nazwa", "kat_Id", "kat_Nazwa", "(dowolna)", "(brak)");

            m_ChbForm.SetCurrentVal(-1);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // linkLabel1
            // 
            this.linkLabel1.Size = new System.Drawing.Size(55, 13);
            this.linkLabel1.Text = "Kategoria:";
            // 
            // lblOkres
            // 
            this.lblOkres.Location = new System.Drawing.Point(65, 4);
            // 
            // CechaKhLBMultibox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;

            this.Name = "CechaKhLBMultibox";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
