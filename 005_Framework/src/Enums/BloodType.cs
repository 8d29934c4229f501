/*
 * Defines blood groups with explicit integer values, and tags the enum and each member with a
 * LocalizedDescription key read from Framework.Localization.Enums, so display text comes from
 * resources rather than from member names.
 */
using Framework.Attributes;

namespace Framework.Enums;

[LocalizedDescription("BloodType", typeof(Framework.Localization.Enums))]
public enum BloodType {
	[LocalizedDescription("BloodType_None", typeof(Framework.Localization.Enums))]
	None = 0,
	[LocalizedDescription("BloodType_OPlus", typeof(Framework.Localization.Enums))]
	OPlus = 1,
	[LocalizedDescription("BloodType_OMinus", typeof(Framework.Localization.Enums))]
	OMinus = 2,
	[LocalizedDescription("BloodType_A", typeof(Framework.Localization.Enums))]
	A = 3,
	[LocalizedDescription("BloodType_A1Plus", typeof(Framework.Localization.Enums))]
	A1Plus = 4,
	[LocalizedDescription("BloodType_A1Minus", typeof(Framework.Localization.Enums))]
	A1Minus = 5,
	[LocalizedDescription("BloodType_A1BPlus", typeof(Framework.Localization.Enums))]
	A1BPlus = 6,
	[LocalizedDescription("BloodType_A1BMinus", typeof(Framework.Localization.Enums))]
	A1BMinus = 7,
	[LocalizedDescription("BloodType_A2Plus", typeof(Framework.Localization.Enums))]
	A2Plus = 8,
	[LocalizedDescription("BloodType_A2Minus", typeof(Framework.Localization.Enums))]
	A2Minus = 9,
	[LocalizedDescription("BloodType_A2BPlus", typeof(Framework.Localization.Enums))]
	A2BPlus = 10,
	[LocalizedDescription("BloodType_A2BMinus", typeof(Framework.Localization.Enums))]
	A2BMinus = 11,
	[LocalizedDescription("BloodType_AB", typeof(Framework.Localization.Enums))]
	AB = 12,
	/// <summary>
	/// Values are explicit and no member has 13, so code that stores or casts the integer must use
	/// these numbers rather than member positions, and a new member needs its own unused value.
	/// </summary>
	[LocalizedDescription("BloodType_B", typeof(Framework.Localization.Enums))]
	B = 14,
	[LocalizedDescription("BloodType_BPlus", typeof(Framework.Localization.Enums))]
	BPlus = 15,
	[LocalizedDescription("BloodType_BMinus", typeof(Framework.Localization.Enums))]
	BMinus = 16
}
