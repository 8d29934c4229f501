/*
 * Provides a DevExpress button editor for picking a file. Typing is disabled, and any button click
 * opens a file dialog. A confirmed choice stores the path in both FilePath and Text and raises
 * FileSelected, and a cancelled dialog restores the previous FilePath and leaves Text unchanged.
 * Filter is passed to the dialog when it is set. The repository item registers the editor under
 * the name FileButtonEdit and gives it an empty NullText.
 */
namespace Framework.Win.Controls.Editor;

using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using System;
using System.ComponentModel;

public class FileButtonEdit : ButtonEdit
{
    /// <summary>
    /// Raised only after a file is confirmed, by which time FilePath and Text hold the chosen path.
    /// </summary>
    public event System.EventHandler? FileSelected;

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string? FilePath { get; set; }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string? Filter { get; set; }

    static FileButtonEdit()
    {
        RepositoryItemFileButtonEdit.RegisterFileButtonEdit();
    }

    public FileButtonEdit()
    {
        // With typing disabled, the dialog is the only way for the user to change the text.
        Properties.TextEditStyle = TextEditStyles.DisableTextEditor;

        ButtonClick += (s, e) =>
        {
            // FilePath is cleared before the dialog opens and restored if the dialog is cancelled,
            // so it stays in step with Text.
            string? previousPath = FilePath;
            FilePath = string.Empty;

            XtraOpenFileDialog dialog = new XtraOpenFileDialog();
            if (!string.IsNullOrEmpty(Filter))
            {
                dialog.Filter = Filter;
            }

            // Any result other than OK, such as Cancel or closing the dialog, counts as no
            // selection.
            if (dialog.ShowDialog(this.FindForm()) != DialogResult.OK)
            {
                FilePath = previousPath;
                return;
            }

            FilePath = dialog.FileName;
            Text = dialog.FileName;
            FileSelected?.Invoke(this, System.EventArgs.Empty);
        };
    }

    public override string EditorTypeName
    {
        get { return RepositoryItemFileButtonEdit.CustomEditName; }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public new RepositoryItemFileButtonEdit? Properties
    {
        get { return base.Properties as RepositoryItemFileButtonEdit; }
    }
}

[UserRepositoryItem("RegisterCustomEdit")]
public class RepositoryItemFileButtonEdit : RepositoryItemButtonEdit
{
    public const string CustomEditName = "FileButtonEdit";

    static RepositoryItemFileButtonEdit()
    {
        RegisterFileButtonEdit();
    }

    public static void RegisterFileButtonEdit()
    {
        System.Drawing.Image? img = null;

        try
        {
            // If the embedded bitmap is missing or unreadable, the error is swallowed and the
            // editor is registered without a toolbox image.
            img = (System.Drawing.Bitmap?)System.Drawing.Image.FromStream(System.Reflection.Assembly.GetExecutingAssembly()
                .GetManifestResourceStream("DevExpress.CustomEditors.CustomEdit.bmp")!);
        }
        catch
        {
            // ignored
        }

        EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(CustomEditName,
            typeof(FileButtonEdit), typeof(RepositoryItemFileButtonEdit),
            typeof(ButtonEditViewInfo), new DevExpress.XtraEditors.Drawing.ButtonEditPainter(), true, img));
    }

    public new FileButtonEdit? OwnerEdit
    {
        get
        {
            return base.OwnerEdit as FileButtonEdit;
        }
    }

    public RepositoryItemFileButtonEdit()
    {
        NullText = "";
    }

    [DefaultValue(true)]
    public override string EditorTypeName
    {
        get { return CustomEditName; }
    }

    public override void Assign(RepositoryItem item)
    {
        // Batches the copied properties into a single update, and the finally block ends the
        // update even if Assign throws.
        BeginUpdate();
        try
        {
            base.Assign(item);
        }
        finally
        {
            EndUpdate();
        }
    }
}
