using UnityEngine;

/// <summary>
/// The armory's hands of the equipment tutorial: each step shows its own hand.
/// </summary>
public class TutorialEquipWeaponController : MonoBehaviour
{
    public GameObject HandStep1;
    public GameObject HandStep2;
    public GameObject HandStep3;

    public void SetState(TutorialEquipWeaponState state)
    {
        HandStep1.SetActive(state == TutorialEquipWeaponState.STEP1);
        HandStep2.SetActive(state == TutorialEquipWeaponState.STEP2);
        HandStep3.SetActive(state == TutorialEquipWeaponState.STEP3);
    }
}
