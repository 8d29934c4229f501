/*
 * Builds three Word documents for a board meeting as byte arrays through WordWriter.Write: the
 * invitation, the minutes, and an extract of a single agenda item. It also supplies their file
 * names and the registry subject. Each document writes the club header, then paragraphs and tables
 * in a fixed order, and OrBlank swaps any missing text for the Blank placeholder. Minutes and
 * Extract both render each agenda item through Item, which uses Outcome for the vote sentence and
 * BenefitDecision for the approved benefits table. Invitation and Extract end with the Officers
 * signatures. ForRegistry builds an unsaved outbound Registry with the minutes attached, and Link
 * later binds a registry to the meeting and saves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using DevExpress.XtraRichEdit.API.Native;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities;
using MelsaTor.Core.Entities.Assemblies;
using MelsaTor.Core.Entities.Benefits;
using MelsaTor.Core.Entities.Registries;
using MelsaTor.Core.Entities.Transactors;
using MelsaTor.Core.Objects.Exceptions;
using BoardMeetingLocalization = MelsaTor.Core.Localization.Entities.Assemblies.BoardMeeting;

namespace MelsaTor.Core.Services;

/// <summary>
///     Az igazgatósági ülés dokumentumai Word formában: meghívó, jegyzőkönyv és egy napirendi pont kivonata.
/// </summary>
public static class BoardMinutes {
    /// <summary>
    /// Maximum length of the text returned by Subject; anything longer is cut to its first 200
    /// characters.
    /// </summary>
    private const int SubjectLength = 200;

    // Kitöltendő hely, ahol az értéket nem rögzítették.
    private static string Blank => "……………………";

    /// <summary>A meghívó Wordje.</summary>
    public static byte[] Invitation(BoardMeeting meeting, string clubName) {
        // Order: club, title, addressee line, attendee table, invitation text, optional place,
        // agenda, excuse note, officer signatures.
        return WordWriter.Write(writer => {
            Club(writer, clubName);

            writer.Paragraph(WordWriter.Capitals(BoardMeetingLocalization.InvitationTitle), true, false, 14, ParagraphAlignment.Center, .3f);

            List<BoardAttendance> attendance = meeting.CurrentAttendance;

            // The trailing flag is true only when the attendance table follows this paragraph.
            writer.Paragraph(string.Format(BoardMeetingLocalization.InvitationTo, OrBlank(meeting.Body)), true, false, 0, ParagraphAlignment.Justify, .4f,
                attendance.Count > 0);

            if (attendance.Count > 0) {
                // Rows are numbered from 1 by list position. The widths 1.2 + 8.8 + 6 add up to
                // 16, the same total used by the benefit tables.
                writer.Table([BoardMeetingLocalization.DocIndex, BoardMeetingLocalization.DocName, BoardMeetingLocalization.DocPost],
                    [1.2f, 8.8f, 6],
                    attendance.Select((a, i) => new[] { $"{i + 1}", OrBlank(a.FullName), a.RoleName }).ToList());
            }

            writer.Paragraph(string.Format(BoardMeetingLocalization.InvitationText, KindOf(meeting.Kind), OrBlank(meeting.Body), meeting.Date), false, false,
                0, ParagraphAlignment.Justify, .4f);

            if (!string.IsNullOrWhiteSpace(meeting.Location)) {
                writer.Paragraph(string.Format(BoardMeetingLocalization.MinutesPlace, meeting.Location.Trim()), false, false, 0, ParagraphAlignment.Justify);
            }

            writer.Paragraph(BoardMeetingLocalization.MinutesAgenda, true, false, 0, ParagraphAlignment.Justify, .3f, true);

            List<BoardMeetingItem> items = meeting.CurrentItems;

            // An empty agenda still prints one numbered placeholder line, so the printed form can
            // be filled in by hand.
            if (items.Count == 0) {
                writer.Paragraph("1. " + Blank + Blank, false, false, 0, ParagraphAlignment.Justify);
            }

            for (int i = 0; i < items.Count; i++) {
                writer.Paragraph($"{i + 1}. {OrBlank(items[i].Title)}", false, false, 0, ParagraphAlignment.Left);
            }

            writer.Paragraph(BoardMeetingLocalization.InvitationExcuse, false, false, 0, ParagraphAlignment.Justify, .3f);

            Officers(writer, meeting);
        });
    }

    public static string InvitationFileName(BoardMeeting meeting) {
        return BenefitDecision.SafeFileName(string.Format(BoardMeetingLocalization.InvitationFileName, meeting.Date));
    }

    /// <summary>A jegyzőkönyv Wordje.</summary>
    public static byte[] Minutes(Session session, BoardMeeting meeting, string clubName) {
        return WordWriter.Write(writer => {
            Club(writer, clubName);

            // A meeting without NumberText gets the unnumbered title rather than a number
            // formatted as empty.
            writer.Paragraph(WordWriter.Capitals(meeting.NumberText is { } number
                    ? string.Format(BoardMeetingLocalization.MinutesTitle, number)
                    : BoardMeetingLocalization.MinutesTitleUnnumbered),
                true, false, 14, ParagraphAlignment.Center, .3f);

            writer.Paragraph(string.Format(BoardMeetingLocalization.MinutesSubtitle, OrBlank(meeting.Body), meeting.Date), true, false, 0, ParagraphAlignment.Center);

            writer.Paragraph(string.Format(BoardMeetingLocalization.MinutesOpening, meeting.Date, KindOf(meeting.Kind), OrBlank(meeting.Body)), false, false, 0, ParagraphAlignment.Justify,
                .4f);

            if (!string.IsNullOrWhiteSpace(meeting.Location)) {
                writer.Paragraph(string.Format(BoardMeetingLocalization.MinutesPlace, meeting.Location.Trim()), false, false, 0, ParagraphAlignment.Justify);
            }

            List<BoardAttendance> attendance = meeting.CurrentAttendance;
            // Each attendance entry lands in exactly one of these lists, decided by Present.
            List<BoardAttendance> present = attendance.Where(a => a.Present).ToList();
            List<BoardAttendance> absent = attendance.Where(a => !a.Present).ToList();

            writer.Paragraph(BoardMeetingLocalization.MinutesPresent, true, false, 0, ParagraphAlignment.Justify, .3f, true);

            // With nobody marked present, a single placeholder line stands in for the list.
            if (present.Count == 0) {
                writer.Paragraph("1. " + Blank + Blank, false, false, 0, ParagraphAlignment.Justify);
            }

            for (int i = 0; i < present.Count; i++) {
                writer.Paragraph($"{i + 1}. {OrBlank(present[i].FullName)}, {present[i].RoleName}", false, false, 0, ParagraphAlignment.Left);
            }

            // The absent section appears only when someone is absent. Each absent entry's note is
            // trimmed and put in parentheses after the role, or left out when blank.
            if (absent.Count > 0) {
                writer.Paragraph(BoardMeetingLocalization.MinutesAbsent, true, false, 0, ParagraphAlignment.Justify, .2f, true);

                for (int i = 0; i < absent.Count; i++) {
                    string note = string.IsNullOrWhiteSpace(absent[i].Notes) ? string.Empty : " (" + absent[i].Notes!.Trim() + ")";

                    writer.Paragraph($"{i + 1}. {OrBlank(absent[i].FullName)}, {absent[i].RoleName}{note}", false, false, 0, ParagraphAlignment.Left);
                }
            }

            // Quorum wording comes from QuorumSentence, which is also used by Extract.
            writer.Paragraph(QuorumSentence(meeting), false, false, 0, ParagraphAlignment.Justify, .3f);

            writer.Paragraph(string.Format(BoardMeetingLocalization.MinutesChair, OrBlank(meeting.Chair), OrBlank(meeting.Secretary)), false, false, 0, ParagraphAlignment.Justify);

            List<BoardMeetingItem> items = meeting.CurrentItems;

            writer.Paragraph(BoardMeetingLocalization.MinutesAgenda, true, false, 0, ParagraphAlignment.Justify, .3f, true);

            if (items.Count == 0) {
                writer.Paragraph("1. " + Blank + Blank, false, false, 0, ParagraphAlignment.Justify);
            }

            // The agenda is listed twice: first as titles only, then in full by the next loop.
            // Both loops number by list position, not by item.Index.
            for (int i = 0; i < items.Count; i++) {
                writer.Paragraph($"{i + 1}. {OrBlank(items[i].Title)}", false, false, 0, ParagraphAlignment.Left);
            }

            for (int i = 0; i < items.Count; i++) {
                Item(writer, session, items[i], i + 1);
            }

            // Closing text is followed by a label row of signature captions, two empty paragraphs
            // as signing space, and then the names row. The tab stops at 4.5 and 12 line each name
            // up under its caption.
            writer.Paragraph(BoardMeetingLocalization.MinutesClosing, false, false, 0, ParagraphAlignment.Justify, .4f);

            // A jegyzőkönyv végén elnök és jegyzőkönyvvezető, alatta a többi jelenlévő tag aláírása.
            writer.Paragraph(string.Empty, false, false, 0, ParagraphAlignment.Justify);

            writer.Signatures("\t" + BoardMeetingLocalization.SignChair + "\t" + BoardMeetingLocalization.SignSecretary, [4.5f, 12]);
            writer.Paragraph(string.Empty, false, false, 0, ParagraphAlignment.Justify);
            writer.Paragraph(string.Empty, false, false, 0, ParagraphAlignment.Justify);

            writer.Signatures("\t" + OrBlank(meeting.Chair) + "\t" + OrBlank(meeting.Secretary), [4.5f, 12]);

            // Chair and secretary already sign above, so they are dropped from the member
            // signatures by exact string match. A FullName that differs from meeting.Chair only in
            // spacing stays in the list.
            List<BoardAttendance> members = present.Where(a => a.FullName != meeting.Chair && a.FullName != meeting.Secretary).ToList();

            // Each remaining present member gets an empty paragraph and a row with their name and
            // a Blank line to sign on.
            if (members.Count > 0) {
                writer.Paragraph(BoardMeetingLocalization.MinutesMembers, true, false, 0, ParagraphAlignment.Center, .6f);

                foreach (BoardAttendance attendee in members) {
                    writer.Paragraph(string.Empty, false, false, 0, ParagraphAlignment.Justify);
                    writer.Signatures("\t" + OrBlank(attendee.FullName) + "\t" + Blank, [4.5f, 12]);
                }
            }
        });
    }

    public static string MinutesFileName(BoardMeeting meeting) {
        string? number = meeting.NumberText;

        // The file name uses the numbered template when NumberText exists, otherwise the date-only
        // template. It is passed through SafeFileName either way.
        return BenefitDecision.SafeFileName(number is null ? string.Format(BoardMeetingLocalization.MinutesFileNameUnnumbered, meeting.Date) : string.Format(BoardMeetingLocalization.MinutesFileName, number, meeting.Date));
    }

    /// <summary>A határozatképesség mondata.</summary>
    public static string QuorumSentence(BoardMeeting meeting) {
        BoardQuorum quorum = meeting.Quorum();

        // Zero seats means the board size is unknown, so both numbers become Blank placeholders.
        // Otherwise the sentence reports present, seats and required, and HasQuorum picks the
        // quorum or no-quorum wording.
        return quorum.Seats == 0
            ? string.Format(BoardMeetingLocalization.MinutesQuorumBlank, Blank, Blank)
            : string.Format(quorum.HasQuorum ? BoardMeetingLocalization.MinutesQuorum : BoardMeetingLocalization.MinutesNoQuorum, quorum.Present, quorum.Seats, quorum.Required);
    }

    /// <summary>A döntés szövegét követő zárórész a szavazás eredményével.</summary>
    public static string? Outcome(BoardMeetingItem item) {
        // Missing vote counts count as zero, so an approval with VotesAgainst null and VotesBlank
        // null reads as unanimous when HasVotes is set.
        int against = item.VotesAgainst ?? 0;
        int blank = item.VotesBlank ?? 0;

        // Example: Approved with HasVotes and votes 5 for, 1 against, 0 blank gives the majority
        // text with 5, 1, 0. The same votes with Rejected give the rejected-votes text. Any result
        // not listed yields null, and Item then writes no outcome paragraph.
        string? text = item.Result switch {
            AssemblyItemResult.Approved when !item.HasVotes => BoardMeetingLocalization.OutcomeApproved,
            AssemblyItemResult.Approved when against == 0 && blank == 0 => BoardMeetingLocalization.OutcomeApprovedUnanimous,
            AssemblyItemResult.Approved => string.Format(BoardMeetingLocalization.OutcomeApprovedMajority, item.VotesFor ?? 0, against, blank),
            AssemblyItemResult.Rejected when !item.HasVotes => BoardMeetingLocalization.OutcomeRejected,
            AssemblyItemResult.Rejected => string.Format(BoardMeetingLocalization.OutcomeRejectedVotes, item.VotesFor ?? 0, against, blank),
            AssemblyItemResult.Postponed => BoardMeetingLocalization.OutcomePostponed,

            _ => null
        };

        // The decision-number prefix is added only when there is outcome text, the item is a
        // decision and DecisionText is present. Otherwise the plain text, or null, is returned.
        return text is null || !item.IsDecision || item.DecisionText is not { } decision ? text : string.Format(BoardMeetingLocalization.OutcomeNumbered, decision, text);
    }

    /// <summary>Egy napirendi pont: a döntés szövege, a szavazás eredménye, a különvélemény és az elfogadott juttatások.</summary>
    private static void Item(WordWriter writer, Session session, BoardMeetingItem item, int index) {
        // Writes the heading, then the decision lines, the outcome, the minority opinion and
        // finally the benefits table, if any.
        writer.Paragraph(string.Format(BoardMeetingLocalization.MinutesItem, index, OrBlank(item.Title)), true, false, 0, ParagraphAlignment.Justify, .3f, true);

        // A decision with no non-empty lines prints three Blank placeholders in its place.
        List<string> lines = Lines(item.Decision);

        if (lines.Count == 0) {
            writer.Paragraph(Blank + Blank + Blank, false, false, 0, ParagraphAlignment.Justify);
        }

        foreach (string line in lines) {
            writer.Paragraph(line, false, false, 0, ParagraphAlignment.Justify);
        }

        if (Outcome(item) is { } outcome) {
            // The outcome and minority paragraphs pass true in the flag that the other body
            // paragraphs leave false.
            writer.Paragraph(outcome, false, true, 0, ParagraphAlignment.Justify);
        }

        if (!string.IsNullOrWhiteSpace(item.Minority)) {
            // Trailing periods are stripped before the opinion is inserted into the template,
            // which may add its own punctuation.
            writer.Paragraph(string.Format(BoardMeetingLocalization.OutcomeMinority, item.Minority.Trim().TrimEnd('.')), false, true, 0, ParagraphAlignment.Justify);
        }

        // An unsaved item or a non-approved result stops here. The benefit lookup below uses
        // BoardMeetingItemId, which a new object has not yet got from storage.
        if (item.Session.IsNewObject(item) || item.Result != AssemblyItemResult.Approved) {
            return;
        }

        // Csak az elfogadott tétel foglal juttatást — az elutasítotton nem volt mit hatályba lépni.
        List<BenefitDecision.Line> benefitLines = BenefitDecision.OfBoardDecision(session, item.BoardMeetingItemId);

        if (benefitLines.Count == 0) {
            return;
        }

        // The count covers every line, but the sum covers only lines that are not in kind.
        // Example: amounts 10000 and 5000 plus one in-kind line give a count of 3 and a sum of
        // 15000.
        writer.Paragraph(string.Format(BoardMeetingLocalization.MinutesBenefits, benefitLines.Count, benefitLines.Where(b => !b.InKind).Sum(b => b.Amount)), false, false, 0, ParagraphAlignment.Justify, .2f,
            true);

        // Column headers reuse the display captions of the entity properties, so they follow any
        // change to those captions.
        string member = Framework.Extensions.GetDBItemPropertyCaption(typeof(Benefit), "TransactorId");
        string regCode = Framework.Extensions.GetDBItemPropertyCaption(typeof(Member), "RegCode");
        string kind = Framework.Extensions.GetDBItemPropertyCaption(typeof(Benefit), "BenefitKindId");

        // A gyermek oszlopa csak akkor kerül a táblázatba, ha legalább egy tételnek van gyermeke.
        if (benefitLines.Any(b => b.Child != null)) {
            // The child variant moves width from the member and kind columns to the child column,
            // keeping the total at 16. Lines without a child show an empty cell.
            writer.Table([BoardMeetingLocalization.DocIndex, member, regCode, kind, Framework.Extensions.GetDBItemPropertyCaption(typeof(Benefit), "ChildId"), BoardMeetingLocalization.DocGives], [1, 4, 1.5f, 3.5f, 3, 3],
                benefitLines.Select((b, i) => new[] { $"{i + 1}", b.Member, b.RegCode, b.Kind, b.Child ?? string.Empty, b.Gives }).ToList());
        } else {
            writer.Table([BoardMeetingLocalization.DocIndex, member, regCode, kind, BoardMeetingLocalization.DocGives], [1, 6, 1.5f, 4.5f, 3],
                benefitLines.Select((b, i) => new[] { $"{i + 1}", b.Member, b.RegCode, b.Kind, b.Gives }).ToList());
        }
    }

    /// <summary>Az egyetlen napirendi pont kivonata.</summary>
    public static byte[] Extract(Session session, BoardMeetingItem item, string clubName) {
        return WordWriter.Write(writer => {
            // The item must belong to a meeting; a null BoardMeetingId fails here.
            BoardMeeting meeting = item.BoardMeetingId!;

            Club(writer, clubName);

            writer.Paragraph(WordWriter.Capitals(BoardMeetingLocalization.ExtractTitle), true, false, 14, ParagraphAlignment.Center, .3f);

            writer.Paragraph(meeting.NumberText is { } number
                    ? string.Format(BoardMeetingLocalization.ExtractFrom, number, OrBlank(meeting.Body), meeting.Date)
                    : string.Format(BoardMeetingLocalization.ExtractFromUnnumbered, OrBlank(meeting.Body), meeting.Date), false, false, 0, ParagraphAlignment.Center);

            writer.Paragraph(string.Format(BoardMeetingLocalization.MinutesOpening, meeting.Date, KindOf(meeting.Kind), OrBlank(meeting.Body)), false, false, 0, ParagraphAlignment.Justify,
                .4f);

            writer.Paragraph(QuorumSentence(meeting), false, false, 0, ParagraphAlignment.Justify);

            // An item whose Index is zero or below is numbered 1 in the extract.
            Item(writer, session, item, item.Index > 0 ? item.Index : 1);

            writer.Paragraph(BoardMeetingLocalization.ExtractTrue, false, false, 0, ParagraphAlignment.Justify, .4f);

            Officers(writer, meeting);
        });
    }

    public static string ExtractFileName(BoardMeetingItem item) {
        // The name uses DecisionText, or else the item index. The date falls back to today when
        // the item has no meeting.
        return BenefitDecision.SafeFileName(string.Format(BoardMeetingLocalization.ExtractFileName, item.DecisionText ?? item.Index.ToString(),
            item.BoardMeetingId?.Date ?? DateTime.Today));
    }

    /// <summary>Az elnök és a főtitkár aláírása; a nevet az ülés napján betöltött pozíció adja, ennek hiányában az ügyfél beállítása.</summary>
    private static void Officers(WordWriter writer, BoardMeeting meeting) {
        // The customer supplies fallback officers. Both it and its officer references may be null,
        // and HolderName then prints Blank.
        Framework.Entities.Customers.Customer? customer = Framework.Functions.GenericFunctions.GetCustomer(meeting.Session);

        writer.Paragraph(string.Empty, false, false, 0, ParagraphAlignment.Justify);

        writer.Signatures("\t" + BoardMeetingLocalization.SignPresident + "\t" + BoardMeetingLocalization.SignSecretaryGeneral,
            [4.5f, 12]);

        writer.Paragraph(string.Empty, false, false, 0, ParagraphAlignment.Justify);
        writer.Paragraph(string.Empty, false, false, 0, ParagraphAlignment.Justify);

        writer.Signatures("\t" + HolderName(BoardRole.President, customer?.PresidentId) + "\t" + HolderName(BoardRole.SecretaryGeneral, customer?.SecretaryGeneralId),
            [4.5f, 12]);

        // Takes the first current position on the meeting's term with this role, a holder set, and
        // a tenure covering the meeting date. Failing that, the fallback is used, but only if it
        // is a Person. The name is first plus last name, trimmed, so a missing part leaves no
        // stray space.
        string HolderName(BoardRole role, Framework.Entities.Transactors.TransactorCore? fallback) {
            Person? person = meeting.BoardTermId?.CurrentPositions.FirstOrDefault(p => p.Role == role && p.TransactorId is not null && p.Holds(meeting.Date))?.TransactorId
                             ?? fallback as Person;

            return person is not null ? (person.FirstName + " " + person.LastName).Trim() : Blank;
        }
    }

    /// <summary>
    /// Every kind except Extraordinary is described as regular.
    /// </summary>
    public static string KindOf(BoardMeetingKind kind) => kind == BoardMeetingKind.Extraordinary ? BoardMeetingLocalization.KindExtraordinary : BoardMeetingLocalization.KindRegular;

    /// <summary>
    /// A blank club name writes no header line at all, so the title becomes the first paragraph.
    /// </summary>
    private static void Club(WordWriter writer, string clubName) {
        if (!string.IsNullOrWhiteSpace(clubName)) {
            writer.Paragraph(clubName.Trim(), true, false, 0, ParagraphAlignment.Center);
        }
    }

    /// <summary>
    /// Null, empty or whitespace-only text becomes Blank; any other text is returned trimmed.
    /// </summary>
    private static string OrBlank(string? text) => string.IsNullOrWhiteSpace(text) ? Blank : text!.Trim();

    /// <summary>
    /// Splits on line feeds, trims carriage returns and spaces, and drops empty lines. Example:
    /// "a\r\n\r\n b " gives ["a", "b"]. Tabs are not trimmed.
    /// </summary>
    private static List<string> Lines(string? text) => (text ?? string.Empty).Split('\n').Select(line => line.Trim('\r', ' ')).Where(line => line.Length > 0).ToList();

    /// <summary>A jegyzőkönyv iktatási tételének tárgya.</summary>
    public static string Subject(BoardMeeting meeting) {
        string text = meeting.NumberText is { } number ? string.Format(BoardMeetingLocalization.MinutesSubject, number, meeting.Date) : string.Format(BoardMeetingLocalization.MinutesSubjectUnnumbered, meeting.Date);

        // Text over SubjectLength is cut hard at 200 characters, with no ellipsis.
        return text.Length <= SubjectLength ? text : text.Substring(0, SubjectLength);
    }

    /// <summary>A generált jegyzőkönyv kimenő iktatási tétele, amelyhez a dokumentum csatolmányként kerül. A mentés a hívóé.</summary>
    public static Registry ForRegistry(Session session, int meetingId, byte[] document) {
        // A missing meeting raises AssemblyRollException with the not-found message, so no
        // registry is created.
        BoardMeeting meeting = session.GetObjectByKey<BoardMeeting>(meetingId, true) ?? throw new AssemblyRollException(BoardMeetingLocalization.NotFound);

        Registry registry = new(session) { RegistryType = RegistryType.Outbound, Subject = Subject(meeting) };

        // The attachment is created with the registry as its owner and stored as a DOCX under the
        // minutes file name. Nothing is saved here.
        new Framework.Entities.Binaries.Binary(session, registry) { ContentType = Framework.Enums.BinaryContentType.WordDocX }.SetContent(document, MinutesFileName(meeting));

        return registry;
    }

    /// <summary>Az ülés jegyzőkönyvét az iktatási tételhez köti és menti.</summary>
    public static void Link(Session session, int meetingId, int registryId) {
        // Either key failing to resolve makes Link return quietly without changing anything.
        BoardMeeting? meeting = session.GetObjectByKey<BoardMeeting>(meetingId, true);
        Registry? registry = session.GetObjectByKey<Registry>(registryId, true);

        if (meeting is null || registry is null) {
            return;
        }

        meeting.MinutesRegistryId = registry;

        // The meeting is saved, but a commit happens only when the session is a UnitOfWork. For
        // any other session type, committing falls to the caller.
        meeting.Save();

        (session as DevExpress.Xpo.UnitOfWork)?.CommitChanges();
    }
}
