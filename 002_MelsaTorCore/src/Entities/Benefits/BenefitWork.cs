using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using System;

namespace MelsaTor.Core.Entities.Benefits;

// Aggregate work queues for benefit requests: pending (with the oldest application date), to pay (with the
// summed amount) and to hand over. Each figure is one aggregate query over the matching class criteria.
public sealed record BenefitWork(int Pending, DateTime? OldestPending, int ToPay, decimal ToPayAmount, int ToHandOver = 0)
{
    /// <summary>
    /// Runs five separate aggregate queries, so the figures come from different reads and can
    /// disagree if requests change status in between.
    /// </summary>
    public static BenefitWork Count(Session session)
    {
        var c = CriteriaOperator.Parse("Count()");
        var pending = Convert.ToInt32(session.Evaluate<Benefit>(c, Benefit.PendingCriteria) ?? 0);
        // Min over an empty set gives null, which stays null here so no oldest date is reported
        // when nothing is pending.
        var oldest = session.Evaluate<Benefit>(CriteriaOperator.Parse("Min([ApplicationDate])"), Benefit.PendingCriteria) as DateTime?;
        var pay = Convert.ToInt32(session.Evaluate<Benefit>(c, Benefit.ToPayCriteria) ?? 0);
        // Sum over no rows gives null; falling back to 0m keeps the amount at zero rather than
        // failing the conversion.
        var payAmount = Convert.ToDecimal(session.Evaluate<Benefit>(CriteriaOperator.Parse("Sum([Amount])"), Benefit.ToPayCriteria) ?? 0m);
        var handover = Convert.ToInt32(session.Evaluate<Benefit>(c, Benefit.ToHandOverCriteria) ?? 0);
        return new BenefitWork(pending, oldest, pay, payAmount, handover);
    }

    public bool Any => Pending > 0 || ToPay > 0 || ToHandOver > 0;
}
