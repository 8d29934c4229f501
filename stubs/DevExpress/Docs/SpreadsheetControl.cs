// Stand-in for DevExpress XtraSpreadsheet: a spreadsheet control (a grid per worksheet) over the workbook stand-in
using System.Windows.Forms;
using DevExpress.Spreadsheet;

namespace DevExpress.XtraSpreadsheet
{
    public class SpreadsheetSaveOptions { public string CurrentFileName { get; set; } = string.Empty; public DocumentFormat CurrentFormat { get; set; } = DocumentFormat.Xlsx; }
    public class SpreadsheetControlOptions { public SpreadsheetSaveOptions Save { get; } = new(); }

    public class SpreadsheetControl : UserControl
    {
        readonly TabControl _tabs = new() { Dock = DockStyle.Fill, Alignment = TabAlignment.Bottom };
        bool _filling;

        public SpreadsheetControl()
        {
            Controls.Add(_tabs);
            Fill();
        }

        public Workbook Document { get; private set; } = new();
        public IWorkbook Workbook => Document;
        public SpreadsheetControlOptions Options { get; } = new();
        /// <summary>
        /// ReadOnly is used only when the grids are built, on creating or loading a document, so
        /// changing it later leaves the grids already shown editable or locked as before; the
        /// library applies it to the shown sheet at once.
        /// </summary>
        public bool ReadOnly { get; set; }
        public bool Modified { get => Document.Modified; set => Document.Modified = value; }
        public Worksheet ActiveWorksheet => Document.ActiveWorksheet;
        public event EventHandler DocumentLoaded, ModifiedChanged;

        public void CreateNewDocument() { Document = new Workbook(); Options.Save.CurrentFileName = string.Empty; Fill(); }
        public bool LoadDocument(string fileName)
        {
            Document.LoadDocument(fileName);
            Options.Save.CurrentFileName = fileName;
            Options.Save.CurrentFormat = DevExpress.Spreadsheet.Workbook.FormatOf(fileName);
            Fill();
            return true;
        }
        public bool LoadDocument(Stream stream, DocumentFormat format)
        {
            Document.LoadDocument(stream, format);
            Options.Save.CurrentFileName = string.Empty;
            Options.Save.CurrentFormat = format;
            Fill();
            return true;
        }

        public bool SaveDocument()
        {
            string fileName = Options.Save.CurrentFileName;
            if (string.IsNullOrEmpty(fileName))
            {
                using SaveFileDialog dialog = new() { Filter = "Excel (*.xlsx)|*.xlsx|CSV (*.csv)|*.csv", DefaultExt = "xlsx" };
                if (dialog.ShowDialog(FindForm()) != DialogResult.OK) return false;
                fileName = dialog.FileName;
            }
            SaveDocument(fileName);
            return true;
        }
        public void SaveDocument(string fileName)
        {
            Document.SaveDocument(fileName);
            Options.Save.CurrentFileName = fileName;
            ModifiedChanged?.Invoke(this, EventArgs.Empty);
        }
        public void SaveDocument(Stream stream, DocumentFormat format) => Document.SaveDocument(stream, format);

        void Fill()
        {
            _filling = true;
            _tabs.TabPages.Clear();
            foreach (Worksheet sheet in Document.Worksheets)
            {
                DataGridView grid = new() { Dock = DockStyle.Fill, AllowUserToAddRows = false, ReadOnly = ReadOnly, RowHeadersWidth = 56 };
                CellRange used = sheet.GetUsedRange();
                // Unlike the library's Excel-sized sheet, each grid has only the used rows plus 20
                // (at least 70) and the used columns plus 2 (at least 12), so cells beyond them
                // cannot be reached.
                int rows = Math.Max(used.BottomRowIndex + 1, 50) + 20, columns = Math.Max(used.RightColumnIndex + 1, 10) + 2;
                for (int c = 0; c < columns; c++) grid.Columns.Add("c" + c, DevExpress.XtraPrinting.Native.DocumentWriter.CellName(c, 1).TrimEnd('1'));
                grid.Rows.Add(rows);
                for (int r = 0; r < rows; r++) grid.Rows[r].HeaderCell.Value = (r + 1).ToString();
                foreach (Cell cell in used)
                    if (!cell.Value.IsEmpty) grid[cell.ColumnIndex, cell.RowIndex].Value = cell.Value.ToString();
                grid.CellValueChanged += (_, e) =>
                {
                    if (_filling || e.RowIndex < 0) return;
                    string text = Convert.ToString(grid[e.ColumnIndex, e.RowIndex].Value);
                    sheet[e.RowIndex, e.ColumnIndex].Value = double.TryParse(text, out double d) ? d : DateTime.TryParse(text, out DateTime t) ? t : (CellValue)text;
                    ModifiedChanged?.Invoke(this, EventArgs.Empty);
                };
                TabPage page = new(sheet.Name);
                page.Controls.Add(grid);
                _tabs.TabPages.Add(page);
            }
            _filling = false;
            DocumentLoaded?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace DevExpress.XtraSpreadsheet.Commands { internal static class Placeholder { } }
namespace DevExpress.XtraSpreadsheet.Forms { internal static class Placeholder { } }
