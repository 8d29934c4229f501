/*
 * Shows a modal tick grid listing the filings that meet LawsuitApplication.WaitingCriteria and
 * returns the ticked ones. The filings are loaded through the lawsuit's own session, so the caller
 * can attach them to that lawsuit without moving objects between sessions. OK returns the ticks
 * read by BenefitCommands.Selected; cancel or closing the form returns an empty list.
 */
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using Framework;
using Framework.Objects;
using MelsaTor.Core.Entities.Lawsuits;
using MelsaTor.Win.Localization;

namespace MelsaTor.Win.Helpers
{
    /// <summary>
    /// Ticks, among the filings waiting for a case, those to attach to a lawsuit.
    /// </summary>
    public static class LawsuitApplicationPicker
    {
        /// <summary>The ticked filings, loaded in the lawsuit's session; empty when cancelled.</summary>
        public static List<LawsuitApplication> Choose(IWin32Window owner, Lawsuit lawsuit)
        {
            // The form is disposed when Choose returns, after the selection has been read.
            using var form = BenefitCommands.NewForm(Generic.LawsuitAddApplications, 900, 560, new HelpTopic("lawsuit", "applications"));
            var (grid, view) = BenefitCommands.TickGrid();
            // Each column's caption comes from the property's own caption on LawsuitApplication.
            foreach (var field in new[] { nameof(LawsuitApplication.TransactorName), nameof(LawsuitApplication.Concerns), nameof(LawsuitApplication.Date), nameof(LawsuitApplication.LawsuitTypeName), nameof(LawsuitApplication.ApplicationNumber) })
                BenefitCommands.Column(view, field, typeof(LawsuitApplication).GetDBItemPropertyCaption(field));
            grid.DataSource = new XPCollection<LawsuitApplication>(lawsuit.Session, LawsuitApplication.WaitingCriteria);

            var bottom = new LayoutControl { Dock = DockStyle.Bottom };
            var add = new SimpleButton { Text = Generic.LawsuitPickerAdd, DialogResult = DialogResult.OK, AutoWidthInLayoutControl = true };
            var cancel = new SimpleButton { Text = Framework.Localization.Generic.Cancel, DialogResult = DialogResult.Cancel, AutoWidthInLayoutControl = true };
            BenefitCommands.Button(bottom, cancel, BenefitCommands.Button(bottom, add, bottom.Root.AddItem(new EmptySpaceItem())));
            form.Controls.Add(grid);
            form.Controls.Add(bottom);
            // Enter confirms as if Add were pressed, and Escape cancels.
            form.AcceptButton = add;
            form.CancelButton = cancel;
            form.Load += (s, e) => BenefitCommands.Fit(bottom);

            // The selection is read only on OK; otherwise the list is empty, never null.
            return form.ShowDialog(owner) == DialogResult.OK ? BenefitCommands.Selected<LawsuitApplication>(view) : [];
        }
    }
}
