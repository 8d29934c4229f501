/*
 * Builds a snapshot of outstanding work in a single static Count call, covering requests, registry
 * documents, lawsuit hearings and lawsuit applications. Each area is queried with criteria defined
 * on its own entity. Counts use a server-side Count() and dates use Min(). The setup flags check
 * whether a completing status exists.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Lawsuits;
using MelsaTor.Core.Entities.Registries;
using MelsaTor.Core.Entities.Requests;
using System;

namespace MelsaTor.Core.Services
{
    /// <summary>
    /// The work that has accumulated — pending requests, unhandled documents,
    /// upcoming hearings and waiting applications.
    /// </summary>
    public sealed record PendingWork(
        int Requests,
        DateTime? OldestRequest,
        bool RequestsSetUp,
        int Documents,
        int OverdueDocuments,
        bool DocumentsSetUp,
        int Hearings,
        DateTime? NextHearing,
        int WaitingApplications,
        DateTime? OldestWaiting,
        bool LawsuitsInUse)
    {
        public static PendingWork Count(Session session)
        {
            // One Count() operator is shared by all four counts.
            var count = CriteriaOperator.Parse("Count()");

            // Evaluate can return null, so ?? 0 gives zero before the conversion.
            var requests = Convert.ToInt32(
                session.Evaluate<Request>(count, Request.PendingCriteria) ?? 0);
            // Min returns nothing when no requests are pending, and "as DateTime?" then leaves
            // null.
            var oldestRequest = session.Evaluate<Request>(
                CriteriaOperator.Parse("Min([Date])"), Request.PendingCriteria) as DateTime?;
            // This is true once at least one status of type Completed exists.
            var requestsSetUp = session.FindObject<RequestStatus>(
                CriteriaOperator.Parse("[Type] = ?", RequestStatusType.Completed)) is not null;

            var documents = Convert.ToInt32(
                session.Evaluate<Registry>(count, Registry.PendingCriteria) ?? 0);
            // Overdue documents are counted with their own criteria, separately from pending ones.
            var overdue = Convert.ToInt32(
                session.Evaluate<Registry>(count, Registry.OverdueCriteria) ?? 0);
            // Documents count as set up once any status is marked Completes.
            var documentsSetUp = session.FindObject<RegistryStatus>(
                CriteriaOperator.Parse("[Completes] = True")) is not null;

            var hearings = Convert.ToInt32(
                session.Evaluate<Lawsuit>(count, Lawsuit.UpcomingHearingCriteria) ?? 0);
            var nextHearing = session.Evaluate<Lawsuit>(
                CriteriaOperator.Parse("Min([HearingDate])"),
                Lawsuit.UpcomingHearingCriteria) as DateTime?;

            var waiting = Convert.ToInt32(
                session.Evaluate<LawsuitApplication>(count, LawsuitApplication.WaitingCriteria) ?? 0);
            var oldestWaiting = session.Evaluate<LawsuitApplication>(
                CriteriaOperator.Parse("Min([Date])"), LawsuitApplication.WaitingCriteria) as DateTime?;

            // A null criteria matches any object, so this is true if any lawsuit or application
            // exists in any state. The || skips the application query when a lawsuit is found.
            var lawsuitsInUse = session.FindObject<Lawsuit>(null) is not null
                || session.FindObject<LawsuitApplication>(null) is not null;

            // Values are positional. Several neighbours share a type, such as Documents and
            // OverdueDocuments, so swapping them would still compile.
            return new PendingWork(
                requests, oldestRequest, requestsSetUp,
                documents, overdue, documentsSetUp,
                hearings, nextHearing,
                waiting, oldestWaiting, lawsuitsInUse);
        }
    }
}
