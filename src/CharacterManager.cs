using UnityEngine;

/// <summary>
/// The hero of the run: health, mana, attack, the option bonuses of the equipment, and the gems,
/// keys and potions, kept in preferences as the menu reads them.
/// </summary>
public class CharacterManager : MonoBehaviour {

	public enum CharState{RUN=0,STOP,DEAD};

	static CharacterManager instance;

	public UILabel labelHP, labelMana, labelGem, labelKey, labelHPPotion, labelManaPotion;

	// Percent bonuses of the equipment, in ItemTooltip's order: weapon Knockback and
	// CriticalChance, armor Health and Mana, helmet SkillAttack and DamageAbsorption, pants
	// Knockback and SkillAttack, shield CriticalChance and Mana, shoes Health and
	// DamageAbsorption, gloves Knockback and SkillAttack.
	public int weaponOption1, weaponOption2;
	public int armorOption1, armorOption2;
	public int helmetOption1, helmetOption2;
	public int pantsOption1, pantsOption2;
	public int shieldOption1, shieldOption2;
	public int shoesOption1, shoesOption2;
	public int glovesOption1, glovesOption2;

	// Stays true while the player has not struck a monster by hand.
	public bool bPacifist = true;

	public int hp, hpMax, mana, manaMax;
	int minAtk, maxAtk, skillAtk, def;
	CharState charState = CharState.RUN;
	float protectEnd;

	public static CharacterManager Instance{
		get{ return instance; }
	}

	void Awake () {
		instance = this;
	}

	void Start () {
		LoadOption();
		// Character 1 is the knight and 2 the sorcerer.
		if(GameManager.Instance.selectCharacter == 2){
			hpMax = 200; manaMax = 100; minAtk = 6; maxAtk = 10; skillAtk = 50; def = 1;
		} else {
			hpMax = 300; manaMax = 50; minAtk = 10; maxAtk = 15; skillAtk = 30; def = 2;
		}
		hpMax = hpMax * (100 + armorOption1 + shoesOption1) / 100;
		manaMax = manaMax * (100 + armorOption2 + shieldOption2) / 100;
		skillAtk = skillAtk * (100 + helmetOption1 + pantsOption2 + glovesOption2) / 100;
		hp = hpMax;
		mana = manaMax;
		UpdateUI();
	}

	void LoadOption(){
		weaponOption1 = EncryptedPlayerPrefs.GetInt("weaponOption1");
		weaponOption2 = EncryptedPlayerPrefs.GetInt("weaponOption2");
		armorOption1 = EncryptedPlayerPrefs.GetInt("armorOption1");
		armorOption2 = EncryptedPlayerPrefs.GetInt("armorOption2");
		helmetOption1 = EncryptedPlayerPrefs.GetInt("helmetOption1");
		helmetOption2 = EncryptedPlayerPrefs.GetInt("helmetOption2");
		pantsOption1 = EncryptedPlayerPrefs.GetInt("pantsOption1");
		pantsOption2 = EncryptedPlayerPrefs.GetInt("pantsOption2");
		shieldOption1 = EncryptedPlayerPrefs.GetInt("shieldOption1");
		shieldOption2 = EncryptedPlayerPrefs.GetInt("shieldOption2");
		shoesOption1 = EncryptedPlayerPrefs.GetInt("shoesOption1");
		shoesOption2 = EncryptedPlayerPrefs.GetInt("shoesOption2");
		glovesOption1 = EncryptedPlayerPrefs.GetInt("glovesOption1");
		glovesOption2 = EncryptedPlayerPrefs.GetInt("glovesOption2");
	}

	void UpdateUI(){
		labelHP.text = hp.ToString() + "/" + hpMax.ToString();
		labelMana.text = mana.ToString() + "/" + manaMax.ToString();
		labelGem.text = EncryptedPlayerPrefs.GetInt("gem").ToString();
		labelKey.text = EncryptedPlayerPrefs.GetInt("key").ToString();
		labelHPPotion.text = GetHPPotion().ToString();
		labelManaPotion.text = GetManaPotion().ToString();
	}

	void AddCount(string key, int num){
		EncryptedPlayerPrefs.SetInt(key, EncryptedPlayerPrefs.GetInt(key) + num);
		UpdateUI();
	}

	public void AddGem(int num){
		AddCount("gem", num);
	}

	public void AddKey(int num){
		AddCount("key", num);
	}

	public void AddHPPotion(int num){
		AddCount("hpPotion", num);
	}

	public void AddManaPotion(int num){
		AddCount("manaPotion", num);
	}

	public int GetHPPotion(){
		return EncryptedPlayerPrefs.GetInt("hpPotion");
	}

	public int GetManaPotion(){
		return EncryptedPlayerPrefs.GetInt("manaPotion");
	}

	public CharState GetState(){
		return charState;
	}

	/// <summary>
	/// Damage less the absorption bonus and the defence, at least 1; none while protected. At 0 HP
	/// the knight falls and the run ends.
	/// </summary>
	public void Hitted(int damage){
		if(charState == CharState.DEAD || Time.time < protectEnd) return;
		damage -= damage * (helmetOption2 + shoesOption2) / 100;
		damage = Mathf.Max(1, damage - def);
		hp = Mathf.Max(0, hp - damage);
		if(hp == 0){
			charState = CharState.DEAD;
			GameManager.Instance.GameOver();
		}
		UpdateUI();
	}

	/// <summary>
	/// Heals rate percent of the maximum HP.
	/// </summary>
	public void HealHP(int rate){
		if(charState == CharState.DEAD) return;
		hp = Mathf.Min(hpMax, hp + hpMax * rate / 100);
		UpdateUI();
	}

	public void HealMana(int rate){
		mana = Mathf.Min(manaMax, mana + manaMax * rate / 100);
		UpdateUI();
	}

	public int GetMinNoramlAtk(){
		return minAtk;
	}

	public int GetMaxNormalAtk(){
		return maxAtk;
	}

	public int GetSkillAtk(){
		return skillAtk;
	}

	/// <summary>
	/// Percent chance of a critical hit: 5 and the CriticalChance bonuses.
	/// </summary>
	public int GetRateCritical(){
		return 5 + weaponOption2 + shieldOption1;
	}

	/// <summary>
	/// A skill strike on every monster on the field, count times.
	/// </summary>
	public void SkillAttack(int count){
		foreach(MonsterManager monster in FindObjectsOfType(typeof(MonsterManager))){
			for(int i = 0; i < count; i++){
				monster.Hitted(1);
			}
		}
	}

	/// <summary>
	/// The blast of a monster killed by the magic lamp: a skill strike on the monsters near it.
	/// </summary>
	public void ExplosionAttack(GameObject target){
		foreach(MonsterManager monster in FindObjectsOfType(typeof(MonsterManager))){
			if(monster.gameObject != target && Vector3.Distance(monster.transform.localPosition, target.transform.localPosition) < 200.0f){
				monster.Hitted(1);
			}
		}
	}

	/// <summary>
	/// No damage for three seconds.
	/// </summary>
	public void ActiveProtect(){
		protectEnd = Time.time + 3.0f;
	}

	public void Stop(){
		if(charState == CharState.RUN){
			charState = CharState.STOP;
		}
	}
}
