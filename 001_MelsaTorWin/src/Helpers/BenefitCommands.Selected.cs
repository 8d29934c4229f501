using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraGrid.Views.Grid;

namespace MelsaTor.Win.Helpers
{
    public static partial class BenefitCommands
    {
        /// <summary>The rows ticked (selected) in a view made by <see cref="TickGrid"/>, in row order.</summary>
        internal static List<T> Selected<T>(GridView view) =>
            view.GetSelectedRows().OrderBy(handle => handle).Select(handle => view.GetRow(handle)).OfType<T>().ToList();
    }
}
