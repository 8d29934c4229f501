/*
 * Turns a SQL template into SQL text plus a list of bound parameters. Parse splits the template on
 * {{ and }} and copies text outside the braces unchanged. It sends each token to a handler chosen
 * by its first character: @ binds a user parameter, $ binds a global context value, ! inlines
 * screened raw text, and ? builds a TOP, ORDER BY, paging or condition fragment. Every bound value
 * goes into one case-insensitive dictionary keyed by parameter name. User parameter lookups go
 * through TryGetDerivedUserParam, which also serves names ending in _Start, _From, _End, _To and
 * _Operator from their base parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Framework.SqlParsing.Models;
using Framework.SqlParsing.Utils;
using Framework.SqlFilters;
using Framework.SqlEngine;

namespace Framework.SqlParsing
{
    /// <summary>
    /// Parses SQL templates with {{ }} tokens into parameterized SQL.
    /// Handles parameters, raw text, conditions (IN, BETWEEN, LIKE, dynamic operators), TOP, ORDER BY and paging.
    /// </summary>
    public class SqlTemplateParser
    {
        // =========================================================================
        // DEPENDENCIES
        // =========================================================================
        private readonly ISqlDialect _provider;

        /// <summary>
        /// Controls whether the parser should enforce the "Unified String" policy.
        /// If true, string parameter values are normalized through the dialect
        /// and equality comparisons are turned into LIKE comparisons.
        /// </summary>
        public bool UnifyStrings { get; set; }

        /// <summary>
        /// The provider is used for every parameter marker, paging fragment and unified string
        /// value. UnifyStrings only sets the starting policy, because BuildCondition reads the
        /// property each time it runs.
        /// </summary>
        public SqlTemplateParser(ISqlDialect provider, bool unifyStrings = false)
        {
            _provider = provider;
            UnifyStrings = unifyStrings;
        }

        /// <summary>
        /// Every missing user parameter path throws this same KeyNotFoundException. It names the
        /// key as looked up, after any $ or @ prefix has been removed.
        /// </summary>
        private static KeyNotFoundException MissingParameterException(string paramName)
        {
            return new KeyNotFoundException($"Σφάλμα SQL Template: Η παράμετρος '{paramName}' δεν υπάρχει στον ορισμό των παραμέτρων.");
        }

        // =========================================================================
        // CORE PARSING LOGIC
        // =========================================================================
        public ParsedQuery Parse(string template, Dictionary<string, ParameterValue> userParams, Dictionary<string, object> globalContext)
        {
            // A null dictionary is replaced by an empty case-insensitive one, so a token that
            // refers to it throws a missing-key exception rather than a NullReferenceException.
            // Dictionaries supplied by the caller keep their own comparer.
            if (userParams == null) userParams = new Dictionary<string, ParameterValue>(StringComparer.OrdinalIgnoreCase);
            if (globalContext == null) globalContext = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

            // 0. Tokenization Guard: Split by {{ or }}
            var parts = ParserUtils.SplitAndKeepDelimiters(template, "{{", "}}");
            var sqlBuilder = new StringBuilder();
            // Case-insensitive, so "Id" and "id" are one entry and the last write wins. BETWEEN,
            // IN and LIKE add suffixed names such as Name_Start or Name_0, which can collide with
            // tokens that use the same names.
            var finalParams = new Dictionary<string, ParsedParameter>(StringComparer.OrdinalIgnoreCase);
            // True only between a {{ part and the next }} part. An unmatched }} just resets it,
            // and an unmatched {{ turns all later text into tokens.
            bool isInsideBrace = false;

            foreach (var part in parts)
            {
                if (part == "{{") { isInsideBrace = true; continue; }
                if (part == "}}") { isInsideBrace = false; continue; }

                if (!isInsideBrace)
                {
                    sqlBuilder.Append(part);
                    continue;
                }

                string token = part.Trim();
                // A blank token such as {{ }} produces no output.
                if (string.IsNullOrEmpty(token)) continue;

                char prefix = token[0];
                // The prefix is removed and the rest is trimmed, so "{{ @ Name }}" gives the body
                // "Name".
                string body = token.Substring(1).Trim();

                switch (prefix)
                {
                    case '@': HandleUserParameter(body, userParams, sqlBuilder, finalParams); break;
                    case '$': HandleGlobalParameter(body, globalContext, sqlBuilder, finalParams); break;
                    case '!': HandleRawText(body, userParams, globalContext, sqlBuilder); break;
                    case '?':

                        // The operator is the first comma-separated argument in upper case, e.g.
                        // "order_by, @Sort, Name" gives ORDER_BY. TOP is detected by a prefix test
                        // on the body instead, and that test runs first.
                        string op = body.Split(',')[0].Trim().ToUpper();
                        // Handle TOP
                        if (body.TrimStart().StartsWith("TOP", StringComparison.OrdinalIgnoreCase))
                        {
                            string topSql = BuildTopClause(body, userParams, globalContext);
                            sqlBuilder.Append(topSql);
                        }
                        else if (op == "ORDER_BY")
                        {
                            sqlBuilder.Append(BuildOrderByClause(body, userParams, globalContext));
                        }
                        else if (op == "PAGING_START" || op == "PAGING_END")
                        {
                            sqlBuilder.Append(BuildPagingClause(op, body, userParams, globalContext));
                        }
                        else
                        {
                            // Any other ? body is read as "OPERATOR, column, parameter" and
                            // becomes a WHERE-style fragment.
                            string condSql = BuildCondition(body, userParams, globalContext, finalParams);
                            sqlBuilder.Append(condSql);
                        }
                        break;
                    // A token with an unknown prefix is written back inside braces in its trimmed
                    // form, e.g. "{{ x }}" becomes "{{x}}".
                    default: sqlBuilder.Append($"{{{{{token}}}}}"); break;
                }
            }
            // Each distinct name appears once among the parameters, holding the last value
            // registered for it.
            return new ParsedQuery
            {
                SqlText = sqlBuilder.ToString(),
                Parameters = finalParams.Values.ToList()
            };
        }

        /// <summary>
        /// Resolves a TOP, ORDER BY or paging argument to a plain value without registering a
        /// parameter. The checks run in this order: blank gives null, an integer literal gives an
        /// int, $ reads the global context (throwing if the key is missing), and anything else has
        /// an optional @ removed and goes to the user parameter lookup.
        /// </summary>
        private object GetParamValue(string paramName, Dictionary<string, ParameterValue> userParams, Dictionary<string, object> globalContext)
        {
            // 1. Αφαιρούμε κενά που μπορεί να έχει αφήσει ο splitter (π.χ. "{{ $CurrentYear }}")
            paramName = paramName.Trim();
            if (string.IsNullOrWhiteSpace(paramName)) return null;

            // 2. Χειρισμός Literal Numbers (π.χ. {{ 50 }} στα TOP / PAGING)
            if (int.TryParse(paramName, out int litInt))
            {
                // "50" returns 50 before any lookup, so in these clauses a name made only of
                // digits is always read as a number.
                return litInt;
            }

            // 3. Χειρισμός System Variables ($)
            bool isSystem = paramName.StartsWith("$");
            // "@Count" and "Count" both give the key "Count"; "$TopLimit" gives "TopLimit".
            string cleanKey = isSystem || paramName.StartsWith("@") ? paramName.Substring(1) : paramName;

            if (isSystem)
            {
                if (globalContext.TryGetValue(cleanKey, out object sysVal))
                {
                    return sysVal;
                }
                else
                {
                    throw new KeyNotFoundException($"Σφάλμα SQL Template: Η system μεταβλητή '{cleanKey}' λείπει από το Global Context.");
                }
            }

            // Derived names work here too, e.g. "@Price_Start" yields the start bound of the Price
            // parameter.
            if (TryGetDerivedUserParam(cleanKey, userParams, out ParameterValue userParam))
            {
                return userParam.Value;
            }

            throw MissingParameterException(cleanKey);
        }

        // =========================================================================
        // TOKEN HANDLERS (Value Injection)
        // =========================================================================

        private void HandleUserParameter(string paramName, Dictionary<string, ParameterValue> userParams, StringBuilder sqlBuilder, Dictionary<string, ParsedParameter> finalParams)
        {
            if (!TryGetDerivedUserParam(paramName, userParams, out var paramValue))
            {
                // The body already had its @ removed by Parse, so it is looked up exactly as
                // written.
                throw MissingParameterException(paramName);
            }

            var paramType = paramValue.DataType;

            // A null value is stored as DBNull.Value so the command receives a database null,
            // while the SQL still contains a marker.
            finalParams[paramName] = new ParsedParameter
            {
                Name = paramName,
                Value = paramValue.Value ?? DBNull.Value,
                DataType = paramType
            };
            // The dialect decides the marker text written into the SQL.
            sqlBuilder.Append(_provider.FormatParameterName(paramName));
        }

        private void HandleGlobalParameter(string paramName, Dictionary<string, object> globalContext, StringBuilder sqlBuilder, Dictionary<string, ParsedParameter> finalParams)
        {
            if (globalContext.TryGetValue(paramName, out object value))
            {
                // Global context values are plain objects, so their database type comes from their
                // runtime type.
                ParameterDataType inferredType = InferDataType(value);

                // Register the parameter so it gets passed to the SQL command
                finalParams[paramName] = new ParsedParameter
                {
                    Name = paramName,
                    Value = value,
                    DataType = inferredType
                };

                // Use the provider to format the parameter name (e.g., @Param or :Param)
                sqlBuilder.Append(_provider.FormatParameterName(paramName));
            }
            else
            {
                // Unlike the other lookup failures, this one throws a plain Exception, so a catch
                // aimed only at KeyNotFoundException will not catch it.
                throw new Exception($"Σφάλμα Ασφαλείας: Η system μεταβλητή '{paramName}' λείπει από το Global Context.");
            }
        }

        private void HandleRawText(string paramName, Dictionary<string, ParameterValue> userParams, Dictionary<string, object> globalContext, StringBuilder sqlBuilder)
        {
            bool isSystem = paramName.StartsWith("$");
            string cleanKey = isSystem ? paramName.Substring(1) : paramName;
            string val = string.Empty;

            if (isSystem)
            {
                if (!globalContext.TryGetValue(cleanKey, out object sysObj))
                {
                    throw new KeyNotFoundException($"Σφάλμα SQL Template: Η system μεταβλητή '{cleanKey}' λείπει από το Global Context.");
                }

                // A null value becomes an empty string and nothing is appended.
                val = sysObj?.ToString() ?? string.Empty;
            }
            else
            {
                // User Param Logic
                if (!TryGetDerivedUserParam(cleanKey, userParams, out ParameterValue userParam))
                {
                    throw MissingParameterException(cleanKey);
                }
                val = userParam.Value?.ToString() ?? string.Empty;
            }

            // An empty value appends nothing, so an optional fragment simply disappears from the
            // SQL.
            if (!string.IsNullOrEmpty(val))
            {
                string safeSql = SanitizeRawSql(val);
                sqlBuilder.Append(safeSql);
            }
        }

        /// <summary>
        /// Απαγορεύει επικίνδυνες SQL εντολές και σκουπίζει τα Comments
        /// </summary>
        private string SanitizeRawSql(string input)
        {
            // An empty input returns an empty string before any checks run.
            if (string.IsNullOrEmpty(input)) return string.Empty;

            // 1. Καθαρισμός Προγραμματιστικών σχολίων 
            var sanitized = input.Replace("'", "''").Replace(";", "").Replace("--", "");

            // 2. Έλεγχος Blacklist Εντολών (Case-Insensitive)
            string bannedKeywords = @"\b(DROP|DELETE|TRUNCATE|UPDATE|INSERT|ALTER|CREATE|EXEC|EXECUTE|MERGE|GRANT|REVOKE|DENY|SHUTDOWN)\b|\bXP_|\bSP_";
            // The keyword check runs after the removals, so "x; DROP t" becomes "x DROP t" and is
            // rejected on DROP, and "DR--OP" collapses to "DROP" and is caught as well. Keywords
            // need word boundaries, XP_ and SP_ only a word start. "Name DESC" passes unchanged.
            var match = Regex.Match(sanitized, bannedKeywords, RegexOptions.IgnoreCase);

            if (match.Success)
            {
                // The exception ends the whole Parse call, so no partial SQL is returned.
                throw new InvalidOperationException($"Απόπειρα SQL Injection εντοπίστηκε με τη λέξη: {match.Value.ToUpper()}");
            }

            // Single quotes come back doubled, e.g. O'Brien becomes O''Brien.
            return sanitized;
        }

        // =========================================================================
        // CLAUSE BUILDERS
        // =========================================================================

        private string BuildTopClause(string conditionBody, Dictionary<string, ParameterValue> userParams, Dictionary<string, object> globalContext)
        {
            // Structure: TOP, param

            var args = ParserUtils.SplitArguments(conditionBody);

            // "TOP" with no value argument produces nothing.
            if (args.Length < 2) return string.Empty;

            // 1. Resolve the Value ({{ 50 }}, {{ @Count }}, {{ $TopLimit }})
            object resolvedVal = GetParamValue(args[1], userParams, globalContext);

            // 2. Safe parsing
            if (resolvedVal != null && int.TryParse(resolvedVal.ToString(), out int limit) && limit > 0)
            {
                // Only a positive integer emits text, e.g. "TOP 50 " with a space before the
                // select list. Zero, negatives, null and non-numeric values give an empty string,
                // so the query runs with no row limit.
                return $"TOP {limit} ";
            }

            return string.Empty;
        }


        /// <summary>
        /// Builds one condition in stages. It resolves the operator and value, may upgrade equality
        /// to LIKE, applies the unified-string policy, tries the date rules, and then emits the
        /// SQL. It returns "1=1" whenever the condition should not filter, so text such as "WHERE
        /// {{? ...}} AND ..." stays valid.
        /// </summary>
        private string BuildCondition(string conditionBody, Dictionary<string, ParameterValue> userParams, Dictionary<string, object> globalContext, Dictionary<string, ParsedParameter> finalParams)
        {
            var args = ParserUtils.SplitArguments(conditionBody);
            // A body with no column argument does not filter.
            if (args.Length < 2) return "1=1";

            string operatorStr = args[0].ToUpper();
            string columnExpr = args[1];

            // These two operators need no value and return before any lookup. The column
            // expression is inserted exactly as written in the template.
            if (operatorStr == "IS_NULL") return $"{columnExpr} IS NULL";
            if (operatorStr == "IS_NOT_NULL") return $"{columnExpr} IS NOT NULL";

            if (args.Length < 3) return "1=1";

            string rawParamToken = args[2];
            bool isSystem = rawParamToken.StartsWith("$");
            // Only $ is removed. User parameters are written with no prefix here, e.g. "EQUAL,
            // Col, Name".
            string paramName = isSystem ? rawParamToken.Substring(1) : rawParamToken;

            object rawValue = null;
            IList<object> values = null;

            // 1. Determine Operator & Value
            Framework.SqlFilters.ConditionalOperator op;
            Framework.SqlFilters.ParameterDataType type;

            if (isSystem)
            {
                if (!globalContext.TryGetValue(paramName, out rawValue))
                {
                    throw new KeyNotFoundException($"Σφάλμα Ασφαλείας: Η system μεταβλητή '{paramName}' δεν βρέθηκε στο Global Context.");
                }

                // The global context holds no operator, so DYNAMIC means EQUAL. Other operators
                // must match a ConditionalOperator name in upper case, or a FormatException is
                // thrown.
                if (operatorStr == "DYNAMIC") op = Framework.SqlFilters.ConditionalOperator.EQUAL;
                else if (!Enum.TryParse(operatorStr, out op))
                    throw new FormatException($"Σφάλμα SQL Template: Ο τελεστής '{operatorStr}' δεν είναι έγκυρος. Ελέγξτε τη σύνταξη.");

                if (op != Framework.SqlFilters.ConditionalOperator.IS_NULL && op != Framework.SqlFilters.ConditionalOperator.IS_NOT_NULL && rawValue == null)
                {
                    // A null global value disables the condition.
                    return "1=1";
                }

                values = new List<object> { rawValue };
                // A global value is always one element, so BETWEEN and IN on it see a single
                // value.
                type = InferDataType(rawValue);
            }
            else
            {
                if (!TryGetDerivedUserParam(paramName, userParams, out var param))
                {
                    throw MissingParameterException(paramName);
                }

                // DYNAMIC uses the operator chosen for that parameter. A chosen IS_NULL or
                // IS_NOT_NULL passes the null check below and reaches the IS NULL branches.
                if (operatorStr == "DYNAMIC") op = param.SelectedOperator;
                else if (!Enum.TryParse(operatorStr, out op)) throw new FormatException($"Σφάλμα SQL Template: Ο τελεστής '{operatorStr}' δεν είναι έγκυρος. Ελέγξτε τη σύνταξη.");

                if (op != Framework.SqlFilters.ConditionalOperator.IS_NULL && op != Framework.SqlFilters.ConditionalOperator.IS_NOT_NULL && param.Value == null)
                {
                    return "1=1";
                }

                rawValue = param.Value;
                // The list form feeds BETWEEN, IN and LIKE. The type comes from the parameter's
                // declared DataType, not from the value.
                values = param.GetValueAsList();
                type = param.DataType;
            }

            // 1.5 Intelligent Operator Upgrade (UI Wildcard Override)
            // If this base case is a structural String and its value contains applied wildcards natively from the DX UI, upgrade the operator to LIKE/NOT LIKE.
            if (type == ParameterDataType.String && rawValue != null)
            {
                string checkWildcardValue = rawValue.ToString();
                // An EQUAL on "Ath*" or "A||B" becomes LIKE, and NOT_EQUAL becomes NOT_LIKE. Other
                // operators keep their meaning even when the value contains wildcards.
                if (checkWildcardValue.Contains("*") || checkWildcardValue.Contains("%") || checkWildcardValue.Contains("||"))
                {
                    if (op == Framework.SqlFilters.ConditionalOperator.EQUAL)
                    {
                        op = Framework.SqlFilters.ConditionalOperator.LIKE;
                    }
                    else if (op == Framework.SqlFilters.ConditionalOperator.NOT_EQUAL)
                    {
                        op = Framework.SqlFilters.ConditionalOperator.NOT_LIKE;
                    }
                }
            }

            // 2. Unified String Logic & Optimizer
            // Apply only for equality and LIKE operators
            bool applyUnifiedString = UnifyStrings && type == ParameterDataType.String;

            // Unification applies only to string values under EQUAL, NOT_EQUAL, LIKE or NOT_LIKE.
            // For example, GREATER on a string keeps its raw value.
            if (applyUnifiedString && op != Framework.SqlFilters.ConditionalOperator.EQUAL && op != Framework.SqlFilters.ConditionalOperator.NOT_EQUAL &&
                op != Framework.SqlFilters.ConditionalOperator.LIKE && op != Framework.SqlFilters.ConditionalOperator.NOT_LIKE)
            {
                applyUnifiedString = false;
            }

            // When unification applies, EQUAL and NOT_EQUAL become LIKE and NOT_LIKE. columnExpr
            // is passed by reference but this method leaves it as it was.
            ApplyUnifiedStringLogic(ref columnExpr, ref op, applyUnifiedString);

            // 2.5 Date Optimization: Intra-day DateTime to DateOnly conversion
            if (type == ParameterDataType.Date)
            {
                // Only declared Date parameters reach this step; InferDataType never returns Date,
                // so global values never do. A non-null result is final, and the rules register
                // their own parameters. A null result falls through to the normal switch.
                var optimizedDateSql = DateParameterRules.BuildDayCondition(
                    columnExpr,
                    op,
                    paramName,
                    rawValue,
                    values,
                    finalParams,
                    name => GetFormattedParameterToken(name, false)
                );

                if (optimizedDateSql != null)
                    return optimizedDateSql;
            }

            // 3. Build SQL Fragment
            switch (op)
            {
                case Framework.SqlFilters.ConditionalOperator.IS_NULL: return $"{columnExpr} IS NULL";
                case Framework.SqlFilters.ConditionalOperator.IS_NOT_NULL: return $"{columnExpr} IS NOT NULL";

                case Framework.SqlFilters.ConditionalOperator.BETWEEN:
                    // Robust BETWEEN Handling: BETWEEN -> GREATER_EQUAL -> LESS_EQUAL
                    if (values == null || values.Count == 0) return "1=1";

                    object valStart = values[0];
                    object valEnd = values.Count > 1 ? values[1] : null;

                    // Blank strings count as missing ends. For example, [10, ""] keeps only the
                    // start and yields "col >= marker", bound under the plain parameter name.
                    bool hasStart = valStart != null && !string.IsNullOrWhiteSpace(valStart.ToString());
                    bool hasEnd = valEnd != null && !string.IsNullOrWhiteSpace(valEnd.ToString());

                    if (!hasStart && !hasEnd) return "1=1"; // No valid start/end

                    if (hasStart) valStart = GetFinalParameterValue(valStart, applyUnifiedString);
                    if (hasEnd) valEnd = GetFinalParameterValue(valEnd, applyUnifiedString);

                    // A one-ended range binds under paramName itself, not under a _Start or _End
                    // name.
                    if (hasStart && !hasEnd)
                    {
                        // Just >=
                        finalParams[paramName] = new ParsedParameter { Name = paramName, Value = valStart, DataType = type };
                        string startToken = GetFormattedParameterToken(paramName, applyUnifiedString);
                        return $"{columnExpr} >= {startToken}";
                    }
                    if (!hasStart && hasEnd)
                    {
                        // Just <=
                        finalParams[paramName] = new ParsedParameter { Name = paramName, Value = valEnd, DataType = type };
                        string endToken = GetFormattedParameterToken(paramName, applyUnifiedString);
                        return $"{columnExpr} <= {endToken}";
                    }

                    // Valid BETWEEN (Both parameters)
                    if (valStart is IComparable compStart && valEnd is IComparable compEnd)
                    {
                        // JSON numbers come back as int, long, decimal or double by their form,
                        // so ends such as 1 and 2.5 are compared as doubles.
                        if (valStart.GetType() != valEnd.GetType() && valStart is int or long or decimal or double && valEnd is int or long or decimal or double)
                        {
                            compStart = Convert.ToDouble(valStart);
                            compEnd = Convert.ToDouble(valEnd);
                        }
                        if (compStart.CompareTo(compEnd) > 0)
                        {
                            var temp = valStart;
                            valStart = valEnd;
                            valEnd = temp;
                        }
                    }

                    // Price gives Price_Start and Price_End, the same names that
                    // TryGetDerivedUserParam serves. A {{@Price_Start}} token elsewhere therefore
                    // shares the same finalParams entry.
                    string pStart = paramName + "_Start";
                    string pEnd = paramName + "_End";

                    // Add params
                    finalParams[pStart] = new ParsedParameter { Name = pStart, Value = valStart, DataType = type };
                    finalParams[pEnd] = new ParsedParameter { Name = pEnd, Value = valEnd, DataType = type };

                    string pStartToken = GetFormattedParameterToken(pStart, applyUnifiedString);
                    string pEndToken = GetFormattedParameterToken(pEnd, applyUnifiedString);

                    return $"{columnExpr} BETWEEN {pStartToken} AND {pEndToken}";

                case Framework.SqlFilters.ConditionalOperator.IN:
                case Framework.SqlFilters.ConditionalOperator.NOT_IN:
                    // An empty list does not filter, which avoids an invalid "IN ()".
                    if (values == null || values.Count == 0) return "1=1";

                    var inParamTokens = new List<string>();
                    for (int i = 0; i < values.Count; i++)
                    {
                        // Items are named by position, e.g. Status with [1, 2, 3] gives Status_0
                        // to Status_2 and "col IN (m0, m1, m2)". The marker is rebuilt with the
                        // same suffix from the index. Null items bind as DBNull.
                        string itemParamName = $"{paramName}_{i}";

                        object itemVal = GetFinalParameterValue(values[i], applyUnifiedString);
                        finalParams[itemParamName] = new ParsedParameter { Name = itemParamName, Value = itemVal ?? DBNull.Value, DataType = type };
                        string token = GetFormattedParameterToken(paramName, applyUnifiedString, i);
                        inParamTokens.Add(token);
                    }

                    string opSql = op == Framework.SqlFilters.ConditionalOperator.IN ? "IN" : "NOT IN";
                    return $"{columnExpr} {opSql} ({string.Join(", ", inParamTokens)})";

                case Framework.SqlFilters.ConditionalOperator.LIKE:
                case Framework.SqlFilters.ConditionalOperator.NOT_LIKE:
                    // 1. Cascade Logic: Decompose multiple values OR split inline string
                    var likeKeywords = new List<string>();

                    // Every value is split on "||" and trimmed, and empty pieces are dropped, so
                    // ["a||b", " c "] gives a, b and c.
                    if (values != null && values.Count > 0)
                    {
                        foreach (var v in values)
                        {
                            if (v != null)
                            {
                                var splits = v.ToString().Split(new[] { "||" }, StringSplitOptions.RemoveEmptyEntries);
                                foreach (var s in splits)
                                {
                                    string cleanS = s.Trim();
                                    if (!string.IsNullOrEmpty(cleanS)) likeKeywords.Add(cleanS);
                                }
                            }
                        }
                    }
                    // Fallback if the array was structurally bypassed or empty
                    else if (rawValue != null)
                    {
                        var splits = rawValue.ToString().Split(new[] { "||" }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (var s in splits)
                        {
                            string cleanS = s.Trim();
                            if (!string.IsNullOrEmpty(cleanS)) likeKeywords.Add(cleanS);
                        }
                    }

                    // No usable keyword means no filter.
                    if (likeKeywords.Count == 0) return "1=1";

                    // 2. Cascade Logic: Process each keyword correctly
                    string opStr = (op == Framework.SqlFilters.ConditionalOperator.LIKE) ? "LIKE" : "NOT LIKE";
                    // LIKE matches if any keyword matches, so its clauses are joined with OR. NOT
                    // LIKE requires that no keyword matches, so its clauses are joined with AND.
                    string conditionOp = (op == Framework.SqlFilters.ConditionalOperator.LIKE) ? " OR " : " AND ";
                    var finalClauses = new List<string>();

                    for (int i = 0; i < likeKeywords.Count; i++)
                    {
                        string currentKey = likeKeywords[i];

                        // Enforce Cascade Wildcard mapping per keyword
                        if (currentKey.Contains("*"))
                        {
                            // "Ath*" becomes "Ath%". No % is added otherwise, so a keyword without
                            // wildcards must match the whole value.
                            currentKey = currentKey.Replace('*', '%');
                        }

                        // Add parameters
                        string dynParamName = likeKeywords.Count > 1 ? $"{paramName}_{i}" : paramName;

                        // With unification, leading and trailing % are kept around the unified
                        // text.
                        object cascadeVal = GetFinalParameterValue(currentKey, applyUnifiedString);
                        finalParams[dynParamName] = new ParsedParameter { Name = dynParamName, Value = cascadeVal, DataType = type };

                        string pToken = GetFormattedParameterToken(paramName, applyUnifiedString, likeKeywords.Count > 1 ? (int?)i : null);
                        finalClauses.Add($"{columnExpr} {opStr} {pToken}");
                    }

                    // Join as an isolated block to prevent Context Bleeding (e.g. (A LIKE %X% OR B LIKE %Y%))
                    if (finalClauses.Count == 1) return finalClauses[0];
                    // The parentheses stop an OR list from mixing with the AND conditions around
                    // it, e.g. "(col LIKE m0 OR col LIKE m1)".
                    return "(" + string.Join(conditionOp, finalClauses) + ")";
                // ----------------------
                // Standard Comparision
                // ----------------------
                default:

                    // Only the first list element is used for a plain comparison; any later
                    // elements are ignored.
                    var targetVal = rawValue;

                    if (values != null && values.Count > 0)
                    {
                        targetVal = values[0];
                    }

                    // -----------------------------------------------------------------------
                    // 1. Επίλυση του Apply Unified / Transliterated Text (Greek/Latin)
                    // -----------------------------------------------------------------------
                    targetVal = GetFinalParameterValue(targetVal, applyUnifiedString);

                    // 2. Add Param
                    finalParams[paramName] = new ParsedParameter
                    {
                        Name = paramName,
                        Value = targetVal,
                        DataType = type
                    };

                    string strOp;
                    switch (op)
                    {
                        case Framework.SqlFilters.ConditionalOperator.EQUAL:
                            strOp = "=";
                            break;
                        case Framework.SqlFilters.ConditionalOperator.NOT_EQUAL:
                            strOp = "<>";
                            break;
                        case Framework.SqlFilters.ConditionalOperator.GREATER:
                            strOp = ">";
                            break;
                        case Framework.SqlFilters.ConditionalOperator.GREATER_EQUAL:
                            strOp = ">=";
                            break;
                        case Framework.SqlFilters.ConditionalOperator.LESS:
                            strOp = "<";
                            break;
                        case Framework.SqlFilters.ConditionalOperator.LESS_EQUAL:
                            strOp = "<=";
                            break;
                        case Framework.SqlFilters.ConditionalOperator.LIKE:
                            strOp = "LIKE";
                            break;
                        case Framework.SqlFilters.ConditionalOperator.NOT_LIKE:
                            strOp = "NOT LIKE";
                            break;
                        // Any operator not named above is written as "=".
                        default:
                            strOp = "=";
                            break;
                    }

                    // Same name as the entry just registered, so the marker and the bound value
                    // line up.
                    string pToken2 = GetFormattedParameterToken(paramName, applyUnifiedString);
                    return $"{columnExpr} {strOp} {pToken2}";
            }
        }

        private string BuildOrderByClause(string conditionBody, Dictionary<string, ParameterValue> userParams, Dictionary<string, object> globalContext)
        {
            var args = ParserUtils.SplitArguments(conditionBody);
            if (args.Length < 2) return string.Empty;

            string paramKey = args[1];
            string defaultVal = args.Length > 2 ? args[2] : string.Empty;

            // Resolves $ system variables, literals and user parameters
            string resolvedOverride = GetParamValue(paramKey, userParams, globalContext)?.ToString() ?? string.Empty;

            if (!string.IsNullOrWhiteSpace(resolvedOverride))
            {
                // The override is inlined as text after screening, not bound as a parameter.
                return $"ORDER BY {SanitizeRawSql(resolvedOverride)}";
            }

            if (!string.IsNullOrWhiteSpace(defaultVal))
            {
                return $"ORDER BY {defaultVal}";
            }

            return string.Empty;
        }

        /// <summary>
        /// Expects "PAGING_START or PAGING_END, from, take", both resolved through GetParamValue.
        /// int.TryParse leaves 0 when it fails, so from "x" with take 20 gives from 0 and take 20.
        /// </summary>
        private string BuildPagingClause(string opString, string conditionBody, Dictionary<string, ParameterValue> userParams, Dictionary<string, object> globalContext)
        {
            var args = ParserUtils.SplitArguments(conditionBody);
            if (args.Length < 3) return string.Empty;

            // Resolve 'from' and 'take' parameters
            object fromObj = GetParamValue(args[1], userParams, globalContext);
            object takeObj = GetParamValue(args[2], userParams, globalContext);

            int from = 0;
            int take = 0;

            if (fromObj != null) int.TryParse(fromObj.ToString(), out from);
            if (takeObj != null) int.TryParse(takeObj.ToString(), out take);

            // Defensive: Only build if take is strictly greater than zero
            if (take > 0)
            {
                // Each paging token makes its own dialect call with the same from and take; the
                // dialect decides what text each position gets.
                if (opString == "PAGING_START")
                    return _provider.FormatPagingStart(from, take);
                else
                    return _provider.FormatPagingEnd(from, take);
            }

            return string.Empty;
        }

        // =========================================================================
        // HELPERS & PROVIDER CALLS
        // =========================================================================

        private ParameterDataType InferDataType(object value)
        {
            // Null and any unlisted type such as Guid map to String. short, int and long map to
            // Integer, decimal, double and float to Decimal, and DateTime to DateTime, never Date.
            if (value == null) return ParameterDataType.String;
            if (value is short || value is int || value is long) return ParameterDataType.Integer;
            if (value is decimal || value is double || value is float) return ParameterDataType.Decimal;
            if (value is DateTime) return ParameterDataType.DateTime;
            if (value is bool) return ParameterDataType.Boolean;
            return ParameterDataType.String;
        }

        private string GetFormattedParameterToken(string paramName, bool applyUnifiedString, int? listIndex = null)
        {
            // ("Status", 2) becomes "Status_2" before the dialect formats it; without an index the
            // name is used as it is.
            string finalParamName = listIndex.HasValue ? $"{paramName}_{listIndex.Value}" : paramName;
            return _provider.FormatParameterName(finalParamName);
        }

        private void ApplyUnifiedStringLogic(ref string columnExpr, ref Framework.SqlFilters.ConditionalOperator op, bool applyUnifiedString)
        {
            // With the flag off, op is left unchanged. BuildCondition sets the flag only for
            // string values under EQUAL, NOT_EQUAL, LIKE or NOT_LIKE.
            if (!applyUnifiedString) return;

            // Promote equality comparisons to LIKE.
            if (op == Framework.SqlFilters.ConditionalOperator.EQUAL) op = Framework.SqlFilters.ConditionalOperator.LIKE;
            if (op == Framework.SqlFilters.ConditionalOperator.NOT_EQUAL) op = Framework.SqlFilters.ConditionalOperator.NOT_LIKE;
        }

        private bool TryGetDerivedUserParam(string paramName, Dictionary<string, ParameterValue> userParams, out ParameterValue paramValue)
        {
            // An exact name always wins, so a real parameter named Price_Start hides the derived
            // one. Found values pass through DateParameterRules.TruncateTime before use.
            if (userParams.TryGetValue(paramName, out paramValue))
            {
                paramValue = DateParameterRules.TruncateTime(paramValue);
                return true;
            }

            if (paramName.EndsWith("_Start", StringComparison.OrdinalIgnoreCase) || paramName.EndsWith("_From", StringComparison.OrdinalIgnoreCase))
            {
                // The base is everything before the last underscore, e.g. "Order_Date_From" gives
                // "Order_Date".
                string baseName = paramName.Substring(0, paramName.LastIndexOf('_'));
                if (userParams.TryGetValue(baseName, out var baseParam))
                {
                    // The start bound comes from GetRangeBounds and may be null, e.g. for a base
                    // parameter set with LESS.
                    var startVal = GetRangeBounds(baseParam).Start;
                    paramValue = new ParameterValue
                    {
                        Name = paramName,
                        Value = startVal,
                        DataType = baseParam.DataType,
                        SelectedOperator = ConditionalOperator.EQUAL
                    };
                    paramValue = DateParameterRules.TruncateTime(paramValue);
                    return true;
                }
            }

            if (paramName.EndsWith("_End", StringComparison.OrdinalIgnoreCase) || paramName.EndsWith("_To", StringComparison.OrdinalIgnoreCase))
            {
                string baseName = paramName.Substring(0, paramName.LastIndexOf('_'));
                if (userParams.TryGetValue(baseName, out var baseParam))
                {
                    var endVal = GetRangeBounds(baseParam).End;
                    paramValue = new ParameterValue
                    {
                        Name = paramName,
                        Value = endVal,
                        DataType = baseParam.DataType,
                        SelectedOperator = ConditionalOperator.EQUAL
                    };
                    paramValue = DateParameterRules.TruncateTime(paramValue);
                    return true;
                }
            }

            // Gives the base parameter's operator name as a string, e.g. "GREATER", usable in a
            // raw ! token or as a bound value.
            if (paramName.EndsWith("_Operator", StringComparison.OrdinalIgnoreCase))
            {
                string baseName = paramName.Substring(0, paramName.LastIndexOf('_'));
                if (userParams.TryGetValue(baseName, out var baseParam))
                {
                    paramValue = new ParameterValue
                    {
                        Name = paramName,
                        Value = baseParam.SelectedOperator.ToString(),
                        DataType = ParameterDataType.String,
                        SelectedOperator = ConditionalOperator.EQUAL
                    };
                    return true;
                }
            }

            // Unknown names and derived names without a base both end here as not found.
            paramValue = null;
            return false;
        }

        /// <summary>
        /// Two or more values give the first two as start and end, and none gives (null, null). A
        /// single value depends on the operator: EQUAL fills both ends, LESS and LESS_EQUAL fill
        /// only the end, and any other operator fills only the start. For example, Price 100 with
        /// GREATER gives (100, null).
        /// </summary>
        private static (object Start, object End) GetRangeBounds(ParameterValue baseParam)
        {
            var values = baseParam.GetValueAsList();
            if (values == null || values.Count == 0)
            {
                return (null, null);
            }

            if (values.Count > 1)
            {
                return (values[0], values[1]);
            }

            var singleValue = values[0];
            var baseOp = baseParam.SelectedOperator;

            if (baseOp == ConditionalOperator.EQUAL)
            {
                return (singleValue, singleValue);
            }

            if (baseOp == ConditionalOperator.LESS || baseOp == ConditionalOperator.LESS_EQUAL)
            {
                return (null, singleValue);
            }

            return (singleValue, null);
        }

        private object GetFinalParameterValue(object originalValue, bool applyUnifiedString)
        {
            // With no unification, or with a null value, the value is returned as it is, and null
            // becomes DBNull.Value.
            if (!applyUnifiedString || originalValue == null || originalValue == DBNull.Value)
                return originalValue ?? DBNull.Value;

            string rawVal = originalValue.ToString();
            bool prefix = rawVal.StartsWith("%");
            bool suffix = rawVal.EndsWith("%");
            // Trim removes every % at both ends, but only one is put back on each side. Inner %
            // characters stay, so "%a%b%" is unified as "a%b".
            string cleanVal = rawVal.Trim('%');

            string finalValue = _provider.BuildUnifiedValue(cleanVal);

            if (prefix) finalValue = "%" + finalValue;
            if (suffix) finalValue = finalValue + "%";

            // With unification the result is always a string, whatever the original type was.
            return finalValue;
        }

    }
}
