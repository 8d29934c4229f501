/*
 * Expression editor control that keeps a color provider and the column collection, and overrides
 * the documentation-pane factory so the base control builds the custom pane with both of them.
 */
using System.ComponentModel;
using DevExpress.Data.Controls.ExpressionEditor;
using DevExpress.DataAccess.UI.ExpressionEditor;
using DevExpress.Utils;

namespace Framework.Win.Controls.Editor.ExpressionEditor
{
    public class CustomExpressionEditorControl : ExpressionEditorControl
    {
        private readonly IExpressionEditorColorProvider _colorProvider;
        private readonly CustomColumnInfoCollection _columns;

        public CustomExpressionEditorControl(IExpressionEditorColorProvider colorProvider, CustomColumnInfoCollection columns)
        {
            _colorProvider = colorProvider;
            _columns = columns;
        }

        protected override ExpressionDocumentationControl CreateDocumentationControl()
        {
            return new CustomExpressionDocumentationControl(_colorProvider, _columns);
        }
    }
}
