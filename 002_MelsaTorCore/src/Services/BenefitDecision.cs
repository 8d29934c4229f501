using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using Framework;
using Framework.Entities.Transactors;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Benefits;
using MelsaTor.Core.Entities.Registries;
using MelsaTor.Core.Entities.Transactors;
using BenefitText = MelsaTor.Core.Localization.Entities.Benefits.Benefit;

namespace MelsaTor.Core.Services;

/// <summary>
/// Gathers the benefits decided on a day of decisions and writes the document of the decision.
/// </summary>
public static class BenefitDecision
{
    /// <summary>
    /// The single line of a benefit on a decision.
    /// </summary>
    /// <param name="BenefitId">The benefit.</param>
    /// <param name="KindId">The kind of the benefit.</param>
    /// <param name="Kind">The name of the kind.</param>
    /// <param name="ForChild">Whether the kind is granted for a child.</param>
    /// <param name="InKind">Whether the kind is granted in kind.</param>
    /// <param name="LastName">The last name of the member.</param>
    /// <param name="FirstName">The first name of the member.</param>
    /// <param name="RegCode">The registration number of the member.</param>
    /// <param name="Child">The child, when the benefit has one.</param>
    /// <param name="Day">The day the decision is dated with: the event day, or the application day.</param>
    /// <param name="Amount">The dossier's amount; zero when it has none.</param>
    /// <param name="Gives">What is given: the gift of the age band, or the amount.</param>
    /// <param name="Status">The status of the dossier.</param>
    /// <param name="Decision">The decision entered on the dossier.</param>
    public sealed record Line(int BenefitId, int KindId, string Kind, bool ForChild, bool InKind,
        string? LastName, string? FirstName, string? RegCode, string? Child,
        DateTime Day, decimal Amount, string Gives, BenefitStatus Status, string? Decision)
    {
        /// <summary>
        /// The full name of the member, last name first.
        /// </summary>
        public string Member => $"{LastName} {FirstName}".Trim();
    }

    /// <summary>
    /// The newest day on which the dossiers were decided, or today when there are none.
    /// </summary>
    /// <param name="session">The working session.</param>
    public static DateTime LatestDay(Session session)
    {
        // The result is null when no dossier matches, and then today is used.
        object latest = session.Evaluate<Benefit>(CriteriaOperator.Parse("Max([DecisionDate])"),
            CriteriaOperator.Parse("[Status] <> ?", BenefitStatus.Pending));
        return latest is DateTime day ? day.Date : DateTime.Today;
    }

    /// <summary>
    /// The lines of the dossiers decided on one day: every benefit that is not pending.
    /// </summary>
    /// <param name="session">The working session.</param>
    /// <param name="day">The day.</param>
    public static List<Line> Lines(Session session, DateTime day)
    {
        // The half-open range takes in the whole day, whatever the time of the decision.
        CriteriaOperator criteria = CriteriaOperator.Parse("[Status] <> ? And [DecisionDate] >= ? And [DecisionDate] < ?",
            BenefitStatus.Pending, day.Date, day.Date.AddDays(1));
        return Lines(session, criteria);
    }

    /// <summary>
    /// The approved benefits granted under one decision of the board.
    /// </summary>
    /// <param name="session">The working session.</param>
    /// <param name="boardDecisionId">The decision of the board.</param>
    public static List<Line> OfBoardDecision(Session session, int boardDecisionId)
    {
        // The id given is matched against the board meeting item of the board decision on the
        // dossier.
        CriteriaOperator criteria = CriteriaOperator.Parse("[Status] = ? And [BoardDecisionId.BoardMeetingItemId] = ?",
            BenefitStatus.Approved, boardDecisionId);
        return Lines(session, criteria);
    }

    /// <summary>
    /// The lines of the dossiers read through a view, without loading the dossiers,
    /// the approved first by kind, then all by name.
    /// </summary>
    /// <param name="session">The working session.</param>
    /// <param name="criteria">The criteria of the dossiers.</param>
    private static List<Line> Lines(Session session, CriteriaOperator criteria)
    {
        XPView view = new XPView(session, typeof(Benefit)) { Criteria = criteria };
        string transactor = nameof(Benefit.TransactorId);
        string child = nameof(Benefit.ChildId);
        view.AddProperty("Id", $"[{nameof(Benefit.BenefitId)}]");
        view.AddProperty("KindId", $"[{nameof(Benefit.BenefitKindId)}.{nameof(BenefitKind.BenefitKindId)}]");
        view.AddProperty("LastName", $"[{transactor}.{nameof(Member.LastName)}]");
        view.AddProperty("FirstName", $"[{transactor}.{nameof(Member.FirstName)}]");
        view.AddProperty("RegCode", $"[{transactor}.{nameof(Member.RegCode)}]");
        view.AddProperty("ChildFirst", $"[{child}.{nameof(Person.FirstName)}]");
        view.AddProperty("ChildLast", $"[{child}.{nameof(Person.LastName)}]");
        view.AddProperty("Born", $"[{child}.{nameof(Person.DateOfBirth)}]");
        // The event day is preferred, and the application day stands in when there is no event
        // day.
        view.AddProperty("Day", "Iif(IsNull([EventDate]), [ApplicationDate], [EventDate])");
        view.AddProperty("Amount", $"[{nameof(Benefit.Amount)}]");
        view.AddProperty("Status", $"[{nameof(Benefit.Status)}]");
        view.AddProperty("Decision", $"[{nameof(Benefit.Decision)}]");
        // The rows are read once into a list, because they are walked twice: once for the kind
        // keys and once for the lines.
        List<ViewRecord> rows = view.Cast<ViewRecord>().ToList();
        // All kinds in the rows are loaded in one call by key, so each line reads its name, bands
        // and flags without a query per row. A row whose kind is not found makes the dictionary
        // lookup below throw.
        Dictionary<int, BenefitKind> kinds = session
            .GetObjectsByKey(session.GetClassInfo<BenefitKind>(),
                rows.Select(r => r[1]).Distinct().ToList(), false)
            .Cast<BenefitKind>()
            .ToDictionary(k => k.BenefitKindId);
        List<Line> lines = rows.Select(r =>
        {
            // Row indexes follow the order of the AddProperty calls above: 0 Id, 1 KindId, 2 to 4
            // the member, 5 ChildFirst, 6 ChildLast, 7 Born, 8 Day, 9 Amount, 10 Status, 11
            // Decision. Adding or moving a property shifts every index read here.
            BenefitKind kind = kinds[Convert.ToInt32(r[1])];
            // The time is dropped so the table shows the day only.
            DateTime day = Convert.ToDateTime(r[8]).Date;
            // A dossier without an amount counts as zero, so it adds nothing to the totals.
            decimal amount = Convert.ToDecimal(r[9] ?? 0m);
            // A gift is looked up only for kinds given in kind, by the child's age in the year of
            // the line's day. When there is no band or the gift is blank, Gives falls back to the
            // amount, so 50 prints as "50.00 €" in the current culture.
            string? gift = kind.InKind ? kind.BandFor(BenefitKind.AgeIn(r[7] as DateTime?, day.Year))?.Gift : null;
            // The child's name is written first name first, and is null only when both parts are
            // null.
            string? person = r[5] is null && r[6] is null ? null : $"{r[6]} {r[5]}".Trim();
            return new Line(Convert.ToInt32(r[0]), kind.BenefitKindId, kind.Name ?? string.Empty,
                kind.ForChild, kind.InKind,
                r[2] as string ?? string.Empty, r[3] as string ?? string.Empty, r[4] as string ?? string.Empty,
                person, day,
                amount, string.IsNullOrWhiteSpace(gift) ? $"{amount:N2} €" : gift.Trim(),
                (BenefitStatus)Convert.ToInt32(r[10]),
                (r[11] as string)?.Trim());
        })
        .ToList();
        lines.Sort((a, b) =>
        {
            // Approved lines come before all others. Among approved lines the order is by kind
            // name, then by kind id, so two kinds with the same name do not interleave. The kind
            // tables of the document follow this order.
            int order = (a.Status == BenefitStatus.Approved ? 0 : 1).CompareTo(b.Status == BenefitStatus.Approved ? 0 : 1);
            if (order == 0 && a.Status == BenefitStatus.Approved)
            {
                order = AssemblyRoll.NameOrder.Compare(a.Kind, b.Kind);
                if (order == 0)
                {
                    order = a.KindId.CompareTo(b.KindId);
                }
            }
            // Within a kind, and for every line that is not approved, the order is by member name.
            if (order == 0)
            {
                order = AssemblyRoll.NameOrder.Compare(a.LastName, b.LastName);
            }
            if (order == 0)
            {
                order = AssemblyRoll.NameOrder.Compare(a.FirstName, b.FirstName);
            }
            // The child breaks the last tie, so the benefits of siblings under one member keep a
            // fixed order.
            return order == 0 ? AssemblyRoll.NameOrder.Compare(a.Child ?? string.Empty, b.Child ?? string.Empty) : order;
        });
        return lines;
    }

    /// <summary>
    /// The number to print over the day: the decision entered on most of the approved lines,
    /// or null when none has one.
    /// </summary>
    /// <param name="lines">The lines of the day.</param>
    public static string? NumberOf(IEnumerable<Line> lines) =>
        lines.Where(l => l.Status == BenefitStatus.Approved && !string.IsNullOrWhiteSpace(l.Decision))
            .GroupBy(l => l.Decision!)
            .OrderByDescending(g => g.Count())
            .ThenBy(g => g.Key, StringComparer.CurrentCulture)
            .Select(g => g.Key).FirstOrDefault();

    /// <summary>
    /// The heading of the decision, with its number when it has one.
    /// </summary>
    /// <param name="day">The day.</param>
    /// <param name="decision">The number of the decision.</param>
    public static string Heading(DateTime day, string? decision) =>
        string.IsNullOrWhiteSpace(decision)
            ? string.Format(BenefitText.DecisionUnnumbered, day)
            : string.Format(BenefitText.DecisionNumbered, decision.Trim(), day);

    /// <summary>
    /// Writes the decision document of the day.
    /// </summary>
    /// <param name="session">The working session.</param>
    /// <param name="day">The day.</param>
    /// <param name="decision">The number of the decision.</param>
    /// <param name="lines">The lines of the day.</param>
    /// <param name="clubName">The club's own name, written at the top.</param>
    public static byte[] ToDocx(Session session, DateTime day, string? decision, IReadOnlyCollection<Line> lines, string? clubName)
    {
        Framework.Entities.Customers.Customer? club = Framework.Functions.GenericFunctions.GetCustomer(session);
        // An officer who is not a person gives null, which prints as a blank to be filled in by
        // hand.
        string? president = Officer(club?.PresidentId);
        string? secretary = Officer(club?.SecretaryGeneralId);
        // Lines with a status other than approved or rejected go into neither table.
        List<Line> approved = lines.Where(l => l.Status == BenefitStatus.Approved).ToList();
        List<Line> rejected = lines.Where(l => l.Status == BenefitStatus.Rejected).ToList();
        // Kinds are read again here only for the approved lines, for the budget of each year.
        Dictionary<int, BenefitKind> kinds = session
            .GetObjectsByKey(session.GetClassInfo<BenefitKind>(), approved.Select(l => (object)l.KindId).Distinct().ToList(), false)
            .Cast<BenefitKind>()
            .ToDictionary(k => k.BenefitKindId);
        return WordWriter.Write(writer =>
        {
            if (!string.IsNullOrWhiteSpace(clubName))
            {
                writer.Paragraph(clubName.Trim(), true, false, 0f, DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Center, 0f, false);
            }
            writer.Paragraph(WordWriter.Capitals(BenefitText.DecisionTitle), true, false, 14f, DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Center, 0.3f, false);
            writer.Paragraph(Heading(day, decision), true, false, 0f, DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Center, 0f, false);
            writer.Paragraph(BenefitText.DecisionSubject, true, false, 0f, DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify, 0.4f, false);
            writer.Paragraph(string.Format(BenefitText.DecisionOpening, day), false, false, 0f, DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify, 0f, false);
            if (approved.Count > 0)
            {
                writer.Paragraph(BenefitText.DecisionApproves, true, false, 0f, DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify, 0.3f, true);
                foreach (IGrouping<int, Line> group in approved.GroupBy(l => l.KindId))
                {
                    Line first = group.First();
                    writer.Paragraph(first.Kind, true, false, 0f, DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify, 0.3f, true);
                    string given = first.InKind ? BenefitText.DecisionGives : Framework.Extensions.GetDBItemPropertyCaption(typeof(Benefit), nameof(Benefit.Amount));
                    // Numbering starts again at 1 for each kind. A missing child prints as a
                    // dotted blank.
                    List<string[]> table = group.Select((l, i) => first.ForChild
                        ? new[] { $"{i + 1}", l.Member, l.RegCode, l.Child ?? "……………………", $"{l.Day:dd/MM/yyyy}", l.Gives }
                        : new[] { $"{i + 1}", l.Member, l.RegCode, $"{l.Day:dd/MM/yyyy}", l.Gives }).ToList();
                    if (first.ForChild)
                    {
                        writer.Table([BenefitText.DecisionIndex, Caption(nameof(Benefit.TransactorId)), RegCodeCaption, Caption(nameof(Benefit.ChildId)), Caption(nameof(Benefit.EventDate)), given], [1f, 3.9f, 1.5f, 3.5f, 2.3f, 3.8f], table);
                    }
                    else
                    {
                        writer.Table([BenefitText.DecisionIndex, Caption(nameof(Benefit.TransactorId)), RegCodeCaption, Caption(nameof(Benefit.EventDate)), given], [1f, 7.4f, 1.5f, 2.3f, 3.8f], table);
                    }
                    int number = group.Count();
                    // Lines given in kind add their amount to the total as well, and that amount
                    // is zero when the dossier has none.
                    decimal total = group.Sum(l => l.Amount);
                    writer.Paragraph(string.Format(first.InKind ? BenefitText.DecisionKindTotalInKind : BenefitText.DecisionKindTotal, number, total), false, false, 0f, DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify, 0.2f, false);
                    if (kinds.TryGetValue(group.Key, out BenefitKind? kind))
                    {
                        BenefitYear? year = kind.YearOf(day.Year);
                        if (year is not null && year.Budget is decimal budget)
                        {
                            // A Left that is null or below zero takes the overspent wording, which
                            // shows the amount over as a positive number.
                            string budgeted = year.Left is not >= 0m
                                ? string.Format(BenefitText.DecisionBudgetOver, day.Year, budget, year.Approved, -year.Left)
                                : string.Format(BenefitText.DecisionBudget, day.Year, budget, year.Approved, year.Left);
                            writer.Paragraph(budgeted, false, false, 0f, DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify, 0f, false);
                        }
                    }
                }
                // The grand total is written only when more than one kind is granted, because with
                // one kind the kind total already covers it.
                if (approved.Select(l => l.KindId).Distinct().Count() > 1)
                {
                    writer.Paragraph(string.Format(BenefitText.DecisionTotal, approved.Count, approved.Sum(l => l.Amount)), true, false, 0f, DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify, 0.3f, false);
                }
                if (approved.Any(l => l.InKind is false))
                {
                    writer.Paragraph(BenefitText.DecisionPayment, false, false, 0f, DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify, 0.3f, false);
                }
                if (approved.Any(l => l.InKind))
                {
                    // The space before this paragraph is left out when the payment paragraph comes
                    // just before it, so the two read as one block.
                    writer.Paragraph(BenefitText.DecisionHandOver, false, false, 0f, DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify, approved.Any(l => l.InKind is false) ? 0f : 0.3f, false);
                }
            }
            if (rejected.Count > 0)
            {
                writer.Paragraph(BenefitText.DecisionRejects, true, false, 0f, DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify, 0.3f, true);
                writer.Table([BenefitText.DecisionIndex, Caption(nameof(Benefit.TransactorId)), RegCodeCaption, Caption(nameof(Benefit.BenefitKindId)), BenefitText.DecisionReason],
                    [1f, 4.2f, 1.6f, 3.6f, 5.6f],
                    rejected.Select((l, i) => new[] { $"{i + 1}", l.Member, l.RegCode, l.Child is null ? l.Kind : l.Kind + " (" + l.Child + ")", l.Decision ?? "……………………" }).ToList());
            }
            // Blank paragraphs set the signature block apart, and leave room to sign between the
            // titles and the names.
            writer.Paragraph(string.Empty, false, false, 0f, DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify, 0f, false);
            writer.Signatures($"\t{BenefitText.DecisionPresident}\t{BenefitText.DecisionSecretary}", [4.5f, 12f]);
            writer.Paragraph(string.Empty, false, false, 0f, DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify, 0f, false);
            writer.Paragraph(string.Empty, false, false, 0f, DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify, 0f, false);
            // The names use the same tab stops as the titles so each name sits under its title.
            writer.Signatures($"\t{Name(president)}\t{Name(secretary)}", [4.5f, 12f]);
        });
    }

    /// <summary>
    /// The name of the document.
    /// </summary>
    /// <param name="day">The day.</param>
    public static string FileName(DateTime day) => SafeFileName(string.Format(BenefitText.DecisionFileName, day));

    /// <summary>
    /// The outbound registry holding the decision.
    /// </summary>
    /// <param name="session">The working session.</param>
    /// <param name="day">The day.</param>
    /// <param name="decision">The number written in the registry.</param>
    /// <param name="document">The document.</param>
    public static Registry ForRegistry(Session session, DateTime day, string? decision, byte[] document)
    {
        // The subject is cut to the registry's longest subject of 200 characters.
        string subject = string.Format(BenefitText.DecisionRegistrySubject, Heading(day, decision));
        Registry item = new Registry(session)
        {
            RegistryType = RegistryType.Outbound,
            Subject = subject.Length > SubjectLength ? subject.Substring(0, SubjectLength) : subject,
        };
        new Framework.Entities.Binaries.Binary(session, item) { ContentType = Framework.Enums.BinaryContentType.WordDocX }
            .SetContent(document, FileName(day));
        return item;
    }

    /// <summary>
    /// The longest subject of a registry.
    /// </summary>
    private const int SubjectLength = 200;

    /// <summary>
    /// The caption of a property of the dossier.
    /// </summary>
    /// <param name="property">The property.</param>
    private static string Caption(string property) => Framework.Extensions.GetDBItemPropertyCaption(typeof(Benefit), property);

    /// <summary>
    /// The caption of the registration number on the decision's tables.
    /// </summary>
    private static string RegCodeCaption => Framework.Extensions.GetDBItemPropertyCaption(typeof(Member), nameof(Member.RegCode));

    /// <summary>
    /// The name of an officer, or a blank that is to be filled in by hand when there is none.
    /// </summary>
    /// <param name="name">The name.</param>
    private static string Name(string? name) => string.IsNullOrWhiteSpace(name) ? "……………………" : name.Trim();

    /// <summary>
    /// The name of a person, when the officer is one.
    /// </summary>
    /// <param name="officer">The officer.</param>
    private static string? Officer(TransactorCore? officer) => officer is Person person
        ? $"{person.FirstName} {person.LastName}".Trim() : null;

    /// <summary>
    /// A file name of a Word document made of the name.
    /// </summary>
    /// <param name="name">The name.</param>
    internal static string SafeFileName(string name)
    {
        // Each character not allowed in a file name becomes '-', so "12/05" turns into "12-05".
        // The extension is added after trimming.
        char[] invalid = Path.GetInvalidFileNameChars();
        return (new string(name.Select(c => invalid.Contains(c) ? '-' : c).ToArray())).Trim() + ".docx";
    }

}
