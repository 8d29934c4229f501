using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using Microsoft.Data.SqlClient;
using MelsaTor.Core.Common.Enums;
using System.Data;
using System.Runtime.CompilerServices;

namespace MelsaTor.Core.Entities.Accounting;

/// <summary>Posting of hand-entered cash transactions into automatic accounting articles:
/// a cash-in debits the cash or bank account and credits the account chosen on it,
/// a cash-out does the reverse, and a negative amount swaps the debit and the credit.</summary>
public static class AccountingPosting
{
    /// <summary>Session → the default accounts found or created during its running save;
    /// dropped when the save's transaction ends.</summary>
    private static readonly ConditionalWeakTable<Session, Dictionary<AccountKind, AccountingCategory>> _accountsOfSaves = new();

    /// <summary>Creates or updates the automatic article of a saved cash transaction so that it matches
    /// the transaction's date, invoice, description, accounts and amount. Articles that were not created
    /// automatically are left as they are.</summary>
    public static void Post(Transaction? transaction)
    {
        if (transaction is null || transaction.IsDeleted) return;

        var article = transaction.AccountingArticleId;
        if (article is not null && !article.IsAutomatic) return; // a hand-made article is left alone

        var session = transaction.Session;
        if (article is null)
        {
            article = new AccountingArticle(session) { IsAutomatic = true };
            transaction.AccountingArticleId = article;
        }
        article.Date = transaction.TransactionDate;
        article.InvoiceNo = transaction.InvoiceNo;
        article.Description = Describe(transaction);

        // the cash or bank account against the account chosen on the transaction
        (var debitAccount, var creditAccount) = GetAccounts(session, transaction);
        // A negative amount is posted as its absolute value with the sides swapped: an amount of
        // -50 on a cash-in credits the cash account 50 and debits the chosen account 50.
        var amount = Math.Abs(transaction.Amount);
        if (transaction.Amount < 0)
        {
            (debitAccount, creditAccount) = (creditAccount, debitAccount);
        }

        // one debit line and one credit line
        List<(AccountingCategory Account, decimal Debit, decimal Credit)> desired =
        [
            (debitAccount, amount, 0), (creditAccount, 0, amount)
        ];

        var lines = article.Lines.Where(l => !l.IsDeleted).ToList();
        // Lines are compared in order with the desired debit then credit; any difference in
        // account, amount or transactor rebuilds all of them, so an unchanged transaction leaves
        // its lines untouched.
        if (lines.Count != desired.Count
            || !lines.Zip(desired).All(p => p.First.AccountingCategoryId == p.Second.Account
                                         && p.First.Debit == p.Second.Debit
                                         && p.First.Credit == p.Second.Credit
                                         && p.First.TransactorId == transaction.TransactorId))
        {
            // Old lines are deleted before the new ones are added, so the article never holds more
            // than one debit and one credit line.
            lines.ForEach(l => l.Delete());
            desired.ForEach(d => article.Lines.Add(new AccountingArticleLine(session) { AccountingCategoryId = d.Account, Debit = d.Debit, Credit = d.Credit, TransactorId = transaction.TransactorId }));
        }
        article.Save();
    }

    /// <summary>Action after a cash transaction was deleted: deletes its now-idle automatic article.</summary>
    public static void Unpost(Transaction? transaction)
    {
        var article = transaction?.AccountingArticleId;
        if (article is null || !article.IsAutomatic || article.IsDeleted) return;
        // An automatic article shared by several transactions is kept while any other live
        // transaction still points at it.
        if (article.Transactions.Any(t => t != transaction && !t.IsDeleted)) return; // still used by another transaction

        // The link is cleared before the delete so the transaction does not keep a reference to a
        // deleted article.
        transaction!.AccountingArticleId = null;
        article.Delete();
    }

    private static string Describe(Transaction transaction)
    {
        var kind = transaction.TransactionType == TransactionType.CashIn
            ? Localization.Entities.Accounting.AccountingArticle.CashInDescription
            : Localization.Entities.Accounting.AccountingArticle.CashOutDescription;
        var description = transaction.TransactorId is null ? kind : kind + " - " + transaction.TransactorId.Header;
        // The description is cut to 100 characters, the same limit the bulk insert applies with
        // LEFT(..., 100).
        return description.Length <= 100 ? description : description[..100];
    }

    /// <summary>(debit, credit) of the article of <paramref name="transaction"/>: the cash or bank
    /// account against the account chosen on the transaction, or the default income or expense account.</summary>
    private static (AccountingCategory Debit, AccountingCategory Credit) GetAccounts(Session session, Transaction transaction)
    {
        // A bank without its own ledger account falls back to the default bank account; no bank at
        // all means the default cash account.
        var cash = transaction.BankId is null ? GetDefaultAccount(session, AccountKind.Cash)
                                              : transaction.BankId.AccountingCategoryId ?? GetDefaultAccount(session, AccountKind.Bank);
        return transaction.TransactionType == TransactionType.CashIn
             ? (cash, transaction.AccountingCategoryId ?? GetDefaultAccount(session, AccountKind.Income))
             : (transaction.AccountingCategoryId ?? GetDefaultAccount(session, AccountKind.Expense), cash);
    }

    /// <summary>The first <see cref="AccountingCategory"/> of the given kind, created with its default
    /// name and code when there is none yet. While the session is saving, the accounts are kept for the
    /// rest of the save so that the same account is not created twice.</summary>
    public static AccountingCategory GetDefaultAccount(Session session, AccountKind kind)
    {
        // The cache is used only during a save, when newly created accounts are not yet in the
        // database and a second lookup in the same save would otherwise create a duplicate.
        var accounts = session.IsObjectsSaving ? AccountsOfThisSave(session) : null;
        if (accounts is not null && accounts.TryGetValue(kind, out var account)) return account;
        var existing = new XPCollection<AccountingCategory>(PersistentCriteriaEvaluationBehavior.InTransaction,
                                                            session, new BinaryOperator(nameof(AccountingCategory.AccountKind), kind))
                           .OrderBy(a => a.AccountingCategoryId > 0 ? a.AccountingCategoryId : int.MaxValue).FirstOrDefault(); // saved accounts first
        if (existing is null)
        {
            var (name, code) = DefaultAccount(kind);
            existing = new AccountingCategory(session) { Name = name, Code = code, AccountKind = kind };
            existing.Save();
        }
        if (accounts is not null) accounts[kind] = existing;
        return existing;
    }

    /// <remarks>The running-save cache, dropped when the save's transaction ends.</remarks>
    private static Dictionary<AccountKind, AccountingCategory> AccountsOfThisSave(Session session)
    {
        // One dictionary per session; ConditionalWeakTable lets it go with the session even if no
        // transaction event ever fires.
        if (_accountsOfSaves.TryGetValue(session, out var accounts)) return accounts;

        accounts = [];
        _accountsOfSaves.Add(session, accounts);

        // dropped once the transaction is committed, rolled back or has failed to commit
        void Remove()
        {
            _accountsOfSaves.Remove(session);
            // Handlers unsubscribe themselves so a long-lived session does not collect one set of
            // handlers per save.
            session.AfterCommitTransaction -= OnTransactionEnded;
            session.AfterRollbackTransaction -= OnTransactionEnded;
            session.FailedCommitTransaction -= OnCommitFailed;
        }
        void OnTransactionEnded(object sender, SessionManipulationEventArgs e) => Remove();
        void OnCommitFailed(object sender, SessionOperationFailEventArgs e) => Remove();

        // Commit, rollback and failed commit all end the save, so each one must drop the cache;
        // otherwise a later save would reuse accounts from a rolled-back one.
        session.AfterCommitTransaction += OnTransactionEnded;
        session.AfterRollbackTransaction += OnTransactionEnded;
        session.FailedCommitTransaction += OnCommitFailed;
        return accounts;
    }

    /// <summary>(name, code) of the default account of <paramref name="kind"/>. Income and Expense
    /// carry no code.</summary>
    private static (string Name, string? Code) DefaultAccount(AccountKind kind) => kind switch
    {
        AccountKind.Cash => (Localization.Entities.Accounting.AccountingArticle.DefaultCashAccount, "38.00"),
        AccountKind.Bank => (Localization.Entities.Accounting.AccountingArticle.DefaultBankAccount, "38.03"),
        AccountKind.Income => (Localization.Entities.Accounting.AccountingArticle.DefaultIncomeAccount, null),
        AccountKind.Expense => (Localization.Entities.Accounting.AccountingArticle.DefaultExpenseAccount, null),
        _ => (kind.ToString(), null)
    };

    /// <summary>Posts every cash transaction that has no article, or whose article has no lines: a new,
    /// automatic article per transaction, dated with the transaction and numbered after the year's
    /// highest article number, with the debit and credit lines of <see cref="Post"/>.</summary>
    /// <param name="createdBy">The user recorded on the created rows (UserCreatedId), if any.</param>
    /// <returns>Articles created, articles posted.</returns>
    public static (int Articles, int Transactions) CreateMissingArticles(SqlConnection connection,
                                                                         SqlTransaction sqlTransaction,
                                                                         int? createdBy = null)
    {
        SqlCommand CreateCommand(string sql, SqlParameter[] parameters)
        {
            // A timeout of 0 means no limit, since the bulk statements run over all transactions
            // at once.
            var command = new SqlCommand(sql, connection, sqlTransaction) { CommandTimeout = 0 };
            command.Parameters.AddRange(parameters);
            return command;
        }

        return CreateMissingArticles(
            (sql, parameters) => { using var command = CreateCommand(sql, parameters); return command.ExecuteNonQuery(); },
            (sql, parameters) => { using var command = CreateCommand(sql, parameters); return Convert.ToInt32(command.ExecuteScalar()); },
            createdBy);
    }

    /// <summary>The same over a <see cref="Session"/>, in an explicit transaction that is committed or
    /// rolled back as a whole.</summary>
    public static (int Articles, int Transactions) CreateMissingArticles(Session session)
    {
        // All steps run in one transaction, so a failure leaves no articles that were inserted but
        // never linked or given lines.
        session.ExplicitBeginTransaction();
        try
        {
            var created = CreateMissingArticles(
                (sql, parameters) => session.ExecuteNonQuery(sql, ParameterNames(parameters), ParameterValues(parameters)),
                (sql, parameters) => Convert.ToInt32(session.ExecuteScalar(sql, ParameterNames(parameters), ParameterValues(parameters))),
                null);
            session.ExplicitCommitTransaction();
            return created;
        }
        catch
        {
            session.ExplicitRollbackTransaction();
            throw;
        }
    }

    private static (int Articles, int Transactions) CreateMissingArticles(
        Func<string, SqlParameter[], int> executeSql,
        Func<string, SqlParameter[], int> scalarSql,
        int? createdBy)
    {
        string stampColumn = createdBy is null ? "" : ", [UserCreatedId]", stampValue = createdBy is null ? "" : ", @createdBy";
        // Nothing to do when every transaction already has an article with lines; this also skips
        // creating default accounts.
        if (scalarSql("SELECT COUNT(*) FROM [tblTransaction] t WHERE t.[AccountingArticleId] IS NULL    OR NOT EXISTS (SELECT 1 FROM [tblAccountingArticleLine] l WHERE l.[AccountingArticleId] = t.[AccountingArticleId])", []) == 0)
        {
            return (0, 0);
        }

        SqlParameter[] parameters =
        [
            new("@cash", DefaultAccountId(AccountKind.Cash, scalarSql, createdBy)),
            new("@bank", DefaultAccountId(AccountKind.Bank, scalarSql, createdBy)),
            new("@income", DefaultAccountId(AccountKind.Income, scalarSql, createdBy)),
            new("@expense", DefaultAccountId(AccountKind.Expense, scalarSql, createdBy)),
            new("@cashIn", (int)TransactionType.CashIn),
            new("@receipt", Localization.Entities.Accounting.AccountingArticle.CashInDescription),
            new("@payment", Localization.Entities.Accounting.AccountingArticle.CashOutDescription)
        ];

        // Each new article temporarily takes its transaction's RowGuid, which is how the following
        // update finds the transaction to link it to; a transaction whose guid is already on an
        // article is skipped.
        var articles = executeSql(
            "INSERT INTO [tblAccountingArticle] ([RowGuid], [Date], [ArticleNo], [InvoiceNo], [Description], [Balance], [IsAutomatic]" + stampColumn + ") " +
            "SELECT t.[RowGuid], t.[TransactionDate], " +
            "       ISNULL(m.[MaxNo], 0) + ROW_NUMBER() OVER (PARTITION BY YEAR(t.[TransactionDate]) ORDER BY t.[TransactionDate], t.[TransactionId]), " +
            "       t.[InvoiceNo], " +
            "       LEFT(CASE WHEN t.[TransactionType] = @cashIn THEN @receipt ELSE @payment END + ISNULL(N' - ' + tr.[DisplayName], N''), 100), " +
            "       0, 1" + stampValue + " " +
            "FROM [tblTransaction] t " +
            "LEFT JOIN [tblTransactor] tr ON tr.[TransactorId] = t.[TransactorId] " +
            "LEFT JOIN (SELECT YEAR([Date]) AS [Year], MAX([ArticleNo]) AS [MaxNo] FROM [tblAccountingArticle] GROUP BY YEAR([Date])) m " +
            "       ON m.[Year] = YEAR(t.[TransactionDate]) " +
            "WHERE t.[AccountingArticleId] IS NULL " +
            "  AND NOT EXISTS (SELECT 1 FROM [tblAccountingArticle] a WHERE a.[RowGuid] = t.[RowGuid])", WithStamp(parameters, createdBy));

        // Links only transactions still without an article, so existing links are never
        // overwritten.
        executeSql(
            "UPDATE t SET t.[AccountingArticleId] = a.[AccountingArticleId] " +
            "FROM [tblTransaction] t JOIN [tblAccountingArticle] a ON a.[RowGuid] = t.[RowGuid] " +
            "WHERE t.[AccountingArticleId] IS NULL", []);

        // once linked, the articles get a guid of their own instead of their transaction's
        executeSql(
            "UPDATE a SET a.[RowGuid] = NEWID() " +
            "FROM [tblAccountingArticle] a JOIN [tblTransaction] t ON t.[RowGuid] = a.[RowGuid]", []);

        // both sides of every transaction: the cash or bank account and the chosen account, with the
        // amount's sign; the lines are summed per article, account and side, and carry the transactor
        // only when all of the article's transactions share one
        const string sideAccounts =
            "SELECT t.[AccountingArticleId], " +
            "       CASE WHEN t.[TransactionType] = @cashIn THEN cb.[Account] ELSE ISNULL(t.[AccountingCategoryId], @expense) END AS [Account], " +
            "       ABS(t.[Amount]) AS [Debit], 0 AS [Credit], t.[TransactorId], t.[Amount] " +
            "FROM [tblTransaction] t " +
            "CROSS APPLY (SELECT CASE WHEN t.[BankId] IS NULL THEN @cash " +
            "        ELSE ISNULL((SELECT b.[AccountingCategoryId] FROM [tblBank] b WHERE b.[BankId] = t.[BankId]), @bank) END AS [Account]) cb " +
            "UNION ALL " +
            "SELECT t.[AccountingArticleId], " +
            "       CASE WHEN t.[TransactionType] = @cashIn THEN ISNULL(t.[AccountingCategoryId], @income) ELSE cb.[Account] END, " +
            "       0, ABS(t.[Amount]), t.[TransactorId], t.[Amount] " +
            "FROM [tblTransaction] t " +
            "CROSS APPLY (SELECT CASE WHEN t.[BankId] IS NULL THEN @cash " +
            "        ELSE ISNULL((SELECT b.[AccountingCategoryId] FROM [tblBank] b WHERE b.[BankId] = t.[BankId]), @bank) END AS [Account]) cb";

        // The articles to fill are fixed in a table variable before the insert, so articles that
        // gain lines in the same statement are still counted and others keep their lines.
        var posted = scalarSql("DECLARE @articles TABLE ([Id] INT PRIMARY KEY); " +
            "INSERT INTO @articles SELECT DISTINCT t.[AccountingArticleId] FROM [tblTransaction] t WHERE t.[AccountingArticleId] IS NOT NULL " +
            "   AND NOT EXISTS (SELECT 1 FROM [tblAccountingArticleLine] l WHERE l.[AccountingArticleId] = t.[AccountingArticleId]); " +
            "INSERT INTO [tblAccountingArticleLine] ([AccountingArticleId], [AccountingCategoryId], [Debit], [Credit], [TransactorId]" + stampColumn + ") " +
            "SELECT p.[AccountingArticleId], p.[Account], " +
            "       SUM(CASE WHEN p.[Amount] < 0 THEN p.[Credit] ELSE p.[Debit] END), " +
            "       SUM(CASE WHEN p.[Amount] < 0 THEN p.[Debit] ELSE p.[Credit] END), " +
            "       CASE WHEN COUNT(DISTINCT p.[TransactorId]) = 1 THEN MIN(p.[TransactorId]) END" + stampValue + " " +
            "FROM (" + sideAccounts + ") p " +
            "JOIN @articles a ON a.[Id] = p.[AccountingArticleId] " +
            "WHERE p.[Amount] <> 0 " +
            "GROUP BY p.[AccountingArticleId], p.[Account], SIGN(CASE WHEN p.[Amount] < 0 THEN p.[Credit] ELSE p.[Debit] END); " +
            "SELECT COUNT(*) FROM @articles", WithStamp(parameters, createdBy));

        return (articles, posted);
    }

    /// <summary>The names of <paramref name="parameters"/>, for the session's execution calls.</summary>
    internal static string[] ParameterNames(SqlParameter[] parameters) =>
        [.. parameters.Select(p => p.ParameterName)];

    /// <summary>The values of <paramref name="parameters"/>, for the session's execution calls.</summary>
    internal static object[] ParameterValues(SqlParameter[] parameters) =>
        [.. parameters.Select(p => p.Value)];

    /// <summary>The @createdBy parameter, when a user is to be recorded.</summary>
    private static SqlParameter[] StampParameters(int? createdBy) =>
        createdBy is null ? [] : [new("@createdBy", createdBy.Value)];

    /// <summary>The id of the first account of <paramref name="kind"/>, created with its default name
    /// and code when there is none.</summary>
    private static int DefaultAccountId(AccountKind kind, Func<string, SqlParameter[], int> scalarSql, int? createdBy)
    {
        var (name, code) = DefaultAccount(kind);
        const string block =
            "IF NOT EXISTS (SELECT 1 FROM [tblAccountingCategory] WHERE [AccountKind] = @kind) " +
            "    INSERT INTO [tblAccountingCategory] ([Name], [Code], [AccountKind]{0}) VALUES (@name, @code, @kind{1}); " +
            "SELECT MIN([AccountingCategoryId]) FROM [tblAccountingCategory] WHERE [AccountKind] = @kind";

        // A missing code is sent as DBNull, since a null parameter value would not be sent as SQL
        // NULL.
        List<SqlParameter> parameters = [new("@kind", (int)kind), new("@name", name), new("@code", (object?)code ?? DBNull.Value)];
        parameters.AddRange(StampParameters(createdBy));
        // MIN returns the oldest account of the kind, matching the saved-first order of
        // GetDefaultAccount.
        return scalarSql(string.Format(block, createdBy is null ? "" : ", [UserCreatedId]",
                                                  createdBy is null ? "" : ", @createdBy"), [.. parameters]);
    }

    /// <summary>Copies of <paramref name="parameters"/> with the createdBy parameter appended; copies,
    /// since a parameter cannot belong to more than one command.</summary>
    private static SqlParameter[] WithStamp(SqlParameter[] parameters, int? createdBy)
    {
        // Parameters are copied, since the same array is used for two commands.
        List<SqlParameter> combined = [.. parameters.Select(p => new SqlParameter(p.ParameterName, p.Value))];
        combined.AddRange(StampParameters(createdBy));
        return combined.ToArray();
    }
}
