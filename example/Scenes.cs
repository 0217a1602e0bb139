// The host's part (what the Unity editor's scene files hold): MenuScene and MainScene built from
// the objects the scripts find by name or through their Inspector fields. One line an object:
//   [-]path[:Component,Component] [field=value ...]     a leading '-' builds it inactive
// A value is a path of this scene, a number or word, or for the keys pos, scale, rot, tag, text
// (a label's, '_' for a space) and tex (a texture under Resources/) what the key says.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Builds scenes from the text specs below. Register and Boot hand each spec to the Engine as a
/// build callback, so a spec is parsed afresh every time its scene loads. Build then turns the spec
/// into the object tree and records where each object was placed.
/// </summary>
public static class Scenes {
	/// <summary>Where each object stood when its scene was built, so show can tell what moved.</summary>
	public static Dictionary<GameObject, Vector3> Placed = new Dictionary<GameObject, Vector3>();

	/// <summary>
	/// An inactive dialog root with a label and Accept and Cancel buttons. Only the root carries
	/// '-', so the children are active objects under an inactive parent. For example,
	/// Dialog("UI/DialogNew") yields six lines, the first "-UI/DialogNew".
	/// </summary>
	static string Dialog(string path){
		return "-" + path + "\n" + path + "/Label:UILabel\n" + path + "/Accept\n" + path + "/Accept/Label:UILabel\n" + path + "/Cancel\n" + path + "/Cancel/Label:UILabel\n";
	}
	/// <summary>
	/// extra is appended to the same line, so it must begin with ':' for components or ' ' for
	/// settings. For example, Button("UI/Gem", " pos=-560,300") gives "UI/Gem pos=-560,300"
	/// followed by "UI/Gem/Label:UILabel".
	/// </summary>
	static string Button(string path, string extra = ""){ return path + extra + "\n" + path + "/Label:UILabel\n"; }
	/// <summary>
	/// Numbers run from 1 to count and the lines are concatenated. A count of 0 yields an empty
	/// string.
	/// </summary>
	static string Repeat(int count, Func<int, string> line){ return string.Concat(Enumerable.Range(1, count).Select(line)); }

	/// <summary>
	/// The lotto layout used under both the menu's UI/LottoPanel and the game's UI/Lotto: five
	/// buttons, then Reward1 to Reward5, each with an inactive SpinBlock child.
	/// </summary>
	static string Lotto(string path){
		return Button(path + "/LottoTab") + Button(path + "/CloseButton") + Button(path + "/SpinButton") + Button(path + "/HPPotion") + Button(path + "/ManaPotion")
			+ Repeat(5, n => path + "/Reward" + n + "\n-" + path + "/Reward" + n + "/SpinBlock\n");
	}

	/// <summary>
	/// Two root objects, each with the component of its own name. Both Menu and Main append this
	/// last.
	/// </summary>
	const string Billing = "ZenviraPackBillingDemo:ZenviraPackBillingDemo\nWebSlave:WebSlave\n";

	/// <summary>
	/// The two fields name the manager's own children, which appear later in the spec. This works
	/// because Build applies settings only after every object exists.
	/// </summary>
	static readonly string Logo = @"
LogoManager:LogoManager SolviNex_Logo=LogoManager/SolviNex_Logo PelriNex_Logo=LogoManager/PelriNex_Logo
-LogoManager/SolviNex_Logo
-LogoManager/PelriNex_Logo";

	/// <summary>
	/// A parent's line must come before its children's, since Build looks the parent up by path.
	/// Field values may name any path in the spec. Blank lines, such as the leading one, are
	/// skipped.
	/// </summary>
	static readonly string Menu = @"
MainMenuManager:MainMenuManager labelTitle=UI/Title objMap1=UI/Map/Map1 objMap2=UI/Map/Map2 objContinue=UI/Menu/Continue objStartGame=UI/Menu/StartGame objNewGame=UI/Menu/NewGame objDialogNew=UI/DialogNew objDialogExit=UI/DialogExit objDialogSaveCloud=UI/DialogSaveCloud objArtifactPanel=UI/ArtifactPanel objCredit=UI/Credit objMenu=UI/Menu objPrologue=UI/Prologue objArtifactItem=Prefabs/ArtifactItem objArtifactLabel=UI/Menu/Artifacts objOptionWindow=UI/OptionPanel/Window objOptionPanel=UI/OptionPanel objCloudPanel=UI/CloudPanel objCloudIcon=UI/Menu/Cloud objCharacterPanel=UI/CharacterPanel objGemShopPanel=UI/GemShopPanel labelTooltip=UI/ArtifactPanel/Tooltip labelErrorLock=UI/ErrorLock labelErrorEndless=UI/ErrorEndless labelErrorCheat=UI/ErrorCheat labelMessage=UI/Message textureArtifact1=UI/ArtifactPanel/Slot1 textureArtifact2=UI/ArtifactPanel/Slot2 textureArtifact3=UI/ArtifactPanel/Slot3 lvArtfact1=UI/ArtifactPanel/Slot1/Label lvArtfact2=UI/ArtifactPanel/Slot2/Label lvArtfact3=UI/ArtifactPanel/Slot3/Label gameStateLabel=UI/Menu/GameState enFont=English chFont=ChineseSimplified unicodeFont=Unicode labelArtifact=UI/ArtifactPanel/Label labelEquip=UI/ArtifactPanel/Equip labelPrologue=UI/Prologue/Label labelTouch=UI/Prologue/Touch labelArtifactOk=UI/ArtifactPanel/OK/Label labelArtifactCancel=UI/ArtifactPanel/Cancel/Label exitGame=UI/DialogExit newGame=UI/DialogNew objModePanel=UI/ModePanel objArtifactLock=UI/ArtifactPanel/Lock objGooglePanel=UI/GooglePanel gridArtifact=UI/Menu/Artifacts/Grid prefabArtifact=Prefabs/ArtifactItem objLottoPanel=UI/LottoPanel labelGem=UI/Gem/Label
OptionManager:OptionManager
UI scale=1/360,1/360,1/360
UI/Map:MapManager Map1=UI/Map/Map1 Map2=UI/Map/Map2 scrollSpeed=-0.1
UI/Map/Map1:Renderer scale=1295,720
UI/Map/Map2:Renderer scale=1295,720 pos=1295,0
UI/Title:UILabel text=Knight_Run pos=0,250
UI/Menu
UI/Menu/StartGame:UILabel text=Start pos=0,60
UI/Menu/Continue:UILabel text=Continue pos=0,60
UI/Menu/NewGame:UILabel text=New_Game pos=0,0
UI/Menu/GemShop:UILabel text=Gem_Shop
UI/Menu/MoreGames:UILabel text=More_Games
UI/Menu/LottoButton:UILabel text=Lotto
UI/Menu/Cloud:UILabel text=Cloud
UI/Menu/GameState:UILabel
UI/Menu/highscoreLabel:UILabel
UI/Menu/ArtifactsNum:UILabel
UI/Menu/Artifacts:UILabel text=Artifacts
UI/Menu/Artifacts/Grid:UIGrid
UI/Gem
UI/Gem/Label:UILabel
" + Button("UI/Menu/Option") + Dialog("UI/DialogNew") + Dialog("UI/DialogExit") + Dialog("UI/DialogSaveCloud") + @"
-UI/ModePanel
UI/ModePanel/Label:UILabel text=Select_mode
UI/ModePanel/StoryMode:UILabel text=Story
UI/ModePanel/EndlessMode:UILabel text=Endless
" + Button("UI/ModePanel/CloseButton") + @"
-UI/CharacterPanel
UI/CharacterPanel/SelectLabel:UILabel text=Select_character
" + Button("UI/CharacterPanel/Knight") + Button("UI/CharacterPanel/Sorceress") + Button("UI/CharacterPanel/CloseButton") + @"
-UI/ArtifactPanel
UI/ArtifactPanel/Label:UILabel text=Artifacts
UI/ArtifactPanel/Equip:UILabel text=Equip
UI/ArtifactPanel/Tooltip:UILabel
UI/ArtifactPanel/Lock
" + Button("UI/ArtifactPanel/OK") + Button("UI/ArtifactPanel/Cancel") + Repeat(3, n => Button("UI/ArtifactPanel/Slot" + n, ":UITexture"))
	+ Repeat(20, n => "UI/ArtifactPanel/" + n + "\n" + Button("UI/ArtifactPanel/" + n + "/Texture", ":UITexture tex=texture/artifact/" + n)) + @"
-UI/Prologue
UI/Prologue/Label:UILabel text=Prologue
UI/Prologue/Touch:UILabel text=Touch_to_start
-UI/Credit
UI/Credit/Label:UILabel text=Credits
-UI/OptionPanel
UI/OptionPanel/Window
UI/OptionPanel/Window/Label:UILabel text=Option
UI/OptionPanel/Window/labelWeather:UILabel
UI/OptionPanel/Window/labelMusic:UILabel
UI/OptionPanel/Window/labelSound:UILabel
UI/OptionPanel/Window/labelButton:UILabel
UI/OptionPanel/Window/labelVibrate:UILabel
" + Button("UI/OptionPanel/Window/CloseButton") + @"
-UI/CloudPanel
-UI/GooglePanel
" + Button("UI/GooglePanel/Ranking") + Button("UI/GooglePanel/Achievement") + Button("UI/GooglePanel/CloseButton") + @"
-UI/GemShopPanel:GemTabManager
UI/GemShopPanel/TabPanel
UI/GemShopPanel/GemPanel
" + Button("UI/GemShopPanel/CloseButton") + Button("UI/GemShopPanel/TabPanel/GemTab") + Button("UI/GemShopPanel/GemPanel/HPPotion") + Button("UI/GemShopPanel/GemPanel/ManaPotion") + @"
-UI/LottoPanel:LottoManager
" + Lotto("UI/LottoPanel") + @"
-UI/ErrorLock:UILabel text=Locked
-UI/ErrorEndless:UILabel text=Save_a_kingdom_to_unlock_Endless
-UI/ErrorCheat:UILabel text=Cheat_detected
-UI/Message:UILabel
-Prefabs
Prefabs/ArtifactItem:UITexture
Prefabs/ArtifactItem/Label:UILabel
" + Billing;

	/// <summary>
	/// Names are resolved the same way as in the menu. UI/Tooltip has no UILabel, so its
	/// text=UI/Tooltip/Label is not label text. It goes to a text field on UITooltip, and Value
	/// reads it as a path. useGravity=false and drag=3 reach whichever of the monster's components
	/// has a public field of that name.
	/// </summary>
	static readonly string Main = @"
GameManager:GameManager prefabGem=UI/GemDrop prefabKey=UI/KeyDrop prefabManaPotion=UI/ManaPotionDrop prefabMonster=UI/Monster killLabel=UI/Kill hitLabel=UI/Hit scoreLabel=UI/Score moneyLabel=UI/Money damageLabel=UI/Damage errorLabel=UI/Error objLotto=UI/Lotto objGameOver=UI/GameOver objTipShop=UI/GameOver/TipShop objTipAir=UI/TipAir objCamera=UI/Camera textureArtifactEffect=UI/ArtifactEffect
LandManager:LandManager Land1=UI/Land1 Land2=UI/Land2
FxManager:FxManager
AchievementsManager:AchievementsManager
UI scale=1/360,1/360,1/360
UI/Camera
UI/Map:MapManager Map1=UI/Map/Map1 Map2=UI/Map/Map2 scrollSpeed=-0.1
UI/Map/Map1:Renderer scale=1295,720 tex=texture/map_nocolor/oryx_16bit_background_001
UI/Map/Map2:Renderer scale=1295,720 pos=1295,0 tex=texture/map_nocolor/oryx_16bit_background_001
UI/Land1:Renderer pos=0,-260 scale=1295,100
UI/Land2:Renderer pos=1295,-260 scale=1295,100
UI/Knight:CharacterManager,Renderer,Collider pos=-220,-155 scale=128,128 tag=Character labelHP=UI/HP labelMana=UI/Mana labelGem=UI/Gem/Label labelKey=UI/Key/Label labelHPPotion=UI/HPPotionButton/Label labelManaPotion=UI/ManaPotionButton/Label
" + Button("UI/Gem", " pos=-560,300") + Button("UI/Key", " pos=-460,300") + Button("UI/HPPotionButton", " pos=-360,300") + Button("UI/ManaPotionButton", " pos=-260,300") + @"
UI/HP:UILabel pos=-560,250
UI/Mana:UILabel pos=-560,220
UI/Score:UILabel pos=400,300
UI/Money:UILabel pos=400,260
UI/LottoButton:UILabel text=Lotto pos=560,300
-UI/Kill:UILabel pos=0,150
-UI/Hit:UILabel pos=0,100
-UI/Damage:UILabel
-UI/Error:UILabel pos=0,200
-UI/TipAir:UILabel text=Tap_a_monster_in_the_air
-UI/ArtifactEffect:UITexture pos=0,200
-UI/GameOver:GameOverManager
UI/GameOver/Label:UILabel text=Game_Over
-UI/GameOver/TipShop:UILabel text=Better_equipment_waits_in_the_shop
-UI/GemDrop:GemManager,Renderer,Rigidbody tex=texture/item/gem
-UI/KeyDrop:KeyManager,Renderer,Rigidbody tex=texture/item/key
-UI/ManaPotionDrop:ManaPotionManager,Renderer,Rigidbody tex=texture/item/mana_potion
-UI/Monster:MonsterManager,Renderer,Rigidbody,Collider,Animation rot=0,180,0 scale=128,128 useGravity=false drag=3
UI/Monster/miniHpUI pos=0,0.6
UI/Monster/miniHpUI/miniHpBar:UISprite
UI/Shop:ShopManager objGemPanel=UI/Shop/GemPanel pos=0,-320
UI/Shop/GemPanel:GemTabManager
" + Button("UI/Shop/GemPanel/HPPotion") + Button("UI/Shop/GemPanel/ManaPotion") + @"
UI/Shop/Equipment
UI/Shop/Equipment/Weapon:UITexture,ItemTooltip tex=texture/item/sword_01
UI/Shop/Equipment/Armor:UITexture,ItemTooltip tex=texture/item/armor_01
UI/Shop/Equipment/Helmet:UITexture,ItemTooltip tex=texture/item/helmet_01
UI/Shop/Equipment/Pants:UITexture,ItemTooltip tex=texture/item/pants_01
UI/Shop/Equipment/Shield:UITexture,ItemTooltip tex=texture/item/shield_01
UI/Shop/Equipment/Shoes:UITexture,ItemTooltip tex=texture/item/shoes_01
UI/Shop/Equipment/Gloves:UITexture,ItemTooltip tex=texture/item/gloves_01
UI/Shop/UpgradeItem
UI/Shop/UpgradeItem/Weapon:UITexture,ItemTooltip tex=texture/item/sword_01
UI/Tooltip:UITooltip text=UI/Tooltip/Label
-UI/Tooltip/Label:UILabel
UI/Lotto:LottoManager pos=400,0
" + Lotto("UI/Lotto") + @"
UI/Princess:PrincessManager objHeart=UI/Princess/Heart pos=-400,-155
UI/Princess/Heart:HeartManager
" + Billing;

	/// <summary>
	/// These names are the ones the code loads by, such as "MenuScene" in EndGame.
	/// </summary>
	public static void Register(){
		Engine.RegisterScene("MenuScene", () => Build(Menu));
		Engine.RegisterScene("MainScene", () => Build(Main));
	}

	/// <summary>The logo holder once, as the first scene would, then the menu.</summary>
	public static void Boot(){
		// Registered here, not in Register, so Logo is built only by Boot. One frame runs on it
		// before the menu is loaded.
		Engine.RegisterScene("Logo", () => Build(Logo));
		Engine.LoadScene("Logo");
		Engine.Frame();
		Engine.LoadScene("MenuScene");
	}

	/// <summary>
	/// Works in two passes. The first creates every object, its parent link and its components in
	/// spec order, and collects settings. The second applies the settings, so a value may name a
	/// path defined further down. A child whose parent path is not yet in made throws
	/// KeyNotFoundException.
	/// </summary>
	static void Build(string spec){
		var made = new Dictionary<string, GameObject>();
		var settings = new List<(GameObject, string, string)>();
		foreach(string raw in spec.Split('\n')){
			string[] words = raw.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if(words.Length == 0) continue;
			// For example, "-UI/Monster:MonsterManager,Renderer" gives the path "UI/Monster", the
			// object name "Monster", parent made["UI"], and two components added in that order.
			string[] head = words[0].TrimStart('-').Split(':');
			int cut = head[0].LastIndexOf('/');
			var go = new GameObject(head[0].Substring(cut + 1));
			if(cut >= 0) go.transform.parent = made[head[0].Substring(0, cut)].transform;
			// A repeated path replaces the earlier entry, so later children and references go to
			// the newer object.
			made[head[0]] = go;
			if(words[0].StartsWith("-")) go.SetActive(false);
			if(head.Length > 1){
				foreach(string c in head[1].Split(',')) go.AddComponent(FindType(c));
			}
			foreach(string setting in words.Skip(1)){
				// Only the first '=' splits, so the value keeps any later '='. A word without '='
				// leaves kv with one element and throws IndexOutOfRangeException.
				string[] kv = setting.Split('=', 2);
				settings.Add((go, kv[0], kv[1]));
			}
		}
		// Settings run in the order they appear, line by line and word by word.
		foreach(var (go, key, value) in settings) Set(go, key, value, made);
		foreach(GameObject go in made.Values) Placed[go] = go.transform.localPosition;
	}

	static Type FindType(string name){
		// Matches by simple name among Component types in the assembly holding MainMenuManager.
		// First throws InvalidOperationException when no such type exists.
		return typeof(MainMenuManager).Assembly.GetTypes().First(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
	}

	static void Set(GameObject go, string key, string value, Dictionary<string, GameObject> made){
		// The fixed keys win over any field of the same name.
		switch(key){
		case "pos": go.transform.localPosition = Vec(value, 0); return;
		case "scale": go.transform.localScale = Vec(value, 1); return;
		// Sets world, not local, Euler angles.
		case "rot": go.transform.eulerAngles = Vec(value, 0); return;
		case "tag": go.tag = value; return;
		case "tex":
			Texture texture = Resources.Load(value, typeof(Texture)) as Texture;
			// A UITexture takes the texture before the renderer's material does.
			if(go.GetComponent<UITexture>() != null) go.GetComponent<UITexture>().mainTexture = texture;
			else go.renderer.material.mainTexture = texture;
			return;
		}
		// "text" counts as label text only when a UILabel is present. Otherwise it falls through
		// to the field search below.
		if(key == "text" && go.GetComponent<UILabel>() != null){
			go.GetComponent<UILabel>().text = value.Replace('_', ' ');
			return;
		}
		// The first component, in GetComponents order, with a public instance field of that name
		// takes the value.
		foreach(Component c in go.GetComponents<Component>()){
			FieldInfo f = c.GetType().GetField(key, BindingFlags.Instance | BindingFlags.Public);
			if(f == null) continue;
			f.SetValue(c, Value(f.FieldType, value, made));
			return;
		}
		throw new ArgumentException("No field " + key + " on " + go.name);
	}

	static object Value(Type type, string value, Dictionary<string, GameObject> made){
		// Object types resolve the value as a spec path. For a component type the result is that
		// object's component of the type, or Unity's null when absent. A path not yet built throws
		// KeyNotFoundException.
		if(type == typeof(GameObject)) return made[value];
		if(typeof(Component).IsAssignableFrom(type)) return made[value].GetComponent(type);
		// enFont=English yields a new Font whose name is English.
		if(type == typeof(Font)) return new Font { name = value };
		// All other values are converted with the invariant culture: "-0.1" becomes float -0.1 and
		// "false" becomes bool false.
		return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Needs at least two numbers, otherwise v[1] throws. A missing z is 0 for pos and rot and 1
	/// for scale, so scale=1295,720 gives (1295, 720, 1).
	/// </summary>
	static Vector3 Vec(string text, float missing){
		float[] v = text.Split(',').Select(Number).ToArray();
		return new Vector3(v[0], v[1], v.Length > 2 ? v[2] : missing);
	}

	static float Number(string text){
		// A fraction divides its first two parts: "1/360" gives about 0.0027778. Any further '/'
		// parts are ignored.
		string[] part = text.Split('/');
		float n = float.Parse(part[0], CultureInfo.InvariantCulture);
		return part.Length > 1 ? n / float.Parse(part[1], CultureInfo.InvariantCulture) : n;
	}
}
