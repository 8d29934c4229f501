/*
 * Shows a modal dialog that runs a caller-supplied download delegate and displays its progress.
 * Run builds the form and blocks in ShowDialog. Once the form is shown, DownloadAsync starts the
 * delegate on the thread pool, passing it ShowProgress and a cancellation token. The outcome
 * becomes the dialog result (OK, Cancel or Abort), which closes the form, and any failure is kept
 * in Error for Run to return.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace MelsaTor.Win.Forms;

/// <summary>
/// Modal DevExpress dialog that runs an asynchronous update download with a progress bar, cancel button and no close button.
/// </summary>
internal sealed class frmAppDownload : XtraForm
{
    /// <summary>
    /// Receives a percent-reporting callback, which may be called from a worker thread, and the
    /// token set by the cancel button.
    /// </summary>
    private readonly Func<Action<int>, CancellationToken, Task> _download;

    /// <summary>
    /// First download error, if any. Check it after <see cref="Form.ShowDialog()"/> returns.
    /// </summary>
    public Exception Error { get; private set; }

    private readonly LabelControl _text = new LabelControl { AutoSizeMode = LabelAutoSizeMode.None };
    private readonly ProgressBarControl _progress = new ProgressBarControl();
    private readonly SimpleButton _cancel = new SimpleButton();
    private readonly CancellationTokenSource _cancellation = new CancellationTokenSource();

    private frmAppDownload(string title, string text, Func<Action<int>, CancellationToken, Task> download)
    {
        _download = download;

        Text = title;
        FormBorderStyle = FormBorderStyle.FixedDialog;
        // With no control box, the dialog closes only when DownloadAsync assigns DialogResult.
        ControlBox = false;
        ShowInTaskbar = true;
        StartPosition = FormStartPosition.CenterScreen;
        TopMost = true;

        string path = Environment.ProcessPath;
        if (path != null)
        {
            System.Drawing.Icon icon = System.Drawing.Icon.ExtractAssociatedIcon(path);
            if (icon != null)
            {
                IconOptions.Icon = icon;
            }
        }

        float scale = Framework.Win.Objects.UserConfiguration.TextScale;
        int padding = (int)(16 * scale);
        int width = (int)(460 * scale);

        _text.Text = text;
        _text.Appearance.TextOptions.WordWrap = WordWrap.Wrap;
        // Measures the wrapped height at the fixed width so the label and everything placed below
        // it fit the text. At scale 1.5, width is 690 and padding is 24.
        int textHeight = TextRenderer.MeasureText(text, _text.Font, new System.Drawing.Size(width, int.MaxValue),
            TextFormatFlags.WordBreak).Height;
        _text.SetBounds(padding, padding, width, textHeight);

        _progress.Properties.ShowTitle = true;
        _progress.Properties.PercentView = true;
        _progress.Properties.Maximum = 100;
        _progress.SetBounds(padding, _text.Bottom + padding, width, (int)(22 * scale));

        _cancel.Text = Localizer.Active.GetLocalizedString(StringId.Cancel);
        System.Drawing.Size buttonSize = new System.Drawing.Size((int)(96 * scale), (int)(28 * scale));
        // Aligns the button's right edge with the progress bar's right edge.
        _cancel.SetBounds(padding + width - buttonSize.Width, _progress.Bottom + padding,
            buttonSize.Width, buttonSize.Height);
        _cancel.Click += (s, e) =>
        {
            // Cancellation is cooperative: the dialog stays open until the delegate sees the token
            // and ends.
            _cancel.Enabled = false;
            _cancellation.Cancel();
        };

        Controls.AddRange(new Control[] { _text, _progress, _cancel });
        ClientSize = new System.Drawing.Size(width + 2 * padding, _cancel.Bottom + padding);

        // Starts only after the form is shown, so the window handle exists for BeginInvoke and
        // setting DialogResult closes the modal loop.
        Shown += async (s, e) => await DownloadAsync();
    }

    /// <summary>
    /// Shows the modal dialog, runs the download, and returns the dialog result. The first error, if any, is returned in <paramref name="error"/>.
    /// </summary>
    public static DialogResult Run(string title, string text,
        Func<Action<int>, CancellationToken, Task> download, out Exception error)
    {
        using frmAppDownload form = new frmAppDownload(title, text, download);

        DialogResult result = form.ShowDialog();
        error = form.Error;
        return result;
    }

    private async Task DownloadAsync()
    {
        try
        {
            // The await resumes on the UI thread, so the DialogResult assignments below run there.
            await Task.Run(() => _download(ShowProgress, _cancellation.Token));
            DialogResult = DialogResult.OK;
        }
        catch (OperationCanceledException) when (_cancellation.IsCancellationRequested)
        {
            // An OperationCanceledException that occurs without a cancel request falls through to
            // the Abort branch.
            DialogResult = DialogResult.Cancel;
        }
        catch (Exception exception)
        {
            Error = exception;
            DialogResult = DialogResult.Abort;
        }
    }

    private void ShowProgress(int percent)
    {
        // BeginInvoke needs a handle, so reports arriving before it exists or after disposal are
        // dropped.
        if (IsDisposed || !IsHandleCreated)
        {
            return;
        }

        BeginInvoke(new Action(() =>
        {
            if (!IsDisposed)
            {
                // Out-of-range reports are clamped, so 120 shows 100 and -5 shows 0.
                _progress.EditValue = Math.Clamp(percent, 0, 100);
            }
        }));
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            _cancellation.Dispose();
        }

        base.Dispose(disposing);
    }
}
