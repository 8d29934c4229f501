using System;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using Framework;
using Framework.Functions;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Accounting;

namespace MelsaTor.Core.Services
{
    /// <summary>How many vouchers wait for approval, when the oldest of them
    /// was issued, and how many of them wait on the caller.</summary>
    public sealed record VoucherApprovals(int Waiting, DateTime? Oldest, int? WaitingForYou)
    {
        public static VoucherApprovals Count(Session session, int? userTransactorId)
        {
            var count = CriteriaOperator.Parse("Count()");
            // A null count is read as none.
            var waiting = Convert.ToInt32(session.Evaluate<Voucher>(count, Voucher.WaitingCriteria) ?? 0);
            // Oldest stays null when nothing is waiting.
            var oldest = session.Evaluate<Voucher>(CriteriaOperator.Parse("Min([DateIssued])"),
                Voucher.WaitingCriteria) as DateTime?;

            var theirs = Voucher.WaitingForCriteria(GenericFunctions.GetCustomer(session), userTransactorId);
            // When no criteria come back for the caller, WaitingForYou is null rather than zero,
            // so the figure can be left out instead of showing nought.
            var forYou = !ReferenceEquals(theirs, null) ? Convert.ToInt32(session.Evaluate<Voucher>(count, theirs) ?? 0) : (int?)null;

            return new VoucherApprovals(waiting, oldest, forYou);
        }
    }

    /// <summary>One entry in the What's new menu.</summary>
    public sealed class WhatsNewItem
    {
        /// <summary>
        /// Empty rather than null, so the menu can show an entry without null checks.
        /// </summary>
        public string Title { get; init; } = "";
        public string Detail { get; init; } = "";
        public WhatsNewKind Kind { get; init; }
        public string Time { get; init; } = "";

        /// <summary>Whether the entry carries a detail line.</summary>
        public bool HasDetail => !string.IsNullOrWhiteSpace(Detail);
    }
}
