/*
 * Loads one product from SQL Server in the constructor and exposes its values as public fields.
 * The constructor builds a single SELECT over the product table. It joins the product group, two
 * VAT rate lookups and the price table. When asked, it also adds the custom-field columns plus one
 * extra join for each dictionary-type field definition, and it builds that join by cutting apart
 * the definition's stored SELECT text. Cena and CenaB pick a net or gross price by number from the
 * loaded fields. WartoscPolaWlasnego turns a custom field name into its column and returns the
 * value the constructor cached, so it only gives data when the object was built with bRozszerzone
 * true.
 */
using System;
using System.Data;
using System.Linq;

namespace Telvotia
{
    /// <summary>
    /// Every field is filled once, by the constructor. The class has no method that reloads them,
    /// so an instance reflects the product as it was when it was built.
    /// </summary>
    public class QuadanixDaneTowaru
    {
        /// <summary>
        /// Maps 1..10 to the net price fields Cena1..Cena10. Any other number returns 0, including
        /// 0 itself, so CenaKartotekowa cannot be reached here. For example, Cena(3) returns Cena3
        /// and Cena(11) returns 0. A price whose column was NULL also reads 0, because the
        /// constructor leaves that field at its default, so a result of 0 can mean either case.
        /// </summary>
        public decimal Cena(int nNrCeny)
        { 
            switch (nNrCeny)
	        {                
                case 1: return Cena1;
                case 2: return Cena2;
                case 3: return Cena3;
                case 4: return Cena4;
                case 5: return Cena5;
                case 6: return Cena6;
                case 7: return Cena7;
                case 8: return Cena8;
                case 9: return Cena9;
                case 10: return Cena10;
                default: return 0;
		        }
        }

        /// <summary>
        /// Gross counterpart of Cena: 1..10 map to Cena1B..Cena10B, and anything else returns 0. No
        /// gross price 0 is loaded, so there is nothing to match CenaKartotekowa.
        /// </summary>
        public decimal CenaB(int nNrCeny)
        {
            switch (nNrCeny)
            {
                case 1: return Cena1B;
                case 2: return Cena2B;
                case 3: return Cena3B;
                case 4: return Cena4B;
                case 5: return Cena5B;
                case 6: return Cena6B;
                case 7: return Cena7B;
                case 8: return Cena8B;
                case 9: return Cena9B;
                case 10: return Cena10B;
                default: return 0;
            }
        }

        /// <summary>
        /// Set by the constructor and decides whether the custom-field and dictionary values were
        /// loaded. Changing it afterwards does not load or clear anything.
        /// </summary>
        public bool m_bRozszerzone;
        /// <summary>
        /// Resolves a custom field's display name to the pw_Dane column that stores it, then
        /// returns the matching field cached by the constructor. The result is the raw database
        /// value, DBNull.Value included, or null when nothing matches. When the object was built
        /// without bRozszerzone, every field it can return is still null.
        /// </summary>
        public object WartoscPolaWlasnego(string strNazwaPola, System.Data.SqlClient.SqlConnection conn)
        {
            try
            {
                // A null name is treated as an empty string, and single quotes are doubled so the
                // name stays inside the SQL literal. The query returns the column name, such as
                // pwd_Tekst03, that holds the field for the -14 object type.
                object wartoscPola = Telvotia.DBUtils.Sql.GetValueFromQuery("select pwp_Pole from pw_Pole where pwp_TypObiektu = -14 and pwp_Nazwa = '" + (strNazwaPola ?? "").Replace("'", "''") + "' ", conn);
                if (wartoscPola != null)
                {
                    // Matching is exact and case-sensitive on the returned column name. For the
                    // pwd_FkNN columns, the value returned is the dictionary description read
                    // through the SlownikowepwdFkNN alias, not the stored key.
                    switch (wartoscPola.ToString())
                    {
                        case "pwd_Tekst01": return RozszerzoneWlasneTekst1;
                        case "pwd_Tekst02": return RozszerzoneWlasneTekst2;
                        case "pwd_Tekst03": return RozszerzoneWlasneTekst3;
                        case "pwd_Tekst04": return RozszerzoneWlasneTekst4;
                        case "pwd_Tekst05": return RozszerzoneWlasneTekst5;
                        case "pwd_Tekst06": return RozszerzoneWlasneTekst6;
                        case "pwd_Tekst07": return RozszerzoneWlasneTekst7;
                        case "pwd_Tekst08": return RozszerzoneWlasneTekst8;
                        case "pwd_Tekst09": return RozszerzoneWlasneTekst9;
                        case "pwd_Tekst10": return RozszerzoneWlasneTekst10;

                        case "pwd_Liczba01": return RozszerzoneWlasneLiczba1;
                        case "pwd_Liczba02": return RozszerzoneWlasneLiczba2;
                        case "pwd_Liczba03": return RozszerzoneWlasneLiczba3;
                        case "pwd_Liczba04": return RozszerzoneWlasneLiczba4;
                        case "pwd_Liczba05": return RozszerzoneWlasneLiczba5;
                        case "pwd_Liczba06": return RozszerzoneWlasneLiczba6;
                        case "pwd_Liczba07": return RozszerzoneWlasneLiczba7;
                        case "pwd_Liczba08": return RozszerzoneWlasneLiczba8;
                        case "pwd_Liczba09": return RozszerzoneWlasneLiczba9;
                        case "pwd_Liczba10": return RozszerzoneWlasneLiczba10;

                        case "pwd_Kwota01": return RozszerzoneWlasneKwota1;
                        case "pwd_Kwota02": return RozszerzoneWlasneKwota2;
                        case "pwd_Kwota03": return RozszerzoneWlasneKwota3;
                        case "pwd_Kwota04": return RozszerzoneWlasneKwota4;
                        case "pwd_Kwota05": return RozszerzoneWlasneKwota5;
                        case "pwd_Kwota06": return RozszerzoneWlasneKwota6;
                        case "pwd_Kwota07": return RozszerzoneWlasneKwota7;
                        case "pwd_Kwota08": return RozszerzoneWlasneKwota8;
                        case "pwd_Kwota09": return RozszerzoneWlasneKwota9;
                        case "pwd_Kwota10": return RozszerzoneWlasneKwota10;

                        case "pwd_Data01": return RozszerzoneWlasneData1;
                        case "pwd_Data02": return RozszerzoneWlasneData2;
                        case "pwd_Data03": return RozszerzoneWlasneData3;
                        case "pwd_Data04": return RozszerzoneWlasneData4;
                        case "pwd_Data05": return RozszerzoneWlasneData5;
                        case "pwd_Data06": return RozszerzoneWlasneData6;
                        case "pwd_Data07": return RozszerzoneWlasneData7;
                        case "pwd_Data08": return RozszerzoneWlasneData8;
                        case "pwd_Data09": return RozszerzoneWlasneData9;
                        case "pwd_Data10": return RozszerzoneWlasneData10;


                        case "pwd_Fk01": return RozszerzoneWlasneSlownik1;
                        case "pwd_Fk02": return RozszerzoneWlasneSlownik2;
                        case "pwd_Fk03": return RozszerzoneWlasneSlownik3;
                        case "pwd_Fk04": return RozszerzoneWlasneSlownik4;
                        case "pwd_Fk05": return RozszerzoneWlasneSlownik5;
                        case "pwd_Fk06": return RozszerzoneWlasneSlownik6;
                        case "pwd_Fk07": return RozszerzoneWlasneSlownik7;
                        case "pwd_Fk08": return RozszerzoneWlasneSlownik8;
                        case "pwd_Fk09": return RozszerzoneWlasneSlownik9;
                        case "pwd_Fk10": return RozszerzoneWlasneSlownik10;

                    }
                }
                // Reached when no definition row was found or the column is not one of the fifty
                // names handled above.
                return null;
            }
            catch (Exception e)
            {
                // A failed lookup also returns null, so the caller sees the same result for an
                // error as for an unknown field.
                return null;
            }
        }

        /// <summary>
        /// The custom-field groups below hold the raw cell values from the pw_Dane join. They are
        /// DBNull.Value when the product has no pw_Dane row, and null when the object was built
        /// without extended data.
        /// </summary>
        public object RozszerzoneWlasneTekst1;
        public object RozszerzoneWlasneTekst2;
        public object RozszerzoneWlasneTekst3;
        public object RozszerzoneWlasneTekst4;
        public object RozszerzoneWlasneTekst5;
        public object RozszerzoneWlasneTekst6;
        public object RozszerzoneWlasneTekst7;
        public object RozszerzoneWlasneTekst8;
        public object RozszerzoneWlasneTekst9;
        public object RozszerzoneWlasneTekst10;


        public object RozszerzoneWlasneKwota1;
        public object RozszerzoneWlasneKwota2;
        public object RozszerzoneWlasneKwota3;
        public object RozszerzoneWlasneKwota4;
        public object RozszerzoneWlasneKwota5;
        public object RozszerzoneWlasneKwota6;
        public object RozszerzoneWlasneKwota7;
        public object RozszerzoneWlasneKwota8;
        public object RozszerzoneWlasneKwota9;
        public object RozszerzoneWlasneKwota10;

        public object RozszerzoneWlasneLiczba1;
        public object RozszerzoneWlasneLiczba2;
        public object RozszerzoneWlasneLiczba3;
        public object RozszerzoneWlasneLiczba4;
        public object RozszerzoneWlasneLiczba5;
        public object RozszerzoneWlasneLiczba6;
        public object RozszerzoneWlasneLiczba7;
        public object RozszerzoneWlasneLiczba8;
        public object RozszerzoneWlasneLiczba9;
        public object RozszerzoneWlasneLiczba10;

        public object RozszerzoneWlasneData1;
        public object RozszerzoneWlasneData2;
        public object RozszerzoneWlasneData3;
        public object RozszerzoneWlasneData4;
        public object RozszerzoneWlasneData5;
        public object RozszerzoneWlasneData6;
        public object RozszerzoneWlasneData7;
        public object RozszerzoneWlasneData8;
        public object RozszerzoneWlasneData9;
        public object RozszerzoneWlasneData10;

        /// <summary>
        /// Each holds the description column of a dictionary join, not the key. It stays null when
        /// that dictionary's join could not be built.
        /// </summary>
        public object RozszerzoneWlasneSlownik1;
        public object RozszerzoneWlasneSlownik2;
        public object RozszerzoneWlasneSlownik3;
        public object RozszerzoneWlasneSlownik4;
        public object RozszerzoneWlasneSlownik5;
        public object RozszerzoneWlasneSlownik6;
        public object RozszerzoneWlasneSlownik7;
        public object RozszerzoneWlasneSlownik8;
        public object RozszerzoneWlasneSlownik9;
        public object RozszerzoneWlasneSlownik10;

        /// <summary>
        /// Runs one query for the product id and copies the first row into the fields. Any failure
        /// in the main load is logged and rethrown, so no half-built object is returned. Failures
        /// in the optional dictionary parts are swallowed, leaving those fields null.
        /// </summary>
        public QuadanixDaneTowaru(int nIdTowaru, System.Data.SqlClient.SqlConnection conn, bool bRozszerzone = false)
        {
            try
            {
                m_bRozszerzone = bRozszerzone;
                #region Zapytania
                // The #POLA_DODATKOWE# marker is where the extra column list is spliced in at the
                // end. Because tw_Cena is an inner join, a product with no price row returns no
                // rows. IsNull wrappers guarantee a value for the columns later cast straight to
                // decimal.
                string query = @"SELECT tw_Rodzaj,tw_Nazwa,tw_Symbol,tw_DostSymbol As DostSymbol,IsNull(tw_StanMin,0) As StanMin,tw_Opis,tw_Uwagi,tc_CenaNetto0,tc_CenaNetto1,tc_CenaNetto2,tc_CenaNetto3,IsNull(tw_Masa,0) As Masa,
tc_CenaNetto4,tc_CenaNetto5,tc_CenaNetto6,tc_CenaNetto7,tc_CenaNetto8,tc_CenaNetto9,tc_CenaNetto10,tw_JednMiary,tw_PodstKodKresk,IsNull(grt_Nazwa,'') As [Grupa] ,
IsNull(VAT_SP.vat_Symbol,'') As VatSprzedazy,IsNull(VAT_SP.vat_Stawka,0) As VatSprzedazyStawka,
IsNull(VAT_ZAK.vat_Symbol,'') As VatZakupu,IsNull(VAT_ZAK.vat_Stawka,0) As VatZakupuStawka,tw_Pole1,tw_Pole2,tw_Pole3,tw_Pole4,tw_Pole5,tw_Pole6,tw_Pole7,tw_Pole8,tw_JednMiarySprz,tw_PLU,IsNull(tw_KodTowaru,'') As tw_KodTowaru,tw_SWW,
tc_CenaBrutto1,tc_CenaBrutto2,tc_CenaBrutto3,tc_CenaBrutto4,tc_CenaBrutto5,tc_CenaBrutto6,tc_CenaBrutto7,tc_CenaBrutto8,tc_CenaBrutto9,tc_CenaBrutto10 ,IsNull(tw_Szerokosc,0.0) As Szerokosc,IsNull(tw_Glebokosc,0.0) As Glebokosc,IsNull(tw_Wysokosc,0.0) As Wysokosc,tw_Zablokowany,tw_idGrupa ,tw_IdVatSp
#POLA_DODATKOWE#
from tw__Towar left join sl_GrupaTw on tw_IdGrupa = grt_Id 
left join sl_StawkaVAT VAT_SP on VAT_SP.vat_Id = tw_IdVatSp
left join sl_StawkaVAT VAT_ZAK on VAT_ZAK.vat_Id = tw_IdVatZak
inner join tw_Cena on tc_IdTowar = tw_Id ";

                #endregion

                // Collects the extra SELECT columns. It stays empty unless extended data is
                // requested.
                string dodatkowe = "";
                if (bRozszerzone)
                {
                    // The pwd_Fk columns themselves are not selected; only their dictionary
                    // aliases are added in the loop below.
                    dodatkowe = ",pwd_Tekst01,pwd_Tekst02,pwd_Tekst03,pwd_Tekst04,pwd_Tekst05,pwd_Tekst06,pwd_Tekst07,pwd_Tekst08,pwd_Tekst09,pwd_Tekst10";
                    dodatkowe += ",pwd_Kwota01,pwd_Kwota02,pwd_Kwota03,pwd_Kwota04,pwd_Kwota05,pwd_Kwota06,pwd_Kwota07,pwd_Kwota08,pwd_Kwota09,pwd_Kwota10";
                    dodatkowe += ",pwd_Liczba01,pwd_Liczba02,pwd_Liczba03,pwd_Liczba04,pwd_Liczba05,pwd_Liczba06,pwd_Liczba07,pwd_Liczba08,pwd_Liczba09,pwd_Liczba10";
                    dodatkowe += ",pwd_Data01,pwd_Data02,pwd_Data03,pwd_Data04,pwd_Data05,pwd_Data06,pwd_Data07,pwd_Data08,pwd_Data09,pwd_Data10";

                    // This join has to come before the dictionary joins, because their ON clauses
                    // compare against the pwd_FkNN columns it brings in.
                    query += @"
left join pw_Dane on pwd_IdObiektu = tw_Id and pwd_TypObiektu = -14";

                    //Obsługa slowników
                    DataTable dtSlowniki = Telvotia.DBUtils.Sql.TableFromQuery("SELECT pwp_Typ, pwp_Nazwa,pwp_Pole,pwp_Select from pw_Pole where pwp_TypObiektu = -14 and pwp_Typ IN (5,6)", conn);
                    string strKluczGlowny, strOpisSlownika, select, left;

                    // Each dictionary definition adds one derived-table join and one aliased
                    // column. A definition whose SELECT text cannot be parsed is skipped by the
                    // empty catch.
                    foreach (DataRow wiersz in dtSlowniki.Rows)
                    {
                        try
                        {
                            strKluczGlowny = "";
                            strOpisSlownika = "";
                            select = wiersz["pwp_Select"].ToString();
                            // Drops the first six characters, then keeps the text up to the first
                            // " FROM ", found case-insensitively. For "SELECT id, nazwa FROM tab",
                            // left becomes " id, nazwa". If " FROM " is absent, IndexOf gives -1
                            // and Substring throws, which skips this row.
                            left = select.Substring(6);
                            left = left.Substring(0, left.ToUpper().IndexOf(" FROM "));
                            // The key is the text before the first comma, here " id" with its
                            // leading space. The description starts two characters after the
                            // comma, which skips the comma and one space, giving "nazwa".
                            strKluczGlowny = left.Substring(0, left.IndexOf(","));
                            strOpisSlownika = left.Substring(left.IndexOf(",") + 2);
                            // Renames the description column so its name carries the pw_Dane
                            // column it belongs to. With pwp_Pole pwd_Fk01, it becomes
                            // Slownikowepwd_Fk01. Replace rewrites every occurrence of that text
                            // in the select.
                            select = select.Replace(strOpisSlownika, strOpisSlownika + " as Slownikowe" + wiersz["pwp_Pole"].ToString());

                            // The derived table is aliased by the pwp_Pole value and joined on its
                            // key column equal to the same-named pw_Dane column. For example: left
                            // join (…) pwd_Fk01 ON pwd_Fk01. id = pwd_Fk01.
                            string strDoQ = @"
left join (" + select + ") " + wiersz["pwp_Pole"].ToString() + " ON " + wiersz["pwp_Pole"].ToString() + "." + strKluczGlowny + " = " + wiersz["pwp_Pole"].ToString();

                            // The join and the column are appended together, only after parsing
                            // succeeded, so the query never selects an alias that has no join.
                            query += strDoQ;

                            dodatkowe = dodatkowe + ",Slownikowe" + wiersz["pwp_Pole"].ToString();

                        }
                        catch (Exception)
                        {
                        }

                    }

                }
                else
                {
                    dodatkowe = "";
                }
                // The id is an int, so it is inserted as plain digits.
                query += " where tw_Id = " + nIdTowaru.ToString();
                // The marker is replaced last, after all joins are appended. When extended data is
                // off, it is replaced with nothing.
                query = query.Replace("#POLA_DODATKOWE#", dodatkowe);
                // If no row comes back, Rows[0] below throws. The outer catch then logs the error
                // and rethrows.
                DataTable dtDane = Telvotia.DBUtils.Sql.TableFromQuery(query, conn);


                // Set only after the query has succeeded.
                m_nIdTowaru = nIdTowaru;

                // ToString on DBNull.Value gives "", so NULL text columns become empty strings,
                // not null.
                Nazwa = dtDane.Rows[0]["tw_Nazwa"].ToString();
                Symbol = dtDane.Rows[0]["tw_Symbol"].ToString();


                Opis = dtDane.Rows[0]["tw_Opis"].ToString();
                            Uwagi = dtDane.Rows[0]["tw_Uwagi"].ToString();

                // Cast without a NULL guard, so a NULL here ends in the outer catch.
                RodzajId = (int)dtDane.Rows[0]["tw_Rodzaj"];

                PLU = dtDane.Rows[0]["tw_PLU"].ToString();


                // Price 0 is read without a DBNull check. Prices 1..10 below keep their default of
                // 0 when NULL.
                CenaKartotekowa = (decimal)dtDane.Rows[0]["tc_CenaNetto0"];
                if (dtDane.Rows[0]["tc_CenaNetto1"] != DBNull.Value) { Cena1 = (decimal)dtDane.Rows[0]["tc_CenaNetto1"]; }
                if (dtDane.Rows[0]["tc_CenaNetto2"] != DBNull.Value) { Cena2 = (decimal)dtDane.Rows[0]["tc_CenaNetto2"]; }
                if (dtDane.Rows[0]["tc_CenaNetto3"] != DBNull.Value) { Cena3 = (decimal)dtDane.Rows[0]["tc_CenaNetto3"]; }
                if (dtDane.Rows[0]["tc_CenaNetto4"] != DBNull.Value) { Cena4 = (decimal)dtDane.Rows[0]["tc_CenaNetto4"]; }
                if (dtDane.Rows[0]["tc_CenaNetto5"] != DBNull.Value) { Cena5 = (decimal)dtDane.Rows[0]["tc_CenaNetto5"]; }
                if (dtDane.Rows[0]["tc_CenaNetto6"] != DBNull.Value) { Cena6 = (decimal)dtDane.Rows[0]["tc_CenaNetto6"]; }
                if (dtDane.Rows[0]["tc_CenaNetto7"] != DBNull.Value) { Cena7 = (decimal)dtDane.Rows[0]["tc_CenaNetto7"]; }
                if (dtDane.Rows[0]["tc_CenaNetto8"] != DBNull.Value) { Cena8 = (decimal)dtDane.Rows[0]["tc_CenaNetto8"]; }
                if (dtDane.Rows[0]["tc_CenaNetto9"] != DBNull.Value) { Cena9 = (decimal)dtDane.Rows[0]["tc_CenaNetto9"]; }
                if (dtDane.Rows[0]["tc_CenaNetto10"] != DBNull.Value) { Cena10 = (decimal)dtDane.Rows[0]["tc_CenaNetto10"]; }


                // The query already turns a missing group into "", so Grupa is "" for a product
                // with no group.
                if (dtDane.Rows[0]["Grupa"] != DBNull.Value) { Grupa = dtDane.Rows[0]["Grupa"].ToString(); }

                // Gross prices follow the same rule as the net ones: NULL leaves the field at 0.
                if (dtDane.Rows[0]["tc_CenaBrutto1"] != DBNull.Value) { Cena1B = (decimal)dtDane.Rows[0]["tc_CenaBrutto1"]; }
                if (dtDane.Rows[0]["tc_CenaBrutto2"] != DBNull.Value) { Cena2B = (decimal)dtDane.Rows[0]["tc_CenaBrutto2"]; }
                if (dtDane.Rows[0]["tc_CenaBrutto3"] != DBNull.Value) { Cena3B = (decimal)dtDane.Rows[0]["tc_CenaBrutto3"]; }
                if (dtDane.Rows[0]["tc_CenaBrutto4"] != DBNull.Value) { Cena4B = (decimal)dtDane.Rows[0]["tc_CenaBrutto4"]; }
                if (dtDane.Rows[0]["tc_CenaBrutto5"] != DBNull.Value) { Cena5B = (decimal)dtDane.Rows[0]["tc_CenaBrutto5"]; }
                if (dtDane.Rows[0]["tc_CenaBrutto6"] != DBNull.Value) { Cena6B = (decimal)dtDane.Rows[0]["tc_CenaBrutto6"]; }
                if (dtDane.Rows[0]["tc_CenaBrutto7"] != DBNull.Value) { Cena7B = (decimal)dtDane.Rows[0]["tc_CenaBrutto7"]; }
                if (dtDane.Rows[0]["tc_CenaBrutto8"] != DBNull.Value) { Cena8B = (decimal)dtDane.Rows[0]["tc_CenaBrutto8"]; }
                if (dtDane.Rows[0]["tc_CenaBrutto9"] != DBNull.Value) { Cena9B = (decimal)dtDane.Rows[0]["tc_CenaBrutto9"]; }
                if (dtDane.Rows[0]["tc_CenaBrutto10"] != DBNull.Value) { Cena10B = (decimal)dtDane.Rows[0]["tc_CenaBrutto10"]; }

                // VAT symbols are "" and rates are 0 when the product's VAT id has no match,
                // because of the left join plus IsNull.
                VatZakupu = dtDane.Rows[0]["VatZakupu"].ToString();
                VatSprzedazy = dtDane.Rows[0]["VatSprzedazy"].ToString();
                VatSprzedazyStawka = (decimal)dtDane.Rows[0]["VatSprzedazyStawka"];
                VatZakupuStawka = (decimal)dtDane.Rows[0]["VatZakupuStawka"];
                // The eight free-text product fields come back as "" when NULL.
                Pole1 = dtDane.Rows[0]["tw_Pole1"].ToString();
                Pole2 = dtDane.Rows[0]["tw_Pole2"].ToString();
                Pole3 = dtDane.Rows[0]["tw_Pole3"].ToString();
                Pole4 = dtDane.Rows[0]["tw_Pole4"].ToString();
                Pole5 = dtDane.Rows[0]["tw_Pole5"].ToString();
                Pole6 = dtDane.Rows[0]["tw_Pole6"].ToString();
                Pole7 = dtDane.Rows[0]["tw_Pole7"].ToString();
                Pole8 = dtDane.Rows[0]["tw_Pole8"].ToString();
                // tw_KodTowaru is wrapped in IsNull in the query, so KodCN is never
                // DBNull-derived.
                KodCN = dtDane.Rows[0]["tw_KodTowaru"].ToString();
                SprzedazJm = dtDane.Rows[0]["tw_JednMiarySprz"].ToString();
                
                KodKreskowy = dtDane.Rows[0]["tw_PodstKodKresk"].ToString();
                SWW = dtDane.Rows[0]["tw_SWW"].ToString();
                JM = dtDane.Rows[0]["tw_JednMiary"].ToString();

                // These four, and StanMin below, are wrapped in IsNull with 0 in the query, so the
                // decimal casts do not meet DBNull.
                Masa = (decimal)dtDane.Rows[0]["Masa"];
                Szerokosc = (decimal)dtDane.Rows[0]["Szerokosc"];
                Glebokosc = (decimal)dtDane.Rows[0]["Glebokosc"];
                Wysokosc = (decimal)dtDane.Rows[0]["Wysokosc"];

                DostSymbol = dtDane.Rows[0]["DostSymbol"].ToString();

                StanMin = (decimal)dtDane.Rows[0]["StanMin"];

                // Read with a direct cast, so the column must hold a bit value.
                Zablokowany = (bool)dtDane.Rows[0]["tw_Zablokowany"];

                // Kept as raw objects, so callers may receive DBNull.Value when the product has no
                // group or sale VAT id.
                IdGrupy = dtDane.Rows[0]["tw_IdGrupa"];
                VatSprzedazyId = dtDane.Rows[0]["tw_IdVatSp"];

                // The pwd columns exist in the result only in extended mode, so reading them
                // outside this block would throw.
                if (m_bRozszerzone == true)
                {
                    // Values are stored as returned, DBNull.Value included, with no type
                    // conversion.
                    RozszerzoneWlasneTekst1 = dtDane.Rows[0]["pwd_Tekst01"];
                    RozszerzoneWlasneTekst2 = dtDane.Rows[0]["pwd_Tekst02"];
                    RozszerzoneWlasneTekst3 = dtDane.Rows[0]["pwd_Tekst03"];
                    RozszerzoneWlasneTekst4 = dtDane.Rows[0]["pwd_Tekst04"];
                    RozszerzoneWlasneTekst5 = dtDane.Rows[0]["pwd_Tekst05"];
                    RozszerzoneWlasneTekst6 = dtDane.Rows[0]["pwd_Tekst06"];
                    RozszerzoneWlasneTekst7 = dtDane.Rows[0]["pwd_Tekst07"];
                    RozszerzoneWlasneTekst8 = dtDane.Rows[0]["pwd_Tekst08"];
                    RozszerzoneWlasneTekst9 = dtDane.Rows[0]["pwd_Tekst09"];
                    RozszerzoneWlasneTekst10 = dtDane.Rows[0]["pwd_Tekst10"];

                    RozszerzoneWlasneKwota1 = dtDane.Rows[0]["pwd_Kwota01"];
                    RozszerzoneWlasneKwota2 = dtDane.Rows[0]["pwd_Kwota02"];
                    RozszerzoneWlasneKwota3 = dtDane.Rows[0]["pwd_Kwota03"];
                    RozszerzoneWlasneKwota4 = dtDane.Rows[0]["pwd_Kwota04"];
                    RozszerzoneWlasneKwota5 = dtDane.Rows[0]["pwd_Kwota05"];
                    RozszerzoneWlasneKwota6 = dtDane.Rows[0]["pwd_Kwota06"];
                    RozszerzoneWlasneKwota7 = dtDane.Rows[0]["pwd_Kwota07"];
                    RozszerzoneWlasneKwota8 = dtDane.Rows[0]["pwd_Kwota08"];
                    RozszerzoneWlasneKwota9 = dtDane.Rows[0]["pwd_Kwota09"];
                    RozszerzoneWlasneKwota10 = dtDane.Rows[0]["pwd_Kwota10"];


                    RozszerzoneWlasneLiczba1 = dtDane.Rows[0]["pwd_Liczba01"];
                    RozszerzoneWlasneLiczba2 = dtDane.Rows[0]["pwd_Liczba02"];
                    RozszerzoneWlasneLiczba3 = dtDane.Rows[0]["pwd_Liczba03"];
                    RozszerzoneWlasneLiczba4 = dtDane.Rows[0]["pwd_Liczba04"];
                    RozszerzoneWlasneLiczba5 = dtDane.Rows[0]["pwd_Liczba05"];
                    RozszerzoneWlasneLiczba6 = dtDane.Rows[0]["pwd_Liczba06"];
                    RozszerzoneWlasneLiczba7 = dtDane.Rows[0]["pwd_Liczba07"];
                    RozszerzoneWlasneLiczba8 = dtDane.Rows[0]["pwd_Liczba08"];
                    RozszerzoneWlasneLiczba9 = dtDane.Rows[0]["pwd_Liczba09"];
                    RozszerzoneWlasneLiczba10 = dtDane.Rows[0]["pwd_Liczba10"];

                    RozszerzoneWlasneData1 = dtDane.Rows[0]["pwd_Data01"];
                    RozszerzoneWlasneData2 = dtDane.Rows[0]["pwd_Data02"];
                    RozszerzoneWlasneData3 = dtDane.Rows[0]["pwd_Data03"];
                    RozszerzoneWlasneData4 = dtDane.Rows[0]["pwd_Data04"];
                    RozszerzoneWlasneData5 = dtDane.Rows[0]["pwd_Data05"];
                    RozszerzoneWlasneData6 = dtDane.Rows[0]["pwd_Data06"];
                    RozszerzoneWlasneData7 = dtDane.Rows[0]["pwd_Data07"];
                    RozszerzoneWlasneData8 = dtDane.Rows[0]["pwd_Data08"];
                    RozszerzoneWlasneData9 = dtDane.Rows[0]["pwd_Data09"];
                    RozszerzoneWlasneData10 = dtDane.Rows[0]["pwd_Data10"];

                    // Each dictionary column gets its own try because it exists only if its join
                    // was built. Reading a missing column throws, and that is swallowed, so the
                    // field stays null while the other fields still load.
                    try
                    {
                        RozszerzoneWlasneSlownik1 = dtDane.Rows[0]["Slownikowepwd_Fk01"];
                    }
                    catch (Exception) { }
                    try
                    {
                        RozszerzoneWlasneSlownik2 = dtDane.Rows[0]["Slownikowepwd_Fk02"];

                    }
                    catch (Exception) { }
                    try
                    {
                        RozszerzoneWlasneSlownik3 = dtDane.Rows[0]["Slownikowepwd_Fk03"];

                    }
                    catch (Exception) { }
                    try
                    {
                        RozszerzoneWlasneSlownik4 = dtDane.Rows[0]["Slownikowepwd_Fk04"];

                    }
                    catch (Exception) { }
                    try
                    {
                        RozszerzoneWlasneSlownik5 = dtDane.Rows[0]["Slownikowepwd_Fk05"];

                    }
                    catch (Exception) { }
                    try
                    {
                        RozszerzoneWlasneSlownik6 = dtDane.Rows[0]["Slownikowepwd_Fk06"];

                    }
                    catch (Exception) { }
                    try
                    {
                        RozszerzoneWlasneSlownik7 = dtDane.Rows[0]["Slownikowepwd_Fk07"];

                    }
                    catch (Exception) { }
                    try
                    {
                        RozszerzoneWlasneSlownik8 = dtDane.Rows[0]["Slownikowepwd_Fk08"];

                    }
                    catch (Exception) { }
                    try
                    {
                        RozszerzoneWlasneSlownik9 = dtDane.Rows[0]["Slownikowepwd_Fk09"];

                    }
                    catch (Exception) { }
                    try
                    {
                        RozszerzoneWlasneSlownik10 = dtDane.Rows[0]["Slownikowepwd_Fk10"];

                    }
                    catch (Exception) { }


                }

            }
            catch (Exception e)
            {
                // The caller gets the failure, not a partly filled product.
                BriralorLog.getInstance().SimpleWriteToLogAppend("Błąd przy pobieraniu danych towaru : " + nIdTowaru.ToString() + " " + e.Message, "Errors.txt");
                throw;
            }
        }

        /// <summary>
        /// The product id passed to the constructor, kept as given.
        /// </summary>
        public int m_nIdTowaru;

        public string Nazwa;

        public string Symbol;
        public string DostSymbol;
        public string Opis;
        public string Uwagi;

        public string Grupa;

        /// <summary>
        /// The tc_CenaNetto0 price, kept apart from Cena1..Cena10 and not returned by Cena().
        /// </summary>
        public decimal CenaKartotekowa;

        public decimal StanMin;

        public string KodKreskowy;

        /// <summary>
        /// Net prices 1..10, read by Cena(n). Each is 0 when its column was NULL.
        /// </summary>
        public decimal Cena1;
        public decimal Cena2;
        public decimal Cena3;
        public decimal Cena4;
        public decimal Cena5;
        public decimal Cena6;
        public decimal Cena7;
        public decimal Cena8;
        public decimal Cena9;
        public decimal Cena10;

        /// <summary>
        /// Gross prices 1..10, read by CenaB(n), with the same NULL-to-0 rule.
        /// </summary>
        public decimal Cena1B;
        public decimal Cena2B;
        public decimal Cena3B;
        public decimal Cena4B;
        public decimal Cena5B;
        public decimal Cena6B;
        public decimal Cena7B;
        public decimal Cena8B;
        public decimal Cena9B;
        public decimal Cena10B;

        public string VatZakupu;
        public string VatSprzedazy;
        public string PLU;

        /// <summary>
        /// Rates come from the joined VAT table and are 0 when no rate matched.
        /// </summary>
        public decimal VatSprzedazyStawka;
        public decimal VatZakupuStawka;

        /// <summary>
        /// Weight and dimensions are 0 when NULL, because the query wraps them in IsNull.
        /// </summary>
        public decimal Masa;
        public string SWW;
        public string KodCN;

        public int RodzajId;
        public string Pole1;
        public string Pole2;
        public string Pole3;
        public string Pole4;
        public string Pole5;
        public string Pole6;
        public string Pole7;
        public string Pole8;

        public string SprzedazJm;
        public decimal Szerokosc;
        public decimal Glebokosc;
        public decimal Wysokosc;


        public bool Zablokowany;

        /// <summary>
        /// Raw ids that may hold DBNull.Value; callers must check before casting.
        /// </summary>
        public object IdGrupy;
        public object VatSprzedazyId;
        
        public string JM;

    }
}
