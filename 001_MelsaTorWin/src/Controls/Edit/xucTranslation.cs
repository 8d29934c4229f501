/*
 * Edits a translation entry: its resource string ID, a read-only invariant text and a translated
 * value. The value box has one button that fills the value with a machine translation of the
 * invariant text. The constructor builds the layout, runs the base setup, and then gives that
 * button its icon.
 */
using Framework.Entities;
using Framework.Enums;
using Framework.External;
using Framework.Functions;
using Framework.Validation;
using Framework.Win.Controls.Base;
using MelsaTor.Core.Entities.Satellites;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace MelsaTor.Win.Controls.Edit
{
    public class xucTranslation : EditUserControl
    {
        private IContainer components = null;
        private LayoutControlEx layoutControl1;
        private DevExpress.XtraEditors.TextEdit teResourceStringID;
        private DevExpress.XtraLayout.LayoutControlGroup Root;
        private DevExpress.XtraLayout.LayoutControlItem lciResourceStringID;
        private DevExpress.XtraLayout.LayoutControlItem lciValue;
        private DevExpress.XtraEditors.ButtonEdit beValue;
        private DevExpress.XtraEditors.TextEdit teInvariantString;
        private DevExpress.XtraLayout.LayoutControlItem lciInvariantString;

        public xucTranslation(Translation translation) : base(translation)
        {
            InitializeComponent();
            Initialize();
            // The button only exists once InitializeComponent has added it, so Buttons[0] must be
            // reached after that call.
            beValue.Properties.Buttons[0].ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/XAF/Action_Translate.svg");
            beValue.Properties.Buttons[0].ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
        }

        private void beValue_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            var translation = LoadedObject as Translation;
            // Every ampersand is stripped before sending, so "&Save" is sent as "Save". The target
            // language is the process-wide default thread culture, not the current thread's
            // culture.
            var translatedValue = GoogleTranslate.TranslateText(
                translation.InvariantString.Replace("&",""),
                System.Globalization.CultureInfo.DefaultThreadCurrentCulture
            );
            // A null or empty result leaves the existing Value untouched, so a failed lookup never
            // blanks a translation.
            if (!string.IsNullOrEmpty(translatedValue))
            {
                translation.Value = translatedValue;
            }
        }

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
            this.layoutControl1 = new Framework.Win.Controls.Base.LayoutControlEx();
            this.teInvariantString = new DevExpress.XtraEditors.TextEdit();
            this.teResourceStringID = new DevExpress.XtraEditors.TextEdit();
            this.beValue = new DevExpress.XtraEditors.ButtonEdit();
            this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
            this.lciResourceStringID = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciValue = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciInvariantString = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.teInvariantString.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teResourceStringID.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.beValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciResourceStringID)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciInvariantString)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutControl1
            // 
            this.layoutControl1.Controls.Add(this.teInvariantString);
            this.layoutControl1.Controls.Add(this.teResourceStringID);
            this.layoutControl1.Controls.Add(this.beValue);
            this.layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl1.Location = new System.Drawing.Point(0, 0);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.Root = this.Root;
            this.layoutControl1.Size = new System.Drawing.Size(832, 188);
            this.layoutControl1.TabIndex = 0;
            this.layoutControl1.Text = "layoutControl1";
            // 
            // teInvariantString
            // 
            this.teInvariantString.Location = new System.Drawing.Point(16, 88);
            this.teInvariantString.Name = "teInvariantString";
            this.teInvariantString.Properties.ReadOnly = true;
            this.teInvariantString.Size = new System.Drawing.Size(800, 28);
            this.teInvariantString.StyleController = this.layoutControl1;
            this.teInvariantString.TabIndex = 6;
            this.teInvariantString.Tag = "InvariantString";
            // 
            // teResourceStringID
            // 
            this.teResourceStringID.Location = new System.Drawing.Point(16, 35);
            this.teResourceStringID.Name = "teResourceStringID";
            this.teResourceStringID.Size = new System.Drawing.Size(800, 28);
            this.teResourceStringID.StyleController = this.layoutControl1;
            this.teResourceStringID.TabIndex = 4;
            this.teResourceStringID.Tag = "ResourceStringID";
            // 
            // beValue
            // 
            this.beValue.Location = new System.Drawing.Point(16, 141);
            this.beValue.Name = "beValue";
            this.beValue.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.beValue.Size = new System.Drawing.Size(800, 28);
            this.beValue.StyleController = this.layoutControl1;
            this.beValue.TabIndex = 5;
            this.beValue.Tag = "Value";
            this.beValue.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.beValue_ButtonClick);
            // 
            // Root
            // 
            this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciResourceStringID,
            this.lciValue,
            this.lciInvariantString});
            this.Root.Name = "Root";
            this.Root.Size = new System.Drawing.Size(832, 188);
            this.Root.TextVisible = false;
            // 
            // lciResourceStringID
            // 
            this.lciResourceStringID.Control = this.teResourceStringID;
            this.lciResourceStringID.Location = new System.Drawing.Point(0, 0);
            this.lciResourceStringID.Name = "lciResourceStringID";
            this.lciResourceStringID.Size = new System.Drawing.Size(806, 53);
            this.lciResourceStringID.TextLocation = DevExpress.Utils.Locations.Left;
            this.lciResourceStringID.TextSize = new System.Drawing.Size(93, 13);
            // 
            // lciValue
            // 
            this.lciValue.Control = this.beValue;
            this.lciValue.Location = new System.Drawing.Point(0, 106);
            this.lciValue.Name = "lciValue";
            this.lciValue.Size = new System.Drawing.Size(806, 56);
            this.lciValue.TextLocation = DevExpress.Utils.Locations.Left;
            this.lciValue.TextSize = new System.Drawing.Size(93, 13);
            // 
            // lciInvariantString
            // 
            this.lciInvariantString.Control = this.teInvariantString;
            this.lciInvariantString.Location = new System.Drawing.Point(0, 53);
            this.lciInvariantString.Name = "lciInvariantString";
            this.lciInvariantString.Size = new System.Drawing.Size(806, 53);
            this.lciInvariantString.TextLocation = DevExpress.Utils.Locations.Left;
            this.lciInvariantString.TextSize = new System.Drawing.Size(93, 13);
            // 
            // xucTranslation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.layoutControl1);
            this.Name = "xucTranslation";
            this.Size = new System.Drawing.Size(832, 188);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.teInvariantString.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teResourceStringID.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.beValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciResourceStringID)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciInvariantString)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
