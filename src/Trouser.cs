/*
 * Trouser armour: element type Trousers, type ID 2 and money multiplier 0.15.
 */
using UnityEngine;

[System.Serializable]
public class Trouser : Armour {
	public override string GetElementType() {
		return EquipType.Trousers.ToString();
	}

	public override int GetTypeID() {
		return 2;
	}

	public override float getMoneyMultiplier(){
		return 0.15f;
	}
}
