/*
 * Computes calendar boundaries from the local clock or from a given date. The parameterless
 * getters read DateTime.Now and return midnight dates, with weeks running Monday to Sunday. The
 * tuple methods return a start at 00:00:00 and an end at 23:59:59 for the week, month or year
 * around a reference date. The last and next variants shift either the current result or the
 * reference date and reuse the current-period logic.
 */
using System;

namespace Framework.Functions {
	public static class DateFunctions {
		public static DateTime GetToday() {
			return DateTime.Now.Date;
		}
		public static DateTime GetYesterday() {
			return DateTime.Now.AddDays(-1).Date;
		}
		public static DateTime GetTomorrow() {
			return DateTime.Now.AddDays(1).Date;
		}

		public static DateTime GetCurrentWeekStart() {
			int DAYS_IN_WEEK = 7;
			// Days back to Monday: Sunday (0) gives (7 - 1) % 7 = 6, Wednesday (3) gives 2 and
			// Monday gives 0, with the added 7 keeping Sunday's -1 from going negative.
			int diff = (DAYS_IN_WEEK + ((int)DateTime.Now.DayOfWeek - 1)) % DAYS_IN_WEEK; // Start week at Monday
			return DateTime.Now.AddDays(-1 * diff).Date;
		}
		public static DateTime GetCurrentWeekEnd() {
			return GetCurrentWeekStart().AddDays(6).Date;
		}

		public static DateTime GetLastWeekStart() {
			return GetCurrentWeekStart().AddDays(-7).Date;
		}
		public static DateTime GetLastWeekEnd() {
			return GetCurrentWeekStart().AddDays(-1).Date;
		}

		public static DateTime GetNextWeekStart() {
			return GetCurrentWeekStart().AddDays(7).Date;
		}
		public static DateTime GetNextWeekEnd() {
			// Thirteen days after this Monday is the Sunday that closes next week.
			return GetCurrentWeekStart().AddDays(13).Date;
		}

		public static DateTime GetCurrentMonthStart() {
			return new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).Date;
		}
		public static DateTime GetCurrentMonthEnd() {
			// Going one month past the 1st and back one day lands on the last day whatever the
			// month's length: 1 Feb goes to 1 Mar and back to 28 or 29 Feb.
			return GetCurrentMonthStart().AddMonths(1).AddDays(-1).Date;
		}

		public static DateTime GetLastMonthStart() {
			return new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(-1).Date;
		}
		public static DateTime GetLastMonthEnd() {
			return new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddDays(-1).Date;
		}

		public static DateTime GetNextMonthStart() {
			return new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(1).Date;
		}
		public static DateTime GetNextMonthEnd() {
			return GetNextMonthStart().AddMonths(1).AddDays(-1).Date;
		}


		public static DateTime GetCurrentCalendarYearStart() {
			return new DateTime(DateTime.Now.Year, 1, 1).Date;
		}

		public static DateTime GetCurrentCalendarYearEnd() {
			return new DateTime(DateTime.Now.Year, 12, 31).Date;
		}

		public static DateTime GetLastCalendarYearStart() {
			return new DateTime(DateTime.Now.Year - 1, 1, 1).Date;
		}

		public static DateTime GetLastCalendarYearEnd() {
			return new DateTime(DateTime.Now.Year - 1, 12, 31).Date;
		}


		public static DateTime GetNextCalendarYearStart() {
			return new DateTime(DateTime.Now.Year + 1, 1, 1).Date;
		}

		public static DateTime GetNextCalendarYearEnd() {
			return new DateTime(DateTime.Now.Year + 1, 12, 31).Date;
		}

		public static (DateTime startDate, DateTime endDate) GetCurrentWeek(DateTime referenceDate) {
			DateTime startDate = referenceDate;
			DateTime endDate = referenceDate;

			while (startDate.DayOfWeek != DayOfWeek.Monday) startDate = startDate.AddDays(-1);
			while (endDate.DayOfWeek != DayOfWeek.Sunday) endDate = endDate.AddDays(1);

			startDate = new DateTime(startDate.Year, startDate.Month, startDate.Day, 0, 0, 0);
			// The end carries no fraction of a second, and both values are built without a
			// DateTimeKind, so their Kind is Unspecified whatever the reference's Kind.
			endDate = new DateTime(endDate.Year, endDate.Month, endDate.Day, 23, 59, 59);

			return (startDate, endDate);
		}

		public static (DateTime startDate, DateTime endDate) GetLastWeek(DateTime referenceDate) {
			return GetCurrentWeek(referenceDate.AddDays(-7));
		}

		public static (DateTime startDate, DateTime endDate) GetCurrentMonth(DateTime referenceDate) {
			DateTime startDate = referenceDate;
			DateTime endDate = referenceDate;

			while (startDate.Day != 1) startDate = startDate.AddDays(-1);
			while (endDate.Day != DateTime.DaysInMonth(endDate.Year, endDate.Month)) endDate = endDate.AddDays(1);

			startDate = new DateTime(startDate.Year, startDate.Month, startDate.Day, 0, 0, 0);
			endDate = new DateTime(endDate.Year, endDate.Month, endDate.Day, 23, 59, 59);

			return (startDate, endDate);
		}

		public static (DateTime startDate, DateTime endDate) GetLastMonth(DateTime referenceDate) {
			// AddMonths clamps the day, so 31 Mar becomes 28 or 29 Feb, which still lies in the
			// previous month.
			return GetCurrentMonth(referenceDate.AddMonths(-1));
		}

		public static (DateTime startDate, DateTime endDate) GetCurrectYear(DateTime referenceDate) {
			DateTime startDate = new DateTime(referenceDate.Year, 1, 1, 0, 0, 0);
			DateTime endDate = new DateTime(referenceDate.Year, 12, 31, 23, 59, 59);
			return (startDate, endDate);
		}

		public static (DateTime startDate, DateTime endDate) GetLastYear(DateTime referenceDate) {
			return GetCurrectYear(referenceDate.AddYears(-1));
		}

	}
}
