/*
 * Adds creation and last-modification stamps, each a date and a user, to stored items.
 * UpdateFields fills them on both save paths, OnSaving and SaveDirect, using the current local
 * time and GlobalVariables.CustomerUser. A new item gets DateCreated and its creator, and an
 * existing one gets DateLastModified and its modifier. The non-persistent RowId and Name
 * properties expose the stamped users as an ID and a header. Setting a RowId loads the matching
 * User through the item's session.
 */
using System;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;
using Framework.Attributes;
using Framework.Entities.Users;
using Framework.Localization.XPO;

namespace Framework.XPO
{
    [NonPersistent]
    public class StampedDBItem : BaseDBItem
    {
        public StampedDBItem()
            : base()
        { }
        public StampedDBItem(Session session)
            : base(session)
        { }
        public StampedDBItem(Session session, XPClassInfo classInfo)
            : base(session, classInfo)
        { }

        [LocalizedDescription(nameof(DateCreated), typeof(Framework.Localization.XPO.StampedDBItem))]
        [PropertySettings(excelExportVisible: false)]
        [BogusRule("Date")]
        public DateTime? DateCreated
        {
            get { return GetPropertyValue<DateTime?>(nameof(DateCreated)); }
            set { SetPropertyValue<DateTime?>(nameof(DateCreated), value); }
        }

        [LocalizedDescription(nameof(UserCreatedId), typeof(Framework.Localization.XPO.StampedDBItem))]
        [PropertySettings(nameof(UserCreatedRowId), nameof(UserCreatedName), excelExportVisible: false)]
        [Attributes.Lookup(DisplayProperty = nameof(User.Header), RowIdAttributes = @"[NonPersistent][PropertySettings(gridVisible: false)]", NameAttributes = "[NonPersistent]")]
        public User UserCreatedId
        {
            get { return GetPropertyValue<User>(nameof(UserCreatedId)); }
            set { SetPropertyValue<User>(nameof(UserCreatedId), value); }
        }

        [LocalizedDescription(nameof(DateLastModified), typeof(Framework.Localization.XPO.StampedDBItem))]
        [PropertySettings(excelExportVisible: false)]
        [BogusRule("Date")]
        public DateTime? DateLastModified
        {
            get { return GetPropertyValue<DateTime?>(nameof(DateLastModified)); }
            set { SetPropertyValue<DateTime?>(nameof(DateLastModified), value); }
        }

        [LocalizedDescription(nameof(UserLastModifiedId), typeof(Framework.Localization.XPO.StampedDBItem))]
        [PropertySettings(nameof(UserLastModifiedRowId), nameof(UserLastModifiedName), excelExportVisible: false)]
        [Attributes.Lookup(DisplayProperty = nameof(User.Header), RowIdAttributes = @"[NonPersistent][PropertySettings(gridVisible: false)]", NameAttributes = "[NonPersistent]")]
        public User UserLastModifiedId
        {
            get { return GetPropertyValue<User>(nameof(UserLastModifiedId)); }
            set { SetPropertyValue<User>(nameof(UserLastModifiedId), value); }
        }

        /// <summary>
        /// The base OnSaving runs first, and then the stamps are written onto the object being
        /// saved.
        /// </summary>
        protected override void OnSaving()
        {
            base.OnSaving();

            UpdateFields();
        }

        /// <summary>
        /// Stamps are written before the base save, so the direct save includes them.
        /// </summary>
        public override void SaveDirect()
        {
            UpdateFields();

            base.SaveDirect();
        }

        private void UpdateFields()
        {
            // Writes only the creation stamps for a new item and only the modification stamps
            // otherwise, so one save never sets both pairs.
            if (IsNew())
            {
                DateCreated = DateTime.Now;
                // With no CustomerUser, a null ID is passed to the setter.
                UserCreatedRowId = GlobalVariables.CustomerUser?.UserRowId;
            }
            else
            {
                DateLastModified = DateTime.Now;
                UserLastModifiedRowId = GlobalVariables.CustomerUser?.UserRowId;
            }
        }

        /// <summary>
        /// Returns User ID of creator.
        /// </summary>
        [NonPersistent, PropertySettings(gridVisible: false, excelExportVisible: false)]
        public int? UserCreatedRowId
        {
            get
            {
                return UserCreatedId?.UserId;
            }
            // Resolves the ID to a User through this item's Session, so the stored reference comes
            // from the same session as the item.
            set
            {
                UserCreatedId = Session.GetObjectByKey<User>(value);
            }
        }

        /// <summary>
        /// Null when no creator is set.
        /// </summary>
        [NonPersistent]
        public string UserCreatedName
        {
            get
            {
                return UserCreatedId?.Header;
            }
        }

        /// <summary>
        /// Returns User ID of last modifier.
        /// </summary>
        [NonPersistent, PropertySettings(gridVisible: false, excelExportVisible: false)]
        public int? UserLastModifiedRowId
        {
            get
            {
                return UserLastModifiedId?.UserId;
            }
            set
            {
                UserLastModifiedId = Session.GetObjectByKey<User>(value);
            }
        }

        /// <summary>
        /// Null when no last modifier is set.
        /// </summary>
        [NonPersistent]
        public string UserLastModifiedName
        {
            get
            {
                return UserLastModifiedId?.Header;
            }
        }
    }
}
