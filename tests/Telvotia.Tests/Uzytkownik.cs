using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Telvotia.Tests
{
    /// <summary>
    /// Plays the user for modal windows: while it lives, every modal window (dialog or
    /// message box) is handed to the action, which fills it and closes it; a window counts as
    /// handled when the action returns true.
    /// </summary>
    public class Uzytkownik : IDisposable
    {
        private Timer m_Timer = new Timer();
        private Func<Form, bool> m_Akcja;
        private Exception m_Blad;
        private HashSet<Form> m_Obsluzone = new HashSet<Form>();
        public List<string> Okna = new List<string>();

        public Uzytkownik(Func<Form, bool> akcja)
        {
            m_Akcja = akcja;
            m_Timer.Interval = 50;
            m_Timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    if (f.Visible && f.Modal && !m_Obsluzone.Contains(f))
                    {
                        // Run outside the tick, so that a dialog the action opens is handled too.
                        m_Obsluzone.Add(f);
                        Okna.Add(f.GetType().Name + ":" + f.Text);
                        Form okno = f;
                        okno.BeginInvoke((Action)delegate
                        {
                            try
                            {
                                if (!m_Akcja(okno))
                                    m_Obsluzone.Remove(okno);
                            }
                            catch (Exception ex)
                            {
                                // A failed check closes the window, so the test ends instead of waiting.
                                m_Blad = m_Blad ?? ex;
                                okno.Close();
                            }
                        });
                    }
            };
            m_Timer.Start();
        }

        public static T Kontrolka<T>(Control okno, string strNazwa) where T : Control
        {
            return (T)okno.Controls.Find(strNazwa, true).First();
        }

        /// <summary>Answers a message box with the given button (by its DialogResult).</summary>
        public static bool Odpowiedz(Form f, DialogResult wynik)
        {
            foreach (Button b in f.Controls.OfType<Button>())
                if (b.DialogResult == wynik)
                {
                    b.PerformClick();
                    return true;
                }
            f.DialogResult = wynik;
            return true;
        }

        public void Dispose()
        {
            m_Timer.Stop();
            m_Timer.Dispose();
            if (m_Blad != null)
                throw new Exception("Błąd w oknie: " + m_Blad.Message, m_Blad);
        }
    }
}
