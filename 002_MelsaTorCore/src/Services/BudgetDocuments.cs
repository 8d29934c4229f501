using System.Globalization;
using DevExpress.Xpo;
using Framework.Entities.Binaries;
using Framework.Enums;
using Framework.Functions;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Accounting;
using MelsaTor.Core.Entities.Assemblies;
using MelsaTor.Core.Entities.Registries;
using MelsaTor.Core.Entities.Transactors;

namespace MelsaTor.Core.Services;

/// <summary>
/// The three yearly budget documents: PROPOSED BUDGET YEAR N, the year's
/// ACCOUNTS and the AUDIT REPORT.
/// </summary>
/// <remarks>
/// <para>The budget figures are drawn from the book's budget lines exactly
/// as <see cref="BudgetReport"/> classifies them, and the signatories are
/// read from the assembly that holds at the date of the document: the
/// President and Treasurer for the club, the Audit Committee for the audit,
/// with names left open where the record holds none.</para>
/// </remarks>
public static class BudgetDocuments
{
    /// <summary>Longest subject line the registry allows.</summary>
    const int SubjectLength = 200;

    /// <summary> Which document to draft. </summary>
    public enum Kind
    {
        /// <summary> PROPOSED BUDGET YEAR N. </summary>
        Proposal,
        /// <summary> The year's ACCOUNTS, compared with the budget. </summary>
        Accounts,
        /// <summary> AUDIT REPORT. </summary>
        AuditReport
    }

    /// <summary> Width of the text block in centimetres. </summary>
    const float TextWidth = 16f;

    /// <summary> A blank to be filled in by hand. </summary>
    static string Blank { get; } = "……………………";

    /// <summary>
    /// Drafts the chosen document for <paramref name="budget"/>.
    /// </summary>
    /// <param name="session">Unit of work holding the budget.</param>
    /// <param name="budget">Budget the document is drafted from.</param>
    /// <param name="kind">Which document to draft.</param>
    /// <param name="clubName">Masthead; blank drafts without one.</param>
    /// <param name="today">Date the document is drafted on; defaults to today.</param>
    /// <returns>The .docx bytes, ready to save and open in Word.</returns>
    public static byte[] Document(Session session, Budget budget, Kind kind, string clubName, DateTime? today = null) => kind switch
    {
        Kind.Proposal => Proposal(session, budget, clubName, today),
        Kind.Accounts => Accounts(session, budget, clubName, today),
        _ => AuditReport(session, budget, clubName, today)
    };

    /// <summary>
    /// PROPOSED BUDGET YEAR N: the budgeted income, expenditure and
    /// resulting balance, side by side with the previous year's figures.
    /// </summary>
    public static byte[] Proposal(Session session, Budget budget, string clubName, DateTime? today = null) =>
        WordWriter.Write(writer =>
        {
            // Only the date part is kept, so a time of day never shifts which board terms or
            // positions hold.
            var day = (today ?? DateTime.Today).Date;
            var report = BudgetReport.For(session, budget, day);
            // Last year's actual figures are read over this budget's own lines, so the prior
            // column lines up by account id; an account with no figure last year shows empty, and
            // the total treats it as zero.
            var before = BudgetReport.For(session, budget.Year - 1, BudgetReport.LinesOf(budget), day).Rows
                .ToDictionary(r => r.AccountId, r => r.Actual);

            Title(writer, clubName, string.Format(Localization.Entities.Accounting.Budget.ProposalTitle, budget.Year));
            writer.Paragraph(budget.Status == BudgetStatus.Approved
                    ? budget.ApprovedDate is { } date
                        ? string.Format(Localization.Entities.Accounting.Budget.ProposalApproved, date)
                        : Localization.Entities.Accounting.Budget.ProposalApprovedUndated
                    : Localization.Entities.Accounting.Budget.ProposalDraft,
                italic: true, alignment: DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Center);

            var columns = new[]
            {
                Localization.Entities.Accounting.Budget.ColumnAccount,
                string.Format(Localization.Entities.Accounting.Budget.ColumnBudgetYear, budget.Year),
                string.Format(Localization.Entities.Accounting.Budget.ColumnActualYear, budget.Year - 1),
                Localization.Entities.Accounting.Budget.ColumnNotes
            }; // 5.3 + 3.5 + 3.5 + 3.7 = TextWidth
            // The last column takes the width left over, so the columns always add up to
            // TextWidth; for example 16 − 5.3 − 3.5 − 3.5 = 3.7 cm.
            var widths = new[] { 5.3f, 3.5f, 3.5f, TextWidth - 5.3f - 3.5f - 3.5f };

            foreach (var (side, section, total) in new[]
                     {
                         (BudgetSide.Income, Localization.Entities.Accounting.Budget.SectionIncome, Localization.Entities.Accounting.Budget.TotalIncome),
                         (BudgetSide.Expense, Localization.Entities.Accounting.Budget.SectionExpense, Localization.Entities.Accounting.Budget.TotalExpense)
                     })
            {
                // Only budgeted lines go into a proposal; the accounts document below keeps
                // unbudgeted lines too.
                var rows = report.Rows.Where(r => r.Side == side && r.Budgeted).ToList();
                writer.Paragraph(section, bold: true, size: 12f, alignment: DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify, spaceAfter: 0.4f, keepWithNext: true);
                var body = rows.Select(r => new[]
                    {
                        r.Account, Money(r.Budget),
                        before.TryGetValue(r.AccountId, out var prior) ? Money(prior) : "",
                        r.Notes ?? ""
                    }).ToList();
                // The totals row sums the rows shown, not the report's own totals, so it always
                // matches the table above it.
                body.Add(new[] { total, Money(rows.Sum(r => r.Budget)), Money(rows.Sum(r => before.GetValueOrDefault(r.AccountId))), "" });
                writer.Table(columns, widths, body);
            }

            // The result is shown as an absolute amount with a word for surplus or deficit, so a
            // negative sign never appears in the text.
            writer.Paragraph(
                string.Format(Localization.Entities.Accounting.Budget.ResultLine,
                        Money(report.IncomeBudget), Money(report.ExpenseBudget),
                        BudgetReport.ResultWord(report.ResultBudget).ToLower(CultureInfo.CurrentCulture), Money(Math.Abs(report.ResultBudget))),
                bold: true, alignment: DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify, spaceAfter: 0.4f);
            foreach (var line in Lines(budget.Notes))
                writer.Paragraph(line);

            Signatures(writer, session, day);
        });

    /// <summary>
    /// The accounts of the year: what each line did against its budget
    /// figure, the result, and the cash accounts.
    /// </summary>
    public static byte[] Accounts(Session session, Budget budget, string clubName, DateTime? today = null) =>
        WordWriter.Write(writer =>
        {
            // As in the proposal, only the date decides which terms and figures apply.
            var day = (today ?? DateTime.Today).Date;
            var report = BudgetReport.For(session, budget, day);

            Title(writer, clubName, string.Format(Localization.Entities.Accounting.Budget.AccountsTitle, budget.Year));
            writer.Paragraph(Period(report), italic: true, alignment: DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Center);

            var columns = new[]
            {
                Localization.Entities.Accounting.Budget.ColumnAccount, Localization.Entities.Accounting.Budget.ColumnBudget,
                Localization.Entities.Accounting.Budget.ColumnActual, Localization.Entities.Accounting.Budget.ColumnDifference
            }; // 6.3 + 3.5 + 3.1 + 3.1 = TextWidth
            // The last column again takes the rest: 16 − 6.3 − 3.5 − 3.1 = 3.1 cm.
            var widths = new[] { 6.3f, 3.5f, 3.1f, TextWidth - 6.3f - 3.5f - 3.1f };

            foreach (var (side, section, total) in new[]
                     {
                         (BudgetSide.Income, Localization.Entities.Accounting.Budget.SectionIncome, Localization.Entities.Accounting.Budget.TotalIncome),
                         (BudgetSide.Expense, Localization.Entities.Accounting.Budget.SectionExpense, Localization.Entities.Accounting.Budget.TotalExpense)
                     })
            {
                var rows = report.Rows.Where(r => r.Side == side).ToList();
                writer.Paragraph(section, bold: true, size: 12f, alignment: DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify, spaceAfter: 0.4f, keepWithNext: true);
                var body = rows.Select(r => new[]
                    {
                        r.Account,
                        r.Budgeted ? Money(r.Budget) : Localization.Entities.Accounting.Budget.NotBudgeted,
                        Money(r.Actual), Money(r.Difference)
                    }).ToList();
                // Unbudgeted rows show a marker in place of their budget figure, yet their Budget
                // value still counts in the budget total.
                body.Add(new[] { total, Money(rows.Sum(r => r.Budget)), Money(rows.Sum(r => r.Actual)), Money(rows.Sum(r => r.Difference)) });
                writer.Table(columns, widths, body);
            }

            writer.Paragraph(
                string.Format(Localization.Entities.Accounting.Budget.ResultLine,
                        Money(report.IncomeActual), Money(report.ExpenseActual),
                        BudgetReport.ResultWord(report.ResultActual).ToLower(CultureInfo.CurrentCulture), Money(Math.Abs(report.ResultActual))),
                bold: true, alignment: DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify, spaceAfter: 0.4f);
            writer.Paragraph(
                string.Format(Localization.Entities.Accounting.Budget.ResultBudgeted,
                    BudgetReport.ResultWord(report.ResultBudget).ToLower(CultureInfo.CurrentCulture), Money(Math.Abs(report.ResultBudget))),
                italic: true);

            writer.Paragraph(Localization.Entities.Accounting.Budget.SectionCash, bold: true, size: 12f, alignment: DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify, spaceAfter: 0.4f, keepWithNext: true);
            // With no cash accounts, one sentence stands in for an empty table.
            if (report.Cash.Count == 0)
            {
                writer.Paragraph(Localization.Entities.Accounting.Budget.NoCash);
            }
            else
            {
                // The opening balance column is dated 1 January of the report year, and the
                // closing one is dated to the report's end date.
                var divider = new DateTime(report.Year, 1, 1);
                var cashBody = report.Cash.Select(c => new[] { c.Account, Money(c.Opening), Money(c.In), Money(c.Out), Money(c.Closing) }).ToList();
                // The In and Out totals are summed from the rows, while opening and closing come
                // from the report's own totals.
                cashBody.Add(new[] { Localization.Entities.Accounting.Budget.TotalCash, Money(report.CashOpening), Money(report.Cash.Sum(c => c.In)), Money(report.Cash.Sum(c => c.Out)), Money(report.CashClosing) });
                writer.Table(
                    new[] { Localization.Entities.Accounting.Budget.ColumnAccount, string.Format(Localization.Entities.Accounting.Budget.ColumnBalanceOn, divider),
                            Localization.Entities.Accounting.Budget.ColumnIn, Localization.Entities.Accounting.Budget.ColumnOut,
                            string.Format(Localization.Entities.Accounting.Budget.ColumnBalanceOn, report.Until) },
                    new[] { 5.2f, 2.7f, 2.7f, 2.7f, TextWidth - 5.2f - 2.7f - 2.7f - 2.7f },
                    cashBody);
            }

            Signatures(writer, session, day);
        });

    /// <summary> The period the figures cover. </summary>
    static string Period(BudgetReport.Result report) =>
        string.Format(report.YearOver
            ? Localization.Entities.Accounting.Budget.PeriodClosed
            : Localization.Entities.Accounting.Budget.PeriodOpen,
            new DateTime(report.Year, 1, 1), report.Until);

    /// <summary>
    /// AUDIT REPORT: the audited figures, the findings with blank ruled
    /// space to fill in, and the proposal attached.
    /// </summary>
    public static byte[] AuditReport(Session session, Budget budget, string clubName, DateTime? today = null) =>
        WordWriter.Write(writer =>
        {
            // As in the proposal, only the date decides which terms and figures apply.
            var day = (today ?? DateTime.Today).Date;
            var report = BudgetReport.For(session, budget, day);

            Title(writer, clubName, Localization.Entities.Accounting.Budget.AuditTitle);
            writer.Paragraph(string.Format(Localization.Entities.Accounting.Budget.AuditSubtitle, budget.Year), italic: true, alignment: DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Center);

            writer.Paragraph(
                string.Format(Localization.Entities.Accounting.Budget.AuditIntro, new DateTime(report.Year, 1, 1), report.Until),
                alignment: DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify, spaceAfter: 0.4f);
            writer.Table(
                [Localization.Entities.Accounting.Budget.ColumnFigure, Localization.Entities.Accounting.Budget.ColumnAmount],
                [TextWidth - 6f, 6f],
                [
                    [Localization.Entities.Accounting.Budget.FigureIncome, Money(report.IncomeActual)],
                    [Localization.Entities.Accounting.Budget.FigureExpense, Money(report.ExpenseActual)],
                    [string.Format(Localization.Entities.Accounting.Budget.FigureResult, BudgetReport.ResultWord(report.ResultActual)), Money(Math.Abs(report.ResultActual))],
                    [string.Format(Localization.Entities.Accounting.Budget.FigureCashOn, new DateTime(report.Year, 1, 1)), Money(report.CashOpening)],
                    [string.Format(Localization.Entities.Accounting.Budget.FigureCashOn, report.Until), Money(report.CashClosing)]
                ]);

            writer.Paragraph(Localization.Entities.Accounting.Budget.AuditFindings, bold: true, alignment: DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify, spaceAfter: 0.4f);
            // Five dotted lines give ruled space for the findings to be written in by hand.
            for (var line = 0; line < 5; line++)
                writer.Paragraph(new string('.', 110));

            writer.Paragraph(string.Format(Localization.Entities.Accounting.Budget.AuditProposal, budget.Year), alignment: DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify, spaceAfter: 0.4f);
            writer.Paragraph(string.Format(Localization.Entities.Accounting.Budget.AuditDate, Blank), alignment: DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify, spaceAfter: 0.4f);

            var members = AuditMembers(session, day);
            writer.Paragraph(Localization.Entities.Accounting.Budget.AuditMembers, bold: true, alignment: DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Center, spaceAfter: 0.4f);
            writer.Paragraph();
            writer.Paragraph();
            // With no audit member serving on the day, three blanks are printed so the report can
            // still be signed by hand; a serving committee of four or more runs onto further lines
            // of three.
            foreach (var pair in (members.Count > 0 ? members : [Blank, Blank, Blank]).Chunk(3))
            {
                // Chunk(3) puts up to three names on one signature line; Take(pair.Length) keeps
                // one tab stop per name, so a last line of one or two names gets only the first
                // one or two stops (2.7, 8 cm).
                writer.Signatures("\t" + string.Join("\t", pair), new[] { 2.7f, 8f, 13.3f }.Take(pair.Length).ToArray());
                writer.Paragraph();
            }
        });

    /// <summary>File name for the chosen document, taken from its subject.</summary>
    public static string FileName(Budget budget, Kind kind) => BenefitDecision.SafeFileName(Subject(budget, kind));

    /// <summary> Registry subject the document answers to. </summary>
    public static string Subject(Budget budget, Kind kind)
    {
        var subject = string.Format(kind switch
        {
            Kind.Proposal => Localization.Entities.Accounting.Budget.SubjectProposal,
            Kind.Accounts => Localization.Entities.Accounting.Budget.SubjectAccounts,
            _ => Localization.Entities.Accounting.Budget.SubjectAudit
        }, budget.Year);
        // Cut to the registry limit of 200 characters; the file name is derived from the same cut
        // text.
        return subject.Length <= SubjectLength ? subject : subject[..SubjectLength];
    }

    /// <summary>
    /// Drafts the chosen document as an outbound registry entry with the
    /// Word file attached.
    /// </summary>
    public static Registry ForRegistry(Session session, int budgetId, Kind kind, string clubName)
    {
        // A missing budget throws here, before any registry entry or file is created.
        var budget = session.GetObjectByKey<Budget>(budgetId, true)
            ?? throw new InvalidOperationException(Localization.Entities.Accounting.Budget.NotFound);
        var registry = new Registry(session) { RegistryType = RegistryType.Outbound, Subject = Subject(budget, kind) };
        // The Word file is made as a child of the registry entry and filed under the subject-based
        // file name.
        var binary = new Binary(session, registry) { ContentType = BinaryContentType.WordDocX };
        binary.SetContent(Document(session, budget, kind, clubName), FileName(budget, kind));
        return registry;
    }

    /// <summary>Title block of a budget document (club, document name).</summary>
    static void Title(WordWriter writer, string clubName, string title)
    {
        // The masthead is left out when the name is empty or only whitespace; otherwise it is
        // trimmed.
        if (!string.IsNullOrWhiteSpace(clubName))
            writer.Paragraph(clubName.Trim(), bold: true, alignment: DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Center);
        writer.Paragraph(WordWriter.Capitals(title), bold: true, size: 14f, alignment: DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Center, spaceAfter: 0.3f);
    }

    /// <summary>Money as shown across the budget documents.</summary>
    static string Money(decimal amount) => amount.ToString("#,##0.00", CultureInfo.CurrentCulture);

    /// <summary>Non-empty lines of a free note, as distinct paragraphs.</summary>
    static List<string> Lines(string? text) => (text ?? string.Empty).Split('\n')
        .Select(line => line.Trim('\r', ' ')).Where(line => line.Length > 0).ToList();

    /// <summary>Closing of a document: the President's and Treasurer's signature block.</summary>
    static void Signatures(WordWriter writer, Session session, DateTime day)
    {
        // When no serving board names a President on the day, the customer record's PresidentId is
        // tried; the cast gives null unless that value is a Person, and the line is then left
        // blank.
        var president = Officer(session, BoardRole.President, day)
            ?? FullName((object?)GenericFunctions.GetCustomer(session)?.PresidentId as Person);
        writer.Paragraph();
        writer.Signatures("\t" + Localization.Entities.Accounting.Budget.SignPresident + "\t" + Localization.Entities.Accounting.Budget.SignTreasurer,
            [4.5f, 12f]);
        writer.Paragraph();
        writer.Paragraph();
        writer.Signatures("\t" + (president ?? Blank) + "\t" + (Officer(session, BoardRole.Treasurer, day) ?? Blank),
            [4.5f, 12f]);
    }

    /// <summary>
    /// Name of the member in the position that holds on
    /// <paramref name="day"/>, in the assembly that holds it then: only that
    /// body's own board counts, and the Audit Commission's members do not.
    /// </summary>
    internal static string? Officer(Session session, BoardRole role, DateTime day)
    {
        // Audit bodies are dropped first so that an assembly whose name contains the audit word is
        // never taken as the board, even when it is the only other assembly serving.
        var assembly = Serving(session, day).Where(t => !IsAudit(t)).ToList();
        // The board is found by its trimmed name, ignoring case; failing that, a lone serving
        // assembly is taken as the board, and with two or more unnamed ones no officer is found
        // and the name is left blank.
        var board = assembly.FirstOrDefault(t => string.Equals(t.Body?.Trim(), Localization.Entities.Accounting.Budget.BodyBoard, StringComparison.CurrentCultureIgnoreCase))
            ?? (assembly.Count == 1 ? assembly[0] : null);
        // Only a position held on the day with a transactor set counts; the first such match for
        // the role wins if the record holds several.
        var transactor = board?.CurrentPositions.FirstOrDefault(p => p.Role == role && p.TransactorId != null && p.Holds(day))?.TransactorId;
        return FullName(transactor);
    }

    /// <summary>The Audit Commission's members that hold on <paramref name="day"/>.</summary>
    static List<string> AuditMembers(Session session, DateTime day) => Serving(session, day)
        .Where(IsAudit).SelectMany(t => t.CurrentPositions)
        .Where(p => p.Role != BoardRole.Alternate && p.TransactorId != null && p.Holds(day))
        .Select(p => FullName(p.TransactorId))
        .ToList();

    /// <summary>Assemblies that serve on <paramref name="day"/>.</summary>
    static List<BoardTerm> Serving(Session session, DateTime day) =>
        new DevExpress.Xpo.XPCollection<BoardTerm>(session).Where(t => t.Serves(day)).ToList();

    /// <summary>Whether the record names the assembly as the Audit Commission.</summary>
    static bool IsAudit(BoardTerm term) =>
        term.Body?.Contains(Localization.Entities.Accounting.Budget.BodyAuditWord, StringComparison.CurrentCultureIgnoreCase) == true;

    /// <summary>Name of a person, or <c>null</c> when the record holds none.</summary>
    internal static string? FullName(Person? person)
    {
        // A name made up only of spaces trims to empty and is returned as null, so callers fall
        // back to a blank.
        var name = person == null ? null : (person.FirstName + " " + person.LastName).Trim();
        return name is { Length: > 0 } ? name : null;
    }
}
