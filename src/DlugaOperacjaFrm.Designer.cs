namespace Telvotia
{
    partial class DlugaOperacjaFrm
    {
        private System.ComponentModel.IContainer components;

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
            this.components = new System.ComponentModel.Container();
            this.briralorLabel1 = new Telvotia.Controls.BriralorLabel();
            this.briralorLabel2 = new Telvotia.Controls.BriralorLabel();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.lblTimeSpan = new System.Windows.Forms.Label();
            this.lblOpis = new System.Windows.Forms.Label();
            this.lblOpis2 = new System.Windows.Forms.Label();
            this.progressBar2 = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // briralorLabel1
            // 
            this.briralorLabel1.AutoSize = true;
            this.briralorLabel1.Location = new System.Drawing.Point(13, 41);
            this.briralorLabel1.Name = "briralorLabel1";
            this.briralorLabel1.Size = new System.Drawing.Size(245, 13);
            this.briralorLabel1.TabIndex = 0;
            this.briralorLabel1.Text = "Wykonywane jest złożona, wiekokrokowa opercja";
            // 
            // briralorLabel2
            // 
            this.briralorLabel2.AutoSize = true;
            this.briralorLabel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.briralorLabel2.Location = new System.Drawing.Point(12, 9);
            this.briralorLabel2.Name = "briralorLabel2";
            this.briralorLabel2.Size = new System.Drawing.Size(125, 20);
            this.briralorLabel2.TabIndex = 1;
            this.briralorLabel2.Text = "Proszę czekać";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(16, 57);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(144, 59);
            this.button1.TabIndex = 2;
            this.button1.Text = "Przerwij wykonywanie operacji";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(263, 57);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(144, 59);
            this.button2.TabIndex = 3;
            this.button2.Text = "Zapisz treść polecenia SQL do pliku";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Visible = false;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(16, 164);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(417, 23);
            this.progressBar1.TabIndex = 4;
            // 
            // lblTimeSpan
            // 
            this.lblTimeSpan.AutoSize = true;
            this.lblTimeSpan.Location = new System.Drawing.Point(13, 133);
            this.lblTimeSpan.Name = "lblTimeSpan";
            this.lblTimeSpan.Size = new System.Drawing.Size(43, 13);
            this.lblTimeSpan.TabIndex = 5;
            this.lblTimeSpan.Text = "0:00:00";
            // 
            // lblOpis
            // 
            this.lblOpis.AutoSize = true;
            this.lblOpis.Location = new System.Drawing.Point(13, 148);
            this.lblOpis.Name = "lblOpis";
            this.lblOpis.Size = new System.Drawing.Size(34, 13);
            this.lblOpis.TabIndex = 6;
            this.lblOpis.Text = "(brak)";
            // 
            // lblOpis2
            // 
            this.lblOpis2.AutoSize = true;
            this.lblOpis2.Location = new System.Drawing.Point(13, 190);
            this.lblOpis2.Name = "lblOpis2";
            this.lblOpis2.Size = new System.Drawing.Size(34, 13);
            this.lblOpis2.TabIndex = 7;
            this.lblOpis2.Text = "(brak)";
            // 
            // progressBar2
            // 
            this.progressBar2.Location = new System.Drawing.Point(16, 206);
            this.progressBar2.Name = "progressBar2";
            this.progressBar2.Size = new System.Drawing.Size(417, 23);
            this.progressBar2.TabIndex = 8;
            // 
            // DlugaOperacjaFrm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(445, 240);
            this.Controls.Add(this.progressBar2);
            this.Controls.Add(this.lblOpis2);
            this.Controls.Add(this.lblOpis);
            this.Controls.Add(this.lblTimeSpan);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.briralorLabel2);
            this.Controls.Add(this.briralorLabel1);
            this.MinimumSize = new System.Drawing.Size(461, 234);
            this.Name = "DlugaOperacjaFrm";
            this.Text = "Długotrwała operacja";
            this.Load += new System.EventHandler(this.DlugieZapytanieDoBazyFrm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DlugieZapytanieDoBazyFrm_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private Telvotia.Controls.BriralorLabel briralorLabel1;
        private Telvotia.Controls.BriralorLabel briralorLabel2;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label lblTimeSpan;
        private System.Windows.Forms.Label lblOpis;
        private System.Windows.Forms.Label lblOpis2;
        private System.Windows.Forms.ProgressBar progressBar2;
    }
}
