/*
 * Keeps dates as text and supplies T-SQL conversions and functions as SQLite functions under tsql_
 * names; ToNumber, ToText and TryDate also serve the TDS code directly.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

// How values are kept (datetime as 'yyyy-MM-dd HH:mm:ss.fff' text) and the T-SQL functions that
// SQLite lacks, registered on each database connection.
static class Values
{
    static readonly Regex DatePattern = new(@"^\d{4}-\d{2}-\d{2} \d{2}:\d{2}:\d{2}\.\d{3}$");

    public static string FormatDate(DateTime d) => d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);

    public static bool LooksLikeDate(object v) => v is string s && DatePattern.IsMatch(s);

    public static bool TryDate(object v, out DateTime d)
    {
        d = default;
        if (v is DateTime dt) { d = dt; return true; }
        if (v is long or double) { d = new DateTime(1900, 1, 1).AddDays(System.Convert.ToDouble(v)); return true; }
        var s = v as string;
        if (string.IsNullOrWhiteSpace(s)) return false;
        string[] formats = { "yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm", "yyyy-MM-dd", "yyyyMMdd", "yyyy.MM.dd", "yyyy/MM/dd", "yyyy.MM.dd HH:mm:ss", "yyyy/MM/dd HH:mm:ss" };
        return DateTime.TryParseExact(s.Trim(), formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)
            || DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out d);
    }

    public static string ToText(object v) => v switch
    {
        null or DBNull => null,
        double f => f.ToString(CultureInfo.InvariantCulture),
        byte[] b => System.Convert.ToBase64String(b),
        _ => System.Convert.ToString(v, CultureInfo.InvariantCulture),
    };

    public static object ToNumber(object v)
    {
        if (v is long or double or null) return v;
        var s = ToText(v).Trim();
        if (s == "") return 0L;
        if (long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out var l)) return l;
        if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var f)) return f;
        throw new TdsException(245, $"Conversion failed when converting the varchar value '{s}' to data type int.");
    }

    // The value a T-SQL type holds after conversion (CONVERT, CAST, assignment to a variable).
    public static object Convert(string type, object v, long? style = null)
    {
        if (v == null || v is DBNull) return null;
        type = type.ToLowerInvariant();
        if (type.Contains("int") || type == "bit")
        {
            var n = ToNumber(v);
            long l = n is double d ? (long)Math.Truncate(d) : (long)n;
            return type == "bit" ? (l != 0 ? 1L : 0L) : l;
        }
        if (type is "float" or "real" or "decimal" or "numeric" or "money" or "smallmoney")
            return System.Convert.ToDouble(ToNumber(v), CultureInfo.InvariantCulture);
        if (type.Contains("date"))
            return TryDate(v, out var dt) ? FormatDate(dt) : throw new TdsException(241, "Conversion failed when converting date and/or time from character string.");
        if (type.Contains("char") || type.Contains("text"))
        {
            string text = v is string s && LooksLikeDate(s) && TryDate(s, out var sd)
                ? (style == null ? sd.ToString("MMM d yyyy h:mmtt", CultureInfo.InvariantCulture) : DateStyle(sd, style.Value)) : ToText(v);
            // char(n) / varchar(n) keep the first n characters, as SQL Server truncates.
            var len = Regex.Match(type, @"\((\d+)\)");
            // A char or varchar type with no length keeps the whole text here, where SQL Server's
            // CONVERT and CAST cut it to 30 characters.
            return len.Success && text.Length > int.Parse(len.Groups[1].Value) ? text.Substring(0, int.Parse(len.Groups[1].Value)) : text;
        }
        return v;
    }

    static string DateStyle(DateTime d, long style) => style switch
    {
        1 => d.ToString("MM/dd/yy"), 101 => d.ToString("MM/dd/yyyy"),
        2 => d.ToString("yy.MM.dd"), 102 => d.ToString("yyyy.MM.dd"),
        8 or 108 => d.ToString("HH:mm:ss"),
        11 => d.ToString("yy/MM/dd"), 111 => d.ToString("yyyy/MM/dd"),
        12 => d.ToString("yyMMdd"), 112 => d.ToString("yyyyMMdd"),
        20 or 120 => d.ToString("yyyy-MM-dd HH:mm:ss"),
        21 or 121 => d.ToString("yyyy-MM-dd HH:mm:ss.fff"),
        23 => d.ToString("yyyy-MM-dd"),
        _ => FormatDate(d),
    };

    static long DateDiff(string part, DateTime a, DateTime b) => part switch
    {
        "year" or "yy" or "yyyy" => b.Year - a.Year,
        "month" or "mm" or "m" => (b.Year - a.Year) * 12 + b.Month - a.Month,
        "day" or "dd" or "d" or "dayofyear" or "dy" or "y" => (long)(b.Date - a.Date).TotalDays,
        "week" or "wk" or "ww" => (long)Math.Floor((b.Date.AddDays(-(int)b.DayOfWeek) - a.Date.AddDays(-(int)a.DayOfWeek)).TotalDays / 7),
        "hour" or "hh" => (long)(Trunc(b, TimeSpan.TicksPerHour) - Trunc(a, TimeSpan.TicksPerHour)) / TimeSpan.TicksPerHour,
        "minute" or "mi" or "n" => (Trunc(b, TimeSpan.TicksPerMinute) - Trunc(a, TimeSpan.TicksPerMinute)) / TimeSpan.TicksPerMinute,
        "second" or "ss" or "s" => (Trunc(b, TimeSpan.TicksPerSecond) - Trunc(a, TimeSpan.TicksPerSecond)) / TimeSpan.TicksPerSecond,
        _ => (long)(b - a).TotalMilliseconds,
    };

    static long Trunc(DateTime d, long unit) => d.Ticks / unit * unit;

    /// <summary>
    /// Any part not listed, millisecond and quarter included, adds days here, unlike SQL Server's
    /// DATEADD.
    /// </summary>
    static DateTime DateAdd(string part, long n, DateTime d) => part switch
    {
        "year" or "yy" or "yyyy" => d.AddYears((int)n),
        "month" or "mm" or "m" => d.AddMonths((int)n),
        "week" or "wk" or "ww" => d.AddDays(7 * n),
        "hour" or "hh" => d.AddHours(n),
        "minute" or "mi" or "n" => d.AddMinutes(n),
        "second" or "ss" or "s" => d.AddSeconds(n),
        _ => d.AddDays(n),
    };

    public static void Register(SqliteConnection c)
    {
        c.CreateFunction("tsql_add", (object a, object b) => Add(a, b));
        c.CreateFunction("tsql_getdate", () => FormatDate(DateTime.Now), false);
        c.CreateFunction("tsql_newid", () => Guid.NewGuid().ToString().ToUpperInvariant(), false);
        c.CreateFunction("tsql_convert", (string t, object v, object style) => Convert(t, v, style == null ? null : System.Convert.ToInt64(style)));
        c.CreateFunction("tsql_datediff", (string part, object a, object b) =>
            TryDate(a, out var x) && TryDate(b, out var y) ? DateDiff(part.ToLowerInvariant(), x, y) : (long?)null);
        c.CreateFunction("tsql_dateadd", (string part, object n, object d) =>
            n != null && TryDate(d, out var x) ? FormatDate(DateAdd(part.ToLowerInvariant(), System.Convert.ToInt64(ToNumber(n)), x)) : null);
        // Only the full names year, month, hour, minute and weekday match; abbreviations such as
        // yy fall to the day here, unlike SQL Server, and weekday always counts Sunday as 1,
        // whatever DATEFIRST is.
        c.CreateFunction("tsql_datepart", (string part, object d) => TryDate(d, out var x) ? part switch
            { "year" => x.Year, "month" => x.Month, "hour" => x.Hour, "minute" => x.Minute, "weekday" => (int)x.DayOfWeek + 1, _ => (long?)x.Day } : null);
        c.CreateFunction("tsql_len", (object s) => s == null ? (long?)null : ToText(s).TrimEnd(' ').Length);
        c.CreateFunction("tsql_left", (object s, object n) => s == null || n == null ? null : Sub(ToText(s), 0, System.Convert.ToInt32(n)));
        c.CreateFunction("tsql_right", (object s, object n) =>
        {
            if (s == null || n == null) return null;
            var t = ToText(s); int k = Math.Clamp(System.Convert.ToInt32(n), 0, t.Length);
            return t.Substring(t.Length - k);
        });
        c.CreateFunction("tsql_substring", (object s, object start, object len) =>
        {
            if (s == null || start == null || len == null) return null;
            var t = ToText(s); int st = System.Convert.ToInt32(start) - 1, l = System.Convert.ToInt32(len);
            if (st < 0) { l += st; st = 0; }
            return Sub(t, st, l);
        });
        c.CreateFunction("tsql_charindex", (object f, object s, object start) =>
        {
            if (f == null || s == null) return (long?)null;
            int from = start == null ? 0 : Math.Max(0, System.Convert.ToInt32(start) - 1);
            var t = ToText(s);
            return from > t.Length ? 0 : t.IndexOf(ToText(f), from, StringComparison.OrdinalIgnoreCase) + 1;
        });
    }

    static string Sub(string t, int start, int len)
    {
        if (start >= t.Length || len <= 0) return "";
        return t.Substring(start, Math.Min(len, t.Length - start));
    }

    // '+': strings concatenate; a string and a number add as numbers, as SQL Server converts them.
    static object Add(object a, object b)
    {
        if (a == null || b == null) return null;
        if (a is string sa && b is string sb) return sa + sb;
        if (a is byte[] || b is byte[]) return ToText(a) + ToText(b);
        var x = ToNumber(a); var y = ToNumber(b);
        if (x is long lx && y is long ly) return lx + ly;
        return System.Convert.ToDouble(x) + System.Convert.ToDouble(y);
    }
}

sealed class TdsException : Exception
{
    public int Number;
    public TdsException(int number, string message) : base(message) { Number = number; }
}
