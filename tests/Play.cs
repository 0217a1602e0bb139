/*
 * Test helpers that run the game headless: Start gives each test a reset engine, its own prefs
 * file and a fixed random seed, and the other members tap commands, advance time, read labels and
 * prefs, and reach private members by reflection. Engine, scenes and managers are shared statics,
 * so tests must run one at a time and every test should call Start first.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the example does, on a fresh engine and prefs file, and taps through it.</summary>
static class Play {
	/// <summary>
	/// A new GUID file per call keeps saved values from one test out of the next, and the seed
	/// makes the lotto pick repeat for a given seed.
	/// </summary>
	public static void Start(int seed = 1){
		Engine.Reset();
		PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
		UnityEngine.Random.seed = seed;
		Scenes.Register();
		Scenes.Boot();
		Engine.Frame();
	}

	/// <summary>Saved progress seen by a later start of the menu.</summary>
	public static void Saved(params (string key, object value)[] prefs){
		// Int values go through SetInt and any other value is cast to string, so a value of
		// another type throws InvalidCastException.
		foreach(var (key, value) in prefs){
			if(value is int) EncryptedPlayerPrefs.SetInt(key, (int)value);
			else EncryptedPlayerPrefs.SetString(key, (string)value);
		}
		// The menu is loaded again after saving so that it reads the new values.
		Engine.LoadScene("MenuScene");
		Engine.Frame();
	}

	public static void Tap(string line){ Program.Run(line); }
	public static void Wait(float seconds){ Engine.RunSeconds(seconds); }
	public static GameObject Obj(string path){ return GameObject.Find(path); }
	public static bool Shown(string path){ return GameObject.Find(path) != null; }
	/// <summary>
	/// GameObject.Find returns null for a missing path, so this throws instead of returning an
	/// empty text.
	/// </summary>
	public static string Text(string path){ return GameObject.Find(path).GetComponent<UILabel>().text; }
	public static int Pref(string key){ return EncryptedPlayerPrefs.GetInt(key); }

	public static MainMenuManager Menu { get { return MainMenuManager.Instance; } }
	public static GameManager Game { get { return GameManager.Instance; } }
	public static CharacterManager Knight { get { return CharacterManager.Instance; } }

	/// <summary>A new Story run with the knight, from the menu.</summary>
	public static void NewStory(){
		// The taps run in menu order, and the artifact panel is confirmed only when it is showing.
		foreach(string m in new[] { "ClickNewGame", "StoryNewGame", "ActiveSelectCharacter", "SelectKnight" }) Tap("MainMenuManager " + m);
		if(Shown("UI/ArtifactPanel")) Tap("MainMenuManager EquipArtifactOK");
		Tap("MainMenuManager OnClick");
	}

	/// <summary>
	/// Only fields on the runtime type are searched, and an unknown name makes GetField return
	/// null, so GetValue throws NullReferenceException.
	/// </summary>
	public static object Field(object target, string name){
		return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
	}
	public static void SetField(object target, string name, object value){
		target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}
	public static object Call(object target, string name, params object[] args){
		// Overloads are matched by parameter count alone, so the first method with that name and
		// count is invoked.
		return target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).First(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(target, args);
	}

	public static void NoErrors(){ Assert.Empty(Engine.Errors); }
}

static class Run {
	/// <summary>A new Story run with no monster but the one spawned here, standing still at x.</summary>
	public static MonsterManager Monster(float x = 300.0f){
		// A story is started only when no GameManager exists yet.
		if(Play.Game == null) Play.NewStory();
		Play.Wait(0.04f);
		// The next automatic spawn is pushed far into the future, and the land speed is set to
		// zero so the spawned monster stays at x.
		Play.SetField(Play.Game, "nextSpawn", 1.0e6f);
		GameObject.Find("LandManager").GetComponent<LandManager>().SetSpeed(0.0f);
		Play.Game.spawnX = x;
		Play.Call(Play.Game, "SpawnMonster");
		Play.Wait(0.02f);
		// FindObjectOfType returns the first MonsterManager found, which is the one spawned here
		// because automatic spawning is held off.
		return (MonsterManager)UnityEngine.Object.FindObjectOfType(typeof(MonsterManager));
	}
}
