using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runs the game scene: the run's state, monsters spawned from the monster table, drops and their
/// pools, kills and score, the equipped artifacts, and the end of the run.
/// </summary>
public class GameManager : MonoBehaviour {

	public enum GameState{PLAY=0,PAUSE,LOTTO,LOTTOPLAYING,END};

	static GameManager instance;

	// The inactive objects the pools are filled from, and how many copies each pool holds.
	public GameObject prefabGem, prefabKey, prefabManaPotion, prefabMonster;
	public int poolSize = 10;

	public ObjectPool<GameObject> gemPool = new ObjectPool<GameObject>();
	public ObjectPool<GameObject> keyPool = new ObjectPool<GameObject>();
	public ObjectPool<GameObject> manaPotionPool = new ObjectPool<GameObject>();
	public ObjectPool<GameObject> monsterPool = new ObjectPool<GameObject>();

	public UILabel killLabel, hitLabel, scoreLabel, moneyLabel, damageLabel, errorLabel;
	public GameObject objLotto, objGameOver, objTipShop, objTipAir, objCamera;
	public UITexture textureArtifactEffect;

	public ResultData resultData = new ResultData();
	public ArtifactAbility artifactAbility = new ArtifactAbility();
	public bool isEndlessMode;
	public bool isEliteMode;
	public int tutorialTipShop;
	public int tutorialTipAir;
	public int selectCharacter = 1;

	// A new monster comes every spawnTime seconds; the level rises every killsPerLevel kills.
	public float spawnTime = 2.0f;
	public int killsPerLevel = 5;
	public int monsterLevel = 1;
	public float spawnX = 700.0f;

	int maxArtifactLevel = 10;
	float comboTime = 2.0f;
	// The "…Level" keys of artifacts 11 to 20, as the menu reads them.
	string[] artifactLevelKeys = {"NecklaceManaLevel","NecklaceTreasureLevel","JewelProtectectionLevel","SpellBookRecluseLevel","SpellBookDestroyerLevel","RingHealthLevel","RingManaLevel","FeatherGriffonLevel","CandlestickLuckLevel","LampMagicLevel"};
	// Places in the menu's "artifact" flags (1-based) of the two artifacts won in play.
	int technicArtifact = 9;
	int deathArtifact = 10;

	GameState state = GameState.PLAY;
	List<MonsterProperty> monsterTable = new List<MonsterProperty>();
	string artifact;
	float nextSpawn;
	bool bossSpawned;
	int comboKill;
	float lastKillTime = -100.0f;
	int hitCombo;
	float lastHitTime = -100.0f;
	float shakeEnd;
	float shakeAmount;
	Vector3 cameraPos;

	public static GameManager Instance{
		get{ return instance; }
	}

	void Awake () {
		instance = this;
		selectCharacter = EncryptedPlayerPrefs.GetInt("SelectCharacter", 1);
		isEndlessMode = EncryptedPlayerPrefs.GetString("GameMode", "Story") == "Endless";
		resultData.saveKingdom = EncryptedPlayerPrefs.GetInt("saveKingdom");
		tutorialTipShop = EncryptedPlayerPrefs.GetInt("tutorialTipShop");
		tutorialTipAir = EncryptedPlayerPrefs.GetInt("tutorialTipAir");
		artifact = EncryptedPlayerPrefs.GetString("artifact", "00000000000000000000");
		if(artifact.Length == 10){
			artifact += "0000000000";
		}
		// "continue" resumes the level and score that SaveRun kept.
		if(EncryptedPlayerPrefs.GetString("GameState", "new") == "continue"){
			monsterLevel = EncryptedPlayerPrefs.GetInt("Level", 1);
			resultData.score = EncryptedPlayerPrefs.GetInt("Score");
		}
		UpdateEliteMode();
		LoadMonsterTable();
		SetArtifactAbility();
		FillPool(gemPool, prefabGem);
		FillPool(keyPool, prefabKey);
		FillPool(manaPotionPool, prefabManaPotion);
		FillPool(monsterPool, prefabMonster);
	}

	void Start () {
		cameraPos = objCamera.transform.localPosition;
		scoreLabel.text = resultData.score.ToString();
		moneyLabel.text = resultData.money.ToString();
		nextSpawn = Time.time + 1.0f;
		GemTabManager.Instance.UpdateUIAll();
		LottoManager.Instance.UpdateUIAll();
		SoundManager.Instance.PlayBGM("sfx_bgm_stage_01", 1.0f);
	}

	void Update () {
		if(IsScroll() && state != GameState.PAUSE && Time.time >= nextSpawn){
			nextSpawn = Time.time + spawnTime;
			SpawnMonster();
		}
		if(Time.time < shakeEnd){
			objCamera.transform.localPosition = cameraPos + new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), 0.0f);
		} else {
			objCamera.transform.localPosition = cameraPos;
		}
	}

	void FillPool(ObjectPool<GameObject> pool, GameObject prefab){
		for(int i = 0; i < poolSize; i++){
			GameObject go = (GameObject)Instantiate(prefab);
			go.name = prefab.name + i;
			go.transform.parent = prefab.transform.parent;
			go.SetActive(false);
			pool.push(go);
		}
	}

	/// <summary>
	/// Reads Resources/data/monster.csv: level, name, atk, p_def, m_def, hp, drop_money and the two
	/// animation frames under texture/monster/, after a header line.
	/// </summary>
	void LoadMonsterTable(){
		TextAsset table = Resources.Load("data/monster", typeof(TextAsset)) as TextAsset;
		string[] lines = table.text.Replace("\r", "").Split('\n');
		for(int i = 1; i < lines.Length; i++){
			string[] word = lines[i].Split(',');
			if(word.Length < 9) continue;
			MonsterProperty data = new MonsterProperty();
			data.level = int.Parse(word[0]);
			data.name = word[1];
			data.atk = int.Parse(word[2]);
			data.p_def = int.Parse(word[3]);
			data.m_def = int.Parse(word[4]);
			data.hp = int.Parse(word[5]);
			data.drop_money = int.Parse(word[6]);
			data.texture1 = Resources.Load("texture/monster/" + word[7], typeof(Texture)) as Texture;
			data.texture2 = Resources.Load("texture/monster/" + word[8], typeof(Texture)) as Texture;
			monsterTable.Add(data);
		}
	}

	public GameState GetState(){
		return state;
	}

	/// <summary>
	/// PAUSE stops game time, so monsters, drops and the ground hold still.
	/// </summary>
	public void SetState(GameState newState){
		state = newState;
		if(state == GameState.PAUSE){
			Time.timeScale = 0.0f;
		} else {
			Time.timeScale = 1.0f;
		}
	}

	/// <summary>
	/// The run is on and the knight runs.
	/// </summary>
	public bool IsScroll(){
		return state != GameState.END && CharacterManager.Instance.GetState() == CharacterManager.CharState.RUN;
	}

	public int GetMonsterLevel(){
		return monsterLevel;
	}

	void UpdateEliteMode(){
		// Every seventh level sends elite monsters.
		isEliteMode = (monsterLevel % 7 == 0);
	}

	/// <summary>
	/// The boss once its level is reached (Story only), else one of the three strongest monsters
	/// the level allows.
	/// </summary>
	MonsterProperty PickMonster(){
		MonsterProperty boss = monsterTable[monsterTable.Count - 1];
		if(!isEndlessMode && !bossSpawned && monsterLevel >= boss.level){
			bossSpawned = true;
			return boss;
		}
		List<MonsterProperty> list = new List<MonsterProperty>();
		foreach(MonsterProperty data in monsterTable){
			if(data != boss && data.level <= monsterLevel){
				list.Add(data);
			}
		}
		return list[Random.Range(Mathf.Max(0, list.Count - 3), list.Count)];
	}

	public void SpawnMonster(){
		GameObject go = monsterPool.pop();
		if(go == null) return;
		MonsterProperty data = PickMonster();
		int type = 0;
		float size = 128.0f;
		float ground = -155.0f;
		if(data.name == "Red Dragon"){
			size = 256.0f;
			ground = -90.0f;
		} else if(isEliteMode){
			type = 1;
			size = 192.0f;
			ground = -125.0f;
		}
		go.transform.localScale = new Vector3(size, size, 1.0f);
		go.transform.localPosition = new Vector3(spawnX, ground, 0.0f);
		go.rigidbody.velocity = Vector3.zero;
		go.rigidbody.useGravity = false;
		go.rigidbody.mass = 1.0f;
		go.SetActive(true);
		MonsterManager monster = go.GetComponent<MonsterManager>();
		monster.SetData(data, type);
		monster.UpdateHpBar();
		monster.DisableHpBar();
	}

	public IEnumerator PushGO(ObjectPool<GameObject> pool, GameObject obj, float waitSecond){
		yield return new WaitForSeconds(waitSecond);
		obj.SetActive(false);
		pool.push(obj);
	}

	/// <summary>
	/// Takes an object from the pool at pos and lets it fall, with a small hop.
	/// </summary>
	GameObject Drop(ObjectPool<GameObject> pool, Vector3 pos){
		GameObject go = pool.pop();
		if(go == null) return null;
		go.transform.localPosition = pos;
		go.rigidbody.useGravity = true;
		go.rigidbody.velocity = new Vector3(Random.Range(-0.5f, 0.5f), 2.0f, 0.0f);
		go.SetActive(true);
		return go;
	}

	public void DropGem(int num, Vector3 pos){
		for(int i = 0; i < num; i++){
			Drop(gemPool, pos);
		}
	}

	public void PickupKey(Vector3 pos){
		Drop(keyPool, pos);
	}

	public void PickupManaPotion(Vector3 pos){
		GameObject go = Drop(manaPotionPool, pos);
		if(go != null){
			go.GetComponent<ManaPotionManager>().Init();
		}
	}

	/// <summary>
	/// There is no HP potion to pick up: the potion goes straight to the character.
	/// </summary>
	public void PickupPotion(Vector3 pos){
		CharacterManager.Instance.AddHPPotion(1);
	}

	public void DropCoin(int money, Vector3 pos){
		resultData.money += money;
		moneyLabel.text = resultData.money.ToString();
	}

	/// <summary>
	/// Food of a kill combo heals type percent of the maximum HP for each of count kills.
	/// </summary>
	public void PickupFood(Vector3 pos, int type, int count){
		CharacterManager.Instance.HealHP(type * count);
	}

	/// <summary>
	/// MonsterManager asks before it adds the kill, so the count includes the kill being made:
	/// kills less than comboTime apart make one combo.
	/// </summary>
	public int GetMonsterKillCount(){
		if(Time.time - lastKillTime <= comboTime){
			return comboKill + 1;
		}
		return 1;
	}

	public void AddKillMonster(){
		comboKill = GetMonsterKillCount();
		lastKillTime = Time.time;
		resultData.killCount++;
		if(resultData.killCount % killsPerLevel == 0){
			monsterLevel++;
			UpdateEliteMode();
		}
	}

	public int GetMaxKill(){
		return resultData.maxKill;
	}

	public void SetMaxKill(int count){
		resultData.maxKill = count;
	}

	public void AddScore(int score, Vector3 pos){
		resultData.score += score;
		scoreLabel.text = resultData.score.ToString();
	}

	/// <summary>
	/// Counts the hits in the air that follow each other within comboTime.
	/// </summary>
	public void DisplayHitCombo(){
		if(Time.time - lastHitTime <= comboTime){
			hitCombo++;
		} else {
			hitCombo = 1;
		}
		lastHitTime = Time.time;
		hitLabel.text = hitCombo.ToString() + "HIT";
		ShowForSeconds(hitLabel.gameObject, "HideHitCombo", 1.0f);
	}

	void HideHitCombo(){
		hitLabel.gameObject.SetActive(false);
	}

	/// <summary>
	/// The damage number over the target, yellow when critical.
	/// </summary>
	public void PickupDamage(int damage, GameObject target, bool critical){
		damageLabel.text = damage.ToString();
		if(critical){
			damageLabel.color = new Color32(255, 255, 0, 255);
		} else {
			damageLabel.color = new Color32(255, 255, 255, 255);
		}
		damageLabel.transform.localPosition = target.transform.localPosition + new Vector3(0.0f, 60.0f, 0.0f);
		ShowForSeconds(damageLabel.gameObject, "HideDamage", 0.5f);
	}

	void HideDamage(){
		damageLabel.gameObject.SetActive(false);
	}

	/// <summary>
	/// True with percent in a hundred.
	/// </summary>
	public bool IsChance(int percent){
		return Random.Range(1, 101) <= percent;
	}

	/// <summary>
	/// True with value in 100 x 10^decimals: value carries that many decimals of a percent.
	/// </summary>
	public bool IsChance(int value, int decimals){
		int range = 100;
		for(int i = 0; i < decimals; i++){
			range *= 10;
		}
		return Random.Range(1, range + 1) <= value;
	}

	int GetArtifactLevel(int num){
		if(num <= 10) return 0;
		return EncryptedPlayerPrefs.GetInt(artifactLevelKeys[num - 11]);
	}

	/// <summary>
	/// The bonuses of the artifacts the menu equipped, growing with their levels.
	/// </summary>
	void SetArtifactAbility(){
		for(int slot = 1; slot <= 3; slot++){
			int num = EncryptedPlayerPrefs.GetInt("charArtifact" + slot);
			int lv = GetArtifactLevel(num);
			switch(num){
			case 11: artifactAbility.chanceManaRecover = 10 + lv * 2; artifactAbility.rateManaRecover = 5 + lv; break;
			case 12: artifactAbility.chanceDropGem = 1 + lv; break;
			case 13: artifactAbility.chanceProtect = 2 + lv; break;
			case 14: artifactAbility.chanceAirSkill = 5 + lv * 2; break;
			case 15: artifactAbility.chanceAddSkill = 5 + lv; artifactAbility.numAddSkill = 1 + lv / 5; break;
			case 16: artifactAbility.chanceHPRecover = 10 + lv * 5; artifactAbility.rateHPRecover = 5 + lv; break;
			case 18: artifactAbility.chanceCriticalKnockback = 10 + lv * 2; break;
			case 19: artifactAbility.kockbackRate = 2 + lv * 2; break;
			case 20: artifactAbility.chanceExplosion = 5 + lv; break;
			}
		}
	}

	/// <summary>
	/// Shows the icon of the artifact that acted, for a second.
	/// </summary>
	public void PlayEffectUseArtifact(int num){
		textureArtifactEffect.mainTexture = Resources.Load("texture/artifact/" + num.ToString(), typeof(Texture)) as Texture;
		ShowForSeconds(textureArtifactEffect.gameObject, "HideArtifactEffect", 1.0f);
	}

	void HideArtifactEffect(){
		textureArtifactEffect.gameObject.SetActive(false);
	}

	bool HaveArtifact(int num){
		return artifact.Substring(num - 1, 1) == "1";
	}

	void SetArtifact(int num){
		artifact = artifact.Remove(num - 1, 1).Insert(num - 1, "1");
		EncryptedPlayerPrefs.SetString("artifact", artifact);
	}

	public bool HaveTechnicArtifact(){
		return HaveArtifact(technicArtifact);
	}

	public void SetTechicArtifact(){
		SetArtifact(technicArtifact);
		PlayEffectUseArtifact(technicArtifact);
	}

	public bool HaveDeathArtifact(){
		return HaveArtifact(deathArtifact);
	}

	public void SetDeathArtifact(){
		SetArtifact(deathArtifact);
		PlayEffectUseArtifact(deathArtifact);
	}

	public bool IsAllArifactMaxLevel(){
		for(int num = 11; num <= 20; num++){
			if(GetArtifactLevel(num) < maxArtifactLevel) return false;
		}
		return true;
	}

	/// <summary>
	/// Endless mode's prize: one of artifacts 11 to 20 below the top level is owned and gains a level.
	/// </summary>
	public void GetArtifactForEndless(){
		List<int> list = new List<int>();
		for(int num = 11; num <= 20; num++){
			if(GetArtifactLevel(num) < maxArtifactLevel) list.Add(num);
		}
		int pick = list[Random.Range(0, list.Count)];
		SetArtifact(pick);
		EncryptedPlayerPrefs.SetInt(artifactLevelKeys[pick - 11], GetArtifactLevel(pick) + 1);
		PlayEffectUseArtifact(pick);
	}

	public void DisplayError(string text, float seconds){
		errorLabel.text = text;
		ShowForSeconds(errorLabel.gameObject, "HideError", seconds);
	}

	void HideError(){
		errorLabel.gameObject.SetActive(false);
	}

	void ShowForSeconds(GameObject obj, string hideMethod, float seconds){
		obj.SetActive(true);
		CancelInvoke(hideMethod);
		Invoke(hideMethod, seconds);
	}

	public void Shake(float time, float amount){
		shakeEnd = Time.time + time;
		// amount is in world units; the camera sits under the UI root, in pixels.
		shakeAmount = amount * 360.0f;
	}

	public void Vibrate(){
		if(PlayerPrefs.GetInt("OptionVibrate", 1) == 1){
			Handheld.Vibrate();
		}
	}

	public void ActiveTutorialTipShop(){
		objTipShop.SetActive(true);
		tutorialTipShop = 1;
		EncryptedPlayerPrefs.SetInt("tutorialTipShop", 1);
	}

	public void ActiveTutorialTipAir(){
		objTipAir.SetActive(true);
		tutorialTipAir = 1;
		EncryptedPlayerPrefs.SetInt("tutorialTipAir", 1);
		Invoke("HideTipAir", 3.0f);
	}

	void HideTipAir(){
		objTipAir.SetActive(false);
	}

	public void SpinLotto(){
		LottoManager.Instance.PlaySpin();
	}

	/// <summary>
	/// The knight has fallen: the game over panel (with its shop tip), then the menu.
	/// </summary>
	public void GameOver(){
		objGameOver.SetActive(true);
		objGameOver.GetComponent<GameOverManager>().ActiveTutorialTipShop();
		StartCoroutine(EndGame(3.0f));
	}

	/// <summary>
	/// Ends the run: after waitSecond it saves the highscore when higher, a saved kingdom when the
	/// boss fell (the knight still stands), and loads the menu.
	/// </summary>
	public IEnumerator EndGame(float waitSecond){
		SetState(GameState.END);
		yield return new WaitForSeconds(waitSecond);
		if(resultData.score > EncryptedPlayerPrefs.GetInt("highscore")){
			EncryptedPlayerPrefs.SetInt("highscore", resultData.score);
		}
		if(CharacterManager.Instance.GetState() != CharacterManager.CharState.DEAD){
			resultData.saveKingdom++;
			EncryptedPlayerPrefs.SetInt("saveKingdom", resultData.saveKingdom);
		}
		EncryptedPlayerPrefs.SetString("GameState", "new");
		Application.LoadLevel("MenuScene");
	}

	/// <summary>
	/// Keeps the run so that Continue resumes it.
	/// </summary>
	void SaveRun(){
		EncryptedPlayerPrefs.SetString("GameState", "continue");
		EncryptedPlayerPrefs.SetInt("Level", monsterLevel);
		EncryptedPlayerPrefs.SetInt("Score", resultData.score);
	}

	void OnApplicationPause(bool pauseStatus){
		if(state == GameState.END) return;
		if(pauseStatus){
			SaveRun();
			SetState(GameState.PAUSE);
		} else {
			SetState(GameState.PLAY);
		}
	}

	void OnApplicationQuit(){
		if(state != GameState.END){
			SaveRun();
		}
	}
}
