using System.Collections.Generic;

namespace Framework.SqlEngine.Models
{
    // =========================================
    // 1. Sql Statement Model
    // =========================================
    public class SqlStatement
    {
        /// <summary>
        /// The complete SQL command text.
        /// </summary>
        public string CommandText { get; set; } = string.Empty;

        /// <summary>
        /// The column names in the exact order of the parameters in CommandText.
        /// </summary>
        public List<string> ParameterColumnNames { get; set; } = new();
    }
}
