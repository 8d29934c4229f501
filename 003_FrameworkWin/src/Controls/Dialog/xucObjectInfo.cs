/*
 * Fills the dialog's text boxes with a snapshot of the context around a given user control: the
 * database connection, the hosting form and control types, the session and loaded object type, and
 * the focused editor with the property it is bound to. The constructor builds the designer layout
 * first, then stores the control and calls LoadData once, so the fields reflect the state at
 * construction and are not refreshed afterward.
 */
using DevExpress.Utils.Extensions;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Customization;
using DevExpress.XtraLayout.Utils;
using Framework.Attributes;
using Framework.Win.Controls.Base;
using Framework.Win.Controls.Grid;
using System.Windows.Forms;
using LayoutGroup = DevExpress.XtraLayout.LayoutGroup;
using Size = System.Drawing.Size;
using System.Reflection;

namespace Framework.Win.Controls.Dialog
{
    [ClassSettings(false, "SvgImages/Icon Builder/Actions_Info.svg")]
    [HelpPage(nameof(HelpPages.records), "layout")]
    public partial class xucObjectInfo : DialogUserControl
    {
        readonly BaseUserControl _control;

        public xucObjectInfo(BaseUserControl control)
        {
            InitializeComponent();
            _control = control;
            LoadData();
        }

        private void LoadData()
        {
            teDatasource.Text = GlobalVariablesWin.DatabaseConfiguration?.DataSource;
            teDatabaseName.Text = GlobalVariablesWin.DatabaseConfiguration?.InitialCatalog;

            // FindForm returns null when the control has no parent form, which leaves the form
            // field empty.
            teForm.Text = _control.FindForm()?.GetType()?.FullName;
            teUserControl.Text = _control.GetType().FullName;

            teSession.Text = _control.Session.ToString();
            teLoadedObjectType.Text = _control.LoadedObjectType.FullName;

            // Resolve the editor: a layout control hands focus to its own active control, and an
            // inner mask box is replaced by its parent editor, whose Name and Tag are what the
            // rest of this method reads.
            Control ctrl = _control.ActiveControl;
            if (ctrl is LayoutControl layoutControl)
            {
                ctrl = layoutControl.ActiveControl;
            }

            if (ctrl is TextBoxMaskBox)
            {
                ctrl = ctrl.Parent;
            }

            if (ctrl != null)
            {
                teEditor.Text = ctrl.Name;
            }

            if (_control is EditUserControl edit)
            {
                teLoadedObject.Text = edit.LoadedObject.ToString();
                // The editor's Tag is used as a property name on the loaded object type; an empty
                // or unmatched Tag leaves both property fields blank.
                var tag = ctrl?.Tag as string;
                if (ctrl != null && !string.IsNullOrEmpty(tag))
                {
                    var prop = _control.LoadedObjectType.GetProperty(tag);
                    if (prop != null)
                    {
                        teProperty.Text = prop.Name;
                        tePropertyType.Text = prop.PropertyType.FullName;
                    }
                }
            }
            else if (_control is xucGrid xg && ctrl != null)
            {
                // Grids take the property from the focused column's FieldName and the object from
                // the focused row instead of the editor's Tag.
                var column = xg.GridView.FocusedColumn;
                teLoadedObject.Text = xg.GridView.GetFocusedRow()?.ToString();
                var prop = _control.LoadedObjectType.GetProperty(column.FieldName);
                if (prop != null)
                {
                    teProperty.Text = prop.Name;
                    tePropertyType.Text = prop.PropertyType.FullName;
                }
            }
        }
    }
}
