namespace Framework.Win.Controls.Edit.Automations
{
    partial class xucAutomationValueAssignment
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(xucAutomationValueAssignment));
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.ceEnabled = new DevExpress.XtraEditors.CheckEdit();
            this.lueActionIndex = new DevExpress.XtraEditors.LookUpEdit();
            this.lueVariable = new DevExpress.XtraEditors.LookUpEdit();
            this.eeProperty = new Framework.Win.Controls.Editor.ExpressionEditor.ExpressionEdit();
            this.lueSelect = new DevExpress.XtraEditors.SearchLookUpEdit();
            this.gridView2 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colHeaderText = new DevExpress.XtraGrid.Columns.GridColumn();
            this.lueColumn = new DevExpress.XtraEditors.SearchLookUpEdit();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.seScript = new Framework.Win.Controls.Editor.ScriptEditor.ScriptEditor();
            this.ecbType = new Framework.Win.Controls.Editor.EnumComboBoxEdit();
            this.seIndex = new DevExpress.XtraEditors.SpinEdit();
            this.eeExpression = new Framework.Win.Controls.Editor.ExpressionEditor.ExpressionEdit();
            this.ecmbSelectEnum = new Framework.Win.Controls.Editor.EnumComboBoxEdit();
            this.lciIndex = new DevExpress.XtraLayout.LayoutControlItem();
            this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
            this.lcgScriptActionValueAssignment = new DevExpress.XtraLayout.LayoutControlGroup();
            this.lciEnabled = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciProperty = new DevExpress.XtraLayout.LayoutControlItem();
            this.sliPropertyType = new DevExpress.XtraLayout.SimpleLabelItem();
            this.lcgValue = new DevExpress.XtraLayout.LayoutControlGroup();
            this.lciType = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciColumn = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciExpression = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciSelect = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciSelectEnum = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciVariable = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciActionIndex = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciScript = new DevExpress.XtraLayout.LayoutControlItem();
            this.svgImageCollection = new DevExpress.Utils.SvgImageCollection(this.components);
            this.dxErrorProvider = new DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider(this.components);
            this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ceEnabled.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lueActionIndex.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lueVariable.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.eeProperty.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lueSelect.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lueColumn.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ecbType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.seIndex.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.eeExpression.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ecmbSelectEnum.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciIndex)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgScriptActionValueAssignment)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciEnabled)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciProperty)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sliPropertyType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciColumn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciExpression)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciSelect)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciSelectEnum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciVariable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciActionIndex)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciScript)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.svgImageCollection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutControl1
            // 
            this.layoutControl1.AllowCustomization = false;
            this.layoutControl1.Controls.Add(this.ceEnabled);
            this.layoutControl1.Controls.Add(this.lueActionIndex);
            this.layoutControl1.Controls.Add(this.lueVariable);
            this.layoutControl1.Controls.Add(this.eeProperty);
            this.layoutControl1.Controls.Add(this.lueSelect);
            this.layoutControl1.Controls.Add(this.lueColumn);
            this.layoutControl1.Controls.Add(this.seScript);
            this.layoutControl1.Controls.Add(this.ecbType);
            this.layoutControl1.Controls.Add(this.seIndex);
            this.layoutControl1.Controls.Add(this.eeExpression);
            this.layoutControl1.Controls.Add(this.ecmbSelectEnum);
            resources.ApplyResources(this.layoutControl1, "layoutControl1");
            this.layoutControl1.HiddenItems.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciIndex});
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(1003, 142, 650, 400);
            this.layoutControl1.Root = this.Root;
            // 
            // ceEnabled
            // 
            resources.ApplyResources(this.ceEnabled, "ceEnabled");
            this.ceEnabled.Name = "ceEnabled";
            this.ceEnabled.Properties.Caption = resources.GetString("ceEnabled.Properties.Caption");
            this.ceEnabled.StyleController = this.layoutControl1;
            // 
            // lueActionIndex
            // 
            resources.ApplyResources(this.lueActionIndex, "lueActionIndex");
            this.lueActionIndex.Name = "lueActionIndex";
            this.lueActionIndex.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("lueActionIndex.Properties.Buttons"))))});
            this.lueActionIndex.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo(resources.GetString("lueActionIndex.Properties.Columns"), resources.GetString("lueActionIndex.Properties.Columns1")),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo(resources.GetString("lueActionIndex.Properties.Columns2"), resources.GetString("lueActionIndex.Properties.Columns3"))});
            this.lueActionIndex.Properties.DisplayMember = "DisplayText";
            this.lueActionIndex.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.lueActionIndex.Properties.NullText = resources.GetString("lueActionIndex.Properties.NullText");
            this.lueActionIndex.Properties.ValueMember = "IndexBasedOnParent";
            this.lueActionIndex.StyleController = this.layoutControl1;
            // 
            // lueVariable
            // 
            resources.ApplyResources(this.lueVariable, "lueVariable");
            this.lueVariable.Name = "lueVariable";
            this.lueVariable.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("lueVariable.Properties.Buttons"))))});
            this.lueVariable.Properties.NullText = resources.GetString("lueVariable.Properties.NullText");
            this.lueVariable.StyleController = this.layoutControl1;
            // 
            // eeProperty
            // 
            resources.ApplyResources(this.eeProperty, "eeProperty");
            this.eeProperty.Name = "eeProperty";
            this.eeProperty.Properties.AutoHeight = ((bool)(resources.GetObject("eeProperty.Properties.AutoHeight")));
            this.eeProperty.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.eeProperty.Properties.Columns = null;
            this.eeProperty.Properties.IncludeNonPersistentProperties = false;
            this.eeProperty.StyleController = this.layoutControl1;
            this.eeProperty.EditValueChanged += new System.EventHandler(this.eeProperty_EditValueChanged);
            // 
            // lueSelect
            // 
            resources.ApplyResources(this.lueSelect, "lueSelect");
            this.lueSelect.Name = "lueSelect";
            this.lueSelect.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("lueSelect.Properties.Buttons"))))});
            this.lueSelect.Properties.DisplayMember = "Header";
            this.lueSelect.Properties.NullText = resources.GetString("lueSelect.Properties.NullText");
            this.lueSelect.Properties.PopupView = this.gridView2;
            this.lueSelect.Properties.ValueMember = "RecordId";
            this.lueSelect.StyleController = this.layoutControl1;
            // 
            // gridView2
            // 
            this.gridView2.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colHeaderText});
            this.gridView2.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.gridView2.Name = "gridView2";
            this.gridView2.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridView2.OptionsView.ShowColumnHeaders = false;
            this.gridView2.OptionsView.ShowGroupPanel = false;
            // 
            // colHeaderText
            // 
            resources.ApplyResources(this.colHeaderText, "colHeaderText");
            this.colHeaderText.FieldName = "Header";
            this.colHeaderText.Name = "colHeaderText";
            // 
            // lueColumn
            // 
            resources.ApplyResources(this.lueColumn, "lueColumn");
            this.lueColumn.Name = "lueColumn";
            this.lueColumn.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("lueColumn.Properties.Buttons"))))});
            this.lueColumn.Properties.NullText = resources.GetString("lueColumn.Properties.NullText");
            this.lueColumn.Properties.PopupView = this.gridView1;
            this.lueColumn.StyleController = this.layoutControl1;
            this.lueColumn.BeforePopup += new System.EventHandler(this.lueColumn_BeforePopup);
            // 
            // gridView1
            // 
            this.gridView1.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridView1.OptionsView.ShowColumnHeaders = false;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            // 
            // seScript
            // 
            resources.ApplyResources(this.seScript, "seScript");
            this.seScript.Name = "seScript";
            this.seScript.ScriptLanguage = Framework.Win.Controls.Editor.ScriptEditor.ScriptLanguages.CSharp;
            this.seScript.ScriptText = "";
            // 
            // ecbType
            // 
            resources.ApplyResources(this.ecbType, "ecbType");
            this.ecbType.Name = "ecbType";
            this.ecbType.Properties.AllowClear = false;
            this.ecbType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("ecbType.Properties.Buttons"))))});
            this.ecbType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.ecbType.StyleController = this.layoutControl1;
            this.ecbType.SelectedValueChanged += new System.EventHandler(this.ecbType_SelectedValueChanged);
            // 
            // seIndex
            // 
            resources.ApplyResources(this.seIndex, "seIndex");
            this.seIndex.Name = "seIndex";
            this.seIndex.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("seIndex.Properties.Buttons"))))});
            this.seIndex.Properties.MaxValue = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.seIndex.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.seIndex.StyleController = this.layoutControl1;
            // 
            // eeExpression
            // 
            resources.ApplyResources(this.eeExpression, "eeExpression");
            this.eeExpression.Name = "eeExpression";
            this.eeExpression.Properties.AutoHeight = ((bool)(resources.GetObject("eeExpression.Properties.AutoHeight")));
            this.eeExpression.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.eeExpression.Properties.Columns = null;
            this.eeExpression.Properties.IncludeNonPersistentProperties = false;
            this.eeExpression.StyleController = this.layoutControl1;
            // 
            // ecmbSelectEnum
            // 
            resources.ApplyResources(this.ecmbSelectEnum, "ecmbSelectEnum");
            this.ecmbSelectEnum.Name = "ecmbSelectEnum";
            this.ecmbSelectEnum.Properties.AllowClear = false;
            this.ecmbSelectEnum.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("ecmbSelectEnum.Properties.Buttons"))))});
            this.ecmbSelectEnum.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.ecmbSelectEnum.StyleController = this.layoutControl1;
            // 
            // lciIndex
            // 
            this.lciIndex.Control = this.seIndex;
            this.lciIndex.Location = new System.Drawing.Point(0, 0);
            this.lciIndex.Name = "lciIndex";
            this.lciIndex.Size = new System.Drawing.Size(129, 24);
            resources.ApplyResources(this.lciIndex, "lciIndex");
            this.lciIndex.TextSize = new System.Drawing.Size(59, 13);
            // 
            // Root
            // 
            this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lcgScriptActionValueAssignment});
            this.Root.Name = "Root";
            this.Root.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.Root.Size = new System.Drawing.Size(563, 448);
            this.Root.TextVisible = false;
            // 
            // lcgScriptActionValueAssignment
            // 
            this.lcgScriptActionValueAssignment.CaptionImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("lcgScriptActionValueAssignment.CaptionImageOptions.SvgImage")));
            this.lcgScriptActionValueAssignment.CaptionImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.lcgScriptActionValueAssignment.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciEnabled,
            this.lciProperty,
            this.sliPropertyType,
            this.lcgValue});
            this.lcgScriptActionValueAssignment.Location = new System.Drawing.Point(0, 0);
            this.lcgScriptActionValueAssignment.Name = "lcgScriptActionValueAssignment";
            this.lcgScriptActionValueAssignment.Size = new System.Drawing.Size(563, 448);
            this.lcgScriptActionValueAssignment.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            resources.ApplyResources(this.lcgScriptActionValueAssignment, "lcgScriptActionValueAssignment");
            // 
            // lciEnabled
            // 
            this.lciEnabled.Control = this.ceEnabled;
            this.lciEnabled.Location = new System.Drawing.Point(0, 0);
            this.lciEnabled.Name = "lciEnabled";
            this.lciEnabled.Size = new System.Drawing.Size(537, 28);
            resources.ApplyResources(this.lciEnabled, "lciEnabled");
            this.lciEnabled.TextSize = new System.Drawing.Size(57, 13);
            // 
            // lciProperty
            // 
            this.lciProperty.Control = this.eeProperty;
            this.lciProperty.Location = new System.Drawing.Point(0, 28);
            this.lciProperty.Name = "lciProperty";
            this.lciProperty.Size = new System.Drawing.Size(393, 34);
            resources.ApplyResources(this.lciProperty, "lciProperty");
            this.lciProperty.TextSize = new System.Drawing.Size(57, 13);
            // 
            // sliPropertyType
            // 
            this.sliPropertyType.Location = new System.Drawing.Point(393, 28);
            this.sliPropertyType.Name = "sliPropertyType";
            this.sliPropertyType.Size = new System.Drawing.Size(144, 34);
            resources.ApplyResources(this.sliPropertyType, "sliPropertyType");
            this.sliPropertyType.TextSize = new System.Drawing.Size(57, 13);
            // 
            // lcgValue
            // 
            this.lcgValue.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciType,
            this.lciColumn,
            this.lciExpression,
            this.lciSelect,
            this.lciSelectEnum,
            this.lciVariable,
            this.lciActionIndex,
            this.lciScript});
            this.lcgValue.Location = new System.Drawing.Point(0, 62);
            this.lcgValue.Name = "lcgValue";
            this.lcgValue.Size = new System.Drawing.Size(537, 323);
            resources.ApplyResources(this.lcgValue, "lcgValue");
            // 
            // lciType
            // 
            this.lciType.Control = this.ecbType;
            this.lciType.Location = new System.Drawing.Point(0, 0);
            this.lciType.Name = "lciType";
            this.lciType.Size = new System.Drawing.Size(505, 34);
            resources.ApplyResources(this.lciType, "lciType");
            this.lciType.TextSize = new System.Drawing.Size(57, 13);
            // 
            // lciColumn
            // 
            this.lciColumn.Control = this.lueColumn;
            this.lciColumn.Location = new System.Drawing.Point(0, 34);
            this.lciColumn.Name = "lciColumn";
            this.lciColumn.Size = new System.Drawing.Size(505, 34);
            resources.ApplyResources(this.lciColumn, "lciColumn");
            this.lciColumn.TextSize = new System.Drawing.Size(57, 13);
            // 
            // lciExpression
            // 
            this.lciExpression.Control = this.eeExpression;
            this.lciExpression.Location = new System.Drawing.Point(0, 68);
            this.lciExpression.Name = "lciExpression";
            this.lciExpression.Size = new System.Drawing.Size(505, 34);
            resources.ApplyResources(this.lciExpression, "lciExpression");
            this.lciExpression.TextSize = new System.Drawing.Size(57, 13);
            // 
            // lciSelect
            // 
            this.lciSelect.Control = this.lueSelect;
            this.lciSelect.Location = new System.Drawing.Point(0, 102);
            this.lciSelect.Name = "lciSelect";
            this.lciSelect.Size = new System.Drawing.Size(505, 34);
            resources.ApplyResources(this.lciSelect, "lciSelect");
            this.lciSelect.TextSize = new System.Drawing.Size(57, 13);
            // 
            // lciSelectEnum
            // 
            this.lciSelectEnum.Control = this.ecmbSelectEnum;
            this.lciSelectEnum.Location = new System.Drawing.Point(0, 136);
            this.lciSelectEnum.Name = "lciSelectEnum";
            this.lciSelectEnum.Size = new System.Drawing.Size(505, 34);
            resources.ApplyResources(this.lciSelectEnum, "lciSelectEnum");
            this.lciSelectEnum.TextSize = new System.Drawing.Size(57, 13);
            // 
            // lciVariable
            // 
            this.lciVariable.Control = this.lueVariable;
            this.lciVariable.Location = new System.Drawing.Point(0, 170);
            this.lciVariable.Name = "lciVariable";
            this.lciVariable.Size = new System.Drawing.Size(505, 34);
            resources.ApplyResources(this.lciVariable, "lciVariable");
            this.lciVariable.TextSize = new System.Drawing.Size(57, 13);
            // 
            // lciActionIndex
            // 
            this.lciActionIndex.Control = this.lueActionIndex;
            this.lciActionIndex.Location = new System.Drawing.Point(0, 204);
            this.lciActionIndex.Name = "lciActionIndex";
            this.lciActionIndex.Size = new System.Drawing.Size(505, 34);
            resources.ApplyResources(this.lciActionIndex, "lciActionIndex");
            this.lciActionIndex.TextSize = new System.Drawing.Size(57, 13);
            // 
            // lciScript
            // 
            this.lciScript.Control = this.seScript;
            this.lciScript.Location = new System.Drawing.Point(0, 238);
            this.lciScript.Name = "lciScript";
            this.lciScript.Size = new System.Drawing.Size(505, 26);
            resources.ApplyResources(this.lciScript, "lciScript");
            this.lciScript.TextVisible = false;
            // 
            // svgImageCollection
            // 
            this.svgImageCollection.Add("Key", "image://svgimages/icon builder/security_key.svg");
            this.svgImageCollection.Add("String", "image://svgimages/spreadsheet/text2.svg");
            this.svgImageCollection.Add("Number", "image://svgimages/spreadsheet/number.svg");
            this.svgImageCollection.Add("ForeignKey", "image://svgimages/spreadsheet/link.svg");
            this.svgImageCollection.Add("List", "image://svgimages/outlook inspired/list.svg");
            this.svgImageCollection.Add("Enum", "image://svgimages/snap/enum.svg");
            this.svgImageCollection.Add("DateTime", "image://svgimages/spreadsheet/adateoccuring.svg");
            this.svgImageCollection.Add("Guid", "image://svgimages/snap/guid.svg");
            this.svgImageCollection.Add("Object", "image://svgimages/diagramicons/figures/figures1.svg");
            this.svgImageCollection.Add("Type", "image://svgimages/dashboards/chartbubble.svg");
            this.svgImageCollection.Add("Boolean", "image://svgimages/content/checkbox.svg");
            // 
            // dxErrorProvider
            // 
            this.dxErrorProvider.ContainerControl = this;
            // 
            // bindingSource
            // 
            this.bindingSource.DataSource = typeof(Framework.Automations.AutomationValueAssignment);
            // 
            // xucAutomationValueAssignment
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.layoutControl1);
            this.Name = "xucAutomationValueAssignment";
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ceEnabled.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lueActionIndex.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lueVariable.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.eeProperty.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lueSelect.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lueColumn.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ecbType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.seIndex.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.eeExpression.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ecmbSelectEnum.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciIndex)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgScriptActionValueAssignment)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciEnabled)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciProperty)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sliPropertyType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciColumn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciExpression)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciSelect)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciSelectEnum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciVariable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciActionIndex)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciScript)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.svgImageCollection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraEditors.CheckEdit ceEnabled;
        private DevExpress.XtraLayout.LayoutControlItem lciEnabled;
        private DevExpress.XtraLayout.LayoutControlGroup Root;
        private DevExpress.XtraEditors.SpinEdit seIndex;
        private DevExpress.XtraLayout.LayoutControlItem lciIndex;
        private DevExpress.XtraLayout.LayoutControlItem lciExpression;
        private DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider dxErrorProvider;
        private Framework.Win.Controls.Editor.EnumComboBoxEdit ecbType;
        private DevExpress.XtraLayout.LayoutControlItem lciType;
        private Framework.Win.Controls.Editor.ScriptEditor.ScriptEditor seScript;
        private DevExpress.XtraLayout.LayoutControlItem lciScript;
        private Framework.Win.Controls.Editor.ExpressionEditor.ExpressionEdit eeExpression;
        private DevExpress.XtraEditors.SearchLookUpEdit lueColumn;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraLayout.LayoutControlItem lciColumn;
        private DevExpress.XtraEditors.SearchLookUpEdit lueSelect;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView2;
        private DevExpress.XtraLayout.LayoutControlItem lciSelect;
        private DevExpress.XtraGrid.Columns.GridColumn colHeaderText;
        private DevExpress.XtraLayout.LayoutControlItem lciProperty;
        private DevExpress.Utils.SvgImageCollection svgImageCollection;
        private DevExpress.XtraLayout.LayoutControlGroup lcgScriptActionValueAssignment;
        private DevExpress.XtraLayout.LayoutControlGroup lcgValue;
        private System.Windows.Forms.BindingSource bindingSource;
        private Framework.Win.Controls.Editor.ExpressionEditor.ExpressionEdit eeProperty;
        private DevExpress.XtraEditors.LookUpEdit lueVariable;
        private DevExpress.XtraLayout.LayoutControlItem lciVariable;
        private DevExpress.XtraLayout.SimpleLabelItem sliPropertyType;
        private DevExpress.XtraEditors.LookUpEdit lueActionIndex;
        private DevExpress.XtraLayout.LayoutControlItem lciActionIndex;
        private DevExpress.XtraLayout.LayoutControlItem lciSelectEnum;
        private Framework.Win.Controls.Editor.EnumComboBoxEdit ecmbSelectEnum;
    }
}
