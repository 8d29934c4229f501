/*
 * Two progress payloads built on the shared base. ProgressMessage reports a message about one
 * item, tagged with a notification type and the item's position in the run. Progress carries two
 * nested counter pairs, master and detail, each of them optional.
 */
using DevExpress.Xpo;
using Framework.XPO;
using System;

namespace Framework.Entities.ProgressLogs;

#region System

public class ProgressMessage : ProgressBase
{
    #region Constructors

    /// <summary>
    /// Identifies the item by reference and leaves ItemGuid as Guid.Empty.
    /// </summary>
    public ProgressMessage(BaseDBItem item, Enums.NotificationType type, string message, int currentItem, int totalItems)
    {
        Item = item;
        Type = type;
        Message = message;
        CurrentItem = currentItem;
        TotalItems = totalItems;
    }

    /// <summary>
    /// Identifies the item only by Guid and leaves Item null. The maxItems argument is stored as
    /// TotalItems.
    /// </summary>
    public ProgressMessage(Guid itemGuid, Enums.NotificationType type, string message, int currentItem, int maxItems)
    {
        ItemGuid = itemGuid;
        Type = type;
        Message = message;
        CurrentItem = currentItem;
        TotalItems = maxItems;
    }

    #endregion Constructors

    #region Properties

    public Guid ItemGuid { get; set; }

    public BaseDBItem Item { get; set; }

    public Enums.NotificationType Type { get; set; }

    public string Message { get; set; }

    public int CurrentItem { get; set; }

    public int TotalItems { get; set; }

    #endregion Properties
}

public class Progress : ProgressBase
{
    #region Constructors

    /// <summary>
    /// Any value left out stays null. For example, new Progress(3, 10) sets only the master pair,
    /// to 3 of 10.
    /// </summary>
    public Progress(int? masterCurrent = null, int? masterMax = null, int? detailCurrent = null, int? detailMax = null)
    {
        MasterCurrent = masterCurrent;
        MasterMax = masterMax;
        DetailCurrent = detailCurrent;
        DetailMax = detailMax;
    }

    #endregion Constructors

    #region Properties

    public int? MasterCurrent { get; set; }

    public int? MasterMax { get; set; }

    public int? DetailCurrent { get; set; }

    public int? DetailMax { get; set; }

    #endregion Properties
}

#endregion
