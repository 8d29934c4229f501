/*
 * Edits a stored file attachment (a Binary) and shows the file in a WebView2 preview. A new record
 * shows only a file picker: choosing an existing file loads its bytes and bare name into the
 * Binary and previews it from its own path. An existing record hides the picker and writes its
 * stored bytes to the system temp folder so the preview can load them from disk. The button on its
 * file name row saves a copy to a chosen path and opens it. The temp file the constructor wrote is
 * deleted when the control is disposed.
 */
using Framework.Entities.Binaries;
using Framework.Win.Controls.Base;
using Framework.Win.Controls.Editor;
using Framework.XPO;
using DevExpress.Utils.Svg;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using Microsoft.Web.WebView2.WinForms;
using System.Diagnostics;
namespace MelsaTor.Win.Controls.Edit
{
    public class xucBinary : EditUserControl
    {
        public xucBinary(Binary binary) : base(binary)
        {
            // The designer controls must exist before the code below changes lciFilePath,
            // lciFileName or wvPreview.
            InitializeComponent();
            Initialize();

            // Εάν είναι καινούργιο δεν χρειάζεται πολλά πράγματα
            if (LoadedObject.IsNew(null))
            {
                // A new record has no content yet, so only the picker row shows and it has no
                // file-type icon.
                lciFilePath.Visibility = LayoutVisibility.Always;
                lciFileName.Visibility = LayoutVisibility.Never;
                lciFilePath.ImageOptions.SvgImage = null;
            }
            else
            {
                // Αυτό γίνεται για να μπορέσουμε να το δημιουργήσουμε ως προσωρινό αρχείο στα Temp
                lciFilePath.Visibility = LayoutVisibility.Never;
                lciFileName.Visibility = LayoutVisibility.Always;
                // The temp file must be written before the preview Source points at it; if Content
                // is null nothing is written and _createdTempFile stays null.
                SaveTempFile();
                wvPreview.Source = new Uri(_tempFilePath);
                lciFileName.ImageOptions.SvgImageSize = new Size(16, 16);
                lciFileName.ImageOptions.Alignment = System.Drawing.ContentAlignment.MiddleRight;
                // The icon follows the stored file name's type and sits at the right end of the
                // row.
                lciFileName.ImageOptions.SvgImage = Functions.GetFileTypeSvgImage((LoadedObject as Binary)?.Filename);
            }
            // Shows the parent's header, or an empty label when there is no parent item.
            lcParent.Text = (LoadedObject as Binary).ParentItem?.Header ?? "";
            // Deletes only the file this control wrote, and swallows any deletion error so
            // disposal still finishes.
            Disposed += (s, e) =>
            {
                try
                {
                    if (_createdTempFile != null && System.IO.File.Exists(_createdTempFile))
                        System.IO.File.Delete(_createdTempFile);
                }
                catch { /* αγνόησέ το */ }
            };
        }

        #region Private Members

        /// <summary>
        /// Recomputed on every read: the temp folder joined with just the file name part of
        /// Filename, e.g. "docs\report.pdf" becomes "&lt;temp&gt;\report.pdf".
        /// </summary>
        private string _tempFilePath => System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetFileName((LoadedObject as Binary)?.Filename ?? string.Empty));

        /// <summary>
        /// Set only after a successful write, so the Disposed handler has nothing to delete when no
        /// file was created.
        /// </summary>
        private string _createdTempFile;

        /// <summary>
        /// WriteAllBytes replaces any file of the same name already in the temp folder.
        /// </summary>
        private void SaveTempFile()
        {
            var att = LoadedObject as Binary;
            if (att?.Content == null) return;
            System.IO.File.WriteAllBytes(_tempFilePath, att.Content);
            _createdTempFile = _tempFilePath;
        }

        /// <summary>
        /// Empty text or a path that does not exist returns early and leaves the Binary unchanged;
        /// otherwise the whole file is read into it.
        /// </summary>
        private void beFilePath_EditValueChanged(object sender, EventArgs e)
        {
            var path = beFilePath.Text;
            if (string.IsNullOrEmpty(path)) return;
            if (!System.IO.File.Exists(path)) return;

            var filename = System.IO.Path.GetFileName(path);
            (LoadedObject as Binary).SetContent(System.IO.File.ReadAllBytes(path), filename);
            // The preview loads the picked file from its own path, not a temp copy.
            wvPreview.Source = new Uri(path);
            lciFilePath.ImageOptions.SvgImageSize = new Size(16, 16);
            lciFilePath.ImageOptions.Alignment = System.Drawing.ContentAlignment.MiddleRight;
            lciFilePath.ImageOptions.SvgImage = Functions.GetFileTypeSvgImage(filename);
        }

        /// <summary>
        /// The save dialog suggests the stored file name; cancelling returns before anything is
        /// written.
        /// </summary>
        private void beFileName_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            var att = LoadedObject as Binary;
            var dlg = new XtraSaveFileDialog();
            dlg.FileName = att.Filename;
            if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
            // Replaces any file already at the chosen path.
            System.IO.File.WriteAllBytes(dlg.FileName, att.Content);
            try
            {
                // The desktop picks the program; if none is registered this throws and the
                // containing folder opens instead.
                Framework.Functions.GenericFunctions.ShellOpen(dlg.FileName);
            }
            catch (Exception)
            {
                // Αν δεν ανοίγει το αρχείο, άνοιξε τον φάκελο που βρίσκεται το αρχείο
                Process.Start(new ProcessStartInfo
                {
                    FileName = System.IO.Path.GetDirectoryName(dlg.FileName),
                    UseShellExecute = true,
                    Verb = "open"
                });
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is null unless the designer created components for it.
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
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions1 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(xucBinary));
            layoutControl1 = new LayoutControlEx();
            lcParent = new LabelControl();
            beFilePath = new FileButtonEdit();
            beFileName = new ButtonEdit();
            Root = new LayoutControlGroup();
            lciFilePath = new LayoutControlItem();
            lciParent = new LayoutControlItem();
            lciFileName = new LayoutControlItem();
            wvPreview = new WebView2();
            lciPreview = new LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)layoutControl1).BeginInit();
            layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)beFilePath.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)beFileName.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)Root).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciFilePath).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciParent).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciFileName).BeginInit();
            ((System.ComponentModel.ISupportInitialize)wvPreview).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciPreview).BeginInit();
            SuspendLayout();
            // 
            // layoutControl1
            // 
            layoutControl1.Controls.Add(wvPreview);
            layoutControl1.Controls.Add(lcParent);
            layoutControl1.Controls.Add(beFilePath);
            layoutControl1.Controls.Add(beFileName);
            layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            layoutControl1.Location = new System.Drawing.Point(0, 0);
            layoutControl1.Name = "layoutControl1";
            layoutControl1.Root = Root;
            layoutControl1.Size = new System.Drawing.Size(905, 723);
            layoutControl1.TabIndex = 0;
            layoutControl1.Text = "layoutControl1";
            // 
            // lcParent
            // 
            lcParent.Location = new System.Drawing.Point(140, 50);
            lcParent.Name = "lcParent";
            lcParent.Size = new System.Drawing.Size(63, 13);
            lcParent.StyleController = layoutControl1;
            lcParent.TabIndex = 5;
            lcParent.Text = "labelControl1";
            // 
            // beFilePath
            // 
            beFilePath.FilePath = null;
            beFilePath.Location = new System.Drawing.Point(140, 16);
            beFilePath.Name = "beFilePath";
            beFilePath.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
            beFilePath.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            beFilePath.Size = new System.Drawing.Size(749, 28);
            beFilePath.StyleController = layoutControl1;
            beFilePath.TabIndex = 4;
            beFilePath.EditValueChanged += beFilePath_EditValueChanged;
            // 
            // beFileName
            // 
            beFileName.Location = new System.Drawing.Point(140, 69);
            beFileName.Name = "beFileName";
            editorButtonImageOptions1.SvgImage = (SvgImage)resources.GetObject("editorButtonImageOptions1.SvgImage");
            editorButtonImageOptions1.SvgImageSize = new Size(16, 16);
            beFileName.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "", -1, true, true, false, editorButtonImageOptions1, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, serializableAppearanceObject2, serializableAppearanceObject3, serializableAppearanceObject4, "", null, null, DevExpress.Utils.ToolTipAnchor.Default) });
            beFileName.Size = new System.Drawing.Size(749, 28);
            beFileName.StyleController = layoutControl1;
            beFileName.TabIndex = 6;
            beFileName.Tag = "Filename";
            beFileName.ButtonClick += beFileName_ButtonClick;
            // 
            // Root
            // 
            Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            Root.GroupBordersVisible = false;
            Root.Items.AddRange(new BaseLayoutItem[] { lciFilePath, lciParent, lciFileName, lciPreview });
            Root.Name = "Root";
            Root.Size = new System.Drawing.Size(905, 723);
            Root.TextVisible = false;
            // 
            // lciFilePath
            // 
            lciFilePath.Control = beFilePath;
            lciFilePath.Location = new System.Drawing.Point(0, 0);
            lciFilePath.Name = "lciFilePath";
            lciFilePath.Size = new System.Drawing.Size(879, 34);
            lciFilePath.Text = "Αρχείο:";
            lciFilePath.TextSize = new System.Drawing.Size(108, 13);
            lciFilePath.ImageOptions.SvgImageSize = new Size(16, 16);
            // 
            // lciParent
            // 
            lciParent.Control = lcParent;
            lciParent.Location = new System.Drawing.Point(0, 34);
            lciParent.Name = "lciParent";
            lciParent.Size = new System.Drawing.Size(879, 19);
            lciParent.Text = "Ανήκει στην εγγραφή:";
            lciParent.TextSize = new System.Drawing.Size(108, 13);
            // 
            // lciFileName
            // 
            lciFileName.Control = beFileName;
            lciFileName.Location = new System.Drawing.Point(0, 53);
            lciFileName.Name = "lciFileName";
            lciFileName.Size = new System.Drawing.Size(879, 34);
            lciFileName.Text = "Αρχείο:";
            lciFileName.TextSize = new System.Drawing.Size(108, 13);
            lciFileName.ImageOptions.SvgImageSize = new Size(16, 16);
            // 
            // wvPreview
            // 
            wvPreview.AllowExternalDrop = true;
            wvPreview.CreationProperties = null;
            wvPreview.DefaultBackgroundColor = System.Drawing.Color.White;
            wvPreview.Location = new System.Drawing.Point(16, 103);
            wvPreview.Name = "wvPreview";
            wvPreview.Size = new System.Drawing.Size(873, 604);
            wvPreview.TabIndex = 7;
            wvPreview.ZoomFactor = 1D;
            // 
            // lciPreview
            // 
            lciPreview.Control = wvPreview;
            lciPreview.Location = new System.Drawing.Point(0, 87);
            lciPreview.Name = "lciPreview";
            lciPreview.Size = new System.Drawing.Size(879, 610);
            lciPreview.TextVisible = false;
            // 
            // xucBinary
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(layoutControl1);
            Name = "xucBinary";
            Size = new System.Drawing.Size(905, 723);
            ((System.ComponentModel.ISupportInitialize)layoutControl1).EndInit();
            layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)beFilePath.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)beFileName.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)Root).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciFilePath).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciParent).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciFileName).EndInit();
            ((System.ComponentModel.ISupportInitialize)wvPreview).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciPreview).EndInit();
            ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private LayoutControlEx layoutControl1;
        private FileButtonEdit beFilePath;
        private LayoutControlGroup Root;
        private LayoutControlItem lciFilePath;
        private LabelControl lcParent;
        private LayoutControlItem lciParent;
        private LayoutControlItem lciFileName;
        private ButtonEdit beFileName;
        private WebView2 wvPreview;
        private LayoutControlItem lciPreview;

        #endregion
    }
}
