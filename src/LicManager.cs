/*
 * Builds and checks license codes and date codes written in a 33-symbol alphabet. NumberFromChar
 * and CharFromNumber map symbols to 0–32 and back, and CharFromNumber wraps its arithmetic modulo
 * 33. Lic adds a code to a NIP symbol by symbol, and Sprawdz subtracts the NIP back out.
 * SprawdzKodLicencji compares the result of Sprawdz with the application's product check string.
 * ValidDateTimeCode packs the digits of a yyMMdd date into six reordered symbols, three random
 * symbols and a check symbol. SprawdzDateZKodu verifies that check symbol and rebuilds the date.
 */
using System;
using System.Windows.Forms;
using System.Security.Cryptography;

namespace Telvotia

{
    public class LicManager
    {
        /// <summary>
        /// Maps 33 symbols (the letters without Q, X and Y, plus the digits) to 0–32. Any other
        /// character, lowercase included, also gives 0, the same value as 'M'.
        /// </summary>
        private int NumberFromChar(char chZnak)
        {
            int nValue = 0;
            switch (chZnak)
            {
                case 'A': nValue = 1; break;
                case 'B': nValue = 2; break;
                case 'C': nValue = 3; break;
                case 'D': nValue = 4; break;
                case 'E': nValue = 5; break;
                case 'F': nValue = 6; break;
                case 'G': nValue = 7; break;
                case 'H': nValue = 8; break;
                case 'I': nValue = 9; break;
                case 'J': nValue = 10; break;
                case 'K': nValue = 11; break;
                case 'L': nValue = 12; break;
                case 'M': nValue = 0; break;
                case 'N': nValue = 13; break;
                case 'O': nValue = 14; break;
                case 'P': nValue = 15; break;
                case 'R': nValue = 16; break;
                case 'S': nValue = 17; break;
                case 'T': nValue = 18; break;
                case 'U': nValue = 19; break;
                case 'V': nValue = 20; break;
                case 'W': nValue = 21; break;
                case 'Z': nValue = 22; break;
                case '1': nValue = 23; break;
                case '2': nValue = 24; break;
                case '3': nValue = 25; break;
                case '4': nValue = 26; break;
                case '5': nValue = 27; break;
                case '6': nValue = 28; break;
                case '7': nValue = 29; break;
                case '8': nValue = 30; break;
                case '9': nValue = 31; break;
                case '0': nValue = 32; break;
                default: nValue = 0; break;
            }
            return nValue;
        }

        private char CharFromNumber(int nNr)
        {
            char chLitera = '0';
            // Adding 33 once brings differences down to -32 back into range, so -2 becomes 31
            // ('9'). After % 33 a sum such as 63 becomes 30 ('8'). Values below -33 stay negative
            // after % and fall to the default '0'.
            if (nNr < 0)
            {
                nNr = nNr + 33;
            }
            nNr = nNr % 33;
            switch (nNr)
            {
                case 1: chLitera = 'A'; break;
                case 2: chLitera = 'B'; break;
                case 3: chLitera = 'C'; break;
                case 4: chLitera = 'D'; break;
                case 5: chLitera = 'E'; break;
                case 6: chLitera = 'F'; break;
                case 7: chLitera = 'G'; break;
                case 8: chLitera = 'H'; break;
                case 9: chLitera = 'I'; break;
                case 10: chLitera = 'J'; break;
                case 11: chLitera = 'K'; break;
                case 12: chLitera = 'L'; break;
                case 0: chLitera = 'M'; break;
                case 13: chLitera = 'N'; break;
                case 14: chLitera = 'O'; break;
                case 15: chLitera = 'P'; break;
                case 16: chLitera = 'R'; break;
                case 17: chLitera = 'S'; break;
                case 18: chLitera = 'T'; break;
                case 19: chLitera = 'U'; break;
                case 20: chLitera = 'V'; break;
                case 21: chLitera = 'W'; break;
                case 22: chLitera = 'Z'; break;
                case 23: chLitera = '1'; break;
                case 24: chLitera = '2'; break;
                case 25: chLitera = '3'; break;
                case 26: chLitera = '4'; break;
                case 27: chLitera = '5'; break;
                case 28: chLitera = '6'; break;
                case 29: chLitera = '7'; break;
                case 30: chLitera = '8'; break;
                case 31: chLitera = '9'; break;
                case 32: chLitera = '0'; break;
                default: chLitera = '0'; break;
            }
            return chLitera;
        }

        private String Lic(String strNIP, String strCode)
        {
            String strEncoded = "";
            for (int i = 0; i < strNIP.Length; i++)
            {
                // strCode must be at least as long as strNIP, or the indexing throws. Each output
                // symbol is the sum of the two values modulo 33: 'A' (1) plus 'B' (2) gives 'C'
                // (3).
                strEncoded = strEncoded + CharFromNumber(NumberFromChar(strNIP[i]) + NumberFromChar(strCode[i]));
            }
            return strEncoded;
        }

        private String Sprawdz(String strNIP, String strKodLic)
        {
            String strDecoded = "";
            for (int i = 0; i < strKodLic.Length; i++)
            {
                // Subtracting the NIP value undoes Lic. With NIP '0' (32) and code '9' (31), Lic
                // gives '8' (30), and here 30 - 32 = -2 wraps to 31, which is '9' again.
                strDecoded = strDecoded + CharFromNumber(NumberFromChar(strKodLic[i]) - NumberFromChar(strNIP[i]));
            }
            return strDecoded;
        }

        public bool SprawdzKodLicencji(string strNIP, string strKodLic)
        {
            try
            {
                String strSprawdz = Sprawdz(strNIP, strKodLic);
                // A license matches only when the decoded string equals the product check string
                // exactly, length included. A NIP shorter than the code throws and ends as a
                // logged false.
                if (strSprawdz == BriralorApplication.getInstance().GetProductCheck())
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception es)
            {
                BriralorLog.getInstance().SimpleWriteToLogAppend("Błąd przy sprawdzaniu licencji: " + es.Message, "Errors.txt", 0, true);
                return false;
            }

        }

        public bool SprawdzDateZKodu(string strCode, ref DateTime dtData)
        {
            try
            {
                int sum = 0;
                int i = 0;
                // The last symbol is the check symbol, so it is left out of the sum it is checked
                // against.
                for (i = 0; i < strCode.Length - 1; i++)
                {
                    sum += NumberFromChar(strCode[i]);
                }

                string strSum = sum.ToString();
                int lastDigitOfSum = int.Parse(strSum.Substring(strSum.Length - 1));
                // The check value is the last decimal digit of the sum plus 7, so only 7–16 occur
                // (G–L, N–P or R). A sum of 57, for example, gives 14, which is 'O'.
                int nControlCheck = lastDigitOfSum + 7;
                string strControl = CharFromNumber(nControlCheck).ToString();
                if (strControl == strCode.Substring(strCode.Length - 1))
                {
                    // Each date digit was written as CharFromNumber(digit), so 'M' reads back as 0
                    // and 'A'–'I' read back as 1–9. Day comes from positions 0 and 1, month from 5
                    // and 3, and year from 4 and 2. A symbol worth 10 or more adds two digits, and
                    // an impossible date makes DateTime throw, which returns false.
                    string strDay = NumberFromChar(strCode[0]).ToString() + NumberFromChar(strCode[1]).ToString();
                    string strMonth = NumberFromChar(strCode[5]).ToString() + NumberFromChar(strCode[3]).ToString();
                    string strYear = "20" + NumberFromChar(strCode[4]).ToString() + NumberFromChar(strCode[2]).ToString();
                    dtData = new DateTime(int.Parse(strYear), int.Parse(strMonth), int.Parse(strDay));
                    return true;
                }
                else
                {
                    return false;
                }

            }
            catch (Exception es)
            {
                // Codes shorter than six symbols, empty ones included, also end here. dtData is
                // assigned only on success, so every false result leaves it unchanged.
                return false;
            }
        }

        public string ValidDateTimeCode(DateTime dtData)
        {
            try
            {
                // yyMMdd keeps two year digits, and decoding prefixes "20", so only years
                // beginning with 20 round-trip.
                string strData = dtData.ToString("yyMMdd");
                var rnd = new Random();
                // Symbol order is day tens, day units, year units, month units, year tens, month
                // tens, matching the reads in SprawdzDateZKodu. Next excludes its upper bound, so
                // the three random symbols take values 1–30 and make codes for the same date
                // differ.
                string strKod = CharFromNumber(int.Parse(strData.Substring(4, 1))).ToString()
                                    + CharFromNumber(int.Parse(strData.Substring(5, 1)))
                                    + CharFromNumber(int.Parse(strData.Substring(1, 1)))
                                    + CharFromNumber(int.Parse(strData.Substring(3, 1)))
                                    + CharFromNumber(int.Parse(strData.Substring(0, 1)))
                                    + CharFromNumber(int.Parse(strData.Substring(2, 1)))
                                    + CharFromNumber(rnd.Next(1, 31))
                                    + CharFromNumber(rnd.Next(1, 31))
                                    + CharFromNumber(rnd.Next(1, 31));
                int sum = 0;
                int i = 0;
                for (i = 0; i < strKod.Length; i++)
                {
                    sum += NumberFromChar(strKod[i]);
                }
                string strSum = sum.ToString();
                int lastDigitOfSum = int.Parse(strSum.Substring(strSum.Length - 1));
                int nControlCheck = lastDigitOfSum + 7;
                string strControl = CharFromNumber(nControlCheck).ToString();
                // The check symbol covers all nine preceding symbols and goes last, where
                // SprawdzDateZKodu expects it.
                strKod = strKod + strControl;
                return strKod;
            }
            catch (Exception es)
            {
                return "";
            }
        }

    }

}
