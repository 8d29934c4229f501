using DevExpress.XtraGrid.Views.Grid;

namespace MelsaTor.Win.Helpers;

public static partial class MemberDuesCommands
{
  /// <summary>The rows ticked in the dialog's grid.</summary>
  private static List<Row> Ticked(GridView view) => BenefitCommands.Selected<Row>(view);
}
