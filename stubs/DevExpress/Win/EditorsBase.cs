// Stand-in for DevExpress XtraEditors: base editor, repository items (the Properties objects), buttons, events and editor registration.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public interface IStyleController { AppearanceObject Appearance { get; } }

    public class StyleController : Component, IStyleController
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public AppearanceObject AppearanceFocused { get; } = new AppearanceObject();
        public AppearanceObject AppearanceDisabled { get; } = new AppearanceObject();
        public BorderStyles BorderStyle { get; set; }
    }


    public class BaseControl : Control
    {
        /// <summary>
        /// The style controller is only stored here and never applied. In DevExpress, the
        /// controller's appearance and border style are used in place of the editor's own.
        /// </summary>
        public virtual IStyleController StyleController { get; set; }
        /// <summary>
        /// These tooltip settings are only stored here, and nothing shows them when the pointer
        /// hovers over the control. DevExpress controls show their ToolTip, ToolTipTitle and
        /// SuperTip through the tooltip controller.
        /// </summary>
        public string ToolTip { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public ToolTipController ToolTipController { get; set; }
        public ToolTipIconType ToolTipIconType { get; set; }
        public string ToolTipTitle { get; set; }
        public DefaultBoolean AllowHtmlTextInToolTip { get; set; }
        public bool IsDesignMode => DesignMode;
        public bool IsLoading { get; protected set; }
        /// <summary>
        /// Every control here returns the one shared default look-and-feel, so a change made
        /// through any control's LookAndFeel reaches all of them. In DevExpress, each control keeps
        /// its own look-and-feel object.
        /// </summary>
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel => DevExpress.LookAndFeel.UserLookAndFeel.Default;
    }

    // An editor: holds EditValue, shows it through a plain WinForms control and raises the change events.
    public class BaseEdit : BaseControl
    {
        RepositoryItem properties;
        object editValue;
        internal int lockUpdate;
        protected object fEditValue { get => editValue; set => editValue = value; }
        public BaseEdit()
        {
            SetStyle(ControlStyles.Selectable, true);
            Size = new Size(100, 20);
            DataBindings.CollectionChanged += BindingAdded;
        }
        // Shift+Tab from the editor's own box steps back from the editor: Mono's backward step from a first child is its parent,
        // this editor, which hands the focus straight back to its box.
        protected override bool ProcessDialogKey(Keys keyData) =>
            keyData == (Keys.Shift | Keys.Tab) && !Focused && FindForm() is { } form && form.SelectNextControl(this, false, true, true, true) || base.ProcessDialogKey(keyData);
        // A change that the bound object reports (PropertyChanged) of the bound member is read into the editor, as .NET
        // Framework's binding reads it (Mono's follows only a <member>Changed event); as there, not while the binding
        // writes the editor's own change back.
        int raisingChange;
        protected override void OnTextChanged(EventArgs e)
        {
            raisingChange++;
            try { base.OnTextChanged(e); } finally { raisingChange--; }
        }
        void BindingAdded(object sender, CollectionChangeEventArgs e)
        {
            if (e.Action != CollectionChangeAction.Add || e.Element is not Binding b) return;
            // Mono's binding hands its first value (DBNull for a null member) before it tells of its addition.
            if (b.PropertyName == nameof(EditValue)) { b.Parse += ParseBoundValue; b.Format += (s, a) => boundNull = a.Value == null; if (editValue is DBNull) editValue = null; }
            if (b.DataSource is not INotifyPropertyChanged source) return;
            PropertyChangedEventHandler read = (s, a) =>
            {
                if ((string.IsNullOrEmpty(a.PropertyName) || a.PropertyName == b.BindingMemberInfo.BindingField) && raisingChange == 0 && b.BindingManagerBase != null && DataBindings.Cast<Binding>().Contains(b)) b.ReadValue();
            };
            source.PropertyChanged += read;
            Disposed += (s, a) => source.PropertyChanged -= read;
        }
        // The value written back to a Nullable member is first turned into the member's own type, as .NET Framework's
        // binding does (Mono's leaves a decimal for an int? unconverted and drops it); an emptied editor gives it null
        // (Mono's hands the DBNull it puts for null, which the member refuses).
        static void ParseBoundValue(object sender, ConvertEventArgs e)
        {
            var type = Nullable.GetUnderlyingType(e.DesiredType ?? typeof(object));
            if (type != null && e.Value is DBNull) e.Value = null;
            else if (type != null && !type.IsEnum && e.Value is IConvertible && !(e.Value is string) && !type.IsInstanceOfType(e.Value))
                e.Value = Convert.ChangeType(e.Value, type, System.Globalization.CultureInfo.CurrentCulture);
        }
        public virtual string EditorTypeName => "BaseEdit";
        public RepositoryItem Properties
        {
            get
            {
                if (properties == null)
                {
                    properties = CreateRepositoryItemCore() ?? new RepositoryItem();
                    properties.SetOwnerEdit(this);
                    properties.PropertiesChanged += (s, e) => OnPropertiesChanged();
                    InitializeDefaultProperties();
                    if (properties is RepositoryItemButtonEdit buttons) buttons.Buttons.HoldsDefaults = true;
                }
                return properties;
            }
        }
        protected virtual RepositoryItem CreateRepositoryItemCore()
        {
            var info = EditorRegistrationInfo.Default.Editors[EditorTypeName];
            return info?.PropertiesType != null ? (RepositoryItem)Activator.CreateInstance(info.PropertiesType) : null;
        }
        protected virtual void InitializeDefaultProperties() { }
        protected virtual void OnPropertiesChanged() { if (lockUpdate == 0) UpdateDisplay(); }
        public IDXMenuManager MenuManager { get; set; }
        public bool ReadOnly { get => Properties.ReadOnly; set => Properties.ReadOnly = value; }
        public string ErrorText { get => errorText; set { errorText = value; ErrorTextChanged(); } }
        string errorText;
        ErrorProvider errorProvider;
        Control errorIcon;
        void ErrorTextChanged()
        {
            if (string.IsNullOrEmpty(errorText) && errorProvider == null) return;
            if (errorProvider == null)
            {
                // The provider's own icon, inside the editor's right end as DevExpress draws it (the image library's images are
                // blank placeholders here); its window, added to the parent by the alignment, is kept over the editor.
                var before = Parent?.Controls.Cast<Control>().ToList();
                errorProvider = new ErrorProvider { BlinkStyle = ErrorBlinkStyle.NeverBlink };
                errorProvider.SetIconAlignment(this, ErrorIconAlignment.MiddleRight);
                errorProvider.SetIconPadding(this, -20);
                errorIcon = Parent?.Controls.Cast<Control>().FirstOrDefault(c => !before.Contains(c));
            }
            errorProvider.SetError(this, errorText ?? "");
            errorIcon?.BringToFront();
        }
        public ImageOptions ErrorImageOptions { get; } = new ImageOptions();
        public Image ErrorIcon { get => ErrorImageOptions.Image; set => ErrorImageOptions.Image = value; }
        public bool IsModified { get; set; }
        public bool InplaceType { get; internal set; }
        public bool EditorContainsFocus => ContainsFocus;

        // A null value of the bound member reaches the editor as null, as .NET Framework's binding hands it (Mono's hands DBNull).
        bool boundNull;
        [Bindable(true)]
        public virtual object EditValue
        {
            get => editValue;
            set { if (value is DBNull && boundNull) value = null; boundNull = false; SetEditValueCore(value, false); }
        }
        public object OldEditValue { get; private set; }
        public virtual void SetEditValue(object value) => EditValue = value;

        // Changes the value: EditValueChanging may cancel, then the value is stored, shown and EditValueChanged raised.
        protected internal virtual bool SetEditValueCore(object value, bool byUser)
        {
            if (Equals(editValue, value) && !(value is System.Collections.IList)) return true;
            var args = new ChangingEventArgs(editValue, value, byUser);
            RaiseEditValueChanging(args);
            if (args.Cancel) { UpdateDisplay(); return false; }
            OldEditValue = editValue;
            editValue = args.NewValue;
            if (byUser) IsModified = true;
            UpdateDisplay();
            raisingChange++;
            try { RaiseEditValueChanged(args); } finally { raisingChange--; }
            return true;
        }
        protected virtual void RaiseEditValueChanging(ChangingEventArgs e)
        {
            OnMaskEditValueChanging(e);
            if (e.Cancel) return;
            EditValueChanging?.Invoke(this, e);
            Properties.RaiseEditValueChanging(this, e);
        }
        protected virtual void OnMaskEditValueChanging(ChangingEventArgs e) { }
        protected virtual void RaiseEditValueChanged(EventArgs e)
        {
            OnEditValueChanged();
            EditValueChanged?.Invoke(this, e);
            Properties.RaiseEditValueChanged(this, e);
        }
        protected virtual void OnEditValueChanged() { }
        public event ChangingEventHandler EditValueChanging;
        public event EventHandler EditValueChanged;
        public event EventHandler Modified;
        public event ConvertEditValueEventHandler ParseEditValue;
        public event ConvertEditValueEventHandler FormatEditValue;
        public event CustomDisplayTextEventHandler CustomDisplayText;
        public event InvalidValueExceptionEventHandler InvalidValue;
        protected void RaiseModified() => Modified?.Invoke(this, EventArgs.Empty);
        protected object RaiseParseEditValue(object value)
        {
            if (ParseEditValue == null) return value;
            var e = new ConvertEditValueEventArgs(value);
            ParseEditValue(this, e);
            return e.Value;
        }

        public virtual string DisplayText => GetDisplayText(EditValue);
        public string GetDisplayText(object value)
        {
            var e = new CustomDisplayTextEventArgs(value, FormatValue(value));
            CustomDisplayText?.Invoke(this, e);
            Properties.RaiseCustomDisplayText(this, e);
            return e.DisplayText;
        }
        protected virtual string FormatValue(object value)
        {
            if (FormatEditValue != null) { var e = new ConvertEditValueEventArgs(value); FormatEditValue(this, e); value = e.Value; }
            return Properties.GetDisplayText(value);
        }
        public override string Text { get => DisplayText ?? ""; set => EditValue = value; }

        // Shows the value in the inner control.
        protected virtual void UpdateDisplay() => Invalidate();
        public virtual void Reset() => EditValue = null;
        public virtual void SelectAll() { }
        public virtual void DeselectAll() { }
        public bool DoValidate() => Validate();
        /// <summary>
        /// Validate runs only OnValidatingCore and never calls the base OnValidating, so handlers
        /// of the Validating event are not raised this way. DevExpress's DoValidate raises the
        /// editor's Validating event.
        /// </summary>
        public virtual bool Validate() { var e = new CancelEventArgs(); OnValidatingCore(e); return !e.Cancel; }
        protected virtual void OnValidatingCore(CancelEventArgs e) { }
        protected override void OnValidating(CancelEventArgs e) { OnValidatingCore(e); if (!e.Cancel) base.OnValidating(e); }
        public void RaiseInvalidValue(Exception ex) => InvalidValue?.Invoke(this, new InvalidValueExceptionEventArgs(ex.Message, EditValue));
        public virtual void SendKey(object message, KeyEventArgs e) { }
        public void CancelUpdateEditValueOnValidating() { }

        protected override void OnEnabledChanged(EventArgs e) { base.OnEnabledChanged(e); UpdateDisplay(); }
        // Mono sizes a docked multi-line inner box as one line until laid out again once the handles exist.
        protected override void OnHandleCreated(EventArgs e) { base.OnHandleCreated(e); PerformLayout(); UpdateDisplay(); }
        protected override void OnVisibleChanged(EventArgs e) { base.OnVisibleChanged(e); if (Visible) PerformLayout(); }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (Controls.Count == 0) TextRenderer.DrawText(e.Graphics, DisplayText, Font, ClientRectangle, ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }
        // Keeps the inner controls' keys and focus events on the editor.
        protected void HookInner(Control inner)
        {
            inner.KeyDown += (s, e) => OnKeyDown(e);
            inner.KeyUp += (s, e) => OnKeyUp(e);
            inner.KeyPress += (s, e) => OnKeyPress(e);
            inner.DoubleClick += (s, e) => OnDoubleClick(e);
            inner.Click += (s, e) => OnClick(e);
            inner.MouseDown += (s, e) => OnMouseDown(e);
            inner.MouseUp += (s, e) => OnMouseUp(e);
        }
        protected override void Dispose(bool disposing) { if (disposing) errorProvider?.Dispose(); base.Dispose(disposing); }
    }

    public class BaseStyleControl : BaseControl
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public BorderStyles BorderStyle { get; set; }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }
    public enum ButtonPredefines { Glyph = 0, Down, Up, Left, Right, Ellipsis, Close, OK, Plus, Minus, Redo, Undo, Delete, Search, Clear, Separator, SpinUp, SpinDown, SpinLeft, SpinRight, Combo, DropDown }
    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }
    public enum EditValueChangedFiringMode { Default, Buffered }
    public enum PictureSizeMode { Clip, Stretch, Zoom, StretchHorizontal, StretchVertical, Squeeze }
    public enum PictureStoreMode { Default, Image, ByteArray, Object }
    public enum CameraMenuItemVisibility { Auto, Always, Never }
    public enum ProgressViewStyle { Default, Broken, Solid }
    public enum PopupBorderStyles { Default, NoBorder, Simple, Flat, Style3D }
    public enum ResizeMode { Default, FrameResize, LiveResize }
    public enum SearchMode { AutoComplete, AutoFilter, AutoSearch, OnlyInPopup }
    public enum BestFitMode { None, BestFit, BestFitResizePopup }
    public enum CheckStyles { Standard, Radio, UserDefined }
    public enum ShowDropDown { SingleClick, DoubleClick, Never }

    public class ChangingEventArgs : CancelEventArgs
    {
        public ChangingEventArgs(object oldValue, object newValue) : this(oldValue, newValue, false) { }
        public ChangingEventArgs(object oldValue, object newValue, bool modifiedByUser) { OldValue = oldValue; NewValue = newValue; ModifiedByUser = modifiedByUser; }
        public object OldValue { get; }
        public object NewValue { get; set; }
        public bool ModifiedByUser { get; }
    }
    public delegate void ChangingEventHandler(object sender, ChangingEventArgs e);

    public class CustomDisplayTextEventArgs : EventArgs
    {
        public CustomDisplayTextEventArgs(object value, string displayText) { Value = value; DisplayText = displayText; }
        public object Value { get; }
        public string DisplayText { get; set; }
    }
    public delegate void CustomDisplayTextEventHandler(object sender, CustomDisplayTextEventArgs e);

    public class ConvertEditValueEventArgs : EventArgs
    {
        public ConvertEditValueEventArgs(object value) { Value = value; }
        public object Value { get; set; }
        public bool Handled { get; set; }
    }
    public delegate void ConvertEditValueEventHandler(object sender, ConvertEditValueEventArgs e);

    public class InvalidValueExceptionEventArgs : EventArgs
    {
        public InvalidValueExceptionEventArgs(string errorText, object value) { ErrorText = errorText; Value = value; }
        public string ErrorText { get; set; }
        public object Value { get; }
        public ExceptionMode ExceptionMode { get; set; }
    }
    public delegate void InvalidValueExceptionEventHandler(object sender, InvalidValueExceptionEventArgs e);
    public enum ExceptionMode { Default, DisplayError, Ignore, NoAction, ThrowException }

    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button) { Button = button; }
        public EditorButton Button { get; }
    }
    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    public class OpenLinkEventArgs : EventArgs
    {
        public OpenLinkEventArgs(object editValue) { EditValue = editValue; }
        public object EditValue { get; set; }
        public bool Handled { get; set; }
    }
    public delegate void OpenLinkEventHandler(object sender, OpenLinkEventArgs e);

    public class CloseUpEventArgs : EventArgs
    {
        public CloseUpEventArgs(object value, bool acceptValue) { Value = value; AcceptValue = acceptValue; }
        public object Value { get; set; }
        public bool AcceptValue { get; set; }
    }
    public delegate void CloseUpEventHandler(object sender, CloseUpEventArgs e);

    public class QueryResultValueEventArgs : EventArgs
    {
        public object Value { get; set; }
    }
    public delegate void QueryResultValueEventHandler(object sender, QueryResultValueEventArgs e);

    public class QueryDisplayTextEventArgs : EventArgs
    {
        public QueryDisplayTextEventArgs(object editValue, string displayText) { EditValue = editValue; DisplayText = displayText; }
        public object EditValue { get; }
        public string DisplayText { get; set; }
    }
    public delegate void QueryDisplayTextEventHandler(object sender, QueryDisplayTextEventArgs e);

    public class ProcessNewValueEventArgs : EventArgs
    {
        public ProcessNewValueEventArgs(object displayValue) { DisplayValue = displayValue; }
        public object DisplayValue { get; set; }
        public bool Handled { get; set; }
    }
    public delegate void ProcessNewValueEventHandler(object sender, ProcessNewValueEventArgs e);

    public class EditorButtonImageOptions : ImageOptions
    {
        public ImageLocation Location { get; set; }
    }

    public class EditorButton
    {
        public EditorButton() : this(ButtonPredefines.Ellipsis) { }
        public EditorButton(ButtonPredefines kind) { Kind = kind; }
        public EditorButton(ButtonPredefines kind, string caption) : this(kind) { Caption = caption; }
        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, EditorButtonImageOptions imageOptions,
            KeyShortcut shortcut, AppearanceObject appearance, AppearanceObject appearanceHovered, AppearanceObject appearancePressed, AppearanceObject appearanceDisabled,
            string toolTip, object tag, SuperToolTip superTip, ToolTipAnchor toolTipAnchor)
        {
            Kind = kind; Caption = caption; Width = width; Enabled = enabled; Visible = visible; IsLeft = isLeft;
            if (imageOptions != null) ImageOptions.Assign(imageOptions);
            Shortcut = shortcut ?? KeyShortcut.Empty; ToolTip = toolTip; Tag = tag; SuperTip = superTip; ToolTipAnchor = toolTipAnchor;
            // The appearanceHovered, appearancePressed and appearanceDisabled arguments are
            // ignored in this stub, which has no state appearances. DevExpress keeps them as the
            // button's hovered, pressed and disabled appearances.
            Appearance.Assign(appearance);
        }
        ButtonPredefines kind; string caption; bool enabled = true, visible = true, isLeft;
        public ButtonPredefines Kind { get => kind; set { kind = value; OnChanged(); } }
        public string Caption { get => caption; set { caption = value; OnChanged(); } }
        public bool Enabled { get => enabled; set { enabled = value; OnChanged(); } }
        public bool Visible { get => visible; set { visible = value; OnChanged(); } }
        public bool IsLeft { get => isLeft; set { isLeft = value; OnChanged(); } }
        public int Width { get; set; } = -1;
        public bool IsDefaultButton { get; set; }
        public string ToolTip { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public ToolTipAnchor ToolTipAnchor { get; set; }
        public object Tag { get; set; }
        public KeyShortcut Shortcut { get; set; } = KeyShortcut.Empty;
        public EditorButtonImageOptions ImageOptions { get; } = new EditorButtonImageOptions();
        public Image Image { get => ImageOptions.Image; set => ImageOptions.Image = value; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public int Index => Collection?.IndexOf(this) ?? -1;
        internal EditorButtonCollection Collection;
        public event EventHandler Click;
        internal void RaiseClick() => Click?.Invoke(this, EventArgs.Empty);
        void OnChanged() => Collection?.RaiseChanged();
        // The text shown on the plain button that stands for this one.
        internal string GetText()
        {
            if (!string.IsNullOrEmpty(Caption)) return Caption;
            if (ImageOptions.HasImage) return "";
            return Kind switch
            {
                ButtonPredefines.Combo or ButtonPredefines.Down or ButtonPredefines.DropDown => "▾",
                ButtonPredefines.Up or ButtonPredefines.SpinUp => "▴",
                ButtonPredefines.SpinDown => "▾",
                ButtonPredefines.Left or ButtonPredefines.SpinLeft => "◂",
                ButtonPredefines.Right or ButtonPredefines.SpinRight => "▸",
                ButtonPredefines.Close or ButtonPredefines.Delete or ButtonPredefines.Clear => "✕",
                ButtonPredefines.OK => "✓",
                ButtonPredefines.Plus => "+",
                ButtonPredefines.Minus => "−",
                ButtonPredefines.Search => "⌕",
                ButtonPredefines.Redo => "↷",
                ButtonPredefines.Undo => "↶",
                ButtonPredefines.Separator => "",
                _ => "…",
            };
        }
        public void Dispose() { }
    }

    public class EditorButtonCollection : Collection<EditorButton>
    {
        public event EventHandler CollectionChanged;
        internal void RaiseChanged() => CollectionChanged?.Invoke(this, EventArgs.Empty);
        // True while the collection holds only the editor's own default buttons: a full list added at once (as designers write it) takes their place.
        internal bool HoldsDefaults;
        public void AddRange(EditorButton[] buttons) { if (HoldsDefaults) Clear(); foreach (var b in buttons) Add(b); }
        public EditorButton this[string caption] => this.FirstOrDefault(b => b.Caption == caption);
        public int VisibleCount => this.Count(b => b.Visible);
        public void Assign(EditorButtonCollection source)
        {
            Clear();
            foreach (var b in source)
            {
                // The copy leaves out the Appearance, SuperTip and ToolTipAnchor of each source
                // button. DevExpress's Assign copies every button setting.
                var n = new EditorButton(b.Kind, b.Caption) { Enabled = b.Enabled, Visible = b.Visible, IsLeft = b.IsLeft, Width = b.Width, ToolTip = b.ToolTip, Tag = b.Tag, IsDefaultButton = b.IsDefaultButton, Shortcut = b.Shortcut };
                n.ImageOptions.Assign(b.ImageOptions);
                Add(n);
            }
        }
        protected override void InsertItem(int index, EditorButton item) { HoldsDefaults = false; item.Collection = this; base.InsertItem(index, item); RaiseChanged(); }
        protected override void SetItem(int index, EditorButton item) { item.Collection = this; base.SetItem(index, item); RaiseChanged(); }
        protected override void RemoveItem(int index) { HoldsDefaults = false; this[index].Collection = null; base.RemoveItem(index); RaiseChanged(); }
        protected override void ClearItems() { HoldsDefaults = false; foreach (var b in this) b.Collection = null; base.ClearItems(); RaiseChanged(); }
    }


    public enum StringId { OK, Cancel, Yes, No, Abort, Retry, Ignore, CaptionError, InvalidValueText, TextEditMenuCopy, TextEditMenuCut, TextEditMenuPaste, TextEditMenuDelete, TextEditMenuSelectAll, DateEditToday, DateEditClear }

    public class Localizer
    {
        public static Localizer Active { get; set; } = new Localizer();
        /// <summary>
        /// This stub answers fixed Greek texts for a few ids and the enum name for every other id.
        /// DevExpress's default localizer gives an English text for each id.
        /// </summary>
        public virtual string GetLocalizedString(StringId id) => id switch
        {
            StringId.OK => "OK", StringId.Cancel => "Άκυρο", StringId.Yes => "Ναι", StringId.No => "Όχι", StringId.Abort => "Διακοπή",
            StringId.Retry => "Επανάληψη", StringId.Ignore => "Παράβλεψη", StringId.CaptionError => "Σφάλμα", StringId.InvalidValueText => "Μη έγκυρη τιμή",
            StringId.DateEditToday => "Σήμερα", StringId.DateEditClear => "Καθαρισμός", _ => id.ToString(),
        };
    }
}

namespace DevExpress.XtraEditors.Repository
{
    // The Properties of an editor; also the in-place editor of a grid column or tree cell (CreateEditor).
    public class RepositoryItem : Component, ISupportInitialize
    {
        BaseEdit ownerEdit;
        int updateCount;
        public string Name { get; set; }
        public object Tag { get; set; }
        public virtual string EditorTypeName => "BaseEdit";
        protected internal BaseEdit OwnerEdit => ownerEdit;
        internal void SetOwnerEdit(BaseEdit edit) => ownerEdit = edit;
        bool readOnly;
        public bool ReadOnly { get => readOnly; set { readOnly = value; OnPropertiesChanged(); } }
        public bool Enabled { get; set; } = true;
        public bool AllowFocused { get; set; } = true;
        public bool AutoHeight { get; set; } = true;
        public BorderStyles BorderStyle { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public AppearanceObject AppearanceReadOnly { get; } = new AppearanceObject();
        public AppearanceObject AppearanceDisabled { get; } = new AppearanceObject();
        public AppearanceObject AppearanceFocused { get; } = new AppearanceObject();
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public FormatInfo EditFormat { get; } = new FormatInfo();
        /// <summary>
        /// The firing mode and EditValueChangedDelay are only stored here. EditValueChanged is
        /// always raised as soon as SetEditValueCore stores the value, whereas in DevExpress the
        /// Buffered mode holds the event back for the set delay.
        /// </summary>
        public EditValueChangedFiringMode EditValueChangedFiringMode { get; set; }
        public int EditValueChangedDelay { get; set; }
        public DefaultBoolean AllowHtmlDraw { get; set; }
        public DefaultBoolean AllowMouseWheel { get; set; }
        public bool IsDesignMode => DesignMode || (ownerEdit?.IsDesignMode ?? false);
        public new bool DesignMode => base.DesignMode;
        public bool IsLoading { get; private set; }
        public bool IsLockUpdate => updateCount > 0;
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel => DevExpress.LookAndFeel.UserLookAndFeel.Default;

        public event ChangingEventHandler EditValueChanging;
        public event EventHandler EditValueChanged;
        public event CustomDisplayTextEventHandler CustomDisplayText;
        public event EventHandler PropertiesChanged;
        public event EventHandler Modified;
        public event ConvertEditValueEventHandler ParseEditValue;
        public event ConvertEditValueEventHandler FormatEditValue;
        public event KeyEventHandler KeyDown;
        public event EventHandler Click;
        public event EventHandler DoubleClick;
        public event EventHandler Enter;
        public event EventHandler Leave;
        public event CancelEventHandler Validating;

        internal void RaiseEditValueChanging(object sender, ChangingEventArgs e) => EditValueChanging?.Invoke(sender, e);
        internal void RaiseEditValueChanged(object sender, EventArgs e) { EditValueChanged?.Invoke(sender, e); Modified?.Invoke(sender, e); }
        internal void RaiseCustomDisplayText(object sender, CustomDisplayTextEventArgs e) => CustomDisplayText?.Invoke(sender, e);
        internal void RaiseKeyDown(object sender, KeyEventArgs e) => KeyDown?.Invoke(sender, e);
        internal void RaiseClick(object sender) => Click?.Invoke(sender, EventArgs.Empty);
        internal void RaiseDoubleClick(object sender) => DoubleClick?.Invoke(sender, EventArgs.Empty);
        internal void RaiseEnter(object sender) => Enter?.Invoke(sender, EventArgs.Empty);
        internal void RaiseLeave(object sender) => Leave?.Invoke(sender, EventArgs.Empty);
        internal void RaiseValidating(object sender, CancelEventArgs e) => Validating?.Invoke(sender, e);

        // The display text for a value (used by editors and by grid cells): the display format, then CustomDisplayText.
        public virtual string GetDisplayText(object editValue) => GetDisplayText(DisplayFormat, editValue);
        public virtual string GetDisplayText(FormatInfo format, object editValue)
        {
            if (FormatEditValue != null) { var c = new ConvertEditValueEventArgs(editValue); FormatEditValue(this, c); editValue = c.Value; }
            var text = GetDisplayTextCore(format, editValue);
            if (ownerEdit == null && CustomDisplayText != null)
            {
                var e = new CustomDisplayTextEventArgs(editValue, text);
                CustomDisplayText(this, e);
                text = e.DisplayText;
            }
            return text;
        }
        protected virtual string GetDisplayTextCore(FormatInfo format, object editValue) => (format ?? DisplayFormat).GetDisplayText(editValue);
        internal object ParseValue(object value)
        {
            if (ParseEditValue == null) return value;
            var e = new ConvertEditValueEventArgs(value);
            ParseEditValue(this, e);
            return e.Value;
        }

        // Makes a new editor of this kind with a copy of these properties (its events raise this item's events).
        public virtual BaseEdit CreateEditor()
        {
            var info = EditorRegistrationInfo.Default.Editors[EditorTypeName];
            var edit = info?.EditorType != null ? (BaseEdit)Activator.CreateInstance(info.EditorType) : new TextEdit();
            edit.InplaceType = true;
            edit.Properties.Assign(this);
            edit.EditValueChanged += (s, e) => RaiseEditValueChanged(s, e);
            edit.EditValueChanging += (s, e) => RaiseEditValueChanging(s, e);
            return edit;
        }
        public virtual RepositoryItem CreateRepositoryItem() => (RepositoryItem)Activator.CreateInstance(GetType());
        public virtual void Assign(RepositoryItem item)
        {
            if (item == null) return;
            BeginUpdate();
            try
            {
                Name = item.Name; Tag = item.Tag; readOnly = item.readOnly; Enabled = item.Enabled; AutoHeight = item.AutoHeight; BorderStyle = item.BorderStyle;
                Appearance.Assign(item.Appearance); DisplayFormat.Assign(item.DisplayFormat); EditFormat.Assign(item.EditFormat);
                EditValueChangedFiringMode = item.EditValueChangedFiringMode;
                CustomDisplayText += item.CustomDisplayText;
                ParseEditValue += item.ParseEditValue; FormatEditValue += item.FormatEditValue;
                KeyDown += item.KeyDown; Click += item.Click; DoubleClick += item.DoubleClick; Validating += item.Validating;
            }
            finally { EndUpdate(); }
        }
        public virtual void BeginUpdate() => updateCount++;
        public virtual void EndUpdate() { if (--updateCount <= 0) { updateCount = 0; OnPropertiesChanged(); } }
        public void CancelUpdate() { if (updateCount > 0) updateCount--; }
        public virtual void BeginInit() { IsLoading = true; BeginUpdate(); }
        public virtual void EndInit() { IsLoading = false; EndUpdate(); OnLoaded(); }
        protected virtual void OnLoaded() { }
        protected internal virtual void OnPropertiesChanged() { if (updateCount == 0) PropertiesChanged?.Invoke(this, EventArgs.Empty); }
        public virtual void ResetEvents() { }
        public RepositoryItem Clone() { var r = CreateRepositoryItem(); r.Assign(this); return r; }
    }

    public class RepositoryItemCollection : Collection<RepositoryItem>
    {
        public void AddRange(RepositoryItem[] items) { foreach (var i in items) Add(i); }
        public RepositoryItem this[string name] => this.FirstOrDefault(i => i.Name == name);
        public T Add<T>() where T : RepositoryItem, new() { var t = new T(); Add(t); return t; }
        public RepositoryItem Add(string editorTypeName)
        {
            var info = EditorRegistrationInfo.Default.Editors[editorTypeName];
            var item = info?.PropertiesType != null ? (RepositoryItem)Activator.CreateInstance(info.PropertiesType) : new RepositoryItemTextEdit();
            Add(item);
            return item;
        }
    }

    public class PersistentRepository : Component
    {
        public PersistentRepository() { }
        public PersistentRepository(IContainer container) { container?.Add(this); }
        public RepositoryItemCollection Items { get; } = new RepositoryItemCollection();
    }
}

namespace DevExpress.XtraEditors.Registrator
{
    public class EditorClassInfo
    {
        public EditorClassInfo(string name, Type editorType, Type propertiesType, Type viewInfoType, object painter, bool designTimeVisible)
            : this(name, editorType, propertiesType, viewInfoType, painter, designTimeVisible, null, null) { }
        public EditorClassInfo(string name, Type editorType, Type propertiesType, Type viewInfoType, object painter, bool designTimeVisible, Image image)
            : this(name, editorType, propertiesType, viewInfoType, painter, designTimeVisible, image, null) { }
        public EditorClassInfo(string name, Type editorType, Type propertiesType, Type viewInfoType, object painter, bool designTimeVisible, Image image, Type accessibleType)
        {
            Name = name; EditorType = editorType; PropertiesType = propertiesType; ViewInfoType = viewInfoType; Painter = painter; DesignTimeVisible = designTimeVisible; Image = image; AccessibleType = accessibleType;
        }
        public string Name { get; }
        public Type EditorType { get; }
        public Type PropertiesType { get; }
        public Type ViewInfoType { get; }
        public object Painter { get; }
        public bool DesignTimeVisible { get; }
        public Image Image { get; }
        public Type AccessibleType { get; }
        public RepositoryItem CreateRepositoryItem() => (RepositoryItem)Activator.CreateInstance(PropertiesType);
        public BaseEdit CreateEditor() => (BaseEdit)Activator.CreateInstance(EditorType);
    }

    public class EditorClassInfoCollection : Collection<EditorClassInfo>
    {
        public EditorClassInfo this[string name] { get { lock (this) return this.LastOrDefault(i => i.Name == name); } }
        public new void Add(EditorClassInfo info) { lock (this) { if (!this.Any(i => i.Name == info.Name && i.EditorType == info.EditorType)) base.Add(info); } }
        public bool Contains(string name) => this[name] != null;
    }

    public class EditorRegistrationInfo
    {
        static EditorRegistrationInfo defaultInfo;
        public static EditorRegistrationInfo Default => defaultInfo ??= new EditorRegistrationInfo();
        public EditorClassInfoCollection Editors { get; } = new EditorClassInfoCollection();
        EditorRegistrationInfo() { BuiltInEditors.Register(Editors); }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class UserRepositoryItemAttribute : Attribute
    {
        public UserRepositoryItemAttribute(string registerMethodName) { RegisterMethodName = registerMethodName; }
        public string RegisterMethodName { get; }
    }
}

namespace DevExpress.Utils.Menu
{
    /// <summary>
    /// The interface has no members here. DevExpress's menu manager interface declares the methods
    /// that show popup menus, so MenuManager here can hold an object but no menu can be shown
    /// through it.
    /// </summary>
    public interface IDXMenuManager { }
}
