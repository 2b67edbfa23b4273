using System.Security.Cryptography;
using System.Text;

/// <summary>
/// MD5 of a string, as lower-case hex (the form the console password is kept in).
/// </summary>
public static class WsMD5Hash
{
	public static string GetMd5Hash(string inText)
	{
		using (MD5 md5 = MD5.Create())
		{
			byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(inText));
			StringBuilder sb = new StringBuilder();
			foreach (byte b in hash)
			{
				sb.Append(b.ToString("x2"));
			}
			return sb.ToString();
		}
	}
}
