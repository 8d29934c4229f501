/*
 * Turns a parsed query into a text command. The dialect creates both the command and each
 * parameter, so the builder holds no provider-specific code.
 */
using System.Data;
using Framework.SqlEngine;
using Framework.SqlParsing.Models;

namespace Framework.SqlParsing.Builders
{
    public static class DbCmdBuilder
    {
        public static IDbCommand BuildCommand(ParsedQuery parsedQuery, ISqlDialect dialect)
        {
            var cmd = dialect.CreateCommand();

            cmd.CommandText = parsedQuery.SqlText;
            cmd.CommandType = CommandType.Text;

            // Each parsed parameter becomes one command parameter, added in list order, with its
            // name, value and data type passed through unchanged.
            foreach (var parsedParam in parsedQuery.Parameters)
            {
                var sqlParam = dialect.CreateParameter(parsedParam.Name, parsedParam.Value, parsedParam.DataType);
                cmd.Parameters.Add(sqlParam);
            }

            return cmd;
        }
    }
}
