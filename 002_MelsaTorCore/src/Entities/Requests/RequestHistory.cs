/*
 * Defines one stage in a request's history, which XPO persists to dbo.tblRequestHistory. Each
 * stage belongs to a Request through the aggregated FK_tblRequestHistory_tblRequest association
 * and records a transactor, date, status, title and notes. New stages default to the current
 * customer user's transactor and the current time. Request orders these stages by Date to derive
 * its DateStart and DateEnd. Each reference has a key property for editors and a display-name
 * property.
 */
using DevExpress.Data;
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.XPO;
using MelsaTor.Core.Common.CustomAttributes;
using MelsaTor.Core.Entities.Transactors;
using System;
using System.Xml.Serialization;

namespace MelsaTor.Core.Entities.Requests
{
    [Persistent("dbo.tblRequestHistory")]
    [OptimisticLocking(false), DeferredDeletion(false)]
    [ClassSettings(false, title: nameof(Title))]
    [LicensedModule("secretariat")]
    [HelpPage("request", "stages")]
    public class RequestHistory : StampedDBItem
    {
        /// <summary>
        /// Aliases the inherited RecordId as the key. Request uses it to break ties between stages
        /// that share a Date.
        /// </summary>
        [Key(true), MemberDesignTimeVisibility(false)]
        public int RequestHistoryId
        {
            get => RecordId;
            set => RecordId = value;
        }
        /// <summary>
        /// The owning request, shown in lookups by its Header (the request's Title). It is excluded
        /// from XML serialization.
        /// </summary>
        [Lookup(DisplayProperty = nameof(Header),
            RowIdAttributes = "[NonPersistent, Delayed][PropertySettings(gridVisible: false, editFormVisible: false)][MemberDesignTimeVisibility(false)]",
            NameAttributes = "[NonPersistent][MemberDesignTimeVisibility(false)]"
        )]
        [XmlIgnore]
        [PropertySettings(nameof(RequestRowId), nameof(RequestName))]
        [Association(@"FK_tblRequestHistory_tblRequest")]
        public Request RequestId { get => GetPropertyValue<Request>(); set => SetPropertyValue(value); }

        [Lookup(DisplayProperty = nameof(Header), 
            RowIdAttributes = "[NonPersistent, Delayed][PropertySettings(gridVisible: false, editFormVisible: false)][MemberDesignTimeVisibility(false)]",
            NameAttributes = "[NonPersistent][MemberDesignTimeVisibility(false)]"
        )]
        [Association(@"FK_tblRequestHistory_tblTransactor")]
        [LocalizedDescription(nameof(TransactorId), typeof(Localization.Entities.Requests.RequestHistory))]
        [PropertySettings(nameof(TransactorRowId), nameof(TransactorName))]
        public TransactorBase TransactorId { get => GetPropertyValue<TransactorBase>(); set => SetPropertyValue(value); }
        /// <summary>
        /// Request.FirstRequestHistory and LastRequestHistory order stages by this value, so
        /// changing it can move a request's start or end date.
        /// </summary>
        [LocalizedDescription(nameof(Date), typeof(Localization.Entities.Requests.RequestHistory))]
        [PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.Descending)]
        public DateTime Date { get => GetPropertyValue<DateTime>(); set => SetPropertyValue(value); }
        /// <summary>
        /// The status recorded for this stage. Nothing in this class copies it onto the owning
        /// request's RequestStatusId.
        /// </summary>
        [Lookup(
            RowIdAttributes = "[NonPersistent, Delayed][PropertySettings(gridVisible: false, editFormVisible: false)][MemberDesignTimeVisibility(false)]",
            NameAttributes = "[NonPersistent][MemberDesignTimeVisibility(false)]"
        )]
        [Association(@"FK_tblRequestHistory_tblRequestStatus")]
        [PropertySettings(nameof(RequestStatusRowId), nameof(RequestStatusName))]
        public RequestStatus RequestStatusId { get => GetPropertyValue<RequestStatus>(); set => SetPropertyValue(value); }
        [LocalizedDescription(nameof(Title), typeof(Localization.Entities.Requests.RequestHistory))]
        [PropertySettings]
        public string Title { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }
        [LocalizedDescription(nameof(Notes), typeof(Localization.Entities.Requests.RequestHistory))]
        [PropertySettings(detailFormShow: true)]
        public string Notes { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }
        public override string Header => Title;
        /// <summary>
        /// Skipped while XPO loads stored rows. Otherwise the stage defaults to the current
        /// customer user's transactor and the current time. When no customer user is set, null is
        /// passed to the TransactorRowId setter.
        /// </summary>
        public RequestHistory()
        {
            if (IsLoading) return;
            TransactorRowId = Framework.GlobalVariables.CustomerUser?.TransactorRowId;
            Date = DateTime.Now;
        }
        /// <summary>
        /// The session-bound counterpart of the constructor above, with the same loading guard and
        /// defaults.
        /// </summary>
        public RequestHistory(Session session) : base(session) 
        {
            if (IsLoading) return;
            TransactorRowId = Framework.GlobalVariables.CustomerUser?.TransactorRowId;
            Date = DateTime.Now;
        }
        #region Request
        /// <summary>
        /// The request's key as a nullable int for editors. The setter resolves the key in this
        /// stage's Session.
        /// </summary>
        [NonPersistent, Delayed, PropertySettings(gridVisible: false, editFormVisible: false), MemberDesignTimeVisibility(false)]
        public int? RequestRowId
        {
            get => RequestId?.RequestId;
            set => RequestId = Session.GetObjectByKey<Request>(value);
        }
        /// <summary>
        /// Uses the request's Header, which is the request's Title.
        /// </summary>
        [NonPersistent, MemberDesignTimeVisibility(false)]
        public string RequestName => RequestId?.Header;
        #endregion Request
        #region Transactor
        [NonPersistent, Delayed, PropertySettings(gridVisible: false, editFormVisible: false), MemberDesignTimeVisibility(false)]
        public int? TransactorRowId
        {
            get => TransactorId?.TransactorId;
            set => TransactorId = Session.GetObjectByKey<TransactorBase>(value);
        }
        /// <summary>
        /// Uses the transactor's Header, unlike Request.TransactorName, which calls ToString().
        /// </summary>
        [NonPersistent, MemberDesignTimeVisibility(false)]
        public string TransactorName => TransactorId?.Header;
        #endregion Transactor
        #region RequestStatus
        /// <summary>
        /// The same key-and-lookup pattern, here for the stage's status.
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
