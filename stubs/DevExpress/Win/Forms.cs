// Stand-in for DevExpress XtraEditors forms and dialogs: XtraForm, XtraUserControl, message/input boxes, file dialogs, settings, splash screens.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Svg;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// Imitates DevExpress forms, dialogs and helpers with plain WinForms parts. The forms are
    /// ordinary windows, and message boxes and file dialogs are the standard WinForms ones. The
    /// input box and the button dialog are built from basic controls. File and folder dialogs go
    /// through XtraCommonDialog, which builds the WinForms dialog and copies its values back only
    /// when the user confirms. SplashScreenManager keeps at most one wait form open through a
    /// static current instance. Most appearance and skin options are only stored.
    /// </summary>
    public class FormIconOptions
    {
        readonly Form form;
        public FormIconOptions(Form form) { this.form = form; }
        Image image; SvgImage svgImage;
        public Icon Icon { get => form?.Icon; set { if (form != null && value != null) form.Icon = value; } }
        public Image Image { get => image ?? svgImage?.Render(new Size(16, 16)) ?? form?.Icon?.ToBitmap(); set { image = value; } }
        public SvgImage SvgImage { get => svgImage; set => svgImage = value; }
        public Size SvgImageSize { get; set; }
        public bool ShowIcon { get => form?.ShowIcon ?? true; set { if (form != null) form.ShowIcon = value; } }
        public Color BackColor { get; set; }
    }

    public class XtraForm : Form
    {
        public XtraForm() { IconOptions = new FormIconOptions(this); }
        public FormIconOptions IconOptions { get; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        /// <summary>
        /// Always returns the shared default object, so a setting made through one form reaches
        /// every form; in DevExpress each form has its own look-and-feel object.
        /// </summary>
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel => DevExpress.LookAndFeel.UserLookAndFeel.Default;
        public DefaultBoolean AllowFormSkin { get; set; }
        public bool AllowMdiBar { get; set; }
        public bool ShowMdiChildCaptionInParentTitle { get; set; }
        public DefaultBoolean FormBorderEffect { get; set; }
        public Color ActiveGlowColor { get; set; }
        public Color InactiveGlowColor { get; set; }
        /// <summary>
        /// Only sets the plain caption, so any formatting tags show as literal text; DevExpress
        /// renders its HTML-like tags in the caption.
        /// </summary>
        public string HtmlText { get => Text; set => Text = value; }
        // Mono centres a CenterParent form on its owner without keeping it on the screen, as Windows does.
        protected override void OnShown(System.EventArgs e)
        {
            var area = Screen.FromControl(this).WorkingArea;
            if (StartPosition == FormStartPosition.CenterParent) Location = new Point(System.Math.Max(area.X, System.Math.Min(Left, area.Right - Width)), System.Math.Max(area.Y, System.Math.Min(Top, area.Bottom - Height)));
            base.OnShown(e);
        }
        // WinForms's Application.Exit asks every open form (FormClosing) before it closes any; Mono's asks, closes and
        // disposes them one by one, so the windows opened after the main form were asked once it was gone (their data
        // disposed, and the quit it posted ended their message box at once). The first form asks the others, once.
        bool askedOnExit;
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (askedOnExit && e.CloseReason == CloseReason.ApplicationExitCall) return;
            base.OnFormClosing(e);
            if (e.Cancel || e.CloseReason != CloseReason.ApplicationExitCall || Application.OpenForms.Cast<Form>().FirstOrDefault() != this) return;
            var others = Application.OpenForms.OfType<XtraForm>().Where(f => f != this).ToList();
            foreach (var f in others) { f.OnFormClosing(e); if (e.Cancel) return; }
            others.ForEach(f => f.askedOnExit = true);
        }
    }

    public class XtraUserControl : UserControl
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel => DevExpress.LookAndFeel.UserLookAndFeel.Default;
        public IStyleController StyleController { get; set; }
    }

    public class XtraScrollableControl : ScrollableControl
    {
        public XtraScrollableControl() { AutoScroll = true; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    public class XtraMessageBoxArgs
    {
        public XtraMessageBoxArgs() { }
        public XtraMessageBoxArgs(IWin32Window owner, string text, string caption, DialogResult[] buttons) { Owner = owner; Text = text; Caption = caption; Buttons = buttons; }
        public IWin32Window Owner { get; set; }
        public string Text { get; set; }
        public string Caption { get; set; }
        public DialogResult[] Buttons { get; set; }
        public int DefaultButtonIndex { get; set; }
        public DefaultBoolean AllowHtmlText { get; set; }
        public XtraMessageBoxImageOptions ImageOptions { get; } = new XtraMessageBoxImageOptions();
        public Icon Icon { get; set; }
        public int AutoCloseTimeout { get; set; }
        public bool DoNotShowAgainCheckBoxVisible { get; set; }
        public event HyperlinkClickEventHandler HyperlinkClick;
        internal void RaiseHyperlinkClick(string link) => HyperlinkClick?.Invoke(this, new HyperlinkClickEventArgs { Link = link, Text = link });
    }
    public class XtraMessageBoxImageOptions : ImageOptions
    {
        public MessageBoxIcon MessageBoxIcon { get; set; }
    }

    // Message boxes are plain WinForms message boxes; the answer is their DialogResult.
    public static class XtraMessageBox
    {
        public static bool SmartTextWrap { get; set; }
        public static DefaultBoolean AllowHtmlText { get; set; }
        public static DialogResult Show(string text) => Show(null, text, "", MessageBoxButtons.OK, MessageBoxIcon.None);
        public static DialogResult Show(string text, string caption) => Show(null, text, caption, MessageBoxButtons.OK, MessageBoxIcon.None);
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons) => Show(null, text, caption, buttons, MessageBoxIcon.None);
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) => Show(null, text, caption, buttons, icon);
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton) => Show(null, text, caption, buttons, icon, defaultButton);
        public static DialogResult Show(IWin32Window owner, string text) => Show(owner, text, "", MessageBoxButtons.OK, MessageBoxIcon.None);
        public static DialogResult Show(IWin32Window owner, string text, string caption) => Show(owner, text, caption, MessageBoxButtons.OK, MessageBoxIcon.None);
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons) => Show(owner, text, caption, buttons, MessageBoxIcon.None);
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) => Show(owner, text, caption, buttons, icon, MessageBoxDefaultButton.Button1);
        /// <summary>
        /// Every overload ends here and shows System.Windows.Forms.MessageBox, whereas DevExpress
        /// shows its own skinned XtraMessageBoxForm.
        /// </summary>
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            if (owner is Control c && (c.IsDisposed || !c.IsHandleCreated)) owner = null;
            return owner == null ? MessageBox.Show(text ?? "", caption ?? "", buttons, icon, defaultButton) : MessageBox.Show(owner, text ?? "", caption ?? "", buttons, icon, defaultButton);
        }
        /// <summary>
        /// Only Owner, Text, Caption, the icon and a standard button set are used.
        /// DefaultButtonIndex, AutoCloseTimeout, AllowHtmlText and the do-not-show-again check box
        /// are ignored here, though DevExpress honours them. The listed buttons map to the nearest
        /// WinForms set: Yes, No and Cancel give YesNoCancel, and Abort alone gives
        /// AbortRetryIgnore, adding Retry and Ignore. DevExpress shows exactly the listed buttons.
        /// </summary>
        public static DialogResult Show(XtraMessageBoxArgs args)
        {
            var b = args.Buttons ?? new[] { DialogResult.OK };
            var buttons = ButtonsFor(b);
            var result = Show(args.Owner, args.Text, args.Caption, buttons, args.ImageOptions.MessageBoxIcon);
            return result;
        }
        // The plain button set that holds the asked answers.
        static MessageBoxButtons ButtonsFor(DialogResult[] b)
        {
            bool Has(DialogResult r) => b.Contains(r);
            if (Has(DialogResult.Abort) || Has(DialogResult.Ignore)) return MessageBoxButtons.AbortRetryIgnore;
            if (Has(DialogResult.Yes) && Has(DialogResult.No)) return Has(DialogResult.Cancel) ? MessageBoxButtons.YesNoCancel : MessageBoxButtons.YesNo;
            if (Has(DialogResult.Retry)) return MessageBoxButtons.RetryCancel;
            if (Has(DialogResult.Cancel)) return MessageBoxButtons.OKCancel;
            return MessageBoxButtons.OK;
        }
    }

    public class XtraInputBoxArgs
    {
        public IWin32Window Owner { get; set; }
        public string Caption { get; set; }
        public string Prompt { get; set; }
        public object DefaultResponse { get; set; }
        public BaseEdit Editor { get; set; }
        public DialogResult[] DefaultButtonIndex2 { get; set; }
        public int DefaultButtonIndex { get; set; }
    }

    // An input box: a small form with the prompt, an editor and OK/Cancel; Cancel gives null.
    public static class XtraInputBox
    {
        public static string Show(string prompt, string title, string defaultResponse) => Show(null, prompt, title, defaultResponse);
        public static string Show(IWin32Window owner, string prompt, string title, string defaultResponse)
            => Show(new XtraInputBoxArgs { Owner = owner, Prompt = prompt, Caption = title, DefaultResponse = defaultResponse }) as string;
        public static object Show(XtraInputBoxArgs args)
        {
            var editor = args.Editor ?? new TextEdit();
            editor.EditValue = args.DefaultResponse;
            using var form = new XtraInputBoxForm { Text = args.Caption ?? "", FormBorderStyle = FormBorderStyle.FixedDialog, MinimizeBox = false, MaximizeBox = false, ShowInTaskbar = false, StartPosition = FormStartPosition.CenterParent, ClientSize = new Size(380, 130), Padding = new Padding(10) };
            var prompt = new Label { Text = args.Prompt ?? "", Dock = DockStyle.Top, AutoSize = false, Height = 40 };
            // A longer prompt wraps onto more lines: the prompt and the form grow to hold it.
            prompt.Height = Math.Max(40, TextRenderer.MeasureText(prompt.Text, form.Font, new Size(356, int.MaxValue), TextFormatFlags.WordBreak).Height + 6);
            form.ClientSize = new Size(380, 90 + prompt.Height);
            editor.Dock = DockStyle.Top;
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Width = 80 };
            var cancel = new Button { Text = DevExpress.XtraEditors.Controls.Localizer.Active.GetLocalizedString(DevExpress.XtraEditors.Controls.StringId.Cancel), DialogResult = DialogResult.Cancel, Width = 80 };
            var bar = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            bar.Controls.Add(cancel); bar.Controls.Add(ok);
            form.Controls.Add(editor); form.Controls.Add(prompt); form.Controls.Add(bar);
            form.AcceptButton = ok; form.CancelButton = cancel;
            form.Shown += (s, e) => editor.Focus();
            var result = args.Owner == null ? form.ShowDialog() : form.ShowDialog(args.Owner);
            form.Controls.Remove(editor);
            if (result != DialogResult.OK) return null;
            return args.Editor == null ? editor.Text : editor.EditValue;
        }
    }

    // A dialog that hosts a control with the asked buttons.
    public class XtraDialog : XtraForm
    {
        public static DialogResult Show(IWin32Window owner, Control content, string caption, MessageBoxButtons buttons)
        {
            using var form = new XtraDialogForm { Text = caption ?? "", FormBorderStyle = FormBorderStyle.FixedDialog, MinimizeBox = false, MaximizeBox = false, ShowInTaskbar = false, StartPosition = FormStartPosition.CenterParent };
            var bar = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            void Add(string text, DialogResult r) { var b = new Button { Text = text, DialogResult = r, Width = 80 }; bar.Controls.Add(b); if (r == DialogResult.OK || r == DialogResult.Yes) form.AcceptButton = b; if (r == DialogResult.Cancel || r == DialogResult.No) form.CancelButton = b; }
            var L = DevExpress.XtraEditors.Controls.Localizer.Active;
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel: Add(L.GetLocalizedString(DevExpress.XtraEditors.Controls.StringId.Cancel), DialogResult.Cancel); Add("OK", DialogResult.OK); break;
                case MessageBoxButtons.YesNo: Add(L.GetLocalizedString(DevExpress.XtraEditors.Controls.StringId.No), DialogResult.No); Add(L.GetLocalizedString(DevExpress.XtraEditors.Controls.StringId.Yes), DialogResult.Yes); break;
                case MessageBoxButtons.YesNoCancel: Add(L.GetLocalizedString(DevExpress.XtraEditors.Controls.StringId.Cancel), DialogResult.Cancel); Add(L.GetLocalizedString(DevExpress.XtraEditors.Controls.StringId.No), DialogResult.No); Add(L.GetLocalizedString(DevExpress.XtraEditors.Controls.StringId.Yes), DialogResult.Yes); break;
                case MessageBoxButtons.RetryCancel: Add(L.GetLocalizedString(DevExpress.XtraEditors.Controls.StringId.Cancel), DialogResult.Cancel); Add(L.GetLocalizedString(DevExpress.XtraEditors.Controls.StringId.Retry), DialogResult.Retry); break;
                default: Add("OK", DialogResult.OK); break;
            }
            var size = content.Size;
            content.Dock = DockStyle.Fill;
            form.ClientSize = new Size(Math.Max(size.Width + 20, 260), size.Height + 56);
            form.Padding = new Padding(10);
            form.Controls.Add(content);
            form.Controls.Add(bar);
            var result = owner == null ? form.ShowDialog() : form.ShowDialog(owner);
            form.Controls.Remove(content);
            return result;
        }
    }

    // The windows of the message box, the input box and the dialog (a message box shows as a plain WinForms one).
    public class XtraMessageBoxForm : XtraForm { }
    public class XtraInputBoxForm : XtraForm { }
    public class XtraDialogForm : XtraForm { }

    public class XtraOpenFileDialog : DevExpress.XtraEditors.Base.XtraCommonDialog
    {
        protected override CommonDialog CreateDialog() => new OpenFileDialog { Filter = Filter, InitialDirectory = InitialDirectory, Title = Title, FileName = FileName, Multiselect = Multiselect, DefaultExt = DefaultExt, CheckFileExists = CheckFileExists, RestoreDirectory = RestoreDirectory };
        protected override void ReadResult(CommonDialog dialog) { var d = (OpenFileDialog)dialog; FileName = d.FileName; FileNames = d.FileNames; }
        public bool Multiselect { get; set; }
        public bool CheckFileExists { get; set; } = true;
        public string[] FileNames { get; private set; } = Array.Empty<string>();
        public Stream OpenFile() => File.OpenRead(FileName);
    }

    public class XtraSaveFileDialog : DevExpress.XtraEditors.Base.XtraCommonDialog
    {
        protected override CommonDialog CreateDialog() => new SaveFileDialog { Filter = Filter, InitialDirectory = InitialDirectory, Title = Title, FileName = FileName, DefaultExt = DefaultExt, OverwritePrompt = OverwritePrompt, RestoreDirectory = RestoreDirectory, AddExtension = AddExtension };
        protected override void ReadResult(CommonDialog dialog) => FileName = ((SaveFileDialog)dialog).FileName;
        public bool OverwritePrompt { get; set; } = true;
        public bool AddExtension { get; set; } = true;
    }

    public class XtraFolderBrowserDialog : DevExpress.XtraEditors.Base.XtraCommonDialog
    {
        protected override CommonDialog CreateDialog() => new FolderBrowserDialog { SelectedPath = SelectedPath ?? "", Description = Description ?? Title ?? "", ShowNewFolderButton = ShowNewFolderButton };
        protected override void ReadResult(CommonDialog dialog) => SelectedPath = ((FolderBrowserDialog)dialog).SelectedPath;
        public string SelectedPath { get; set; }
        public string Description { get; set; }
        public bool ShowNewFolderButton { get; set; } = true;
    }

    public static class WindowsFormsSettings
    {
        static Font defaultFont = Control.DefaultFont;
        public static Font DefaultFont { get => defaultFont; set { defaultFont = value ?? Control.DefaultFont; AppearanceObject.DefaultFont = defaultFont; } }
        public static Font DefaultMenuFont { get; set; } = SystemFonts.MenuFont ?? Control.DefaultFont;
        public static Font DefaultPrintFont { get; set; } = Control.DefaultFont;
        public static DefaultBoolean AllowRoundedWindowCorners { get; set; }
        public static DefaultBoolean AllowDpiScale { get; set; }
        public static DefaultBoolean AllowHoverAnimation { get; set; }
        public static DefaultBoolean SmartMouseWheelProcessing { get; set; }
        public static DevExpress.Utils.Svg.SvgImageRenderingMode SvgImageRenderingMode { get; set; }
        public static DefaultBoolean ForceDirectXPaint { get; set; }
        public static DefaultBoolean RightToLeft { get; set; }
        public static bool AllowAutoFilterConditionChange { get; set; }
        /// <summary>
        /// These four do nothing here. In DevExpress, LoadApplicationSettings reads settings from
        /// the application configuration file, SetDPIAware and SetPerMonitorDpiAware make the
        /// process DPI-aware, and ForceDirectXPaintMode switches controls to DirectX rendering.
        /// </summary>
        public static void LoadApplicationSettings() { }
        public static void EnableMdiFormSkins() { }
        public static void EnableFormSkins() => DevExpress.Skins.SkinManager.EnableFormSkins();
        public static void SetDPIAware() { }
        public static void SetPerMonitorDpiAware() { }
        public static void ForceDirectXPaintMode() { }
        public static System.Windows.Forms.RightToLeft GetRightToLeft(Control control) => RightToLeft == DefaultBoolean.True || control?.RightToLeft == System.Windows.Forms.RightToLeft.Yes ? System.Windows.Forms.RightToLeft.Yes : System.Windows.Forms.RightToLeft.No;
    }
}

namespace DevExpress.XtraEditors.Base
{
    // A file or folder dialog: shows the plain WinForms dialog and copies its result.
    public abstract class XtraCommonDialog : Component
    {
        public string Filter { get; set; } = "";
        public string InitialDirectory { get; set; } = "";
        public string Title { get; set; } = "";
        public string FileName { get; set; } = "";
        public string DefaultExt { get; set; } = "";
        public int FilterIndex { get; set; } = 1;
        public bool RestoreDirectory { get; set; }
        protected abstract CommonDialog CreateDialog();
        protected abstract void ReadResult(CommonDialog dialog);
        public DialogResult ShowDialog() => ShowDialog(null);
        /// <summary>
        /// DevExpress shows its own skinned file and folder dialogs; here the WinForms one is shown
        /// instead. FileName, FileNames or SelectedPath change only when it returns OK, so a
        /// cancelled dialog keeps the earlier values.
        /// </summary>
        public DialogResult ShowDialog(IWin32Window owner)
        {
            using var d = CreateDialog();
            if (d is FileDialog fd) fd.FilterIndex = FilterIndex;
            var r = owner == null ? d.ShowDialog() : d.ShowDialog(owner);
            if (r == DialogResult.OK) ReadResult(d);
            return r;
        }
    }
}

namespace DevExpress.XtraWaitForm
{
    // A small window with a caption, a description and a moving bar.
    public class WaitForm : DevExpress.XtraEditors.XtraForm
    {
        protected readonly Label captionLabel = new Label { Dock = DockStyle.Top, Height = 24, Font = new Font(Control.DefaultFont, FontStyle.Bold), TextAlign = ContentAlignment.MiddleLeft };
        protected readonly Label descriptionLabel = new Label { Dock = DockStyle.Top, Height = 22, TextAlign = ContentAlignment.MiddleLeft };
        public WaitForm()
        {
            FormBorderStyle = FormBorderStyle.FixedSingle; ControlBox = false; ShowInTaskbar = false; StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(260, 76); Padding = new Padding(10, 6, 10, 6);
            var bar = new ProgressBar { Dock = DockStyle.Top, Style = ProgressBarStyle.Marquee, Height = 12 };
            Controls.Add(bar); Controls.Add(descriptionLabel); Controls.Add(captionLabel);
            captionLabel.Text = "Παρακαλώ περιμένετε"; descriptionLabel.Text = "Φόρτωση...";
        }
        public virtual void SetCaption(string caption) => captionLabel.Text = caption;
        public virtual void SetDescription(string description) => descriptionLabel.Text = description;
        public virtual void ProcessCommand(Enum cmd, object arg) { }
        public bool ShowOnTopMode { get; set; }
    }
    public class ProgressPanel : Control
    {
        public string Caption { get; set; }
        public string Description { get; set; }
    }
}

namespace DevExpress.XtraSplashScreen
{
    public enum SplashFormStartPosition { Default, Manual, CenterScreen }
    public enum ParentFormState { Unlocked, Locked }

    // Shows one wait form at a time, on the UI thread, and closes it.
    public class SplashScreenManager : System.ComponentModel.Component
    {
        static SplashScreenManager current;
        Form form;
        public static SplashScreenManager Default => current;
        public bool IsSplashFormVisible => form != null && form.Visible;
        public static void ShowForm(Type type) => ShowForm(null, type, true, true, false);
        public static void ShowForm(Form parentForm, Type type, bool useFadeIn, bool useFadeOut, bool throwExceptionIfAlreadyOpened)
            => ShowForm(parentForm, type, useFadeIn, useFadeOut, throwExceptionIfAlreadyOpened, 0);
        /// <summary>
        /// The form is created and shown on the calling thread, and useFadeIn, useFadeOut and
        /// pendingTime are ignored. DevExpress runs the splash form on a thread of its own, fades
        /// it, and can delay showing it by pendingTime.
        /// </summary>
        public static void ShowForm(Form parentForm, Type type, bool useFadeIn, bool useFadeOut, bool throwExceptionIfAlreadyOpened, int pendingTime)
        {
            if (current?.form != null && !current.form.IsDisposed)
            {
                if (throwExceptionIfAlreadyOpened) throw new InvalidOperationException("Splash Form has already been opened");
                return;
            }
            var f = (Form)Activator.CreateInstance(type);
            f.ShowInTaskbar = false;
            f.TopMost = parentForm == null;
            if (parentForm != null && parentForm.IsHandleCreated && !parentForm.IsDisposed)
            {
                f.StartPosition = FormStartPosition.Manual;
                f.Location = new Point(parentForm.Left + (parentForm.Width - f.Width) / 2, parentForm.Top + (parentForm.Height - f.Height) / 2);
                f.Show(parentForm);
            }
            else { f.StartPosition = FormStartPosition.CenterScreen; f.Show(); }
            f.Refresh();
            current = new SplashScreenManager { form = f };
        }
        public static void CloseForm() => CloseForm(false);
        public static void CloseForm(bool throwExceptionIfAlreadyClosed)
        {
            var f = current?.form;
            current = null;
            if (f == null || f.IsDisposed) { if (throwExceptionIfAlreadyClosed) throw new InvalidOperationException("Splash Form is not opened"); return; }
            // The wait form took the focus when shown; as Windows activates the owner again, its focused control takes the keys back (Mono, with no window manager, leaves them with no window).
            var owner = f.Owner;
            if (f.InvokeRequired) f.BeginInvoke(new Action(() => { f.Close(); f.Dispose(); owner?.ActiveControl?.Focus(); }));
            else { f.Close(); f.Dispose(); owner?.ActiveControl?.Focus(); }
        }
        void OnForm(Action<DevExpress.XtraWaitForm.WaitForm> action)
        {
            if (form is not DevExpress.XtraWaitForm.WaitForm w || w.IsDisposed) return;
            if (w.InvokeRequired) w.BeginInvoke(action, w); else { action(w); w.Refresh(); }
        }
        public void SetWaitFormCaption(string caption) => OnForm(w => w.SetCaption(caption));
        public void SetWaitFormDescription(string description) => OnForm(w => w.SetDescription(description));
        public void SendCommand(Enum cmd, object arg) => OnForm(w => w.ProcessCommand(cmd, arg));
    }
}

namespace DevExpress.XtraDialogs { internal static class Placeholder { } }

namespace DevExpress.Mvvm
{
    public class DelegateCommand : System.Windows.Input.ICommand
    {
        readonly Action execute; readonly Func<bool> canExecute;
        public DelegateCommand(Action execute) : this(execute, null) { }
        public DelegateCommand(Action execute, Func<bool> canExecute) { this.execute = execute; this.canExecute = canExecute; }
        public bool CanExecute() => canExecute?.Invoke() ?? true;
        public void Execute() { if (CanExecute()) execute?.Invoke(); }
        bool System.Windows.Input.ICommand.CanExecute(object parameter) => CanExecute();
        public void Execute(object parameter) => Execute();
        public event EventHandler CanExecuteChanged;
        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }
    public class DelegateCommand<T> : System.Windows.Input.ICommand
    {
        readonly Action<T> execute; readonly Func<T, bool> canExecute;
        public DelegateCommand(Action<T> execute) : this(execute, null) { }
        public DelegateCommand(Action<T> execute, Func<T, bool> canExecute) { this.execute = execute; this.canExecute = canExecute; }
        public bool CanExecute(T parameter) => canExecute?.Invoke(parameter) ?? true;
        public void Execute(T parameter) { if (CanExecute(parameter)) execute?.Invoke(parameter); }
        bool System.Windows.Input.ICommand.CanExecute(object parameter) => CanExecute(parameter is T t ? t : default);
        void System.Windows.Input.ICommand.Execute(object parameter) => Execute(parameter is T t ? t : default);
        public event EventHandler CanExecuteChanged;
        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }
}
namespace DevExpress.Mvvm.Native { internal static class Placeholder { } }
namespace DevExpress.Mvvm
{
    public static class BarItemCommandExtensions
    {
        // The item runs the command when clicked and is enabled while the command can run.
        public static void BindCommand(this DevExpress.XtraBars.BarItem item, System.Windows.Input.ICommand command)
        {
            if (item == null || command == null) return;
            item.ItemClick += (s, e) => { if (command.CanExecute(null)) command.Execute(null); };
            item.Enabled = command.CanExecute(null);
            command.CanExecuteChanged += (s, e) => item.Enabled = command.CanExecute(null);
        }
    }
}
