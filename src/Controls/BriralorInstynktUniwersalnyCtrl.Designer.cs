namespace Telvotia.Controls
{
    partial class BriralorInstynktUniwersalnyCtrl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing && m_WynikiInstynktuFrm != null)
            {
                m_WynikiInstynktuFrm.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtWprowadzonyOpis = new Telvotia.BriralorTextBox();
            this.SuspendLayout();
            // 
            // txtWprowadzonyOpis
            // 
            this.txtWprowadzonyOpis.Location = new System.Drawing.Point(0, 3);
            this.txtWprowadzonyOpis.Name = "txtWprowadzonyOpis";
            this.txtWprowadzonyOpis.Size = new System.Drawing.Size(348, 20);
            this.txtWprowadzonyOpis.TabIndex = 0;
            this.txtWprowadzonyOpis.TextChanged += new System.EventHandler(this.txtWprowadzonyOpis_TextChanged);
            this.txtWprowadzonyOpis.KeyUp += new System.Windows.Forms.KeyEventHandler(this.briralorTextBox1_KeyDown);
            this.txtWprowadzonyOpis.Leave += new System.EventHandler(this.txtWprowadzonyOpis_Leave);
            // 
            // BriralorInstynktTowaruCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txtWprowadzonyOpis);
            this.Name = "BriralorInstynktTowaruCtrl";
            this.Size = new System.Drawing.Size(351, 30);
            this.Load += new System.EventHandler(this.BriralorLBMultibox_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Telvotia.BriralorTextBox txtWprowadzonyOpis;

    }
}
