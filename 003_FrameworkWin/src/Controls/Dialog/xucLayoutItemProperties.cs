using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using Framework.Win.Controls.Base;

namespace Framework.Win.Controls.Dialog;

/// <summary>
/// The properties of a layout item added at run time: its caption and the member of the edited object
/// that its editor shows (kept in the editor's Tag, which LayoutControlHelper binds).
/// </summary>
public class xucLayoutItemProperties : DialogUserControl
{
    readonly LayoutControlItem _item;
    readonly TextEdit _caption = new();
    readonly ComboBoxEdit _member = new();

    public xucLayoutItemProperties(Type objectType, LayoutControlItem item)
    {
        _item = item;
        Size = new Size(420, 90);
        _caption.EditValue = item.Text;
        _member.Properties.Items.AddRange(objectType?.GetProperties().Select(p => p.Name).OrderBy(n => n).ToArray() ?? []);
        _member.EditValue = item.Control?.Tag?.ToString();

        LayoutControl layout = new() { Dock = DockStyle.Fill };
        layout.Root.AddItem(Framework.Localization.Generic.Name, _caption);
        layout.Root.AddItem("Πεδίο", _member);
        Controls.Add(layout);
    }

    public override void DialogClose()
    {
        _item.Text = _caption.Text;
        if (_item.Control != null) _item.Control.Tag = _member.EditValue?.ToString();
        base.DialogClose();
    }
}
