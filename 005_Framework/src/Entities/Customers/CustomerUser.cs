/*
 * Links a User account to a TransactorCore, with a role and an enabled flag, stored in
 * dbo.tblCustomerUser. On deletion, OnDeleting captures the user's id. OnDeleted then subscribes a
 * one-shot handler that runs after the unit of work commits and removes the tblUser row when no
 * remaining link references that user. Header and HeaderShort build display text from the user and
 * the transactor's type caption. Non-persistent RowId/Name pairs let editors bind to keys.
 */
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using Framework.Attributes;
using Framework.Entities.Transactors;
using Framework.Entities.Users;
using Framework.Enums;
using Framework.Localization.Entities.Customers;
using Framework.XPO;
using System.Linq;
using CustomerUserLocalization = Framework.Localization.Entities.Customers.CustomerUser;

namespace Framework.Entities.Customers
{
    [Persistent("dbo.tblCustomerUser")]
    [ClassSettings(false, "SvgImages/Icon Builder/Actions_User.svg", nameof(CustomerUser.CustomerUserId))]
    [HelpPage("users")]
    public class CustomerUser : StampedDBItem
    {
        /// <summary>
        /// Captured in OnDeleting so OnDeleted still has the user's id after the link is deleted.
        /// </summary>
        private int? _deletedUserId;
        /// <summary>
        /// New links start enabled; the value lives in this field rather than in XPO's property
        /// store.
        /// </summary>
        private bool _enabled = true;

        public CustomerUser() : base()
        { }

        public CustomerUser(Session session) : base(session)
        {
        }

        [Key(true)]
        public int CustomerUserId { get => RecordId; set => RecordId = value; }

        [Lookup(
             DisplayProperty = nameof(User.Email),
             RowIdAttributes = "[NonPersistent]",
             NameAttributes = "[NonPersistent]"
             )]
        [Association("FK_tblCustomerUser_tblUser")]
        [PropertySettings("UserRowId", "UserName", true)]
        public User UserId { get => GetPropertyValue<User>(); set => SetPropertyValue(value); }


        [Lookup(
            DisplayProperty = nameof(TransactorCore.Header),
            RowIdAttributes = "[NonPersistent]",
            NameAttributes = "[NonPersistent]"
            )]
        [Association("FK_tblCustomerUser_tblTransactor")]
        [PropertySettings("TransactorRowId", "TransactorName", true)]
        public TransactorCore TransactorId { get => GetPropertyValue<TransactorCore>(); set => SetPropertyValue(value); }

        [LocalizedDescription(nameof(CustomerUser.Enabled), typeof(CustomerUserLocalization))]
        public bool Enabled { get => _enabled; set => SetPropertyValue(nameof(Enabled), ref _enabled, value); }

        [Lookup(RowIdAttributes = "[NonPersistent]", NameAttributes = "[NonPersistent]")]
        [PropertySettings("UserRoleRowId", "UserRoleName", true)]
        public UserRole UserRoleId { get => GetPropertyValue<UserRole>(); set => SetPropertyValue(value); }


        /// <summary>
        /// True only for the two fixed email addresses compared here; the role is not consulted.
        /// </summary>
        [NonPersistent]
        public bool IsAdmin { get => (UserId?.Email == "admin@owner.example" || UserId?.Email == "developer@owner.example"); }

        protected override void OnDeleting()
        {
            this._deletedUserId = UserId?.UserId;
            base.OnDeleting();
        }

        protected override void OnDeleted()
        {
            base.OnDeleted();
            if (this._deletedUserId.HasValue)
            {
                var userId = this._deletedUserId.Value;
                // Only a UnitOfWork offers AfterCommitTransaction; with any other session type, no
                // user cleanup is scheduled.
                var unitOfWork = this.Session as UnitOfWork;
                if (unitOfWork == null) return;

                // A local function, so it can unsubscribe itself and run once. Because it fires
                // after commit, the link row is already gone and NOT EXISTS sees only other links.
                void OnDeleteUserCommitted(object sender, SessionManipulationEventArgs e)
                {
                    unitOfWork.AfterCommitTransaction -= OnDeleteUserCommitted;
                    // Failures are swallowed: the link deletion is already committed, and the user
                    // row simply remains.
                    try
                    {
                        unitOfWork.ExecuteNonQuery
                        (
                            $"IF NOT EXISTS (SELECT 1 FROM dbo.tblCustomerUser WHERE UserId = {userId}) " +
                             $"DELETE FROM dbo.tblUser WHERE UserId = {userId}"
                        );
                    }
                    catch { }
                }

                unitOfWork.AfterCommitTransaction += OnDeleteUserCommitted;
            }
        }

        /// <summary>
        /// Empty without a user, and only the user's Header without a transactor. Example: user
        /// header "X", transactor caption "Member" and transactor header "Y" give "X (Member): Y)".
        /// </summary>
        public override string Header
        {
            get
            {
                var text = string.Empty;
                if (this.UserId == null) return text;
                text = this.UserId.Header ?? "";
                if (this.TransactorId == null) return text;
                text += " (" + this.TransactorId?.GetType().GetCaption(CaptionType.Singular);
                text += "): " + this.TransactorId.Header;
                text += ")";
                return text;
            }
        }

        /// <summary>
        /// Never empty. With no transactor it yields "())", and with caption "Member" and header
        /// "Y" it yields "(Member): Y)".
        /// </summary>
        public string HeaderShort
        {
            get
            {
                string text = "(";
                text += this.TransactorId?.GetType().GetCaption(CaptionType.Singular) + ")";

                if (this.TransactorId != null)
                {
                    text += ": " + this.TransactorId.Header;
                }
                text += ")";
                return text;
            }
        }

        /// <summary>
        /// Setting it loads the User with that key from this object's Session; a key with no row
        /// leaves UserId null.
        /// </summary>
        [NonPersistent]
        public int? UserRowId { get => UserId?.UserId; set => UserId = Session.GetObjectByKey<User>(value); }

        [NonPersistent]
        public string UserName => UserId?.Email;

        [NonPersistent]
        public int? TransactorRowId { get => TransactorId?.TransactorId; set => TransactorId = Session.GetObjectByKey<TransactorCore>(value); }

        [NonPersistent]
        public string TransactorName => TransactorId?.Header;

        /// <summary>
        /// Same binding pattern for the role: setting it looks up the UserRole by key in this
        /// Session.
        /// </summary>
        [NonPersistent]
        public int? UserRoleRowId { get => UserRoleId?.UserRoleId; set => UserRoleId = Session.GetObjectByKey<UserRole>(value); }

        [NonPersistent]
        public string UserRoleName => UserRoleId?.Name;
    }
}
