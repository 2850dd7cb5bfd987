using System.Security.Cryptography;
using System.Text;

public class SecurityHelper
{
	/// <summary>
	/// MD5 of the UTF-8 bytes as 32 lowercase hex characters, the form the web service signs with.
	/// </summary>
	public static string Md5Sum(string strToEncrypt)
	{
		byte[] hashBytes = MD5.HashData(Encoding.UTF8.GetBytes(strToEncrypt));
		StringBuilder hashString = new StringBuilder();
		foreach (byte curByte in hashBytes)
		{
			hashString.Append(curByte.ToString("x2"));
		}
		return hashString.ToString();
	}
}
