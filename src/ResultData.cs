/// <summary>
/// What the current run has gathered.
/// </summary>
public class ResultData {
	public int score;
	public int money;
	public int killCount;
	public int maxKill;
	public int saveKingdom;
}
