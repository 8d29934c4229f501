/*
 * Builds a member's account summary from the database: two unpaid installment sums, the member's
 * credit, and the date and amount of the latest incoming cash payment.
 */
using System;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Accounting;
using MelsaTor.Core.Entities.Transactors;

namespace MelsaTor.Core.Services {
    public sealed record MemberAccount(decimal Owed, decimal Upcoming, decimal Credit, (DateTime Date, decimal Amount)? LastPayment) {
        public static MemberAccount Load(Session session, int memberId) {
            decimal owed = Installment.SumUnpaidOf(session, memberId, true).Item2;
            decimal upcoming = Installment.SumUnpaidOf(session, memberId, false).Item2;
            // A missing member gives zero credit instead of failing.
            decimal credit = session.GetObjectByKey<Member>(memberId)?.GetCredit() ?? 0m;  //member's credit

            CriteriaOperator byMember = CriteriaOperator.Parse("[TransactorId.TransactorId] = ? AND [TransactionType] = ? AND [Amount] > 0",memberId, TransactionType.CashIn);
            XPCollection<Transaction> payments = new XPCollection<Transaction>(session, byMember, new SortProperty("TransactionDate", DevExpress.Xpo.DB.SortingDirection.Descending), new SortProperty("TransactionId", DevExpress.Xpo.DB.SortingDirection.Descending));
            // Sorting by date, then id, both descending, and keeping one row returns only the
            // latest payment, with the highest id winning a date tie. No match leaves LastPayment
            // null.
            payments.TopReturnedObjects = 1;
            Transaction last = payments.FirstOrDefault();

            return new MemberAccount(owed, upcoming, credit, last is { } ? (last.TransactionDate, last.Amount) : null);
        }
    }
}
