using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Lower-case hex MD5 of a string's UTF-8 bytes.
/// </summary>
public static class Md5 {

	public static string Md5Sum(string strToEncrypt){
		byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(strToEncrypt));
		return Convert.ToHexString(hash).ToLowerInvariant();
	}
}
