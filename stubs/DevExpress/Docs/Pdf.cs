// Stand-in for DevExpress Pdf: a PDF processor and viewer that read the text lines of a PDF and print them
using System.Drawing.Printing;
using System.Windows.Forms;
using DevExpress.XtraPrinting.Native;

namespace DevExpress.Pdf
{
    public class PdfPrinterSettings
    {
        public PdfPrinterSettings() { }
        public PdfPrinterSettings(PrinterSettings settings) { Settings = settings; }
        public PrinterSettings Settings { get; } = new();
    }

    public class PdfDocumentProcessor : IDisposable
    {
        public List<string> Lines { get; private set; } = [];
        public string FileName { get; private set; }
        public void CreateEmptyDocument() { Lines = []; FileName = null; }
        public void LoadDocument(string path) { using FileStream fs = File.OpenRead(path); LoadDocument(fs); FileName = path; }
        /// <summary>
        /// Only the text lines of the PDF are kept, so SaveDocument and Print work from plain text,
        /// unlike the DevExpress processor, which keeps the whole document.
        /// </summary>
        public void LoadDocument(Stream stream)
        {
            byte[] bytes = DocumentWriter.ReadAll(stream);
            if (bytes.Length < 5 || System.Text.Encoding.ASCII.GetString(bytes, 0, 5) != "%PDF-") throw new InvalidDataException("The file is not a PDF document.");
            Lines = DocumentWriter.ReadPdfText(new MemoryStream(bytes));
        }
        public string Text => string.Join(Environment.NewLine, Lines);
        public void SaveDocument(string path) { using FileStream fs = File.Create(path); SaveDocument(fs); }
        public void SaveDocument(Stream stream) => DocumentWriter.WritePdf(stream, Lines);
        public void Print(PdfPrinterSettings settings) => DocumentWriter.Print(Lines, settings?.Settings?.PrinterName, FileName);
        public void Dispose() { }
    }
}

namespace DevExpress.XtraPdfViewer
{
    /// <summary>
    /// Pages appear only as plain text lines in a text box, unlike the DevExpress viewer, which
    /// renders them.
    /// </summary>
    public class PdfViewer : UserControl
    {
        readonly TextBox _text = new() { Multiline = true, ReadOnly = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Both };
        readonly DevExpress.Pdf.PdfDocumentProcessor _processor = new();
        public PdfViewer() { Controls.Add(_text); }
        public void LoadDocument(string path) { _processor.LoadDocument(path); _text.Lines = _processor.Lines.ToArray(); }
        public void LoadDocument(Stream stream) { _processor.LoadDocument(stream); _text.Lines = _processor.Lines.ToArray(); }
        public void CloseDocument() { _processor.CreateEmptyDocument(); _text.Clear(); }
        public void Print() => _processor.Print(new DevExpress.Pdf.PdfPrinterSettings());
    }
}
