/*
 * Edits a Lawsuit in a layout built in code, with rows of editors keyed by property name, a
 * selectable Applications list and a Notes memo. Adding or removing rows in that list is forwarded
 * to the lawsuit's own Add and Remove. An extra toolbar button adds applications the same way
 * through a picker dialog.
 */
using Framework;
using Framework.Win.Controls;
using Framework.Win.Controls.Base;
using Framework.Win.Controls.Editor;
using Framework.XPO;
using MelsaTor.Core.Entities.Lawsuits;
using MelsaTor.Win.Controls.Dialog;
using MelsaTor.Win.Helpers;
using MelsaTor.Win.Localization;
using DevExpress.Data;

namespace MelsaTor.Win.Controls.Edit
{
    public class xucLawsuit : EditUserControl
    {
        private readonly CollectionEditUserControl _applications;

        /// <summary>
        /// Null when the loaded object is not a Lawsuit.
        /// </summary>
        private Lawsuit Lawsuit => LoadedObject as Lawsuit;

        public xucLawsuit(Lawsuit lawsuit) : base(lawsuit)
        {
            Name = "xucLawsuit";

            CodeLayout layout = new CodeLayout(this, new Size(900, 620), "layoutControl1");
            layout.Row(("FilingNumber", CodeLayout.Text()), ("FilingDate", CodeLayout.Date()));
            layout.Row(("CourtId", CodeLayout.Lookup()));
            layout.Row(("LawFirmId", CodeLayout.Lookup()));
            layout.Row(("HearingDate", CodeLayout.Date()), ("LawsuitResultId", CodeLayout.Lookup()));
            layout.Row(("WebCode", CodeLayout.Text()));

            _applications = new CollectionEditUserControl { Mode = Framework.Enums.CollectionEditMode.Select };
            layout.Fill("Applications", _applications, 220);

            layout.Fill("Notes", CodeLayout.Memo(), 60);

            Initialize();

            // Set after Initialize, so the list offers only applications matching
            // LawsuitApplication.WaitingCriteria.
            _applications.SelectCriteria = Core.Entities.Lawsuits.LawsuitApplication.WaitingCriteria;
            // Each event wraps the single item in a one-element collection for Add and Remove.
            _applications.ItemAdded += (s, e) => Lawsuit.Add([(LawsuitApplication)e.Item]);
            _applications.ItemRemoved += (s, e) => Lawsuit.Remove([(LawsuitApplication)e.Item]);

            ListColumns.Show(_applications, ColumnSortOrder.Ascending, "Position", "TransactorId",
                "Concerns", "Date", "LawsuitTypeId", "ApplicationNumber", "LawFirmId");
        }

        public override List<DevExpress.XtraBars.BarItem> GetExtraToolbarButtons()
        {
            var result = base.GetExtraToolbarButtons();

            var add = new DevExpress.XtraBars.BarButtonItem { Caption = Generic.LawsuitAddApplications };
            add.ImageOptions.SvgImage = Framework.Functions.ImageFunctions.GetDevExpressSVGImage(
                typeof(LawsuitApplication).GetClassSettings()?.SvgImage);
            add.ItemClick += (s, e) =>
            {
                var picked = LawsuitApplicationPicker.Choose(FindForm(), Lawsuit);
                // An empty pick leaves both the lawsuit and the grid untouched.
                if (picked.Count == 0) return;

                Lawsuit.Add(picked);
                // Add changes the lawsuit directly rather than through the grid, so the view is
                // refreshed to show the new rows.
                _applications.GridView.RefreshData();
            };

            result.Add(add);
            return result;
        }
    }
}
