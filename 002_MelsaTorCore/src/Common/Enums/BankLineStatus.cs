using Framework.Attributes;

namespace MelsaTor.Core.Common.Enums
{
    /// <summary>
    /// Processing outcome for an imported Bank Statement line
    /// </summary>
    [LocalizedDescription(nameof(BankLineStatus), typeof(Localization.Common.Enums))]
    public enum BankLineStatus
    {
        /// <summary>
        /// BankLineStatus Member Payment note - the line is a member's payment
        /// </summary>
        [LocalizedDescription(nameof(BankLineStatus) + "_" + nameof(MemberPayment), typeof(Localization.Common.Enums))]
        [EnumProperties("SvgImages/Business Objects/BO_Customer.svg")]
        MemberPayment = 0,

        /// <summary>
        /// BankLineStatus Account note - the line is posted to an account
        /// </summary>
        [LocalizedDescription(nameof(BankLineStatus) + "_" + nameof(Account), typeof(Localization.Common.Enums))]
        [EnumProperties("SvgImages/Icon Builder/Business_Calculator.svg")]
        Account = 1,

        /// <summary>
        /// BankLineStatus Skipped note - the line is left out of accounting
        /// </summary>
        [LocalizedDescription(nameof(BankLineStatus) + "_" + nameof(Skipped), typeof(Localization.Common.Enums))]
        [EnumProperties("SvgImages/Outlook Inspired/Cancel.svg")]
        Skipped = 2
    }
}
