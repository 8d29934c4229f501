// Stand-in for System.DateOnly (.NET 6+), which net48 lacks and no served package gives:
// a calendar date, compared and formatted like the real one, read and written in JSON as yyyy-MM-dd.
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace System;

[JsonConverter(typeof(DateOnlyJsonConverter))]
public readonly struct DateOnly : IComparable<DateOnly>, IEquatable<DateOnly>, IFormattable
{
    private readonly DateTime _date;
    public DateOnly(int year, int month, int day) => _date = new DateTime(year, month, day);
    private DateOnly(DateTime date) => _date = date.Date;

    public int Year => _date.Year;
    public int Month => _date.Month;
    public int Day => _date.Day;

    public static DateOnly FromDateTime(DateTime dateTime) => new(dateTime);

    public int CompareTo(DateOnly other) => _date.CompareTo(other._date);
    public bool Equals(DateOnly other) => _date == other._date;
    public override bool Equals(object obj) => obj is DateOnly d && Equals(d);
    public override int GetHashCode() => _date.GetHashCode();
    public override string ToString() => _date.ToString("d", CultureInfo.CurrentCulture);
    /// <summary>
    /// A format with time parts such as "t" or "HH" is written here from midnight, where
    /// System.DateOnly throws a FormatException.
    /// </summary>
    public string ToString(string format) => _date.ToString(format ?? "d", CultureInfo.CurrentCulture);
    public string ToString(string format, IFormatProvider provider) => _date.ToString(format ?? "d", provider);

    public static bool operator ==(DateOnly a, DateOnly b) => a._date == b._date;
    public static bool operator !=(DateOnly a, DateOnly b) => a._date != b._date;
    public static bool operator <(DateOnly a, DateOnly b) => a._date < b._date;
    public static bool operator >(DateOnly a, DateOnly b) => a._date > b._date;
    public static bool operator <=(DateOnly a, DateOnly b) => a._date <= b._date;
    public static bool operator >=(DateOnly a, DateOnly b) => a._date >= b._date;
}

internal sealed class DateOnlyJsonConverter : JsonConverter<DateOnly>
{
    public override DateOnly Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        => DateOnly.FromDateTime(DateTime.ParseExact(reader.GetString(), "yyyy-MM-dd", CultureInfo.InvariantCulture));
    public override void Write(Utf8JsonWriter writer, DateOnly value, JsonSerializerOptions options)
        => writer.WriteStringValue(value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
}
