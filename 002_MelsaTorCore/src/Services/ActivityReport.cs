using System.Data;
using System.Globalization;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using Framework;
using Framework.Enums;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Accounting;
using MelsaTor.Core.Entities.Assemblies;
using MelsaTor.Core.Entities.Benefits;
using MelsaTor.Core.Entities.Events;
using MelsaTor.Core.Entities.Lawsuits;
using MelsaTor.Core.Entities.Messages;
using MelsaTor.Core.Entities.Registries;
using MelsaTor.Core.Entities.Requests;
using MelsaTor.Core.Entities.Surveys;
using MelsaTor.Core.Entities.Transactors;

namespace MelsaTor.Core.Services;

/// <summary>
/// Activity report: the period figures — members at the start/end, joiners,
/// leavers and by sector, applications and membership certificates; the board
/// meetings, the general assemblies held, events, surveys; requests and
/// benefits; vouchers and lawsuits; the register; the sent messages; payments.
/// It only reads and writes nothing.
/// </summary>
public static class ActivityReport
{
    /// <summary>The completed calendar year before <paramref name="today"/> —
    /// the report's default period.</summary>
    public static (DateTime From, DateTime To) LastYear(DateTime today)
    {
        // For any day in year Y this gives 1 January through 31 December of Y−1. To is midnight on
        // the last day, and Collect adds one day to it so the whole of 31 December counts.
        return (new DateTime(today.Year - 1, 1, 1), new DateTime(today.Year - 1, 12, 31));
    }

    /// <summary>
    /// The period a report covers when generated for the
    /// <paramref name="assembly"/>: up to the day before it is held.
    /// </summary>
    /// <remarks>
    /// Counted from the day after the latest finished assembly held before it.
    /// When there is none — the club's first — the period starts on 1 January
    /// of the year before the assembly.
    /// </remarks>
    public static (DateTime From, DateTime To) ForAssembly(GeneralAssembly assembly)
    {
        // Only the date of the first call is used, so this assembly's period ends on the day
        // before that date.
        var day = assembly.FirstCall.Date;
        // The database filter uses FirstCall because CallDate is a C# method. After ToList each
        // assembly's real holding date is its current call's date, or its first call when that is
        // null. The second Where drops any assembly whose later call fell on or after this one's
        // day. MinValue marks the case where none is left.
        var sent = new XPQuery<GeneralAssembly>(assembly.Session)
            .Where(a => a.Status == GeneralAssemblyStatus.Finished && a.GeneralAssemblyId != assembly.GeneralAssemblyId && a.FirstCall < day)
            .ToList()
            .Select(a => (a.CallDate(a.CurrentCall) ?? a.FirstCall).Date)
            .Where(held => held < day)
            .DefaultIfEmpty(DateTime.MinValue)
            .Max();
        // A previous assembly held on day D gives a start of D+1. With no previous assembly the
        // start falls back to 1 January of the year before this assembly.
        var from = sent == DateTime.MinValue ? new DateTime(day.Year - 1, 1, 1) : sent.AddDays(1);
        // This clamp keeps the range from turning over. If the previous assembly was held the day
        // before this one, from equals day, day−1 is earlier than from, and both ends become from.
        return (from, day.AddDays(-1) < from ? from : day.AddDays(-1));
    }

    /// <summary>The figures for the period <paramref name="from"/> through
    /// <paramref name="to"/> — one count or total per section, as the report
    /// prints it.</summary>
    public static Figures Collect(Session session, DateTime from, DateTime to)
    {
        // Times are dropped so that callers passing timestamps get whole days.
        from = from.Date;
        to = to.Date;
        // end is an exclusive bound. Each query tests >= from and < end, so records stamped at any
        // time on the last day are counted. For a To of 31 December, end is midnight on 1 January.
        var end = to.AddDays(1);

        // Members — joiners and leavers counted from the members' own dates
        // and from their membership periods.
        var members = new XPQuery<Member>(session);
        // Joiners add two separate counts: members whose RegisterDate is in range, and membership
        // periods whose DateFrom is in range.
        var periods = new XPQuery<MembershipPeriod>(session);
        var joined = members.Count(m => m.RegisterDate >= from && m.RegisterDate < end) + periods.Count(p => p.DateFrom >= from && p.DateFrom < end);
        // Leavers mirror the joiners, using UnRegisterDate and each period's DateTo.
        var left = members.Count(m => m.UnRegisterDate >= from && m.UnRegisterDate < end) + periods.Count(p => p.DateTo >= from && p.DateTo < end);

        // The sector caption is also reused, lower-cased, inside the label for members without a
        // sector.
        var sectorCaption = typeof(Member).GetDBItemPropertyCaption(nameof(Member.SectorId));
        // Counts members active on the given day using Member's own activity criteria, evaluated
        // in the database. Evaluate returns an object, hence Convert.ToInt32. It is called for
        // both from and to when the Figures record is built.
        int Active(DateTime day)
        {
            return Convert.ToInt32(session.Evaluate<Member>(CriteriaOperator.Parse("Count()"), Member.GetActiveMemberCriteria(day)));
        }

        // The view covers only members active on the last day, so the sector breakdown matches
        // MembersAtEnd.
        var sectorView = new XPView(session, typeof(Member))
        {
            Criteria = Member.GetActiveMemberCriteria(to)
        };
        // Only the sector's name is fetched, read through the SectorId reference.
        sectorView.AddProperty("Sector", "[SectorId.Name]");
        // Grouping happens in memory on the trimmed name, so names that differ only by outer
        // spaces merge. Null or blank names form one group labelled with ActivityNoSector. Groups
        // are ordered by count descending, then by name. For example, A 10, B 10 and blank 3 print
        // as A, B, then the no-sector line.
        var sectors = sectorView.Cast<ViewRecord>()
            .GroupBy(record => (record["Sector"] as string)?.Trim())
            .Select(g => (
                string.IsNullOrWhiteSpace(g.Key) ? string.Format(Localization.Generic.ActivityNoSector, sectorCaption.ToLower(CultureInfo.CurrentCulture)) : g.Key!,
                g.Count()
            ))
            .OrderByDescending(g => g.Item2)
            .ThenBy(g => g.Item1)
            .ToList();

        // Only statuses are loaded. The total and the approved count are both taken from this list
        // when Figures is built.
        var applications = new XPQuery<MembershipApplication>(session)
            .Where(a => a.Date >= from && a.Date < end)
            .Select(a => a.Status)
            .ToList();
        // Certificates are counted by their own date within the range.
        var certificates = new XPQuery<MemberCertificate>(session).Count(c => c.Date >= from && c.Date < end);

        // Whether a day falls within the period.
        bool InPeriod(DateTime? day) => day >= from && day < end;

        // Board meetings — held in the period, with how many decisions each
        // took.
        var meetings = new XPQuery<BoardMeeting>(session)
            .Where(m => m.Status == BoardMeetingStatus.Held && m.Date >= from && m.Date < end)
            .OrderBy(m => m.Date)
            .ToList()
            .Select(m => (m.Number, m.Date, Items: m.Items.Count, Decisions: m.Items.Count(i => i.DecisionNumber != null)))
            .ToList();

        // General assemblies — finished and held in the period.
        var assemblies = new XPQuery<GeneralAssembly>(session)
            .Where(a => a.Status == GeneralAssemblyStatus.Finished && a.FirstCall < end)
            .ToList()
            .Select(a => (a.Title, Held: a.CallDate(a.CurrentCall) ?? a.FirstCall))
            .Where(a => InPeriod(a.Held))
            .OrderBy(a => a.Held)
            .ToList();

        // Cancelled events are left out, and events are placed by start date. The tuple's
        // positional elements become Participants and Seats in Figures.
        var events = new XPQuery<Event>(session)
            .Where(e => e.Status != EventStatus.Cancelled && e.DateStart >= from && e.DateStart < end)
            .OrderBy(e => e.DateStart)
            .ToList()
            .Select(e => (e.Title, e.DateStart, e.EventParticipantsCount, e.SeatsTaken))
            .ToList();

        // Non-draft surveys are loaded and then filtered in memory. A survey counts if it was
        // created in the period or its OpenUntil falls in it. A null OpenUntil makes InPeriod
        // false, because lifted comparisons with null are false.
        var surveys = new XPQuery<Survey>(session)
            .Where(s => s.Status != SurveyStatus.Draft)
            .ToList()
            .Where(s => InPeriod(s.DateCreated) || InPeriod(s.OpenUntil))
            .OrderBy(s => s.DateCreated)
            .Select(s => (s.Title, s.ResponsesCount))
            .ToList();

        // This stays a deferred query. The completed count, the grouping and the final
        // requests.Count() each run their own query against it.
        var requests = new XPQuery<Request>(session).Where(r => r.Date >= from && r.Date < end);
        // Completion is judged by the type of the request's status, not by the status itself.
        var requestsDone = requests.Count(r => r.RequestStatusId.Type == RequestStatusType.Completed);
        // Grouping by category name runs in the database. Trimming and the ActivityNoCategory
        // label for blank names are applied afterwards in memory, so names that differ only by
        // outer spaces remain separate rows. Ordering follows the same rule as sectors.
        var requestsByCategory = requests
            .GroupBy(r => r.RequestCategoryId.Name)
            .Select(g => new { Name = g.Key, Count = g.Count() })
            .ToList()
            .Select(g => (
                string.IsNullOrWhiteSpace(g.Name) ? Localization.Generic.ActivityNoCategory : g.Name!.Trim(),
                g.Count
            ))
            .OrderByDescending(g => g.Item2)
            .ThenBy(g => g.Item1)
            .ToList();

        // Both benefit figures are read from this one query object.
        var benefits = new XPQuery<Benefit>(session);
        // Applications are counted by ApplicationDate, whatever their status.
        var benefitApplications = benefits.Count(b => b.ApplicationDate >= from && b.ApplicationDate < end);
        // An approved benefit counts as given when its transaction date or its hand-over date is
        // in range, and it counts once even if both are. Groups are keyed by the trimmed kind
        // name, with an empty string when there is no kind. They are sorted by that key and carry
        // a count and an amount total.
        var benefitsGiven = benefits
            .Where(b => b.Status == BenefitStatus.Approved && (
                b.TransactionId.TransactionDate >= from && b.TransactionId.TransactionDate < end
                || b.HandedOver >= from && b.HandedOver < end))
            .ToList()
            .GroupBy(b => b.BenefitKindId?.Name?.Trim() ?? string.Empty)
            .Select(g => (Kind: g.Key, Count: g.Count(), Amount: g.Sum(b => b.Amount)))
            .OrderBy(b => b.Kind)
            .ToList();

        var vouchers = new XPQuery<Voucher>(session);
        // A voucher counts as issued when DateIssued is in range and its status is Approved or any
        // later enum value. Amounts are listed so the count and the sum come from the same rows.
        var vouchersIssued = vouchers.Where(v => v.DateIssued >= from && v.DateIssued < end && v.Status >= VoucherStatus.Approved).Select(v => v.AmountIssued).ToList();
        // A used voucher with no AmountUsed still counts and adds 0 to the total.
        var vouchersUsed = vouchers.Where(v => v.DateUsed >= from && v.DateUsed < end && v.Status >= VoucherStatus.Used).Select(v => v.AmountUsed ?? 0).ToList();

        // Lawsuit applications are counted by their date, and filed lawsuits by FilingDate.
        var lawsuitApplications = new XPQuery<LawsuitApplication>(session).Count(a => a.Date >= from && a.Date < end);
        var lawsuitsFiled = new XPQuery<Lawsuit>(session).Count(l => l.FilingDate >= from && l.FilingDate < end);

        // Registry types are loaded once and split into inbound and outbound when Figures is
        // built. Any other type is counted in neither.
        var registry = new XPQuery<Registry>(session)
            .Where(r => r.Date >= from && r.Date < end)
            .Select(r => r.RegistryType)
            .ToList();

        // Messages are counted by DateSent within the range, SMS and email separately.
        var sms = new XPQuery<SMS>(session).Count(m => m.DateSent >= from && m.DateSent < end);
        var email = new XPQuery<Email>(session).Count(m => m.DateSent >= from && m.DateSent < end);
        // Recipients are placed by their message's send date and split by the message's subtype
        // with is. This gives one count per recipient row, not per message.
        var smsRecipients = new XPQuery<MessageRecipient>(session).Where(r => r.MessageId.DateSent >= from && r.MessageId.DateSent < end).Count(r => r.MessageId is SMS);
        var emailRecipients = new XPQuery<MessageRecipient>(session).Where(r => r.MessageId.DateSent >= from && r.MessageId.DateSent < end).Count(r => r.MessageId is Email);

        // Payments are transactions whose type, cast to int, equals 1, with a positive amount,
        // dated in range, and whose transactor is a Member.
        var payments = new XPQuery<Transaction>(session)
            .Where(t => (int)t.TransactionType == 1 && t.Amount > 0 && t.TransactionDate >= from && t.TransactionDate < end && t.TransactorId is Member)
            .Select(t => t.Amount)
            .ToList();

        // Arguments are positional and must keep Figures' parameter order. Active(from),
        // Active(to) and requests.Count() run their queries here.
        return new Figures(
            from,
            to,
            Active(from),
            joined,
            left,
            Active(to),
            sectors,
            applications.Count,
            applications.Count(s => s == MemberChangeStatus.Approved),
            certificates,
            meetings,
            assemblies,
            events,
            surveys,
            requests.Count(),
            requestsDone,
            requestsByCategory,
            benefitApplications,
            benefitsGiven,
            vouchersIssued.Count,
            vouchersIssued.Sum(),
            vouchersUsed.Count,
            vouchersUsed.Sum(),
            lawsuitApplications,
            lawsuitsFiled,
            registry.Count(t => t == RegistryType.Inbound),
            registry.Count(t => t == RegistryType.Outbound),
            sms,
            smsRecipients,
            email,
            emailRecipients,
            payments.Count,
            payments.Sum()
        );
    }

    /// <summary>The report as a Word document.</summary>
    public static byte[] ToDocx(Session session, DateTime from, DateTime to, string? clubName)
    {
        // All figures are gathered before any writing starts, and the document is built inside the
        // WordWriter callback.
        var f = Collect(session, from, to);
        return WordWriter.Write(writer =>
        {
            // The club name line is printed only when it is not blank, and always in bold and
            // centred.
            if (!string.IsNullOrWhiteSpace(clubName))
            {
                writer.Paragraph(clubName.Trim(), true, false, 0, DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Center, 0f);
            }
            // The title is set in capitals at size 14. The period and intro lines below format
            // From and To into the localized texts.
            writer.Paragraph(WordWriter.Capitals(Localization.Generic.ActivityTitle), true, false, 14, DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Center, 0.3f);
            writer.Paragraph(string.Format(Localization.Generic.ActivityPeriod, f.From, f.To), false, false, 0, DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Center, 0f);
            writer.Paragraph(string.Format(Localization.Generic.ActivityIntro, f.From, f.To), false, false, 0, DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify, 0.4f);

            // Section pre-increments part, so numbers follow only the sections actually written.
            // With no meetings, for example, the assemblies section becomes 2.
            var part = 0;
            void Section(string title)
            {
                writer.Paragraph($"{++part}. {title}", true, false, 12, DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify, 0.5f, true);
            }
            // Writes a two-column table with empty headers. Rows whose value is null are dropped,
            // which is how optional lines disappear.
            void Rows((string, string?)[] rows)
            {
                writer.Table(
                    new[] { string.Empty, string.Empty },
                    new[] { 11f, 5f },
                    rows.Where(r => r.Item2 != null).Select(r => new[] { r.Item1, r.Item2! }).ToList()
                );
            }

            // Members at both ends of the period, each line dated.
            Section(Localization.Generic.ActivityMembers);
            // The four membership lines always print. The two application lines appear only when
            // there were applications, and the certificate line only when there were certificates.
            Rows(new (string, string?)[] {
                (string.Format(Localization.Generic.ActivityMembersOn, f.From), N(f.MembersAtStart)),
                (Localization.Generic.ActivityJoined, N(f.Joined)),
                (Localization.Generic.ActivityLeft, N(f.Left)),
                (string.Format(Localization.Generic.ActivityMembersOn, f.To), N(f.MembersAtEnd)),
                (Localization.Generic.ActivityApplications, f.Applications > 0 ? N(f.Applications) : null),
                (Localization.Generic.ActivityApplicationsApproved, f.Applications > 0 ? N(f.ApplicationsApproved) : null),
                (Localization.Generic.ActivityCertificates, f.Certificates > 0 ? N(f.Certificates) : null)
            });

            // By sector — only where there is a classification to show
            if (f.Sectors.Count > 1)
            {
                // The sector table appears only when there are at least two groups, since a single
                // group would just repeat MembersAtEnd. The blank paragraph separates it from the
                // table above.
                writer.Paragraph(string.Empty, false, false, 0, DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify);
                writer.Table(
                    new[] { typeof(Member).GetDBItemPropertyCaption(nameof(Member.SectorId)), string.Format(Localization.Generic.ActivityMembersOn, f.To) },
                    new[] { 11f, 5f },
                    f.Sectors.Select(s => new[] { s.Item1, N(s.Item2) }).ToList()
                );
            }

            // The summary totals the decisions across meetings, then the detail table lists each
            // meeting's number, date, items and decisions.
            if (f.Meetings.Count > 0)
            {
                Section(Localization.Generic.ActivityBoard);
                Rows(new (string, string?)[] {
                    (Localization.Generic.ActivityMeetings, N(f.Meetings.Count)),
                    (Localization.Generic.ActivityDecisions, N(f.Meetings.Sum(m => m.Decisions)))
                });
                writer.Paragraph(string.Empty, false, false, 0, DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify);
                // Dates use a fixed day/month/year pattern, while the culture applies only to the
                // digits.
                writer.Table(
                    new[] { Localization.Generic.ActivityNumber, Localization.Generic.ActivityDate, Localization.Generic.ActivityItems, Localization.Generic.ActivityDecisions },
                    new[] { 2.5f, 5.5f, 4f, 4f },
                    f.Meetings.Select(m => new[] { N(m.Number), m.Date.ToString("dd/MM/yyyy", CultureInfo.CurrentCulture), N(m.Items), N(m.Decisions) }).ToList()
                );
            }

            // Assemblies held in the period are listed with their trimmed title and holding date.
            if (f.Assemblies.Count > 0)
            {
                Section(Localization.Generic.ActivityAssemblies);
                writer.Table(
                    new[] { Localization.Generic.ActivityAssembly, Localization.Generic.ActivityDate },
                    new[] { 12f, 4f },
                    f.Assemblies.Select(a => new[] { a.Title?.Trim() ?? string.Empty, a.Date.ToString("dd/MM/yyyy", CultureInfo.CurrentCulture) }).ToList()
                );
            }

            // The section and column captions come from the Event type's plural and singular
            // captions.
            if (f.Events.Count > 0)
            {
                Section(typeof(Event).GetCaption(CaptionType.Plural));
                writer.Table(
                    new[] { typeof(Event).GetCaption(CaptionType.Singular), Localization.Generic.ActivityDate, Localization.Generic.ActivityParticipants, Localization.Generic.ActivitySeats },
                    new[] { 8f, 3.5f, 2.25f, 2.25f },
                    f.Events.Select(e => new[] { e.Title?.Trim() ?? string.Empty, e.Date.ToString("dd/MM/yyyy", CultureInfo.CurrentCulture), N(e.Participants), N(e.Seats) }).ToList()
                );
            }

            // Each survey is listed with its response count, and a null title prints as empty.
            if (f.Surveys.Count > 0)
            {
                Section(typeof(Survey).GetCaption(CaptionType.Plural));
                writer.Table(
                    new[] { typeof(Survey).GetCaption(CaptionType.Singular), Localization.Generic.ActivityResponses },
                    new[] { 12f, 4f },
                    f.Surveys.Select(s => new[] { s.Item1?.Trim() ?? string.Empty, N(s.Item2) }).ToList()
                );
            }

            // The request section needs at least one request. Its category table, like sectors,
            // needs at least two groups.
            if (f.Requests > 0)
            {
                Section(Localization.Generic.ActivityRequests);
                Rows(new (string, string?)[] {
                    (Localization.Generic.ActivityRequestsNew, N(f.Requests)),
                    (Localization.Generic.ActivityRequestsDone, N(f.RequestsDone))
                });
                if (f.RequestCategories.Count > 1)
                {
                    writer.Paragraph(string.Empty, false, false, 0, DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify);
                    writer.Table(
                        new[] { typeof(Request).GetDBItemPropertyCaption(nameof(Request.RequestCategoryId)), Localization.Generic.ActivityRequestsNew },
                        new[] { 11f, 5f },
                        f.RequestCategories.Select(c => new[] { c.Item1, N(c.Item2) }).ToList()
                    );
                }
            }

            // The section prints when there are applications or given benefits. The kind table is
            // written only when something was given.
            if (f.Benefits.Count > 0 || f.BenefitApplications > 0)
            {
                Section(Localization.Generic.ActivityBenefits);
                Rows(new (string, string?)[] {
                    (Localization.Generic.ActivityBenefitApplications, N(f.BenefitApplications))
                });
                if (f.Benefits.Count > 0)
                {
                    writer.Paragraph(string.Empty, false, false, 0, DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify);
                    var rows = f.Benefits.Select(b => new[] { b.Item1, N(b.Item2), Money(b.Item3) }).ToList();
                    // The total row is added from the groups' own sums, so it always agrees with
                    // the rows above.
                    rows.Add(new[] { Localization.Generic.ActivityTotal, N(f.Benefits.Sum(b => b.Item2)), Money(f.Benefits.Sum(b => b.Item3)) });
                    writer.Table(
                        new[] { Localization.Generic.ActivityKind, Localization.Generic.ActivityGiven, Localization.Generic.ActivityAmount },
                        new[] { 9f, 3f, 4f },
                        rows
                    );
                }
            }

            // Once either voucher count is above zero, both the issued and the used rows are
            // printed, including a zero.
            if (f.VouchersIssued > 0 || f.VouchersUsed > 0)
            {
                Section(Localization.Generic.ActivityVouchers);
                writer.Table(
                    new[] { string.Empty, Localization.Generic.ActivityCount, Localization.Generic.ActivityAmount },
                    new[] { 9f, 3f, 4f },
                    new List<string[]>
                    {
                        new[] { Localization.Generic.ActivityVouchersIssued, N(f.VouchersIssued), Money(f.VouchersIssuedAmount) },
                        new[] { Localization.Generic.ActivityVouchersUsed, N(f.VouchersUsed), Money(f.VouchersUsedAmount) }
                    }
                );
            }

            // Both lawsuit lines are printed when either count is above zero.
            if (f.LawsuitApplications > 0 || f.LawsuitsFiled > 0)
            {
                Section(Localization.Generic.ActivityLawsuits);
                Rows(new (string, string?)[] {
                    (Localization.Generic.ActivityLawsuitApplications, N(f.LawsuitApplications)),
                    (Localization.Generic.ActivityLawsuitsFiled, N(f.LawsuitsFiled))
                });
            }

            // Row labels are the enum captions of the two registry types.
            if (f.RegistryIn > 0 || f.RegistryOut > 0)
            {
                Section(Localization.Generic.ActivityRegistry);
                Rows(new (string, string?)[] {
                    (RegistryType.Inbound.GetEnumItemCaption(), N(f.RegistryIn)),
                    (RegistryType.Outbound.GetEnumItemCaption(), N(f.RegistryOut))
                });
            }

            // Each channel shows messages sent and recipient rows, and both channels print once
            // either has messages.
            if (f.Sms > 0 || f.Emails > 0)
            {
                Section(Localization.Generic.ActivityMessages);
                writer.Table(
                    new[] { Localization.Generic.ActivityChannel, Localization.Generic.ActivityMessageCount, Localization.Generic.ActivityRecipients },
                    new[] { 9f, 3f, 4f },
                    new List<string[]>
                    {
                        new[] { typeof(SMS).GetCaption(CaptionType.Plural), N(f.Sms), N(f.SmsRecipients) },
                        new[] { typeof(Email).GetCaption(CaptionType.Plural), N(f.Emails), N(f.EmailRecipients) }
                    }
                );
            }

            // The payment count and total come from the same list built in Collect.
            if (f.Payments > 0)
            {
                Section(Localization.Generic.ActivityPayments);
                Rows(new (string, string?)[] {
                    (Localization.Generic.ActivityPaymentCount, N(f.Payments)),
                    (Localization.Generic.ActivityAmount, Money(f.PaymentsAmount))
                });
            }

            // Anything a club does outside the record has no caption to be
            // printed under.
            Section(Localization.Generic.ActivityOther);
            // Four dotted lines are left for the club to fill in by hand.
            for (var line = 0; line < 4; line++)
            {
                writer.Paragraph("……………………", false, false, 0, DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify);
            }

            // Signatures — the president and the general secretary, of today
            var customer = global::Framework.Functions.GenericFunctions.GetCustomer(session);
            // Officers are looked up as of the day of writing, not as of the period's end.
            var today = DateTime.Today;
            // If no officer holds the role today, the name falls back to the person set on the
            // customer record. If neither exists the result is null, and a dotted line is printed
            // in its place below.
            var president = BudgetDocuments.Officer(session, BoardRole.President, today) ?? BudgetDocuments.FullName(customer?.PresidentId as Person);
            var secretary = BudgetDocuments.Officer(session, BoardRole.SecretaryGeneral, today) ?? BudgetDocuments.FullName(customer?.SecretaryGeneralId as Person);
            // The titles, room to sign, then the names, on the same tab stops.
            writer.Paragraph(string.Empty, false, false, 0, DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify);
            // Tab stops at 4.5 and 12 place the two titles. The names below use the same stops so
            // they line up under them.
            writer.Signatures("\t" + Localization.Entities.Assemblies.BoardMeeting.SignPresident + "\t" + Localization.Entities.Assemblies.BoardMeeting.SignSecretaryGeneral, new[] { 4.5f, 12f });
            // Three empty paragraphs leave room to sign between the titles and the names.
            writer.Paragraph(string.Empty, false, false, 0, DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify);
            writer.Paragraph(string.Empty, false, false, 0, DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify);
            writer.Paragraph(string.Empty, false, false, 0, DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify);
            // A missing name is replaced by a dotted line so the signature column is still drawn.
            writer.Signatures("\t" + (president ?? "……………………") + "\t" + (secretary ?? "……………………"), new[] { 4.5f, 12f });
        });
    }

    /// <summary>The report's file name.</summary>
    public static string FileName(DateTime from, DateTime to)
    {
        // The localized name gets From and To formatted into it and is passed through SafeFileName
        // before use.
        return BenefitDecision.SafeFileName(string.Format(Localization.Generic.ActivityFileName, from, to));
    }

    /// <summary>
    /// Whole numbers with grouping and no decimals. Under an English culture 1234 prints as
    /// "1,234", and the separator follows CurrentCulture.
    /// </summary>
    private static string N(int count) => count.ToString("#,##0", CultureInfo.CurrentCulture);

    /// <summary>
    /// Two decimals followed by a literal euro sign. Under an English culture 1234.5 prints as
    /// "1,234.50 €".
    /// </summary>
    private static string Money(decimal amount) => amount.ToString("#,##0.00 €", CultureInfo.CurrentCulture);

    /// <summary>
    /// Everything the report prints.
    /// </summary>
    public sealed record Figures(
        DateTime From,
        DateTime To,
        int MembersAtStart,
        int Joined,
        int Left,
        int MembersAtEnd,
        List<(string, int)> Sectors,
        int Applications,
        int ApplicationsApproved,
        int Certificates,
        List<(int Number, DateTime Date, int Items, int Decisions)> Meetings,
        List<(string Title, DateTime Date)> Assemblies,
        List<(string Title, DateTime Date, int Participants, int Seats)> Events,
        List<(string, int)> Surveys,
        int Requests,
        int RequestsDone,
        List<(string, int)> RequestCategories,
        int BenefitApplications,
        List<(string Kind, int Count, decimal Amount)> Benefits,
        int VouchersIssued,
        decimal VouchersIssuedAmount,
        int VouchersUsed,
        decimal VouchersUsedAmount,
        int LawsuitApplications,
        int LawsuitsFiled,
        int RegistryIn,
        int RegistryOut,
        int Sms,
        int SmsRecipients,
        int Emails,
        int EmailRecipients,
        int Payments,
        decimal PaymentsAmount
    );
}
