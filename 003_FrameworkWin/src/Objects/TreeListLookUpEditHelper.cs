/*
 * Makes a TreeListLookUpEdit clearable. Init allows null, shows empty text for null and adds a
 * Delete button; clicking that button sets EditValue to null. Calling Init twice adds a second
 * button and a second handler.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using System.Windows.Forms;

namespace Framework.Win.Objects {
	public static class TreeListLookUpEditHelper {
		public static void Init(TreeListLookUpEdit tllue) {
			tllue.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
			tllue.Properties.NullText = "";
			tllue.Properties.Buttons.Add(new EditorButton(ButtonPredefines.Delete));
			tllue.ButtonClick += Glue_ButtonClick;
		}
		static void Glue_ButtonClick(object sender, ButtonPressedEventArgs e) {
			var lue = sender as TreeListLookUpEdit;
			if(e.Button.Kind == ButtonPredefines.Delete) lue.EditValue = null;
		}
	}
}
