using UnityEngine;

/// <summary>
/// The lobby tutorials' hands and checks.
/// </summary>
public class TutorialController : MonoBehaviour
{
    public static TutorialController instance;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The hand pointing at the dungeon screen's play button, shown while a tutorial runs.
    /// </summary>
    public GameObject HandEnterDungeon;

    /// <summary>
    /// The hand on the armory's exit, the equipment tutorial's hands, and the hand on the bought
    /// crate of the magatama chest tutorial.
    /// </summary>
    public GameObject TutorialExitHand;
    public TutorialEquipWeaponController TEWC;
    public GameObject TapChest;

    /// <summary>
    /// A crate bought in the magatama chest tutorial waits for the tap that opens it.
    /// </summary>
    public void CheckBuyTutorial()
    {
        TapChest.SetActive(OnboardingController.instance.OBState == OnBoardingState.MagatamaChestTutorial);
    }

    public void CloseTapChest()
    {
        TapChest.SetActive(false);
    }

    /// <summary>
    /// The crate's items have been seen: the magatama chest tutorial goes on to its last dialogue.
    /// </summary>
    public void CheckTapTutorial()
    {
        if (OnboardingController.instance.OBState == OnBoardingState.MagatamaChestTutorial)
        {
            TapChest.SetActive(false);
            if (OnboardingController.instance.PHC.MCS == MagatamaChestState.PressConfirm)
                OnboardingController.instance.PHC.CheckStateMagatamaChest();
        }
    }

    public void CheckPopUpEnterDungeon()
    {
        HandEnterDungeon.SetActive(OnboardingController.instance.inTutorial);
    }
}
