// Stand-in for DevExpress printing/export engine: writes text lines as PDF, DOCX, XLSX, CSV, HTML, RTF, MHT, text or image, prints and previews them
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO.Compression;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace DevExpress.XtraPrinting.Native
{
    public static class DocumentWriter
    {
        public static void WriteText(Stream stream, IEnumerable<string> lines)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(string.Join(Environment.NewLine, lines));
            stream.Write(bytes, 0, bytes.Length);
        }

        public static string CsvField(object value)
        {
            string s = Convert.ToString(value, System.Globalization.CultureInfo.CurrentCulture) ?? string.Empty;
            return s.IndexOfAny([',', ';', '"', '\n', '\r']) >= 0 ? "\"" + s.Replace("\"", "\"\"") + "\"" : s;
        }

        public static void WriteCsv(Stream stream, IEnumerable<object[]> rows) => WriteText(stream, rows.Select(r => string.Join(",", r.Select(CsvField))));

        public static string Html(string title, IEnumerable<string> lines) =>
            "<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>" + WebEncode(title) + "</title></head><body>" +
            string.Concat(lines.Select(l => "<p>" + WebEncode(l) + "</p>")) + "</body></html>";

        static string WebEncode(string s) => System.Net.WebUtility.HtmlEncode(s ?? string.Empty);

        public static void WriteHtml(Stream stream, string title, IEnumerable<string> lines) => WriteText(stream, [Html(title, lines)]);

        public static void WriteMht(Stream stream, string title, IEnumerable<string> lines) => WriteText(stream, [
            "MIME-Version: 1.0", "Content-Type: multipart/related; boundary=\"----=_NextPart\"", "", "------=_NextPart",
            "Content-Type: text/html; charset=\"utf-8\"", "Content-Transfer-Encoding: 8bit", "", Html(title, lines), "------=_NextPart--"]);

        public static void WriteRtf(Stream stream, IEnumerable<string> lines)
        {
            StringBuilder sb = new(@"{\rtf1\ansi\deff0{\fonttbl{\f0 Tahoma;}}\f0\fs18 ");
            foreach (string line in lines)
            {
                foreach (char c in line ?? string.Empty)
                    sb.Append(c is '\\' or '{' or '}' ? "\\" + c : c < 128 ? c.ToString() : "\\u" + (short)c + "?");
                sb.Append(@"\par ");
            }
            WriteText(stream, [sb.Append('}').ToString()]);
        }

        // DOCX: a minimal WordprocessingML package around the given <w:body> content.
        public static string DocxParagraph(string text, bool bold = false, float size = 0, string align = null)
        {
            string ppr = align == null ? string.Empty : $"<w:pPr><w:jc w:val=\"{align}\"/></w:pPr>";
            string rpr = bold || size > 0 ? "<w:rPr>" + (bold ? "<w:b/>" : "") + (size > 0 ? $"<w:sz w:val=\"{(int)(size * 2)}\"/>" : "") + "</w:rPr>" : string.Empty;
            return $"<w:p>{ppr}<w:r>{rpr}<w:t xml:space=\"preserve\">{SecurityElement.Escape(text ?? string.Empty)}</w:t></w:r></w:p>";
        }

        public static void WriteDocx(Stream stream, string bodyXml)
        {
            using ZipArchive zip = new(stream, ZipArchiveMode.Create, true);
            Entry(zip, "[Content_Types].xml", "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/word/document.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml\"/></Types>");
            Entry(zip, "_rels/.rels", "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"word/document.xml\"/></Relationships>");
            Entry(zip, "word/document.xml", "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><w:document xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\"><w:body>" + bodyXml + "<w:sectPr><w:pgSz w:w=\"11906\" w:h=\"16838\"/><w:pgMar w:top=\"1134\" w:right=\"1134\" w:bottom=\"1134\" w:left=\"1134\" w:header=\"567\" w:footer=\"567\" w:gutter=\"0\"/></w:sectPr></w:body></w:document>");
        }

        public static void WriteDocx(Stream stream, IEnumerable<string> lines) => WriteDocx(stream, string.Concat(lines.Select(l => DocxParagraph(l))));

        internal static void Entry(ZipArchive zip, string name, string text)
        {
            using Stream s = zip.CreateEntry(name).Open();
            byte[] bytes = new UTF8Encoding(false).GetBytes(text);
            s.Write(bytes, 0, bytes.Length);
        }

        // XLSX: one sheet, strings inline, numbers as numbers, dates as numbers with a date style.
        public static void WriteXlsx(Stream stream, IEnumerable<object[]> rows, string sheetName = "Sheet1") => WriteXlsx(stream, [(sheetName, rows)]);

        public static void WriteXlsx(Stream stream, IEnumerable<(string Name, IEnumerable<object[]> Rows)> sheets)
        {
            using ZipArchive zip = new(stream, ZipArchiveMode.Create, true);
            var list = sheets.ToList();
            StringBuilder types = new(), wbSheets = new(), wbRels = new();
            for (int i = 1; i <= list.Count; i++)
            {
                types.Append($"<Override PartName=\"/xl/worksheets/sheet{i}.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/>");
                wbSheets.Append($"<sheet name=\"{SecurityElement.Escape(list[i - 1].Name)}\" sheetId=\"{i}\" r:id=\"rId{i}\"/>");
                wbRels.Append($"<Relationship Id=\"rId{i}\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet\" Target=\"worksheets/sheet{i}.xml\"/>");
                StringBuilder sheet = new("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>");
                int r = 0;
                foreach (object[] row in list[i - 1].Rows)
                {
                    r++;
                    sheet.Append($"<row r=\"{r}\">");
                    for (int c = 0; c < row.Length; c++)
                        sheet.Append(XlsxCell(CellName(c, r), row[c]));
                    sheet.Append("</row>");
                }
                Entry(zip, $"xl/worksheets/sheet{i}.xml", sheet.Append("</sheetData></worksheet>").ToString());
            }
            wbRels.Append($"<Relationship Id=\"rId{list.Count + 1}\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/styles\" Target=\"styles.xml\"/>");
            Entry(zip, "[Content_Types].xml", "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/><Override PartName=\"/xl/styles.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.styles+xml\"/>" + types + "</Types>");
            Entry(zip, "_rels/.rels", "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
            Entry(zip, "xl/workbook.xml", "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\"><sheets>" + wbSheets + "</sheets></workbook>");
            Entry(zip, "xl/_rels/workbook.xml.rels", "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">" + wbRels + "</Relationships>");
            Entry(zip, "xl/styles.xml", "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><styleSheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><numFmts count=\"1\"><numFmt numFmtId=\"164\" formatCode=\"dd/mm/yyyy hh:mm\"/></numFmts><fonts count=\"1\"><font><sz val=\"11\"/><name val=\"Calibri\"/></font></fonts><fills count=\"2\"><fill><patternFill patternType=\"none\"/></fill><fill><patternFill patternType=\"gray125\"/></fill></fills><borders count=\"1\"><border><left/><right/><top/><bottom/><diagonal/></border></borders><cellStyleXfs count=\"1\"><xf numFmtId=\"0\" fontId=\"0\" fillId=\"0\" borderId=\"0\"/></cellStyleXfs><cellXfs count=\"3\"><xf numFmtId=\"0\" fontId=\"0\" fillId=\"0\" borderId=\"0\" xfId=\"0\"/><xf numFmtId=\"14\" fontId=\"0\" fillId=\"0\" borderId=\"0\" xfId=\"0\" applyNumberFormat=\"1\"/><xf numFmtId=\"164\" fontId=\"0\" fillId=\"0\" borderId=\"0\" xfId=\"0\" applyNumberFormat=\"1\"/></cellXfs></styleSheet>");
        }

        static string XlsxCell(string name, object value) => value switch
        {
            null or DBNull => string.Empty,
            bool b => $"<c r=\"{name}\" t=\"b\"><v>{(b ? 1 : 0)}</v></c>",
            DateTime d => $"<c r=\"{name}\" s=\"{(d.TimeOfDay == TimeSpan.Zero ? 1 : 2)}\"><v>{d.ToOADate().ToString(System.Globalization.CultureInfo.InvariantCulture)}</v></c>",
            byte or sbyte or short or ushort or int or uint or long or ulong or float or double or decimal =>
                $"<c r=\"{name}\"><v>{Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture)}</v></c>",
            _ => $"<c r=\"{name}\" t=\"inlineStr\"><is><t xml:space=\"preserve\">{SecurityElement.Escape(value.ToString())}</t></is></c>"
        };

        public static string CellName(int column, int row)
        {
            string letters = string.Empty;
            for (int c = column + 1; c > 0; c = (c - 1) / 26) letters = (char)('A' + (c - 1) % 26) + letters;
            return letters + row;
        }

        // PDF: text lines on A4 pages in a TrueType font of the machine (embedded subset, Identity-H glyph ids, ToUnicode map for text extraction).
        public static void WritePdf(Stream stream, IEnumerable<string> lines, string title = null)
        {
            const int perPage = 60;
            PdfFont font = PdfFont.Default;
            // Lines wider than the page (A4 less 50 pt each side, at 10 pt) go on over the next lines.
            List<string> all = lines.SelectMany(l => (l ?? string.Empty).Replace("\r", "").Replace("\t", "    ").Split('\n'))
                .SelectMany(l => Wrap(l, c => font.Width(font.Glyph(c)) / 100.0, 495)).ToList();
            List<List<string>> pages = [];
            for (int i = 0; i < all.Count || pages.Count == 0; i += perPage) pages.Add(all.Skip(i).Take(perPage).ToList());
            SortedDictionary<ushort, char> used = [];
            foreach (char c in all.SelectMany(l => l)) if (font.Glyph(c) != 0) used[font.Glyph(c)] = c;
            Encoding ascii = Encoding.ASCII;
            List<byte[]> objects = [];
            int pageBase = 8;
            string name = "/MTSUBS+" + font.Name;
            objects.Add(ascii.GetBytes("<< /Type /Catalog /Pages 2 0 R >>"));
            objects.Add(ascii.GetBytes("<< /Type /Pages /Kids [" + string.Join(" ", pages.Select((_, i) => $"{pageBase + i * 2} 0 R")) + $"] /Count {pages.Count} >>"));
            objects.Add(ascii.GetBytes($"<< /Type /Font /Subtype /Type0 /BaseFont {name} /Encoding /Identity-H /DescendantFonts [4 0 R] /ToUnicode 7 0 R >>"));
            objects.Add(ascii.GetBytes($"<< /Type /Font /Subtype /CIDFontType2 /BaseFont {name} /CIDSystemInfo << /Registry (Adobe) /Ordering (Identity) /Supplement 0 >> /FontDescriptor 5 0 R /CIDToGIDMap /Identity /DW {font.Width(0)} /W [" +
                string.Concat(used.Keys.Select(g => $"{g} [{font.Width(g)}] ")) + "] >>"));
            objects.Add(ascii.GetBytes($"<< /Type /FontDescriptor /FontName {name} /Flags 32 /FontBBox [{font.Scale(font.XMin)} {font.Scale(font.YMin)} {font.Scale(font.XMax)} {font.Scale(font.YMax)}] /ItalicAngle 0 /Ascent {font.Scale(font.Ascent)} /Descent {font.Scale(font.Descent)} /CapHeight {font.Scale(font.Ascent)} /StemV 80 /FontFile2 6 0 R >>"));
            byte[] file = font.Subset(used.Keys);
            objects.Add([.. ascii.GetBytes($"<< /Length {file.Length} /Filter /FlateDecode >>\nstream\n"), .. file, .. ascii.GetBytes("\nendstream")]);
            StringBuilder cmap = new("/CIDInit /ProcSet findresource begin 12 dict begin begincmap /CIDSystemInfo << /Registry (Adobe) /Ordering (UCS) /Supplement 0 >> def /CMapName /Adobe-Identity-UCS def /CMapType 2 def 1 begincodespacerange <0000> <FFFF> endcodespacerange\n");
            foreach (var chunk in used.Select((u, i) => (u, i)).GroupBy(x => x.i / 100))
                cmap.Append($"{chunk.Count()} beginbfchar\n").Append(string.Concat(chunk.Select(x => $"<{x.u.Key:X4}> <{(int)x.u.Value:X4}>\n"))).Append("endbfchar\n");
            byte[] map = ascii.GetBytes(cmap.Append("endcmap CMapName currentdict /CMap defineresource pop end end").ToString());
            objects.Add([.. ascii.GetBytes($"<< /Length {map.Length} >>\nstream\n"), .. map, .. ascii.GetBytes("\nendstream")]);
            foreach (List<string> page in pages)
            {
                StringBuilder content = new("BT /F1 10 Tf 12 TL 50 800 Td ");
                foreach (string line in page)
                    content.Append('<').Append(string.Concat(line.Select(c => font.Glyph(c).ToString("X4")))).Append("> Tj T* ");
                content.Append("ET");
                byte[] body = ascii.GetBytes(content.ToString());
                objects.Add(ascii.GetBytes($"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents {objects.Count + 2} 0 R >>"));
                objects.Add([.. ascii.GetBytes($"<< /Length {body.Length} >>\nstream\n"), .. body, .. ascii.GetBytes("\nendstream")]);
            }
            if (title != null) objects.Add(ascii.GetBytes("<< /Title <FEFF" + string.Concat(title.Select(c => ((int)c).ToString("X4"))) + "> >>"));
            MemoryStream ms = new();
            void Write(string s) { byte[] b = ascii.GetBytes(s); ms.Write(b, 0, b.Length); }
            Write("%PDF-1.4\n");
            List<long> offsets = [];
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(ms.Position);
                Write($"{i + 1} 0 obj\n");
                ms.Write(objects[i], 0, objects[i].Length);
                Write("\nendobj\n");
            }
            long xref = ms.Position;
            Write($"xref\n0 {objects.Count + 1}\n0000000000 65535 f \n" + string.Concat(offsets.Select(o => $"{o:D10} 00000 n \n")));
            Write($"trailer\n<< /Size {objects.Count + 1} /Root 1 0 R" + (title != null ? $" /Info {objects.Count} 0 R" : "") + $" >>\nstartxref\n{xref}\n%%EOF\n");
            ms.Position = 0;
            ms.CopyTo(stream);
        }

        // Text lines of a PDF written above (hex glyph strings read through the ToUnicode map) or of any PDF whose text shows in plain strings.
        public static List<string> ReadPdfText(Stream stream)
        {
            string text = Encoding.GetEncoding(1252).GetString(ReadAll(stream));
            Dictionary<string, char> map = [];
            foreach (Match block in Regex.Matches(text, @"beginbfchar(.*?)endbfchar", RegexOptions.Singleline))
                foreach (Match m in Regex.Matches(block.Groups[1].Value, @"<([0-9A-Fa-f]+)>\s*<([0-9A-Fa-f]{4})"))
                    map[m.Groups[1].Value.ToUpperInvariant()] = (char)Convert.ToInt32(m.Groups[2].Value, 16);
            List<string> lines = [];
            foreach (Match m in Regex.Matches(text, @"(?:\(((?:\\.|[^\\)])*)\)|<([0-9A-Fa-f\s]*)>)\s*Tj"))
            {
                string hex = Regex.Replace(m.Groups[2].Value, @"\s", "").ToUpperInvariant();
                lines.Add(m.Groups[2].Success
                    ? string.Concat(Enumerable.Range(0, hex.Length / 4).Select(i => map.TryGetValue(hex.Substring(i * 4, 4), out char c) ? c : map.Count == 0 ? (char)Convert.ToInt32(hex.Substring(i * 4, 4), 16) : '?'))
                    : Regex.Replace(m.Groups[1].Value, @"\\(.)", "$1"));
            }
            return lines;
        }

        internal static byte[] ReadAll(Stream stream)
        {
            MemoryStream ms = new();
            stream.CopyTo(ms);
            return ms.ToArray();
        }

        public static Bitmap Render(IEnumerable<string> lines, int width = 827)
        {
            List<string> list = lines.ToList();
            using Font font = new("Tahoma", 9f);
            Bitmap bitmap = new(width, Math.Max(40, 20 + list.Count * 16));
            using Graphics g = Graphics.FromImage(bitmap);
            g.Clear(Color.White);
            for (int i = 0; i < list.Count; i++) g.DrawString(list[i], font, Brushes.Black, 10, 10 + i * 16);
            return bitmap;
        }

        public static void WriteImage(Stream stream, IEnumerable<string> lines, ImageFormat format = null)
        {
            using Bitmap bitmap = Render(lines);
            bitmap.Save(stream, format ?? ImageFormat.Png);
        }

        // Writes by the file's extension.
        public static void Export(string path, string title, IEnumerable<string> lines)
        {
            using FileStream fs = File.Create(path);
            switch (Path.GetExtension(path).ToLowerInvariant())
            {
                case ".pdf": WritePdf(fs, lines, title); break;
                case ".docx": WriteDocx(fs, lines); break;
                case ".xlsx": case ".xls": WriteXlsx(fs, lines.Select(l => new object[] { l })); break;
                case ".csv": WriteCsv(fs, lines.Select(l => new object[] { l })); break;
                case ".html": case ".htm": WriteHtml(fs, title, lines); break;
                case ".mht": WriteMht(fs, title, lines); break;
                case ".rtf": WriteRtf(fs, lines); break;
                case ".png": WriteImage(fs, lines, ImageFormat.Png); break;
                case ".jpg": case ".jpeg": WriteImage(fs, lines, ImageFormat.Jpeg); break;
                case ".bmp": WriteImage(fs, lines, ImageFormat.Bmp); break;
                default: WriteText(fs, lines); break;
            }
        }

        public const string ExportFilter = "PDF (*.pdf)|*.pdf|Word (*.docx)|*.docx|Excel (*.xlsx)|*.xlsx|CSV (*.csv)|*.csv|HTML (*.html)|*.html|RTF (*.rtf)|*.rtf|PNG (*.png)|*.png|Text (*.txt)|*.txt";

        // The line cut into lines no wider than max, at the last space that fits where there is one.
        static IEnumerable<string> Wrap(string line, Func<char, double> width, double max)
        {
            while (true)
            {
                double used = 0;
                int fit = 0;
                while (fit < line.Length && (used += width(line[fit])) <= max) fit++;
                if (fit == line.Length) break;
                int cut = line.LastIndexOf(' ', fit);
                if (cut <= 0) cut = Math.Max(fit, 1);
                yield return line.Substring(0, cut).TrimEnd();
                line = line.Substring(cut).TrimStart();
            }
            yield return line;
        }

        // Prints the lines on the named printer (the default one when null); pagePrinted runs after each page.
        public static void Print(IEnumerable<string> lines, string printerName = null, string title = null, Action<int> pagePrinted = null, bool landscape = false)
        {
            List<string> list = lines.ToList();
            using PrintDocument document = new() { DocumentName = title ?? string.Empty };
            if (!string.IsNullOrEmpty(printerName)) document.PrinterSettings.PrinterName = printerName;
            document.DefaultPageSettings.Landscape = landscape;
            int next = 0, page = 0;
            document.BeginPrint += (_, _) => { next = 0; page = 0; };
            document.PrintPage += (_, e) =>
            {
                using Font font = new("Tahoma", 9f);
                float y = e.MarginBounds.Top, h = font.GetHeight(e.Graphics);
                // A long line goes on over the next lines within the margins.
                while (next < list.Count)
                {
                    SizeF size = e.Graphics.MeasureString(list[next], font, e.MarginBounds.Width);
                    if (y + Math.Max(size.Height, h) > e.MarginBounds.Bottom && y > e.MarginBounds.Top) break;
                    e.Graphics.DrawString(list[next++], font, Brushes.Black, new RectangleF(e.MarginBounds.Left, y, e.MarginBounds.Width, Math.Max(size.Height, h)));
                    y += Math.Max(size.Height, h);
                }
                e.HasMorePages = next < list.Count;
                pagePrinted?.Invoke(++page);
            };
            document.Print();
        }

        // A plain preview window: the text, with Print and Save buttons. It draws its own title bar with a close box (as a tool
        // window, also where no window manager decorates it), and Escape closes it.
        public static Form PreviewForm(string title, Func<IEnumerable<string>> lines, Action<IEnumerable<string>, string> print)
        {
            Form form = new() { Text = title ?? string.Empty, Width = 900, Height = 700, StartPosition = FormStartPosition.CenterScreen, FormBorderStyle = FormBorderStyle.SizableToolWindow, KeyPreview = true };
            form.KeyDown += (_, e) => { if (e.KeyCode == Keys.Escape) form.Close(); };
            TextBox text = new() { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill, Font = new Font(FontFamily.GenericMonospace, 9f) };
            ToolStrip bar = new() { Dock = DockStyle.Top };
            void Fill() => text.Lines = lines().ToArray();
            bar.Items.Add("Εκτύπωση", null, (_, _) =>
            {
                using PrintDialog dialog = new() { UseEXDialog = true };
                if (dialog.ShowDialog(form) == DialogResult.OK)
                    print(text.Lines, dialog.PrinterSettings.PrinterName);
            });
            bar.Items.Add("Αποθήκευση", null, (_, _) =>
            {
                using SaveFileDialog dialog = new() { Filter = ExportFilter, FileName = title ?? string.Empty };
                if (dialog.ShowDialog(form) == DialogResult.OK) Export(dialog.FileName, title, text.Lines);
            });
            form.Controls.Add(text);
            form.Controls.Add(bar);
            form.Load += (_, _) => Fill();
            form.Shown += (_, _) => text.Select(0, 0);
            return form;
        }
    }
}
