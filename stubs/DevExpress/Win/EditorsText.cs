// Stand-in for DevExpress XtraEditors: text, button, popup, memo, spin, date, time, calc, hyperlink, color and popup-container editors over plain WinForms controls.
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    // The text box inside a text editor.
    public class TextBoxMaskBox : TextBox { }
    // A find box: a text editor whose text is the search text.
    public class SearchControl : TextEdit { }
    public class DisplayTextHighlightRange : DevExpress.Utils.Text.DisplayTextHighlightRange { public DisplayTextHighlightRange(int start, int length) : base(start, length) { } }

    // An editor button: draws its glyph itself, since a short plain button (under Mono) leaves its text out.
    sealed class GlyphButton : Button
    {
        public string Glyph { get; set; }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!string.IsNullOrEmpty(Glyph)) TextRenderer.DrawText(e.Graphics, Glyph, Font, ClientRectangle, Enabled ? ForeColor : SystemColors.GrayText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
        }
    }

    public class TextEdit : BaseEdit
    {
        protected readonly TextBox textBox;
        bool typing, showing;
        public TextEdit()
        {
            textBox = new TextBoxMaskBox { Dock = DockStyle.Fill, BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle };
            Controls.Add(textBox);
            HookInner(textBox);
            textBox.TextChanged += (s, e) => { if (!showing) OnInnerTextChanged(); };
            textBox.Leave += (s, e) => { CommitText(); UpdateDisplay(); };
            textBox.Enter += (s, e) => ShowText(GetEditText());
            textBox.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter && !textBox.Multiline) CommitText(); };
            // Validated (as when its form closes) it takes the text typed; unfocused the box shows the display text, which is not parsed back.
            textBox.Validating += (s, e) => { if (textBox.Focused) CommitText(); };
            Properties.PropertiesChanged += (s, e) => ApplyProperties();
            ApplyProperties();
        }
        public override string EditorTypeName => "TextEdit";
        public new RepositoryItemTextEdit Properties => (RepositoryItemTextEdit)base.Properties;
        public TextBoxMaskBox MaskBox => (TextBoxMaskBox)textBox;
        protected internal TextBox InnerTextBox => textBox;
        protected virtual bool CommitWhileTyping => true;
        protected virtual bool TextEditable => true;
        // TextChanged follows the new value, so a binding on Text reads the text just typed.
        void OnInnerTextChanged()
        {
            if (CommitWhileTyping)
            {
                typing = true;
                try { SetEditValueCore(ParseEditText(textBox.Text), true); } finally { typing = false; }
            }
            base.OnTextChanged(EventArgs.Empty);
        }
        void CommitText()
        {
            if (CommitWhileTyping || !TextEditable || Properties.ReadOnly) return;
            if (textBox.Text == GetEditText()) return;
            typing = true;
            try { SetEditValueCore(ParseEditText(textBox.Text), true); } finally { typing = false; }
        }
        // Turns the typed text into a value (a typed editor parses it; a text editor keeps the text).
        protected virtual object ParseEditText(string text)
        {
            var v = Properties.ParseValue(text);
            if (v is string s && s.Length == 0 && EditValue == null) return null;
            return RaiseParseEditValue(v);
        }
        // The text shown while editing.
        protected virtual string GetEditText()
        {
            var v = EditValue;
            if (v == null || v is DBNull) return "";
            return string.IsNullOrEmpty(Properties.EditFormat.FormatString) ? (v is string s ? s : GetDisplayText(v)) : Properties.EditFormat.GetDisplayText(v);
        }
        protected void ShowText(string text)
        {
            if (textBox.Text == text) return;
            showing = true;
            try { textBox.Text = text; } finally { showing = false; }
        }
        protected override void UpdateDisplay()
        {
            if (typing || textBox == null) return;
            ShowText(textBox.Focused && TextEditable ? GetEditText() : (EditValue == null || EditValue is DBNull) && TextEditable ? "" : DisplayText);
        }
        protected virtual void ApplyProperties()
        {
            textBox.ReadOnly = Properties.ReadOnly || !TextEditable;
            // A MaxLength of 0 caps the box at 32767 characters in this stub. In DevExpress's text
            // editor, 0 means no limit.
            textBox.MaxLength = Properties.MaxLength > 0 ? Properties.MaxLength : 32767;
            textBox.UseSystemPasswordChar = Properties.UseSystemPasswordChar;
            if (Properties.PasswordChar != '\0') textBox.PasswordChar = Properties.PasswordChar;
            textBox.CharacterCasing = Properties.CharacterCasing;
            Padding = Properties.Padding;
            Properties.Appearance.ApplyTo(textBox);
            textBox.TextAlign = Properties.Appearance.TextOptions.HAlignment switch { HorzAlignment.Center => HorizontalAlignment.Center, HorzAlignment.Far => HorizontalAlignment.Right, _ => HorizontalAlignment.Left };
            UpdateDisplay();
        }
        public override void SelectAll() => textBox.SelectAll();
        public override void DeselectAll() => textBox.SelectionLength = 0;
        public int SelectionStart { get => textBox.SelectionStart; set => textBox.SelectionStart = value; }
        public int SelectionLength { get => textBox.SelectionLength; set => textBox.SelectionLength = value; }
        public string SelectedText { get => textBox.SelectedText; set => textBox.SelectedText = value; }
        public void Select(int start, int length) => textBox.Select(start, length);
        public void Copy() => textBox.Copy();
        public void Paste() => textBox.Paste();
        public void Cut() => textBox.Cut();
        public void Undo() => textBox.Undo();
        public void ScrollToCaret() => textBox.ScrollToCaret();
        public bool CanUndo => textBox.CanUndo;
        public string[] Lines { get => textBox.Lines; set => textBox.Lines = value; }
        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); if (textBox.Visible) textBox.Focus(); }
        public new event EventHandler TextChanged { add => base.TextChanged += value; remove => base.TextChanged -= value; }
        /// <summary>
        /// Spin is declared here but never raised, and it takes a KeyPressEventHandler.
        /// DevExpress's TextEdit raises its Spin event, with SpinEventArgs, when the user spins the
        /// value.
        /// </summary>
        public event KeyPressEventHandler Spin;
    }

    public class ButtonEdit : TextEdit
    {
        readonly FlowLayoutPanel right = new FlowLayoutPanel { Dock = DockStyle.Right, AutoSize = true, WrapContents = false, Margin = Padding.Empty, Padding = Padding.Empty };
        readonly FlowLayoutPanel left = new FlowLayoutPanel { Dock = DockStyle.Left, AutoSize = true, WrapContents = false, Margin = Padding.Empty, Padding = Padding.Empty };
        public ButtonEdit()
        {
            Controls.Add(right);
            Controls.Add(left);
            textBox.BringToFront();
            Properties.Buttons.CollectionChanged += (s, e) => BuildButtons();
            textBox.Click += (s, e) => { if (!TextEditable) OnTextAreaClick(); };
            BuildButtons();
        }
        public override string EditorTypeName => "ButtonEdit";
        public new RepositoryItemButtonEdit Properties => (RepositoryItemButtonEdit)base.Properties;
        protected override bool TextEditable => Properties.TextEditStyle == TextEditStyles.Standard;
        protected virtual void OnTextAreaClick() { }
        protected override void ApplyProperties()
        {
            textBox.Visible = Properties.TextEditStyle != TextEditStyles.HideTextEditor;
            base.ApplyProperties();
            if (right != null) BuildButtons();
        }
        // One small plain button per visible editor button.
        void BuildButtons()
        {
            if (right == null) return;
            right.Controls.Clear(); left.Controls.Clear();
            foreach (var b in Properties.Buttons)
            {
                if (!b.Visible || b.Kind == ButtonPredefines.Separator) continue;
                var eb = b;
                foreach (var (text, click) in ButtonParts(b))
                {
                    var btn = new GlyphButton { Glyph = text, Enabled = b.Enabled && Enabled, Margin = Padding.Empty, Height = Math.Max(18, Height - 2), Tag = b, TabStop = false };
                    btn.Width = b.Width > 0 ? b.Width : Math.Max(22, TextRenderer.MeasureText(text, btn.Font).Width + 10);
                    var img = b.ImageOptions.GetImage();
                    if (img != null && string.IsNullOrEmpty(text)) btn.Image = img;
                    if (!string.IsNullOrEmpty(b.ToolTip)) new ToolTip().SetToolTip(btn, b.ToolTip);
                    btn.MouseDown += (s, e) => { if (e.Button == MouseButtons.Left) RaiseButtonPressed(eb); };
                    btn.Click += (s, e) => click();
                    (b.IsLeft ? left : right).Controls.Add(btn);
                }
            }
        }
        // The plain buttons that stand for one editor button: their glyphs and what a click on each does.
        protected virtual IEnumerable<(string Glyph, Action Click)> ButtonParts(EditorButton b) => new[] { (b.GetText(), (Action)(() => PerformClick(b))) };
        protected override void OnEnabledChanged(EventArgs e) { base.OnEnabledChanged(e); BuildButtons(); }
        // With the text box hidden the editor draws its text itself beside its buttons (the record info's copy fields), asking for it only when it paints.
        protected override void UpdateDisplay() { if (Properties.TextEditStyle == TextEditStyles.HideTextEditor) Invalidate(); else base.UpdateDisplay(); }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (textBox.Visible) return;
            var r = new Rectangle(left.Right + 2, 0, Math.Max(0, right.Left - left.Right - 4), Height);
            TextRenderer.DrawText(e.Graphics, DisplayText, Font, r, Enabled ? ForeColor : SystemColors.GrayText, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
        }
        protected override void OnResize(EventArgs e) { base.OnResize(e); foreach (Control c in right.Controls) c.Height = Math.Max(18, Height - 2); foreach (Control c in left.Controls) c.Height = Math.Max(18, Height - 2); }
        public void PerformClick(EditorButton button)
        {
            if (button == null) return;
            button.RaiseClick();
            var e = new ButtonPressedEventArgs(button);
            OnClickButton(e);
        }
        protected virtual void OnClickButton(ButtonPressedEventArgs e)
        {
            ButtonClick?.Invoke(this, e);
            Properties.RaiseButtonClick(this, e);
        }
        void RaiseButtonPressed(EditorButton button)
        {
            var e = new ButtonPressedEventArgs(button);
            ButtonPressed?.Invoke(this, e);
            Properties.RaiseButtonPressed(this, e);
        }
        public event ButtonPressedEventHandler ButtonClick;
        public event ButtonPressedEventHandler ButtonPressed;
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled) return;
            var b = Properties.Buttons.FirstOrDefault(x => x.Shortcut != null && x.Shortcut.IsExist && x.Shortcut.Key == e.KeyData);
            if (b != null) { PerformClick(b); e.Handled = true; }
        }
    }

    public enum PopupCloseMode { Normal, Cancel, Immediate, ButtonClick, CloseUpKey }

    // A button editor with a drop-down: the combo button (or a click on a non-editable text) shows the popup.
    public class PopupBaseEdit : ButtonEdit
    {
        PopupBaseForm popupForm;
        // Alt+Down reaches the editor (which opens its drop-down), rather than its container, which under Mono moves the focus on for an arrow key with Alt too.
        public PopupBaseEdit() { textBox.PreviewKeyDown += (s, e) => { if (e.KeyData == (Keys.Alt | Keys.Down)) e.IsInputKey = true; }; }
        public override string EditorTypeName => "PopupBaseEdit";
        public new RepositoryItemPopupBase Properties => (RepositoryItemPopupBase)base.Properties;
        public bool IsPopupOpen => popupForm != null && popupForm.Visible;
        public PopupBaseForm PopupForm => popupForm;
        protected override void OnClickButton(ButtonPressedEventArgs e)
        {
            base.OnClickButton(e);
            var k = e.Button.Kind;
            if ((k == ButtonPredefines.Combo || k == ButtonPredefines.DropDown || k == ButtonPredefines.Down) && !Properties.ReadOnly)
            { if (IsPopupOpen) ClosePopup(); else ShowPopup(); }
        }
        protected override void OnTextAreaClick() { if (!Properties.ReadOnly && Properties.ShowDropDown != ShowDropDown.Never) ShowPopup(); }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (!e.Handled && (e.KeyData == (Keys.Alt | Keys.Down) || e.KeyCode == Keys.F4) && !Properties.ReadOnly) { ShowPopup(); e.Handled = true; }
        }
        protected virtual PopupBaseForm CreatePopupForm() => new PopupBaseForm(this);
        // The control the popup shows; null shows no popup.
        protected virtual Control CreatePopupControl() => null;
        // The value the popup gives when it closes with acceptance.
        protected virtual object GetPopupResult(Control popupControl) => EditValue;
        public virtual void ShowPopup()
        {
            if (IsPopupOpen) return;
            var q = new CancelEventArgs();
            QueryPopUp?.Invoke(this, q);
            Properties.RaiseQueryPopUp(this, q);
            if (q.Cancel) return;
            BeforePopup?.Invoke(this, EventArgs.Empty);
            Properties.RaiseBeforePopup(this);
            var content = CreatePopupControl();
            if (content == null) return;
            popupForm = CreatePopupForm();
            popupForm.Content = content;
            popupForm.SuspendLayout();
            content.Dock = DockStyle.Fill;
            popupForm.Controls.Add(content);
            content.BringToFront();
            var size = content.Size;
            var min = Properties.PopupFormMinSize;
            popupForm.ClientSize = new Size(Math.Max(Math.Max(Width, size.Width), min.Width), Math.Max(Math.Max(60, size.Height), min.Height) + popupForm.Controls.OfType<Popup.SearchEditLookUpPopup>().Sum(p => p.Height));
            if (!Properties.PopupFormSize.IsEmpty) popupForm.ClientSize = Properties.PopupFormSize;
            popupForm.ResumeLayout();
            popupForm.Location = PointToScreen(new Point(0, Height));
            popupForm.Show(FindForm());
            popupForm.Activate();
            // The keys go to the content's search box where it has one, else to its first control that takes them (a list), not to a panel.
            var search = content.Controls.OfType<TextBox>().FirstOrDefault();
            if (search != null) search.Focus(); else if (!content.SelectNextControl(null, true, true, true, false)) content.Focus();
            Popup?.Invoke(this, EventArgs.Empty);
            Properties.RaisePopup(this);
        }
        public void ClosePopup() => ClosePopup(PopupCloseMode.Normal);
        public void CancelPopup() => ClosePopup(PopupCloseMode.Cancel);
        public void ClosePopup(PopupCloseMode mode)
        {
            var f = popupForm;
            if (f == null) return;
            popupForm = null;
            var accept = mode != PopupCloseMode.Cancel;
            object value = EditValue;
            if (accept)
            {
                value = GetPopupResult(f.Content);
                if (QueryResultValue != null) { var q = new QueryResultValueEventArgs { Value = value }; QueryResultValue(this, q); value = q.Value; }
            }
            var cu = new CloseUpEventArgs(value, accept);
            CloseUp?.Invoke(this, cu);
            Properties.RaiseCloseUp(this, cu);
            f.Controls.Clear();
            f.Hide(); f.Dispose();
            if (cu.AcceptValue && !Properties.ReadOnly) SetEditValueCore(cu.Value, true);
            OnPopupClosed(mode);
            Closed?.Invoke(this, new ClosedEventArgs(mode));
            if (!IsDisposed && mode != PopupCloseMode.Immediate) Focus();
        }
        protected virtual void OnPopupClosed(PopupCloseMode closeMode) { }
        protected internal void ClosePopupOnDeactivate() { if (popupForm != null) ClosePopup(PopupCloseMode.Immediate); }
        public event CancelEventHandler QueryPopUp;
        public event EventHandler BeforePopup;
        public event EventHandler Popup;
        public event CloseUpEventHandler CloseUp;
        public event ClosedEventHandler Closed;
        public event QueryResultValueEventHandler QueryResultValue;
        /// <summary>
        /// QueryCloseUp is never raised in this stub, so no handler can keep the popup open.
        /// DevExpress raises it before the popup closes and keeps the popup open when a handler
        /// sets Cancel.
        /// </summary>
        public event CancelEventHandler QueryCloseUp;
        protected override void Dispose(bool disposing) { if (disposing && popupForm != null) { popupForm.Dispose(); popupForm = null; } base.Dispose(disposing); }
    }

    public class ClosedEventArgs : EventArgs
    {
        public ClosedEventArgs(PopupCloseMode closeMode) { CloseMode = closeMode; }
        public PopupCloseMode CloseMode { get; }
    }
    public delegate void ClosedEventHandler(object sender, ClosedEventArgs e);

    public class PopupBaseAutoSearchEdit : PopupBaseEdit
    {
        public override string EditorTypeName => "PopupBaseAutoSearchEdit";
    }

    public class MemoEdit : TextEdit
    {
        public MemoEdit()
        {
            textBox.AutoSize = false; textBox.Multiline = true; textBox.AcceptsReturn = true; textBox.WordWrap = true; textBox.ScrollBars = ScrollBars.Vertical;
            Size = new Size(100, 96);
        }
        public override string EditorTypeName => "MemoEdit";
        public new RepositoryItemMemoEdit Properties => (RepositoryItemMemoEdit)base.Properties;
        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            textBox.ScrollBars = Properties.ScrollBars;
            textBox.WordWrap = Properties.WordWrap;
            textBox.AcceptsTab = Properties.AcceptsTab;
        }
    }

    public class BaseSpinEdit : ButtonEdit
    {
        public override string EditorTypeName => "BaseSpinEdit";
        protected override bool CommitWhileTyping => false;
        protected override void OnClickButton(ButtonPressedEventArgs e)
        {
            base.OnClickButton(e);
            if (e.Button.Kind == ButtonPredefines.SpinUp || e.Button.Kind == ButtonPredefines.Up) DoSpin(true);
            else if (e.Button.Kind == ButtonPredefines.SpinDown || e.Button.Kind == ButtonPredefines.Down) DoSpin(false);
        }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled || Properties.ReadOnly) return;
            if (e.KeyCode == Keys.Up) { DoSpin(true); e.Handled = true; }
            else if (e.KeyCode == Keys.Down) { DoSpin(false); e.Handled = true; }
        }
        protected virtual void DoSpin(bool up) { }
        // Its own button (Combo, as DevExpress gives a spin box and its designers write it) shows as an up and a down arrow, each stepping its way.
        protected override IEnumerable<(string Glyph, Action Click)> ButtonParts(EditorButton b) => b.Kind != ButtonPredefines.Combo ? base.ButtonParts(b)
            : new (string, Action)[] { ("▴", () => { if (!Properties.ReadOnly) DoSpin(true); }), ("▾", () => { if (!Properties.ReadOnly) DoSpin(false); }) };
    }

    public class SpinEdit : BaseSpinEdit
    {
        public SpinEdit() { EditValueInit(); }
        void EditValueInit() { fEditValue = 0m; UpdateDisplay(); }
        protected override void InitializeDefaultProperties() => Properties.Buttons.Add(new EditorButton(ButtonPredefines.Combo));
        public override string EditorTypeName => "SpinEdit";
        // Each keystroke gives the number typed so far, as DevExpress's spin box does: a toolbar's Save takes no focus.
        protected override bool CommitWhileTyping => true;
        public new RepositoryItemSpinEdit Properties => (RepositoryItemSpinEdit)base.Properties;
        public decimal Value
        {
            get { try { return EditValue == null || EditValue is DBNull ? 0m : Convert.ToDecimal(EditValue); } catch { return 0m; } }
            set => EditValue = value;
        }
        public override object EditValue { get => base.EditValue; set => base.EditValue = Normalize(value); }
        object Normalize(object value)
        {
            if (value == null || value is DBNull) return Properties.AllowNullInput == DefaultBoolean.True ? value : 0m;
            try { return Properties.CheckRange(Convert.ToDecimal(value, CultureInfo.CurrentCulture)); } catch { return value; }
        }
        protected override object ParseEditText(string text)
        {
            text = text?.Trim() ?? "";
            if (text.Length == 0) return Properties.AllowNullInput == DefaultBoolean.True ? null : (object)0m;
            var clean = new string(text.Where(c => char.IsDigit(c) || c == '-' || c.ToString() == CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator).ToArray());
            return decimal.TryParse(clean, NumberStyles.Number, CultureInfo.CurrentCulture, out var d) ? Properties.CheckRange(d) : EditValue;
        }
        protected internal override bool SetEditValueCore(object value, bool byUser) => base.SetEditValueCore(byUser ? value : Normalize(value), byUser);
        protected override void DoSpin(bool up) => SetEditValueCore(Properties.CheckRange(Value + (up ? Properties.Increment : -Properties.Increment)), true);
    }

    public class DateEdit : PopupBaseEdit
    {
        public DateEdit() { }
        protected override void InitializeDefaultProperties() => Properties.Buttons.Add(new EditorButton(ButtonPredefines.Combo));
        public override string EditorTypeName => "DateEdit";
        public new RepositoryItemDateEdit Properties => (RepositoryItemDateEdit)base.Properties;
        protected override bool CommitWhileTyping => false;
        protected override string GetEditText() => EditValue is DateTime d && d == Properties.NullDate ? "" : base.GetEditText();
        public DateTime DateTime
        {
            get => EditValue is DateTime d ? d : DateTime.MinValue;
            set => EditValue = value;
        }
        public DateTime? DateTimeOffsetValue => EditValue as DateTime?;
        protected override object ParseEditText(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) return null;
            var fmt = Properties.EditFormat.FormatString;
            if (!string.IsNullOrEmpty(fmt) && DateTime.TryParseExact(text, fmt, CultureInfo.CurrentCulture, DateTimeStyles.None, out var x)) return x;
            return DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out var d) ? d : EditValue;
        }
        /// <summary>
        /// The drop-down here is a plain MonthCalendar with no Clear button, and it ignores
        /// ShowClear, ShowWeekNumbers, FirstDayOfWeek and the calendar options. DevExpress's
        /// DateEdit draws its own calendar, which honours those settings.
        /// </summary>
        protected override Control CreatePopupControl()
        {
            // Mono sizes a day's cell by Font.Height and draws no day whose text line is taller than it, as with the 8.25pt default; 8pt fits.
            var cal = new MonthCalendar { MaxSelectionCount = 1, Font = new Font(Control.DefaultFont.FontFamily, 8f) };
            if (EditValue is DateTime d && d >= cal.MinDate && d <= cal.MaxDate) cal.SetDate(d);
            if (Properties.MinValue > cal.MinDate) cal.MinDate = Properties.MinValue;
            if (Properties.MaxValue > DateTime.MinValue && Properties.MaxValue < cal.MaxDate) cal.MaxDate = Properties.MaxValue;
            cal.DateSelected += (s, e) => ClosePopup();
            cal.Size = cal.PreferredSize;
            return cal;
        }
        protected override object GetPopupResult(Control popupControl)
        {
            var d = ((MonthCalendar)popupControl).SelectionStart.Date;
            if (EditValue is DateTime old) d = d.Add(old.TimeOfDay);
            return d;
        }
    }

    public class TimeEdit : BaseSpinEdit
    {
        protected override void InitializeDefaultProperties() => Properties.Buttons.Add(new EditorButton(ButtonPredefines.Combo));
        public override string EditorTypeName => "TimeEdit";
        public new RepositoryItemTimeEdit Properties => (RepositoryItemTimeEdit)base.Properties;
        public DateTime Time { get => EditValue is DateTime d ? d : EditValue is TimeSpan t ? DateTime.Today.Add(t) : DateTime.MinValue; set => EditValue = value; }
        protected override object ParseEditText(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) return null;
            if (TimeSpan.TryParse(text, CultureInfo.CurrentCulture, out var t)) return EditValue is TimeSpan ? t : (object)DateTime.Today.Add(t);
            return DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out var d) ? d : EditValue;
        }
        /// <summary>
        /// Each spin here moves the time by one minute wherever the caret is. DevExpress's TimeEdit
        /// spins the part of the time that the caret stands in.
        /// </summary>
        protected override void DoSpin(bool up)
        {
            var step = TimeSpan.FromMinutes(up ? 1 : -1);
            SetEditValueCore(EditValue is TimeSpan t ? t + step : (object)Time.Add(step), true);
        }
    }

    /// <summary>
    /// This stub gives CalcEdit no drop-down. CreatePopupControl stays null, so ShowPopup raises
    /// QueryPopUp and BeforePopup and then shows nothing, and values come only from typed text
    /// rounded to Precision. DevExpress's CalcEdit drops down a calculator.
    /// </summary>
    public class CalcEdit : PopupBaseEdit
    {
        protected override void InitializeDefaultProperties() => Properties.Buttons.Add(new EditorButton(ButtonPredefines.Combo));
        public override string EditorTypeName => "CalcEdit";
        public new RepositoryItemCalcEdit Properties => (RepositoryItemCalcEdit)base.Properties;
        protected override bool CommitWhileTyping => false;
        public decimal Value { get { try { return EditValue == null || EditValue is DBNull ? 0m : Convert.ToDecimal(EditValue); } catch { return 0m; } } set => EditValue = value; }
        protected override object ParseEditText(string text) => decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out var d) ? Math.Round(d, Properties.Precision) : (string.IsNullOrWhiteSpace(text) ? null : EditValue);
    }

    public class HyperLinkEdit : ButtonEdit
    {
        public override string EditorTypeName => "HyperLinkEdit";
        public new RepositoryItemHyperLinkEdit Properties => (RepositoryItemHyperLinkEdit)base.Properties;
        /// <summary>
        /// The link text is always drawn in blue here, so LinkColor is ignored. DevExpress's
        /// HyperLinkEdit draws the link in LinkColor.
        /// </summary>
        public HyperLinkEdit() { textBox.ForeColor = Color.Blue; textBox.DoubleClick += (s, e) => ShowBrowser(); }
        public event OpenLinkEventHandler OpenLink;
        public void ShowBrowser()
        {
            var e = new OpenLinkEventArgs(EditValue);
            OpenLink?.Invoke(this, e);
            Properties.RaiseOpenLink(this, e);
            if (!e.Handled && e.EditValue != null && !string.IsNullOrEmpty(e.EditValue.ToString()))
                try { System.Diagnostics.Process.Start(e.EditValue.ToString()); } catch (Exception ex) { MessageBox.Show(ex.Message); }
        }
    }

    public class ColorEdit : PopupBaseEdit
    {
        protected override void InitializeDefaultProperties() => Properties.Buttons.Add(new EditorButton(ButtonPredefines.Combo));
        public override string EditorTypeName => "ColorEdit";
        public new RepositoryItemColorEdit Properties => (RepositoryItemColorEdit)base.Properties;
        public Color Color { get => EditValue is Color c ? c : Color.Empty; set => EditValue = value; }
        /// <summary>
        /// Here the combo button opens the system color dialog modally and never raises QueryPopUp,
        /// BeforePopup, Popup, CloseUp or QueryResultValue. DevExpress's ColorEdit drops down its
        /// own color popup and raises those events.
        /// </summary>
        public override void ShowPopup()
        {
            using var dlg = new ColorDialog { Color = Color, FullOpen = true };
            if (dlg.ShowDialog(FindForm()) == DialogResult.OK) SetEditValueCore(dlg.Color, true);
        }
        protected override object ParseEditText(string text) { try { return ColorTranslator.FromHtml(text); } catch { return EditValue; } }
    }
    public class ColorPickEdit : ColorEdit { public override string EditorTypeName => "ColorPickEdit"; }

    public class BlobBaseEdit : PopupBaseEdit { public override string EditorTypeName => "BlobBaseEdit"; }

    public class MemoExEdit : BlobBaseEdit
    {
        protected override void InitializeDefaultProperties() => Properties.Buttons.Add(new EditorButton(ButtonPredefines.Combo));
        public override string EditorTypeName => "MemoExEdit";
        public new RepositoryItemMemoExEdit Properties => (RepositoryItemMemoExEdit)base.Properties;
        /// <summary>
        /// The popup text box here ignores the item's ScrollBars, WordWrap and ShowIcon settings
        /// and always scrolls both ways. DevExpress's MemoExEdit applies those settings to its
        /// popup.
        /// </summary>
        protected override Control CreatePopupControl() => new TextBox { Multiline = true, ScrollBars = ScrollBars.Both, Text = EditValue?.ToString() ?? "", Size = new Size(Math.Max(Width, 250), 150), ReadOnly = Properties.ReadOnly, AcceptsReturn = true };
        protected override object GetPopupResult(Control popupControl) => ((TextBox)popupControl).Text;
    }

    public class PopupContainerEdit : PopupBaseEdit
    {
        protected override void InitializeDefaultProperties() => Properties.Buttons.Add(new EditorButton(ButtonPredefines.Combo));
        public override string EditorTypeName => "PopupContainerEdit";
        public new RepositoryItemPopupContainerEdit Properties => (RepositoryItemPopupContainerEdit)base.Properties;
        protected override Control CreatePopupControl() => Properties.PopupControl;
        protected override object GetPopupResult(Control popupControl) => EditValue;
    }

    public class PopupContainerControl : Panel
    {
        public PopupContainerControl() { Size = new Size(200, 150); BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle; }
        public PopupContainerEdit OwnerEdit => Parent is PopupBaseForm f ? f.OwnerEdit as PopupContainerEdit : null;
    }
}

namespace DevExpress.XtraEditors.Popup
{
    // The borderless window a popup editor shows its drop-down in; it closes when it loses focus, or (with no window manager
    // to deactivate it) on a key or a mouse press outside it, its editor, the forms it owns and dialogs; Escape cancels it.
    public class PopupBaseForm : Form, IMessageFilter
    {
        public PopupBaseForm(PopupBaseEdit ownerEdit)
        {
            Application.AddMessageFilter(this);
            OwnerEdit = ownerEdit;
            FormBorderStyle = FormBorderStyle.None; ShowInTaskbar = false; StartPosition = FormStartPosition.Manual; KeyPreview = true;
            Deactivate += (s, e) => ownerEdit?.ClosePopupOnDeactivate();
            KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Escape) { ownerEdit?.CancelPopup(); e.Handled = true; }
                else if (e.KeyCode == Keys.Enter && !(Content is TextBox t && t.Multiline)) { ownerEdit?.ClosePopup(); e.Handled = true; }
            };
        }
        // Alt+Down and Alt+Up close the popup, before the popup's container takes the arrow to move the focus on.
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData is (Keys.Alt | Keys.Down) or (Keys.Alt | Keys.Up)) { OwnerEdit?.ClosePopup(PopupCloseMode.CloseUpKey); return true; }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        public PopupBaseEdit OwnerEdit { get; }
        public Control Content { get; set; }
        bool IMessageFilter.PreFilterMessage(ref Message m)
        {
            bool key = m.Msg == 0x100, press = m.Msg is 0x201 or 0x204 or 0x207 or 0xA1 or 0xA4 or 0xA7;
            if (!(key || press) || !Visible || OwnerEdit == null) return false;
            var target = Control.FromChildHandle(m.HWnd);
            for (var f = target?.FindForm(); f != null; f = f.Owner) if (f == this || f.Modal) return false;
            bool escape = key && ((Keys)(int)m.WParam & Keys.KeyCode) == Keys.Escape;
            if (!escape && target != null && (target == OwnerEdit || OwnerEdit.Contains(target))) return false;
            OwnerEdit.ClosePopup(escape ? PopupCloseMode.Cancel : PopupCloseMode.Immediate);
            return escape;
        }
        protected override void Dispose(bool disposing) { Application.RemoveMessageFilter(this); base.Dispose(disposing); }
    }
    public class SearchEditLookUpPopup : UserControl { }
    public class PopupLookUpEditForm : PopupBaseForm { public PopupLookUpEditForm(PopupBaseEdit ownerEdit) : base(ownerEdit) { } }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemTextEdit : RepositoryItem
    {
        public override string EditorTypeName => "TextEdit";
        int maxLength; bool usePassword; char passwordChar; CharacterCasing casing;
        public int MaxLength { get => maxLength; set { maxLength = value; OnPropertiesChanged(); } }
        public bool UseSystemPasswordChar { get => usePassword; set { usePassword = value; OnPropertiesChanged(); } }
        public char PasswordChar { get => passwordChar; set { passwordChar = value; OnPropertiesChanged(); } }
        public CharacterCasing CharacterCasing { get => casing; set { casing = value; OnPropertiesChanged(); } }
        public string NullText { get; set; } = "";
        /// <summary>
        /// NullValuePrompt and its flags are stored but never drawn in this stub. DevExpress shows
        /// the prompt in an editor whose value is empty.
        /// </summary>
        public string NullValuePrompt { get; set; }
        public bool NullValuePromptShowForEmptyValue { get; set; }
        public bool ShowNullValuePromptWhenFocused { get; set; }
        public DefaultBoolean AllowNullInput { get; set; } = DefaultBoolean.Default;
        public bool ValidateOnEnterKey { get; set; }
        public bool HideSelection { get; set; } = true;
        /// <summary>
        /// Mask and MaskSettings only hold settings here: no mask restricts typing, and EditMask
        /// affects only the display text when UseMaskAsDisplayFormat is on. DevExpress's editors
        /// enforce the mask on input.
        /// </summary>
        public MaskProperties Mask { get; } = new MaskProperties();
        public DevExpress.Data.Mask.Internal.MaskSettings MaskSettings { get; } = new DevExpress.Data.Mask.Internal.MaskSettings<MaskType>();
        public bool UseMaskAsDisplayFormat { get => Mask.UseMaskAsDisplayFormat; set => Mask.UseMaskAsDisplayFormat = value; }
        public string EditMask { get => Mask.EditMask; set => Mask.EditMask = value; }
        public bool AllowMouseWheelSpin { get; set; }
        public DefaultBoolean UseAdvancedMode { get; set; }
        public AdvancedModeOptions AdvancedModeOptions { get; } = new AdvancedModeOptions();
        public HorzAlignment TextAlign { get => Appearance.TextOptions.HAlignment; set => Appearance.TextOptions.HAlignment = value; }
        Padding padding;
        public Padding Padding { get => padding; set { padding = value; OnPropertiesChanged(); } }
        protected override string GetDisplayTextCore(FormatInfo format, object editValue)
        {
            if (editValue == null || editValue is DBNull) return NullText ?? "";
            if (Mask.UseMaskAsDisplayFormat && !string.IsNullOrEmpty(Mask.EditMask) && editValue is IFormattable f && Mask.MaskType != MaskType.RegEx && Mask.MaskType != MaskType.Regular && Mask.MaskType != MaskType.Simple)
                try { return f.ToString(Mask.EditMask, CultureInfo.CurrentCulture); } catch (FormatException) { }
            return base.GetDisplayTextCore(format, editValue);
        }
        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            if (item is not RepositoryItemTextEdit t) return;
            padding = t.padding; maxLength = t.maxLength; usePassword = t.usePassword; passwordChar = t.passwordChar; casing = t.casing; NullText = t.NullText; NullValuePrompt = t.NullValuePrompt;
            AllowNullInput = t.AllowNullInput; Mask.Assign(t.Mask);
        }
    }

    public class AdvancedModeOptions
    {
        public string Label { get; set; }
        public DefaultBoolean AllowCaretAnimation { get; set; }
        public DefaultBoolean AllowSelectionAnimation { get; set; }
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        public RepositoryItemButtonEdit() { Buttons.CollectionChanged += (s, e) => OnPropertiesChanged(); CreateDefaultButton(); Buttons.HoldsDefaults = true; }
        public override string EditorTypeName => "ButtonEdit";
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
        TextEditStyles textEditStyle;
        public TextEditStyles TextEditStyle { get => textEditStyle; set { textEditStyle = value; OnPropertiesChanged(); } }
        public bool ButtonsBorderStyle { get; set; }
        public event ButtonPressedEventHandler ButtonClick;
        public event ButtonPressedEventHandler ButtonPressed;
        internal void RaiseButtonClick(object sender, ButtonPressedEventArgs e) => ButtonClick?.Invoke(sender, e);
        internal void RaiseButtonPressed(object sender, ButtonPressedEventArgs e) => ButtonPressed?.Invoke(sender, e);
        public virtual void CreateDefaultButton() { if (GetType() == typeof(RepositoryItemButtonEdit)) Buttons.Add(new EditorButton()); }
        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            if (item is not RepositoryItemButtonEdit b) return;
            textEditStyle = b.textEditStyle;
            if (!b.Buttons.HoldsDefaults) Buttons.Assign(b.Buttons);
            ButtonClick += b.ButtonClick; ButtonPressed += b.ButtonPressed;
        }
    }

    public class RepositoryItemPopupBase : RepositoryItemButtonEdit
    {
        public override string EditorTypeName => "PopupBaseEdit";
        /// <summary>
        /// Of the popup options, only PopupFormMinSize, PopupFormSize and ShowDropDown take effect
        /// in this stub. PopupSizeable, the border, the shadow, the close button and
        /// CloseOnOuterMouseClick are ignored, and a press outside the popup always closes it.
        /// DevExpress applies each of these options.
        /// </summary>
        public bool PopupSizeable { get; set; } = true;
        public Size PopupFormMinSize { get; set; }
        public Size PopupFormSize { get; set; }
        public ShowDropDown ShowDropDown { get; set; }
        public PopupBorderStyles PopupBorderStyle { get; set; }
        public ResizeMode PopupResizeMode { get; set; }
        public bool ShowPopupShadow { get; set; } = true;
        public bool CloseOnOuterMouseClick { get; set; } = true;
        public DefaultBoolean ShowPopupCloseButton { get; set; }
        public override void CreateDefaultButton() { }
        public event CancelEventHandler QueryPopUp;
        public event EventHandler BeforePopup;
        public event EventHandler Popup;
        public event CloseUpEventHandler CloseUp;
        internal void RaiseQueryPopUp(object sender, CancelEventArgs e) => QueryPopUp?.Invoke(sender, e);
        internal void RaiseBeforePopup(object sender) => BeforePopup?.Invoke(sender, EventArgs.Empty);
        internal void RaisePopup(object sender) => Popup?.Invoke(sender, EventArgs.Empty);
        internal void RaiseCloseUp(object sender, CloseUpEventArgs e) => CloseUp?.Invoke(sender, e);
        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            if (item is not RepositoryItemPopupBase p) return;
            PopupSizeable = p.PopupSizeable; PopupFormMinSize = p.PopupFormMinSize; PopupFormSize = p.PopupFormSize;
            QueryPopUp += p.QueryPopUp; Popup += p.Popup; CloseUp += p.CloseUp; BeforePopup += p.BeforePopup;
        }
    }

    public class RepositoryItemPopupBaseAutoSearchEdit : RepositoryItemPopupBase
    {
        public override string EditorTypeName => "PopupBaseAutoSearchEdit";
    }

    public class RepositoryItemMemoEdit : RepositoryItemTextEdit
    {
        public override string EditorTypeName => "MemoEdit";
        ScrollBars scrollBars = ScrollBars.Vertical; bool wordWrap = true;
        public ScrollBars ScrollBars { get => scrollBars; set { scrollBars = value; OnPropertiesChanged(); } }
        public bool WordWrap { get => wordWrap; set { wordWrap = value; OnPropertiesChanged(); } }
        public bool AcceptsTab { get; set; }
        public bool AcceptsReturn { get; set; } = true;
        public int LinesCount { get; set; }
        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            if (item is RepositoryItemMemoEdit m) { scrollBars = m.scrollBars; wordWrap = m.wordWrap; AcceptsTab = m.AcceptsTab; }
        }
    }

    public class RepositoryItemBaseSpinEdit : RepositoryItemButtonEdit
    {
        public override string EditorTypeName => "BaseSpinEdit";
        public override void CreateDefaultButton() { }
        public SpinStyles SpinStyle { get; set; }
    }
    public enum SpinStyles { Vertical, Horizontal }

    public class RepositoryItemSpinEdit : RepositoryItemBaseSpinEdit
    {
        public override string EditorTypeName => "SpinEdit";
        public decimal MinValue { get; set; }
        public decimal MaxValue { get; set; }
        public decimal Increment { get; set; } = 1m;
        public bool IsFloatValue { get; set; } = true;
        // Keeps a value inside MinValue..MaxValue when they differ (equal ones set no range), and whole when IsFloatValue is off.
        public decimal CheckRange(decimal value)
        {
            if (!IsFloatValue) value = Math.Round(value);
            if (MinValue != MaxValue) { if (value < MinValue) value = MinValue; if (value > MaxValue) value = MaxValue; }
            return value;
        }
        protected override string GetDisplayTextCore(FormatInfo format, object editValue)
        {
            if ((format ?? DisplayFormat).FormatString is { Length: > 0 } || editValue == null || editValue is DBNull) return base.GetDisplayTextCore(format, editValue);
            return editValue is IFormattable f ? f.ToString(IsFloatValue ? "G" : "0", CultureInfo.CurrentCulture) : editValue.ToString();
        }
        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            if (item is RepositoryItemSpinEdit s) { MinValue = s.MinValue; MaxValue = s.MaxValue; Increment = s.Increment; IsFloatValue = s.IsFloatValue; }
        }
    }

    public class RepositoryItemDateEdit : RepositoryItemPopupBase
    {
        public RepositoryItemDateEdit() { DisplayFormat.FormatType = FormatType.DateTime; DisplayFormat.FormatString = "d"; EditFormat.FormatType = FormatType.DateTime; EditFormat.FormatString = "d"; }
        public override string EditorTypeName => "DateEdit";
        public DateTime MinValue { get; set; }
        public DateTime MaxValue { get; set; } = DateTime.MaxValue;
        public DefaultBoolean CalendarTimeEditing { get; set; }
        public RepositoryItemTimeEdit CalendarTimeProperties { get; } = new RepositoryItemTimeEdit();
        public DateEditCalendarProperties CalendarProperties { get; } = new DateEditCalendarProperties();
        public DevExpress.XtraEditors.Repository.CalendarSelectionMode SelectionMode { get; set; }
        public int TimeEditWidth { get; set; }
        public int ColumnCount { get; set; } = 1;
        public int RowCount { get; set; } = 1;
        public DefaultBoolean HighlightTodayCell { get; set; }
        public bool ShowClear { get; set; } = true;
        public bool ShowToday { get; set; } = true;
        public bool ShowOk { get; set; }
        public DefaultBoolean ShowMonthNavigationButtons { get; set; }
        public DefaultBoolean ShowYearNavigationButtons { get; set; }
        public DefaultBoolean ShowWeekNumbers { get; set; }
        public DateEditCalendarViewType CalendarView { get; set; }
        public VistaCalendarViewStyle VistaCalendarViewStyle { get; set; }
        public DefaultBoolean VistaDisplayMode { get; set; }
        public DefaultBoolean VistaEditTime { get; set; }
        public DateTime NullDate { get; set; }
        public DayOfWeek FirstDayOfWeek { get; set; }
        // A value equal to NullDate shows as empty, as a null one does.
        protected override string GetDisplayTextCore(FormatInfo format, object editValue) => base.GetDisplayTextCore(format, editValue is DateTime d && d == NullDate ? null : editValue);
        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            if (item is RepositoryItemDateEdit d) { MinValue = d.MinValue; MaxValue = d.MaxValue; CalendarTimeEditing = d.CalendarTimeEditing; NullDate = d.NullDate; }
        }
    }
    public enum CalendarSelectionMode { Single, Multiple }
    public enum DateEditCalendarViewType { Default, Classic, Vista, TouchUI, MonthView }
    [Flags] public enum VistaCalendarViewStyle { Default = 0, MonthView = 1, YearView = 2, QuarterView = 4, YearsGroupView = 8, CenturyView = 16 }
    public class DateEditCalendarProperties
    {
        public DefaultBoolean ShowMonthNavigationButtons { get; set; }
        public DefaultBoolean ShowYearNavigationButtons { get; set; }
        public DefaultBoolean ShowWeekNumbers { get; set; }
        public DayOfWeek FirstDayOfWeek { get; set; }
        public bool ShowToday { get; set; } = true;
        public bool ShowClear { get; set; } = true;
    }

    public class RepositoryItemTimeEdit : RepositoryItemBaseSpinEdit
    {
        public RepositoryItemTimeEdit() { DisplayFormat.FormatType = FormatType.DateTime; DisplayFormat.FormatString = "t"; EditFormat.FormatType = FormatType.DateTime; EditFormat.FormatString = "t"; }
        public override string EditorTypeName => "TimeEdit";
        public string EditMaskTime { get => EditMask; set => EditMask = value; }
        public DefaultBoolean TimeEditStyle { get; set; }
        protected override string GetDisplayTextCore(FormatInfo format, object editValue)
        {
            if (editValue is TimeSpan t) return DateTime.Today.Add(t).ToString((format ?? DisplayFormat).FormatString, CultureInfo.CurrentCulture);
            return base.GetDisplayTextCore(format, editValue);
        }
    }

    public class RepositoryItemCalcEdit : RepositoryItemPopupBase
    {
        public override string EditorTypeName => "CalcEdit";
        public int Precision { get; set; } = 6;
        public bool ShowCloseButton { get; set; }
    }

    public class RepositoryItemHyperLinkEdit : RepositoryItemButtonEdit
    {
        public override string EditorTypeName => "HyperLinkEdit";
        public override void CreateDefaultButton() { }
        public string Caption { get; set; }
        public bool SingleClick { get; set; }
        public Color LinkColor { get; set; } = Color.Blue;
        public event OpenLinkEventHandler OpenLink;
        internal void RaiseOpenLink(object sender, OpenLinkEventArgs e) => OpenLink?.Invoke(sender, e);
        protected override string GetDisplayTextCore(FormatInfo format, object editValue) => !string.IsNullOrEmpty(Caption) ? Caption : base.GetDisplayTextCore(format, editValue);
        public override void Assign(RepositoryItem item) { base.Assign(item); if (item is RepositoryItemHyperLinkEdit h) { Caption = h.Caption; SingleClick = h.SingleClick; OpenLink += h.OpenLink; } }
    }

    public class RepositoryItemColorEdit : RepositoryItemPopupBase
    {
        public override string EditorTypeName => "ColorEdit";
        public bool StoreColorAsInteger { get; set; }
        public ColorDialogOptions ColorDialogOptions { get; } = new ColorDialogOptions();
        protected override string GetDisplayTextCore(FormatInfo format, object editValue) => editValue is Color c ? (c.IsEmpty ? "" : c.IsNamedColor ? c.Name : ColorTranslator.ToHtml(c)) : base.GetDisplayTextCore(format, editValue);
    }
    public class ColorDialogOptions { public bool ShowPreview { get; set; } public bool AllowTransparency { get; set; } }
    public class RepositoryItemColorPickEdit : RepositoryItemColorEdit { public override string EditorTypeName => "ColorPickEdit"; }

    public class RepositoryItemBlobBaseEdit : RepositoryItemPopupBase { public override string EditorTypeName => "BlobBaseEdit"; }
    public class RepositoryItemMemoExEdit : RepositoryItemBlobBaseEdit
    {
        public override string EditorTypeName => "MemoExEdit";
        public bool ShowIcon { get; set; } = true;
        public ScrollBars ScrollBars { get; set; } = ScrollBars.Both;
        public bool WordWrap { get; set; }
    }

    public class RepositoryItemPopupContainerEdit : RepositoryItemPopupBase
    {
        public override string EditorTypeName => "PopupContainerEdit";
        public PopupContainerControl PopupControl { get; set; }
        public bool ShowPopupCloseButton2 { get; set; }
        protected virtual Type GetDefaultMaskManagerType() => null;
        protected virtual bool ShouldCreateMaskSettingsWhenMaskLoadedOrUpdated => false;
        protected virtual string GetDefaultEditMask(CultureInfo culture) => "";
        public override void Assign(RepositoryItem item) { base.Assign(item); if (item is RepositoryItemPopupContainerEdit p) PopupControl = p.PopupControl; }
    }
}

namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType { None, DateTime, DateTimeAdvancingCaret, Numeric, RegEx, Regular, Simple, Custom, TimeSpan, DateTimeOffset, DateOnly, TimeOnly }
    public enum AutoCompleteType { Default, None, Strong, Optimistic }
    public class MaskProperties
    {
        public MaskType MaskType { get; set; }
        public string EditMask { get; set; } = "";
        public bool UseMaskAsDisplayFormat { get; set; }
        public bool SaveLiteral { get; set; } = true;
        public bool ShowPlaceHolders { get; set; } = true;
        public char PlaceHolder { get; set; } = '_';
        public bool IgnoreMaskBlank { get; set; } = true;
        public AutoCompleteType AutoComplete { get; set; }
        public CultureInfo Culture { get; set; }
        public void Assign(MaskProperties m) { MaskType = m.MaskType; EditMask = m.EditMask; UseMaskAsDisplayFormat = m.UseMaskAsDisplayFormat; }
    }
}

namespace DevExpress.Data.Mask.Internal
{
    public class MaskSettings
    {
        public string MaskExpression { get; set; }
        public string MaskManagerType { get; set; }
        public void Configure<T>(Action<T> configure) where T : MaskSettings, new() { var t = this as T ?? new T(); configure?.Invoke(t); if (!ReferenceEquals(t, this)) MaskExpression = t.MaskExpression; }
    }
    public class MaskSettings<TMaskType> : MaskSettings
    {
        public class Numeric : MaskSettings<TMaskType> { }
        public class RegExp : MaskSettings<TMaskType> { public bool ShowPlaceholders { get; set; } public char Placeholder { get; set; } public bool IsAutoComplete { get; set; } }
        public class DateTime : MaskSettings<TMaskType> { }
        public class Simple : MaskSettings<TMaskType> { }
    }
}
