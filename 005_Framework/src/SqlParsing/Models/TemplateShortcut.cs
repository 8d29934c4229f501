using System.Collections.Generic;
using Framework.SqlFilters;

namespace Framework.SqlParsing.Models
{
    /// <summary>
    /// Είδος shortcut του template SQL (<c>{{?OP, column, paramName}}</c>, <c>{{@paramName}}</c> κ.λπ.).
    /// Το <see cref="Group"/> είναι ομάδα άλλων shortcuts.
    /// </summary>
    public enum TemplateShortcutKind
    {
        /// <summary>
        /// Group holds child Items and gives empty text from SqlTemplateSyntax.Format.
        /// </summary>
        Group,
        Filter,
        Value,
        RawValue,
        GlobalValue,
        Top,
        OrderBy,
        OrderByFallback,
        PagingStart,
        PagingEnd,
    }

    /// <summary>
    /// Περιγραφή ενός shortcut (ή ομάδας shortcuts) του template SQL, ανεξάρτητη από το UI.
    /// Κάθε UI το εμφανίζει με τον δικό του τρόπο και παίρνει το κείμενο από το SqlTemplateSyntax.Format.
    /// </summary>
    public class TemplateShortcut
    {
        public TemplateShortcutKind Kind { get; set; }
        public string Caption { get; set; } = string.Empty;
        public string Operator { get; set; } // Για Filter shortcuts
        public string ParameterName { get; set; } // Για Global: το όνομα της μεταβλητής
        public List<TemplateShortcut> Items { get; } = new List<TemplateShortcut>();

        /// <summary>Αν το στοιχείο ξεκινά νέα ομάδα (διαχωριστικό) στο μενού.</summary>
        public bool BeginGroup { get; set; }
        /// <summary>
        /// Only Filter shortcuts count as conditions. Value and other kinds insert values, not
        /// WHERE clauses.
        /// </summary>
        public bool IsCondition => Kind == TemplateShortcutKind.Filter;
    }

    /// <summary>
    /// Επιλογές για τα shortcuts που δημιουργούνται για μία παράμετρο.
    /// </summary>
    public class TemplateShortcutOptions
    {
        /// <summary>
        /// Both options default to on, so a null options argument enables every shortcut.
        /// </summary>
        public bool AllowTopOrderByPaging { get; set; } = true;
        public bool AllowRangeBounds { get; set; } = true;
    }
}
