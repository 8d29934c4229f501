using Framework.Attributes;
using System;

namespace MelsaTor.Core.Common.Enums
{
    /// <summary>
    /// State of a Network Member's (Athlete's) medical (doctor) certificate
    /// </summary>
    [LocalizedDescription(nameof(DoctorCertificate), typeof(Localization.Common.Enums))]
    public enum DoctorCertificate
    {
        /// <summary>
        /// DoctorCertificate No Object
        /// </summary>
        [LocalizedDescription(nameof(DoctorCertificate) + "_" + nameof(No), typeof(Localization.Common.Enums))]
        No = -1,

        /// <summary>
        /// DoctorCertificate Pending Object
        /// </summary>
        [LocalizedDescription(nameof(DoctorCertificate) + "_" + nameof(Pending), typeof(Localization.Common.Enums))]
        [EnumProperties("SvgImages/Outlook Inspired/ShipmentAwaiting.svg")]
        Pending = 0,

        /// <summary>
        /// DoctorCertificate Yes Object
        /// </summary>
        [LocalizedDescription(nameof(DoctorCertificate) + "_" + nameof(Yes), typeof(Localization.Common.Enums))]
        [EnumProperties("SvgImages/Icon Builder/Actions_Check.svg")]
        Yes = 1
    }
}
