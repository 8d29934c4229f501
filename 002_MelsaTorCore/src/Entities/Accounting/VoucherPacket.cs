/*
 * Stores a packet of vouchers linked to one transactor and turns it into installment schedules at
 * two levels. One schedule is owed to the transactor for the whole packet, net of commission. Each
 * voucher not yet charged gets its own schedule for its member. CreateInstallments validates first
 * and stops after logging any errors, builds the transactor schedule only when the packet has
 * none, then builds the member schedules, and finally commits or drops the session's pending
 * changes depending on cancellation. The two delete operations undo each level separately and
 * commit after every item.
 */
using DevExpress.Xpo;
using Framework;
using Framework.Attributes;
using Framework.BatchOperations;
using Framework.Entities.Customers;
using Framework.Entities.Filters;
using Framework.Enums;
using Framework.Functions;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Customers;
using MelsaTor.Core.Entities.Transactors;
using MelsaTor.Core.Localization.Entities.Accounting;
using Framework.XPO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MelsaTor.Core.Entities.Accounting
{
    [Persistent("dbo.tblVoucherPacket")]
    [OptimisticLocking(false), DeferredDeletion(false)]
    [ClassSettings(false, "SvgImages/Icon Builder/Shopping_Package.svg", nameof(DateReturned))]
    [LicensedModule("vouchers"), HelpPage("voucher", "packet")]
    public class VoucherPacket : NumberedDBItem
    {
        #region Fields
        #endregion

        #region Properties

        /// <summary>
        /// Exposes the base RecordId as the table key; both accessors pass straight through to it.
        /// </summary>
        [Key(true), MemberDesignTimeVisibility(false)]
        public int VoucherPacketId
        {
            get => RecordId;
            set => RecordId = value;
        }

        /// <summary>
        /// The row id and display name named in PropertySettings are the non-persistent
        /// TransactorRowId and TransactorName at the end of this class, which resolve and show this
        /// reference.
        /// </summary>
        [Lookup(DisplayProperty = nameof(Transactor.FullName),
            NameAttributes = "[NonPersistent][MemberDesignTimeVisibility(false)][PropertySettings(gridVisible: false)]")]
        [PropertySettings(nameof(TransactorRowId), nameof(TransactorName), true, true, gridColWidth: 999)]
        public Transactor TransactorId { get => GetPropertyValue<Transactor>(); set => SetPropertyValue(value); }

        [LocalizedDescription(nameof(DateReturned), typeof(MelsaTor.Core.Localization.Entities.Accounting.VoucherPacket))]
        [PropertySettings("", null, true, true, false, false, false, 0, DevExpress.Data.ColumnSortOrder.Descending, gridColWidth: 999)]
        public DateTime DateReturned { get => GetPropertyValue<DateTime>(); set => SetPropertyValue(value); }

        [PropertySettings(gridColWidth: 999)]
        public VoucherPacketStatus Status { get => GetPropertyValue<VoucherPacketStatus>(); set => SetPropertyValue(value); }

        [LocalizedDescription(nameof(VoucherCount), typeof(MelsaTor.Core.Localization.Entities.Accounting.VoucherPacket))]
        [PropertySettings(gridColWidth: 999)]
        public int? VoucherCount { get => GetPropertyValue<int?>(); set => SetPropertyValue(value); }

        [LocalizedDescription(nameof(VoucherAmountUsed), typeof(MelsaTor.Core.Localization.Entities.Accounting.VoucherPacket))]
        [PropertySettings(gridColWidth: 999)]
        public decimal? VoucherAmountUsed { get => GetPropertyValue<decimal?>(); set => SetPropertyValue(value); }

        [LocalizedDescription(nameof(VoucherCommission), typeof(MelsaTor.Core.Localization.Entities.Accounting.VoucherPacket))]
        [PropertySettings(gridColWidth: 999)]
        public decimal? VoucherCommission { get => GetPropertyValue<decimal?>(); set => SetPropertyValue(value); }

        [NonPersistent,
            LocalizedDescription(nameof(AmountToPay), typeof(MelsaTor.Core.Localization.Entities.Accounting.VoucherPacket))]
        [PropertySettings(gridColWidth: 999)]
        public decimal? AmountToPay
        {
            // Null unless both stored values are set. For example, 1000 used and 124 commission
            // give 876, the same net total that AddTransactorInstallments splits into
            // installments.
            get
            {
                var a = VoucherAmountUsed;
                var b = VoucherCommission;
                return a.HasValue && b.HasValue ? a.Value - b.Value : null;
            }
        }

        [LocalizedDescription(nameof(InstallmentCount), typeof(MelsaTor.Core.Localization.Entities.Accounting.VoucherPacket))]
        [PropertySettings(gridColWidth: 999)]
        public int? InstallmentCount { get => GetPropertyValue<int?>(); set => SetPropertyValue(value); }

        [LocalizedDescription(nameof(InstallmentAmount), typeof(MelsaTor.Core.Localization.Entities.Accounting.VoucherPacket))]
        [PropertySettings(gridColWidth: 999)]
        public decimal? InstallmentAmount { get => GetPropertyValue<decimal?>(); set => SetPropertyValue(value); }

        [Association("FK_tblVoucher_tblVoucherPacket"), Delayed(true)]
        public XPCollection<Voucher> Vouchers => GetCollection<Voucher>();

        [Association("FK_tblVoucherPacketInstallment_tblVoucherPacket"), Delayed(true)]
        public XPCollection<VoucherPacketInstallment> Installments => GetCollection<VoucherPacketInstallment>();

        #endregion

        #region Calculated Properties

        /// <summary>
        /// Fixed day/month/year text, used by Header and independent of the current culture.
        /// </summary>
        [NonPersistent]
        public string DateReturnedString => this.DateReturned.ToString("dd/MM/yyyy");

        /// <summary>
        /// When no transactor is set, the header is just a leading space and the date.
        /// </summary>
        public override string Header => $"{this.TransactorId?.Header} {this.DateReturnedString}";

        #endregion

        #region Constructors

        public VoucherPacket()
        {
            // Only new objects get today's date; objects being loaded keep their stored date.
            if (!IsLoading)
            {
                this.DateReturned = DateTime.Now;
            }
        }

        public VoucherPacket(Session session)
            : base(session)
        {
            if (!IsLoading)
            {
                this.DateReturned = DateTime.Now;
            }
        }

        #endregion

        #region Operations

        /// <summary>
        /// Returns a localized message once any packet installment exists, and null otherwise.
        /// </summary>
        public string? GetEditError()
        {
            if (this.Installments.Count > 0)
            {
                return MelsaTor.Core.Localization.Entities.Accounting.VoucherPacket.VoucherPacketAlreadyHasInstallments;
            }

            return null;
        }

        public void CreateInstallments(OperationContext? context = null)
        {
            context ??= OperationContext.None;

            // All problems are collected and logged before anything is built, so a packet with any
            // error creates no installments at all.
            var errors = GetInstallmentErrors();
            if (errors.Count > 0)
            {
                errors.ForEach(error => context.Log(new OperationLogMessage(NotificationType.Error, error)));
                return;
            }

            // On a rerun, for example after more vouchers were added, the packet already has its
            // schedule, so only member installments for vouchers not yet charged are added.
            if (this.Installments.Count == 0)
            {
                AddTransactorInstallments(context);
            }

            AddMemberInstallments(context);
            var session = this.Session as DBItemSession;
            // Saves made above are not committed here when cancelled; the session's uncommitted
            // changes are dropped instead.
            if (context.IsCancellationRequested)
            {
                session!.DropChanges();
                return;
            }

            session!.CommitChanges();
        }

        private List<string> GetInstallmentErrors()
        {
            var rtn = new List<string>();
            // With no vouchers, further checks are pointless, so this is returned alone.
            if (this.Vouchers.Count == 0)
            {
                rtn.Add(MelsaTor.Core.Localization.Entities.Accounting.VoucherPacket.VoucherPacketHasNoVouchers);
                return rtn;
            }

            // True when the packet has no installments yet, meaning the transactor schedule still
            // has to be built.
            var hasTransactorInstallments = this.Installments.Count == 0;
            var unchargedVouchers = this.Vouchers.Where(v => !v.IsCharged).ToList();
            // The packet schedule exists and every voucher is charged, so there is nothing left to
            // create.
            if (hasTransactorInstallments == false && unchargedVouchers.Count == 0)
            {
                rtn.Add(MelsaTor.Core.Localization.Entities.Accounting.VoucherPacket.VoucherPacketAlreadyHasInstallments);
                return rtn;
            }

            if (hasTransactorInstallments)
            {
                // The pattern is true when the installment count is null, zero or negative, so it
                // catches both a missing value and an unusable one.
                if (this.TransactorId?.VoucherInstallments is not > 0 || this.TransactorId?.VoucherCommission == null)
                {
                    rtn.Add(string.Format(MelsaTor.Core.Localization.Entities.Accounting.VoucherPacket.InstallmentTransactorDefinitionNotFound, this.TransactorId?.Header));
                }
            }

            // This checks every voucher, charged or not, because the transactor total sums all
            // voucher amounts.
            this.Vouchers.Where(v => v.AmountUsed.HasValue == false).ToList().ForEach(v =>
                rtn.Add(string.Format(MelsaTor.Core.Localization.Entities.Accounting.VoucherPacket.VoucherAmountUsedIsNull, v.RegCode)));
            // Each uncharged voucher needs a member definition matching its amount, which
            // AddMemberInstallments later looks up the same way.
            unchargedVouchers.Where(v =>
                    v.AmountUsed.HasValue &&
                    MemberVoucherInstallmentDefinition.GetByAmount(this.Session, (decimal)v.AmountUsed) == null).ToList()
                .ForEach(v =>
                    rtn.Add(string.Format(MelsaTor.Core.Localization.Entities.Accounting.VoucherPacket.InstallmentDefinitionNotFound, v.RegCode, v.AmountUsed)));

            return rtn;
        }

        /// <summary>
        /// Relies on GetInstallmentErrors having confirmed that the transactor's installment count
        /// and commission exist and that no voucher amount is null, which the null-forgiving reads
        /// below assume.
        /// </summary>
        private void AddTransactorInstallments(OperationContext context)
        {
            var installmentsCount = this.TransactorId.VoucherInstallments!.Value;
            // A positive start month on the transactor wins; otherwise the customer setting is
            // used, and 0 if there is no customer, which starts the schedule in the return month.
            var startMonth = this.TransactorId.VoucherInstallmentsStartMonth > 0
                ? this.TransactorId.VoucherInstallmentsStartMonth!.Value
                : GenericFunctions.GetCustomer(this.Session)?.VoucherTransactorInstallmentStartMonth ?? 0;
            var commissionPercentage = this.TransactorId.VoucherCommission!.Value;
            var dateFirst = DateReturned.AddMonths(startMonth);
            var totalAmount = this.Vouchers.Sum(v => v.AmountUsed)!.Value;
            // The commission is the percentage of the total multiplied by Constants.VAT, rounded
            // to cents away from zero. For example, a total of 1000 at 10% gives 100 times that
            // factor.
            var commissionAmount =
                Math.Round(totalAmount * commissionPercentage / 100m * Constants.VAT, 2, MidpointRounding.AwayFromZero);

            // Each schedule item carries the due date in Item1 and the amount in Item2, as the
            // assignments below show.
            InstallmentSchedule
                .Build(totalAmount - commissionAmount, installmentsCount, dateFirst)
                .ForEach(item =>
                {
                    var installment = new VoucherPacketInstallment(this.Session)
                    {
                        VoucherPacketId = this,
                        TransactorId = this.TransactorId,
                        Amount = item.Item2,
                        DateDue = item.Item1
                    };
                    installment.Save();
                    context.Log(new OperationLogMessage(NotificationType.Information,
                        string.Format(MelsaTor.Core.Localization.Entities.Accounting.VoucherPacket.PacketInstallmentCreated, installment.Amount, installment.DateDueString)));
                });

            // These summary fields are filled only here and cleared only by
            // DeleteInstallmentsTransactor.
            this.VoucherCount = this.Vouchers.Count;
            this.VoucherAmountUsed = this.Vouchers.Sum(v => v.AmountUsed);
            this.VoucherCommission = commissionAmount;
            this.InstallmentCount = this.Installments.Count;
            // Stores the largest single installment rather than a sum.
            this.InstallmentAmount = this.Installments.Max(i => i?.Amount);
            this.Status = VoucherPacketStatus.InstallmentsCreated;
            this.Save();
        }

        public void DeleteInstallmentsTransactor(OperationContext? context = null)
        {
            context ??= OperationContext.None;
            var session = this.Session as DBItemSession;
            if (session == null)
            {
                return;
            }

            // A single installment with any transaction blocks deletion of the whole schedule.
            var hasPayments = this.Installments.FirstOrDefault(i => i.InstallmentTransactions.Any()) != null;
            if (hasPayments)
            {
                context.Log(
                    new OperationLogMessage(NotificationType.Error,
                        MelsaTor.Core.Localization.Entities.Accounting.VoucherPacket.CannotDeleteInstallmentsDueToPayment));
                return;
            }

            var currentItem = 0;
            var totalItems = this.Installments.Count;
            this.Installments.DeleteObjectOnRemove = true;
            // The loop runs over a copy because deleting changes the association collection.
            // Returning inside the lambda only skips one item, so after cancellation the remaining
            // items are passed over without work.
            this.Installments.ToList().ForEach(installment =>
            {
                if (context.IsCancellationRequested)
                {
                    return;
                }

                context.ReportProgress(++currentItem, totalItems);
                context.Log(new OperationLogMessage(NotificationType.Information,
                    string.Format(MelsaTor.Core.Localization.Entities.Accounting.VoucherPacket.DeletingInstallment,
                        installment.Header)));
                installment.Delete();
                // Committing per installment means a cancelled run keeps the deletions already
                // made.
                session.CommitChanges();
            });

            // On cancellation the summary fields and status stay as they were, even if some
            // installments are already gone.
            if (context.IsCancellationRequested)
            {
                return;
            }

            this.VoucherCount = null;
            this.VoucherAmountUsed = null;
            this.VoucherCommission = null;
            this.InstallmentCount = null;
            this.InstallmentAmount = null;
            // Returns the packet to the Returned status, so CreateInstallments can build the
            // transactor schedule again.
            this.Status = VoucherPacketStatus.Returned;
            session.CommitChanges();
        }

        private void AddMemberInstallments(OperationContext context)
        {
            var customer = GenericFunctions.GetCustomer(this.Session);
            var currentItem = 0;
            var totalItems = this.Vouchers.Count;
            this.Vouchers.ToList().ForEach(voucher =>
            {
                if (context.IsCancellationRequested)
                {
                    return;
                }

                context.ReportProgress(++currentItem, totalItems);

                // Charged vouchers are logged and skipped, which lets reruns add only new
                // vouchers.
                if (voucher.IsCharged)
                {
                    context.Log(new OperationLogMessage(NotificationType.Information,
                        $"{MelsaTor.Core.Localization.Entities.Accounting.VoucherPacket.VoucherAlreadyHasInstallments} {voucher.RegCode}"));
                    return;
                }

                // Validation has already rejected null amounts, so the fallback to 0 does not
                // normally apply here.
                var amount = voucher.AmountUsed ?? 0m;
                // The definition was checked by GetInstallmentErrors for every uncharged voucher
                // with an amount, so it is expected to be found.
                var definition = MemberVoucherInstallmentDefinition.GetByAmount(this.Session, amount)!;
                var dateFirst = DateReturned.AddMonths(customer!.VoucherMemberInstallmentStartMonth);

                InstallmentSchedule
                    .Build(amount, definition.Installments, dateFirst)
                    .ForEach(item =>
                    {
                        var installment = new VoucherInstallment(this.Session)
                        {
                            VoucherId = voucher,
                            TransactorId = voucher.TransactorId,
                            Amount = item.Item2,
                            DateDue = item.Item1
                        };
                        installment.Save();
                        context.Log(new OperationLogMessage(NotificationType.Information,
                            string.Format(MelsaTor.Core.Localization.Entities.Accounting.VoucherPacket.InstallmentCreated,
                                installment.Amount, installment.DateDueString, voucher.RegCode)));
                    });

                // Marking the voucher is what makes later runs and the validation treat it as
                // charged.
                voucher.Status = VoucherStatus.InstallmentsCreated;
                voucher.Save();
            });

            if (context.IsCancellationRequested)
            {
                return;
            }

            // Credit is applied once per distinct member, only after all vouchers were processed
            // without cancellation, and a message is logged only when a positive amount was
            // applied.
            this.Vouchers.Select(v => v.TransactorId).Where(t => t is not null).Distinct().ToList().ForEach(member =>
            {
                var credit = member!.ApplyCredit();
                if (credit > 0m)
                {
                    context.Log(new OperationLogMessage(NotificationType.Information,
                        string.Format(MelsaTor.Core.Localization.Generic.CreditApplied, member.Header,
                            credit.ToString("N2"))));
                }
            });
        }

        /// <summary>
        /// Delegates to each voucher's own DeleteInstallments and commits after each voucher.
        /// Packet summary fields and status are left untouched.
        /// </summary>
        public void DeleteInstallmentsMember(OperationContext? context = null)
        {
            context ??= OperationContext.None;
            var session = this.Session as DBItemSession;
            if (session == null)
            {
                return;
            }

            var currentItem = 0;
            var totalItems = this.Vouchers.Count;

            this.Vouchers.ToList().ForEach(voucher =>
            {
                if (context.IsCancellationRequested)
                {
                    return;
                }

                context.ReportProgress(++currentItem, totalItems);
                voucher.DeleteInstallments(context);
                session.CommitChanges();
            });
        }

        #endregion


        #region Class Functions

        public static List<GridViewFilterItem> GridFilters
        {
            get
            {
                var rtn = new List<GridViewFilterItem>();
                // Builds one grid filter per status value, each matching rows whose Status equals
                // that value.
                Enum.GetValues(typeof(VoucherPacketStatus))
                    .Cast<VoucherPacketStatus>()
                    .OrderBy(v => v.GetHashCode())
                    .ToList()
                    .ForEach(value => rtn.Add(new GridViewFilterItem(
                        value.GetEnumItemCaption() ?? "",
                        $"{nameof(VoucherPacketStatus)}/{nameof(value)}",
                        DevExpress.Data.Filtering.CriteriaOperator.Parse($"Status = ?", value))));

                return rtn;
            }
        }

        #endregion

        #region Non-Persistent Properties

        [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
        public int? TransactorRowId
        {
            get => this.TransactorId?.TransactorId;
            // Resolves the transactor by key in this object's own session, so the reference
            // belongs to the same session.
            set => TransactorId = this.Session.GetObjectByKey<MelsaTor.Core.Entities.Transactors.Transactor>(value);
        }

        [NonPersistent, MemberDesignTimeVisibility(false), PropertySettings(false)]
        public string? TransactorName => this.TransactorId?.FullName;
        #endregion
    }
}
