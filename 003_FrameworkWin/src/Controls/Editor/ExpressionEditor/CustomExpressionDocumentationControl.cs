/*
 * Documentation pane for the expression editor. The color provider goes to the base control, and
 * the column collection shared with the editor is kept in a field.
 */
using DevExpress.Data.Controls.ExpressionEditor;
using DevExpress.DataAccess.UI.ExpressionEditor;
using DevExpress.DataAccess.UI.Native;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;

namespace Framework.Win.Controls.Editor.ExpressionEditor
{
    public class CustomExpressionDocumentationControl : ExpressionDocumentationControl
    {

        private readonly CustomColumnInfoCollection _columns;
        public CustomExpressionDocumentationControl(IExpressionEditorColorProvider colorProvider, CustomColumnInfoCollection columns) : base(colorProvider)
        {
            _columns = columns;
        }
    }
}
