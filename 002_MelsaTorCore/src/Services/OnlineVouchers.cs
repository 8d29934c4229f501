/*
 * Records a voucher redemption from the web store through the UseVoucherOnline stored procedure
 * and turns its first result row into an OnlineVoucherUse. It also reports whether the club has
 * any enabled store login that is linked to a transactor.
 */
using Framework.Entities.Customers;
using MelsaTor.Core.Entities.Transactors;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using System;
using System.Linq;

namespace MelsaTor.Core.Services;

/// <summary>
/// Online vouchers — voucher usage recorded from the web store.
/// </summary>
public static class OnlineVouchers
{
    /// <summary>
    /// The page a subscriber buys vouchers from.
    /// </summary>
    public const string StorePage = "https://vendor-shop.example/store/";

    /// <summary>
    /// Whether the account is an enabled store login linked to a transactor.
    /// </summary>
    public static bool IsStoreLogin(CustomerUser user) =>
        user.Enabled && user.TransactorId is Transactor;

    public static bool ClubHasStoreLogins(Session session)
    {
        // Only rows with a non-null TransactorId are loaded. Any then applies IsStoreLogin in
        // memory, which adds the Enabled and Transactor checks, and it stops at the first match or
        // returns false when there are no rows.
        var users = new XPCollection<CustomerUser>(session, CriteriaOperator.Parse("[TransactorId] Is Not Null"));
        return users.Any(IsStoreLogin);
    }

    public static OnlineVoucherUse Use(Session session, int voucherId, int storeId,
        decimal amountUsed, string invoiceNo, DateTime dateUsed, int? userId = null)
    {
        // Arguments are positional, so their order must match the procedure's parameters.
        // dateUsed.Date drops the time, so 14:30 on a day is sent as midnight of that day. Only
        // the first row of the first result set is read, and an empty result throws.
        var row = (object[])session.ExecuteSproc("UseVoucherOnline",
            new OperandValue(voucherId),
            new OperandValue(storeId),
            new OperandValue(amountUsed),
            new OperandValue(invoiceNo),
            new OperandValue(dateUsed.Date),
            new OperandValue(userId)).ResultSet[0].Rows[0].Values;

        // Column 0 is cast to the result enum. Columns 1 to 3 become null when the database
        // returns NULL (DBNull) or nothing, and are converted otherwise.
        return new OnlineVoucherUse(
            (OnlineVoucherResult)Convert.ToInt32(row[0]),
            row[1] is not null and not DBNull ? Convert.ToInt32(row[1]) : null,
            row[2] is not null and not DBNull ? Convert.ToInt32(row[2]) : null,
            row[3] is not null and not DBNull ? Convert.ToDecimal(row[3]) : null);
    }
}

public sealed record OnlineVoucherUse(
    OnlineVoucherResult Result,
    int? VoucherPacketId,
    int? PacketRegCode,
    decimal? MaxAmount);
