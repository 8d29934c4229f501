/*
 * Drives the benefit workflow dialogs: approving or rejecting a single benefit, paying or handing
 * over approved benefits, creating a batch for one benefit kind, printing a signature list, and
 * building a board decision document or a yearly summary. The pay, hand-over, batch and decision
 * dialogs each open their own XPO session and fill a checkbox grid built by TickGrid with rows
 * from a core service. When the modal dialog closes with OK (or Yes), only the rows the user
 * ticked go back to that service. The grid, column, button, hint and Fit helpers are shared by
 * these dialogs, and column field names must match property names of the bound row objects.
 * Single-benefit changes are persisted through Commit, which saves the benefit and then commits
 * its unit of work.
 */
using Padding = System.Windows.Forms.Padding;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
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
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using DevExpress.XtraReports.UI;
using Framework;
using Framework.Objects;
using Framework.Win.Forms;
using static Framework.Win.Functions;
using Framework.Win.Objects;
using Framework.XPO;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Assemblies;
using MelsaTor.Core.Entities.Benefits;
using MelsaTor.Core.Entities.Transactors;
using MelsaTor.Core.Objects.Exceptions;
using MelsaTor.Core.Services;
using MelsaTor.Win.Localization;

namespace MelsaTor.Win.Helpers
{
    public static partial class BenefitCommands
    {
        /// <summary>
        /// SVG image paths that go with the commands below.
        /// </summary>
        public const string YearReportImage = "SvgImages/Icon Builder/Business_EuroCircled.svg";

        public const string ApproveImage = "SvgImages/Icon Builder/Actions_Check.svg";
        public const string RejectImage = "SvgImages/Icon Builder/Actions_Delete.svg";
        public const string PayImage = "SvgImages/Icon Builder/Business_Cash.svg";
        public const string HandOverImage = "SvgImages/Icon Builder/Shopping_Delivery.svg";
        public const string BatchImage = "SvgImages/Icon Builder/Shopping_Gift.svg";
        public const string SignListImage = "SvgImages/Print/Print.svg";
        public const string DecisionImage = "SvgImages/Business Objects/BO_Contract.svg";

        /// <summary>
        /// Przyznaje świadczenie na podstawie wskazanego numeru decyzji zarządu.
        /// Przed pytaniem pokazuje ostrzeżenia ze sprawdzenia świadczenia.
        /// </summary>
        public static bool Approve(IWin32Window owner, Benefit benefit)
        {
            // Returns false without any prompt when there is no benefit or it is already approved,
            // so a second call leaves the first decision untouched.
            if (benefit == null || benefit.Status == BenefitStatus.Approved) return false;

            var question = new StringBuilder(
                string.Format(Generic.BenefitApproveQuestion, benefit.Header, benefit.Amount));
            // Warnings do not block approval; they are only appended to the question as bullet
            // lines, so the user decides with them in view.
            var warnings = BenefitChecks.Of(benefit);
            if (warnings.Count > 0)
            {
                question.AppendLine().AppendLine().AppendLine(Generic.BenefitApproveWarnings);
                warnings.ForEach(w => question.AppendLine("• " + w));
            }

            // The combo starts with the benefit's current decision number; the prompt wording
            // depends on whether the combo also holds board resolutions to pick from.
            var box = DecisionEditor(benefit.Decision);
            question.AppendLine().Append(box.Properties.Items.Count > 0
                ? Generic.BenefitApproveDecisionList
                : Generic.BenefitApproveDecision);

            var args = new XtraInputBoxArgs { Owner = owner, Caption = Generic.BenefitApprove,
                Prompt = question.ToString(), Editor = box,
                DefaultResponse = box.EditValue };
            // A null result is treated as a cancelled dialog, and nothing is changed or saved.
            var value = XtraInputBox.Show(args);
            if (value == null) return false;

            // The input box may return either a picked DecisionChoice or typed text; DecisionOf
            // reduces both to the plain number before approval and commit.
            benefit.Approve(DecisionOf(value));
            Commit(benefit);
            return true;
        }

        /// <summary>
        /// Edytor numeru decyzji. Gdy moduł posiedzeń zarządu jest dostępny, podpowiada uchwały
        /// z numerem, datą posiedzenia i tytułem; wybór wstawia sam numer.
        /// </summary>
        static ComboBoxEdit DecisionEditor(string text)
        {
            // Null text becomes an empty string, so the editor never starts with a null value;
            // Standard style lets the user type a number that is not in the list.
            var box = new ComboBoxEdit { EditValue = text ?? string.Empty };
            var editor = box.Properties;
            editor.TextEditStyle = TextEditStyles.Standard;
            // Popup width follows the user's text scale, e.g. 560 at scale 1.25 gives 700 pixels;
            // height 0 sets no minimum height.
            editor.PopupFormMinSize = new Size((int)(560 * UserConfiguration.TextScale), 0);

            // Resolutions are offered only when the board meeting module is licensed; the
            // short-lived session is disposed once the items are copied into DecisionChoice
            // records.
            if (GlobalVariables.IsLicensed(typeof(BoardMeeting)))
                using (var session = XPOHelper.CreateSession())
                    editor.Items.AddRange(BoardMeetingItem.Approvals(session, 30)
                        .Select(i => (object)new DecisionChoice(i.DecisionText, i.MeetingDate, i.Title)).ToArray());
            return box;
        }

        /// <summary>
        /// Maps an editor value to a decision number: a DecisionChoice gives its Number, a string
        /// is returned as is, any other value gives its ToString text, and null stays null.
        /// </summary>
        static string DecisionOf(object value) =>
            value is DecisionChoice choice ? choice.Number : value as string ?? value?.ToString();

        /// <summary>Wskazanie gotowe pokazuje się w liście z numerem uchwały, posiedzeniem i tytułem.</summary>
        sealed record DecisionChoice(string Number, DateTime? Day, string Title)
        {
            public override string ToString()
            {
                // A missing day or title leaves an empty segment between the separators.
                var text = $"{Number} · {Day:dd/MM/yyyy} · {Title?.Trim()}";
                // Caps the caption at 90 characters: a 120-character text keeps its first 89
                // characters plus an ellipsis, 90 in total.
                return text.Length <= 90 ? text : text[..89] + "…";
            }
        }

        /// <summary>Odrzuca świadczenie z podaniem powodu.</summary>
        public static bool Reject(IWin32Window owner, Benefit benefit)
        {
            // Missing or already rejected benefits are ignored and report false.
            if (benefit == null || benefit.Status == BenefitStatus.Rejected) return false;

            // The reason defaults to an empty string; only a cancelled box (null) stops here, so
            // an empty reason still reaches benefit.Reject.
            var reason = XtraInputBox.Show(owner, string.Format(Generic.BenefitRejectReason, benefit.Header),
                Generic.BenefitReject, string.Empty);
            if (reason == null) return false;

            try
            {
                // A BenefitException raised by the entity is shown as a warning, and nothing is
                // committed.
                benefit.Reject(reason);
            }
            catch (BenefitException ex)
            {
                ShowMessage(ex.Message, Generic.BenefitReject, MessageBoxIcon.Warning);
                return false;
            }

            Commit(benefit);
            return true;
        }

        /// <summary>
        /// Saves the benefit and commits its session only when that session is a UnitOfWork; with
        /// any other session type only Save runs.
        /// </summary>
        static void Commit(Benefit benefit)
        {
            benefit.Save();
            (benefit.Session as UnitOfWork)?.CommitChanges();
        }

        /// <summary>Wypłacanie świadczeń pieniężnych.</summary>
        public static bool Pay(IWin32Window owner, IReadOnlyCollection<int> only = null) => Give(owner, only, false);

        /// <summary>Wydawanie świadczeń rzeczowych.</summary>
        public static bool HandOver(IWin32Window owner, IReadOnlyCollection<int> only = null) => Give(owner, only, true);

        /// <summary>
        /// Shared body of Pay and HandOver; inKind switches the candidate query, the texts, an
        /// extra Gives column, the bank choice and which payment service runs.
        /// </summary>
        static bool Give(IWin32Window owner, IReadOnlyCollection<int> only, bool inKind)
        {
            // The session stays open for the whole dialog because the bank editor and the final
            // payment call both use it.
            using var session = XPOHelper.CreateSession();
            var title = inKind ? Generic.BenefitHandOverTitle : Generic.BenefitPayTitle;

            // Tylko przyznane i wciąż należne. Gdy wezwano do konkretnego zbioru — dokładnie on.
            var approved = (inKind ? Benefit.ToHandOver(session) : Benefit.ToPay(session))
                .Where(b => only == null || only.Contains(b.BenefitId)).ToList();
            if (approved.Count == 0)
            {
                ShowMessage(inKind ? Generic.BenefitHandOverNone : Generic.BenefitPayNone,
                    title, MessageBoxIcon.Information);
                return false;
            }

            using var form = NewForm(title, 940, 560, new HelpTopic("benefit", inKind ? "hand-over" : "pay"));

            var hint = Hint(inKind ? Generic.BenefitHandOverHint : Generic.BenefitPayHint);

            // Builds the button caption for the current selection; the in-kind text shows only the
            // count, the cash text also the summed amount.
            string CaptionOf(int count, decimal amount) => inKind
                ? string.Format(Generic.BenefitHandOverButton, count)
                : string.Format(Generic.BenefitPayButton, count, amount);

            var (grid, view) = TickGrid();
            // Rows are snapshots of the benefits, and the column field names below must match
            // Row's property names to bind.
            grid.DataSource = approved.Select(b => new Row(b)).ToList();
            Column(view, "Member", typeof(Benefit).GetDBItemPropertyCaption(nameof(Benefit.TransactorId)));
            Column(view, "Kind", typeof(Benefit).GetDBItemPropertyCaption(nameof(Benefit.BenefitKindId)));
            Column(view, "Child", typeof(Benefit).GetDBItemPropertyCaption(nameof(Benefit.ChildId)));
            DateColumn(view, "Decided", typeof(Benefit).GetDBItemPropertyCaption(nameof(Benefit.DecisionDate)));
            if (inKind) Column(view, "Gives", Generic.BenefitGives);
            AmountColumn(view, "Amount", typeof(Benefit).GetDBItemPropertyCaption(nameof(Benefit.Amount)));

            // Columns are fitted and all rows ticked once the form is visible; that selection
            // fires SelectionChanged, which enables the button and sets its caption.
            form.Shown += (s, e) => { view.BestFitColumns(); view.SelectAll(); };

            var bottom = new LayoutControl { Dock = DockStyle.Bottom };

            var date = new DateEdit { EditValue = DateTime.Today, StyleController = bottom };
            // Hand-overs need no bank, so the bank editor exists only for cash payments.
            var bank = inKind ? null : BankChoiceHelper.Create(session, bottom, false);

            // Starts disabled with a zero caption until at least one row is ticked.
            DevExpress.XtraEditors.SimpleButton give = new DevExpress.XtraEditors.SimpleButton { Text = CaptionOf(0, 0), DialogResult = DialogResult.OK, Enabled = false, AutoWidthInLayoutControl = true };
            var cancel = new DevExpress.XtraEditors.SimpleButton { Text = Framework.Localization.Generic.Cancel, DialogResult = DialogResult.Cancel, AutoWidthInLayoutControl = true };

            var dateItem = bottom.Root.AddItem(inKind ? Generic.BenefitHandOverDate : Generic.BenefitPayDate, date);
            dateItem.SizeConstraintsType = SizeConstraintsType.Custom;
            // Date item width is held between scaled bounds, e.g. 280 to 320 at scale 1.0 and 350
            // to 400 at scale 1.25.
            dateItem.MinSize = new Size((int)(280 * UserConfiguration.TextScale), 0);
            dateItem.MaxSize = new Size((int)(320 * UserConfiguration.TextScale), 0);

            BaseLayoutItem last = dateItem;
            // Without a bank editor an empty space item takes its place, so the buttons still sit
            // further right.
            if (bank != null)
                last = bottom.Root.AddItem(BankChoiceHelper.Caption, bank, last, InsertType.Right);
            else
                last = bottom.Root.AddItem(new EmptySpaceItem(), last, InsertType.Right);

            // When a bank editor was added, last is its layout item and gets custom-size text
            // alignment.
            var dateCaption = last as LayoutControlItem;
            if (dateCaption != null && bank != null) dateCaption.TextAlignMode = TextAlignModeItem.CustomSize;

            // Buttons are chained to the right of the previous item, give first, then cancel.
            last = Button(bottom, give, last);
            Button(bottom, cancel, last);

            // Fit runs on Load, after all items are in place, so the measured minimum height
            // includes them.
            form.Load += (s, e) => Fit(bottom);

            view.SelectionChanged += (s, e) =>
            {
                // Recomputes the caption from the ticked rows, e.g. rows of 100.00, 250.00 and
                // 50.00 give count 3 and amount 400.00; an empty selection disables the button.
                var rows = Selected<Row>(view);
                give.Text = CaptionOf(rows.Count, rows.Sum(r => r.Amount));
                give.Enabled = rows.Count > 0;
            };

            form.Controls.Add(grid);
            form.Controls.Add(hint);
            form.Controls.Add(bottom);
            form.AcceptButton = give;
            form.CancelButton = cancel;

            // Cancel or a cleared date ends without changes.
            if (form.ShowDialog(owner) != DialogResult.OK) return false;
            if (!(date.EditValue is DateTime day)) return false;

            // Only ids of the ticked rows go to the service, read after the dialog closes.
            var ids = Selected<Row>(view).Select(r => r.Id).ToList();

            if (inKind)
            {
                // The hand-over count returned by the service is reported and decides the return
                // value.
                var handed = BenefitPayments.HandOver(session, ids, day);
                ShowMessage(string.Format(Generic.BenefitHandOverDone, handed), title,
                    MessageBoxIcon.Information);
                return handed > 0;
            }

            // A bank value that is not an int passes null; the message shows how many of the total
            // were paid, and the result is true only when at least one was.
            var paid = BenefitPayments.Pay(session, ids, day, bank?.EditValue as int?);
            ShowMessage(string.Format(Generic.BenefitPayDone, paid.Paid, paid.Total), title,
                MessageBoxIcon.Information);
            return paid.Paid > 0;
        }

        /// <summary>
        /// Read-only snapshot of one due benefit for the grid; reference fields become header or
        /// name texts, and null references give null cells.
        /// </summary>
        sealed class Row
        {
            public Row(Benefit benefit)
            {
                Id = benefit.BenefitId;
                Member = benefit.TransactorId?.Header;
                Kind = benefit.BenefitKindId?.Name;
                Child = benefit.ChildId?.Header;
                Decided = benefit.DecisionDate;
                Gives = benefit.Gives;
                Amount = benefit.Amount;
            }

            public int Id { get; }
            public string Member { get; }
            public string Kind { get; }
            public string Child { get; }
            public DateTime? Decided { get; }
            public string Gives { get; }
            public decimal Amount { get; }
        }

        /// <summary>Tworzy partię świadczeń danego rodzaju dla wybranych kandydatów.</summary>
        public static bool Batch(IWin32Window owner, int kindId)
        {
            using var session = XPOHelper.CreateSession();
            // An unknown kind id ends the command with false before any dialog opens.
            var kind = session.GetObjectByKey<BenefitKind>(kindId);
            if (kind == null) return false;

            var title = string.Format(Generic.BenefitBatchTitle, kind.Name);

            using var form = NewForm(title, 1080, 640, new HelpTopic("benefit", "batch"));

            var top = new LayoutControl { Dock = DockStyle.Top };
            var date = new DateEdit { EditValue = DateTime.Today, StyleController = top };
            var dateItem = top.Root.AddItem(Generic.BenefitBatchDate, date);
            dateItem.SizeConstraintsType = SizeConstraintsType.Custom;
            dateItem.MaxSize = new Size((int)(320 * UserConfiguration.TextScale), 0);

            var explain = Hint(Generic.BenefitBatchExplain);
            explain.Appearance.ForeColor = SystemColors.GrayText;

            var (grid, view) = TickGrid();
            Column(view, "Member", typeof(Benefit).GetDBItemPropertyCaption(nameof(Benefit.TransactorId)));
            Column(view, "RegCode", typeof(Member).GetDBItemPropertyCaption(nameof(Member.RegCode)));
            // Child and age columns appear only for kinds given per child, and Gives only for
            // in-kind benefits; field names bind to BenefitBatch.Candidate properties.
            if (kind.ForChild)
            {
                Column(view, "Child", typeof(Benefit).GetDBItemPropertyCaption(nameof(Benefit.ChildId)));
                Column(view, "Age", typeof(Benefit).GetDBItemPropertyCaption(nameof(Benefit.ChildAge)));
            }
            if (kind.InKind) Column(view, "Gives", Generic.BenefitGives);
            AmountColumn(view, "Amount", typeof(Benefit).GetDBItemPropertyCaption(nameof(Benefit.Amount)));
            Column(view, "WarningText", Generic.BenefitBatchWarnings);

            // Warning texts are drawn in the skin's critical colour.
            view.RowCellStyle += (s, e) =>
            {
                if (e.Column.FieldName == "WarningText") e.Appearance.ForeColor = DXSkinColors.ForeColors.Critical;
            };

            var summary = new LabelControl
            {
                Dock = DockStyle.Bottom,
                AutoSizeMode = LabelAutoSizeMode.Vertical,
                Padding = new Padding(8, 6, 8, 2)
            };

            var bottom = new LayoutControl { Dock = DockStyle.Bottom };
            var approve = new DevExpress.XtraEditors.CheckEdit { Text = Generic.BenefitBatchApprove, Checked = true,
                StyleController = bottom, AutoSizeInLayoutControl = true };
            // The decision editor starts empty and is enabled only while the approve box is
            // ticked.
            var decision = DecisionEditor(null);
            decision.StyleController = bottom;

            var directive = bottom.Root.AddItem(string.Empty, approve);
            directive.TextVisible = false;
            var what = bottom.Root.AddItem(string.Empty, decision, directive, InsertType.Right);
            what.TextVisible = false;

            approve.CheckedChanged += (s, e) => decision.Enabled = approve.Checked;

            DevExpress.XtraEditors.SimpleButton create = new DevExpress.XtraEditors.SimpleButton { Text = string.Format(Generic.BenefitBatchCreate, 0), DialogResult = DialogResult.OK, Enabled = false, AutoWidthInLayoutControl = true };
            var cancel = new DevExpress.XtraEditors.SimpleButton { Text = Framework.Localization.Generic.Cancel, DialogResult = DialogResult.Cancel, AutoWidthInLayoutControl = true };
            // Create and cancel are chained to the right of the decision editor.
            Button(bottom, cancel, Button(bottom, create, what));
            bottom.Root.GroupBordersVisible = false;

            // Holds the last candidate query; until the first Reload it is null, and the summary
            // then counts zero existing benefits and shows no budget.
            BenefitBatch.Result result = null;

            // Summary of the ticked candidates, plus the year's remaining budget when the result's
            // year has one; e.g. with 1000.00 left, a selected sum of 1200.00 turns the label red.
            // Create is enabled only with at least one tick.
            void Recount()
            {
                var selected = Selected<BenefitBatch.Candidate>(view);
                var sum = selected.Sum(c => c.Amount);
                var count = result?.AlreadyHave ?? 0;
                var text = string.Format(Generic.BenefitBatchSummary, selected.Count, sum, count);
                var exceeded = false;

                var year = result?.Year;
                if (year?.Budget != null)
                {
                    text += string.Format(Generic.BenefitBatchBudget, year.Year, year.Left);
                    exceeded = sum > year.Left;
                }

                summary.Text = text;
                summary.Appearance.ForeColor = exceeded ? DXSkinColors.ForeColors.Critical : SystemColors.ControlText;

                create.Text = string.Format(Generic.BenefitBatchCreate, selected.Count);
                create.Enabled = selected.Count > 0;
            }
            // Re-queries candidates for the chosen date; a cleared date leaves the grid and result
            // as they were.
            void Reload()
            {
                var day = date.EditValue;
                if (day is not DateTime target) return;

                // The wait form is closed in finally, so a failing query does not leave it open.
                Framework.Win.Functions.ShowWaitForm(null, Framework.Win.Localization.Generic.LoadingData);
                try { result = BenefitBatch.Candidates(session, kindId, target); }
                finally { Framework.Win.Functions.CloseWaitForm(); }

                grid.DataSource = result.Candidates;

                // Selection is reset and only Suggested candidates are ticked, inside
                // Begin/EndSelection so the grid handles the changes as one batch.
                view.BeginSelection(); view.ClearSelection();
                for (int i = 0; i < view.RowCount; i++)
                    if (view.GetRow(i) is BenefitBatch.Candidate candidate && candidate.Suggested) view.SelectRow(i);
                view.EndSelection();

                // Auto width is turned off so the best-fit widths are kept; Recount then refreshes
                // the summary whether or not selection events fired.
                view.OptionsView.ColumnAutoWidth = false; view.BestFitColumns();
                Recount();
            }

            view.SelectionChanged += (s, e) => Recount();
            // Changing the date reloads candidates and replaces the current ticks with the
            // suggested ones.
            date.EditValueChanged += (s, e) => Reload();

            form.Controls.Add(grid);
            form.Controls.Add(explain);
            form.Controls.Add(top);
            form.Controls.Add(summary);
            form.Controls.Add(bottom);

            form.AcceptButton = create;
            form.CancelButton = cancel;

            form.Load += (s, e) => { Fit(top); Fit(bottom); };
            // The first load runs on Shown, so the wait form appears over a visible dialog.
            form.Shown += (s, e) => Reload();

            if (form.ShowDialog(owner) != DialogResult.OK) return false;
            if (!(date.EditValue is DateTime day)) return false;

            // The decision number is passed as read from the editor even when approval is
            // unchecked; the approve flag travels with it.
            var created = BenefitBatch.Create(session, kindId,
                Selected<BenefitBatch.Candidate>(view),
                day, approve.Checked, DecisionOf(decision.EditValue));

            ShowMessage(string.Format(Generic.BenefitBatchDone, created), title,
                MessageBoxIcon.Information);
            // Reports success only when at least one benefit was created.
            return created > 0;
        }

        /// <summary>
        /// Lista podpisów odbioru świadczeń danego rodzaju za wskazany rok; domyślnie rok bieżący.
        /// </summary>
        public static void SignList(IWin32Window owner, int kindId)
        {
            // Defaults to the current year in invariant digits; cancel or non-numeric input ends
            // silently, while any parsed integer is passed on.
            var raw = XtraInputBox.Show(owner, Generic.BenefitSignListYear, Generic.BenefitSignList,
                DateTime.Today.Year.ToString(CultureInfo.InvariantCulture));
            if (raw == null || !int.TryParse(raw.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture,
                out var year)) return;

            XtraReport report;
            // The session is closed right after the report is built, before the preview opens.
            using (var session = XPOHelper.CreateSession())
                report = BenefitReports.SignList(session, kindId, year);
            // A null report means there is nothing to list for that kind and year.
            if (report == null)
            {
                ShowMessage(string.Format(Generic.BenefitSignListEmpty, year), Generic.BenefitSignList,
                    MessageBoxIcon.Information);
                return;
            }

            report.ShowPreview();
        }

        /// <summary>Wykaz decyzji zarządu z wybranego dnia.</summary>
        public static void Decision(IWin32Window owner)
        {
            // Not in a using block because it is still used after the dialog closes; it is
            // disposed explicitly on cancel and after the Word file is built, and stays open for
            // the registry edit form.
            var session = XPOHelper.CreateSession();
            var title = Generic.BenefitDecisionTitle;

            using var form = NewForm(title, 1040, 600, new HelpTopic("benefit", "decision"));

            var top = new LayoutControl { Dock = DockStyle.Top };
            // Opens on the latest decision day returned by the service.
            var date = new DateEdit { EditValue = BenefitDecision.LatestDay(session), StyleController = top };
            var number = new TextEdit { StyleController = top };
            number.Properties.MaxLength = 200;
            var dateItem = top.Root.AddItem(Generic.BenefitDecisionDay, date);
            dateItem.SizeConstraintsType = SizeConstraintsType.Custom;
            dateItem.MaxSize = new Size((int)(320 * UserConfiguration.TextScale), 0);
            top.Root.AddItem(Generic.BenefitDecisionNumber, number, dateItem, InsertType.Right);

            var explain = Hint(Generic.BenefitDecisionExplain);
            explain.Appearance.ForeColor = SystemColors.GrayText;

            var (grid, view) = TickGrid();
            Column(view, "Member", typeof(Benefit).GetDBItemPropertyCaption(nameof(Benefit.TransactorId)));
            Column(view, "RegCode", typeof(Member).GetDBItemPropertyCaption(nameof(Member.RegCode)));
            Column(view, "Kind", typeof(Benefit).GetDBItemPropertyCaption(nameof(Benefit.BenefitKindId)));
            Column(view, "Child", typeof(Benefit).GetDBItemPropertyCaption(nameof(Benefit.ChildId)));
            Column(view, "Gives", Generic.BenefitGives);
            Column(view, "Status", typeof(Benefit).GetDBItemPropertyCaption(nameof(Benefit.Status)));
            Column(view, "Decision", typeof(Benefit).GetDBItemPropertyCaption(nameof(Benefit.Decision)));

            // Status values are shown with their enum item captions instead of raw names.
            view.CustomColumnDisplayText += (s, e) =>
            {
                if (e.Value is BenefitStatus value) e.DisplayText = value.GetEnumItemCaption();
            };
            view.RowCellStyle += (s, e) =>
            {
                // Rejected rows colour their Status and Decision cells; the field names come from
                // Benefit properties, so Line must expose properties with the same names.
                if (!(view.GetRow(e.RowHandle) is BenefitDecision.Line line)) return;
                if (line.Status == BenefitStatus.Rejected &&
                    (e.Column.FieldName == nameof(Benefit.Status) || e.Column.FieldName == nameof(Benefit.Decision)))
                    e.Appearance.ForeColor = DXSkinColors.ForeColors.Critical;
            };

            var bottom = new LayoutControl { Dock = DockStyle.Bottom };
            // Both output buttons start disabled and follow whether any row is ticked; OK builds a
            // Word file, Yes a registry entry.
            DevExpress.XtraEditors.SimpleButton word = new DevExpress.XtraEditors.SimpleButton { Text = Generic.BenefitDecisionWord, DialogResult = DialogResult.OK, Enabled = false, AutoWidthInLayoutControl = true };

            // Przycisk wpisu do rejestru jest tylko wtedy, gdy rejestr jest dostępny.
            DevExpress.XtraEditors.SimpleButton file = GlobalVariables.IsLicensed(typeof(MelsaTor.Core.Entities.Registries.Registry))
                ? new DevExpress.XtraEditors.SimpleButton { Text = Generic.BenefitDecisionFile, DialogResult = DialogResult.Yes,
                    Enabled = false, AutoWidthInLayoutControl = true } : null;

            var cancel = new DevExpress.XtraEditors.SimpleButton { Text = Framework.Localization.Generic.Cancel, DialogResult = DialogResult.Cancel, AutoWidthInLayoutControl = true };

            // An empty space item on the left pushes the buttons right; the registry button sits
            // between word and cancel when present.
            var left = Button(bottom, word, bottom.Root.AddItem(new EmptySpaceItem()));
            if (file != null) left = Button(bottom, file, left);
            Button(bottom, cancel, left);

            // Ticks every line of the day, fills the number box from the lines (overwriting typed
            // text), and switches the hint to the "none" text for an empty day.
            void Reload()
            {
                if (!(date.EditValue is DateTime day)) return;

                var lines = BenefitDecision.Lines(session, day);
                grid.DataSource = lines;

                view.SelectAll();
                number.Text = BenefitDecision.NumberOf(lines) ?? string.Empty;
                explain.Text = lines.Count == 0
                    ? string.Format(Generic.BenefitDecisionNone, day)
                    : Generic.BenefitDecisionExplain;

                view.OptionsView.ColumnAutoWidth = false;
                view.BestFitColumns();

                bool chosen = view.GetSelectedRows().Length > 0;
                word.Enabled = chosen;
                if (file != null) file.Enabled = chosen;
            }

            view.SelectionChanged += (s, e) => { var rows = view.GetSelectedRows().Length > 0; word.Enabled = rows; if (file != null) file.Enabled = rows; };
            date.EditValueChanged += (s, e) => Reload();

            form.Controls.Add(grid);
            form.Controls.Add(explain);
            form.Controls.Add(top);
            form.Controls.Add(bottom);
            form.AcceptButton = word;
            form.CancelButton = cancel;

            form.Load += (s, e) => { Fit(top); Fit(bottom); };
            form.Shown += (s, e) => Reload();

            // OK and Yes both build the document from the ticked lines and the number box text;
            // any other result or a cleared date disposes the session and stops.
            var result = form.ShowDialog(owner);
            if ((result != DialogResult.OK && result != DialogResult.Yes) || !(date.EditValue is DateTime day))
            { session.Dispose(); return; }

            var line = number.Text;
            var lines = Selected<BenefitDecision.Line>(view);
            // day.Date drops any time part before the document and file name use it.
            var bytes = BenefitDecision.ToDocx(session, day.Date, line, lines,
                Framework.GlobalVariables.Customer?.Name);

            // OK: the bytes are saved to a file and opened, after the session is released.
            if (result == DialogResult.OK)
            { session.Dispose(); AssemblyCommands.SaveAndOpen(owner as Form, bytes, BenefitDecision.FileName(day.Date), title); return; }

            // Yes: the document bytes become a registry entry, which opens in its edit form.
            var registry = BenefitDecision.ForRegistry(session, day.Date, line, bytes);
            Framework.Win.Functions.OpenEditForm(registry.ClassInfo, registry, out BaseDBItem _, null, null, null, null);
        }

        /// <summary>
        /// Roczne zestawienie świadczeń. Rok wpisuje się w okienku — domyślnym jest bieżący.
        /// </summary>
        public static void YearReport(IWin32Window owner)
        {
            var title = Generic.BenefitYearReport;
            var raw = XtraInputBox.Show(owner, Generic.BenefitSignListYear, title,
                DateTime.Today.Year.ToString(CultureInfo.InvariantCulture));
            // Accepts only integers from 1900 to 9999; anything else, or cancel, ends silently.
            if (raw == null || !int.TryParse(raw.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var year) ||
                year < 1900 || year > 9999) return;
            // Rows are loaded into a list and the session is closed before the document is built.
            System.Collections.Generic.List<MelsaTor.Core.Services.BenefitYearReport.Row> rows; using (var session = XPOHelper.CreateSession()) { rows = BenefitYearReport.Rows(session, year); }
            if (rows.Count == 0)
            {
                ShowMessage(string.Format(Generic.BenefitYearEmpty, year), title, MessageBoxIcon.Information);
                return;
            }
            // The document is built with the customer name and today's date, then saved and
            // opened.
            AssemblyCommands.SaveAndOpen(owner as Form, BenefitYearReport.ToDocx(rows, year,
                Framework.GlobalVariables.Customer?.Name, DateTime.Today), BenefitYearReport.FileName(year), title);
        }

        /// <summary>
        /// Dialog form sized by the user's text scale, e.g. 940×560 at scale 1.5 becomes 1410×840;
        /// it is centred on the owner and kept out of the taskbar.
        /// </summary>
        internal static XtraForm NewForm(string title, int width, int height, HelpTopic help)
        {
            var form = new HelpTopicForm(help)
            {
                Text = title,
                StartPosition = FormStartPosition.CenterParent,
                Size = new Size((int)(width * UserConfiguration.TextScale), (int)(height * UserConfiguration.TextScale)),
                MinimizeBox = false, ShowInTaskbar = false
            };
            return form;
        }

        /// <summary>
        /// Top-docked label that grows vertically to fit wrapped text.
        /// </summary>
        internal static LabelControl Hint(string text) => new LabelControl
        {
            Text = text,
            Dock = DockStyle.Top,
            AutoSizeMode = LabelAutoSizeMode.Vertical,
            Padding = new Padding(8)
        };

        /// <summary>
        /// Read-only grid whose rows are chosen by checkbox, with the find panel always shown and
        /// no group panel, footer or detail views; the dialogs read the ticks through Selected.
        /// </summary>
        internal static (GridControl, GridView) TickGrid()
        {
            var grid = new GridControl { Dock = DockStyle.Fill };
            var view = new GridView(grid);
            grid.MainView = view;

            view.OptionsBehavior.Editable = false;
            view.OptionsSelection.MultiSelect = true;
            view.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CheckBoxRowSelect;
            view.OptionsView.ShowGroupPanel = false;
            view.OptionsView.ShowFooter = false;
            view.OptionsDetail.EnableMasterViewMode = false;
            view.OptionsFind.AlwaysVisible = true;

            return (grid, view);
        }

        /// <summary>
        /// Adds a visible column bound by field name to the matching property of the row objects.
        /// </summary>
        internal static GridColumn Column(GridView view, string field, string caption) =>
            view.Columns.AddVisible(field, caption);

        internal static void DateColumn(GridView view, string field, string caption)
        {
            var column = Column(view, field, caption);
            column.DisplayFormat.FormatType = FormatType.DateTime;
            // Dates show as day/month/year.
            column.DisplayFormat.FormatString = "dd/MM/yyyy";
        }

        internal static void AmountColumn(GridView view, string field, string caption)
        {
            var column = Column(view, field, caption);
            column.DisplayFormat.FormatType = FormatType.Numeric;
            // N2 shows two decimals with the current culture's group separators.
            column.DisplayFormat.FormatString = "N2";
        }

        /// <summary>
        /// Places a button to the right of after with its caption hidden and returns the new item,
        /// so calls can chain from left to right.
        /// </summary>
        internal static BaseLayoutItem Button(LayoutControl layout, DevExpress.XtraEditors.SimpleButton button, BaseLayoutItem after)
        {
            button.Padding = new Padding(10, 0, 10, 0);
            var item = layout.Root.AddItem(string.Empty, button, after, InsertType.Right);
            item.TextVisible = false;
            return item;
        }

        /// <summary>Wysokość układu bierze się z jego minimalnej wysokości.</summary>
        internal static void Fit(LayoutControl layout)
        {
            // Borders are hidden first so they do not add to the root minimum height; the layout
            // then takes that height plus 6 pixels.
            layout.Root.GroupBordersVisible = false;
            layout.Height = layout.Root.MinSize.Height + 6;
        }
    }
}
