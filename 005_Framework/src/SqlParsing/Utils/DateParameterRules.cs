/*
 * Handles parameters whose type is a date without a time. TruncateTime copies a ParameterValue
 * with every date-like value cut to midnight, keeping a single value single and a list a list.
 * BuildDayCondition then turns an operator and its day values into SQL. Each day becomes a
 * half-open range from that day up to the next midnight, so column values at any time of that day
 * still match. Every bound it uses is registered in the shared finalParams dictionary under a
 * derived name, and the SQL holds only the token that formatToken returns for that name.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using Framework.SqlFilters;
using Framework.SqlParsing.Models;

namespace Framework.SqlParsing.Utils
{
    /// <summary>
    /// Κανόνες για παραμέτρους τύπου Date (ημερομηνία χωρίς ώρα): αφαίρεση της ώρας από τις τιμές
    /// και κατασκευή συνθηκών SQL ανά ημέρα.
    /// </summary>
    public static class DateParameterRules
    {
        /// <summary>
        /// Αφαιρεί την ώρα από τις τιμές μιας παραμέτρου τύπου Date (DateTime, DateTimeOffset ή
        /// συμβολοσειρά ISO), κρατώντας τη μορφή της τιμής (λίστα ή μεμονωμένη τιμή).
        /// Οι παράμετροι άλλων τύπων επιστρέφονται αμετάβλητες.
        /// </summary>
        public static ParameterValue TruncateTime(ParameterValue paramValue)
        {
            if (paramValue?.Value == null || paramValue.DataType != ParameterDataType.Date)
            {
                return paramValue;
            }

            // The shape is recorded first because GetValueAsList turns every value into a list. A
            // JsonElement counts as an array only when its kind is Array; any other non-string
            // enumerable counts as one too.
            bool isArr = paramValue.Value is JsonElement je && je.ValueKind == JsonValueKind.Array ||
                         (paramValue.Value is System.Collections.IEnumerable &&
                          !(paramValue.Value is string) &&
                          !(paramValue.Value is JsonElement));

            var listVal = paramValue.GetValueAsList();
            // Each item is mapped on its own, so non-date items pass through unchanged. A null
            // list stays null.
            List<object> truncated = listVal?.Select(TruncateValue).ToList();

            // The result is a new object, so the caller's ParameterValue is not changed. A scalar
            // gets back the first truncated item.
            return new ParameterValue
            {
                Name = paramValue.Name,
                DataType = paramValue.DataType,
                SelectedOperator = paramValue.SelectedOperator,
                Value = isArr ? truncated : (truncated != null ? (truncated.FirstOrDefault()) : null)
            };
        }

        /// <summary>
        /// Only a leading four-digit year, two-digit month and two-digit day are checked, so a
        /// string with a time part after them still matches.
        /// </summary>
        private static readonly Regex IsoDateRegex = new Regex(@"^\d{4}-\d{2}-\d{2}", RegexOptions.Compiled);

        /// <summary>
        /// A DateTime or DateTimeOffset at 14:30 on some day becomes midnight of that day. A
        /// matching string is parsed with the invariant culture and becomes a DateTime at midnight.
        /// Values it cannot parse are returned as they are.
        /// </summary>
        private static object TruncateValue(object value)
        {
            return value switch
            {
                DateTime dt => dt.Date,
                DateTimeOffset dto => dto.Date,
                string s when IsoDateRegex.IsMatch(s) && DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime parsed) => parsed.Date,
                _ => value
            };
        }

        /// <summary>
        /// Κατασκευάζει τη συνθήκη για τον τύπο Date (ημερομηνία χωρίς ώρα).
        /// Κάθε ημέρα γίνεται εύρος [ημέρα, επόμενη ημέρα) με παραμέτρους, ώστε να πιάνονται όλες οι
        /// τιμές της στήλης μέσα στην ημέρα ανεξαρτήτως ώρας, ενώ το IN/NOT IN γίνεται OR από τέτοια εύρη.
        /// </summary>
        public static string BuildDayCondition(
            string columnExpr,
            ConditionalOperator op,
            string paramName,
            object val,
            IList<object> listVal,
            Dictionary<string, ParsedParameter> finalParams,
            Func<string, string> formatToken)
        {
            // When the list is null or empty, the scalar val is used as the single operand.
            bool hasList = listVal != null && listVal.Count > 0;
            object first = hasList ? listVal[0] : val;

            // Writing to finalParams with the same name a second time replaces the earlier entry.
            string Day(string name, DateTime day) => AddParameter(name, day, finalParams, formatToken);

            // For day D named P, this gives "(col >= P AND col < P_NextDay)", with P_NextDay
            // holding D plus one day.
            string DayRange(string name, DateTime day)
                => $"({columnExpr} >= {Day(name, day)} AND {columnExpr} < {Day(name + "_NextDay", day.AddDays(1))})";

            switch (op)
            {
                case ConditionalOperator.EQUAL:
                    return TryGetDay(first, out var d1) ? DayRange(paramName, d1) : null;

                case ConditionalOperator.NOT_EQUAL:
                    return TryGetDay(first, out var d2) ? $"NOT {DayRange(paramName, d2)}" : null;

                // "After day D" starts at the next midnight, so only P_NextDay is registered.
                case ConditionalOperator.GREATER:
                    return TryGetDay(first, out var d3) ? $"{columnExpr} >= {Day(paramName + "_NextDay", d3.AddDays(1))}" : null;

                // "Up to and including day D" becomes a strict bound before D plus one day.
                case ConditionalOperator.LESS_EQUAL:
                    return TryGetDay(first, out var d4) ? $"{columnExpr} < {Day(paramName + "_NextDay", d4.AddDays(1))}" : null;

                case ConditionalOperator.BETWEEN:
                    // BETWEEN reads its bounds only from the list; a scalar value builds no
                    // condition.
                    if (!hasList) return null;

                    object startObj = listVal[0];
                    object endObj = listVal.Count > 1 ? listVal[1] : null;

                    // A bound that is null or whose text is blank is treated as open, so one-sided
                    // ranges are possible.
                    bool hasStart = startObj != null && !string.IsNullOrWhiteSpace(startObj.ToString());
                    bool hasEnd = endObj != null && !string.IsNullOrWhiteSpace(endObj.ToString());

                    if (!hasStart && !hasEnd)
                        return null;

                    DateTime d5 = default;
                    DateTime d6 = default;

                    // Either present bound that is not a usable day cancels the whole condition.
                    if (hasStart && !TryGetDay(startObj, out d5))
                        return null;

                    if (hasEnd && !TryGetDay(endObj, out d6))
                        return null;

                    // With only a start, the condition is an open-ended ">=" on the start day.
                    if (!hasEnd)
                        return $"{columnExpr} >= {Day(paramName, d5)}";

                    if (!hasStart)
                        return $"{columnExpr} < {Day(paramName + "_NextDay", d6.AddDays(1))}";

                    // Αν η αρχή είναι μετά το τέλος, αντιστρέφονται
                    if (d5 > d6)
                    {
                        // Bounds given as later day, earlier day are swapped, so the range still
                        // covers both days.
                        var temp = d6; d6 = d5; d5 = temp;
                    }
                    // Both days are included. For start S and end E, the names are P_Start and
                    // P_End_NextDay, the second holding E plus one day.
                    return $"({columnExpr} >= {Day(paramName + "_Start", d5)} AND {columnExpr} < {Day(paramName + "_End_NextDay", d6.AddDays(1))})";

                case ConditionalOperator.IN:
                case ConditionalOperator.NOT_IN:
                    // One bad item returns null for the whole list rather than a partial
                    // condition.
                    if (!hasList) return null;

                    var days = new List<DateTime>();
                    foreach (var item in listVal)
                    {
                        if (!TryGetDay(item, out var d))
                            return null;

                        days.Add(d);
                    }

                    // Αποφεύγεται το IN (val1, val2, ...) γιατί συγκρίνει ακριβείς τιμές μαζί με την ώρα
                    string content = "(" + string.Join(" OR ", days.Select((d, i) => DayRange($"{paramName}_{i}", d))) + ")";
                    return op == ConditionalOperator.IN ? content : $"NOT {content}";

                default:
                    // Operators not listed, such as GREATER_EQUAL or LESS, build no day condition
                    // here and return null.
                    return null;
            }
        }

        /// <summary>
        /// Only boxed DateTime values are accepted; strings and other types fail. The last
        /// representable day is rejected because adding one day to it would overflow.
        /// </summary>
        private static bool TryGetDay(object value, out DateTime day)
        {
            day = default;

            if (value is not DateTime dt || dt.Date >= DateTime.MaxValue.Date)
                return false;

            day = dt.Date;
            return true;
        }

        /// <summary>
        /// Registers the bound as a Date parameter and returns its formatted token for direct use
        /// in the SQL text.
        /// </summary>
        private static string AddParameter(string name, DateTime value, Dictionary<string, ParsedParameter> finalParams, Func<string, string> formatToken)
        {
            finalParams[name] = new ParsedParameter { Name = name, Value = value, DataType = ParameterDataType.Date };
            return formatToken(name);
        }
    }
}
