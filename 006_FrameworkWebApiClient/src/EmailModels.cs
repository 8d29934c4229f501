namespace Framework.WebApi.Client;

/// <summary>
/// Represents an email attachment containing file information and its content.
/// </summary>
/// <param name="FileName">The file name of the attachment.</param>
/// <param name="ContentType">The content type of the attachment.</param>
/// <param name="ContentBase64">The base64-encoded content of the attachment.</param>
public sealed record EmailAttachment(string FileName, string ContentType, string ContentBase64);

/// <summary>
/// Represents a request to send an email, including options for content, recipients, and attachments.
/// </summary>
/// <param name="Subject">The subject of the email.</param>
/// <param name="Html">The HTML content of the email body.</param>
/// <param name="FromName">The name displayed as the sender of the email.</param>
/// <param name="FromAddress">The email address of the sender.</param>
/// <param name="Recipients">The list of email addresses of the recipients.</param>
/// <param name="Attachments">The list of attachments included with the email; optional.</param>
public sealed record EmailSendRequest(
    string Subject,
    string Html,
    string FromName,
    string FromAddress,
    List<string> Recipients,
    List<EmailAttachment>? Attachments = null
);

/// <summary>
/// Represents an email message with details such as message ID, recipient, and delivery status.
/// </summary>
/// <param name="MessageId">The unique identifier of the email message.</param>
/// <param name="To">The recipient's email address.</param>
/// <param name="Status">The delivery status of the email message.</param>
public sealed record EmailMessage(string MessageId, string To, string Status);

/// <summary>
/// Represents the result of sending an email request.
/// </summary>
/// <param name="BulkId">The unique identifier for the email bulk that was processed; empty when email could not be sent.</param>
/// <param name="Messages">The list of processed email messages.</param>
/// <param name="ErrorCode">The error code that occurred during the processing of the email request; otherwise zero when not failed.</param>
/// <param name="Error">The error message that occurred during the processing of the email request; otherwise empty when not failed.</param>
public sealed record EmailSendResult(
    string BulkId,
    List<EmailMessage> Messages,
    int ErrorCode = 0,
    string? Error = null
);
