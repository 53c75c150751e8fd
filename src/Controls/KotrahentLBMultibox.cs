/*
 * Provides a menu item that can copy itself and a contractor filter control made of a link label
 * and a caption label. The filter control creates its WyborKontrahentaZstForm in Initialize.
 * InitAdditional, SetPolaAdresowe, SetConnection, RefreshTitle, SetCurrentVal, GetCurrentVal and
 * the link click all dereference that form, so Initialize must run before any of them. Clicking
 * the link opens the form modally. On OK the caption is rebuilt from the form's m_strWholeCaption
 * and DataChanged is raised.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Telvotia.Forms;

namespace Telvotia.Controls
{
    public class ClonableToolStripMenuItem : ToolStripMenuItem
    {
        /// <summary>
        /// Builds a new item and copies this item's event handler list into it with
        /// EventHandlerList.AddHandlers, so the clone invokes the same subscribed handlers. It then
        /// copies the listed properties one by one.
        /// </summary>
        public ToolStripMenuItem Clone()
        {
            var result = new ClonableToolStripMenuItem();

            // kopiowanie dodatkowo eventów
            result.Events.AddHandlers(Events);
            result.AccessibleName = AccessibleName;
            result.AccessibleRole = AccessibleRole;
            result.Alignment = Alignment;
            result.AllowDrop = AllowDrop;
            result.Anchor = Anchor;
            result.AutoSize = AutoSize;
            result.AutoToolTip = AutoToolTip;
            result.BackColor = BackColor;
            result.BackgroundImage = BackgroundImage;
            result.BackgroundImageLayout = BackgroundImageLayout;
            result.Checked = Checked;
            result.CheckOnClick = CheckOnClick;
            result.CheckState = CheckState;
            result.DisplayStyle = DisplayStyle;
            result.Dock = Dock;
            result.DoubleClickEnabled = DoubleClickEnabled;
            result.Enabled = Enabled;
            result.Font = Font;
            result.ForeColor = ForeColor;
            result.Image = Image;
            result.ImageAlign = ImageAlign;
            result.ImageScaling = ImageScaling;
            result.ImageTransparentColor = ImageTransparentColor;
            result.Margin = Margin;
            result.MergeAction = MergeAction;
            result.MergeIndex = MergeIndex;
            result.Name = Name;
            result.Overflow = Overflow;
            result.Padding = Padding;
            result.RightToLeft = RightToLeft;
            result.ShortcutKeys = ShortcutKeys;
            result.ShowShortcutKeys = ShowShortcutKeys;
            result.Tag = Tag;
            result.Text = Text;
            result.TextAlign = TextAlign;
            result.TextDirection = TextDirection;
            result.TextImageRelation = TextImageRelation;
            result.ToolTipText = ToolTipText;
            result.Available = Available;
            // nie idzie ustawienie rozmiaru bezpośrednio, bo jest przesłonięte
            if (!AutoSize)
            {
                // With AutoSize on, the clone computes its own size from the copied text, image
                // and font, so the size is only copied for fixed-size items.
                result.Size = Size;
            }

            return result;
        }

    }

    public class KontrahentLBMultiboxEx : UserControl ,BriralorControl
    {
        public DateTime m_dtDataOd, m_dtDataDo;

        public string m_strOpisGlowny ;

        Telvotia.Forms.WyborKontrahentaZstForm m_ChbForm;

        /// <summary>
        /// Raised only after the dialog closes with OK, with this control as sender and null event
        /// args.
        /// </summary>
        public event EventHandler DataChanged;

        public KontrahentLBMultiboxEx()
        {
            InitializeComponent();



        }
        public string GetLabelText()
        {
            return lblOkres.Text;
        }
        public void SetLinkColor(Color col)
        {
            this.linkLabel1.LinkColor = col;
        }

        /// <summary>
        /// Sets the form's id, symbol and name columns. The parameters arrive as name, symbol, id,
        /// an order that differs from SetPolaAdresowe, which also sets the NIP column.
        /// </summary>
        public void InitAdditional(string strNazwa, string strSymbol,string strId)
        {
            m_ChbForm.m_strPoleSymbol = strSymbol;
            m_ChbForm.m_strPoleNazwa = strNazwa;
            m_ChbForm.m_strPoleId= strId;
        }
  
        public void Initialize(string strNazwa, string strCaption)
        {
            m_strOpisGlowny = strCaption;
 
            m_ChbForm = new WyborKontrahentaZstForm();
            RefreshTitle();
 
        }
        /// <summary>
        /// Only resets the link text; unlike RefreshTitle, it neither moves lblOkres nor updates
        /// its text.
        /// </summary>
        public void Init()
        {
            linkLabel1.Text = m_strOpisGlowny;
 
        }
        public  void RefreshTitle()
        {
 
            linkLabel1.Text = m_strOpisGlowny;
            // Places lblOkres 5 px to the right of the link label, so a longer caption set just
            // above pushes it further right.
            lblOkres.Location = new Point(linkLabel1.Location.X + linkLabel1.Size.Width + 5, linkLabel1.Location.Y);
            lblOkres.Text = m_ChbForm.m_strWholeCaption;
            if (m_ChbForm.m_strWholeCaption == "" || m_ChbForm.m_strWholeCaption == null)
            {
                lblOkres.Text = "(dowolny)";
            }
            // Worked example: in a 351 px control with a 62 px link label the limit is 351 - 62 +
            // 20 = 309. A caption whose label reports 320 px is therefore replaced by the
            // selection count.
            if (lblOkres.Width > this.Width - linkLabel1.Width + 20)
            {
                lblOkres.Text = "(" + m_ChbForm.m_nLiczbaWybranych.ToString() + " wybranych)";
            }
        }
        
        public void SetPolaAdresowe(string strNazwa, string strNip, string strSymbol, string strId)
        {
            m_ChbForm.m_strPoleNazwa = strNazwa;
            m_ChbForm.m_strPoleNIP   = strNip;   
            m_ChbForm.m_strPoleSymbol   = strSymbol;   
            m_ChbForm.m_strPoleId    = strId;  
            
        }
        /// <summary>
        /// Every exception from the dialog or the event is swallowed. If nothing subscribed to
        /// DataChanged, its invocation throws NullReferenceException after the caption has already
        /// been refreshed, and the catch hides it.
        /// </summary>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                if (m_ChbForm.ShowDialog() == DialogResult.OK)
                {
                    RefreshTitle();
                    DataChanged(this,null);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Ignores oVal; the selection lives in the dialog, so this only redraws the caption from
        /// it.
        /// </summary>
        public void SetCurrentVal(object oVal)
        {
            RefreshTitle();
        }

        /// <summary>
        /// Returns the dialog's m_strWarunek string, not an id or a list of ids.
        /// </summary>
        public object GetCurrentVal()
        {
            return m_ChbForm.m_strWarunek ;
        }
        public string GetSpecialTag()
        {
            return "";
        }
        public void SetConnection(System.Data.SqlClient.SqlConnection conn)
        {
            m_ChbForm.SetConnection(conn);
        }
        private void TowarLBMultibox_Load(object sender, EventArgs e)
        {

        }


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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.lblOkres = new Telvotia.Controls.BriralorLabel();
            this.SuspendLayout();
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Location = new System.Drawing.Point(4, 4);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(62, 13);
            this.linkLabel1.TabIndex = 1;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "Kontrahent:";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // lblOkres
            // 
            this.lblOkres.AutoSize = true;
            this.lblOkres.Location = new System.Drawing.Point(72, 4);
            this.lblOkres.Name = "lblOkres";
            this.lblOkres.Size = new System.Drawing.Size(59, 13);
            this.lblOkres.TabIndex = 2;
            this.lblOkres.Text = "briralorLabel1";
            // 
            // KontrahentLBMultiboxEx
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.lblOkres);
            this.Name = "KontrahentLBMultiboxEx";
            this.Size = new System.Drawing.Size(351, 30);
            this.Load += new System.EventHandler(this.TowarLBMultibox_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private LinkLabel linkLabel1;
        private BriralorLabel lblOkres;
 
    }
}
