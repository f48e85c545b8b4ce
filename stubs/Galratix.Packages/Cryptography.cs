// Stand-in for the maker's Galratix.Common.Library.Cryptography: only the encryptor that src/ calls.
using System.Security.Cryptography;
using System.Text;

namespace Galratix.Common.Library;

public static class Cryptography
{
	/// <summary>
	/// AES with a key derived from aKey (SHA-256); the random IV leads the cipher text, and the
	/// whole is written as Base64.
	/// </summary>
	public static string StrToCrypt(string aText, string aKey)
	{
		using var cAes = Aes.Create();
		cAes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(aKey));
		byte[] cCipher = cAes.EncryptCbc(Encoding.UTF8.GetBytes(aText), cAes.IV);

		return Convert.ToBase64String([.. cAes.IV, .. cCipher]);
	}
}
