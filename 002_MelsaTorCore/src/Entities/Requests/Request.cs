/*
 * Defines the request entity, which XPO persists to dbo.tblRequest. A request links a transactor,
 * a category and a current status, and it owns a collection of RequestHistory stages. Its start
 * and end dates are not stored: DateStart and DateEnd come from the earliest and latest history
 * stage. ForRegistry turns an inbound registry entry into a linked request. The static
 * PendingCriteria, PendingFilter and GridFilters members supply the grid's preset filters: one for
 * open requests and one for each status.
 */
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Data.Linq.Helpers;
using DevExpress.Xpo;
using Framework;
using Framework.Attributes;
using Framework.Entities.Filters;
using Framework.XPO;
using MelsaTor.Core.Common;
using MelsaTor.Core.Common.CustomAttributes;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Registries;
using MelsaTor.Core.Entities.Transactors;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Xml.Serialization;

namespace MelsaTor.Core.Entities.Requests
{
    [Persistent("dbo.tblRequest")]
    [OptimisticLocking(false), DeferredDeletion(false)]
    [ClassSettings(false, "SvgImages/Icon Builder/Actions_Question.svg", title: nameof(Title))]
    [LicensedModule("secretariat")]
    public class Request : StampedDBItem
    {

        /// <summary>
        /// Aliases the inherited RecordId, so the XPO key and the base class read and write the
        /// same value.
        /// </summary>
        [Key(true), MemberDesignTimeVisibility(false)]
        public int RequestId
        {
            get => RecordId;
            set => RecordId = value;
        }

        [ LocalizedDescription(nameof(TransactorId), typeof(Localization.Entities.Requests.Request))]
        [PropertySettings(nameof(TransactorRowId), nameof(TransactorName), gridSortIndex: 0)]
        [Association(@"FK_tblRequest_tblTransactor")]
        public TransactorBase TransactorId { get => GetPropertyValue<TransactorBase>(); set => SetPropertyValue(value); }
        /// <summary>
        /// Exposes the transactor's key as a nullable int for editors. The setter resolves the key
        /// through this object's Session, so it needs a session-bound instance.
        /// </summary>
        [NonPersistent, Delayed, PropertySettings(gridVisible: false, editFormVisible: false), MemberDesignTimeVisibility(false)]
        public int? TransactorRowId
        {
            get => TransactorId?.TransactorId;
            set => TransactorId = Session.GetObjectByKey<TransactorBase>(value);
        }
        /// <summary>
        /// Uses the transactor's ToString(), whereas RequestHistory shows the transactor's Header.
        /// </summary>
        [NonPersistent, MemberDesignTimeVisibility(false)]
        public string TransactorName => TransactorId?.ToString();
        [Lookup(
            RowIdAttributes = "[NonPersistent, Delayed][PropertySettings(gridVisible: false, editFormVisible: false)][MemberDesignTimeVisibility(false)]",
            NameAttributes = "[NonPersistent][MemberDesignTimeVisibility(false)]"
        )]
        [PropertySettings(nameof(RequestCategoryRowId), nameof(RequestCategoryName), gridSortIndex: 1)]
        [Association(@"FK_tblRequest_tblRequestCategory")]
        public RequestCategory RequestCategoryId { get => GetPropertyValue<RequestCategory>(); set => SetPropertyValue(value); }
        [LocalizedDescription(nameof(Date), typeof(Localization.Entities.Requests.Request))]
        [PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.Descending, gridSortIndex: 2)]
        public DateTime Date { get => GetPropertyValue<DateTime>(); set => SetPropertyValue(value); }
        [LocalizedDescription(nameof(Title), typeof(Localization.Entities.Requests.Request))]
        [PropertySettings(gridSortIndex: 3)]
        public string Title { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }
        [LocalizedDescription(nameof(Notes), typeof(Localization.Entities.Requests.Request))]
        [PropertySettings(detailFormShow: true, gridSortIndex: 4)]
        public string Notes { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }
        [Lookup(
            RowIdAttributes = "[NonPersistent, Delayed][PropertySettings(gridVisible: false, editFormVisible: false)][MemberDesignTimeVisibility(false)]",
            NameAttributes = "[NonPersistent][MemberDesignTimeVisibility(false)]"
        )]
        [LocalizedDescription("Status", typeof(Localization.Entities.Requests.Request))]
        [PropertySettings(nameof(RequestStatusRowId), nameof(RequestStatusName), editFormVisible: false, gridSortIndex: 5)]

        [Association(@"FK_tblRequest_tblRequestStatus")]
        public RequestStatus RequestStatusId { get => GetPropertyValue<RequestStatus>(); set => SetPropertyValue(value); }
        /// <summary>
        /// Picks the stage with the earliest Date from the loaded history. Returns null when the
        /// request has no history.
        /// </summary>
        [NonPersistent]
        public RequestHistory FirstRequestHistory => RequestHistory.OrderBy(h => h.Date).FirstOrDefault();
        /// <summary>
        /// Latest Date wins, and ties go to the higher RequestHistoryId. For example, two stages
        /// dated the same day with ids 5 and 8 return the one with id 8.
        /// </summary>
        [NonPersistent]
        public RequestHistory LastRequestHistory => RequestHistory.OrderByDescending(h => h.Date).ThenByDescending(h => h.RequestHistoryId).FirstOrDefault();
        [NonPersistent]
        [LocalizedDescription(nameof(DateStart), typeof(Localization.Entities.Requests.Request))]
        [PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, true, gridSortIndex: 6)]
        public DateTime? DateStart => FirstRequestHistory?.Date;
        [NonPersistent]
        [LocalizedDescription(nameof(DateEnd), typeof(Localization.Entities.Requests.Request))]
        [PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, true, gridSortIndex: 7)]
        public DateTime? DateEnd => LastRequestHistory?.Date;
        /// <summary>
        /// Names the RequestHistory collection, which DateStart and DateEnd read for every grid
        /// row.
        /// </summary>
        public static string[] GridPreFetch => new[] { nameof(RequestHistory) };
        /// <summary>
        /// Aggregated makes the history stages part of the request in XPO, so they are deleted
        /// together with it.
        /// </summary>
        [Delayed(true), Aggregated, Association(@"FK_tblRequestHistory_tblRequest"), MemberDesignTimeVisibility(false)]
        public XPCollection<RequestHistory> RequestHistory { get => GetCollection<RequestHistory>(); }
       /// <summary>
       /// XmlIgnore keeps the linked registry entries out of XML serialization of a request.
       /// </summary>
       [XmlIgnore][Delayed(true), Association(@"FK_tblRegistry_tblRequest"), MemberDesignTimeVisibility(false)]
        public XPCollection<Registry> RegistryEntries { get => GetCollection<Registry>(); }
        public override string Header => Title;
        /// <summary>
        /// Matches requests with no status, or whose status Type is anything but Completed. A
        /// request whose status is of type Completed is excluded, and one with a null status is
        /// included. The enum is passed as a query parameter, not written into the string.
        /// </summary>
        public static CriteriaOperator PendingCriteria => CriteriaOperator.Parse($"IsNull([RequestStatusId]) Or [RequestStatusId.Type] <> ?", RequestStatusType.Completed);
        /// <summary>
        /// Wraps PendingCriteria with its localized caption and an empty second argument.
        /// </summary>
        public static GridViewFilterItem PendingFilter => new GridViewFilterItem(Localization.Entities.Requests.Request.Pending, string.Empty, PendingCriteria);

        /// <summary>
        /// Returns the request linked to a registry entry, creating and linking one when the entry
        /// qualifies. No save or commit is called here, so the new request and the changed registry
        /// stay pending in the session.
        /// </summary>
        public static Request ForRegistry(Session session, int registryId)
        {
            Registry registry = session.GetObjectByKey<Registry>(registryId);
            // Checked first, so a registry that already has a request returns it whatever its
            // direction or sender.
            if (registry?.RequestId != null) return registry.RequestId;
            // Only an existing, inbound registry that has a sender transactor gets a new request.
            // Anything else yields null.
            if (registry == null || !registry.IsInbound || registry.SenderTransactorId == null) return null;
            // Fetches at most two categories, just enough to tell whether exactly one exists
            // without loading the whole table.
            List<RequestCategory> categories = new XPQuery<RequestCategory>(session).Take(2).ToList();
            // Copies the sender, subject and date from the registry. The category is filled in
            // only when the table holds exactly one category. With zero or with two or more, it
            // stays null.
            Request request = new Request(session)
            {
                TransactorId = registry.SenderTransactorId,
                Title = registry.Subject,
                Date = registry.Date,
                RequestCategoryId = categories.Count == 1 ? categories[0] : null
            };
            // Linking back means a later call for the same registry returns this request through
            // the check above.
            registry.RequestId = request;
            return request;
        }

        // [1] Constructors
        public Request()
        {
            // XPO runs this constructor while loading stored rows. The guard keeps the stored Date
            // from being replaced by the current time.
            if (IsLoading) return;
            Date = DateTime.Now;
        }
        public Request(Session session) : base(session)
        {
            if (IsLoading) return;
            // New requests default their Date to the current time. Loaded requests skip this
            // through the guard.
            Date = DateTime.Now;
        }
        /// <summary>
        /// Builds the pending filter first, then one filter per status in ascending Index order.
        /// Each status filter compares RequestStatusId with that status's RecordId. Every read
        /// opens a new session from XPOHelper and queries the statuses again.
        /// </summary>
        public static List<GridViewFilterItem> GridFilters
        {
            get
            {
                List<GridViewFilterItem> rtn = new List<GridViewFilterItem> { PendingFilter };
                new XPCollection<RequestStatus>(XPOHelper.CreateSession()).OrderBy(s => s.Index).ToList().ForEach(status =>
                {
                    rtn.Add(new GridViewFilterItem(status.Header, string.Empty, CriteriaOperator.Parse(
                        $"[{nameof(RequestStatusId)}] = ?", status.RecordId)));
                });
                return rtn;
            }
        }
        #region RequestCategory
        /// <summary>
        /// The same key-and-lookup pattern as TransactorRowId, here for the category.
        /// </summary>
        [NonPersistent, Delayed, PropertySettings(gridVisible: false, editFormVisible: false), MemberDesignTimeVisibility(false)]
        public int? RequestCategoryRowId
        {
            get => RequestCategoryId?.RequestCategoryId;
            set => RequestCategoryId = Session.GetObjectByKey<RequestCategory>(value);
        }
        [NonPersistent, MemberDesignTimeVisibility(false)]
        public string RequestCategoryName => RequestCategoryId?.Name;
        #endregion RequestCategory
        #region RequestStatus
        /// <summary>
        /// The same key-and-lookup pattern, here for the request's current status.
        /// </summary>
        [NonPersistent, Delayed, PropertySettings(gridVisible: false, editFormVisible: false), MemberDesignTimeVisibility(false)]
        public int? RequestStatusRowId
        {
            get => RequestStatusId?.RequestStatusId;
            set => RequestStatusId = Session.GetObjectByKey<RequestStatus>(value);
        }
        [NonPersistent, MemberDesignTimeVisibility(false)]
        public string RequestStatusName => RequestStatusId?.Name;
        #endregion RequestStatus
    }
}
