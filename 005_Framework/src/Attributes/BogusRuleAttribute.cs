/*
 * Picks a Faker generator by the rule string and fits its result to the property's declared type,
 * unwrapping Nullable<T> first so an int? property is treated as int.
 */
using System.Reflection;
using Bogus;

namespace Framework.Attributes;

/// <summary>
/// Makes a fake value for a property by rule name, to seed demo data.
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public class BogusRuleAttribute(string rule) : Attribute
{
    public string Rule { get; } = rule;

    public object CreateValue(Faker f, PropertyInfo p)
    {
        var type = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
        object value = Rule switch
        {
            "Enum" => f.PickRandom(Enum.GetValues(type).Cast<object>()),
            "Date" => f.Date.Past(2),
            "DateOfBirth" => f.Date.Past(60, DateTime.Today.AddYears(-18)).Date,
            "Amount" => f.Finance.Amount(1, 1000),
            "FirstName" => f.Name.FirstName(),
            "LastName" => f.Name.LastName(),
            "Phone" => f.Phone.PhoneNumber("69########"),
            "City" => f.Address.City(),
            _ => null
        };
        // Unknown rules give null; a value already of the target type passes as is, otherwise
        // Convert.ChangeType coerces it, e.g. Amount's decimal into a double.
        return value == null || type.IsInstanceOfType(value) ? value : Convert.ChangeType(value, type);
    }
}
