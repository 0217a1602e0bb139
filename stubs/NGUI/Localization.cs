// Replacement for NGUI's Localization (not this project's code): reads Resources/Localization.csv,
// a KEY column then one column a language, and answers the current language's text.
using System.Collections.Generic;
using UnityEngine;

public static class Localization {
	static string[] languages;
	static Dictionary<string, string[]> table;

	public static string language = "English";

	public static string Get(string key){
		if(table == null) Load();
		int column = System.Array.IndexOf(languages, language);
		string[] row;
		if(column < 1 || !table.TryGetValue(key, out row) || column >= row.Length) return key;
		return row[column];
	}

	static void Load(){
		table = new Dictionary<string, string[]>();
		var asset = Resources.Load("Localization", typeof(TextAsset)) as TextAsset;
		string[] lines = asset == null ? new string[] { "KEY" } : asset.text.Replace("\r", "").Split('\n');
		languages = lines[0].Split(',');
		for(int i = 1; i < lines.Length; i++){
			string[] row = lines[i].Split(',');
			if(row[0].Length > 0) table[row[0]] = row;
		}
	}
}
