/*
 * Turns errors into a message box and an optional log call. Each DoHandleError overload wraps its
 * text in a new Exception. Each DoHandleException overload fills in defaults and forwards the
 * call: an empty caption, the exception's own message, the Error type and ShowErrorMessage. Every
 * path ends at the overload that takes caption, message, exception, options and type. That
 * overload resolves an empty caption through GetNotificationCaption, shows the dialog when
 * ShowErrorMessage is set, and then calls WriteToLog when WriteToLog is set. WriteToLog is empty
 * here, so a subclass must override it to record anything.
 */
using Framework.Enums;
using System;

namespace Framework.Entities.ExceptionHandling;

#region System

/// <summary>
/// Base handler that resolves a caption, shows the message when asked and hands off to logging;
/// derived handlers add real log output.
/// </summary>
public class BaseExceptionHandlerCore
{
    #region Functions

    /// <summary>
    /// Maps the three known types to localized captions. Any other value gives an empty string, so
    /// the dialog can end up with a blank title.
    /// </summary>
    public virtual string GetNotificationCaption(NotificationType notificationType)
    {
        switch (notificationType)
        {
            case NotificationType.Information:
                return Localization.Generic.Information;

            case NotificationType.Warning:
                return Localization.Generic.Warning;

            case NotificationType.Error:
                return Localization.Generic.Error;

            default:
                return "";
        }
    }

    /// <summary>
    /// Empty here. The main DoHandleException calls it only when options contain WriteToLog, and
    /// passes the caption already resolved.
    /// </summary>
    public virtual void WriteToLog(string caption, Exception ex, NotificationType notificationType, string folderPath)
    {
    }

    /// <summary>
    /// Text-only errors are wrapped in a new Exception so the rest of the chain always receives an
    /// exception object. This overload ends with ShowErrorMessage alone, so it shows the message
    /// but does not log.
    /// </summary>
    public virtual void DoHandleError(string errorMessage)
    {
        Exception ex = new(errorMessage);

        DoHandleException(ex);
    }

    public virtual void DoHandleError(string errorMessage, HandlingOptions options)
    {
        Exception ex = new(errorMessage);

        DoHandleException(ex, options);
    }

    /// <summary>
    /// The caption is passed through unchanged and the type is fixed to Error. An empty caption
    /// still becomes the Error caption further down.
    /// </summary>
    public virtual void DoHandleError(string caption, string errorMessage, HandlingOptions options)
    {
        Exception ex = new(errorMessage);

        DoHandleException(caption, ex.Message, ex, options, NotificationType.Error);
    }

    public virtual void DoHandleError(string caption, string errorMessage, HandlingOptions options, NotificationType notificationType)
    {
        Exception ex = new(errorMessage);

        DoHandleException(caption, ex.Message, ex, options, notificationType);
    }

    public virtual void DoHandleException(Exception ex, string errorMessage)
    {
        // A null or empty errorMessage falls back to ex.Message. The empty caption then resolves
        // to the Error caption.
        DoHandleException("", (string.IsNullOrEmpty(errorMessage)) ? ex.Message : errorMessage, ex, HandlingOptions.ShowErrorMessage, NotificationType.Error);
    }

    public virtual void DoHandleException(Exception ex, string errorMessage, string folderPath)
    {
        DoHandleException("", (string.IsNullOrEmpty(errorMessage)) ? ex.Message : errorMessage, ex, HandlingOptions.ShowErrorMessage, NotificationType.Error, folderPath);
    }

    public virtual void DoHandleException(Exception ex)
    {
        DoHandleException("", ex, HandlingOptions.ShowErrorMessage);
    }

    public virtual void DoHandleException(Exception ex, HandlingOptions options)
    {
        DoHandleException("", ex.Message, ex, options, NotificationType.Error);
    }

    public virtual void DoHandleException(string caption, Exception ex, HandlingOptions options, string folderPath = "")
    {
        DoHandleException(caption, ex.Message, ex, options, NotificationType.Error, folderPath);
    }

    /// <summary>
    /// Every overload ends here. The caption is filled from the notification type when empty, the
    /// message is shown when ShowErrorMessage is among the options, and logging runs only when
    /// WriteToLog is.
    /// </summary>
    public virtual void DoHandleException(string caption, string message, Exception ex, HandlingOptions options, NotificationType notificationType, string folderPath = "")
    {
        if (string.IsNullOrEmpty(caption))
        {
            caption = GetNotificationCaption(notificationType);
        }

        // Options are tested as flags, so ShowErrorMessage | WriteToLog does both. The dialog
        // always uses the error icon whatever the notification type, and logging starts only after
        // the dialog is closed.
        if (options.HasFlag(HandlingOptions.ShowErrorMessage))
        {
            DevExpress.XtraEditors.XtraMessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        if (options.HasFlag(HandlingOptions.WriteToLog))
        {
            WriteToLog(caption, ex, notificationType, folderPath);
        }
    }

    #endregion Functions
}

#endregion
