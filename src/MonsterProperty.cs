using UnityEngine;

/// <summary>
/// One row of the monster table (Resources/data/monster.csv).
/// </summary>
public class MonsterProperty {
	public int level;
	public string name;
	public int atk;
	public int p_def;
	public int m_def;
	public int hp;
	public int drop_money;
	public Texture texture1;
	public Texture texture2;
}
