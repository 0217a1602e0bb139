using UnityEngine;

/// <summary>
/// Counts the deeds the achievements are made of, kept in preferences.
/// </summary>
public class AchievementsManager : MonoBehaviour {

	static AchievementsManager instance;

	public static AchievementsManager Instance{
		get{ return instance; }
	}

	void Awake () {
		instance = this;
	}

	public void AddKillDragon(){
		AddCount("KillDragon");
	}

	public void AddDeathBySkill(){
		AddCount("DeathBySkill");
	}

	void AddCount(string key){
		EncryptedPlayerPrefs.SetInt(key, EncryptedPlayerPrefs.GetInt(key) + 1);
	}
}
