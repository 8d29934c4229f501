// net48 lacks these newer .NET members that the code calls; no served package gives them.
namespace MelsaTor.Win;

internal static class NetPolyfills
{
    extension(TimeZoneInfo)
    {
        // Only not-found and invalid-zone errors become false with a null zone; any other
        // exception propagates.
        public static bool TryFindSystemTimeZoneById(string id, out TimeZoneInfo zone)
        {
            try { zone = TimeZoneInfo.FindSystemTimeZoneById(id); return true; }
            catch (Exception e) when (e is TimeZoneNotFoundException or InvalidTimeZoneException) { zone = null; return false; }
        }
    }

    /// <summary>
    /// Each match is replaced and the search resumes after it, so inserted text is never searched
    /// again; for example, "aXbx" with "x" to "yy", ignoring case, gives "ayybyy".
    /// </summary>
    public static string Replace(this string text, string oldValue, string newValue, StringComparison comparison)
    {
        var result = new System.Text.StringBuilder();
        int start = 0, at;
        while ((at = text.IndexOf(oldValue, start, comparison)) >= 0)
        {
            result.Append(text, start, at - start).Append(newValue);
            start = at + oldValue.Length;
        }
        return result.Append(text, start, text.Length - start).ToString();
    }
}
