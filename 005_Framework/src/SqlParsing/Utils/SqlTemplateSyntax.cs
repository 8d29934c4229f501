/*
 * Builds the text of each template token: "?" for operator tokens such as filters, TOP, ORDER_BY
 * and paging, "@" for values, "!" for raw text and "$" for global variables. Format maps a
 * TemplateShortcut to one of these builders by its Kind.
 */
using Framework.SqlFilters;
using Framework.SqlParsing.Models;

namespace Framework.SqlParsing.Utils
{
    /// <summary>
    /// Μοναδικό σημείο που γνωρίζει τη μορφή των tokens του template SQL (<c>{{?OP, col, param}}</c>,
    /// <c>{{@param}}</c>, …), ώστε να μην ξαναγράφεται σε κάθε σημείο/UI.
    /// </summary>
    public static class SqlTemplateSyntax
    {
        /// <summary>
        /// Literal placeholder texts that Format writes in place of the column of a filter and the
        /// take parameter of paging tokens.
        /// </summary>
        public const string ColumnPlaceholder = "[ColumnName]";
        public const string TakePlaceholder = "[PrmTake]";

        /// <summary>
        /// An empty or null parameter name drops the third argument. For example, ("IS_NULL",
        /// "[ColumnName]", null) gives "{{?IS_NULL, [ColumnName]}}".
        /// </summary>
        public static string Filter(string op, string column, string paramName)
        {
            return string.IsNullOrEmpty(paramName)
                ? "{{?" + op + ", " + column + "}}"
                : "{{?" + op + ", " + column + ", " + paramName + "}}";
        }

        public static string Value(string paramName) => "{{@" + paramName + "}}";

        public static string RawValue(string paramName) => "{{!" + paramName + "}}";

        public static string GlobalValue(string variableName) => "{{$" + variableName + "}}";

        public static string Top(string paramName) => "{{?TOP, " + paramName + "}}";

        /// <summary>
        /// With a fallback the token gets a third argument, as in "{{?ORDER_BY, P, (SELECT
        /// NULL)}}".
        /// </summary>
        public static string OrderBy(string paramName, string fallback = null)
        {
            return string.IsNullOrEmpty(fallback)
                ? "{{?ORDER_BY, " + paramName + "}}"
                : "{{?ORDER_BY, " + paramName + ", " + fallback + "}}";
        }

        public static string PagingStart(string skipParamName, string takeParamName)
            => "{{?PAGING_START, " + skipParamName + ", " + takeParamName + "}}";

        public static string PagingEnd(string skipParamName, string takeParamName)
            => "{{?PAGING_END, " + skipParamName + ", " + takeParamName + "}}";

        public static string Format(TemplateShortcut shortcut)
        {
            // Null names become empty for the other kinds, but Filter is given the raw
            // ParameterName so that a null name still drops its argument.
            string param = shortcut.ParameterName ?? string.Empty;
            switch (shortcut.Kind)
            {
                case TemplateShortcutKind.Filter: return Filter(shortcut.Operator ?? string.Empty, ColumnPlaceholder, shortcut.ParameterName);
                case TemplateShortcutKind.Value: return Value(param);
                case TemplateShortcutKind.RawValue: return RawValue(param);
                case TemplateShortcutKind.GlobalValue: return GlobalValue(param);
                case TemplateShortcutKind.Top: return Top(param);
                case TemplateShortcutKind.OrderBy: return OrderBy(param);
                case TemplateShortcutKind.OrderByFallback: return OrderBy(param, "(SELECT NULL)");
                // The shortcut's parameter becomes the skip argument, and the take argument is
                // always TakePlaceholder.
                case TemplateShortcutKind.PagingStart: return PagingStart(param, TakePlaceholder);
                case TemplateShortcutKind.PagingEnd: return PagingEnd(param, TakePlaceholder);
                // Group and any other kind give an empty string, since a group has no token of its
                // own.
                default: return string.Empty;
            }
        }
    }
}
