/*
 * Edits a CustomDBItem. The user either picks a base type or, when none is picked, fills in a
 * table name and four caption fields, and lists custom columns in an embedded grid. Save checks
 * the grid rows against the item, copies them onto the item, and only then runs the base save. A
 * base-type choice hides the table-name and caption rows, and saving with a base type set shows a
 * restart notice.
 */
#pragma warning disable CS8618
using System.ComponentModel;
using DevExpress.XtraEditors.Controls;
using Framework.Entities.Custom;
using static Framework.Win.Functions;
using Framework.XPO;
using DevExpress.XtraEditors;
using Framework.Localization;
using Framework.Entities;
using DevExpress.XtraGrid.Columns;

namespace MelsaTor.Win.Controls.Edit {

    public class xucCustomDBItem : Framework.Win.Controls.Base.EditUserControl {
        private IContainer components;
        private Framework.Win.Controls.Base.LayoutControlEx layoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup Root;
        private Framework.Win.Controls.Editor.AdvancedSearchLookupEdit slueBaseType;
        private DevExpress.XtraGrid.Views.Grid.GridView searchLookUpEdit1View;
        private DevExpress.XtraLayout.LayoutControlItem lciBaseType;
        private Framework.Win.Controls.Editor.CollectionEditUserControl collectionEditUserControl;
        private DevExpress.XtraLayout.LayoutControlItem lciCustomColumns;
        private DevExpress.XtraEditors.TextEdit teTableName;
        private DevExpress.XtraLayout.LayoutControlItem lciTableName;
        private DevExpress.XtraEditors.TextEdit teCaptionGenitivePlural;
        private DevExpress.XtraEditors.TextEdit teCaptionGenitiveSingle;
        private DevExpress.XtraEditors.TextEdit teCaptionPlural;
        private DevExpress.XtraEditors.TextEdit teCaptionSingle;
        private DevExpress.XtraLayout.LayoutControlItem lciCaptionSingle;
        private DevExpress.XtraLayout.LayoutControlItem lciCaptionPlural;
        private DevExpress.XtraLayout.LayoutControlItem lciCaptionGenitiveSingle;
        private DevExpress.XtraLayout.LayoutControlItem lciCaptionGenitivePlural;


        /// <summary>
        /// InitializeComponent has to run first, because it creates every field that Initialize and
        /// the AllowEdit hookup below go on to use.
        /// </summary>
        public xucCustomDBItem(CustomDBItem customDBItem) : base(customDBItem) {
            InitializeComponent();
            Initialize();
            // Runs after Initialize so the grid columns already exist, and again each time a new
            // data source sets the grid up anew; without this the custom column rows could not be
            // edited in place.
            void AllowEdit(object sender, EventArgs e) => collectionEditUserControl.GridView.Columns.ForEach(col => {
                col.OptionsColumn.AllowEdit = true;
                col.OptionsColumn.ReadOnly = false;
            });
            AllowEdit(this, EventArgs.Empty);
            collectionEditUserControl.ViewSetUp += AllowEdit;
        }

        /// <summary>
        /// Returns false without saving if the loaded object is not a CustomDBItem, or if the
        /// grid's data source is not a List&lt;CustomDBItemColumn&gt;. The designer leaves that
        /// data source null, so the list must have been supplied before Save is called.
        /// </summary>
        public override bool Save() {
            if (LoadedObject is not CustomDBItem customDBItem)
                return false;

            if (collectionEditUserControl.DataSource is not List<CustomDBItemColumn> customColumns)
                return false;

            // Validation
            var errors = customDBItem.GetErrors(customColumns);
            // All errors are shown together in a single warning, one per line. For example, two
            // errors give a two-line message, and nothing is copied onto the item or saved.
            if (errors.Count > 0) {
                CloseWaitForm();
                XtraMessageBox.Show(string.Join(Environment.NewLine, errors), Generic.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // Custom columns
            customDBItem.SetCustomColumns(customColumns);

            // Save
            if (!base.Save())
                return false;

            // Reached only when the base save succeeded; an item with no base type gets no notice.
            if (customDBItem.BaseType is not null) {
                CloseWaitForm();
                XtraMessageBox.Show(CustomDBItem.RestartToApplyMessage, customDBItem.Header, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            return true;
        }

        /// <summary>
        /// Any edit value that is not a Type, null included, counts as no base type and shows all
        /// five rows; picking a Type hides them.
        /// </summary>
        private void slueBaseType_EditValueChanged(object sender, EventArgs e) {
            if (slueBaseType.EditValue as Type is null) {
                lciTableName.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                lciCaptionSingle.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                lciCaptionPlural.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                lciCaptionGenitiveSingle.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                lciCaptionGenitivePlural.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            }
            else {
                lciTableName.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                lciCaptionSingle.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                lciCaptionPlural.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                lciCaptionGenitiveSingle.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                lciCaptionGenitivePlural.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }
        }

        /// <summary>
        /// Frees the designer container, if one exists, before the base class cleans up.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout as 24-pixel rows from y 0 to 120, with the grid from 144. The
        /// BeginInit and EndInit calls bracket all property setting, so each control applies its
        /// settings once at the end.
        /// </summary>
        private void InitializeComponent() {
            layoutControl1 = new Framework.Win.Controls.Base.LayoutControlEx();
            collectionEditUserControl = new Framework.Win.Controls.Editor.CollectionEditUserControl();
            slueBaseType = new Framework.Win.Controls.Editor.AdvancedSearchLookupEdit();
            searchLookUpEdit1View = new DevExpress.XtraGrid.Views.Grid.GridView();
            Root = new DevExpress.XtraLayout.LayoutControlGroup();
            lciBaseType = new DevExpress.XtraLayout.LayoutControlItem();
            lciCustomColumns = new DevExpress.XtraLayout.LayoutControlItem();
            teTableName = new DevExpress.XtraEditors.TextEdit();
            lciTableName = new DevExpress.XtraLayout.LayoutControlItem();
            teCaptionSingle = new DevExpress.XtraEditors.TextEdit();
            lciCaptionSingle = new DevExpress.XtraLayout.LayoutControlItem();
            teCaptionPlural = new DevExpress.XtraEditors.TextEdit();
            lciCaptionPlural = new DevExpress.XtraLayout.LayoutControlItem();
            teCaptionGenitiveSingle = new DevExpress.XtraEditors.TextEdit();
            lciCaptionGenitiveSingle = new DevExpress.XtraLayout.LayoutControlItem();
            teCaptionGenitivePlural = new DevExpress.XtraEditors.TextEdit();
            lciCaptionGenitivePlural = new DevExpress.XtraLayout.LayoutControlItem();
            ((ISupportInitialize)layoutControl1).BeginInit();
            layoutControl1.SuspendLayout();
            ((ISupportInitialize)slueBaseType.Properties).BeginInit();
            ((ISupportInitialize)searchLookUpEdit1View).BeginInit();
            ((ISupportInitialize)Root).BeginInit();
            ((ISupportInitialize)lciBaseType).BeginInit();
            ((ISupportInitialize)lciCustomColumns).BeginInit();
            ((ISupportInitialize)teTableName.Properties).BeginInit();
            ((ISupportInitialize)lciTableName).BeginInit();
            ((ISupportInitialize)teCaptionSingle.Properties).BeginInit();
            ((ISupportInitialize)lciCaptionSingle).BeginInit();
            ((ISupportInitialize)teCaptionPlural.Properties).BeginInit();
            ((ISupportInitialize)lciCaptionPlural).BeginInit();
            ((ISupportInitialize)teCaptionGenitiveSingle.Properties).BeginInit();
            ((ISupportInitialize)lciCaptionGenitiveSingle).BeginInit();
            ((ISupportInitialize)teCaptionGenitivePlural.Properties).BeginInit();
            ((ISupportInitialize)lciCaptionGenitivePlural).BeginInit();
            SuspendLayout();
            // 
            // layoutControl1
            // 
            layoutControl1.Controls.Add(teCaptionGenitivePlural);
            layoutControl1.Controls.Add(teCaptionGenitiveSingle);
            layoutControl1.Controls.Add(teCaptionPlural);
            layoutControl1.Controls.Add(teCaptionSingle);
            layoutControl1.Controls.Add(teTableName);
            layoutControl1.Controls.Add(collectionEditUserControl);
            layoutControl1.Controls.Add(slueBaseType);
            layoutControl1.Dock = DockStyle.Fill;
            layoutControl1.Location = new Point(0, 0);
            layoutControl1.Name = "layoutControl1";
            layoutControl1.Root = Root;
            layoutControl1.Size = new Size(680, 397);
            layoutControl1.TabIndex = 0;
            layoutControl1.Text = "layoutControl1";
            // 
            // collectionEditUserControl
            // 
            collectionEditUserControl.CreateColumns = true;
            collectionEditUserControl.DataSource = null;
            collectionEditUserControl.Location = new Point(12, 190);
            collectionEditUserControl.Mode = Framework.Enums.CollectionEditMode.Insert;
            collectionEditUserControl.Name = "collectionEditUserControl";
            collectionEditUserControl.ParentItem = null;
            collectionEditUserControl.SelectCriteria = null;
            collectionEditUserControl.Size = new Size(656, 195);
            collectionEditUserControl.TabIndex = 6;
            collectionEditUserControl.Tag = "CustomColumnsList";
            // 
            // slueBaseType
            // 
            slueBaseType.Filter = null;
            slueBaseType.Location = new Point(137, 12);
            slueBaseType.Name = "slueBaseType";
            slueBaseType.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            slueBaseType.Properties.PopupView = searchLookUpEdit1View;
            slueBaseType.Size = new Size(531, 20);
            slueBaseType.StyleController = layoutControl1;
            slueBaseType.TabIndex = 4;
            slueBaseType.Tag = "BaseType";
            slueBaseType.EditValueChanged += slueBaseType_EditValueChanged;
            // 
            // searchLookUpEdit1View
            // 
            searchLookUpEdit1View.DetailHeight = 303;
            searchLookUpEdit1View.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            searchLookUpEdit1View.Name = "searchLookUpEdit1View";
            searchLookUpEdit1View.OptionsEditForm.PopupEditFormWidth = 686;
            searchLookUpEdit1View.OptionsSelection.EnableAppearanceFocusedCell = false;
            searchLookUpEdit1View.OptionsView.ShowGroupPanel = false;
            // 
            // Root
            // 
            Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            Root.GroupBordersVisible = false;
            Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { lciBaseType, lciCustomColumns, lciTableName, lciCaptionSingle, lciCaptionPlural, lciCaptionGenitiveSingle, lciCaptionGenitivePlural });
            Root.Name = "Root";
            Root.Size = new Size(680, 397);
            Root.TextVisible = false;
            // 
            // lciBaseType
            // 
            lciBaseType.Control = slueBaseType;
            lciBaseType.Location = new Point(0, 0);
            lciBaseType.Name = "lciBaseType";
            lciBaseType.Size = new Size(660, 24);
            lciBaseType.TextSize = new Size(113, 13);
            // 
            // lciCustomColumns
            // 
            lciCustomColumns.Control = collectionEditUserControl;
            lciCustomColumns.Location = new Point(0, 144);
            lciCustomColumns.Name = "lciCustomColumns";
            lciCustomColumns.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 2, 20, 2);
            lciCustomColumns.Size = new Size(660, 233);
            lciCustomColumns.TextLocation = DevExpress.Utils.Locations.Top;
            lciCustomColumns.TextSize = new Size(113, 13);
            // 
            // teTableName
            // 
            teTableName.Location = new Point(137, 36);
            teTableName.Name = "teTableName";
            teTableName.Size = new Size(531, 20);
            teTableName.StyleController = layoutControl1;
            teTableName.TabIndex = 7;
            teTableName.Tag = "TableName";
            // 
            // lciTableName
            // 
            lciTableName.Control = teTableName;
            lciTableName.Location = new Point(0, 24);
            lciTableName.Name = "lciTableName";
            lciTableName.Size = new Size(660, 24);
            lciTableName.TextSize = new Size(113, 13);
            // 
            // teCaptionSingle
            // 
            teCaptionSingle.Location = new Point(137, 60);
            teCaptionSingle.Name = "teCaptionSingle";
            teCaptionSingle.Size = new Size(531, 20);
            teCaptionSingle.StyleController = layoutControl1;
            teCaptionSingle.TabIndex = 8;
            teCaptionSingle.Tag = "CaptionSingle";
            // 
            // lciCaptionSingle
            // 
            lciCaptionSingle.Control = teCaptionSingle;
            lciCaptionSingle.Location = new Point(0, 48);
            lciCaptionSingle.Name = "lciCaptionSingle";
            lciCaptionSingle.Size = new Size(660, 24);
            lciCaptionSingle.TextSize = new Size(113, 13);
            // 
            // teCaptionPlural
            // 
            teCaptionPlural.Location = new Point(137, 84);
            teCaptionPlural.Name = "teCaptionPlural";
            teCaptionPlural.Size = new Size(531, 20);
            teCaptionPlural.StyleController = layoutControl1;
            teCaptionPlural.TabIndex = 9;
            teCaptionPlural.Tag = "CaptionPlural";
            // 
            // lciCaptionPlural
            // 
            lciCaptionPlural.Control = teCaptionPlural;
            lciCaptionPlural.Location = new Point(0, 72);
            lciCaptionPlural.Name = "lciCaptionPlural";
            lciCaptionPlural.Size = new Size(660, 24);
            lciCaptionPlural.TextSize = new Size(113, 13);
            // 
            // teCaptionGenitiveSingle
            // 
            teCaptionGenitiveSingle.Location = new Point(137, 108);
            teCaptionGenitiveSingle.Name = "teCaptionGenitiveSingle";
            teCaptionGenitiveSingle.Size = new Size(531, 20);
            teCaptionGenitiveSingle.StyleController = layoutControl1;
            teCaptionGenitiveSingle.TabIndex = 10;
            teCaptionGenitiveSingle.Tag = "CaptionGenitiveSingle";
            // 
            // lciCaptionGenitiveSingle
            // 
            lciCaptionGenitiveSingle.Control = teCaptionGenitiveSingle;
            lciCaptionGenitiveSingle.Location = new Point(0, 96);
            lciCaptionGenitiveSingle.Name = "lciCaptionGenitiveSingle";
            lciCaptionGenitiveSingle.Size = new Size(660, 24);
            lciCaptionGenitiveSingle.TextSize = new Size(113, 13);
            // 
            // teCaptionGenitivePlural
            // 
            teCaptionGenitivePlural.Location = new Point(137, 132);
            teCaptionGenitivePlural.Name = "teCaptionGenitivePlural";
            teCaptionGenitivePlural.Size = new Size(531, 20);
            teCaptionGenitivePlural.StyleController = layoutControl1;
            teCaptionGenitivePlural.TabIndex = 11;
            teCaptionGenitivePlural.Tag = "CaptionGenitivePlural";
            // 
            // lciCaptionGenitivePlural
            // 
            lciCaptionGenitivePlural.Control = teCaptionGenitivePlural;
            lciCaptionGenitivePlural.Location = new Point(0, 120);
            lciCaptionGenitivePlural.Name = "lciCaptionGenitivePlural";
            lciCaptionGenitivePlural.Size = new Size(660, 24);
            lciCaptionGenitivePlural.TextSize = new Size(113, 13);
            // 
            // xucCustomDBItem
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(layoutControl1);
            Name = "xucCustomDBItem";
            Size = new Size(680, 397);
            ((ISupportInitialize)layoutControl1).EndInit();
            layoutControl1.ResumeLayout(false);
            ((ISupportInitialize)slueBaseType.Properties).EndInit();
            ((ISupportInitialize)searchLookUpEdit1View).EndInit();
            ((ISupportInitialize)Root).EndInit();
            ((ISupportInitialize)lciBaseType).EndInit();
            ((ISupportInitialize)lciCustomColumns).EndInit();
            ((ISupportInitialize)teTableName.Properties).EndInit();
            ((ISupportInitialize)lciTableName).EndInit();
            ((ISupportInitialize)teCaptionSingle.Properties).EndInit();
            ((ISupportInitialize)lciCaptionSingle).EndInit();
            ((ISupportInitialize)teCaptionPlural.Properties).EndInit();
            ((ISupportInitialize)lciCaptionPlural).EndInit();
            ((ISupportInitialize)teCaptionGenitiveSingle.Properties).EndInit();
            ((ISupportInitialize)lciCaptionGenitiveSingle).EndInit();
            ((ISupportInitialize)teCaptionGenitivePlural.Properties).EndInit();
            ((ISupportInitialize)lciCaptionGenitivePlural).EndInit();
            ResumeLayout(false);
        }
    }
}
