// Stand-in for the grid-printing library Printing.DataGridViewPrint.DotNet2.Tools: Create attaches
// itself to a PrintDocument and draws, page by page, the title block, the headers and rows of the
// grid's visible columns, and the footer block. Only the members that the library calls are here.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Printing.DataGridViewPrint.DotNet2.Tools
{
    public class PrintBlock
    {
        public virtual float Wysokosc(Graphics g, float fSzerokosc) { return 0; }
        public virtual void Rysuj(Graphics g, RectangleF obszar) { }
    }

    public class TitlePrintBlock : PrintBlock
    {
        public string Title { get; private set; }
        public Color ForeColor { get; private set; }
        public Font Font { get; private set; }
        public StringFormat Format { get; private set; }

        public TitlePrintBlock(string title, Color color) : this(title, color, new Font("Arial", 12f)) { }
        public TitlePrintBlock(string title, Color color, Font font) : this(title, color, font, new StringFormat { Alignment = StringAlignment.Center }) { }

        public TitlePrintBlock(string title, Color color, Font font, StringFormat format)
        {
            Title = title ?? "";
            ForeColor = color;
            Font = font;
            Format = format;
        }

        public override float Wysokosc(Graphics g, float fSzerokosc)
        {
            return g.MeasureString(Title, Font, (int)fSzerokosc, Format).Height;
        }

        public override void Rysuj(Graphics g, RectangleF obszar)
        {
            // NoClip: Mono's print surface drops a string clipped to its layout rectangle.
            using (Brush pedzel = new SolidBrush(ForeColor))
            using (StringFormat format = new StringFormat(Format) { FormatFlags = Format.FormatFlags | StringFormatFlags.NoClip })
                g.DrawString(Title, Font, pedzel, obszar, format);
        }
    }

    public class PrintingDataGridViewProvider
    {
        private DataGridView m_Grid;
        private bool m_bDopasujKolumny;
        private PrintBlock m_Tytul, m_Komentarz, m_Stopka;
        private int m_nWiersz;

        /// <summary>The pages printed so far in the current run, counted from 1.</summary>
        public int Strona { get; private set; }

        /// <summary>
        /// printLevelByLevel and centerPage are ignored, so the grid always starts at the left
        /// margin; the library centers it on the page when centerPage is set.
        /// </summary>
        public static PrintingDataGridViewProvider Create(PrintDocument printDocument, DataGridView dataGridView, bool printLevelByLevel,
            bool centerPage, bool fitColToPage, TitlePrintBlock titlePrintBlock, PrintBlock commentPrintBlock, PrintBlock footerPrintBlock)
        {
            PrintingDataGridViewProvider provider = new PrintingDataGridViewProvider();
            provider.m_Grid = dataGridView;
            provider.m_bDopasujKolumny = fitColToPage;
            provider.m_Tytul = titlePrintBlock;
            provider.m_Komentarz = commentPrintBlock;
            provider.m_Stopka = footerPrintBlock;
            printDocument.BeginPrint += delegate { provider.m_nWiersz = 0; provider.Strona = 0; };
            printDocument.PrintPage += provider.DrukujStrone;
            return provider;
        }

        private void DrukujStrone(object sender, PrintPageEventArgs e)
        {
            Graphics g = e.Graphics;
            RectangleF obszar = e.MarginBounds;
            float y = obszar.Top;
            Strona++;

            if (Strona == 1)
                foreach (PrintBlock blok in new PrintBlock[] { m_Tytul, m_Komentarz })
                    if (blok != null)
                    {
                        float h = blok.Wysokosc(g, obszar.Width);
                        blok.Rysuj(g, new RectangleF(obszar.Left, y, obszar.Width, h));
                        y += h + 5;
                    }
            float fStopka = m_Stopka == null ? 0 : m_Stopka.Wysokosc(g, obszar.Width);

            List<DataGridViewColumn> kolumny = new List<DataGridViewColumn>();
            float fSuma = 0;
            foreach (DataGridViewColumn kol in m_Grid.Columns)
                if (kol.Visible)
                {
                    kolumny.Add(kol);
                    fSuma += kol.Width;
                }
            kolumny.Sort((a, b) => a.DisplayIndex.CompareTo(b.DisplayIndex));
            float fSkala = m_bDopasujKolumny && fSuma > 0 ? obszar.Width / fSuma : 1;

            Font czcionka = m_Grid.Font;
            float fWiersz = czcionka.GetHeight(g) + 4;
            y = RysujWiersz(g, kolumny, fSkala, obszar.Left, y, fWiersz, null, new Font(czcionka, FontStyle.Bold));

            while (m_nWiersz < m_Grid.Rows.Count && y + fWiersz <= obszar.Bottom - fStopka)
            {
                DataGridViewRow wiersz = m_Grid.Rows[m_nWiersz++];
                if (wiersz.Visible && !wiersz.IsNewRow)
                    y = RysujWiersz(g, kolumny, fSkala, obszar.Left, y, fWiersz, wiersz, czcionka);
            }

            if (m_Stopka != null)
                m_Stopka.Rysuj(g, new RectangleF(obszar.Left, obszar.Bottom - fStopka, obszar.Width, fStopka));
            e.HasMorePages = m_nWiersz < m_Grid.Rows.Count;
        }

        private float RysujWiersz(Graphics g, List<DataGridViewColumn> kolumny, float fSkala, float x, float y, float fWysokosc,
            DataGridViewRow wiersz, Font czcionka)
        {
            foreach (DataGridViewColumn kol in kolumny)
            {
                RectangleF komorka = new RectangleF(x, y, kol.Width * fSkala, fWysokosc);
                string strTekst = wiersz == null ? kol.HeaderText : Convert.ToString(wiersz.Cells[kol.Index].FormattedValue);
                g.DrawRectangle(Pens.Black, komorka.X, komorka.Y, komorka.Width, komorka.Height);
                g.DrawString(strTekst, czcionka, Brushes.Black, komorka, new StringFormat(StringFormatFlags.NoClip) { Trimming = StringTrimming.EllipsisCharacter });
                x += komorka.Width;
            }
            return y + fWysokosc;
        }
    }
}
