/*
 * Status of a subscription batch: Valid, IncorrectCount, MissingMembers or InvalidSubscriptions,
 * numbered 0 to 3. Each has a localized label key.
 */
using Framework.Attributes;
using EnumsLocalization = MelsaTor.Core.Localization.Common.Enums;

namespace MelsaTor.Core.Common.Enums;

[LocalizedDescription("SubscriptionBatchStatus", typeof(EnumsLocalization))]
public enum SubscriptionBatchStatus
{
    /// <summary>
    /// Valid is 0, so default(SubscriptionBatchStatus) and a freshly created field of this type
    /// read as Valid.
    /// </summary>
    [LocalizedDescription("SubscriptionBatchStatus_Valid", typeof(EnumsLocalization))]
    Valid = 0,
    [LocalizedDescription("SubscriptionBatchStatus_IncorrectCount", typeof(EnumsLocalization))]
    IncorrectCount = 1,
    [LocalizedDescription("SubscriptionBatchStatus_MissingMembers", typeof(EnumsLocalization))]
    MissingMembers = 2,
    [LocalizedDescription("SubscriptionBatchStatus_InvalidSubscriptions", typeof(EnumsLocalization))]
    InvalidSubscriptions = 3
}
