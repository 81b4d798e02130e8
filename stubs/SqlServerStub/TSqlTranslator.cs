using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStub
{
    /// <summary>
    /// Rewrites the T-SQL that the library and its schema use, where SQLite lacks it, into SQLite's
    /// dialect. Datetime values are stored as text in DateFormat.
    /// </summary>
    class TSqlTranslator
    {
        public const string DateFormat = "yyyy-MM-dd HH:mm:ss.fff";
        const string DateFunction = "sqlserver_datetime";
        const RegexOptions IgnoreCase = RegexOptions.IgnoreCase;

        readonly HashSet<string> dateColumns = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Notes every column that the schema declares as datetime.
        /// </summary>
        public void LoadDateColumns(SqliteConnection connection)
        {
            using (var command = connection.CreateCommand())
            {
                command.CommandText = "SELECT p.name, p.type FROM sqlite_master AS m JOIN pragma_table_info(m.name) AS p WHERE m.type = 'table';";
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        if (reader.GetString(1).StartsWith("datetime", StringComparison.OrdinalIgnoreCase))
                        {
                            dateColumns.Add(reader.GetString(0));
                        }
                    }
                }
            }
        }

        public static void AddFunctions(SqliteConnection connection)
        {
            connection.CreateFunction<string, string>(DateFunction, ToDateText, true);
        }

        /// <summary>
        /// A date written as text, in any form SQL Server reads, becomes the stored form of a
        /// datetime; other text stays as it is.
        /// </summary>
        public static string ToDateText(string text)
        {
            DateTime date;
            if (text != null && DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                return date.ToString(DateFormat, CultureInfo.InvariantCulture);
            }
            return text;
        }

        public string Translate(string sql)
        {
            sql = Regex.Replace(sql, @"\bN'", "'");
            sql = Regex.Replace(sql, @"\bint\s+IDENTITY\s*\(\s*\d+\s*,\s*\d+\s*\)(\s+NOT\s+NULL)?(\s+PRIMARY\s+KEY)?",
                                "INTEGER PRIMARY KEY AUTOINCREMENT", IgnoreCase);
            sql = Regex.Replace(sql, @"\(\s*MAX\s*\)", "", IgnoreCase);
            sql = ReplaceCall(sql, @"\bconvert\s*\(\s*int\s*,", inner => "CAST(" + inner + " AS INTEGER)");
            sql = ReplaceCall(sql, @"\bYEAR\s*\(", inner => "CAST(strftime('%Y', " + inner + ") AS INTEGER)");
            // T-SQL parameter names ignore case; SQLite's do not.
            sql = Regex.Replace(sql, @"@\w+", m => m.Value.ToLowerInvariant());
            sql = Regex.Replace(sql, @"(\[?(\w+)\]?\s*(?:>=|<=|<>|=|<|>)\s*)('(?:[^']|'')*'|@\w+)",
                                m => dateColumns.Contains(m.Groups[2].Value)
                                    ? m.Groups[1].Value + DateFunction + "(" + m.Groups[3].Value + ")"
                                    : m.Value);
            Match top = Regex.Match(sql, @"\bTOP\s*\(\s*(\d+)\s*\)", IgnoreCase);
            if (top.Success)
            {
                sql = sql.Remove(top.Index, top.Length).TrimEnd(' ', '\t', '\r', '\n', ';') + " LIMIT " + top.Groups[1].Value + ";";
            }
            return sql;
        }

        /// <summary>
        /// Replaces each call that the pattern opens, up to its matching parenthesis, with what
        /// rewrite makes of the text between.
        /// </summary>
        static string ReplaceCall(string sql, string pattern, Func<string, string> rewrite)
        {
            Match call;
            while ((call = Regex.Match(sql, pattern, IgnoreCase)).Success)
            {
                int start = call.Index + call.Length;
                int depth = 1;
                int position = start;
                bool inString = false;
                for (; position < sql.Length && depth > 0; position++)
                {
                    char c = sql[position];
                    if (c == '\'')
                    {
                        inString = !inString;
                    }
                    else if (!inString && c == '(')
                    {
                        depth++;
                    }
                    else if (!inString && c == ')')
                    {
                        depth--;
                    }
                }
                if (depth > 0)
                {
                    throw new FormatException("Incorrect syntax near '" + call.Value + "'.");
                }
                string inner = sql.Substring(start, position - 1 - start);
                sql = sql.Substring(0, call.Index) + rewrite(inner) + sql.Substring(position);
            }
            return sql;
        }
    }
}
