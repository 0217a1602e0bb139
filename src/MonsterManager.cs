/*
 * Controls one pooled monster. It animates by alternating two textures and walks with the land
 * scroll. Knockbacks use its rigidbody to launch it into the AIR state until it lands on a ground
 * height set by its size or elite flag. Hitted picks a damage formula, knockback and artifact
 * effects by attack type, then lowers hp and shows the mini HP bar. At zero hp, DeathProcess rolls
 * drops, scores the kill combo and returns the object to the monster pool, and SetData reloads
 * stats and textures on reuse.
 */
using UnityEngine;
using System.Collections;
using System.Text;

public class MonsterManager : MonoBehaviour {

	/// <summary>
	/// READY is set on landing and on return to the pool; AIR stops walking and lets a press
	/// deliver the type 2 strike.
	/// </summary>
	public enum MonState{READY=0,MOVE,HIT,DEAD,AIR};
	
	public MonState monState;
	public string mon_name;
	public int lv;
	public int atk;
	public int p_def;
	public int m_def;
	public int hp;
	public int hpMax;
	public int drop_money;
	public bool isElite;

	/// <summary>
	/// Seconds left before PlayAni shows the next texture.
	/// </summary>
	float delayTime;
	
	int aniKey;
	
	Texture[] aniTexture = new Texture[2];
	float aniSpeed = 0.3f;
	
	/// <summary>
	/// Copied from LandManager by UpdateSpeed, which Start calls once.
	/// </summary>
	float speed;
	
	/// <summary>
	/// Time of the last hit that paused walking; Update resumes movement 0.4 s later.
	/// </summary>
	float delayMove;

	Vector3 localPos;
	
	bool wasPlaying;
	
	GameObject objMiniHpBar;
	UISprite miniHpBar;
	
	/// <summary>
	/// Time the mini HP bar was last shown; Update hides it 3 s later.
	/// </summary>
	float displayTime;

	/// <summary>
	/// Reused for the kill label text and cleared by setting Length to 0.
	/// </summary>
	StringBuilder sb = new StringBuilder();

	Transform myTransform;

	int hitDamage;

	Vector3 temp;

	void Awake(){
		myTransform = transform;
		wasPlaying = false;

		objMiniHpBar = myTransform.FindChild("miniHpUI").gameObject;
		miniHpBar = objMiniHpBar.transform.FindChild("miniHpBar").GetComponent<UISprite>();
	}

	void Start () {
		UpdateSpeed();
	}
	
	void Update () {
		// Hides the mini HP bar once 3 s have passed since a hit or press set displayTime.
		if(Time.time - displayTime > 3.0f){
			if(objMiniHpBar.activeSelf) objMiniHpBar.SetActive(false);
		}
		
		PlayAni();
		
		// Walks only when not airborne, the land is scrolling and 0.4 s have passed since a hit
		// paused it; past x -700 the monster returns to the pool.
		if(GetState() != MonState.AIR && GameManager.Instance.IsScroll()){
			if(Time.time - delayMove > 0.4f){
				myTransform.Translate(Vector3.right * speed * Time.deltaTime);
				if(myTransform.localPosition.x < -700.0f){
					DeactiveMonster();
				}
			}
		}
		// Left of x -130, a random force of 20 to 99 (the int upper bound is excluded) pushes it
		// right on every frame.
		if(myTransform.localPosition.x < -130.0f){
			rigidbody.AddForce(Vector3.right * Random.Range(20, 100));
		}
		
		// Knockback turns gravity on, so this is the landing check. The threshold comes from
		// isElite or scale 256, but the snapped height comes from scale: 256 gives -90, 192 gives
		// -125, and anything else -155.
		if(rigidbody.useGravity){
			if((isElite && myTransform.localPosition.y <= -125.0f) || (!isElite && myTransform.localPosition.y <= -155.0f) || (myTransform.localScale.x == 256.0f && myTransform.localPosition.y <= -90.0f)){
				rigidbody.useGravity = false;
				rigidbody.velocity = Vector3.zero;
				Vector3 temp = myTransform.localPosition;
				if(myTransform.localScale.x == 256.0f){
					temp.y = -90.0f;
				} else if(myTransform.localScale.x == 192.0f){
					temp.y = -125.0f;
				} else {
					temp.y = -155.0f;
				}
				myTransform.localPosition = temp;
				// Undoes the mass of 2 set by the type 2 strike.
				rigidbody.mass = 1.0f;
				SetState(MonState.READY);
			}
		}
	}
	
	void LateUpdate(){
		
	}

	/// <summary>
	/// Counts delayTime down and, at zero, shows texture aniKey and restarts the 0.3 s timer, so
	/// aniKey cycles 0, 1, 0.
	/// </summary>
	void PlayAni() {
		if(delayTime <= 0.0f){
			renderer.material.mainTexture = aniTexture[aniKey++];
			if(aniKey > 1) aniKey = 0;
			delayTime = aniSpeed;
		} else {
			delayTime -= Time.deltaTime;
		}
	}

	public MonState GetState(){
		return monState;
	}
	public void SetState(MonState state) {
		monState = state;
	}
	
	/// <summary>
	/// Applies one hit. Types 0 and 2 use a random normal-attack roll minus p_def; types 1, 4 and 5
	/// use skill attack minus m_def; type 3 takes a third of hpMax. Dead monsters and hits while
	/// the character is dead are ignored.
	/// </summary>
	public void Hitted(int type=0) {
		if (GetState() == MonState.DEAD) {
			return;
		}

		if(CharacterManager.Instance.GetState() == CharacterManager.CharState.DEAD) return;

		int sfxType = 0;
		
		// attackType becomes 4 when a skill hits an airborne monster; it skips the bonus and
		// critical below and drives the death and score bonuses.
		int attackType = type;
		
		if(type == 0) {

			// Records the hit time so Update pauses walking for 0.4 s.
			delayMove = Time.time;
			if(GameManager.Instance.IsChance(GetKnockbackChance())){
				Knockback();
			} else {
				rigidbody.AddForce(Vector3.right * Random.Range(20, 100));
			}

			// Int Random.Range excludes its upper bound, hence the +1; e.g. attack 10..15 with
			// p_def 4 gives 6..11.
			hitDamage = Random.Range(CharacterManager.Instance.GetMinNoramlAtk(), CharacterManager.Instance.GetMaxNormalAtk() + 1) - p_def;

			sfxType = 2;

			ApplyNecklaceMana();
			
		} else if(type == 1) { // skill attack
			hitDamage = CharacterManager.Instance.GetSkillAtk() - m_def;
			
			if(GetState() == MonsterManager.MonState.AIR) {
				if(myTransform.localScale.x < 192.0f){
					Knockback(1);
				}
				// Airborne skill hits deal 1.5x, truncated to int; only monsters narrower than 192
				// are launched again.
				hitDamage = (int)(hitDamage * 1.5f);
				attackType = 4;
			} else if(GameManager.Instance.IsChance(GetKnockbackChance())){
				Knockback();
			}
			ApplySpellBookDestroyer();
			sfxType = 3;
		} else if (type == 2) { // after air attack
			hitDamage = Random.Range(CharacterManager.Instance.GetMinNoramlAtk(), CharacterManager.Instance.GetMaxNormalAtk() + 1) - p_def;
			// Integer truncation after dividing by 3: a roll of 11 gives 3.
			hitDamage = (int)(hitDamage / 3.0f);

			sfxType = 2;
			PlayEffectAirAttack();
			Knockback(2);
			// Mass stays 2 until the landing in Update resets it to 1.
			rigidbody.mass = 2.0f;
			GameManager.Instance.DisplayHitCombo(); 
			
			ApplySpellBookRecluse();
			
		} else if(type == 3) { // air attack
			// Ignores defence, and type 3 also skips the random bonus and critical.
			hitDamage = hpMax / 3;
		} else if(type == 4) { // air skill attack
			// Starts as a plain skill hit and switches to 4 only when the target is airborne,
			// where damage doubles.
			attackType = 1;
			hitDamage = CharacterManager.Instance.GetSkillAtk() - m_def;
			if(GetState() == MonsterManager.MonState.AIR) {
				
				Knockback(1);
				hitDamage = hitDamage * 2;
				attackType = 4;
			} else if(GameManager.Instance.IsChance(GetKnockbackChance())){
				Knockback();
			}

		} else if(type == 5) { // homing attack
			hitDamage = CharacterManager.Instance.GetSkillAtk() / 4 - m_def;
			// On a chance of 20, pauses walking and nudges the monster right.
			if(GameManager.Instance.IsChance(20)){
				delayMove = Time.time;
				rigidbody.AddForce(Vector3.right * Random.Range(10, 30));
			}
		}
		
		
		
		bool bCritical = false;

		// Other hits add 1..5, and damage below 1 becomes 1..5, so each such hit deals at least 1;
		// a critical then multiplies by 1.5, e.g. 9 becomes 13.
		if(type != 3 && attackType != 4) { 
			if(hitDamage < 1) {
				hitDamage = Random.Range(1, 6);
			} else {
				hitDamage += Random.Range(1,6);
			}
			bCritical = IsCritical();
			if(bCritical) {
				hitDamage = (int)(hitDamage*1.5f);
				ApplyFeatherGriffon();
			}	
		}
		

		

		GameManager.Instance.PickupDamage(hitDamage, this.gameObject, bCritical);
		
		// hp is clamped at 0 so the bar fill never goes negative.
		hp -= hitDamage;
		if(hp < 0){
			hp = 0;
		}

		objMiniHpBar.SetActive(true);
		displayTime = Time.time;
		
			
		UpdateHpBar ();
			
		if (hp <= 0) {
			if(CharacterManager.Instance.GetState() != CharacterManager.CharState.DEAD){
				DeathProcess(sfxType, attackType);
			}
		}
	}
	
	void InitSpeed(){
		animation["monster_knockback"].speed = 1.0f;

	}
	
	/// <summary>
	/// Launches the monster. It lifts it one unit above its ground height so the landing check in
	/// Update cannot fire at once, then zeroes velocity, enables gravity and pushes it up. Type 0
	/// is a full launch, type 1 a steeper one, and other values a short hop with drag 1.
	/// </summary>
	void Knockback(int type=0){

		// Shows the air tutorial tip while tutorialTipAir is 0 and the monster level is above 1.
		if(GameManager.Instance.tutorialTipAir == 0 && GameManager.Instance.GetMonsterLevel() > 1){
			GameManager.Instance.ActiveTutorialTipAir();
		}

		int groundY = -155;
		if(isElite){
			groundY = -125;
		} else if(myTransform.localScale.x == 256.0f){
			groundY = -90;
		}
		
		temp = myTransform.localPosition;
		if (temp.y <= groundY) {
			temp.y = groundY + 1;
		}
		myTransform.localPosition = temp;
		rigidbody.velocity = Vector3.zero;
		rigidbody.useGravity = true;
		rigidbody.drag = 3.0f;
		if(type == 0) {
			rigidbody.AddForce(30.0f, 250.0f, 0.0f);
		} else if(type == 1){
			rigidbody.AddForce(10.0f, 250.0f, 0.0f);
		} else {
			rigidbody.AddForce(5.0f, 50.0f, 0.0f);
			rigidbody.drag = 1.0f;
		}
		SetState(MonState.AIR);
		SoundManager.Instance.Play_Effect_Sound("sfx_se_midair_effect_01", false);
	}
	
	/// <summary>
	/// Random.Range(1,3) yields 1 or 2, choosing between two sounds; the effect sits at z -5 with a
	/// random spin and goes back to its pool after 0.6 s.
	/// </summary>
	void PlayEffectAirAttack() {
	
		SoundManager.Instance.Play_Effect_Sound("sfx_se_midair_hit_effect_0"+Random.Range(1,3).ToString(), false);
		
		GameObject fx_obj = FxManager.Instance.Play_Fx("FX_Attack_Way", this.transform.position);
		Vector3 temp = fx_obj.transform.position;
		temp.z = -5.0f;
		fx_obj.transform.position = temp;
		fx_obj.transform.eulerAngles = new Vector3(0.0f, 0.0f, Random.Range(0.0f, 360.0f));
		FxManager.Instance.StartCoroutine(FxManager.Instance.PushGO("FX_Attack_Way", fx_obj, 0.6f));
	}

	/// <summary>
	/// Rolls 1..100 and succeeds above 100 minus the crit rate; a rate of 15 succeeds on 86..100.
	/// </summary>
	bool IsCritical(){
		
		if(Random.Range(1, 101) > (100 - CharacterManager.Instance.GetRateCritical())) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Touching the character deals 90% to 110% of atk, top excluded (atk 50 gives 45..54), and
	/// counts as a normal hit on this monster.
	/// </summary>
	void OnTriggerEnter(Collider collider) {
		if (collider.CompareTag("Character")) {
			CharacterManager.Instance.Hitted(Random.Range((int)(atk*0.9f), (int)(atk*1.1f)));
			
			Hitted();
		}
	}
	
	/// <summary>
	/// Type 0 loads a normal monster with half the listed money; type 1 an elite with triple hp and
	/// double money. Other types keep the previous stats and refresh only name, level, textures and
	/// bar size.
	/// </summary>
	public void SetData(MonsterProperty data, int type=0){
		lv = data.level;
		mon_name = data.name;
		if(type == 0) {
			isElite = false;
			atk = data.atk;
			p_def = data.p_def;
			m_def = data.m_def;
			hp = data.hp;
			hpMax = hp;
			drop_money = data.drop_money/2;
			
			if(mon_name == "Red Dragon") {
				// The Red Dragon gains 10% hp per saveKingdom, capped at 2x above 10; e.g. 5 gives
				// 1.5x.
				float hp_factor = 1.0f + (0.1f*GameManager.Instance.resultData.saveKingdom);
				if(GameManager.Instance.resultData.saveKingdom > 10){
					hp_factor = 2.0f;
				}
				hp = (int)(data.hp * hp_factor);
				hpMax = hp;
			}
			
		} else if(type == 1){
			isElite = true;
			atk = data.atk;
			p_def = data.p_def;
			m_def = data.m_def;
			hp = data.hp*3;
			hpMax = hp;
			drop_money = data.drop_money * 2;
		}
		
		aniTexture[0] = data.texture1;
		aniTexture[1] = data.texture2;
		renderer.material.mainTexture = aniTexture[0];
		
		wasPlaying = false;
		
		Vector3 tempSize = objMiniHpBar.transform.localScale;
		
		if(GameManager.Instance.isEndlessMode){
			// The bar scale is negative and its size grows with level, faster outside endless
			// mode; at level 10 the factor is 3 here and 2 in endless.
			tempSize.x = (-0.007813125f * ((lv / 10.0f) + 1) * 0.3f);
		} else {
			tempSize.x = (-0.007813125f * ((lv / 5.0f) + 1) * 0.3f);
		}
		
		objMiniHpBar.transform.localScale = tempSize;
	}
	
	
	
	/// <summary>
	/// Resets state to READY before deactivating and pooling, so a reused monster does not start
	/// DEAD or AIR.
	/// </summary>
	public IEnumerator MonsterPushGO(ObjectPool<GameObject> pool, GameObject obj, float waitSecond)
	{
		yield return new WaitForSeconds(waitSecond);
		SetState(MonState.READY);
		obj.SetActive(false);
		pool.push(obj);
	}
	
	void DeathProcess(int sfxType, int attackType){
		
		// Setting DEAD first makes any later Hitted call return early.
		SetState(MonState.DEAD);
		
		PlayEffectDeath();

		// Only normal (type 0) kills can trigger the explosion artifact.
		if(attackType == 0){
			ApplyLampMagic();
		}

		// Coins drop 70% of drop_money, truncated.
		GameManager.Instance.DropCoin((int)(drop_money * 0.7f), myTransform.localPosition);
		
		// pickup gem
		DropGem();

		//droup key
		DropKey();

		// droup potion
		DropPotion();

		// droup mana potion
		DropManaPotion();

		//droup artifact
		DropArtifact();
		
		DisplayKillCombo(attackType);
		
		GameManager.Instance.AddKillMonster();

		if(mon_name == "Pharaoh"){
			if(GameManager.Instance.HaveTechnicArtifact() == false){
				// Killing the monster named Pharaoh with a type 2 strike unlocks that artifact.
				if(attackType == 2){
					GameManager.Instance.SetTechicArtifact();
				}
			}
		}


		if(mon_name == "Red Dragon"){
			GameManager.Instance.Vibrate();
			CharacterManager.Instance.Stop();
			// Killing the Red Dragon stops the character and ends the game after 2 s.
			GameManager.Instance.StartCoroutine(GameManager.Instance.EndGame(2.0f));
		}

		ApplyJewelProtectection();
		ApplyRingHealth();

		if(myTransform.localScale.x == 256.0f){
			AchievementsManager.Instance.AddKillDragon();
		}

		if(attackType == 1 || attackType == 4){
			AchievementsManager.Instance.AddDeathBySkill();
		}

		DeactiveMonster();
	}

	void EndDrop(){
		

	}

	/// <summary>
	/// The Red Dragon uses its own effect and sound; the effect is placed at z -5 and pooled back
	/// under its object name after 1.1 s.
	/// </summary>
	void PlayEffectDeath(){
		GameObject fx;
		if(mon_name == "Red Dragon"){
			fx = FxManager.Instance.Play_Fx("FX_BossDeath", myTransform.position);
			SoundManager.Instance.Play_Effect_Sound("sfx_se_boss_dead_effect_01", false);
		} else {
			fx = FxManager.Instance.Play_Fx("FX_Ghost", myTransform.position);
			SoundManager.Instance.Play_Effect_Sound("sfx_se_monster_dead_effect_01", false);
		}
		Vector3 temp = fx.transform.position;
		temp.z = -5.0f;
		fx.transform.position = temp;
		FxManager.Instance.StartCoroutine(FxManager.Instance.PushGO(fx.name, fx, 1.1f));
	}
	
	void DropGem(){
		
		// Base chance 2 plus the artifact bonus, plus 3 in endless mode, where the gem count is
		// lv/15 by integer division; e.g. level 31 drops 2.
		int dropChance = 2 + GameManager.Instance.artifactAbility.chanceDropGem;
		int gemNum = 1;
		if(GameManager.Instance.isEndlessMode){
			dropChance += 3;
			gemNum = lv / 15;
		}
		
		if(GameManager.Instance.IsChance(dropChance)){
			GameManager.Instance.DropGem(gemNum, myTransform.localPosition);
		}
	}
	
	void DropPotion(){
		// Rolls 1..100, so only 100 passes, a 1 in 100 chance; DropKey's > 98 gives 2 in 100.
		if(UnityEngine.Random.Range(1,101) > 99){
			GameManager.Instance.PickupPotion(myTransform.localPosition);
		}
	}

	void DropManaPotion(){
		if(UnityEngine.Random.Range(1,101) > 99){
			GameManager.Instance.PickupManaPotion(myTransform.localPosition);
		}
	}
	
	void DropKey(){
		if(UnityEngine.Random.Range(1,101) > 98){
			GameManager.Instance.PickupKey(myTransform.localPosition);
		}
	}

	public void DeactiveMonster(){
		StartCoroutine(MonsterPushGO(GameManager.Instance.monsterPool, this.gameObject,0f));
	}
	
	public void UpdateSpeed(){
		// Finds LandManager by name on each call, so it must exist in the scene.
		speed = GameObject.Find("LandManager").GetComponent<LandManager>().GetSpeed();
	}
	
	/// <summary>
	/// Score is 500 per combo count, then x10 for attackType 4 or x5 for type 2, then x10 for
	/// elites or x20 for the Red Dragon; e.g. an elite killed by type 2 at count 3 scores 75000.
	/// </summary>
	void DisplayKillCombo(int type){
		sb.Length = 0;
		int count = GameManager.Instance.GetMonsterKillCount();
		if(count > 1){
			GameManager.Instance.killLabel.text = sb.AppendFormat("{0}KILL", count.ToString()).ToString();
			
			// Hides the label and cancels the pending hide before showing it again, so the 1 s
			// timer restarts from this kill.
			if(GameManager.Instance.killLabel.gameObject.activeSelf){
				DisappearKillCount();
				CancelInvoke("DisappearKillCount");
			}
			GameManager.Instance.killLabel.gameObject.SetActive(true);
			Invoke("DisappearKillCount", 1.0f);
			
			GameManager.Instance.PickupFood(myTransform.localPosition, 4, count);
			
			if(!GameManager.Instance.HaveDeathArtifact()){
				// A combo of 10 or more unlocks the death artifact if it is not owned.
				if(count >= 10){
					GameManager.Instance.SetDeathArtifact();
				}
			}
		}
		int score = 500 * count;
		if(type == 4){
			score *= 10;
		} else if(type == 2) {
			score *= 5;
		}
		
		if(isElite){
			score *= 10;
		} else if(mon_name == "Red Dragon"){
			score *= 20;
		}
		
		GameManager.Instance.AddScore(score, myTransform.localPosition);
		if(count > GameManager.Instance.GetMaxKill()){
			GameManager.Instance.SetMaxKill(count);
		}
	}
	void DisappearKillCount(){
		GameManager.Instance.killLabel.gameObject.SetActive(false);
	}

	void OnPress(bool isDown){
		// Ignored while timeScale is 0. Pressing an airborne monster strikes it with type 2 and
		// clears bPacifist; otherwise the press only shows the HP bar.
		if(Time.timeScale == 0.0f) return;

		if(isDown){
			if(GetState() == MonState.AIR){
				Hitted(2);
				CharacterManager.Instance.bPacifist = false;
			} else {
				objMiniHpBar.SetActive(true);
				displayTime = Time.time;
				
			}
		}
	}
	
	public void UpdateHpBar(){
		// Fill runs from 0 to 1 because hp is clamped at 0; 30 of 120 gives 0.25.
		miniHpBar.fillAmount = hp * (1.0f/hpMax);
		
	}
	public void DisableHpBar(){
		objMiniHpBar.SetActive(false);
	}
	
	int GetKnockbackChance(){
		// Base 10 plus weapon and artifact bonuses, plus gloves in elite mode or pants otherwise;
		// e.g. 10+5+3+2 = 20.
		int chance = 10 + CharacterManager.Instance.weaponOption1 + GameManager.Instance.artifactAbility.kockbackRate;
		
		if(GameManager.Instance.isEliteMode) {
			chance = chance + CharacterManager.Instance.glovesOption1;
		} else {
			chance += CharacterManager.Instance.pantsOption1;
		}
		
		return chance;
	}
	
	void DropArtifact(){
		
		if(GameManager.Instance.isEndlessMode){
			// Endless mode only: a 1 in 200 roll, skipped once all artifacts are at max level.
			if(UnityEngine.Random.Range(1, 201) == 1){
				if(GameManager.Instance.IsAllArifactMaxLevel() == false){
					GameManager.Instance.GetArtifactForEndless();
				}
			}
		}
	}
	

	

	void ApplyNecklaceMana(){
		
		// Each Apply helper rolls its artifact chance and, on success, plays that artifact's
		// effect and applies its bonus.
		if(GameManager.Instance.IsChance(GameManager.Instance.artifactAbility.chanceManaRecover)){
			GameManager.Instance.PlayEffectUseArtifact(11);
			CharacterManager.Instance.HealMana(GameManager.Instance.artifactAbility.rateManaRecover);
		}
	}
	
	void ApplySpellBookRecluse() {
		if(GameManager.Instance.IsChance(GameManager.Instance.artifactAbility.chanceAirSkill)){
			GameManager.Instance.PlayEffectUseArtifact(14);
			CharacterManager.Instance.SkillAttack(1);
		}
	}
	
	void ApplySpellBookDestroyer() {
		if(GameManager.Instance.IsChance(GameManager.Instance.artifactAbility.chanceAddSkill)){
			GameManager.Instance.PlayEffectUseArtifact(15);
			
			int attackCount = GameManager.Instance.artifactAbility.numAddSkill;
			// Schedules numAddSkill extra skill attacks at 0.1, 1.1, 2.1 s and so on.
			for(int i=0; i<attackCount; ++i){
				Invoke("SkillAttack", i+0.1f);
			}
		}
	}
	void SkillAttack(){
		CharacterManager.Instance.SkillAttack(1);
	}
	
	void ApplyJewelProtectection(){
		if(GameManager.Instance.IsChance(GameManager.Instance.artifactAbility.chanceProtect)){
			GameManager.Instance.PlayEffectUseArtifact(13);
			CharacterManager.Instance.ActiveProtect();
		}
	}
	
	void ApplyRingHealth(){
		if(GameManager.Instance.IsChance(GameManager.Instance.artifactAbility.chanceHPRecover, 1)){
			GameManager.Instance.PlayEffectUseArtifact(16);
			CharacterManager.Instance.HealHP(GameManager.Instance.artifactAbility.rateHPRecover);
		}
	}
	
	void ApplyFeatherGriffon() {
		if(GameManager.Instance.IsChance(GameManager.Instance.artifactAbility.chanceCriticalKnockback)){
			// A critical can launch the monster, but only if it is still on the ground.
			if(GetState() != MonsterManager.MonState.AIR){
				GameManager.Instance.PlayEffectUseArtifact(18);
				Knockback();
			}
		}
	}
	
	bool ApplyLampMagic(){
		if(GameManager.Instance.IsChance(GameManager.Instance.artifactAbility.chanceExplosion)){
			GameManager.Instance.PlayEffectUseArtifact(20);
			Explosion ();
			return true;
		} else {
			return false;
		}
	}
	
	void Explosion(){
		CharacterManager.Instance.ExplosionAttack(this.gameObject);
		PlayEffectExplosion();
	}
	
	void PlayEffectExplosion(){
		GameManager.Instance.Shake(0.2f, 0.02f);
		SoundManager.Instance.Play_Effect_Sound("sfx_se_explosion_01", false);
		GameObject fx = FxManager.Instance.Play_Fx("FX_Explosion", myTransform.position);
		Vector3 temp = fx.transform.position;
		temp.z = -5.0f;
		fx.transform.position = temp;
		FxManager.Instance.StartCoroutine(FxManager.Instance.PushGO("FX_Explosion", fx, 0.6f));
		
	}

}
