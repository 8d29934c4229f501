/*
 * SQL filter comparisons, including LIKE, IN, BETWEEN and null checks.
 */
namespace Framework.SqlFilters;

public enum ConditionalOperator
{
    EQUAL,
    NOT_EQUAL,
    GREATER,
    GREATER_EQUAL,
    LESS,
    LESS_EQUAL,
    LIKE,
    NOT_LIKE,
    BETWEEN,
    IN,
    NOT_IN,
    IS_NULL,
    IS_NOT_NULL
}
