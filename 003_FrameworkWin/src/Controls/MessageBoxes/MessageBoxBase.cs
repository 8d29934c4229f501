/*
 * Builds a fixed-size dialog in code: a padded fill panel for content over a bottom strip with OK
 * and Cancel. Both buttons carry a DialogResult, so clicking either one closes the modal form with
 * that result.
 */
using DevExpress.XtraEditors;

namespace Framework.Win.Controls.MessageBoxes
{
    /// <summary>
    /// Our own modal message box: a caption, the content the derived box puts in ContentPanel, and
    /// OK and Cancel buttons.
    /// </summary>
    public class MessageBoxBase : XtraForm
    {
        /// <summary>
        /// Protected so derived boxes can add their controls. ContentArea exposes the same panel to
        /// other callers as a plain Control.
        /// </summary>
        protected readonly PanelControl ContentPanel = new() { Dock = DockStyle.Fill, Padding = new Padding(10) };

        public Control ContentArea => ContentPanel;

        public MessageBoxBase(string caption)
        {
            Text = caption;
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;

            // Both buttons dock right. Docking runs in reverse of the add order, so Cancel takes
            // the far right and OK sits to its left.
            SimpleButton ok = new() { Text = Framework.Localization.Generic.Ok, Width = 100, Dock = DockStyle.Right, DialogResult = DialogResult.OK };
            SimpleButton cancel = new() { Text = Framework.Localization.Generic.Cancel, Width = 100, Dock = DockStyle.Right, DialogResult = DialogResult.Cancel };
            PanelControl buttons = new() { Dock = DockStyle.Bottom, Height = 36, Padding = new Padding(6) };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            // These make Enter act as OK and Esc act as Cancel.
            AcceptButton = ok;
            CancelButton = cancel;

            // The fill panel goes in first so the bottom strip is docked before it. The panel then
            // fills only the space left above the strip.
            Controls.Add(ContentPanel);
            Controls.Add(buttons);
        }
    }
}
