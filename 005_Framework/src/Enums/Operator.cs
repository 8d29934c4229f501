/*
 * Comparison operators with localized caption keys. Unlike ConditionalOperator, they include two
 * range forms, Between and BetweenEqual.
 */
using Framework.Attributes;

namespace Framework.Enums;

[LocalizedDescription("Operator", typeof(Framework.Localization.Enums))]
public enum Operator {
	/// <summary>
	/// Values are implicit, from Equal 0 through BetweenEqual 7, so stored numbers depend on member
	/// order.
	/// </summary>
	[LocalizedDescription("Operator_Equal", typeof(Framework.Localization.Enums))]
	Equal,
	[LocalizedDescription("Operator_GreaterThan", typeof(Framework.Localization.Enums))]
	GreaterThan,
	[LocalizedDescription("Operator_GreaterThanOrEqual", typeof(Framework.Localization.Enums))]
	GreaterThanOrEqual,
	[LocalizedDescription("Operator_LessThan", typeof(Framework.Localization.Enums))]
	LessThan,
	[LocalizedDescription("Operator_LessThanOrEqual", typeof(Framework.Localization.Enums))]
	LessThanOrEqual,
	[LocalizedDescription("Operator_NotEqual", typeof(Framework.Localization.Enums))]
	NotEqual,
	[LocalizedDescription("Operator_Between", typeof(Framework.Localization.Enums))]
	Between,
	[LocalizedDescription("Operator_BetweenEqual", typeof(Framework.Localization.Enums))]
	BetweenEqual
}
