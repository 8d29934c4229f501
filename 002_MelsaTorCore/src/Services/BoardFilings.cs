/*
 * Builds the paperwork for a board term's required filings. Fill seeds a term's filing entries
 * from the stored filing kinds. Letter and MembersSheet render Word documents from the term's
 * current positions and officers, and share private helpers for names, dotted blanks and file
 * names. ForRegistry wraps a finished letter as an outbound registry entry, and Link then ties the
 * filing to that entry and commits only when the session is a UnitOfWork.
 */
using DevExpress.Xpo;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Assemblies;

namespace MelsaTor.Core.Services;

/// <summary>
/// «Εγγραφες» και μηνυτήρας του δ.σ..
/// </summary>
public static class BoardFilings
{
    /// <summary>Αν η δραστηριότητα είναι το δ.σ.</summary>
    public static bool IsBoard(string? body) => string.Equals(body?.Trim(), Localization.Generic.ActivityBoard, StringComparison.CurrentCultureIgnoreCase);
    /// <summary>
    /// Συμπληρώνει τις εγγραφές της θητείας από το μητρώο ειδών και παραλείπει
    /// όσες υπάρχουν ήδη με το ίδιο όνομα. Επιστρέφει πόσες προστέθηκαν.
    /// </summary>
    public static int Fill(BoardTerm term)
    {
        // Existing names are trimmed and compared case-insensitively in the current culture, and
        // blank names are dropped. The Add check below then skips any kind whose name matches an
        // existing filing, and also the second of two kinds with the same name.
        var have = term.CurrentFilings.Select(f => f.Name?.Trim()).Where(n => !string.IsNullOrEmpty(n)).ToHashSet(StringComparer.CurrentCultureIgnoreCase);
        // Numbering continues from the highest current Index, or from 0 when there are none. For
        // example, existing indexes 1 and 4 make the new filings 5, 6 and so on.
        var index = term.CurrentFilings.Select(f => f.Index).DefaultIfEmpty(0).Max();
        var made = 0;
        // Η σειρά του μητρώου.
        foreach (var kind in new XPCollection<BoardFilingKind>(term.Session).OrderBy(k => k.Index).ThenBy(k => k.BoardFilingKindId))
            if (!string.IsNullOrWhiteSpace(kind.Name) && have.Add(kind.Name.Trim()))
            {
                // The due date is the term's start date plus the kind's Days. For example, a
                // DateFrom of 10 March with Days 30 gives 9 April. A null Days leaves no due date.
                term.Filings.Add(new BoardFiling(term.Session) { Index = ++index, Name = kind.Name.Trim(), Recipient = kind.Recipient, Notes = kind.Notes, DueDate = kind.Days is int g ? term.DateFrom.Date.AddDays(g) : null });
                made++;
            }
        // Only kinds that were actually added are counted, so a second run over an already-filled
        // term returns 0.
        return made;
    }
    /// <summary>
    /// Η επιστολή της εγγραφής ως έγγραφο Word.
    /// </summary>
    public static byte[] Letter(BoardFiling filing, string? clubName) =>
        WordWriter.Write(writer =>
        {
            // The term can be null, so every later use of it is null-conditional except inside the
            // elected branch.
            var term = filing.BoardTermId;
            if (!string.IsNullOrWhiteSpace(clubName)) writer.Paragraph(clubName.Trim(), bold: true, alignment: DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify);
            writer.Paragraph(string.Format(Localization.Generic.FilingLetterDate, DateTime.Today), alignment: DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Right);
            // Blanked puts a dotted fill-in line in place of a missing recipient or filing name,
            // so the letter can still be completed by hand.
            writer.Paragraph(string.Format(Localization.Generic.FilingLetterTo, Blanked(filing.Recipient)), bold: true, alignment: DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify, spaceAfter: 0.4f);
            writer.Paragraph(string.Format(Localization.Generic.FilingLetterSubject, Blanked(filing.Name)), bold: true, alignment: DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify, spaceAfter: 0.2f);
            // The wording depends on this. With no general assembly behind the term's election,
            // the formed sentence uses the term's start date, or today's date when there is no
            // term. Otherwise the elected sentence uses the date of the assembly's current call,
            // falling back to its first call.
            var assembly = term?.ElectionId?.GeneralAssemblyId;
            // The term! is sound here because a non-null assembly can only come from a non-null
            // term.
            writer.Paragraph(assembly is null
                ? string.Format(Localization.Generic.FilingLetterFormed, term?.Body, term?.DateFrom ?? DateTime.Today)
                : string.Format(Localization.Generic.FilingLetterElected, assembly.CallDate(assembly.CurrentCall) ?? assembly.FirstCall, term!.Body, term.DateFrom), alignment: DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify, spaceAfter: 0.4f);
            // The composition table comes before the term-end and closing paragraphs, and the
            // signatures come last. This call order is the letter's layout.
            Composition(writer, term);
            if (term?.TermEnds is { } ends) writer.Paragraph(string.Format(Localization.Generic.FilingLetterTermEnds, ends), alignment: DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify, spaceAfter: 0.3f);
            writer.Paragraph(Localization.Generic.FilingLetterClosing, alignment: DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify, spaceAfter: 0.6f);
            Officers(writer, term);
        });
    /// <summary>Όνομα του εγγράφου στον φάκελο καταχωρήσεων.</summary>
    public static string LetterFileName(BoardFiling filing) => FileName(string.Format(Localization.Generic.FilingLetterFileName, filing.Name, DateTime.Today));
    /// <summary>
    /// Ισχύουσα σύνθεση, τα αναπληρωματικά ξεχωριστά.
    /// </summary>
    private static void Composition(WordWriter writer, BoardTerm? term)
    {
        // A missing term gives an empty table rather than an error.
        var positions = term?.CurrentPositions ?? new List<BoardPosition>();
        // Principals are sorted by the role's enum value, with Other ranked as Member, and then by
        // Index within each role. Alternates are left out here and listed separately.
        var principals = positions.Where(p => p.Role != BoardRole.Alternate).OrderBy(p => p.Role == BoardRole.Other ? BoardRole.Member : p.Role).ThenBy(p => p.Index).ToList();
        writer.Table([Localization.Entities.Assemblies.BoardTerm.MinutesPost, Localization.Entities.Assemblies.BoardTerm.MinutesName], [5f, 11f], principals.Select(p => new[] { p.RoleName, FullName(p.TransactorId) }).ToList());
        var alternates = positions.Where(p => p.Role == BoardRole.Alternate).ToList();
        // The alternates heading appears only when there are alternates. They are numbered from 1
        // in their stored order.
        if (alternates.Count == 0) return;
        writer.Paragraph(Localization.Entities.Assemblies.BoardTerm.MinutesAlternates, alignment: DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify, spaceAfter: 0.3f);
        for (var index = 0; index < alternates.Count; index++) writer.Paragraph($"{index + 1}. {FullName(alternates[index].TransactorId)}", alignment: DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify);
    }
    /// <summary>
    /// Υπογραφές προέδρου και ΓΓ· όταν η θητεία δεν τους ορίζει, λαμβάνονται από
    /// τα στοιχεία του πελάτη, αλλιώς οι θέσεις μένουν κενές.
    /// </summary>
    private static void Officers(WordWriter writer, BoardTerm? term)
    {
        // A missing person prints as a dotted blank for a handwritten name. The name here is first
        // name then last name, unlike FullName.
        static string Name(Entities.Transactors.Person? person) => person is null ? "……………………" : $"{person.FirstName} {person.LastName}".Trim();
        // The term's own officers take priority. The customer's president or secretary general
        // fills a gap only when the term gives none and that record is a Person.
        var (president, secretary) = term is null ? (null, null) : BoardRegister.Officers(term);
        var customer = term is null ? null : Framework.Functions.GenericFunctions.GetCustomer(term.Session);
        writer.Paragraph(string.Empty, spaceAfter: 0f);
        // The two tab stops at 4.5 and 12 place the president and secretary general captions in
        // two columns. The same stops are reused for the names below.
        writer.Signatures($"\t{Localization.Entities.Assemblies.BoardMeeting.SignPresident}\t{Localization.Entities.Assemblies.BoardMeeting.SignSecretaryGeneral}", [4.5f, 12f]);
        writer.Paragraph(string.Empty, spaceAfter: 0f);
        // The empty paragraphs leave space between the captions and the names for the handwritten
        // signatures.
        writer.Paragraph(string.Empty, spaceAfter: 0f);
        writer.Signatures($"\t{Name(president ?? customer?.PresidentId as Entities.Transactors.Person)}\t{Name(secretary ?? customer?.SecretaryGeneralId as Entities.Transactors.Person)}", [4.5f, 12f]);
    }
    /// <summary>
    /// Απόσπασμα της σύνθεσης με τα στοιχεία κάθε μέλους, σε ξεχωριστό έγγραφο.
    /// </summary>
    public static byte[] MembersSheet(BoardTerm term, string? clubName) =>
        WordWriter.Write(writer =>
        {
            if (!string.IsNullOrWhiteSpace(clubName)) writer.Paragraph(clubName.Trim(), bold: true, alignment: DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Center);
            writer.Paragraph(WordWriter.Capitals(string.Format(Localization.Generic.FilingSheetTitle, term.Body)), bold: true, size: 13f, alignment: DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Center, spaceAfter: 0.3f);
            // An open-ended term, with no DateTo, uses the alternative one-date wording.
            writer.Paragraph(term.DateTo is { } end ? string.Format(Localization.Entities.Assemblies.BoardTerm.MinutesTerm, term.DateFrom, end) : string.Format(Localization.Entities.Assemblies.BoardTerm.MinutesTermOpen, term.DateFrom), alignment: DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Center);
            var body = term.CurrentPositions.Select(p =>
            {
                var person = p.TransactorId;
                // A vacant seat still gets a row with a dotted name and six more cells, so each
                // row keeps the header's seven columns.
                if (person is null) return new[] { p.RoleName, "……………………", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
                // Birth dates use a fixed dd/MM/yyyy pattern, whatever the current culture is.
                return new[] { p.RoleName, FullName(person), person.FatherName ?? string.Empty, person.TaxNumber ?? string.Empty, person.IDNumber ?? string.Empty, person.DateOfBirth is { } born ? $"{born:dd/MM/yyyy}" : string.Empty, Address(person) };
            }).ToList();
            // There is one width per header, seven in all, and this count must match every row
            // built above.
            writer.Table([Localization.Entities.Assemblies.BoardTerm.MinutesPost, Localization.Entities.Assemblies.BoardTerm.MinutesName, Localization.Generic.FilingSheetFather, Localization.Generic.FilingSheetTaxNumber, Localization.Generic.FilingSheetIdNumber, Localization.Generic.FilingSheetBorn, Localization.Generic.FilingSheetAddress], [2.4f, 3.4f, 2f, 2f, 1.9f, 1.9f, 3.4f], body);
            writer.Paragraph(Localization.Generic.FilingSheetPersonalData, italic: true, size: 9f, alignment: DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify, spaceAfter: 0.4f);
        });
    /// <summary>Όνομα του αποσπάσματος.</summary>
    public static string SheetFileName(BoardTerm term) => FileName(string.Format(Localization.Generic.FilingSheetFileName, term.Body, term.DateFrom));
    /// <summary>Διεύθυνση σε μία γραμμή.</summary>
    private static string Address(Entities.Transactors.Member member) => string.Join(", ", new[] { member.Address, string.Join(" ", new[] { member.PostCode, member.City }.Where(p => !string.IsNullOrWhiteSpace(p))) }.Where(p => !string.IsNullOrWhiteSpace(p)).Select(p => p.Trim()));
    /// <summary>Νέα εξερχόμενη καταχώρηση με την επιστολή συνημμένη.</summary>
    public static Entities.Registries.Registry ForRegistry(Session session, int filingId, byte[] document)
    {
        // A missing filing is reported by throwing, unlike Link, which silently does nothing.
        var filing = session.GetObjectByKey<BoardFiling>(filingId, true) ?? throw new Objects.Exceptions.AssemblyRollException(Localization.Generic.FilingNotFound);
        // The subject is the filing name alone, or "Name: Recipient" when a recipient is set.
        var registry = new Entities.Registries.Registry(session) { RegistryType = Common.Enums.RegistryType.Outbound, Subject = string.IsNullOrWhiteSpace(filing.Recipient) ? filing.Name : $"{filing.Name}: {filing.Recipient}" };
        // The letter is attached to the new entry as a .docx under LetterFileName. That name
        // carries today's date.
        new Framework.Entities.Binaries.Binary(session, registry) { ContentType = Framework.Enums.BinaryContentType.WordDocX }.SetContent(document, LetterFileName(filing));
        return registry;
    }
    /// <summary>Δένει την εγγραφή με την καταχώρηση και καταγράφει την ημερομηνία.</summary>
    public static void Link(Session session, int filingId, int registryId)
    {
        var filing = session.GetObjectByKey<BoardFiling>(filingId, true);
        var registry = session.GetObjectByKey<Entities.Registries.Registry>(registryId, true);
        // If either record is missing, nothing is changed or saved.
        if (filing is null || registry is null) return;
        filing.RegistryId = registry;
        // An existing done date is kept. Otherwise the registry entry's date, without its time
        // part, is recorded.
        filing.DoneDate ??= registry.Date.Date;
        filing.Save();
        (session as UnitOfWork)?.CommitChanges();
    }
    /// <summary>Ονοματεπώνυμο μέλους — επώνυμο πρώτο.</summary>
    private static string FullName(Framework.Entities.Transactors.TransactorCore? transactor) => transactor is Entities.Transactors.Person person ? $"{person.LastName} {person.FirstName}".Trim() : "……………………";
    /// <summary>Το κείμενο, ή κενό προς συμπλήρωση όταν λείπει.</summary>
    private static string Blanked(string? text) => string.IsNullOrWhiteSpace(text) ? "……………………" : text.Trim();
    /// <summary>Ονομασία με έγκυρο όνομα αρχείου.</summary>
    private static string FileName(string name)
    {
        var invalid = Path.GetInvalidFileNameChars();
        // Each invalid file-name character becomes a hyphen before the extension is added. For
        // example, "Report a/b" becomes "Report a-b.docx".
        return new string(name.Select(c => invalid.Contains(c) ? '-' : c).ToArray()).Trim() + ".docx";
    }
}
