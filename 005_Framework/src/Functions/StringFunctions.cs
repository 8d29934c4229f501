/*
 * String helpers: AES encryption to and from Base64 with a fixed built-in key and IV, a check for
 * characters above 255, and a splitter that keeps delimiters as separate items.
 */
using System.IO;
using System.Security.Cryptography;

namespace Framework.Functions;

public static class StringFunctions {

	/// <summary>
	/// The StreamWriter is disposed before ToArray so that the final padded block is flushed into
	/// the memory stream.
	/// </summary>
	public static string EncryptString(this string plainText) {
		byte[] iv = new byte[16];
		byte[] encrypted;

		using (Aes aesAlg = Aes.Create()) {
			aesAlg.Key = Convert.FromBase64String("XoEza+8tAhkzkz++AjX3sIe+19PXJ8HdRQ1YS2hTkHY=");
			aesAlg.IV = iv;

			ICryptoTransform encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);

			using (MemoryStream ms = new MemoryStream()) {
				using (CryptoStream cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write)) {
					using (StreamWriter sw = new StreamWriter(cs)) {
						sw.Write(plainText);
					}
					encrypted = ms.ToArray();
				}
			}
		}
		return Convert.ToBase64String(encrypted);
	}

	/// <summary>
	/// Reverses EncryptString with the same key and IV; bad Base64 or bad ciphertext is reported,
	/// and the result is an empty string.
	/// </summary>
	public static string DecryptString(string cipherText) {
		string plainText = string.Empty;

		try {
			byte[] iv = new byte[16];
			byte[] buffer = Convert.FromBase64String(cipherText);

			using (Aes aesAlg = Aes.Create()) {
				aesAlg.Key = Convert.FromBase64String("XoEza+8tAhkzkz++AjX3sIe+19PXJ8HdRQ1YS2hTkHY=");
				aesAlg.IV = iv;

				var decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

				using var ms = new MemoryStream(buffer);
				using var cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Read);
				using var sr = new StreamReader(cs);
				plainText = sr.ReadToEnd();
			}
		} catch (Exception ex) {
			ErrorLog.Report(ex, "StringFunctions", "DecryptString");
		}

		return plainText;
	}

	public static bool ContainsUnicodeCharacter(string input) {
		// Any char above 255, outside Latin-1, counts; a null input throws.
		return input.ToCharArray().Any(c => c > 255);
	}

	/// <summary>
	/// Example: "a,,b" with ',' gives "a", ",", ",", "b", with no empty items between adjacent
	/// delimiters. Null or empty input gives an empty list.
	/// </summary>
	public static IList<string> SplitAndKeepDelimiters(this string s, char[] delimiters) {
		List<string> parts = new List<string>();

		if (!string.IsNullOrEmpty(s)) {
			int lastPosition = 0;

			do {
				var delimiterPosition = s.IndexOfAny(delimiters, lastPosition);

				if (delimiterPosition >= 0) {
					if (delimiterPosition > lastPosition) {
						parts.Add(s.Substring(lastPosition, delimiterPosition - lastPosition));
					}
					parts.Add(new string(s[delimiterPosition],1));
					lastPosition = delimiterPosition + 1;
				} else {
					parts.Add(s.Substring(lastPosition, (s.Length - lastPosition)));
					break;
				}
			} while (lastPosition < s.Length);
		}
		return parts;
	}
}
