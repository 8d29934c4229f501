using Framework.Attributes;

namespace MelsaTor.Core.Common.Enums
{
    /// <summary>
    /// Status of an item handled at a General Assembly's agenda
    /// </summary>
    [LocalizedDescription(nameof(AssemblyItemResult), typeof(Localization.Common.Enums))]
    public enum AssemblyItemResult
    {
        /// <summary>
        /// AssemblyItemResult None
        /// </summary>
        [LocalizedDescription(nameof(AssemblyItemResult) + "_" + nameof(None), typeof(Localization.Common.Enums))]
        None = 0,

        /// <summary>
        /// AssemblyItemResult Approved
        /// </summary>
        [LocalizedDescription(nameof(AssemblyItemResult) + "_" + nameof(Approved), typeof(Localization.Common.Enums))]
        [EnumProperties("SvgImages/Icon Builder/Actions_CheckCircled.svg")]
        Approved = 1,

        /// <summary>
        /// AssemblyItemResult Rejected
        /// </summary>
        [LocalizedDescription(nameof(AssemblyItemResult) + "_" + nameof(Rejected), typeof(Localization.Common.Enums))]
        [EnumProperties("SvgImages/Outlook Inspired/Cancel.svg")]
        Rejected = 2,

        /// <summary>
        /// AssemblyItemResult Postponed
        /// </summary>
        [LocalizedDescription(nameof(AssemblyItemResult) + "_" + nameof(Postponed), typeof(Localization.Common.Enums))]
        Postponed = 3
    }
}
