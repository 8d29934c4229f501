/*
 * Holds one SQL condition of a query, whose parameters are written as @Name@ in InitialCondition.
 * Parameter names are read from that initial text, not from Condition. Clone copies the writable
 * public properties by reflection and skips those marked SkipCloning, so a clone keeps
 * ConditionIndex and Condition but has no QueryIdentifier or InitialCondition.
 */
using Framework.Attributes;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Framework.Entities;

public class ParameterCondition : System.ICloneable
{
    [SkipCloning] public System.String QueryIdentifier { get; set; }
    public System.Int32 ConditionIndex { get; set; }
    [SkipCloning] public System.String InitialCondition { get; set; }
    public System.String Condition { get; set; }
    /// <summary>
    /// Recomputed on every read, so edits to Condition never change this list.
    /// </summary>
    [SkipCloning] public System.Collections.Generic.List<System.String> ConditionParamNames => GetParamNames(InitialCondition);

    public System.Collections.Generic.List<System.String> GetParamNames(System.String contition)
    {
        System.Collections.Generic.List<System.String> result = new System.Collections.Generic.List<System.String>();
        if (System.String.IsNullOrEmpty(contition))
            return result;
        // Each @...@ pair yields the text between its signs. "a = @X@ or b = @Y@" gives X and then
        // Y, and repeated names are kept. Matches don't overlap, so "@A@B@" gives only A.
        System.Text.RegularExpressions.MatchCollection matchCollection = System.Text.RegularExpressions.Regex.Matches(contition, "@([^@]*)@");
        if (matchCollection != null)
            foreach (System.Text.RegularExpressions.Match match in matchCollection)
                result.Add(match.Groups[1].Value);
        return result;
    }

    public System.Object Clone()
    {
        ParameterCondition clone = new ParameterCondition();
        // GetProperties returns the public instance properties. The attribute and the CanWrite
        // check together leave out every read-only or skipped member, and values are assigned as
        // they are, without deep copies.
        foreach (System.Reflection.PropertyInfo property in GetType().GetProperties())
        {
            if (property.GetCustomAttribute<SkipCloningAttribute>() != null)
                continue;
            System.Reflection.PropertyInfo propertyInfo1 = clone.GetType().GetProperty(property.Name);
            System.Reflection.PropertyInfo propertyInfo2 = GetType().GetProperty(property.Name);
            if (property.CanWrite)
                propertyInfo1.SetValue(clone, propertyInfo2.GetValue(this));
        }

        return clone;
    }
}
