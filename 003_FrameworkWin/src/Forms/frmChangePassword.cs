/*
 * Takes the current password and a new one entered twice, checks them locally, then sends the
 * change to the service on a worker thread and closes with OK only when that call succeeds. Show
 * builds the dialog modally and reports whether the change went through, while ChangeAsync runs
 * from the OK button. After a successful change, a saved configuration whose user name matches the
 * email takes the new password and is saved encrypted. A 401 from the service is shown as a wrong
 * current password, and failures that ServiceErrors.IsServiceFailure accepts are shown through
 * PasswordDialogs.Describe, both in the message label with the dialog left open.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using Framework.Attributes;
using Framework.External;
using Framework.Win.Objects;
using Framework.WebApi.Client;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;

namespace Framework.Win.Forms
{
    // Changes the password of the single account that every club of the user shares, through the service.
    [HelpPage("login", "change-password")]
    public sealed class frmChangePassword : XtraForm
    {
        private readonly Uri _service;
        private readonly string _email;
        private readonly TextEdit _current = new(), _password = new(), _confirm = new();
        private readonly LabelControl _message = new();
        private readonly SimpleButton _ok = new() { Text = "Αλλαγή κωδικού" };

        private frmChangePassword(Uri service, string email)
        {
            _service = service;
            _email = email;

            Text = "Αλλαγή κωδικού πρόσβασης";
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;
            Size = new Size(500, 280);

            var said = new LabelControl
            {
                Text = $"Ο νέος κωδικός ισχύει για το {email} σε όλους τους συλλόγους σας.",
                AutoSizeMode = LabelAutoSizeMode.Vertical,
            };
            foreach (var box in new[] { _current, _password, _confirm })
                box.Properties.UseSystemPasswordChar = true;
            _message.AutoSizeMode = LabelAutoSizeMode.Vertical;
            // OK has no DialogResult of its own, so pressing it or Enter runs ChangeAsync without
            // closing the form; only a successful change sets the result that closes it.
            _ok.Click += async (_, _) => await ChangeAsync();
            var cancel = new SimpleButton { Text = "Άκυρο", DialogResult = DialogResult.Cancel };
            AcceptButton = _ok;
            CancelButton = cancel;

            var layout = new LayoutControl { Dock = DockStyle.Fill };
            layout.Root.GroupBordersVisible = false;
            layout.Root.AddItem(string.Empty, said).TextVisible = false;
            layout.Root.AddItem("Τρέχων κωδικός:", _current);
            layout.Root.AddItem("Νέος κωδικός:", _password);
            layout.Root.AddItem("Επιβεβαίωση:", _confirm);
            layout.Root.AddItem(string.Empty, _message).TextVisible = false;
            layout.Root.AddItem(new EmptySpaceItem());
            PasswordDialogs.AddButtons(layout, _ok, cancel);
            Controls.Add(layout);

            Shown += (_, _) => _current.Focus();
        }

        public static bool Show(IWin32Window owner, Uri service, string email)
        {
            using var dialog = new frmChangePassword(service, email);
            return dialog.ShowDialog(owner) == DialogResult.OK;
        }

        private async Task ChangeAsync()
        {
            // An empty current password is reported first; otherwise PasswordDialogs.Check judges
            // the new password against its confirmation, and any non-null text stops the change
            // before the service is called.
            var problem = _current.Text.Length == 0 ? "Γράψτε τον τρέχοντα κωδικό σας." : PasswordDialogs.Check(_password.Text, _confirm.Text);
            if (problem != null)
            {
                PasswordDialogs.Say(_message, problem, alert: true);
                return;
            }

            // Disabling OK keeps a second click or Enter from starting another change while one is
            // pending; the finally block restores it whether the call succeeds or throws.
            _ok.Enabled = false;
            UseWaitCursor = true;
            try
            {
                // The texts are read here on the UI thread, because the lambda below runs on a
                // worker thread and must not touch the editors.
                var (current, fresh) = (_current.Text, _password.Text);
                await Task.Run(() => WebApiClient.ChangeUserPassword(_service, _email, current, fresh));

                // Saved the way the user keeps one (from the settings window), it must follow the new
                // password, or the next open would be sent a password the service no longer knows.
                var configuration = GlobalVariablesWin.UserConfiguration;
                // The saved name is trimmed and compared without case, so " User@Site " matches
                // "user@site"; a null saved name never matches, and that configuration is left
                // unchanged.
                if (string.Equals(configuration.UserName?.Trim(), _email, StringComparison.OrdinalIgnoreCase))
                {
                    configuration.Password = fresh;
                    configuration.SaveEncrypted();
                }

                XtraMessageBox.Show(this, "Ο κωδικός σας άλλαξε. Ισχύει σε όλους τους συλλόγους σας.",
                    Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                // Setting DialogResult closes the modal dialog, and Show then returns true.
                DialogResult = DialogResult.OK;
            }
            catch (WebApiException ex) when (ex.StatusCode == 401)
            {
                PasswordDialogs.Say(_message, "Ο τρέχων κωδικός δεν είναι σωστός.", alert: true);
            }
            catch (Exception ex) when (ServiceErrors.IsServiceFailure(ex))
            {
                PasswordDialogs.Say(_message, PasswordDialogs.Describe(ex), alert: true);
            }
            finally
            {
                UseWaitCursor = false;
                _ok.Enabled = true;
            }
        }
    }
}
