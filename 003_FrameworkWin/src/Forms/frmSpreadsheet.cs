/*
 * A ribbon window hosts a spreadsheet control that loads a workbook from a file path or from a
 * stream read as Xlsx. A select-and-close command, bound to a ribbon item, ends the dialog with
 * OK. On closing, if the control reports unsaved changes, the user is asked Yes/No/Cancel. Yes
 * saves and keeps the form open if the save fails, No closes without saving, and Cancel keeps the
 * form open.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraBars.Ribbon;    
using DevExpress.XtraPrinting;
using DevExpress.XtraSpreadsheet;
using DevExpress.XtraPrinting.Preview;
using DevExpress.XtraSpreadsheet.Commands;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.XtraSpreadsheet.Forms;
using DevExpress.Spreadsheet;

namespace Framework.Win.Forms
{
    public partial class frmSpreadsheet : RibbonForm
    {
        public frmSpreadsheet()
        {
            InitializeComponent();
            // Must run after InitializeComponent, because it binds to the ribbon item
            // bbiSelectAndClose created there.
            this.InitializeCommands();
        }

        /// <summary>
        /// Chains to the parameterless constructor so the components and commands exist before the
        /// document loads.
        /// </summary>
        public frmSpreadsheet(string fileName) : this()
        {
            this.LoadDocument(fileName);
        }
        public frmSpreadsheet(Stream stream, bool modified) : this()
        {
            this.LoadDocument(stream);
            this._modified = modified;

            // Set after loading, so the caller's flag, not the load itself, decides whether
            // closing prompts to save.
            spreadsheetControl1.Modified = modified;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        void InitializeCommands()
        {
            SelectAndCloseCommand = new DelegateCommand(doSelectAndClose, CanSelectAndClose);
            bbiSelectAndClose.BindCommand(SelectAndCloseCommand);
        }

        void doSelectAndClose()
        {
            // A ShowDialog caller sees OK, and Close still passes through OnFormClosing, so
            // unsaved changes are still prompted for.
            DialogResult = DialogResult.OK;
            Close();
        }
        public bool CanSelectAndClose()
        {
            return true;
        }

        public void LoadDocument(string fileName)
        {
            this.spreadsheetControl1.LoadDocument(fileName);
        }
        public void LoadDocument(Stream stream)
        {
            // Rewinds a stream that was already written or read to its end; this needs a seekable
            // stream.
            stream.Position = 0;
            spreadsheetControl1.LoadDocument(stream, DocumentFormat.Xlsx);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (spreadsheetControl1.Modified == true)
            {
                // Empty when the workbook came from a stream, and the prompt then leaves out the
                // file name.
                var fileName = spreadsheetControl1.Options.Save.CurrentFileName;

                String sMsg = String.Empty;
                if (String.IsNullOrEmpty(fileName) == true)
                {
                    sMsg = "Θέλετε να αποθηκεύσετε τις αλλαγές;";
                }
                else
                {
                    sMsg = "Θέλετε να αποθηκεύσετε τις αλλαγές που κάνατε στο " + "\u0027" + Path.GetFileName(fileName) + "\u0027" + ";";

                }
                    
                String sCaption = "Προειδοποίηση";
                var result = DevExpress.XtraEditors.XtraMessageBox.Show(sMsg, sCaption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);

                if (result == DialogResult.Yes)
                {
                    var res = spreadsheetControl1.SaveDocument();
                    // A false result cancels the close, so unsaved changes are not lost.
                    e.Cancel = !res;
                }
                else
                {
                    // No closes without saving; only Cancel keeps the form open.
                    e.Cancel = result == DialogResult.Cancel;
                }
            }

            base.OnFormClosing(e);
        }

        protected override void Dispose(bool disposing)
        {
            // components holds designer-created components and is null when there are none.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
