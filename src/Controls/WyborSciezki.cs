/*
 * Lets the user type a path or pick one through a standard dialog chosen by the mode set in Init,
 * and shows the result in the text box. Callers set the mode and extension (and optionally a full
 * filter and a title) before the button is clicked, then read the path back through Sciezka or
 * GetCurrentVal; m_nTag records which filter the user picked.
 */
using System;
using System.Windows.Forms;

namespace Telvotia.Controls
{
    public partial class WyborSciezki : UserControl, BriralorControl
    {
        /// <summary>
        /// Mode values stored in m_nTryb by Init; the click handler treats any value other than
        /// TRYB_OPEN and TRYB_FOLDER, including 0 when Init was never called, as a save dialog.
        /// </summary>
        public const int TRYB_OPEN = 1;
        public const int TRYB_SAVE = 2;
        public const int TRYB_FOLDER = 3;
        public WyborSciezki()
        {
            // -1 marks that no file has been chosen through a dialog yet.
            m_nTag = -1;
            InitializeComponent();
        }

        // Ustawia sciezke w edycie
        public void SetSciezka(string strSciezka)
        {
            briralorTextBox1.Text = strSciezka;
        }

        // Zwraca sciezke z pola edycyjnego
        public string Sciezka()
        {
            return briralorTextBox1.Text;
        }

        // Metoda do inicjalizacji typu okna dialogowego
        public void Init( int nTryb, string strRozszerzenie )
        {
            m_nTryb = nTryb;
            m_strRozszerzenie = strRozszerzenie;
        }

        public void SetTitle( string strTytul )
        {
            briralorLabel1.Text = strTytul;
            // Moves and resizes the text box to follow the new label width; for example, a
            // 48-pixel label at X 3 in the 342-pixel control puts the box at 71 and makes it 234
            // pixels wide.
            briralorTextBox1.Left = briralorLabel1.Right + 20;
            briralorTextBox1.Width = Width - briralorLabel1.Width - 60;
        }

        public void SetFiltrRozbudowany( string strFiltr )
        {
            m_strFiltrRozbudowany = strFiltr;
        }

        #region Zmienne i metody zwiazane z oknem dialogowym

        // 1 - plik ( odczyt ), 2 - zapisanie pliku, 3 - sciezka do folderu
        public int m_nTryb;

        // Rozszerzenie
        public string m_strRozszerzenie;

        // Filtr rozbudowany
        public string m_strFiltrRozbudowany;

        // Indeks wybranego filtra
        public int m_nTag;

        // Wcisniecie przycisku
        private void button1_Click(object sender, EventArgs e)
        {
            if (m_nTryb == TRYB_FOLDER)
            {
                FolderBrowserDialog fd = new FolderBrowserDialog();

                if (fd.ShowDialog() == DialogResult.OK)
                    briralorTextBox1.Text = fd.SelectedPath;
            }
            else if (m_nTryb == TRYB_OPEN)
            {
                OpenFileDialog fd = new OpenFileDialog();

                // A non-empty full filter string overrides the one built from the extension.
                if (m_strFiltrRozbudowany != "" && m_strFiltrRozbudowany != null)
                    fd.Filter = m_strFiltrRozbudowany;
                else if( m_nTryb == TRYB_SAVE || m_nTryb == TRYB_OPEN )
                {
                    // With extension "epp" this yields two entries, *.epp first and all files
                    // second.
                    fd.Filter = "pliki " + m_strRozszerzenie + " (*." + m_strRozszerzenie + ")|*." + m_strRozszerzenie + "|Wszystkie pliki (*.*)|*.*";
                }

                if (fd.ShowDialog() == DialogResult.OK)
                {
                    briralorTextBox1.Text = fd.FileName;
                    // FilterIndex is 1-based, so 1 means the extension filter (or the first custom
                    // entry) and 2 means all files.
                    m_nTag = fd.FilterIndex + 0;
                }
                fd.Dispose();
            }
            else
            {
                SaveFileDialog fd = new SaveFileDialog();

                if (m_strFiltrRozbudowany != "" && m_strFiltrRozbudowany != null)
                    fd.Filter = m_strFiltrRozbudowany;
                else
                    fd.Filter = "pliki " + m_strRozszerzenie + " (*." + m_strRozszerzenie + ")|*." + m_strRozszerzenie + "|Wszystkie pliki (*.*)|*.*";

                if (fd.ShowDialog() == DialogResult.OK)
                {
                    briralorTextBox1.Text = fd.FileName;
                    m_nTag = fd.FilterIndex + 0;
                }
                fd.Dispose();
            }
        }
        #endregion

        public string GetSpecialTag() { return ""; }

        public object GetCurrentVal()
        {
            return briralorTextBox1.Text;
        }

        public void SetCurrentVal(object value)
        {
            briralorTextBox1.Text = value.ToString();
        }
    }
}
