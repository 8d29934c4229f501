/*
 * Represents an installment owed for a whole voucher packet. It is stored in the base installment
 * table through parent-table inheritance and is linked back to its packet. Its header and
 * transactor name are taken from that packet when one is set.
 */
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.XPO;
using System.Xml.Serialization;

namespace MelsaTor.Core.Entities.Accounting
{
    [MapInheritance(MapInheritanceType.ParentTable)]
    [LicensedModule("vouchers"), HelpPage("voucher", "installments")]
    public class VoucherPacketInstallment : Installment
    {
        #region Properties

        /// <summary>
        /// The association name matches VoucherPacket.Installments, so both sides form one
        /// relation. XmlIgnore keeps the back-reference out of XML serialization.
        /// </summary>
        [Association("FK_tblVoucherPacketInstallment_tblVoucherPacket"), XmlIgnore]
        [Lookup(DisplayProperty = nameof(Header),
            NameAttributes = "[NonPersistent][PropertySettings(gridVisible: false)]",
            RowIdAttributes = "[NonPersistent][MemberDesignTimeVisibility(false)][PropertySettings(gridVisible: false)]")]
        [PropertySettings(nameof(VoucherPacketRowId), nameof(VoucherPacketName), true, true, gridColWidth: 999)]
        public VoucherPacket? VoucherPacketId
        {
            get => GetPropertyValue<VoucherPacket>();
            set => SetPropertyValue(value);
        }

        #endregion

        #region Calculated Properties

        [LocalizedDescription(nameof(Header), typeof(MelsaTor.Core.Localization.Entities.Accounting.VoucherPacketInstallment))]
        public override string Header => $"{this.VoucherPacketId?.Header} {base.Header}";

        /// <summary>
        /// Falls back to the base name when there is no packet or the packet has no transactor.
        /// </summary>
        public override string? TransactorName => this.VoucherPacketId?.TransactorId?.Header ?? base.TransactorName;

        #endregion

        #region Constructors

        public VoucherPacketInstallment()
        {
        }

        public VoucherPacketInstallment(Session session)
            : base(session)
        {
        }

        #endregion

        #region Non-Persistent Properties

        [NonPersistent, MemberDesignTimeVisibility(false), PropertySettings(false)]
        public int? VoucherPacketRowId
        {
            get => this.VoucherPacketId?.VoucherPacketId;
            // Looks up the packet by key in this object's own session.
            set => VoucherPacketId = this.Session.GetObjectByKey<VoucherPacket>(value);
        }

        [NonPersistent, PropertySettings(false)]
        public string? VoucherPacketName => this.VoucherPacketId?.Header;
        #endregion
    }
}
