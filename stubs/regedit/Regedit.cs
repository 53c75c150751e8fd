// Stand-in for Windows' regedit.exe: "regedit /s file.reg" imports the keys and values of a .reg
// file (REGEDIT4 or version 5.00) into the registry that Mono provides. Values: "text", dword:,
// hex: (binary), hex(2): and hex(7): (expandable and multi strings), "-" to delete a value, and
// [-KEY] to delete a key. A path may use backslashes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Microsoft.Win32;

namespace Regedit
{
    /// <summary>
    /// Reads the .reg file named by the last argument and writes its keys and values through
    /// Microsoft.Win32.Registry, one line at a time, keeping the key from the latest section header
    /// open until the next header or the end of the text.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Switches such as /s come before the file, which is the last argument.
            if (args.Length == 0)
                return 1;
            string strPlik = args[args.Length - 1].Trim('"');
            if (!File.Exists(strPlik))
                strPlik = strPlik.Replace('\\', '/');
            Importuj(File.ReadAllText(strPlik));
            return 0;
        }

        private static RegistryKey Korzen(string strNazwa)
        {
            switch (strNazwa.ToUpperInvariant())
            {
                case "HKEY_CURRENT_USER": case "HKCU": return Registry.CurrentUser;
                case "HKEY_LOCAL_MACHINE": case "HKLM": return Registry.LocalMachine;
                case "HKEY_USERS": return Registry.Users;
                case "HKEY_CLASSES_ROOT": return Registry.ClassesRoot;
            }
            // Only these four roots are known here, so a section under HKEY_CURRENT_CONFIG throws,
            // while Windows' regedit imports it.
            throw new ArgumentException("Nieznany klucz główny " + strNazwa);
        }

        public static void Importuj(string strTekst)
        {
            RegistryKey klucz = null;
            string strLinia = "";
            foreach (string strWiersz in strTekst.Replace("\r", "").Split('\n'))
            {
                // A line ending with a backslash continues on the next one (long hex values).
                strLinia += strWiersz.Trim();
                if (strLinia.EndsWith("\\") && !strLinia.StartsWith("["))
                {
                    strLinia = strLinia.Substring(0, strLinia.Length - 1);
                    continue;
                }
                string s = strLinia;
                strLinia = "";
                if (s == "" || s.StartsWith(";") || s.StartsWith("REGEDIT") || s.StartsWith("Windows Registry Editor"))
                    continue;
                if (s.StartsWith("[") && s.EndsWith("]"))
                {
                    if (klucz != null)
                        klucz.Close();
                    string strSciezka = s.Substring(1, s.Length - 2);
                    bool bUsun = strSciezka.StartsWith("-");
                    strSciezka = strSciezka.TrimStart('-');
                    int n = strSciezka.IndexOf('\\');
                    RegistryKey korzen = Korzen(n < 0 ? strSciezka : strSciezka.Substring(0, n));
                    string strPod = n < 0 ? "" : strSciezka.Substring(n + 1);
                    if (bUsun)
                    {
                        korzen.DeleteSubKeyTree(strPod, false);
                        klucz = null;
                    }
                    else
                        klucz = strPod == "" ? korzen : korzen.CreateSubKey(strPod);
                    continue;
                }
                if (klucz == null)
                    continue;
                int nRowna = Rownosc(s);
                string strNazwa = s.Substring(0, nRowna).Trim();
                string strWartosc = s.Substring(nRowna + 1).Trim();
                strNazwa = strNazwa == "@" ? "" : Tekst(strNazwa);
                // Value forms other than these five, such as hex(b): for a QWORD, are skipped here
                // without error, while Windows' regedit imports them.
                if (strWartosc == "-")
                    klucz.DeleteValue(strNazwa, false);
                else if (strWartosc.StartsWith("\""))
                    klucz.SetValue(strNazwa, Tekst(strWartosc), RegistryValueKind.String);
                else if (strWartosc.StartsWith("dword:", StringComparison.OrdinalIgnoreCase))
                    klucz.SetValue(strNazwa, unchecked((int)Convert.ToUInt32(strWartosc.Substring(6), 16)), RegistryValueKind.DWord);
                else if (strWartosc.StartsWith("hex(2):", StringComparison.OrdinalIgnoreCase))
                    klucz.SetValue(strNazwa, Encoding.Unicode.GetString(Bajty(strWartosc.Substring(7))).TrimEnd('\0'), RegistryValueKind.ExpandString);
                else if (strWartosc.StartsWith("hex(7):", StringComparison.OrdinalIgnoreCase))
                    klucz.SetValue(strNazwa, Encoding.Unicode.GetString(Bajty(strWartosc.Substring(7))).TrimEnd('\0').Split('\0'), RegistryValueKind.MultiString);
                else if (strWartosc.StartsWith("hex:", StringComparison.OrdinalIgnoreCase))
                    klucz.SetValue(strNazwa, Bajty(strWartosc.Substring(4)), RegistryValueKind.Binary);
            }
            if (klucz != null)
                klucz.Close();
        }

        // Pozycja '=' po nazwie wartości (nazwa może zawierać '=' w cudzysłowie)
        private static int Rownosc(string s)
        {
            if (!s.StartsWith("\""))
                return s.IndexOf('=');
            for (int i = 1; i < s.Length; i++)
            {
                if (s[i] == '\\') { i++; continue; }
                if (s[i] == '"') return s.IndexOf('=', i);
            }
            return -1;
        }

        private static string Tekst(string s)
        {
            s = s.Substring(1, s.Length - 2);
            return s.Replace("\\\"", "\"").Replace("\\\\", "\\");
        }

        private static byte[] Bajty(string s)
        {
            List<byte> bajty = new List<byte>();
            foreach (string b in s.Split(','))
                if (b.Trim() != "")
                    bajty.Add(Convert.ToByte(b.Trim(), 16));
            return bajty.ToArray();
        }
    }
}
