// Stand-in for DevExpress XtraEditors calendar: a drawn month calendar (one or more months) with a focused date, selected ranges, hot date and commit.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Calendar;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Calendar
{
    public enum CalendarHitInfoType { None, Cell, PrevMonth, NextMonth, Today, Clear }
    public class CalendarHitInfo
    {
        public CalendarHitInfo(Point point) { HitPoint = point; }
        public Point HitPoint { get; }
        public CalendarHitInfoType HitTest { get; internal set; }
        public DateTime HitDate { get; internal set; }
        public bool InCell => HitTest == CalendarHitInfoType.Cell;
    }
    public class CustomDrawDayNumberCellEventArgs : EventArgs
    {
        public CustomDrawDayNumberCellEventArgs(Graphics graphics, Rectangle bounds, DateTime date, AppearanceObject style, bool selected)
        { Graphics = graphics; Bounds = bounds; Date = date; Style = style; Selected = selected; }
        public Graphics Graphics { get; }
        public Rectangle Bounds { get; }
        public DateTime Date { get; }
        public AppearanceObject Style { get; }
        public bool Selected { get; }
        public bool Handled { get; set; }
    }
    public delegate void CustomDrawDayNumberCellEventHandler(object sender, CustomDrawDayNumberCellEventArgs e);
}

namespace DevExpress.XtraEditors.Controls
{
    public class DateRange
    {
        public DateRange(DateTime startDate, DateTime endDate) { StartDate = startDate; EndDate = endDate; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public bool Contains(DateTime date) => date.Date >= StartDate.Date && date.Date <= EndDate.Date;
        public override string ToString() => $"{StartDate:d} - {EndDate:d}";
    }

    // The selected ranges of a calendar; changes repaint it (once, between BeginUpdate and EndUpdate).
    public class DateRangeCollection : Collection<DateRange>
    {
        int updateCount;
        public DateRangeCollection(CalendarControlBase owner) { Owner = owner; }
        protected CalendarControlBase Owner { get; }
        public void BeginUpdate() => updateCount++;
        public void EndUpdate() { if (--updateCount <= 0) { updateCount = 0; Changed(); } }
        void Changed() { if (updateCount == 0) Owner?.Invalidate(); }
        public virtual bool IsDateSelected(DateTime date) => this.Any(r => r.Contains(date));
        protected override void InsertItem(int index, DateRange item) { base.InsertItem(index, item); Changed(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); Changed(); }
        protected override void SetItem(int index, DateRange item) { base.SetItem(index, item); Changed(); }
        protected override void ClearItems() { base.ClearItems(); Changed(); }
    }

    // Decides whether mouse clicks and drags change the calendar's selection.
    public class CalendarSelectionManager
    {
        public CalendarSelectionManager(CalendarControlBase calendar) { Calendar = calendar; }
        protected CalendarControlBase Calendar { get; }
        protected internal virtual bool CanUpdateSelectionOnMouseDown(CalendarHitInfo hitInfo) => hitInfo.InCell;
        protected internal virtual bool CanUpdateSelectionOnMouseMove(CalendarHitInfo hitInfo) => hitInfo.InCell && Calendar.SelectionMode == CalendarSelectionMode.Multiple;
    }
}

namespace DevExpress.XtraEditors
{
    // Draws ColumnCount x RowCount months from the first shown month; a click focuses a day, its release commits it.
    public class CalendarControlBase : Control
    {
        const int CellW = 30, CellH = 22, HeaderH = 24, WeekH = 20, Pad = 6, FooterH = 28;
        DateTime dateTime = DateTime.Today, firstMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
        DateTime? hotDate;
        CalendarSelectionManager selectionManager;
        public CalendarControlBase()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.Selectable | ControlStyles.UserPaint, true);
            BackColor = SystemColors.Window;
            SelectedRanges = CreateSelectedRanges();
        }
        public DateRangeCollection SelectedRanges { get; }
        protected virtual DateRangeCollection CreateSelectedRanges() => new DateRangeCollection(this);
        protected virtual CalendarSelectionManager CreateSelectionManager() => new CalendarSelectionManager(this);
        CalendarSelectionManager SelectionManager => selectionManager ??= CreateSelectionManager();
        public DateTime DateTime
        {
            get => dateTime;
            set
            {
                if (value < MinValue && MinValue != DateTime.MinValue) value = MinValue;
                if (value > MaxValue && MaxValue != DateTime.MinValue) value = MaxValue;
                if (dateTime == value) return;
                dateTime = value;
                EnsureVisible(value);
                Invalidate();
                DateTimeChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        object editValue;
        public object EditValue
        {
            get => editValue;
            set
            {
                editValue = value;
                if (value is DateTime d) DateTime = d;
                if (SyncSelectionWithEditValue) { SelectedRanges.BeginUpdate(); SelectedRanges.Clear(); if (value is DateTime v) SelectedRanges.Add(new DateRange(v.Date, v.Date)); SelectedRanges.EndUpdate(); }
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        public DateTime? HotDate => hotDate;
        public bool SyncSelectionWithEditValue { get; set; } = true;
        public CalendarSelectionMode SelectionMode { get; set; }
        public DateTime MinValue { get; set; }
        public DateTime MaxValue { get; set; }
        public DayOfWeek FirstDayOfWeek { get; set; } = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
        public int ColumnCount { get; set; } = 1;
        public int RowCount { get; set; } = 1;
        public DefaultBoolean HighlightTodayCell { get; set; }
        public DefaultBoolean ShowMonthNavigationButtons { get; set; }
        public bool ShowToday { get; set; } = true;
        public bool ShowClear { get; set; } = true;
        /// <summary>
        /// The stub only stores CalendarTimeEditing, CalendarTimeProperties and TimeEditWidth and
        /// never draws a time editor, unlike DevExpress, whose calendar shows a time editor beside
        /// the months when time editing is on.
        /// </summary>
        public DefaultBoolean CalendarTimeEditing { get; set; }
        public RepositoryItemTimeEdit CalendarTimeProperties { get; } = new RepositoryItemTimeEdit();
        public int TimeEditWidth { get; set; }
        public event EventHandler DateTimeChanged;
        public event EventHandler EditValueChanged;
        public event EventHandler DateTimeCommit;
        public event CustomDrawDayNumberCellEventHandler CustomDrawDayNumberCell;

        // Takes the calendar settings of a date editor's properties.
        protected virtual void AssignProperties(RepositoryItemDateEdit item)
        {
            if (item == null) return;
            ColumnCount = Math.Max(1, item.ColumnCount); RowCount = Math.Max(1, item.RowCount);
            HighlightTodayCell = item.HighlightTodayCell; ShowToday = item.ShowToday; ShowClear = item.ShowClear; ShowMonthNavigationButtons = item.ShowMonthNavigationButtons;
            MinValue = item.MinValue; MaxValue = item.MaxValue; FirstDayOfWeek = item.FirstDayOfWeek; SelectionMode = item.SelectionMode;
            CalendarTimeEditing = item.CalendarTimeEditing; TimeEditWidth = item.TimeEditWidth; CalendarTimeProperties.Assign(item.CalendarTimeProperties);
            if (item.Appearance.Options.UseFont) Font = item.Appearance.Font;
            Invalidate();
        }
        protected virtual bool GetHasRaiseCustomDrawDayNumberCellSubscribers() => CustomDrawDayNumberCell != null;
        protected virtual void RaiseCustomDrawDayNumberCell(CustomDrawDayNumberCellEventArgs e) => CustomDrawDayNumberCell?.Invoke(this, e);
        protected virtual void OnDateTimeCommit(object value)
        {
            if (value is DateTime d) DateTime = d;
            EditValue = value;
            DateTimeCommit?.Invoke(this, EventArgs.Empty);
        }
        public virtual void ResetState(object editDate, DateTime dateTime)
        {
            hotDate = null;
            editValue = editDate;
            this.dateTime = dateTime;
            firstMonth = new DateTime(dateTime.Year, dateTime.Month, 1);
            Invalidate();
        }

        void EnsureVisible(DateTime d)
        {
            var m = new DateTime(d.Year, d.Month, 1);
            var count = ColumnCount * RowCount;
            if (m < firstMonth) firstMonth = m;
            else if (m >= firstMonth.AddMonths(count)) firstMonth = m.AddMonths(1 - count);
        }
        Size MonthSize => new Size(CellW * 7 + Pad * 2, HeaderH + WeekH + CellH * 6 + Pad);
        bool HasFooter => ShowToday || ShowClear;
        public override Size GetPreferredSize(Size proposedSize) => new Size(MonthSize.Width * ColumnCount, MonthSize.Height * RowCount + (HasFooter ? FooterH : 0));
        Rectangle MonthBounds(int index) => new Rectangle(new Point(index % ColumnCount * MonthSize.Width, index / ColumnCount * MonthSize.Height), MonthSize);
        DateTime FirstCell(DateTime month) => month.AddDays(-(((int)month.DayOfWeek - (int)FirstDayOfWeek + 7) % 7));
        Rectangle TodayBounds => new Rectangle(Pad, RowCount * MonthSize.Height + 3, 90, FooterH - 6);
        Rectangle ClearBounds => new Rectangle(Pad + (ShowToday ? 96 : 0), RowCount * MonthSize.Height + 3, 90, FooterH - 6);

        public CalendarHitInfo CalcHitInfo(Point p)
        {
            var hit = new CalendarHitInfo(p);
            if (HasFooter && p.Y >= RowCount * MonthSize.Height)
            {
                if (ShowToday && TodayBounds.Contains(p)) hit.HitTest = CalendarHitInfoType.Today;
                else if (ShowClear && ClearBounds.Contains(p)) hit.HitTest = CalendarHitInfoType.Clear;
                return hit;
            }
            var index = p.Y / MonthSize.Height * ColumnCount + p.X / MonthSize.Width;
            if (p.X < 0 || p.Y < 0 || p.X >= MonthSize.Width * ColumnCount || index >= ColumnCount * RowCount) return hit;
            var mb = MonthBounds(index);
            var month = firstMonth.AddMonths(index);
            var local = new Point(p.X - mb.X, p.Y - mb.Y);
            if (local.Y < HeaderH)
            {
                if (index == 0 && local.X < Pad + 24) hit.HitTest = CalendarHitInfoType.PrevMonth;
                else if (index == ColumnCount - 1 && local.X > mb.Width - Pad - 24) hit.HitTest = CalendarHitInfoType.NextMonth;
                return hit;
            }
            var cy = local.Y - HeaderH - WeekH; var cx = local.X - Pad;
            if (cy < 0 || cx < 0 || cx >= CellW * 7 || cy >= CellH * 6) return hit;
            var date = FirstCell(month).AddDays(cy / CellH * 7 + cx / CellW);
            if (date.Month != month.Month) return hit;
            if ((MinValue != DateTime.MinValue && date < MinValue.Date) || (MaxValue != DateTime.MinValue && date > MaxValue.Date)) return hit;
            hit.HitTest = CalendarHitInfoType.Cell; hit.HitDate = date;
            return hit;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var g = e.Graphics;
            var culture = CultureInfo.CurrentCulture;
            using var bold = new Font(Font, FontStyle.Bold);
            var custom = GetHasRaiseCustomDrawDayNumberCellSubscribers();
            for (int index = 0; index < ColumnCount * RowCount; index++)
            {
                var mb = MonthBounds(index);
                var month = firstMonth.AddMonths(index);
                var header = new Rectangle(mb.X, mb.Y, mb.Width, HeaderH);
                TextRenderer.DrawText(g, culture.TextInfo.ToTitleCase(month.ToString("MMMM yyyy", culture)), bold, header, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                if (ShowMonthNavigationButtons != DefaultBoolean.False)
                {
                    if (index == 0) TextRenderer.DrawText(g, "◂", bold, new Rectangle(mb.X + Pad, mb.Y, 24, HeaderH), ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                    if (index == ColumnCount - 1) TextRenderer.DrawText(g, "▸", bold, new Rectangle(mb.Right - Pad - 24, mb.Y, 24, HeaderH), ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                }
                for (int d = 0; d < 7; d++)
                {
                    var dow = (DayOfWeek)(((int)FirstDayOfWeek + d) % 7);
                    TextRenderer.DrawText(g, culture.DateTimeFormat.GetShortestDayName(dow), Font, new Rectangle(mb.X + Pad + d * CellW, mb.Y + HeaderH, CellW, WeekH), SystemColors.GrayText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                }
                var first = FirstCell(month);
                for (int n = 0; n < 42; n++)
                {
                    var date = first.AddDays(n);
                    if (date.Month != month.Month) continue;
                    var cell = new Rectangle(mb.X + Pad + n % 7 * CellW, mb.Y + HeaderH + WeekH + n / 7 * CellH, CellW, CellH);
                    var selected = SelectedRanges.IsDateSelected(date);
                    var style = new AppearanceObject { ForeColor = ForeColor };
                    if (selected) { style.BackColor = SystemColors.Highlight; style.ForeColor = SystemColors.HighlightText; }
                    else if (hotDate == date) style.BackColor = SystemColors.ControlLight;
                    var disabled = (MinValue != DateTime.MinValue && date < MinValue.Date) || (MaxValue != DateTime.MinValue && date > MaxValue.Date);
                    if (disabled) style.ForeColor = SystemColors.GrayText;
                    var args = new CustomDrawDayNumberCellEventArgs(g, cell, date, style, selected);
                    if (custom) RaiseCustomDrawDayNumberCell(args);
                    if (args.Handled) continue;
                    if (!style.BackColor.IsEmpty) { using var b = new SolidBrush(style.BackColor); g.FillRectangle(b, cell); }
                    TextRenderer.DrawText(g, date.Day.ToString(culture), date == DateTime.Today && HighlightTodayCell != DefaultBoolean.False ? bold : Font, cell, style.ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                    if (date == dateTime.Date && Focused) ControlPaint.DrawFocusRectangle(g, cell);
                    if (date == DateTime.Today && HighlightTodayCell != DefaultBoolean.False) { using var p = new Pen(SystemColors.Highlight); g.DrawRectangle(p, cell.X, cell.Y, cell.Width - 1, cell.Height - 1); }
                }
            }
            if (ShowToday) ButtonRenderer.DrawButton(g, TodayBounds, Localizer.Active.GetLocalizedString(StringId.DateEditToday), Font, false, System.Windows.Forms.VisualStyles.PushButtonState.Normal);
            if (ShowClear) ButtonRenderer.DrawButton(g, ClearBounds, Localizer.Active.GetLocalizedString(StringId.DateEditClear), Font, false, System.Windows.Forms.VisualStyles.PushButtonState.Normal);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            var hit = CalcHitInfo(e.Location);
            var hot = hit.InCell ? hit.HitDate : (DateTime?)null;
            if (hot != hotDate) { hotDate = hot; Invalidate(); }
            if (e.Button == MouseButtons.Left && hit.InCell && SelectionManager.CanUpdateSelectionOnMouseMove(hit) && SelectedRanges.Count > 0)
            {
                var start = SelectedRanges[0].StartDate;
                SelectedRanges.BeginUpdate(); SelectedRanges.Clear(); SelectedRanges.Add(start <= hit.HitDate ? new DateRange(start, hit.HitDate) : new DateRange(hit.HitDate, start)); SelectedRanges.EndUpdate();
            }
            base.OnMouseMove(e);
        }
        protected override void OnMouseLeave(EventArgs e) { base.OnMouseLeave(e); if (hotDate != null) { hotDate = null; Invalidate(); } }
        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            var hit = CalcHitInfo(e.Location);
            if (e.Button == MouseButtons.Left)
            {
                switch (hit.HitTest)
                {
                    case CalendarHitInfoType.PrevMonth: firstMonth = firstMonth.AddMonths(-1); Invalidate(); break;
                    case CalendarHitInfoType.NextMonth: firstMonth = firstMonth.AddMonths(1); Invalidate(); break;
                    case CalendarHitInfoType.Cell:
                        DateTime = hit.HitDate;
                        if (SelectionManager.CanUpdateSelectionOnMouseDown(hit)) { SelectedRanges.BeginUpdate(); SelectedRanges.Clear(); SelectedRanges.Add(new DateRange(hit.HitDate, hit.HitDate)); SelectedRanges.EndUpdate(); }
                        break;
                }
            }
            base.OnMouseDown(e);
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Left) return;
            var hit = CalcHitInfo(e.Location);
            if (hit.InCell) OnDateTimeCommit(hit.HitDate);
            else if (hit.HitTest == CalendarHitInfoType.Today) { DateTime = DateTime.Today; OnDateTimeCommit(DateTime.Today); }
            else if (hit.HitTest == CalendarHitInfoType.Clear) OnDateTimeCommit(null);
        }
        protected override bool IsInputKey(Keys keyData) => (keyData & Keys.KeyCode) is Keys.Left or Keys.Right or Keys.Up or Keys.Down or Keys.Enter || base.IsInputKey(keyData);
        protected override void OnKeyDown(KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Left: DateTime = DateTime.AddDays(-1); break;
                case Keys.Right: DateTime = DateTime.AddDays(1); break;
                case Keys.Up: DateTime = DateTime.AddDays(-7); break;
                case Keys.Down: DateTime = DateTime.AddDays(7); break;
                case Keys.PageUp: DateTime = DateTime.AddMonths(-1); break;
                case Keys.PageDown: DateTime = DateTime.AddMonths(1); break;
                case Keys.Enter: OnDateTimeCommit(DateTime); break;
            }
            base.OnKeyDown(e);
        }
        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); Invalidate(); }
        protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); Invalidate(); }
    }

    public class CalendarControl : CalendarControlBase { }
}
