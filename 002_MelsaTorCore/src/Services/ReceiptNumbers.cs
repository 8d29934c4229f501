using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DevExpress.Xpo;
using Framework;

namespace MelsaTor.Core.Services;

/// <summary>
/// Reads and assigns receipt numbers. A receipt's number is assigned when its receipt is issued, issuing it
/// again keeps the number, and it is never reused: the assignment is kept in its own table, written straight
/// to it outside the record being printed from, so printing a receipt does not make that payment unsaved.
/// </summary>
public static class ReceiptNumbers
{
    /// <summary>The number already assigned to any of these payments, the smallest if they differ.</summary>
    public static Int32? Find(Session session, IReadOnlyCollection<Int32> transactionIds) => Run(session, transactionIds, "SELECT MIN([Number]) FROM [dbo].[tblReceiptNumber] WHERE [TransactionId] IN (" + List(transactionIds) + ")");

    /// <summary>Assigns the next number to these payments, unless one is already assigned: the
    /// number of a receipt issued twice does not change. Two users taking their number at the same moment do not both take the same one.</summary>
    public static Int32? Assign(Session session, IReadOnlyCollection<Int32> transactionIds)
    {
        var ids = List(transactionIds);
        // The update-and-hold locks keep the range locked until commit, so two concurrent issues
        // cannot both read the same maximum and take the same next number.
        return Run(session, transactionIds, $@"SET NOCOUNT ON;
SET XACT_ABORT ON;
BEGIN TRANSACTION;
DECLARE @number INT = (SELECT MIN([Number]) FROM [dbo].[tblReceiptNumber] WITH (UPDLOCK, HOLDLOCK) WHERE [TransactionId] IN ({ids}));
IF @number IS NULL
    SET @number = (SELECT ISNULL(MAX([Number]), 0) + 1 FROM [dbo].[tblReceiptNumber] WITH (UPDLOCK, HOLDLOCK));
INSERT INTO [dbo].[tblReceiptNumber] ([TransactionId], [Number])
SELECT t.[TransactionId], @number
FROM [dbo].[tblTransaction] t
WHERE t.[TransactionId] IN ({ids})
  AND NOT EXISTS (SELECT 1 FROM [dbo].[tblReceiptNumber] r WHERE r.[TransactionId] = t.[TransactionId]);
COMMIT TRANSACTION;
SELECT @number;");
    }

    /// <summary>
    /// The ids are integers written in invariant format, which is the only reason they can be
    /// joined straight into the SQL text.
    /// </summary>
    private static String List(IReadOnlyCollection<Int32> transactionIds) => String.Join(", ", transactionIds.Select(id => id.ToString(CultureInfo.InvariantCulture)));

    /// <summary>Runs one of the statements above, reporting and giving none back if it fails.</summary>
    private static Int32? Run(Session session, IReadOnlyCollection<Int32> transactionIds, String sql)
    {
        // With no ids the IN list would be empty and the SQL invalid, so nothing is run.
        if (transactionIds.Count == 0)
        {
            return null;
        }
        try
        {
            var value = session.ExecuteScalar(sql);
            return value != null && value != DBNull.Value ? Convert.ToInt32(value, CultureInfo.InvariantCulture) : null;
        }
        catch (Exception exception)
        {
            ErrorLog.Report(exception, nameof(ReceiptNumbers), nameof(Run));
            return null;
        }
    }
}
