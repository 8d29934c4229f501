/*
 * Checks an election for plausibility. Of runs the count-based checks on the result of
 * election.Count(), then appends the candidate checks that read the assembly roll through the
 * session. OfCount compares the entered totals (valid, invalid, blank, crosses, list votes, seats)
 * with each other and with the counted result, then adds tie lines from Ties. OfCandidates checks
 * how long each candidate has been a member, counted back from the roll date. Once the roll is
 * closed, it also checks each candidate's voter row and compares the voted count with attendance.
 * Each check only appends formatted text to a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Assemblies;
using MelsaTor.Core.Entities.Transactors;
using ElectionTexts = MelsaTor.Core.Localization.Entities.Assemblies.Election;
using Framework.XPO;

namespace MelsaTor.Core.Services {

  /// <summary>
  /// Plausibility checks on an election's causal inputs (<see cref="Election"/>) and, separately, its
  /// derived results (from <see cref="ElectionCount"/>).
  /// Pure rule checking: returns plain messages and applies nothing.
  /// </summary>
  public static class ElectionChecks {

    /// <summary>All plausibility warnings for <paramref name="election"/>, as plain lines.</summary>
    public static List<string> Of(Session session, Election election) {
      // Count-based warnings come first and candidate warnings after them, so the order of the
      // returned lines follows that split.
      List<string> warnings = OfCount(election, election.Count());
      warnings.AddRange(OfCandidates(session, election));
      return warnings;
    }

    /// <summary>The count-dependent checks only &#8212; needs the counted result, no Session.</summary>
    public static List<string> OfCount(Election election, ElectionCount.Result count) {
      List<string> warnings = new List<string>();
      List<ElectionCandidate> candidates = election.CurrentCandidates;
      if (election.Valid is int valid) {
        // A negative valid count is reported as invalid plus blank (a missing value counts as
        // zero) against voted, and the other valid-based checks are then skipped.
        if (valid < 0) warnings.Add(string.Format(ElectionTexts.WarnInvalidBlank, (election.Invalid ?? 0) + (election.Blank ?? 0), election.Voted));
        else {
          // Applies only when lists exist, comparing the counted list votes with the entered valid
          // ballots.
          if (election.Method == ElectionMethod.List && election.CurrentLists.Count > 0 && count.ListVotes != valid) warnings.Add(string.Format(ElectionTexts.WarnListVotes, count.ListVotes, valid));
          if (election.Method == ElectionMethod.Majority && valid >= 0) {
            // Flags each candidate whose crosses exceed the valid ballots; a missing cross count
            // counts as zero, so it never triggers this.
            warnings.AddRange(candidates.Where(c => c.Crosses.GetValueOrDefault() > valid).Select(c => string.Format(ElectionTexts.WarnCrossesOverValid, c.Header, c.Crosses, valid)));
            int cross = candidates.Sum(c => c.Crosses.GetValueOrDefault());
            // The cast to long keeps the product from overflowing int. For example, 120 valid
            // ballots with at most 3 crosses allow 360, so 365 total crosses warns.
            if (election.MaxCrosses is int maximum && cross > (long) valid * maximum) warnings.Add(string.Format(ElectionTexts.WarnCrossesTotal, cross, (long) valid * maximum));
          }
        }
      }
      // This list check runs whether or not Valid is set.
      if (election.Method == ElectionMethod.List) foreach (ElectionCandidate candidate in candidates) {
        ElectionList list = candidate.ElectionListId;
        // A missing or deleted list warns. Otherwise a candidate's crosses are compared with the
        // list's votes, but only when those votes are set.
        if (list == null || list.IsDeleted) warnings.Add(string.Format(ElectionTexts.WarnNoList, candidate.Header));
        else if (list.Votes is int listVotes && candidate.Crosses.GetValueOrDefault() > listVotes) warnings.Add(string.Format(ElectionTexts.WarnCrossesOverList, candidate.Header, candidate.Crosses, listVotes));
      }
      // For example, 3 candidates for 5 seats gives the warning with 3 and 5.
      if (candidates.Count < election.Seats) warnings.Add(string.Format(ElectionTexts.WarnFewCandidates, candidates.Count, election.Seats));
      // Gives one warning per member who appears on more than one candidate; candidates with no
      // member are ignored.
      warnings.AddRange(candidates.Where(c => c.TransactorId != null).GroupBy(c => c.TransactorId!).Where(g => g.Count() > 1).Select(g => string.Format(ElectionTexts.WarnSameMember, g.Key.Header)));
      warnings.AddRange(Ties(count));
      return warnings;
    }

    /// <summary>
    /// The advisory tie lines for a counted result (<see cref="ElectionTexts.WarnTieElected"/> and its
    /// siblings). Used by <see cref="OfCount"/>.
    /// </summary>
    public static IEnumerable<string> Ties(ElectionCount.Result count) => count.Ties.Select(tie => {
      string names = string.Join(", ", tie.Names);
      // The default arm handles an elected-place tie, using the list wording when the tie names a
      // list.
      return tie.Kind switch {
        ElectionCount.TieKind.Seat => string.Format(ElectionTexts.WarnTieSeat, tie.Value, names),
        ElectionCount.TieKind.Alternates => string.Format(ElectionTexts.WarnTieAlternates, tie.Value, names),
        _ => tie.List != null ? string.Format(ElectionTexts.WarnTieElectedList, tie.List, tie.Value, names) : string.Format(ElectionTexts.WarnTieElected, tie.Value, names),
      };
    });

    /// <summary>
    /// The candidate checks that need server data &#8212; recency (against the <i>assembly</i>
    /// roll date, not the present) and roll/vote eligibility.
    /// </summary>
    public static List<string> OfCandidates(Session session, Election election) {
      List<string> warnings = new List<string>();
      GeneralAssembly? assembly = election.GeneralAssemblyId;
      // Only candidates linked to a member take part in the recency and roll checks.
      List<ElectionCandidate> candidates = election.CurrentCandidates.Where(c => c.TransactorId != null).ToList();
      if (election.CandidateMonths > 0 && assembly != null) {
        // With CandidateMonths at 6, the cutoff is six months before the roll day. A candidate who
        // joined after that cutoff is too recent; the join date is the start of the period in
        // force on the roll date, or else the register date. Candidates with neither date are
        // skipped.
        DateTime joinedBy = assembly.RollDate.Date.AddMonths(-election.CandidateMonths);
        warnings.AddRange(candidates.Where(c => ((c.TransactorId!.PeriodOn(assembly.RollDate)?.From ?? c.TransactorId.RegisterDate) is DateTime joined) && joined.Date > joinedBy).Select(c => string.Format(ElectionTexts.WarnTooRecent, c.Header, election.CandidateMonths)));
      }
      // Voter rows and attendance are read only for a saved assembly whose roll is closed;
      // otherwise only the recency warnings are returned.
      if (assembly == null || assembly.IsNew() || !assembly.IsRollClosed) return warnings;
      List<int> ids = candidates.Select(c => c.TransactorId!.TransactorId).Distinct().ToList();
      Dictionary<int, (bool CanVote, decimal Owed, bool NewMember)> rows = new Dictionary<int, (bool, decimal, bool)>();
      // The query is skipped when no candidate has a member, so no empty In list is sent.
      if (ids.Count > 0) {
        XPView view = new XPView(session, typeof(AssemblyVoter));
        // One query fetches just four columns from this assembly's voter rows for these members.
        view.Criteria = CriteriaOperator.And(CriteriaOperator.Parse("[GeneralAssemblyId.GeneralAssemblyId] = ?", assembly.GeneralAssemblyId), new InOperator("TransactorId.TransactorId", ids));
        view.AddProperty("Member", "[TransactorId.TransactorId]");
        view.AddProperty("CanVote", "CanVote");
        view.AddProperty("Owed", "Owed");
        view.AddProperty("NewMember", "NewMember");
        // Rows are keyed by member id; a later row for the same id replaces the earlier one.
        foreach (ViewRecord record in view) rows[Convert.ToInt32(record["Member"])] = (Convert.ToBoolean(record["CanVote"]), Convert.ToDecimal(record["Owed"]), Convert.ToBoolean(record["NewMember"]));
      }
      foreach (ElectionCandidate candidate in candidates) {
        // A member with no row is not on the roll. When a row does not allow voting, the reason is
        // derived from the amount owed, the new-member flag and the assembly's minimum months.
        if (!rows.TryGetValue(candidate.TransactorId!.TransactorId, out var row)) warnings.Add(string.Format(ElectionTexts.WarnNotOnRoll, candidate.Header));
        else if (!row.CanVote) warnings.Add(string.Format(ElectionTexts.WarnCannotVote, candidate.Header, AssemblyVoter.ReasonFor(row.Owed, row.NewMember, assembly.MinimumMonths)));
      }
      if (election.Voted is int voted) {
        // Attendance is taken for the assembly's current call, and a voted count above the present
        // count warns.
        AssemblyAttendance attendance = AssemblyRoll.Attendance(session, assembly.GeneralAssemblyId, assembly.CurrentCall);
        if (voted > attendance.Present) warnings.Add(string.Format(ElectionTexts.WarnVotedOverPresent, voted, attendance.Present));
      }
      return warnings;
    }
  }
}
