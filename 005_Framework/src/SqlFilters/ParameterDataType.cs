/*
 * Type hint passed to ISqlDialect.CreateParameter when building command parameters.
 */
namespace Framework.SqlFilters;

public enum ParameterDataType
{
    String,
    Integer,
    Decimal,
    Date,
    DateTime,
    Boolean
}
