namespace Telvotia.Forms
{
    partial class WyborZakresowFrm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.wyborDaty1 = new Telvotia.Controls.WyborDaty();
            this.chZakres1 = new Telvotia.Controls.BriralorCheckBox();
            this.chZakres2 = new Telvotia.Controls.BriralorCheckBox();
            this.wyborDaty2 = new Telvotia.Controls.WyborDaty();
            this.chZakres3 = new Telvotia.Controls.BriralorCheckBox();
            this.wyborDaty3 = new Telvotia.Controls.WyborDaty();
            this.chZakres4 = new Telvotia.Controls.BriralorCheckBox();
            this.wyborDaty4 = new Telvotia.Controls.WyborDaty();
            this.chZakres5 = new Telvotia.Controls.BriralorCheckBox();
            this.wyborDaty5 = new Telvotia.Controls.WyborDaty();
            this.chZakres10 = new Telvotia.Controls.BriralorCheckBox();
            this.wyborDaty6 = new Telvotia.Controls.WyborDaty();
            this.chZakres9 = new Telvotia.Controls.BriralorCheckBox();
            this.wyborDaty7 = new Telvotia.Controls.WyborDaty();
            this.chZakres8 = new Telvotia.Controls.BriralorCheckBox();
            this.wyborDaty8 = new Telvotia.Controls.WyborDaty();
            this.chZakres7 = new Telvotia.Controls.BriralorCheckBox();
            this.wyborDaty9 = new Telvotia.Controls.WyborDaty();
            this.chZakres6 = new Telvotia.Controls.BriralorCheckBox();
            this.wyborDaty10 = new Telvotia.Controls.WyborDaty();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // wyborDaty1
            // 
            this.wyborDaty1.Location = new System.Drawing.Point(148, 10);
            this.wyborDaty1.Name = "wyborDaty1";
            this.wyborDaty1.Size = new System.Drawing.Size(252, 30);
            this.wyborDaty1.TabIndex = 0;
            // 
            // chZakres1
            // 
            this.chZakres1.AutoSize = true;
            this.chZakres1.Location = new System.Drawing.Point(13, 13);
            this.chZakres1.Name = "chZakres1";
            this.chZakres1.Size = new System.Drawing.Size(129, 17);
            this.chZakres1.TabIndex = 1;
            this.chZakres1.Text = "Uwzględniaj zakres 1:";
            this.chZakres1.UseVisualStyleBackColor = true;
            // 
            // chZakres2
            // 
            this.chZakres2.AutoSize = true;
            this.chZakres2.Location = new System.Drawing.Point(13, 38);
            this.chZakres2.Name = "chZakres2";
            this.chZakres2.Size = new System.Drawing.Size(129, 17);
            this.chZakres2.TabIndex = 3;
            this.chZakres2.Text = "Uwzględniaj zakres 2:";
            this.chZakres2.UseVisualStyleBackColor = true;
            this.chZakres2.CheckedChanged += new System.EventHandler(this.briralorCheckBox2_CheckedChanged);
            // 
            // wyborDaty2
            // 
            this.wyborDaty2.Location = new System.Drawing.Point(148, 34);
            this.wyborDaty2.Name = "wyborDaty2";
            this.wyborDaty2.Size = new System.Drawing.Size(252, 30);
            this.wyborDaty2.TabIndex = 2;
            // 
            // chZakres3
            // 
            this.chZakres3.AutoSize = true;
            this.chZakres3.Location = new System.Drawing.Point(13, 61);
            this.chZakres3.Name = "chZakres3";
            this.chZakres3.Size = new System.Drawing.Size(129, 17);
            this.chZakres3.TabIndex = 5;
            this.chZakres3.Text = "Uwzględniaj zakres 3:";
            this.chZakres3.UseVisualStyleBackColor = true;
            // 
            // wyborDaty3
            // 
            this.wyborDaty3.Location = new System.Drawing.Point(148, 57);
            this.wyborDaty3.Name = "wyborDaty3";
            this.wyborDaty3.Size = new System.Drawing.Size(254, 30);
            this.wyborDaty3.TabIndex = 4;
            // 
            // chZakres4
            // 
            this.chZakres4.AutoSize = true;
            this.chZakres4.Location = new System.Drawing.Point(13, 84);
            this.chZakres4.Name = "chZakres4";
            this.chZakres4.Size = new System.Drawing.Size(129, 17);
            this.chZakres4.TabIndex = 7;
            this.chZakres4.Text = "Uwzględniaj zakres 4:";
            this.chZakres4.UseVisualStyleBackColor = true;
            this.chZakres4.CheckedChanged += new System.EventHandler(this.briralorCheckBox4_CheckedChanged);
            // 
            // wyborDaty4
            // 
            this.wyborDaty4.Location = new System.Drawing.Point(148, 80);
            this.wyborDaty4.Name = "wyborDaty4";
            this.wyborDaty4.Size = new System.Drawing.Size(259, 30);
            this.wyborDaty4.TabIndex = 6;
            // 
            // chZakres5
            // 
            this.chZakres5.AutoSize = true;
            this.chZakres5.Location = new System.Drawing.Point(13, 109);
            this.chZakres5.Name = "chZakres5";
            this.chZakres5.Size = new System.Drawing.Size(129, 17);
            this.chZakres5.TabIndex = 9;
            this.chZakres5.Text = "Uwzględniaj zakres 5:";
            this.chZakres5.UseVisualStyleBackColor = true;
            // 
            // wyborDaty5
            // 
            this.wyborDaty5.Location = new System.Drawing.Point(148, 105);
            this.wyborDaty5.Name = "wyborDaty5";
            this.wyborDaty5.Size = new System.Drawing.Size(260, 30);
            this.wyborDaty5.TabIndex = 8;
            // 
            // chZakres10
            // 
            this.chZakres10.AutoSize = true;
            this.chZakres10.Location = new System.Drawing.Point(13, 228);
            this.chZakres10.Name = "chZakres10";
            this.chZakres10.Size = new System.Drawing.Size(135, 17);
            this.chZakres10.TabIndex = 19;
            this.chZakres10.Text = "Uwzględniaj zakres 10:";
            this.chZakres10.UseVisualStyleBackColor = true;
            // 
            // wyborDaty6
            // 
            this.wyborDaty6.Location = new System.Drawing.Point(148, 128);
            this.wyborDaty6.Name = "wyborDaty6";
            this.wyborDaty6.Size = new System.Drawing.Size(240, 30);
            this.wyborDaty6.TabIndex = 18;
            // 
            // chZakres9
            // 
            this.chZakres9.AutoSize = true;
            this.chZakres9.Location = new System.Drawing.Point(13, 203);
            this.chZakres9.Name = "chZakres9";
            this.chZakres9.Size = new System.Drawing.Size(129, 17);
            this.chZakres9.TabIndex = 17;
            this.chZakres9.Text = "Uwzględniaj zakres 9:";
            this.chZakres9.UseVisualStyleBackColor = true;
            // 
            // wyborDaty7
            // 
            this.wyborDaty7.Location = new System.Drawing.Point(148, 152);
            this.wyborDaty7.Name = "wyborDaty7";
            this.wyborDaty7.Size = new System.Drawing.Size(262, 30);
            this.wyborDaty7.TabIndex = 16;
            // 
            // chZakres8
            // 
            this.chZakres8.AutoSize = true;
            this.chZakres8.Location = new System.Drawing.Point(13, 180);
            this.chZakres8.Name = "chZakres8";
            this.chZakres8.Size = new System.Drawing.Size(129, 17);
            this.chZakres8.TabIndex = 15;
            this.chZakres8.Text = "Uwzględniaj zakres 8:";
            this.chZakres8.UseVisualStyleBackColor = true;
            // 
            // wyborDaty8
            // 
            this.wyborDaty8.Location = new System.Drawing.Point(148, 176);
            this.wyborDaty8.Name = "wyborDaty8";
            this.wyborDaty8.Size = new System.Drawing.Size(290, 30);
            this.wyborDaty8.TabIndex = 14;
            // 
            // chZakres7
            // 
            this.chZakres7.AutoSize = true;
            this.chZakres7.Location = new System.Drawing.Point(13, 157);
            this.chZakres7.Name = "chZakres7";
            this.chZakres7.Size = new System.Drawing.Size(129, 17);
            this.chZakres7.TabIndex = 13;
            this.chZakres7.Text = "Uwzględniaj zakres 7:";
            this.chZakres7.UseVisualStyleBackColor = true;
            // 
            // wyborDaty9
            // 
            this.wyborDaty9.Location = new System.Drawing.Point(148, 200);
            this.wyborDaty9.Name = "wyborDaty9";
            this.wyborDaty9.Size = new System.Drawing.Size(260, 30);
            this.wyborDaty9.TabIndex = 12;
            // 
            // chZakres6
            // 
            this.chZakres6.AutoSize = true;
            this.chZakres6.Location = new System.Drawing.Point(13, 132);
            this.chZakres6.Name = "chZakres6";
            this.chZakres6.Size = new System.Drawing.Size(129, 17);
            this.chZakres6.TabIndex = 11;
            this.chZakres6.Text = "Uwzględniaj zakres 6:";
            this.chZakres6.UseVisualStyleBackColor = true;
            this.chZakres6.CheckedChanged += new System.EventHandler(this.briralorCheckBox10_CheckedChanged);
            // 
            // wyborDaty10
            // 
            this.wyborDaty10.Location = new System.Drawing.Point(148, 225);
            this.wyborDaty10.Name = "wyborDaty10";
            this.wyborDaty10.Size = new System.Drawing.Size(260, 30);
            this.wyborDaty10.TabIndex = 10;
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.Location = new System.Drawing.Point(326, 265);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 20;
            this.button1.Text = "Anuluj";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button2.Location = new System.Drawing.Point(245, 265);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 21;
            this.button2.Text = "OK";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // WyborZakresowFrm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(413, 300);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.chZakres10);
            this.Controls.Add(this.wyborDaty6);
            this.Controls.Add(this.chZakres9);
            this.Controls.Add(this.wyborDaty7);
            this.Controls.Add(this.chZakres8);
            this.Controls.Add(this.wyborDaty8);
            this.Controls.Add(this.chZakres7);
            this.Controls.Add(this.wyborDaty9);
            this.Controls.Add(this.chZakres6);
            this.Controls.Add(this.wyborDaty10);
            this.Controls.Add(this.chZakres5);
            this.Controls.Add(this.wyborDaty5);
            this.Controls.Add(this.chZakres4);
            this.Controls.Add(this.wyborDaty4);
            this.Controls.Add(this.chZakres3);
            this.Controls.Add(this.wyborDaty3);
            this.Controls.Add(this.chZakres2);
            this.Controls.Add(this.wyborDaty2);
            this.Controls.Add(this.chZakres1);
            this.Controls.Add(this.wyborDaty1);
            this.Name = "WyborZakresowFrm";
            this.Text = "Wybór zakresów";
            this.Load += new System.EventHandler(this.WyborZakresowFrm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Telvotia.Controls.WyborDaty wyborDaty1;
        private Telvotia.Controls.BriralorCheckBox chZakres1;
        private Telvotia.Controls.BriralorCheckBox chZakres2;
        private Telvotia.Controls.WyborDaty wyborDaty2;
        private Telvotia.Controls.BriralorCheckBox chZakres3;
        private Telvotia.Controls.WyborDaty wyborDaty3;
        private Telvotia.Controls.BriralorCheckBox chZakres4;
        private Telvotia.Controls.WyborDaty wyborDaty4;
        private Telvotia.Controls.BriralorCheckBox chZakres5;
        private Telvotia.Controls.WyborDaty wyborDaty5;
        private Telvotia.Controls.BriralorCheckBox chZakres10;
        private Telvotia.Controls.WyborDaty wyborDaty6;
        private Telvotia.Controls.BriralorCheckBox chZakres9;
        private Telvotia.Controls.WyborDaty wyborDaty7;
        private Telvotia.Controls.BriralorCheckBox chZakres8;
        private Telvotia.Controls.WyborDaty wyborDaty8;
        private Telvotia.Controls.BriralorCheckBox chZakres7;
        private Telvotia.Controls.WyborDaty wyborDaty9;
        private Telvotia.Controls.BriralorCheckBox chZakres6;
        private Telvotia.Controls.WyborDaty wyborDaty10;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
    }
}
