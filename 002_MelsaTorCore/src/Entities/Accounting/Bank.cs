/*
 * Stores a company bank account in tblBank, with an optional ledger account and a delayed-loaded
 * collection of the cash transactions made through it. When a transaction names a bank,
 * AccountingPosting posts its cash side to this bank's account, or to the default bank account
 * when none is set. Two non-persistent properties expose the linked account's id and header as
 * flat values. Deletion is refused while any transaction, member or bank statement line still
 * refers to the bank.
 */
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.Exceptions;
using Framework.XPO;
using MelsaTor.Core.Common;
using MelsaTor.Core.Common.CustomAttributes;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Transactors;

namespace MelsaTor.Core.Entities.Accounting;

/// <summary>A bank account of the company.</summary>
[Persistent("dbo.tblBank")]
[OptimisticLocking(false)]
[DeferredDeletion(false)]
[GenericTableProperties(GenericTableCategory.Accounting)]
[HelpPage("tables","bank")]
public class Bank : GenericDBItem
{
    public Bank()
    {
    }

    public Bank(Session session) : base(session)
    {
    }

    ///<summary>RowID of this object</summary>
    [Key(true)]
    [MemberDesignTimeVisibility(false)]
    public int BankId { get => base.RecordId; set => base.RecordId = value; }

    /// <summary>Ledger account the bank's transactions are posted to.</summary>
    [Lookup(DisplayProperty = "Header", RowIdAttributes = "[NonPersistent, Delayed][PropertySettings(gridVisible: false, editFormVisible: false)][MemberDesignTimeVisibility(false)]")]
    [LocalizedDescription("AccountingCategoryId", typeof(MelsaTor.Core.Localization.Entities.Accounting.Bank))]
    [PropertySettings(nameof(AccountingCategoryRowId), nameof(AccountingCategoryName))]
    public AccountingCategory? AccountingCategoryId
    {
        get => GetPropertyValue<AccountingCategory>();
        set => SetPropertyValue(value);
    }

    /// <summary>Column layout of the bank's statement exports.</summary>
    [Size(-1)]
    [LocalizedDescription("StatementColumns", typeof(MelsaTor.Core.Localization.Entities.Accounting.Bank))]
    [PropertySettings(gridVisible: false, editFormVisible: false)]
    [MemberDesignTimeVisibility(false)]
    public string? StatementColumns {
        get => GetPropertyValue<string>();
        set => SetPropertyValue(value);
    }

    ///<summary>Transaction conducted with this bank</summary>
    [Delayed(true)]
    [Association("FK_tblTransaction_tblBank")]
    public XPCollection<Transaction> Transactions => GetCollection<Transaction>();

    /// <summary>
    /// DescribeUses gathers the rows that point at this bank through each listed type and property;
    /// a non-empty result throws before base.OnDeleting is reached.
    /// </summary>
    protected override void OnDeleting()
    {
        // a bank that is still in use cannot be deleted
        var uses = Common.Functions.DescribeUses(this,
                                                 (typeof(Transaction), nameof(Transaction.BankId)),
                                                 (typeof(MelsaTor.Core.Entities.Transactors.Member), nameof(MelsaTor.Core.Entities.Transactors.Member.BankId)),
                                                 (typeof(BankStatementLine), nameof(BankStatementLine.BankId)));
        // The message is built from the bank's Name and the described uses.
        if (uses.Length > 0) throw new IgnoredException(string.Format(MelsaTor.Core.Localization.Entities.Accounting.Bank.InUse, Name, uses));

        base.OnDeleting();
    }

    [NonPersistent, Delayed,
        PropertySettings(gridVisible: false, editFormVisible: false),
        MemberDesignTimeVisibility(false)]
    public int? AccountingCategoryRowId
    {
        // Null when no ledger account is linked.
        get => AccountingCategoryId?.AccountingCategoryId;
        // The id is resolved within this bank's own session, so the linked account belongs to the
        // same session as the bank.
        set => AccountingCategoryId = Session.GetObjectByKey<AccountingCategory>(value);
    }

    /// <summary>
    /// Read-only; it follows the linked account's Header and is null when no account is set.
    /// </summary>
    [NonPersistent, Delayed,
        MemberDesignTimeVisibility(false)]
    public string? AccountingCategoryName => AccountingCategoryId?.Header;
}
