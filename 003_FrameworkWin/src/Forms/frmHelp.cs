using System.Diagnostics;
using DevExpress.XtraEditors;
using Framework.Win.Localization;

namespace Framework.Win.Forms
{
    /// <summary>
    /// The in-app user guide: one window, reused, showing the page asked for, with back, home and
    /// open-in-browser buttons.
    /// </summary>
    public class frmHelp : XtraForm
    {
        static frmHelp _open;
        readonly WebBrowser _browser = new() { Dock = DockStyle.Fill, ScriptErrorsSuppressed = true };
        readonly string _home;

        public static void Open(string url, string home, Form owner)
        {
            if (_open is null || _open.IsDisposed)
            {
                _open = new frmHelp(home);
                _open.Show(owner);
            }

            _open.Navigate(url);
            _open.Activate();
        }

        frmHelp(string home)
        {
            _home = home;
            Text = Generic.UserGuide;
            StartPosition = FormStartPosition.CenterScreen;
            Size = new Size(1000, 750);

            SimpleButton back = new() { Text = Generic.Back, Dock = DockStyle.Left, Width = 120 };
            SimpleButton homeButton = new() { Text = Generic.UserGuide, Dock = DockStyle.Left, Width = 160 };
            SimpleButton browser = new() { Text = Generic.OpenInBrowser, Dock = DockStyle.Right, Width = 180 };
            back.Click += (s, e) => _browser.GoBack();
            homeButton.Click += (s, e) => Navigate(_home);
            browser.Click += (s, e) => Process.Start(new ProcessStartInfo { FileName = _browser.Url?.ToString() ?? _home, UseShellExecute = true });

            PanelControl buttons = new() { Dock = DockStyle.Top, Height = 34, Padding = new Padding(4) };
            buttons.Controls.Add(browser);
            buttons.Controls.Add(homeButton);
            buttons.Controls.Add(back);
            Controls.Add(_browser);
            Controls.Add(buttons);
        }

        void Navigate(string url) => _browser.Navigate(url);
    }
}
