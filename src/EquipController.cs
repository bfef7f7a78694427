using UnityEngine;

/// <summary>
/// Dresses an avatar (the player's, or a bot's once InitBots hands its parts over): each slot's
/// piece is the avatar's child of that slot index, and its material the equipment's art, loaded
/// from Armory/&lt;type&gt;/SET&lt;set&gt;/&lt;resources&gt;.
/// </summary>
public class EquipController : MonoBehaviour
{
    public GameObject avatar;
    public GameObject Weapon;
    public GameObject Sheath;
    public GameObject Hair;

    /// <summary>
    /// Shows the piece of slot type, named after the element's id and set.
    /// </summary>
    public void EquipElement(int type, double id, int set)
    {
        GameObject piece = avatar.transform.GetChild(type).gameObject;
        piece.name = id + "_" + set;
        piece.SetActive(true);
    }

    public void ChangeMaterialArmour(int position, string type, string resources, int set)
    {
        Material material = Resources.Load("Armory/" + type + "/SET" + set + "/" + resources, typeof(Material)) as Material;
        avatar.transform.GetChild(position).GetComponent<SkinnedMeshRenderer>().sharedMaterial = material;
    }

    public void EquipWeapon()
    {
        Weapon.SetActive(true);
        Sheath.SetActive(true);
    }

    public void EquipElementBot(int type, double id, int set)
    {
        EquipElement(type, id, set);
    }

    public void ChangeMaterialArmourBot(int position, string type, string resources, int set)
    {
        ChangeMaterialArmour(position, type, resources, set);
    }

    public void EquipWeaponBot(string resources)
    {
        Material material = Resources.Load("Armory/" + EquipType.Weapon + "/" + resources, typeof(Material)) as Material;
        Weapon.GetComponent<MeshRenderer>().sharedMaterial = material;
        EquipWeapon();
    }

    /// <summary>
    /// Hides the bot's pieces when it is gone.
    /// </summary>
    public void ClearAllElementsBots()
    {
        for (int i = 0; i < 5; i++)
        {
            avatar.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Starts dressing the avatar for a screen: no piece on, the hair showing.
    /// </summary>
    public void InitEquip(string screen)
    {
        ClearAllElements();
        Hair.SetActive(true);
    }

    public void ClearAllElements()
    {
        for (int i = 0; i < 5; i++)
        {
            avatar.transform.GetChild(i).gameObject.SetActive(false);
        }
        Weapon.SetActive(false);
        Sheath.SetActive(false);
    }

    /// <summary>
    /// Puts a piece on the avatar (a helmet hides the hair).
    /// </summary>
    public void PreviewElement(Element el)
    {
        int type = el.GetTypeID();
        if (type == (int)EquipType.Weapon)
        {
            EquipWeapon(el);
            return;
        }
        EquipElement(type, el.IDObject, el.SET);
        ChangeMaterialArmour(type, el.GetElementType(), el.IDResources, el.SET);
        if (type == (int)EquipType.Helmet)
            Hair.SetActive(false);
    }

    public void EquipWeapon(Element el)
    {
        EquipWeaponBot(el.IDResources);
    }

    /// <summary>
    /// Takes the piece of that slot off the avatar (the hair shows again without a helmet).
    /// </summary>
    public void UnEquip(int type)
    {
        if (type == (int)EquipType.Weapon)
        {
            Weapon.SetActive(false);
            Sheath.SetActive(false);
            return;
        }
        avatar.transform.GetChild(type).gameObject.SetActive(false);
        if (type == (int)EquipType.Helmet)
            Hair.SetActive(true);
    }

    #region Special offers

    /// <summary>
    /// Every piece's model the avatar can wear, by slot type and set.
    /// </summary>
    public System.Collections.Generic.List<EquipmentPiece> _ElementsList = new System.Collections.Generic.List<EquipmentPiece>();

    /// <summary>
    /// The index in _ElementsList of the piece of that slot type and set; -1 when there is none.
    /// </summary>
    public int ObtainPosition(int type, int set)
    {
        for (int i = 0; i < _ElementsList.Count; i++)
        {
            if (_ElementsList[i].Type == type && _ElementsList[i].SET == set)
                return i;
        }
        return -1;
    }

    #endregion
}
