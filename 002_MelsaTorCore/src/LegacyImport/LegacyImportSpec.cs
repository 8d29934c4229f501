/*
 * Describes one step of a legacy import and the source rows it reads. LegacyStep pairs a source
 * table with a target table and holds callbacks for the row key, duplicate matching, filtering,
 * row production and a follow-up action. Its list of LegacyColumn entries maps each target column
 * to a value computed from a row. LegacyRow wraps either a DataRow or a dictionary of values. All
 * of its typed readers go through one indexer, which records a note on the importer for a missing
 * column and turns it, or DBNull, into null.
 */
using System.Collections.Generic;
using System.Data;
using System.Globalization;

namespace MelsaTor.Core.LegacyImport;

/// <summary>
/// Ένα βήμα της εισαγωγής: ο πίνακας προέλευσης, ο πίνακας-στόχος και οι στήλες του.
/// </summary>
public sealed class LegacyStep
{
    public string Name { get; init; }
    public string Caption { get; init; }

    public string SourceTable { get; init; }
    public string TargetTable { get; init; }

    /// <summary>Στήλη του στόχου για τον έλεγχο διπλοεγγραφής.</summary>
    public string MatchColumn { get; init; }

    /// <summary>Το ιδεατό κλειδί της εγγραφής· το ID είναι το προεπιλεγμένο.</summary>
    public System.Func<LegacyRow, object> LegacyKey { get; init; } = r => r["ID"];

    /// <summary>
    /// Get-only, so a collection initializer can add mappings but cannot replace the list.
    /// </summary>
    public List<LegacyColumn> Columns { get; } = new();

    public System.Func<LegacyRow, string> MatchValue { get; init; }
    public System.Func<LegacyRow, bool> Filter { get; init; }

    /// <summary>Οι γραμμές προς εισαγωγή.</summary>
    public System.Func<LegacyImporter, DataTable, List<LegacyRow>> Rows { get; init; }

    /// <summary>Ενέργεια που εκτελείται μετά την εισαγωγή.</summary>
    public System.Action<LegacyImporter> After { get; init; }

    /// <summary>
    /// Caption is the display text, so a step without a Caption shows as null.
    /// </summary>
    public override string ToString() => Caption;
}

public sealed class LegacyColumn
{
    public string Column { get; init; }
    public System.Func<LegacyRow, object> Value { get; init; }

    /// <summary>Γραφή και στις ήδη εισαγμένες γραμμές.</summary>
    public bool Updatable { get; init; } = true;
}

/// <summary>
/// Μία γραμμή προέλευσης, με βοηθητικές αναγνώσεις τιμών.
/// </summary>
public sealed class LegacyRow
{
    /// <summary>
    /// The two constructors make the row work in one of two modes: a non-null _values means
    /// dictionary mode, and otherwise _row is read.
    /// </summary>
    private readonly LegacyImporter _importer;
    private readonly LegacyStep _step;
    private readonly DataRow _row;
    private readonly System.Collections.Generic.Dictionary<string, object> _values;

    public LegacyRow(LegacyImporter importer, LegacyStep step, DataRow row)
    {
        _importer = importer;
        _step = step;
        _row = row;
    }

    public LegacyRow(LegacyImporter importer, LegacyStep step, System.Collections.Generic.Dictionary<string, object> values)
    {
        _importer = importer;
        _step = step;
        // The dictionary is copied with a case-insensitive comparer, so a lookup of "id" finds a
        // key stored as "ID".
        _values = new System.Collections.Generic.Dictionary<string, object>(values, System.StringComparer.OrdinalIgnoreCase);
    }

    public LegacyImporter Importer => _importer;

    public bool Has(string column)
        => _values != null
            ? _values.ContainsKey(column)
            : _row.Table.Columns.Contains(column);

    public object this[string column]
    {
        get
        {
            // A missing column is recorded against the step and read as null instead of throwing,
            // so every typed reader below returns null for it.
            if (!Has(column))
            {
                _importer.Note(_step, $"η στήλη {column} δεν υπάρχει στη βάση προέλευσης, αφέθηκε κενή");
                return null;
            }
            var value = _values != null ? _values[column] : _row[column];
            // DBNull becomes null, so the readers only need to test for null.
            return value == System.DBNull.Value ? null : value;
        }
    }

    public string String(string column)
    {
        var value = this[column];
        // Trimming first makes whitespace-only text null: "  " becomes "", and that returns null.
        var text = value == null ? null : System.Convert.ToString(value, CultureInfo.InvariantCulture)?.Trim();
        return string.IsNullOrEmpty(text) ? null : text;
    }

    public System.Guid? Guid(string column)
    {
        var value = this[column];
        if (value is System.Guid guid)
            return guid;
        // Only Guid values and parseable strings yield a value; any other type gives null.
        if (value is string text && System.Guid.TryParse(text, out var parsed))
            return parsed;
        return null;
    }

    public int? Int(string column)
    {
        var value = this[column];
        if (value is null)
            return null;
        // A string that fails to parse gives null rather than an error, e.g. "12a".
        if (value is string text)
            return int.TryParse(text.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var parsedText)
                ? parsedText : (int?)null;
        // Non-string values are widened to long first, so an in-range long such as 3000000000 that
        // is too large for int gives null instead of overflowing.
        const long min = int.MinValue, max = int.MaxValue;
        var number = System.Convert.ToInt64(value, CultureInfo.InvariantCulture);
        return number is < min or > max ? null : (int?)number;
    }

    public decimal? Decimal(string column)
    {
        var value = this[column];
        if (value is null)
            return null;
        return value is string text
            ? (decimal.TryParse(text.Trim().Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out var parsed)
                ? parsed : (decimal?)null)
            : System.Convert.ToDecimal(value, CultureInfo.InvariantCulture);
    }

    public System.DateTime? Date(string column)
    {
        var value = this[column];
        if (value is System.DateTime dateTime)
            return dateTime;
        // Only the local clock time is kept; the offset is dropped.
        if (value is System.DateTimeOffset offset)
            return offset.DateTime;
        // Text is parsed with Greek culture rules, which put the day before the month.
        if (value is string text && System.DateTime.TryParse(text, CultureInfo.GetCultureInfo("el-GR"), DateTimeStyles.None, out var parsed))
            return parsed;
        return null;
    }

    /// <summary>Αληθές ως "1", "True", "true" ή ως αριθμός διάφορος του μηδενός.</summary>
    public bool? Bool(string column)
    {
        var value = this[column];
        if (value is null)
            return null;
        if (value is bool flag)
            return flag;
        if (value is string text)
        {
            var trimmed = text.Trim();
            // Matching is exact after trimming, so "TRUE" or "yes" reads as false.
            return trimmed is "1" or "true" or "True";
        }
        // Any other value is converted to a number, and it reads as true unless it is zero, e.g. 2
        // gives true.
        return System.Convert.ToInt64(value, CultureInfo.InvariantCulture) != 0;
    }

    /// <summary>Το ID της εγγραφής που ανήκει στο ID προέλευσης της στήλης.</summary>
    public int? Ref(string stepName, string column)
        => _importer.Resolve(stepName, this[column], _step?.Name + "." + column);
}
