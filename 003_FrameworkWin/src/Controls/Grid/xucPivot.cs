using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraPivotGrid;
using Framework.Entities.Filters;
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
    }
}
