// Stand-in for DevExpress RichEdit: a document of paragraphs, runs and tables that loads and saves DOCX (minimal WordprocessingML), plain text and RTF text, and prints
using System.ComponentModel;
using System.Globalization;
using System.IO.Compression;
using System.Security;
using System.Text;
using System.Xml.Linq;
using DevExpress.Drawing.Printing;
using DevExpress.XtraPrinting.Native;
using DevExpress.XtraRichEdit.API.Native;

namespace DevExpress.Office { public enum DocumentUnit { Document, Inch, Millimeter, Centimeter, Point } }

namespace DevExpress.XtraRichEdit
{
    public enum DocumentFormat { Undefined, PlainText, Rtf, Html, OpenXml, Doc, Mht, WordML, OpenDocument }

    public class RichEditDocumentServer : Component
    {
        public Document Document { get; } = new();
        public string Text { get => Document.Text; set => Document.Text = value; }
        public byte[] OpenXmlBytes { get { MemoryStream ms = new(); SaveDocument(ms, DocumentFormat.OpenXml); return ms.ToArray(); } set => LoadDocument(value, DocumentFormat.OpenXml); }
        /// <summary>
        /// Modified changes only through this setter, CreateNewDocument, LoadDocument and
        /// SaveDocument, so edits to Document leave it false. DevExpress sets it to true when the
        /// content changes.
        /// </summary>
        public bool Modified { get; set; }
        public event EventHandler DocumentLoaded;

        public void CreateNewDocument() { Document.Clear(); Modified = false; }
        /// <summary>
        /// BeginUpdate and EndUpdate forward to Document, whose bodies are empty, so nothing is
        /// batched or deferred. In DevExpress they suspend layout and change notifications until
        /// the matching EndUpdate.
        /// </summary>
        public void BeginUpdate() => Document.BeginUpdate();
        public void EndUpdate() => Document.EndUpdate();

        public static DocumentFormat FormatOf(string fileName) => Path.GetExtension(fileName).ToLowerInvariant() switch
        {
            ".docx" => DocumentFormat.OpenXml, ".rtf" => DocumentFormat.Rtf, ".html" or ".htm" => DocumentFormat.Html, ".txt" => DocumentFormat.PlainText,
            ".doc" => DocumentFormat.Doc, ".mht" => DocumentFormat.Mht, ".odt" => DocumentFormat.OpenDocument, _ => DocumentFormat.Undefined
        };

        public bool LoadDocument(string fileName) => LoadDocument(fileName, FormatOf(fileName));
        public bool LoadDocument(string fileName, DocumentFormat format) { using FileStream fs = File.OpenRead(fileName); return LoadDocument(fs, format); }
        public bool LoadDocument(byte[] bytes, DocumentFormat format) => LoadDocument(new MemoryStream(bytes), format);
        public bool LoadDocument(Stream stream) => LoadDocument(stream, DocumentFormat.Undefined);
        public bool LoadDocument(Stream stream, DocumentFormat format)
        {
            byte[] bytes = DocumentWriter.ReadAll(stream);
            Document.Clear();
            // DOCX reading here keeps only paragraph alignment, table cell paragraphs, and run
            // text, bold, italic, underline, size and ascii font. Spacing, indents, tabs, page
            // breaks, table borders and widths written by SaveDocument are lost, unlike
            // DevExpress, which loads them. Word 97-2003 binary files are rejected with an
            // exception, although DevExpress RichEdit loads them.
            if (bytes.Length > 4 && bytes[0] == 'P' && bytes[1] == 'K') DocxFormat.Read(Document, bytes);
            else if (format == DocumentFormat.Doc || bytes.Length > 4 && bytes[0] == 0xD0 && bytes[1] == 0xCF) throw new InvalidDataException("Word 97-2003 documents are not supported; save the document as DOCX.");
            else
            {
                string text = new StreamReader(new MemoryStream(bytes), true).ReadToEnd();
                // RTF, HTML and MHT input is reduced to plain text, dropping all formatting and
                // tables, whereas DevExpress imports them as formatted content. OpenDocument,
                // WordML and other non-zip input falls through to plain text.
                if (format == DocumentFormat.Rtf || text.StartsWith(@"{\rtf")) text = RtfText(text);
                else if (format == DocumentFormat.Html || format == DocumentFormat.Mht) text = System.Net.WebUtility.HtmlDecode(System.Text.RegularExpressions.Regex.Replace(System.Text.RegularExpressions.Regex.Replace(text, @"<(/p|br|/div|/h\d|/tr)[^>]*>", "\n", System.Text.RegularExpressions.RegexOptions.IgnoreCase), "<[^>]+>", ""));
                Document.Text = text;
            }
            Modified = false;
            DocumentLoaded?.Invoke(this, EventArgs.Empty);
            return true;
        }

        static string RtfText(string rtf)
        {
            StringBuilder sb = new();
            int depth = 0, skip = -1;
            for (int i = 0; i < rtf.Length; i++)
            {
                char c = rtf[i];
                if (c == '{') depth++;
                else if (c == '}') { if (depth-- == skip) skip = -1; }
                else if (c == '\\')
                {
                    int start = ++i;
                    if (i < rtf.Length && !char.IsLetter(rtf[i])) { if (skip < 0 && rtf[i] is '\\' or '{' or '}') sb.Append(rtf[i]); if (rtf[i] == '*') skip = depth; continue; }
                    while (i < rtf.Length && char.IsLetter(rtf[i])) i++;
                    string word = rtf.Substring(start, i - start);
                    int numStart = i;
                    while (i < rtf.Length && (char.IsDigit(rtf[i]) || rtf[i] == '-')) i++;
                    int.TryParse(rtf.Substring(numStart, i - numStart), out int n);
                    if (i < rtf.Length && rtf[i] != ' ') i--;
                    if (word is "fonttbl" or "colortbl" or "stylesheet" or "info") skip = depth;
                    if (skip >= 0) continue;
                    if (word is "par" or "line") sb.Append('\n');
                    else if (word == "tab") sb.Append('\t');
                    else if (word == "u") { sb.Append((char)(n < 0 ? n + 65536 : n)); if (i + 1 < rtf.Length && rtf[i + 1] == '?') i++; }
                }
                else if (skip < 0 && c != '\r' && c != '\n') sb.Append(c);
            }
            return sb.ToString().TrimEnd('\n');
        }

        public void SaveDocument(string fileName, DocumentFormat format) { using FileStream fs = File.Create(fileName); SaveDocument(fs, format); }
        public void SaveDocument(Stream stream, DocumentFormat format)
        {
            switch (format)
            {
                case DocumentFormat.PlainText: DocumentWriter.WriteText(stream, Document.Lines()); break;
                case DocumentFormat.Rtf: DocumentWriter.WriteRtf(stream, Document.Lines()); break;
                case DocumentFormat.Html: DocumentWriter.WriteHtml(stream, string.Empty, Document.Lines()); break;
                case DocumentFormat.Mht: DocumentWriter.WriteMht(stream, string.Empty, Document.Lines()); break;
                // Doc, OpenDocument, WordML and Undefined are all written as DOCX here, whereas
                // DevExpress writes the requested format.
                default: DocumentWriter.WriteDocx(stream, DocxFormat.Body(Document)); break;
            }
            Modified = false;
        }

        public void ExportToPdf(string fileName) { using FileStream fs = File.Create(fileName); ExportToPdf(fs); }
        /// <summary>
        /// PDF export gets only the plain text lines of Document, so fonts, alignment, spacing and
        /// table layout are lost, unlike DevExpress, which renders the laid-out document.
        /// </summary>
        public void ExportToPdf(Stream stream) => DocumentWriter.WritePdf(stream, Document.Lines());
        public void Print() => Print(new DXPrinterSettings());
        /// <summary>
        /// Printing gets the same plain text lines, and only PrinterName is used from the settings.
        /// DevExpress prints the formatted layout and applies the other DXPrinterSettings values.
        /// </summary>
        public void Print(DXPrinterSettings printerSettings) => DocumentWriter.Print(Document.Lines(), printerSettings?.PrinterName);
    }

    internal static class DocxFormat
    {
        static readonly XNamespace W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        static string Twips(Document d, float value) => ((int)Math.Round(value * d.TwipsPerUnit)).ToString(CultureInfo.InvariantCulture);

        public static string Body(Document document)
        {
            StringBuilder sb = new();
            foreach (object block in document.Blocks)
            {
                if (block is Paragraph p) sb.Append(Paragraph(document, p));
                else if (block is Table t)
                {
                    sb.Append("<w:tbl><w:tblPr><w:tblW w:w=\"0\" w:type=\"auto\"/><w:tblBorders>");
                    if (t.Borders) foreach (string side in new[] { "top", "left", "bottom", "right", "insideH", "insideV" }) sb.Append($"<w:{side} w:val=\"single\" w:sz=\"4\" w:space=\"0\" w:color=\"000000\"/>");
                    sb.Append("</w:tblBorders></w:tblPr><w:tblGrid>");
                    foreach (float w in t.ColumnWidths) sb.Append($"<w:gridCol w:w=\"{Twips(document, w)}\"/>");
                    sb.Append("</w:tblGrid>");
                    foreach (TableRow row in t.Rows)
                    {
                        sb.Append("<w:tr>");
                        for (int c = 0; c < row.Cells.Count; c++)
                        {
                            TableCell cell = row.Cells[c];
                            float width = cell.PreferredWidth > 0 ? cell.PreferredWidth : c < t.ColumnWidths.Count ? t.ColumnWidths[c] : 0;
                            sb.Append("<w:tc><w:tcPr>").Append(width > 0 ? $"<w:tcW w:w=\"{Twips(document, width)}\" w:type=\"dxa\"/>" : "<w:tcW w:w=\"0\" w:type=\"auto\"/>").Append("</w:tcPr>");
                            foreach (Paragraph cp in cell.Paragraphs) sb.Append(Paragraph(document, cp));
                            sb.Append("</w:tc>");
                        }
                        sb.Append("</w:tr>");
                    }
                    sb.Append("</w:tbl>");
                }
            }
            return sb.ToString();
        }

        static string Paragraph(Document d, Paragraph p)
        {
            StringBuilder sb = new("<w:p><w:pPr>");
            if (p.TabStops.Count > 0) sb.Append("<w:tabs>").Append(string.Concat(p.TabStops.Select(t => $"<w:tab w:val=\"left\" w:pos=\"{Twips(d, t)}\"/>"))).Append("</w:tabs>");
            sb.Append($"<w:spacing w:before=\"{Twips(d, p.SpacingBefore)}\" w:after=\"{Twips(d, p.SpacingAfter)}\"" + (p.LineSpacingMultiplier > 0 ? $" w:line=\"{(int)(p.LineSpacingMultiplier * 240)}\" w:lineRule=\"auto\"" : "") + "/>");
            if (p.LeftIndent != 0 || p.FirstLineIndent != 0) sb.Append($"<w:ind w:left=\"{Twips(d, p.LeftIndent)}\" w:firstLine=\"{Twips(d, p.FirstLineIndent)}\"/>");
            sb.Append($"<w:jc w:val=\"{p.Alignment switch { ParagraphAlignment.Center => "center", ParagraphAlignment.Right => "right", ParagraphAlignment.Justify => "both", _ => "left" }}\"/>");
            if (p.PageBreakBefore) sb.Append("<w:pageBreakBefore/>");
            sb.Append("</w:pPr>");
            foreach (Run r in p.Runs)
            {
                sb.Append("<w:r><w:rPr>");
                string font = r.FontName ?? d.DefaultCharacterProperties.FontName;
                if (font != null) sb.Append($"<w:rFonts w:ascii=\"{SecurityElement.Escape(font)}\" w:hAnsi=\"{SecurityElement.Escape(font)}\" w:cs=\"{SecurityElement.Escape(font)}\"/>");
                if (r.Bold) sb.Append("<w:b/><w:bCs/>");
                if (r.Italic) sb.Append("<w:i/><w:iCs/>");
                if (r.Underline) sb.Append("<w:u w:val=\"single\"/>");
                float size = r.FontSize > 0 ? r.FontSize : d.DefaultCharacterProperties.FontSize ?? 0;
                if (size > 0) sb.Append($"<w:sz w:val=\"{(int)(size * 2)}\"/><w:szCs w:val=\"{(int)(size * 2)}\"/>");
                sb.Append("</w:rPr>");
                string[] parts = (r.Text ?? string.Empty).Split('\t');
                for (int i = 0; i < parts.Length; i++)
                {
                    if (i > 0) sb.Append("<w:tab/>");
                    string[] lines = parts[i].Split('\v');
                    for (int j = 0; j < lines.Length; j++)
                    {
                        if (j > 0) sb.Append("<w:br/>");
                        if (lines[j].Length > 0) sb.Append("<w:t xml:space=\"preserve\">").Append(SecurityElement.Escape(lines[j])).Append("</w:t>");
                    }
                }
                sb.Append("</w:r>");
            }
            return sb.Append("</w:p>").ToString();
        }

        public static void Read(Document document, byte[] bytes)
        {
            using ZipArchive zip = new(new MemoryStream(bytes), ZipArchiveMode.Read);
            ZipArchiveEntry entry = zip.GetEntry("word/document.xml") ?? throw new InvalidDataException("The file is not a DOCX document.");
            XDocument xml;
            using (Stream s = entry.Open()) xml = XDocument.Load(s);
            XElement body = xml.Root.Element(W + "body");
            if (body == null) return;
            document.Blocks.Clear();
            foreach (XElement block in body.Elements())
            {
                if (block.Name == W + "p") document.Blocks.Add(Paragraph(document, block));
                else if (block.Name == W + "tbl")
                {
                    Table table = new(document);
                    foreach (XElement tr in block.Elements(W + "tr"))
                    {
                        TableRow row = new(table);
                        foreach (XElement tc in tr.Elements(W + "tc"))
                        {
                            TableCell cell = new(row);
                            cell.Paragraphs.Clear();
                            foreach (XElement p in tc.Elements(W + "p")) cell.Paragraphs.Add(Paragraph(document, p));
                            row.Cells.Add(cell);
                        }
                        table.Rows.Add(row);
                    }
                    document.Blocks.Add(table);
                }
            }
            if (!document.Blocks.OfType<Paragraph>().Any()) document.Blocks.Add(new Paragraph(document));
        }

        static Paragraph Paragraph(Document document, XElement p)
        {
            Paragraph paragraph = new(document);
            paragraph.Alignment = (string)p.Element(W + "pPr")?.Element(W + "jc")?.Attribute(W + "val") switch { "center" => ParagraphAlignment.Center, "right" or "end" => ParagraphAlignment.Right, "both" => ParagraphAlignment.Justify, _ => ParagraphAlignment.Left };
            foreach (XElement r in p.Descendants(W + "r"))
            {
                XElement rpr = r.Element(W + "rPr");
                StringBuilder text = new();
                foreach (XElement e in r.Elements())
                    if (e.Name == W + "t") text.Append(e.Value);
                    else if (e.Name == W + "tab") text.Append('\t');
                    else if (e.Name == W + "br" || e.Name == W + "cr") text.Append('\v');
                if (text.Length == 0) continue;
                bool On(string name) => rpr?.Element(W + name) is XElement x && (string)x.Attribute(W + "val") is not ("0" or "false");
                paragraph.Runs.Add(new Run
                {
                    Text = text.ToString(), Bold = On("b"), Italic = On("i"), Underline = rpr?.Element(W + "u") is XElement u && (string)u.Attribute(W + "val") != "none",
                    FontSize = float.TryParse((string)rpr?.Element(W + "sz")?.Attribute(W + "val"), NumberStyles.Float, CultureInfo.InvariantCulture, out float half) ? half / 2 : 0,
                    FontName = (string)rpr?.Element(W + "rFonts")?.Attribute(W + "ascii")
                });
            }
            return paragraph;
        }
    }
}

namespace DevExpress.XtraRichEdit.API.Native
{
    using DevExpress.Office;

    public enum ParagraphAlignment { Left, Right, Center, Justify }
    public enum ParagraphLineSpacing { Single, Sesquialteral, Double, Multiple, Exactly, AtLeast }
    public enum UnderlineType { None, Single, Double }

    public class Run
    {
        public string Text { get; set; }
        public bool Bold { get; set; }
        public bool Italic { get; set; }
        public bool Underline { get; set; }
        public float FontSize { get; set; }
        public string FontName { get; set; }
    }

    public class DocumentPosition
    {
        internal DocumentPosition(Paragraph paragraph, int run) { Paragraph = paragraph; RunIndex = run; }
        internal Paragraph Paragraph { get; }
        internal int RunIndex { get; }
        public int ToInt() => Paragraph.Document.Offset(Paragraph, RunIndex);
    }

    public class DocumentRange
    {
        internal DocumentRange(IEnumerable<(Paragraph Paragraph, Run Run)> runs, IEnumerable<Paragraph> paragraphs)
        { Runs = runs.ToList(); Paragraphs = paragraphs.Distinct().ToList(); }
        internal List<(Paragraph Paragraph, Run Run)> Runs { get; }
        internal List<Paragraph> Paragraphs { get; }
        public DocumentPosition Start => Paragraphs.Count == 0 ? null : new(Paragraphs[0], Runs.Count == 0 ? 0 : Paragraphs[0].Runs.IndexOf(Runs[0].Run));
        public DocumentPosition End => Paragraphs.Count == 0 ? null : new(Paragraphs[^1], Paragraphs[^1].Runs.Count);
        public int Length => Runs.Sum(r => r.Run.Text?.Length ?? 0);
        public string Text => string.Join("\n", Paragraphs.Select(p => string.Concat(Runs.Where(r => r.Paragraph == p).Select(r => r.Run.Text))));
    }

    // Writes straight through to the runs of its range.
    public class CharacterProperties
    {
        readonly List<Run> _runs;
        internal CharacterProperties(IEnumerable<Run> runs) { _runs = runs.ToList(); }
        /// <summary>
        /// With several runs the getter reports the first run's value. DevExpress returns null when
        /// the runs in the range differ.
        /// </summary>
        T Get<T>(Func<Run, T> get) => _runs.Count == 0 ? default : get(_runs[0]);
        public bool? Bold { get => Get(r => r.Bold); set { foreach (Run r in _runs) r.Bold = value ?? false; } }
        public bool? Italic { get => Get(r => r.Italic); set { foreach (Run r in _runs) r.Italic = value ?? false; } }
        public UnderlineType? Underline { get => Get(r => r.Underline ? UnderlineType.Single : UnderlineType.None); set { foreach (Run r in _runs) r.Underline = value is not (null or UnderlineType.None); } }
        public float? FontSize { get => Get(r => r.FontSize); set { foreach (Run r in _runs) r.FontSize = value ?? 0; } }
        public string FontName { get => Get(r => r.FontName); set { foreach (Run r in _runs) r.FontName = value; } }
    }

    public class DefaultCharacterProperties
    {
        public string FontName { get; set; }
        public float? FontSize { get; set; }
    }

    public class ParagraphProperties
    {
        readonly List<Paragraph> _paragraphs;
        internal ParagraphProperties(IEnumerable<Paragraph> paragraphs) { _paragraphs = paragraphs.ToList(); }
        /// <summary>
        /// The getters report the first paragraph's value, whereas DevExpress gives null for a
        /// property that differs across the range.
        /// </summary>
        T Get<T>(Func<Paragraph, T> get) => _paragraphs.Count == 0 ? default : get(_paragraphs[0]);
        void Set(Action<Paragraph> set) { foreach (Paragraph p in _paragraphs) set(p); }
        public ParagraphAlignment? Alignment { get => Get(p => p.Alignment); set => Set(p => p.Alignment = value ?? ParagraphAlignment.Left); }
        public float? SpacingBefore { get => Get(p => p.SpacingBefore); set => Set(p => p.SpacingBefore = value ?? 0); }
        public float? SpacingAfter { get => Get(p => p.SpacingAfter); set => Set(p => p.SpacingAfter = value ?? 0); }
        public float? LeftIndent { get => Get(p => p.LeftIndent); set => Set(p => p.LeftIndent = value ?? 0); }
        public float? FirstLineIndent { get => Get(p => p.FirstLineIndent); set => Set(p => p.FirstLineIndent = value ?? 0); }
        public float? LineSpacingMultiplier { get => Get(p => p.LineSpacingMultiplier); set => Set(p => p.LineSpacingMultiplier = value ?? 0); }
    }

    public class TabInfo { public float Position { get; set; } }

    public class TabInfoCollection : List<TabInfo> { }

    public class Paragraph
    {
        internal Paragraph(Document document) { Document = document; }
        internal Document Document { get; }
        internal List<Run> Runs { get; } = [];
        internal List<float> TabStops { get; } = [];
        public ParagraphAlignment Alignment { get; set; }
        public float SpacingBefore { get; set; }
        public float SpacingAfter { get; set; }
        public float LeftIndent { get; set; }
        public float FirstLineIndent { get; set; }
        public float LineSpacingMultiplier { get; set; }
        /// <summary>
        /// LineSpacingType is stored but never used by the DOCX writer, where only
        /// LineSpacingMultiplier sets the line spacing. DevExpress applies it as the spacing rule.
        /// </summary>
        public ParagraphLineSpacing LineSpacingType { get; set; }
        public bool PageBreakBefore { get; set; }
        public int Index => Document.Paragraphs.IndexOf(this);
        public DocumentRange Range => new(Runs.Select(r => (this, r)), [this]);
        public string Text => string.Concat(Runs.Select(r => r.Text));
        public TabInfoCollection BeginUpdateTabs(bool onlyOwnTabs) { TabInfoCollection tabs = new(); tabs.AddRange(TabStops.Select(t => new TabInfo { Position = t })); return tabs; }
        public void EndUpdateTabs(TabInfoCollection tabs) { TabStops.Clear(); TabStops.AddRange(tabs.Select(t => t.Position)); }
    }

    public class ParagraphCollection : IEnumerable<Paragraph>
    {
        readonly Document _document;
        internal ParagraphCollection(Document document) { _document = document; }
        IEnumerable<Paragraph> All => _document.Blocks.OfType<Paragraph>();
        public int Count => All.Count();
        public Paragraph this[int index] => All.ElementAt(index);
        public int IndexOf(Paragraph paragraph) => All.ToList().IndexOf(paragraph);
        public Paragraph Append() { Paragraph p = new(_document); _document.Blocks.Add(p); return p; }
        public Paragraph Insert(DocumentPosition position)
        {
            Paragraph p = new(_document);
            _document.Blocks.Insert(position == null ? _document.Blocks.Count : _document.Blocks.IndexOf(position.Paragraph) + 1, p);
            return p;
        }
        public IEnumerator<Paragraph> GetEnumerator() => All.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class TableCell
    {
        internal TableCell(TableRow row) { Row = row; Paragraphs.Add(new Paragraph(row.Table.Document)); }
        public TableRow Row { get; }
        internal List<Paragraph> Paragraphs { get; } = [];
        public float PreferredWidth { get; set; }
        public DocumentRange Range => new(Paragraphs.SelectMany(p => p.Runs.Select(r => (p, r))), Paragraphs);
        public DocumentRange ContentRange => Range;
        public string Text
        {
            get => string.Join("\n", Paragraphs.Select(p => p.Text));
            set { Paragraphs.Clear(); foreach (string line in (value ?? string.Empty).Split('\n')) { Paragraph p = new(Row.Table.Document); p.Runs.Add(new Run { Text = line }); Paragraphs.Add(p); } }
        }
    }

    public class TableRow
    {
        internal TableRow(Table table) { Table = table; }
        public Table Table { get; }
        public List<TableCell> Cells { get; } = [];
        public TableCell this[int column] => Cells[column];
    }

    public class Table
    {
        internal Table(Document document) { Document = document; }
        internal Document Document { get; }
        public List<TableRow> Rows { get; } = [];
        public List<float> ColumnWidths { get; } = [];
        public bool Borders { get; set; } = true;
        public TableCell this[int row, int column] => Rows[row].Cells[column];
        public TableCell Cell(int row, int column) => this[row, column];
        public DocumentRange Range => new(Rows.SelectMany(r => r.Cells).SelectMany(c => c.Paragraphs.SelectMany(p => p.Runs.Select(run => (p, run)))), Rows.SelectMany(r => r.Cells).SelectMany(c => c.Paragraphs));
        public void BeginUpdate() { }
        public void EndUpdate() { }
    }

    public class TableCollection : IEnumerable<Table>
    {
        readonly Document _document;
        internal TableCollection(Document document) { _document = document; }
        IEnumerable<Table> All => _document.Blocks.OfType<Table>();
        public int Count => All.Count();
        public Table this[int index] => All.ElementAt(index);
        public Table Create(DocumentPosition position, int rowCount, int columnCount)
        {
            Table table = new(_document);
            for (int r = 0; r < rowCount; r++) { TableRow row = new(table); for (int c = 0; c < columnCount; c++) row.Cells.Add(new TableCell(row)); table.Rows.Add(row); }
            int at = position == null ? _document.Blocks.Count : _document.Blocks.IndexOf(position.Paragraph) + 1;
            _document.Blocks.Insert(at, table);
            if (at == _document.Blocks.Count - 1) _document.Blocks.Add(new Paragraph(_document));
            return table;
        }
        public IEnumerator<Table> GetEnumerator() => All.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Document
    {
        internal List<object> Blocks { get; } = [];
        public Document() { Paragraphs = new ParagraphCollection(this); Tables = new TableCollection(this); Blocks.Add(new Paragraph(this)); }
        public ParagraphCollection Paragraphs { get; }
        public TableCollection Tables { get; }
        public DocumentUnit Unit { get; set; } = DocumentUnit.Document;
        public DefaultCharacterProperties DefaultCharacterProperties { get; } = new();
        internal float TwipsPerUnit => Unit switch { DocumentUnit.Inch => 1440f, DocumentUnit.Millimeter => 56.6929f, DocumentUnit.Centimeter => 566.929f, DocumentUnit.Point => 20f, _ => 4.8f };

        internal void Clear() { Blocks.Clear(); Blocks.Add(new Paragraph(this)); }
        public void BeginUpdate() { }
        public void EndUpdate() { }

        Paragraph Last => Blocks.OfType<Paragraph>().LastOrDefault() ?? Paragraphs.Append();
        public DocumentRange Range => new(Blocks.OfType<Paragraph>().SelectMany(p => p.Runs.Select(r => (p, r))), Blocks.OfType<Paragraph>());
        public DocumentPosition CreatePosition(int start)
        {
            int offset = 0;
            foreach (Paragraph p in Blocks.OfType<Paragraph>())
            {
                for (int i = 0; i < p.Runs.Count; i++) { if (offset >= start) return new DocumentPosition(p, i); offset += p.Runs[i].Text?.Length ?? 0; }
                if (offset >= start) return new DocumentPosition(p, p.Runs.Count);
                offset++;
            }
            return new DocumentPosition(Last, Last.Runs.Count);
        }
        internal int Offset(Paragraph paragraph, int run)
        {
            int offset = 0;
            foreach (Paragraph p in Blocks.OfType<Paragraph>())
            {
                if (p == paragraph) return offset + p.Runs.Take(run).Sum(r => r.Text?.Length ?? 0);
                offset += p.Text.Length + 1;
            }
            return offset;
        }

        public string Text
        {
            get => string.Join(Environment.NewLine, Lines());
            set { Clear(); AppendText(value ?? string.Empty); }
        }

        // Appends text to the last paragraph; each line break starts a new paragraph.
        public DocumentRange AppendText(string text) => InsertText(new DocumentPosition(Last, Last.Runs.Count), text);

        public DocumentRange InsertText(DocumentPosition position, string text)
        {
            Paragraph paragraph = position.Paragraph;
            int at = position.RunIndex;
            List<(Paragraph, Run)> runs = [];
            List<Paragraph> paragraphs = [paragraph];
            string[] lines = (text ?? string.Empty).Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                if (i > 0)
                {
                    Paragraph next = new(this) { Alignment = paragraph.Alignment };
                    next.Runs.AddRange(paragraph.Runs.Skip(at));
                    paragraph.Runs.RemoveRange(at, paragraph.Runs.Count - at);
                    InsertAfter(paragraph, next);
                    paragraph = next;
                    at = 0;
                    paragraphs.Add(paragraph);
                }
                if (lines[i].Length == 0) continue;
                Run run = new() { Text = lines[i] };
                paragraph.Runs.Insert(at++, run);
                runs.Add((paragraph, run));
            }
            return new DocumentRange(runs, paragraphs);
        }

        void InsertAfter(Paragraph paragraph, Paragraph next)
        {
            int index = Blocks.IndexOf(paragraph);
            if (index >= 0) { Blocks.Insert(index + 1, next); return; }
            foreach (TableCell cell in Blocks.OfType<Table>().SelectMany(t => t.Rows).SelectMany(r => r.Cells))
                if (cell.Paragraphs.IndexOf(paragraph) is int i and >= 0) { cell.Paragraphs.Insert(i + 1, next); return; }
        }

        public DocumentRange InsertText(int position, string text) => InsertText(CreatePosition(position), text);
        public Paragraph AppendParagraph() => Paragraphs.Append();
        public DocumentRange InsertParagraph(DocumentPosition position) { Paragraph p = Paragraphs.Insert(position); return p.Range; }
        public CharacterProperties BeginUpdateCharacters(DocumentRange range) => new(range.Runs.Select(r => r.Run));
        public void EndUpdateCharacters(CharacterProperties properties) { }
        public ParagraphProperties BeginUpdateParagraphs(DocumentRange range) => new(range.Paragraphs);
        public void EndUpdateParagraphs(ParagraphProperties properties) { }
        /// <summary>
        /// Only the runs of the range are removed, so paragraphs the range covers stay in place,
        /// empty or not. DevExpress also deletes the paragraph marks inside the range.
        /// </summary>
        public void Delete(DocumentRange range)
        {
            foreach (var (p, r) in range.Runs) p.Runs.Remove(r);
        }

        internal IEnumerable<string> Lines()
        {
            foreach (object block in Blocks)
            {
                if (block is Paragraph p) yield return p.Text.Replace('\v', ' ');
                else if (block is Table t) foreach (TableRow row in t.Rows) yield return string.Join("\t", row.Cells.Select(c => c.Text.Replace('\n', ' ')));
            }
        }
    }
}
