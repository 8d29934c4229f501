/*
 * Adds a DevExpress picture editor that shows an SVG image chosen from a picker dialog and writes
 * the chosen image name back to the bound record. The repository item holds the state: the
 * selected name, the owning editor and a property name. It opens and clears images and raises
 * SelectedImageNameChanged on every name assignment. The handler for that event resolves the first
 * data binding to a record object and sets the named property by reflection. It also loads the
 * matching SVG into the editor. Context buttons and the rebuilt popup menu route to the same open
 * and clear methods.
 */
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Registrator;
using Framework.Functions;
using Framework.Localization;
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

namespace Framework.Win.Controls.Editor {
[UserRepositoryItem("Register")]
public class RepositorySvgImageSelectEdit : DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit {
    /// <summary>
    /// Both this class and SvgImageSelectEdit call Register from their static constructors, so the
    /// editor registration is added as soon as either type is first used.
    /// </summary>
    static RepositorySvgImageSelectEdit() {
        Register();
    }
    internal const string EditorName = "SvgImageSelectEdit";
    /// <summary>
    /// Name of the property on the bound record that receives the selected image name; the event
    /// handler looks it up by reflection.
    /// </summary>
    string _imageNameProperty = "ImageName";
    string _selectedImageName = "";
    private SvgImageSelectEdit _editor;
    /// <summary>
    /// When set, the next OpenSvgImageDialog call only clears this flag and returns without showing
    /// the dialog. The menu's Select item clears it first, so that path always opens the picker.
    /// </summary>
    bool openDialog;

    public event EventHandler SelectedImageNameChanged;

    public RepositorySvgImageSelectEdit() {
        Initialize();
    }
    public RepositorySvgImageSelectEdit(SvgImageSelectEdit editor) : this() {
        this.Editor = editor;
    }
    public override string EditorTypeName {
        get {
            return RepositorySvgImageSelectEdit.EditorName;
        }
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string SelectedImageName {
        get {
            return _selectedImageName;
        }
        // Raises the event on every assignment, even when the value is unchanged. The handler then
        // writes to the data source, so assigning null clears the bound property.
        set {
            _selectedImageName = value;
            if (SelectedImageNameChanged != null)
                SelectedImageNameChanged(this, new EventArgs());
        }
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public virtual SvgImageSelectEdit Editor {
        get {
            // Falls back lazily to the owning control when no editor has been assigned. This
            // covers repository items used without the SvgImageSelectEdit constructor that sets
            // Editor.
            if(_editor == null)
                _editor = OwnerEdit as SvgImageSelectEdit;
            return _editor;
        }
        set { _editor = value; }
    }
    bool InDesignMode {
        get {
            return DesignMode || (Editor != null && Editor.IsDesignMode);
        }
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string ImageNameProperty {
        get { return _imageNameProperty; }
        set { _imageNameProperty = value; }
    }
    void SetupContextButtons() {
        var cbn1 = new DevExpress.Utils.ContextButton();
        var cbn2 = new DevExpress.Utils.ContextButton();
        cbn1.Click += new DevExpress.Utils.ContextItemClickEventHandler(ContextButton1_Click);
        cbn1.Id = Guid.NewGuid();
        cbn1.AlignmentOptions.Panel = DevExpress.Utils.ContextItemPanel.Custom;
        cbn1.AlignmentOptions.Position = DevExpress.Utils.ContextItemPosition.Left;
        cbn1.ImageOptionsCollection.ItemNormal.Image = DevExpress.Images.ImageResourceCache.Default.GetImage("office2013/actions/open_16x16.png");
        cbn1.Name = "cbnOpen";
        cbn2.Click += new DevExpress.Utils.ContextItemClickEventHandler(ContextButton2_Click);
        cbn2.Id = Guid.NewGuid();
        cbn2.AlignmentOptions.Panel = DevExpress.Utils.ContextItemPanel.Custom;
        cbn2.AlignmentOptions.Position = DevExpress.Utils.ContextItemPosition.Left;
        cbn2.ImageOptionsCollection.ItemNormal.Image = DevExpress.Images.ImageResourceCache.Default.GetImage("office2013/actions/cancel_16x16.png");
        cbn2.Name = "cbnClear";
        ContextButtons.Add(cbn1);
        ContextButtons.Add(cbn2);
    }

    void ContextButton2_Click(object sender, DevExpress.Utils.ContextItemClickEventArgs e) {
        ClearSvgImage();
    }
    void ContextButton1_Click(object sender, DevExpress.Utils.ContextItemClickEventArgs e) {
        OpenSvgImageDialog();
    }
    public static void Register() {
        EditorRegistrationInfo.Default.Editors.Add(new DevExpress.XtraEditors.Registrator.EditorClassInfo(
            EditorName,
            typeof(SvgImageSelectEdit),
            typeof(RepositorySvgImageSelectEdit),
            typeof(DevExpress.XtraEditors.ViewInfo.PictureEditViewInfo),
            new DevExpress.XtraEditors.Drawing.PictureEditPainter(),
            true,
            null, typeof(DevExpress.Accessibility.BaseEditAccessible)));
    }
    /// <summary>
    /// Does nothing without an editor. Setting the name to null goes through the setter, so the
    /// bound property is cleared too.
    /// </summary>
    public void ClearSvgImage() {
        if (Editor != null) {
            Editor.SvgImage = null;
            SelectedImageName = null;
        }
    }
    public void OpenSvgImageDialog() {
        if (openDialog) {
            openDialog = false;
            return;
        }
        openDialog = true;
        // The picked file name has every ".svg" removed before it is stored, so "arrow.svg"
        // becomes "arrow". A cancelled dialog or an empty selection leaves the current image and
        // name untouched.
        using (var f = new Forms.frmSvgImagePicker()) {
            if (f.ShowDialog() == DialogResult.OK) {
                if (f.SelectedImage == null)
                    return;
                Editor.SvgImage = f.SelectedImage;
                SelectedImageName = f.SelectedImageName.Replace(".svg", "");
            }
        }
    }


    /// <summary>
    /// Each handler is detached before it is attached, so calling Initialize more than once never
    /// subscribes the same handler twice.
    /// </summary>
    public void Initialize() {
        ShowMenu = true;
        NullText = " ";
        SelectedImageNameChanged -= new EventHandler(RepositorySvgImageSelectEdit_SelectedImageNameChanged); 
        EditValueChanged -= new EventHandler(RepositorySvgImageSelectEdit_EditValueChanged);
        PopupMenuShowing -= new DevExpress.XtraEditors.Events.PopupMenuShowingEventHandler(RepositorySvgImageSelectEdit_PopupMenuShowing);
        SelectedImageNameChanged += new EventHandler(RepositorySvgImageSelectEdit_SelectedImageNameChanged);
        EditValueChanged += new EventHandler(RepositorySvgImageSelectEdit_EditValueChanged);
        PopupMenuShowing += new DevExpress.XtraEditors.Events.PopupMenuShowingEventHandler(RepositorySvgImageSelectEdit_PopupMenuShowing);
    }

    private void RepositorySvgImageSelectEdit_PopupMenuShowing(object sender, DevExpress.XtraEditors.Events.PopupMenuShowingEventArgs e) {
        // Drops the default picture menu entirely and offers only Select and Delete, which map to
        // the same actions as double-click and Delete.
        e.PopupMenu.Items.Clear();
        DXMenuItem item1 = new DXMenuItem(Generic.Select);
        item1.ImageOptions.Image = DevExpress.Images.ImageResourceCache.Default.GetImage("office2013/actions/open_16x16.png");
        item1.Click += RepositorySvgImageSelectEdit_Item4_Click;
        DXMenuItem item2 = new DXMenuItem(Generic.Delete);
        item2.ImageOptions.Image = DevExpress.Images.ImageResourceCache.Default.GetImage("office2013/actions/cancel_16x16.png");
        item2.Click += RepositorySvgImageSelectEdit_Item3_Click;
        e.PopupMenu.Items.Add(item1);
        e.PopupMenu.Items.Add(item2);
    }
    private void RepositorySvgImageSelectEdit_Item4_Click(object sender, EventArgs e) {
        openDialog = false;
        OpenSvgImageDialog();
    }
    private void RepositorySvgImageSelectEdit_Item3_Click(object sender, EventArgs e) {
        ClearSvgImage();
    }
    private void RepositorySvgImageSelectEdit_EditValueChanged(object sender, EventArgs e) {
        // If the sender is not an SvgImageSelectEdit this stores null, and the next Editor read
        // falls back to OwnerEdit.
        Editor = sender as SvgImageSelectEdit;
    }

    private void RepositorySvgImageSelectEdit_SelectedImageNameChanged(object sender, EventArgs e) {
        if (Editor == null || Editor.DataBindings.Count <= 0) return;
        object dataSource = Editor.DataBindings[0].DataSource;
        // Looks for a nested DataSource on the binding source, such as a BindingSource wrapping
        // another source. If there is none, the binding's own source is used.
        object nestedValue = ReflectionFunctions.GetNestedValue(dataSource, "DataSource");
        if (nestedValue == null) nestedValue = dataSource;
        // A binding source over a list writes to its current record.
        if (nestedValue is System.Collections.IList && dataSource is BindingSource) nestedValue = ((BindingSource)dataSource).Current;
        if (nestedValue == null) return;

        // An empty property name turns off both the write-back and the image refresh. If the
        // record lacks the property, a non-null name still loads the image and nothing is written.
        if (!string.IsNullOrEmpty(ImageNameProperty)) {
            PropertyInfo prop = nestedValue.GetType().GetProperty(ImageNameProperty);
            if (SelectedImageName == null) {
                if (prop != null) prop.SetValue(nestedValue, null);
            } else {
                Editor.SvgImage = ImageFunctions.GetDevExpressSVGImageById(SelectedImageName);
                if (prop != null) prop.SetValue(nestedValue, SelectedImageName);
            }
        }
    }
}
}
