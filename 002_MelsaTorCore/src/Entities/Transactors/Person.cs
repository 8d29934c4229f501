/*
 * Adds the fields of a person to TransactorBase: names, identity numbers, mobile, birth date and
 * birthplace, plus a lazily cached Age. The class is non-persistent, so concrete subclasses supply
 * the storage. Its static members build quick grid filters. Name-day filters match first names by
 * prefix against a name-day calendar, and birthday filters match the day and month of DateOfBirth
 * for yesterday through the day after tomorrow. GridFilters wraps both sets in two groups, and
 * every date involved is taken from DateTime.Today at the moment the filters are built.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.Entities.Filters;
using Framework.Enums;
using Framework.External;
using Framework.Functions;
using Framework.XPO;
using MelsaTor.Core.Localization.Entities.Transactors;
using System;
using System.Collections.Generic;
using System.Linq;
using Framework.Localization;
using Texts = MelsaTor.Core.Localization.Entities.Transactors;

namespace MelsaTor.Core.Entities.Transactors
{
    [NonPersistent]
    public class Person : TransactorBase
    {

        #region Private variables

        /// <summary>
        /// Cache behind Age, filled on first read. If CalculateAge returns null, the next read
        /// tries again.
        /// </summary>
        private decimal? _age;

        #endregion

        #region DBFields

        [LocalizedDescription(nameof(FirstName), typeof(Texts.Person))]
        [PropertySettings(GridColumnSortOrder = DevExpress.Data.ColumnSortOrder.Ascending, GridColumnOrder = 0), BogusRule(nameof(FirstName))]
        public string FirstName
        {
            get => GetPropertyValue<string>(nameof(FirstName));
            set => SetPropertyValue<string>(nameof(FirstName), value);
        }

        [LocalizedDescription(nameof(LastName), typeof(Texts.Person))]
        [PropertySettings(GridColumnSortOrder = DevExpress.Data.ColumnSortOrder.Ascending, GridColumnOrder = 1), BogusRule(nameof(LastName))]
        public string LastName
        {
            get => GetPropertyValue<string>(nameof(LastName));
            set => SetPropertyValue<string>(nameof(LastName), value);
        }

        [LocalizedDescription(nameof(FatherName), typeof(Texts.Person))]
        [PropertySettings(GridColumnOrder = 2)]
        public string FatherName
        {
            get => GetPropertyValue<string>(nameof(FatherName));
            set => SetPropertyValue<string>(nameof(FatherName), value);
        }

        [LocalizedDescription(nameof(MotherName), typeof(Texts.Person))]
        [PropertySettings(GridColumnOrder = 3)]
        public string MotherName
        {
            get => GetPropertyValue<string>(nameof(MotherName));
            set => SetPropertyValue<string>(nameof(MotherName), value);
        }

        [PropertySettings(GridColumnOrder = 100)]
        public Gender? Gender
        {
            get => GetPropertyValue<Gender?>(nameof(Gender));
            set => SetPropertyValue<Gender?>(nameof(Gender), value);
        }

        [LocalizedDescription(nameof(IDNumber), typeof(Texts.Person))]
        [PropertySettings(GridColumnOrder = 101, AllowAdhoc = true)]
        public string IDNumber
        {
            get => GetPropertyValue<string>(nameof(IDNumber));
            set => SetPropertyValue<string>(nameof(IDNumber), value);
        }

        [LocalizedDescription(nameof(AMKA), typeof(Texts.Person))]
        [PropertySettings(GridColumnOrder = 102, AllowAdhoc = true)]
        public string AMKA
        {
            get => GetPropertyValue<string>(nameof(AMKA));
            set => SetPropertyValue<string>(nameof(AMKA), value);
        }

        [LocalizedDescription(nameof(CitizenId), typeof(Texts.Person))]
        [PropertySettings(GridColumnOrder = 103, AllowAdhoc = true)]
        public string CitizenId
        {
            get => GetPropertyValue<string>(nameof(CitizenId));
            set => SetPropertyValue<string>(nameof(CitizenId), value);
        }

        [LocalizedDescription(nameof(Mobile), typeof(Texts.Person))]
        [PropertySettings(GridColumnOrder = 103, AllowAdhoc = true), BogusRule(nameof(Phone))]
        public string Mobile
        {
            get => GetPropertyValue<string>(nameof(Mobile));
            set => SetPropertyValue<string>(nameof(Mobile), value);
        }

        [LocalizedDescription(nameof(DateOfBirth), typeof(Texts.Person))]
        [PropertySettings(GridColumnOrder = 104), BogusRule(nameof(DateOfBirth))]
        public DateTime? DateOfBirth
        {
            get => GetPropertyValue<DateTime?>(nameof(DateOfBirth));
            set => SetPropertyValue<DateTime?>(nameof(DateOfBirth), value);
        }

        [NonPersistent, Delayed]
        [PropertySettings(GridColumnOrder = 105), LocalizedDescription(nameof(Age), typeof(Texts.Person))]
        public decimal? Age
        {
            get
            {
                // Age is derived from DateOfBirth through the cache and never stored.
                if (!_age.HasValue)
                {
                    _age = GenericFunctions.CalculateAge(DateOfBirth);
                }
                return _age;
            }
        }

        [LocalizedDescription(nameof(BirthPlace), typeof(Texts.Person))]
        [PropertySettings(GridColumnOrder = 106, AllowAdhoc = true), BogusRule(nameof(City))]
        public string BirthPlace
        {
            get => GetPropertyValue<string>(nameof(BirthPlace));
            set => SetPropertyValue<string>(nameof(BirthPlace), value);
        }

        #endregion

        #region Extra propaties

        /// <summary>
        /// Shows the last name, a space, then the first name; a null part leaves only the space.
        /// </summary>
        [NonPersistent]
        public override string Header => $"{LastName} {FirstName}";

        #endregion

        #region Constructors

        public Person() : base() { }

        public Person(Session session) : base(session) { }

        #endregion

        #region Grid filters

        /// <summary>
        /// Calculates the name day filters from the default name day calendar
        /// </summary>
        public static List<GridViewFilterItem> GetNameDayFilters()
        {
            // Uses the built-in name-day calendar with the same rules as the overload below.
            return GetNameDayFilters(GreekNameDays.Namedays());
        }

        /// <summary>
        /// Calculates the filters on days for selected names
        /// </summary>
        public static List<GridViewFilterItem> GetNameDayFilters(List<NameDay> nameDays)
        {
            // Produces at most one filter per name day, in the order of nameDays.
            List<GridViewFilterItem> rtn = new List<GridViewFilterItem>();

            nameDays.ForEach(nameDay =>
            {
                // Null, empty and whitespace-only names are dropped and the rest are trimmed. A
                // day left with no names adds no filter at all.
                var names = new List<string>(from n in nameDay.Names where !string.IsNullOrEmpty(n?.Trim()) select n.Trim());
                if (names.Count == 0) return;

                // Uses StartsWith on FirstName, so a listed name also matches longer first names
                // that begin with it. A person matches if any of the day's names fits.
                CriteriaOperator criteria = CriteriaOperator.Or(from n in names select new FunctionOperator(FunctionOperatorType.StartsWith, new OperandProperty(nameof(FirstName)), new OperandValue(n)));
                var caption = string.Empty;
                // Equals compares whole DateTime values, so a caption is given only when the name
                // day's Date is exactly midnight of yesterday, today, tomorrow or the day after.
                // Every other day gets an empty caption but still gets its filter.
                if (nameDay.Date.Equals(DateTime.Today.AddDays(-1))) caption = Generic.Yesterday;
                else if (nameDay.Date.Equals(DateTime.Today)) caption = Generic.Today;
                else if (nameDay.Date.Equals(DateTime.Today.AddDays(1))) caption = Generic.Tomorrow;
                else if (nameDay.Date.Equals(DateTime.Today.AddDays(2))) caption = Generic.DayAfterTomorrow;

                // The ?? guards against a null localized caption.
                rtn.Add(new GridViewFilterItem(caption ?? "", string.Empty, criteria));
            });

            return rtn;
        }

        /// <summary>
        /// Calculates the filters on days that are birth
        /// </summary>
        public static List<GridViewFilterItem> GetBirthDayFilters()
        {
            List<GridViewFilterItem> rtn = new List<GridViewFilterItem>();

            // Matches day and month only, so the birth year plays no part. Each date comes from
            // AddDays, which carries over month and year ends. On 31 December, for example, the
            // tomorrow filter looks for day 1 of month 1. Someone born on 29 February is matched
            // only when that date exists in the current four-day window.
            CriteriaOperator criteria = CriteriaOperator.Parse("GetDay(DateOfBirth) = ? AND GetMonth(DateOfBirth) = ?", DateTime.Today.AddDays(-1).Day, DateTime.Today.AddDays(-1).Month);
            rtn.Add(new GridViewFilterItem(Generic.Yesterday, string.Empty, criteria));

            criteria = CriteriaOperator.Parse("GetDay(DateOfBirth) = ? AND GetMonth(DateOfBirth) = ?", DateTime.Today.Day, DateTime.Today.Month);
            rtn.Add(new GridViewFilterItem(Generic.Today, string.Empty, criteria));

            criteria = CriteriaOperator.Parse("GetDay(DateOfBirth) = ? AND GetMonth(DateOfBirth) = ?", DateTime.Today.AddDays(1).Day, DateTime.Today.AddDays(1).Month);
            rtn.Add(new GridViewFilterItem(Generic.Tomorrow, string.Empty, criteria));

            criteria = CriteriaOperator.Parse("GetDay(DateOfBirth) = ? AND GetMonth(DateOfBirth) = ?", DateTime.Today.AddDays(2).Day, DateTime.Today.AddDays(2).Month);
            rtn.Add(new GridViewFilterItem(Generic.DayAfterTomorrow, string.Empty, criteria));

            return rtn;
        }

        /// <summary>
        /// A new list is built on every read, so the captions and dates follow DateTime.Today at
        /// that moment. It holds two groups, name days first and birthdays second, and each group's
        /// FilterItems carry its day filters.
        /// </summary>
        public static List<GridViewFilterItem> GridFilters
        {
            get
            {
                var rtn = new List<GridViewFilterItem>();

                GridViewFilterItem nameDayGroup = new GridViewFilterItem(Generic.NameDays, null);
                nameDayGroup.FilterItems.AddRange(GetNameDayFilters());
                rtn.Add(nameDayGroup);

                GridViewFilterItem birthDayGroup = new GridViewFilterItem(Generic.Birthdays, null);
                birthDayGroup.FilterItems.AddRange(GetBirthDayFilters());
                rtn.Add(birthDayGroup);

                return rtn;
            }
        }

        #endregion 

    }
}
