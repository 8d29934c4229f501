/*
 * Defines the request status lookup table, which XPO persists to dbo.tblRequestStatus and lists
 * under the Requests generic tables. Index orders the statuses for Request.GridFilters. Type marks
 * completion for Request.PendingCriteria. The header combines index and name. Deletion is refused
 * while any history stage or request still uses the status.
 */
using DevExpress.Data;
using DevExpress.Xpo;
using Framework;
using Framework.Attributes;
using Framework.Exceptions;
using Framework.XPO;
using MelsaTor.Core.Common;
using MelsaTor.Core.Common.CustomAttributes;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Registries;
using MelsaTor.Core.Entities.Transactors;
using MelsaTor.Core.Localization.Entities;
using System;

namespace MelsaTor.Core.Entities.Requests
{
    [Persistent("dbo.tblRequestStatus")]
    [OptimisticLocking(false), DeferredDeletion(false)]
    [ClassSettings(false, title: nameof(Name))]
    [GenericTableProperties(GenericTableCategory.Requests)]
    [LicensedModule("secretariat")]
    [HelpPage("tables", "request-status")]
    public class RequestStatus : StampedDBItem
    {

        [Key(true), MemberDesignTimeVisibility(false)]
        public int RequestStatusId
        {
            get => RecordId;
            set => RecordId = value;
        }
        /// <summary>
        /// Sets the order of the per-status grid filters built in Request.GridFilters.
        /// </summary>
        [LocalizedDescription(nameof(Index), typeof(Localization.Entities.Requests.RequestStatus))]
        [PropertySettings(gridSortIndex: 0)]
        public int Index { get => GetPropertyValue<int>(); set => SetPropertyValue(value); }
        [LocalizedDescription(nameof(Name), typeof(Localization.Entities.Requests.RequestStatus))]
        [PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.Ascending, gridSortIndex: 1)]
        public string Name { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }
        /// <summary>
        /// Requests whose status has Type Completed fall outside Request.PendingCriteria. Any other
        /// type counts as pending.
        /// </summary>
        [PropertySettings(gridSortIndex: 2)]
        public RequestStatusType Type { get => GetPropertyValue<RequestStatusType>(); set => SetPropertyValue(value); }
        [Delayed(true), Association(@"FK_tblRequestHistory_tblRequestStatus")]
        public XPCollection<RequestHistory> RequestHistory { get => GetCollection<RequestHistory>(); }
        /// <summary>
        /// Combines index and name. For example, Index 2 and Name "Review" give "2. Review".
        /// </summary>
        public override string Header => $"{Index}. {Name}";

        // [1] Constructors
        public RequestStatus() { }
        public RequestStatus(Session session) : base(session) { }
        /// <summary>
        /// Checks references from both RequestHistory.RequestStatusId and Request.RequestStatusId.
        /// Any non-empty description throws before base.OnDeleting, so the status stays.
        /// </summary>
        protected override void OnDeleting()
        {
            string uses = Functions.DescribeUses(this, 
                (typeof(RequestHistory), nameof(Requests.RequestHistory.RequestStatusId)),
                (typeof(Request), nameof(Request.RequestStatusId)));
            if (uses.Length > 0) throw new IgnoredException(string.Format(Localization.Entities.Requests.RequestStatus.InUse, Name, uses));
            base.OnDeleting();
        }
    }
}
