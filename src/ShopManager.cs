using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The shop of the game scene: its gem panel and the item table the equipment icons are named after.
/// </summary>
public class ShopManager : MonoBehaviour {

	static ShopManager instance;

	public GameObject objGemPanel;

	Dictionary<string, ITEM> items = new Dictionary<string, ITEM>();

	public static ShopManager Instance{
		get{ return instance; }
	}

	void Awake () {
		instance = this;
		LoadItems();
	}

	/// <summary>
	/// Reads Resources/data/item.csv: name, type, data1, data2 after a header line.
	/// </summary>
	void LoadItems(){
		TextAsset table = Resources.Load("data/item", typeof(TextAsset)) as TextAsset;
		string[] lines = table.text.Replace("\r", "").Split('\n');
		for(int i = 1; i < lines.Length; i++){
			string[] word = lines[i].Split(',');
			if(word.Length < 4) continue;
			ITEM item = new ITEM();
			item.name = word[0];
			item.type = int.Parse(word[1]);
			item.data1 = int.Parse(word[2]);
			item.data2 = int.Parse(word[3]);
			items[item.name] = item;
		}
	}

	/// <summary>
	/// The item of that name, or null when the table has none.
	/// </summary>
	public ITEM FindItem(string name){
		ITEM item;
		items.TryGetValue(name, out item);
		return item;
	}
}
