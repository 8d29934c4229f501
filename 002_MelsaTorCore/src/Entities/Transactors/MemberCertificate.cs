/*
 * Defines a persisted XPO entity, stored in dbo.tblMemberCertificate, for a certificate issued to
 * a member: issue date, code, membership start, paid-up and portal flags, purpose, and an optional
 * registry entry. The member and registry references each come with two non-persistent companions:
 * an integer row id that reads the referenced object's key and, when set, loads that object from
 * the same Session, and a read-only display name. Header combines the code with the member's
 * header. Before a record that is not being deleted is saved, it must have a member and a
 * non-empty code, or the save fails with an exception.
 */
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Xpo;
using Framework;
using Framework.Attributes;
using Framework.XPO;
using MelsaTor.Core.Entities.Registries;
using System;
using System.Xml.Serialization;
using MemberCertificateResources = MelsaTor.Core.Localization.Entities.Transactors.MemberCertificate;
using MelsaTor.Core.Objects.Exceptions;

namespace MelsaTor.Core.Entities.Transactors
{
    /// <summary>
    /// Optimistic locking is off, so concurrent edits are not checked against each other, and
    /// deferred deletion is off, so deleting removes the row rather than marking it deleted.
    /// </summary>
    [Persistent("dbo.tblMemberCertificate")]
    [OptimisticLocking(false)]
    [DeferredDeletion(false)]
    [ClassSettings(false, SvgImage, "Code")]
    [HelpPage("member", "certificate")]
    public class MemberCertificate : StampedDBItem
    {
        public const string SvgImage = "SvgImages/Business Objects/BO_Contract.svg";

        #region ID

        [Key(true)]
        [MemberDesignTimeVisibility(false)]
        public int MemberCertificateId { get => RecordId; set => RecordId = value; }

        #endregion

        #region Date

        [LocalizedDescription(nameof(Date), typeof(MemberCertificateResources))]
        [PropertySettings(visibleIndex: 0, sortOrder: ColumnSortOrder.Descending, showInFilterControl: ShowInFilter.False, allowGroup: DefaultBoolean.False, allowMerge: DefaultBoolean.False, allowEdit: false, addToLookup: false)]
        public DateTime Date {
            get => GetPropertyValue<DateTime>();
            set => SetPropertyValue(value);
        }

        #endregion

        #region TransactorId

        [XmlIgnore]
        [LocalizedDescription(nameof(TransactorId), typeof(MemberCertificateResources))]
        [PropertySettings(nameof(TransactorRowId), nameof(TransactorName), visibleIndex: 1, addToLookup: false, visibleInListView: false, visibleInDashboard: false)]
        [Lookup(DisplayProperty = nameof(Member.Header))]
        public Member TransactorId { get => GetPropertyValue<Member>(); set => SetPropertyValue(value); }

        /// <summary>
        /// Lets a UI bind the member by integer key. The getter yields null when no member is set,
        /// and the setter replaces the reference with the object the Session finds for that key.
        /// </summary>
        [NonPersistent]
        [Delayed]
        [MemberDesignTimeVisibility(false)]
        public int? TransactorRowId { get => TransactorId?.TransactorId; set => TransactorId = Session.GetObjectByKey<Member>(value); }

        /// <summary>
        /// Read-only display text for the member. It is null when no member is set and is never
        /// stored.
        /// </summary>
        [NonPersistent]
        [Delayed]
        [MemberDesignTimeVisibility(false)]
        public string TransactorName => TransactorId?.Header;

        #endregion

        #region Code

        [LocalizedDescription(nameof(Code), typeof(MemberCertificateResources))]
        [Size(20)]
        [PropertySettings(visibleIndex: 2, visibleInListView: false, visibleInDashboard: false)]
        public string Code { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }

        #endregion

        #region MemberSince

        [LocalizedDescription(nameof(MemberSince), typeof(MemberCertificateResources))]
        [PropertySettings(visibleIndex: 3, visibleInListView: false, visibleInDashboard: false)]
        public DateTime? MemberSince { get => GetPropertyValue<DateTime?>(); set => SetPropertyValue(value); }

        #endregion

        #region PaidUp

        [LocalizedDescription(nameof(PaidUp), typeof(MemberCertificateResources))]
        [PropertySettings(visibleIndex: 4, visibleInListView: false, visibleInDashboard: false)]
        public bool PaidUp { get => GetPropertyValue<bool>(); set => SetPropertyValue(value); }

        #endregion

        #region Purpose

        [LocalizedDescription(nameof(Purpose), typeof(MemberCertificateResources))]
        [Size(200)]
        [PropertySettings(visibleIndex: 5, visibleInListView: false, visibleInDashboard: false)]
        public string Purpose { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }

        #endregion

        #region FromPortal

        [LocalizedDescription(nameof(FromPortal), typeof(MemberCertificateResources))]
        [PropertySettings(visibleIndex: 6, visibleInListView: false, visibleInDashboard: false)]
        public bool FromPortal { get => GetPropertyValue<bool>(); set => SetPropertyValue(value); }

        #endregion

        #region RegistryId

        [XmlIgnore]
        [LocalizedDescription(nameof(RegistryId), typeof(MemberCertificateResources))]
        [PropertySettings(nameof(RegistryRowId), nameof(RegistryName), visibleIndex: 7, addToLookup: false, visibleInListView: false, visibleInDashboard: false)]
        [Lookup(DisplayProperty = nameof(MelsaTor.Core.Entities.Registries.Registry.Subject))]
        public MelsaTor.Core.Entities.Registries.Registry RegistryId { get => GetPropertyValue<MelsaTor.Core.Entities.Registries.Registry>(); set => SetPropertyValue(value); }

        /// <summary>
        /// Same key-based binding as TransactorRowId, applied to the registry reference, which
        /// saving does not require.
        /// </summary>
        [NonPersistent]
        [Delayed]
        [MemberDesignTimeVisibility(false)]
        public int? RegistryRowId { get => RegistryId?.RegistryId; set => RegistryId = Session.GetObjectByKey<MelsaTor.Core.Entities.Registries.Registry>(value); }

        [NonPersistent]
        [Delayed]
        [MemberDesignTimeVisibility(false)]
        public string RegistryName => RegistryId?.Subject;

        #endregion

        /// <summary>
        /// Trim removes the gap when a part is missing. Code "A12" with member header "Smith" gives
        /// "A12 Smith"; with no member it gives "A12"; with neither it gives an empty string.
        /// </summary>
        public override string Header => $"{Code} {TransactorId?.Header}".Trim();

        public MemberCertificate() : base() { }
        public MemberCertificate(Session session) : base(session) { }

        protected override void OnSaving()
        {
            base.OnSaving();
            // Deleted objects skip validation, so an incomplete record can still be deleted.
            if (!IsDeleted)
            {
                // An empty string counts as a missing code. Throwing here stops the save, so the
                // object is not written to the database.
                if (TransactorId == null || string.IsNullOrEmpty(Code))
                {
                    throw new MemberCertificateFromListException();
                }
            }
        }
    }
}
