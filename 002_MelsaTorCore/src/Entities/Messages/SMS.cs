using DevExpress.Xpo;
using Framework;
using Framework.Attributes;
using Framework.BatchOperations;
using Framework.Entities;
using Framework.Entities.Customers;
using Framework.Enums;
using Framework.Functions;
using Framework.Localization;
using Framework.WebApi.Client;
using Framework.XPO;
using System;
using System.Collections.Generic;
using System.Linq;
using MelsaTor.Core.Localization.Entities;
using MelsaTor.Core.Services;

namespace MelsaTor.Core.Entities.Messages;

[MapInheritance(MapInheritanceType.OwnTable)]
[ClassSettings(false)]
[HelpPage("message", "window")]
public class SMS : Message
{
    /// <summary>
    /// Recipients whose normalized number has fewer digits than this are skipped with a warning and
    /// never sent.
    /// </summary>
    private const int MIN_PHONE_DIGITS = 8;

    public override decimal CostPerItem => Estimates.SmsPart;
    public override MessageType? Kind => MessageType.SMS;

    [NonPersistent]
    [MemberDesignTimeVisibility(false)]
    public int TextParts => Parts(Subject);

    /// <summary>
    /// Worked example: 3 recipients with a 2-part text cost 3 * 2 * 0.0551 = 0.3306.
    /// </summary>
    public override decimal EstimateCost(int recipients)
    {
        return recipients * TextParts * CostPerItem;
    }

    public SMS() : base()
    {
    }

    public SMS(Session session) : base(session)
    {
    }

    protected override void OnChanged(string propertyName, object oldValue, object newValue)
    {
        base.OnChanged(propertyName, oldValue, newValue);
        // Only new, unsaved messages are re-estimated; once sent, Cost holds the real charge and
        // editing the subject must not overwrite it.
        if (propertyName == nameof(Subject) && !IsLoading && Session != null && Session.IsNewObject(this))
        {
            Cost = EstimateCost(this.MessageRecipients.Count); // On new message user can edit subject after adding recipients - recalculate estimated cost
        }
    }

    private const string Gsm7 =
        "@£$¥èéùìòÇ\nØø\rÅåΔ_ΦΓΛΩΠΨΣΘΞÆæßÉ !\"#¤%&'()*+,-./0123456789:;<=>?¡ABCDEFGHIJKLMNOPQRSTUVWXYZÄÖÑÜ§¿abcdefghijklmnopqrstuvwxyzäöñüà";

    /// <summary>
    /// GSM-7 characters that occupy two septets (the escape (extension) table).
    /// </summary>
    private const string Gsm7Extended = "^{}\\[~]|€\f";

    /// <summary>
    /// Returns at least 1, even for empty text. GSM-7 text: 160 septets fit one message, longer
    /// text is split into 153-septet parts, so 161 septets make 2 parts. Any other character
    /// switches the whole text to the 70/67 limits, so 71 characters make 2 parts.
    /// </summary>
    public static int Parts(string text)
    {
        if (string.IsNullOrEmpty(text)) return 1;

        // GSM-7 (incl. extension characters: each takes two septets)
        if (text.All(c => Gsm7.Contains(c) || Gsm7Extended.Contains(c)))
        {
            int septets = text.Sum(c => Gsm7Extended.Contains(c) ? 2 : 1);
            return septets <= 160 ? 1 : (int)Math.Ceiling(septets / 153.0);
        }

        // Non-GSM 7: 70 characters in a single message, 67 in each part of a longer one
        return text.Length <= 70 ? 1 : (int)Math.Ceiling(text.Length / 67.0);
    }

    public override void Send(int customerId, List<MessageRecipient> recipients = null, OperationContext context = null)
    {
        context ??= OperationContext.None;

        // The commits below need a UnitOfWork; a plain Session cannot commit them.
        var uow = Session as UnitOfWork ?? throw new InvalidOperationException("SMS.Send requires a UnitOfWork");
        // When this unit of work is nested, its parent session is committed too so the changes
        // reach the database.
        var rootSession = (uow as DBItemNestedSession)?.Parent as DBItemSession;

        context.Log(new OperationLogMessage(NotificationType.Information, Generic.Saving));
        // The message and its recipients are saved before calling the service, so a failed send
        // still leaves them stored.
        uow.CommitChanges();
        rootSession?.CommitChanges();

        var customer = GenericFunctions.GetCustomer(uow);
        var countryCode = NormalizePhoneNumber(customer?.SMSPrefix);

        // Opted-out recipients are removed first, so they are neither validated nor sent nor
        // charged.
        recipients = WithoutRefusals((recipients ?? MessageRecipients.ToList())
            .Where(mr => mr != null)
            .ToList(), context);

        var recipientsToSend = new List<MessageRecipient>();
        recipients.ForEach(recipient =>
        {
            var normalized = NormalizePhoneNumber(recipient.Recipient, countryCode);
            if (normalized.Length >= MIN_PHONE_DIGITS)
            {
                recipientsToSend.Add(recipient);
            }
            else
            {
                context.Log(new OperationLogMessage(NotificationType.Warning, string.Format(Generic.InvalidMobileNumber, recipient.Recipient)));
            }
        });

        // Nothing is sent and no cost or balance is stored when no number passes the length check.
        if (recipientsToSend.Count == 0)
        {
            context.Log(new OperationLogMessage(NotificationType.Error, Generic.NoValidMobileRecipients));
            return;
        }

        var service = WebApiClient.Required;
        SmsSendResponse sent;
        try
        {
            sent = service.SendSms(
                Subject,
                customer?.SMSName,
                recipientsToSend.Select(mr => NormalizePhoneNumber(mr.Recipient, countryCode)).ToList(),
                context.CancellationToken);
        }
        catch (Exception e) when (ServiceConnection.IsServiceFailure(e))
        {
            // A failed connection is reported and committed; ExternalId and Cost stay unchanged.
            ReportRefusedSend(customerId, e, context);
            uow.CommitChanges();
            rootSession?.CommitChanges();
            return;
        }

        // Batches that were not sent are logged with the error
        sent.Results.Where(r => r.ErrorCode != 0).ToList().ForEach(result =>
            context.Log(new OperationLogMessage(NotificationType.Error, string.Format(Generic.SendFailed, result.ErrorCode, result.Error))));

        // The ids are stored together so the refresh works over the whole batch,
        // even when the messages are split over several requests.
        var bulkIds = sent.Results.Where(r => r.ErrorCode == 0 && !string.IsNullOrEmpty(r.BulkId)).Select(r => r.BulkId).ToList();
        // Taken before ExternalId is extended, so a repeated send can be told from the first one
        // when Cost is set.
        var isNewSend = string.IsNullOrEmpty(ExternalId);
        if (bulkIds.Count > 0)
        {
            // New batch ids are appended to earlier ones, so RefreshStatus covers every send of
            // this message.
            ExternalId = string.Join(",", SplitIds(ExternalId).Concat(bulkIds));
        }
        // Persisting the new ids here means a failure later on does not lose the link to the
        // service.
        Save();

        // Save result directly into MessageRecipient table
        var pendingRecipients = recipientsToSend.GroupBy(mr => NormalizePhoneNumber(mr.Recipient, countryCode)).ToDictionary(g => g.Key, g => new Queue<MessageRecipient>(g));

        var sentRecipients = new List<MessageRecipient>();
        // The service returns each message with its destination number -> store the status for the right recipient.
        var details = sent.Results.SelectMany(r => r.Messages ?? []).ToList();
        var currentItem = 0;
        details.ForEach(detail =>
        {
            context.ReportProgress(++currentItem, details.Count);
            var destination = NormalizePhoneNumber(detail.Destination);
            // An exact match is tried first. After that the suffix match covers a destination
            // written with or without the country code, e.g. 38640123456 against 40123456.
            var key = pendingRecipients.Keys.FirstOrDefault(k => pendingRecipients[k].Count > 0 && k == destination)
                      ?? pendingRecipients.Keys.FirstOrDefault(k => pendingRecipients[k].Count > 0 && destination.Length > 0 && (destination.EndsWith(k) || k.EndsWith(destination)));
            if (key == null)
            {
                context.Log(new OperationLogMessage(NotificationType.Error, string.Format(Generic.CannotFindRecipient, detail.Destination)));
                return;
            }

            var recipient = pendingRecipients[key].Dequeue();
            context.Log(new OperationLogMessage(NotificationType.Information, Generic.Updating + " " + recipient.Recipient));
            recipient.Result = detail.Status;
            recipient.ResultJson = detail.SerializeToJson();
            recipient.ExternalId = detail.MessageId;
            recipient.Save();
            sentRecipients.Add(recipient);
        });
        // Results with no matching recipient, and recipients the service did not return, both show
        // up in this count.
        var notSent = recipientsToSend.Count - sentRecipients.Count;
        if (notSent > 0)
        {
            context.Log(new OperationLogMessage(NotificationType.Warning, string.Format(Generic.RecipientsNotSent, notSent)));
        }

        // Save everything before the status lookup below - should it fail the
        // already sent SMS must not be lost.
        context.Log(new OperationLogMessage(NotificationType.Information, Generic.Saving));
        uow.CommitChanges();

        // The charge of the whole batch, together with the deduction of each message when available
        var (charged, balance) = GetSendCost(service, sent, bulkIds, sentRecipients, context);

        // Worked example: a first send charged 0.11 sets Cost to 0.11, and a repeat charged 0.06
        // raises it to 0.17.
        Cost = isNewSend ? charged : Cost + charged; // A repeated send adds to the cost of the earlier ones
        Save();
        StoreBalance(customerId, charged, balance, context);
        uow.CommitChanges();
        rootSession?.CommitChanges();
    }


    /// <summary>
    /// The real charge of the sent messages, read from the logs.
    /// When the logs cannot be read each recipient gets an equal share of the charge of the batch.
    /// </summary>
    private (decimal charged, decimal balance) GetSendCost(WebApiClient service, SmsSendResponse sent, List<string> bulkIds, List<MessageRecipient> sentRecipients, OperationContext context)
    {
        // With nothing to price per recipient, the batch charge and balance are taken as the
        // service reported them.
        if (sentRecipients.Count == 0)
        {
            return (sent.Charged, sent.Balance);
        }

        SmsLogsResponse logs;
        try
        {
            logs = service.GetSmsLogs(bulkIds, sentRecipients.Count, context.CancellationToken);
        }
        catch (Exception e) when (ServiceConnection.IsServiceFailure(e))
        {
            context.Log(new OperationLogMessage(NotificationType.Warning, ServiceConnection.Describe(e)));
            // Worked example: a batch charge of 0.55 over 10 recipients gives each 0.055.
            var each = sent.Charged / sentRecipients.Count;
            sentRecipients.ForEach(recipient =>
            {
                recipient.Cost = each;
                recipient.Save();
            });
            return (sent.Charged, sent.Balance);
        }

        // Statuses and real charges are applied before the split below, so recipients already
        // logged keep their logged charge.
        ApplyLogs(logs, context);

        // The logs come with a slight delay - those still without a status keep the split charge
        var loggedIds = new HashSet<string>(logs.Logs.Select(l => l.MessageId).Where(id => id != null));
        var pending = sentRecipients.Where(mr => mr.ExternalId == null || !loggedIds.Contains(mr.ExternalId)).ToList();
        if (pending.Count > 0)
        {
            context.Log(new OperationLogMessage(NotificationType.Warning, string.Format(Generic.StatusesPending, pending.Count)));
        }

        var estimate = sent.Charged / sentRecipients.Count;
        var cost = 0m;
        sentRecipients.ForEach(recipient =>
        {
            // A recipient missing from the logs falls back to an equal share, so the sum can
            // differ from the batch charge.
            var amount = recipient.ExternalId != null && logs.Charged.TryGetValue(recipient.ExternalId, out var charged) ? charged : estimate;
            cost += amount;
            // Saving only on change keeps repeated calls from writing rows that did not change.
            if (recipient.Cost != amount)
            {
                recipient.Cost = amount;
                recipient.Save();
            }
        });
        return (cost, logs.Balance);
    }

    /// <summary>
    /// The real charge of each message instead of the charge reckoned from the text.
    /// Only changed messages are saved - the refresh may be called repeatedly.
    /// </summary>
    /// <returns>Change of the cost of the whole message</returns>
    private decimal ApplyLogs(SmsLogsResponse logs, OperationContext context)
    {
        // Only the first recipient per external id is kept, so duplicate ids cannot make the
        // dictionary throw.
        var recipientsByExternalId = MessageRecipients.Where(mr => !string.IsNullOrEmpty(mr.ExternalId)).GroupBy(mr => mr.ExternalId).ToDictionary(g => g.Key, g => g.First());
        var difference = 0m;

        var currentItem = 0;
        // Logs are applied oldest first, so a later status for the same message overwrites an
        // earlier one.
        var orderedLogs = logs.Logs.OrderBy(l => l.DoneAt).ToList();
        orderedLogs.ForEach(log =>
        {
            context.ReportProgress(++currentItem, orderedLogs.Count);
            if (log.MessageId == null || !recipientsByExternalId.TryGetValue(log.MessageId, out var recipient))
            {
                return;
            }

            var charge = logs.Charged.TryGetValue(log.MessageId, out var amount) ? amount : recipient.Cost;
            var resultJson = new { log.Status, log.StatusGroup, log.Error, log.PricePerMessage, log.Currency, log.MessageCount, Cost = charge }.SerializeToJson();
            // The JSON is compared as well as the status, so a change of price or error alone
            // still updates the recipient.
            if (recipient.Result == log.Status && recipient.ResultJson == resultJson && recipient.Cost == charge)
            {
                return;
            }

            context.Log(new OperationLogMessage(NotificationType.Information, $"{Generic.Updating} {recipient.Recipient}: {log.Status}"));
            // The difference is taken before Cost is overwritten; the caller adds it to the
            // message total.
            difference += charge - recipient.Cost;
            recipient.Cost = charge;
            recipient.Result = log.Status;
            recipient.ResultJson = resultJson;
            recipient.Save();
        });
        return difference;
    }

    public override decimal RefreshStatus(OperationContext context = null)
    {
        context ??= OperationContext.None;

        SmsLogsResponse logs;
        try
        {
            // Passing no limit reads the logs of every batch id stored on this message.
            logs = WebApiClient.Required.GetSmsLogs(SplitIds(ExternalId), null, context.CancellationToken);
        }
        catch (Exception e) when (ServiceConnection.IsServiceFailure(e))
        {
            context.Log(new OperationLogMessage(NotificationType.Error, ServiceConnection.Describe(e)));
            // Zero tells the caller that no cost changed when the service could not be reached.
            return 0m;
        }

        var difference = ApplyLogs(logs, context);
        if (difference != 0m)
        {
            Cost += difference;
            Save();
        }
        return difference;
    }

    /// <summary>Digits of the phone number in international form, without a leading plus or 00.</summary>
    private static string NormalizePhoneNumber(string number, string countryCode = null)
    {
        var normalized = (number ?? string.Empty).Trim();
        var digits = new string(normalized.Where(char.IsAsciiDigit).ToArray());
        // A leading plus means the number is already international, so the country code is never
        // added.
        if (normalized.StartsWith("+"))
        {
            // explicitly given international number
            return digits;
        }
        // An international 00 prefix is stripped so the number matches the plus form, e.g. 0038640
        // gives 38640.
        if (digits.StartsWith("00"))
        {
            return digits[2..];
        }

        // A domestic number that already starts with the country code is left as it is, so the
        // code is never doubled.
        if (digits.Length > 0 && !string.IsNullOrEmpty(countryCode) && !digits.StartsWith(countryCode))
        {
            // domestic number - add the country calling code of the service to the beginning
            return countryCode + digits.TrimStart('0');
        }
        return digits;
    }

    private static IEnumerable<string> SplitIds(string ids)
    {
        // Empty or null input yields no ids, and blanks left by separators are dropped.
        return (ids ?? string.Empty).Split(',').Select(id => id.Trim()).Where(id => id.Length > 0);
    }
}
