using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The potion slots shown before entering a dungeon: a slot opens the potion list, and the potion
/// chosen there is shown in that slot and taken into the dungeon.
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
        // The slot takes the potion into the dungeon with the units held.
        UsableItemModel held = DataManager.instance.loginModel.inventory_usable_item.Find(x => x.id_usable_item == idPotion);
        if (held != null)
            AppController.instance.GetInventoryActive()[currentSlot] = new EquipableObject { IDObject = idPotion, IDType = ObjectType.Potion, Name = held.name, PW = (int)held.value, Quantity = held.quantity };
        PopUpPotions.SetActive(false);
    }
}
