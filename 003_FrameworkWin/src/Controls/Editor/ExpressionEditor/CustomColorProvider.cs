using DevExpress.DataAccess.UI.Native.ExpressionEditor;
using DevExpress.Skins;

namespace Framework.Win.Controls.Editor.ExpressionEditor {
    /// <summary>
    /// <see cref="ExpressionEditorColorProvider"/> created for a given skin provider.
    /// </summary>
    public class CustomColorProvider : ExpressionEditorColorProvider {
		/// <summary>
		/// Only forwards the skin provider to the base colour provider.
		/// </summary>
		public CustomColorProvider(ISkinProvider lookAndFeel) : base(lookAndFeel) {
		}
	}
}
