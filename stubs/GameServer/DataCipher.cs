// The game-server stand-in: encrypts a game-data file the way the game's EncDec.Decrypt(bytes, key) decrypts it:
// AES (Rijndael, 128-bit block), CBC, PKCS7; key (32 bytes) then IV (16 bytes) drawn from Rfc2898DeriveBytes(key,
// salt = the key's UTF-8 bytes, 1000 iterations).
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace GameServerStandIn
{
	public static class DataCipher
	{
		public static byte[] Encrypt(byte[] plain, string key)
		{
			return Transform(plain, key, true);
		}

		// The inverse, for checks.
		public static byte[] Decrypt(byte[] data, string key)
		{
			return Transform(data, key, false);
		}

		static byte[] Transform(byte[] data, string key, bool encrypt)
		{
			Rfc2898DeriveBytes derive = new Rfc2898DeriveBytes(key, Encoding.UTF8.GetBytes(key));
			using (RijndaelManaged aes = new RijndaelManaged())
			{
				aes.Mode = CipherMode.CBC;
				aes.Padding = PaddingMode.PKCS7;
				aes.Key = derive.GetBytes(32);
				aes.IV = derive.GetBytes(16);
				using (MemoryStream output = new MemoryStream())
				{
					using (CryptoStream stream = new CryptoStream(output, encrypt ? aes.CreateEncryptor() : aes.CreateDecryptor(), CryptoStreamMode.Write))
						stream.Write(data, 0, data.Length);
					return output.ToArray();
				}
			}
		}
	}
}
