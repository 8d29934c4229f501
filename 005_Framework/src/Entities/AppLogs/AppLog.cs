/*
 * Maps rows of the application log table as an XPO entity whose key is carried by the base
 * RecordId. Each stored field reads and writes through the base GetPropertyValue and
 * SetPropertyValue. Newly created records are stamped with the current local time, while records
 * loaded from the database keep their stored date. FillFromExceptionLogItem copies an exception
 * log item into these fields as an error entry. UserRowId and UserName are non-persistent views
 * over the User association, so the user can be shown and set by numeric id.
 */
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.Entities.ExceptionHandling;
using Framework.Entities.Users;
using Framework.Enums;
using AppLogLocalization = Framework.Localization.Entities.AppLogs.AppLog;
using Framework.XPO;
using System;

namespace Framework.Entities.AppLogs;

[Persistent("dbo.tblAppLog")]
[ClassSettings(false)]
public class AppLog : BaseDBItem
{
    [Key(true)]
    public int AppLogId
    {
        // The key lives in the base class field; this property only exposes it under the table's
        // column name.
        get => RecordId;
        set => RecordId = value;
    }

    [Lookup(DisplayProperty = nameof(Header), RowIdAttributes = "[NonPersistent]", NameAttributes = "[NonPersistent]")]
    [Association("FK_tblAppLog_tblUser")]
    [PropertySettings(nameof(UserRowId), nameof(UserName), allowMove: true, allowClone: true, displayOrder: 4)]
    public User UserId { get; set; }

    [LocalizedDescription(nameof(Source), typeof(AppLogLocalization))]
    [PropertySettings(allowMove: true, allowClone: true, displayOrder: 2)]
    public string Source
    {
        get => GetPropertyValue<string>(nameof(Source));
        set => SetPropertyValue(nameof(Source), value);
    }

    [LocalizedDescription(nameof(LogType), typeof(AppLogLocalization))]
    [PropertySettings(allowMove: true, allowClone: true, displayOrder: 1)]
    public NotificationType LogType
    {
        get => GetPropertyValue<NotificationType>(nameof(LogType));
        set => SetPropertyValue(nameof(LogType), value);
    }

    [LocalizedDescription(nameof(Message), typeof(AppLogLocalization))]
    [PropertySettings(allowMove: true, allowClone: true, displayOrder: 3)]
    public string Message
    {
        get => GetPropertyValue<string>(nameof(Message));
        set => SetPropertyValue(nameof(Message), value);
    }

    [LocalizedDescription(nameof(StackTrace), typeof(AppLogLocalization))]
    [PropertySettings("", null, false, true, true, false, false, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 999, false, false, false, false)]
    public string StackTrace
    {
        get => GetPropertyValue<string>(nameof(StackTrace));
        set => SetPropertyValue(nameof(StackTrace), value);
    }

    [LocalizedDescription(nameof(Date), typeof(AppLogLocalization))]
    [PropertySettings("", null, true, true, false, false, false, 0, DevExpress.Data.ColumnSortOrder.Descending, 0, 0, true, false, 0, false, false, false, false)]
    public DateTime Date
    {
        get => GetPropertyValue<DateTime>(nameof(Date));
        set => SetPropertyValue(nameof(Date), value);
    }

    /// <summary>
    /// Display text, for example the Error caption, then ": ", then the message.
    /// </summary>
    public override string Header => LogType.GetEnumItemCaption() + ": " + Message;

    public AppLog()
    {
        // The IsLoading check keeps the timestamp from being set while XPO is loading an existing
        // row, so only new records get DateTime.Now.
        if (!IsLoading)
        {
            Date = DateTime.Now;
        }
    }

    public AppLog(Session session) : base(session)
    {
        if (!IsLoading)
        {
            Date = DateTime.Now;
        }
    }

    public void FillFromExceptionLogItem(BaseExceptionLogItem logItem, int? userId)
    {
        UserRowId = userId;
        // Joins class and method with " | ", giving for example "Importer | Run".
        Source = logItem.ExceptionClass + " | " + logItem.ExceptionMethod;
        LogType = NotificationType.Error;
        Message = logItem.ExceptionOuterMessage + " | " + logItem.ExceptionMessage;
        // Stored as an empty string rather than null when the item yields no text.
        StackTrace = logItem.ToLogText() ?? string.Empty;
    }

    [NonPersistent]
    public int? UserRowId
    {
        get => UserId?.UserId;
        // Looks up the User by key in this record's own Session, so the linked object belongs to
        // the same unit of work.
        set => UserId = Session.GetObjectByKey<User>(value);
    }

    [NonPersistent]
    public string UserName => UserId?.Header;
}
