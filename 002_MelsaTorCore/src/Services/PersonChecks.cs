using System;
using System.Linq;
using System.Text.RegularExpressions;
using MelsaTor.Core.Entities.Transactors;
using MelsaTor.Core.Localization;

namespace MelsaTor.Core.Services;

/// <summary>
/// Pure value rules behind the inline warning of the persons record. No session and no interface.
/// </summary>
public static class PersonChecks
{
    /// <summary>The warning for the named property of a person, or null.</summary>
    public static String Check(Person person, String propertyName)
    {
        if (person is null)
        {
            return null;
        }
        switch (propertyName)
        {
            case nameof(Person.TaxNumber): return TaxNumber(person.TaxNumber);
            case nameof(Person.AMKA): return Amka(person.AMKA, person.DateOfBirth);
            case nameof(Person.Mobile): return PhoneNumber(person.Mobile, true);
            case nameof(Person.Phone): return PhoneNumber(person.Phone, false);
            case nameof(Person.WorkPhone): return PhoneNumber(person.WorkPhone, false);
            case nameof(Person.Email): return Email(person.Email);
            case nameof(Person.PostCode): return PostCode(person.PostCode);
            case nameof(Person.DateOfBirth): return DateOfBirth(person.DateOfBirth);
            case nameof(Member.RegisterDate): return person is Member member ? RegisterDate(member.RegisterDate, member.DateOfBirth) : null;
            case nameof(Member.UnRegisterDate): return person is Member leaving ? UnRegisterDate(leaving.UnRegisterDate, leaving.RegisterDate) : null;
        }
        return null;
    }

    /// <summary>A Greek tax number: nine digits with the ninth a check digit. The European prefix is dropped. An
    /// eight digit number that fits once a leading zero is added asks for the zero rather than refusing
    /// the number.</summary>
    public static String TaxNumber(String value)
    {
        String number = Compact(value);
        if (number.Length == 0)
        {
            return null;
        }
        // The prefix is removed before the length test, so "EL" followed by nine digits is checked
        // as nine digits.
        if (number.StartsWith("EL", StringComparison.OrdinalIgnoreCase) || number.StartsWith("ΕΛ", StringComparison.OrdinalIgnoreCase))
        {
            number = number.Substring(2);
        }

        if (IsDigits(number) && number.Length == 9)
        {
            // An all-zero number passes the check-digit sum, so it is refused separately.
            return TaxNumberCheckDigitFits(number) && number != "000000000" ? null : Generic.CheckTaxNumberCheckDigit;
        }
        // Only an eight-digit number that becomes valid with a leading zero asks for the zero. Any
        // other eight-digit number falls through to the digits warning.
        if (IsDigits(number) && number.Length == 8 && TaxNumberCheckDigitFits("0" + number))
        {
            return Generic.CheckTaxNumberAddZero;
        }
        return Generic.CheckTaxNumberDigits;
    }

    /// <summary>The first eight digits weighted from 2^8 down, taken modulo 11. When the remainder is ten the last digit is 0.</summary>
    private static Boolean TaxNumberCheckDigitFits(String digits)
    {
        // Each of the first eight digits is shifted left by eight minus its position, so the
        // weights run 256, 128 and so on down to 2. The ninth digit is the check digit.
        Int32 sum = 0;
        for (Int32 position = 0; position < 8; position++)
        {
            sum += (digits[position] - '0') << (8 - position);
        }
        // The remainder modulo 11 can be ten, and the extra modulo 10 turns it into 0. A sum of
        // 230 gives 230 % 11 = 10 and then 0, so the last digit must be 0.
        return sum % 11 % 10 == digits[8] - '0';
    }

    /// <summary>An AMKA: eleven digits, a date at birth, the Luhn algorithm, and agreement with the person's date of birth when known.</summary>
    public static String Amka(String value, DateTime? dateOfBirth)
    {
        String number = Compact(value);
        if (number.Length == 0)
        {
            return null;
        }
        if (!IsDigits(number) || number.Length != 11)
        {
            return Generic.CheckAmkaDigits;
        }

        String date = number.Substring(0, 6);
        // A two-digit year is parsed into a full year by the culture's calendar. That is why the
        // comparison below uses only the year modulo 100.
        if (!DateTime.TryParseExact(date, "ddMMyy", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime inAmka))
        {
            return String.Format(Generic.CheckAmkaDate, date);
        }
        if (!LuhnFits(number))
        {
            return Generic.CheckAmkaCheckDigit;
        }
        // The birth-date agreement is checked only after the date and check digit have passed, so
        // a malformed number never reports a date mismatch.
        if (dateOfBirth is DateTime birth && (birth.Day != inAmka.Day || birth.Month != inAmka.Month || birth.Year % 100 != inAmka.Year % 100))
        {
            return String.Format(Generic.CheckAmkaBirthDate, date, birth);
        }
        return null;
    }

    private static Boolean LuhnFits(String digits)
    {
        Int32 sum = 0;
        for (Int32 position = 0; position < digits.Length; position++)
        {
            // Digits are counted from the right. Every second one from the end is doubled, and
            // nine is taken off when the result passes nine: 8 doubles to 16 and counts as 7.
            Int32 digit = digits[digits.Length - 1 - position] - '0';
            if (position % 2 == 1)
            {
                digit *= 2;
                if (digit > 9)
                {
                    digit -= 9;
                }
            }
            sum += digit;
        }
        return sum % 10 == 0;
    }

    /// <summary>
    /// A Greek telephone number. Spaces, dashes, dots, brackets and slashes are ignored. A number with "+30" or
    /// "0030" is checked as a national one; any other international number only needs eight to fifteen digits.
    /// A national number has ten digits, and a mobile starts with "69"; a fixed line given as a mobile gets its own warning.
    /// </summary>
    public static String PhoneNumber(String value, Boolean mobile)
    {
        String compact = Regex.Replace(value ?? String.Empty, @"[\s\-\.\(\)/]", String.Empty);
        if (compact.Length == 0)
        {
            return null;
        }

        // A leading "+" or "00" marks an international number. Anything else is taken as national
        // as written.
        String international = compact.StartsWith('+') ? compact.Substring(1) : compact.StartsWith("00") ? compact.Substring(2) : null;
        // An international number is tested for digits without its prefix, so "+30..." passes
        // while a second "+" inside it does not.
        if (!IsDigits(international ?? compact))
        {
            return Generic.CheckPhoneCharacters;
        }

        String national;
        if (international == null)
        {
            national = compact;
        }
        else if (international.StartsWith("30"))
        {
            national = international.Substring(2);
        }
        else
        {
            // Numbers from countries other than Greece only get a length range. Their national
            // format is not checked.
            return international.Length >= 8 && international.Length <= 15 ? null : Generic.CheckPhoneInternational;
        }

        if (!mobile)
        {
            return national.Length == 10 ? null : Generic.CheckPhoneDigits;
        }

        // A ten-digit number starting with "2" is a valid fixed line, so in the mobile field it
        // gets the landline warning and not the digits warning.
        return national.Length == 10 && national.StartsWith("69") ? null : national.Length != 10 || !national.StartsWith('2') ? Generic.CheckMobileDigits : Generic.CheckMobileLandline;
    }

    /// <summary>An email address, for one person only: the literal form check.</summary>
    public static String Email(String value)
    {
        String address = value?.Trim() ?? String.Empty;
        if (address.Length == 0)
        {
            return null;
        }
        // A space, comma or semicolon is taken to mean several addresses were typed into one
        // field.
        if (address.IndexOfAny(new[] { ' ', ',', ';' }) >= 0)
        {
            return Generic.CheckEmailSeveral;
        }
        // Any character above 127 gets its own warning before the pattern is tried.
        if (address.Any(character => character > 127))
        {
            return Generic.CheckEmailGreek;
        }
        // The pattern allows consecutive dots in the local part, so they are refused separately.
        return Regex.IsMatch(address, @"^[A-Za-z0-9._%+'\-]+@[A-Za-z0-9\-]+(\.[A-Za-z0-9\-]+)*\.[A-Za-z]{2,}$") && !address.Contains("..")
            ? null
            : Generic.CheckEmailFormat;
    }

    /// <summary>A Greek post code: five digits.</summary>
    public static String PostCode(String value)
    {
        String number = Compact(value);
        // An empty value is accepted. Otherwise exactly five ASCII digits are required.
        return number.Length == 0 || IsDigits(number) && number.Length == 5 ? null : Generic.CheckPostCodeDigits;
    }

    /// <summary>A date of birth is not after today and not more than 110 years back.</summary>
    public static String DateOfBirth(DateTime? value)
    {
        if (value == null)
        {
            return null;
        }
        // Only the date parts are compared, so a birth time later today is not counted as the
        // future.
        return value.Value.Date > DateTime.Today
            ? Generic.CheckDateOfBirthFuture
            : value.Value.Date < DateTime.Today.AddYears(-110) ? Generic.CheckDateOfBirthTooOld : null;
    }

    /// <summary>A member never comes into the club before they were born.</summary>
    public static String RegisterDate(DateTime? registerDate, DateTime? dateOfBirth) =>
        registerDate == null || dateOfBirth == null || registerDate.Value.Date >= dateOfBirth.Value.Date
            ? null
            : Generic.CheckRegisterBeforeBirth;

    /// <summary>A member never left the club at a date before they came into it.</summary>
    public static String UnRegisterDate(DateTime? unRegisterDate, DateTime? registerDate) =>
        unRegisterDate == null || registerDate == null || unRegisterDate.Value.Date >= registerDate.Value.Date
            ? null
            : Generic.CheckUnRegisterBeforeRegister;

    /// <summary>What a membership period held onto this person may not do.</summary>
    public static String Period(MembershipPeriod period, String propertyName)
    {
        if (period is null || propertyName != nameof(MembershipPeriod.DateFrom) && propertyName != nameof(MembershipPeriod.DateTo))
        {
            return null;
        }
        // Dates still at their minimum value are treated as not yet entered, and nothing is
        // checked.
        var (from, to) = (period.DateFrom.Date, period.DateTo.Date);
        if (from == DateTime.MinValue || to == DateTime.MinValue)
        {
            return null;
        }
        // A period whose end equals its start is refused as well.
        if (to <= from)
        {
            return Generic.CheckPeriodEndsBeforeStart;
        }

        Member member = period.TransactorId;
        if (member?.DateOfBirth is DateTime birth && from < birth.Date)
        {
            return Generic.CheckRegisterBeforeBirth;
        }
        // A period may not end after the member's current registration date.
        if (member?.RegisterDate is DateTime joined && to > joined.Date)
        {
            return String.Format(Generic.CheckPeriodAfterCurrent, joined);
        }
        // The period itself and deleted periods are skipped. Periods that only touch, with one
        // ending on the day the next begins, do not count as overlapping.
        MembershipPeriod overlapping = member?.EarlierPeriods.FirstOrDefault(p => !ReferenceEquals(p, period) && !p.IsDeleted && p.DateFrom.Date < to && p.DateTo.Date > from);
        return overlapping == null ? null : String.Format(Generic.CheckPeriodOverlaps, overlapping.DateFrom, overlapping.DateTo);
    }

    private static String Compact(String value) => Regex.Replace(value ?? String.Empty, @"\s", String.Empty);
    /// <summary>
    /// An empty string is never counted as digits.
    /// </summary>
    private static Boolean IsDigits(String text) => text.Length > 0 && text.All(Char.IsAsciiDigit);
}
