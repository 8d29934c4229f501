using Framework.Attributes;
using System;

namespace MelsaTor.Core.Common.Enums
{
    /// <summary>
    /// State of a Network Member's (Athlete's) health (healthcare) card
    /// </summary>
    [LocalizedDescription(nameof(HealthCard), typeof(Localization.Common.Enums))]
    public enum HealthCard
    {
        /// <summary>
        /// HealthCard No Object
        /// </summary>
        [LocalizedDescription(nameof(HealthCard) + "_" + nameof(No), typeof(Localization.Common.Enums))]
        No = -1,

        /// <summary>
        /// HealthCard Pending Object
        /// </summary>
        [LocalizedDescription(nameof(HealthCard) + "_" + nameof(Pending), typeof(Localization.Common.Enums))]
        [EnumProperties("SvgImages/Outlook Inspired/ShipmentAwaiting.svg")]
        Pending = 0,

        /// <summary>
        /// HealthCard Yes Object
        /// </summary>
        [LocalizedDescription(nameof(HealthCard) + "_" + nameof(Yes), typeof(Localization.Common.Enums))]
        [EnumProperties("SvgImages/Icon Builder/Actions_Check.svg")]
        Yes = 1
    }
}
