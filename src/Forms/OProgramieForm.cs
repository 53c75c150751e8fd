using System.Drawing;
using System.Windows.Forms;

namespace Telvotia.Forms
{
    /// <summary>
    /// Informacja o programie: nazwa, wersja (lblWersja, ustawiana przez wywołującego) i strona.
    /// </summary>
    public class OProgramieForm : BriralorForm
    {
        public Label lblNazwa;
        public Label lblWersja;
        public Label lblStrona;
        private Button btnOK;

        public OProgramieForm() : base("OProgramie")
        {
            BriralorApplication app = BriralorApplication.getInstance();
            this.StartPosition = FormStartPosition.CenterParent;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ClientSize = new Size(300, 120);
            lblNazwa = new Label { Text = app.GetName(), Location = new Point(10, 10), AutoSize = true };
            lblWersja = new Label { Text = app.GetVersion(), Location = new Point(10, 35), AutoSize = true };
            lblStrona = new Label { Text = app.GetWebsite(), Location = new Point(10, 60), AutoSize = true };
            btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(215, 88) };
            this.Controls.AddRange(new Control[] { lblNazwa, lblWersja, lblStrona, btnOK });
            this.AcceptButton = btnOK;
            this.CancelButton = btnOK;
        }
    }
}
