namespace PrzesunieciaRozmontowania
{
    partial class DostawyTowaruFrm
    {
        /// <summary>
        /// Wymagana zmienna projektanta.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Wyczyść wszystkie używane zasoby.
        /// </summary>
        /// <param name="disposing">prawda, jeżeli zarządzane zasoby powinny zostać zlikwidowane; Fałsz w przeciwnym wypadku.</param>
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
        /// Metoda wymagana do obsługi projektanta — nie należy modyfikować
        /// jej zawartości w edytorze kodu.
        /// </summary>
        private void InitializeComponent()
        {
            this.briralorGrid1 = new Telvotia.Grid.BriralorGrid();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.briralorLabel1 = new Telvotia.Controls.BriralorLabel();
            this.briralorLabel2 = new Telvotia.Controls.BriralorLabel();
            this.lblTowar = new Telvotia.Controls.BriralorLabel();
            this.lblIlosc = new Telvotia.Controls.BriralorLabel();
            ((System.ComponentModel.ISupportInitialize)(this.briralorGrid1)).BeginInit();
            this.SuspendLayout();
            // 
            // briralorGrid1
            // 
            this.briralorGrid1.AllowUserToAddRows = false;
            this.briralorGrid1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.briralorGrid1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.briralorGrid1.Location = new System.Drawing.Point(12, 47);
            this.briralorGrid1.Name = "briralorGrid1";
            this.briralorGrid1.Size = new System.Drawing.Size(449, 167);
            this.briralorGrid1.TabIndex = 0;
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.Location = new System.Drawing.Point(386, 220);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 1;
            this.button1.Text = "Anuluj";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button2.Location = new System.Drawing.Point(305, 220);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 2;
            this.button2.Text = "OK";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // briralorLabel1
            // 
            this.briralorLabel1.AutoSize = true;
            this.briralorLabel1.Location = new System.Drawing.Point(12, 31);
            this.briralorLabel1.Name = "briralorLabel1";
            this.briralorLabel1.Size = new System.Drawing.Size(241, 13);
            this.briralorLabel1.TabIndex = 3;
            this.briralorLabel1.Text = "Ilość towaru potrzebna na magazynie docelowym:";
            // 
            // briralorLabel2
            // 
            this.briralorLabel2.AutoSize = true;
            this.briralorLabel2.Location = new System.Drawing.Point(12, 9);
            this.briralorLabel2.Name = "briralorLabel2";
            this.briralorLabel2.Size = new System.Drawing.Size(40, 13);
            this.briralorLabel2.TabIndex = 4;
            this.briralorLabel2.Text = "Towar:";
            // 
            // lblTowar
            // 
            this.lblTowar.AutoSize = true;
            this.lblTowar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblTowar.Location = new System.Drawing.Point(58, 9);
            this.lblTowar.Name = "lblTowar";
            this.lblTowar.Size = new System.Drawing.Size(46, 13);
            this.lblTowar.TabIndex = 5;
            this.lblTowar.Text = "Towar:";
            // 
            // lblIlosc
            // 
            this.lblIlosc.AutoSize = true;
            this.lblIlosc.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblIlosc.Location = new System.Drawing.Point(259, 31);
            this.lblIlosc.Name = "lblIlosc";
            this.lblIlosc.Size = new System.Drawing.Size(46, 13);
            this.lblIlosc.TabIndex = 6;
            this.lblIlosc.Text = "Towar:";
            // 
            // DostawyTowaruFrm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(473, 255);
            this.Controls.Add(this.lblIlosc);
            this.Controls.Add(this.lblTowar);
            this.Controls.Add(this.briralorLabel2);
            this.Controls.Add(this.briralorLabel1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.briralorGrid1);
            this.Name = "DostawyTowaruFrm";
            this.Text = "Dostawy towaru";
            this.Load += new System.EventHandler(this.DostawyTowaruFrm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.briralorGrid1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Telvotia.Grid.BriralorGrid briralorGrid1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private Telvotia.Controls.BriralorLabel briralorLabel1;
        private Telvotia.Controls.BriralorLabel briralorLabel2;
        private Telvotia.Controls.BriralorLabel lblTowar;
        private Telvotia.Controls.BriralorLabel lblIlosc;
    }
}
