// Stand-in for the group rows of DevExpress XtraGrid's grid view: the rows grouped by the grouped columns, shown as group
// rows (caption, value and group summaries) over their data rows, expanded and collapsed, with group footers, and printed.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class GridView
    {
        // A group: the data rows First..Last (row handles, sorted by the grouped columns) sharing one value of the column
        // grouped at Level, inside the group Parent (an index in groups, -1 at the top).
        sealed class Group
        {
            public int Level, First, Last, Parent;
            public GridColumn Column;
            public string Key;
        }
        readonly List<Group> groups = new List<Group>();
        readonly Dictionary<string, bool> expandedGroups = new Dictionary<string, bool>();
        // What the control shows, in order: data rows and group rows by handle (a group's handle is negative), and the
        // footers of groups.
        readonly List<(int Handle, bool Footer)> shown = new List<(int Handle, bool Footer)>();

        static int GroupHandle(int index) => -index - 1;
        Group GroupOf(int handle) => IsGroupRow(handle) ? groups[-handle - 1] : null;
        public override bool IsGroupRow(int rowHandle) => rowHandle < 0 && rowHandle >= -groups.Count;
        int HandleAt(int index) => index >= 0 && index < shown.Count ? shown[index].Handle : GridControl.InvalidRowHandle;
        bool FooterAt(int index) => index >= 0 && index < shown.Count && shown[index].Footer;
        int IndexOfHandle(int handle) => shown.FindIndex(x => x.Handle == handle && !x.Footer);
        // Dates are grouped by day.
        object GroupValue(int handle, GridColumn column) => GetRowCellValue(handle, column) is DateTime d ? d.Date : GetRowCellValue(handle, column);

        void BuildGroups()
        {
            groups.Clear();
            var grouped = GroupedColumns;
            if (grouped.Count > 0) Split(0, RowCount - 1, 0, -1, "", grouped);
            shown.Clear();
            if (groups.Count == 0) shown.AddRange(Enumerable.Range(0, RowCount).Select(h => (h, false)));
            else shown.AddRange(Order(false));
        }
        void Split(int first, int last, int level, int parent, string key, List<GridColumn> grouped)
        {
            var column = grouped[level];
            for (int start = first, end; start <= last; start = end + 1)
            {
                var value = GroupValue(start, column);
                for (end = start; end < last && CompareValues(GroupValue(end + 1, column), value) == 0; end++) { }
                var group = new Group { Level = level, First = start, Last = end, Parent = parent, Column = column, Key = key + "\u0001" + Convert.ToString(value) };
                groups.Add(group);
                if (level + 1 < grouped.Count) Split(start, end, level + 1, groups.Count - 1, group.Key, grouped);
            }
        }
        // The rows in order under the groups of parent: each group row, then (when expanded, or always when printed) its
        // inner groups or its data rows, then its footer.
        IEnumerable<(int Handle, bool Footer)> Order(bool printing, int parent = -1)
        {
            for (int i = 0; i < groups.Count; i++)
            {
                var group = groups[i];
                if (group.Parent != parent) continue;
                yield return (GroupHandle(i), false);
                var open = printing && OptionsPrint.ExpandAllGroups || GetRowExpanded(GroupHandle(i));
                if (open && group.Level + 1 < GroupCount) foreach (var row in Order(printing, i)) yield return row;
                else if (open) for (int h = group.First; h <= group.Last; h++) yield return (h, false);
                var footer = OptionsView.GroupFooterShowMode == GroupFooterShowMode.VisibleAlways || OptionsView.GroupFooterShowMode == GroupFooterShowMode.VisibleIfExpanded && open;
                if (footer && GroupSummary.Any(item => item.ShowInGroupColumnFooter != null)) yield return (GroupHandle(i), true);
            }
        }
        // The rows as printed and exported: every group expanded as OptionsPrint says.
        internal IEnumerable<(int Handle, bool Footer)> PrintOrder() => groups.Count == 0 ? Enumerable.Range(0, RowCount).Select(h => (h, false)) : Order(true).ToList();

        // "{0}: {1} {2}": the column's caption, the group's value as the column shows it, and the summaries not shown in a
        // group footer.
        internal string GroupText(int handle)
        {
            var group = GroupOf(handle);
            if (group == null) return "";
            var value = GetRowCellDisplayText(group.First, group.Column);
            var summaries = string.Join(", ", GroupSummary.Where(item => item.ShowInGroupColumnFooter == null && item.SummaryType != SummaryItemType.None)
                .Select(item => item.GetDisplayText(Calculate(item, group.First, group.Last))));
            var format = (string.IsNullOrEmpty(GroupFormat) ? "{0}: [#image]{1} {2}" : GroupFormat).Replace("[#image]", "");
            try { return string.Format(format, group.Column.GetCaption(), value, summaries.Length > 0 ? "(" + summaries + ")" : "").Trim(); }
            catch (FormatException) { return value; }
        }
        internal string FooterText(int handle, GridColumn column)
        {
            var group = GroupOf(handle);
            return group == null ? "" : string.Join(" ", GroupSummary.Where(item => item.ShowInGroupColumnFooter == column && item.SummaryType != SummaryItemType.None)
                .Select(item => item.GetDisplayText(Calculate(item, group.First, group.Last))));
        }

        public void ExpandAllGroups() => SetAllExpanded(true);
        public void CollapseAllGroups() => SetAllExpanded(false);
        void SetAllExpanded(bool expand)
        {
            foreach (var group in groups) expandedGroups[group.Key] = expand;
            OnRowsChanged();
        }
        public void ExpandGroupRow(int rowHandle) => SetGroupExpanded(rowHandle, true);
        public void CollapseGroupRow(int rowHandle) => SetGroupExpanded(rowHandle, false);
        void SetGroupExpanded(int rowHandle, bool expand)
        {
            if (GroupOf(rowHandle) is not { } group) return;
            expandedGroups[group.Key] = expand;
            OnRowsChanged();
        }
        public bool GetRowExpanded(int rowHandle) => GroupOf(rowHandle) is { } group && (expandedGroups.TryGetValue(group.Key, out var expanded) ? expanded : OptionsBehavior.AutoExpandAllGroups);
        public int GetChildRowCount(int rowHandle)
        {
            var group = GroupOf(rowHandle);
            if (group == null) return 0;
            var index = -rowHandle - 1;
            return group.Level + 1 < GroupCount ? groups.Count(g => g.Parent == index) : group.Last - group.First + 1;
        }
        public int GetParentRowHandle(int rowHandle)
        {
            if (GroupOf(rowHandle) is { } group) return group.Parent < 0 ? GridControl.InvalidRowHandle : GroupHandle(group.Parent);
            var inner = groups.FindLastIndex(g => g.Level == GroupCount - 1 && g.First <= rowHandle && rowHandle <= g.Last);
            return inner < 0 ? GridControl.InvalidRowHandle : GroupHandle(inner);
        }
        public int GetRowLevel(int rowHandle) => GroupOf(rowHandle)?.Level ?? GroupCount;

        // A group row is drawn across the row: its expand sign, indented by its level, and its text.
        Font groupFont;
        Font GroupFont => groupFont ??= new Font(grid.Font, FontStyle.Bold);
        void FormatGroupCell(DataGridViewCellStyle style)
        {
            style.BackColor = Appearance.GroupRow.BackColor.IsEmpty ? SystemColors.Control : Appearance.GroupRow.BackColor;
            style.Font = GroupFont;
        }
        void PaintGroupRow(DataGridViewRowPostPaintEventArgs e)
        {
            if (FooterAt(e.RowIndex) || GroupOf(HandleAt(e.RowIndex)) is not { } group) return;
            var left = grid.RowHeadersVisible ? grid.RowHeadersWidth : 0;
            var bounds = new Rectangle(left, e.RowBounds.Top, Math.Max(0, e.RowBounds.Width - left), e.RowBounds.Height - 1);
            var selected = grid.CurrentCell?.RowIndex == e.RowIndex;
            using var back = new SolidBrush(selected ? SystemColors.Highlight : Appearance.GroupRow.BackColor.IsEmpty ? SystemColors.Control : Appearance.GroupRow.BackColor);
            e.Graphics.FillRectangle(back, bounds);
            var text = (GetRowExpanded(HandleAt(e.RowIndex)) ? "\u2212 " : "+ ") + GroupText(HandleAt(e.RowIndex));
            bounds.X += 4 + group.Level * 16; bounds.Width -= 4 + group.Level * 16;
            TextRenderer.DrawText(e.Graphics, text, GroupFont, bounds, selected ? SystemColors.HighlightText : SystemColors.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
        }
    }
}
