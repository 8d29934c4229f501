/*
 * Builds the desktop commands for two privacy actions on a member: producing the member's data
 * record, and making members who left long ago anonymous. RecordMenu returns a menu whose items
 * ask the caller for an owner form and member id and then call Record or FileRecord. Record and
 * FileRecord both build the document through MemberRecord. Anonymise runs a modal dialog that
 * lists candidates from MemberAnonymiser for a chosen number of years and lets the operator tick
 * them. It then anonymises each ticked member in the same session that loaded the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using Framework;
using Framework.Entities.Users;
using Framework.Enums;
using Framework.Functions;
using Framework.Objects;
using Framework.Win;
using Framework.Win.Helpers;
using Framework.Win.Objects;
using Framework.XPO;
using MelsaTor.Core.Entities.Transactors;
using MelsaTor.Core.Services;
using LocalGeneric = MelsaTor.Win.Localization.Generic;
using GenericL = Framework.Localization.Generic;
using WinGenericL = Framework.Win.Localization.Generic;

namespace MelsaTor.Win.Helpers
{
    /// <summary>
    /// Two controls for dealing with a person's data safely: produce a data record on request,
    /// and render lapsed members anonymous once the record period has run out.
    /// </summary>
    public static class MemberPrivacyCommands
    {
        public const string RecordImage = @"SvgImages/Outlook Inspired/CustomerContactDirectory.svg";
        public const string AnonymiseImage = @"SvgImages/Icon Builder/Actions_Clear.svg";

        /// <summary>
        /// The target callback receives the clicked bar item as sender and returns the owner form
        /// plus an optional member id; a null id means no member is at hand, and the click does
        /// nothing.
        /// </summary>
        public static BarSubItem RecordMenu(Func<object, (Form, int?)> target)
        {
            var root = new BarSubItem
            {
                Caption = LocalGeneric.MemberRecord,
                Hint = LocalGeneric.MemberRecordHint
            };
            root.ImageOptions.SvgImage = Framework.Functions.ImageFunctions.GetDevExpressSVGImage(RecordImage);

            var save = new BarButtonItem {Caption = LocalGeneric.MemberRecordWord};
            save.ItemClick += (s, e) =>
            {
                (Form owner, int? id) = target(s);

                if (id != null)
                    Record(owner, (int)id);
            };
            root.AddItem(save);

            // The filing entry appears only when the registry entity is licensed, so unlicensed
            // installs see a menu with just the save item.
            if (GlobalVariables.IsLicensed(typeof(Core.Entities.Registries.Registry)))
            {
                var file = new BarButtonItem {Caption = LocalGeneric.MemberRecordFile};
                file.ItemClick += (s, e) =>
                {
                    (Form _, int? id) = target(s);

                    if (id != null)
                        FileRecord((int)id);
                };
                root.AddItem(file);
            }

            return root;
        }

        /// <summary>
        /// Build the document and deliver it for the operator to open and print.
        /// </summary>
        public static void Record(Form owner, int memberId)
        {
            // The wait form is closed in the finally block, so it goes away even if building the
            // document throws; the save and open step then runs only after it has gone.
            Functions.ShowWaitForm(owner, LocalGeneric.MemberRecord);
            byte[] document;
            string fileName;
            try
            {
                using (var session = XPOHelper.CreateSession())
                {
                    // The customer name may be null when no customer is loaded, and it is passed
                    // through as null.
                    document = MemberRecord.Document(session, memberId, GlobalVariables.Customer?.Name, null);
                    fileName = MemberRecord.FileName(session, memberId);
                }
            }
            finally
            {
                Functions.CloseWaitForm();
            }

            AssemblyCommands.SaveAndOpen(owner, document, fileName, LocalGeneric.MemberRecord);
        }

        /// <summary>
        /// Archive the record against the member, and open the registry entry it lands in.
        /// </summary>
        public static void FileRecord(int memberId)
        {
            // One session creates both the document and the registry entry, so the entry handed to
            // the edit form belongs to that same session.
            var session = XPOHelper.CreateSession();
            var document = MemberRecord.Document(session, memberId, GlobalVariables.Customer?.Name, null);
            var registry = MemberRecord.ForRegistry(session, memberId, document);

            Functions.OpenEditForm(registry.ClassInfo, registry, out _);
        }

        /// <summary>
        /// Render selected members anonymous, where the operator's role may delete members.
        /// </summary>
        public static bool Anonymise(IWin32Window owner)
        {
            var title = LocalGeneric.AnonymiseMembers;

            // The permission check comes before any session or form is created, so a refused
            // operator gets only a warning and the method returns false.
            if (!MayAnonymise())
            {
                Functions.ShowMessage(LocalGeneric.AnonymiseNotAllowed, title, MessageBoxIcon.Warning);
                return false;
            }

            var session = XPOHelper.CreateSession();
            var form = BenefitCommands.NewForm(title, 980, 620, new HelpTopic("member", "anonymise"));
            try
            {
                var top = new LayoutControl {Dock = DockStyle.Top};
                var years = new SpinEdit {StyleController = top};
                years.Properties.IsFloatValue = false;
                // The spin edit takes whole numbers from 1 to 100, so the year count passed to the
                // candidate query is always in that range.
                years.Properties.MaxValue = 100;
                years.Properties.MinValue = 1;
                years.Value = MemberAnonymiser.DefaultYears;
                var yearsItem = top.Root.AddItem(LocalGeneric.AnonymiseYears, years);
                yearsItem.SizeConstraintsType = SizeConstraintsType.Custom;
                // Only the width is capped, at 360 scaled by the text scale; for example, a scale
                // of 1.25 gives a 450-pixel limit.
                yearsItem.MaxSize = new System.Drawing.Size(
                    (int)(360 * UserConfiguration.TextScale), 0);

                var explain = BenefitCommands.Hint(LocalGeneric.AnonymiseExplain);
                explain.Appearance.ForeColor = System.Drawing.SystemColors.GrayText;

                var (grid, view) = BenefitCommands.TickGrid();
                BenefitCommands.Column(view, "Name",
                    typeof(Core.Entities.Transactors.Member).GetCaption(CaptionType.Singular));
                BenefitCommands.Column(view, "RegCode",
                    typeof(Core.Entities.Transactors.Member).GetDBItemPropertyCaption("RegCode"));
                BenefitCommands.DateColumn(view, "LeftOn",
                    typeof(Core.Entities.Transactors.Member).GetDBItemPropertyCaption("UnRegisterDate"));
                BenefitCommands.Column(view, "Hold", LocalGeneric.AnonymiseHold);
                // Cells in the Hold column are painted in the skin's critical colour, so any hold
                // text stands out from the other columns.
                view.RowCellStyle += (s, e) =>
                {
                    if (e.Column.FieldName == "Hold")
                        e.Appearance.ForeColor = DevExpress.LookAndFeel.DXSkinColors.ForeColors.Critical;
                };

                var summary = new LabelControl
                {
                    Dock = DockStyle.Bottom,
                    AutoSizeMode = LabelAutoSizeMode.Vertical,
                    Padding = new Padding(8, 6, 8, 2)
                };

                var bottom = new LayoutControl {Dock = DockStyle.Bottom};
                // The run button starts disabled with a count of zero, and Refresh updates its
                // caption and state from the selection; its OK result is what closes the dialog
                // for the anonymise step.
                var run = new SimpleButton
                {
                    Text = string.Format(LocalGeneric.AnonymiseButton, 0),
                    DialogResult = DialogResult.OK,
                    Enabled = false,
                    AutoWidthInLayoutControl = true
                };
                var cancel = new SimpleButton
                {
                    Text = GenericL.Cancel,
                    DialogResult = DialogResult.Cancel,
                    AutoWidthInLayoutControl = true
                };
                BenefitCommands.Button(bottom, cancel,
                    BenefitCommands.Button(bottom, run,
                        bottom.Root.AddItem(new EmptySpaceItem())));

                // Load reassigns this list, and both Selected and Refresh read it through closure,
                // so they always see the latest query result.
                var candidates = new List<MemberAnonymiser.Candidate>();

                List<MemberAnonymiser.Candidate> Selected()
                {
                    var all = new List<MemberAnonymiser.Candidate>();
                    view.BeginDataUpdate();
                    try
                    {
                        // GetSelectedRows returns row handles; only rows that resolve to a
                        // Candidate are kept, so any handle that is not a data row is skipped.
                        foreach (var index in view.GetSelectedRows())
                            if (view.GetRow(index) is MemberAnonymiser.Candidate c)
                                all.Add(c);
                    }
                    finally
                    {
                        view.EndDataUpdate();
                    }

                    return all;
                }

                void Refresh()
                {
                    var chosen = Selected().Count;
                    // With no candidates, the summary reports the year count instead of a
                    // zero-of-zero ratio; otherwise it shows, for example, 3 of 12 selected.
                    summary.Text = candidates.Count == 0
                        ? string.Format(LocalGeneric.AnonymiseNone, Convert.ToInt32(years.Value))
                        : string.Format(LocalGeneric.AnonymiseSummary, chosen, candidates.Count);
                    run.Text = string.Format(LocalGeneric.AnonymiseButton, chosen);
                    run.Enabled = chosen > 0;
                }

                void Load()
                {
                    Functions.ShowWaitForm(null, WinGenericL.LoadingData);
                    try
                    {
                        // Each load queries the database again with the current year count, so
                        // changing the spin value replaces the whole list rather than filtering
                        // it.
                        candidates = MemberAnonymiser.Candidates(session, Convert.ToInt32(years.Value));
                    }
                    finally
                    {
                        Functions.CloseWaitForm();
                    }

                    grid.DataSource = candidates;
                    // Selection is cleared and only rows flagged Suggested are ticked inside
                    // BeginSelection and EndSelection, so the changes are grouped; Refresh is then
                    // called directly so the summary matches the new list.
                    view.BeginSelection();
                    view.ClearSelection();
                    for (var i = 0; i < view.RowCount; i++)
                        if (view.GetRow(i) is MemberAnonymiser.Candidate c && c.Suggested)
                            view.SelectRow(i);
                    view.EndSelection();
                    view.OptionsView.ColumnAutoWidth = false;
                    view.BestFitColumns();
                    Refresh();
                }

                view.SelectionChanged += (s, e) => Refresh();
                years.EditValueChanged += (s, e) => Load();

                // In WinForms the order of adding decides docking: controls added later are docked
                // first, so the bottom panels and the top layout claim their edges before the
                // earlier controls.
                form.Controls.Add(grid);
                form.Controls.Add(explain);
                form.Controls.Add(top);
                form.Controls.Add(summary);
                form.Controls.Add(bottom);
                form.CancelButton = cancel;

                form.Load += (s, e) =>
                {
                    BenefitCommands.Fit(top);
                    BenefitCommands.Fit(bottom);
                };
                // Loading waits for Shown, so the first query and its wait form run once the
                // dialog is already on screen.
                form.Shown += (s, e) => Load();

                form.FormClosing += (s, e) =>
                {
                    // Only an OK close asks for confirmation, with No as the default button; any
                    // answer other than Yes cancels the close and leaves the dialog open with its
                    // selection intact. A Cancel close skips the prompt.
                    if (form.DialogResult == DialogResult.OK &&
                        XtraMessageBox.Show(form, string.Format(LocalGeneric.AnonymiseConfirm, Selected().Count),
                            title, MessageBoxButtons.YesNo, MessageBoxIcon.Warning,
                            MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                        e.Cancel = true;
                };

                if (form.ShowDialog(owner) != DialogResult.OK)
                    return false;

                // The selection is read again after the dialog closes; the view still exists
                // because the form is disposed only in the outer finally block.
                var selected = Selected();
                var anonymised = 0;
                Functions.ShowWaitForm(null, title);
                try
                {
                    // Only members whose result is Done are counted; any other result is passed
                    // over silently, so the reported total can be lower than the number selected.
                    foreach (var c in selected)
                        if (MemberAnonymiser.Anonymise(session, c.TransactorId,
                                    GlobalVariables.CustomerUser?.UserRowId) == MemberAnonymiser.Result.Done)
                            anonymised++;
                }
                finally
                {
                    Functions.CloseWaitForm();
                }

                Functions.ShowMessage(string.Format(LocalGeneric.AnonymiseDone, anonymised), title,
                    MessageBoxIcon.Information);
                // True means at least one member changed, so a caller can use it to decide whether
                // to reload its own data.
                return anonymised > 0;
            }
            finally
            {
                form?.Dispose();
            }
        }

        private static bool MayAnonymise()
        {
            // The permission comes from the current user's role for the Member type; a missing
            // user, a missing role or no matching entry all give null, which counts as not
            // allowed.
            var permission = GlobalVariables.CustomerUser?.UserRoleId?.Permissions
                .FirstOrDefault(p => p.Type == typeof(Core.Entities.Transactors.Member));

            // Anonymising is tied to the delete right on members, not to a separate permission.
            return permission?.CanDelete ?? false;
        }
    }
}
