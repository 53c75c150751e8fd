namespace Telvotia.Forms
{
    partial class WyborOkresuForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.dtDo = new Telvotia.Controls.BriralorDateTimePicker();
            this.dtOd = new Telvotia.Controls.BriralorDateTimePicker();
            this.briralorLabel2 = new Telvotia.Controls.BriralorLabel();
            this.briralorLabel1 = new Telvotia.Controls.BriralorLabel();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(205, 75);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 4;
            this.button1.Text = "Anuluj";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(124, 75);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 5;
            this.button2.Text = "OK";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // dtDo
            // 
            this.dtDo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtDo.Location = new System.Drawing.Point(86, 39);
            this.dtDo.Name = "dtDo";
            this.dtDo.Size = new System.Drawing.Size(84, 20);
            this.dtDo.TabIndex = 7;
            // 
            // dtOd
            // 
            this.dtOd.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtOd.Location = new System.Drawing.Point(86, 9);
            this.dtOd.Name = "dtOd";
            this.dtOd.Size = new System.Drawing.Size(84, 20);
            this.dtOd.TabIndex = 6;
            // 
            // briralorLabel2
            // 
            this.briralorLabel2.AutoSize = true;
            this.briralorLabel2.Location = new System.Drawing.Point(13, 39);
            this.briralorLabel2.Name = "briralorLabel2";
            this.briralorLabel2.Size = new System.Drawing.Size(24, 13);
            this.briralorLabel2.TabIndex = 2;
            this.briralorLabel2.Text = "Do:";
            // 
            // briralorLabel1
            // 
            this.briralorLabel1.AutoSize = true;
            this.briralorLabel1.Location = new System.Drawing.Point(13, 13);
            this.briralorLabel1.Name = "briralorLabel1";
            this.briralorLabel1.Size = new System.Drawing.Size(24, 13);
            this.briralorLabel1.TabIndex = 0;
            this.briralorLabel1.Text = "Od:";
            // 
            // WyborOkresuForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 112);
            this.Controls.Add(this.dtDo);
            this.Controls.Add(this.dtOd);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.briralorLabel2);
            this.Controls.Add(this.briralorLabel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.KeyPreview = true;
            this.Name = "WyborOkresuForm";
            this.Text = "Wybierz okres";
            this.Load += new System.EventHandler(this.WyborMiesiacaForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.WyborOkresuForm_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Controls.BriralorLabel briralorLabel1;
        private Controls.BriralorLabel briralorLabel2;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private Controls.BriralorDateTimePicker dtOd;
        private Controls.BriralorDateTimePicker dtDo;
    }
}
