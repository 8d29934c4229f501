using Framework.Attributes;
using System;

namespace MelsaTor.Core.Common.Enums
{
    /// <summary>
    /// State of a calendar Event
    /// </summary>
    [LocalizedDescription(nameof(EventStatus), typeof(Localization.Common.Enums))]
    public enum EventStatus
    {
        /// <summary>
        /// EventStatus Open Object
        /// </summary>
        [LocalizedDescription(nameof(EventStatus) + "_" + nameof(Open), typeof(Localization.Common.Enums))]
        [EnumProperties("SvgImages/Business Objects/BO_List.svg")]
        Open = 0,

        /// <summary>
        /// EventStatus Confirmed Object
        /// </summary>
        [LocalizedDescription(nameof(EventStatus) + "_" + nameof(Confirmed), typeof(Localization.Common.Enums))]
        [EnumProperties("SvgImages/Business Objects/BO_Validation.svg")]
        Confirmed = 1,

        /// <summary>
        /// EventStatus Cancelled Object
        /// </summary>
        [LocalizedDescription(nameof(EventStatus) + "_" + nameof(Cancelled), typeof(Localization.Common.Enums))]
        [EnumProperties("SvgImages/Outlook Inspired/Cancel.svg")]
        Cancelled = 2
    }
}
