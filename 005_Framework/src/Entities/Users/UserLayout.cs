/*
 * Stores a user's saved layout XML for each owning type and control name, with optimistic locking,
 * deferred deletion and the change log all off. GetControlLayout opens a new session and finds the
 * row for the user, the type's full name and the control name, or creates an unsaved item in that
 * session. SaveControlLayout hands the work to a background task. That task reuses the lookup,
 * writes the XML, saves and commits, so the caller neither waits nor sees its errors.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.Functions;
using Framework.Localization.Entities.Users;
using Framework.XPO;
using System.Diagnostics;
using System.Threading.Tasks;

namespace Framework.Entities.Users;

[Persistent("dbo.tblUserLayout")]
[OptimisticLocking(false)]
[DeferredDeletion(false)]
public class UserLayout : BaseDBItem
{
    public override bool EnableChangeLog => false;

    #region Fields
    [Key(true)]
    [MemberDesignTimeVisibility(false)]
    public System.Int32 UserLayoutId
    {
        get => RecordId;
        set => RecordId = value;
    }

    [MemberDesignTimeVisibility(false)]
    public System.Int32 UserId
    {
        get => GetPropertyValue<System.Int32>();
        set => SetPropertyValue<System.Int32>(value);
    }

    [NonPersistent]
    [LocalizedDescription("Type", typeof(Framework.Localization.Entities.Users.UserLayout))]
    [MemberDesignTimeVisibility(false)]
    public System.Type Type
    {
        // Type is derived from TypeName, which holds the full type name; setting Type to null
        // clears TypeName.
        get => TypeName.GetTypeFromExactString();
        set => TypeName = value == null ? null : value.FullName;
    }

    [LocalizedDescription("TypeName", typeof(Framework.Localization.Entities.Users.UserLayout))]
    public System.String TypeName
    {
        get => GetPropertyValue<System.String>();
        set => SetPropertyValue<System.String>(value);
    }

    public System.String ControlName
    {
        get => GetPropertyValue<System.String>();
        set => SetPropertyValue<System.String>(value);
    }

    public System.String LayoutXml
    {
        get => GetPropertyValue<System.String>();
        set => SetPropertyValue<System.String>(value);
    }
    #endregion

    #region Constructors
    public UserLayout()
    {
    }

    public UserLayout(Session session) : base(session)
    {
    }
    #endregion

    #region Static
    public static UserLayout GetControlLayout(System.Nullable<System.Int32> userId, System.Type typeName, System.String controlName)
    {
        UserLayout result = null;
        // Returns null, not a new item, when any key part is missing, so callers must check the
        // result.
        if (userId.HasValue == false || typeName == null || System.String.IsNullOrEmpty(controlName))
            return result;
        DBItemSession session = XPOHelper.CreateSession();
        // The match uses the full type name, not the assembly-qualified name.
        CriteriaOperator criteria = CriteriaOperator.Parse("UserId = ? AND TypeName = ? AND ControlName = ?", userId, typeName.FullName, controlName);
        result = ((Session)session).FindObject<UserLayout>(criteria);
        if (result == null)
        {
            // The new item exists only in this session until SaveControlLayoutAsync saves and
            // commits it.
            result = new UserLayout(session)
            {
                UserId = userId.Value,
                TypeName = typeName.FullName,
                ControlName = controlName,
            };
        }
        return result;
    }

    public static void SaveControlLayout(System.Nullable<System.Int32> userId, System.Type typeName, System.String controlName, System.String layoutXml)
    {
        // typeName must not be null, since IsSubclassOf runs before any null check. Other types
        // only pause an attached debugger, and the save still goes on.
        if (typeName.IsSubclassOf(typeof(BaseDBItem)) == false && System.Diagnostics.Debugger.IsAttached)
            Debugger.Break();
        // Each call starts its own task and nothing waits for it or observes its exceptions.
        _ = Task.Run(() => SaveControlLayoutAsync(userId, typeName, controlName, layoutXml));
    }

    static void SaveControlLayoutAsync(System.Nullable<System.Int32> userId, System.Type typeName, System.String controlName, System.String layoutXml)
    {
        // Depends on GetControlLayout returning an item, which needs a user id, a type and a
        // control name.
        UserLayout layout = GetControlLayout(userId, typeName, controlName);
        layout.LayoutXml = layoutXml;
        // Changes reach the database only through CommitChanges, which needs the session from
        // XPOHelper.CreateSession to be a UnitOfWork.
        layout.Save();
        (layout.Session as UnitOfWork).CommitChanges();
    }
    #endregion
}
