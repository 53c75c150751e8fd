namespace Telvotia.Controls
{
    partial class FilterControlForm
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
            this.button1 = new System.Windows.Forms.Button();
            this.dtData = new BriralorDateTimePicker();
            this.txtWartosc = new BriralorTextBox();
            this.cbOperator = new BriralorCombobox();
            this.cbPole = new BriralorCombobox();
            this.briralorLabel1 = new BriralorLabel();
            this.cbRodzaj = new BriralorCombobox();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.Location = new System.Drawing.Point(603, 6);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 13;
            this.button1.Text = "Usuń";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // dtData
            // 
            this.dtData.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtData.Location = new System.Drawing.Point(311, 7);
            this.dtData.Name = "dtData";
            this.dtData.Size = new System.Drawing.Size(96, 20);
            this.dtData.TabIndex = 12;
            this.dtData.Visible = false;
            // 
            // txtWartosc
            // 
            this.txtWartosc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtWartosc.Location = new System.Drawing.Point(311, 8);
            this.txtWartosc.Name = "txtWartosc";
            this.txtWartosc.Size = new System.Drawing.Size(286, 20);
            this.txtWartosc.TabIndex = 11;
            // 
            // cbOperator
            // 
            this.cbOperator.DisplayMember = "Caption";
            this.cbOperator.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbOperator.FormattingEnabled = true;
            this.cbOperator.Location = new System.Drawing.Point(223, 7);
            this.cbOperator.Name = "cbOperator";
            this.cbOperator.Size = new System.Drawing.Size(82, 21);
            this.cbOperator.TabIndex = 10;
            // 
            // cbPole
            // 
            this.cbPole.DisplayMember = "Caption";
            this.cbPole.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPole.FormattingEnabled = true;
            this.cbPole.Location = new System.Drawing.Point(96, 7);
            this.cbPole.Name = "cbPole";
            this.cbPole.Size = new System.Drawing.Size(121, 21);
            this.cbPole.TabIndex = 9;
            this.cbPole.SelectedIndexChanged += new System.EventHandler(this.cbPole_SelectedIndexChanged);
            // 
            // briralorLabel1
            // 
            this.briralorLabel1.AutoSize = true;
            this.briralorLabel1.Location = new System.Drawing.Point(58, 9);
            this.briralorLabel1.Name = "briralorLabel1";
            this.briralorLabel1.Size = new System.Drawing.Size(31, 13);
            this.briralorLabel1.TabIndex = 8;
            this.briralorLabel1.Text = "Pole:";
            // 
            // cbRodzaj
            // 
            this.cbRodzaj.DisplayMember = "Caption";
            this.cbRodzaj.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbRodzaj.FormattingEnabled = true;
            this.cbRodzaj.Location = new System.Drawing.Point(3, 6);
            this.cbRodzaj.Name = "cbRodzaj";
            this.cbRodzaj.Size = new System.Drawing.Size(49, 21);
            this.cbRodzaj.TabIndex = 14;
            // 
            // FilterControlForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cbRodzaj);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.dtData);
            this.Controls.Add(this.txtWartosc);
            this.Controls.Add(this.cbOperator);
            this.Controls.Add(this.cbPole);
            this.Controls.Add(this.briralorLabel1);
            this.Name = "FilterControlForm";
            this.Size = new System.Drawing.Size(681, 36);
            this.Load += new System.EventHandler(this.FilterControlForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private BriralorDateTimePicker dtData;
        private BriralorTextBox txtWartosc;
        private BriralorCombobox cbOperator;
        private BriralorCombobox cbPole;
        private BriralorLabel briralorLabel1;
        private System.Windows.Forms.Button button1;
        private BriralorCombobox cbRodzaj;
    }
}
