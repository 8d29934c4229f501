/*
 * Edits a user role: its name, an enabled switch and its permissions list, shown in a collection
 * editor. The constructor builds the layout, runs the base setup, and only then fixes the editor's
 * mode.
 */
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.XtraLayout;
using Framework.Entities.Users;
using Framework.Enums;
using Framework.Validation;
using Framework.Win.Controls.Base;
using Framework.Win.Forms;
using DevExpress.Data.Filtering;
using DevExpress.XtraLayout.Customization;

namespace MelsaTor.Win.Controls.Edit
{
    public class xucUserRole : EditUserControl
    {
        #region Local Variables
        private IContainer components = null;
        private LayoutControlEx layoutControl1;
        private DevExpress.XtraEditors.TextEdit teName;
        private LayoutControlGroup Root;
        private LayoutControlItem lciName;
        private DevExpress.XtraEditors.ToggleSwitch tsEnabled;
        private LayoutControlItem lciEnabled;
        private Framework.Win.Controls.Editor.CollectionEditUserControl cePermissions;
        private LayoutControlItem lciPermissions;
        #endregion

        public xucUserRole(UserRole userRole) : base(userRole)
        {
            InitializeComponent();
            Initialize();
            // The designer also sets Insert. Setting it again after Initialize guarantees the
            // permissions editor ends in Insert mode whatever Initialize changed.
            cePermissions.Mode = CollectionEditMode.Insert;
        }

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            layoutControl1 = new LayoutControlEx();
            Root = new LayoutControlGroup();
            teName = new DevExpress.XtraEditors.TextEdit();
            lciName = new LayoutControlItem();
            tsEnabled = new DevExpress.XtraEditors.ToggleSwitch();
            lciEnabled = new LayoutControlItem();
            cePermissions = new Framework.Win.Controls.Editor.CollectionEditUserControl();
            lciPermissions = new LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)layoutControl1).BeginInit();
            layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)Root).BeginInit();
            ((System.ComponentModel.ISupportInitialize)teName.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciName).BeginInit();
            ((System.ComponentModel.ISupportInitialize)tsEnabled.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciEnabled).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciPermissions).BeginInit();
            SuspendLayout();
            // 
            // layoutControl1
            // 
            layoutControl1.Controls.Add(cePermissions);
            layoutControl1.Controls.Add(tsEnabled);
            layoutControl1.Controls.Add(teName);
            layoutControl1.Dock = DockStyle.Fill;
            layoutControl1.Location = new System.Drawing.Point(0, 0);
            layoutControl1.Name = "layoutControl1";
            layoutControl1.Root = Root;
            layoutControl1.Size = new System.Drawing.Size(767, 503);
            layoutControl1.TabIndex = 0;
            layoutControl1.Text = "layoutControl1";
            // 
            // Root
            // 
            Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
            Root.GroupBordersVisible = false;
            Root.Items.AddRange(new BaseLayoutItem[] { lciName, lciEnabled, lciPermissions });
            Root.Name = "Root";
            Root.Size = new System.Drawing.Size(767, 503);
            Root.TextVisible = false;
            // 
            // teName
            // 
            teName.Location = new System.Drawing.Point(88, 12);
            teName.Name = "teName";
            teName.Size = new System.Drawing.Size(667, 20);
            teName.StyleController = layoutControl1;
            teName.TabIndex = 4;
            teName.Tag = "Name";
            // 
            // lciName
            // 
            lciName.Control = teName;
            lciName.Location = new System.Drawing.Point(0, 0);
            lciName.Name = "lciName";
            lciName.Size = new System.Drawing.Size(747, 24);
            lciName.TextSize = new System.Drawing.Size(64, 13);
            // 
            // tsEnabled
            // 
            tsEnabled.Location = new System.Drawing.Point(88, 36);
            tsEnabled.Name = "tsEnabled";
            tsEnabled.Properties.OffText = "Off";
            tsEnabled.Properties.OnText = "On";
            tsEnabled.Properties.ShowText = false;
            tsEnabled.Size = new System.Drawing.Size(667, 18);
            tsEnabled.StyleController = layoutControl1;
            tsEnabled.TabIndex = 5;
            tsEnabled.Tag = "Enabled";
            // 
            // lciEnabled
            // 
            lciEnabled.Control = tsEnabled;
            lciEnabled.Location = new System.Drawing.Point(0, 24);
            lciEnabled.Name = "lciEnabled";
            lciEnabled.Size = new System.Drawing.Size(747, 22);
            lciEnabled.TextSize = new System.Drawing.Size(64, 13);
            // 
            // cePermissions
            // 
            cePermissions.DataSource = null;
            cePermissions.Location = new System.Drawing.Point(12, 74);
            cePermissions.Mode = CollectionEditMode.Insert;
            cePermissions.Name = "cePermissions";
            cePermissions.ParentItem = null;
            cePermissions.SelectCriteria = null;
            cePermissions.Size = new System.Drawing.Size(743, 417);
            cePermissions.TabIndex = 6;
            cePermissions.Tag = "Permissions";
            // 
            // lciPermissions
            // 
            lciPermissions.Control = cePermissions;
            lciPermissions.Location = new System.Drawing.Point(0, 46);
            lciPermissions.Name = "lciPermissions";
            lciPermissions.Size = new System.Drawing.Size(747, 437);
            lciPermissions.TextLocation = DevExpress.Utils.Locations.Top;
            lciPermissions.TextSize = new System.Drawing.Size(64, 13);
            // 
            // xucUserRole
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(layoutControl1);
            Name = "xucUserRole";
            Size = new System.Drawing.Size(767, 503);
            ((System.ComponentModel.ISupportInitialize)layoutControl1).EndInit();
            layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)Root).EndInit();
            ((System.ComponentModel.ISupportInitialize)teName.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciName).EndInit();
            ((System.ComponentModel.ISupportInitialize)tsEnabled.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciEnabled).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciPermissions).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
