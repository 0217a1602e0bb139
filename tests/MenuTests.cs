/*
 * Drives the menu scene through the shared Play helpers: every test calls Start, often seeds saved
 * preferences with Saved, taps menu methods by name and checks which panels are shown, label
 * texts, the fields on Menu and the scene that loads. Taps are chained in the order a player would
 * use the menu, since each panel opens only from the one before it.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class MenuTests {
	[Fact]
	public void MenuOpensWithSavedProgress(){
		Start();
		Assert.True(Shown("UI/Menu/StartGame"));
		Assert.False(Shown("UI/Menu/Continue"));
		// Artifact flags at places 1 and 12 give "2/20" and a grid of textures named "1" and "12".
		Saved(("GameState", "continue"), ("Lotto", 1), ("artifact", "10000000000100000000"), ("NecklaceTreasureLevel", 4), ("highscore", 1234), ("gem", 7));
		Assert.True(Shown("UI/Menu/Continue") && Shown("UI/Menu/NewGame"));
		// A saved run swaps StartGame for Continue and NewGame; Lotto 1 hides the lotto button.
		Assert.False(Shown("UI/Menu/StartGame") || Shown("UI/Menu/LottoButton"));
		Assert.Equal("2/20", Text("ArtifactsNum"));
		Assert.Equal(new[] { "1", "12" }, Obj("UI/Menu/Artifacts/Grid").GetComponentsInChildren<UITexture>().Select(t => t.name));
		// The level saved as NecklaceTreasureLevel, 4, appears on artifact 12's label.
		Assert.Equal("Lv.4", Text("UI/Menu/Artifacts/Grid/12/Label"));
		Assert.Equal("1234", Text("highscoreLabel"));
		Assert.Equal("7", Text("UI/Gem/Label"));
		Assert.StartsWith("oryx_16bit_background_0", Obj("UI/Map/Map1").renderer.material.mainTexture.name);
		Assert.Equal("ChineseSimplified", Obj("Title").GetComponent<UILabel>().trueTypeFont.name);
		Assert.True(Obj("SoundManager").GetComponents<AudioSource>().Any(a => a.isPlaying && a.clip.name == "sfx_bgm_title_01"));
		NoErrors();
	}

	[Fact]
	public void ChangedHighscoreShowsCheatAndQuits(){
		Start();
		Saved(("highscore", 500));
		// The field is changed without the saved value, so the label still shows the saved 500.
		SetField(Menu, "highscore", 99999);
		Call(Menu, "UpdateHighscore");
		Assert.Equal("500", Text("highscoreLabel"));
		SetField(Menu, "highscore", 99999);
		// A field that no longer matches the saved score gives 0, shows the cheat error and asks
		// to quit.
		Assert.Equal(0, Call(Menu, "GetHighscore"));
		Assert.True(Shown("UI/ErrorCheat"));
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void TitleColourDriftsToEachTarget(){
		Start();
		var label = Obj("Title").GetComponent<UILabel>();
		// The target is read before any time passes to compare it with later colours.
		Color32 target = (Color32)Field(Menu, "targetColor");
		Wait(0.5f);
		Color32 middle = label.color;
		Wait(1.6f);
		Assert.NotEqual(target.ToString(), middle.ToString());
		// After 2.1 s the first target has become the origin, so the drift reached it and took a
		// new target.
		Assert.Equal(target.ToString(), ((Color32)Field(Menu, "originColor")).ToString());
		Assert.Equal(255, label.color.a);
	}

	[Fact]
	public void NewGameGoesThroughModeAndCharacterToTheRun(){
		Start();
		Saved(("GameState", "continue"));
		Tap("MainMenuManager ClickNewGame");
		Assert.True(Shown("UI/DialogNew"));
		Tap("MainMenuManager ActiveSelectMode");
		Assert.True(Shown("UI/ModePanel") && !Shown("UI/DialogNew"));
		Tap("MainMenuManager EndlessNewGame");
		// The endless error shows without a saved kingdom and is gone after 1.6 s.
		Assert.True(Shown("UI/ErrorEndless"));
		Wait(1.6f);
		Assert.False(Shown("UI/ErrorEndless"));
		Tap("MainMenuManager StoryNewGame");
		Tap("MainMenuManager ActiveSelectCharacter");
		Assert.True(Shown("UI/CharacterPanel") && !Shown("UI/ModePanel"));
		Tap("MainMenuManager SelectSorcerer");
		Assert.True(Shown("UI/Prologue") && !Shown("UI/CharacterPanel"));
		Tap("MainMenuManager OnClick");
		Wait(0.02f);
		Assert.Equal("MainScene", Application.loadedLevelName);
		Assert.Equal("new", EncryptedPlayerPrefs.GetString("GameState"));
		Assert.Equal("Story", EncryptedPlayerPrefs.GetString("GameMode"));
		Assert.Equal(2, Pref("SelectCharacter"));
		// The sorcerer, character 2, starts the run with 200 of 200 hp.
		Assert.Equal("200/200", Text("UI/HP"));
		NoErrors();
	}

	[Fact]
	public void ContinueResumesTheSavedRun(){
		Start();
		Saved(("GameState", "continue"), ("Level", 3), ("Score", 4200));
		Tap("MainMenuManager ClickContinue");
		Wait(0.02f);
		Assert.Equal("MainScene", Application.loadedLevelName);
		Assert.Equal(3, Game.GetMonsterLevel());
		Assert.Equal("4200", Text("UI/Score"));
	}

	[Fact]
	public void ArtifactsFillOpenSlotsAndComeOff(){
		Start();
		// Owned artifacts are 1, 2, 3 and 20; the third slot is locked in story mode.
		Saved(("artifact", "11100000000000000001"), ("LampMagicLevel", 2));
		Tap("MainMenuManager ClickNewGame");
		Tap("MainMenuManager StoryNewGame");
		Assert.True(Shown("UI/ArtifactPanel/Lock"));
		Assert.False(Shown("UI/ArtifactPanel/4/Texture"));
		// Artifact 4 is not owned and the third slot is locked, so only 20 and 2 are placed.
		foreach(string n in new[] { "20", "4", "2", "3" }) Tap("MainMenuManager Click_" + n);
		Assert.Equal((20, 2, 0), (Menu.charArtifact1, Menu.charArtifact2, Menu.charArtifact3));
		Assert.Equal("Lv.2", Text("UI/ArtifactPanel/Slot1/Label"));
		Assert.False(Shown("UI/ArtifactPanel/20/Texture"));
		Tap("MainMenuManager ClickCharArtifact_1");
		Assert.True(Shown("UI/ArtifactPanel/20/Texture"));
		// Removing 20 frees slot 1, and artifact 3 fills it.
		Tap("MainMenuManager Click_3");
		Assert.Equal((3, 2), (Menu.charArtifact1, Menu.charArtifact2));
		Tap("MainMenuManager EquipArtifactCancel");
		// Cancel empties all three slots.
		Assert.Equal((0, 0, 0), (Menu.charArtifact1, Menu.charArtifact2, Menu.charArtifact3));
		Assert.Equal("Story", Menu.gameMode);
		Saved(("saveKingdom", 1));
		Tap("MainMenuManager ClickNewGame");
		Tap("MainMenuManager EndlessNewGame");
		foreach(string n in new[] { "1", "2", "3" }) Tap("MainMenuManager Click_" + n);
		// With saveKingdom set, endless opens the third slot, so artifact 3 lands there.
		Assert.Equal(3, Menu.charArtifact3);
		Tap("MainMenuManager EquipArtifactOK");
		Assert.Equal("MainScene", Application.loadedLevelName);
		Assert.Equal(3, Pref("charArtifact3"));
	}

	[Fact]
	public void PanelsOpenAndCloseAndEscapeClosesTheTopmost(){
		Start();
		Tap("MainMenuManager ClickCredit");
		Assert.True(Shown("UI/Credit") && !Shown("UI/Menu"));
		Tap("MainMenuManager OnClick");
		Assert.True(!Shown("UI/Credit") && Shown("UI/Menu"));
		Tap("MainMenuManager OpenOption");
		Assert.True(Shown("UI/OptionPanel/Window") && !Shown("UI/Menu"));
		Tap("MainMenuManager CloseOption");
		Assert.True(!Shown("UI/OptionPanel") && Shown("UI/Menu"));
		Tap("MainMenuManager OpenGooglePlay");
		Tap("MainMenuManager OpenCloud");
		Assert.False(Shown("UI/CloudPanel"));
		Tap("MainMenuManager CloseGooglePlay");
		Tap("MainMenuManager ClickCredit");
		Tap("MainMenuManager OpenOption");
		// With credit and option open, the first Escape leaves only the option panel, the second
		// closes it, the third asks to quit.
		Tap("key Escape");
		Assert.True(Shown("UI/OptionPanel") && !Shown("UI/Credit"));
		Tap("key Escape");
		Assert.False(Shown("UI/OptionPanel"));
		Assert.False(Engine.QuitRequested);
		Tap("key Escape");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void CloudPanelAndItsMessages(){
		Start();
		Tap("MainMenuManager OpenCloud");
		Tap("MainMenuManager ActiveSaveCloudDialog");
		Assert.True(Shown("UI/DialogSaveCloud") && !Shown("UI/CloudPanel"));
		Tap("MainMenuManager AcceptSaveCloud");
		Assert.False(Shown("UI/DialogSaveCloud"));
		Tap("MainMenuManager OpenCloud");
		Tap("MainMenuManager LoadFromCloud");
		Assert.False(Shown("UI/CloudPanel"));
		Tap("MainMenuManager OnCloudSaveState false");
		Assert.Equal("Save to cloud Failed.", Text("UI/Message"));
		Wait(1.6f);
		Assert.False(Shown("UI/Message"));
		MainMenuManager before = Menu;
		Tap("MainMenuManager OnCloudLoadState true");
		// A successful cloud load reloads the menu: the old MainMenuManager compares equal to null
		// and a new one is found.
		Assert.True(before == null && Menu != null);
	}

	[Fact]
	public void SdkButtonsAndStudioPage(){
		Start();
		var output = new StringWriter();
		TextWriter console = Console.Out;
		// Console output is captured so the SDK calls' printed lines can be compared; the writer
		// is restored even if a tap throws.
		Console.SetOut(output);
		try {
			foreach(string m in new[] { "ClickShare", "ClickViewMoreGames", "ClickAboutUs", "OpenRenrevia" }) Tap("MainMenuManager " + m);
		} finally {
			Console.SetOut(console);
		}
		Assert.Equal(new[] { "Share: screenshot", "Show: more games", "Show: about us", "OpenURL: https://game.studio.example/buffknight" },
			output.ToString().Trim().Split('\n').Select(l => l.Trim()));
	}
}
