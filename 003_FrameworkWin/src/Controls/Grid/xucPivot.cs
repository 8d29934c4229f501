using DevExpress.Data.Filtering;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraPivotGrid;
using Framework.Entities.Filters;
using Framework.Win.Extensions;
using Framework.Win.Forms;
using Framework.XPO;

namespace Framework.Win.Controls.Grid
{
    /// <summary>
    /// The pivot tables screen: each of the user's pivot tables is a user filter of this screen that
    /// names its records (ItemType); choosing one loads those records into the pivot grid.
    /// </summary>
    public class xucPivot : xucBase
    {
        readonly RibbonControl ribbonControl = new();
        readonly RibbonStatusBar ribbonStatusBar = new();
        readonly PivotGridControl pivotGridControl = new() { Dock = DockStyle.Fill };

        public override RibbonControl Ribbon => ribbonControl;
        public override RibbonStatusBar RibbonStatusBar => ribbonStatusBar;
        public PivotGridControl Pivot => pivotGridControl;
        protected override string MainRibbonPageCaption => Localization.Generic.PivotTables;
        protected override string ExtraRibbonPageCaption => Localization.Generic.PivotTables;
        public override string MainControlLayout { get => pivotGridControl.SaveLayoutToXmlString(); set => pivotGridControl.RestoreLayoutFromXmlString(value); }
        public override CriteriaOperator MainControlFilterCriteria { get => pivotGridControl.ActiveFilter.Criteria; set => pivotGridControl.ActiveFilter.Criteria = value; }

        public xucPivot()
        {
            Controls.Add(pivotGridControl);
            Controls.Add(ribbonStatusBar);
            Controls.Add(ribbonControl);
            ribbonStatusBar.Ribbon = ribbonControl;
            LoadedObjectType = typeof(UserFilterItem);
            Initialize();
        }

        public override void LoadData()
        {
            StartEndLoading(false);
            Type itemType = (ActiveFilter as UserFilterItem)?.ItemType;
            pivotGridControl.DataSource = itemType is null ? null : new DBItemCollection(Session, itemType);
            pivotGridControl.RetrieveFields();
            StartEndLoading(true);
        }

        // The user's pivot tables are the user's filters of this screen, whatever records each names.
        public override void LoadUserFilters()
        {
            UserFilters = UserFilterItem.GetUserFilters(Session, GlobalVariables.CustomerUser?.UserRowId, GetType());
            var aceFiltersUser = Accordion.GetElements().FirstOrDefault(el => el.Name.Equals(USER_FILTERS_ELEMENT_NAME));
            UserFilters.ForEach(filter => aceFiltersUser?.Elements.Add(NewAccordionFilter(filter)));
        }

        // Choosing a pivot table loads its records, then lays them out and filters them as it was saved.
        protected override void ApplyFilter(UserFilterItem filterItem, bool enableDisableControls = true)
        {
            Accordion.SelectedElement = Accordion.GetElements().FirstOrDefault(e => Equals(e.Tag, filterItem));
            pivotGridControl.Fields.Clear();
            LoadData();
            base.ApplyFilter(filterItem, enableDisableControls);
        }

        // A new pivot table and an edited one open the filter's edit screen as a pivot table's (its record type shown).
        protected override void DoOnNewFilter() => EditPivot(null, null);

        protected override void DoOnEditFilter(UserFilterItem filterItem, AccordionControlElement element) => EditPivot(filterItem, element);

        void EditPivot(UserFilterItem filterItem, AccordionControlElement element)
        {
            frmEdit frm = Functions.OpenEditForm(Session.GetClassInfo(typeof(UserFilterItem)), filterItem, out BaseDBItem newFilterItem, pivotGridControl, constructorParameters: [typeof(xucPivot)]);
            if (frm?.Control is not Edit.xucUserFilterItem editor) return;
            editor.SetPivot(pivotGridControl);
            frm.FormClosing += delegate
            {
                if (!frm.ObjectSaved) return;
                if (element != null) element.Tag = newFilterItem;
                else Accordion.GetElements().FirstOrDefault(el => el.Name.Equals(USER_FILTERS_ELEMENT_NAME))?.Elements.Add(NewAccordionFilter((UserFilterItem)newFilterItem));
            };
        }
    }
}
