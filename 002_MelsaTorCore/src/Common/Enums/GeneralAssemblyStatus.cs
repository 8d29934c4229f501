using Framework.Attributes;
using System;

namespace MelsaTor.Core.Common.Enums
{
    /// <summary>
    /// State of a General Assembly
    /// </summary>
    [LocalizedDescription(nameof(GeneralAssemblyStatus), typeof(Localization.Common.Enums))]
    public enum GeneralAssemblyStatus
    {
        /// <summary>
        /// GeneralAssemblyStatus Preparing Object
        /// </summary>
        [LocalizedDescription(nameof(GeneralAssemblyStatus) + "_" + nameof(Preparing), typeof(Localization.Common.Enums))]
        [EnumProperties("SvgImages/Business Objects/BO_List.svg")]
        Preparing = 0,

        /// <summary>
        /// GeneralAssemblyStatus RollClosed Object
        /// </summary>
        [LocalizedDescription(nameof(GeneralAssemblyStatus) + "_" + nameof(RollClosed), typeof(Localization.Common.Enums))]
        [EnumProperties("SvgImages/Business Objects/BO_Validation.svg")]
        RollClosed = 1,

        /// <summary>
        /// GeneralAssemblyStatus Finished Object
        /// </summary>
        [LocalizedDescription(nameof(GeneralAssemblyStatus) + "_" + nameof(Finished), typeof(Localization.Common.Enums))]
        [EnumProperties("SvgImages/Icon Builder/Actions_CheckCircled.svg")]
        Finished = 2
    }
}
