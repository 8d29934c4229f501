/*
 * Marks a registry entry as Inbound (0) or Outbound (1), each with a display-text key looked up in
 * the enum localization resources.
 */
using Framework.Attributes;
using EnumsLocalization = MelsaTor.Core.Localization.Common.Enums;

namespace MelsaTor.Core.Common.Enums;

[LocalizedDescription("RegistryType", typeof(EnumsLocalization))]
public enum RegistryType
{
    [LocalizedDescription("RegistryType_Inbound", typeof(EnumsLocalization))]
    Inbound = 0,
    [LocalizedDescription("RegistryType_Outbound", typeof(EnumsLocalization))]
    Outbound = 1
}
