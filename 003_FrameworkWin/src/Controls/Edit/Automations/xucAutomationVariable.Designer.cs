namespace Framework.Win.Controls.Edit.Automations {
	partial class xucAutomationVariable {
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(xucAutomationVariable));
			DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions1 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
			DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
			this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
			this.ceEnabled = new DevExpress.XtraEditors.CheckEdit();
			this.ceMultiSelect = new DevExpress.XtraEditors.CheckEdit();
			this.ceMandatory = new DevExpress.XtraEditors.CheckEdit();
			this.teDescription = new DevExpress.XtraEditors.TextEdit();
			this.lueActionIndex = new DevExpress.XtraEditors.LookUpEdit();
			this.beFilename = new DevExpress.XtraEditors.ButtonEdit();
			this.beSql = new DevExpress.XtraEditors.ButtonEdit();
			this.seSqlQuery = new Framework.Win.Controls.Editor.ScriptEditor.ScriptEditor();
			this.teFileDialogExtensionFilter = new DevExpress.XtraEditors.TextEdit();
			this.beFileDialogInitialPath = new DevExpress.XtraEditors.ButtonEdit();
			this.ecbFileDialogType = new Framework.Win.Controls.Editor.EnumComboBoxEdit();
			this.ceValueBoolean = new DevExpress.XtraEditors.CheckEdit();
			this.deValueDateTime = new DevExpress.XtraEditors.DateEdit();
			this.seValueNumber = new DevExpress.XtraEditors.SpinEdit();
			this.teValueString = new DevExpress.XtraEditors.TextEdit();
			this.ecbValueType = new Framework.Win.Controls.Editor.EnumComboBoxEdit();
			this.seScript = new Framework.Win.Controls.Editor.ScriptEditor.ScriptEditor();
			this.eeExpression = new Framework.Win.Controls.Editor.ExpressionEditor.ExpressionEdit();
			this.ecbType = new Framework.Win.Controls.Editor.EnumComboBoxEdit();
			this.ceIsVisible = new DevExpress.XtraEditors.CheckEdit();
			this.ceIsDynamic = new DevExpress.XtraEditors.CheckEdit();
			this.ecbDefaultOperator = new Framework.Win.Controls.Editor.EnumComboBoxEdit();
			this.ccbAllowedOperators = new DevExpress.XtraEditors.CheckedComboBoxEdit();
			this.eeDefaultValue = new Framework.Win.Controls.Editor.ExpressionEditor.ExpressionEdit();
			this.eeDefaultValueTo = new Framework.Win.Controls.Editor.ExpressionEditor.ExpressionEdit();
			this.teName = new DevExpress.XtraEditors.TextEdit();
			this.lueEnumType = new DevExpress.XtraEditors.SearchLookUpEdit();
			this.searchLookUpEdit1View = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
			this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
			this.lciEnabled = new DevExpress.XtraLayout.LayoutControlItem();
			this.lciName = new DevExpress.XtraLayout.LayoutControlItem();
			this.lciType = new DevExpress.XtraLayout.LayoutControlItem();
			this.lciValueType = new DevExpress.XtraLayout.LayoutControlItem();
			this.lcgValue = new DevExpress.XtraLayout.LayoutControlGroup();
			this.lciValueString = new DevExpress.XtraLayout.LayoutControlItem();
			this.lciValueNumber = new DevExpress.XtraLayout.LayoutControlItem();
			this.lciValueDateTime = new DevExpress.XtraLayout.LayoutControlItem();
			this.lciValueBoolean = new DevExpress.XtraLayout.LayoutControlItem();
			this.lciFilename = new DevExpress.XtraLayout.LayoutControlItem();
			this.lciExpression = new DevExpress.XtraLayout.LayoutControlItem();
			this.lciSqlQuery = new DevExpress.XtraLayout.LayoutControlItem();
			this.lciScript = new DevExpress.XtraLayout.LayoutControlItem();
			this.lciActionIndex = new DevExpress.XtraLayout.LayoutControlItem();
			this.lcgUserInput = new DevExpress.XtraLayout.LayoutControlGroup();
			this.lciDescription = new DevExpress.XtraLayout.LayoutControlItem();
			this.lciMandatory = new DevExpress.XtraLayout.LayoutControlItem();
			this.lciMultiSelect = new DevExpress.XtraLayout.LayoutControlItem();
			this.lciSql = new DevExpress.XtraLayout.LayoutControlItem();
			this.lciEnum = new DevExpress.XtraLayout.LayoutControlItem();
			this.lciFileDialogType = new DevExpress.XtraLayout.LayoutControlItem();
			this.lciFileDialogInitialPath = new DevExpress.XtraLayout.LayoutControlItem();
			this.lciFileDialogExtensionFilter = new DevExpress.XtraLayout.LayoutControlItem();
			this.lciIsVisible = new DevExpress.XtraLayout.LayoutControlItem();
			this.lciIsDynamic = new DevExpress.XtraLayout.LayoutControlItem();
			this.lciDefaultOperator = new DevExpress.XtraLayout.LayoutControlItem();
			this.lciAllowedOperators = new DevExpress.XtraLayout.LayoutControlItem();
			this.lciDefaultValue = new DevExpress.XtraLayout.LayoutControlItem();
			this.lciDefaultValueTo = new DevExpress.XtraLayout.LayoutControlItem();
			((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
			this.layoutControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ceEnabled.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ceMultiSelect.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ceMandatory.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.teDescription.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lueActionIndex.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.beFilename.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.beSql.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.teFileDialogExtensionFilter.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.beFileDialogInitialPath.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ecbFileDialogType.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ceValueBoolean.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.deValueDateTime.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.deValueDateTime.Properties.CalendarTimeProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.seValueNumber.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.teValueString.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ecbValueType.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.eeExpression.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ecbType.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ceIsVisible.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ceIsDynamic.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ecbDefaultOperator.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ccbAllowedOperators.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.eeDefaultValue.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.eeDefaultValueTo.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.teName.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lueEnumType.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.searchLookUpEdit1View)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lciEnabled)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lciName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lciType)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lciValueType)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcgValue)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lciValueString)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lciValueNumber)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lciValueDateTime)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lciValueBoolean)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lciFilename)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lciExpression)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lciSqlQuery)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lciScript)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lciActionIndex)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcgUserInput)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lciDescription)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lciMandatory)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lciMultiSelect)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lciSql)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lciEnum)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lciFileDialogType)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lciFileDialogInitialPath)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lciFileDialogExtensionFilter)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lciIsVisible)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lciIsDynamic)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lciDefaultOperator)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lciAllowedOperators)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lciDefaultValue)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lciDefaultValueTo)).BeginInit();
			this.SuspendLayout();
			// 
			// layoutControl1
			// 
			this.layoutControl1.Controls.Add(this.ceEnabled);
			this.layoutControl1.Controls.Add(this.ceMultiSelect);
			this.layoutControl1.Controls.Add(this.ceMandatory);
			this.layoutControl1.Controls.Add(this.teDescription);
			this.layoutControl1.Controls.Add(this.lueActionIndex);
			this.layoutControl1.Controls.Add(this.beFilename);
			this.layoutControl1.Controls.Add(this.beSql);
			this.layoutControl1.Controls.Add(this.seSqlQuery);
			this.layoutControl1.Controls.Add(this.teFileDialogExtensionFilter);
			this.layoutControl1.Controls.Add(this.beFileDialogInitialPath);
			this.layoutControl1.Controls.Add(this.ecbFileDialogType);
			this.layoutControl1.Controls.Add(this.ceValueBoolean);
			this.layoutControl1.Controls.Add(this.deValueDateTime);
			this.layoutControl1.Controls.Add(this.seValueNumber);
			this.layoutControl1.Controls.Add(this.teValueString);
			this.layoutControl1.Controls.Add(this.ecbValueType);
			this.layoutControl1.Controls.Add(this.seScript);
			this.layoutControl1.Controls.Add(this.eeExpression);
			this.layoutControl1.Controls.Add(this.ecbType);
			this.layoutControl1.Controls.Add(this.ceIsVisible);
			this.layoutControl1.Controls.Add(this.ceIsDynamic);
			this.layoutControl1.Controls.Add(this.ecbDefaultOperator);
			this.layoutControl1.Controls.Add(this.ccbAllowedOperators);
			this.layoutControl1.Controls.Add(this.eeDefaultValue);
			this.layoutControl1.Controls.Add(this.eeDefaultValueTo);
			this.layoutControl1.Controls.Add(this.teName);
			this.layoutControl1.Controls.Add(this.lueEnumType);
			resources.ApplyResources(this.layoutControl1, "layoutControl1");
			this.layoutControl1.Name = "layoutControl1";
			this.layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(518, 291, 650, 400);
			this.layoutControl1.Root = this.Root;
			// 
			// ceEnabled
			// 
			resources.ApplyResources(this.ceEnabled, "ceEnabled");
			this.ceEnabled.Name = "ceEnabled";
			this.ceEnabled.Properties.Caption = resources.GetString("ceEnabled.Properties.Caption");
			this.ceEnabled.StyleController = this.layoutControl1;
			// 
			// ceMultiSelect
			// 
			resources.ApplyResources(this.ceMultiSelect, "ceMultiSelect");
			this.ceMultiSelect.Name = "ceMultiSelect";
			this.ceMultiSelect.Properties.Caption = resources.GetString("ceMultiSelect.Properties.Caption");
			this.ceMultiSelect.StyleController = this.layoutControl1;
			// 
			// ceMandatory
			// 
			resources.ApplyResources(this.ceMandatory, "ceMandatory");
			this.ceMandatory.Name = "ceMandatory";
			this.ceMandatory.Properties.Caption = resources.GetString("ceMandatory.Properties.Caption");
			this.ceMandatory.StyleController = this.layoutControl1;
			// 
			// teDescription
			// 
			resources.ApplyResources(this.teDescription, "teDescription");
			this.teDescription.Name = "teDescription";
			resources.ApplyResources(editorButtonImageOptions1, "editorButtonImageOptions1");
			editorButtonImageOptions1.SvgImageSize = new System.Drawing.Size(16, 16);
			this.teDescription.StyleController = this.layoutControl1;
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
			// beFilename
			// 
			resources.ApplyResources(this.beFilename, "beFilename");
			this.beFilename.Name = "beFilename";
			this.beFilename.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.beFilename.StyleController = this.layoutControl1;
			this.beFilename.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.beFilename_ButtonClick);
			// 
			// beSql
			// 
			resources.ApplyResources(this.beSql, "beSql");
			this.beSql.Name = "beSql";
			this.beSql.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.beSql.StyleController = this.layoutControl1;
			this.beSql.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.beSql_ButtonClick);
			// 
			// seSqlQuery
			// 
			resources.ApplyResources(this.seSqlQuery, "seSqlQuery");
			this.seSqlQuery.Name = "seSqlQuery";
			this.seSqlQuery.ScriptLanguage = Framework.Win.Controls.Editor.ScriptEditor.ScriptLanguages.MSSQL;
			this.seSqlQuery.ScriptText = "";
			this.seSqlQuery.UseSqlTemplateSyntax = true;
			// 
			// teFileDialogExtensionFilter
			// 
			resources.ApplyResources(this.teFileDialogExtensionFilter, "teFileDialogExtensionFilter");
			this.teFileDialogExtensionFilter.Name = "teFileDialogExtensionFilter";
			this.teFileDialogExtensionFilter.StyleController = this.layoutControl1;
			// 
			// beFileDialogInitialPath
			// 
			resources.ApplyResources(this.beFileDialogInitialPath, "beFileDialogInitialPath");
			this.beFileDialogInitialPath.Name = "beFileDialogInitialPath";
			this.beFileDialogInitialPath.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.beFileDialogInitialPath.StyleController = this.layoutControl1;
			this.beFileDialogInitialPath.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.beFileDialogInitialPath_ButtonClick);
			// 
			// ecbFileDialogType
			// 
			resources.ApplyResources(this.ecbFileDialogType, "ecbFileDialogType");
			this.ecbFileDialogType.Name = "ecbFileDialogType";
			this.ecbFileDialogType.Properties.AllowClear = false;
			this.ecbFileDialogType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("ecbFileDialogType.Properties.Buttons"))))});
			this.ecbFileDialogType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.ecbFileDialogType.StyleController = this.layoutControl1;
			// 
			// ceValueBoolean
			// 
			resources.ApplyResources(this.ceValueBoolean, "ceValueBoolean");
			this.ceValueBoolean.Name = "ceValueBoolean";
			this.ceValueBoolean.Properties.Caption = resources.GetString("ceValueBoolean.Properties.Caption");
			this.ceValueBoolean.StyleController = this.layoutControl1;
			// 
			// deValueDateTime
			// 
			resources.ApplyResources(this.deValueDateTime, "deValueDateTime");
			this.deValueDateTime.Name = "deValueDateTime";
			this.deValueDateTime.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("deValueDateTime.Properties.Buttons"))))});
			this.deValueDateTime.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("deValueDateTime.Properties.CalendarTimeProperties.Buttons"))))});
			this.deValueDateTime.StyleController = this.layoutControl1;
			// 
			// seValueNumber
			// 
			resources.ApplyResources(this.seValueNumber, "seValueNumber");
			this.seValueNumber.Name = "seValueNumber";
			this.seValueNumber.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("seValueNumber.Properties.Buttons"))))});
			this.seValueNumber.StyleController = this.layoutControl1;
			// 
			// teValueString
			// 
			resources.ApplyResources(this.teValueString, "teValueString");
			this.teValueString.Name = "teValueString";
			this.teValueString.StyleController = this.layoutControl1;
			// 
			// ecbValueType
			// 
			resources.ApplyResources(this.ecbValueType, "ecbValueType");
			this.ecbValueType.Name = "ecbValueType";
			this.ecbValueType.Properties.AllowClear = false;
			this.ecbValueType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("ecbValueType.Properties.Buttons"))))});
			this.ecbValueType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.ecbValueType.StyleController = this.layoutControl1;
			// 
			// seScript
			// 
			resources.ApplyResources(this.seScript, "seScript");
			this.seScript.Name = "seScript";
			this.seScript.ScriptLanguage = Framework.Win.Controls.Editor.ScriptEditor.ScriptLanguages.CSharp;
			this.seScript.ScriptText = "";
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
			this.eeExpression.Properties.Padding = new System.Windows.Forms.Padding(6, 0, 0, 0);
			this.eeExpression.StyleController = this.layoutControl1;
			// 
			// ecbType
			// 
			resources.ApplyResources(this.ecbType, "ecbType");
			this.ecbType.Name = "ecbType";
			this.ecbType.Properties.AllowClear = false;
			this.ecbType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("ecbType.Properties.Buttons"))))});
			this.ecbType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.ecbType.StyleController = this.layoutControl1;
			// 
			// ceIsVisible
			// 
			resources.ApplyResources(this.ceIsVisible, "ceIsVisible");
			this.ceIsVisible.Name = "ceIsVisible";
			this.ceIsVisible.Properties.Caption = resources.GetString("ceIsVisible.Properties.Caption");
			this.ceIsVisible.StyleController = this.layoutControl1;
			// 
			// ceIsDynamic
			// 
			resources.ApplyResources(this.ceIsDynamic, "ceIsDynamic");
			this.ceIsDynamic.Name = "ceIsDynamic";
			this.ceIsDynamic.Properties.Caption = resources.GetString("ceIsDynamic.Properties.Caption");
			this.ceIsDynamic.StyleController = this.layoutControl1;
			// 
			// ecbDefaultOperator
			// 
			resources.ApplyResources(this.ecbDefaultOperator, "ecbDefaultOperator");
			this.ecbDefaultOperator.Name = "ecbDefaultOperator";
			this.ecbDefaultOperator.Properties.AllowClear = false;
			this.ecbDefaultOperator.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("ecbDefaultOperator.Properties.Buttons"))))});
			this.ecbDefaultOperator.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.ecbDefaultOperator.StyleController = this.layoutControl1;
			// 
			// ccbAllowedOperators
			// 
			resources.ApplyResources(this.ccbAllowedOperators, "ccbAllowedOperators");
			this.ccbAllowedOperators.Name = "ccbAllowedOperators";
			this.ccbAllowedOperators.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("ccbAllowedOperators.Properties.Buttons"))))});
			this.ccbAllowedOperators.StyleController = this.layoutControl1;
			// 
			// eeDefaultValue
			// 
			resources.ApplyResources(this.eeDefaultValue, "eeDefaultValue");
			this.eeDefaultValue.Name = "eeDefaultValue";
			this.eeDefaultValue.Properties.AutoHeight = ((bool)(resources.GetObject("eeDefaultValue.Properties.AutoHeight")));
			this.eeDefaultValue.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.eeDefaultValue.Properties.Columns = null;
			this.eeDefaultValue.Properties.IncludeNonPersistentProperties = false;
			this.eeDefaultValue.Properties.Padding = new System.Windows.Forms.Padding(6, 0, 0, 0);
			this.eeDefaultValue.StyleController = this.layoutControl1;
			// 
			// eeDefaultValueTo
			// 
			resources.ApplyResources(this.eeDefaultValueTo, "eeDefaultValueTo");
			this.eeDefaultValueTo.Name = "eeDefaultValueTo";
			this.eeDefaultValueTo.Properties.AutoHeight = ((bool)(resources.GetObject("eeDefaultValueTo.Properties.AutoHeight")));
			this.eeDefaultValueTo.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.eeDefaultValueTo.Properties.Columns = null;
			this.eeDefaultValueTo.Properties.IncludeNonPersistentProperties = false;
			this.eeDefaultValueTo.Properties.Padding = new System.Windows.Forms.Padding(6, 0, 0, 0);
			this.eeDefaultValueTo.StyleController = this.layoutControl1;
			// 
			// teName
			// 
			resources.ApplyResources(this.teName, "teName");
			this.teName.Name = "teName";
			this.teName.StyleController = this.layoutControl1;
			// 
			// lueEnumType
			// 
			resources.ApplyResources(this.lueEnumType, "lueEnumType");
			this.lueEnumType.Name = "lueEnumType";
			this.lueEnumType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("lueEnumType.Properties.Buttons"))))});
			this.lueEnumType.Properties.NullText = resources.GetString("lueEnumType.Properties.NullText");
			this.lueEnumType.Properties.PopupSizeable = false;
			this.lueEnumType.Properties.PopupView = this.searchLookUpEdit1View;
			this.lueEnumType.StyleController = this.layoutControl1;
			// 
			// searchLookUpEdit1View
			// 
			this.searchLookUpEdit1View.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
			this.searchLookUpEdit1View.Name = "searchLookUpEdit1View";
			this.searchLookUpEdit1View.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.searchLookUpEdit1View.OptionsView.ShowGroupPanel = false;
			// 
			// Root
			// 
			this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
			this.Root.GroupBordersVisible = false;
			this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
			this.layoutControlGroup1});
			this.Root.Name = "Root";
			this.Root.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
			this.Root.Size = new System.Drawing.Size(454, 1047);
			this.Root.TextVisible = false;
			// 
			// layoutControlGroup1
			// 
			this.layoutControlGroup1.CaptionImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("layoutControlGroup1.CaptionImageOptions.SvgImage")));
			this.layoutControlGroup1.CaptionImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
			this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
			this.lciEnabled,
			this.lciName,
			this.lciType,
			this.lciValueType,
			this.lcgValue,
			this.lcgUserInput});
			this.layoutControlGroup1.Location = new System.Drawing.Point(0, 0);
			this.layoutControlGroup1.Name = "layoutControlGroup1";
			this.layoutControlGroup1.Size = new System.Drawing.Size(454, 1047);
			this.layoutControlGroup1.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
			resources.ApplyResources(this.layoutControlGroup1, "layoutControlGroup1");
			// 
			// lciEnabled
			// 
			this.lciEnabled.Control = this.ceEnabled;
			this.lciEnabled.Location = new System.Drawing.Point(0, 0);
			this.lciEnabled.Name = "lciEnabled";
			this.lciEnabled.Size = new System.Drawing.Size(428, 28);
			resources.ApplyResources(this.lciEnabled, "lciEnabled");
			this.lciEnabled.TextSize = new System.Drawing.Size(91, 13);
			// 
			// lciName
			// 
			this.lciName.Control = this.teName;
			this.lciName.Location = new System.Drawing.Point(0, 28);
			this.lciName.Name = "lciName";
			this.lciName.Size = new System.Drawing.Size(428, 34);
			resources.ApplyResources(this.lciName, "lciName");
			this.lciName.TextSize = new System.Drawing.Size(91, 13);
			// 
			// lciType
			// 
			this.lciType.Control = this.ecbType;
			this.lciType.Location = new System.Drawing.Point(0, 62);
			this.lciType.Name = "lciType";
			this.lciType.Size = new System.Drawing.Size(428, 34);
			resources.ApplyResources(this.lciType, "lciType");
			this.lciType.TextSize = new System.Drawing.Size(91, 13);
			// 
			// lciValueType
			// 
			this.lciValueType.Control = this.ecbValueType;
			this.lciValueType.Location = new System.Drawing.Point(0, 96);
			this.lciValueType.Name = "lciValueType";
			this.lciValueType.Size = new System.Drawing.Size(428, 34);
			resources.ApplyResources(this.lciValueType, "lciValueType");
			this.lciValueType.TextSize = new System.Drawing.Size(91, 13);
			// 
			// lcgValue
			// 
			this.lcgValue.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
			this.lciValueString,
			this.lciValueNumber,
			this.lciValueDateTime,
			this.lciValueBoolean,
			this.lciFilename,
			this.lciExpression,
			this.lciSqlQuery,
			this.lciScript,
			this.lciActionIndex});
			this.lcgValue.Location = new System.Drawing.Point(0, 130);
			this.lcgValue.Name = "lcgValue";
			this.lcgValue.Size = new System.Drawing.Size(428, 343);
			resources.ApplyResources(this.lcgValue, "lcgValue");
			// 
			// lciValueString
			// 
			this.lciValueString.Control = this.teValueString;
			this.lciValueString.Location = new System.Drawing.Point(0, 0);
			this.lciValueString.Name = "lciValueString";
			this.lciValueString.Size = new System.Drawing.Size(396, 34);
			resources.ApplyResources(this.lciValueString, "lciValueString");
			this.lciValueString.TextSize = new System.Drawing.Size(91, 13);
			// 
			// lciValueNumber
			// 
			this.lciValueNumber.Control = this.seValueNumber;
			this.lciValueNumber.Location = new System.Drawing.Point(0, 34);
			this.lciValueNumber.Name = "lciValueNumber";
			this.lciValueNumber.Size = new System.Drawing.Size(396, 34);
			resources.ApplyResources(this.lciValueNumber, "lciValueNumber");
			this.lciValueNumber.TextSize = new System.Drawing.Size(91, 13);
			// 
			// lciValueDateTime
			// 
			this.lciValueDateTime.Control = this.deValueDateTime;
			this.lciValueDateTime.Location = new System.Drawing.Point(0, 68);
			this.lciValueDateTime.Name = "lciValueDateTime";
			this.lciValueDateTime.Size = new System.Drawing.Size(396, 34);
			resources.ApplyResources(this.lciValueDateTime, "lciValueDateTime");
			this.lciValueDateTime.TextSize = new System.Drawing.Size(91, 13);
			// 
			// lciValueBoolean
			// 
			this.lciValueBoolean.Control = this.ceValueBoolean;
			this.lciValueBoolean.Location = new System.Drawing.Point(0, 102);
			this.lciValueBoolean.Name = "lciValueBoolean";
			this.lciValueBoolean.Size = new System.Drawing.Size(396, 28);
			resources.ApplyResources(this.lciValueBoolean, "lciValueBoolean");
			this.lciValueBoolean.TextSize = new System.Drawing.Size(91, 13);
			// 
			// lciFilename
			// 
			this.lciFilename.Control = this.beFilename;
			this.lciFilename.Location = new System.Drawing.Point(0, 130);
			this.lciFilename.Name = "lciFilename";
			this.lciFilename.Size = new System.Drawing.Size(396, 34);
			resources.ApplyResources(this.lciFilename, "lciFilename");
			this.lciFilename.TextSize = new System.Drawing.Size(91, 13);
			// 
			// lciExpression
			// 
			this.lciExpression.Control = this.eeExpression;
			this.lciExpression.Location = new System.Drawing.Point(0, 164);
			this.lciExpression.Name = "lciExpression";
			this.lciExpression.Size = new System.Drawing.Size(396, 34);
			resources.ApplyResources(this.lciExpression, "lciExpression");
			this.lciExpression.TextSize = new System.Drawing.Size(91, 13);
			// 
			// lciSqlQuery
			// 
			this.lciSqlQuery.Control = this.seSqlQuery;
			this.lciSqlQuery.Location = new System.Drawing.Point(0, 198);
			this.lciSqlQuery.Name = "lciSqlQuery";
			this.lciSqlQuery.Size = new System.Drawing.Size(396, 26);
			this.lciSqlQuery.TextVisible = false;
			// 
			// lciScript
			// 
			this.lciScript.Control = this.seScript;
			this.lciScript.Location = new System.Drawing.Point(0, 224);
			this.lciScript.Name = "lciScript";
			this.lciScript.Size = new System.Drawing.Size(396, 26);
			resources.ApplyResources(this.lciScript, "lciScript");
			this.lciScript.TextVisible = false;
			// 
			// lciActionIndex
			// 
			this.lciActionIndex.Control = this.lueActionIndex;
			this.lciActionIndex.Location = new System.Drawing.Point(0, 250);
			this.lciActionIndex.Name = "lciActionIndex";
			this.lciActionIndex.Size = new System.Drawing.Size(396, 34);
			resources.ApplyResources(this.lciActionIndex, "lciActionIndex");
			this.lciActionIndex.TextSize = new System.Drawing.Size(91, 13);
			// 
			// lcgUserInput
			// 
			this.lcgUserInput.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
			this.lciDescription,
			this.lciMandatory,
			this.lciMultiSelect,
			this.lciSql,
			this.lciEnum,
			this.lciFileDialogType,
			this.lciFileDialogInitialPath,
			this.lciFileDialogExtensionFilter,
			this.lciIsVisible,
			this.lciIsDynamic,
			this.lciDefaultOperator,
			this.lciAllowedOperators,
			this.lciDefaultValue,
			this.lciDefaultValueTo});
			this.lcgUserInput.Location = new System.Drawing.Point(0, 473);
			this.lcgUserInput.Name = "lcgUserInput";
			this.lcgUserInput.Size = new System.Drawing.Size(428, 511);
			resources.ApplyResources(this.lcgUserInput, "lcgUserInput");
			// 
			// lciDescription
			// 
			this.lciDescription.Control = this.teDescription;
			this.lciDescription.Location = new System.Drawing.Point(0, 0);
			this.lciDescription.Name = "lciDescription";
			this.lciDescription.Size = new System.Drawing.Size(396, 34);
			resources.ApplyResources(this.lciDescription, "lciDescription");
			this.lciDescription.TextSize = new System.Drawing.Size(91, 13);
			// 
			// lciMandatory
			// 
			this.lciMandatory.Control = this.ceMandatory;
			this.lciMandatory.Location = new System.Drawing.Point(0, 34);
			this.lciMandatory.Name = "lciMandatory";
			this.lciMandatory.Size = new System.Drawing.Size(396, 28);
			resources.ApplyResources(this.lciMandatory, "lciMandatory");
			this.lciMandatory.TextVisible = false;
			// 
			// lciMultiSelect
			// 
			this.lciMultiSelect.Control = this.ceMultiSelect;
			this.lciMultiSelect.Location = new System.Drawing.Point(0, 62);
			this.lciMultiSelect.Name = "lciMultiSelect";
			this.lciMultiSelect.Size = new System.Drawing.Size(396, 28);
			resources.ApplyResources(this.lciMultiSelect, "lciMultiSelect");
			this.lciMultiSelect.TextVisible = false;
			// 
			// lciSql
			// 
			this.lciSql.Control = this.beSql;
			this.lciSql.Location = new System.Drawing.Point(0, 90);
			this.lciSql.Name = "lciSql";
			this.lciSql.Size = new System.Drawing.Size(396, 34);
			resources.ApplyResources(this.lciSql, "lciSql");
			this.lciSql.TextSize = new System.Drawing.Size(91, 13);
			// 
			// lciEnum
			// 
			this.lciEnum.Control = this.lueEnumType;
			this.lciEnum.Location = new System.Drawing.Point(0, 124);
			this.lciEnum.Name = "lciEnum";
			this.lciEnum.Size = new System.Drawing.Size(396, 34);
			resources.ApplyResources(this.lciEnum, "lciEnum");
			this.lciEnum.TextSize = new System.Drawing.Size(91, 13);
			// 
			// lciFileDialogType
			// 
			this.lciFileDialogType.Control = this.ecbFileDialogType;
			this.lciFileDialogType.Location = new System.Drawing.Point(0, 158);
			this.lciFileDialogType.Name = "lciFileDialogType";
			this.lciFileDialogType.Size = new System.Drawing.Size(396, 34);
			resources.ApplyResources(this.lciFileDialogType, "lciFileDialogType");
			this.lciFileDialogType.TextSize = new System.Drawing.Size(91, 13);
			// 
			// lciFileDialogInitialPath
			// 
			this.lciFileDialogInitialPath.Control = this.beFileDialogInitialPath;
			this.lciFileDialogInitialPath.Location = new System.Drawing.Point(0, 192);
			this.lciFileDialogInitialPath.Name = "lciFileDialogInitialPath";
			this.lciFileDialogInitialPath.Size = new System.Drawing.Size(396, 34);
			resources.ApplyResources(this.lciFileDialogInitialPath, "lciFileDialogInitialPath");
			this.lciFileDialogInitialPath.TextSize = new System.Drawing.Size(91, 13);
			// 
			// lciFileDialogExtensionFilter
			// 
			this.lciFileDialogExtensionFilter.Control = this.teFileDialogExtensionFilter;
			this.lciFileDialogExtensionFilter.Location = new System.Drawing.Point(0, 226);
			this.lciFileDialogExtensionFilter.Name = "lciFileDialogExtensionFilter";
			this.lciFileDialogExtensionFilter.Size = new System.Drawing.Size(396, 34);
			resources.ApplyResources(this.lciFileDialogExtensionFilter, "lciFileDialogExtensionFilter");
			this.lciFileDialogExtensionFilter.TextSize = new System.Drawing.Size(91, 13);
			// 
			// lciIsVisible
			// 
			this.lciIsVisible.Control = this.ceIsVisible;
			this.lciIsVisible.Location = new System.Drawing.Point(0, 260);
			this.lciIsVisible.Name = "lciIsVisible";
			this.lciIsVisible.Size = new System.Drawing.Size(396, 28);
			resources.ApplyResources(this.lciIsVisible, "lciIsVisible");
			this.lciIsVisible.TextVisible = false;
			// 
			// lciIsDynamic
			// 
			this.lciIsDynamic.Control = this.ceIsDynamic;
			this.lciIsDynamic.Location = new System.Drawing.Point(0, 288);
			this.lciIsDynamic.Name = "lciIsDynamic";
			this.lciIsDynamic.Size = new System.Drawing.Size(396, 28);
			resources.ApplyResources(this.lciIsDynamic, "lciIsDynamic");
			this.lciIsDynamic.TextVisible = false;
			// 
			// lciDefaultOperator
			// 
			this.lciDefaultOperator.Control = this.ecbDefaultOperator;
			this.lciDefaultOperator.Location = new System.Drawing.Point(0, 316);
			this.lciDefaultOperator.Name = "lciDefaultOperator";
			this.lciDefaultOperator.Size = new System.Drawing.Size(396, 34);
			resources.ApplyResources(this.lciDefaultOperator, "lciDefaultOperator");
			this.lciDefaultOperator.TextSize = new System.Drawing.Size(91, 13);
			// 
			// lciAllowedOperators
			// 
			this.lciAllowedOperators.Control = this.ccbAllowedOperators;
			this.lciAllowedOperators.Location = new System.Drawing.Point(0, 350);
			this.lciAllowedOperators.Name = "lciAllowedOperators";
			this.lciAllowedOperators.Size = new System.Drawing.Size(396, 34);
			resources.ApplyResources(this.lciAllowedOperators, "lciAllowedOperators");
			this.lciAllowedOperators.TextSize = new System.Drawing.Size(91, 13);
			// 
			// lciDefaultValue
			// 
			this.lciDefaultValue.Control = this.eeDefaultValue;
			this.lciDefaultValue.Location = new System.Drawing.Point(0, 384);
			this.lciDefaultValue.Name = "lciDefaultValue";
			this.lciDefaultValue.Size = new System.Drawing.Size(396, 34);
			resources.ApplyResources(this.lciDefaultValue, "lciDefaultValue");
			this.lciDefaultValue.TextSize = new System.Drawing.Size(91, 13);
			// 
			// lciDefaultValueTo
			// 
			this.lciDefaultValueTo.Control = this.eeDefaultValueTo;
			this.lciDefaultValueTo.Location = new System.Drawing.Point(0, 418);
			this.lciDefaultValueTo.Name = "lciDefaultValueTo";
			this.lciDefaultValueTo.Size = new System.Drawing.Size(396, 34);
			resources.ApplyResources(this.lciDefaultValueTo, "lciDefaultValueTo");
			this.lciDefaultValueTo.TextSize = new System.Drawing.Size(91, 13);
			// 
			// xucAutomationVariable
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.layoutControl1);
			this.Name = "xucAutomationVariable";
			((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
			this.layoutControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ceEnabled.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ceMultiSelect.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ceMandatory.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.teDescription.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lueActionIndex.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.beFilename.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.beSql.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.teFileDialogExtensionFilter.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.beFileDialogInitialPath.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ecbFileDialogType.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ceValueBoolean.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.deValueDateTime.Properties.CalendarTimeProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.deValueDateTime.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.seValueNumber.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.teValueString.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ecbValueType.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.eeExpression.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ecbType.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ceIsVisible.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ceIsDynamic.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ecbDefaultOperator.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ccbAllowedOperators.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.eeDefaultValue.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.eeDefaultValueTo.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.teName.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lueEnumType.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.searchLookUpEdit1View)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lciEnabled)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lciName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lciType)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lciValueType)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcgValue)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lciValueString)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lciValueNumber)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lciValueDateTime)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lciValueBoolean)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lciFilename)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lciExpression)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lciSqlQuery)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lciScript)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lciActionIndex)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcgUserInput)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lciDescription)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lciMandatory)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lciMultiSelect)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lciSql)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lciEnum)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lciFileDialogType)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lciFileDialogInitialPath)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lciFileDialogExtensionFilter)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lciIsVisible)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lciIsDynamic)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lciDefaultOperator)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lciAllowedOperators)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lciDefaultValue)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lciDefaultValueTo)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		private DevExpress.XtraLayout.LayoutControl layoutControl1;
		private DevExpress.XtraEditors.CheckEdit ceEnabled;
		private DevExpress.XtraLayout.LayoutControlItem lciEnabled;
		private DevExpress.XtraLayout.LayoutControlGroup Root;
		private DevExpress.XtraEditors.TextEdit teName;
		private DevExpress.XtraLayout.LayoutControlItem lciName;
		private Framework.Win.Controls.Editor.EnumComboBoxEdit ecbType;
		private DevExpress.XtraEditors.CheckEdit ceIsVisible;
		private DevExpress.XtraEditors.CheckEdit ceIsDynamic;
		private Framework.Win.Controls.Editor.EnumComboBoxEdit ecbDefaultOperator;
		private DevExpress.XtraEditors.CheckedComboBoxEdit ccbAllowedOperators;
		private Framework.Win.Controls.Editor.ExpressionEditor.ExpressionEdit eeDefaultValue;
		private Framework.Win.Controls.Editor.ExpressionEditor.ExpressionEdit eeDefaultValueTo;
		private DevExpress.XtraLayout.LayoutControlItem lciIsVisible;
		private DevExpress.XtraLayout.LayoutControlItem lciIsDynamic;
		private DevExpress.XtraLayout.LayoutControlItem lciDefaultOperator;
		private DevExpress.XtraLayout.LayoutControlItem lciAllowedOperators;
		private DevExpress.XtraLayout.LayoutControlItem lciDefaultValue;
		private DevExpress.XtraLayout.LayoutControlItem lciDefaultValueTo;
		private DevExpress.XtraLayout.LayoutControlItem lciType;
		private Framework.Win.Controls.Editor.ExpressionEditor.ExpressionEdit eeExpression;
		private DevExpress.XtraLayout.LayoutControlItem lciExpression;
		private Framework.Win.Controls.Editor.ScriptEditor.ScriptEditor seScript;
		private DevExpress.XtraLayout.LayoutControlItem lciScript;
		private Framework.Win.Controls.Editor.EnumComboBoxEdit ecbValueType;
		private DevExpress.XtraLayout.LayoutControlItem lciValueType;
		private DevExpress.XtraEditors.TextEdit teValueString;
		private DevExpress.XtraLayout.LayoutControlItem lciValueString;
		private DevExpress.XtraEditors.SpinEdit seValueNumber;
		private DevExpress.XtraLayout.LayoutControlItem lciValueNumber;
		private DevExpress.XtraEditors.DateEdit deValueDateTime;
		private DevExpress.XtraLayout.LayoutControlItem lciValueDateTime;
		private DevExpress.XtraEditors.CheckEdit ceValueBoolean;
		private DevExpress.XtraLayout.LayoutControlItem lciValueBoolean;
		private Framework.Win.Controls.Editor.EnumComboBoxEdit ecbFileDialogType;
		private DevExpress.XtraLayout.LayoutControlItem lciFileDialogType;
		private DevExpress.XtraEditors.TextEdit teFileDialogExtensionFilter;
		private DevExpress.XtraEditors.ButtonEdit beFileDialogInitialPath;
		private DevExpress.XtraLayout.LayoutControlItem lciFileDialogInitialPath;
		private DevExpress.XtraLayout.LayoutControlItem lciFileDialogExtensionFilter;
		private Framework.Win.Controls.Editor.ScriptEditor.ScriptEditor seSqlQuery;
		private DevExpress.XtraLayout.LayoutControlItem lciSqlQuery;
		private DevExpress.XtraEditors.ButtonEdit beSql;
		private DevExpress.XtraLayout.LayoutControlItem lciSql;
		private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
		private DevExpress.XtraLayout.LayoutControlGroup lcgValue;
		private DevExpress.XtraLayout.LayoutControlGroup lcgUserInput;
		private DevExpress.XtraEditors.ButtonEdit beFilename;
		private DevExpress.XtraLayout.LayoutControlItem lciFilename;
		private DevExpress.XtraEditors.LookUpEdit lueActionIndex;
		private DevExpress.XtraLayout.LayoutControlItem lciActionIndex;
		private DevExpress.XtraEditors.TextEdit teDescription;
		private DevExpress.XtraLayout.LayoutControlItem lciDescription;
		private DevExpress.XtraEditors.CheckEdit ceMandatory;
		private DevExpress.XtraLayout.LayoutControlItem lciMandatory;
		private DevExpress.XtraEditors.CheckEdit ceMultiSelect;
		private DevExpress.XtraLayout.LayoutControlItem lciMultiSelect;
		private DevExpress.XtraLayout.LayoutControlItem lciEnum;
		private DevExpress.XtraEditors.SearchLookUpEdit lueEnumType;
		private DevExpress.XtraGrid.Views.Grid.GridView searchLookUpEdit1View;
	}
}
