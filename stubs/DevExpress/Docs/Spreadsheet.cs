// Stand-in for DevExpress Spreadsheet: a workbook of cells in memory that loads and saves XLSX (minimal SpreadsheetML) and CSV, exports ranges to data tables and prints
using System.Collections;
using System.Data;
using System.Globalization;
using System.IO.Compression;
using System.Xml.Linq;
using DevExpress.Drawing.Printing;
using DevExpress.Spreadsheet.Export;
using DevExpress.XtraPrinting.Native;

namespace DevExpress.Spreadsheet
{
    public enum DocumentFormat { Undefined, Xlsx, Xlsm, Xls, Csv, Text }
    public enum CellValueType { None, Boolean, Numeric, DateTime, Text, Error }

    public class CellValue
    {
        CellValue(CellValueType type, object value) { Type = type; Value = value; }
        public static readonly CellValue Empty = new(CellValueType.None, null);
        public CellValueType Type { get; }
        readonly object Value;
        public bool IsEmpty => Type == CellValueType.None;
        public bool IsText => Type == CellValueType.Text;
        public bool IsNumeric => Type == CellValueType.Numeric;
        public bool IsBoolean => Type == CellValueType.Boolean;
        public bool IsDateTime => Type == CellValueType.DateTime;
        public bool IsError => Type == CellValueType.Error;
        public string TextValue => IsText || IsError ? (string)Value : null;
        public double NumericValue => IsNumeric ? (double)Value : IsDateTime ? ((DateTime)Value).ToOADate() : 0d;
        public bool BooleanValue => IsBoolean && (bool)Value;
        public DateTime DateTimeValue => IsDateTime ? (DateTime)Value : IsNumeric ? DateTime.FromOADate((double)Value) : DateTime.MinValue;
        public object ToObject() => Value;
        public override string ToString() => Value switch { null => string.Empty, double d => d.ToString(CultureInfo.CurrentCulture), DateTime t => t.ToString(CultureInfo.CurrentCulture), bool b => b ? "TRUE" : "FALSE", _ => Value.ToString() };

        public static CellValue FromObject(object value) => value switch
        {
            null or DBNull => Empty,
            CellValue c => c,
            string s => s.Length == 0 ? Empty : new CellValue(CellValueType.Text, s),
            bool b => new CellValue(CellValueType.Boolean, b),
            DateTime d => new CellValue(CellValueType.DateTime, d),
            byte or sbyte or short or ushort or int or uint or long or ulong or float or double or decimal => new CellValue(CellValueType.Numeric, Convert.ToDouble(value, CultureInfo.InvariantCulture)),
            _ => new CellValue(CellValueType.Text, value.ToString())
        };
        internal static CellValue Error(string text) => new(CellValueType.Error, text);
        public static implicit operator CellValue(string value) => FromObject(value);
        public static implicit operator CellValue(double value) => FromObject(value);
        public static implicit operator CellValue(DateTime value) => FromObject(value);
        public static implicit operator CellValue(bool value) => FromObject(value);
    }

    public class Cell
    {
        internal Cell(Worksheet sheet, int row, int column) { Worksheet = sheet; RowIndex = row; ColumnIndex = column; }
        public Worksheet Worksheet { get; }
        public int RowIndex { get; }
        public int ColumnIndex { get; }
        public CellValue Value { get => Worksheet.Get(RowIndex, ColumnIndex); set => Worksheet.Set(RowIndex, ColumnIndex, value); }
        /// <summary>
        /// DisplayText is the value's ToString in the current culture. DevExpress formats it with
        /// the cell's number format, which this stub does not keep.
        /// </summary>
        public string DisplayText => Value.ToString();
        public string GetReferenceA1() => DocumentWriter.CellName(ColumnIndex, RowIndex + 1);
    }

    public class CellRange : IEnumerable<Cell>
    {
        internal CellRange(Worksheet sheet, int top, int left, int bottom, int right) { Worksheet = sheet; TopRowIndex = top; LeftColumnIndex = left; BottomRowIndex = bottom; RightColumnIndex = right; }
        public Worksheet Worksheet { get; }
        public int TopRowIndex { get; }
        public int LeftColumnIndex { get; }
        public int BottomRowIndex { get; }
        public int RightColumnIndex { get; }
        public int RowCount => BottomRowIndex - TopRowIndex + 1;
        public int ColumnCount => RightColumnIndex - LeftColumnIndex + 1;
        public Cell this[int row, int column] => new(Worksheet, TopRowIndex + row, LeftColumnIndex + column);
        public CellValue Value { get => this[0, 0].Value; set => this[0, 0].Value = value; }
        public IEnumerator<Cell> GetEnumerator()
        {
            for (int r = 0; r < RowCount; r++) for (int c = 0; c < ColumnCount; c++) yield return this[r, c];
        }
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public string GetReferenceA1() => DocumentWriter.CellName(LeftColumnIndex, TopRowIndex + 1) + ":" + DocumentWriter.CellName(RightColumnIndex, BottomRowIndex + 1);
    }

    public class CellCollection
    {
        readonly Worksheet _sheet;
        internal CellCollection(Worksheet sheet) { _sheet = sheet; }
        public Cell this[int row, int column] => new(_sheet, row, column);
        public Cell this[string reference] { get { var (r, c) = Worksheet.Parse(reference); return new Cell(_sheet, r, c); } }
    }

    public class Worksheet
    {
        readonly SortedDictionary<(int Row, int Column), CellValue> _cells = [];
        internal Worksheet(Workbook workbook, string name) { Workbook = workbook; Name = name; Cells = new CellCollection(this); }
        public Workbook Workbook { get; }
        public string Name { get; set; }
        public CellCollection Cells { get; }
        public Cell this[int row, int column] => Cells[row, column];
        public CellRange this[string reference] => Range(reference);
        public int Index => Workbook.Worksheets.IndexOf(this);

        internal CellValue Get(int row, int column) => _cells.TryGetValue((row, column), out CellValue v) ? v : CellValue.Empty;
        internal void Set(int row, int column, CellValue value)
        {
            if (value == null || value.IsEmpty) _cells.Remove((row, column)); else _cells[(row, column)] = value;
            Workbook.Modified = true;
        }
        internal IEnumerable<KeyValuePair<(int Row, int Column), CellValue>> All => _cells;
        internal void Clear() => _cells.Clear();

        internal static (int Row, int Column) Parse(string reference)
        {
            int i = 0, column = 0;
            reference = reference.Replace("$", "").Trim().ToUpperInvariant();
            while (i < reference.Length && char.IsLetter(reference[i])) column = column * 26 + (reference[i++] - 'A' + 1);
            return (int.Parse(reference.Substring(i), CultureInfo.InvariantCulture) - 1, column - 1);
        }

        public CellRange Range(string reference)
        {
            string[] parts = reference.Split(':');
            var (top, left) = Parse(parts[0]);
            var (bottom, right) = parts.Length > 1 ? Parse(parts[1]) : (top, left);
            return new CellRange(this, top, left, bottom, right);
        }

        public CellRange GetUsedRange()
        {
            if (_cells.Count == 0) return new CellRange(this, 0, 0, 0, 0);
            return new CellRange(this, _cells.Keys.Min(k => k.Row), _cells.Keys.Min(k => k.Column), _cells.Keys.Max(k => k.Row), _cells.Keys.Max(k => k.Column));
        }

        public CellRange GetDataRange() => GetUsedRange();

        // Columns named by the header row, typed by the first data row.
        public DataTable CreateDataTable(CellRange range, bool rangeHasHeaders)
        {
            DataTable table = new(Name);
            for (int c = 0; c < range.ColumnCount; c++)
            {
                string name = rangeHasHeaders ? range[0, c].Value.ToString().Trim() : string.Empty;
                if (name.Length == 0) name = "Column" + (c + 1);
                for (string unique = name; table.Columns.Contains(name); name = unique + "_" + (c + 1)) { }
                CellValue sample = range.RowCount > (rangeHasHeaders ? 1 : 0) ? range[rangeHasHeaders ? 1 : 0, c].Value : CellValue.Empty;
                table.Columns.Add(name, sample.IsNumeric ? typeof(double) : sample.IsDateTime ? typeof(DateTime) : sample.IsBoolean ? typeof(bool) : typeof(string));
            }
            return table;
        }

        public DataTableExporter CreateDataTableExporter(CellRange range, DataTable dataTable, bool rangeHasHeaders) => new(range, dataTable, rangeHasHeaders);
    }

    public class WorksheetCollection : IEnumerable<Worksheet>
    {
        readonly Workbook _workbook;
        readonly List<Worksheet> _list = [];
        internal WorksheetCollection(Workbook workbook) { _workbook = workbook; }
        public int Count => _list.Count;
        public Worksheet this[int index] => _list[index];
        public Worksheet this[string name] => _list.FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase));
        public Worksheet ActiveWorksheet { get => _workbook.ActiveWorksheet; set => _workbook.ActiveWorksheet = value; }
        public Worksheet Add() => Add("Sheet" + (_list.Count + 1));
        /// <summary>
        /// Any name is accepted, including one already in use. DevExpress throws for a duplicate or
        /// invalid sheet name.
        /// </summary>
        public Worksheet Add(string name) { Worksheet sheet = new(_workbook, name); _list.Add(sheet); return sheet; }
        public void Remove(Worksheet sheet) => _list.Remove(sheet);
        public int IndexOf(Worksheet sheet) => _list.IndexOf(sheet);
        internal void Clear() => _list.Clear();
        public IEnumerator<Worksheet> GetEnumerator() => _list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public interface IWorkbook : IDisposable
    {
        WorksheetCollection Worksheets { get; }
        void LoadDocument(string fileName);
        void LoadDocument(Stream stream, DocumentFormat format);
        void SaveDocument(string fileName);
        void SaveDocument(Stream stream, DocumentFormat format);
    }

    public class Workbook : IWorkbook
    {
        Worksheet _active;
        public Workbook() { Worksheets = new WorksheetCollection(this); Worksheets.Add(); Modified = false; }
        public WorksheetCollection Worksheets { get; }
        public Worksheet ActiveWorksheet { get => _active ?? Worksheets.FirstOrDefault(); set => _active = value; }
        public bool Modified { get; set; }
        public string FileName { get; private set; }

        public void CreateNewDocument() { Worksheets.Clear(); Worksheets.Add(); _active = null; FileName = null; Modified = false; }

        public static DocumentFormat FormatOf(string fileName) => Path.GetExtension(fileName).ToLowerInvariant() switch
        {
            ".xlsx" => DocumentFormat.Xlsx, ".xlsm" => DocumentFormat.Xlsm, ".xls" => DocumentFormat.Xls, ".csv" => DocumentFormat.Csv, ".txt" => DocumentFormat.Text, _ => DocumentFormat.Undefined
        };

        public void LoadDocument(string fileName) { using FileStream fs = File.OpenRead(fileName); LoadDocument(fs, FormatOf(fileName)); FileName = fileName; }
        public void LoadDocument(byte[] bytes, DocumentFormat format) => LoadDocument(new MemoryStream(bytes), format);
        public void LoadDocument(Stream stream) => LoadDocument(stream, DocumentFormat.Undefined);
        public void LoadDocument(Stream stream, DocumentFormat format)
        {
            byte[] bytes = DocumentWriter.ReadAll(stream);
            Worksheets.Clear();
            _active = null;
            FileName = null;
            bool zip = bytes.Length > 4 && bytes[0] == 'P' && bytes[1] == 'K';
            // Only cell values come back from XLSX: a formula keeps just its cached result, and
            // styles, column widths and other sheet settings are dropped, unlike DevExpress, which
            // loads them. Binary XLS files, which DevExpress reads, end in an InvalidDataException
            // here.
            if (zip) XlsxReader.Read(this, bytes);
            else if (format is DocumentFormat.Csv or DocumentFormat.Text || format == DocumentFormat.Undefined && bytes.Length > 0 && bytes[0] != 0xD0) ReadCsv(bytes, format == DocumentFormat.Text ? '\t' : ',');
            else throw new InvalidDataException("The file is not an XLSX workbook or a CSV text.");
            if (Worksheets.Count == 0) Worksheets.Add();
            Modified = false;
        }

        void ReadCsv(byte[] bytes, char separator)
        {
            Worksheet sheet = Worksheets.Add();
            string text = new StreamReader(new MemoryStream(bytes), true).ReadToEnd();
            int row = 0, column = 0;
            System.Text.StringBuilder field = new();
            bool quoted = false;
            for (int i = 0; i <= text.Length; i++)
            {
                char ch = i < text.Length ? text[i] : '\n';
                if (quoted)
                {
                    if (ch == '"' && i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i++; }
                    else if (ch == '"') quoted = false;
                    else field.Append(ch);
                }
                else if (ch == '"') quoted = true;
                else if (ch == separator || ch == '\n')
                {
                    string value = field.ToString().TrimEnd('\r');
                    if (value.Length > 0) sheet.Set(row, column, Guess(value));
                    field.Clear();
                    if (ch == '\n') { row++; column = 0; } else column++;
                }
                else field.Append(ch);
            }
        }

        static CellValue Guess(string text) =>
            double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d :
            DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out DateTime t) ? t : (CellValue)text;

        public void SaveDocument(string fileName) => SaveDocument(fileName, FormatOf(fileName));
        public void SaveDocument(string fileName, DocumentFormat format) { using FileStream fs = File.Create(fileName); SaveDocument(fs, format); FileName = fileName; }
        public void SaveDocument(Stream stream, DocumentFormat format)
        {
            // Every format other than Csv and Text, including Xls, Xlsm and Undefined, is written
            // as XLSX. DevExpress writes the requested format, such as binary XLS.
            if (format is DocumentFormat.Csv or DocumentFormat.Text) DocumentWriter.WriteCsv(stream, Rows(ActiveWorksheet));
            else DocumentWriter.WriteXlsx(stream, Worksheets.Select(s => (s.Name, Rows(s))));
            Modified = false;
        }
        public byte[] SaveDocument(DocumentFormat format) { MemoryStream ms = new(); SaveDocument(ms, format); return ms.ToArray(); }

        internal static IEnumerable<object[]> Rows(Worksheet sheet)
        {
            if (!sheet.All.Any()) yield break;
            int rows = sheet.All.Max(c => c.Key.Row) + 1, columns = sheet.All.Max(c => c.Key.Column) + 1;
            for (int r = 0; r < rows; r++)
            {
                object[] row = new object[columns];
                for (int c = 0; c < columns; c++) row[c] = sheet.Get(r, c).ToObject();
                yield return row;
            }
        }

        internal IEnumerable<string> Lines() => Worksheets.SelectMany(s => new[] { s.Name }.Concat(Rows(s).Select(r => string.Join("\t", r.Select(v => CellValue.FromObject(v).ToString()))))) ;

        public void Print() => Print(new DXPrinterSettings());
        /// <summary>
        /// Printing and PDF export get only tab-joined text lines for each sheet, with the sheet
        /// name first, and only PrinterName is taken from the settings. DevExpress renders
        /// formatted pages.
        /// </summary>
        public void Print(DXPrinterSettings printerSettings) => DocumentWriter.Print(Lines(), printerSettings?.PrinterName, FileName);
        public void ExportToPdf(string fileName) { using FileStream fs = File.Create(fileName); ExportToPdf(fs); }
        public void ExportToPdf(Stream stream) => DocumentWriter.WritePdf(stream, Lines(), FileName);
        public void Dispose() { }
    }

    // Minimal SpreadsheetML reading: sheets, shared and inline strings, numbers, booleans, dates by number format.
    internal static class XlsxReader
    {
        static readonly XNamespace Main = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
        static readonly XNamespace Rel = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        static readonly XNamespace PackageRel = "http://schemas.openxmlformats.org/package/2006/relationships";

        static XDocument Load(ZipArchive zip, string path)
        {
            ZipArchiveEntry entry = zip.GetEntry(path) ?? zip.Entries.FirstOrDefault(e => string.Equals(e.FullName, path, StringComparison.OrdinalIgnoreCase));
            if (entry == null) return null;
            using Stream s = entry.Open();
            return XDocument.Load(s);
        }

        static string Text(XElement si) => string.Concat(si.Descendants(Main + "t").Where(t => t.Parent?.Name != Main + "rPh").Select(t => t.Value));

        public static void Read(Workbook workbook, byte[] bytes)
        {
            using ZipArchive zip = new(new MemoryStream(bytes), ZipArchiveMode.Read);
            XDocument wb = Load(zip, "xl/workbook.xml") ?? throw new InvalidDataException("The file is not an XLSX workbook.");
            Dictionary<string, string> rels = Load(zip, "xl/_rels/workbook.xml.rels")?.Root.Elements(PackageRel + "Relationship")
                .ToDictionary(r => (string)r.Attribute("Id"), r => (string)r.Attribute("Target")) ?? [];
            List<string> shared = Load(zip, "xl/sharedStrings.xml")?.Root.Elements(Main + "si").Select(Text).ToList() ?? [];
            HashSet<int> dateStyles = DateStyles(Load(zip, "xl/styles.xml"));
            bool date1904 = (bool?)wb.Root.Element(Main + "workbookPr")?.Attribute("date1904") ?? false;
            foreach (XElement s in wb.Root.Element(Main + "sheets")?.Elements(Main + "sheet") ?? [])
            {
                Worksheet sheet = workbook.Worksheets.Add((string)s.Attribute("name"));
                if (!rels.TryGetValue((string)s.Attribute(Rel + "id") ?? "", out string target)) continue;
                string path = target.StartsWith("/") ? target.TrimStart('/') : "xl/" + target;
                XDocument doc = Load(zip, path);
                if (doc == null) continue;
                int rowIndex = -1;
                foreach (XElement row in doc.Root.Element(Main + "sheetData")?.Elements(Main + "row") ?? [])
                {
                    rowIndex = (int?)row.Attribute("r") - 1 ?? rowIndex + 1;
                    int columnIndex = -1;
                    foreach (XElement c in row.Elements(Main + "c"))
                    {
                        columnIndex = (string)c.Attribute("r") is string r ? Worksheet.Parse(r).Column : columnIndex + 1;
                        string type = (string)c.Attribute("t"), v = (string)c.Element(Main + "v");
                        CellValue value = type switch
                        {
                            "s" => int.TryParse(v, out int i) && i < shared.Count ? shared[i] : CellValue.Empty,
                            "inlineStr" => c.Element(Main + "is") is XElement inline ? Text(inline) : CellValue.Empty,
                            "str" => v ?? string.Empty,
                            "b" => v == "1",
                            "e" => CellValue.Error(v),
                            "d" => DateTime.TryParse(v, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime d) ? d : (CellValue)v,
                            _ => v == null ? CellValue.Empty : double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out double n)
                                ? (dateStyles.Contains((int?)c.Attribute("s") ?? 0) ? DateTime.FromOADate(n + (date1904 ? 1462 : 0)) : n) : (CellValue)v
                        };
                        if (!value.IsEmpty) sheet.Set(rowIndex, columnIndex, value);
                    }
                }
            }
        }

        static HashSet<int> DateStyles(XDocument styles)
        {
            HashSet<int> result = [];
            if (styles == null) return result;
            Dictionary<int, string> formats = styles.Root.Element(Main + "numFmts")?.Elements(Main + "numFmt").ToDictionary(f => (int)f.Attribute("numFmtId"), f => (string)f.Attribute("formatCode")) ?? [];
            int index = 0;
            foreach (XElement xf in styles.Root.Element(Main + "cellXfs")?.Elements(Main + "xf") ?? [])
            {
                int id = (int?)xf.Attribute("numFmtId") ?? 0;
                bool isDate = id is >= 14 and <= 22 or >= 45 and <= 47 ||
                    formats.TryGetValue(id, out string code) && System.Text.RegularExpressions.Regex.Replace(code, "\"[^\"]*\"|\\[[^\\]]*\\]", "").IndexOfAny(['d', 'y', 'h', 'D', 'Y', 'H']) >= 0;
                if (isDate) result.Add(index);
                index++;
            }
            return result;
        }
    }
}

namespace DevExpress.Spreadsheet.Export
{
    using DevExpress.Spreadsheet;

    public enum ConversionResult { Success, Error }
    public enum DataTableExporterAction { Continue, SkipRow, Stop }

    public interface ICellValueToColumnTypeConverter
    {
        CellValue EmptyCellValue { get; set; }
        ConversionResult Convert(Cell readOnlyCell, CellValue cellValue, Type dataColumnType, out object result);
    }

    public class DataTableExporterOptions
    {
        public Dictionary<string, ICellValueToColumnTypeConverter> CustomConverters { get; } = [];
        public bool SkipEmptyRows { get; set; } = true;
    }

    public class CellValueConversionErrorEventArgs : EventArgs
    {
        public Cell Cell { get; internal set; }
        public CellValue CellValue { get; internal set; }
        public DataColumn DataColumn { get; internal set; }
        public object DataTableValue { get; set; }
        public DataTableExporterAction Action { get; set; } = DataTableExporterAction.Stop;
        public ConversionResult ConversionResult { get; internal set; } = ConversionResult.Error;
    }

    public delegate void CellValueConversionErrorEventHandler(object sender, CellValueConversionErrorEventArgs e);

    public class DataTableExporter
    {
        readonly CellRange _range;
        readonly DataTable _table;
        readonly bool _headers;
        internal DataTableExporter(CellRange range, DataTable table, bool rangeHasHeaders) { _range = range; _table = table; _headers = rangeHasHeaders; }
        public DataTableExporterOptions Options { get; } = new();
        public event CellValueConversionErrorEventHandler CellValueConversionError;

        public void Export()
        {
            for (int r = _headers ? 1 : 0; r < _range.RowCount; r++)
            {
                if (Options.SkipEmptyRows && Enumerable.Range(0, _range.ColumnCount).All(c => _range[r, c].Value.IsEmpty)) continue;
                DataRow row = _table.NewRow();
                bool skip = false;
                for (int c = 0; c < _range.ColumnCount && c < _table.Columns.Count; c++)
                {
                    DataColumn column = _table.Columns[c];
                    Cell cell = _range[r, c];
                    CellValue value = cell.Value;
                    object result;
                    ConversionResult outcome = Options.CustomConverters.TryGetValue(column.ColumnName, out ICellValueToColumnTypeConverter converter)
                        ? converter.Convert(cell, value, column.DataType, out result)
                        : Default(value, column.DataType, out result);
                    if (outcome != ConversionResult.Success)
                    {
                        CellValueConversionErrorEventArgs e = new() { Cell = cell, CellValue = value, DataColumn = column, DataTableValue = DBNull.Value };
                        CellValueConversionError?.Invoke(this, e);
                        if (e.Action == DataTableExporterAction.Stop) return;
                        if (e.Action == DataTableExporterAction.SkipRow) { skip = true; break; }
                        result = e.DataTableValue;
                    }
                    row[column] = result ?? DBNull.Value;
                }
                if (!skip) _table.Rows.Add(row);
            }
        }

        static ConversionResult Default(CellValue value, Type type, out object result)
        {
            result = DBNull.Value;
            if (value == null || value.IsEmpty) return ConversionResult.Success;
            try
            {
                if (type == typeof(string)) result = value.ToString();
                else if (type == typeof(object)) result = value.ToObject();
                else if (type == typeof(DateTime)) { if (!value.IsDateTime) return ConversionResult.Error; result = value.DateTimeValue; }
                else if (type == typeof(bool)) { if (!value.IsBoolean) return ConversionResult.Error; result = value.BooleanValue; }
                else { if (!value.IsNumeric) return ConversionResult.Error; result = System.Convert.ChangeType(value.NumericValue, type, CultureInfo.InvariantCulture); }
                return ConversionResult.Success;
            }
            catch (Exception e) when (e is InvalidCastException or OverflowException or FormatException) { return ConversionResult.Error; }
        }
    }
}
