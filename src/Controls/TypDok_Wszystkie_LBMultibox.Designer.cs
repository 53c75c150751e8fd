namespace Telvotia.Controls
{
    partial class TypDok_Wszystkie_LBMultibox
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
            base.Dispose(disposing);
        }

        #region Component Designer generated code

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
            this.linkLabel1.Size = new System.Drawing.Size(28, 13);
            this.linkLabel1.Text = "Typ:";
            // 
            // TypDokSprzLBMultibox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "TypDokSprzLBMultibox";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
