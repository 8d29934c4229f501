using MelsaTor.Core.Common.Enums;

namespace MelsaTor.Core.Services;

/// <summary>
/// Vote-allocation arithmetic, kept apart from record assembly so it is testable on its own. Read
/// top-down: a majority election, then proportional lists. Pure values in, pure values out.
/// </summary>
public static class ElectionCount
{
    /// <summary>Top-down open list: seats first, then alternates, by crosses.</summary>
    public static Result Majority(int seats, int alternates, IReadOnlyList<CandidateEntry> candidates)
    {
        // Negative counts are treated as zero, so all candidates come out NotElected.
        seats = Math.Max(seats, 0);
        alternates = Math.Max(alternates, 0);
        var ranked = Rank(candidates);

        // Entries are keyed by object equality, so a repeated key keeps only the last result.
        var people = new Dictionary<object, CandidateResult>();
        for (var i = 0; i < ranked.Count; i++)
        {
            var outcome = i < seats ? ElectionOutcome.Elected : i < seats + alternates ? ElectionOutcome.Alternate : ElectionOutcome.NotElected;
            people[ranked[i].Key] = new CandidateResult(outcome, i + 1);
        }

        var ties = new List<Tie>();
        // Each cut (seats, then seats plus alternates) is checked separately for a tie.
        AddTie(ties, TieKind.Elected, null, ranked, seats);
        if (alternates > 0)
        {
            AddTie(ties, TieKind.Alternates, null, ranked, seats + alternates);
        }
        return new Result { Candidates = people, Ties = ties };
    }

    /// <summary>Closed lists: quota first, then largest remainder.</summary>
    public static Result Proportional(int seats, IReadOnlyList<ListEntry> lists, IReadOnlyList<CandidateEntry> candidates)
    {
        seats = Math.Max(seats, 0);
        var onList = lists.ToDictionary(l => l.Key, l => candidates.Where(c => Equals(c.ListKey, l.Key)).ToList());

        // Votes are summed as long because votes times seats can overflow int. Negative votes
        // count as zero.
        var listVotes = lists.Sum(l => (long)Math.Max(l.Votes, 0));
        var won = lists.ToDictionary(l => l.Key, _ => 0);
        var remainders = lists.ToDictionary(l => l.Key, _ => 0L);
        var byRemainder = new HashSet<object>();   // lists that took a seat by remainder
        var ties = new List<Tie>();

        if (listVotes > 0 && seats > 0)
        {
            foreach (var l in lists)
            {
                var numerator = (long)Math.Max(l.Votes, 0) * seats;
                // The quota share is capped at the list's candidate count, so a list never holds
                // more seats than it has people. For example, with 4 seats and votes of 50, 30 and
                // 20 (total 100), the numerators are 200, 120 and 80. That gives 2, 1 and 0 seats
                // with remainders 0, 20 and 80, leaving one seat for the third list.
                won[l.Key] = (int)Math.Min(numerator / listVotes, onList[l.Key].Count);
                remainders[l.Key] = numerator % listVotes;
            }

            // Largest remainder first; earlier draws, then order in the list, settle the order of the rest.
            var order = lists.Where(l => won[l.Key] < onList[l.Key].Count).OrderByDescending(l => remainders[l.Key])
                .ThenBy(l => l.TieBreak ?? int.MaxValue).ThenBy(l => l.Index).ToList();

            var left = seats - won.Values.Sum();
            var step = true;
            // A second pass only happens when capped lists leave seats over. It stops once no list
            // can take more or a pass places nobody, so surplus seats can stay unfilled.
            while (left > 0 && order.Any(l => won[l.Key] < onList[l.Key].Count))
            {
                var took = 0;
                foreach (var l in order)
                {
                    if (left == 0) { break; }
                    if (won[l.Key] >= onList[l.Key].Count) { continue; }
                    won[l.Key]++;
                    byRemainder.Add(l.Key);
                    left--;
                    took++;

                    // Only the first pass can produce a reported seat tie, and only at the moment
                    // the last seat is handed out.
                    if (step && left == 0) { AddSeatTie(ties, order, order.IndexOf(l), remainders, seats); }
                }
                step = false;
                if (took == 0) { break; }
            }
        }

        // The remainder divided by seats is the list's leftover in votes. In the example, 80 / 4 =
        // 20 votes.
        var outcome = lists.ToDictionary(l => l.Key, l => new ListResult(won[l.Key], seats > 0 ? (decimal)remainders[l.Key] / seats : 0, byRemainder.Contains(l.Key)));

        var people = new Dictionary<object, CandidateResult>();
        foreach (var l in lists)
        {
            var ranked = Rank(onList[l.Key]);
            for (var i = 0; i < ranked.Count; i++)
            {
                // On a list, everyone not elected is an alternate, never NotElected.
                people[ranked[i].Key] = new CandidateResult(i < won[l.Key] ? ElectionOutcome.Elected : ElectionOutcome.Alternate, i + 1);
            }
            if (won[l.Key] > 0)
            {
                AddTie(ties, TieKind.Elected, l.Name, ranked, won[l.Key]);
            }
        }
        // Candidates whose list is missing or unknown get NotElected with rank 0, overwriting
        // nothing already placed.
        foreach (var c in candidates.Where(c => c.ListKey == null || !onList.ContainsKey(c.ListKey))) // no list - no seat
        {
            people[c.Key] = new CandidateResult(ElectionOutcome.NotElected, 0);
        }

        return new Result { Quota = listVotes > 0 && seats > 0 ? (decimal)listVotes / seats : null, ListVotes = (int)listVotes, Lists = outcome, Candidates = people, Ties = ties };
    }

    private static void AddSeatTie(List<Tie> ties, List<ListEntry> order, int last, Dictionary<object, long> remainders, int seats)
    {
        // only lists contesting the last seat for the very same remainder are worth reporting
        var given = order[last];
        var tied = order.Where(l => remainders[l.Key] == remainders[given.Key]).ToList();
        if (tied.Count <= 1 || Decided(tied.Select(l => l.TieBreak)))
        {
            return;
        }
        // A shared remainder only matters if a list after the last winner had the same remainder
        // and missed out.
        if (!order.Skip(last + 1).Any(l => remainders[l.Key] == remainders[given.Key]))
        {
            return;
        }
        ties.Add(new Tie(TieKind.Seat, null, tied.Select(l => l.Name).ToList(), (decimal)remainders[given.Key] / seats));
    }

    /// <summary>
    /// Candidates are ordered by crosses, then by draw (undrawn last), then by position, then by
    /// name.
    /// </summary>
    private static List<CandidateEntry> Rank(IEnumerable<CandidateEntry> candidates) => candidates.OrderByDescending(c => c.Crosses).ThenBy(c => c.TieBreak ?? int.MaxValue).ThenBy(c => c.Index).ThenBy(c => c.Name, AssemblyRoll.NameOrder).ToList();

    /// <summary>A shared crossing point settled by the draw is no tie: the draw says precisely who goes first.</summary>
    private static void AddTie(List<Tie> ties, TieKind kind, string list, List<CandidateEntry> ranked, int cut)
    {
        // There is no tie unless the candidates on either side of the cut have equal crosses. A
        // cut at or past the end means everyone fits.
        if (cut <= 0 || cut >= ranked.Count || ranked[cut - 1].Crosses != ranked[cut].Crosses)
        {
            return;
        }
        var marks = ranked[cut - 1].Crosses;
        // Every candidate with the crossing point is reported, including those safely inside or
        // outside the cut.
        var names = ranked.Where(c => c.Crosses == marks).ToList();
        if (!Decided(names.Select(c => c.TieBreak)))
        {
            ties.Add(new Tie(kind, list, names.Select(c => c.Name).ToList(), marks));
        }
    }

    /// <summary>True once every drawn name has a rank and the ranks are all different.</summary>
    private static bool Decided(IEnumerable<int?> draw)
    {
        var ranks = draw.ToList();
        // The draw settles a tie only if every ranking is present and no two are equal.
        return ranks.All(p => p != null) && ranks.Distinct().Count() == ranks.Count;
    }

    public sealed record ListEntry(object Key, string Name, int Index, int Votes, int? TieBreak);
    public sealed record CandidateEntry(object Key, object ListKey, string Name, int Index, int Crosses, int? TieBreak);

    public sealed record ListResult(int Seats, decimal Remainder, bool RemainderSeat);
    public sealed record CandidateResult(ElectionOutcome Outcome, int Rank);

    /// <summary>A shared crossing point the draw does not break: left to be decided by hand.</summary>
    public sealed record Tie(TieKind Kind, string List, IReadOnlyList<string> Names, decimal Value);

    public enum TieKind { Seat, Elected, Alternates }

    public sealed class Result
    {
        public decimal? Quota { get; init; }
        public int ListVotes { get; init; }
        public IReadOnlyDictionary<object, ListResult> Lists { get; init; } = new Dictionary<object, ListResult>();
        public IReadOnlyDictionary<object, CandidateResult> Candidates { get; init; } = new Dictionary<object, CandidateResult>();
        public IReadOnlyList<Tie> Ties { get; init; } = Array.Empty<Tie>();

        /// <summary>Where a candidate stands; anyone the count could not place is NotElected, rank 0.</summary>
        public CandidateResult Of(object candidate) => candidate != null && Candidates.TryGetValue(candidate, out var outcome) ? outcome : new CandidateResult(ElectionOutcome.NotElected, 0);

        public int SeatsOf(object list) => list != null && Lists.TryGetValue(list, out var l) ? l.Seats : 0;
    }
}
