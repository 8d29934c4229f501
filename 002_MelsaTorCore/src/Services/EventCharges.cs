using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Accounting;
using MelsaTor.Core.Entities.Events;
using MelsaTor.Core.Entities.Transactors;

namespace MelsaTor.Core.Services {
    /// <summary>
    /// Keeps the <see cref="EventCharge"/> each participant owes for an event in step with the
    /// participant: created when an amount is owed, dated at the event's start, deleted when nothing
    /// is owed and no payment is linked to it, and removed with the participant.
    /// </summary>
    public static class EventCharges {

        //Calculates Owed
        public static decimal Owed(EventParticipant participant) {
            // A participant that is deleted, has no event, or belongs to a deleted or cancelled
            // event owes nothing, so its charge can be freed and removed.
            if (participant.IsDeleted || participant.EventId is not { IsDeleted: false, Status: not EventStatus.Cancelled } @event)
                return 0m;
            // A missing or negative amount counts as zero, so Owed is never below zero.
            return System.Math.Max(participant.Amount ?? 0m, 0m);
        }
        /// <summary>
        /// The due date is the event's start with the time dropped; with no event it falls back to
        /// today.
        /// </summary>
        private static System.DateTime Due(EventParticipant participant) => (participant.EventId?.DateStart ?? System.DateTime.Today).Date;

        // ── Eventcharge basic functions to get one per participant

        public static EventCharge? ChargeOf(EventParticipant participant) => participant.Charges.FirstOrDefault(charge => !charge.IsDeleted);

        /// Brings the participant's charge into step with the amount owed: creates one when asked to and
        /// something is owed, frees the payments beyond the amount into the given list, deletes a charge
        /// that owes nothing and has no linked payment, and otherwise updates its amount, due date and
        /// transactor.
        public static EventCharge Update(EventParticipant participant, List<Transaction> freed, bool create) {
            decimal owed = Owed(participant);
            EventCharge charge = ChargeOf(participant);

            if (charge is null) {
                // A charge is created only on request, only for a positive amount and only when
                // there is a transactor to bill.
                if (!create || (owed <= 0m) || participant.TransactorId is null)
                    return null;
                // A new charge has no payments yet, so nothing needs freeing on this path.
                charge = new EventCharge(participant.Session) { TransactorId = participant.TransactorId, Amount = owed, DateDue = Due(participant) };
                participant.Charges.Add(charge);
                return charge;
            }

            //Necessity of LIFO
            Free(charge, charge.Payments - owed, freed);

            // A charge that owes nothing is kept while a payment link remains, so the payment
            // history stays attached to it.
            if (owed <= 0m && !charge.InstallmentTransactions.Any(link => !link.IsDeleted)) {
                charge.Delete();
                return null;
            }
            charge.Amount = owed;
            charge.DateDue = Due(participant);
            charge.TransactorId = participant.TransactorId;
            return charge;
        }
        //Removing participant - Free all payments
        public static void Remove(EventParticipant participant) {
            Event @event = participant.EventId;
            // ToList copies the charges first, because deleting them while enumerating the live
            // collection would change it.
            foreach (EventCharge charge in participant.Charges.Where(charge => !charge.IsDeleted).ToList()) {
                //paid checks
                decimal paid = charge.Payments;
                if (paid > 0m)
                    @event?.RemovedPaid.Add(new EventChargeChange(participant, participant.TransactorId?.Header ?? string.Empty, charge.Amount, 0m, paid));
                Free(charge, paid, @event?.FreedPayments);
                charge.Delete();
            }
        }

        // Free the excess payments that are paid in charge of pay

        private static void Free(EventCharge charge, decimal excess, List<Transaction> freed) {
            //LIFO
            foreach (InstallmentTransaction link in charge.InstallmentTransactions.Where(link => !link.IsDeleted).OrderByDescending(link => link.TransactionId?.TransactionDate).ThenByDescending(link => link.InstallmentTransactionId).ToList()) {
                // Excess is zero or below when the charge is not overpaid, and then no link is
                // touched.
                if (excess <= 0m)
                    break;
                decimal amount = link.AllocatedAmount;
                if (link.TransactionId is not null)
                    freed?.Add(link.TransactionId);
                // A link fully covered by the excess is deleted; otherwise only the excess is
                // taken off it. With links 30 and 50 and an excess of 60, the 50 goes and the 30
                // becomes 20.
                if (amount <= excess) {
                    link.Delete();
                    excess -= amount;
                } else {
                    link.Amount = amount - excess;
                    excess = 0m;
                }
            }
        }

        // Event save

         // Difference between current and computed charges
        public static List<EventChargeChange> ForSave(Event @event) {
            // Lists only charges whose amount or due day differs from what is now owed;
            // participants without a charge are left out.
            var changes = @event.EventParticipants.Where(participant => !participant.IsDeleted).Select(participant => (participant, charge: ChargeOf(participant))).Where(p => p.charge is not null && (p.charge.Amount != Owed(p.participant) || p.charge.DateDue.Date != Due(p.participant))).Select(p => new EventChargeChange(p.participant, p.participant.TransactorId?.Header ?? string.Empty, p.charge.Amount, Owed(p.participant), p.charge.Payments)).ToList();
            // Removed participants have no charge left to compare, so their recorded changes are
            // added as they stand.
            changes.AddRange(@event.RemovedPaid); //add removed participants' charges for the linked installments
            return changes;
        }

        /// Reconciles the charge of every chosen change and applies the payment it freed. 
        public static void Apply(Event @event, IEnumerable<EventChargeChange> changes) {
            // Starts from the payments freed when participants were removed, so they are applied
            // with those freed here.
            List<Transaction> released = new(@event.FreedPayments);
            foreach (EventChargeChange change in changes.Where(change => !change.Participant.IsDeleted))
                Update(change.Participant, released, false)?.CreditApplied();
            ApplyCredit(released);
            // Both lists are cleared only after the credit is applied, so a second Apply does not
            // apply them again.
            @event.RemovedPaid.Clear();
            @event.FreedPayments.Clear();
        }

        /// Brings every participant's charge into step, creating the missing ones, and returns the number
        /// created, the number changed or removed, and the total already paid beyond what is owed.
        public static (int Created, int Changed, decimal Credited) ChargeAll(Event @event) {
            List<Transaction> released = [];
            int created = 0, changed = 0;
            decimal credited = 0m;
            foreach (EventParticipant participant in @event.EventParticipants.Where(participant => !participant.IsDeleted).ToList()) {
                EventCharge before = ChargeOf(participant);
                decimal? sum = before?.Amount;
                System.DateTime? date = before?.DateDue;
                decimal paid = before?.Payments ?? 0m;
                EventCharge charge = Update(participant, released, true);
                // Credited counts what was paid beyond the new amount. Paid 80 with 50 owed adds
                // 30; paid 40 adds nothing.
                credited += System.Math.Max(paid - Owed(participant), 0m);
                if (before is null) {
                    if (charge is not null)
                        created++;
                } else if (charge is null || charge.Amount != sum || charge.DateDue != date)
                    changed++;
            }
            ApplyCredit(released);
            return (created, changed, credited);
        }

        public static EventCharge ForPayment(EventParticipant participant) {
            List<Transaction> released = [];
            EventCharge charge = Update(participant, released, true);
            ApplyCredit(released);
            return charge;
        }

        /// <summary>
        /// Each member gets the whole list; Distinct keeps one member from getting it twice.
        /// </summary>
        private static void ApplyCredit(List<Transaction> freed) {
            foreach (Member member in freed.Select(payment => payment.TransactorId).OfType<Member>().Distinct().ToList())
                member.ApplyCredit(freed);
        }

        // Prefetches the charges of the saved participants and the payments linked to them
        public static void Load(Event @event) {
            // New participants are not yet stored, so there is nothing to prefetch for them.
            List<EventParticipant> saved = @event.EventParticipants.Where(participant => !@event.Session.IsNewObject(participant)).ToList();
            if (saved.Count == 0)
                return;
            Session session = @event.Session;
            session.PreFetch(session.GetClassInfo<EventParticipant>(), saved, "Charges");
            Installment.LoadPayments(session, saved.SelectMany(participant => participant.Charges).Cast<Installment>().ToList());
        }
    }
}
