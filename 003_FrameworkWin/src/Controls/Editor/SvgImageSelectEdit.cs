/*
 * Adds the toolbox control for the SVG image picker editor. It is a PictureEdit whose settings
 * object is the custom repository item. Typed access to that item is exposed, and
 * SelectedImageName is forwarded to it. Double-click and F4 open the picker and Delete clears the
 * image.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Framework.Win.Controls.Editor {
[ToolboxItem(true)]
public class SvgImageSelectEdit : DevExpress.XtraEditors.PictureEdit {
    static SvgImageSelectEdit() {
        RepositorySvgImageSelectEdit.Register();
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public new RepositorySvgImageSelectEdit Properties {
        get {
            // When the base settings are not the custom type, a new repository item is built for
            // this control. It is not stored in the base, so each such access creates another one.
            // Editor is reassigned to this control on every read.
            RepositorySvgImageSelectEdit ret = base.Properties as RepositorySvgImageSelectEdit;
            if (ret == null) ret = new RepositorySvgImageSelectEdit(this);
            ret.Editor = this;
            return ret;
        }
    }
    public override string EditorTypeName {
        get { return RepositorySvgImageSelectEdit.EditorName; }
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string SelectedImageName {
        get {
            RepositorySvgImageSelectEdit prop = base.Properties as RepositorySvgImageSelectEdit;
            // Returns an empty string instead of null when the settings object is not the custom
            // type; the setter ignores the value in that case.
            if (prop == null) return string.Empty;
            return prop.SelectedImageName;
        }
        set {
            RepositorySvgImageSelectEdit prop = base.Properties as RepositorySvgImageSelectEdit;
            if (prop == null) return;
            prop.SelectedImageName = value;
        }
    }
    public SvgImageSelectEdit() {
        // Each gesture goes through Properties, so the dialog and clear actions always target an
        // item whose Editor is this control.
        DoubleClick += (sender, e) => { Properties.OpenSvgImageDialog(); };
        KeyDown += (sender, e) => {
            if (e.KeyCode == Keys.Delete) Properties.ClearSvgImage();
            else if (e.KeyCode == Keys.F4) Properties.OpenSvgImageDialog();
        };
    }
}
}
