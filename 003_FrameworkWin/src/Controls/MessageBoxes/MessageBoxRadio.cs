using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace Framework.Win.Controls.MessageBoxes
{
    /// <summary>
    /// Asks for one of the given enum values, each shown with its caption, as radio buttons.
    /// </summary>
    public class MessageBoxRadio : MessageBoxBase
    {
        readonly RadioGroup _radioGroup = new() { Dock = DockStyle.Fill };

        public object SelectedValue => _radioGroup.EditValue;

        public MessageBoxRadio(string caption, List<Enum> options, Enum selected) : base(caption)
        {
            foreach (Enum option in options)
            {
                _radioGroup.Properties.Items.Add(new RadioGroupItem(option, option.GetEnumItemCaption()));
            }

            _radioGroup.EditValue = selected;
            ClientSize = new Size(360, options.Count * 28 + 60);
            ContentPanel.Controls.Add(_radioGroup);
        }
    }
}
