/*
 * Direction of a transaction: CashOut is 0 and CashIn is 1, so default(TransactionType) is
 * CashOut. Both carry localized label keys.
 */
using Framework.Attributes;
using EnumsLocalization = MelsaTor.Core.Localization.Common.Enums;

namespace MelsaTor.Core.Common.Enums;

[LocalizedDescription("TransactionType", typeof(EnumsLocalization))]
public enum TransactionType
{
    [LocalizedDescription("TransactionType_CashOut", typeof(EnumsLocalization))]
    CashOut = 0,
    [LocalizedDescription("TransactionType_CashIn", typeof(EnumsLocalization))]
    CashIn = 1
}
