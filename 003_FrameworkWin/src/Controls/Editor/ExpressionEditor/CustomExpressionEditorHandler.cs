/*
 * Opens the modal expression editor. It builds the column tree for a datasource type, converts
 * stored field names in the expression to display names, runs the editor, and on confirmation
 * converts the edited text back to field names. The column collection and its session are disposed
 * before returning, and the wait cursor is restored in a finally block.
 */
using DevExpress.Data.Controls.ExpressionEditor;
using DevExpress.DataAccess.ExpressionEditor;
using DevExpress.DataAccess.UI.ExpressionEditor;
using DevExpress.LookAndFeel;
using Framework.Automations;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Framework.Win.Controls.Editor.ExpressionEditor
{

    public static class CustomExpressionEditorHandler
    {
        /// <summary>
        /// Returns whether the user confirmed; newExpressionString receives the converted result,
        /// or the input unchanged on cancel.
        /// </summary>
        public static bool ShowExpressionEditor(Control ownerControl,
            Type datasourceType, string expressionString,
            out string newExpressionString, List<ObjectProperty> columns = null, List<ParameterInfo> variables = null, bool includeNonPersistent = false)
        {
            bool res = false;
            Cursor.Current = Cursors.WaitCursor;
            GC.Collect();

            CustomColumnInfoCollection columnInfoCollection;
            // Without a type the collection stays empty, so no columns appear and both conversions
            // leave the expression unchanged.
            if (datasourceType == null)
            {
                columnInfoCollection = new CustomColumnInfoCollection();
            }

            else
            {
                columnInfoCollection = new CustomColumnInfoCollection(datasourceType, includeNonPersistent);
            }

            // Disposing here clears the tree and releases its XPO session even if the editor
            // throws.
            using (columnInfoCollection)
            {
                newExpressionString = string.Empty;
                try
                {
                    CustomColorProvider colorProvider = new CustomColorProvider(UserLookAndFeel.Default);
                    ExpressionEditorContext expressionEditorContext = ExpressionEditorContextHelper.CreateContext(true, false, colorProvider);
                    // The same collection feeds the editor's column list, the validator and both
                    // name conversions.
                    expressionEditorContext.Columns.AddRange(columnInfoCollection);

                    if (variables != null)
                    {
                        expressionEditorContext.Parameters.AddRange(variables);
                    }

                    if (datasourceType != null)
                    {
                        // Validation against the columns is set up only when a type was given.
                        expressionEditorContext.CriteriaOperatorValidatorProvider = new CustomValidatorProvider(columnInfoCollection);
                    }

                    using (ExpressionEditorControl expressionEditor = new ExpressionEditorControl())
                    {
                        // The editor works on display names; field names are restored only after
                        // confirmation.
                        string expression = columnInfoCollection.ParseExpressionConvertFieldNameToName(expressionString);

                        using (CustomExpressionEditorView view = new CustomExpressionEditorView(UserLookAndFeel.Default, expressionEditor, ownerControl))
                        {
                            try
                            {
                                ExpressionEditorModel model = new ExpressionEditorModel(expression);
                                ExpressionEditorPresenter presenter = new ExpressionEditorPresenter(model, view, s => null, expressionEditorContext);
                                presenter.InitView();
                                res = presenter.Run();

                                if (res)
                                {
                                    newExpressionString = columnInfoCollection.ParseExpressionConvertNameToFieldName(model.ExpressionString);
                                }
                                else
                                {
                                    // On cancel the original text is returned, not the converted
                                    // one.
                                    newExpressionString = expressionString;
                                }
                            }
                            finally
                            {
                                // Closed in finally so the view is shut even when the presenter
                                // throws.
                                view.Close();
                            }
                        }
                    }
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }

            GC.Collect();
            return res;
        }

    }
}
