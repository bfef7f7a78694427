/*
 * Weapon element: type ID 5, money multiplier 0.27 and sheath true. SetBaseStats adds to both
 * strength fields instead of replacing them.
 */
using UnityEngine;


[System.Serializable]
public class Weapon : Element
{
	public override string GetElementType() {
		return EquipType.Weapon.ToString();
	}
	public override bool getSheath(){
		return true;
	}

	public override int GetTypeID() {
		return 5;
	}

	public override float getMoneyMultiplier(){
		return 0.27f;
	}

	public void SetBaseStats(int STR, int STRBASE){
		_STR += STR;
		_STRB += STRBASE;
	}

}
