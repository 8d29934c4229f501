using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Benefits;
using MelsaTor.Core.Entities.Transactors;

namespace MelsaTor.Core.Services;

/// <summary>
///  The group signing list behind a benefit — every approved benefit of one kind in one
///  calendar year, one row each, numbered, for the member to sign down. Kept out of the
///  report class so the test sees the rows themselves and not what they printed as; the
///  wording — in kind or in money — is the benefit kind’s, and this is where the two meet.
/// </summary>
public static class BenefitSignList
{
    /// <remarks>
    ///  Read through a view so a thousand rows make one query.
    /// </remarks>
    public static List<Line> Lines(Session session, int kindId, int year)
    {
        // The second argument makes XPO return null for a deleted kind, so a missing or deleted
        // kind gives an empty list rather than an error.
        var kind = session.GetObjectByKey<BenefitKind>(kindId, true);
        if (kind == null) return [];

        var view = new XPView(session, typeof(Benefit))
        {
            Criteria = CriteriaOperator.Parse(
                "[BenefitKindId] = ? And [Status] = ? And " +
                "GetYear(Iif(IsNull([EventDate]), [ApplicationDate], [EventDate])) = ?",
                kind, BenefitStatus.Approved, year)
        };
        var source = nameof(Benefit.TransactorId);
        var child = nameof(Benefit.ChildId);
        view.AddProperty("LastName", $"[{source}.{nameof(Member.LastName)}]");
        view.AddProperty("FirstName", $"[{source}.{nameof(Member.FirstName)}]");
        view.AddProperty("RegCode", $"[{source}.{nameof(Member.RegCode)}]");
        view.AddProperty("ChildFirst", $"[{child}.FirstName]");
        view.AddProperty("ChildLast", $"[{child}.LastName]");
        view.AddProperty("Born", $"[{child}.DateOfBirth]");
        view.AddProperty("Amount", $"[{nameof(Benefit.Amount)}]");
        view.AddProperty("MemberId", $"[{source}.{nameof(Member.TransactorId)}]");

        // The indexes below follow the AddProperty order: 0 last name, 1 first name, 2 reg code, 3
        // child first, 4 child last, 5 born, 6 amount, 7 member id.
        var rows = view.Cast<ViewRecord>().Select(r =>
        {
            // The age is counted for the list's year, so it is the same child's age for every row
            // whatever the benefit's own date.
            var age = BenefitKind.AgeIn(r[5] as DateTime?, year);
            var amount = Convert.ToDecimal(r[6] ?? 0m);
            // Only a kind in kind looks for a band's gift; when there is none, or it is blank, the
            // row falls back to the amount, e.g. 50 as "50.00 €".
            var gift = kind.InKind ? kind.BandFor(age)?.Gift : null;
            // Null only when the child has neither name; otherwise first then last, trimmed, so a
            // missing part leaves no stray space.
            var child = r[3] is null && r[4] is null ? null : $"{r[4]} {r[3]}".Trim();
            return (Employee: Convert.ToInt32(r[7]),
                    Line: new Line(0, r[0] as string ?? "", r[1] as string ?? "", r[2] as string ?? "", child,
                        age, amount,
                        string.IsNullOrWhiteSpace(gift) ? $"{amount:N2} €" : gift.Trim()));
        }).ToList();

        // alphabetical by member, then by child
        rows.Sort((a, b) =>
        {
            var order = AssemblyRoll.NameOrder.Compare(a.Line.LastName, b.Line.LastName);
            if (order == 0) order = AssemblyRoll.NameOrder.Compare(a.Line.FirstName, b.Line.FirstName);
            // Two members of the same name are kept apart by their id, so each one's children stay
            // together in the list.
            if (order == 0) order = a.Employee.CompareTo(b.Employee);
            return order == 0 ? AssemblyRoll.NameOrder.Compare(a.Line.Child ?? "", b.Line.Child ?? "") : order;
        });
        // Numbering comes after sorting, so Index runs 1, 2, 3 down the printed order.
        return rows.Select((r, i) => r.Line with { Index = i + 1 }).ToList();
    }

    /// <remarks>One row of the list — its own type so the report prints it and the test reads it.</remarks>
    public sealed record Line(int Index, string LastName, string FirstName, string RegCode,
        string? Child, int? Age, decimal Amount, string Gives);
}
