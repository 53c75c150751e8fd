namespace Telvotia
{
    partial class WyborGrupyForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WyborGrupyForm));
            this.grupyGrid = new Telvotia.Grid.BriralorGrid();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnAktualizuj = new System.Windows.Forms.Button();
            this.lnkDeselectAll = new System.Windows.Forms.LinkLabel();
            this.lnkSelectAll = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this.grupyGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // grupyGrid
            // 
            this.grupyGrid.AllowUserToAddRows = false;
            this.grupyGrid.AllowUserToDeleteRows = false;
            this.grupyGrid.AllowUserToOrderColumns = true;
            this.grupyGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.grupyGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.grupyGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grupyGrid.Location = new System.Drawing.Point(12, 12);
            this.grupyGrid.Name = "grupyGrid";
            this.grupyGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.grupyGrid.Size = new System.Drawing.Size(481, 270);
            this.grupyGrid.TabIndex = 19;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(417, 306);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 32);
            this.btnClose.TabIndex = 25;
            this.btnClose.Text = "Anluluj";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnAktualizuj
            // 
            this.btnAktualizuj.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAktualizuj.Location = new System.Drawing.Point(335, 306);
            this.btnAktualizuj.Name = "btnAktualizuj";
            this.btnAktualizuj.Size = new System.Drawing.Size(76, 32);
            this.btnAktualizuj.TabIndex = 24;
            this.btnAktualizuj.Text = "OK";
            this.btnAktualizuj.UseVisualStyleBackColor = true;
            this.btnAktualizuj.Click += new System.EventHandler(this.btnAktualizuj_Click);
            // 
            // lnkDeselectAll
            // 
            this.lnkDeselectAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lnkDeselectAll.AutoSize = true;
            this.lnkDeselectAll.Location = new System.Drawing.Point(149, 285);
            this.lnkDeselectAll.Name = "lnkDeselectAll";
            this.lnkDeselectAll.Size = new System.Drawing.Size(95, 13);
            this.lnkDeselectAll.TabIndex = 27;
            this.lnkDeselectAll.TabStop = true;
            this.lnkDeselectAll.Text = "Odznacz wszystke";
            this.lnkDeselectAll.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkDeselectAll_LinkClicked);
            // 
            // lnkSelectAll
            // 
            this.lnkSelectAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lnkSelectAll.AutoSize = true;
            this.lnkSelectAll.Location = new System.Drawing.Point(9, 285);
            this.lnkSelectAll.Name = "lnkSelectAll";
            this.lnkSelectAll.Size = new System.Drawing.Size(96, 13);
            this.lnkSelectAll.TabIndex = 26;
            this.lnkSelectAll.TabStop = true;
            this.lnkSelectAll.Text = "Zaznacz wszystkie";
            this.lnkSelectAll.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkSelectAll_LinkClicked);
            // 
            // WyborGrupyForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(499, 350);
            this.Controls.Add(this.lnkDeselectAll);
            this.Controls.Add(this.lnkSelectAll);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnAktualizuj);
            this.Controls.Add(this.grupyGrid);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "WyborGrupyForm";
            this.Text = "Wybierz grupy";
            this.Load += new System.EventHandler(this.WyborGrupyForm_Load_1);
            ((System.ComponentModel.ISupportInitialize)(this.grupyGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Grid.BriralorGrid grupyGrid;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnAktualizuj;
        private System.Windows.Forms.LinkLabel lnkDeselectAll;
        private System.Windows.Forms.LinkLabel lnkSelectAll;

    }
}
