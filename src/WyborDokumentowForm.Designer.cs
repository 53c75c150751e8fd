namespace Telvotia
{
    partial class WyborDokumentowForm
    {
        private System.ComponentModel.IContainer components = null;
        private Grid.BriralorGrid dokumentyGrid;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnAktualizuj;
        private System.Windows.Forms.LinkLabel lnkDeselectAll;
        private System.Windows.Forms.LinkLabel lnkSelectAll;
        private Controls.BriralorCheckBox chDowolny;
        private Controls.BriralorLabel briralorLabel1;
        private Controls.MagazynComboBox cbMagazyn;
        private Controls.WyborDaty wyborDaty1;
        private Controls.BriralorLabel briralorLabel2;
        private Controls.KategoriaComboBox cbKategoria;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private Controls.BriralorLabel briralorLabel3;
        private Controls.FlagaComboBox cbFlaga;
        private System.Windows.Forms.Button button1;
        private Controls.BriralorLabel briralorLabel4;
        private Controls.BriralorTextBox txtNazwaKhZawiera;
        private Controls.BriralorLabel briralorLabel5;
        private Controls.BriralorCombobox cbStatus;
        private Controls.BriralorLabel briralorLabel6;
        private Controls.BriralorCombobox cbTypDokumentu;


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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WyborDokumentowForm));
            this.dokumentyGrid = new Telvotia.Grid.BriralorGrid();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnAktualizuj = new System.Windows.Forms.Button();
            this.lnkDeselectAll = new System.Windows.Forms.LinkLabel();
            this.lnkSelectAll = new System.Windows.Forms.LinkLabel();
            this.chDowolny = new Telvotia.Controls.BriralorCheckBox();
            this.briralorLabel1 = new Telvotia.Controls.BriralorLabel();
            this.cbMagazyn = new Telvotia.Controls.MagazynComboBox();
            this.wyborDaty1 = new Telvotia.Controls.WyborDaty();
            this.briralorLabel2 = new Telvotia.Controls.BriralorLabel();
            this.cbKategoria = new Telvotia.Controls.KategoriaComboBox();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.briralorLabel3 = new Telvotia.Controls.BriralorLabel();
            this.cbFlaga = new Telvotia.Controls.FlagaComboBox();
            this.button1 = new System.Windows.Forms.Button();
            this.briralorLabel4 = new Telvotia.Controls.BriralorLabel();
            this.txtNazwaKhZawiera = new Telvotia.Controls.BriralorTextBox();
            this.briralorLabel5 = new Telvotia.Controls.BriralorLabel();
            this.cbStatus = new Telvotia.Controls.BriralorCombobox();
            this.briralorLabel6 = new Telvotia.Controls.BriralorLabel();
            this.cbTypDokumentu = new Telvotia.Controls.BriralorCombobox();
            ((System.ComponentModel.ISupportInitialize)(this.dokumentyGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // dokumentyGrid
            // 
            this.dokumentyGrid.AllowUserToAddRows = false;
            this.dokumentyGrid.AllowUserToDeleteRows = false;
            this.dokumentyGrid.AllowUserToOrderColumns = true;
            this.dokumentyGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dokumentyGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dokumentyGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dokumentyGrid.Location = new System.Drawing.Point(12, 87);
            this.dokumentyGrid.Name = "dokumentyGrid";
            this.dokumentyGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dokumentyGrid.Size = new System.Drawing.Size(774, 195);
            this.dokumentyGrid.TabIndex = 19;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(710, 306);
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
            this.btnAktualizuj.Location = new System.Drawing.Point(628, 306);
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
            this.lnkDeselectAll.Size = new System.Drawing.Size(97, 13);
            this.lnkDeselectAll.TabIndex = 27;
            this.lnkDeselectAll.TabStop = true;
            this.lnkDeselectAll.Text = "Odznacz wszystkie";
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
            // chDowolny
            // 
            this.chDowolny.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chDowolny.Location = new System.Drawing.Point(15, 315);
            this.chDowolny.Name = "chDowolny";
            this.chDowolny.Size = new System.Drawing.Size(117, 17);
            this.chDowolny.TabIndex = 30;
            this.chDowolny.Text = "Dokument dowolny";
            this.chDowolny.UseVisualStyleBackColor = true;
            // 
            // briralorLabel1
            // 
            this.briralorLabel1.AutoSize = true;
            this.briralorLabel1.Location = new System.Drawing.Point(12, 9);
            this.briralorLabel1.Name = "briralorLabel1";
            this.briralorLabel1.Size = new System.Drawing.Size(53, 13);
            this.briralorLabel1.TabIndex = 31;
            this.briralorLabel1.Text = "Magazyn:";
            // 
            // cbMagazyn
            // 
            this.cbMagazyn.DisplayMember = "Caption";
            this.cbMagazyn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMagazyn.FormattingEnabled = true;
            this.cbMagazyn.Location = new System.Drawing.Point(71, 6);
            this.cbMagazyn.Name = "cbMagazyn";
            this.cbMagazyn.Size = new System.Drawing.Size(212, 21);
            this.cbMagazyn.TabIndex = 32;
            this.cbMagazyn.SelectedIndexChanged += new System.EventHandler(this.cbMagazyn_SelectedIndexChanged);
            // 
            // wyborDaty1
            // 
            this.wyborDaty1.Location = new System.Drawing.Point(289, 6);
            this.wyborDaty1.Name = "wyborDaty1";
            this.wyborDaty1.Size = new System.Drawing.Size(351, 30);
            this.wyborDaty1.TabIndex = 33;
            this.wyborDaty1.DataChanged += new System.EventHandler(this.wyborDaty1_DataChanged);
            // 
            // briralorLabel2
            // 
            this.briralorLabel2.AutoSize = true;
            this.briralorLabel2.Location = new System.Drawing.Point(13, 37);
            this.briralorLabel2.Name = "briralorLabel2";
            this.briralorLabel2.Size = new System.Drawing.Size(55, 13);
            this.briralorLabel2.TabIndex = 34;
            this.briralorLabel2.Text = "Kategoria:";
            // 
            // cbKategoria
            // 
            this.cbKategoria.DisplayMember = "Caption";
            this.cbKategoria.FormattingEnabled = true;
            this.cbKategoria.Location = new System.Drawing.Point(71, 34);
            this.cbKategoria.Name = "cbKategoria";
            this.cbKategoria.Size = new System.Drawing.Size(212, 21);
            this.cbKategoria.TabIndex = 35;
            this.cbKategoria.SelectedIndexChanged += new System.EventHandler(this.kategoriaComboBox1_SelectedIndexChanged);
            // 
            // linkLabel1
            // 
            this.linkLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Location = new System.Drawing.Point(340, 285);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(47, 13);
            this.linkLabel1.TabIndex = 36;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "Odśwież";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // briralorLabel3
            // 
            this.briralorLabel3.AutoSize = true;
            this.briralorLabel3.Location = new System.Drawing.Point(289, 39);
            this.briralorLabel3.Name = "briralorLabel3";
            this.briralorLabel3.Size = new System.Drawing.Size(36, 13);
            this.briralorLabel3.TabIndex = 37;
            this.briralorLabel3.Text = "Flaga:";
            // 
            // cbFlaga
            // 
            this.cbFlaga.DisplayMember = "Caption";
            this.cbFlaga.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFlaga.FormattingEnabled = true;
            this.cbFlaga.Location = new System.Drawing.Point(331, 34);
            this.cbFlaga.Name = "cbFlaga";
            this.cbFlaga.Size = new System.Drawing.Size(250, 21);
            this.cbFlaga.TabIndex = 38;
            this.cbFlaga.SelectedIndexChanged += new System.EventHandler(this.cbFlaga_SelectedIndexChanged);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(630, 58);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(93, 23);
            this.button1.TabIndex = 39;
            this.button1.Text = "Odśwież";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // briralorLabel4
            // 
            this.briralorLabel4.AutoSize = true;
            this.briralorLabel4.Location = new System.Drawing.Point(13, 64);
            this.briralorLabel4.Name = "briralorLabel4";
            this.briralorLabel4.Size = new System.Drawing.Size(142, 13);
            this.briralorLabel4.TabIndex = 40;
            this.briralorLabel4.Text = "Nazwa kontrahenta zawiera:";
            // 
            // txtNazwaKhZawiera
            // 
            this.txtNazwaKhZawiera.Location = new System.Drawing.Point(160, 61);
            this.txtNazwaKhZawiera.Name = "txtNazwaKhZawiera";
            this.txtNazwaKhZawiera.Size = new System.Drawing.Size(100, 20);
            this.txtNazwaKhZawiera.TabIndex = 41;
            // 
            // briralorLabel5
            // 
            this.briralorLabel5.AutoSize = true;
            this.briralorLabel5.Location = new System.Drawing.Point(285, 64);
            this.briralorLabel5.Name = "briralorLabel5";
            this.briralorLabel5.Size = new System.Drawing.Size(40, 13);
            this.briralorLabel5.TabIndex = 42;
            this.briralorLabel5.Text = "Status:";
            // 
            // cbStatus
            // 
            this.cbStatus.DisplayMember = "Caption";
            this.cbStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbStatus.FormattingEnabled = true;
            this.cbStatus.Location = new System.Drawing.Point(331, 60);
            this.cbStatus.Name = "cbStatus";
            this.cbStatus.Size = new System.Drawing.Size(176, 21);
            this.cbStatus.TabIndex = 43;
            // 
            // briralorLabel6
            // 
            this.briralorLabel6.AutoSize = true;
            this.briralorLabel6.Location = new System.Drawing.Point(540, 9);
            this.briralorLabel6.Name = "briralorLabel6";
            this.briralorLabel6.Size = new System.Drawing.Size(84, 13);
            this.briralorLabel6.TabIndex = 44;
            this.briralorLabel6.Text = "Typ dokumentu:";
            this.briralorLabel6.Visible = false;
            // 
            // cbTypDokumentu
            // 
            this.cbTypDokumentu.Cursor = System.Windows.Forms.Cursors.Default;
            this.cbTypDokumentu.DisplayMember = "Caption";
            this.cbTypDokumentu.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTypDokumentu.FormattingEnabled = true;
            this.cbTypDokumentu.Location = new System.Drawing.Point(630, 6);
            this.cbTypDokumentu.Name = "cbTypDokumentu";
            this.cbTypDokumentu.Size = new System.Drawing.Size(155, 21);
            this.cbTypDokumentu.TabIndex = 45;
            this.cbTypDokumentu.Visible = false;
            this.cbTypDokumentu.SelectedIndexChanged += new System.EventHandler(this.cbTypDokumentu_SelectedIndexChanged);
            // 
            // WyborDokumentowForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(792, 350);
            this.Controls.Add(this.cbTypDokumentu);
            this.Controls.Add(this.briralorLabel6);
            this.Controls.Add(this.cbStatus);
            this.Controls.Add(this.briralorLabel5);
            this.Controls.Add(this.txtNazwaKhZawiera);
            this.Controls.Add(this.briralorLabel4);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.cbFlaga);
            this.Controls.Add(this.briralorLabel3);
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.cbKategoria);
            this.Controls.Add(this.briralorLabel2);
            this.Controls.Add(this.wyborDaty1);
            this.Controls.Add(this.cbMagazyn);
            this.Controls.Add(this.briralorLabel1);
            this.Controls.Add(this.chDowolny);
            this.Controls.Add(this.lnkDeselectAll);
            this.Controls.Add(this.lnkSelectAll);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnAktualizuj);
            this.Controls.Add(this.dokumentyGrid);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "WyborDokumentowForm";
            this.Text = "Wybierz dokumenty";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WyborDokumentowForm_FormClosing);
            this.Load += new System.EventHandler(this.WyborDokumentowForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dokumentyGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
