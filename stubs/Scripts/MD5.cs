// Stand-in for the outside MD5 helper script (not this project's code).
using System.Text;

public static class MD5 {
	/// <summary>The MD5 digest of the UTF-8 text, as lower-case hex.</summary>
	public static string Md5Sum(string text){
		byte[] hash = System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(text));
		return System.Convert.ToHexString(hash).ToLowerInvariant();
	}
}
