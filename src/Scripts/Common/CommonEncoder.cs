/*
 * Hashes the string's UTF-8 bytes with SHA-1 and returns the 20-byte digest as 40 lowercase
 * hexadecimal characters, two per byte.
 */
using System.Text;
using System.Security.Cryptography;

/// <summary>
/// ハッシュ
/// </summary>
public static class CommonEncoder
{
	/// <summary>
	/// 文字列のSHA-1（16進文字列）　ファイル名を隠すのに使う
	/// </summary>
	public static string getSha(string str)
	{
		byte[] hash;
		using (SHA1 sha = SHA1.Create())
		{
			hash = sha.ComputeHash(Encoding.UTF8.GetBytes(str));
		}

		StringBuilder sb = new StringBuilder();
		foreach (byte b in hash)
		{
			sb.Append(b.ToString("x2"));
		}
		return sb.ToString();
	}
}
