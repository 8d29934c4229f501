using DevExpress.XtraEditors;
using DevExpress.XtraLayout;

namespace Framework.Win.Controls.Dialog
{
    partial class xucObjectInfo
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(xucObjectInfo));
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.teEditor = new DevExpress.XtraEditors.TextEdit();
            this.tePropertyType = new DevExpress.XtraEditors.TextEdit();
            this.teProperty = new DevExpress.XtraEditors.TextEdit();
            this.teSession = new DevExpress.XtraEditors.TextEdit();
            this.teLoadedObject = new DevExpress.XtraEditors.TextEdit();
            this.teLoadedObjectType = new DevExpress.XtraEditors.TextEdit();
            this.teUserControl = new DevExpress.XtraEditors.TextEdit();
            this.teForm = new DevExpress.XtraEditors.TextEdit();
            this.teDatasource = new DevExpress.XtraEditors.TextEdit();
            this.teDatabaseName = new DevExpress.XtraEditors.TextEdit();
            this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
            this.lcgDatabase = new DevExpress.XtraLayout.LayoutControlGroup();
            this.lciDatasource = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciDatabaseName = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcgUI = new DevExpress.XtraLayout.LayoutControlGroup();
            this.lciForm = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciUserControl = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcgData = new DevExpress.XtraLayout.LayoutControlGroup();
            this.lciSession = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciLoadedObjectType = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciLoadedObject = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcgFocus = new DevExpress.XtraLayout.LayoutControlGroup();
            this.lciProperty = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciPropertyType = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciEditor = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.teEditor.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tePropertyType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teProperty.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teSession.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teLoadedObject.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teLoadedObjectType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teUserControl.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teForm.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teDatasource.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teDatabaseName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgDatabase)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciDatasource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciDatabaseName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgUI)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciForm)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciUserControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciSession)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciLoadedObjectType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciLoadedObject)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgFocus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciProperty)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciPropertyType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciEditor)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutControl1
            // 
            resources.ApplyResources(this.layoutControl1, "layoutControl1");
            this.layoutControl1.Controls.Add(this.teEditor);
            this.layoutControl1.Controls.Add(this.tePropertyType);
            this.layoutControl1.Controls.Add(this.teProperty);
            this.layoutControl1.Controls.Add(this.teSession);
            this.layoutControl1.Controls.Add(this.teLoadedObject);
            this.layoutControl1.Controls.Add(this.teLoadedObjectType);
            this.layoutControl1.Controls.Add(this.teUserControl);
            this.layoutControl1.Controls.Add(this.teForm);
            this.layoutControl1.Controls.Add(this.teDatasource);
            this.layoutControl1.Controls.Add(this.teDatabaseName);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.Root = this.Root;
            // 
            // teEditor
            // 
            resources.ApplyResources(this.teEditor, "teEditor");
            this.teEditor.Name = "teEditor";
            this.teEditor.StyleController = this.layoutControl1;
            // 
            // tePropertyType
            // 
            resources.ApplyResources(this.tePropertyType, "tePropertyType");
            this.tePropertyType.Name = "tePropertyType";
            this.tePropertyType.StyleController = this.layoutControl1;
            // 
            // teProperty
            // 
            resources.ApplyResources(this.teProperty, "teProperty");
            this.teProperty.Name = "teProperty";
            this.teProperty.StyleController = this.layoutControl1;
            // 
            // teSession
            // 
            resources.ApplyResources(this.teSession, "teSession");
            this.teSession.Name = "teSession";
            this.teSession.StyleController = this.layoutControl1;
            // 
            // teLoadedObject
            // 
            resources.ApplyResources(this.teLoadedObject, "teLoadedObject");
            this.teLoadedObject.Name = "teLoadedObject";
            this.teLoadedObject.StyleController = this.layoutControl1;
            // 
            // teLoadedObjectType
            // 
            resources.ApplyResources(this.teLoadedObjectType, "teLoadedObjectType");
            this.teLoadedObjectType.Name = "teLoadedObjectType";
            this.teLoadedObjectType.StyleController = this.layoutControl1;
            // 
            // teUserControl
            // 
            resources.ApplyResources(this.teUserControl, "teUserControl");
            this.teUserControl.Name = "teUserControl";
            this.teUserControl.StyleController = this.layoutControl1;
            // 
            // teForm
            // 
            resources.ApplyResources(this.teForm, "teForm");
            this.teForm.Name = "teForm";
            this.teForm.StyleController = this.layoutControl1;
            // 
            // teDatasource
            // 
            resources.ApplyResources(this.teDatasource, "teDatasource");
            this.teDatasource.Name = "teDatasource";
            this.teDatasource.StyleController = this.layoutControl1;
            // 
            // teDatabaseName
            // 
            resources.ApplyResources(this.teDatabaseName, "teDatabaseName");
            this.teDatabaseName.Name = "teDatabaseName";
            this.teDatabaseName.StyleController = this.layoutControl1;
            // 
            // Root
            // 
            resources.ApplyResources(this.Root, "Root");
            this.Root.BackgroundImageOptions.ImageKey = ((string)(resources.GetObject("Root.BackgroundImageOptions.ImageKey")));
            this.Root.CaptionImageOptions.ImageKey = ((string)(resources.GetObject("Root.CaptionImageOptions.ImageKey")));
            this.Root.ContentImageOptions.ImageKey = ((string)(resources.GetObject("Root.ContentImageOptions.ImageKey")));
            this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lcgDatabase,
            this.lcgUI,
            this.lcgData,
            this.lcgFocus});
            this.Root.Name = "Root";
            this.Root.Size = new System.Drawing.Size(522, 444);
            this.Root.TextVisible = false;
            // 
            // lcgDatabase
            // 
            resources.ApplyResources(this.lcgDatabase, "lcgDatabase");
            this.lcgDatabase.BackgroundImageOptions.ImageKey = ((string)(resources.GetObject("lcgDatabase.BackgroundImageOptions.ImageKey")));
            this.lcgDatabase.CaptionImageOptions.ImageKey = ((string)(resources.GetObject("lcgDatabase.CaptionImageOptions.ImageKey")));
            this.lcgDatabase.ContentImageOptions.ImageKey = ((string)(resources.GetObject("lcgDatabase.ContentImageOptions.ImageKey")));
            this.lcgDatabase.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciDatasource,
            this.lciDatabaseName});
            this.lcgDatabase.Location = new System.Drawing.Point(0, 0);
            this.lcgDatabase.Name = "lcgDatabase";
            this.lcgDatabase.Size = new System.Drawing.Size(502, 93);
            // 
            // lciDatasource
            // 
            resources.ApplyResources(this.lciDatasource, "lciDatasource");
            this.lciDatasource.Control = this.teDatasource;
            this.lciDatasource.ImageOptions.ImageKey = ((string)(resources.GetObject("lciDatasource.ImageOptions.ImageKey")));
            this.lciDatasource.Location = new System.Drawing.Point(0, 0);
            this.lciDatasource.Name = "lciDatasource";
            this.lciDatasource.Size = new System.Drawing.Size(478, 24);
            this.lciDatasource.TextSize = new System.Drawing.Size(97, 13);
            // 
            // lciDatabaseName
            // 
            resources.ApplyResources(this.lciDatabaseName, "lciDatabaseName");
            this.lciDatabaseName.Control = this.teDatabaseName;
            this.lciDatabaseName.ImageOptions.ImageKey = ((string)(resources.GetObject("lciDatabaseName.ImageOptions.ImageKey")));
            this.lciDatabaseName.Location = new System.Drawing.Point(0, 24);
            this.lciDatabaseName.Name = "lciDatabaseName";
            this.lciDatabaseName.Size = new System.Drawing.Size(478, 24);
            this.lciDatabaseName.TextSize = new System.Drawing.Size(97, 13);
            // 
            // lcgUI
            // 
            resources.ApplyResources(this.lcgUI, "lcgUI");
            this.lcgUI.BackgroundImageOptions.ImageKey = ((string)(resources.GetObject("lcgUI.BackgroundImageOptions.ImageKey")));
            this.lcgUI.CaptionImageOptions.ImageKey = ((string)(resources.GetObject("lcgUI.CaptionImageOptions.ImageKey")));
            this.lcgUI.ContentImageOptions.ImageKey = ((string)(resources.GetObject("lcgUI.ContentImageOptions.ImageKey")));
            this.lcgUI.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciForm,
            this.lciUserControl});
            this.lcgUI.Location = new System.Drawing.Point(0, 93);
            this.lcgUI.Name = "lcgUI";
            this.lcgUI.Size = new System.Drawing.Size(502, 93);
            // 
            // lciForm
            // 
            resources.ApplyResources(this.lciForm, "lciForm");
            this.lciForm.Control = this.teForm;
            this.lciForm.ImageOptions.ImageKey = ((string)(resources.GetObject("lciForm.ImageOptions.ImageKey")));
            this.lciForm.Location = new System.Drawing.Point(0, 0);
            this.lciForm.Name = "lciForm";
            this.lciForm.Size = new System.Drawing.Size(478, 24);
            this.lciForm.TextSize = new System.Drawing.Size(97, 13);
            // 
            // lciUserControl
            // 
            resources.ApplyResources(this.lciUserControl, "lciUserControl");
            this.lciUserControl.Control = this.teUserControl;
            this.lciUserControl.ImageOptions.ImageKey = ((string)(resources.GetObject("lciUserControl.ImageOptions.ImageKey")));
            this.lciUserControl.Location = new System.Drawing.Point(0, 24);
            this.lciUserControl.Name = "lciUserControl";
            this.lciUserControl.Size = new System.Drawing.Size(478, 24);
            this.lciUserControl.TextSize = new System.Drawing.Size(97, 13);
            // 
            // lcgData
            // 
            resources.ApplyResources(this.lcgData, "lcgData");
            this.lcgData.BackgroundImageOptions.ImageKey = ((string)(resources.GetObject("lcgData.BackgroundImageOptions.ImageKey")));
            this.lcgData.CaptionImageOptions.ImageKey = ((string)(resources.GetObject("lcgData.CaptionImageOptions.ImageKey")));
            this.lcgData.ContentImageOptions.ImageKey = ((string)(resources.GetObject("lcgData.ContentImageOptions.ImageKey")));
            this.lcgData.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciSession,
            this.lciLoadedObjectType,
            this.lciLoadedObject});
            this.lcgData.Location = new System.Drawing.Point(0, 186);
            this.lcgData.Name = "lcgData";
            this.lcgData.Size = new System.Drawing.Size(502, 117);
            // 
            // lciSession
            // 
            resources.ApplyResources(this.lciSession, "lciSession");
            this.lciSession.Control = this.teSession;
            this.lciSession.ImageOptions.ImageKey = ((string)(resources.GetObject("lciSession.ImageOptions.ImageKey")));
            this.lciSession.Location = new System.Drawing.Point(0, 0);
            this.lciSession.Name = "lciSession";
            this.lciSession.Size = new System.Drawing.Size(478, 24);
            this.lciSession.TextSize = new System.Drawing.Size(97, 13);
            // 
            // lciLoadedObjectType
            // 
            resources.ApplyResources(this.lciLoadedObjectType, "lciLoadedObjectType");
            this.lciLoadedObjectType.Control = this.teLoadedObjectType;
            this.lciLoadedObjectType.ImageOptions.ImageKey = ((string)(resources.GetObject("lciLoadedObjectType.ImageOptions.ImageKey")));
            this.lciLoadedObjectType.Location = new System.Drawing.Point(0, 24);
            this.lciLoadedObjectType.Name = "lciLoadedObjectType";
            this.lciLoadedObjectType.Size = new System.Drawing.Size(478, 24);
            this.lciLoadedObjectType.TextSize = new System.Drawing.Size(97, 13);
            // 
            // lciLoadedObject
            // 
            resources.ApplyResources(this.lciLoadedObject, "lciLoadedObject");
            this.lciLoadedObject.Control = this.teLoadedObject;
            this.lciLoadedObject.ImageOptions.ImageKey = ((string)(resources.GetObject("lciLoadedObject.ImageOptions.ImageKey")));
            this.lciLoadedObject.Location = new System.Drawing.Point(0, 48);
            this.lciLoadedObject.Name = "lciLoadedObject";
            this.lciLoadedObject.Size = new System.Drawing.Size(478, 24);
            this.lciLoadedObject.TextSize = new System.Drawing.Size(97, 13);
            // 
            // lcgFocus
            // 
            resources.ApplyResources(this.lcgFocus, "lcgFocus");
            this.lcgFocus.BackgroundImageOptions.ImageKey = ((string)(resources.GetObject("lcgFocus.BackgroundImageOptions.ImageKey")));
            this.lcgFocus.CaptionImageOptions.ImageKey = ((string)(resources.GetObject("lcgFocus.CaptionImageOptions.ImageKey")));
            this.lcgFocus.ContentImageOptions.ImageKey = ((string)(resources.GetObject("lcgFocus.ContentImageOptions.ImageKey")));
            this.lcgFocus.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciProperty,
            this.lciPropertyType,
            this.lciEditor});
            this.lcgFocus.Location = new System.Drawing.Point(0, 303);
            this.lcgFocus.Name = "lcgFocus";
            this.lcgFocus.Size = new System.Drawing.Size(502, 121);
            // 
            // lciProperty
            // 
            resources.ApplyResources(this.lciProperty, "lciProperty");
            this.lciProperty.Control = this.teProperty;
            this.lciProperty.ImageOptions.ImageKey = ((string)(resources.GetObject("lciProperty.ImageOptions.ImageKey")));
            this.lciProperty.Location = new System.Drawing.Point(0, 24);
            this.lciProperty.Name = "lciProperty";
            this.lciProperty.Size = new System.Drawing.Size(478, 24);
            this.lciProperty.TextSize = new System.Drawing.Size(97, 13);
            // 
            // lciPropertyType
            // 
            resources.ApplyResources(this.lciPropertyType, "lciPropertyType");
            this.lciPropertyType.Control = this.tePropertyType;
            this.lciPropertyType.ImageOptions.ImageKey = ((string)(resources.GetObject("lciPropertyType.ImageOptions.ImageKey")));
            this.lciPropertyType.Location = new System.Drawing.Point(0, 48);
            this.lciPropertyType.Name = "lciPropertyType";
            this.lciPropertyType.Size = new System.Drawing.Size(478, 28);
            this.lciPropertyType.TextSize = new System.Drawing.Size(97, 13);
            // 
            // lciEditor
            // 
            resources.ApplyResources(this.lciEditor, "lciEditor");
            this.lciEditor.Control = this.teEditor;
            this.lciEditor.ImageOptions.ImageKey = ((string)(resources.GetObject("lciEditor.ImageOptions.ImageKey")));
            this.lciEditor.Location = new System.Drawing.Point(0, 0);
            this.lciEditor.Name = "lciEditor";
            this.lciEditor.Size = new System.Drawing.Size(478, 24);
            this.lciEditor.TextSize = new System.Drawing.Size(97, 13);
            // 
            // xucObjectInfo
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.layoutControl1);
            this.Name = "xucObjectInfo";
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.teEditor.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tePropertyType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teProperty.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teSession.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teLoadedObject.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teLoadedObjectType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teUserControl.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teForm.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teDatasource.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teDatabaseName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgDatabase)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciDatasource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciDatabaseName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgUI)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciForm)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciUserControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciSession)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciLoadedObjectType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciLoadedObject)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgFocus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciProperty)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciPropertyType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciEditor)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private LayoutControl layoutControl1;
        private LayoutControlGroup Root;
        private TextEdit teDatasource;
        private LayoutControlItem lciDatabaseName;
        private TextEdit teDatabaseName;
        private LayoutControlItem lciDatasource;
        private TextEdit teForm;
        private LayoutControlItem lciForm;
        private TextEdit teUserControl;
        private LayoutControlItem lciUserControl;
        private TextEdit teLoadedObject;
        private TextEdit teLoadedObjectType;
        private LayoutControlItem lciLoadedObjectType;
        private LayoutControlItem lciLoadedObject;
        private TextEdit teSession;
        private LayoutControlItem lciSession;
        private TextEdit teProperty;
        private LayoutControlItem lciProperty;
        private TextEdit tePropertyType;
        private LayoutControlGroup lcgDatabase;
        private LayoutControlGroup lcgUI;
        private LayoutControlGroup lcgData;
        private LayoutControlGroup lcgFocus;
        private LayoutControlItem lciPropertyType;
        private TextEdit teEditor;
        private LayoutControlItem lciEditor;
    }
}
