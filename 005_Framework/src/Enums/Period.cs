/*
 * Named date periods, current or last week, month and year, plus Custom.
 */
namespace Framework.Enums;

public enum Period {
	CurrentWeek,
	LastWeek,
	CurrentMonth,
	LastMonth,
	CurrentYear,
	LastYear,
	Custom,
}
