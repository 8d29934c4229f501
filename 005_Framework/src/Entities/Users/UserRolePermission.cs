/*
 * Persists one role's permissions for one type in dbo.tblUserRolePermission. Four flags cover
 * viewing, creating, editing and deleting, and each is true by default, so a new row grants
 * everything until a flag is cleared. The type is stored as its full name in the Type column and
 * turned back into a Type on each read. TypeDisplayName turns it into the singular caption for
 * display. The role link is the many side of the association whose other end is
 * UserRole.Permissions, and UserRoleRowId and UserRoleName expose that link as a key and a name.
 */
using DevExpress.Data;
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.Enums;
using Framework.Functions;
using Framework.XPO;
using System;
using UserRolePermissionResources = Framework.Localization.Entities.Users.UserRolePermission;

namespace Framework.Entities.Users;

#region System

[Persistent("dbo.tblUserRolePermission")]
[ClassSettings(false, "", "")]
[HelpPage("roles", "permissions")]
public class UserRolePermission : StampedDBItem
{
    #region Constructors

    public UserRolePermission() : base()
    {
    }

    public UserRolePermission(Session session) : base(session)
    {
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// The key reads and writes the inherited RecordId.
    /// </summary>
    [Key(true)]
    [MemberDesignTimeVisibility(false)]
    public int UserRolePermissionId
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

    /// <summary>
    /// Reading resolves TypeName again on every access, and setting a null type clears TypeName.
    /// </summary>
    [LocalizedDescription(nameof(Type), typeof(UserRolePermissionResources))]
    [PropertySettings("", null, false, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 999, false, false, false, false)]
    [NonPersistent]
    [MemberDesignTimeVisibility(false)]
    public Type Type
    {
        get
        {
            return ReflectionFunctions.GetTypeFromExactString(TypeName);
        }
        set
        {
            TypeName = value?.FullName;
        }
    }

    [LocalizedDescription(nameof(TypeName), typeof(UserRolePermissionResources))]
    [PropertySettings("", null, false, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 999, false, false, false, false)]
    [Persistent(nameof(Type))]
    public string TypeName { get => GetPropertyValue<string>(); set => SetPropertyValue(nameof(TypeName), value); }

    [LocalizedDescription(nameof(TypeDisplayName), typeof(UserRolePermissionResources))]
    [PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 1, false, false, false, false)]
    [NonPersistent]
    public string TypeDisplayName
    {
        get
        {
            // Computed on every read from Type and never stored.
            return Type.GetCaption(CaptionType.Singular);
        }
    }

    [LocalizedDescription(nameof(CanView), typeof(UserRolePermissionResources))]
    [PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 2, false, false, false, false)]
    public bool CanView { get; set; } = true;

    [LocalizedDescription(nameof(CanCreate), typeof(UserRolePermissionResources))]
    [PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 3, false, false, false, false)]
    public bool CanCreate { get; set; } = true;

    [LocalizedDescription(nameof(CanEdit), typeof(UserRolePermissionResources))]
    [PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 4, false, false, false, false)]
    public bool CanEdit { get; set; } = true;

    [LocalizedDescription(nameof(CanDelete), typeof(UserRolePermissionResources))]
    [PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 5, false, false, false, false)]
    public bool CanDelete { get; set; } = true;

    #endregion Properties

    #region Relations

    #region UserRole

    /// <summary>
    /// The association name matches UserRole.Permissions, which pairs the two ends. The first two
    /// PropertySettings arguments name the helper properties below.
    /// </summary>
    [Association("FK_tblUserRolePermission_tblUserRole")]
    [PropertySettings("UserRoleRowId", "UserRoleName", true, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 999, false, false, false, false)]
    [Lookup(RowIdAttributes = "[NonPersistent]", NameAttributes = "[NonPersistent]")]
    public UserRole UserRoleId { get; set; }

    [NonPersistent]
    public int? UserRoleRowId
    {
        get
        {
            return UserRoleId?.UserRoleId;
        }
        // Writing a key loads the role from this object's Session and replaces the reference.
        set
        {
            UserRoleId = Session.GetObjectByKey<UserRole>(value);
        }
    }

    [NonPersistent]
    public string UserRoleName
    {
        get
        {
            // Null when no role is set.
            return UserRoleId?.Name;
        }
    }

    #endregion UserRole

    #endregion Relations
}

#endregion
