/*
 * Builds the menu tree of template shortcuts for one parameter, or flat value shortcuts for global
 * variables. ForParameter returns one Group named after the parameter. It always holds a filter
 * item, and, depending on the flags, data type and options, adds range-bound items, plain and raw
 * values, TOP and paging for integers, or ORDER BY for strings. Items carry only kind, operator
 * and parameter name; SqlTemplateSyntax.Format turns them into token text later.
 */
using System.Collections.Generic;
using System.Linq;
using Framework.SqlFilters;
using Framework.SqlParsing.Models;

namespace Framework.SqlParsing.Utils
{
    /// <summary>
    /// Μόνο σημείο που γνωρίζει ποια shortcuts αφορούν μια παράμετρο (φίλτρο, όρια Range,
    /// Top N / ORDER BY / Paging). Όταν μια παράμετρος αποκτήσει ή χάσει λειτουργία
    /// (π.χ. γίνει δυναμική ή αλλάξει ο τύπος της), αλλάζει ΜΟΝΟ αυτό το αρχείο.
    /// </summary>
    public static class TemplateShortcutBuilder
    {
        public static TemplateShortcut ForParameter(
            string name,
            ParameterDataType dataType,
            bool isMultiValue,
            bool isDynamic,
            ConditionalOperator defaultOperator,
            IEnumerable<ConditionalOperator> dynamicOperators,
            TemplateShortcutOptions options = null)
        {
            // A missing options object means both features are allowed, as set by the defaults of
            // TemplateShortcutOptions.
            options ??= new TemplateShortcutOptions();

            // A dynamic parameter supports the operators it is given, or none when that list is
            // null. A static one supports only its default operator.
            var supportedConditions = isDynamic
                ? (dynamicOperators ?? Enumerable.Empty<ConditionalOperator>()).ToList()
                : new List<ConditionalOperator> { defaultOperator };

            var group = new TemplateShortcut { Kind = TemplateShortcutKind.Group, ParameterName = name, Caption = name };

            if (isDynamic)
            {
                // A dynamic parameter gets a single filter whose operator text is DYNAMIC instead
                // of a concrete operator.
                group.Items.Add(Filter("Φίλτρο: Δυναμικό (DYNAMIC)", "DYNAMIC", name));
            }
            else if (defaultOperator == ConditionalOperator.IS_NULL || defaultOperator == ConditionalOperator.IS_NOT_NULL)
            {
                // The null-check operators take no value, so the parameter name is left null.
                // Format then writes a two-argument filter token.
                group.Items.Add(Filter($"Φίλτρο: {defaultOperator}", defaultOperator.ToString(), null));
            }
            else
            {
                group.Items.Add(Filter($"Φίλτρο: {defaultOperator}", defaultOperator.ToString(), name));
            }

            // Group: [Name]_Start και [Name]_End
            if (options.AllowRangeBounds && supportedConditions.Contains(ConditionalOperator.BETWEEN))
            {
                // Added only when BETWEEN is supported. It offers the bounds as separate names,
                // P_Start and P_End, each as a plain value or as a GREATER_EQUAL or LESS_EQUAL
                // filter. The range group itself has no parameter name.
                var rangeGroup = new TemplateShortcut { Kind = TemplateShortcutKind.Group, Caption = "Όρια Range (Αρχή / Τέλος)" };
                rangeGroup.Items.Add(Shortcut("Αρχή (Start) - Απλή τιμή @", TemplateShortcutKind.Value, name + "_Start"));
                rangeGroup.Items.Add(Filter("Αρχή (Start) - Ως Φίλτρο (π.χ. >=)", ConditionalOperator.GREATER_EQUAL.ToString(), name + "_Start"));
                rangeGroup.Items.Add(Shortcut("Τέλος (End) - Απλή τιμή @", TemplateShortcutKind.Value, name + "_End"));
                rangeGroup.Items.Add(Filter("Τέλος (End) - Ως Φίλτρο (π.χ. <=)", ConditionalOperator.LESS_EQUAL.ToString(), name + "_End"));
                group.Items.Add(rangeGroup);
            }

            // Values: [Name]
            if (!isMultiValue)
            {
                // Plain and raw values are offered only for single-value parameters. BeginGroup
                // puts a separator before them.
                var value = Shortcut("Απλή Τιμή (Plain @)", TemplateShortcutKind.Value, name);
                value.BeginGroup = true;
                group.Items.Add(value);
                group.Items.Add(Shortcut("Κείμενο (Raw Text !)", TemplateShortcutKind.RawValue, name));
            }

            // TOP / Paging / ORDER BY
            if (options.AllowTopOrderByPaging && !isMultiValue)
            {
                // Needs the option and a single value. Integer parameters get TOP and a paging
                // group, string parameters get ORDER BY, and other data types get neither.
                if (dataType == ParameterDataType.Integer)
                {
                    var topShortcut = Shortcut("Top N (Αν > 0)", TemplateShortcutKind.Top, name);
                    topShortcut.BeginGroup = true;
                    group.Items.Add(topShortcut);

                    var pagingGroup = new TemplateShortcut { Kind = TemplateShortcutKind.Group, Caption = "Σελιδοποίηση (Paging)" };
                    pagingGroup.Items.Add(Shortcut("PAGING_START (Αρχή Query)", TemplateShortcutKind.PagingStart, name));
                    pagingGroup.Items.Add(Shortcut("PAGING_END (Τέλος Query / OFFSET)", TemplateShortcutKind.PagingEnd, name));
                    group.Items.Add(pagingGroup);
                }
                else if (dataType == ParameterDataType.String)
                {
                    // The separator is set on the ORDER BY group itself, while for integers it is
                    // set on the TOP item.
                    var orderByGroup = new TemplateShortcut { Kind = TemplateShortcutKind.Group, Caption = "Ταξινόμηση (ORDER BY)", BeginGroup = true };
                    orderByGroup.Items.Add(Shortcut("Ταξινόμηση (ORDER BY)", TemplateShortcutKind.OrderBy, name));
                    orderByGroup.Items.Add(Shortcut("ORDER BY (με Fallback)", TemplateShortcutKind.OrderByFallback, name));
                    group.Items.Add(orderByGroup);
                }
            }

            return group;
        }

        /// <summary>
        /// Δημιουργεί ένα shortcut τιμής για κάθε καθολική μεταβλητή.
        /// </summary>
        public static List<TemplateShortcut> ForGlobals(IEnumerable<string> variableNames)
        {
            // A null name list gives an empty list. Each variable becomes one GlobalValue shortcut
            // whose caption is its own name.
            return (variableNames ?? Enumerable.Empty<string>())
                .Select(name => Shortcut(name, TemplateShortcutKind.GlobalValue, name))
                .ToList();
        }

        /// <summary>
        /// Small factories that fill only the fields each item kind uses; BeginGroup stays false
        /// unless the caller sets it.
        /// </summary>
        private static TemplateShortcut Filter(string caption, string op, string paramName)
            => new TemplateShortcut { Caption = caption, Kind = TemplateShortcutKind.Filter, Operator = op, ParameterName = paramName };

        private static TemplateShortcut Shortcut(string caption, TemplateShortcutKind kind, string paramName)
            => new TemplateShortcut { Caption = caption, Kind = kind, ParameterName = paramName };
    }
}
