using DevExpress.XtraEditors;
using Framework.Win.Controls.Base;

namespace Framework.Win.Forms
{
    /// <summary>
    /// A dialog hosting a DialogUserControl above an OK and a Cancel button. OK hands over to the
    /// control's DialogClose, which closes the dialog when the control is done; Cancel closes it, modal or not.
    /// </summary>
    public class frmDialog : XtraForm
    {
        public DialogUserControl Control { get; }

        public frmDialog(DialogUserControl xuc, string caption = null)
        {
            Control = xuc;
            Text = caption ?? xuc.GetType().GetCaption();
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;

            SimpleButton ok = new() { Text = Framework.Localization.Generic.Ok, Width = 100, Dock = DockStyle.Right };
            SimpleButton cancel = new() { Text = Framework.Localization.Generic.Cancel, Width = 100, Dock = DockStyle.Right, DialogResult = DialogResult.Cancel };
            ok.Click += (s, e) => Control.DialogClose();
            cancel.Click += (s, e) => Close();
            PanelControl buttons = new() { Dock = DockStyle.Bottom, Height = 36, Padding = new Padding(6) };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            CancelButton = cancel;

            ClientSize = new Size(Math.Max(xuc.Width, 300), xuc.Height + buttons.Height);
            xuc.Dock = DockStyle.Fill;
            Controls.Add(xuc);
            Controls.Add(buttons);
        }
    }
}
