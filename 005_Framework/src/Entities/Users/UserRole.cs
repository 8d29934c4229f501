/*
 * Persists a named user role in dbo.tblUserRole together with its permissions. The role's Header
 * is its Name. The Permissions collection is the other end of the association that
 * UserRolePermission.UserRoleId declares under the same name.
 */
using DevExpress.Data;
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.XPO;
using UserRoleResources = Framework.Localization.Entities.Users.UserRole;

namespace Framework.Entities.Users;

#region System

[Persistent("dbo.tblUserRole")]
[ClassSettings(false, "SvgImages/Icon Builder/Security_Lock.svg", "Name")]
[HelpPage("roles", null)]
public class UserRole : StampedDBItem
{
    #region Constructors

    public UserRole() : base()
    {
    }

    public UserRole(Session session) : base(session)
    {
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// The key reads and writes the inherited RecordId.
    /// </summary>
    [Key(true)]
    [MemberDesignTimeVisibility(false)]
    public int UserRoleId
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

    [LocalizedDescription(nameof(Name), typeof(UserRoleResources))]
    [PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.Ascending, 0, 0, false, false, 999, false, false, false, false)]
    public string Name { get; set; }

    [LocalizedDescription(nameof(Enabled), typeof(UserRoleResources))]
    public bool Enabled { get; set; } = true;

    public override string Header
    {
        get
        {
            return Name;
        }
    }

    #endregion Properties

    #region Relations

    #region UserRolePermissions

    /// <summary>
    /// Loaded on first access rather than together with the role.
    /// </summary>
    [DelayedAttribute(true)]
    [Association("FK_tblUserRolePermission_tblUserRole")]
    public XPCollection<UserRolePermission> Permissions
    {
        get
        {
            return GetCollection<UserRolePermission>(nameof(Permissions));
        }
    }

    #endregion UserRolePermissions

    #endregion Relations
}

#endregion
