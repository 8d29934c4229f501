using Framework.Attributes;
using System;

namespace MelsaTor.Core.Common.Enums
{
    /// <summary>
    /// Status of an Athlete Card of a Network Member(Athlete)
    /// </summary>
    [LocalizedDescription(nameof(AthleteCard), typeof(Localization.Common.Enums))]
    public enum AthleteCard
    {
        /// <summary>
        /// AthleteCard Object
        /// </summary>
        [LocalizedDescription(nameof(AthleteCard) + "_" + nameof(No), typeof(Localization.Common.Enums))]
        No = 0,

        /// <summary>
        /// AthleteCard Athlete Object
        /// </summary>
        [LocalizedDescription(nameof(AthleteCard) + "_" + nameof(Athlete), typeof(Localization.Common.Enums))]
        Athlete = 1,

        /// <summary>
        /// AthleteCard Athlete2 Object
        /// </summary>
        [LocalizedDescription(nameof(AthleteCard) + "_" + nameof(Athlete2), typeof(Localization.Common.Enums))]
        Athlete2 = 2,

        /// <summary>
        /// AthleteCard Athlete2Competitive Object
        /// </summary>
        [LocalizedDescription(nameof(AthleteCard) + "_" + nameof(Athlete2Competitive), typeof(Localization.Common.Enums))]
        Athlete2Competitive = 3,

        /// <summary>
        /// AthleteCard Transcription Object
        /// </summary>
        [LocalizedDescription(nameof(AthleteCard) + "_" + nameof(Transcription), typeof(Localization.Common.Enums))]
        Transcription = 4,

        /// <summary>
        /// AthleteCard Pending Object
        /// </summary>
        [LocalizedDescription(nameof(AthleteCard) + "_" + nameof(Pending), typeof(Localization.Common.Enums))]
        [EnumProperties("SvgImages/Outlook Inspired/ShipmentAwaiting.svg")]
        Pending = 5,

        /// <summary>
        /// AthleteCard AthletePending Object
        /// </summary>
        [LocalizedDescription(nameof(AthleteCard) + "_" + nameof(AthletePending), typeof(Localization.Common.Enums))]
        [EnumProperties("SvgImages/Outlook Inspired/ShipmentAwaiting.svg")]
        AthletePending = 6,

        /// <summary>
        /// AthleteCard Athlete2Pending Object
        /// </summary>
        [LocalizedDescription(nameof(AthleteCard) + "_" + nameof(Athlete2Pending), typeof(Localization.Common.Enums))]
        [EnumProperties("SvgImages/Outlook Inspired/ShipmentAwaiting.svg")]
        Athlete2Pending = 7,

        /// <summary>
        /// AthleteCard Athlete2CompetitivePending Object
        /// </summary>
        [LocalizedDescription(nameof(AthleteCard) + "_" + nameof(Athlete2CompetitivePending), typeof(Localization.Common.Enums))]
        [EnumProperties("SvgImages/Outlook Inspired/ShipmentAwaiting.svg")]
        Athlete2CompetitivePending = 8
    }
}
