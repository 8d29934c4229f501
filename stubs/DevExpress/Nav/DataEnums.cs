// Stand-in for DevExpress.Data: sort, summary and unbound-column enums and the custom summary arguments shared by grid and tree list.
namespace DevExpress.Data
{
    public enum ColumnSortOrder { None, Ascending, Descending }
    public enum UnboundColumnType { Bound, Integer, Decimal, DateTime, String, Boolean, Object }
    public enum SummaryItemType { Sum, Min, Max, Count, Average, Custom, None }
    public enum SummaryMode { Mixed, AllRows, Selection }
    public enum CustomSummaryProcess { Start, Calculate, Finalize }
    public enum ColumnGroupInterval { Default, Value, Date, DateMonth, DateYear, DateRange, Alphabetical, DisplayText }
    public enum UnboundExpressionMode { Default, UseDisplayText }

    public class CustomSummaryEventArgs : EventArgs
    {
        public object Item { get; set; }
        public CustomSummaryProcess SummaryProcess { get; set; }
        public object TotalValue { get; set; }
        public bool TotalValueReady { get; set; }
        public object FieldValue { get; set; }
        public int RowHandle { get; set; }
        public object Row { get; set; }
        /// <summary>
        /// In this stub IsTotalSummary is a settable flag that starts as true; in DevExpress it is
        /// read-only and set by the control raising the event.
        /// </summary>
        public bool IsTotalSummary { get; set; } = true;
        public bool IsGroupSummary => !IsTotalSummary;
        public int GroupRowHandle { get; set; }
        public int GroupLevel { get; set; }
    }
    public delegate void CustomSummaryEventHandler(object sender, CustomSummaryEventArgs e);
}
