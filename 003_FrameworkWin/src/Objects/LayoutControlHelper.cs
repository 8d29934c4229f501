/*
 * Static helpers for DevExpress layout controls and editors. Setup resets a layout to its default
 * and then applies the current customer user's saved layout, looked up by object type and control
 * name. CreateControl builds an editor from a type name, and ApplyControlBindings binds an
 * editor's EditValue to the data member named in its Tag.
 */
using DevExpress.XtraLayout;
using Framework.Entities.Users;
using Framework.Win.Extensions;
using System.Windows.Forms;

namespace Framework.Win.Objects {
	public class LayoutControlHelper {
		public static void Init(LayoutControl layoutControl) {
		}

		public static void Setup(LayoutControl layoutControl, Type objectType) {
			// Without an object type or a customer user there is no key for a saved layout, so the
			// control is not even reset to its default.
			if(objectType == null || GlobalVariables.CustomerUser == null) return;

			// The default is restored first, so a missing saved layout still leaves the default
			// arrangement rather than the one shown before.
			layoutControl.SetDefaultLayout();

			UserLayout layout = UserLayout.GetControlLayout(GlobalVariables.CustomerUser.UserRowId, objectType, layoutControl.Name);
			if(string.IsNullOrEmpty(layout?.LayoutXml)) {
				return;
			}

			layoutControl.RestoreLayoutFromXmlString(layout.LayoutXml);

		}

		public static DevExpress.XtraEditors.BaseEdit CreateControl(string typeName) {
			DevExpress.XtraEditors.BaseEdit control = null;
			// Names other than the four cases return null, and callers must check for it.
			switch(typeName) {
				case "TextEdit": {
					control = new DevExpress.XtraEditors.TextEdit();
					break;
				}
				case "MemoEdit": {
					control = new DevExpress.XtraEditors.MemoEdit();
					break;
				}
				case "SpinEdit": {
					control = new DevExpress.XtraEditors.SpinEdit();
					break;
				}
				case "DateEdit": {
					control = new DevExpress.XtraEditors.DateEdit();
					break;
				}
			}
			return control;
		}

		public static void ApplyControlBindings(DevExpress.XtraEditors.BaseEdit control, object dataSource) {
			// Clearing first lets the method be called again; WinForms rejects a second binding to
			// the same EditValue property.
			control.DataBindings.Clear();
			// Formatting is off, and each edit is written back to the data source as soon as the
			// property changes.
			control.DataBindings.Add("EditValue", dataSource, control.Tag?.ToString(), false, DataSourceUpdateMode.OnPropertyChanged);
		}
	}
}
