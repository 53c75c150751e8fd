// Stand-in for SQL Server with the ERP's database: rewrites the T-SQL that the library sends into
// SQLite, touching only what SQLite cannot take: TOP, ISNULL, GETDATE, CONVERT/CAST types,
// string + concatenation, dbo. prefixes, NOLOCK hints, COLLATE and ON [PRIMARY], 'yyyyMMdd' date
// literals, UPDATE alias ... FROM joins, CHARINDEX/LEN/LEFT/RIGHT/SUBSTRING/DATEADD/DATEDIFF, and
// SET statements (no-ops).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    /// <summary>
    /// Translates T-SQL into SQLite text by rewriting tokens rather than parsing. Podziel cuts a
    /// batch into statements. Przepisz tokenizes each statement and rewrites functions and hints
    /// token by token. It then re-tokenizes the result, turns + into || and records result-column
    /// types in the caller's dictionary. Text detection and type hints read the column maps that
    /// OdswiezKolumny builds from sqlite_master and swaps in under m_Blokada; until it has run, no
    /// type hints from column names are recorded, and + becomes || only next to literals or text
    /// functions. UPDATE statements get a final regex pass that reshapes a joined FROM.
    /// </summary>
    internal static class TSql
    {
        private static HashSet<string> m_KolumnyTekstowe;
        private static Dictionary<string, string> m_TypyKolumn;
        private static readonly object m_Blokada = new object();

        /// <summary>Names (lower case) of every text column in the database, for string + detection.</summary>
        internal static void OdswiezKolumny(SqliteConnection conn)
        {
            HashSet<string> kolumny = new HashSet<string>();
            Dictionary<string, string> typy = new Dictionary<string, string>();
            List<string> tabele = new List<string>();
            using (SqliteDataReader r = new SqliteCommand("SELECT name FROM sqlite_master WHERE type = 'table'", conn).ExecuteReader())
                while (r.Read())
                    tabele.Add(r.GetString(0));
            foreach (string strTabela in tabele)
                using (SqliteDataReader r = new SqliteCommand("PRAGMA table_info([" + strTabela + "])", conn).ExecuteReader())
                    while (r.Read())
                    {
                        string strTyp = r.GetString(2).ToLowerInvariant();
                        if (strTyp.Contains("char") || strTyp.Contains("text"))
                            kolumny.Add(r.GetString(1).ToLowerInvariant());
                        typy[r.GetString(1).ToLowerInvariant()] = strTyp;
                    }
            lock (m_Blokada)
            {
                m_KolumnyTekstowe = kolumny;
                m_TypyKolumn = typy;
            }
        }

        internal static bool JestData(string str)
        {
            return Regex.IsMatch(str, @"^\d{4}-\d{2}-\d{2}( \d{2}:\d{2}:\d{2}(\.\d+)?)?$");
        }

        private static List<string> Tokeny(string strSql)
        {
            List<string> tokeny = new List<string>();
            int i = 0;
            while (i < strSql.Length)
            {
                char c = strSql[i];
                int j = i + 1;
                if (char.IsWhiteSpace(c))
                {
                    while (j < strSql.Length && char.IsWhiteSpace(strSql[j])) j++;
                    tokeny.Add(" ");
                    i = j;
                    continue;
                }
                if (c == '-' && j < strSql.Length && strSql[j] == '-')
                {
                    while (j < strSql.Length && strSql[j] != '\n') j++;
                    tokeny.Add(" ");
                    i = j;
                    continue;
                }
                if (c == '/' && j < strSql.Length && strSql[j] == '*')
                {
                    int k = strSql.IndexOf("*/", j + 1);
                    i = k < 0 ? strSql.Length : k + 2;
                    tokeny.Add(" ");
                    continue;
                }
                if ((c == 'N' || c == 'n') && j < strSql.Length && strSql[j] == '\'')
                {
                    i++;
                    continue;
                }
                if (c == '\'')
                {
                    while (j < strSql.Length && (strSql[j] != '\'' || (j + 1 < strSql.Length && strSql[j + 1] == '\'')))
                        j += strSql[j] == '\'' ? 2 : 1;
                    j++;
                }
                else if (c == '[')
                {
                    while (j < strSql.Length && strSql[j] != ']') j++;
                    j++;
                }
                else if (c == '"')
                {
                    while (j < strSql.Length && strSql[j] != '"') j++;
                    j++;
                }
                else if (char.IsDigit(c))
                {
                    while (j < strSql.Length && (char.IsDigit(strSql[j]) || strSql[j] == '.')) j++;
                }
                else if (char.IsLetter(c) || c == '_' || c == '@' || c == '#' || c == '$')
                {
                    while (j < strSql.Length && (char.IsLetterOrDigit(strSql[j]) || strSql[j] == '_' || strSql[j] == '@' || strSql[j] == '#' || strSql[j] == '$')) j++;
                }
                else if ((c == '<' || c == '>' || c == '!' || c == '|') && j < strSql.Length && (strSql[j] == '=' || strSql[j] == '>' || strSql[j] == '|'))
                    j++;
                tokeny.Add(strSql.Substring(i, Math.Min(j, strSql.Length) - i));
                i = Math.Min(j, strSql.Length);
            }
            return tokeny;
        }

        /// <summary>The @variables that a statement names outside its string literals.</summary>
        internal static List<string> Zmienne(string strSql)
        {
            return Tokeny(strSql).FindAll(t => t.StartsWith("@") && !t.StartsWith("@@"));
        }

        // Skleja tokeny, rozdzielając spacją dwa sąsiednie słowa lub liczby
        private static string Zlacz(List<string> t)
        {
            StringBuilder sb = new StringBuilder();
            foreach (string s in t)
            {
                if (sb.Length > 0 && s.Length > 0 && char.IsLetterOrDigit(sb[sb.Length - 1]) && (char.IsLetterOrDigit(s[0]) || s[0] == '_' || s[0] == '@'))
                    sb.Append(' ');
                sb.Append(s);
            }
            return sb.ToString();
        }

        private static bool Slowo(string strToken, string strSlowo)
        {
            return string.Equals(strToken, strSlowo, StringComparison.OrdinalIgnoreCase);
        }

        private static string PierwszeSlowo(List<string> tokeny, int nOd)
        {
            for (int i = nOd; i < tokeny.Count; i++)
                if (tokeny[i] != " ")
                    return tokeny[i].ToUpperInvariant();
            return "";
        }

        /// <summary>Splits a batch into statements at ';' and where a new statement plainly begins.</summary>
        internal static List<string> Podziel(string strSql)
        {
            List<string> wynik = new List<string>();
            List<string> tokeny = Tokeny(strSql);
            StringBuilder biezaca = new StringBuilder();
            string strPierwsze = "";
            string strPoprzednie = "";
            int nGlebokosc = 0;
            foreach (string t in tokeny)
            {
                string T = t.ToUpperInvariant();
                if (t == "(") nGlebokosc++;
                if (t == ")") nGlebokosc--;
                bool bNowa = nGlebokosc == 0 && strPierwsze != "" && strPoprzednie != "ON" &&
                    ((T == "INSERT" || T == "DELETE" || T == "DROP" || T == "TRUNCATE" || T == "EXEC" || T == "DECLARE" || (T == "CREATE" && strPierwsze != "CREATE")) ||
                     (T == "SET" && strPierwsze != "UPDATE") ||
                     ((T == "SELECT" || T == "UPDATE" || T == "CREATE") && (strPierwsze == "SET" || strPierwsze == "DROP" || strPierwsze == "DECLARE")));
                if (t == ";" || bNowa)
                {
                    if (biezaca.ToString().Trim() != "")
                        wynik.Add(biezaca.ToString());
                    biezaca.Length = 0;
                    strPierwsze = "";
                    if (t == ";")
                        continue;
                }
                if (t != " ")
                {
                    if (strPierwsze == "")
                        strPierwsze = T;
                    strPoprzednie = T;
                }
                biezaca.Append(t);
            }
            if (biezaca.ToString().Trim() != "")
                wynik.Add(biezaca.ToString());
            return wynik;
        }

        private static int Zamkniecie(List<string> t, int nOtwarcie)
        {
            int n = 0;
            for (int i = nOtwarcie; i < t.Count; i++)
            {
                if (t[i] == "(") n++;
                if (t[i] == ")" && --n == 0) return i;
            }
            return t.Count - 1;
        }

        private static int Nastepny(List<string> t, int i)
        {
            i++;
            while (i < t.Count && t[i] == " ") i++;
            return i;
        }

        // Argumenty wywołania od nawiasu otwierającego: teksty rozdzielone przecinkami na poziomie 0
        private static List<string> Argumenty(List<string> t, int nOtwarcie, int nZamkniecie)
        {
            List<string> arg = new List<string>();
            StringBuilder sb = new StringBuilder();
            int n = 0;
            for (int i = nOtwarcie + 1; i < nZamkniecie; i++)
            {
                if (t[i] == "(") n++;
                if (t[i] == ")") n--;
                if (t[i] == "," && n == 0)
                {
                    arg.Add(sb.ToString());
                    sb.Length = 0;
                }
                else
                    sb.Append(t[i]);
            }
            arg.Add(sb.ToString());
            return arg;
        }

        private static string TypSqlite(string strTyp)
        {
            string s = strTyp.Trim().Trim('[', ']').ToLowerInvariant();
            if (s.Contains("char") || s.Contains("text")) return "TEXT";
            if (s.Contains("int") || s == "bit") return "INTEGER";
            if (s.Contains("date") || s.Contains("time")) return "TEXT";
            if (s.Contains("binary") || s.Contains("image")) return "BLOB";
            return "REAL";
        }

        private static string Konwersja(string strTyp, string strWyrazenie, string strStyl)
        {
            string s = strTyp.Trim().Trim('[', ']').ToLowerInvariant();
            if ((s.Contains("char") || s.Contains("text")) && strStyl != null)
            {
                switch (strStyl.Trim())
                {
                    case "112": return "strftime('%Y%m%d', " + strWyrazenie + ")";
                    case "102": return "strftime('%Y.%m.%d', " + strWyrazenie + ")";
                    case "104": return "strftime('%d.%m.%Y', " + strWyrazenie + ")";
                    case "108": return "strftime('%H:%M:%S', " + strWyrazenie + ")";
                    case "120": return "strftime('%Y-%m-%d %H:%M:%S', " + strWyrazenie + ")";
                    // Styles not listed, such as 103, all come out as yyyy-mm-dd here. SQL Server
                    // formats each style its own way; 103, for example, is dd/mm/yyyy.
                    default: return "strftime('%Y-%m-%d', " + strWyrazenie + ")";
                }
            }
            if (s.Contains("date") || s.Contains("time"))
                return "strftime('%Y-%m-%d %H:%M:%S', " + strWyrazenie + ")";
            return "CAST(" + strWyrazenie + " AS " + TypSqlite(strTyp) + ")";
        }

        private static string Data(string strLiteral)
        {
            string s = strLiteral.Substring(1, strLiteral.Length - 2);
            DateTime dt;
            if ((s.Length == 8 && DateTime.TryParseExact(s, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out dt)) ||
                (s.Length == 10 && DateTime.TryParseExact(s, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out dt)))
                if (dt.Year >= 1900 && dt.Year <= 2100)
                    return "'" + dt.ToString("yyyy-MM-dd") + " 00:00:00'";
            return strLiteral;
        }

        // Nazwa wyniku (alias po AS) wyrażenia, które kończy się na pozycji i
        private static string Alias(List<string> t, int i)
        {
            int j = Nastepny(t, i);
            if (j < t.Count && Slowo(t[j], "AS"))
            {
                j = Nastepny(t, j);
                if (j < t.Count)
                    return t[j].Trim('[', ']', '"', '\'').ToLowerInvariant();
            }
            return null;
        }

        /// <summary>
        /// Rewrites one statement; null for a statement that SQLite has nothing to do for.
        /// typy gets the declared type of each aliased CONVERT/CAST result column.
        /// </summary>
        internal static string Przepisz(string strSql, Dictionary<string, string> typy)
        {
            List<string> t = Tokeny(strSql);
            string strPierwsze = PierwszeSlowo(t, 0);
            // These statements are dropped, not run, whereas SQL Server executes them. SET
            // options, declared variables, database switches and PRINT messages have no effect
            // here.
            if (strPierwsze == "SET" || strPierwsze == "DECLARE" || strPierwsze == "USE" || strPierwsze == "PRINT")
                return null;
            if (strPierwsze == "ALTER" && Regex.IsMatch(strSql, @"^\s*ALTER\s+VIEW\s", RegexOptions.IgnoreCase))
            {
                Match m = Regex.Match(strSql, @"^\s*ALTER\s+VIEW\s+([\w\.\[\]]+)(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                return "DROP VIEW IF EXISTS " + m.Groups[1].Value.Replace("dbo.", "") + "; " + Przepisz("CREATE VIEW " + m.Groups[1].Value + m.Groups[2].Value, typy);
            }
            if (strPierwsze == "TRUNCATE")
                return "DELETE FROM " + strSql.Trim().Substring(8).Trim().Substring(5);

            List<string> w = new List<string>();
            Stack<KeyValuePair<int, string>> limity = new Stack<KeyValuePair<int, string>>();
            int nGlebokosc = 0;
            for (int i = 0; i < t.Count; i++)
            {
                string s = t[i];
                string S = s.ToUpperInvariant();
                int k = Nastepny(t, i);
                bool bWywolanie = k < t.Count && t[k] == "(";

                if ((S == "DBO" || S == "[DBO]") && k < t.Count && t[k] == ".")
                {
                    i = k;
                    continue;
                }
                if (S == "WITH" && bWywolanie && Slowo(PierwszeSlowo(t, k + 1), "NOLOCK"))
                {
                    i = Zamkniecie(t, k);
                    continue;
                }
                if (s == "(" && Slowo(PierwszeSlowo(t, i + 1), "NOLOCK"))
                {
                    i = Zamkniecie(t, i);
                    continue;
                }
                if (S == "COLLATE")
                {
                    // Every collation becomes NOCASE, so comparisons are case-insensitive whatever
                    // collation is named. SQL Server applies the named collation, which may be
                    // case-sensitive.
                    w.Add("COLLATE NOCASE");
                    i = k;
                    continue;
                }
                if ((S == "ON" || S == "TEXTIMAGE_ON") && Slowo(PierwszeSlowo(t, i + 1), "[PRIMARY]"))
                {
                    i = k;
                    continue;
                }
                if (S == "TOP")
                {
                    string strN;
                    if (bWywolanie)
                    {
                        int z = Zamkniecie(t, k);
                        strN = Zlacz(t.GetRange(k + 1, z - k - 1));
                        i = z;
                    }
                    else
                    {
                        strN = t[k];
                        i = k;
                    }
                    // TOP n PERCENT pushes no limit, so every row comes back, whereas SQL Server
                    // returns only that percentage of rows.
                    if (Slowo(PierwszeSlowo(t, i + 1), "PERCENT"))
                        i = Nastepny(t, i);
                    else
                        limity.Push(new KeyValuePair<int, string>(nGlebokosc, strN));
                    continue;
                }
                if (s == "(")
                    nGlebokosc++;
                if (s == ")")
                {
                    while (limity.Count > 0 && limity.Peek().Key == nGlebokosc)
                        w.Add(" LIMIT " + limity.Pop().Value);
                    nGlebokosc--;
                }
                if (bWywolanie && (S == "CONVERT" || S == "CAST" || S == "CHARINDEX" || S == "LEFT" || S == "RIGHT" || S == "DATEADD" || S == "DATEDIFF"
                    || S == "YEAR" || S == "MONTH" || S == "DAY" || S == "GETDATE" || S == "STR"))
                {
                    int z = Zamkniecie(t, k);
                    List<string> arg = Argumenty(t, k, z);
                    for (int a = 0; a < arg.Count; a++)
                        arg[a] = Przepisz(arg[a], typy) ?? "";
                    string strWynik = null;
                    string strTyp = null;
                    switch (S)
                    {
                        case "CONVERT":
                            strTyp = arg[0];
                            strWynik = Konwersja(arg[0], arg[1], arg.Count > 2 ? arg[2] : null);
                            break;
                        case "CAST":
                            {
                                Match m = Regex.Match(arg[0], @"^(.*)\sAS\s+(.+)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                                strTyp = m.Groups[2].Value;
                                strWynik = Konwersja(strTyp, m.Groups[1].Value, null);
                                break;
                            }
                        // Only the first two arguments are used. CHARINDEX's optional start
                        // position is ignored here, while SQL Server starts the search there.
                        case "CHARINDEX": strWynik = "instr(" + arg[1] + ", " + arg[0] + ")"; break;
                        case "LEFT": strWynik = "substr(" + arg[0] + ", 1, " + arg[1] + ")"; break;
                        case "RIGHT": strWynik = "substr(" + arg[0] + ", -(" + arg[1] + "))"; break;
                        // Length and decimals arguments are ignored, so STR(123.45) gives
                        // '123.45'. SQL Server right-justifies to length 10 and rounds to 0
                        // decimals by default, giving '       123'.
                        case "STR": strWynik = "CAST(" + arg[0] + " AS TEXT)"; break;
                        case "GETDATE": strTyp = "datetime"; strWynik = "strftime('%Y-%m-%d %H:%M:%S','now','localtime')"; break;
                        case "YEAR": strWynik = "CAST(strftime('%Y', " + arg[0] + ") AS INTEGER)"; break;
                        case "MONTH": strWynik = "CAST(strftime('%m', " + arg[0] + ") AS INTEGER)"; break;
                        case "DAY": strWynik = "CAST(strftime('%d', " + arg[0] + ") AS INTEGER)"; break;
                        case "DATEADD":
                            {
                                string strCzesc = arg[0].Trim().ToLowerInvariant();
                                // Only three units exist here. Parts starting with m, other than
                                // "mi", add months, so minute and ms also add months. Parts
                                // starting with y add years, and every other part, such as hh, wk
                                // or qq, adds days. SQL Server honours each datepart.
                                string strJedn = strCzesc.StartsWith("m") && strCzesc != "mi" ? " months" : strCzesc.StartsWith("y") ? " years" : " days";
                                strTyp = "datetime";
                                strWynik = "strftime('%Y-%m-%d %H:%M:%S', " + arg[2] + ", (" + arg[1] + ") || '" + strJedn + "')";
                                break;
                            }
                        // The datepart argument is ignored, and the result is always whole days,
                        // truncated from the julianday difference. SQL Server counts datepart
                        // boundaries crossed: from 23:59 to 00:01 the next day, DATEDIFF(day, ...)
                        // is 1 there but 0 here.
                        case "DATEDIFF": strWynik = "CAST(julianday(" + arg[2] + ") - julianday(" + arg[1] + ") AS INTEGER)"; break;
                    }
                    string strAlias = Alias(t, z);
                    if (strAlias != null && strTyp != null)
                        typy[strAlias] = strTyp.Trim().ToLowerInvariant();
                    w.Add(strWynik);
                    i = z;
                    continue;
                }
                if (bWywolanie && S == "ISNULL") s = "IFNULL";
                else if (bWywolanie && S == "LEN") s = "length";
                else if (bWywolanie && S == "SUBSTRING") s = "substr";
                else if (s.StartsWith("'"))
                    s = Data(s);
                else if (strPierwsze == "CREATE" && s.StartsWith("[") && k < t.Count && (t[k] == "(" || t[k] == "NOT" || t[k] == "NULL" || t[k] == "," || Slowo(t[k], "COLLATE")) && i > 0 && w.Count > 0 && w[w.Count - 1] == " ")
                    s = s.Trim('[', ']');
                w.Add(s);
            }
            while (limity.Count > 0)
                w.Add(" LIMIT " + limity.Pop().Value);

            List<string> wynik = Tokeny(Zlacz(w));
            Laczenie(wynik);
            Wskazowki(wynik, typy);
            string strWynikSql = Zlacz(wynik);
            if (strPierwsze == "UPDATE")
                strWynikSql = UpdateFrom(strWynikSql);
            return strWynikSql;
        }

        private static readonly string[] m_FunkcjeTypuArgumentu = { "IFNULL", "COALESCE", "SUM", "MIN", "MAX", "AVG", "ABS", "ROUND" };

        // Kolumna wyniku "wyrażenie AS alias" ma typ kolumny, od której zaczyna się wyrażenie
        // (także jako pierwszy argument IFNULL, SUM, MAX, ...), jak w SQL Server; rachunek na
        // kolumnie money lub decimal daje decimal. Kolumna bez nazwy, którą SQLite nazywa
        // tekstem wyrażenia, dostaje typ tak samo.
        private static void Wskazowki(List<string> t, Dictionary<string, string> typy)
        {
            Dictionary<string, string> kolumny;
            lock (m_Blokada)
                kolumny = m_TypyKolumn;
            if (kolumny == null)
                return;
            for (int i = 0; i < t.Count; i++)
            {
                if (!Slowo(t[i], "AS"))
                    continue;
                string strAlias = Alias(t, i - 1);
                if (strAlias == null || typy.ContainsKey(strAlias))
                    continue;
                int n = 0, j = i - 1;
                for (; j >= 0; j--)
                {
                    if (t[j] == ")") n++;
                    if (t[j] == "(" && n-- == 0) break;
                    if (n == 0 && (t[j] == "," || Slowo(t[j], "SELECT") || Slowo(t[j], "DISTINCT"))) break;
                }
                string strTyp = TypWyrazenia(t, j, i, kolumny);
                if (strTyp != null)
                    typy[strAlias] = strTyp;
            }
            int nPoziom = 0, nOd = t.FindIndex(x => Slowo(x, "SELECT"));
            if (nOd >= 0 && Slowo(PierwszeSlowo(t, nOd + 1), "DISTINCT"))
                nOd = Nastepny(t, nOd);
            bool bAlias = false;
            for (int i = nOd + 1; nOd >= 0 && i <= t.Count && nPoziom >= 0; i++)
            {
                string s = i < t.Count ? t[i] : "FROM";
                if (s == "(") nPoziom++;
                if (s == ")") nPoziom--;
                if (nPoziom != 0)
                    continue;
                if (Slowo(s, "AS")) bAlias = true;
                if (s != "," && !Slowo(s, "FROM") && !Slowo(s, "LIMIT"))
                    continue;
                string strTyp = bAlias ? null : TypWyrazenia(t, nOd, i, kolumny);
                if (strTyp != null)
                    typy[Zlacz(t.GetRange(nOd + 1, i - nOd - 1)).Trim().ToLowerInvariant()] = strTyp;
                if (s != ",")
                    break;
                nOd = i;
                bAlias = false;
            }
        }

        // Typ wyrażenia między tokenami j i i (bez nich) według kolumny, od której się zaczyna.
        private static string TypWyrazenia(List<string> t, int j, int i, Dictionary<string, string> kolumny)
        {
            int k = Nastepny(t, j);
            while (k < i && (t[k] == "(" || (Array.IndexOf(m_FunkcjeTypuArgumentu, t[k].ToUpperInvariant()) >= 0 && Nastepny(t, k) < t.Count && t[Nastepny(t, k)] == "(")))
                k = Nastepny(t, t[k] == "(" ? k : Nastepny(t, k));
            if (k + 2 < t.Count && t[k + 1] == ".")
                k += 2;
            string strTyp;
            if (k >= i || !kolumny.TryGetValue(t[k].Trim('[', ']').ToLowerInvariant(), out strTyp))
                return null;
            if (!t.GetRange(k, i - k).Exists(x => x == "+" || x == "-" || x == "*" || x == "/"))
                return strTyp;
            return strTyp.Contains("money") || strTyp.Contains("dec") || strTyp.Contains("numeric") ? "decimal" : null;
        }

        private static readonly string[] m_FunkcjeTekstowe = { "LTRIM", "RTRIM", "TRIM", "SUBSTR", "UPPER", "LOWER", "REPLACE", "STRFTIME" };

        private static bool Tekstowy(List<string> t, int i, bool bWstecz)
        {
            if (i < 0 || i >= t.Count)
                return false;
            string s = t[i];
            if (s.StartsWith("'") || s == "||")
                return true;
            HashSet<string> kolumny;
            lock (m_Blokada)
                kolumny = m_KolumnyTekstowe;
            if (kolumny != null && kolumny.Contains(s.Trim('[', ']').ToLowerInvariant()))
                return true;
            int nOtwarcie = -1, nZamkniecie = -1;
            string strFunkcja = null;
            if (bWstecz && s == ")")
            {
                nZamkniecie = i;
                int n = 0;
                for (int j = i; j >= 0; j--)
                {
                    if (t[j] == ")") n++;
                    if (t[j] == "(" && --n == 0) { nOtwarcie = j; break; }
                }
                int f = nOtwarcie - 1;
                while (f >= 0 && t[f] == " ") f--;
                strFunkcja = f >= 0 ? t[f].ToUpperInvariant() : "";
            }
            else if (!bWstecz)
            {
                strFunkcja = s.ToUpperInvariant();
                nOtwarcie = Nastepny(t, i);
                if (nOtwarcie >= t.Count || t[nOtwarcie] != "(")
                    return false;
                nZamkniecie = Zamkniecie(t, nOtwarcie);
            }
            if (strFunkcja == null || nOtwarcie < 0)
                return false;
            if (Array.IndexOf(m_FunkcjeTekstowe, strFunkcja) >= 0)
                return true;
            string strWnetrze = Zlacz(t.GetRange(nOtwarcie, nZamkniecie - nOtwarcie + 1)).ToUpperInvariant();
            if (strFunkcja == "CAST")
                return strWnetrze.EndsWith(" AS TEXT)");
            if (strFunkcja == "IFNULL" || strFunkcja == "COALESCE" || strFunkcja == "")
            {
                for (int j = nOtwarcie + 1; j < nZamkniecie; j++)
                    if (t[j] != " " && t[j] != "," && t[j] != "(" && t[j] != ")" && Tekstowy(t, j, false))
                        return true;
            }
            return false;
        }

        // '+' z tekstem po którejś stronie to sklejanie napisów: '||'
        private static void Laczenie(List<string> t)
        {
            for (int i = 0; i < t.Count; i++)
            {
                if (t[i] != "+")
                    continue;
                int p = i - 1;
                while (p >= 0 && t[p] == " ") p--;
                int n = Nastepny(t, i);
                if (Tekstowy(t, p, true) || Tekstowy(t, n, false))
                    t[i] = "||";
            }
        }

        // UPDATE a SET a.x = ... FROM tabela a JOIN b ON ... WHERE ... → UPDATE tabela AS a SET x = ... FROM b WHERE ... AND ...
        private static string UpdateFrom(string strSql)
        {
            Match m = Regex.Match(strSql, @"^\s*UPDATE\s+(\S+)\s+SET\s+(.*?)\s+FROM\s+(.*?)(\s+WHERE\s+(.*))?$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (!m.Success)
                return strSql;
            string strCel = m.Groups[1].Value;
            string strSet = Regex.Replace(m.Groups[2].Value, @"(^|,)\s*[\w\[\]]+\.([\w\[\]]+\s*=)", "$1 $2");
            string[] czesci = Regex.Split(" " + m.Groups[3].Value, @"\s+(?:INNER\s+JOIN|LEFT\s+OUTER\s+JOIN|LEFT\s+JOIN|JOIN)\s+", RegexOptions.IgnoreCase);
            string strTabelaCelu = null;
            List<string> zrodla = new List<string>();
            List<string> warunki = new List<string>();
            foreach (string strCzesc in czesci)
            {
                Match c = Regex.Match(strCzesc.Trim(), @"^(\S+)(?:\s+(?:AS\s+)?(?!ON\b)(\w+))?(?:\s+ON\s+(.*))?$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                string strTabela = c.Groups[1].Value;
                string strAlias = c.Groups[2].Success ? c.Groups[2].Value : strTabela;
                if (c.Groups[3].Success)
                    warunki.Add("(" + c.Groups[3].Value + ")");
                if (string.Equals(strAlias, strCel, StringComparison.OrdinalIgnoreCase) || string.Equals(strTabela, strCel, StringComparison.OrdinalIgnoreCase))
                    strTabelaCelu = strTabela + " AS " + strAlias;
                else
                    zrodla.Add(strTabela + (c.Groups[2].Success ? " AS " + strAlias : ""));
            }
            if (strTabelaCelu == null)
                return strSql;
            if (m.Groups[5].Success)
                warunki.Add("(" + m.Groups[5].Value + ")");
            return "UPDATE " + strTabelaCelu + " SET " + strSet + (zrodla.Count > 0 ? " FROM " + string.Join(", ", zrodla.ToArray()) : "") +
                (warunki.Count > 0 ? " WHERE " + string.Join(" AND ", warunki.ToArray()) : "");
        }
    }
}
