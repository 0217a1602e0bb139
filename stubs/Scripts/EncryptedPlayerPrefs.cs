// Stand-in for the outside EncryptedPlayerPrefs script (not this project's code): values kept in
// PlayerPrefs beside a checksum made from the keys, so a value changed by hand reads as missing.
using UnityEngine;

public static class EncryptedPlayerPrefs {
	public static string[] keys = new string[0];

	public static void SetInt(string key, int value){
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.SetString(key + "_sum", Sum("int", key, value.ToString()));
	}

	public static void SetString(string key, string value){
		PlayerPrefs.SetString(key, value);
		PlayerPrefs.SetString(key + "_sum", Sum("string", key, value));
	}

	public static int GetInt(string key, int defaultValue = 0){
		return Valid("int", key) ? PlayerPrefs.GetInt(key, defaultValue) : defaultValue;
	}

	public static string GetString(string key, string defaultValue = ""){
		return Valid("string", key) ? PlayerPrefs.GetString(key, defaultValue) : defaultValue;
	}

	static bool Valid(string type, string key){
		return PlayerPrefs.HasKey(key) && PlayerPrefs.GetString(key + "_sum") == Sum(type, key, PlayerPrefs.GetString(key));
	}

	static string Sum(string type, string key, string value){
		return MD5.Md5Sum(type + "|" + key + "|" + value + "|" + string.Join("|", keys));
	}
}
