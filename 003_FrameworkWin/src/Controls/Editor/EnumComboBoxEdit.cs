/*
 * Provides a DevExpress combo box that cannot be typed into and lists the values of an enum type,
 * or an explicit list of enum values. Each value is shown through its
 * LocalizedDescriptionAttribute when it has one. The repository item holds EnumType and EnumList.
 * Setting either one outside design mode refills Items through InitializeContent, which also runs
 * on load and before an editor is created. The text in the edit box and in the dropdown both come
 * from GetLocalizedDescription. With AllowClear set, EndInit adds a Close button that sets the
 * edit value to null.
 */
namespace Framework.Win.Controls.Editor;

using Framework.Attributes;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

/// <summary>
/// Registers the edit's class (embedded editor), item class (repository) and view info class with the
/// editors factory for use at run-time.
/// Available via repository as {EditorName}.
/// </summary>
[UserRepositoryItem(nameof(Register))]
public class RepositoryItemEnumComboBoxEdit : RepositoryItemComboBox
{
    internal const string EditorName = "EnumComboBoxEdit";

    static RepositoryItemEnumComboBoxEdit()
    {
        Register();
    }

    /// <summary>
    /// An explicit subset or ordering of values; when it is non-empty, InitializeContent lists it
    /// instead of all members of EnumType.
    /// </summary>
    private List<System.Enum> _enumList = new List<System.Enum>();

    /// <summary>
    /// May be a nullable enum type, and the underlying enum type is resolved wherever values are
    /// listed or named.
    /// </summary>
    private System.Type? _enumType;

    /// <summary>
    /// Holds the editor set by the owning control, and falls back lazily to OwnerEdit when nothing
    /// was set.
    /// </summary>
    private object? _editor;

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual ComboBoxEdit? Editor
    {
        get
        {
            if (this._editor == null)
            {
                this._editor = base.OwnerEdit;
            }
            return this._editor as ComboBoxEdit;
        }
        set
        {
            this._editor = value;
        }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public bool AllowClear { get; set; }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public System.Type? EnumType
    {
        get => this._enumType;
        set
        {
            this._enumType = value;
            // In the designer the items are not rebuilt, so the setting takes effect when the
            // control loads at run time.
            if (!this.InDesignMode)
            {
                this.InitializeContent();
            }
        }
    }

    /// <summary>
    /// Checks both the repository item's own design mode and the attached editor's, since either
    /// may be set in the designer.
    /// </summary>
    private bool InDesignMode => base.DesignMode || (this.Editor != null && this.Editor.IsDesignMode);

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public List<System.Enum> EnumList
    {
        get => this._enumList;
        set
        {
            this._enumList = value;
            if (!this.InDesignMode)
            {
                this.InitializeContent();
            }
        }
    }

    public RepositoryItemEnumComboBoxEdit()
    {
        // In design mode the custom drawing handlers are not attached.
        if (this.InDesignMode)
        {
            return;
        }

        this.Initialize();
    }

    public RepositoryItemEnumComboBoxEdit(ComboBoxEdit editor)
        : this()
    {
        this.Editor = editor;
    }

    private string GetLocalizedDescription(object? value)
    {
        // Null or DBNull gives an empty string, so an empty value shows no text.
        string? result = "";

        if (value == null || value == System.DBNull.Value)
        {
            return result;
        }

        result = value.ToString();

        if (this.EnumType != null)
        {
            // Accepts both numeric values and enum values: numeric text such as "2" is parsed and
            // named through Enum.GetName, and an enum value is named directly. A numeric value
            // with no matching member gives a null name, which is returned as it is.
            bool isNumeric = int.TryParse(value.ToString(), out _);

            System.Type type = System.Nullable.GetUnderlyingType(this.EnumType) ?? this.EnumType;

            result = System.Enum.GetName(type, isNumeric ? int.Parse(value.ToString()!) : value);

            if (result == null)
            {
                return result;
            }

            // The field is looked up by the resolved name; with no LocalizedDescriptionAttribute
            // the plain member name is returned, and otherwise the attribute's Description
            // replaces it.
            FieldInfo? memberInfo = type.GetField(isNumeric ? result : value.ToString()!);

            if (memberInfo != null)
            {
                LocalizedDescriptionAttribute? attribute = null;

                if (memberInfo.CustomAttributes.Any())
                {
                    attribute = memberInfo.GetCustomAttribute(typeof(LocalizedDescriptionAttribute)) as LocalizedDescriptionAttribute;
                }

                if (attribute == null)
                {
                    return result;
                }

                result = attribute.Description;
            }
        }

        return result;
    }

    private void Initialize()
    {
        this.TextEditStyle = TextEditStyles.DisableTextEditor;
        // Removing the handlers before adding them keeps them attached once even if Initialize
        // runs more than once.
        this.CustomDisplayText -= this.RepositoryItemEnumComboBox_CustomDisplayText;
        this.DrawItem -= this.RepositoryItemEnumComboBox_DrawItem;
        this.CustomDisplayText += this.RepositoryItemEnumComboBox_CustomDisplayText;
        this.DrawItem += this.RepositoryItemEnumComboBox_DrawItem;
    }

    private void RepositoryItemEnumComboBox_DrawItem(Object sender, ListBoxDrawItemEventArgs e)
    {
        // With no EnumType or no item, default drawing is left in place.
        if (this.EnumType == null || e.Item == null)
        {
            return;
        }

        string displayText = this.GetLocalizedDescription(e.Item);

        // The text is offset 3 pixels to the right as padding, while the background below still
        // fills the item's full bounds.
        System.Drawing.Rectangle rect = new System.Drawing.Rectangle(
            e.Bounds.X + 3, // Padding
            e.Bounds.Y,
            e.Bounds.Width,
            e.Bounds.Height);

        // Draw the background
        e.Cache.FillRectangle(e.Appearance.GetBackColorAppearance().GetBackBrush(e.Cache), e.Bounds);

        // Draw the item's text
        e.Cache.DrawString(displayText, e.Appearance.Font, e.Appearance.GetForeColor(), rect, e.Appearance.GetStringFormat());

        // Marking the event handled stops the default item drawing, which would otherwise paint
        // the raw value over this text.
        e.Handled = true;
    }

    private void RepositoryItemEnumComboBox_CustomDisplayText(Object sender, CustomDisplayTextEventArgs e)
    {
        // Without an EnumType the default display text is kept, so a list-only setup shows the
        // values' own text in the edit box.
        if (this.EnumType == null || e.Value == null)
        {
            return;
        }

        e.DisplayText = this.GetLocalizedDescription(e.Value);
    }

    public void InitializeContent()
    {
        // With neither a type nor a list, the existing Items are left untouched rather than
        // cleared.
        if (this.EnumType == null && this.EnumList.Count == 0)
        {
            return;
        }

        // Items are cleared first so that repeated calls, from the setters, OnLoaded and
        // CreateEditor, do not duplicate entries.
        Items.Clear();

        List<System.Enum> enumValues = new List<System.Enum>();

        // Unwraps a nullable enum type to its underlying enum type before its values are read.
        System.Type? enumType = EnumType == null ? null : System.Nullable.GetUnderlyingType(EnumType) ?? EnumType;

        if (enumType != null)
        {
            enumValues = enumType.GetEnumValues().Cast<System.Enum>().OrderBy(t => t.GetHashCode()).ToList();
        }

        // If EnumType is set, AND EnumList has items, the EnumList has precedence over EnumType.
        if (EnumList.Count > 0) 
        {
            enumValues = EnumList;
        }
              
        // The items are enum values, not text, so the selected EditValue is the enum value itself,
        // and its caption comes from the display handlers above.
        Items.AddRange(enumValues);
    }

    protected override void OnLoaded()
    {
        base.OnLoaded();

        // The text editor is disabled again after loading so the user can only pick from the list.
        this.TextEditStyle = TextEditStyles.DisableTextEditor;

        this.InitializeContent();
    }

    public static void Register()
    {
        EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(EditorName,
            typeof(EnumComboBoxEdit),
            typeof(RepositoryItemEnumComboBoxEdit),
            typeof(ComboBoxViewInfo), new ButtonEditPainter(), true, null, typeof(DevExpress.Accessibility.ButtonEditAccessible)
            ));
    }

    public override BaseEdit CreateEditor()
    {
        // Items are filled before the editor is created so a new editor starts with the current
        // enum values.
        this.InitializeContent();

        return base.CreateEditor();
    }

    public override void EndInit()
    {
        base.EndInit();

        // A Close button is added only if none is present yet, so repeated EndInit calls do not
        // stack clear buttons.
        if (AllowClear)
        {
            // Add clear button ..
            if (Buttons.FirstOrDefault(b => b.Kind == ButtonPredefines.Close) == null)
            {
                this.Buttons.Add(new EditorButton(ButtonPredefines.Close));
            }
        }

        this.ButtonClick += this.DoOnButtonClick;
    }

    private void DoOnButtonClick(Object sender, ButtonPressedEventArgs e)
    {
        // Only the Close button clears the value, and other buttons keep their default behavior.
        if (e.Button.Kind.Equals(ButtonPredefines.Close))
        {
            ComboBoxEdit? editor = sender as ComboBoxEdit;

            if (editor == null)
            {
                return;
            }

            // Sets the edit value to null, which the display handler shows as an empty string.
            editor.EditValue = null;
        }
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        this.ButtonClick -= this.DoOnButtonClick;
    }
}
/// <summary>
/// A <see cref="ComboBoxEdit"/> type that works with
/// <see cref="RepositoryItemEnumComboBoxEdit"/> repository item.
/// </summary>
/// <seealso cref="ComboBoxEdit" />
[ToolboxItem(true)]
public class EnumComboBoxEdit : ComboBoxEdit
{
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public new RepositoryItemEnumComboBoxEdit? Properties
    {
        get
        {
            RepositoryItemEnumComboBoxEdit? repository = base.Properties as RepositoryItemEnumComboBoxEdit;

            // Outside design mode, a missing or mismatched repository item is replaced with a new
            // one bound to this editor.
            if (repository == null && !this.IsDesignMode)
            {
                repository = new RepositoryItemEnumComboBoxEdit(this);
            }

            // Rebinds the repository item to this editor on every access so Editor and design-mode
            // checks refer to the current control.
            repository.Editor = this;

            return repository;
        }
    }

    public override string EditorTypeName
    {
        get { return RepositoryItemEnumComboBoxEdit.EditorName; }
    }

    static EnumComboBoxEdit()
    {
        RepositoryItemEnumComboBoxEdit.Register();
    }

    public EnumComboBoxEdit()
    {

    }
}
