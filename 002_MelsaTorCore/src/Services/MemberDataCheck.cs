/*
 * Collects data problems of non-anonymised members as Finding rows, optionally only for those who
 * are members on the given day. First come each member's own checks, in name order. Then one pass
 * per shared key flags members who hold the same normalised value. Field captions come from
 * Member's property captions, and values are shown as text.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using Framework;
using MelsaTor.Core.Entities.Transactors;
using Texts = MelsaTor.Core.Localization.Generic;

namespace MelsaTor.Core.Services;

/// <summary>
/// The members' data checked field by field with the rules of <see cref="PersonChecks"/>, and across
/// members for the same tax number, AMKA, payroll code or person; anonymised members are left out.
/// </summary>
public static class MemberDataCheck
{
    public sealed record Finding(int MemberId, string RegCode, string Name, string Field, string Value, string Problem);

    /// <summary>
    /// Property names checked one at a time through PersonChecks.Check. Each name is also read by
    /// reflection on Member to show its value.
    /// </summary>
    private static readonly string[] Fields =
    [
        nameof(Person.TaxNumber), nameof(Person.AMKA), nameof(Person.Mobile), nameof(Person.Phone), nameof(Person.WorkPhone),
        nameof(Person.Email), nameof(Person.PostCode), nameof(Person.DateOfBirth), nameof(Member.RegisterDate), nameof(Member.UnRegisterDate),
    ];

    public static List<Finding> Run(Session session, bool activeOnly, DateTime today)
    {
        // Anonymised members are filtered out in the query. The active-only test runs in memory on
        // the date part of today, and the result is sorted by last name, then first name, in the
        // current culture.
        var members = new XPCollection<Member>(session, CriteriaOperator.Parse("[Anonymised] Is Null")).ToList()
            .Where(m => !activeOnly || m.IsMemberOn(today.Date))
            .OrderBy(m => m.LastName, StringComparer.CurrentCulture).ThenBy(m => m.FirstName, StringComparer.CurrentCulture).ToList();
        var findings = new List<Finding>();
        Finding Found(Member m, string field, object? value, string problem)
            => new(m.TransactorId, m.RegCode ?? string.Empty, $"{m.LastName} {m.FirstName}".Trim(), field, Text(value), problem);

        foreach (var member in members)
        {
            foreach (var field in Fields)
                if (PersonChecks.Check(member, field) is { } problem)
                    findings.Add(Found(member, typeof(Member).GetDBItemPropertyCaption(field), typeof(Member).GetProperty(field)?.GetValue(member), problem));
            if (string.IsNullOrWhiteSpace(member.Mobile) && string.IsNullOrWhiteSpace(member.Email))
                findings.Add(Found(member, Texts.DataCheckPerson, null, Texts.DataCheckUnreachable));
            // Only a positive payroll amount needs a code; a null amount is never flagged.
            if (member.PayrollAmount is > 0 && string.IsNullOrWhiteSpace(member.PayrollCode))
                findings.Add(Found(member, typeof(Member).GetDBItemPropertyCaption(nameof(Member.PayrollCode)), null, Texts.DataCheckNoPayrollCode));
        }

        // Tax numbers and AMKA are compared by their digits only, so "123 456-789" and "123456789"
        // fall into the same group.
        Same(members, findings, Found, nameof(Person.TaxNumber), m => Digits(m.TaxNumber), Texts.DataCheckSameTaxNumber);
        Same(members, findings, Found, nameof(Person.AMKA), m => Digits(m.AMKA), Texts.DataCheckSameAmka);
        Same(members, findings, Found, nameof(Member.PayrollCode), m => m.PayrollCode?.Trim(), Texts.DataCheckSamePayrollCode);
        // The same-person key is the trimmed, upper-cased last and first name plus the birth date,
        // in the form LAST|FIRST|19800102. With no birth date or no last name there is no key, and
        // the member is skipped.
        Same(members, findings, Found, null, m => m.DateOfBirth is { } born && !string.IsNullOrWhiteSpace(m.LastName)
            ? $"{m.LastName.Trim().ToUpperInvariant()}|{m.FirstName?.Trim().ToUpperInvariant()}|{born:yyyyMMdd}" : null, Texts.DataCheckSamePerson);
        return findings;
    }

    /// <summary>Each member sharing a value with others gets one finding naming the others.</summary>
    private static void Same(List<Member> members, List<Finding> findings, Func<Member, string, object?, string, Finding> found,
        string? field, Func<Member, string?> key, string text)
    {
        // Empty keys are skipped. In each group of two or more, every member gets one finding. Its
        // text lists the other members by name, with their registration code in brackets when they
        // have one. Its value is the shared normalised key, or nothing for the person check.
        foreach (var group in members.Select(m => (Member: m, Key: key(m))).Where(e => !string.IsNullOrEmpty(e.Key)).GroupBy(e => e.Key).Where(g => g.Count() > 1))
            foreach (var (member, value) in group)
                findings.Add(found(member, field == null ? Texts.DataCheckPerson : typeof(Member).GetDBItemPropertyCaption(field), field == null ? null : value,
                    string.Format(text, string.Join(", ", group.Where(e => e.Member != member).Select(e => $"{e.Member.LastName} {e.Member.FirstName}".Trim() + (string.IsNullOrEmpty(e.Member.RegCode) ? "" : $" ({e.Member.RegCode})"))))));
    }

    /// <summary>
    /// Null text, or text with no digits, gives null, so it is never grouped.
    /// </summary>
    private static string? Digits(string? text) => text == null ? null : new string(text.Where(char.IsDigit).ToArray()) is { Length: > 0 } d ? d : null;

    private static string Text(object? value) => value switch
    {
        null => string.Empty,
        DateTime day => day.ToString("dd/MM/yyyy"),
        _ => value.ToString() ?? string.Empty,
    };
}
