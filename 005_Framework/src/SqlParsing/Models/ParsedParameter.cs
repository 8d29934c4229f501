using Framework.SqlFilters;

namespace Framework.SqlParsing.Models
{
    /// <summary>
    /// Αναπαράσταση μίας πλήρως ολοκληρωμένης παραμέτρου για το SQL query μετά την ανάλυση template.
    /// </summary>
    public class ParsedParameter
    {
        /// <summary>
        /// Name is the key for the command parameter, and DateParameterRules adds suffixes to it.
        /// </summary>
        public string Name { get; set; }
        public object Value { get; set; }
        public ParameterDataType DataType { get; set; }
    }
}
