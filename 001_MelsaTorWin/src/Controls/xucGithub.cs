using Framework.Win.Controls.Base;
using Framework.Win.Forms;
using MelsaTor.Win.Helpers;

namespace MelsaTor.Win.Controls
{
    /// <summary>
    /// "What's new": the release notes page of the release feed, shown as a document of the main form.
    /// </summary>
    public class xucGithub : BaseUserControl
    {
        // Under Mono, where WebBrowser has no engine, the page is shown as text the way the help window shows it.
        readonly WebBrowser _browser = frmHelp.Plain ? null : new() { Dock = DockStyle.Fill, ScriptErrorsSuppressed = true };
        readonly RichTextBox _text = new() { Dock = DockStyle.Fill, ReadOnly = true, BackColor = SystemColors.Window, Font = new Font(FontFamily.GenericSansSerif, 11f) };

        public xucGithub()
        {
            Name = nameof(xucGithub);
            if (frmHelp.Plain)
            {
                Controls.Add(_text);
                ShowText();
                return;
            }

            Controls.Add(_browser);
            _browser.Navigate(AppInstallation.ReleasesAddress);
        }

        async void ShowText() => _text.Text = await frmHelp.PageText(AppInstallation.ReleasesAddress);
    }
}
