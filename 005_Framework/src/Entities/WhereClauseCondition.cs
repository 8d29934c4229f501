/*
 * Holds a condition text tied to a query identifier and a parameter name.
 */
namespace Framework.Entities;

public class WhereClauseCondition
{
    public System.String QueryIdentifier { get; set; }
    public System.String ParameterName { get; set; }
    public System.String Condition { get; set; }

    public WhereClauseCondition()
    {
    }
}
