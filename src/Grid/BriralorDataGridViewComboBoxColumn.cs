using System;
using System.Windows.Forms;
using Telvotia.GridDataSupplier;

namespace Telvotia.Grid
{
    /// <summary>
    /// Kolumna w stylu slownikowym
    /// Trzeba do niej zrobic dodatkowe obsługiwanie, czyli w zdarzenu CellValidating gdy
    /// nowa wartość pola będzie niekompatybilna z standardem zaciągania dodać do listy jako nowy rekord 
    /// unikalna wartość (pamiętaj sprawdzenie czy nie jest pusty). 
    /// Uwaga! Jesli chcesz zrobić taką listę grupą rekordów w ograniczonym zbiorze    
    /// trzeba override GetSpecialTag podając  specialTag  "Referencja\Prefiks\Grupa"
    /// </summary>
    public class BriralorDataGridViewComboBoxColumn : DataGridViewComboBoxColumn

    {
        public BriralorDataGridViewComboBoxColumn()
        {
            // Items are shown by their Caption property, so every entry in Items must expose
            // Caption.
            this.DisplayMember = "Caption";
        
        }

        public void AddItem(ControlItem item)
        {           
            this.Items.Add(item);
        }

        /// <summary>
        /// The int and string overloads store Value with its own type.
        /// </summary>
        public void AddItem(string display, int value)
        {
            var cit = new ControlItem();
            cit.Caption = display;
            cit.Value = value;

            this.Items.Add(cit);
        }

        public void AddItem(string display, string value)
        {
            var cit = new ControlItem();
            cit.Caption = display;
            cit.Value = value;

            this.Items.Add(cit);
        }

        public virtual string GetSpecialTag()
        {
            return "";
        }

        public virtual object GetCurrentVal()
        {
                var xm = this.DataGridView.CurrentRow.Cells[this.Index].Value;
                // The current row's cell holds the chosen item. The cast throws if Items holds
                // anything other than a ControlItem, so add entries only through AddItem.
                ControlItem x = (ControlItem)xm;
                return (x.Value);
        }
        public void SelectValue(object val)
        {
            bool f = false;
            for (int i=0;!f && i<Items.Count;i++)
            {   var xm = this.Items[i];
                ControlItem x = (ControlItem)xm;
                // A boxed int never equals a string, so a value added as 5 is not matched by "5".
                // A null Value throws here. The first match is put in the current row's cell.
                if (x.Value.Equals(val))
                {
                    f = true;
                    this.DataGridView.CurrentRow.Cells[this.Index].Value = x;
                }
            }
        }

    }
}
