/*
 * Checks that DBItemCollection, re-read on a long-lived session, picks up a change another unit of
 * work committed to an object it already holds, and returns that same instance. An object with
 * uncommitted edits of its own keeps them.
 */
using MelsaTor.Core.Entities.Benefits;
using MelsaTor.Core.Services;
using Framework.XPO;
using Xunit;

namespace MelsaTor.Core.Tests;

public class BenefitListTests : DbTest
{
    [Fact]
    public void ListShowsHandOverCommittedByAnotherUnitOfWork()
    {
        using var s = Session();
        var kind = new BenefitKind(s) { Name = "Δώρο", InKind = true };
        var gift = new Benefit(s) { BenefitKindId = kind, TransactorId = NewMember(s, "Αλεξίου", "Μαρία", "1"), ApplicationDate = new DateTime(2025, 2, 1) };
        gift.Approve("Εγκρίνεται");
        s.CommitChanges();

        using var list = Session();
        var shown = new DBItemCollection<Benefit>(list).Single();
        Assert.Null(shown.HandedOver);
        // HandOver runs and commits in a separate session and reports one benefit handed over.
        using (var other = Session()) Assert.Equal(1, BenefitPayments.HandOver(other, [gift.BenefitId], new DateTime(2025, 3, 1)));

        // Reading again refreshes the instance already loaded instead of creating a new one.
        Assert.Same(shown, new DBItemCollection<Benefit>(list).Single());
        Assert.Equal(new DateTime(2025, 3, 1), shown.HandedOver);
        // A unit of work with changes of its own keeps its values.
        shown.Notes = "δική μου";
        using (var other = Session()) { other.GetObjectByKey<Benefit>(gift.BenefitId).Notes = "άλλη"; other.CommitChanges(); }
        Assert.Equal("δική μου", new DBItemCollection<Benefit>(list).Single().Notes);
    }
}
