/*
 * Ties an installment to a single Voucher and builds its display text from that voucher. The
 * voucher reference is held in a persistent association, and VoucherRowId offers the same link as
 * a nullable integer key. Header, TransactorName and Details read through VoucherId with
 * null-conditional access, so they tolerate a missing voucher or transactor.
 */
using DevExpress.Xpo;
using Framework;
using Framework.Attributes;
using Framework.XPO;
using MelsaTor.Core.Entities.Transactors;
using System.Xml.Serialization;

namespace MelsaTor.Core.Entities.Accounting
{
    /// <summary>
    /// ParentTable mapping stores these columns in the base Installment table rather than a
    /// separate one.
    /// </summary>
    [MapInheritance(MapInheritanceType.ParentTable)]
    [LicensedModule("vouchers")]
    [HelpPage("voucher", "installments")]
    public class VoucherInstallment : Installment
    {
        [Lookup(DisplayProperty = nameof(Voucher.Header), RowIdAttributes = "[NonPersistent][PropertySettings(gridVisible: false)]", NameAttributes = "[NonPersistent][PropertySettings(gridVisible: false)]")]
        [XmlIgnore]
        [Association("FK_tblVoucherInstallment_tblVoucher")]
        [PropertySettings(nameof(VoucherRowId), nameof(VoucherName))]
        public Voucher VoucherId
        {
            get => GetPropertyValue<Voucher>(nameof(VoucherId));
            set => SetPropertyValue(nameof(VoucherId), value);
        }

        /// <summary> Header </summary>
        public override string Header => $"{VoucherId?.TransactorId?.Header} {Extensions.GetDBItemPropertyCaption(typeof(Voucher), "RegCode")} {VoucherId?.RegCode}";

        /// <summary>
        /// Falls back to the base name when there is no voucher or the voucher has no transactor.
        /// </summary>
        public override string TransactorName => VoucherId?.TransactorId?.Header ?? base.TransactorName;
        /// <summary> نمایش خلاصه اقساط </summary>
        public override string Details => VoucherId == null ? null :
            (
                $"{Extensions.GetDBItemPropertyCaption(typeof(Voucher), "RegCode")} {VoucherId.RegCode}"
                + (VoucherId.VoucherPacketId?.TransactorId?.Header is string packetTransactorName ? $", {packetTransactorName}" : "")
            );

        public VoucherInstallment() { }
        public VoucherInstallment(Session session) : base(session) { }

        #region [NonPersistent]
        /// <summary> Voucher.VoucherId </summary>
        [NonPersistent, PropertySettings(gridVisible: false)]
        public int? VoucherRowId
        {
            get => VoucherId?.VoucherId ?? null;

            // Looks up the voucher through this object's Session, so writing the key replaces
            // VoucherId itself.
            set => VoucherId = Session.GetObjectByKey<Voucher>(value);
        }

        /// <summary> Voucher.Header </summary>
        [NonPersistent, PropertySettings(gridVisible: false)]
        public string VoucherName => VoucherId?.Header;
        #endregion

    }
}
