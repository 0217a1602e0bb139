/*
 * Shop and lotto tests drive the game through tapped commands from a fresh Start, then check
 * encrypted prefs, label texts and manager state. Each purchase expected to succeed is preceded by
 * a call to MiguSDKBilling.instance.AnswerPaidOnce, and purchases without it must grant nothing.
 * The lotto reward is looked up from the pickNum field read during the spin.
 */
using UnityEngine;
using Xunit;
using static Play;

public class ShopTests {
	[Fact]
	public void UnpaidPurchaseGrantsNothing(){
		Start();
		Tap("MainMenuManager ClickGemShop");
		Assert.Equal("0", Text("UI/GemShopPanel/GemPanel/HPPotion/Label"));
		Tap("UI/GemShopPanel BuyInapp5");
		Assert.Equal("购买失败", Text("UI/Message"));
		// After a refused payment, none of these commands may add gems or potions or start the
		// lotto.
		foreach(string typed in new[] { "UI/GemShopPanel BuyInapp5_Confirm", "MainMenuManager SpinLotto", "MainMenuManager AddGem 1000", "MainMenuManager AddHPPotion 5" }) Tap(typed);
		Assert.Equal((0, 0, false), (Pref("gem"), Pref("hpPotion"), Menu.isLottoPlaying));
		// After 1.6 seconds the message is expected to be gone.
		Wait(1.6f);
		Assert.False(Shown("UI/Message"));
	}

	[Fact]
	public void PaidBundleIsConfirmedAndAdded(){
		Start();
		Tap("MainMenuManager ClickGemShop");
		MiguSDKBilling.instance.AnswerPaidOnce();
		Tap("UI/GemShopPanel BuyInapp3");
		Assert.Equal("购买成功", Text("UI/Message"));
		// Bundle 3 grants 40 gems and 4 of each potion, and the labels must show the same counts.
		Assert.Equal((40, 4, 4), (Pref("gem"), Pref("hpPotion"), Pref("manaPotion")));
		Assert.Equal("40", Text("UI/Gem/Label"));
		Assert.Equal("4", Text("UI/GemShopPanel/GemPanel/ManaPotion/Label"));
	}

	[Fact]
	public void OrderTheServerDoesNotKnowIsNotGranted(){
		Start();
		Tap("MainMenuManager ClickGemShop");
		// A result string built by hand and fed to the callback without a paid answer must not add
		// gems.
		Tap("ZenviraPackBillingDemo OnBillingResult 1|004|reserved|forged|app|key|user|game");
		Assert.Equal(0, Pref("gem"));
	}

	[Fact]
	public void LottoSpinsToThePickedSlotAndGrantsIt(){
		Start(seed: 3);
		Saved(("gem", 5));
		Tap("MainMenuManager OpenLotto");
		// This first spin has no paid answer, so it is refused and the lotto stays idle.
		Tap("MainMenuManager ClickSpin");
		Assert.False(Menu.isLottoPlaying);
		Assert.Equal("购买失败", Text("UI/Message"));
		MiguSDKBilling.instance.AnswerPaidOnce();
		Tap("MainMenuManager ClickSpin");
		Assert.True(Menu.isLottoPlaying);
		int pick = (int)Field(LottoManager.Instance, "pickNum");
		// Escape and CloseLotto during the spin must neither close the panel nor request quitting.
		Tap("key Escape");
		Tap("MainMenuManager CloseLotto");
		Assert.True(Shown("UI/LottoPanel") && !Engine.QuitRequested);
		Wait(8.0f);
		NoErrors();
		Assert.False(Menu.isLottoPlaying);
		Assert.Equal(1, Pref("Lotto"));
		Assert.True(Shown("UI/LottoPanel/Reward" + pick + "/SpinBlock"));
		Assert.False(Shown("UI/LottoPanel/SpinButton"));
		// Rewards are indexed by the slot picked; with pick 2 the expected gems are 5 + 100 = 105
		// and both potion counts are 0.
		int[] gems = { 0, 0, 100, 10, 0, 1 }, hp = { 0, 0, 0, 0, 2, 0 }, mana = { 0, 2, 0, 0, 0, 0 };
		Assert.Equal((5 + gems[pick], hp[pick], mana[pick]), (Pref("gem"), Pref("hpPotion"), Pref("manaPotion")));
		Assert.Equal((5 + gems[pick]).ToString(), Text("UI/Gem/Label"));
		Tap("MainMenuManager CloseLotto");
		Assert.True(Shown("UI/Menu") && !Shown("UI/Menu/LottoButton"));
	}

	[Fact]
	public void InGameLottoAndGemShopRewardTheCharacter(){
		Start(seed: 5);
		NewStory();
		Assert.Equal(("0", "0"), (Text("UI/Shop/GemPanel/HPPotion/Label"), Text("UI/Lotto/ManaPotion/Label")));
		Wait(0.04f);
		// Spawning is held off so that no monster interrupts the shop and lotto steps.
		SetField(Game, "nextSpawn", 1.0e6f);
		Tap("ZenviraPackBillingDemo Billing 2");
		Assert.Equal("购买失败", Text("UI/Error"));
		MiguSDKBilling.instance.AnswerPaidOnce();
		Tap("UI/Shop/GemPanel BuyInapp2");
		Assert.Equal("30", Text("UI/Gem/Label"));
		MiguSDKBilling.instance.AnswerPaidOnce();
		Tap("ZenviraPackBillingDemo Billing 6");
		Assert.Equal(GameManager.GameState.LOTTOPLAYING, Game.GetState());
		int pick = (int)Field(LottoManager.Instance, "pickNum");
		Wait(8.0f);
		NoErrors();
		Assert.Equal(GameManager.GameState.LOTTO, Game.GetState());
		Assert.False(Shown("UI/LottoButton") || Shown("UI/Lotto/SpinButton"));
		// Rewards are added to the 30 gems bought earlier; with pick 4 the expected values are 30
		// gems, 2 HP potions and a label reading "2".
		int[] gems = { 0, 0, 100, 10, 0, 1 }, hp = { 0, 0, 0, 0, 2, 0 }, mana = { 0, 2, 0, 0, 0, 0 };
		Assert.Equal((30 + gems[pick], hp[pick], mana[pick]), (Pref("gem"), Pref("hpPotion"), Pref("manaPotion")));
		Assert.Equal((30 + gems[pick]).ToString(), Text("UI/Gem/Label"));
		Assert.Equal(hp[pick].ToString(), Text("UI/Lotto/HPPotion/Label"));
	}
}
