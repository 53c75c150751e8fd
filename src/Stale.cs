/*
 * Integer codes for document types and address kinds, kept as constants so code compares against
 * names instead of bare numbers.
 */
namespace Telvotia
{
    public class Stale
    {
        /// <summary>
        /// Every document type code here is distinct, but the list is not in numeric order: 17–20
        /// come last, and 100, 110 and 111 sit among the lower values. Check all values before
        /// adding a new one.
        /// </summary>
        public const int TYP_FZ = 1;
        public const int TYP_FS = 2;
        public const int TYP_RZ = 3;
        public const int TYP_RS = 4;
        public const int TYP_KFZ = 5;
        public const int TYP_KFS = 6;
        public const int TYP_MM = 9;
        public const int TYP_PZ = 10;
        public const int TYP_PZ_VAT = 100;
        public const int TYP_WZ = 11; 
        public const int TYP_WZ_VAT = 110; 
        public const int TYP_PW = 12; 
        public const int TYP_RW = 13;
        public const int TYP_ZW = 14; 
        public const int TYP_ZD = 15; 
        public const int TYP_ZK = 16;
        public const int TYP_PA = 21;    
        public const int TYP_IW = 29; 
        public const int TYP_ZPZ = 35; 
        public const int TYP_ZWZ = 36; 
        public const int TYP_FM = 62; 
        public const int TYP_FZ_RR = 111;
        public const int TYP_KP = 17;   
        public const int TYP_KW = 18;   
        public const int TYP_BP = 19;   
        public const int TYP_BW = 20;   
        
        #region Adresy
        /// <summary>
        /// Address kind codes are distinct and skip 6 to 8.
        /// </summary>
        public const int ADRES_KONTRAHENT_GL = 1;
        public const int ADRES_KONTRAHENT_KORESP = 2;
        public const int ADRES_PRACOWNIK_STALY = 3;
        public const int ADRES_PRACOWNIK_KORESP = 4;
        public const int ADRES_INSTYTUCJA = 5;
        public const int ADRES_PRACOWNIK_ZAMELD = 9;
        public const int ADRES_PRACOWNIK_RODZINA = 10;
        public const int ADRES_KONTRAHENT_DOST = 11;

        #endregion
    }
}
