using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DevExpress.XtraRichEdit.API.Native;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Assemblies;

namespace MelsaTor.Core.Services;

/// <summary>
/// The elections report: a Word document with the ballots, the counting and the results, and the space
/// for the committee's signatures. Candidates on no list print in a block of their own.
/// </summary>
public static class ElectionReport
{
    /// <summary>
    /// Printed in place of each ballot figure when Voted is null, leaving space to fill the numbers
    /// in by hand.
    /// </summary>
    private const string Dots = "……………………";

    /// <summary>
    /// The document.
    /// </summary>
    public static byte[] ToDocx(Election election, string clubName)
    {
        // Counted once here; every table and the tie notes below read this same result.
        var count = election.Count();
        return WordWriter.Write(writer =>
        {
            // The club line is skipped when the name is null or blank.
            if (!string.IsNullOrWhiteSpace(clubName))
                writer.Paragraph(clubName.Trim(), true, false, 0f, ParagraphAlignment.Center);
            writer.Paragraph(WordWriter.Capitals(Localization.Entities.Assemblies.Election.ReportTitle), true, false, 14f, ParagraphAlignment.Center,
                .3f);

            // The date is the current call's date, falling back to FirstCall when CallDate returns
            // null.
            if (election.GeneralAssemblyId is { } assembly)
                writer.Paragraph(string.Format(Localization.Entities.Assemblies.Election.ReportAssembly, assembly.Header, assembly.CallDate(assembly.CurrentCall) ?? assembly.FirstCall), false, false, 0f, ParagraphAlignment.Center);
            writer.Paragraph(string.Format(Localization.Entities.Assemblies.Election.ReportBody, election.Body, election.Seats), bold: true,
                spaceAfter: .3f);
            // With Voted set, a missing Invalid or Blank prints as 0; without it, all four figures
            // print as Dots.
            writer.Paragraph(election.Voted is { } voted
                ? string.Format(Localization.Entities.Assemblies.Election.ReportBallots, voted, election.Invalid ?? 0, election.Blank ?? 0, election.Valid)
                : string.Format(Localization.Entities.Assemblies.Election.ReportBallots, Dots, Dots, Dots, Dots));
            // The proportional sentence needs a quota; when count.Quota is null, a fixed no-votes
            // sentence is printed instead.
            writer.Paragraph(election.Method == ElectionMethod.List
                ? count.Quota is { } quota
                    ? string.Format(Localization.Entities.Assemblies.Election.ReportProportional, quota, count.ListVotes, election.Seats)
                    : Localization.Entities.Assemblies.Election.ReportProportionalNoVotes
                : string.Format(Localization.Entities.Assemblies.Election.ReportMajority, election.Seats, election.Alternates));

            if (election.Method == ElectionMethod.List)
            {
                var lists = election.CurrentLists;
                // The share is list votes over count.ListVotes as a percentage, so 250 of 1,000
                // gives 25.00%. It is left empty when ListVotes is 0 to avoid dividing by zero,
                // and the remainder is left empty for a list missing from count.Lists.
                writer.Table(new[] {Localization.Entities.Assemblies.Election.ReportList, Localization.Entities.Assemblies.Election.ReportVotes, Localization.Entities.Assemblies.Election.ReportShare,
                        Localization.Entities.Assemblies.Election.ReportRemainder, Localization.Entities.Assemblies.Election.ReportSeats},
                    new[] {7f, 2.2f, 2.2f, 2.4f, 2.2f},
                    lists.Select(list => (string[])[list.Name ?? string.Empty, $"{list.Votes ?? 0:#,##0}",
                        count.ListVotes > 0 ? $"{(decimal)(list.Votes ?? 0) * 100 / count.ListVotes:0.00}%" : string.Empty,
                        count.Lists.TryGetValue(list, out var result) ? $"{result.Remainder:0.##}" : string.Empty, $"{count.SeatsOf(list)}"]).ToList());
                foreach (var list in lists)
                {
                    writer.Paragraph(list.Name ?? string.Empty, bold: true, spaceAfter: .3f);
                    // Only candidates that are not deleted and belong to this election are shown,
                    // and the list's seat count decides where alternate numbering starts.
                    CandidateTable(writer, election, count, list.Candidates.Where(c => !c.IsDeleted && c.ElectionId == election), count.SeatsOf(list));
                }
                // These are candidates whose list is null or deleted. They get 0 seats, so an
                // alternate's place equals his rank.
                var personal = election.CurrentCandidates.Where(c => c.ElectionListId is not {IsDeleted: false}).ToList();
                if (personal.Count > 0)
                {
                    writer.Paragraph(Localization.Entities.Assemblies.Election.ReportNoList, bold: true, spaceAfter: .3f);
                    CandidateTable(writer, election, count, personal, 0);
                }
            }
            else
                CandidateTable(writer, election, count, election.CurrentCandidates, election.Seats);

            // Each tie reported by the count prints as its own italic line.
            foreach (var tie in ElectionChecks.Ties(count))
                writer.Paragraph(tie, bold: false, italic: true);

            writer.Paragraph(Localization.Entities.Assemblies.Election.ReportCommittee, true, false, 0f, ParagraphAlignment.Center, .8f);
            // The two empty paragraphs leave room to sign above the dotted lines.
            writer.Paragraph(string.Empty);
            writer.Paragraph(string.Empty);
            // Three dotted signature lines, placed at tab stops 2.7, 8 and 13.3.
            writer.Signatures("\t……………………\t……………………\t……………………", [2.7f, 8, 13.3f]);
        });
    }

    /// <summary>
    /// The name of the file — the body elected and the day of the assembly.
    /// </summary>
    public static string FileName(Election election)
    {
        // The date falls back from the current call's date to the first call, and to today's date
        // when there is no assembly.
        var day = election.GeneralAssemblyId?.CallDate(election.GeneralAssemblyId.CurrentCall)
                  ?? election.GeneralAssemblyId?.FirstCall ?? DateTime.Today;
        var invalid = Path.GetInvalidFileNameChars();
        // Each character not allowed in a file name becomes '-', and the result is trimmed before
        // .docx is added.
        return new string(string.Format(Localization.Entities.Assemblies.Election.ReportFileName, election.Body, day).Select(c => invalid.Contains(c) ? '-' : c).ToArray()).Trim() + ".docx";
    }

    /// <summary>
    /// The candidates in the order they won, and the votes that put each one there.
    /// </summary>
    private static void CandidateTable(WordWriter writer, Election election, ElectionCount.Result count,
        IEnumerable<ElectionCandidate> candidates, int seats)
    {
        // Rank 0 means unranked and sorts last as int.MaxValue; equal ranks keep the candidates'
        // Index order.
        var ordered = candidates.Select(c => (Candidate: c, Result: count.Of(c)))
            .OrderBy(c => c.Result.Rank == 0 ? int.MaxValue : c.Result.Rank).ThenBy(c => c.Candidate.Index).ToList();
        // Unranked candidates get an empty rank cell, and missing crosses print as 0. An
        // alternate's place is rank minus seats, so rank 9 with 7 seats prints as alternate 2.
        writer.Table(new[] {Localization.Entities.Assemblies.Election.ReportRank, Localization.Entities.Assemblies.Election.ReportCandidate, Localization.Entities.Assemblies.Election.ReportCrosses, Localization.Entities.Assemblies.Election.ReportOutcome},
            [1.6f, 8.4f, 2.4f, 3.6f],
            ordered.Select(c => (string[]) [c.Result.Rank > 0 ? $"{c.Result.Rank}" : string.Empty, c.Candidate.Header ?? string.Empty,
                $"{c.Candidate.Crosses ?? 0:#,##0}", Outcome(c.Result, seats)]).ToList());
    }

    /// <summary>
    /// The outcome of a candidate — elected, or his place among the alternates.
    /// </summary>
    public static string Outcome(ElectionCount.CandidateResult result, int seats) => result.Outcome switch
    {
        ElectionOutcome.Elected => Localization.Entities.Assemblies.Election.ReportElected,
        ElectionOutcome.Alternate => string.Format(Localization.Entities.Assemblies.Election.ReportAlternate, result.Rank - seats),
        _ => "—",
    };
}
