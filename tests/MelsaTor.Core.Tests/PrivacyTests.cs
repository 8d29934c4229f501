/*
 * Checks that MemberAnonymiser.Candidates picks former members whose leave date is at least the
 * retention period before the given moment, and that it reports what each one still owes. It also
 * checks that Anonymise acts on a member only once. The five members cover a current member, an
 * owing leaver, a clear leaver, one who left too recently and one already anonymised. They are
 * committed before any query runs.
 */
using MelsaTor.Core.Services;
using Xunit;

namespace MelsaTor.Core.Tests;

public class PrivacyTests : DbTest
{
    [Fact]
    public void AnonymiseCandidatesAreFormerMembersPastTheRetentionWithWhatTheyStillOweHeld()
    {
        using var s = Session();
        var current = NewMember(s, "Αλεξίου", "Νίκος", "1");
        var owing = NewMember(s, "Βασιλείου", "Άννα", "2", new DateTime(2001, 1, 1));
        owing.UnRegisterDate = new DateTime(2010, 5, 1);
        Debt(s, owing, 50m, new DateTime(2009, 12, 31));
        var clear = NewMember(s, "Γεωργίου", "Κώστας", "3", new DateTime(2001, 1, 1));
        // Left exactly on the cutoff day, so the boundary is inclusive; the next member left one
        // day later and is not listed.
        clear.UnRegisterDate = new DateTime(2015, 3, 15);
        var recent = NewMember(s, "Δημητρίου", "Ελένη", "4");
        recent.UnRegisterDate = new DateTime(2015, 3, 16);
        var done = NewMember(s, "Ευαγγέλου", "Μαρία", "5", new DateTime(2001, 1, 1));
        done.UnRegisterDate = new DateTime(2011, 1, 1);
        done.Anonymised = new DateTime(2024, 1, 1);
        s.CommitChanges();

        var candidates = MemberAnonymiser.Candidates(s, 10, new DateTime(2025, 3, 15, 18, 0, 0));

        // Only the two leavers past the cutoff come back, in this order. An open debt keeps
        // Suggested false and a clear one makes it true. Name is the last name followed by the
        // first name.
        Assert.Equal([(owing.TransactorId, "Βασιλείου Άννα", "2", new DateTime(2010, 5, 1), 50m, false), (clear.TransactorId, "Γεωργίου Κώστας", "3", new DateTime(2015, 3, 15), 0m, true)],
            candidates.Select(c => (c.TransactorId, c.Name, c.RegCode, c.LeftOn, c.Owed, c.Suggested)));
        Assert.Equal(MemberAnonymiser.Result.Done, MemberAnonymiser.Anonymise(s, clear.TransactorId, null));
        // A second call on the same member is refused rather than repeated, and a member with no
        // leave date is refused outright.
        Assert.Equal(MemberAnonymiser.Result.AlreadyDone, MemberAnonymiser.Anonymise(s, clear.TransactorId, null));
        Assert.Equal(MemberAnonymiser.Result.NotFormerMember, MemberAnonymiser.Anonymise(s, current.TransactorId, null));
        s.Reload(clear);
        // The surname is replaced, the first name is cleared and the registration code is kept.
        Assert.Equal(("Ανώνυμο", null, "3"), (clear.LastName, clear.FirstName, clear.RegCode));
        Assert.NotNull(clear.Anonymised);
    }
}
