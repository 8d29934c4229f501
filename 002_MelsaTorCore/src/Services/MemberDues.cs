using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using MelsaTor.Core.Entities.Accounting;
using MelsaTor.Core.Entities.Transactors;
using Framework.XPO;

namespace MelsaTor.Core.Services
{
    /// <summary>
    /// The dues a membership change would stop being owed (with their payments) and the
    /// services newly owed that have no due yet.
    /// </summary>
    public sealed class MemberDuesChange
    {
        internal MemberDuesChange(Member member, List<Subscription> noLongerDue, List<SubscriptionBatch> missing)
        {
            Member = member;
            NoLongerDue = noLongerDue.OrderBy(due => due.DateDue).ToList();
            Missing = missing.OrderBy(batch => batch.DateDue).ToList();
            Paid = NoLongerDue.Sum(due => due.Payments);
        }

        public Member Member { get; }
        /// <summary>Paid and open dues of months the member no longer owes.</summary>
        public IReadOnlyList<Subscription> NoLongerDue { get; }
        /// <summary>Services the member now owes that have no due yet.</summary>
        public IReadOnlyList<SubscriptionBatch> Missing { get; }
        public bool IsEmpty => NoLongerDue.Count == 0 && Missing.Count == 0;
        public decimal NoLongerDueAmount => NoLongerDue.Sum(due => due.Amount);
        /// <summary>The payments already made on the dues no longer owed.</summary>
        public decimal Paid { get; }
        public decimal MissingAmount => Missing.Sum(batch => batch.Amount);
    }

    /// <summary>
    /// The dues a member's entry and leaving dates imply, against what is in the database.
    /// Services no longer covered by the membership lose their dues; services newly covered
    /// get a due when they have none.
    /// </summary>
    public static class MemberDues
    {
        /// <summary>
        /// The difference between the saved membership days and the days the member now
        /// holds. The membership may not be saved yet: it is compared with the saved rows.
        /// </summary>
        public static MemberDuesChange ForDateChange(Member member)
        {
            // Saved and current periods are both ordered by start date, so an equal sequence means
            // no membership day changed and no dues are looked up at all.
            List<ValueTuple<DateTime, DateTime?>> saved = SavedPeriods(member);
            List<ValueTuple<DateTime, DateTime?>> current = member.Periods();
            if (saved.SequenceEqual(current))
            {
                return new MemberDuesChange(member, new List<Subscription>(), new List<SubscriptionBatch>());
            }

            // Every service is checked, not only those near the changed dates, because a period
            // can move across any month.
            List<SubscriptionBatch> services = new XPCollection<SubscriptionBatch>(member.Session).ToList();
            List<Subscription> now = DuesOf(member);
            List<Subscription> noLongerDue = [];
            List<SubscriptionBatch> missing = [];
            foreach (SubscriptionBatch batch in services)
            {
                // A month already covered before and after the change, or covered by neither,
                // gives no entry: only months that change side matter.
                bool wasCovered = saved.Any(period => Member.Covers(period, batch.DateDue));
                bool covered = current.Any(period => Member.Covers(period, batch.DateDue));
                // Dues are matched on the service object itself, which holds because both come
                // from the same session.
                List<Subscription> dues = now.Where(due => ReferenceEquals(due.SubscriptionBatchId, batch)).ToList();
                if (wasCovered && !covered)
                {
                    noLongerDue.AddRange(dues);                                         // the member no longer owes this month
                }
                else if (!wasCovered && covered && dues.Count == 0)
                {
                    missing.Add(batch);                                                 // the member owes this month and has no invoice
                }
            }
            return new MemberDuesChange(member, noLongerDue, missing);
        }

        /// <summary>The membership days in the database, as they are now.</summary>
        private static List<ValueTuple<DateTime, DateTime?>> SavedPeriods(Member member)
        {
            // A member not yet saved has no saved days, so every covered service counts as newly
            // owed.
            if (member.IsNew())     // no row in the database yet
            {
                return new List<ValueTuple<DateTime, DateTime?>>();
            }
            // BeforeTransaction reads the rows as stored, ignoring unsaved edits in this session,
            // which gives the old side of the comparison.
            List<ValueTuple<DateTime, DateTime?>> periods = new XPCollection<MembershipPeriod>(PersistentCriteriaEvaluationBehavior.BeforeTransaction,
                                                                                                member.Session,
                                                                                                CriteriaOperator.Parse("[TransactorId.TransactorId] = ?", member.TransactorId))
                                                                .Select(period => period.SavedDates())
                                                                .OfType<ValueTuple<DateTime, DateTime>>()
                                                                .Select(period => new ValueTuple<DateTime, DateTime?>(period.Item1.Date, period.Item2.Date))
                                                                .ToList();
            (DateTime? registerDate, DateTime? unRegisterDate) = member.SavedDates();
            if (registerDate != null)
            {
                periods.Add(new ValueTuple<DateTime, DateTime?>(registerDate.Value.Date, unRegisterDate?.Date));  // the member's own registration
            }
            // Sorted by start so that the list compares in order with the member's current
            // periods.
            return periods.OrderBy(period => period.Item1).ToList();
        }

        /// <summary>Puts the dues and the invoices in place after a member is saved.</summary>
        public static void Apply(MemberDuesChange change, bool addMissing)
        {
            Member member = change.Member;
            List<Transaction> deleted = [];
            foreach (Subscription due in change.NoLongerDue)
            {
                // The installments are copied to a list first because deleting them changes the
                // collection being walked.
                foreach (InstallmentTransaction installment in due.InstallmentTransactions.ToList())
                {
                    // The payment transactions are kept so the member's credit can take them back
                    // after their installments are gone.
                    if (installment.TransactionId != null)
                    {
                        deleted.Add(installment.TransactionId);
                    }
                    installment.Delete();
                }
                due.Delete();
            }
            if (addMissing)
            {
                foreach (SubscriptionBatch batch in change.Missing)
                {
                    Subscription due = new(member.Session)
                    {
                        SubscriptionBatchId = batch,
                        TransactorId = member,
                        Amount = batch.Amount,
                        DateDue = batch.DateDue
                    };
                    // Open credit is applied to the new due before it is saved.
                    due.CreditApplied();
                    due.Save();
                }
            }
            // Runs even when no missing due is added, so payments freed by the deleted dues still
            // return to the member's credit.
            member.ApplyCredit(deleted);
            SubscriptionBatch.StatisticsChanged();
        }

        private static CriteriaOperator AfterLeavingCriteria()
        {
            string service = $"[{nameof(Subscription.SubscriptionBatchId)}.{nameof(SubscriptionBatch.DateDue)}]";
            string register = $"[{nameof(Subscription.TransactorId)}.<{nameof(Member)}>{nameof(Member.RegisterDate)}]";
            string unRegister = $"[{nameof(Subscription.TransactorId)}.<{nameof(Member)}>{nameof(Member.UnRegisterDate)}]";
            string tied = $"[{nameof(Subscription.TransactorId)}.{nameof(Transactor.TransactorId)}] = ^.[{nameof(Subscription.TransactorId)}.{nameof(Transactor.TransactorId)}]";
            string due = $"^.{service}";
            string services = $"[{nameof(Subscription.SubscriptionBatchId)}] Is Not Null";
            // A due falls outside the own registration when there is no entry date, it lies before
            // entry, or it lies on or after leaving; leaving is exclusive.
            string left = $"Not ({register} Is Not Null And {register} <= {service} And ({unRegister} Is Null Or {unRegister} > {service}))";
            // The due must also lie outside every period of the same member; ^ refers to the due
            // being tested, and DateTo is exclusive as well.
            string gapped = $"Not [<{nameof(MembershipPeriod)}>][{tied} And [{nameof(MembershipPeriod.DateFrom)}] <= {due} And [{nameof(MembershipPeriod.DateTo)}] > {due}]";
            // Dues dated before any membership start are left out: the member must have entered,
            // by registration or by a period, on or before the service date.
            string entered = $"({register} <= {service} Or [<{nameof(MembershipPeriod)}>][{tied} And [{nameof(MembershipPeriod.DateFrom)}] <= {due}])";
            return CriteriaOperator.Parse($"{services} And {left} And {gapped} And {entered}");
        }

        /// <summary>Dues of services the member owes while no longer their member.</summary>
        public static (int Count, int Members, decimal Total) CountAfterLeaving(Session session)
        {
            XPView view = new(session, typeof(Subscription))
            {
                Criteria = AfterLeavingCriteria()
            };
            // Only the member key and amount are fetched, so counting needs no full objects.
            view.AddProperty("Member", $"[{nameof(Subscription.TransactorId)}.{nameof(Transactor.TransactorId)}]");
            view.AddProperty("Amount", $"[{nameof(Subscription.Amount)}]");
            var dues = view.Cast<DevExpress.Xpo.ViewRecord>().ToList();
            return (dues.Count, dues.Select(due => due["Member"]).Distinct().Count(),
                    dues.Sum(due => Convert.ToDecimal(due["Amount"] ?? decimal.Zero)));
        }

        /// <summary>
        /// The dues of services owed while the member is no longer one, unpaid and paid,
        /// per member, with their payments loaded.
        /// </summary>
        public static List<MemberDuesChange> AfterLeaving(Session session)
        {
            List<Subscription> dues = new XPCollection<Subscription>(session, AfterLeavingCriteria()).ToList();
            // Payments are loaded in one go for all dues, so Paid in each change needs no query
            // per due.
            Installment.LoadPayments(session, dues.Cast<Installment>().ToList());
            // Grouping by member gives one change per member, holding all their dues in every
            // month of membership left; nothing is ever missing here.
            return dues.GroupBy(due => (Member)due.TransactorId)
                       .Select(member => new MemberDuesChange(member.Key, member.ToList(), new List<SubscriptionBatch>()))
                       .OrderBy(change => change.Member.Header)
                       .ToList();
        }

        private static List<Subscription> DuesOf(Member member)
        {
            if (member.IsNew())
            {
                return new List<Subscription>();
            }
            Session session = member.Session;
            // InTransaction includes dues added or deleted in this session but not yet saved, so
            // the current state is compared.
            List<Subscription> dues = new XPCollection<Subscription>(PersistentCriteriaEvaluationBehavior.InTransaction,
                                                                     session,
                                                                     CriteriaOperator.Parse("[TransactorId.TransactorId] = ? And [SubscriptionBatchId] Is Not Null",
                                                                     member.TransactorId)).ToList();
            // Dues not yet saved have no stored payments and are left out of the payment load.
            Installment.LoadPayments(session, dues.Where(due => !session.IsNewObject(due)).Cast<Installment>().ToList());
            return dues;
        }
    }
}
