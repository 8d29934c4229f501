/*
 * Operations a validation rule applies: comparisons, text matching and logical joins.
 */
namespace Framework.Validation.Rules;

public enum ValidationOperation
{
    None,
    Equal,
    Less,
    More,
    LessEqual,
    MoreEqual,
    NotEqual,
    LogicalAND,
    LogicalOR,
    StartsWith,
    EndsWith,
    Contains,
    LogicalTHEN
}
