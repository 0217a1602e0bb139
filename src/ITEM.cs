/// <summary>
/// One row of the item table (Resources/data/item.csv). type 1 is a weapon (attack data1 to data2),
/// 2 to 7 are armor, helmet, pants, shield, shoes and gloves (defence data1).
/// </summary>
public class ITEM {
	public string name;
	public int type;
	public int data1;
	public int data2;
}
