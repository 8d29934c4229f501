using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Xml.Linq;
using Texts = MelsaTor.Core.Localization.Entities.Accounting.BankStatementLine;

namespace MelsaTor.Core.Services;

/// <summary>
/// A bank's statement file (.xlsx, or .csv/.txt separated by ; , or tab) read as a sheet of text
/// cells, the columns that hold each field, and the lines read through them.
/// </summary>
public static class BankStatement
{
    /// <summary>The cells of the file, row by row, as text.</summary>
    public sealed class Sheet
    {
        public List<string[]> Rows { get; } = [];
    }

    /// <summary>
    /// The header texts of the columns that hold each field; HeaderRow counts from 0. The amount comes
    /// from Amount (signed, or unsigned with Sign) or from Credit and Debit.
    /// </summary>
    public sealed class Columns
    {
        public int HeaderRow { get; set; }
        public string? Date { get; set; }
        public string? Amount { get; set; }
        public string? Sign { get; set; }
        public string? Credit { get; set; }
        public string? Debit { get; set; }
        public string? Description { get; set; }
        public string? Payer { get; set; }
        public string? Reference { get; set; }

        public bool IsComplete => !string.IsNullOrEmpty(Date) && (!string.IsNullOrEmpty(Amount) || !string.IsNullOrEmpty(Credit) || !string.IsNullOrEmpty(Debit));

        public string ToJson() => JsonSerializer.Serialize(this);

        public static Columns? FromJson(string? json)
        {
            if (string.IsNullOrWhiteSpace(json)) return null;
            try { return JsonSerializer.Deserialize<Columns>(json!); }
            catch (JsonException) { return null; }
        }
    }

    /// <summary>One line of the statement; Row is the sheet's row number as the user sees it (from 1).</summary>
    public sealed class Line
    {
        public int Row { get; init; }
        public DateTime Date { get; init; }
        public decimal Amount { get; init; }
        public string Description { get; init; } = string.Empty;
        public string? Payer { get; init; }
        public string? Reference { get; init; }
        /// <summary>The whole row, for the notes of what is booked.</summary>
        public string Text { get; init; } = string.Empty;
        /// <summary>Date, amount and texts hashed, with the count of identical earlier lines in the file.</summary>
        public string Fingerprint { get; init; } = string.Empty;
        public bool IsDeposit => Amount > 0;
    }

    public static Sheet Read(string path)
    {
        var sheet = new Sheet();
        if (Path.GetExtension(path).Equals(".xlsx", StringComparison.OrdinalIgnoreCase)) ReadXlsx(path, sheet);
        else if (Path.GetExtension(path).Equals(".xls", StringComparison.OrdinalIgnoreCase)) throw new NotSupportedException(Texts.XlsNotSupported);
        else ReadText(path, sheet);
        return sheet;
    }

    /// <summary>The non-empty texts of the header row.</summary>
    public static List<string> Headers(Sheet sheet, int headerRow)
        => headerRow >= 0 && headerRow < sheet.Rows.Count
            ? sheet.Rows[headerRow].Select(h => h.Trim()).Where(h => h.Length > 0).Distinct().ToList()
            : [];

    private static readonly (string Field, string[] Words)[] Known =
    [
        ("Date", ["ημερομηνια", "ημ/νια", "ημνια", "valeur", "date"]),
        ("Credit", ["πιστωση", "credit"]),
        ("Debit", ["χρεωση", "debit"]),
        ("Sign", ["προσημο", "χ/π", "π/χ", "sign"]),
        ("Amount", ["ποσο", "amount"]),
        ("Payer", ["επωνυμια", "αντισυμβαλλομενος", "εντολεας", "ονοματεπωνυμο", "payer", "name"]),
        ("Reference", ["αριθμος συναλλαγης", "αναφορα", "κωδικος", "reference"]),
        ("Description", ["περιγραφη", "αιτιολογια", "description", "details"]),
    ];

    /// <summary>
    /// The columns guessed from the header names; without a header row, the first of the first twenty rows
    /// that names a date and an amount.
    /// </summary>
    public static Columns Guess(Sheet sheet, int? headerRow = null)
    {
        var row = headerRow ?? Enumerable.Range(0, Math.Min(20, sheet.Rows.Count))
            .FirstOrDefault(r => Match(Headers(sheet, r)) is { IsComplete: true });
        var columns = Match(Headers(sheet, row));
        columns.HeaderRow = row;
        return columns;
    }

    private static Columns Match(List<string> headers)
    {
        var columns = new Columns();
        var taken = new HashSet<string>();
        foreach (var (field, words) in Known)
        {
            var header = headers.FirstOrDefault(h => !taken.Contains(h) && words.Any(w => Plain(h).Contains(w)));
            if (header == null) continue;
            taken.Add(header);
            typeof(Columns).GetProperty(field)!.SetValue(columns, header);
        }
        return columns;
    }

    /// <summary>
    /// The lines after the header row; a row with text whose date or amount cannot be read is named in
    /// <paramref name="unrecognised"/>, an empty one is passed over.
    /// </summary>
    public static List<Line> Lines(Sheet sheet, Columns columns, List<string> unrecognised)
    {
        var header = sheet.Rows.Count > columns.HeaderRow && columns.HeaderRow >= 0 ? sheet.Rows[columns.HeaderRow] : [];
        int Index(string? name) => string.IsNullOrEmpty(name) ? -1 : Array.FindIndex(header, h => h.Trim() == name);
        int date = Index(columns.Date), amount = Index(columns.Amount), sign = Index(columns.Sign), credit = Index(columns.Credit),
            debit = Index(columns.Debit), description = Index(columns.Description), payer = Index(columns.Payer), reference = Index(columns.Reference);

        var lines = new List<Line>();
        var seen = new Dictionary<string, int>();
        for (var r = columns.HeaderRow + 1; r < sheet.Rows.Count; r++)
        {
            var cells = sheet.Rows[r];
            string Cell(int i) => i >= 0 && i < cells.Length ? cells[i].Trim() : string.Empty;
            var text = string.Join(" · ", cells.Select(c => c.Trim()).Where(c => c.Length > 0));
            if (text.Length == 0) continue;

            decimal? value = null;
            if (amount >= 0)
            {
                value = ParseAmount(Cell(amount));
                if (value != null && sign >= 0 && IsMinus(Cell(sign))) value = -Math.Abs(value.Value);
            }
            else if (credit >= 0 || debit >= 0)
            {
                var (c, d) = (ParseAmount(Cell(credit)), ParseAmount(Cell(debit)));
                if (c != null || d != null) value = Math.Abs(c ?? 0) - Math.Abs(d ?? 0);
            }

            var day = ParseDate(Cell(date));
            if (day == null || value == null)
            {
                unrecognised.Add(string.Format(Texts.Unrecognised, r + 1, text));
                continue;
            }

            string? payerText = Cell(payer) is { Length: > 0 } p ? p : null, referenceText = Cell(reference) is { Length: > 0 } f ? f : null;
            var key = string.Join("\u001f", day.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                value.Value.ToString("0.00", CultureInfo.InvariantCulture), Cell(description), payerText, referenceText);
            seen[key] = seen.TryGetValue(key, out var count) ? count + 1 : 1;
            lines.Add(new Line
            {
                Row = r + 1, Date = day.Value, Amount = value.Value, Description = Cell(description), Payer = payerText,
                Reference = referenceText, Text = text, Fingerprint = Hash(key + "\u001f" + seen[key]),
            });
        }
        return lines;
    }

    private static string Hash(string text)
    {
        using var sha = SHA256.Create();
        return string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
    }

    private static bool IsMinus(string sign)
    {
        var plain = Plain(sign);
        return plain.StartsWith("-") || plain.StartsWith("χ") || plain.StartsWith("d") || plain.StartsWith("x");
    }

    private static readonly string[] DateFormats =
        ["d/M/yyyy", "d/M/yy", "d-M-yyyy", "d.M.yyyy", "yyyy-M-d", "d/M/yyyy H:mm", "d/M/yyyy H:mm:ss", "d-M-yyyy H:mm", "d.M.yyyy H:mm", "yyyy-M-d H:mm:ss", "yyyy-M-dTH:mm:ss"];

    private static DateTime? ParseDate(string text)
    {
        if (text.Length == 0) return null;
        if (DateTime.TryParseExact(text, DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out var day)) return day.Date;
        // A date cell of a workbook arrives as its serial number.
        if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var serial) && serial > 20000 && serial < 80000)
            return DateTime.FromOADate(serial).Date;
        return null;
    }

    /// <summary>
    /// Reads 1.234,56 and 1,234.56 alike: the last point or comma followed by one or two digits is the
    /// decimal mark. A trailing minus, a leading one or brackets make it negative.
    /// </summary>
    private static decimal? ParseAmount(string text)
    {
        var clean = new string(text.Where(c => char.IsDigit(c) || c is ',' or '.' or '-' or '(' or ')').ToArray());
        if (!clean.Any(char.IsDigit)) return null;
        var negative = clean.StartsWith("-") || clean.EndsWith("-") || clean.StartsWith("(");
        clean = clean.Trim('-', '(', ')');
        // The last mark is the decimal one unless it appears twice (1.234.567) or is the only mark with
        // three digits after it (1.234).
        var mark = clean.LastIndexOfAny([',', '.']);
        string whole = clean, fraction = string.Empty;
        if (mark >= 0 && clean.IndexOf(clean[mark]) == mark && !(clean.Count(c => c is ',' or '.') == 1 && clean.Length - mark - 1 == 3))
        {
            whole = clean[..mark];
            fraction = clean[(mark + 1)..];
        }
        whole = new string(whole.Where(char.IsDigit).ToArray());
        if (!decimal.TryParse((whole.Length == 0 ? "0" : whole) + (fraction.Length > 0 ? "." + fraction : string.Empty),
                NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out var value)) return null;
        return negative ? -value : value;
    }

    /// <summary>Lower case without accents, for comparing header names.</summary>
    private static string Plain(string text)
        => new string(text.Trim().ToLowerInvariant().Normalize(NormalizationForm.FormD)
            .Where(c => CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark).ToArray());

    private static void ReadText(string path, Sheet sheet)
    {
        var bytes = File.ReadAllBytes(path);
        string content;
        try { content = new UTF8Encoding(false, true).GetString(bytes); }
        catch (DecoderFallbackException) { content = Encoding.GetEncoding(1253).GetString(bytes); }
        content = content.TrimStart('\uFEFF');
        var rows = content.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
        var first = rows.FirstOrDefault(r => r.Trim().Length > 0) ?? string.Empty;
        var separator = new[] { ';', '\t', ',' }.OrderByDescending(s => first.Count(c => c == s)).First();
        foreach (var row in rows) sheet.Rows.Add(Split(row, separator));
        while (sheet.Rows.Count > 0 && sheet.Rows[^1].All(c => c.Trim().Length == 0)) sheet.Rows.RemoveAt(sheet.Rows.Count - 1);
    }

    /// <summary>One row of delimited text; quotes enclose separators, and a doubled quote is a quote.</summary>
    private static string[] Split(string row, char separator)
    {
        var cells = new List<string>();
        var cell = new StringBuilder();
        var quoted = false;
        for (var i = 0; i < row.Length; i++)
        {
            var c = row[i];
            if (quoted)
            {
                if (c == '"' && i + 1 < row.Length && row[i + 1] == '"') { cell.Append('"'); i++; }
                else if (c == '"') quoted = false;
                else cell.Append(c);
            }
            else if (c == '"') quoted = true;
            else if (c == separator) { cells.Add(cell.ToString()); cell.Clear(); }
            else cell.Append(c);
        }
        cells.Add(cell.ToString());
        return cells.ToArray();
    }

    /// <summary>The first worksheet of a workbook, its shared and inline strings resolved.</summary>
    private static void ReadXlsx(string path, Sheet sheet)
    {
        using var zip = ZipFile.OpenRead(path);
        XNamespace main = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
        XNamespace relations = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        XDocument Load(string name) => XDocument.Load(zip.GetEntry(name)?.Open() ?? throw new InvalidOperationException(name));

        var shared = zip.GetEntry("xl/sharedStrings.xml") is { } strings
            ? XDocument.Load(strings.Open()).Root!.Elements(main + "si").Select(si => string.Concat(si.Descendants(main + "t").Select(t => t.Value))).ToList()
            : [];
        var workbook = Load("xl/workbook.xml");
        var firstId = workbook.Root!.Element(main + "sheets")?.Elements(main + "sheet").FirstOrDefault()?.Attribute(relations + "id")?.Value;
        var target = XDocument.Load(zip.GetEntry("xl/_rels/workbook.xml.rels")!.Open()).Root!.Elements()
            .FirstOrDefault(r => r.Attribute("Id")?.Value == firstId)?.Attribute("Target")?.Value ?? "worksheets/sheet1.xml";
        var worksheet = Load(target.StartsWith("/") ? target.TrimStart('/') : "xl/" + target);

        foreach (var row in worksheet.Descendants(main + "row"))
        {
            var number = int.TryParse(row.Attribute("r")?.Value, out var n) ? n : sheet.Rows.Count + 1;
            while (sheet.Rows.Count < number - 1) sheet.Rows.Add([]);
            var cells = new List<string>();
            foreach (var cell in row.Elements(main + "c"))
            {
                var reference = cell.Attribute("r")?.Value ?? string.Empty;
                var column = reference.TakeWhile(char.IsLetter).Aggregate(0, (sum, letter) => sum * 26 + char.ToUpperInvariant(letter) - 'A' + 1) - 1;
                if (column < 0) column = cells.Count;
                while (cells.Count < column) cells.Add(string.Empty);
                var value = cell.Element(main + "v")?.Value ?? string.Empty;
                var text = cell.Attribute("t")?.Value switch
                {
                    "s" => int.TryParse(value, out var index) && index < shared.Count ? shared[index] : string.Empty,
                    "inlineStr" => string.Concat(cell.Descendants(main + "t").Select(t => t.Value)),
                    _ => value,
                };
                cells.Add(text);
            }
            sheet.Rows.Add(cells.ToArray());
        }
    }
}
