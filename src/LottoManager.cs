/*
 * Runs a five-slot lotto. PlaySpin draws the prize slot, and Update then lights one slot at a time
 * in a cycle, each step slower than the last, until the cycle has slowed enough and lands on the
 * drawn slot. StopSpin grants the prize, refreshes the potion labels and hides the spin and lotto
 * buttons. Each part checks whether GameManager.Instance exists and uses either its lotto object
 * and state or MainMenuManager's panel, flag and counters.
 */
using UnityEngine;

public class LottoManager : MonoBehaviour {

	GameObject spinBlock1;	
	GameObject spinBlock2;
	GameObject spinBlock3;
	GameObject spinBlock4;
	GameObject spinBlock5;
	
	UILabel labelHPPotion;
	UILabel labelManaPotion;
	
	/// <summary>
	/// Time of the last highlight step; it starts at 0, so the first step after PlaySpin comes at
	/// once.
	/// </summary>
	float delayTime;
	/// <summary>
	/// Delay before the next step; it grows by 0.01 per step and StopSpin resets it to 0.01.
	/// </summary>
	float spinTime = 0.01f;
	/// <summary>
	/// Slot 1 to 5 that the cycle must stop on, set by PlaySpin.
	/// </summary>
	int pickNum = 1;
	int onSpinNum = 0;
	bool bSpin = false;
	
	static LottoManager instance;

    public static LottoManager Instance
    {
        get
        {
            return instance;
        }
    }
	
	void Awake () {
		instance = this;
		
		if(GameManager.Instance != null){
			spinBlock1 = GameManager.Instance.objLotto.transform.FindChild("Reward1").FindChild("SpinBlock").gameObject;
			spinBlock2 = GameManager.Instance.objLotto.transform.FindChild("Reward2").FindChild("SpinBlock").gameObject;
			spinBlock3 = GameManager.Instance.objLotto.transform.FindChild("Reward3").FindChild("SpinBlock").gameObject;
			spinBlock4 = GameManager.Instance.objLotto.transform.FindChild("Reward4").FindChild("SpinBlock").gameObject;
			spinBlock5 = GameManager.Instance.objLotto.transform.FindChild("Reward5").FindChild("SpinBlock").gameObject;
			
			labelHPPotion = GameManager.Instance.objLotto.transform.FindChild("HPPotion").FindChild("Label").GetComponent<UILabel>();
			labelManaPotion = GameManager.Instance.objLotto.transform.FindChild("ManaPotion").FindChild("Label").GetComponent<UILabel>();			
		}
		else{
			spinBlock1 = MainMenuManager.Instance.objLottoPanel.transform.FindChild("Reward1").FindChild("SpinBlock").gameObject;
			spinBlock2 = MainMenuManager.Instance.objLottoPanel.transform.FindChild("Reward2").FindChild("SpinBlock").gameObject;
			spinBlock3 = MainMenuManager.Instance.objLottoPanel.transform.FindChild("Reward3").FindChild("SpinBlock").gameObject;
			spinBlock4 = MainMenuManager.Instance.objLottoPanel.transform.FindChild("Reward4").FindChild("SpinBlock").gameObject;
			spinBlock5 = MainMenuManager.Instance.objLottoPanel.transform.FindChild("Reward5").FindChild("SpinBlock").gameObject;
			
			labelHPPotion = MainMenuManager.Instance.objLottoPanel.transform.FindChild("HPPotion").FindChild("Label").GetComponent<UILabel>();
			labelManaPotion = MainMenuManager.Instance.objLottoPanel.transform.FindChild("ManaPotion").FindChild("Label").GetComponent<UILabel>();
		}		
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

		if(bSpin){
			if(Time.time - delayTime > spinTime){
			
				delayTime = Time.time;
				// Delays run 0.01, 0.02, 0.03 and so on, so the steps slow down steadily.
				spinTime += 0.01f;
				
				onSpinNum++;
				
				// Wraps 5 back to 1 so the highlight cycles through all five slots.
				if(onSpinNum > 5){
					onSpinNum = 1;	
				}
				
				OffSpinBlockAll();
				
				switch(onSpinNum){

					case 1:
						OnSpinBlock1();	
						break;
					
					case 2:
						OnSpinBlock2();
						break;
				
					case 3:
						OnSpinBlock3();
						break;
					
					case 4:
						OnSpinBlock4();
						break;
					
					case 5:
						OnSpinBlock5();
						break;
				}
				SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_shop_tab_touch_01", false);	
			}		
			
			// Checked every frame. About 30 steps push spinTime past 0.3, and after that the spin
			// stops the first time the highlight reaches pickNum, which can take up to four more
			// steps.
			if(spinTime > 0.3f && onSpinNum == pickNum){
				StopSpin();
			}
		}
	}

	public void OffSpinBlockAll(){
		spinBlock1.SetActive(false);
		spinBlock2.SetActive(false);
		spinBlock3.SetActive(false);
		spinBlock4.SetActive(false);
		spinBlock5.SetActive(false);
	} 
	
	void OnSpinBlock1(){
		spinBlock1.SetActive(true);
	}
	
	void OnSpinBlock2(){
		spinBlock2.SetActive(true);
	}
	
	void OnSpinBlock3(){
		spinBlock3.SetActive(true);
	}
	
	void OnSpinBlock4(){
		spinBlock4.SetActive(true);
	}
	
	void OnSpinBlock5(){
		spinBlock5.SetActive(true);
	}
	
	public void PlaySpin(){
		if(GameManager.Instance != null){	
			GameManager.Instance.SetState(GameManager.GameState.LOTTOPLAYING);	
		}
		else{
			MainMenuManager.Instance.isLottoPlaying = true;
		}
		
		bSpin = true;
		// determine	
		int pick = Random.Range(1, 101);
			
		// Gems(100)
		if(pick <= 1){
			pickNum = 2;
		}
		// Gems(10)
		else if(pick > 1 && pick <= 11){
			pickNum = 3;
		}
		// HP potion
		else if(pick > 11 && pick <= 31){
			pickNum = 4;
		}
		// Mana potion
		else if(pick > 31 && pick <= 51){
			pickNum = 1;
		}
		// Gems(1)
		else{
			pickNum = 5;
		}
	}
	
	void StopSpin(){
		
		if(GameManager.Instance != null){	
			GameManager.Instance.SetState(GameManager.GameState.LOTTO);
		}
		else{
			MainMenuManager.Instance.isLottoPlaying = false;
		}
		
		// Slots map to prizes: 1 gives two mana potions, 2 gives 100 gems, 3 gives 10 gems, 4
		// gives two HP potions and 5 gives one gem. CharacterManager receives them when it exists,
		// otherwise MainMenuManager does.
		switch(pickNum){
				
			// Mana potion
			case 1:
				if(CharacterManager.Instance != null){
					CharacterManager.Instance.AddManaPotion(2);
				}
				else{
					MainMenuManager.Instance.AddManaPotion(2);
				}
				break;
			
			case 2:
				if(CharacterManager.Instance != null){
					CharacterManager.Instance.AddGem(100);
				}
				else{
					MainMenuManager.Instance.AddGem(100);
				}
				break;
			
			case 3:
				if(CharacterManager.Instance != null){
					CharacterManager.Instance.AddGem(10);
				}
				else{
					MainMenuManager.Instance.AddGem(10);
				}
				break;
			
			case 4:
				if(CharacterManager.Instance != null){
					CharacterManager.Instance.AddHPPotion(2);
				}
				else{
					MainMenuManager.Instance.AddHPPotion(2);
				}
				break;
			
			case 5:
				if(CharacterManager.Instance != null){
					CharacterManager.Instance.AddGem(1);
				}
				else{
					MainMenuManager.Instance.AddGem(1);
				}
				break;
		}
		UpdateUIAll();
		
		bSpin = false;
		spinTime = 0.01f;
		// The next spin steps forward from slot 1, so the first slot it lights is 2.
		onSpinNum = 1;
		
		EncryptedPlayerPrefs.SetInt("Lotto", 1);
		
		// GameObject.Find only returns active objects. In the menu the lotto button sits under
		// objMenu, which the open lotto panel hides, so it is reached through objMenu there.
		GameObject.Find("SpinButton").SetActive(false);
		if(GameManager.Instance != null){
			GameObject.Find("LottoButton").SetActive(false);
		}
		else{
			MainMenuManager.Instance.objMenu.transform.FindChild("LottoButton").gameObject.SetActive(false);
		}
	}
	
	void UpdateUIHPPotion(){
		if(CharacterManager.Instance != null){
				labelHPPotion.text = CharacterManager.Instance.GetHPPotion().ToString();
			}
		else{
			labelHPPotion.text = MainMenuManager.Instance.GetHPPotion().ToString();
		}
	}
	
	void UpdateUIManaPotion(){
		if(CharacterManager.Instance != null){
			labelManaPotion.text = CharacterManager.Instance.GetManaPotion().ToString();
		}
		else{
			labelManaPotion.text = MainMenuManager.Instance.GetManaPotion().ToString();
		}
	}
	
	void UpdateUIGem(){
		MainMenuManager.Instance.UpdateUIGem();
	}
	
	/// <summary>
	/// Gems are refreshed through MainMenuManager only when CharacterManager is absent. The potion
	/// labels are always refreshed from whichever manager holds the counts.
	/// </summary>
	public void UpdateUIAll(){
		if(CharacterManager.Instance == null){
			UpdateUIGem();
		}
		
		UpdateUIHPPotion();
		UpdateUIManaPotion();
	} 
}
