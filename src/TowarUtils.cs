/*
 * Rewrites stored sales prices of products in the tw_Cena table through a chain of SQL UPDATE
 * statements, sent one after another with Sql.ExecuteCommand on the caller's connection. Each
 * public method first writes the given value into one net or gross price column. Then, depending
 * on the method and level, it derives the counterpart from the product's VAT rate and recomputes
 * profit, margin and often markup against the level 0 net. When level 0 changes, levels 1 to 10
 * are recomputed in separate statements whose order matters, because within one SQL Server UPDATE
 * every expression reads the row as it was before that statement. The list-based methods pass
 * their id text through ListaIdow before it is placed in an IN clause.
 */
using System;
using System.Data.SqlClient;
using System.Globalization;
using Telvotia.DBUtils;


namespace Telvotia
{
    /// <summary>
    /// Holds only static methods and no state; all they share is each product's tw_Cena row and the
    /// connection they are given.
    /// </summary>
    public class TowarUtils
    {
        /// <summary>
        /// Sets one price of a single product and brings the derived columns of that level in line,
        /// in three statements, four when nNrCeny is 0. nNrCeny is appended to column names such as
        /// tc_CenaNetto and tc_Zysk, so it has to name an existing level. On level 0 the other ten
        /// levels are re-measured against the new base. The level's markup is recomputed from the
        /// resulting net prices rather than kept.
        /// </summary>
        public static void ZmienCene(int nIdTowaru, decimal cyNowaCena, int nNrCeny, bool bZmienionoNetto, SqlConnection sqlConn)
        {
            // The value goes straight into the column picked by bZmienionoNetto; every later
            // statement derives from what this one stored.
            String strZapytanie="UPDATE tw_Cena SET ";

            // decimal.ToString follows the current culture, so a comma decimal separator is
            // swapped for a dot to form a SQL literal; for example 12,50 becomes 12.50.
            if (bZmienionoNetto==true)
                strZapytanie = strZapytanie + "tc_CenaNetto" +nNrCeny.ToString() +" = " +cyNowaCena.ToString().Replace(",",".")+ " WHERE tc_IdTowar = " + nIdTowaru.ToString();
            else
                strZapytanie = strZapytanie + "tc_CenaBrutto" + nNrCeny.ToString() + " = " + cyNowaCena.ToString().Replace(",", ".") + " WHERE tc_IdTowar = " + nIdTowaru.ToString();
            Sql.ExecuteCommand(strZapytanie, sqlConn);

            // Two follow-up statements: the first fills the counterpart of the written price, the
            // second the profit, margin and markup of the same level.
            String strZapPodstawowe = "UPDATE tw_Cena SET ";
            String strZapPozostale = "UPDATE tw_Cena SET ";

            if (bZmienionoNetto == true)
            {
                // Gross is net plus VAT, with the rate taken from sl_StawkaVat through the
                // product's tw_IdVatSp and the result rounded to two places; net 100.00 at a rate
                // of 23 gives ROUND(100 + 23, 2) = 123.00.
                strZapPodstawowe = strZapPodstawowe + "tc_CenaBrutto" + nNrCeny.ToString() +
                    " =  ROUND(tc_CenaNetto" + nNrCeny.ToString() + " +  " +
                    "(SELECT (tc_CenaNetto" + nNrCeny.ToString() + "  *vat_Stawka)/100        " +
                    "FROM tw__towar JOIN sl_StawkaVat ON tw_IdVatSp = vat_Id  " +
                    "WHERE tw_Id = tc_IdTowar),2) ";

            }
            else
            {
                // The reverse direction divides the rate back out: gross 123.00 at a rate of 23
                // gives ROUND(100*123/123, 2) = 100.00.
                strZapPodstawowe = strZapPodstawowe + "tc_CenaNetto" + nNrCeny.ToString() + " =  " +
                                  "Round(100* tc_CenaBrutto" + nNrCeny.ToString() + " /  (100 + (SELECT vat_Stawka       " +
                                  "FROM tw__towar JOIN sl_StawkaVat ON tw_IdVatSp = vat_Id  " +
                                  "WHERE tw_Id = tc_IdTowar)),2) \n";
            }
            strZapPodstawowe = strZapPodstawowe + " WHERE tc_IdTowar IN (" + nIdTowaru.ToString() + ") ";
            // When gross was given, this is what puts the new net into tc_CenaNetto of the level,
            // which the level 0 block and the final statement below both measure against, so it
            // has to run before them.
            Sql.ExecuteCommand(strZapPodstawowe, sqlConn);
            // A new base price moves every other level: levels 1 to 10 get profit, margin and
            // markup against the new tc_CenaNetto0 plus a fresh gross, while their net prices stay
            // as stored.
            if (nNrCeny == 0)
            {
                String strZapCenaNetto = "UPDATE tw_Cena SET ";
                String strZapCene = "UPDATE tw_Cena SET ";
                // Each pass appends the assignments for one level, each ending in a comma; the
                // tc_Id = tc_Id assignment added after the loop changes nothing and only gives the
                // last comma something to precede.
                for (int nCena = 1; nCena <= 10; nCena++)
                {
                    // Net of a level is the base net raised by its markup percent: base 80.00 with
                    // tc_Narzut1 of 25 gives ROUND(80 + 80*25/100, 2) = 100.00.
                    strZapCenaNetto = strZapCenaNetto + "tc_CenaNetto" + nCena.ToString() + " = ROUND(tc_CenaNetto0 + tc_CenaNetto0*tc_Narzut" + nCena.ToString() + " / 100,2),  ";
                    // Profit is the difference to the base net. Margin divides it by the level's
                    // own net, and markup divides it by the base net, with NULLIF/ISNULL turning a
                    // zero divisor into 1. Base 80.00 and level 100.00 give profit 20.00, margin
                    // 20.00 and markup 25.00. With base 0 and level 50.00, markup comes out as
                    // 5000.00. All expressions read the values from before this UPDATE, so net
                    // prices must be written by an earlier statement.
                    strZapCene = strZapCene + "tc_Zysk" + nCena.ToString() + " " +
                        "\t\t= ROUND(tc_CenaNetto" + nCena.ToString() + "-tc_CenaNetto0,2),  " +
                        "\ntc_Marza" + nCena.ToString() + "" +
                        "\t\t= ROUND((100*(tc_CenaNetto" + nCena.ToString() + "-tc_CenaNetto0))/ISNULL(NULLIF(tc_CenaNetto" + nCena.ToString() + ",0),1),2), " +
                        "\ntc_Narzut" + nCena.ToString() + "" +
                        "\t\t= ROUND((100*(tc_CenaNetto" + nCena.ToString() + "-tc_CenaNetto0))/ISNULL(NULLIF(tc_CenaNetto0,0),1),2), " +
                        "\ntc_CenaBrutto" + nCena.ToString() + "\t= ROUND(tc_CenaNetto" + nCena.ToString() + " +  " +
                            "\n    (SELECT (tc_CenaNetto" + nCena.ToString() + "*vat_Stawka)/100  " +
                        "\n        FROM tw__towar JOIN sl_StawkaVat ON tw_IdVatSp = vat_Id  " +
                        "\n        WHERE tw_Id = tc_IdTowar),2) , ";

                }
                strZapCenaNetto = strZapCenaNetto + " tc_Id = tc_Id WHERE tc_IdTowar = " + nIdTowaru.ToString();
                strZapCene = strZapCene + "tc_Id = tc_Id  WHERE tc_IdTowar = " + nIdTowaru.ToString();
                // Runs after the level 0 net and gross prices are both written, so that
                // tc_CenaNetto0 already holds the new value when the other levels are measured
                // against it.
                Sql.ExecuteCommand(strZapCene, sqlConn);
            }
            // Final statement for the written level itself; on level 0 it measures the base
            // against itself, so profit, margin and markup all come out 0.
            strZapPozostale = strZapPozostale + "tc_Zysk" + nNrCeny.ToString() + " " +
                            "\t\t= ROUND(tc_CenaNetto" + nNrCeny.ToString() + "-tc_CenaNetto0,2),  " +
                            "\ntc_Marza" + nNrCeny.ToString() + "" +
                            "\t\t= ROUND((100*(tc_CenaNetto" + nNrCeny.ToString() + "-tc_CenaNetto0))/ISNULL(NULLIF(tc_CenaNetto" + nNrCeny.ToString() + ",0),1),2), " +
                            "\ntc_Narzut" + nNrCeny.ToString() + "" +
                            "\t\t= ROUND((100*(tc_CenaNetto" + nNrCeny.ToString() + "-tc_CenaNetto0))/ISNULL(NULLIF(tc_CenaNetto0,0),1),2), \n";
            // When net was given, gross is set again by the same formula as above; otherwise the
            // no-op tc_IdTowar = tc_IdTowar only closes the SET list after the trailing comma.
            if (bZmienionoNetto == true)
            {
                strZapPozostale = strZapPozostale + "tc_CenaBrutto" + nNrCeny.ToString() + "\t= ROUND(tc_CenaNetto" + nNrCeny.ToString() + " +  " +
                            "\n    (SELECT (tc_CenaNetto" + nNrCeny.ToString() + "*vat_Stawka)/100  " +
                            "\n        FROM tw__towar JOIN sl_StawkaVat ON tw_IdVatSp = vat_Id  " +
                            "\n        WHERE tw_Id = tc_IdTowar),2) ";

            }
            else
                strZapPozostale = strZapPozostale + "tc_IdTowar = tc_IdTowar ";
            strZapPozostale = strZapPozostale + " WHERE tc_IdTowar IN (" + nIdTowaru.ToString() + ") ";

            Sql.ExecuteCommand(strZapPozostale, sqlConn);

        }

        /// <summary>
        /// Works like ZmienCene, but no statement here assigns a tc_Narzut column, so the stored
        /// markups are kept. With bPrzeliczenie set and level 0 written, those markups drive the
        /// levels instead: each net is recomputed from the base before profit, margin and gross
        /// follow. For level 0 only the first statement and the level block run, so the counterpart
        /// of the written level 0 price keeps its stored value.
        /// </summary>
        public static void ZmienCeneBezZmianyNarzutu(int nIdTowaru, decimal cyNowaCena, int nNrCeny, bool bZmienionoNetto, SqlConnection sqlConn, bool bPrzeliczenie)
        {
            String strZapytanie = "UPDATE tw_Cena SET ";

            if (bZmienionoNetto == true)
                strZapytanie = strZapytanie + "tc_CenaNetto" + nNrCeny.ToString() + " = " + cyNowaCena.ToString().Replace(",", ".") + " WHERE tc_IdTowar = " + nIdTowaru.ToString();
            else
                strZapytanie = strZapytanie + "tc_CenaBrutto" + nNrCeny.ToString() + " = " + cyNowaCena.ToString().Replace(",", ".") + " WHERE tc_IdTowar = " + nIdTowaru.ToString();
            Sql.ExecuteCommand(strZapytanie, sqlConn);
            // The level block runs before any counterpart is derived; since that step is skipped
            // for level 0, levels 1 to 10 are measured against tc_CenaNetto0 exactly as stored at
            // this point.
            if (nNrCeny == 0)
            {
                String strZapCenaNetto = "UPDATE tw_Cena SET ";
                String strZapCene = "UPDATE tw_Cena SET ";
                for (int nCena = 1; nCena <= 10; nCena++)
                {
                    strZapCenaNetto = strZapCenaNetto + "tc_CenaNetto" + nCena.ToString() + " = ROUND(tc_CenaNetto0 + tc_CenaNetto0*tc_Narzut" + nCena.ToString() + " / 100,2),  ";
                    // Same assignments as in ZmienCene, minus the markup.
                    strZapCene = strZapCene + "tc_Zysk" + nCena.ToString() + " " +
                        "\t\t= ROUND(tc_CenaNetto" + nCena.ToString() + "-tc_CenaNetto0,2),  " +
                        "\ntc_Marza" + nCena.ToString() + "" +
                        "\t\t= ROUND((100*(tc_CenaNetto" + nCena.ToString() + "-tc_CenaNetto0))/ISNULL(NULLIF(tc_CenaNetto" + nCena.ToString() + ",0),1),2), " +

                        "\ntc_CenaBrutto" + nCena.ToString() + "\t= ROUND(tc_CenaNetto" + nCena.ToString() + " +  " +
                            "\n    (SELECT (tc_CenaNetto" + nCena.ToString() + "*vat_Stawka)/100  " +
                        "\n        FROM tw__towar JOIN sl_StawkaVat ON tw_IdVatSp = vat_Id  " +
                        "\n        WHERE tw_Id = tc_IdTowar),2) , ";

                }
                strZapCenaNetto = strZapCenaNetto + " tc_Id = tc_Id WHERE tc_IdTowar = " + nIdTowaru.ToString();
                strZapCene = strZapCene + "tc_Id = tc_Id  WHERE tc_IdTowar = " + nIdTowaru.ToString();
                // Nets must be in place before strZapCene reads them, because within one UPDATE
                // the margin and gross would still see the old nets. Without bPrzeliczenie the
                // nets stay, and only profit, margin and gross follow the base.
                if (bPrzeliczenie)
                    Sql.ExecuteCommand(strZapCenaNetto, sqlConn);

                Sql.ExecuteCommand(strZapCene, sqlConn);
            }

            String strZapPodstawowe = "UPDATE tw_Cena SET ";
            String strZapPozostale = "UPDATE tw_Cena SET ";

            if (bZmienionoNetto == true)
            {
                strZapPodstawowe = strZapPodstawowe + "tc_CenaBrutto" + nNrCeny.ToString() +
                    " =  ROUND(tc_CenaNetto" + nNrCeny.ToString() + " +  " +
                    "(SELECT (tc_CenaNetto" + nNrCeny.ToString() + "  *vat_Stawka)/100        " +
                    "FROM tw__towar JOIN sl_StawkaVat ON tw_IdVatSp = vat_Id  " +
                    "WHERE tw_Id = tc_IdTowar),2) ";

            }
            else
            {
                strZapPodstawowe = strZapPodstawowe + "tc_CenaNetto" + nNrCeny.ToString() + " =  " +
                                  "Round(100* tc_CenaBrutto" + nNrCeny.ToString() + " /  (100 + (SELECT vat_Stawka       " +
                                  "FROM tw__towar JOIN sl_StawkaVat ON tw_IdVatSp = vat_Id  " +
                                  "WHERE tw_Id = tc_IdTowar)),2) \n";
            }
            strZapPodstawowe = strZapPodstawowe + " WHERE tc_IdTowar IN (" + nIdTowaru.ToString() + ") ";
            // Level 0 was fully handled above, so the counterpart and the per-level statement only
            // run for levels 1 and up.
            if (nNrCeny > 0)
                Sql.ExecuteCommand(strZapPodstawowe, sqlConn);

            // Profit and margin of the written level only; gross is refreshed below when net was
            // given.
            strZapPozostale = strZapPozostale + "tc_Zysk" + nNrCeny.ToString() + " " +
                            "\t\t= ROUND(tc_CenaNetto" + nNrCeny.ToString() + "-tc_CenaNetto0,2),  " +
                            "\ntc_Marza" + nNrCeny.ToString() + "" +
                            "\t\t= ROUND((100*(tc_CenaNetto" + nNrCeny.ToString() + "-tc_CenaNetto0))/ISNULL(NULLIF(tc_CenaNetto" + nNrCeny.ToString() + ",0),1),2), \n";
            
            if (bZmienionoNetto == true)
            {
                strZapPozostale = strZapPozostale + "tc_CenaBrutto" + nNrCeny.ToString() + "\t= ROUND(tc_CenaNetto" + nNrCeny.ToString() + " +  " +
                            "\n    (SELECT (tc_CenaNetto" + nNrCeny.ToString() + "*vat_Stawka)/100  " +
                            "\n        FROM tw__towar JOIN sl_StawkaVat ON tw_IdVatSp = vat_Id  " +
                            "\n        WHERE tw_Id = tc_IdTowar),2) ";

            }
            else
                strZapPozostale = strZapPozostale + "tc_IdTowar = tc_IdTowar ";
            strZapPozostale = strZapPozostale + " WHERE tc_IdTowar IN (" + nIdTowaru.ToString() + ") ";
            if (nNrCeny>0)
                Sql.ExecuteCommand(strZapPozostale, sqlConn);

        }
        /// <summary>
        /// Combines the two variants above: the statement order and level 0 skip of
        /// ZmienCeneBezZmianyNarzutu, with the markup recomputation of ZmienCene. With
        /// bPrzeliczenie, the nets of levels 1 to 10 are first derived from the stored markups, and
        /// the markups are then computed back from the rounded nets, so they can shift. For
        /// example, base 7.00 with markup 10.05 gives net 7.70, from which the markup is stored as
        /// 10.00.
        /// </summary>
        public static void ZmienCeneEx(int nIdTowaru, decimal cyNowaCena, int nNrCeny, bool bZmienionoNetto, SqlConnection sqlConn, bool bPrzeliczenie)
        {
            String strZapytanie = "UPDATE tw_Cena SET ";

            if (bZmienionoNetto == true)
                strZapytanie = strZapytanie + "tc_CenaNetto" + nNrCeny.ToString() + " = " + cyNowaCena.ToString().Replace(",", ".") + " WHERE tc_IdTowar = " + nIdTowaru.ToString();
            else
                strZapytanie = strZapytanie + "tc_CenaBrutto" + nNrCeny.ToString() + " = " + cyNowaCena.ToString().Replace(",", ".") + " WHERE tc_IdTowar = " + nIdTowaru.ToString();
            Sql.ExecuteCommand(strZapytanie, sqlConn);
            if (nNrCeny == 0)
            {
                String strZapCenaNetto = "UPDATE tw_Cena SET ";
                String strZapCene = "UPDATE tw_Cena SET ";
                for (int nCena = 1; nCena <= 10; nCena++)
                {
                    strZapCenaNetto = strZapCenaNetto + "tc_CenaNetto" + nCena.ToString() + " = ROUND(tc_CenaNetto0 + tc_CenaNetto0*tc_Narzut" + nCena.ToString() + " / 100,2),  ";
                    strZapCene = strZapCene + "tc_Zysk" + nCena.ToString() + " " +
                        "\t\t= ROUND(tc_CenaNetto" + nCena.ToString() + "-tc_CenaNetto0,2),  " +
                        "\ntc_Marza" + nCena.ToString() + "" +
                        "\t\t= ROUND((100*(tc_CenaNetto" + nCena.ToString() + "-tc_CenaNetto0))/ISNULL(NULLIF(tc_CenaNetto" + nCena.ToString() + ",0),1),2), " +
                        "\ntc_Narzut" + nCena.ToString() + "" +
                        "\t\t= ROUND((100*(tc_CenaNetto" + nCena.ToString() + "-tc_CenaNetto0))/ISNULL(NULLIF(tc_CenaNetto0,0),1),2), " +
                        "\ntc_CenaBrutto" + nCena.ToString() + "\t= ROUND(tc_CenaNetto" + nCena.ToString() + " +  " +
                            "\n    (SELECT (tc_CenaNetto" + nCena.ToString() + "*vat_Stawka)/100  " +
                        "\n        FROM tw__towar JOIN sl_StawkaVat ON tw_IdVatSp = vat_Id  " +
                        "\n        WHERE tw_Id = tc_IdTowar),2) , ";

                }
                strZapCenaNetto = strZapCenaNetto + " tc_Id = tc_Id WHERE tc_IdTowar = " + nIdTowaru.ToString();
                strZapCene = strZapCene + "tc_Id = tc_Id  WHERE tc_IdTowar = " + nIdTowaru.ToString();
                // Nets first, then the statement that measures them; in the reverse order margins
                // and markups would be computed from the old nets.
                if (bPrzeliczenie)
                    Sql.ExecuteCommand(strZapCenaNetto, sqlConn);

                Sql.ExecuteCommand(strZapCene, sqlConn);
            }

            String strZapPodstawowe = "UPDATE tw_Cena SET ";
            String strZapPozostale = "UPDATE tw_Cena SET ";

            if (bZmienionoNetto == true)
            {
                strZapPodstawowe = strZapPodstawowe + "tc_CenaBrutto" + nNrCeny.ToString() +
                    " =  ROUND(tc_CenaNetto" + nNrCeny.ToString() + " +  " +
                    "(SELECT (tc_CenaNetto" + nNrCeny.ToString() + "  *vat_Stawka)/100        " +
                    "FROM tw__towar JOIN sl_StawkaVat ON tw_IdVatSp = vat_Id  " +
                    "WHERE tw_Id = tc_IdTowar),2) ";

            }
            else
            {
                strZapPodstawowe = strZapPodstawowe + "tc_CenaNetto" + nNrCeny.ToString() + " =  " +
                                  "Round(100* tc_CenaBrutto" + nNrCeny.ToString() + " /  (100 + (SELECT vat_Stawka       " +
                                  "FROM tw__towar JOIN sl_StawkaVat ON tw_IdVatSp = vat_Id  " +
                                  "WHERE tw_Id = tc_IdTowar)),2) \n";
            }
            strZapPodstawowe = strZapPodstawowe + " WHERE tc_IdTowar IN (" + nIdTowaru.ToString() + ") ";
            // Skipped for level 0, as in ZmienCeneBezZmianyNarzutu.
            if (nNrCeny > 0)
                Sql.ExecuteCommand(strZapPodstawowe, sqlConn);

            strZapPozostale = strZapPozostale + "tc_Zysk" + nNrCeny.ToString() + " " +
                            "\t\t= ROUND(tc_CenaNetto" + nNrCeny.ToString() + "-tc_CenaNetto0,2),  " +
                            "\ntc_Marza" + nNrCeny.ToString() + "" +
                            "\t\t= ROUND((100*(tc_CenaNetto" + nNrCeny.ToString() + "-tc_CenaNetto0))/ISNULL(NULLIF(tc_CenaNetto" + nNrCeny.ToString() + ",0),1),2), " +
                            "\ntc_Narzut" + nNrCeny.ToString() + "" +
                            "\t\t= ROUND((100*(tc_CenaNetto" + nNrCeny.ToString() + "-tc_CenaNetto0))/ISNULL(NULLIF(tc_CenaNetto0,0),1),2), \n";
            if (bZmienionoNetto == true)
            {
                strZapPozostale = strZapPozostale + "tc_CenaBrutto" + nNrCeny.ToString() + "\t= ROUND(tc_CenaNetto" + nNrCeny.ToString() + " +  " +
                            "\n    (SELECT (tc_CenaNetto" + nNrCeny.ToString() + "*vat_Stawka)/100  " +
                            "\n        FROM tw__towar JOIN sl_StawkaVat ON tw_IdVatSp = vat_Id  " +
                            "\n        WHERE tw_Id = tc_IdTowar),2) ";

            }
            else
                strZapPozostale = strZapPozostale + "tc_IdTowar = tc_IdTowar ";
            strZapPozostale = strZapPozostale + " WHERE tc_IdTowar IN (" + nIdTowaru.ToString() + ") ";
            if (nNrCeny > 0)
                Sql.ExecuteCommand(strZapPozostale, sqlConn);

        }

        /// <summary>
        /// Normalises a comma-separated id list, with or without one enclosing pair of parentheses,
        /// into bare integers joined by commas, so only digits, signs and commas reach the IN
        /// clauses; ' (3, 07 ,+12) ' becomes '3,7,12'. An empty entry or non-numeric text throws
        /// FormatException, and a value beyond int range throws OverflowException, so no statement
        /// is built from a bad list. A null argument fails on Trim. Duplicates and order are kept.
        /// </summary>
        private static String ListaIdow(String strListaIdow)
        {
            String strLista = strListaIdow.Trim();
            // A minimum length of 2 keeps a lone '(' from being cut; only one outer pair is
            // removed, so '((1))' leaves '(1)', which then fails to parse.
            if (strLista.Length >= 2 && strLista.StartsWith("(") && strLista.EndsWith(")"))
                strLista = strLista.Substring(1, strLista.Length - 2);
            String[] astrIdy = strLista.Split(',');
            // Each entry is parsed with the invariant culture and written back from the int, so
            // text like ' 5' or '005' never reaches the SQL; NumberStyles.Integer allows only
            // surrounding white space and a leading sign.
            for (int i = 0; i < astrIdy.Length; i++)
                astrIdy[i] = int.Parse(astrIdy[i].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            return String.Join(",", astrIdy);
        }

        /// <summary>
        /// Bulk form of ZmienCene: the same statements in the same order, each applied through IN
        /// to every listed product, with the same new price written to all of them. The list goes
        /// through ListaIdow before any statement is built, so a malformed list fails before the
        /// first UPDATE.
        /// </summary>
        public static void ZmienCeneZbiorczo(String strListaIdow, decimal cyNowaCena, int nNrCeny, bool bZmienionoNetto, SqlConnection sqlConn)
        {
            strListaIdow = ListaIdow(strListaIdow);
            String strZapytanie = "UPDATE tw_Cena SET ";

            if (bZmienionoNetto == true)
                strZapytanie = strZapytanie + "tc_CenaNetto" + nNrCeny.ToString() + " = " + cyNowaCena.ToString().Replace(",", ".") + " WHERE tc_IdTowar IN ( "+strListaIdow.ToString()+" ) ";
            else
                strZapytanie = strZapytanie + "tc_CenaBrutto" + nNrCeny.ToString() + " = " + cyNowaCena.ToString().Replace(",", ".") + " WHERE tc_IdTowar IN ( "+strListaIdow.ToString()+" ) ";
            Sql.ExecuteCommand(strZapytanie, sqlConn);

            String strZapPodstawowe = "UPDATE tw_Cena SET ";
            String strZapPozostale = "UPDATE tw_Cena SET ";

            if (bZmienionoNetto == true)
            {
                strZapPodstawowe = strZapPodstawowe + "tc_CenaBrutto" + nNrCeny.ToString() +
                    " =  ROUND(tc_CenaNetto" + nNrCeny.ToString() + " +  " +
                    "(SELECT (tc_CenaNetto" + nNrCeny.ToString() + "  *vat_Stawka)/100        " +
                    "FROM tw__towar JOIN sl_StawkaVat ON tw_IdVatSp = vat_Id  " +
                    "WHERE tw_Id = tc_IdTowar),2) ";

            }
            else
            {
                strZapPodstawowe = strZapPodstawowe + "tc_CenaNetto" + nNrCeny.ToString() + " =  " +
                                  "Round(100* tc_CenaBrutto" + nNrCeny.ToString() + " /  (100 + (SELECT vat_Stawka       " +
                                  "FROM tw__towar JOIN sl_StawkaVat ON tw_IdVatSp = vat_Id  " +
                                  "WHERE tw_Id = tc_IdTowar)),2) \n";
            }
            strZapPodstawowe = strZapPodstawowe + " WHERE tc_IdTowar IN (" + strListaIdow.ToString() + ") ";
            // VAT is looked up per row through tc_IdTowar, so products in one list can end up with
            // different counterpart values from the same input.
            Sql.ExecuteCommand(strZapPodstawowe, sqlConn);
            if (nNrCeny == 0)
            {
                String strZapCenaNetto = "UPDATE tw_Cena SET ";
                String strZapCene = "UPDATE tw_Cena SET ";
                for (int nCena = 1; nCena <= 10; nCena++)
                {
                    strZapCenaNetto = strZapCenaNetto + "tc_CenaNetto" + nCena.ToString() + " = ROUND(tc_CenaNetto0 + tc_CenaNetto0*tc_Narzut" + nCena.ToString() + " / 100,2),  ";
                    strZapCene = strZapCene + "tc_Zysk" + nCena.ToString() + " " +
                        "\t\t= ROUND(tc_CenaNetto" + nCena.ToString() + "-tc_CenaNetto0,2),  " +
                        "\ntc_Marza" + nCena.ToString() + "" +
                        "\t\t= ROUND((100*(tc_CenaNetto" + nCena.ToString() + "-tc_CenaNetto0))/ISNULL(NULLIF(tc_CenaNetto" + nCena.ToString() + ",0),1),2), " +
                        "\ntc_Narzut" + nCena.ToString() + "" +
                        "\t\t= ROUND((100*(tc_CenaNetto" + nCena.ToString() + "-tc_CenaNetto0))/ISNULL(NULLIF(tc_CenaNetto0,0),1),2), " +
                        "\ntc_CenaBrutto" + nCena.ToString() + "\t= ROUND(tc_CenaNetto" + nCena.ToString() + " +  " +
                            "\n    (SELECT (tc_CenaNetto" + nCena.ToString() + "*vat_Stawka)/100  " +
                        "\n        FROM tw__towar JOIN sl_StawkaVat ON tw_IdVatSp = vat_Id  " +
                        "\n        WHERE tw_Id = tc_IdTowar),2) , ";

                }
                strZapCenaNetto = strZapCenaNetto + " tc_Id = tc_Id WHERE tc_IdTowar IN ( " + strListaIdow.ToString() + ") ";
                strZapCene = strZapCene + "tc_Id = tc_Id  WHERE tc_IdTowar IN ( " + strListaIdow.ToString() + " ) ";
                // As in ZmienCene, levels 1 to 10 keep their nets and take new profit, margin,
                // markup and gross.
                Sql.ExecuteCommand(strZapCene, sqlConn);
            }
            strZapPozostale = strZapPozostale + "tc_Zysk" + nNrCeny.ToString() + " " +
                            "\t\t= ROUND(tc_CenaNetto" + nNrCeny.ToString() + "-tc_CenaNetto0,2),  " +
                            "\ntc_Marza" + nNrCeny.ToString() + "" +
                            "\t\t= ROUND((100*(tc_CenaNetto" + nNrCeny.ToString() + "-tc_CenaNetto0))/ISNULL(NULLIF(tc_CenaNetto" + nNrCeny.ToString() + ",0),1),2), " +
                            "\ntc_Narzut" + nNrCeny.ToString() + "" +
                            "\t\t= ROUND((100*(tc_CenaNetto" + nNrCeny.ToString() + "-tc_CenaNetto0))/ISNULL(NULLIF(tc_CenaNetto0,0),1),2), \n";
            if (bZmienionoNetto == true)
            {
                strZapPozostale = strZapPozostale + "tc_CenaBrutto" + nNrCeny.ToString() + "\t= ROUND(tc_CenaNetto" + nNrCeny.ToString() + " +  " +
                            "\n    (SELECT (tc_CenaNetto" + nNrCeny.ToString() + "*vat_Stawka)/100  " +
                            "\n        FROM tw__towar JOIN sl_StawkaVat ON tw_IdVatSp = vat_Id  " +
                            "\n        WHERE tw_Id = tc_IdTowar),2) ";

            }
            else
                strZapPozostale = strZapPozostale + "tc_IdTowar = tc_IdTowar ";
            strZapPozostale = strZapPozostale + " WHERE tc_IdTowar IN (" + strListaIdow.ToString() + ") ";

            Sql.ExecuteCommand(strZapPozostale, sqlConn);

        }

        /// <summary>
        /// Writes a new base net price tc_CenaNetto0 for every listed product and re-derives levels
        /// 1 to 10 from it; tc_CenaBrutto0 and all markups are left untouched. The list is wrapped
        /// back in parentheses here because the statements append it directly after IN.
        /// </summary>
        public static void ZmienCeneKartotekowaIPrzeliczPozostale(String strListaIdow, decimal cyNowaCena,SqlConnection sqlConn,bool bPrzeliczenie)
        {
            strListaIdow = "(" + ListaIdow(strListaIdow) + ")";
            String strZapCenaNetto = "UPDATE tw_Cena SET ";
            String strZapCene = "UPDATE tw_Cena SET ";

            String strZapytanie = "UPDATE tw_Cena SET ";
            strZapytanie = strZapytanie + "tc_CenaNetto0 = " + cyNowaCena.ToString().Replace(",", ".") + " WHERE tc_IdTowar in " + strListaIdow;

            // Must run first, because both following statements read tc_CenaNetto0.
            Sql.ExecuteCommand(strZapytanie, sqlConn);
           
                for (int nCena = 1; nCena <= 10; nCena++)
                {
                    strZapCenaNetto = strZapCenaNetto + "tc_CenaNetto" + nCena.ToString() + " = ROUND(tc_CenaNetto0 + tc_CenaNetto0*tc_Narzut" + nCena.ToString() + " / 100,2),  ";
                    // No markup assignment here, unlike ZmienCene, so the stored markups survive.
                    strZapCene = strZapCene + "tc_Zysk" + nCena.ToString() + " " +
                        "\t\t= ROUND(tc_CenaNetto" + nCena.ToString() + "-tc_CenaNetto0,2),  " +
                        "\ntc_Marza" + nCena.ToString() + "" +
                        "\t\t= ROUND((100*(tc_CenaNetto" + nCena.ToString() + "-tc_CenaNetto0))/ISNULL(NULLIF(tc_CenaNetto" + nCena.ToString() + ",0),1),2), " +
                        "\ntc_CenaBrutto" + nCena.ToString() + "\t= ROUND(tc_CenaNetto" + nCena.ToString() + " +  " +
                            "\n    (SELECT (tc_CenaNetto" + nCena.ToString() + "*vat_Stawka)/100  " +
                        "\n        FROM tw__towar JOIN sl_StawkaVat ON tw_IdVatSp = vat_Id  " +
                        "\n        WHERE tw_Id = tc_IdTowar),2) , ";

                }
                strZapCenaNetto = strZapCenaNetto + " tc_Id = tc_Id WHERE tc_IdTowar in " + strListaIdow;
                strZapCene = strZapCene + "tc_Id = tc_Id  WHERE tc_IdTowar in " + strListaIdow;
                // With bPrzeliczenie, the stored markups set the new nets (base 80.00 at markup 25
                // gives 100.00); without it the nets stay, and only profit, margin and gross
                // follow the new base.
                if (bPrzeliczenie)
                    Sql.ExecuteCommand(strZapCenaNetto, sqlConn);

                Sql.ExecuteCommand(strZapCene, sqlConn);


        }
    
                
    }
    
    
}
