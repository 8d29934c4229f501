/*
 * A dialog control that lists members' payroll debts up to a chosen date for a chosen payment
 * type, and saves them to a CSV file. The constructor builds the grid and the payment type lookup,
 * then attaches both editors to LoadDebts, so every change reloads from a new session. LoadDebts
 * keeps the raw PayrollDebt records in _debts and shows them as DebtRow items built by ToRow, with
 * debts left out of the file sorted first and painted red. DialogClose works from _debts and
 * _until as they stood after the last load, asks for confirmation when debts are left out, and
 * closes only after the file is saved.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using MelsaTor.Core.Entities.Accounting;
using MelsaTor.Core.Entities.Satellites;
using MelsaTor.Core.Entities.Transactors;
using Framework;
using Framework.Attributes;
using Framework.Enums;
using Framework.Win;
using Framework.Win.Controls.Base;
using Framework.Win.Objects;
using Framework.XPO;
using MelsaTor.Win.Localization;
using DXSkinColors = DevExpress.LookAndFeel.DXSkinColors;

namespace MelsaTor.Win.Controls.Dialog
{
    /// <summary>
    /// Izvoz dugovanja članova po platnim spiskovima u fajl za određeni obračun.
    /// </summary>
    [HelpPage("installment", "payroll-export")]
    public class xucPayrollDebtExport : DialogUserControl
    {
        private IContainer components;
        private LayoutControl layoutControl;
        private LayoutControlGroup Root;
        private GridControl gridControl;
        private GridView gridView;
        private LookUpEdit luePaymentType;
        private DateEdit deUntil;
        private LayoutControlItem lciUntil;
        private LayoutControlItem lciPaymentType;
        private LayoutControlItem lciGrid;
        /// <summary>
        /// Records from the last load. DialogClose splits this list by IsInFile for its messages,
        /// but passes the whole list, left-out debts included, to Save.
        /// </summary>
        private List<PayrollDebt> _debts = new List<PayrollDebt>();
        /// <summary>
        /// Set only when a load runs with both a date and a payment type. It supplies both the file
        /// name date and the date passed to Save.
        /// </summary>
        private DateTime _until;

        /// <summary>
        /// Constructor.
        /// </summary>
        public xucPayrollDebtExport()
        {
            InitializeComponent();
            LayoutControl = layoutControl;
            lciUntil.Text = Generic.DebtsUntil + ":";
            lciPaymentType.Text = typeof(PaymentType).GetCaption(CaptionType.Singular) + ":";
            Initialize();
            GridViewHelper.Init(gridView, true);
            CreateColumns();
            LoadPaymentTypes();
            // Both starting values are set before the handlers are attached: today's date, and the
            // single payment type if LoadPaymentTypes picked one. Neither triggers a load, so the
            // explicit call below does the first load exactly once.
            deUntil.EditValue = DateTime.Today;
            deUntil.EditValueChanged += (s, e) => LoadDebts();
            luePaymentType.EditValueChanged += (s, e) => LoadDebts();
            LoadDebts();
        }

        /// <summary>
        /// Učitava tip obračuna i podešava izbor ako postoji samo jedan.
        /// </summary>
        private void LoadPaymentTypes()
        {
            using (var session = XPOHelper.CreateSession())
            {
                // ToList runs while the session is still open, so the lookup holds plain id/name
                // pairs rather than objects tied to a disposed session.
                var types = new XPCollection<PaymentType>(session)
                    .OrderBy(type => type.Name)
                    .Select(type => new KeyValuePair<int, string>(type.PaymentTypeId, type.Name))
                    .ToList();
                luePaymentType.Properties.DataSource = types;
                luePaymentType.Properties.ValueMember = "Key";
                luePaymentType.Properties.DisplayMember = "Value";
                luePaymentType.Properties.Columns.Add(new LookUpColumnInfo("Value"));
                luePaymentType.Properties.ShowHeader = false;
                luePaymentType.Properties.ShowFooter = false;
                luePaymentType.Properties.NullText = string.Empty;
                // With several types nothing is preselected and EditValue stays null. LoadDebts
                // then shows an empty grid until the user picks a type.
                if (types.Count == 1) luePaymentType.EditValue = types[0].Key;
            }
        }

        /// <summary>
        /// Kreira kolone tabele: šifra, prezime i ime, dugovanja, potražnja, iznos, beleška.
        /// </summary>
        private void CreateColumns()
        {
            gridView.Columns.AddVisible("PayrollCode", typeof(Member).GetDBItemPropertyCaption("PayrollCode"));
            gridView.Columns.AddVisible("LastName", typeof(Person).GetDBItemPropertyCaption("LastName"));
            gridView.Columns.AddVisible("FirstName", typeof(Person).GetDBItemPropertyCaption("FirstName"));
            // The three amount columns share one number format and a footer sum. Amount is null
            // for left-out rows and Credit is null when zero, so those cells stay blank.
            foreach ((string Name, string Caption) in new[]
            {
                ("Debts", typeof(Installment).GetCaption(CaptionType.Plural)),
                ("Credit", Generic.Credit),
                ("Amount", typeof(Installment).GetDBItemPropertyCaption("Amount"))
            })
            {
                var column = gridView.Columns.AddVisible(Name, Caption);
                column.DisplayFormat.FormatType = FormatType.Numeric;
                column.DisplayFormat.FormatString = "#,##0.00";
                column.Summary.Add(SummaryItemType.Sum, Name, "{0:#,##0.00}");
            }
            gridView.Columns.AddVisible("Notes", typeof(Core.Entities.Accounting.Transaction).GetDBItemPropertyCaption("Notes"));
            gridView.OptionsBehavior.Editable = false;
            gridView.OptionsView.ShowFooter = true;
            gridView.OptionsSelection.EnableAppearanceFocusedRow = false;
            gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            gridView.RowStyle += (s, e) =>
            {
                // IsInFile is derived from Amount having a value, which ToRow sets only for debts
                // that go into the file.
                if (gridView.GetRow(e.RowHandle) is DebtRow row && !row.IsInFile)
                {
                    e.Appearance.ForeColor = DXSkinColors.ForeColors.Critical;
                }
            };
        }

        /// <summary>
        /// Učitava dugovanja članova za izabrani rok i obračun.
        /// </summary>
        private void LoadDebts()
        {
            // Clearing first means that a missing date or payment type leaves an empty grid.
            // DialogClose then finds nothing to export.
            _debts = [];
            if (deUntil.EditValue is DateTime until && luePaymentType.EditValue is int paymentTypeId)
            {
                _until = until;
                // The wait form is closed in finally, so an exception thrown by Load or session
                // creation does not leave it on screen.
                Functions.ShowWaitForm(null, Framework.Win.Localization.Generic.LoadingData);
                try
                {
                    using var session = XPOHelper.CreateSession();
                    _debts = PayrollDebtExport.Load(session, until, paymentTypeId);
                }
                finally
                {
                    Functions.CloseWaitForm();
                }
            }
            // Ordering by a bool puts false first, so left-out debts appear at the top. OrderBy is
            // stable, so Load's order is kept within each group.
            gridControl.DataSource = _debts
                .OrderBy(debt => debt.IsInFile)
                .Select(ToRow)
                .ToList();
            gridView.BestFitColumns();
        }

        /// <summary>
        /// Mapira dugovanje člana u red tabele.
        /// </summary>
        /// <param name="debt">Dugovanje člana.</param>
        private static DebtRow ToRow(PayrollDebt debt)
        {
            var notes = new List<string>();
            // Example: a debt of 1500 that is not in the file gets the no-code note formatted with
            // 1500. Its row Amount becomes null. If the member is also inactive, both notes are
            // joined with ", ".
            if (!debt.IsInFile) notes.Add(string.Format(Generic.PayrollDebtNoCode, debt.Amount));
            if (!debt.IsActive) notes.Add(Generic.InactiveMember);
            return new DebtRow
            {
                PayrollCode = debt.PayrollCode,
                LastName = debt.LastName,
                FirstName = debt.FirstName,
                Debts = debt.Debts,
                Credit = debt.Credit != 0 ? debt.Credit : null,
                Amount = debt.IsInFile ? debt.Amount : null,
                Notes = string.Join(", ", notes)
            };
        }

        /// <summary>
        /// Snima CSV fajl sa dugovanjima i zatvara dijalog.
        /// </summary>
        public override void DialogClose()
        {
            var caption = Generic.ExportPayrollDebts;
            // The two lists split _debts on IsInFile. They are used only for the counts and sums
            // shown in the messages.
            var debts = _debts.Where(debt => debt.IsInFile).ToList();
            var leftOut = _debts.Where(debt => !debt.IsInFile).ToList();
            // With nothing to export, the message is shown and the dialog stays open.
            if (debts.Count == 0)
            {
                Functions.ShowMessage(Generic.PayrollDebtsNothingToExport, caption, MessageBoxIcon.Information,
                    DialogResult.OK);
                return;
            }
            if (leftOut.Count > 0)
            {
                // Example: two left-out debts of 100 and 250 give a warning with 2 and 350. Any
                // answer other than Yes keeps the dialog open without saving.
                if (Functions.ShowMessage(string.Format(Generic.PayrollDebtsLeftOut, leftOut.Count,
                    leftOut.Sum(debt => debt.Amount)), caption, MessageBoxIcon.Warning,
                    DialogResult.Yes, DialogResult.No) != DialogResult.Yes) return;
            }
            using var dialog = new XtraSaveFileDialog();
            // The suggested name ends with the load date formatted as yyyy-MM-dd, followed by
            // .csv.
            dialog.FileName = $"{Generic.PayrollDebtsFileName} {_until:yyyy-MM-dd}.csv";
            dialog.Filter = "CSV (*.csv)|*.csv";
            dialog.DefaultExt = "csv";
            // Cancelling the save dialog leaves this dialog open and writes nothing.
            if (dialog.ShowDialog() != DialogResult.OK) return;
            // Only IOException is handled: its message is shown and the dialog stays open, so the
            // user can try another file. Other exceptions propagate.
            try
            {
                PayrollDebtExport.Save(dialog.FileName, _debts, _until);
            }
            catch (System.IO.IOException ex)
            {
                Functions.ShowMessage(ex.Message, caption, MessageBoxIcon.Error, DialogResult.OK);
                return;
            }
            // The count and sum cover only the debts in the file, matching the Amount footer in
            // the grid.
            Functions.ShowMessage(string.Format(Generic.PayrollDebtsSaved, debts.Count,
                debts.Sum(debt => debt.Amount)), caption, MessageBoxIcon.Information, DialogResult.OK);
            // Reached only after a successful save, so the dialog closes only once the file is
            // written.
            base.DialogClose();
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer component container, if one was created, before the base
            // control releases its own resources.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The editors and grid are placed inside the layout control, and each layout item binds
        /// one of them. BeginInit/EndInit and Suspend/ResumeLayout bracket the settings so they are
        /// applied together.
        /// </summary>
        private void InitializeComponent()
        {
            layoutControl = new LayoutControl();
            gridControl = new GridControl();
            gridView = new GridView();
            luePaymentType = new LookUpEdit();
            deUntil = new DateEdit();
            Root = new LayoutControlGroup();
            lciUntil = new LayoutControlItem();
            lciPaymentType = new LayoutControlItem();
            lciGrid = new LayoutControlItem();
            ((ISupportInitialize)layoutControl).BeginInit();
            layoutControl.SuspendLayout();
            ((ISupportInitialize)gridControl).BeginInit();
            ((ISupportInitialize)gridView).BeginInit();
            ((ISupportInitialize)luePaymentType.Properties).BeginInit();
            ((ISupportInitialize)deUntil.Properties.CalendarTimeProperties).BeginInit();
            ((ISupportInitialize)deUntil.Properties).BeginInit();
            ((ISupportInitialize)Root).BeginInit();
            ((ISupportInitialize)lciUntil).BeginInit();
            ((ISupportInitialize)lciPaymentType).BeginInit();
            ((ISupportInitialize)lciGrid).BeginInit();
            SuspendLayout();
            //
            // layoutControl
            //
            layoutControl.Controls.Add(gridControl);
            layoutControl.Controls.Add(luePaymentType);
            layoutControl.Controls.Add(deUntil);
            layoutControl.Dock = DockStyle.Fill;
            layoutControl.Location = new Point(0, 0);
            layoutControl.Name = "layoutControl";
            layoutControl.Root = Root;
            layoutControl.Size = new Size(900, 520);
            layoutControl.TabIndex = 0;
            //
            // gridControl
            //
            gridControl.Location = new Point(12, 36);
            gridControl.MainView = gridView;
            gridControl.Name = "gridControl";
            gridControl.Size = new Size(736, 472);
            gridControl.TabIndex = 2;
            gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { gridView });
            //
            // gridView
            //
            gridView.GridControl = gridControl;
            gridView.Name = "gridView";
            //
            // luePaymentType
            //
            luePaymentType.Location = new Point(320, 12);
            luePaymentType.Name = "luePaymentType";
            luePaymentType.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            luePaymentType.Size = new Size(428, 20);
            luePaymentType.StyleController = layoutControl;
            luePaymentType.TabIndex = 1;
            //
            // deUntil
            //
            deUntil.EditValue = null;
            deUntil.Location = new Point(100, 12);
            deUntil.Name = "deUntil";
            deUntil.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            deUntil.Properties.CalendarTimeProperties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            deUntil.Size = new Size(120, 20);
            deUntil.StyleController = layoutControl;
            deUntil.TabIndex = 0;
            //
            // Root
            //
            Root.EnableIndentsWithoutBorders = DefaultBoolean.True;
            Root.GroupBordersVisible = false;
            Root.Items.AddRange(new BaseLayoutItem[] { lciUntil, lciPaymentType, lciGrid });
            Root.Name = "Root";
            Root.Size = new Size(900, 520);
            Root.TextVisible = false;
            //
            // lciUntil
            //
            lciUntil.Control = deUntil;
            lciUntil.Location = new Point(0, 0);
            lciUntil.Name = "lciUntil";
            lciUntil.Size = new Size(220, 24);
            lciUntil.TextSize = new Size(88, 13);
            //
            // lciPaymentType
            //
            lciPaymentType.Control = luePaymentType;
            lciPaymentType.Location = new Point(220, 0);
            lciPaymentType.Name = "lciPaymentType";
            lciPaymentType.Size = new Size(520, 24);
            lciPaymentType.TextSize = new Size(88, 13);
            //
            // lciGrid
            //
            lciGrid.Control = gridControl;
            lciGrid.Location = new Point(0, 24);
            lciGrid.Name = "lciGrid";
            lciGrid.Size = new Size(740, 476);
            lciGrid.TextVisible = false;
            //
            // xucPayrollDebtExport
            //
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(layoutControl);
            Name = "xucPayrollDebtExport";
            Size = new Size(900, 520);
            ((ISupportInitialize)layoutControl).EndInit();
            layoutControl.ResumeLayout(false);
            ((ISupportInitialize)gridControl).EndInit();
            ((ISupportInitialize)gridView).EndInit();
            ((ISupportInitialize)luePaymentType.Properties).EndInit();
            ((ISupportInitialize)deUntil.Properties.CalendarTimeProperties).EndInit();
            ((ISupportInitialize)deUntil.Properties).EndInit();
            ((ISupportInitialize)Root).EndInit();
            ((ISupportInitialize)lciUntil).EndInit();
            ((ISupportInitialize)lciPaymentType).EndInit();
            ((ISupportInitialize)lciGrid).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// Red izlistavanja dugovanja.
        /// </summary>
        private sealed class DebtRow
        {
            /// <summary>Šifra za platni spisak.</summary>
            public string PayrollCode { get; init; }
            /// <summary>Prezime.</summary>
            public string LastName { get; init; }
            /// <summary>Ime.</summary>
            public string FirstName { get; init; }
            /// <summary>Dugovanja.</summary>
            public decimal Debts { get; init; }
            /// <summary>Potražnja.</summary>
            public decimal? Credit { get; init; }
            /// <summary>Iznos koji ide u fajl (null ako ostaje neizvezen).</summary>
            public decimal? Amount { get; init; }
            /// <summary>Beleška.</summary>
            public string Notes { get; init; }
            /// <summary>Da li se dugovanje ide u fajl.</summary>
            public bool IsInFile => Amount.HasValue;
        }
    }
}
