/*
 * Collects WordprocessingML in call order. Each public method appends one paragraph or table to a
 * shared body buffer, and PictureBeside also queues its image bytes, so the order of calls inside
 * the Write callback is the order on the page. Write then wraps the body, with fixed A4 page
 * settings and default styles, into a zip holding the content types, relationships, document,
 * styles and one media part per picture. An instance exists only inside Write.
 */
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Security;
using System.Text;
using DevExpress.XtraRichEdit.API.Native;

namespace MelsaTor.Core.Services;

/// <summary>
/// Builds a .docx (WordprocessingML) document: A4 with 2.5 cm margins, so the text is 16 cm wide.
/// Sizes are in points, spacing, widths and tab stops in centimetres.
/// </summary>
public sealed class WordWriter
{
    /// <summary>
    /// Twips per centimetre, that is 1440 per inch divided by 2.54. For example, a 2.5 cm margin
    /// gives 1417, the value the page margins use.
    /// </summary>
    private const float Twips = 566.93f;
    private readonly StringBuilder _body = new();
    /// <summary>
    /// Image bytes in insertion order. The n-th picture, counting from 1, is linked as rIdImage n
    /// and stored as media/image n.png.
    /// </summary>
    private readonly List<byte[]> _pictures = [];

    private WordWriter() { }

    /// <summary>Runs the build and returns the document's bytes.</summary>
    public static byte[] Write(Action<WordWriter> build)
    {
        var writer = new WordWriter();
        build(writer);
        return writer.Package();
    }

    /// <summary>Upper case as Greek writes it: the stress marks drop, the diaeresis stays.</summary>
    public static string Capitals(string text)
    {
        // Null becomes an empty string, and an empty string stays empty.
        if (string.IsNullOrEmpty(text)) return text ?? string.Empty;
        // Decomposing splits each stressed letter into a base letter plus a combining accent.
        // Dropping U+0301 and U+0341 then removes the stress while the combining diaeresis stays,
        // and recomposing at the end rejoins letters that keep their diaeresis.
        var decomposed = text.Normalize(NormalizationForm.FormD);
        var builder = new StringBuilder(decomposed.Length);
        foreach (var c in decomposed)
            if (c != '\u0301' && c != '\u0341') builder.Append(c);
        // Upper-casing uses Greek culture rules after the accents are gone, so ά becomes Α.
        return builder.ToString().ToUpper(CultureInfo.GetCultureInfo("el-GR")).Normalize(NormalizationForm.FormC);
    }

    /// <summary>A paragraph; with no text an empty line.</summary>
    public void Paragraph(string text = "", bool bold = false, bool italic = false, float size = 0,
        ParagraphAlignment alignment = ParagraphAlignment.Left, float spaceAfter = 0, bool keepWithNext = false)
    {
        _body.Append("<w:p><w:pPr>");
        if (keepWithNext) _body.Append("<w:keepNext/>");
        // Space before is always 0, and space after is converted from centimetres, so .3 cm gives
        // 170 twips.
        _body.Append("<w:spacing w:before=\"0\" w:after=\"").Append(Measure(spaceAfter)).Append("\"/>");
        _body.Append("<w:jc w:val=\"").Append(Justification(alignment)).Append("\"/></w:pPr>");
        Runs(text, bold, italic, size);
        _body.Append("</w:p>");
    }

    /// <summary>A table with a bold header row (left out when every header is empty) and one row per entry.</summary>
    public void Table(string[] headers, float[] widths, IEnumerable<string[]> rows)
    {
        // The table is as wide as the sum of its column widths and uses a fixed layout, so the
        // columns keep those widths. Every outer and inner border is a single thin black line.
        _body.Append("<w:tbl><w:tblPr><w:tblW w:w=\"").Append(Measure(widths.Sum())).Append("\" w:type=\"dxa\"/><w:tblBorders>");
        foreach (var side in new[] { "top", "left", "bottom", "right", "insideH", "insideV" })
            _body.Append("<w:").Append(side).Append(" w:val=\"single\" w:sz=\"4\" w:space=\"0\" w:color=\"000000\"/>");
        _body.Append("</w:tblBorders><w:tblLayout w:type=\"fixed\"/></w:tblPr><w:tblGrid>");
        foreach (var width in widths) _body.Append("<w:gridCol w:w=\"").Append(Measure(width)).Append("\"/>");
        _body.Append("</w:tblGrid>");
        // The header row is bold and is marked to repeat on each page. It is dropped only when
        // every header is null or empty.
        if (headers.Any(h => !string.IsNullOrEmpty(h))) Row(headers, widths, true);
        foreach (var row in rows) Row(row, widths, false);
        _body.Append("</w:tbl>");
    }

    /// <summary>One line of signature captions or names, separated by tabs and set on centred tab stops.</summary>
    public void Signatures(string tabbedLine, params float[] tabStops)
    {
        _body.Append("<w:p><w:pPr><w:tabs>");
        // Each stop centres the text that follows the matching tab on that position, so in a line
        // starting with a tab, the first piece centres on the first stop and the next piece on the
        // second.
        foreach (var stop in tabStops) _body.Append("<w:tab w:val=\"center\" w:pos=\"").Append(Measure(stop)).Append("\"/>");
        _body.Append("</w:tabs><w:spacing w:before=\"0\" w:after=\"0\"/></w:pPr>");
        Runs(tabbedLine, false, false, 0);
        _body.Append("</w:p>");
    }

    /// <summary>A picture (png) of the given width on the left, and beside it the lines in small print.</summary>
    public void PictureBeside(byte[] picture, float width, params string[] lines)
    {
        _pictures.Add(picture);
        // Extents are in EMU, 360000 per centimetre, and start out square: a width of 4 cm gives
        // 1440000 for both.
        var (cx, cy) = ((long)(width * 360000), (long)(width * 360000));
        // For a PNG, the height follows the image's own aspect ratio, read big-endian from the
        // IHDR header: width at bytes 16 to 19, height at 20 to 23. For example, a 400 by 200
        // pixel image at 4 cm gives cy 720000. Math.Max keeps a zero width from dividing by zero.
        if (picture.Length > 24 && picture[1] == 'P' && picture[2] == 'N' && picture[3] == 'G')
            cy = cx * ((picture[20] << 24) | (picture[21] << 16) | (picture[22] << 8) | picture[23]) / Math.Max(1, (picture[16] << 24) | (picture[17] << 16) | (picture[18] << 8) | picture[19]);
        // Two fixed columns, width + 0.4 cm and 15.6 cm - width, together fill the 16 cm text
        // width. The docPr id and rIdImage number use the picture count just after adding, which
        // matches the numbering in Package.
        _body.Append("<w:tbl><w:tblPr><w:tblW w:w=\"").Append(Measure(16)).Append("\" w:type=\"dxa\"/><w:tblLayout w:type=\"fixed\"/></w:tblPr><w:tblGrid><w:gridCol w:w=\"")
            .Append(Measure(width + .4f)).Append("\"/><w:gridCol w:w=\"").Append(Measure(15.6f - width)).Append("\"/></w:tblGrid><w:tr><w:tc><w:tcPr><w:tcW w:w=\"").Append(Measure(width + .4f))
            .Append("\" w:type=\"dxa\"/></w:tcPr><w:p><w:r><w:drawing><wp:inline><wp:extent cx=\"").Append(cx).Append("\" cy=\"").Append(cy).Append("\"/><wp:docPr id=\"").Append(_pictures.Count)
            .Append("\" name=\"Picture ").Append(_pictures.Count).Append("\"/><a:graphic><a:graphicData uri=\"http://schemas.openxmlformats.org/drawingml/2006/picture\"><pic:pic><pic:nvPicPr><pic:cNvPr id=\"0\" name=\"image")
            .Append(_pictures.Count).Append(".png\"/><pic:cNvPicPr/></pic:nvPicPr><pic:blipFill><a:blip r:embed=\"rIdImage").Append(_pictures.Count).Append("\"/><a:stretch><a:fillRect/></a:stretch></pic:blipFill>")
            .Append("<pic:spPr><a:xfrm><a:off x=\"0\" y=\"0\"/><a:ext cx=\"").Append(cx).Append("\" cy=\"").Append(cy).Append("\"/></a:xfrm><a:prstGeom prst=\"rect\"><a:avLst/></a:prstGeom></pic:spPr></pic:pic></a:graphicData></a:graphic></wp:inline></w:drawing></w:r></w:p></w:tc>")
            .Append("<w:tc><w:tcPr><w:tcW w:w=\"").Append(Measure(15.6f - width)).Append("\" w:type=\"dxa\"/><w:vAlign w:val=\"center\"/></w:tcPr>");
        // With no lines, one empty paragraph is still written, because a table cell must contain a
        // paragraph. The lines are set in 9 pt.
        foreach (var line in lines.DefaultIfEmpty(string.Empty))
        {
            _body.Append("<w:p><w:pPr><w:spacing w:before=\"0\" w:after=\"0\"/></w:pPr>");
            Runs(line, false, false, 9);
            _body.Append("</w:p>");
        }
        _body.Append("</w:tc></w:tr></w:tbl>");
    }

    /// <summary>
    /// Writes exactly one cell per width: missing cells come out empty, and cells beyond the number
    /// of widths are dropped.
    /// </summary>
    private void Row(string[] cells, float[] widths, bool header)
    {
        _body.Append("<w:tr>");
        if (header) _body.Append("<w:trPr><w:tblHeader/></w:trPr>");
        for (var i = 0; i < widths.Length; i++)
        {
            _body.Append("<w:tc><w:tcPr><w:tcW w:w=\"").Append(Measure(widths[i])).Append("\" w:type=\"dxa\"/></w:tcPr><w:p><w:pPr><w:spacing w:before=\"0\" w:after=\"0\"/></w:pPr>");
            Runs(i < cells.Length ? cells[i] : string.Empty, header, false, 0);
            _body.Append("</w:p></w:tc>");
        }
        _body.Append("</w:tr>");
    }

    private void Runs(string text, bool bold, bool italic, float size)
    {
        if (string.IsNullOrEmpty(text)) return;
        var properties = new StringBuilder();
        if (bold) properties.Append("<w:b/>");
        if (italic) properties.Append("<w:i/>");
        // Sizes are written in half-points, so 14 pt gives 28. A size of 0 keeps the style default
        // of 22, which is 11 pt.
        if (size > 0) properties.Append("<w:sz w:val=\"").Append((int)Math.Round(size * 2)).Append("\"/>");
        _body.Append("<w:r>");
        if (properties.Length > 0) _body.Append("<w:rPr>").Append(properties).Append("</w:rPr>");
        // The whole text goes into one run. CRLF becomes LF first, then each LF becomes a w:br and
        // each tab a w:tab.
        var lines = text.Replace("\r\n", "\n").Split('\n');
        for (var l = 0; l < lines.Length; l++)
        {
            if (l > 0) _body.Append("<w:br/>");
            var parts = lines[l].Split('\t');
            for (var p = 0; p < parts.Length; p++)
            {
                if (p > 0) _body.Append("<w:tab/>");
                // Empty pieces between tabs or breaks add no text element. Each piece is
                // XML-escaped, so characters such as & and < stay literal text.
                if (parts[p].Length > 0) _body.Append("<w:t xml:space=\"preserve\">").Append(SecurityElement.Escape(parts[p])).Append("</w:t>");
            }
        }
        _body.Append("</w:r>");
    }

    /// <summary>
    /// Rounds to whole twips, so 16 cm gives 9071.
    /// </summary>
    private static int Measure(float centimetres) => (int)Math.Round(centimetres * Twips);

    /// <summary>
    /// Justify is written as both. Any alignment other than center, right or justify is written as
    /// left.
    /// </summary>
    private static string Justification(ParagraphAlignment alignment) => alignment switch
    {
        ParagraphAlignment.Center => "center",
        ParagraphAlignment.Right => "right",
        ParagraphAlignment.Justify => "both",
        _ => "left"
    };

    private byte[] Package()
    {
        const string main = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        // A page size of 11906 by 16838 twips is A4, and margins of 1417 twips give 2.5 cm on
        // every side.
        var document = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><w:document xmlns:w=\"" + main + "\" xmlns:wp=\"http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing\"" +
            " xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\" xmlns:pic=\"http://schemas.openxmlformats.org/drawingml/2006/picture\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\"><w:body>" + _body +
            "<w:sectPr><w:pgSz w:w=\"11906\" w:h=\"16838\"/><w:pgMar w:top=\"1417\" w:right=\"1417\" w:bottom=\"1417\" w:left=\"1417\" w:header=\"708\" w:footer=\"708\" w:gutter=\"0\"/></w:sectPr></w:body></w:document>";
        // Default for every run: Calibri, 11 pt, Greek language. Paragraphs default to no space
        // after and a line spacing of 276/240, that is 1.15 lines.
        var styles = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><w:styles xmlns:w=\"" + main + "\"><w:docDefaults><w:rPrDefault><w:rPr>" +
            "<w:rFonts w:ascii=\"Calibri\" w:hAnsi=\"Calibri\" w:cs=\"Calibri\" w:eastAsia=\"Calibri\"/><w:sz w:val=\"22\"/><w:lang w:val=\"el-GR\"/></w:rPr></w:rPrDefault>" +
            "<w:pPrDefault><w:pPr><w:spacing w:after=\"0\" w:line=\"276\" w:lineRule=\"auto\"/></w:pPr></w:pPrDefault></w:docDefaults></w:styles>";
        using var stream = new MemoryStream();
        // The zip leaves the stream open and must be disposed before ToArray, so that it has
        // written its central directory by then.
        using (var zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
        {
            Entry(zip, "[Content_Types].xml", "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\">" +
                "<Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Default Extension=\"png\" ContentType=\"image/png\"/>" +
                "<Override PartName=\"/word/document.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml\"/>" +
                "<Override PartName=\"/word/styles.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.wordprocessingml.styles+xml\"/></Types>");
            Entry(zip, "_rels/.rels", "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">" +
                "<Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"word/document.xml\"/></Relationships>");
            // rId1 links the styles part, and the picture links follow the same numbering
            // PictureBeside wrote into the body.
            Entry(zip, "word/_rels/document.xml.rels", "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">" +
                "<Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/styles\" Target=\"styles.xml\"/>" +
                string.Concat(_pictures.Select((_, i) => $"<Relationship Id=\"rIdImage{i + 1}\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/image\" Target=\"media/image{i + 1}.png\"/>")) + "</Relationships>");
            Entry(zip, "word/document.xml", document);
            Entry(zip, "word/styles.xml", styles);
            for (var i = 0; i < _pictures.Count; i++)
                using (var part = zip.CreateEntry($"word/media/image{i + 1}.png").Open()) part.Write(_pictures[i], 0, _pictures[i].Length);
        }
        return stream.ToArray();
    }

    private static void Entry(ZipArchive zip, string name, string content)
    {
        // Written as UTF-8 without a byte order mark; disposing the writer also closes the zip
        // entry.
        using var writer = new StreamWriter(zip.CreateEntry(name).Open(), new UTF8Encoding(false));
        writer.Write(content);
    }
}
