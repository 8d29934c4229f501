namespace Framework.Win.Controls.Edit.Automations
{
    partial class xucAutomationValidity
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(xucAutomationValidity));
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.ceEnabled = new DevExpress.XtraEditors.CheckEdit();
            this.eeFailureMessage = new Framework.Win.Controls.Editor.ExpressionEditor.ExpressionEdit();
            this.seScript = new Framework.Win.Controls.Editor.ScriptEditor.ScriptEditor();
            this.ecbType = new Framework.Win.Controls.Editor.EnumComboBoxEdit();
            this.ecbFailureAction = new Framework.Win.Controls.Editor.EnumComboBoxEdit();
            this.seIndex = new DevExpress.XtraEditors.SpinEdit();
            this.eeExpression = new Framework.Win.Controls.Editor.ExpressionEditor.ExpressionEdit();
            this.lciIndex = new DevExpress.XtraLayout.LayoutControlItem();
            this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
            this.lcgAutomationValidity = new DevExpress.XtraLayout.LayoutControlGroup();
            this.lciEnabled = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcgCondition = new DevExpress.XtraLayout.LayoutControlGroup();
            this.lciType = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciExpression = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciScript = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcgFailure = new DevExpress.XtraLayout.LayoutControlGroup();
            this.lciFailureAction = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciFailureMessage = new DevExpress.XtraLayout.LayoutControlItem();
            this.dxErrorProvider = new DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ceEnabled.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.eeFailureMessage.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ecbType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ecbFailureAction.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.seIndex.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.eeExpression.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciIndex)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgAutomationValidity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciEnabled)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgCondition)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciExpression)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciScript)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgFailure)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciFailureAction)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciFailureMessage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutControl1
            // 
            this.layoutControl1.AllowCustomization = false;
            this.layoutControl1.Controls.Add(this.ceEnabled);
            this.layoutControl1.Controls.Add(this.eeFailureMessage);
            this.layoutControl1.Controls.Add(this.seScript);
            this.layoutControl1.Controls.Add(this.ecbType);
            this.layoutControl1.Controls.Add(this.ecbFailureAction);
            this.layoutControl1.Controls.Add(this.seIndex);
            this.layoutControl1.Controls.Add(this.eeExpression);
            resources.ApplyResources(this.layoutControl1, "layoutControl1");
            this.layoutControl1.HiddenItems.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciIndex});
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(731, 29, 650, 400);
            this.layoutControl1.Root = this.Root;
            // 
            // ceEnabled
            // 
            resources.ApplyResources(this.ceEnabled, "ceEnabled");
            this.ceEnabled.Name = "ceEnabled";
            this.ceEnabled.Properties.Caption = resources.GetString("ceEnabled.Properties.Caption");
            this.ceEnabled.StyleController = this.layoutControl1;
            // 
            // eeFailureMessage
            // 
            resources.ApplyResources(this.eeFailureMessage, "eeFailureMessage");
            this.eeFailureMessage.Name = "eeFailureMessage";
            this.eeFailureMessage.Properties.AutoHeight = ((bool)(resources.GetObject("eeFailureMessage.Properties.AutoHeight")));
            this.eeFailureMessage.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.eeFailureMessage.Properties.Columns = null;
            this.eeFailureMessage.Properties.IncludeNonPersistentProperties = false;
            this.eeFailureMessage.Properties.Padding = new System.Windows.Forms.Padding(6, 0, 0, 0);
            this.eeFailureMessage.StyleController = this.layoutControl1;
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
            this.ecbType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.ecbType.StyleController = this.layoutControl1;
            // 
            // ecbFailureAction
            // 
            resources.ApplyResources(this.ecbFailureAction, "ecbFailureAction");
            this.ecbFailureAction.Name = "ecbFailureAction";
            this.ecbFailureAction.Properties.AllowClear = false;
            this.ecbFailureAction.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("ecbFailureAction.Properties.Buttons"))))});
            this.ecbFailureAction.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.ecbFailureAction.StyleController = this.layoutControl1;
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
            // lciIndex
            // 
            this.lciIndex.Control = this.seIndex;
            this.lciIndex.Location = new System.Drawing.Point(0, 0);
            this.lciIndex.Name = "lciIndex";
            this.lciIndex.Size = new System.Drawing.Size(163, 24);
            resources.ApplyResources(this.lciIndex, "lciIndex");
            this.lciIndex.TextSize = new System.Drawing.Size(81, 13);
            // 
            // Root
            // 
            this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lcgAutomationValidity});
            this.Root.Name = "Root";
            this.Root.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.Root.Size = new System.Drawing.Size(767, 429);
            this.Root.TextVisible = false;
            // 
            // lcgAutomationValidity
            // 
            this.lcgAutomationValidity.CaptionImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.lcgAutomationValidity.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciEnabled,
            this.lcgCondition,
            this.lcgFailure});
            this.lcgAutomationValidity.Location = new System.Drawing.Point(0, 0);
            this.lcgAutomationValidity.Name = "lcgScriptValidity";
            this.lcgAutomationValidity.Size = new System.Drawing.Size(767, 429);
            this.lcgAutomationValidity.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            resources.ApplyResources(this.lcgAutomationValidity, "lcgAutomationValidity");
            // 
            // lciEnabled
            // 
            this.lciEnabled.Control = this.ceEnabled;
            this.lciEnabled.Location = new System.Drawing.Point(0, 0);
            this.lciEnabled.Name = "lciEnabled";
            this.lciEnabled.Size = new System.Drawing.Size(741, 28);
            resources.ApplyResources(this.lciEnabled, "lciEnabled");
            // 
            // lcgCondition
            // 
            this.lcgCondition.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciType,
            this.lciExpression,
            this.lciScript});
            this.lcgCondition.Location = new System.Drawing.Point(0, 28);
            this.lcgCondition.Name = "lcgCondition";
            this.lcgCondition.Size = new System.Drawing.Size(741, 211);
            resources.ApplyResources(this.lcgCondition, "lcgCondition");
            // 
            // lciType
            // 
            this.lciType.Control = this.ecbType;
            this.lciType.Location = new System.Drawing.Point(0, 0);
            this.lciType.Name = "lciType";
            this.lciType.Size = new System.Drawing.Size(709, 34);
            resources.ApplyResources(this.lciType, "lciType");
            this.lciType.TextSize = new System.Drawing.Size(56, 13);
            // 
            // lciExpression
            // 
            this.lciExpression.Control = this.eeExpression;
            this.lciExpression.Location = new System.Drawing.Point(0, 34);
            this.lciExpression.Name = "lciExpression";
            this.lciExpression.Size = new System.Drawing.Size(709, 34);
            resources.ApplyResources(this.lciExpression, "lciExpression");
            this.lciExpression.TextSize = new System.Drawing.Size(56, 13);
            // 
            // lciScript
            // 
            this.lciScript.Control = this.seScript;
            this.lciScript.Location = new System.Drawing.Point(0, 68);
            this.lciScript.Name = "lciScript";
            this.lciScript.Size = new System.Drawing.Size(709, 84);
            resources.ApplyResources(this.lciScript, "lciScript");
            this.lciScript.TextVisible = false;
            // 
            // lcgFailure
            // 
            this.lcgFailure.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciFailureAction,
            this.lciFailureMessage});
            this.lcgFailure.Location = new System.Drawing.Point(0, 239);
            this.lcgFailure.Name = "lcgFailure";
            this.lcgFailure.Size = new System.Drawing.Size(741, 127);
            resources.ApplyResources(this.lcgFailure, "lcgFailure");
            // 
            // lciFailureAction
            // 
            this.lciFailureAction.Control = this.ecbFailureAction;
            this.lciFailureAction.Location = new System.Drawing.Point(0, 0);
            this.lciFailureAction.Name = "lciFailureAction";
            this.lciFailureAction.Size = new System.Drawing.Size(709, 34);
            resources.ApplyResources(this.lciFailureAction, "lciFailureAction");
            this.lciFailureAction.TextSize = new System.Drawing.Size(56, 13);
            // 
            // lciFailureMessage
            // 
            this.lciFailureMessage.Control = this.eeFailureMessage;
            this.lciFailureMessage.Location = new System.Drawing.Point(0, 34);
            this.lciFailureMessage.Name = "lciFailureMessage";
            this.lciFailureMessage.Size = new System.Drawing.Size(709, 34);
            resources.ApplyResources(this.lciFailureMessage, "lciFailureMessage");
            this.lciFailureMessage.TextSize = new System.Drawing.Size(56, 13);
            // 
            // dxErrorProvider
            // 
            this.dxErrorProvider.ContainerControl = this;
            // 
            // xucAutomationValidity
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.layoutControl1);
            this.Name = "xucAutomationValidity";
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ceEnabled.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.eeFailureMessage.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ecbType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ecbFailureAction.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.seIndex.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.eeExpression.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciIndex)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgAutomationValidity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciEnabled)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgCondition)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciExpression)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciScript)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgFailure)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciFailureAction)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciFailureMessage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxErrorProvider)).EndInit();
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
        private Controls.Editor.EnumComboBoxEdit ecbFailureAction;
        private DevExpress.XtraLayout.LayoutControlItem lciFailureAction;
        private DevExpress.XtraLayout.LayoutControlItem lciFailureMessage;
        private Controls.Editor.EnumComboBoxEdit ecbType;
        private DevExpress.XtraLayout.LayoutControlItem lciType;
        private DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider dxErrorProvider;
        private Controls.Editor.ScriptEditor.ScriptEditor seScript;
        private DevExpress.XtraLayout.LayoutControlItem lciScript;
        private Controls.Editor.ExpressionEditor.ExpressionEdit eeExpression;
        private DevExpress.XtraLayout.LayoutControlGroup lcgAutomationValidity;
        private DevExpress.XtraLayout.LayoutControlGroup lcgCondition;
        private DevExpress.XtraLayout.LayoutControlGroup lcgFailure;
        private Controls.Editor.ExpressionEditor.ExpressionEdit eeFailureMessage;
    }
}
