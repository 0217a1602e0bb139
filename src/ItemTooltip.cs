/*
 * Builds a text description for the item this object's icon shows and passes it to UITooltip while
 * the object is pressed. OnPress calls SetDescription, which finds the item in ShopManager by the
 * name of the UITexture's main texture. It writes an attack or defense line from the item's own
 * data. Unless the parent is named UpgradeItem, it then appends the bonus options that
 * CharacterManager holds for that equipment slot.
 */
using UnityEngine;

public class ItemTooltip : MonoBehaviour {
	
	/// <summary>
	/// Rebuilt on every press, so its value only matters between SetDescription and the Show call
	/// that follows it.
	/// </summary>
	private string description = string.Empty;
	
	void Start () {	
	
	}
	
	void Update () {
	
	}
		
	public void OnPress (bool isDown)
    {
        if (isDown)
        {
			SetDescription();
			UITooltip.Show(description);				
		}
        else
        {
			// Releasing hides the tooltip by passing null rather than an empty description.
			UITooltip.Show(null);				
		}			
	}
	
	void SetDescription(){	
		
		// The lookup key is the texture name, so the icon's texture must carry the same name as
		// the item in ShopManager.
		ITEM item = ShopManager.Instance.FindItem(this.gameObject.GetComponent<UITexture>().mainTexture.name);
		
		// Cleared first because every branch appends with +=, so repeated presses do not pile up
		// text; a type outside 1 to 7 leaves the text empty.
		description = string.Empty;
		
		// Weapon
		if(item.type == 1){
			// Weapons show a damage range: data1 12 and data2 18 give the localized Atk label
			// followed by " : 12 - 18".
			description += Localization.Get("Atk") + " : " + item.data1 + " - " + item.data2;
						
			// Bonus values come from CharacterManager's weapon options, not from the item, and are
			// skipped under an UpgradeItem parent; an option of zero or less adds no line.
			if(this.transform.parent.name != "UpgradeItem"){
				if(CharacterManager.Instance.weaponOption1 > 0){				
					description += "\n" + Localization.Get("Knockback") + " +" + CharacterManager.Instance.weaponOption1 + "%";
				}
				if(CharacterManager.Instance.weaponOption2 > 0){
					description += "\n" + Localization.Get("CriticalChance") + " +" + CharacterManager.Instance.weaponOption2 + "%";
				}
			}			
		}	
		// Armor
		else if(item.type == 2){
			// Types 2 to 7 all show only data1 as defense and differ only in which two
			// CharacterManager options they append, each on its own line ending in a percent sign.
			description += Localization.Get("Def") + " : " + item.data1;
			
			if(this.transform.parent.name != "UpgradeItem"){
				if(CharacterManager.Instance.armorOption1 > 0){
					description += "\n" + Localization.Get("Health") + " +" + CharacterManager.Instance.armorOption1 + "%";
				}
				if(CharacterManager.Instance.armorOption2 > 0){
					description += "\n" + Localization.Get("Mana") + " +" + CharacterManager.Instance.armorOption2 + "%";	
				}
			}						
		}
		// Helmet
		else if(item.type == 3){
			description += Localization.Get("Def") + " : " + item.data1;
			
			if(this.transform.parent.name != "UpgradeItem"){
				if(CharacterManager.Instance.helmetOption1 > 0){
					description += "\n" + Localization.Get("SkillAttack") + " +" + CharacterManager.Instance.helmetOption1 + "%";
				}
				if(CharacterManager.Instance.helmetOption2 > 0){
					description += "\n" + Localization.Get("DamageAbsorption") + " +" + CharacterManager.Instance.helmetOption2 + "%";
				}
			}	
		}
		// Pants	
		else if(item.type == 4){
			description += Localization.Get("Def") + " : " + item.data1;
			
			if(this.transform.parent.name != "UpgradeItem"){
				if(CharacterManager.Instance.pantsOption1 > 0){
					description += "\n" + Localization.Get("Knockback") + " +" + CharacterManager.Instance.pantsOption1 + "%";
				}
				if(CharacterManager.Instance.pantsOption2 > 0){
					description += "\n" + Localization.Get("SkillAttack") + " +" + CharacterManager.Instance.pantsOption2 + "%";
				}
			}		
		}	
		// Shield
		else if(item.type == 5){
			description += Localization.Get("Def") + " : " + item.data1;
			
			if(this.transform.parent.name != "UpgradeItem"){
				if(CharacterManager.Instance.shieldOption1 > 0){
					description += "\n" + Localization.Get("CriticalChance") + " +" + CharacterManager.Instance.shieldOption1 + "%";
				}
				if(CharacterManager.Instance.shieldOption2 > 0){
					description += "\n" + Localization.Get("Mana") + " +" + CharacterManager.Instance.shieldOption2 + "%";
				}
			}	
		}
		// Shoes	
		else if(item.type == 6){
			description += Localization.Get("Def") + " : " + item.data1;
			
			if(this.transform.parent.name != "UpgradeItem"){
				if(CharacterManager.Instance.shoesOption1 > 0){
					description += "\n" + Localization.Get("Health") + " +" + CharacterManager.Instance.shoesOption1 + "%";
				}
				if(CharacterManager.Instance.shoesOption2 > 0){
					description += "\n" + Localization.Get("DamageAbsorption") + " +" + CharacterManager.Instance.shoesOption2 + "%";
				}
			}	
		}
		// Gloves	
		else if(item.type == 7){
			description += Localization.Get("Def") + " : " + item.data1;
			
			if(this.transform.parent.name != "UpgradeItem"){
				if(CharacterManager.Instance.glovesOption1 > 0){
					description += "\n" + Localization.Get("Knockback") + " +" + CharacterManager.Instance.glovesOption1 + "%";
				}
				if(CharacterManager.Instance.glovesOption2 > 0){
					description += "\n" + Localization.Get("SkillAttack") + " +" + CharacterManager.Instance.glovesOption2 + "%";
				}
			}	
		}
		
	}

}
