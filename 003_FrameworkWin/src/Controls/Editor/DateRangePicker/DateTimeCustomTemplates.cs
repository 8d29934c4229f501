/*
 * Internal date presets: a single day, the current, last or next week, month and calendar year,
 * "From" variants starting at a day, week start or month start, plus NullValue.
 */
namespace Framework.Win.Controls.Editor.DateRangePicker;

internal enum DateTimeCustomTemplates
{
    Today,
    Yesterday,
    Tomorrow,

    CurrentWeek,
    LastWeek,
    NextWeek,

    CurrentMonth,
    LastMonth,
    NextMonth,

    CurrentCalendarYear,
    LastCalendarYear,
    NextCalendarYear,

    FromToday,
    FromYesterday,
    FromTomorrow,

    FromCurrentWeekStart,
    FromLastWeekStart,
    FromNextWeekStart,

    FromCurrentMonthStart,
    FromLastMonthStart,
    FromNextMonthStart,

    NullValue
}
