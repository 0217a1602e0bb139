/// <summary>
/// The bonuses of the equipped artifacts. Chances are percents, except chanceHPRecover, which is
/// in tenths of a percent; rates are percents of the maximum.
/// </summary>
public class ArtifactAbility {
	public int chanceManaRecover;
	public int rateManaRecover;
	public int chanceDropGem;
	public int chanceProtect;
	public int chanceAirSkill;
	public int chanceAddSkill;
	public int numAddSkill;
	public int chanceHPRecover;
	public int rateHPRecover;
	public int chanceCriticalKnockback;
	public int kockbackRate;
	public int chanceExplosion;
}
