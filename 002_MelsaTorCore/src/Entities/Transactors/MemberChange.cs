/*
 * Stores a request to change a member's contact details, holding the proposed value and the value
 * seen at submission for each of seven contact fields. The static ContactFields table ties each
 * proposed and old pair to the matching setter on Member. ChangedFields, and through it the
 * Changes text, pick fields with the same test that Approve uses to decide what to write. Approve
 * and Reject both call EnsureWaiting first, so a request decided elsewhere throws instead of being
 * decided twice. Both then set Status and DateDecided and save. Static members build status
 * criteria, grid filters and a count of waiting requests with the oldest date among them.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using Framework;
using Framework.Attributes;
using Framework.Entities.Filters;
using Framework.Enums;
using Framework.XPO;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Objects.Exceptions;
using MemberChangeTexts = MelsaTor.Core.Localization.Entities.Transactors.MemberChange;

namespace MelsaTor.Core.Entities.Transactors
{
    /// <summary>
    /// With optimistic locking off, XPO does not reject a save made from a stale copy, which is why
    /// EnsureWaiting reloads the row before checking Status.
    /// </summary>
    [DevExpress.Xpo.Persistent("dbo.tblMemberChange")]
    [DevExpress.Xpo.OptimisticLocking(false)]
    [DevExpress.Xpo.DeferredDeletion(false)]
    [ClassSettings(false, "SvgImages/Outlook Inspired/CustomerContactDirectory.svg", "MemberChangeId")]
    public class MemberChange : StampedDBItem
    {
        /// <summary>
        /// The key is generated by the store and kept in the inherited RecordId, so MemberChangeId
        /// and RecordId are one value.
        /// </summary>
        [DevExpress.Xpo.Key(true), DevExpress.Xpo.MemberDesignTimeVisibility(false)]
        public int MemberChangeId
        {
            get => RecordId;
            set => RecordId = value;
        }

        /// <summary>
        /// This is the Member whose fields Approve overwrites; TransactorRowId and TransactorName
        /// read and set it through other routes.
        /// </summary>
        [LocalizedDescription(nameof(TransactorId), typeof(MemberChangeTexts))]
        [PropertySettings("TransactorRowId", "TransactorName", true, true, false, false, true, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 1, false, false, false, false), Lookup(DisplayProperty = "Header")]
        [DevExpress.Xpo.Association("FK_tblMemberChange_tblTransactor")]
        public Member TransactorId
        {
            get => GetPropertyValue<Member>(nameof(TransactorId));
            set => SetPropertyValue(nameof(TransactorId), value);
        }

        /// <summary>
        /// Header prints this date, and CountWaiting takes the minimum of it over waiting rows as
        /// the oldest pending request.
        /// </summary>
        [LocalizedDescription(nameof(Date), typeof(MemberChangeTexts))]
        [PropertySettings("", null, true, true, false, false, true, 0, DevExpress.Data.ColumnSortOrder.Descending, 0, 0, true, false, 2, false, false, false, false)]
        public DateTime Date
        {
            get => GetPropertyValue<DateTime>(nameof(Date));
            set => SetPropertyValue(nameof(Date), value);
        }

        /// <summary>
        /// A request is Waiting until Approve or Reject sets another value, and neither can run
        /// once it has left Waiting.
        /// </summary>
        [LocalizedDescription(nameof(Status), typeof(MemberChangeTexts))]
        [PropertySettings("", null, true, true, false, false, true, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 3, false, false, false, false)]
        public MemberChangeStatus Status
        {
            get => GetPropertyValue<MemberChangeStatus>(nameof(Status));
            set => SetPropertyValue(nameof(Status), value);
        }

        // Human-readable summary of the changed fields, displayed in the grid. Computed.
        [LocalizedDescription(nameof(Changes), typeof(MemberChangeTexts))]
        [PropertySettings("", null, true, true, true, false, true, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 4, false, false, false, false)]
        [NonPersistent]
        public string Changes
        {
            // Each changed field becomes one line such as "<caption>: Leeds → York", and blank
            // sides show as a dash; if nothing differs, the result is an empty string.
            get => string.Join(Environment.NewLine,
                ChangedFields.Select(f => $"{f.Caption}: {Shown(f.Old)} → {Shown(f.New)}"));
        }

        [LocalizedDescription(nameof(Notes), typeof(MemberChangeTexts))]
        [PropertySettings("", null, true, true, true, false, true, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 5, false, false, false, false)]
        public string Notes
        {
            get => GetPropertyValue<string>(nameof(Notes));
            set => SetPropertyValue(nameof(Notes), value);
        }

        /// <summary>
        /// Stays null until Approve or Reject stamps it with local time.
        /// </summary>
        [LocalizedDescription(nameof(DateDecided), typeof(MemberChangeTexts))]
        [PropertySettings("", null, true, true, false, false, true, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, true, false, 6, false, false, false, false)]
        public DateTime? DateDecided
        {
            get => GetPropertyValue<DateTime?>(nameof(DateDecided));
            set => SetPropertyValue(nameof(DateDecided), value);
        }

        /// <summary>
        /// Reject stores the reason trimmed, or null when it was left blank.
        /// </summary>
        [LocalizedDescription(nameof(Reason), typeof(MemberChangeTexts))]
        [PropertySettings("", null, true, true, true, false, false, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 7, false, false, false, false)]
        [DevExpress.Xpo.Size(1000)]
        public string Reason
        {
            get => GetPropertyValue<string>(nameof(Reason));
            set => SetPropertyValue(nameof(Reason), value);
        }

        // The proposed values.
        [LocalizedDescription(nameof(Email), typeof(MemberChangeTexts))]
        [PropertySettings("", null, false, true, false, false, true, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 999, false, false, false, false)]
        public string Email
        {
            get => GetPropertyValue<string>(nameof(Email));
            set => SetPropertyValue(nameof(Email), value);
        }

        [LocalizedDescription(nameof(Mobile), typeof(MemberChangeTexts))]
        [PropertySettings("", null, false, true, false, false, true, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 999, false, false, false, false)]
        public string Mobile
        {
            get => GetPropertyValue<string>(nameof(Mobile));
            set => SetPropertyValue(nameof(Mobile), value);
        }

        [LocalizedDescription(nameof(Phone), typeof(MemberChangeTexts))]
        [PropertySettings("", null, false, true, false, false, true, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 999, false, false, false, false)]
        public string Phone
        {
            get => GetPropertyValue<string>(nameof(Phone));
            set => SetPropertyValue(nameof(Phone), value);
        }

        [LocalizedDescription(nameof(Address), typeof(MemberChangeTexts))]
        [PropertySettings("", null, false, true, false, false, true, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 999, false, false, false, false)]
        public string Address
        {
            get => GetPropertyValue<string>(nameof(Address));
            set => SetPropertyValue(nameof(Address), value);
        }

        [LocalizedDescription(nameof(Area), typeof(MemberChangeTexts))]
        [PropertySettings("", null, false, true, false, false, true, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 999, false, false, false, false)]
        public string Area
        {
            get => GetPropertyValue<string>(nameof(Area));
            set => SetPropertyValue(nameof(Area), value);
        }

        [LocalizedDescription(nameof(PostCode), typeof(MemberChangeTexts))]
        [PropertySettings("", null, false, true, false, false, true, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 999, false, false, false, false)]
        public string PostCode
        {
            get => GetPropertyValue<string>(nameof(PostCode));
            set => SetPropertyValue(nameof(PostCode), value);
        }

        [LocalizedDescription(nameof(City), typeof(MemberChangeTexts))]
        [PropertySettings("", null, false, true, false, false, true, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 999, false, false, false, false)]
        public string City
        {
            get => GetPropertyValue<string>(nameof(City));
            set => SetPropertyValue(nameof(City), value);
        }

        // The values at the time of submission.
        [LocalizedDescription(nameof(OldEmail), typeof(MemberChangeTexts))]
        [PropertySettings("", null, false, false, false, false, true, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 999, false, false, false, false)]
        public string OldEmail
        {
            get => GetPropertyValue<string>(nameof(OldEmail));
            set => SetPropertyValue(nameof(OldEmail), value);
        }

        [LocalizedDescription(nameof(OldMobile), typeof(MemberChangeTexts))]
        [PropertySettings("", null, false, false, false, false, true, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 999, false, false, false, false)]
        public string OldMobile
        {
            get => GetPropertyValue<string>(nameof(OldMobile));
            set => SetPropertyValue(nameof(OldMobile), value);
        }

        [LocalizedDescription(nameof(OldPhone), typeof(MemberChangeTexts))]
        [PropertySettings("", null, false, false, false, false, true, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 999, false, false, false, false)]
        public string OldPhone
        {
            get => GetPropertyValue<string>(nameof(OldPhone));
            set => SetPropertyValue(nameof(OldPhone), value);
        }

        [LocalizedDescription(nameof(OldAddress), typeof(MemberChangeTexts))]
        [PropertySettings("", null, false, false, false, false, true, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 999, false, false, false, false)]
        public string OldAddress
        {
            get => GetPropertyValue<string>(nameof(OldAddress));
            set => SetPropertyValue(nameof(OldAddress), value);
        }

        [LocalizedDescription(nameof(OldArea), typeof(MemberChangeTexts))]
        [PropertySettings("", null, false, false, false, false, true, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 999, false, false, false, false)]
        public string OldArea
        {
            get => GetPropertyValue<string>(nameof(OldArea));
            set => SetPropertyValue(nameof(OldArea), value);
        }

        [LocalizedDescription(nameof(OldPostCode), typeof(MemberChangeTexts))]
        [PropertySettings("", null, false, false, false, false, true, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 999, false, false, false, false)]
        public string OldPostCode
        {
            get => GetPropertyValue<string>(nameof(OldPostCode));
            set => SetPropertyValue(nameof(OldPostCode), value);
        }

        [LocalizedDescription(nameof(OldCity), typeof(MemberChangeTexts))]
        [PropertySettings("", null, false, false, false, false, true, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 999, false, false, false, false)]
        public string OldCity
        {
            get => GetPropertyValue<string>(nameof(OldCity));
            set => SetPropertyValue(nameof(OldCity), value);
        }

        public MemberChange() : base() { }
        public MemberChange(Session session) : base(session) { }

        /// <summary>
        /// Blank parts are skipped, so with no member the header is just the date; "/" in the
        /// format becomes the current culture's date separator.
        /// </summary>
        public override string Header => string.Join(" ", new[] { TransactorName, Date.ToString("dd/MM/yyyy") }
            .Where(s => !string.IsNullOrWhiteSpace(s)));

        // Trimmed, so a space can never stand in for a missing value.
        static string Clean(string value) => string.IsNullOrWhiteSpace(value) ? null : value.Trim();

        // A value as it is shown in the summary of changes.
        static string Shown(string value) => Clean(value) ?? "—";

        /// <summary>
        /// The order here sets the order of lines in Changes and of writes in Approve. A field
        /// counts as changed only when the cleaned values differ, so " a@b " against "a@b", or null
        /// against "  ", is no change. ChangedFields still returns the raw, uncleaned values.
        /// </summary>
        static readonly Field[] ContactFields =
        [
            new(nameof(Email), c => c.Email, c => c.OldEmail, (m, v) => m.Email = v),
            new(nameof(Mobile), c => c.Mobile, c => c.OldMobile, (m, v) => m.Mobile = v),
            new(nameof(Phone), c => c.Phone, c => c.OldPhone, (m, v) => m.Phone = v),
            new(nameof(Address), c => c.Address, c => c.OldAddress, (m, v) => m.Address = v),
            new(nameof(Area), c => c.Area, c => c.OldArea, (m, v) => m.Area = v),
            new(nameof(PostCode), c => c.PostCode, c => c.OldPostCode, (m, v) => m.PostCode = v),
            new(nameof(City), c => c.City, c => c.OldCity, (m, v) => m.City = v),
        ];

        // Ties each field's value, before and after, to where it is stored on the member.
        sealed record Field(string Name, Func<MemberChange, string> New, Func<MemberChange, string> Old, Action<Member, string> Set);

        // Only fields that actually changed.
        public List<(string Name, string Caption, string Old, string New)> ChangedFields
            => ContactFields.Where(f => Clean(f.New(this)) != Clean(f.Old(this)))
                .Select(f => (f.Name, typeof(MemberChange).GetProperty(f.Name).GetCaption(), f.Old(this), f.New(this))).ToList();

        // Writes the changed fields onto their target and closes the request off.
        public void Approve()
        {
            // The reload happens before any proposed value is read, so unsaved edits on this
            // object are replaced by the stored row before being applied.
            EnsureWaiting();
            var member = TransactorId;
            // A blank proposal against a filled old value counts as a change: Phone "  " and
            // OldPhone "0123" clean to null and "0123", so the member's Phone is set to null.
            foreach (var field in ContactFields.Where(f => Clean(f.New(this)) != Clean(f.Old(this))))
            {
                field.Set(member, Clean(field.New(this)));
                // A new email address drops the member's email status back to None; when the email
                // is unchanged, the status is left alone.
                if (field.Name == nameof(Email)) member.EmailStatus = EmailStatus.None;
            }
            // The member is saved before the request; if that save throws, the request keeps its
            // Waiting status.
            member.Save();
            Status = MemberChangeStatus.Approved;
            DateDecided = DateTime.Now;
            Save();
        }

        // Nothing on the member is touched.
        public void Reject(string reason)
        {
            // The same reload-and-check as Approve, so a request that is already approved cannot
            // then be rejected.
            EnsureWaiting();
            Status = MemberChangeStatus.Rejected;
            Reason = Clean(reason);
            DateDecided = DateTime.Now;
            Save();
        }

        // A request can only be decided once. This check needs the row as it is now, not the copy loaded earlier.
        void EnsureWaiting()
        {
            // Reload replaces this object's state with the stored row, so a decision saved by
            // another session shows up in Status here.
            Session.Reload(this);
            // Every status other than Waiting counts as decided and throws.
            if (Status != MemberChangeStatus.Waiting)
                throw new MemberChangeDecidedException();
        }

        /// <summary>
        /// The status is passed as a parameter, not written into the criteria text.
        /// </summary>
        public static CriteriaOperator WaitingCriteria => CriteriaOperator.Parse("[Status] = ?", MemberChangeStatus.Waiting);

        /// <summary>
        /// The same criteria opens the grid filter list, followed by one filter for each other
        /// status in enum order.
        /// </summary>
        public static GridViewFilterItem WaitingFilter
            => new(MemberChangeTexts.Waiting, string.Empty, MemberChange.WaitingCriteria);

        // Waiting first, then the decided ones.
        public static List<GridViewFilterItem> GridFilters
            => new List<GridViewFilterItem> { WaitingFilter }
                .Concat(Enum.GetValues<MemberChangeStatus>()
                    .Where(s => s != MemberChangeStatus.Waiting)
                    .Select(s => new GridViewFilterItem(s.GetEnumItemCaption(), string.Empty, CriteriaOperator.Parse("[Status] = ?", s))))
                .ToList();

        /// <summary>
        /// Runs two separate aggregate queries over waiting rows. A null count becomes 0, and with
        /// no waiting rows Oldest is null.
        /// </summary>
        public static (int Count, DateTime? Oldest) CountWaiting(Session session)
            => (Convert.ToInt32(session.Evaluate<MemberChange>(CriteriaOperator.Parse("Count()"), WaitingCriteria) ?? 0),
                session.Evaluate<MemberChange>(CriteriaOperator.Parse("Min([Date])"), WaitingCriteria) as DateTime?);

        /// <summary>
        /// A key-based view of TransactorId. Reading gives the linked member's TransactorId, or
        /// null with no member; setting loads that member by key in this object's session.
        /// </summary>
        [DevExpress.Xpo.NonPersistent, DevExpress.Xpo.DelayedAttribute, DevExpress.Xpo.MemberDesignTimeVisibility(false)]
        public int? TransactorRowId
        {
            get => TransactorId?.TransactorId;
            set => TransactorId = Session.GetObjectByKey<Member>(value);
        }

        /// <summary>
        /// The member's Header, or null with no member; Header above drops it when blank.
        /// </summary>
        [DevExpress.Xpo.NonPersistent, DevExpress.Xpo.DelayedAttribute, DevExpress.Xpo.MemberDesignTimeVisibility(false)]
        public string TransactorName => TransactorId?.Header;
    }
}
