namespace Framework.Win.Controls.Editor.DateRangePicker;

/// <summary>
/// The mask manager RepositoryItemDateRangePicker names for its text; the editors here keep the range
/// as EditValue and write no mask, so it carries no behaviour of its own.
/// </summary>
public class DateRangeMaskManager
{
}
