/*
 * Builds a Word document that gathers what is recorded about one member, and can also file that
 * document as an outgoing Registry entry. Document loads the member and writes a title, his own
 * fields and each child's fields. It then writes one table for each kind of related record, and
 * leaves out any section that has no rows. Related records come from his collection properties,
 * from OfMember helpers, or from XPCollections filtered on their TransactorId reference. Fields,
 * Table and Messages turn values into text through Format, which uses Display for references;
 * Value and Caption walk dotted property paths by reflection. ForRegistry creates the entry and
 * its Binary in the caller's session and leaves committing to the caller.
 */
#region using

using System.Reflection;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using Framework;
using Framework.Entities.Binaries;
using Framework.Functions;
using Framework.XPO;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Accounting;
using MelsaTor.Core.Entities.Assemblies;
using MelsaTor.Core.Entities.Benefits;
using MelsaTor.Core.Entities.Lawsuits;
using MelsaTor.Core.Entities.Messages;
using MelsaTor.Core.Entities.Requests;
using MelsaTor.Core.Entities.Transactors;
using MelsaTor.Core.Entities.Registries;
using MelsaTor.Core.Entities.Events;
using LocMember = MelsaTor.Core.Localization.Entities.Transactors.Member;
using CaptionType = Framework.Enums.CaptionType;
using DevExpress.Data.Filtering;

#endregion

namespace MelsaTor.Core.Services;

//  A statement of one member: his particulars, his children, his membership periods, every accounting
//  document with him, every right he has exercised, every meeting he has taken part in, a position he has
//  held and every communication sent to him.

/// <summary>
///     Produces the statement of one member and files it in the Registry.
/// </summary>
public static class MemberRecord
{
    /// <summary>
    /// Throws InvalidOperationException when no member has this key; the second argument makes XPO
    /// read the member afresh from the database. today only feeds the intro sentence and defaults
    /// to the current date.
    /// </summary>
    public static byte[] Document(Session session, int memberId, string clubName, DateTime? today = null)
    {
        Member member = session.GetObjectByKey<Member>(memberId, true)
                        ?? throw new InvalidOperationException(LocMember.RecordNotFound);
        // Only the date part is used, so a passed-in moment such as 10:45 still prints as a plain
        // day.
        DateTime day = (today ?? DateTime.Today).Date;
        // One criteria object serves every query below whose class refers to the member through
        // TransactorId. Registry rows need their own criteria because they refer to him as sender
        // or recipient.
        CriteriaOperator criteria = CriteriaOperator.Parse("[TransactorId.TransactorId] = ?", memberId);

        return WordWriter.Write(writer =>
        {
            // The club heading is written only when a non-blank name is given, and it is trimmed.
            if (!string.IsNullOrWhiteSpace(clubName))
            {
                writer.Paragraph(clubName.Trim(), true, false, 0, DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Center);
            }

            writer.Paragraph(WordWriter.Capitals(LocMember.RecordTitle), true, false, 14, DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Center, 0.3f);
            writer.Paragraph(string.Format(LocMember.RecordIntro, NameOf(member), day), false, false, 0, DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify, 0.4f);

            // An anonymisation notice is added only when the member carries an Anonymised value.
            if (member.Anonymised is { } anonymised)
            {
                writer.Paragraph(string.Format(LocMember.RecordAnonymised, anonymised), false, true, 0, DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify);
            }

            Fields(writer, LocMember.RecordDetails, member);
            // A child with no birth date sorts as DateTime.MaxValue, so undated children come
            // after all dated ones.
            foreach (Child child in member.Children.OrderBy(c => c.DateOfBirth ?? DateTime.MaxValue))
            {
                Fields(writer, string.Format(LocMember.RecordChild, NameOf(child)), child);
            }

            // Each section title is the plural caption of a type. For some sections that type is
            // the related entity, such as Event or GeneralAssembly, rather than the row type.
            Table(writer, typeof(MembershipPeriod).GetCaption(CaptionType.Plural), member.EarlierPeriods.OrderBy(p => p.DateFrom),
                nameof(MembershipPeriod.DateFrom), nameof(MembershipPeriod.DateTo), nameof(MembershipPeriod.Notes));

            Table(writer, typeof(Installment).GetCaption(CaptionType.Plural), member.Installments.OrderBy(i => i.DateDue),
                nameof(Installment.DateDue), nameof(Installment.Notes), nameof(Installment.Amount), nameof(Installment.Payments), nameof(Installment.Remain));

            Table(writer, typeof(Transaction).GetCaption(CaptionType.Plural), new XPCollection<Transaction>(session, criteria).OrderBy(t => t.TransactionDate),
                nameof(Transaction.TransactionDate), nameof(Transaction.TransactionType), nameof(Transaction.Amount), nameof(Transaction.InvoiceNo), nameof(Transaction.Notes));

            Table(writer, typeof(Voucher).GetCaption(CaptionType.Plural), member.Vouchers.OrderBy(v => v.DateIssued),
                nameof(Voucher.RegCode), nameof(Voucher.DateIssued), nameof(Voucher.AmountIssued), nameof(Voucher.Status), nameof(Voucher.DateUsed), nameof(Voucher.AmountUsed));

            Table(writer, typeof(Request).GetCaption(CaptionType.Plural), new XPCollection<Request>(session, criteria).OrderBy(r => r.Date),
                nameof(Request.Date), nameof(Request.RequestCategoryId), nameof(Request.Title), nameof(Request.RequestStatusId));

            Table(writer, typeof(Benefit).GetCaption(CaptionType.Plural), Benefit.OfMember(session, memberId).OrderBy(b => b.ApplicationDate),
                nameof(Benefit.ApplicationDate), nameof(Benefit.BenefitKindId), nameof(Benefit.ChildId), nameof(Benefit.Amount), nameof(Benefit.Status), nameof(Benefit.PaidDate));

            Table(writer, typeof(LawsuitApplication).GetCaption(CaptionType.Plural), member.LawsuitApplications.OrderBy(a => a.Date),
                nameof(LawsuitApplication.Date), nameof(LawsuitApplication.LawsuitTypeId), nameof(LawsuitApplication.ApplicationNumber), nameof(LawsuitApplication.HearingDate), nameof(LawsuitApplication.Result));

            // Participants, voters, candidates and board positions are not sorted and keep the
            // order in which the collection returns them.
            Table(writer, typeof(Event).GetCaption(CaptionType.Plural), new XPCollection<MelsaTor.Core.Entities.Events.EventParticipant>(session, criteria),
                nameof(MelsaTor.Core.Entities.Events.EventParticipant.EventId), nameof(MelsaTor.Core.Entities.Events.EventParticipant.Seats), nameof(MelsaTor.Core.Entities.Events.EventParticipant.Notes));

            Table(writer, typeof(GeneralAssembly).GetCaption(CaptionType.Plural), new XPCollection<AssemblyVoter>(session, criteria),
                nameof(AssemblyVoter.GeneralAssemblyId), nameof(AssemblyVoter.CanVote), nameof(AssemblyVoter.Reason));

            Table(writer, typeof(Election).GetCaption(CaptionType.Plural), new XPCollection<ElectionCandidate>(session, criteria),
                nameof(ElectionCandidate.ElectionId), nameof(ElectionCandidate.Crosses), nameof(ElectionCandidate.Outcome));

            Table(writer, typeof(BoardPosition).GetCaption(CaptionType.Plural), BoardPosition.OfMember(session, memberId),
                nameof(BoardPosition.BoardTermId), nameof(BoardPosition.RoleName), nameof(BoardPosition.From), nameof(BoardPosition.Until));

            // Attendance with no meeting gives a null key, which the default comparer sorts ahead
            // of every dated meeting.
            Table(writer, typeof(BoardMeeting).GetCaption(CaptionType.Plural), new XPCollection<BoardAttendance>(session, criteria).OrderBy(a => a.BoardMeetingId?.Date),
                nameof(BoardAttendance.BoardMeetingId), nameof(BoardAttendance.RoleName), nameof(BoardAttendance.Present));

            // memberId is passed twice, once for each placeholder, so entries he sent and entries
            // addressed to him both appear.
            Table(writer, typeof(Registry).GetCaption(CaptionType.Plural),
                new XPCollection<Registry>(session, CriteriaOperator.Parse("[SenderTransactorId.TransactorId] = ? Or [RecipientTransactorId.TransactorId] = ?", memberId, memberId)).OrderBy(r => r.Date),
                nameof(Registry.RegCode), nameof(Registry.Date), nameof(Registry.RegistryType), nameof(Registry.Subject));

            // Messages has its own method because its columns mix the message with the
            // per-recipient row.
            Messages(writer, new XPCollection<MessageRecipient>(session, criteria));

            Table(writer, typeof(MemberChange).GetCaption(CaptionType.Plural), new XPCollection<MemberChange>(session, criteria).OrderBy(c => c.Date),
                nameof(MemberChange.Date), nameof(MemberChange.Status), nameof(MemberChange.Changes), nameof(MemberChange.Reason));

            Table(writer, typeof(MembershipApplication).GetCaption(CaptionType.Plural), new XPCollection<MembershipApplication>(session, criteria).OrderBy(a => a.Date),
                nameof(MembershipApplication.Date), nameof(MembershipApplication.Status), nameof(MembershipApplication.FullName));

            Table(writer, typeof(MemberCertificate).GetCaption(CaptionType.Plural), new XPCollection<MemberCertificate>(session, criteria).OrderBy(c => c.Date),
                nameof(MemberCertificate.Date), nameof(MemberCertificate.Code), nameof(MemberCertificate.PaidUp), nameof(MemberCertificate.Purpose), nameof(MemberCertificate.FromPortal));

            // The closing portal paragraph is written whatever sections came before it.
            writer.Paragraph(LocMember.RecordPortal, false, true, 0, DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify, 0.4f);
        });
    }

    /// <summary>
    /// Uses the cached object without a reload. If the member is missing, NameOf yields an empty
    /// name, which is formatted into the pattern before SafeFileName cleans it.
    /// </summary>
    public static string FileName(Session session, int memberId)
    {
        return BenefitDecision.SafeFileName(string.Format(LocMember.RecordFileName, NameOf(session.GetObjectByKey<Member>(memberId))));
    }

    /// <summary>
    ///     Files the statement in the Registry as an outgoing entry addressed to him, with the statement
    ///     attached as its document.  Not committed.
    /// </summary>
    public static Registry ForRegistry(Session session, int memberId, byte[] document)
    {
        Member member = session.GetObjectByKey<Member>(memberId, true) ?? throw new InvalidOperationException(LocMember.RecordNotFound);
        string name = string.Format(LocMember.RecordSubject, NameOf(member));

        // A subject longer than 200 characters is cut, so a 230-character name keeps only its
        // first 200.
        Registry entry = new(session)
        {
            RegistryType = RegistryType.Outbound,
            Subject = name.Length <= SubjectLength ? name : name[..SubjectLength],
            RecipientTransactorId = member
        };

        // The Binary is not kept in a variable; it is created with the entry as its constructor
        // argument. Its file name comes from FileName, which looks the member up again.
        new Binary(session, entry)
        {
            ContentType = Framework.Enums.BinaryContentType.Document
        }.SetContent(document, FileName(session, memberId));

        return entry;
    }

    /// <summary>
    ///     Every one of his own properties, skipping what he is not to see about himself (the keys, the audit)
    ///     and empty values.
    /// </summary>
    private static void Fields(WordWriter writer, string title, BaseDBItem record)
    {
        List<string[]> rows = [];

        // Properties named in First sort by their index there, so LastName gets 1. Every other
        // property gets First.Length (9), and because OrderBy is stable they keep their metadata
        // order after those.
        foreach (XPMemberInfo property in record.ClassInfo.PersistentProperties.Cast<XPMemberInfo>().OrderBy(m => Array.IndexOf(First, m.Name) is var i and >= 0 ? i : First.Length))
        {
            // Keys, collections and every name in Hidden are skipped, whatever their value.
            if (Hidden.Contains(property.Name) || property.IsKey || property.IsCollection)
            {
                continue;
            }

            if (property.Name == nameof(Member.EmailStatus) && string.IsNullOrWhiteSpace((record as TransactorBase)?.Email))
            {
                continue; //  an email status means nothing if he has no email address at all
            }

            // Outside a table, Format returns null for false and zero as well as for empty values,
            // so such rows are dropped.
            string? value = Format(property.GetValue(record), false);
            if (value is not null)
            {
                rows.Add([Caption(record.GetType(), property.Name), value]);
            }
        }

        // No heading is written when every property was skipped or empty.
        if (rows.Count == 0)
        {
            return;
        }

        writer.Paragraph(title, true, false, 12, DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify, 0.4f, true);
        // The two column widths add up to 16, the same total that Table spreads over its columns.
        writer.Table([LocMember.RecordField, LocMember.RecordValue], [5.5f, 10.5f], rows);
    }

    /// <summary>
    ///     One row per item, one column per property, given by path.
    /// </summary>
    private static void Table<T>(WordWriter writer, string title, IEnumerable<T> items, params string[] paths)
    {
        // Cells are formatted in table mode, so false and zero still show, and only null becomes
        // an empty cell.
        List<string[]> rows = items.Select(item => paths.Select(p => Format(Value(item, p), true) ?? string.Empty).ToArray()).ToList();
        if (rows.Count == 0)
        {
            return;
        }

        writer.Paragraph(title, true, false, 12, DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify, 0.4f, true);
        // Captions are read from T, the declared element type, not from each item's runtime type.
        // Width is shared equally: five paths give 16 / 5 = 3.2 each.
        writer.Table(paths.Select(p => Caption(typeof(T), p)).ToArray(), [.. Enumerable.Repeat(TextWidth / paths.Length, paths.Length)], rows);
    }

    /// <summary>
    ///     His communications, in the order they were sent, with the result per recipient.
    /// </summary>
    private static void Messages(WordWriter writer, IEnumerable<MessageRecipient> recipients)
    {
        // A recipient row without a message is dropped before sorting, so the null-forgiving
        // accesses after the Where cannot meet null. The kind column is the singular caption of
        // the message's runtime type.
        List<string[]> rows = recipients.Where(r => r.MessageId is not null).OrderBy(r => r.MessageId!.DateSent)
            .Select(r => new[] { Format(r.MessageId!.DateSent, true) ?? string.Empty, r.MessageId!.GetType().GetCaption(Framework.Enums.CaptionType.Singular),
                r.MessageId!.Subject ?? string.Empty, r.Recipient ?? string.Empty, r.Result ?? string.Empty }).ToList();

        if (rows.Count == 0)
        {
            return;
        }

        writer.Paragraph(Localization.Entities.Transactors.Member.RecordMessages, true, false, 12, DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify, 0.4f, true);
        writer.Table(
            [Caption(typeof(Message), nameof(Message.DateSent)), Localization.Entities.Transactors.Member.RecordMessageKind,
                Caption(typeof(Message), nameof(Message.Subject)),
                Caption(typeof(MessageRecipient), nameof(MessageRecipient.Recipient)), Caption(typeof(MessageRecipient), nameof(MessageRecipient.Result))],
            [2.6f, 1.8f, 5.6f, 3.4f, 2.6f], rows);
    }

    /// <summary>
    /// Gives last name then first name. A missing first name leaves a trailing space that Trim
    /// removes; when both are empty Header is used, and a null person gives an empty string.
    /// </summary>
    private static string NameOf(Person? person)
        => person is null ? string.Empty : $"{person.LastName} {person.FirstName}".Trim() is { Length: > 0 } name ? name : person.Header;

    /// <summary>
    /// GetProperties can return several properties with the same name when a derived class hides
    /// one with new. The one declared deepest in the hierarchy wins.
    /// </summary>
    private static PropertyInfo? Property(Type type, string name)
        => type.GetProperties(BindingFlags.Instance | BindingFlags.Public).Where(property => property.Name.Equals(name, StringComparison.Ordinal))
            .OrderByDescending(property => Depth(property.DeclaringType!)).FirstOrDefault();

    /// <summary>
    /// Counts the type and each of its base types, so object gives 1 and a class derived directly
    /// from object gives 2.
    /// </summary>
    private static int Depth(Type type)
    {
        int depth = 0;
        for (Type? t = type; t is not null; t = t.BaseType)
        {
            depth++;
        }
        return depth;
    }

    /// <summary>
    ///     The value at the end of a dotted path; null as soon as a step is null.
    /// </summary>
    private static object? Value(object? item, string path)
    {
        foreach (string member in path.Split('.'))
        {
            if (item is null)
            {
                return null;
            }

            // A step whose property is not found also yields null, because Property returns null
            // and the conditional access stops there.
            item = Property(item.GetType(), member)?.GetValue(item);
        }
        return item;
    }

    /// <summary>
    ///     The caption of the property a path ends at; the name of the step itself where a step is not found.
    /// </summary>
    private static string Caption(Type type, string path)
    {
        PropertyInfo? property = null;
        // Each step moves type to the property's own type, so a path such as EventId.Date is
        // looked up on the referenced class.
        foreach (string member in path.Split('.'))
        {
            property = Property(type, member);
            if (property is null)
            {
                return member;
            }

            type = property.PropertyType;
        }

        // property is not null here: Split always yields at least one step, and a null property
        // returns early.
        return property!.GetCaption() ?? path;
    }

    /// <summary>
    ///     One value as text, or null where nothing is to be written: empty values and, outside a table, a
    ///     false or a zero.
    /// </summary>
    private static string? Format(object? value, bool inTable) => value switch
    {
        null or DBNull => null,
        string text => string.IsNullOrWhiteSpace(text) ? null : text.Trim(),
        bool flag => flag ? LocMember.RecordYes : inTable ? LocMember.RecordNo : null,
        DateTime date => date.TimeOfDay == TimeSpan.Zero ? date.ToString("dd/MM/yyyy") : date.ToString("dd/MM/yyyy HH:mm"),
        decimal number => number == 0 && !inTable ? null : number.ToString("N2"),
        int number => number == 0 && !inTable ? null : number.ToString(),
        Enum item => item.GetEnumDescription(),
        BaseDBItem record => Display(record),
        _ => value.ToString()
    };

    /// <summary>
    /// Chooses a label in this order: a person's name, a non-blank Header, the class's configured
    /// display property formatted in table mode, and last ToString.
    /// </summary>
    private static string? Display(BaseDBItem record)
    {
        if (record is Person person)
        {
            return NameOf(person);
        }

        if (!string.IsNullOrWhiteSpace(record.Header))
        {
            return record.Header;
        }

        string? name = record.GetType().GetClassSettings()?.DisplayPropertyName;
        return !string.IsNullOrEmpty(name) && Property(record.GetType(), name)?.GetValue(record) is { } value
            ? Format(value, true)
            : record.ToString()!;
    }

    /// <summary>
    /// Names without nameof are given as plain strings and must match the persistent property names
    /// exactly, since Contains compares them with the default ordinal comparer.
    /// </summary>
    private static readonly HashSet<string> Hidden = ["TransactorId", "RowGuid", "ObjectType", "GCRecord", "OptimisticLockField",
        "ExtendedPropertiesId", "DateCreated", "UserCreatedId", "DateLastModified", "UserLastModifiedId",
        "Enabled", nameof(Transactor.Active), nameof(Member.DisplayName), nameof(Transactor.ParentId),
        nameof(Transactor.VoucherInstallments), nameof(Transactor.VoucherInstallmentsStartMonth), nameof(Transactor.VoucherCommission), "PaymentTemplateId"];

    /// <summary>
    /// Sets the leading order of the member's particulars. Only names that match a persistent
    /// property have any effect.
    /// </summary>
    private static readonly string[] First = [nameof(Member.RegCode), nameof(Member.LastName), nameof(Member.FirstName), nameof(Member.FatherName),
        nameof(Member.MotherName), nameof(Member.SpouseName), nameof(Member.DateOfBirth), nameof(Member.BirthPlace), nameof(Member.Gender)];

    private const int SubjectLength = 200;
    /// <summary>
    /// Total width shared by the columns of every Table section.
    /// </summary>
    private const float TextWidth = 16f;
}
