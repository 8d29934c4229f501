using DevExpress.XtraGrid.Columns;
using Framework.Win.Controls.Editor;

namespace MelsaTor.Win.Helpers;

/// <summary>Helpers for showing a club's registry in a list.</summary>
public static class RegistryLists
{
    /// <summary>Shows only the code, type, date and subject columns of a registry list, also after its grid is set up again.</summary>
    public static void ShowEssentialColumns(this CollectionEditUserControl list)
    {
        void ShowEssential()
        {
            // Columns are matched by field name, so a renamed field silently hides its column.
            string[] essential = ["RegCode", "RegistryType", "Date", "Subject"];

            foreach (GridColumn column in list.GridView.Columns)
            {
                column.Visible = essential.Contains(column.FieldName);
            }
        }

        ShowEssential();

        // A rebuilt grid starts from its own layout, so reshow the essentials.
        list.ViewSetUp += (s, e) => ShowEssential();
    }
}
