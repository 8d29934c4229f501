/*
 * Stores a user's saved filter in dbo.tblUserFilter, tied to a user, a control type and optionally
 * an item type. Types and criteria are not persisted directly. Each has a string property mapped
 * to a column named after the typed property, and the typed property converts on every get and
 * set. GetUserFilters loads the filters for one user and one control, sorted by caption. On save,
 * through either OnSaving or SaveDirect, a new record is assigned to the current customer user.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.Entities.Users;
using Framework.Functions;
using Framework.XPO;
using System;
using System.Collections.Generic;
using System.Linq;
using UserFilterItemResources = Framework.Localization.Entities.Filters.UserFilterItem;

namespace Framework.Entities.Filters;

[Persistent("dbo.tblUserFilter")]
[OptimisticLocking(false)]
[DeferredDeletion(false)]
[HelpPage("lists","filters")]
public class UserFilterItem : BaseDBItem, IFilterItem
{
    #region Constructors

    public UserFilterItem() : base()
    {
    }

    public UserFilterItem(Session session) : base(session)
    {
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// The key reads and writes the inherited RecordId, so both names refer to the same value.
    /// </summary>
    [Key(true)]
    [MemberDesignTimeVisibility(false)]
    public int UserFilterId
    {
        get
        {
            return RecordId;
        }
        set
        {
            RecordId = value;
        }
    }

    [MemberDesignTimeVisibility(false)]
    public User UserId { get => GetPropertyValue<User>(); set => SetPropertyValue(nameof(UserId), value); }

    /// <summary>
    /// Exposes the user as a key. Reading gives the related user's UserId, and writing loads that
    /// user from the current Session.
    /// </summary>
    [NonPersistent]
    public int? UserRowId
    {
        get
        {
            return UserId?.UserId;
        }
        set
        {
            UserId = Session.GetObjectByKey<User>(value);
        }
    }

    [NonPersistent]
    public Type ControlType
    {
        get
        {
            return ReflectionFunctions.GetTypeFromExactString(ControlTypeString);
        }
        set
        {
            ControlTypeString = value?.FullName;
        }
    }

    /// <summary>
    /// Mapped to the column named ControlType, which holds the type's full name.
    /// </summary>
    [Persistent(nameof(ControlType))]
    public string ControlTypeString { get => GetPropertyValue<string>(); set => SetPropertyValue(nameof(ControlTypeString), value); }

    [NonPersistent]
    [LocalizedDescription(nameof(ItemType), typeof(UserFilterItemResources))]
    public Type ItemType
    {
        get
        {
            return ReflectionFunctions.GetTypeFromExactString(ItemTypeString);
        }
        set
        {
            ItemTypeString = value?.FullName;
        }
    }

    [Persistent(nameof(ItemType))]
    public string ItemTypeString { get => GetPropertyValue<string>(); set => SetPropertyValue(nameof(ItemTypeString), value); }

    [LocalizedDescription(nameof(Caption), typeof(UserFilterItemResources))]
    [PropertySettings("", null, true, true, false, false, false, 0, DevExpress.Data.ColumnSortOrder.Ascending, 0, 0, false, false, 999, false, false, false, false)]
    public string Caption { get => GetPropertyValue<string>(); set => SetPropertyValue(nameof(Caption), value); }

    public string LayoutXml { get => GetPropertyValue<string>(); set => SetPropertyValue(nameof(LayoutXml), value); }

    /// <summary>
    /// Parsed from CriteriaString on every read, so changing the returned operator has no effect
    /// until it is assigned back.
    /// </summary>
    [NonPersistent]
    public CriteriaOperator Criteria
    {
        get
        {
            return CriteriaOperator.Parse(CriteriaString);
        }
        set
        {
            CriteriaString = value?.ToString();
        }
    }

    [Persistent(nameof(Criteria))]
    public string CriteriaString { get => GetPropertyValue<string>(); set => SetPropertyValue(nameof(CriteriaString), value); }

    #endregion Properties

    #region Functions

    public static List<UserFilterItem> GetUserFilters(IDBItemSession session, int? userId, Type controlType, Type itemType = null)
    {
        List<UserFilterItem> filters = [];

        // Without a user id or a control type, the query is skipped and an empty list comes back.
        if (!userId.HasValue || controlType == null)
        {
            return filters;
        }

        // The two ? placeholders take userId and the control type's full name, in that order.
        CriteriaOperator criteria =
            CriteriaOperator.Parse("UserId = ? AND ControlTypeString = ?", userId, controlType.FullName);

        // With no item type, filters for every item type of the control are returned.
        if (itemType != null)
        {
            criteria = CriteriaOperator.And(
                criteria,
                CriteriaOperator.Parse("ItemTypeString = ?", itemType.FullName)
            );
        }

        // The session is cast to Session. Results come back sorted by Caption ascending and are
        // copied into a List.
        filters = new XPCollection<UserFilterItem>(
            session as Session,
            criteria,
            new SortProperty("Caption", DevExpress.Xpo.DB.SortingDirection.Ascending)
        ).ToList();

        return filters;
    }

    /// <summary>
    /// Both save paths call UpdateFields: here after the base OnSaving, and in SaveDirect before
    /// the base save.
    /// </summary>
    protected override void OnSaving()
    {
        base.OnSaving();

        UpdateFields();
    }

    public override void SaveDirect()
    {
        UpdateFields();

        base.SaveDirect();
    }

    private void UpdateFields()
    {
        // Only new records take the current customer user as owner, so saving an existing filter
        // never changes its owner.
        if (IsNew())
        {
            UserRowId = GlobalVariables.CustomerUser?.UserRowId;
        }
    }

    #endregion Functions
}
