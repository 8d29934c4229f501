/*
 * Extends the framework transactor with collections of message recipients, installments,
 * transactions, requests and request history, and adds payment logic over installments.
 * GetUnpaidDebts sums what remains on installments due by a date. AllocatePayment spreads an
 * amount over installments with a positive remainder, earliest due date first. CalculatePayment
 * turns that split into cash-in Transaction objects and InstallmentTransaction links in the given
 * session. It returns them together with error messages instead of throwing.
 */
using DevExpress.Xpo;
using Framework.Entities.Transactors;
using MelsaTor.Core.Entities.Accounting;
using MelsaTor.Core.Entities.Messages;
using MelsaTor.Core.Entities.Requests;
using MelsaTor.Core.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using Framework.Attributes;
using MelsaTor.Core.Common.Enums;

namespace MelsaTor.Core.Entities.Transactors {

    /// <summary>
    /// Stored in the parent table shared with TransactorCore, not in a separate table.
    /// </summary>
    [MapInheritance(MapInheritanceType.ParentTable)]
    public class TransactorBase : TransactorCore {
        [Association("FK_tblMessageRecipient_tblTransactor"), DelayedAttribute(true)]
        public XPCollection<MessageRecipient> MessageRecipients => GetCollection<MessageRecipient>(nameof(MessageRecipients));

        [Association("FK_tblInstallment_tblTransactor"), DelayedAttribute(true)]
        public XPCollection<Core.Entities.Accounting.Installment> Installments => GetCollection<Core.Entities.Accounting.Installment>(nameof(Installments));

        [Association("FK_tblTransaction_tblTransactor"), DelayedAttribute(true)]
        public XPCollection<Transaction> Transactions => GetCollection<Transaction>(nameof(Transactions));
        /// <summary>
        /// Non-persistent and 0 at this level; it is virtual so derived types can supply their own
        /// value.
        /// </summary>
        [NonPersistent]
        public virtual decimal UnpaidDebts => 0;      
        // CRM: Request associations for customer history
        [Association("FK_tblRequest_tblTransactor"), DelayedAttribute(true)]
        public XPCollection<Request> Requests => GetCollection<Request>(nameof(Requests));

        [Association("FK_tblRequestHistory_tblTransactor"), DelayedAttribute(true)]
        public XPCollection<RequestHistory> RequestHistory => GetCollection<RequestHistory>(nameof(RequestHistory));
        public TransactorBase() { }
        public TransactorBase(Session session) : base(session) { }


        /// <summary>
        /// Unlike AllocatePayment, this does not drop installments whose Remain is zero or
        /// negative, so a negative Remain lowers the total.
        /// </summary>
        public decimal GetUnpaidDebts(DateTime? dateUntil = null) {
            DateTime date = dateUntil ?? DateTime.Today;

            return Installments
                .Where(i => i.DateDue <= date)
                .Sum(i => i.Remain);
        }


        /// <summary>
        /// Remain is read once into each tuple. For example, remains 30 (Jan), 50 (Feb) and 40
        /// (Mar) with an amount of 70 give (Jan, 30) and (Feb, 40), and March is left out. An
        /// amount of zero gives an empty list.
        /// </summary>
        public static List<(Installment Installment, decimal AllocatedAmount)> AllocatePayment(
           IEnumerable<Installment> installments, decimal fullAmount) {

            var debts = installments
                .Select(i => (Installment: i, Remain: i.Remain))
                .Where(i => i.Remain > 0)
                .OrderBy(i => i.Installment.DateDue)
                .ToList();

            // Null means the positive debts are smaller than the amount, and CalculatePayment
            // relies on this to detect overpayment.
            if (debts.Sum(i => i.Remain) < fullAmount) {
                return null;
            }
            var result = new List<(Installment, decimal)>();
            decimal remainingToAllocate = fullAmount;

            foreach (var debt in debts) {
                var (installment, remainingDebt) = debt;
                if (remainingToAllocate <= 0) {
                    break;
                }

                decimal allocatedAmount = Math.Min(remainingDebt, remainingToAllocate);
                result.Add((installment, allocatedAmount));
                remainingToAllocate -= allocatedAmount;
            }
            return result;
        }

        public (List<Transaction>, List<InstallmentTransaction>, List<string> errors) CalculatePayment(
        decimal fullAmount,
        DateTime transactionDate,
        string invoiceNo,
        Session session,
        IEnumerable<Installment>installments = null,
        string notes = null,
        bool keepUnallocated = false,
         Bank bank=null) {

            List<Transaction> transactions = [];
            List<InstallmentTransaction> installmentTransactions = [];
            List<string> errors = new();
            // Every transaction built here is CashIn for this transactor and shares the date,
            // invoice number and bank. Only the amount and notes differ.
            Transaction t(decimal amount, string paymentNotes) {
                return new Transaction(session) {
                    TransactionType = TransactionType.CashIn,
                    TransactorId = this,
                    TransactionDate = transactionDate,
                    InvoiceNo = invoiceNo,
                    Notes = paymentNotes,
                    Amount = amount,
                    BankId = bank
                };
            }

            // With keepUnallocated, a negative amount becomes a single correction transaction with
            // no installment links. Without it, AllocatePayment breaks at once and three empty
            // lists come back.
            if (fullAmount<0 & keepUnallocated) {
                transactions.Add(t(fullAmount, Generic.PaymentCorrectionNote));
                return (transactions, installmentTransactions, errors);

            }

            // Passed-in installments replace the transactor's own collection. ToList materializes
            // them once because they are enumerated several times.
            var debts = (installments?? Installments).ToList();

            var paymentAllocations = AllocatePayment(debts, fullAmount);

            if (paymentAllocations == null) {
                if (!keepUnallocated) {
                    errors.Add(string.Format(Generic.DebtsAreLessThatPayment, Header, fullAmount ));
                        return (transactions, installmentTransactions, errors);
                }
                // Overpayment with keepUnallocated settles every positive remain in full and books
                // the excess as a separate credit transaction. For example, remains 30 and 50 with
                // an amount of 100 give 30, 50 and a credit of 20.
                decimal totalToPay = debts
                    .Select(i => i.Remain)
                    .Where(remain => remain > 0)
                    .Sum();
                paymentAllocations = AllocatePayment(debts, totalToPay);
               decimal  CreditAmount = fullAmount - totalToPay;
                paymentAllocations.ForEach(item => {                   
                    var transaction = t( item.AllocatedAmount, notes);
                    transaction.AccountingCategoryId = item.Installment.IncomeAccount;
                    transactions.Add(transaction);
                    installmentTransactions.Add(new InstallmentTransaction(session) {
                        InstallmentId = item.Installment,
                        TransactionId = transaction
                    });
                });
                if (CreditAmount > 0) {
                    transactions.Add(t(CreditAmount, Generic.PaymentCreditNote));
                }
                return (transactions, installmentTransactions, errors);
            }
            // Normal path: each allocation becomes one transaction booked to that installment's
            // income account and linked to it through an InstallmentTransaction.
            paymentAllocations.ForEach(item => {
                var transaction = t(item.AllocatedAmount, notes);
                 transaction.AccountingCategoryId = item.Installment.IncomeAccount;
                transactions.Add(transaction);
                installmentTransactions.Add(new InstallmentTransaction(session) {
                    InstallmentId = item.Installment,
                    TransactionId = transaction
                });
            });
            

            return (transactions, installmentTransactions, errors);
        }


    }


}
