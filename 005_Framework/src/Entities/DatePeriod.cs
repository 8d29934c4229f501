/*
 * Holds a date range with a caption, given directly as a custom range or computed from a preset
 * period relative to the current clock. The Start setter moves a date to the beginning of its day
 * and the End setter moves it to 23:59:59. The preset constructor sets End to today first, then
 * picks Start for each case and takes the caption from the enum value. Equality and hashing use
 * all four members, so two presets built on the same day compare equal.
 */
namespace Framework.Entities;

public class DatePeriod
{
    public Enums.Period Period { get; set; }

    /// <summary>
    /// The field initializer bypasses the setter, so a period made with the empty constructor keeps
    /// the current time of day in Start and End.
    /// </summary>
    private System.DateTime _start = System.DateTime.Now;
    public System.DateTime Start
    {
        get => _start;
        // Drops the time of day: 14 Mar 15:42 becomes 14 Mar 00:00:00.
        set => _start = new System.DateTime(value.Year, value.Month, value.Day, 0, 0, 0);
    }

    private System.DateTime _end = System.DateTime.Now;
    public System.DateTime End
    {
        get => _end;
        // Moves End to 23:59:59 with zero fractions, so a moment such as 23:59:59.500 on that day
        // falls after End.
        set => _end = new System.DateTime(value.Year, value.Month, value.Day, 23, 59, 59);
    }

    public System.String Caption { get; set; }

    public DatePeriod()
    {
    }

    public DatePeriod(System.DateTime start, System.DateTime end, System.String caption)
    {
        Period = Enums.Period.Custom;
        Start = start;
        End = end;
        Caption = caption;
    }

    public DatePeriod(Enums.Period period)
    {
        Period = period;

        //Default start date, default end date
        System.DateTime now = System.DateTime.Now;
        End = now;

        switch (Period)
        {
            case Enums.Period.CurrentWeek:
                // DayOfWeek numbers Sunday as 0, so (d + 6) % 7 counts the days since Monday and
                // Start moves back that many days. A Wednesday (3) goes back 2 days and a Sunday
                // (0) goes back 6.
                Start = now.AddDays((System.Double)((((System.Int32)now.DayOfWeek + 6) % 7) * -1));
                break;
            case Enums.Period.CurrentMonth:
                Start = new System.DateTime(now.Year, now.Month, 1);
                break;
            case Enums.Period.CurrentYear:
                Start = new System.DateTime(now.Year, 1, 1);
                break;
            case Enums.Period.LastYear:
                Start = new System.DateTime(now.Year - 1, 1, 1);
                // LastYear is the only case that replaces End, and the setter turns 31 Dec of the
                // prior year into 23:59:59.
                End = new System.DateTime(now.Year - 1, 12, 31);
                break;
            // Custom and unknown values leave Start at its initial value, which is the
            // construction instant with its time of day.
            case Enums.Period.Custom:
                break;
            default:
                break;
        }

        // Even Custom takes its caption from the enum value.
        Caption = period.GetEnumItemCaption();
    }

    public override System.Boolean Equals(System.Object obj)
    {
        DatePeriod datePeriod1 = obj as DatePeriod;
        if (datePeriod1 == null) return false;
        if (Period != datePeriod1.Period) return false;
        if (Start != datePeriod1.Start) return false;
        if (End != datePeriod1.End) return false;
        if (Caption != datePeriod1.Caption) return false;
        return true;
    }

    public override System.Int32 GetHashCode() => System.HashCode.Combine(Period, Start, End, Caption);
}
