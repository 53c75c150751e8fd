namespace Telvotia.Controls
{
    partial class AdresFrm
    {

        public string m_strTytul;
        public string m_strTabela;
        public string m_strPoleId;
        public string m_strPoleNazwa;
        public string m_strPoleAdres;
        public string m_strPoleKod;
        public string m_strPoleMiejscowosc;

        public string m_strNazwa;
        public string m_strAdres;
        public string m_strKod;
        public string m_strMiejscowosc;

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
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblWybranyKh = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // lblWybranyKh
            // 
            this.lblWybranyKh.AutoSize = true;
            this.lblWybranyKh.LinkColor = System.Drawing.Color.Black;
            this.lblWybranyKh.Location = new System.Drawing.Point(3, 0);
            this.lblWybranyKh.Name = "lblWybranyKh";
            this.lblWybranyKh.Size = new System.Drawing.Size(59, 13);
            this.lblWybranyKh.TabIndex = 2;
            this.lblWybranyKh.TabStop = true;
            this.lblWybranyKh.Text = "Kontrahent";
            this.lblWybranyKh.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked_1);
            // 
            // AdresFrm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblWybranyKh);
            this.Name = "AdresFrm";
            this.Size = new System.Drawing.Size(351, 79);
            this.Load += new System.EventHandler(this.TowarLBMultibox_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.LinkLabel lblWybranyKh;
    }
}
