/*
 * Days of the week with localized captions, numbered Sunday 0 through Saturday 6. This is the same
 * numbering as System.DayOfWeek, so a cast between the two keeps the day.
 */
using Framework.Attributes;

namespace Framework.Enums;

[LocalizedDescription("WeekDay", typeof(Framework.Localization.Enums))]
public enum WeekDay {
	[LocalizedDescription("WeekDay_Sunday", typeof(Framework.Localization.Enums))]
	Sunday = 0,
	[LocalizedDescription("WeekDay_Monday", typeof(Framework.Localization.Enums))]
	Monday = 1,
	[LocalizedDescription("WeekDay_Tuesday", typeof(Framework.Localization.Enums))]
	Tuesday = 2,
	[LocalizedDescription("WeekDay_Wednesday", typeof(Framework.Localization.Enums))]
	Wednesday = 3,
	[LocalizedDescription("WeekDay_Thursday", typeof(Framework.Localization.Enums))]
	Thursday = 4,
	[LocalizedDescription("WeekDay_Friday", typeof(Framework.Localization.Enums))]
	Friday = 5,
	[LocalizedDescription("WeekDay_Saturday", typeof(Framework.Localization.Enums))]
	Saturday = 6
}
