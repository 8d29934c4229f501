/*
 * Implements the email kind of message: it sends the body to recipients through the web API
 * client, records each recipient's result and cost, and later refreshes delivery statuses from the
 * service's logs. Send commits pending changes, filters recipients, calls the service, then
 * matches the returned message details back to recipients by trimmed address before GetSendCost
 * prices them from the logs. ApplyLogs is shared by GetSendCost and RefreshStatus, and the send's
 * bulk ids, kept comma-joined in ExternalId, are what RefreshStatus queries later. The static
 * Validate checks transactor addresses in batches and writes statuses through its own session.
 */
using DevExpress.Data;
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.BatchOperations;
using Framework.Entities.Customers;
using Framework.Enums;
using Framework.Functions;
using Framework.XPO;
using MelsaTor.Core.Entities.Transactors;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;

namespace MelsaTor.Core.Entities.Messages;

[HelpPage("message", "window")]
[MapInheritance(MapInheritanceType.ParentTable)]
public class Email : Message
{
  /// <summary>
  /// The text is a delayed property, so reads and writes go through the delayed-value helpers
  /// rather than a plain field.
  /// </summary>
  [LocalizedDescription("Body", typeof (Localization.Entities.Messages.Email))]
  [PropertySettings("", null, false, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 999, false, false, false, false)]
  [Delayed]
  public string Body
  {
    get => this.GetDelayedPropertyValue<string>(nameof (Body));
    set => this.SetDelayedPropertyValue<string>(nameof (Body), value);
  }

  /// <summary>
  /// The per-item cost is the web API client's email estimate, not a value stored on the entity.
  /// </summary>
  public override decimal CostPerItem => Framework.WebApi.Client.Estimates.Email;

  public override MessageType? Kind => MessageType.Email;

  public Email()
  {
  }

  public Email(Session session)
    : base(session)
  {
  }

  /// <summary>
  /// Requires the message to live in a UnitOfWork. With no recipients given, it uses every entry in
  /// MessageRecipients.
  /// </summary>
  public override void Send(int customerId, List<MessageRecipient> recipients = null, OperationContext context = null)
  {
    if (context == null)
      context = OperationContext.None;
    if (!(this.Session is UnitOfWork unitOfWork))
      throw new InvalidOperationException("Email.Send requires a UnitOfWork");
    DBItemSession rootSession = null;
    // When the unit of work is nested, its parent session is committed too after each inner
    // commit, so changes reach the database and not only the parent.
    if (unitOfWork is DBItemNestedSession nestedSession)
      rootSession = nestedSession.Parent as DBItemSession;
    context.Log(new OperationLogMessage(NotificationType.Information, Framework.Localization.Generic.Saving));
    // The message and its recipients are saved before the external call is made.
    unitOfWork.CommitChanges();
    rootSession?.CommitChanges();
    Customer customer = GenericFunctions.GetCustomer(unitOfWork);
    // Null entries are dropped before WithoutRefusals filters the list.
    List<MessageRecipient> list = this.WithoutRefusals((recipients ?? this.MessageRecipients.ToList()).Where(mr => mr != null).ToList(), context);
    List<MessageRecipient> toSend = new List<MessageRecipient>();
    list.ForEach(recipient =>
    {
      // Addresses are trimmed before the check. Invalid ones are logged as warnings and left out
      // of the send rather than stopping it.
      if (Email.IsValidEmailAddress(recipient.Recipient?.Trim()))
      {
        toSend.Add(recipient);
      }
      else
      {
        context.Log(new OperationLogMessage(NotificationType.Warning, string.Format(Framework.Localization.Generic.InvalidEmailAddress, recipient.Recipient)));
      }
    });
    // With nothing left to send, only an error is logged. No service call is made and nothing more
    // is committed.
    if (toSend.Count == 0)
    {
      context.Log(new OperationLogMessage(NotificationType.Error, Framework.Localization.Generic.NoValidRecipients));
    }
    else
    {
      Framework.WebApi.Client.WebApiClient webApiClient = Framework.WebApi.Client.WebApiClient.Required;
      Framework.WebApi.Client.EmailSendResponse emailSendResponse;
      try
      {
        // Sender name and address come from the customer and are null when no customer is found.
        emailSendResponse = webApiClient.SendEmail(new Framework.WebApi.Client.EmailSendRequest(this.Subject, this.Body, customer?.EmailName, customer?.EmailFrom, toSend.Select(mr => mr.Recipient.Trim()).ToList(), null), context.CancellationToken);
      }
      catch (Exception ex) when (MelsaTor.Core.Services.ServiceConnection.IsServiceFailure(ex))
      {
        // On a service failure the refusal is reported and both sessions are committed. No result
        // or cost is recorded for any recipient.
        this.ReportRefusedSend(customerId, ex, context);
        unitOfWork.CommitChanges();
        rootSession?.CommitChanges();
        return;
      }
      if (emailSendResponse.SenderReplaced)
        context.Log(new OperationLogMessage(NotificationType.Warning, string.Format(Framework.Localization.Generic.EmailSenderDomainNotVerified, customer?.EmailFrom, emailSendResponse.From)));
      emailSendResponse.Results.Where(r => r.ErrorCode != 0).ToList().ForEach(result => context.Log(new OperationLogMessage(NotificationType.Error, string.Format(Framework.Localization.Generic.SendFailed, result.ErrorCode, result.Error))));
      List<string> bulkIds = emailSendResponse.Results.Where(r => r.ErrorCode == 0 && !string.IsNullOrEmpty(r.BulkId)).Select(r => r.BulkId).ToList();
      // Taken before ExternalId changes: it decides whether Cost is replaced or added to after
      // pricing.
      bool isNewSend = string.IsNullOrEmpty(this.ExternalId);
      // New bulk ids are appended to those already stored, e.g. "a,b" plus ["c"] gives "a,b,c".
      if (bulkIds.Count > 0)
        this.ExternalId = string.Join(",", Email.SplitIds(this.ExternalId).Concat(bulkIds));
      base.Save();
      Dictionary<string, Queue<MessageRecipient>> pendingRecipients = toSend.GroupBy(mr => mr.Recipient.Trim(), StringComparer.OrdinalIgnoreCase).ToDictionary(g => g.Key, g => new Queue<MessageRecipient>(g), StringComparer.OrdinalIgnoreCase);
      List<MessageRecipient> sentRecipients = new List<MessageRecipient>();
      List<Framework.WebApi.Client.EmailMessage> details = emailSendResponse.Results.SelectMany(r => r.Messages ?? new List<Framework.WebApi.Client.EmailMessage>()).ToList();
      int currentItem = 0;
      details.ForEach(detail =>
      {
        context.ReportProgress(++currentItem, details.Count, "");
        // A detail without To gets an empty key. Empty addresses never pass validation, so it is
        // logged as not found.
        string key = detail.To?.Trim() ?? string.Empty;
        Queue<MessageRecipient> messageRecipientQueue;
        if (!pendingRecipients.TryGetValue(key, out messageRecipientQueue) || messageRecipientQueue.Count == 0)
        {
          context.Log(new OperationLogMessage(NotificationType.Error, string.Format(Framework.Localization.Generic.CannotFindRecipient, detail.To)));
        }
        else
        {
          MessageRecipient messageRecipient = messageRecipientQueue.Dequeue();
          context.Log(new OperationLogMessage(NotificationType.Information, Framework.Localization.Generic.Updating + " " + messageRecipient.Recipient));
          messageRecipient.Result = detail.Status;
          messageRecipient.ResultJson = SerializationFunctions.SerializeToJson(detail);
          messageRecipient.ExternalId = detail.MessageId;
          messageRecipient.Save();
          sentRecipients.Add(messageRecipient);
        }
      });
      // Counts recipients that no returned detail was matched to.
      int notSent = toSend.Count - sentRecipients.Count;
      if (notSent > 0)
        context.Log(new OperationLogMessage(NotificationType.Warning, string.Format(Framework.Localization.Generic.RecipientsNotSent, notSent)));
      context.Log(new OperationLogMessage(NotificationType.Information, Framework.Localization.Generic.Saving));
      // Recipient updates are committed before the slower cost lookup.
      unitOfWork.CommitChanges();
      (decimal cost, decimal balance) = this.GetSendCost(webApiClient, emailSendResponse, bulkIds, sentRecipients, context);
      // A first send sets Cost; a resend adds this send's cost to the earlier total.
      this.Cost = isNewSend ? cost : this.Cost + cost;
      base.Save();
      this.StoreBalance(customerId, cost, balance, context);
      unitOfWork.CommitChanges();
      rootSession?.CommitChanges();
    }
  }

  /// <summary>
  /// Re-reads logs for every stored bulk id and returns the net cost change. On a service failure
  /// it logs an error, returns 0 and leaves Cost untouched. Changes are saved but not committed
  /// here.
  /// </summary>
  public override decimal RefreshStatus(OperationContext context = null)
  {
    if (context == null)
      context = OperationContext.None;
    context.Log(new OperationLogMessage(NotificationType.Information, Localization.Entities.Messages.Email.RetrievingStatus));
    Framework.WebApi.Client.EmailLogsResponse emailLogsResponse;
    try
    {
      Framework.WebApi.Client.WebApiClient required = Framework.WebApi.Client.WebApiClient.Required;
      emailLogsResponse = required.GetEmailLogs(Email.SplitIds(this.ExternalId), null, context.CancellationToken, 30);
    }
    catch (Exception ex) when (MelsaTor.Core.Services.ServiceConnection.IsServiceFailure(ex))
    {
      context.Log(new OperationLogMessage(NotificationType.Error, MelsaTor.Core.Services.ServiceConnection.Describe(ex)));
      return 0.0M;
    }
    decimal difference = this.ApplyLogs(emailLogsResponse, context);
    if (difference != 0.0M)
    {
      this.Cost += difference;
      base.Save();
    }
    return difference;
  }

  /// <summary>
  /// With no matched recipients, the charge and balance from the send response are used as they
  /// are. Otherwise the logs for this send's bulk ids supply per-message charges.
  /// </summary>
  private (decimal Cost, decimal Balance) GetSendCost(
    Framework.WebApi.Client.WebApiClient service,
    Framework.WebApi.Client.EmailSendResponse sent,
    List<string> bulkIds,
    List<MessageRecipient> sentRecipients,
    OperationContext context)
  {
    if (sentRecipients.Count == 0)
      return (sent.Charged, sent.Balance);
    context.Log(new OperationLogMessage(NotificationType.Information, Localization.Entities.Messages.Email.RetrievingStatus));
    Framework.WebApi.Client.EmailLogsResponse logs;
    try
    {
      logs = service.GetEmailLogs(bulkIds, sentRecipients.Count, context.CancellationToken, 30);
    }
    catch (Exception ex) when (MelsaTor.Core.Services.ServiceConnection.IsServiceFailure(ex))
    {
      context.Log(new OperationLogMessage(NotificationType.Warning, MelsaTor.Core.Services.ServiceConnection.Describe(ex)));
      // When the logs can't be fetched, the charge is split evenly, e.g. 0.30 over 3 recipients
      // gives 0.10 each.
      decimal each = sent.Charged / sentRecipients.Count;
      sentRecipients.ForEach(recipient =>
      {
        recipient.Cost = each;
        recipient.Save();
      });
      return (sent.Charged, sent.Balance);
    }
    // The difference ApplyLogs returns is not used here; each recipient's cost is set again below.
    this.ApplyLogs(logs, context);
    HashSet<string> loggedIds = new HashSet<string>(logs.Logs.Select(l => l.MessageId).Where(id => id != null));
    // Pending means the recipient has no message id yet, or the logs have no entry for it.
    List<MessageRecipient> pending = sentRecipients.Where(mr => mr.ExternalId == null || !loggedIds.Contains(mr.ExternalId)).ToList();
    if (pending.Count > 0)
      context.Log(new OperationLogMessage(NotificationType.Warning, string.Format(Framework.Localization.Generic.StatusesPending, pending.Count)));
    decimal estimate = sent.Charged / sentRecipients.Count;
    decimal cost = 0.0M;
    sentRecipients.ForEach(recipient =>
    {
      decimal charged;
      // A logged charge wins. Otherwise the even-split estimate applies, and the total is summed
      // from whichever was used.
      decimal amount = recipient.ExternalId != null && logs.Charged.TryGetValue(recipient.ExternalId, out charged) ? charged : estimate;
      cost += amount;
      // Recipients whose cost already matches are not saved again.
      if (recipient.Cost == amount)
        return;
      recipient.Cost = amount;
      recipient.Save();
    });
    // The returned cost is the summed total, with the balance taken from the logs rather than the
    // send response.
    return (cost, logs.Balance);
  }

  /// <summary>
  /// Recipients are mapped by ExternalId, keeping the first one when ids repeat. Logs are applied
  /// in DoneAt order, so a later log for the same message overwrites an earlier one. Returns the
  /// summed cost change, e.g. cost 0.10 with a logged charge of 0.12 adds 0.02.
  /// </summary>
  private decimal ApplyLogs(
    Framework.WebApi.Client.EmailLogsResponse logs,
    OperationContext context)
  {
    Dictionary<string, MessageRecipient> recipientsByExternalId = this.MessageRecipients.Where(mr => !string.IsNullOrEmpty(mr.ExternalId)).GroupBy(mr => mr.ExternalId).ToDictionary(g => g.Key, g => g.First());
    decimal difference = 0.0M;
    int currentItem = 0;
    List<Framework.WebApi.Client.EmailLog> orderedLogs = logs.Logs.OrderBy(l => l.DoneAt).ToList();
    orderedLogs.ForEach(log =>
    {
      context.ReportProgress(++currentItem, orderedLogs.Count, "");
      // Logs without a message id, or for messages not belonging to this email, are skipped.
      if (log.MessageId == null)
        return;
      MessageRecipient messageRecipient;
      if (!recipientsByExternalId.TryGetValue(log.MessageId, out messageRecipient))
        return;
      decimal amount;
      // Without a logged charge the current cost is kept, so that log adds nothing to the
      // difference.
      decimal charged = logs.Charged.TryGetValue(log.MessageId, out amount) ? amount : messageRecipient.Cost;
      string json = SerializationFunctions.SerializeToJson(new
      {
        Status = log.Status,
        StatusGroup = log.StatusGroup,
        Error = log.Error,
        PricePerMessage = log.PricePerMessage,
        Currency = log.Currency,
        BillingCost = charged
      });
      // Unchanged recipients are neither logged nor saved nor counted.
      if (messageRecipient.Result == log.Status && messageRecipient.ResultJson == json && messageRecipient.Cost == charged)
        return;
      context.Log(new OperationLogMessage(NotificationType.Information, $"{Framework.Localization.Generic.Updating} {messageRecipient.Recipient}: {log.Status}"));
      difference += charged - messageRecipient.Cost;
      messageRecipient.Cost = charged;
      messageRecipient.Result = log.Status;
      messageRecipient.ResultJson = json;
      messageRecipient.Save();
    });
    return difference;
  }

  /// <summary>
  /// Null gives an empty sequence, and blank parts are dropped, e.g. " a, ,b" yields "a" and "b".
  /// </summary>
  private static IEnumerable<string> SplitIds(string ids)
  {
    return (ids ?? string.Empty).Split(',').Select(id => id.Trim()).Where(id => id.Length > 0);
  }

  private static bool IsValidEmailAddress(string address)
  {
    MailAddress result;
    return !string.IsNullOrEmpty(address) && MailAddress.TryCreate(address, out result) && string.Equals(result.Address, address, StringComparison.OrdinalIgnoreCase);
  }

  /// <summary>
  /// Only transactors with a non-blank email are checked. Each address is sent once, trimmed and
  /// compared ignoring case, in chunks of 100. Cancellation or a service failure stops further
  /// chunks but keeps the statuses already gathered.
  /// </summary>
  public static Dictionary<int, EmailStatus> Validate(
    List<TransactorBase> transactors,
    OperationContext context = null)
  {
    if (context == null)
      context = OperationContext.None;
    Dictionary<int, EmailStatus> stored = new Dictionary<int, EmailStatus>();
    List<TransactorBase> withEmail = transactors.Where(t => !string.IsNullOrWhiteSpace(t.Email)).ToList();
    List<string> uniqueAddresses = withEmail.Select(t => t.Email.Trim()).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
    Dictionary<string, EmailStatus> statusByAddress = new Dictionary<string, EmailStatus>(StringComparer.OrdinalIgnoreCase);
    decimal charged = 0.0M;
    int checkedCount = 0;
    foreach (string[] addresses in uniqueAddresses.Chunk(100))
    {
      if (context.IsCancellationRequested)
        break;
      Framework.WebApi.Client.AddressCheckResponse addressCheckResponse;
      try
      {
        addressCheckResponse = Framework.WebApi.Client.WebApiClient.Required.CheckAddresses(addresses, context.CancellationToken);
      }
      catch (Exception ex) when (Framework.External.ServiceErrors.IsServiceFailure(ex))
      {
        context.Log(new OperationLogMessage(NotificationType.Error, Framework.External.ServiceErrors.Describe(ex)));
        break;
      }
      charged += addressCheckResponse.Charged;
      // Unknown status strings map to None, which is neither stored nor counted. A repeated
      // address keeps its last result.
      foreach (Framework.WebApi.Client.AddressCheckResult result in addressCheckResponse.Results)
        statusByAddress[result.Address.Trim()] = result.Status switch
        {
          "Valid" => EmailStatus.Valid,
          "InvalidSyntax" => EmailStatus.InvalidSyntax,
          "NotFound" => EmailStatus.NotFound,
          _ => EmailStatus.None
        };
      checkedCount += addresses.Length;
      context.ReportProgress(checkedCount, uniqueAddresses.Count, "");
    }
    // Statuses are written to copies loaded by key in a new session, not to the transactors passed
    // in. Transactors missing from that session are skipped.
    using (DBItemSession dbItemSession = XPOHelper.CreateSession())
    {
      foreach (TransactorBase transactorBase in withEmail)
      {
        EmailStatus emailStatus;
        if (statusByAddress.TryGetValue(transactorBase.Email.Trim(), out emailStatus) && emailStatus != EmailStatus.None)
        {
          TransactorBase objectByKey = dbItemSession.GetObjectByKey<TransactorBase>(transactorBase.TransactorId);
          if (objectByKey != null)
          {
            objectByKey.EmailStatus = emailStatus;
            stored[transactorBase.TransactorId] = emailStatus;
            // Valid addresses are logged as information; any other known status as a warning.
            context.Log(new OperationLogMessage(emailStatus == EmailStatus.Valid ? NotificationType.Information : NotificationType.Warning, string.Format(Localization.Entities.Messages.Email.Validated, transactorBase.Email, transactorBase.Header) + ": " + Framework.Extensions.GetEnumItemCaption(emailStatus)));
          }
        }
      }
      dbItemSession.CommitChanges();
    }
    // The total counts addresses with a known status, plus the summed charge across all checked
    // chunks.
    context.Log(new OperationLogMessage(NotificationType.Information, string.Format(Localization.Entities.Messages.Email.ValidatedTotal, statusByAddress.Count(s => s.Value != EmailStatus.None), charged)));
    return stored;
  }
}
