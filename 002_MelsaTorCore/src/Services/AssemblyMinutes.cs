/*
 * Turns one general assembly into an ordered list of formatted paragraphs for its draft minutes,
 * and then into a .docx through WordWriter. ForRegistry builds an unsaved outgoing registry entry
 * with that document attached. Link later points the assembly at a saved entry and commits. Build
 * and ForRegistry refuse an assembly key that finds nothing, while Link does nothing in that case.
 * The private switches map the assembly kind, call number and item result to their localised
 * wording.
 */
using DevExpress.Xpo;
using DevExpress.XtraRichEdit.API.Native;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Assemblies;
using MelsaTor.Core.Entities.Registries;
using MelsaTor.Core.Objects.Exceptions;
using Texts = MelsaTor.Core.Localization.Entities.Assemblies.GeneralAssembly;

namespace MelsaTor.Core.Services;

/// <summary>
/// The draft minutes of a general assembly: call, attendance and quorum of the call it met on, chair,
/// and each agenda item with its votes, result and decision; blanks where nothing was recorded.
/// </summary>
public static class AssemblyMinutes
{
    /// <summary>
    /// Subject lines are cut to this many characters.
    /// </summary>
    private const int SubjectLength = 200;
    /// <summary>
    /// Dotted placeholder written wherever a name, title or decision is missing, so it can be
    /// filled in by hand.
    /// </summary>
    private static string Blank => "……………………";

    /// <summary>
    /// Space is the spacing after the paragraph in centimetres, and Size is the font size in
    /// points, where 0 keeps the document default. Text starting with a tab marks a signature line.
    /// </summary>
    public sealed record Paragraph(string Text, bool Bold = false, ParagraphAlignment Alignment = ParagraphAlignment.Justify, float Space = 0f, float Size = 0f);

    public static List<Paragraph> Build(Session session, int assemblyId, string? clubName)
    {
        var assembly = session.GetObjectByKey<GeneralAssembly>(assemblyId, true) ?? throw new AssemblyRollException(Texts.NotFound);
        // A call number below 1 counts as the first call, so 0 still reads the attendance, date
        // and wording of call 1.
        var call = Math.Max(1, assembly.CurrentCall);
        var attendance = AssemblyRoll.Attendance(session, assemblyId, call);
        var paragraphs = new List<Paragraph>();

        if (!string.IsNullOrWhiteSpace(clubName)) paragraphs.Add(new(clubName!.Trim(), true, ParagraphAlignment.Center));
        paragraphs.Add(new(WordWriter.Capitals(string.Format(Texts.MinutesTitle, Kind(assembly.Kind))), true, ParagraphAlignment.Center, .3f, 14f));
        // When the call has no date of its own, the first call's date is used.
        paragraphs.Add(new(string.Format(Texts.MinutesOpening, assembly.CallDate(call) ?? assembly.FirstCall, KindOf(assembly.Kind), CallText(call)), Space: .2f));
        if (!string.IsNullOrWhiteSpace(assembly.Location)) paragraphs.Add(new(string.Format(Texts.MinutesPlace, assembly.Location.Trim())));
        paragraphs.Add(new(string.Format(Texts.MinutesAttendance, attendance.Voters, attendance.Present), Space: .2f));
        // A quorum that is null or at most 0 gives the no-quorum text. Otherwise the counted and
        // required numbers go into the met or the not-met text, depending on HasQuorum.
        paragraphs.Add(new(attendance.Quorum is not > 0
            ? Texts.MinutesQuorumNone
            : attendance.HasQuorum
                ? string.Format(Texts.MinutesQuorum, attendance.Quorum, attendance.Required)
                : string.Format(Texts.MinutesNoQuorum, attendance.Quorum, attendance.Required), Space: .2f));
        paragraphs.Add(new(string.Format(Texts.MinutesChair, OrBlank(assembly.ChairName), OrBlank(assembly.SecretaryName)), Space: .3f));

        paragraphs.Add(new(Texts.MinutesAgenda, true, Space: .2f));
        // Deleted items are left out, and the rest follow their Index rather than their stored
        // order.
        var items = assembly.Items.Where(i => !i.IsDeleted).OrderBy(i => i.Index).ToList();
        foreach (var item in items)
        {
            paragraphs.Add(new(string.Format(Texts.MinutesItem, item.Index, OrBlank(item.Title)), true, Space: .1f));
            // Once an item has votes, any missing count is written as 0. Every item gets a
            // decision line, with the blank if no decision was recorded.
            if (item.HasVotes)
                paragraphs.Add(new(string.Format(Texts.MinutesVotes, item.VotesFor ?? 0, item.VotesAgainst ?? 0, item.VotesBlank ?? 0)));
            if (Result(item.Result) is { } result) paragraphs.Add(new(result));
            paragraphs.Add(new(string.IsNullOrWhiteSpace(item.Decision) ? Blank : item.Decision.Trim(), Space: .3f));
        }

        paragraphs.Add(new(Texts.MinutesClosing, Space: .6f));
        paragraphs.Add(new("\t" + Texts.MinutesSignChair + "\t" + Texts.MinutesSignSecretary, Alignment: ParagraphAlignment.Left, Space: 1.2f));
        paragraphs.Add(new("\t" + OrBlank(assembly.ChairName) + "\t" + OrBlank(assembly.SecretaryName), Alignment: ParagraphAlignment.Left));
        return paragraphs;
    }

    /// <summary>The paragraphs as a .docx; lines that start with a tab are set on the signature tab stops.</summary>
    public static byte[] ToDocx(List<Paragraph> paragraphs) => WordWriter.Write(writer =>
    {
        foreach (var paragraph in paragraphs)
        {
            // Signature lines carry no spacing of their own, so their Space becomes an empty
            // paragraph after them. Bold, Size and Alignment are not applied to them.
            if (paragraph.Text.StartsWith("\t"))
            {
                // Centred tab stops at 4.5 cm and 12 cm within the 16 cm text width.
                writer.Signatures(paragraph.Text, 4.5f, 12f);
                if (paragraph.Space > 0) writer.Paragraph(string.Empty, spaceAfter: paragraph.Space);
            }
            else writer.Paragraph(paragraph.Text, paragraph.Bold, false, paragraph.Size, paragraph.Alignment, paragraph.Space);
        }
    });

    /// <summary>
    /// With no assembly, the name uses today's date and the ordinary kind.
    /// </summary>
    public static string FileName(GeneralAssembly assembly)
        => BenefitDecision.SafeFileName(string.Format(Texts.MinutesFileName, assembly?.FirstCall ?? DateTime.Today, Kind(assembly?.Kind ?? GeneralAssemblyKind.Ordinary)));

    public static string Subject(GeneralAssembly assembly)
    {
        var text = string.Format(Texts.MinutesSubject, KindOf(assembly.Kind), assembly.FirstCall);
        // For example, a 230-character subject keeps only its first 200 characters.
        return text.Length <= SubjectLength ? text : text.Substring(0, SubjectLength);
    }

    /// <summary>An outgoing registry entry with the minutes attached; saving is the caller's.</summary>
    public static Registry ForRegistry(Session session, int assemblyId, byte[] document)
    {
        var assembly = session.GetObjectByKey<GeneralAssembly>(assemblyId, true) ?? throw new AssemblyRollException(Texts.NotFound);
        Registry registry = new(session) { RegistryType = RegistryType.Outbound, Subject = Subject(assembly) };
        // The document is attached in the same session as a Word binary, named by FileName.
        new Framework.Entities.Binaries.Binary(session, registry) { ContentType = Framework.Enums.BinaryContentType.WordDocX }.SetContent(document, FileName(assembly));
        return registry;
    }

    /// <summary>Links the assembly's minutes to the registry entry and saves.</summary>
    public static void Link(Session session, int assemblyId, int registryId)
    {
        var assembly = session.GetObjectByKey<GeneralAssembly>(assemblyId, true);
        var registry = session.GetObjectByKey<Registry>(registryId, true);
        // A missing assembly or registry entry is ignored without an error.
        if (assembly is null || registry is null) return;
        // Changes are committed only when the session is a UnitOfWork; with any other session, the
        // commit is left to its owner.
        assembly.MinutesRegistryId = registry;
        assembly.Save();
        (session as UnitOfWork)?.CommitChanges();
    }

    /// <summary>
    /// Any kind other than extraordinary or electoral, unknown values included, reads as ordinary.
    /// KindOf does the same for the other wording form.
    /// </summary>
    private static string Kind(GeneralAssemblyKind kind) => kind switch
    {
        GeneralAssemblyKind.Extraordinary => Texts.MinutesKind_Extraordinary,
        GeneralAssemblyKind.Electoral => Texts.MinutesKind_Electoral,
        _ => Texts.MinutesKind_Ordinary,
    };

    private static string KindOf(GeneralAssemblyKind kind) => kind switch
    {
        GeneralAssemblyKind.Extraordinary => Texts.MinutesKindOf_Extraordinary,
        GeneralAssemblyKind.Electoral => Texts.MinutesKindOf_Electoral,
        _ => Texts.MinutesKindOf_Ordinary,
    };

    /// <summary>
    /// Any call other than 2 or 3 reads as the first call.
    /// </summary>
    private static string CallText(int call) => call switch
    {
        2 => Texts.MinutesCall2,
        3 => Texts.MinutesCall3,
        _ => Texts.MinutesCall1,
    };

    /// <summary>
    /// Results other than approved, rejected and postponed give null, and Build then writes no
    /// result line for that item.
    /// </summary>
    private static string? Result(AssemblyItemResult result) => result switch
    {
        AssemblyItemResult.Approved => Texts.MinutesResult_Approved,
        AssemblyItemResult.Rejected => Texts.MinutesResult_Rejected,
        AssemblyItemResult.Postponed => Texts.MinutesResult_Postponed,
        _ => null,
    };

    /// <summary>
    /// Real text is trimmed; null, empty or whitespace-only text becomes the blank.
    /// </summary>
    private static string OrBlank(string? text) => string.IsNullOrWhiteSpace(text) ? Blank : text!.Trim();
}
