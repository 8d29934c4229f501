using System;
using System.Text;
using System.Security.Cryptography;

namespace Framework.Functions
{
    public static class PasswordHasher
    {
        // Parameters — keep ITERATIONS high and re-hash old records as you increase it.
        const string PREFIX = "PBKDF2-SHA256";
        const int SALT_SIZE = 16;   // 128-bit salt
        const int HASH_SIZE = 32;   // 256-bit output
        public const int ITERATIONS = 600_000;  // OWASP 2023 recommendation for SHA-256

        // Rfc2898DeriveBytes.Pbkdf2 is not in .NET Framework; the instance form computes the same bytes.
        static byte[] Pbkdf2(string password, byte[] salt, int iterations, HashAlgorithmName hashAlgorithm, int length)
        {
            using var pbkdf2 = new Rfc2898DeriveBytes(password, salt, iterations, hashAlgorithm);
            return pbkdf2.GetBytes(length);
        }

        public static string Hash(string password)
        {
            var salt = RandomNumberGenerator.GetBytes(SALT_SIZE);
            // A null password is hashed as the empty string, matching Verify.
            var hash = Pbkdf2(
                password ?? string.Empty,
                salt,
                ITERATIONS,
                HashAlgorithmName.SHA256,
                HASH_SIZE);

            // The stored format is PREFIX$iterations$salt$hash, with salt and hash in base64.
            // TryParse splits on '$' and expects exactly four parts; base64 never contains '$'.
            return $"{PREFIX}${ITERATIONS}${Convert.ToBase64String(salt)}${Convert.ToBase64String(hash)}";
        }

        public static bool Verify(string password, string storedHash)
        {
            if (!TryParse(storedHash, out var iterations, out var salt, out var expectedHash))
                return false;

            // Uses the iteration count and hash length read from the stored string, so records
            // made with an older ITERATIONS still verify.
            var actualHash = Pbkdf2(
                password ?? string.Empty,
                salt,
                iterations,
                HashAlgorithmName.SHA256,
                expectedHash.Length);

            // Constant-time comparison does not reveal through timing how many leading bytes
            // match.
            return CryptographicOperations.FixedTimeEquals(actualHash, expectedHash);
        }

        /// <summary>
        /// Returns true if the stored hash cannot be read or uses an older iteration count
        /// and should be re-hashed on the next successful login.
        /// </summary>
        public static bool NeedsRehash(string storedHash)
        {
            if (!TryParse(storedHash, out var iterations, out _, out _))
                return true;
            return iterations < ITERATIONS;
        }

        /// <summary>
        /// Returns false for an empty string, a wrong part count or prefix, an unparsable number or
        /// base64, a non-positive count, or an empty salt or hash. The out values are not reliable
        /// when it returns false.
        /// </summary>
        static bool TryParse(string storedHash, out int iterations, out byte[] salt, out byte[] hash)
        {
            iterations = 0;
            salt = [];
            hash = [];

            if (string.IsNullOrEmpty(storedHash))
                return false;

            var parts = storedHash.Split('$');
            if (parts.Length != 4 || parts[0] != PREFIX)
                return false;

            try
            {
                iterations = int.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture);
                salt = Convert.FromBase64String(parts[2]);
                hash = Convert.FromBase64String(parts[3]);
            }
            catch (FormatException)
            {
                return false;
            }
            catch (OverflowException)
            {
                return false;
            }

            return iterations > 0 && salt.Length > 0 && hash.Length > 0;
        }
    }
}
