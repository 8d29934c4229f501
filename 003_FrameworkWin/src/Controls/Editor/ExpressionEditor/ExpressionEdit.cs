/*
 * Pairs a ButtonEdit subclass with its repository item and registers both under the name
 * ExpressionEdit in the DevExpress editor registry. A click on the button first raises
 * BeforeEditorShow on the item, so its owner can fill Columns and Variables. It then passes the
 * current Text and the item's settings to CustomExpressionEditorHandler.ShowExpressionEditor. Only
 * a true result writes the returned expression back as EditValue.
 */
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using Framework.Automations;

namespace Framework.Win.Controls.Editor.ExpressionEditor;

/// <summary>
/// A text editor of a criteria expression whose button opens the expression editor over the
/// columns and variables its properties hold.
/// </summary>
public class ExpressionEdit : ButtonEdit
{
    /// <summary>
    /// Registers the editor before the first instance is created, so the registry knows the name
    /// the instance reports.
    /// </summary>
    static ExpressionEdit()
    {
        RepositoryItemExpressionEdit.RegisterExpressionEdit();
    }

    public ExpressionEdit()
    {
        ButtonClick += (s, e) =>
        {
            // Raised before any of the item's properties are read, so values set by a handler are
            // the ones passed to the expression editor.
            Properties.RaiseBeforeEditorShow(Properties);
            // The current Text is the starting expression. When the call returns false, EditValue
            // keeps its old value.
            if (CustomExpressionEditorHandler.ShowExpressionEditor(this, Properties.ObjectType, Text, out string expression,
                    Properties.Columns, Properties.Variables, Properties.IncludeNonPersistentProperties))
            {
                EditValue = expression;
            }
        };
    }

    /// <summary>
    /// It must match the item's EditorTypeName and the registered name, or the editor and its item
    /// are not linked in the registry.
    /// </summary>
    public override string EditorTypeName => RepositoryItemExpressionEdit.CustomEditName;

    /// <summary>
    /// Hides the base Properties with the typed item. The as cast gives null when the item is of
    /// another type.
    /// </summary>
    public new RepositoryItemExpressionEdit Properties => base.Properties as RepositoryItemExpressionEdit;
}

[UserRepositoryItem("RegisterExpressionEdit")]
public class RepositoryItemExpressionEdit : RepositoryItemButtonEdit
{
    public const string CustomEditName = "ExpressionEdit";

    static RepositoryItemExpressionEdit()
    {
        RegisterExpressionEdit();
    }

    public static void RegisterExpressionEdit()
    {
        // Both static constructors call this method, and this check keeps the name from being
        // added a second time.
        if (EditorRegistrationInfo.Default.Editors[CustomEditName] is null)
        {
            // Reuses ButtonEdit's view info and painter, so the editor is drawn and laid out like
            // a plain button edit.
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(CustomEditName, typeof(ExpressionEdit), typeof(RepositoryItemExpressionEdit),
                typeof(ButtonEditViewInfo), new ButtonEditPainter(), true, null));
        }
    }

    public override string EditorTypeName => CustomEditName;

    public List<ObjectProperty> Columns { get; set; }
    public bool IncludeNonPersistentProperties { get; set; }
    public Type ObjectType { get; set; }
    public List<DevExpress.Data.Controls.ExpressionEditor.ParameterInfo> Variables { get; set; }

    /// <summary>
    /// Raised before the expression editor opens, so its owner can fill the columns and variables.
    /// </summary>
    public event EventHandler BeforeEditorShow;

    /// <summary>
    /// ExpressionEdit passes its item as the sender, so handlers receive the repository item and
    /// not the editor control.
    /// </summary>
    internal void RaiseBeforeEditorShow(object sender) => BeforeEditorShow?.Invoke(sender, EventArgs.Empty);
}
