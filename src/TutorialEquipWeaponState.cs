/// <summary>
/// The equipment tutorial's steps in the armory: choose the katana, look at it equipped, equip it.
/// </summary>
public enum TutorialEquipWeaponState
{
    STEP1, STEP2, STEP3
}
