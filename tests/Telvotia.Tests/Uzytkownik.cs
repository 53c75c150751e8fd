using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Telvotia.Tests
{
    /// <summary>
    /// Plays the user for modal windows: while it lives, every new visible window (dialog or
    /// message box) is handed to the action, which fills it and closes it; a window counts as
    /// handled when the action returns true.
    /// </summary>
    public class Uzytkownik : IDisposable
    {
        private Timer m_Timer = new Timer();
        private Func<Form, bool> m_Akcja;
        private HashSet<Form> m_Obsluzone = new HashSet<Form>();
        public List<string> Okna = new List<string>();

        public Uzytkownik(Func<Form, bool> akcja)
        {
            m_Akcja = akcja;
            m_Timer.Interval = 50;
            m_Timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    if (f.Visible && !m_Obsluzone.Contains(f))
                    {
                        Okna.Add(f.GetType().Name + ":" + f.Text);
                        if (m_Akcja(f))
                            m_Obsluzone.Add(f);
                    }
            };
            m_Timer.Start();
        }

        public static T Kontrolka<T>(Control okno, string strNazwa) where T : Control
        {
            return (T)okno.Controls.Find(strNazwa, true).First();
        }

        public void Dispose()
        {
            m_Timer.Stop();
            m_Timer.Dispose();
        }
    }
}
