using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Xml.Serialization;

namespace Framework.SqlFilters
{
    /// <summary>
    /// Helper methods for <see cref="ParameterDataType"/>.
    /// </summary>
    public static class ParameterDataTypeUtils
    {
        /// <summary>
        /// Αντιστοιχίζει τον τύπο δεδομένων των παραμέτρων (<see cref="ParameterDataType"/>)
        /// στο αντίστοιχο <see cref="System.Data.DbType"/> για το binding των παραμέτρων.
        /// </summary>
        public static System.Data.DbType MapToDbType(ParameterDataType type) => type switch
        {
            ParameterDataType.String => System.Data.DbType.String,
            ParameterDataType.Integer => System.Data.DbType.Int32,
            ParameterDataType.Decimal => System.Data.DbType.Decimal,
            ParameterDataType.Date => System.Data.DbType.DateTime,
            ParameterDataType.DateTime => System.Data.DbType.DateTime,
            ParameterDataType.Boolean => System.Data.DbType.Boolean,
            _ => System.Data.DbType.Object
        };
    }

    /// <summary>
    /// Represents the value of a parameter, specifically formatted to support multiple value assignments.
    /// When importing filter conditions (e.g., for SQL IN, OR, and BETWEEN), the assigned value is expected
    /// as a collection of values. This class encapsulates that expected data pattern.
    /// </summary>
    [XmlRoot(nameof(ParameterValue))]
    public class ParameterValue
    {
        /// <summary>
        /// Gets or sets the selected operator (e.g., Equal, Between, In, etc.).
        /// </summary>
        [XmlElement(nameof(SelectedOperator))]
        [JsonPropertyName("selectedOperator")]
        [JsonConverter(typeof(JsonStringEnumConverter))]
        public ConditionalOperator SelectedOperator { get; set; }

        /// <summary>
        /// Gets or sets the data type of the parameter (e.g., String, Integer, Decimal, Date).
        /// </summary>
        [XmlElement(nameof(DataType))]
        [JsonPropertyName(nameof(DataType))]
        public ParameterDataType DataType { get; set; }

        /// <summary>
        /// Gets or sets the assigned value. 
        /// For scalar comparisons, this will be a single object (string, numeric, or boolean).
        /// For multi-value operations like IN, OR, or BETWEEN, this will be a JsonElement array 
        /// containing a collection of single and independent values.
        /// </summary>
        [XmlElement(nameof(Value))]  // <--- ΣΗΜΑΝΤΙΚΟ: Καθορίζει το όνομα του tag στο XML
        [JsonPropertyName("value")]
        public object Value { get; set; }

        /// <summary>
        /// Gets or sets the unique name or identifier of the parameter (e.g., "P_IdImePa").
        /// </summary>
        [XmlElement(nameof(Name))]
        [JsonPropertyName("name")]
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// Helper method to safely retrieve the value as a list of items.
        /// Useful because System.Text.Json deserializes arrays into JsonElement.
        /// </summary>
        public IList<object> GetValueAsList()
        {
            // Null stays null and is not an empty list, so callers can tell a missing value apart.
            if (Value == null) return null;

            // A JsonElement always gives a new list, and a single JSON value is wrapped as a list
            // of one.
            if (Value is JsonElement element)
            {
                var list = new List<object>();
                if (element.ValueKind == JsonValueKind.Array)
                {
                    foreach (var item in element.EnumerateArray())
                    {
                        list.Add(ExtractJsonValue(item));
                    }
                }
                else
                {
                    list.Add(ExtractJsonValue(element));
                }
                return list;
            }

            // An existing IList<object> is returned as the same instance, so callers that change
            // it change Value too.
            if (Value is IList<object> objectList)
            {
                return objectList;
            }

            // Strings are excluded because they are IEnumerable and would otherwise split into
            // characters.
            if (Value is System.Collections.IEnumerable enumerable && !(Value is string))
            {
                var list = new List<object>();
                foreach (var item in enumerable)
                {
                    list.Add(item);
                }
                return list;
            }

            return new List<object> { Value };
        }

        private object ExtractJsonValue(JsonElement element)
        {
            return element.ValueKind switch
            {
                JsonValueKind.String => element.GetString(),
                JsonValueKind.Number => element.TryGetInt32(out int i) ? i
                    : element.TryGetInt64(out long l) ? l
                    : element.TryGetDecimal(out decimal d) ? d
                    : (object)element.GetDouble(),
                JsonValueKind.True => true,
                JsonValueKind.False => false,
                _ => element.ToString()
            };
        }
    }
}
