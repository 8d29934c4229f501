/*
 * Edits a saved user filter item: its caption and, for pivot filters only, the record type it
 * targets. It also has two switches that decide whether Save copies the current layout and active
 * filter criteria from a grid view or pivot into the item. The constructors remember the item type
 * the item was opened with and fill the type list when the item's control type is a pivot control.
 * A caller sets GridView or calls SetPivot. Save checks pivot items, clears stale layout and
 * criteria when the type changed, copies values from grid and pivot, then runs the base save.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Framework.Entities.Customers;
using Framework.Entities.Filters;
using Framework.Entities.Users;
using Framework.Enums;
using Framework.Win.Extensions;
using Framework.Win.Controls.Base;
using Framework.XPO;
using DevExpress.XtraPivotGrid;
using Framework.Win.Controls.Grid;
using Framework.Win.Localization;
using Framework.Win.Controls.Editor;

namespace Framework.Win.Controls.Edit
{
    public class xucUserFilterItem : EditUserControl
    {
        protected UserFilterItem FilterItem => LoadedObject as UserFilterItem;

        /// <summary>
        /// Per passar la vista de grid concreta
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GridView GridView { get; set; }

        /// <summary>
        /// Per passar la llista d'arbre
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DevExpress.XtraTreeList.TreeList TreeList { get; set; }

        /// <summary>
        /// Per passar el pivot
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PivotGridControl Pivot { get; set; }

        /// <summary>
        /// Captured at construction, before the user can change the type, so Save can tell whether
        /// the record type was switched.
        /// </summary>
        private readonly Type _itemTypeWhenOpened;

        /// <summary>
        /// True only when ControlType is xucPivot or a subclass; a null item or null ControlType
        /// yields false.
        /// </summary>
        private bool IsPivotFilter => FilterItem?.ControlType != null && typeof(xucPivot).IsAssignableFrom(FilterItem.ControlType);

        public override bool ShowSaveAndNewMenuItem => false;

        public xucUserFilterItem(UserFilterItem userFilterItem) : base(userFilterItem)
        {
            InitializeComponent();
            Initialize();

            _itemTypeWhenOpened = userFilterItem?.ItemType;

            InitializeItemType();
        }

        /// <summary>
        /// If the given control type matches the stored one, the base constructor already set
        /// things up, so it returns early. Otherwise it overwrites ControlType and reruns
        /// InitializeItemType so the type row's visibility and list follow the new type.
        /// </summary>
        public xucUserFilterItem(UserFilterItem userFilterItem, Type controlType) : this(userFilterItem)
        {
            if (FilterItem.ControlType == controlType)
            {
                return;
            }

            FilterItem.ControlType = controlType;
            InitializeItemType();
        }

        private void InitializeItemType()
        {
            lciType.Visibility = IsPivotFilter ? DevExpress.XtraLayout.Utils.LayoutVisibility.Always : DevExpress.XtraLayout.Utils.LayoutVisibility.Never;

            if (!IsPivotFilter)
            {
                return;
            }

            CaptionItemType();

            // Keeps viewable customer types with their plural caption, and drops types whose
            // caption is empty or equal to the class name. For example, a type named Invoice whose
            // caption is "Invoice" is left out.
            var items = GlobalVariables.CustomerTypes.Where(CanView).Select(type => new DBItemType { Type = type, DisplayName = type.GetCaption(CaptionType.Plural) }).Where(type => !string.IsNullOrEmpty(type.DisplayName) && type.DisplayName != type.Type.Name).ToList();
            // The item's current type is added back when the filters removed it, so the lookup can
            // still show the stored value.
            if (FilterItem.ItemType != null && !items.Any(t => t.Type == FilterItem.ItemType))
            {
                items.Add(new DBItemType { Type = FilterItem.ItemType, DisplayName = FilterItem.ItemType.GetCaption(CaptionType.Plural) });
            }
            lueType.Properties.DataSource = items.OrderBy(t => t.DisplayName).ToList();
        }

        private static bool CanView(Type type)
        {
            // Returns false only when a permission entry for the type exists with CanView false.
            // With no user, role, permission list or matching entry the result is null, and null
            // != false gives true.
            return GlobalVariables.CustomerUser?.UserRoleId?.Permissions?.FirstOrDefault(p => p.Type == type)?.CanView != false;
        }

        private void CaptionItemType()
        {
            lciType.Text = Generic.PivotRecords + ": ";
            lciType.CustomizationFormText = lciType.Text;
        }

        public override void InitializeCaptions()
        {
            base.InitializeCaptions();
            if (IsPivotFilter)
            {
                CaptionItemType();
            }
        }

        /// <summary>
        /// Class of the XPO collection bound to the pivot. It is null when there is no pivot or its
        /// data source is not an XPBaseCollection.
        /// </summary>
        private Type PivotItemType => (Pivot?.DataSource as XPBaseCollection)?.GetObjectClassInfo()?.ClassType;

        public void SetPivot(PivotGridControl pivot)
        {
            Pivot = pivot;

            var pivotType = PivotItemType;

            // A new item already set to the pivot's own type starts with both capture switches on.
            if (FilterItem.IsNew() && pivotType != null && FilterItem.ItemType == pivotType)
            {
                tsLayout.IsOn = true;
                tsFilter.IsOn = true;
            }

            // Removing before adding keeps a single handler even when SetPivot is called more than
            // once.
            lueType.EditValueChanged -= LueType_EditValueChanged;
            lueType.EditValueChanged += LueType_EditValueChanged;

            UpdatePivotSwitches();
        }

        private void LueType_EditValueChanged(object sender, EventArgs e)
        {
            UpdatePivotSwitches();
        }

        private void UpdatePivotSwitches()
        {
            var pivotType = PivotItemType;
            // Uses the lookup's current edit value rather than FilterItem.ItemType, so the
            // switches follow the selection as soon as it changes.
            var sameType = pivotType != null && Equals(lueType.EditValue as Type, pivotType);

            tsLayout.Enabled = sameType;
            tsFilter.Enabled = sameType;
        }

        public override bool Save()
        {
            if (IsPivotFilter)
            {
                // The caption is checked before the type, so only the first missing value is
                // reported.
                var error = string.IsNullOrWhiteSpace(FilterItem.Caption) ? Generic.PivotNameMissing :
                            FilterItem.ItemType == null ? Generic.PivotRecordsMissing : null;
                if (error != null)
                {
                    // Closes the wait form, shows the warning and returns false, so nothing is
                    // captured and the base save does not run.
                    Functions.CloseWaitForm();
                    Functions.ShowMessage(error, Generic.PivotTables, MessageBoxIcon.Warning);
                    return false;
                }

                // For example, an item opened with type A and saved with type B loses its old
                // layout and criteria. The pivot block below refills them only if B is the pivot's
                // type and the switches are on.
                if (FilterItem.ItemType != _itemTypeWhenOpened)
                {
                    FilterItem.LayoutXml = null;
                    FilterItem.Criteria = null;
                }
            }

            // Each value is overwritten only when its switch is on; with a switch off, the stored
            // value is kept.
            if (GridView != null)
            {
                if (tsLayout.IsOn)
                {
                    FilterItem.LayoutXml = GridView.SaveLayoutToXmlString();
                }

                if (tsFilter.IsOn)
                {
                    FilterItem.Criteria = GridView.ActiveFilter.Criteria;
                }
            }

            // Runs after the grid block, so when both a grid and a matching pivot are set, the
            // pivot's layout and criteria are the ones kept.
            if (Pivot != null)
            {
                var pivotType = PivotItemType;
                if (pivotType != null && FilterItem.ItemType == pivotType)
                {
                    if (tsLayout.IsOn)
                    {
                        FilterItem.LayoutXml = Pivot.SaveLayoutToXmlString();
                    }

                    if (tsFilter.IsOn)
                    {
                        FilterItem.Criteria = Pivot.ActiveFilter.Criteria;
                    }
                }
            }

            return base.Save();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(xucUserFilterItem));
            this.layoutControl1 = new Framework.Win.Controls.Base.LayoutControlEx();
            this.tsFilter = new DevExpress.XtraEditors.ToggleSwitch();
            this.tsLayout = new DevExpress.XtraEditors.ToggleSwitch();
            this.lueType = new Framework.Win.Controls.Editor.AdvancedSearchLookupEdit();
            this.advancedSearchLookupEdit1View = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.teCaption = new DevExpress.XtraEditors.TextEdit();
            this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
            this.lciCaption = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciType = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciLayout = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciFilter = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tsFilter.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tsLayout.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lueType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.advancedSearchLookupEdit1View)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teCaption.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciCaption)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciLayout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciFilter)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutControl1
            // 
            resources.ApplyResources(this.layoutControl1, "layoutControl1");
            this.layoutControl1.Controls.Add(this.tsFilter);
            this.layoutControl1.Controls.Add(this.tsLayout);
            this.layoutControl1.Controls.Add(this.lueType);
            this.layoutControl1.Controls.Add(this.teCaption);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.Root = this.Root;
            // 
            // tsFilter
            // 
            resources.ApplyResources(this.tsFilter, "tsFilter");
            this.tsFilter.Name = "tsFilter";
            this.tsFilter.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("tsFilter.Properties.GlyphVerticalAlignment")));
            this.tsFilter.Properties.OffText = resources.GetString("tsFilter.Properties.OffText");
            this.tsFilter.Properties.OnText = resources.GetString("tsFilter.Properties.OnText");
            this.tsFilter.Properties.ShowText = false;
            this.tsFilter.StyleController = this.layoutControl1;
            // 
            // tsLayout
            // 
            resources.ApplyResources(this.tsLayout, "tsLayout");
            this.tsLayout.Name = "tsLayout";
            this.tsLayout.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("tsLayout.Properties.GlyphVerticalAlignment")));
            this.tsLayout.Properties.OffText = resources.GetString("tsLayout.Properties.OffText");
            this.tsLayout.Properties.OnText = resources.GetString("tsLayout.Properties.OnText");
            this.tsLayout.Properties.ShowText = false;
            this.tsLayout.StyleController = this.layoutControl1;
            // 
            // lueType
            // 
            resources.ApplyResources(this.lueType, "lueType");
            this.lueType.Filter = null;
            this.lueType.Name = "lueType";
            this.lueType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("lueType.Properties.Buttons"))))});
            this.lueType.Properties.NullText = resources.GetString("lueType.Properties.NullText");
            this.lueType.Properties.PopupView = this.advancedSearchLookupEdit1View;
            this.lueType.StyleController = this.layoutControl1;
            this.lueType.Tag = "ItemType";
            // 
            // advancedSearchLookupEdit1View
            // 
            resources.ApplyResources(this.advancedSearchLookupEdit1View, "advancedSearchLookupEdit1View");
            this.advancedSearchLookupEdit1View.DetailHeight = 303;
            this.advancedSearchLookupEdit1View.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.advancedSearchLookupEdit1View.Name = "advancedSearchLookupEdit1View";
            this.advancedSearchLookupEdit1View.OptionsEditForm.PopupEditFormWidth = 686;
            this.advancedSearchLookupEdit1View.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.advancedSearchLookupEdit1View.OptionsView.ShowGroupPanel = false;
            // 
            // teCaption
            // 
            resources.ApplyResources(this.teCaption, "teCaption");
            this.teCaption.Name = "teCaption";
            this.teCaption.StyleController = this.layoutControl1;
            this.teCaption.Tag = "Caption";
            // 
            // Root
            // 
            resources.ApplyResources(this.Root, "Root");
            this.Root.BackgroundImageOptions.ImageKey = resources.GetString("Root.BackgroundImageOptions.ImageKey");
            this.Root.CaptionImageOptions.ImageKey = resources.GetString("Root.CaptionImageOptions.ImageKey");
            this.Root.ContentImageOptions.ImageKey = resources.GetString("Root.ContentImageOptions.ImageKey");
            this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciCaption,
            this.lciType,
            this.lciLayout,
            this.lciFilter});
            this.Root.Name = "Root";
            this.Root.Size = new System.Drawing.Size(472, 138);
            this.Root.TextVisible = false;
            // 
            // lciCaption
            // 
            resources.ApplyResources(this.lciCaption, "lciCaption");
            this.lciCaption.Control = this.teCaption;
            this.lciCaption.ImageOptions.ImageKey = resources.GetString("lciCaption.ImageOptions.ImageKey");
            this.lciCaption.Location = new System.Drawing.Point(0, 0);
            this.lciCaption.Name = "lciCaption";
            this.lciCaption.Size = new System.Drawing.Size(452, 24);
            this.lciCaption.TextSize = new System.Drawing.Size(85, 13);
            // 
            // lciType
            // 
            resources.ApplyResources(this.lciType, "lciType");
            this.lciType.Control = this.lueType;
            this.lciType.ImageOptions.ImageKey = resources.GetString("lciType.ImageOptions.ImageKey");
            this.lciType.Location = new System.Drawing.Point(0, 24);
            this.lciType.Name = "lciType";
            this.lciType.Size = new System.Drawing.Size(452, 24);
            this.lciType.TextSize = new System.Drawing.Size(85, 13);
            // 
            // lciLayout
            // 
            resources.ApplyResources(this.lciLayout, "lciLayout");
            this.lciLayout.Control = this.tsLayout;
            this.lciLayout.ImageOptions.ImageKey = resources.GetString("lciLayout.ImageOptions.ImageKey");
            this.lciLayout.Location = new System.Drawing.Point(0, 48);
            this.lciLayout.Name = "lciLayout";
            this.lciLayout.Size = new System.Drawing.Size(452, 22);
            this.lciLayout.TextSize = new System.Drawing.Size(85, 13);
            // 
            // lciFilter
            // 
            resources.ApplyResources(this.lciFilter, "lciFilter");
            this.lciFilter.Control = this.tsFilter;
            this.lciFilter.ImageOptions.ImageKey = resources.GetString("lciFilter.ImageOptions.ImageKey");
            this.lciFilter.Location = new System.Drawing.Point(0, 70);
            this.lciFilter.Name = "lciFilter";
            this.lciFilter.Size = new System.Drawing.Size(452, 48);
            this.lciFilter.TextSize = new System.Drawing.Size(85, 13);
            // 
            // xucUserFilterItem
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.layoutControl1);
            this.Name = "xucUserFilterItem";
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tsFilter.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tsLayout.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lueType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.advancedSearchLookupEdit1View)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teCaption.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciCaption)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciLayout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciFilter)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraGrid.Views.Grid.GridView advancedSearchLookupEdit1View;
        private Framework.Win.Controls.Base.LayoutControlEx layoutControl1;
        /// <summary>
        /// Its data source is the DBItemType list built in InitializeItemType, and
        /// UpdatePivotSwitches reads its edit value as a Type.
        /// </summary>
        private AdvancedSearchLookupEdit lueType;
        private DevExpress.XtraEditors.TextEdit teCaption;
        private DevExpress.XtraLayout.LayoutControlGroup Root;
        private DevExpress.XtraLayout.LayoutControlItem lciCaption;
        private DevExpress.XtraLayout.LayoutControlItem lciType;
        private ToggleSwitch tsFilter;
        private ToggleSwitch tsLayout;
        private DevExpress.XtraLayout.LayoutControlItem lciLayout;
        private DevExpress.XtraLayout.LayoutControlItem lciFilter;
    }
}
