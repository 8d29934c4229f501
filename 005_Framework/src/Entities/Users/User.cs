/*
 * Stores application logins in the user table as a stamped XPO item keyed by the inherited record
 * id, and runs the login flow. Login opens its own session, finds the user by email and passes the
 * password check to UserPasswordStore. It then loads the user's customer links and keeps only
 * enabled links whose role is also enabled. Creating or updating a user stores the password
 * through EncryptString, the legacy form that UserPasswordStore compares against. LoginResult
 * carries the outcome, the usable links and any exception.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.Entities.AppLogs;
using Framework.Entities.Customers;
using Framework.Enums;
using Framework.Functions;
using Framework.Localization.Entities.Users;
using Framework.XPO;
using System.Collections.Generic;
using System.Linq;

namespace Framework.Entities.Users;

[Persistent("dbo.tblUser")]
[ClassSettings(false,"SvgImages/Icon Builder/Actions_User.svg","Email")]
[HelpPage("users", "profile")]
public class User : StampedDBItem
{
    public User()
    {
    }

    public User(Session session) : base(session)
    {
    }

    #region Properties
    [Key(true)]
    [MemberDesignTimeVisibility(false)]
    public System.Int32 UserId
    {
        // UserId is a typed alias of RecordId, so the key and the base record id always hold one
        // value.
        get => RecordId;
        set => RecordId = value;
    }

    [LocalizedDescription("Email", typeof(Framework.Localization.Entities.Users.User))]
    [PropertySettings]
    [BogusRule("Email")]
    public System.String Email
    {
        get => GetPropertyValue<System.String>();
        set => SetPropertyValue<System.String>(value);
    }

    [LocalizedDescription("Password", typeof(Framework.Localization.Entities.Users.User))]
    [BogusRule("AlphaNumeric")]
    public System.String Password
    {
        get => GetPropertyValue<System.String>();
        set => SetPropertyValue<System.String>(value);
    }
    #endregion

    #region Methods
    /// <summary>
    /// Falls back to an empty string when no email is set.
    /// </summary>
    public override System.String Header => Email ?? "";
    #endregion

    #region Associations
    [Delayed(true)]
    [Association("FK_tblCustomerUser_tblUser")]
    public XPCollection<CustomerUser> CustomerUsers => GetCollection<CustomerUser>();

    [Delayed(true)]
    [Association("FK_tblAppLog_tblUser")]
    public XPCollection<AppLog> AppLogs => null;
    #endregion

    #region Static
    public static LoginResult Login(System.String email, System.String password)
    {
        LoginResult result = new();
        try
        {
            DBItemSession session = XPOHelper.CreateSession();
            // Asks for at most one row, so if two users share an email, whichever row the query
            // returns first is used.
            User user = ((Session)session).GetObjects(((Session)session).GetClassInfo<User>(), CriteriaOperator.Parse("[Email] = ?", email), null, 1, false, true).Cast<User>().FirstOrDefault();
            // An unknown email and a wrong password give the same result type.
            if (user == null || !UserPasswordStore.Verify(session, user, password))
            {
                result.Type = LoginResultType.InvalidUsernameOrPassword;
                return result;
            }
            List<CustomerUser> customerUsers = [.. ((Session)session).GetObjects(((Session)session).GetClassInfo<CustomerUser>(), CriteriaOperator.Parse("[UserId.UserId] = ?", user.UserId), null, 0, false, true).Cast<CustomerUser>()];
            if (customerUsers.Count > 0)
            {
                // The result is Success whenever links exist, even if filtering leaves
                // CustomerUsers empty. A link with no role counts as disabled.
                result.CustomerUsers.AddRange(customerUsers.Where(cu => cu.Enabled && (cu.UserRoleId?.Enabled ?? false)));
                result.Type = LoginResultType.Success;
            }
            else
                result.Type = LoginResultType.NoTransactorForUser;
        }
        catch (System.Exception exx)
        {

            // Any exception empties the list, so an Error result never carries partial links.
            result.CustomerUsers.Clear();
            result.Type = LoginResultType.Error;
            result.Exception = exx;
        }
        return result;
    }

    static User CreateUser(DBItemSession session, System.String email, System.String password)
    {
        // The password is stored in the legacy encrypted form that UserPasswordStore checks.
        User user = new User(session)
        {
            Email = email,
            Password = password.EncryptString()
        };
        user.Save();
        return user;
    }

    void Update(System.String email, System.String password)
    {
        Email = email;
        Password = password.EncryptString();
        Save();
    }

    public static bool Exists(Session session, string email)
    {
        // Runs the same one-row email lookup as Login and reduces it to a yes or no answer.
        return session.GetObjects(session.GetClassInfo<User>(), CriteriaOperator.Parse("[Email] = ?", email), null, 1, false, true).Cast<User>().FirstOrDefault() != null;
    }

    public static int GetLoginCount(IDBItemSession session)
    {
        // The criteria is null, so every user row is counted.
        return new DBItemCollection<User>(session, null).Count();
    }
    #endregion
}

public class LoginResult
{
    public List<CustomerUser> CustomerUsers { get; set; } = [];
    public bool IsNewUser { get; set; }
    public LoginResultType Type { get; set; }
    public System.Exception Exception { get; set; }
}
