using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Encrypts a string (as UTF-16 text) with Triple DES under a key derived from a secret string
/// (the first 24 bytes of the SHA-256 of the secret's UTF-16 bytes). ECB mode, so the same text and secret always give the same
/// Base64 result: the device id is compared in its encrypted form.
/// </summary>
public static class TripleDES
{
	public static string EncryptUnicode(string inText, string inSecret)
	{
		if (inText == null)
		{
			return null;
		}

		using (System.Security.Cryptography.TripleDES des = CreateCipher(inSecret))
		{
			byte[] plain = Encoding.Unicode.GetBytes(inText);
			return Convert.ToBase64String(des.EncryptEcb(plain, PaddingMode.PKCS7));
		}
	}

	/// <summary>
	/// Returns string.Empty for empty input and null when the text is not a valid cipher text for
	/// this secret.
	/// </summary>
	public static string DecryptUnicode(string inText, string inSecret)
	{
		if (inText == null)
		{
			return null;
		}
		if (inText.Length == 0)
		{
			return string.Empty;
		}

		try
		{
			using (System.Security.Cryptography.TripleDES des = CreateCipher(inSecret))
			{
				byte[] cipher = Convert.FromBase64String(inText);
				return Encoding.Unicode.GetString(des.DecryptEcb(cipher, PaddingMode.PKCS7));
			}
		}
		catch (FormatException)
		{
			return null;
		}
		catch (CryptographicException)
		{
			return null;
		}
	}

	private static System.Security.Cryptography.TripleDES CreateCipher(string inSecret)
	{
		System.Security.Cryptography.TripleDES des = System.Security.Cryptography.TripleDES.Create();
		des.Key = SHA256.HashData(Encoding.Unicode.GetBytes(inSecret ?? string.Empty)).AsSpan(0, 24).ToArray();
		return des;
	}
}
