// The start: plays the host's part. It builds the scenes, runs frames, and reads a player's taps and
// keys as lines on standard input:
//   <object> <message> [argument]   sends that message to the active object (a name or a path), as a tap does
//   key Escape                       presses a key
//   wait <seconds>                   runs that much game time
//   show                             prints what the screen holds
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program {
	// Only a paid billing answer sends these; typed in, they would pass the purchase check.
	static string[] PaidOnly = { "BuyInapp1_Confirm", "BuyInapp2_Confirm", "BuyInapp3_Confirm", "BuyInapp4_Confirm", "BuyInapp5_Confirm",
		"ResultConfirmFromMiSDK", "SpinLotto", "PlaySpin", "StopSpin", "AddGem", "AddHPPotion", "AddManaPotion" };

	public static void Main(){
		Scenes.Register();
		Scenes.Boot();
		Engine.Frame();
		string line;
		while(!Engine.QuitRequested && (line = Console.ReadLine()) != null){
			Run(line);
		}
		Engine.Quit();
	}

	public static void Run(string line){
		string[] w = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		if(w.Length == 0 || w[0].StartsWith("#")) return;
		if(w[0] == "show"){
			Show();
		} else if(w[0] == "wait" && w.Length > 1){
			Engine.RunSeconds(float.Parse(w[1], CultureInfo.InvariantCulture));
		} else if(w[0] == "key" && w.Length > 1){
			Engine.PressKey(Enum.Parse<KeyCode>(w[1]));
			Engine.Frame();
		} else if(w.Length < 2){
			Console.WriteLine("? " + line + "  (<object> <message> [argument] | key <key> | wait <seconds> | show)");
		} else if(PaidOnly.Contains(w[1])){
			Console.WriteLine(w[1] + " follows a paid purchase only");
		} else {
			GameObject go = GameObject.Find(w[0]);
			if(go == null){
				Console.WriteLine("No active object " + w[0]);
				return;
			}
			go.SendMessage(w[1], w.Length > 2 ? Argument(w[2]) : null);
			Engine.Frame();
		}
	}

	static object Argument(string text){
		bool b;
		int i;
		float f;
		if(bool.TryParse(text, out b)) return b;
		if(int.TryParse(text, out i)) return i;
		if(float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return f;
		return text;
	}

	/// <summary>Each active object by path, with its label text, texture, music, and its position where it moved.</summary>
	public static void Show(){
		Console.WriteLine("== " + Application.loadedLevelName + " at " + Time.time.ToString("F2", CultureInfo.InvariantCulture) + " s");
		foreach(GameObject go in Engine.Objects.Where(g => g.transform.parent == null)) Show(go.transform, "");
	}

	static void Show(Transform t, string parentPath){
		if(!t.gameObject.activeSelf) return;
		string path = parentPath + t.name;
		string text = "";
		UILabel label = t.GetComponent<UILabel>();
		if(label != null && label.text != "") text += " \"" + label.text + "\"";
		UITexture texture = t.GetComponent<UITexture>();
		if(texture != null && texture.mainTexture != null) text += " [" + texture.mainTexture.name + "]";
		if(t.renderer != null && t.renderer.material.mainTexture != null) text += " [" + t.renderer.material.mainTexture.name + "]";
		foreach(AudioSource audio in t.GetComponents<AudioSource>().Where(a => a.isPlaying)) text += " playing " + audio.clip.name;
		Vector3 placed;
		if(!Scenes.Placed.TryGetValue(t.gameObject, out placed)) placed = Vector3.zero;
		if(Vector3.Distance(placed, t.localPosition) > 0.01f) text += " at " + t.localPosition;
		Console.WriteLine(path + text);
		for(int i = 0; i < t.childCount; i++) Show(t.GetChild(i), path + "/");
	}
}
