namespace Telvotia.Controls
{
    partial class TypDokWydLBMultibox
    {
        private System.ComponentModel.IContainer components = null;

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
            this.linkLabel1.Size = new System.Drawing.Size(28, 13);
            this.linkLabel1.Text = "Typ:";
            // 
            // TypDokWydLBMultibox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "TypDokWydLBMultibox";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
