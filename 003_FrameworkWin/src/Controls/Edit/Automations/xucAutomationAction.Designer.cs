namespace Framework.Win.Controls.Edit.Automations
{
	partial class xucAutomationAction
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(xucAutomationAction));
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions1 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions2 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject5 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject6 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject7 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject8 = new DevExpress.Utils.SerializableAppearanceObject();
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.ceEnabled = new DevExpress.XtraEditors.CheckEdit();
            this.eeExternalLink = new Framework.Win.Controls.Editor.ExpressionEditor.ExpressionEdit();
            this.lueDatasetTable = new DevExpress.XtraEditors.GridLookUpEdit();
            this.beDatasetSampleFilename = new DevExpress.XtraEditors.ButtonEdit();
            this.webRequestEdit = new Framework.Win.Controls.Edit.Automations.WebRequestEdit();
            this.lueWebRequestVariableGuid = new DevExpress.XtraEditors.LookUpEdit();
            this.ceErrorOnNullList = new DevExpress.XtraEditors.CheckEdit();
            this.ceCommitChanges = new DevExpress.XtraEditors.CheckEdit();
            this.ceOpenEditForm = new DevExpress.XtraEditors.CheckEdit();
            this.eeFindById = new Framework.Win.Controls.Editor.ExpressionEditor.ExpressionEdit();
            this.lueApplyAt = new DevExpress.XtraEditors.SearchLookUpEdit();
            this.gridView3 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.lueVariable = new DevExpress.XtraEditors.LookUpEdit();
            this.ecbSourceType = new Framework.Win.Controls.Editor.EnumComboBoxEdit();
            this.lueActionIndex = new DevExpress.XtraEditors.LookUpEdit();
            this.beExpression = new Framework.Win.Controls.Editor.ExpressionEditor.ExpressionEdit();
            this.seScript = new Framework.Win.Controls.Editor.ScriptEditor.ScriptEditor();
            this.lueAutomation = new DevExpress.XtraEditors.SearchLookUpEdit();
            this.searchLookUpEdit1View = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.ceResultCreate = new DevExpress.XtraEditors.CheckEdit();
            this.ecbAutomationActionType = new Framework.Win.Controls.Editor.EnumComboBoxEdit();
            this.seIndex = new DevExpress.XtraEditors.SpinEdit();
            this.lueResult = new DevExpress.XtraEditors.SearchLookUpEdit();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.lueCommand = new DevExpress.XtraEditors.SearchLookUpEdit();
            this.gridView2 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.teName = new DevExpress.XtraEditors.TextEdit();
            this.lciIndex = new DevExpress.XtraLayout.LayoutControlItem();
            this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
            this.lcgGeneral = new DevExpress.XtraLayout.LayoutControlGroup();
            this.lciEnabled = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciName = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcgScriptActionSource = new DevExpress.XtraLayout.LayoutControlGroup();
            this.lciSourceType = new DevExpress.XtraLayout.LayoutControlItem();
            this.sliSourceType = new DevExpress.XtraLayout.SimpleLabelItem();
            this.lciExpression = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciActionIndex = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciVariable = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciApplyAt = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciErrorOnNullList = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciScriptActionType = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcgOperation = new DevExpress.XtraLayout.LayoutControlGroup();
            this.lciCommand = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciAutomation = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciExternalLink = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciFindById = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciScript = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcgWebRequestParameters = new DevExpress.XtraLayout.LayoutControlGroup();
            this.lciWebRequestVariableGuid = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciDatasetSampleFilename = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciDatasetTable = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcgResult = new DevExpress.XtraLayout.LayoutControlGroup();
            this.lciResultCreate = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciResult = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciOpenEditForm = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciCommitChanges = new DevExpress.XtraLayout.LayoutControlItem();
            this.bar3 = new DevExpress.XtraBars.Bar();
            this.dxErrorProvider = new DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ceEnabled.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.eeExternalLink.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lueDatasetTable.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.beDatasetSampleFilename.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lueWebRequestVariableGuid.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceErrorOnNullList.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceCommitChanges.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceOpenEditForm.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.eeFindById.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lueApplyAt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lueVariable.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ecbSourceType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lueActionIndex.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.beExpression.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lueAutomation.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.searchLookUpEdit1View)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceResultCreate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ecbAutomationActionType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.seIndex.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lueResult.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lueCommand.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciIndex)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgGeneral)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciEnabled)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgScriptActionSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciSourceType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sliSourceType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciExpression)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciActionIndex)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciVariable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciApplyAt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciErrorOnNullList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciScriptActionType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgOperation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciCommand)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciAutomation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciExternalLink)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciFindById)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciScript)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgWebRequestParameters)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciWebRequestVariableGuid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciDatasetSampleFilename)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciDatasetTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgResult)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciResultCreate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciResult)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciOpenEditForm)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciCommitChanges)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutControl1
            // 
            this.layoutControl1.AllowCustomization = false;
            this.layoutControl1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.layoutControl1.Controls.Add(this.ceEnabled);
            this.layoutControl1.Controls.Add(this.eeExternalLink);
            this.layoutControl1.Controls.Add(this.lueDatasetTable);
            this.layoutControl1.Controls.Add(this.beDatasetSampleFilename);
            this.layoutControl1.Controls.Add(this.webRequestEdit);
            this.layoutControl1.Controls.Add(this.lueWebRequestVariableGuid);
            this.layoutControl1.Controls.Add(this.ceErrorOnNullList);
            this.layoutControl1.Controls.Add(this.ceCommitChanges);
            this.layoutControl1.Controls.Add(this.ceOpenEditForm);
            this.layoutControl1.Controls.Add(this.eeFindById);
            this.layoutControl1.Controls.Add(this.lueApplyAt);
            this.layoutControl1.Controls.Add(this.lueVariable);
            this.layoutControl1.Controls.Add(this.ecbSourceType);
            this.layoutControl1.Controls.Add(this.lueActionIndex);
            this.layoutControl1.Controls.Add(this.beExpression);
            this.layoutControl1.Controls.Add(this.seScript);
            this.layoutControl1.Controls.Add(this.lueAutomation);
            this.layoutControl1.Controls.Add(this.ceResultCreate);
            this.layoutControl1.Controls.Add(this.ecbAutomationActionType);
            this.layoutControl1.Controls.Add(this.seIndex);
            this.layoutControl1.Controls.Add(this.lueResult);
            this.layoutControl1.Controls.Add(this.lueCommand);
            this.layoutControl1.Controls.Add(this.teName);
            resources.ApplyResources(this.layoutControl1, "layoutControl1");
            this.layoutControl1.HiddenItems.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciIndex});
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(1119, 193, 650, 400);
            this.layoutControl1.Root = this.Root;
            // 
            // ceEnabled
            // 
            resources.ApplyResources(this.ceEnabled, "ceEnabled");
            this.ceEnabled.Name = "ceEnabled";
            this.ceEnabled.Properties.Caption = resources.GetString("ceEnabled.Properties.Caption");
            this.ceEnabled.StyleController = this.layoutControl1;
            // 
            // eeExternalLink
            // 
            resources.ApplyResources(this.eeExternalLink, "eeExternalLink");
            this.eeExternalLink.Name = "eeExternalLink";
            this.eeExternalLink.Properties.AutoHeight = ((bool)(resources.GetObject("eeExternalLink.Properties.AutoHeight")));
            this.eeExternalLink.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("eeExternalLink.Properties.Buttons"))))});
            this.eeExternalLink.Properties.Columns = null;
            this.eeExternalLink.Properties.IncludeNonPersistentProperties = false;
            this.eeExternalLink.Properties.Padding = new System.Windows.Forms.Padding(6, 0, 0, 0);
            this.eeExternalLink.StyleController = this.layoutControl1;
            // 
            // lueDatasetTable
            // 
            resources.ApplyResources(this.lueDatasetTable, "lueDatasetTable");
            this.lueDatasetTable.Name = "lueDatasetTable";
            this.lueDatasetTable.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("lueDatasetTable.Properties.Buttons"))))});
            this.lueDatasetTable.Properties.NullText = resources.GetString("lueDatasetTable.Properties.NullText");
            this.lueDatasetTable.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
            this.lueDatasetTable.StyleController = this.layoutControl1;
            // 
            // beDatasetSampleFilename
            // 
            resources.ApplyResources(this.beDatasetSampleFilename, "beDatasetSampleFilename");
            this.beDatasetSampleFilename.Name = "beDatasetSampleFilename";
            this.beDatasetSampleFilename.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("beDatasetSampleFilename.Properties.Buttons")))),
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.beDatasetSampleFilename.StyleController = this.layoutControl1;
            this.beDatasetSampleFilename.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.beDatasetSampleFilename_ButtonClick);
            // 
            // webRequestEdit
            // 
            resources.ApplyResources(this.webRequestEdit, "webRequestEdit");
            this.webRequestEdit.Name = "webRequestEdit";
            // 
            // lueWebRequestVariableGuid
            // 
            resources.ApplyResources(this.lueWebRequestVariableGuid, "lueWebRequestVariableGuid");
            this.lueWebRequestVariableGuid.Name = "lueWebRequestVariableGuid";
            this.lueWebRequestVariableGuid.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("lueWebRequestVariableGuid.Properties.Buttons"))))});
            this.lueWebRequestVariableGuid.Properties.NullText = resources.GetString("lueWebRequestVariableGuid.Properties.NullText");
            this.lueWebRequestVariableGuid.StyleController = this.layoutControl1;
            // 
            // ceErrorOnNullList
            // 
            resources.ApplyResources(this.ceErrorOnNullList, "ceErrorOnNullList");
            this.ceErrorOnNullList.Name = "ceErrorOnNullList";
            this.ceErrorOnNullList.Properties.Caption = resources.GetString("ceErrorOnNullList.Properties.Caption");
            this.ceErrorOnNullList.StyleController = this.layoutControl1;
            // 
            // ceCommitChanges
            // 
            resources.ApplyResources(this.ceCommitChanges, "ceCommitChanges");
            this.ceCommitChanges.Name = "ceCommitChanges";
            this.ceCommitChanges.Properties.Caption = resources.GetString("ceCommitChanges.Properties.Caption");
            this.ceCommitChanges.StyleController = this.layoutControl1;
            // 
            // ceOpenEditForm
            // 
            resources.ApplyResources(this.ceOpenEditForm, "ceOpenEditForm");
            this.ceOpenEditForm.Name = "ceOpenEditForm";
            this.ceOpenEditForm.Properties.Caption = resources.GetString("ceOpenEditForm.Properties.Caption");
            this.ceOpenEditForm.StyleController = this.layoutControl1;
            // 
            // eeFindById
            // 
            resources.ApplyResources(this.eeFindById, "eeFindById");
            this.eeFindById.Name = "eeFindById";
            this.eeFindById.Properties.AutoHeight = ((bool)(resources.GetObject("eeFindById.Properties.AutoHeight")));
            this.eeFindById.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.eeFindById.Properties.Columns = null;
            this.eeFindById.Properties.IncludeNonPersistentProperties = false;
            this.eeFindById.Properties.Padding = new System.Windows.Forms.Padding(6, 0, 0, 0);
            this.eeFindById.StyleController = this.layoutControl1;
            // 
            // lueApplyAt
            // 
            resources.ApplyResources(this.lueApplyAt, "lueApplyAt");
            this.lueApplyAt.Name = "lueApplyAt";
            this.lueApplyAt.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("lueApplyAt.Properties.Buttons"))))});
            this.lueApplyAt.Properties.NullText = resources.GetString("lueApplyAt.Properties.NullText");
            this.lueApplyAt.Properties.PopupSizeable = false;
            this.lueApplyAt.Properties.PopupView = this.gridView3;
            this.lueApplyAt.StyleController = this.layoutControl1;
            this.lueApplyAt.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.lueApplyAt_QueryPopUp);
            // 
            // gridView3
            // 
            this.gridView3.DetailHeight = 284;
            this.gridView3.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFullFocus;
            this.gridView3.Name = "gridView3";
            this.gridView3.OptionsEditForm.PopupEditFormWidth = 686;
            this.gridView3.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridView3.OptionsView.ShowGroupPanel = false;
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
            // ecbSourceType
            // 
            resources.ApplyResources(this.ecbSourceType, "ecbSourceType");
            this.ecbSourceType.Name = "ecbSourceType";
            this.ecbSourceType.Properties.AllowClear = false;
            this.ecbSourceType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("ecbSourceType.Properties.Buttons"))))});
            this.ecbSourceType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.ecbSourceType.StyleController = this.layoutControl1;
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
            // beExpression
            // 
            resources.ApplyResources(this.beExpression, "beExpression");
            this.beExpression.Name = "beExpression";
            this.beExpression.Properties.AutoHeight = ((bool)(resources.GetObject("beExpression.Properties.AutoHeight")));
            this.beExpression.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.beExpression.Properties.Columns = null;
            this.beExpression.Properties.IncludeNonPersistentProperties = false;
            this.beExpression.StyleController = this.layoutControl1;
            // 
            // seScript
            // 
            resources.ApplyResources(this.seScript, "seScript");
            this.seScript.Name = "seScript";
            this.seScript.ScriptLanguage = Framework.Win.Controls.Editor.ScriptEditor.ScriptLanguages.CSharp;
            this.seScript.ScriptText = "";
            // 
            // lueAutomation
            // 
            resources.ApplyResources(this.lueAutomation, "lueAutomation");
            this.lueAutomation.Name = "lueAutomation";
            resources.ApplyResources(editorButtonImageOptions1, "editorButtonImageOptions1");
            editorButtonImageOptions1.SvgImageSize = new System.Drawing.Size(16, 16);
            this.lueAutomation.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("lueAutomation.Properties.Buttons")))),
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("lueAutomation.Properties.Buttons1"))), resources.GetString("lueAutomation.Properties.Buttons2"), ((int)(resources.GetObject("lueAutomation.Properties.Buttons3"))), ((bool)(resources.GetObject("lueAutomation.Properties.Buttons4"))), ((bool)(resources.GetObject("lueAutomation.Properties.Buttons5"))), ((bool)(resources.GetObject("lueAutomation.Properties.Buttons6"))), editorButtonImageOptions1, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, serializableAppearanceObject2, serializableAppearanceObject3, serializableAppearanceObject4, resources.GetString("lueAutomation.Properties.Buttons7"), resources.GetObject("lueAutomation.Properties.Buttons8"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("lueAutomation.Properties.Buttons9"))), ((DevExpress.Utils.ToolTipAnchor)(resources.GetObject("lueAutomation.Properties.Buttons10"))))});
            this.lueAutomation.Properties.DisplayMember = "FileName";
            this.lueAutomation.Properties.NullText = resources.GetString("lueAutomation.Properties.NullText");
            this.lueAutomation.Properties.PopupView = this.searchLookUpEdit1View;
            this.lueAutomation.Properties.ValueMember = "SubFolderFileFullName";
            this.lueAutomation.StyleController = this.layoutControl1;
            this.lueAutomation.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.lueAutomation_ButtonClick);
            this.lueAutomation.EditValueChanged += new System.EventHandler(this.lueAutomation_EditValueChanged);
            // 
            // searchLookUpEdit1View
            // 
            this.searchLookUpEdit1View.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFullFocus;
            this.searchLookUpEdit1View.Name = "searchLookUpEdit1View";
            this.searchLookUpEdit1View.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.searchLookUpEdit1View.OptionsView.ShowGroupPanel = false;
            // 
            // ceResultCreate
            // 
            resources.ApplyResources(this.ceResultCreate, "ceResultCreate");
            this.ceResultCreate.Name = "ceResultCreate";
            this.ceResultCreate.Properties.Caption = resources.GetString("ceResultCreate.Properties.Caption");
            this.ceResultCreate.StyleController = this.layoutControl1;
            // 
            // ecbAutomationActionType
            // 
            resources.ApplyResources(this.ecbAutomationActionType, "ecbAutomationActionType");
            this.ecbAutomationActionType.Name = "ecbAutomationActionType";
            this.ecbAutomationActionType.Properties.AllowClear = false;
            this.ecbAutomationActionType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("ecbAutomationActionType.Properties.Buttons"))))});
            this.ecbAutomationActionType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.ecbAutomationActionType.StyleController = this.layoutControl1;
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
            // lueResult
            // 
            resources.ApplyResources(this.lueResult, "lueResult");
            this.lueResult.Name = "lueResult";
            this.lueResult.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("lueResult.Properties.Buttons"))))});
            this.lueResult.Properties.DisplayMember = "Name";
            this.lueResult.Properties.NullText = resources.GetString("lueResult.Properties.NullText");
            this.lueResult.Properties.PopupSizeable = false;
            this.lueResult.Properties.PopupView = this.gridView1;
            this.lueResult.StyleController = this.layoutControl1;
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumn1});
            this.gridView1.DetailHeight = 284;
            this.gridView1.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFullFocus;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsEditForm.PopupEditFormWidth = 686;
            this.gridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            // 
            // gridColumn1
            // 
            resources.ApplyResources(this.gridColumn1, "gridColumn1");
            this.gridColumn1.FieldName = "FullName";
            this.gridColumn1.Name = "gridColumn1";
            // 
            // lueCommand
            // 
            resources.ApplyResources(this.lueCommand, "lueCommand");
            this.lueCommand.Name = "lueCommand";
            this.lueCommand.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("lueCommand.Properties.Buttons"))))});
            this.lueCommand.Properties.NullText = resources.GetString("lueCommand.Properties.NullText");
            this.lueCommand.Properties.PopupSizeable = false;
            this.lueCommand.Properties.PopupView = this.gridView2;
            this.lueCommand.StyleController = this.layoutControl1;
            this.lueCommand.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.lueCommand_QueryPopUp);
            this.lueCommand.EditValueChanged += new System.EventHandler(this.lueCommand_EditValueChanged);
            // 
            // gridView2
            // 
            this.gridView2.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFullFocus;
            this.gridView2.Name = "gridView2";
            this.gridView2.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridView2.OptionsView.ShowGroupPanel = false;
            // 
            // teName
            // 
            resources.ApplyResources(this.teName, "teName");
            this.teName.Name = "teName";
            resources.ApplyResources(editorButtonImageOptions2, "editorButtonImageOptions2");
            editorButtonImageOptions2.SvgImageSize = new System.Drawing.Size(16, 16);
            this.teName.StyleController = this.layoutControl1;
            // 
            // lciIndex
            // 
            this.lciIndex.Control = this.seIndex;
            this.lciIndex.Location = new System.Drawing.Point(0, 0);
            this.lciIndex.Name = "lciIndex";
            this.lciIndex.Size = new System.Drawing.Size(244, 40);
            resources.ApplyResources(this.lciIndex, "lciIndex");
            this.lciIndex.TextLocation = DevExpress.Utils.Locations.Left;
            this.lciIndex.TextSize = new System.Drawing.Size(89, 13);
            // 
            // Root
            // 
            this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lcgGeneral});
            this.Root.Name = "Root";
            this.Root.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.Root.Size = new System.Drawing.Size(1091, 1196);
            this.Root.TextVisible = false;
            // 
            // lcgGeneral
            // 
            this.lcgGeneral.CaptionImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("lcgGeneral.CaptionImageOptions.SvgImage")));
            this.lcgGeneral.CaptionImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.lcgGeneral.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciEnabled,
            this.lciName,
            this.lcgScriptActionSource,
            this.lcgOperation,
            this.lcgResult});
            this.lcgGeneral.Location = new System.Drawing.Point(0, 0);
            this.lcgGeneral.Name = "lcgGeneral";
            this.lcgGeneral.Size = new System.Drawing.Size(1091, 1196);
            this.lcgGeneral.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            resources.ApplyResources(this.lcgGeneral, "lcgGeneral");
            // 
            // lciEnabled
            // 
            this.lciEnabled.Control = this.ceEnabled;
            this.lciEnabled.Location = new System.Drawing.Point(0, 0);
            this.lciEnabled.Name = "lciEnabled";
            this.lciEnabled.Size = new System.Drawing.Size(1065, 28);
            resources.ApplyResources(this.lciEnabled, "lciEnabled");
            this.lciEnabled.TextSize = new System.Drawing.Size(78, 13);
            // 
            // lciName
            // 
            this.lciName.Control = this.teName;
            this.lciName.Location = new System.Drawing.Point(0, 28);
            this.lciName.Name = "lciName";
            this.lciName.Size = new System.Drawing.Size(1065, 34);
            resources.ApplyResources(this.lciName, "lciName");
            this.lciName.TextSize = new System.Drawing.Size(78, 13);
            // 
            // lcgScriptActionSource
            // 
            this.lcgScriptActionSource.CaptionImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("lcgScriptActionSource.CaptionImageOptions.SvgImage")));
            this.lcgScriptActionSource.CaptionImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.lcgScriptActionSource.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciSourceType,
            this.sliSourceType,
            this.lciExpression,
            this.lciActionIndex,
            this.lciVariable,
            this.lciApplyAt,
            this.lciErrorOnNullList,
            this.lciScriptActionType});
            resources.ApplyResources(this.lcgScriptActionSource, "lcgScriptActionSource");
            this.lcgScriptActionSource.Location = new System.Drawing.Point(0, 62);
            this.lcgScriptActionSource.Name = "lcgScriptActionSource";
            this.lcgScriptActionSource.Size = new System.Drawing.Size(1065, 265);
            // 
            // lciSourceType
            // 
            resources.ApplyResources(this.lciSourceType, "lciSourceType");
            this.lciSourceType.Control = this.ecbSourceType;
            this.lciSourceType.Location = new System.Drawing.Point(0, 0);
            this.lciSourceType.Name = "lciSourceType";
            this.lciSourceType.Size = new System.Drawing.Size(783, 34);
            this.lciSourceType.TextSize = new System.Drawing.Size(78, 13);
            // 
            // sliSourceType
            // 
            resources.ApplyResources(this.sliSourceType, "sliSourceType");
            this.sliSourceType.Location = new System.Drawing.Point(783, 0);
            this.sliSourceType.Name = "sliSourceType";
            this.sliSourceType.Size = new System.Drawing.Size(250, 34);
            this.sliSourceType.TextSize = new System.Drawing.Size(78, 13);
            // 
            // lciExpression
            // 
            resources.ApplyResources(this.lciExpression, "lciExpression");
            this.lciExpression.Control = this.beExpression;
            this.lciExpression.Location = new System.Drawing.Point(0, 34);
            this.lciExpression.Name = "lciExpression";
            this.lciExpression.Size = new System.Drawing.Size(1033, 36);
            this.lciExpression.TextSize = new System.Drawing.Size(78, 13);
            // 
            // lciActionIndex
            // 
            resources.ApplyResources(this.lciActionIndex, "lciActionIndex");
            this.lciActionIndex.Control = this.lueActionIndex;
            this.lciActionIndex.Location = new System.Drawing.Point(0, 70);
            this.lciActionIndex.Name = "lciStep";
            this.lciActionIndex.Size = new System.Drawing.Size(1033, 34);
            this.lciActionIndex.TextSize = new System.Drawing.Size(78, 13);
            // 
            // lciVariable
            // 
            resources.ApplyResources(this.lciVariable, "lciVariable");
            this.lciVariable.Control = this.lueVariable;
            this.lciVariable.Location = new System.Drawing.Point(0, 104);
            this.lciVariable.Name = "lciVariable";
            this.lciVariable.Size = new System.Drawing.Size(1033, 34);
            this.lciVariable.TextSize = new System.Drawing.Size(78, 13);
            // 
            // lciApplyAt
            // 
            resources.ApplyResources(this.lciApplyAt, "lciApplyAt");
            this.lciApplyAt.Control = this.lueApplyAt;
            this.lciApplyAt.Location = new System.Drawing.Point(0, 138);
            this.lciApplyAt.Name = "lciApplyAt";
            this.lciApplyAt.Size = new System.Drawing.Size(781, 34);
            this.lciApplyAt.TextSize = new System.Drawing.Size(78, 13);
            // 
            // lciErrorOnNullList
            // 
            resources.ApplyResources(this.lciErrorOnNullList, "lciErrorOnNullList");
            this.lciErrorOnNullList.Control = this.ceErrorOnNullList;
            this.lciErrorOnNullList.Location = new System.Drawing.Point(781, 138);
            this.lciErrorOnNullList.Name = "lciErrorOnNullList";
            this.lciErrorOnNullList.Size = new System.Drawing.Size(252, 34);
            this.lciErrorOnNullList.TextVisible = false;
            // 
            // lciScriptActionType
            // 
            resources.ApplyResources(this.lciScriptActionType, "lciScriptActionType");
            this.lciScriptActionType.Control = this.ecbAutomationActionType;
            this.lciScriptActionType.Location = new System.Drawing.Point(0, 172);
            this.lciScriptActionType.Name = "lciScriptActionType";
            this.lciScriptActionType.Size = new System.Drawing.Size(1033, 34);
            this.lciScriptActionType.TextSize = new System.Drawing.Size(78, 13);
            // 
            // lcgOperation
            // 
            this.lcgOperation.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciCommand,
            this.lciAutomation,
            this.lciExternalLink,
            this.lciFindById,
            this.lciScript,
            this.lcgWebRequestParameters});
            resources.ApplyResources(this.lcgOperation, "lcgOperation");
            this.lcgOperation.Location = new System.Drawing.Point(0, 327);
            this.lcgOperation.Name = "lcgOperation";
            this.lcgOperation.Size = new System.Drawing.Size(1065, 629);
            // 
            // lciCommand
            // 
            resources.ApplyResources(this.lciCommand, "lciCommand");
            this.lciCommand.Control = this.lueCommand;
            this.lciCommand.Location = new System.Drawing.Point(0, 0);
            this.lciCommand.Name = "lciCommand";
            this.lciCommand.Size = new System.Drawing.Size(1033, 34);
            this.lciCommand.TextSize = new System.Drawing.Size(78, 13);
            // 
            // lciAutomation
            // 
            resources.ApplyResources(this.lciAutomation, "lciAutomation");
            this.lciAutomation.Control = this.lueAutomation;
            this.lciAutomation.Location = new System.Drawing.Point(0, 34);
            this.lciAutomation.Name = "lciAutomation";
            this.lciAutomation.Size = new System.Drawing.Size(1033, 34);
            this.lciAutomation.TextSize = new System.Drawing.Size(78, 13);
            // 
            // lciExternalLink
            // 
            resources.ApplyResources(this.lciExternalLink, "lciExternalLink");
            this.lciExternalLink.Control = this.eeExternalLink;
            this.lciExternalLink.Location = new System.Drawing.Point(0, 68);
            this.lciExternalLink.Name = "lciExternalLink";
            this.lciExternalLink.Size = new System.Drawing.Size(1033, 35);
            this.lciExternalLink.TextSize = new System.Drawing.Size(78, 13);
            // 
            // lciFindById
            // 
            resources.ApplyResources(this.lciFindById, "lciFindById");
            this.lciFindById.Control = this.eeFindById;
            this.lciFindById.Location = new System.Drawing.Point(0, 103);
            this.lciFindById.Name = "lciFindById";
            this.lciFindById.Size = new System.Drawing.Size(1033, 35);
            this.lciFindById.TextSize = new System.Drawing.Size(78, 13);
            // 
            // lciScript
            // 
            this.lciScript.Control = this.seScript;
            this.lciScript.Location = new System.Drawing.Point(0, 138);
            this.lciScript.Name = "lciScript";
            this.lciScript.Size = new System.Drawing.Size(1033, 144);
            this.lciScript.TextVisible = false;
            // 
            // lcgWebRequestParameters
            // 
            this.lcgWebRequestParameters.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciWebRequestVariableGuid,
            this.layoutControlItem1,
            this.lciDatasetSampleFilename,
            this.lciDatasetTable});
            resources.ApplyResources(this.lcgWebRequestParameters, "lcgWebRequestParameters");
            this.lcgWebRequestParameters.Location = new System.Drawing.Point(0, 282);
            this.lcgWebRequestParameters.Name = "lcgWebRequestParameters";
            this.lcgWebRequestParameters.Size = new System.Drawing.Size(1033, 288);
            // 
            // lciWebRequestVariableGuid
            // 
            this.lciWebRequestVariableGuid.Control = this.lueWebRequestVariableGuid;
            this.lciWebRequestVariableGuid.Location = new System.Drawing.Point(0, 0);
            this.lciWebRequestVariableGuid.Name = "lciWebRequestVariableGuid";
            this.lciWebRequestVariableGuid.Size = new System.Drawing.Size(1001, 34);
            resources.ApplyResources(this.lciWebRequestVariableGuid, "lciWebRequestVariableGuid");
            this.lciWebRequestVariableGuid.TextSize = new System.Drawing.Size(78, 13);
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.webRequestEdit;
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 34);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new System.Drawing.Size(1001, 127);
            this.layoutControlItem1.TextVisible = false;
            // 
            // lciDatasetSampleFilename
            // 
            this.lciDatasetSampleFilename.Control = this.beDatasetSampleFilename;
            this.lciDatasetSampleFilename.Location = new System.Drawing.Point(0, 161);
            this.lciDatasetSampleFilename.Name = "lciDatasetSampleFilename";
            this.lciDatasetSampleFilename.Size = new System.Drawing.Size(1001, 34);
            resources.ApplyResources(this.lciDatasetSampleFilename, "lciDatasetSampleFilename");
            this.lciDatasetSampleFilename.TextSize = new System.Drawing.Size(78, 13);
            // 
            // lciDatasetTable
            // 
            this.lciDatasetTable.Control = this.lueDatasetTable;
            this.lciDatasetTable.Location = new System.Drawing.Point(0, 195);
            this.lciDatasetTable.Name = "lciDatasetTable";
            this.lciDatasetTable.Size = new System.Drawing.Size(1001, 34);
            resources.ApplyResources(this.lciDatasetTable, "lciDatasetTable");
            this.lciDatasetTable.TextSize = new System.Drawing.Size(78, 13);
            // 
            // lcgResult
            // 
            this.lcgResult.CaptionImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("lcgResult.CaptionImageOptions.SvgImage")));
            this.lcgResult.CaptionImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.lcgResult.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciResultCreate,
            this.lciResult,
            this.lciOpenEditForm,
            this.lciCommitChanges});
            resources.ApplyResources(this.lcgResult, "lcgResult");
            this.lcgResult.Location = new System.Drawing.Point(0, 956);
            this.lcgResult.Name = "lcgResult";
            this.lcgResult.Size = new System.Drawing.Size(1065, 177);
            // 
            // lciResultCreate
            // 
            resources.ApplyResources(this.lciResultCreate, "lciResultCreate");
            this.lciResultCreate.Control = this.ceResultCreate;
            this.lciResultCreate.Location = new System.Drawing.Point(0, 0);
            this.lciResultCreate.Name = "lciResultCreate";
            this.lciResultCreate.Size = new System.Drawing.Size(1033, 28);
            this.lciResultCreate.TextSize = new System.Drawing.Size(78, 13);
            // 
            // lciResult
            // 
            resources.ApplyResources(this.lciResult, "lciResult");
            this.lciResult.Control = this.lueResult;
            this.lciResult.Location = new System.Drawing.Point(0, 28);
            this.lciResult.Name = "lciResult";
            this.lciResult.Size = new System.Drawing.Size(1033, 34);
            this.lciResult.TextSize = new System.Drawing.Size(78, 13);
            // 
            // lciOpenEditForm
            // 
            resources.ApplyResources(this.lciOpenEditForm, "lciOpenEditForm");
            this.lciOpenEditForm.Control = this.ceOpenEditForm;
            this.lciOpenEditForm.Location = new System.Drawing.Point(0, 62);
            this.lciOpenEditForm.Name = "lciOpenEditForm";
            this.lciOpenEditForm.Size = new System.Drawing.Size(1033, 28);
            this.lciOpenEditForm.TextVisible = false;
            // 
            // lciCommitChanges
            // 
            resources.ApplyResources(this.lciCommitChanges, "lciCommitChanges");
            this.lciCommitChanges.Control = this.ceCommitChanges;
            this.lciCommitChanges.Location = new System.Drawing.Point(0, 90);
            this.lciCommitChanges.Name = "lciCommitChanges";
            this.lciCommitChanges.Size = new System.Drawing.Size(1033, 28);
            this.lciCommitChanges.TextVisible = false;
            // 
            // bar3
            // 
            this.bar3.BarName = "Status bar";
            this.bar3.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this.bar3.DockCol = 0;
            this.bar3.DockRow = 0;
            this.bar3.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.bar3.OptionsBar.AllowQuickCustomization = false;
            this.bar3.OptionsBar.DrawDragBorder = false;
            this.bar3.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar3, "bar3");
            // 
            // dxErrorProvider
            // 
            this.dxErrorProvider.ContainerControl = this;
            // 
            // xucAutomationAction
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.layoutControl1);
            this.Name = "xucAutomationAction";
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ceEnabled.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.eeExternalLink.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lueDatasetTable.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.beDatasetSampleFilename.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lueWebRequestVariableGuid.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceErrorOnNullList.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceCommitChanges.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceOpenEditForm.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.eeFindById.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lueApplyAt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lueVariable.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ecbSourceType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lueActionIndex.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.beExpression.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lueAutomation.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.searchLookUpEdit1View)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceResultCreate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ecbAutomationActionType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.seIndex.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lueResult.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lueCommand.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciIndex)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgGeneral)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciEnabled)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgScriptActionSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciSourceType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sliSourceType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciExpression)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciActionIndex)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciVariable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciApplyAt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciErrorOnNullList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciScriptActionType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgOperation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciCommand)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciAutomation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciExternalLink)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciFindById)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciScript)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgWebRequestParameters)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciWebRequestVariableGuid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciDatasetSampleFilename)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciDatasetTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgResult)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciResultCreate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciResult)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciOpenEditForm)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciCommitChanges)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxErrorProvider)).EndInit();
            this.ResumeLayout(false);

        }

		#endregion

		private DevExpress.XtraLayout.LayoutControl layoutControl1;
		private DevExpress.XtraEditors.CheckEdit ceEnabled;
		private DevExpress.XtraLayout.LayoutControlItem lciEnabled;
		private DevExpress.XtraLayout.LayoutControlGroup Root;
		private DevExpress.XtraLayout.LayoutControlItem lciName;
		private DevExpress.XtraEditors.SearchLookUpEdit lueResult;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
		private DevExpress.XtraLayout.LayoutControlItem lciResult;
		private DevExpress.XtraEditors.SpinEdit seIndex;
		private DevExpress.XtraLayout.LayoutControlItem lciIndex;
		private Framework.Win.Controls.Editor.EnumComboBoxEdit ecbAutomationActionType;
		private DevExpress.XtraLayout.LayoutControlItem lciScriptActionType;
		private DevExpress.XtraLayout.LayoutControlItem lciCommand;
		private DevExpress.XtraEditors.CheckEdit ceResultCreate;
		private DevExpress.XtraLayout.LayoutControlItem lciResultCreate;
		private DevExpress.XtraLayout.LayoutControlGroup lcgGeneral;
		private DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider dxErrorProvider;
		private DevExpress.XtraLayout.LayoutControlItem lciScript;
		private DevExpress.XtraEditors.SearchLookUpEdit lueAutomation;
		private DevExpress.XtraGrid.Views.Grid.GridView searchLookUpEdit1View;
		private DevExpress.XtraLayout.LayoutControlItem lciAutomation;
		private DevExpress.XtraBars.Bar bar3;
		private Framework.Win.Controls.Editor.ScriptEditor.ScriptEditor seScript;
        private DevExpress.XtraEditors.SearchLookUpEdit lueCommand;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView2;
        private Framework.Win.Controls.Editor.EnumComboBoxEdit ecbSourceType;
        private DevExpress.XtraEditors.LookUpEdit lueActionIndex;
        private Framework.Win.Controls.Editor.ExpressionEditor.ExpressionEdit beExpression;
        private DevExpress.XtraLayout.LayoutControlGroup lcgScriptActionSource;
        private DevExpress.XtraLayout.LayoutControlItem lciSourceType;
        private DevExpress.XtraLayout.LayoutControlItem lciExpression;
		private DevExpress.XtraLayout.LayoutControlItem lciActionIndex;
		private DevExpress.XtraLayout.LayoutControlGroup lcgResult;
		private DevExpress.XtraLayout.LayoutControlGroup lcgOperation;
		private DevExpress.XtraLayout.SimpleLabelItem sliSourceType;
		private DevExpress.XtraEditors.LookUpEdit lueVariable;
		private DevExpress.XtraLayout.LayoutControlItem lciVariable;
		private DevExpress.XtraEditors.SearchLookUpEdit lueApplyAt;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView3;
		private DevExpress.XtraLayout.LayoutControlItem lciApplyAt;
		private Framework.Win.Controls.Editor.ExpressionEditor.ExpressionEdit eeFindById;
        private DevExpress.XtraLayout.LayoutControlItem lciFindById;
        private DevExpress.XtraEditors.CheckEdit ceOpenEditForm;
        private DevExpress.XtraLayout.LayoutControlItem lciOpenEditForm;
        private DevExpress.XtraEditors.CheckEdit ceCommitChanges;
        private DevExpress.XtraLayout.LayoutControlItem lciCommitChanges;
        private DevExpress.XtraEditors.CheckEdit ceErrorOnNullList;
        private DevExpress.XtraLayout.LayoutControlItem lciErrorOnNullList;
        private DevExpress.XtraEditors.TextEdit teName;
        private DevExpress.XtraEditors.LookUpEdit lueWebRequestVariableGuid;
        private DevExpress.XtraLayout.LayoutControlItem lciWebRequestVariableGuid;
        private DevExpress.XtraLayout.LayoutControlGroup lcgWebRequestParameters;
        private WebRequestEdit webRequestEdit;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraEditors.ButtonEdit beDatasetSampleFilename;
        private DevExpress.XtraLayout.LayoutControlItem lciDatasetSampleFilename;
        private DevExpress.XtraEditors.GridLookUpEdit lueDatasetTable;
        private DevExpress.XtraLayout.LayoutControlItem lciDatasetTable;
		private Framework.Win.Controls.Editor.ExpressionEditor.ExpressionEdit eeExternalLink;
		private DevExpress.XtraLayout.LayoutControlItem lciExternalLink;
    }
}
