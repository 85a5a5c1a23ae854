// Stands in for SQL Server: turns the T-SQL that the project sends into PostgreSQL.
// getdate(), len(), charindex() and string + string come from helpers.sql.
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;
using NpgsqlTypes;

static class TSql
{
    static readonly Dictionary<string, string> Styles = new()
    {
        ["101"] = "MM/DD/YYYY", ["103"] = "DD/MM/YYYY", ["105"] = "DD-MM-YYYY", ["106"] = "DD Mon YYYY",
        ["108"] = "HH24:MI:SS", ["113"] = "DD Mon YYYY HH24:MI:SS:MS", ["120"] = "YYYY-MM-DD HH24:MI:SS",
    };

    public static string Translate(string sql)
    {
        var o = new StringBuilder();
        int i = 0;
        while (i < sql.Length)
        {
            char c = sql[i];
            if (c == '\'')
            {
                int end = StringEnd(sql, i);
                o.Append(sql, i, end - i);
                i = end;
            }
            else if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
            {
                int end = sql.IndexOf('\n', i);
                if (end < 0) end = sql.Length;
                o.Append(sql, i, end - i);
                i = end;
            }
            else if (c == '[')
            {
                int end = sql.IndexOf(']', i);
                string name = sql.Substring(i + 1, end - i - 1);
                o.Append(Regex.IsMatch(name, @"^\w+$") ? name : "\"" + name + "\"");
                i = end + 1;
            }
            else if (c == '@' || char.IsLetter(c) || c == '_')
            {
                int start = i;
                i++;
                while (i < sql.Length && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_' || sql[i] == '@' || sql[i] == '#')) i++;
                string word = sql.Substring(start, i - start);
                int next = i;
                while (next < sql.Length && char.IsWhiteSpace(sql[next])) next++;
                bool call = next < sql.Length && sql[next] == '(';
                string lower = word.ToLowerInvariant();
                if (lower == "n" && i < sql.Length && sql[i] == '\'') continue;
                if (lower == "dbo" && i < sql.Length && sql[i] == '.') { i++; continue; }
                if (lower == "isnull" && call) o.Append("coalesce");
                else if (lower == "convert" && call)
                {
                    int close = Close(sql, next);
                    o.Append(Convert(Args(sql.Substring(next + 1, close - next - 1))));
                    i = close + 1;
                }
                else o.Append(word);
            }
            else if (char.IsDigit(c))
            {
                int start = i;
                while (i < sql.Length && (char.IsLetterOrDigit(sql[i]) || sql[i] == '.')) i++;
                o.Append(sql, start, i - start);
            }
            else { o.Append(c); i++; }
        }
        return o.ToString();
    }

    /// <summary>
    /// In an UPDATE, an empty string set to a date or timestamp column becomes 1 Jan 1900, as SQL
    /// Server stores it. <paramref name="dateColumns"/> gives a table's such columns, lower case.
    /// </summary>
    public static string EmptyDates(string sql, Func<string, ICollection<string>> dateColumns)
    {
        var update = Regex.Match(sql, @"^\s*update\s+(\w+)\s+set\s", RegexOptions.IgnoreCase);
        if (!update.Success || !sql.Contains("''")) return sql;
        string plain = Regex.Replace(sql, "'(?:[^']|'')*'", m => "'" + new string('x', m.Length - 2) + "'");
        var where = Regex.Match(plain, @"\bwhere\b", RegexOptions.IgnoreCase);
        int end = where.Success ? where.Index : plain.Length;
        var columns = dateColumns(update.Groups[1].Value);
        var o = new StringBuilder(sql);
        // Only a plain empty string in the SET list, ahead of any WHERE, gets this conversion; SQL
        // Server turns an empty string into 1 Jan 1900 in any datetime context, but INSERT values
        // and comparisons pass through here unchanged.
        var empties = Regex.Matches(plain.Substring(0, end), @"(\w+)\s*=\s*''").Where(m => columns.Contains(m.Groups[1].Value.ToLowerInvariant()));
        foreach (Match m in empties.Reverse())
            o.Insert(m.Index + m.Length - 1, "1900-01-01");
        return o.ToString();
    }

    static int StringEnd(string sql, int i)
    {
        i++;
        while (i < sql.Length)
        {
            if (sql[i] == '\'')
            {
                if (i + 1 < sql.Length && sql[i + 1] == '\'') i += 2;
                else return i + 1;
            }
            else i++;
        }
        return i;
    }

    static int Close(string sql, int open)
    {
        int depth = 0;
        for (int i = open; i < sql.Length; i++)
        {
            if (sql[i] == '\'') { i = StringEnd(sql, i) - 1; continue; }
            if (sql[i] == '(') depth++;
            else if (sql[i] == ')' && --depth == 0) return i;
        }
        throw new FormatException("Unbalanced parentheses in: " + sql);
    }

    static List<string> Args(string s)
    {
        var list = new List<string>();
        int depth = 0, start = 0;
        for (int i = 0; i < s.Length; i++)
        {
            if (s[i] == '\'') { i = StringEnd(s, i) - 1; continue; }
            if (s[i] == '(') depth++;
            else if (s[i] == ')') depth--;
            else if (s[i] == ',' && depth == 0) { list.Add(s.Substring(start, i - start).Trim()); start = i + 1; }
        }
        list.Add(s.Substring(start).Trim());
        return list;
    }

    /// <summary>convert(type[(n)], x[, style]) as to_char with the style's format, or a CAST.</summary>
    static string Convert(List<string> args)
    {
        string type = args[0].ToLowerInvariant().Replace("[", "").Replace("]", "");
        string expr = Translate(args[1]);
        bool text = Regex.IsMatch(type, @"^n?(var)?char");
        // Only the seven styles in Styles are known; any other style, and any style on a non-text
        // target, is dropped and the value is simply cast, whereas SQL Server formats by the style
        // it is given.
        if (text && args.Count > 2 && Styles.TryGetValue(args[2].Trim(), out var format))
            return "to_char(" + expr + ", '" + format + "')";
        // A text type without a length becomes unbounded varchar, while SQL Server's CONVERT
        // limits such a target to 30 characters.
        if (text && !type.Contains('(')) type = "varchar";
        if (type.StartsWith("datetime") || type == "smalldatetime") type = "timestamp";
        return "CAST(" + expr + " AS " + type + ")";
    }

    /// <summary>Lower-case name -> the spelling the query wrote (an alias after AS wins).</summary>
    public static Dictionary<string, string> ColumnNames(string sql)
    {
        // Names come only from the query text, so columns it does not spell out, as with SELECT *,
        // keep PostgreSQL's lower-case names, where SQL Server returns them as the table declares
        // them.
        var map = new Dictionary<string, string>();
        string plain = Regex.Replace(sql, "'(?:[^']|'')*'", "''");
        foreach (Match m in Regex.Matches(plain, @"[A-Za-z_]\w*"))
            map.TryAdd(m.Value.ToLowerInvariant(), m.Value);
        foreach (Match m in Regex.Matches(plain, @"\bas\s+\[?([A-Za-z_]\w*)", RegexOptions.IgnoreCase))
            map[m.Groups[1].Value.ToLowerInvariant()] = m.Groups[1].Value;
        return map;
    }

    public static string ProcedureName(string name)
    {
        name = name.Replace("[", "").Replace("]", "");
        return name.StartsWith("dbo.", StringComparison.OrdinalIgnoreCase) ? name.Substring(4) : name;
    }

    /// <summary>A parameter sent as text of unknown type, so that PostgreSQL casts it where it is used;
    /// with <paramref name="typed"/>, numbers and dates keep their type.</summary>
    public static NpgsqlParameter Untyped(string name, object value, bool typed = false)
    {
        var p = new NpgsqlParameter { NpgsqlDbType = NpgsqlDbType.Unknown };
        if (name != null) p.ParameterName = name;
        if (value is byte[] bytes) { p.NpgsqlDbType = NpgsqlDbType.Bytea; p.Value = bytes; return p; }
        if (typed && value is decimal or double or float or int or long or short or byte or DateTime)
        {
            p.NpgsqlDbType = value is DateTime ? NpgsqlDbType.Timestamp : value is decimal ? NpgsqlDbType.Numeric
                : value is double or float ? NpgsqlDbType.Double : value is long ? NpgsqlDbType.Bigint : NpgsqlDbType.Integer;
            p.Value = value is byte or short ? System.Convert.ToInt32(value) : value;
            return p;
        }
        p.Value = value switch
        {
            null => DBNull.Value,
            DateTime d => d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture),
            bool b => b ? "1" : "0",
            IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
            _ => value.ToString(),
        };
        return p;
    }
}
