/*
 * Provides a date range editor whose dropdown hosts a two-month calendar: one commit starts a
 * range and a second commit ends it. DateRangePicker keeps a DateRange as its EditValue, maps any
 * other value to NullValue, and copies the value into the calendar selection through
 * SyncEditValue. DateRangeCalendar tracks the pending range in isSelecting and rangeStart,
 * previews it as the mouse or keys move, then writes the finished range to its owner and closes
 * the popup. Its collection holds at most one range, and its selection manager turns off the
 * built-in mouse selection.
 */
using DevExpress.Utils.Design;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Framework.Win.Controls.Editor.Assets;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Framework.Win.Controls.Editor.DateRangePicker
{
    /// <summary>
    /// The smart tag filter hides the EditBehavior and Buttons actions and the EditorType property
    /// in the designer.
    /// </summary>
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(ToolboxBitmapRoot), "DateRangePicker.bmp")]
    [Description("A text box with a dropdown calendar that allows you to select a date range.")]
    [SmartTagFilter(typeof(DateRangePickerFilter))]
    public class DateRangePicker : PopupContainerEdit
    {
        #region DP

        /// <summary>
        /// Created in the constructor, added to the popup container by Initialize, and disposed in
        /// Dispose.
        /// </summary>
        private readonly DateRangeCalendar calendarCore;
        /// <summary>
        /// Tag value that marks the operator button among Properties.Buttons.
        /// </summary>
        public const string OPERATOR = "Operator";

        #endregion
        /// <summary>
        /// Fallback that the EditValue setter uses for null or non-DateRange input; it starts as a
        /// today-to-today range and SetNullValue sets it to null.
        /// </summary>
        private DateRange nullValue;

        /// <summary>
        /// Starts true so the first ShowPopup copies calendar settings and sizing.
        /// </summary>
        private bool hasPropertyChanges = true;


        public DateRangePicker()
        {
            this.calendarCore = this.CreateDateRangeCalendar();
            this.Initialize();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            this.calendarCore.Dispose();
        }

        /// <summary>
        /// Needs Properties.PopupControl to exist, since the calendar is added to it;
        /// InitializeDefaultProperties or EnsurePopupControlCreated creates it.
        /// </summary>
        private void Initialize()
        {
            this.Calendar.Dock = DockStyle.Fill;
            this.Calendar.Name = "calendarControl";
            // Turned off so the selection is set by SyncEditValue and the DateRangeCalendar
            // handlers.
            this.Calendar.SyncSelectionWithEditValue = false;
            this.SyncEditValue(this.EditValue as DateRange ?? this.NullValue);
            this.PopupContainer.Controls.Add(this.Calendar);
            this.PopupContainer.Name = "popupContainerControl";
            this.PopupContainer.Size = new Size(this.Width, 400);
        }

        protected internal DateRangeCalendar Calendar
        {
            get
            {
                return this.calendarCore;
            }
        }

        protected internal PopupContainerControl PopupContainer
        {
            get
            {
                return this.Properties.PopupControl;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Category("Properties")]
        public new RepositoryItemDateRangePicker Properties
        {
            get
            {
                return base.Properties as RepositoryItemDateRangePicker;
            }
        }

        protected override RepositoryItem CreateRepositoryItemCore()
        {
            return new RepositoryItemDateRangePicker();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override object EditValue
        {
            get
            {
                return base.EditValue;
            }
            set
            {
                // Null or any non-DateRange value becomes NullValue; while NullValue is the
                // default range, assigning null therefore selects today.
                DateRange range = value as DateRange ?? this.NullValue;
                // Reference comparison: a new DateRange with the same dates still counts as a
                // change and resyncs the calendar, while the same instance does nothing.
                if ((object)base.EditValue != (object)range)
                {
                    base.EditValue = range;
                    this.SyncEditValue(range);
                }
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateRange NullValue
        {
            get
            {
                return this.nullValue;
            }
            set
            {
                if ((object)this.nullValue == (object)value)
                {
                    return;
                }

                if ((object)value == null)
                {
                    this.nullValue = null;
                    return;
                }

                this.nullValue = value;
            }
        }

        [Browsable(false)]
        public DateTime StartDate
        {
            get
            {
                // With no range both dates read as DateTime.MinValue; OnValidatingCore skips its
                // range checks in that case.
                if (!(this.EditValue is DateRange range))
                    return DateTime.MinValue;
                return (DateTime)range.StartDate;
            }
        }

        [Browsable(false)]
        public DateTime EndDate
        {
            get
            {
                if (!(this.EditValue is DateRange range))
                    return DateTime.MinValue;
                return (DateTime)range.EndDate;
            }
        }


        protected virtual DateRangeCalendar CreateDateRangeCalendar()
        {
            return new DateRangeCalendar(this);
        }

        protected virtual PopupContainerControl CreatePopupContainer()
        {
            return new PopupContainerControl();
        }

        protected override void InitializeDefaultProperties()
        {
            base.InitializeDefaultProperties();

            // Writes the backing field rather than using the EditValue setter, so no calendar sync
            // runs here; Initialize syncs from EditValue.
            this.fEditValue = new DateRange(DateTime.Today, DateTime.Today);
            // A separate instance from the edit value, so the reference check in the EditValue
            // setter can tell them apart.
            this.NullValue = new DateRange(DateTime.Today, DateTime.Today);
            this.Properties.TextEditStyle = TextEditStyles.Standard;
            this.Properties.PopupControl = this.CreatePopupContainer();
            // Batches the calendar settings: two months side by side, no today highlight, no Clear
            // or Today buttons, and month arrows shown.
            this.Properties.CalendarProperties.BeginUpdate();
            this.Properties.CalendarProperties.ColumnCount = 2;
            this.Properties.CalendarProperties.HighlightTodayCell = DevExpress.Utils.DefaultBoolean.False;
            this.Properties.CalendarProperties.ShowClear = false;
            this.Properties.CalendarProperties.ShowMonthNavigationButtons = DevExpress.Utils.DefaultBoolean.True;
            this.Properties.CalendarProperties.ShowToday = false;
            this.Properties.CalendarProperties.EndUpdate();
        }

        /// <summary>
        /// Replaces the selection with range, or leaves it empty for null, as one batched update.
        /// </summary>
        private void SyncEditValue(DateRange range)
        {
            DateRangeCollection selectedRanges = this.Calendar.SelectedRanges;
            selectedRanges.BeginUpdate();
            selectedRanges.Clear();
            if (range != null)
            {
                selectedRanges.Add(range);
            }
            selectedRanges.EndUpdate();
        }

        protected override void OnMaskEditValueChanging(ChangingEventArgs e)
        {
            // Clearing the text runs SetNullValue, so the editor ends with no range rather than
            // the default one.
            if (e.NewValue == null)
            {
                this.SetNullValue();
            }

            // A typed date outside the calendar's MinValue to MaxValue span cancels the change.
            if (e.NewValue is DateTime)
            {
                var date = (DateTime)e.NewValue;
                if (date < this.Properties.CalendarProperties.MinValue)
                {
                    e.Cancel = true;
                }
                if (date > this.Properties.CalendarProperties.MaxValue)
                {
                    e.Cancel = true;
                }
            }
        }

        protected override void OnValidatingCore(CancelEventArgs e)
        {
            // With no DateRange, validation passes unchecked; otherwise it fails when the start
            // precedes MinValue or the end exceeds MaxValue.
            if (!(this.EditValue is DateRange))
            {
                return;
            }
            if (this.StartDate < this.Properties.CalendarProperties.MinValue)
            {
                e.Cancel = true;
            }
            if (this.EndDate > this.Properties.CalendarProperties.MaxValue)
            {
                e.Cancel = true;
            }
        }

        protected override void OnPopupClosed(PopupCloseMode closeMode)
        {
            base.OnPopupClosed(closeMode);

            // Any close other than Cancel commits the calendar's current range; a null result
            // becomes NullValue in the setter.
            if (closeMode != PopupCloseMode.Cancel)
            {
                this.EditValue = this.Calendar.GetCurrentRange();
            }
            else
            {
                // On Cancel, the selection is restored from the stored value and the pending state
                // is dropped, discarding what was clicked in the popup.
                this.SyncEditValue(this.EditValue as DateRange ?? nullValue);
                this.Calendar.ResetState(this.StartDate, this.EndDate);
            }
        }

        protected virtual void EnsurePopupControlCreated()
        {
            // Rebuilds a cleared popup and reruns Initialize so the calendar is placed in the new
            // container and resynced.
            if (this.PopupContainer == null)
            {
                this.Properties.PopupControl = CreatePopupContainer();
                Initialize();
            }
        }

        public override void ShowPopup()
        {
            this.EnsurePopupControlCreated();

            if (hasPropertyChanges)
            {
                // Assign calls the base AssignProperties directly, so it copies settings without
                // the override's save and restore; the popup is then sized to the calendar.
                this.Calendar.Assign(this.Properties.CalendarProperties);
                this.Properties.PopupFormMinSize = this.Calendar.PreferredSize;
                this.PopupContainer.Size = this.Calendar.PreferredSize;
                hasPropertyChanges = false;
            }

            // Both arguments are StartDate, and ResetState clears isSelecting, so each opening
            // starts a fresh two-commit selection; with no range, StartDate is DateTime.MinValue.
            this.Calendar.ResetState(this.StartDate, this.StartDate);


            base.ShowPopup();
        }

        protected override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();
            // Marks calendar settings as stale so the next ShowPopup copies them again.
            this.hasPropertyChanges = true;
        }

        public void SetNullValue()
        {
            // NullValue is cleared first so that the EditValue setter's fallback gives null
            // instead of the default range.
            this.NullValue = null;
            this.EditValue = null;
        }

        public void SetDefaultOperatorCaption()
        {
            // Picks the first button whose Tag equals OPERATOR; if there is none, nothing changes.
            var operatorButton = Properties.Buttons.FirstOrDefault(btn => btn.Tag != null && btn.Tag.Equals(DateRangePicker.OPERATOR));

            if (operatorButton != null)
            {
                operatorButton.Caption = this.Properties.DefaultOperatorCaption;
                operatorButton.ImageOptions.SvgImage = this.Properties.GetOperatorImage(this.Properties.DefaultOperatorCaption);
            }
        }

    }

    /// <summary>
    /// isSelecting is true between the first and second commit, and rangeStart holds the date of
    /// the first commit.
    /// </summary>
    public class DateRangeCalendar : CalendarControl
    {
        private bool isSelecting;
        private DateTime rangeStart;

        public DateRangeCalendar(PopupContainerEdit owner)
        {
            this.Owner = owner;
        }

        protected PopupContainerEdit Owner { get; private set; }

        /// <summary>
        /// Returns null when nothing is selected, a one-day range at rangeStart during a selection,
        /// and otherwise the single selected range.
        /// </summary>
        public DateRange GetCurrentRange()
        {
            if (this.SelectedRanges.Count < 1)
            {
                return null;
            }

            if (isSelecting)
            {
                return new DateRange(this.rangeStart, this.rangeStart);
            }

            return this.SelectedRanges[0];
        }

        protected override DateRangeCollection CreateSelectedRanges()
        {
            return new SelectedRangesCollection(this);
        }

        protected override CalendarSelectionManager CreateSelectionManager()
        {
            return new DateRangeCalendarSelectionManager(this);
        }

        /// <summary>
        /// Lets the base copy the item's settings while keeping this calendar's selection mode,
        /// time edit width, border, time editing and time properties: the item carries the
        /// calendar's values during the copy and gets its own back afterwards.
        /// </summary>
        protected override void AssignProperties(RepositoryItemDateEdit item)
        {
            // The clone holds the item's time properties for the restore and is disposed when the
            // block ends.
            using (var clone = new RepositoryItemTimeEdit())
            {
                clone.Assign(item.CalendarTimeProperties);
                var savedValues = new
                {
                    SelectionMode = item.SelectionMode,
                    TimeEditWidth = item.TimeEditWidth,
                    BorderStyle = item.BorderStyle,
                    CalendarTimeEditing = item.CalendarTimeEditing
                };

                item.BeginUpdate();
                item.BorderStyle = BorderStyles.NoBorder;
                item.CalendarTimeEditing = this.CalendarTimeEditing;
                item.CalendarTimeProperties.Assign(this.CalendarTimeProperties);
                item.SelectionMode = this.SelectionMode;
                item.TimeEditWidth = this.TimeEditWidth;
                base.AssignProperties(item);
                this.RightToLeft = WindowsFormsSettings.GetRightToLeft(this);
                item.BorderStyle = savedValues.BorderStyle;
                item.CalendarTimeEditing = savedValues.CalendarTimeEditing;
                item.CalendarTimeProperties.Assign(clone);
                item.SelectionMode = savedValues.SelectionMode;
                item.TimeEditWidth = savedValues.TimeEditWidth;
                item.EndUpdate();
            }
        }

        /// <summary>
        /// Calls the base copy directly, so the five settings that the override keeps are copied
        /// too; ShowPopup uses this path.
        /// </summary>
        protected internal void Assign(RepositoryItemDateEdit item)
        {
            base.AssignProperties(item);
        }

        protected override bool GetHasRaiseCustomDrawDayNumberCellSubscribers()
        {
            return true;
        }

        protected override void RaiseCustomDrawDayNumberCell(DevExpress.XtraEditors.Calendar.CustomDrawDayNumberCellEventArgs e)
        {
            base.RaiseCustomDrawDayNumberCell(e);

            if (this.SelectedRanges.Count < 1)
            {
                return;
            }

            DateRange range = this.SelectedRanges[0];

            // Only days strictly inside the range are shaded, and the endpoints keep their full
            // style: for a range from day 1 to day 5, days 2, 3 and 4 are shaded, unless a cell
            // has no background or is the focused date.
            if (range.StartDate < e.Date && e.Date < range.EndDate)
            {
                if (e.Style.BackColor.IsEmpty)
                {
                    return;
                }

                if (e.Date == this.DateTime)
                {
                    return;
                }

                // Alpha 100 of 255 keeps the cell's color but makes it paler.
                e.Style.BackColor = Color.FromArgb(100, e.Style.BackColor);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // During a selection the preview follows the hovered day from rangeStart, and focus
            // moves there; off the day cells the selection is left empty.
            if (isSelecting)
            {
                this.SelectedRanges.BeginUpdate();
                this.SelectedRanges.Clear();
                if (this.HotDate.HasValue)
                {
                    this.SelectedRanges.Add(new DateRange(this.rangeStart, this.HotDate.Value));
                    this.DateTime = this.HotDate.Value;
                }
                this.SelectedRanges.EndUpdate();
            }
            else
            {
                // Without a pending selection, dragging with the left button highlights only the
                // hovered day.
                if (e.Button == MouseButtons.Left)
                {
                    if (this.HotDate.HasValue)
                    {
                        this.SelectedRanges.BeginUpdate();
                        this.SelectedRanges.Clear();
                        this.SelectedRanges.Add(new DateRange(this.HotDate.Value, this.HotDate.Value));
                        this.SelectedRanges.EndUpdate();
                    }
                }
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // The base call runs first so that keys have already moved DateTime; during a
            // selection the preview then extends from rangeStart to the new date.
            base.OnKeyDown(e);
            if (!isSelecting)
            {
                return;
            }

            this.SelectedRanges.BeginUpdate();
            this.SelectedRanges.Clear();
            this.SelectedRanges.Add(new DateRange(this.rangeStart, this.DateTime));
            this.SelectedRanges.EndUpdate();
        }

        protected override void OnDateTimeCommit(object value)
        {
            base.OnDateTimeCommit(value);

            // Example: committing day 3 and then day 7 first stores day 3 in rangeStart, then
            // assigns a day 3 to day 7 range to Owner and closes the popup.
            if (!this.isSelecting)
            {
                this.isSelecting = true;
                this.rangeStart = this.DateTime;
            }
            else
            {
                this.isSelecting = false;
                this.Owner.EditValue = new DateRange(this.rangeStart, this.DateTime);
                this.Owner.ClosePopup();
            }
        }

        public override void ResetState(object editDate, DateTime dateTime)
        {
            this.isSelecting = false;
            base.ResetState(editDate, dateTime);
        }

        public class SelectedRangesCollection : DateRangeCollection
        {
            public new DateRangeCalendar Owner
            {
                get
                {
                    return base.Owner as DateRangeCalendar;
                }
            }

            public SelectedRangesCollection(DateRangeCalendar owner) : base(owner)
            {
            }

            /// <summary>
            /// The requested index is ignored: any existing item is removed and the new one goes to
            /// position 0.
            /// </summary>
            protected override void InsertItem(int index, DateRange item)
            {
                //force single item in collection
                if (this.Count != 0)
                {
                    this.ClearItems();
                }
                base.InsertItem(0, item);
            }

            /// <summary>
            /// Returns false when empty; otherwise the focused date matches, as does any day from
            /// the start's day through EndDate, so with a day 3 to day 7 range, day 5 matches and
            /// day 8 does not.
            /// </summary>
            public override bool IsDateSelected(DateTime date)
            {
                if (this.Count == 0)
                {
                    return false;
                }

                date = date.Date;
                DateTime dateTime = this.Owner.DateTime;
                dateTime = dateTime.Date;

                if (dateTime.Equals(date.Date))
                {
                    return true;
                }

                foreach (DateRange range in this)
                {
                    dateTime = range.StartDate;
                    if (dateTime.Date <= date && date <= range.EndDate)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Both hooks return false so that clicks and drags do not change the selection in the
        /// built-in way; this class's overrides set it instead.
        /// </summary>
        public class DateRangeCalendarSelectionManager : CalendarSelectionManager
        {
            public DateRangeCalendarSelectionManager(CalendarControlBase calendar)
                : base(calendar)
            {
            }

            protected override bool CanUpdateSelectionOnMouseDown(DevExpress.XtraEditors.Calendar.CalendarHitInfo hitInfo)
            {
                return false;
            }

            protected override bool CanUpdateSelectionOnMouseMove(DevExpress.XtraEditors.Calendar.CalendarHitInfo hitInfo)
            {
                return false;
            }
        }
    }

}
