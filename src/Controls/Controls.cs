/*
 * Combo boxes whose entries are ControlItem objects that show a Caption and carry a Value (and a
 * Value2) for callers to read and set, so callers don't work with indexes. Items come in through
 * the AddItem overloads. SetCurrentVal first looks for an entry whose Value equals the argument,
 * then for one whose Value has the same string form, and otherwise selects the first entry. The
 * sign variant fills itself with comparison operator strings as values.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace Telvotia.Controls
{
    public class BriralorCombobox : ComboBox, BriralorControl
    {
        public BriralorCombobox()
            : base()
        {
            // Items are ControlItem objects, so the list shows each item's Caption property rather
            // than its ToString result.
            this.DisplayMember = "Caption";
        }

        public void AddItem(ControlItem item)
        {
            this.Items.Add(item);
        }

        public void AddItem(string display, int value)
        {
            ControlItem item = new ControlItem();
            item.Caption = display;
            item.Value = value;
            this.Items.Add(item);
        }

        public void AddItem(string display, string value)
        {
            ControlItem item = new ControlItem();
            item.Caption = display;
            item.Value = value;
            this.Items.Add(item);


        }


        public virtual string GetSpecialTag()
        {
            return "";
        }



        public virtual object GetCurrentVal()
        {
            try
            {
                if (this.Items.Count > 0)
                {
                    // When items exist but none is selected, SelectedItem is null and reading
                    // Value throws. The catch writes the message to the console and returns null;
                    // GetCurrentVal2 reaches the same null by checking SelectedItem first.
                    ControlItem controlItem = (ControlItem)this.SelectedItem;
                    return controlItem.Value;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception es)
            {
                System.Console.WriteLine(es.Message.ToString());
                return null;
            }

        }

        public virtual object GetCurrentVal2()
        {
            if (this.Items.Count > 0 && this.SelectedItem != null)
            {
                ControlItem controlItem = (ControlItem)this.SelectedItem;
                return controlItem.Value2;
            }
            else
            {
                return null;
            }
        }

        public void SetCurrentVal(object val)
        {
            // SelectValue uses Equals, which also compares types: a boxed int 5 does not equal the
            // string "5". On a miss it has already selected the first item, and SelectValueStr
            // then retries on string forms, where "5" matches 5.
            if (!this.SelectValue(val))
            {
                this.SelectValueStr(val);
            }
        }


        public void SetCurrentValStr(object val)
        {
            this.SelectValueStr(val);
        }

        public void SelectValueStr(object val)
        {
            bool localized = false;
            for (int i = 0; (localized == false && i < this.Items.Count); i++)
            {
                object item = Items[i];
                ControlItem controlItem = (ControlItem)item;
                // Convert.ToString turns a null val into an empty string, so null selects an item
                // whose Value prints as empty. An item with a null Value throws here.
                if (controlItem.Value.ToString() == Convert.ToString(val))
                {
                    localized = true;
                    this.SelectedIndex = i;
                    return;
                }
            }

            // When nothing matches, the first item is selected, so on a non-empty list the
            // previous selection never survives a failed lookup.
            if (this.Items.Count > 0)
            {
                this.SelectedIndex = 0;
            }
        }

        public bool SelectValue(object val)
        {
            bool localized = false;
            for (int i = 0; (localized == false && i < this.Items.Count); i++)
            {
                object item = Items[i];
                ControlItem controlItem = (ControlItem)item;
                if (controlItem.Value.Equals(val))
                {
                    localized = true;
                    this.SelectedIndex = i;
                    return true;
                }
            }
            if (this.Items.Count > 0)
            {
                this.SelectedIndex = 0;
            }
            return localized;
        }

    }

    public class BriralorSignCombobox : BriralorCombobox
    {
        public virtual void Fill()
        {
            // Values are the operator strings handed to callers, with "%" paired with "(dowolny)"
            // and ">= <=" holding two operators. Fill does not clear Items, so a second call lists
            // every entry twice.
            this.AddItem("(dowolny)", "%");
            this.AddItem("mniejszy lub równy", "<=");
            this.AddItem("poniżej", "<");
            this.AddItem("powyżej", ">");
            this.AddItem("równy", "=");
            this.AddItem("większy lub równy", ">=");
            this.AddItem("z przedziału", ">= <=");
        }
    }
}
