/*
 * Applies a shared look and behaviour to DevExpress grid views and, in the typed overload, adds
 * filter tools. Init(GridView, bool) sets the navigator, editing, view, filter and find options.
 * Init(GridView, Type, bool) calls it, routes every filter through GridFilterSubstitutor and hooks
 * the right-click menu. A right-click on a column header offers to show duplicate values, and one
 * on a data cell offers to add or exclude that cell's value as a filter.
 */
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Menu;
using DevExpress.Utils.Svg;
using DevExpress.Utils.Text;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Filtering;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Layout.ViewInfo;
using Framework.Win.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using static DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo;
using DevExpress.Xpo.DB;

namespace Framework.Win.Objects
{
    public static class GridViewHelper
    {
        public static void Init(GridView gridView, bool readOnly = true)
        {
            // The navigator is shown, with every navigation and edit button listed below hidden.
            gridView.GridControl.UseEmbeddedNavigator = true;
            gridView.GridControl.EmbeddedNavigator.Buttons.Append.Visible = false;
            gridView.GridControl.EmbeddedNavigator.Buttons.CancelEdit.Visible = false;
            gridView.GridControl.EmbeddedNavigator.Buttons.Edit.Visible = false;
            gridView.GridControl.EmbeddedNavigator.Buttons.EndEdit.Visible = false;
            gridView.GridControl.EmbeddedNavigator.Buttons.First.Visible = false;
            gridView.GridControl.EmbeddedNavigator.Buttons.Last.Visible = false;
            gridView.GridControl.EmbeddedNavigator.Buttons.Next.Visible = false;
            gridView.GridControl.EmbeddedNavigator.Buttons.NextPage.Visible = false;
            gridView.GridControl.EmbeddedNavigator.Buttons.Prev.Visible = false;
            gridView.GridControl.EmbeddedNavigator.Buttons.PrevPage.Visible = false;
            gridView.GridControl.EmbeddedNavigator.Buttons.Remove.Visible = false;

            gridView.FocusRectStyle = DrawFocusRectStyle.RowFullFocus;

            // Both flags follow readOnly, so the view is either fully editable or fully read-only.
            gridView.OptionsBehavior.Editable = !readOnly;
            gridView.OptionsBehavior.ReadOnly = readOnly;
            gridView.OptionsBehavior.SummariesIgnoreNullValues = true;

            gridView.OptionsEditForm.PopupEditFormWidth = 800;

            gridView.OptionsView.ColumnAutoWidth = false;
            gridView.OptionsView.EnableAppearanceEvenRow = true;
            gridView.OptionsView.EnableAppearanceOddRow = false;
            gridView.OptionsView.FilterCriteriaDisplayStyle = FilterCriteriaDisplayStyle.Text;
            gridView.OptionsView.ShowAutoFilterRow = false;
            gridView.OptionsView.ShowButtonMode = ShowButtonModeEnum.ShowAlways;
            gridView.OptionsView.ShowFooter = false;
            gridView.OptionsView.ShowGroupPanel = false;
            gridView.OptionsView.ShowHorizontalLines = DefaultBoolean.True;
            gridView.OptionsView.ShowVerticalLines = DefaultBoolean.True;
            gridView.OptionsView.ShowIndicator = true;

            gridView.OptionsFilter.ColumnFilterPopupMode = ColumnFilterPopupMode.Classic;
            gridView.OptionsFilter.DefaultFilterEditorView = FilterEditorViewMode.VisualAndText;

            // The find panel stays open and searches on an explicit find request rather than while
            // typing.
            gridView.OptionsFind.AlwaysVisible = true;
            gridView.OptionsFind.FindMode = FindMode.FindClick;

            gridView.OptionsDetail.EnableMasterViewMode = false;
        }

        /// <summary>
        /// Handlers are added on every call, so calling this twice on one view attaches them twice
        /// and duplicates the menu items.
        /// </summary>
        public static void Init(GridView gridView, Type objectType, bool readOnly = true)
        {
            Init(gridView, readOnly);

            gridView.SubstituteFilter += (_, e) =>
            {
                e.Filter = GridFilterSubstitutor.Substitute(e.Filter);
            };

            gridView.PopupMenuShowing += GridView_PopupMenuShowing;
        }

        private static void GridView_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            GridView view = sender as GridView;
            // Data rows take precedence. Header clicks get the duplicates item, and every other
            // area keeps its default menu.
            if (e.HitInfo.InDataRow)
            {
                ProcessDataRowRightClick(view, e);
                return;
            }

            if (!e.HitInfo.InColumn)
            {
                return;
            }

            ProcessColumnRightClick(view, e);
        }

        private static void ProcessColumnRightClick(GridView view, PopupMenuShowingEventArgs e)
        {
            GridColumn column = e.HitInfo.Column;
            DXMenuItem item = new(Localization.Controls.GridView.ShowDuplicates);

            item.Click += (s, a) =>
            {
                Cursor.Current = Cursors.WaitCursor;

                // Clears the filter and the grouping first, so RowCount and the row handles cover
                // every row as a plain data row.
                view.ActiveFilterCriteria = CriteriaOperator.Parse("");
                view.GroupedColumns.ToList().ForEach(col =>
                {
                    col.UnGroup();
                });

                // The criteria starts empty, and each duplicated value is OR-ed onto it.
                CriteriaOperator filterCriteria = CriteriaOperator.Parse("", []);
                List<object> processedValues = [];
                // This is a pairwise scan, quadratic in rows: for each non-empty value not yet
                // recorded, it looks ahead for an equal later value. For values A, B, A, C, B the
                // result is Field = A or Field = B, which shows the four A and B rows.
                for (int i = 0; i < view.RowCount; i++)
                { 
                    object value1 = view.GetRowCellValue(i, column);
                    // Null values and values whose text is empty are never treated as duplicates.
                    if (string.IsNullOrEmpty(value1?.ToString()) || processedValues.Contains(value1))
                    {
                        continue;
                    }

                    for (int j = i + 1; j < view.RowCount; j++)
                    {
                        object value2 = view.GetRowCellValue(j, column);
                        // Equality uses object.Equals on the cell values, so it follows each
                        // type's own equality.
                        if (string.IsNullOrEmpty(value2?.ToString()) || !value1.Equals(value2)) 
                        {
                            continue;
                        }

                        CriteriaOperator filterValue = CriteriaOperator.Parse(column.FieldName + " = ?", value1);
                        filterCriteria = CriteriaOperator.Or(filterCriteria, filterValue);
                        processedValues.Add(value1);
                        // One match is enough; the value is recorded so its later rows are
                        // skipped.
                        break;
                    }
                }

                view.ActiveFilterCriteria = filterCriteria;
                // Grouping by the column puts the rows of each duplicated value under their own
                // group row.
                column.Group();

                Cursor.Current = Cursors.Default;
            };
            e.Menu.Items.Add(item);
        }

        private static void ProcessDataRowRightClick(GridView view, PopupMenuShowingEventArgs e)
        {
            // The value comes from the row and cell that were right-clicked.
            string fieldName = e.HitInfo.Column?.FieldName;
            if (string.IsNullOrEmpty(fieldName))
            {
                return;
            }

            object fieldValue = view.GetRowCellValue(e.HitInfo.RowHandle, e.HitInfo.Column);

            DXMenuItem addItem = new(string.Format(Localization.Controls.GridView.AddAsFilter, fieldValue));
            addItem.Click += (s, e1) =>
            {
                // Adds the value with AND, so repeated use narrows the current filter further.
                view.ActiveFilterCriteria = CriteriaOperator.And(view.ActiveFilterCriteria, CriteriaOperator.Parse(fieldName + " = ?", fieldValue));
            };
            e.Menu.Items.Add(addItem);

            DXMenuItem removeItem = new(string.Format(Localization.Controls.GridView.RemoveFromFilter, fieldValue));

            removeItem.Click += (s, e1) =>
            {
                // ISNULL maps null cells to an empty string, so rows with no value stay visible
                // when a non-empty value is excluded. Excluding Paris from City keeps rows with
                // other cities and rows with no city.
                view.ActiveFilterCriteria = CriteriaOperator.And(view.ActiveFilterCriteria, CriteriaOperator.Parse("ISNULL(" + fieldName + ", '') <> ?", fieldValue));
            };
            e.Menu.Items.Add(removeItem);
        }
    }
}
