/*
 * Checks benefits against their kind's rules and their payment state, and how a decision is filed.
 * The rules test builds one kind with a yearly budget and three members, each set up to meet or
 * break a different rule, then reads the warnings BenefitChecks.Of returns for an application on
 * the same day. The other two tests cover rejecting a benefit that has already been paid, and the
 * Word document a decision is filed as.
 */
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Accounting;
using MelsaTor.Core.Entities.Benefits;
using MelsaTor.Core.Objects.Exceptions;
using MelsaTor.Core.Services;
using Xunit;

namespace MelsaTor.Core.Tests;

public class BenefitTests : DbTest
{
    [Fact]
    public void BenefitIsCheckedAgainstItsKindsRules()
    {
        using var s = Session();
        // Twelve months of membership and one benefit a year are the rules the members below are
        // set up to break.
        var kind = new BenefitKind(s) { Name = "Γέννηση", MinimumMonths = 12, Limit = BenefitLimit.OncePerYear };
        kind.Save();
        new BenefitBudget(s) { BenefitKindId = kind, Year = 2025, Amount = 300m }.Save();
        var owing = NewMember(s, "Αλεξίου", "Μαρία", "1", new DateTime(2020, 1, 1));
        var recent = NewMember(s, "Βλάχου", "Ελένη", "2", new DateTime(2025, 3, 1));
        var clear = NewMember(s, "Γεωργίου", "Πέτρος", "3", new DateTime(2020, 1, 1));
        // The dues of January stay unpaid, so the owing member is reported as owing on the
        // application day.
        new Subscription(s) { TransactorId = owing, Amount = 25m, DateDue = new DateTime(2025, 1, 1) }.Save();
        // This approved application of February takes 200 of the year's 300 and uses up the
        // member's one benefit for 2025.
        var earlier = new Benefit(s) { BenefitKindId = kind, TransactorId = owing, ApplicationDate = new DateTime(2025, 2, 1), Amount = 200m };
        earlier.Approve("Εγκρίνεται");
        earlier.DecisionDate = new DateTime(2025, 2, 10);
        earlier.Save();
        s.CommitChanges();
        Benefit Asked(Entities.Transactors.Member m, decimal amount) => new(s) { BenefitKindId = kind, TransactorId = m, ApplicationDate = new DateTime(2025, 6, 1), Amount = amount };
        var day = new DateTime(2025, 6, 1);

        // The owing member breaks three rules: dues, once a year and budget. The recent member
        // breaks only the membership rule.
        var again = BenefitChecks.Of(Asked(owing, 150m), day);
        var tooSoon = BenefitChecks.Of(Asked(recent, 50m), day);

        Assert.Equal(3, again.Count);
        Assert.Contains("01/04/2025", again[0]);              // dues owed up to two months before the day
        Assert.Contains("01/02/2025", again[1]);              // once a year, and 2025 has the application of February
        // The 100 left is the budget of 300 minus the 200 of the approved February benefit.
        Assert.Contains("100", again[2]);                     // the year's budget of 300 has 100 left
        Assert.Contains("01/03/2025", Assert.Single(tooSoon)); // a member since March, not twelve months
        // A member who meets every rule raises no warning at 100, which is the exact remaining
        // budget. The same member asking for 0 raises exactly one.
        Assert.Empty(BenefitChecks.Of(Asked(clear, 100m), day));
        Assert.Single(BenefitChecks.Of(Asked(clear, 0m), day));
    }

    [Fact]
    public void PaidBenefitCannotBeRejected()
    {
        using var s = Session();
        var member = NewMember(s, "Αλεξίου", "Μαρία", "1");
        // The benefit is linked to a cash-out transaction, so it counts as paid before any
        // decision is made.
        var paid = new Benefit(s) { TransactorId = member, ApplicationDate = new DateTime(2025, 2, 1), Amount = 50m,
            TransactionId = new Transaction(s) { TransactionType = TransactionType.CashOut, Amount = 50m, TransactionDate = new DateTime(2025, 3, 1) } };

        // The failed rejection must also leave the status unchanged, not just throw.
        Assert.Throws<BenefitException>(() => paid.Reject("όχι"));
        Assert.NotEqual(BenefitStatus.Rejected, paid.Status);
    }

    [Fact]
    public void DecisionIsFiledInTheRegistryAsAWordDocument()
    {
        using var s = Session();
        var day = new DateTime(2025, 6, 1);
        // The decision is built as a document with an empty list and no extra value, then handed
        // to the registry, so the only binary stored is this one.
        BenefitDecision.ForRegistry(s, day, "7", BenefitDecision.ToDocx(s, day, "7", [], null));
        s.CommitChanges();

        var filed = Assert.Single(Framework.Entities.Binaries.Binary.Find(s));
        Assert.EndsWith(".docx", filed.Filename);
        Assert.Equal(Framework.Enums.BinaryContentType.WordDocX, filed.ContentType);
    }
}
