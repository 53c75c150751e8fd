/*
 * Lets the user view and register this program's licence code. On load it shows the product name,
 * the company tax number and the current licence status, and it locks input when the sample tax
 * number is used or a permanent code is already valid. The caller must pass a connection through
 * SetConnection before ShowDialog, because Load reads _sqlConn and closes the form without one.
 * Registering validates a 10-character code. It updates either the permanent or the timed licence
 * table, clears demo mode and closes with OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Telvotia.Controls;
using Telvotia.DBUtils;

namespace Telvotia.Forms
{
    public class WprowadzLicencjeForm : BriralorForm
    {
        /// <summary>
        /// Holds the tax number without dashes, set in Load and checked against in button2_Click.
        /// It stays null if Load returned before setting it.
        /// </summary>
        private string m_strNIP;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lnkProgramLabel;
        private System.Windows.Forms.Label label2;
        private Telvotia.Controls.BriralorTextBox txtNIP;
        private System.Windows.Forms.Label label3;
        private Telvotia.Controls.BriralorTextBox txtNrLicencji;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button btnRejestruj;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lnkStatus;

        public WprowadzLicencjeForm()
        {
            _strFormName = "WprowadzLicencjeForm";
            InitializeComponent();
        }

        private static string EscapeSql(string strValue)
        {
            return strValue == null ? null : strValue.Replace("'", "''");
        }

        /// <summary>
        /// Decides the status text. The sample tax number disables entry, and a valid permanent
        /// code is shown and locked. A permanent code of the same length that fails falls back to
        /// the timed table, while a different length goes straight to "Program niezarejestrowany".
        /// </summary>
        private void WprowadzLicencjeForm_Load(object sender, EventArgs e)
        {
            if (_sqlConn != null)
            {
                lnkProgramLabel.Text = BriralorApplication.getInstance().GetName();

                object oRes = Sql.GetValueFromQuery("select adr_NIP from adr__Ewid where adr_TypAdresu = 8", _sqlConn);

                string strNIP = oRes.ToString();
                // The box shows the tax number with dashes, while m_strNIP keeps it without them
                // for code checks.
                txtNIP.Text = strNIP;
                strNIP = strNIP.Replace("-", "");                
                m_strNIP = strNIP;

                if (strNIP.CompareTo("1111111111") == 0)
                {
                    lnkStatus.Text = "Wersja demonstracyjna";
                    txtNrLicencji.ReadOnly = true;
                    txtNrLicencji.Enabled = false;
                    btnRejestruj.Enabled = false;
                    return;
                }

                string strEnovaCode = EscapeSql(BriralorApplication.getInstance().GetProductCode());

                oRes = Sql.GetValueFromQuery("SELECT lic_NrLicencji FROM quadanix_Licencja WHERE lic_KodProgramu = '" + strEnovaCode + "'", _sqlConn);

                LicManager enovaLicMngr = new LicManager();

                // Sprawdzanie poprawnosci licencji tego programu
                if (strNIP.Length == oRes.ToString().Length)
                {
                    // The same length rule as SprawdzPoprawnoscKoduLic in the main form, so both
                    // places report the same licence state.
                    if (enovaLicMngr.SprawdzKodLicencji(strNIP, oRes.ToString()) == true)
                    {
                        txtNrLicencji.Text = oRes.ToString();
                        txtNrLicencji.ReadOnly = true;
                        txtNrLicencji.Enabled = false;
                        lnkStatus.Text = "Program zarejestrowany";
                        btnRejestruj.Enabled = false;
                        return;
                    }
                    else
                    {
                        // Moze program działa na czasy
                        oRes = Sql.GetValueFromQuery("SELECT licc_NrLicencji FROM quadanix_LicencjaCzas WHERE licc_KodProgramu = '" + strEnovaCode + "'", _sqlConn);

                        DateTime dataKoniec = DateTime.Today;
                        if (enovaLicMngr.SprawdzDateZKodu(oRes.ToString(), ref dataKoniec) == false)
                        {
                            lnkStatus.Text = "Program niezarejestrowany";
                            return;
                        }

                        // A decoded date equal to today matches neither branch and reaches the
                        // unregistered text below.
                        if (dataKoniec < DateTime.Today)
                        {
                            lnkStatus.Text = "Program niezarejestrowany";
                            return;
                        }
                        else if (dataKoniec > DateTime.Today)
                        {
                            // The end date is shown in yyyy-MM-dd format.
                            lnkStatus.Text = "Program aktywny do dnia: " + dataKoniec.ToString("yyyy-MM-dd");
                            return;
                        }
                    }

                    lnkStatus.Text = "Program niezarejestrowany";
                    return;
                }
                else
                {
                    lnkStatus.Text = "Program niezarejestrowany";
                    return;
                }
            }
            else
            {
                // Without a connection the form closes from inside its own Load.
                Utlis.ShowInfo("Brak połączenia z GT");
                this.Close();
            }
        }

        /// <summary>
        /// Accepts only 10-character codes. A code valid for the tax number goes into
        /// quadanix_Licencja. Otherwise a code whose decoded date is after today goes into
        /// quadanix_LicencjaCzas. Both UPDATEs rely on the product row the main form inserted.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            string strKodLicencji = txtNrLicencji.Text;

            // Numer licencji musi miec dokladnie 10 znakow
            if (strKodLicencji.Length != 10)
            {
                // Any length other than 10 is rejected before LicManager is called, and focus
                // returns to the code box.
                Utlis.ShowWarning("Numer licencji powinien składać się z 10 znaków");
                txtNrLicencji.Focus();
                return;
            }

            LicManager lManager = new LicManager();

            // Sprawdzenie poprawnosci licencji
            if (lManager.SprawdzKodLicencji(m_strNIP, strKodLicencji) == false)
            {
                // Wczytuję datę
                // Jeśli nie odczytana to nie poprawna

                DateTime strUstawDate = (DateTime.Today);

                // When the code fails the permanent check, it is tried as a timed code.
                // Undecodable codes and dates before today are rejected. A date equal to today
                // matches neither branch, so the click ends with no message and no write.
                if (lManager.SprawdzDateZKodu(strKodLicencji, ref strUstawDate) == false)
                {
                    Utlis.ShowWarning("Nieprawidłowy kod licencji");
                    return;
                }
                else
                    if (strUstawDate < DateTime.Today)
                    {
                        Utlis.ShowWarning("Nieprawidłowy kod licencji");
                        return;
                    }
                    else if (strUstawDate > DateTime.Today)
                    {
                        // Rejestruje program czasowo
                        string strEnovaCode = EscapeSql(BriralorApplication.getInstance().GetProductCode());

                        // Both values are escaped because they are concatenated into the
                        // statement.
                        string strUpdate = "UPDATE quadanix_LicencjaCzas SET licc_NrLicencji = '" + EscapeSql(strKodLicencji) + "' WHERE licc_KodProgramu = '" + strEnovaCode + "'";

                        Sql.ExecuteCommand(strUpdate, _sqlConn);

                        Utlis.ShowInfo("Rejestracja zakończona powodzeniem");

                        BriralorApplication.getInstance().SetDemo(false);

                        lnkStatus.Text = "Program aktywny do dnia: " + strUstawDate.ToString("yyyy-MM-dd");

                        // OK is set, but RefreshDBInfo in the main form does not read the result.
                        // The demo flag set just above is what carries the outcome.
                        this.DialogResult = DialogResult.OK;

                        this.Close();
                        return;
                    }
            }
            else
            {   
                BriralorApplication.getInstance().SetDemo(false);

                // Rejestruje program
                // program nie jest zarejestrowany

                string strEnovaCode = EscapeSql(BriralorApplication.getInstance().GetProductCode());

                // Only the product row inserted earlier by the main form is updated. If that row
                // is missing, no row changes.
                string strUpdate = "UPDATE quadanix_Licencja SET lic_NrLicencji = '" + EscapeSql(strKodLicencji) + "' WHERE lic_KodProgramu = '" + strEnovaCode + "'";

                Sql.ExecuteCommand(strUpdate, _sqlConn);

                Utlis.ShowInfo("Rejestracja zakończona powodzeniem");

                BriralorApplication.getInstance().SetDemo(false);


                // The controls are locked to match the registered state shown in Load.
                lnkStatus.Text = "Program zarejestrowany";
                btnRejestruj.Enabled = false;
                txtNrLicencji.Enabled = false;
                txtNrLicencji.ReadOnly = true;

                this.DialogResult = DialogResult.OK;
                this.Close();
              
            }
        }

        /// <summary>
        /// Closes with Cancel and writes nothing.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wires btnRejestruj to button2_Click, button1 to button1_Click and Load to
        /// WprowadzLicencjeForm_Load. Equal minimum and maximum sizes of 365x233 keep the window
        /// fixed.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WprowadzLicencjeForm));
            this.label1 = new System.Windows.Forms.Label();
            this.lnkProgramLabel = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtNIP = new Telvotia.Controls.BriralorTextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtNrLicencji = new Telvotia.Controls.BriralorTextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.btnRejestruj = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.lnkStatus = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(49, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Program:";
            // 
            // lnkProgramLabel
            // 
            this.lnkProgramLabel.AutoSize = true;
            this.lnkProgramLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lnkProgramLabel.Location = new System.Drawing.Point(79, 9);
            this.lnkProgramLabel.Name = "lnkProgramLabel";
            this.lnkProgramLabel.Size = new System.Drawing.Size(41, 13);
            this.lnkProgramLabel.TabIndex = 1;
            this.lnkProgramLabel.Text = "label2";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 34);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(28, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "NIP:";
            // 
            // txtNIP
            // 
            this.txtNIP.Enabled = false;
            this.txtNIP.Location = new System.Drawing.Point(82, 31);
            this.txtNIP.Name = "txtNIP";
            this.txtNIP.Size = new System.Drawing.Size(171, 20);
            this.txtNIP.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 65);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(56, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Nr licencji:";
            // 
            // txtNrLicencji
            // 
            this.txtNrLicencji.Location = new System.Drawing.Point(82, 62);
            this.txtNrLicencji.Name = "txtNrLicencji";
            this.txtNrLicencji.Size = new System.Drawing.Size(171, 20);
            this.txtNrLicencji.TabIndex = 5;
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.Location = new System.Drawing.Point(268, 162);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 6;
            this.button1.Text = "Zamknij";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // btnRejestruj
            // 
            this.btnRejestruj.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRejestruj.Location = new System.Drawing.Point(268, 60);
            this.btnRejestruj.Name = "btnRejestruj";
            this.btnRejestruj.Size = new System.Drawing.Size(75, 23);
            this.btnRejestruj.TabIndex = 7;
            this.btnRejestruj.Text = "Rejestruj";
            this.btnRejestruj.UseVisualStyleBackColor = true;
            this.btnRejestruj.Click += new System.EventHandler(this.button2_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 98);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(87, 13);
            this.label4.TabIndex = 8;
            this.label4.Text = "Status programu:";
            // 
            // lnkStatus
            // 
            this.lnkStatus.AutoSize = true;
            this.lnkStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lnkStatus.Location = new System.Drawing.Point(105, 98);
            this.lnkStatus.Name = "lnkStatus";
            this.lnkStatus.Size = new System.Drawing.Size(41, 13);
            this.lnkStatus.TabIndex = 9;
            this.lnkStatus.Text = "label2";
            // 
            // WprowadzLicencjeForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(355, 197);
            this.Controls.Add(this.lnkStatus);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.btnRejestruj);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.txtNrLicencji);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtNIP);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lnkProgramLabel);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximumSize = new System.Drawing.Size(365, 233);
            this.MinimumSize = new System.Drawing.Size(365, 233);
            this.Name = "WprowadzLicencjeForm";
            this.Text = "Wprowadź numer licencji";
            this.Load += new System.EventHandler(this.WprowadzLicencjeForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
