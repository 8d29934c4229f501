using System.Collections.Generic;

namespace Framework.SqlParsing.Models
{
    /// <summary>
    /// Αναπαράσταση του αποτελέσματος μετά την ανάλυση του αρχικού πρότυπου (template).
    /// </summary>
    public class ParsedQuery
    {
        /// <summary>
        /// The SQL text and the parameters are passed straight to DbCmdBuilder, and names must
        /// match the tokens in the text.
        /// </summary>
        public string SqlText { get; set; } = string.Empty;
        public List<ParsedParameter> Parameters { get; set; } = new List<ParsedParameter>();
    }
}
