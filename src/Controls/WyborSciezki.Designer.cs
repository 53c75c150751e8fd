namespace Telvotia.Controls
{
    partial class WyborSciezki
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

        #region Kod wygenerowany przez Projektanta składników

        /// <summary> 
        /// Metoda wymagana do obsługi projektanta — nie należy modyfikować 
        /// jej zawartości w edytorze kodu.
        /// </summary>
        private void InitializeComponent()
        {
            this.button1 = new System.Windows.Forms.Button();
            this.briralorLabel1 = new BriralorLabel();
            this.briralorTextBox1 = new BriralorTextBox();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.Location = new System.Drawing.Point(312, 4);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(27, 23);
            this.button1.TabIndex = 1;
            this.button1.Text = "__";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // briralorLabel1
            // 
            this.briralorLabel1.AutoSize = true;
            this.briralorLabel1.Location = new System.Drawing.Point(3, 9);
            this.briralorLabel1.Name = "briralorLabel1";
            this.briralorLabel1.Size = new System.Drawing.Size(48, 13);
            this.briralorLabel1.TabIndex = 2;
            this.briralorLabel1.Text = "Ścieżka:";
            // 
            // briralorTextBox1
            // 
            this.briralorTextBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.briralorTextBox1.Location = new System.Drawing.Point(57, 6);
            this.briralorTextBox1.Name = "briralorTextBox1";
            this.briralorTextBox1.Size = new System.Drawing.Size(249, 20);
            this.briralorTextBox1.TabIndex = 0;
            // 
            // WyborSciezki
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.briralorLabel1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.briralorTextBox1);
            this.Name = "WyborSciezki";
            this.Size = new System.Drawing.Size(342, 30);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private BriralorTextBox briralorTextBox1;
        private System.Windows.Forms.Button button1;
        private BriralorLabel briralorLabel1;
    }
}
