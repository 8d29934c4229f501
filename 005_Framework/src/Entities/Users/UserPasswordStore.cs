/*
 * Checks a login password against the legacy encrypted value on the user row and, where the table
 * has a PasswordHash column, against a stored hash, writing a new hash when needed. Verify checks
 * whether the column exists, reads the hash with raw SQL, lets Evaluate decide the outcome and any
 * hash to store, then writes that hash. Evaluate does no database work, so the decision stays
 * apart from the I/O. Each database step catches its own errors, so a missing column or a failed
 * read or write can't throw out of a login.
 */
using Framework.Functions;
using System.Linq;

namespace Framework.Entities.Users;

internal static class UserPasswordStore
{
    const string TABLE       = "dbo.tblUser";
    const string HASH_COLUMN = "PasswordHash";

    public static bool Verify(DevExpress.Xpo.Session session, Users.User user, string password)
    {
        bool haveHash = HashColumnExists(session);
        string storedHash = haveHash ? ReadHash(session, user.UserId) : null;

        PasswordCheckResult outcome = Evaluate(user.Password, storedHash, password, haveHash);
        if (outcome.HashToStore is not null)
            TryWriteHash(session, user.UserId, outcome.HashToStore);
        return outcome.Success;
    }

    internal readonly record struct PasswordCheckResult(bool Success, string HashToStore);

    internal static PasswordCheckResult Evaluate(string legacyStored, string storedHash, string password, bool hashColumnExists)
    {
        // A null password is treated as empty before encryption, and LegacyEquals rejects an empty
        // stored or computed value.
        bool legacyMatched = LegacyEquals(legacyStored, (password ?? string.Empty).EncryptString());

        // Without the column, only the legacy match counts.
        if (!hashColumnExists)
            return new PasswordCheckResult(legacyMatched, null);

        // While a legacy value exists it alone decides success. A new hash is produced only after
        // a legacy match, and only when NeedsRehash asks for one or the stored hash doesn't verify
        // this password.
        if (!string.IsNullOrEmpty(legacyStored))
        {
            string hashToStore = null;
            if (legacyMatched && (PasswordHasher.NeedsRehash(storedHash) || !PasswordHasher.Verify(password, storedHash)))
                hashToStore = PasswordHasher.Hash(password);
            return new PasswordCheckResult(legacyMatched, hashToStore);
        }

        // With no legacy value, the stored hash alone decides and nothing is written.
        return new PasswordCheckResult(PasswordHasher.Verify(password, storedHash), null);
    }

    static bool LegacyEquals(string stored, string computed)
    {
        if (string.IsNullOrEmpty(stored) || string.IsNullOrEmpty(computed))
            return false;
        // Trailing whitespace and letter case are ignored in the comparison.
        return string.Equals(stored.TrimEnd(), computed.TrimEnd(), System.StringComparison.OrdinalIgnoreCase);
    }

    static bool HashColumnExists(DevExpress.Xpo.Session session)
    {
        try
        {
            // Any result other than a true bit, or any exception, means the column is treated as
            // absent.
            return session.ExecuteScalar("SELECT CAST(IIF(COL_LENGTH('dbo.tblUser', 'PasswordHash') IS NULL, 0, 1) AS bit)") as bool? == true;
        }
        catch (System.Exception)
        {
            return false;
        }
    }

    static string ReadHash(DevExpress.Xpo.Session session, int userId)
    {
        try
        {
            // A failure or a non-string result reads as no stored hash.
            return session.ExecuteScalar($"SELECT [{HASH_COLUMN}] FROM {TABLE} WHERE [UserId] = {userId}") as string;
        }
        catch (System.Exception)
        {
            return null;
        }
    }

    static void TryWriteHash(DevExpress.Xpo.Session session, int userId, string hash)
    {
        // The hash is placed in the SQL text, so it is written only when every character is an
        // ASCII letter, a digit or one of $ = / + , . -. An empty hash or any other character
        // skips the write without notice.
        if (string.IsNullOrEmpty(hash) || hash.Any(c => !char.IsAsciiLetterOrDigit(c) && c != '$' && c != '=' && c != '/' && c != '+' && c != ',' && c != '.' && c != '-'))
            return;
        try
        {
            // Write failures are ignored, so the login outcome never depends on this update.
            session.ExecuteNonQuery($"UPDATE {TABLE} SET [{HASH_COLUMN}] = N'{hash}' WHERE [UserId] = {userId}");
        }
        catch (System.Exception)
        {
        }
    }
}
