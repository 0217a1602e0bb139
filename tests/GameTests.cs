/*
 * Drives the game through the shared Play helpers: every test calls Start first, then builds a run
 * or a single monster, forces a case by setting fields on Knight, Game or the monster, moves game
 * time with Wait and checks positions, labels, saved preferences and scene changes. Several tests
 * chain steps whose order matters, such as a knockback before a tap, or a recent lastKillTime
 * before a second kill.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class GameTests {
	[Fact]
	public void GroundAndBackgroundScrollAndHoldInPause(){
		Start();
		NewStory();
		Wait(4.0f);
		Transform land1 = Obj("UI/Land1").transform, land2 = Obj("UI/Land2").transform, map1 = Obj("UI/Map/Map1").transform;
		// After four seconds of scrolling the two ground tiles are still 1295 apart, to one
		// decimal place.
		Assert.Equal(1295.0f, System.Math.Abs(land1.localPosition.x - land2.localPosition.x), 1);
		Assert.True(land1.localPosition.x > 0.0f);
		Assert.True(map1.localPosition.x < -100.0f);
		Tap("GameManager OnApplicationPause true");
		// Positions are read after the pause so the one-second wait can show that neither ground
		// nor map moved.
		Vector3 land = land1.localPosition, map = map1.localPosition;
		Wait(1.0f);
		Assert.Equal((land.x, map.x), (land1.localPosition.x, map1.localPosition.x));
		Assert.Equal("continue", EncryptedPlayerPrefs.GetString("GameState"));
		Tap("GameManager OnApplicationPause false");
		// Unpausing must resume the scroll: the map moves further left within 0.1 s.
		Wait(0.1f);
		Assert.True(map1.localPosition.x < map.x);
	}

	[Fact]
	public void MonstersComeInAndFightTheKnight(){
		Start();
		NewStory();
		Wait(6.0f);
		NoErrors();
		Assert.True(Knight.hp < Knight.hpMax);
		// Passes if at least one monster died or any monster has lost some hp.
		Assert.True(Game.resultData.killCount > 0 || Object.FindObjectsOfType(typeof(MonsterManager)).Cast<MonsterManager>().Any(m => m.hp < m.hpMax));
	}

	[Fact]
	public void DamageByAttackTypeLessDefence(){
		Start();
		MonsterManager m = Run.Monster();
		m.hpMax = m.hp = 3000;
		m.m_def = 10;
		// Attack type 3 against defence 10 takes 3000 down to exactly 2000 here.
		m.Hitted(3);
		Assert.Equal(2000, m.hp);
		Knight.weaponOption1 = 100;
		// weaponOption1 of 100 gives a knockback chance of 110 (see the knockback-chance test), so
		// the monster always goes into the air.
		m.Hitted(0);
		Assert.Equal(MonsterManager.MonState.AIR, m.GetState());
		int hp = m.hp;
		m.Hitted(1);
		// Type 1 on an airborne monster: (skill attack minus defence 10) times 1.5, cut to an int.
		Assert.Equal((int)((Knight.GetSkillAtk() - 10) * 1.5f), hp - m.hp);
		hp = m.hp;
		m.m_def = 1000;
		m.SetState(MonsterManager.MonState.READY);
		Knight.weaponOption1 = -100;
		// With defence 1000 well above the attack and weaponOption1 at -100, the hit still takes
		// between 1 and 7 hp.
		m.Hitted(5);
		Assert.InRange(hp - m.hp, 1, 7);
	}

	[Fact]
	public void KnockbackThrowsIntoTheAirWhereATapStrikesThenItLands(){
		Start();
		MonsterManager m = Run.Monster();
		m.hpMax = m.hp = 3000;
		Knight.weaponOption1 = 100;
		Game.monsterLevel = 2;
		m.Hitted(0);
		Assert.True(Shown("UI/TipAir"));
		Wait(0.2f);
		Assert.True(m.transform.localPosition.y > -100.0f);
		int hp = m.hp;
		// A tap on the airborne monster strikes it; the mini bar's fill must match hp over 3000 to
		// three decimals.
		Tap(m.name + " OnPress true");
		Assert.True(m.hp < hp);
		Assert.False(Knight.bPacifist);
		Assert.Equal("1HIT", Text("UI/Hit"));
		Assert.Equal(m.hp / 3000.0f, m.transform.FindChild("miniHpUI/miniHpBar").GetComponent<UISprite>().fillAmount, 3);
		Wait(2.0f);
		Assert.Equal(MonsterManager.MonState.READY, m.GetState());
		// Two seconds later it has landed at y -155 and is READY again.
		Assert.Equal(-155.0f, m.transform.localPosition.y);
		Wait(2.0f);
		Assert.False(Shown(m.name + "/miniHpUI"));
		Assert.Equal(1, Pref("tutorialTipAir"));
	}

	[Fact]
	public void KnockbackChanceTakesTheWeaponsKnockbackNotItsCritical(){
		Start();
		MonsterManager m = Run.Monster();
		Knight.weaponOption1 = 100;
		Knight.weaponOption2 = 0;
		// The result, 110, is 10 above weaponOption1 (100); weaponOption2 is 0 so a wrong pick
		// would show.
		Assert.Equal(110, Call(m, "GetKnockbackChance"));
	}

	[Fact]
	public void KillsScoreInCombosDropAndGoBackToThePool(){
		Start(seed: 2);
		MonsterManager m = Run.Monster();
		m.hpMax = 3; m.hp = 1;
		Game.artifactAbility.chanceExplosion = 100;
		m.Hitted(0);
		// One kill scores 500; the money label shows 70% of drop_money cut to an int, for example
		// 15 gives 10.
		Assert.Equal(500, Game.resultData.score);
		Assert.Equal(((int)(m.drop_money * 0.7f)).ToString(), Text("UI/Money"));
		Assert.True(Shown("FxManager/FX_Ghost") && Shown("FxManager/FX_Explosion"));
		Wait(0.04f);
		Assert.False(m.gameObject.activeSelf);
		Wait(0.6f);
		Assert.False(Shown("FxManager/FX_Explosion"));
		MonsterManager m2 = Run.Monster();
		// The dead monster goes back to a pool, so the next spawn reuses the same object.
		Assert.Same(m, m2);
		// A kill time of now makes the second kill a combo: "2KILL", a max of 2 and 1000 more
		// score, 1500 in all.
		SetField(Game, "lastKillTime", Time.time);
		m2.hpMax = 3; m2.hp = 1;
		m2.Hitted(3);
		Assert.Equal("2KILL", Text("UI/Kill"));
		Assert.Equal(2, Game.GetMaxKill());
		Assert.Equal(500 + 1000, Game.resultData.score);
	}

	[Fact]
	public void DeedsWinTheTechnicAndDeathArtifactsAndAchievements(){
		Start();
		MonsterManager m = Run.Monster();
		m.mon_name = "Pharaoh";
		m.hpMax = m.hp = 3000;
		Knight.weaponOption1 = 100;
		m.Hitted(0);
		m.hp = 1;
		Tap(m.name + " OnPress true");
		Assert.True(Game.HaveTechnicArtifact());
		Wait(0.6f);
		Assert.False(Shown("FxManager/FX_Attack_Way"));
		m = Run.Monster();
		SetField(Game, "comboKill", 9);
		SetField(Game, "lastKillTime", Time.time);
		m.hpMax = 3; m.hp = 1;
		m.Hitted(1);
		Assert.True(Game.HaveDeathArtifact());
		// After both artifacts are won, the saved string has two 1 flags, at its ninth and tenth
		// places.
		Assert.Equal("00000000110000000000", EncryptedPlayerPrefs.GetString("artifact"));
		Assert.Equal(1, Pref("DeathBySkill"));
	}

	[Fact]
	public void RedDragonEndsTheRunAndTheMenuSeesTheSavedKingdom(){
		Start();
		NewStory();
		Wait(0.04f);
		Game.monsterLevel = 30;
		MonsterManager boss = Run.Monster(600.0f);
		// At monster level 30, a spawn at x 600 is the Red Dragon at scale 256.
		Assert.Equal(("Red Dragon", 256.0f), (boss.mon_name, boss.transform.localScale.x));
		boss.hpMax = 3; boss.hp = 1;
		boss.Hitted(3);
		Assert.Equal(1, Pref("KillDragon"));
		Wait(1.2f);
		Assert.Equal("FX_Ghost", FxManager.Instance.Play_Fx("FX_Ghost", Vector3.zero).name);
		Wait(1.0f);
		Assert.Equal("MenuScene", Application.loadedLevelName);
		Assert.Equal(1, Pref("saveKingdom"));
		// Back in the menu, the highscore label shows the saved highscore, checked next to be
		// 10000.
		Assert.Equal(Pref("highscore").ToString(), Text("highscoreLabel"));
		Assert.Equal(10000, Pref("highscore"));
		Tap("MainMenuManager ClickNewGame");
		Tap("MainMenuManager EndlessNewGame");
		// saveKingdom, set by the dragon kill, lets endless mode start without its error.
		Assert.False(Shown("UI/ErrorEndless"));
		Assert.Equal("MainScene", Application.loadedLevelName);
		Assert.True(Game.isEndlessMode);
		NoErrors();
	}

	[Fact]
	public void EquippedArtifactsActInPlay(){
		Start();
		// The saved string has flags at places 11, 16 and 20; the test then taps Click_11 and
		// Click_16.
		Saved(("artifact", "00000000001000010001"), ("NecklaceManaLevel", 5), ("RingHealthLevel", 2), ("LampMagicLevel", 1));
		Tap("MainMenuManager ClickNewGame");
		Tap("MainMenuManager StoryNewGame");
		Tap("MainMenuManager Click_11");
		Tap("MainMenuManager Click_16");
		Tap("MainMenuManager EquipArtifactOK");
		Tap("MainMenuManager OnClick");
		MonsterManager m = Run.Monster();
		ArtifactAbility a = Game.artifactAbility;
		Assert.Equal((20, 10, 20, 7, 0), (a.chanceManaRecover, a.rateManaRecover, a.chanceHPRecover, a.rateHPRecover, a.chanceExplosion));
		a.chanceManaRecover = 100;
		Knight.mana = 0;
		m.hpMax = m.hp = 3000;
		m.Hitted(0);
		// With the recover chance at 100, a hit raises mana from 0 to 5.
		Assert.Equal(5, Knight.mana);
		Assert.Equal("11", Obj("UI/ArtifactEffect").GetComponent<UITexture>().mainTexture.name);
		a.chanceHPRecover = 1000;
		Knight.hp = 1;
		m.hp = 1;
		m.Hitted(3);
		// A kill with the HP recover chance at 1000 heals from 1 to 22.
		Assert.Equal(1 + 21, Knight.hp);
	}

	[Fact]
	public void DropsFallGlideToTheirCounterAndGoBack(){
		Start();
		Run.Monster();
		Vector3 at = new Vector3(0, -155, 0);
		Game.DropGem(1, at);
		Game.PickupKey(at);
		Game.PickupManaPotion(at);
		GameObject gem = Obj("GemDrop9");
		Assert.NotNull(gem);
		Wait(0.1f);
		Assert.True(gem.transform.localPosition.y > -155.0f);
		Wait(3.0f);
		// Three seconds are enough for each drop to reach its counter: gem, key and potion each
		// count 1.
		Assert.Equal((1, 1, 1), (Pref("gem"), Pref("key"), Pref("manaPotion")));
		Assert.Equal(("1", "1"), (Text("UI/Gem/Label"), Text("UI/ManaPotionButton/Label")));
		Assert.False(gem.activeSelf || Shown("KeyDrop9") || Shown("ManaPotionDrop9"));
		Game.DropGem(1, at);
		// Dropping a gem again reuses the same pooled object.
		Assert.Same(gem, Obj("GemDrop9"));
	}

	[Fact]
	public void HoldingAnEquipmentIconShowsItsTooltip(){
		Start();
		NewStory();
		Knight.weaponOption1 = 5;
		Tap("UI/Shop/Equipment/Weapon OnPress true");
		Assert.Equal("攻击 : 10 - 15\n击退 +5%", Text("UI/Tooltip/Label"));
		Tap("UI/Shop/Equipment/Weapon OnPress false");
		Assert.False(Shown("UI/Tooltip/Label"));
		Tap("UI/Shop/UpgradeItem/Weapon OnPress true");
		// The upgrade item's tooltip shows the attack range without the knockback line.
		Assert.Equal("攻击 : 10 - 15", Text("UI/Tooltip/Label"));
		Knight.shoesOption2 = 3;
		Tap("UI/Shop/Equipment/Shoes OnPress true");
		Assert.Equal("防御 : 1\n伤害吸收 +3%", Text("UI/Tooltip/Label"));
	}

	[Fact]
	public void GameOverShowsTheShopTipOnceAndSavesTheRun(){
		Start();
		Run.Monster();
		Game.AddScore(700, Vector3.zero);
		Knight.hp = 5;
		Knight.Hitted(100);
		Assert.Equal(CharacterManager.CharState.DEAD, Knight.GetState());
		Assert.True(Shown("UI/GameOver/TipShop"));
		// Death stops the scroll; 3.1 s later the menu loads with highscore 700 and no saved
		// kingdom.
		Assert.False(Game.IsScroll());
		Wait(3.1f);
		Assert.Equal("MenuScene", Application.loadedLevelName);
		Assert.Equal((700, 0), (Pref("highscore"), Pref("saveKingdom")));
		Assert.Equal("new", EncryptedPlayerPrefs.GetString("GameState"));
		Run.Monster();
		Knight.Hitted(1000);
		// A second game over shows the panel without the shop tip.
		Assert.True(Shown("UI/GameOver") && !Shown("UI/GameOver/TipShop"));
	}

	[Fact]
	public void PrincessHeartHidesAndTheLogoHolderLivesOn(){
		Start();
		GameObject logo = Obj("LogoManager");
		NewStory();
		Wait(0.04f);
		Tap("UI/Princess/Heart DisableHeart");
		Assert.False(Shown("UI/Princess/Heart"));
		// The logo holder is still the same object, and still the Instance, after the scene change
		// to the run.
		Assert.Same(logo, Obj("LogoManager"));
		Assert.Same(logo.GetComponent<LogoManager>(), LogoManager.Instance);
	}
}
