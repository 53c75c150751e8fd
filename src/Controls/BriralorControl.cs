using System.Windows.Forms;

namespace Telvotia.Controls
{
    // Kontrolka, której wartość okno zapisuje w rejestrze i podaje do zapytań listy
    public interface BriralorControl
    {
        object GetCurrentVal();
        void SetCurrentVal(object oVal);
    }

    public class BriralorLabel : Label
    {
    }

    public class BriralorCheckBox : CheckBox
    {
    }

    public class BriralorTextBox : TextBox, BriralorControl
    {
        public object GetCurrentVal()
        {
            return this.Text;
        }

        public void SetCurrentVal(object oVal)
        {
            this.Text = oVal == null ? "" : oVal.ToString();
        }
    }
}

namespace Telvotia
{
    public class BriralorLabel : Telvotia.Controls.BriralorLabel
    {
    }

    public class BriralorTextBox : Telvotia.Controls.BriralorTextBox
    {
    }

    // Pozycja listy kontrolki: tekst wyświetlany i wartość (oraz wartość dodatkowa)
    public class ControlItem
    {
        public string Caption { get; set; }
        public object Value { get; set; }
        public object Value2 { get; set; }

        public override string ToString()
        {
            return Caption;
        }
    }

    public enum TypDokumentu
    {
        dokZamZak = Stale.TYP_ZD,
        iwRozliczenie = Stale.TYP_IW
    }
}

namespace Telvotia.Tools { }
namespace Telvotia.Dialogs { }
namespace Telvotia.Reports { }
namespace Telvotia.GridDataSupplier { }
