using Framework.Attributes;

namespace MelsaTor.Core.Common.Enums
{
    /// <summary>
    /// Payment lifecycle of an Installment
    /// </summary>
    [LocalizedDescription(nameof(InstallmentStatus), typeof(Localization.Common.Enums))]
    public enum InstallmentStatus
    {
        /// <summary>
        /// InstallmentStatus Overdue note - the due date has passed and the installment is not fully paid
        /// </summary>
        [LocalizedDescription(nameof(InstallmentStatus) + "_" + nameof(Overdue), typeof(Localization.Common.Enums))]
        [EnumProperties("SvgImages/Outlook Inspired/Cancel.svg")]
        Overdue = 0,

        /// <summary>
        /// InstallmentStatus PartlyPaid note - only part of the amount is paid
        /// </summary>
        [LocalizedDescription(nameof(InstallmentStatus) + "_" + nameof(PartlyPaid), typeof(Localization.Common.Enums))]
        [EnumProperties("SvgImages/Outlook Inspired/Payment.svg")]
        PartlyPaid = 1,

        /// <summary>
        /// InstallmentStatus Active note - not due yet and not paid
        /// </summary>
        [LocalizedDescription(nameof(InstallmentStatus) + "_" + nameof(Active), typeof(Localization.Common.Enums))]
        [EnumProperties("SvgImages/Business Objects/BO_List.svg")]
        Active = 2,

        /// <summary>
        /// InstallmentStatus Paid note - fully paid
        /// </summary>
        [LocalizedDescription(nameof(InstallmentStatus) + "_" + nameof(Paid), typeof(Localization.Common.Enums))]
        [EnumProperties("SvgImages/Business Objects/BO_Validation.svg")]
        Paid = 3
    }
}
