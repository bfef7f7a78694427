using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The potion slots shown before entering a dungeon: a slot opens the potion list, and the potion
/// chosen there is shown in that slot.
/// </summary>
public class EnterDungeonScreen : MonoBehaviour
{
    public Image[] ImageSlots;
    public GameObject PopUpPotions;
    private int currentSlot;

    public void OpenPopUp(int slot)
    {
        currentSlot = slot;
        PopUpPotions.SetActive(true);
    }

    public void EquippedPotion(int idPotion)
    {
        ImageSlots[currentSlot].sprite = Resources.Load<Sprite>("Icons/Potions/" + idPotion);
        PopUpPotions.SetActive(false);
    }
}
