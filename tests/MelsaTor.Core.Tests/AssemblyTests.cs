/*
 * Exercises AssemblyRoll on a GeneralAssembly. Entries builds the roll from membership length and
 * dues owed. Close stores the roll as voters and stamps RollClosed. MarkPresent and Attendance
 * handle each call, and Recheck re-tests members set aside. The second test shows the order the
 * roll enforces: once presence has been marked, the roll can no longer be closed. Each test
 * commits its members and dues before calling the services with the same session.
 */
using MelsaTor.Core.Entities.Accounting;
using MelsaTor.Core.Entities.Assemblies;
using MelsaTor.Core.Objects.Exceptions;
using MelsaTor.Core.Services;
using Xunit;

namespace MelsaTor.Core.Tests;

public class AssemblyTests : DbTest
{
    [Fact]
    public void ClosingTheRollDrawsVotersInGreekOrderAndSetsAsideDebtorsAndNewMembers()
    {
        using var s = Session();
        var zeta = NewMember(s, "Ζαχαρίου", "Άννα", "1", new DateTime(2010, 1, 1));
        var epsilon = NewMember(s, "Ελευθερίου", "Νίκος", "2", new DateTime(2010, 1, 1));
        var delta = NewMember(s, "δημητρίου", "Κώστας", "3", new DateTime(2010, 1, 1));
        var debtor = NewMember(s, "Αλεξίου", "Μαρία", "4", new DateTime(2010, 1, 1));
        var newcomer = NewMember(s, "Βλάχου", "Ελένη", "5", new DateTime(2025, 4, 1));
        NewMember(s, "Γεωργίου", "Πέτρος", "6", new DateTime(2025, 6, 1));
        new Subscription(s) { TransactorId = debtor, Amount = 20m, DateDue = new DateTime(2025, 1, 1) }.Save();
        new Subscription(s) { TransactorId = zeta, Amount = 20m, DateDue = new DateTime(2025, 5, 1) }.Save();
        // With GraceMonths 2, only dues that fell due well before the roll count against a member:
        // the debtor's January subscription makes Owed 20, while zeta's May one leaves Owed 0.
        // With MinimumMonths 6, the April newcomer gets no vote. The June joiner, registered after
        // the roll date, is left off the roll.
        var assembly = new GeneralAssembly(s) { Title = "Τακτική", FirstCall = new DateTime(2025, 5, 20), RollDate = new DateTime(2025, 5, 10), GraceMonths = 2, MinimumMonths = 6, Sections = 2 };
        assembly.Save();
        s.CommitChanges();

        var entries = AssemblyRoll.Entries(s, assembly);

        // Entries without a vote come first. The voters follow in Greek alphabetical order
        // regardless of case, which is why the lower-case surname sorts between the others. With
        // Sections 2, the three voters split two and one.
        Assert.Equal([(debtor.TransactorId, 20m, false, 1), (newcomer.TransactorId, 0m, false, 1), (delta.TransactorId, 0m, true, 1),
                (epsilon.TransactorId, 0m, true, 1), (zeta.TransactorId, 0m, true, 2)],
            entries.Select(e => (e.MemberId, e.Owed, e.CanVote, e.Section)));
        Assert.True(entries[1].NewMember);

        // Close returns the counts of voters and of those set aside, 3 and 2. All five are stored
        // as Voters.
        Assert.Equal((3, 2), AssemblyRoll.Close(s, assembly.GeneralAssemblyId));
        Assert.Equal(5, assembly.Voters.Count);
        Assert.NotNull(assembly.RollClosed);
    }

    [Fact]
    public void PresenceIsMarkedOnceOnlyForVotersAndThenTheRollCannotBeRedrawn()
    {
        using var s = Session();
        var member = NewMember(s, "Αλεξίου", "Μαρία", "4");
        var other = NewMember(s, "Βλάχου", "Ελένη", "5");
        // With FirstQuorum 50 and a single voter, Attendance reports 1 required.
        var assembly = new GeneralAssembly(s) { FirstCall = new DateTime(2025, 5, 20), RollDate = new DateTime(2025, 5, 10), FirstQuorum = 50m };
        assembly.Save();
        var voter = new AssemblyVoter(s) { GeneralAssemblyId = assembly, TransactorId = member, CanVote = true };
        var setAside = new AssemblyVoter(s) { GeneralAssemblyId = assembly, TransactorId = other, CanVote = false, Owed = 15m };
        voter.Save();
        setAside.Save();
        s.CommitChanges();

        // The first mark returns null. A repeat returns the time already recorded for call 1, so
        // the first presence is never overwritten.
        Assert.Null(AssemblyRoll.MarkPresent(s, voter.AssemblyVoterId, 1));
        var first = voter.PresentAt(1);
        Assert.Equal(first, AssemblyRoll.MarkPresent(s, voter.AssemblyVoterId, 1));
        // A member set aside with CanVote false cannot be marked present.
        Assert.Throws<AssemblyRollException>(() => AssemblyRoll.MarkPresent(s, setAside.AssemblyVoterId, 1));
        var attendance = AssemblyRoll.Attendance(s, assembly.GeneralAssemblyId, 1);
        Assert.Equal((1, 1, 1, 1), (attendance.Voters, attendance.WithoutVote, attendance.Present, attendance.Required));
        // After presence has been taken, closing again would redraw the roll, so it throws.
        Assert.Throws<AssemblyRollException>(() => AssemblyRoll.Close(s, assembly.GeneralAssemblyId));

        // Nothing is owed on the books any more: the recheck re-admits the voter set aside and records his debt as 0.
        Assert.Equal(1, AssemblyRoll.Recheck(s, assembly.GeneralAssemblyId));
        Assert.Equal((true, 0m), (setAside.CanVote, setAside.Owed));
    }
}
