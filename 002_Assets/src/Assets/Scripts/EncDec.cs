using System.IO;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// 게임 데이터 파일 암호화/복호화.
/// AES(Rijndael, 128비트 블록, CBC, PKCS7). 키와 IV 는 비밀번호 문자열에서 만든다
/// (Rfc2898, salt 는 비밀번호의 UTF-8 바이트). UnityEngine 을 쓰지 않으므로 서버 쪽에서도 같은 클래스로 암호화할 수 있다.
/// </summary>
public class EncDec
{
	public static byte[] Encrypt(byte[] clearData, string password)
	{
		using (RijndaelManaged cipher = CreateCipher(password))
		{
			return Transform(clearData, cipher.CreateEncryptor());
		}
	}

	public static byte[] Decrypt(byte[] cipherData, string password)
	{
		using (RijndaelManaged cipher = CreateCipher(password))
		{
			return Transform(cipherData, cipher.CreateDecryptor());
		}
	}

	static RijndaelManaged CreateCipher(string password)
	{
		Rfc2898DeriveBytes pdb = new Rfc2898DeriveBytes(password, Encoding.UTF8.GetBytes(password));

		RijndaelManaged cipher = new RijndaelManaged();
		cipher.Mode = CipherMode.CBC;
		cipher.Padding = PaddingMode.PKCS7;
		cipher.Key = pdb.GetBytes(32);
		cipher.IV = pdb.GetBytes(16);
		return cipher;
	}

	static byte[] Transform(byte[] data, ICryptoTransform transform)
	{
		using (MemoryStream ms = new MemoryStream())
		{
			using (CryptoStream cs = new CryptoStream(ms, transform, CryptoStreamMode.Write))
			{
				cs.Write(data, 0, data.Length);
			}
			return ms.ToArray();
		}
	}
}
