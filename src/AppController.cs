using UnityEngine;

/// <summary>
/// Kept across scenes: the player's inventory, elements and stats, what a dungeon run drops, and the sound flags.
/// </summary>
public class AppController : MonoBehaviour
{
    public static AppController instance;

    /// <summary>
    /// What a run or a chest gave, as the reward screen lists it; the bags picked up in the
    /// dungeon (only their rarity is known there); the bags lost in a cursed dungeon.
    /// </summary>
    public System.Collections.Generic.List<Element> _DropedElements = new System.Collections.Generic.List<Element>();
    public System.Collections.Generic.List<Element> _DropedBags = new System.Collections.Generic.List<Element>();
    public System.Collections.Generic.List<Element> _DropedElementsCursed = new System.Collections.Generic.List<Element>();

    /// <summary>
    /// What the server gave for a finished run, as the reward screen lists it: each piece of
    /// equipment, and each potion once per unit (the screen counts them back).
    /// </summary>
    public void AddDropedLoot(NewItemsLootModel loot)
    {
        for (int i = 0; i < loot.new_reward_equipment_loot.Count; i++)
            _DropedElements.Add(Database.instance.NewElement(loot.new_reward_equipment_loot[i]));
        for (int i = 0; i < loot.new_reward_usable_items_loot.Count; i++)
        {
            UsableItemModel item = loot.new_reward_usable_items_loot[i];
            UsableItemModel known = DataManager.instance.loginModel.inventory_usable_item.Find(x => x.id_usable_item == item.id_usable_item);
            for (int q = 0; q < item.quantity; q++)
            {
                EquipableObject potion = new EquipableObject();
                potion.IDObject = item.id_usable_item;
                potion.IDType = ObjectType.Potion;
                potion.Name = known != null ? known.name : item.name;
                potion.PW = known != null ? (int)known.value : (int)item.value;
                _DropedElements.Add(potion);
            }
        }
    }

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// The settings' sound switches, as saved in PlayerPrefs ("bis_music_on", "bis_sfx_on").
    /// </summary>
    public bool bIsMusicOn = true;
    public bool bIsSFXOn = true;

    /// <summary>
    /// The dungeon run under way: floor, life and mons carried between floors.
    /// </summary>
    public DungeonInfo _DInf = new DungeonInfo();

    /// <summary>
    /// Shakes the camera for duration seconds; strength is scaled by the factor.
    /// </summary>
    public void ActivateShake(float duration, float strength, float factor = 1f)
    {
        DG.Tweening.ShortcutExtensions.DOShakePosition(Camera.main.transform, duration, strength * factor);
    }

    /// <summary>
    /// Freezes the game for a moment (real seconds), as a hit-stop.
    /// </summary>
    public void FreezeScreen(float seconds)
    {
        StartCoroutine(Freeze(seconds));
    }

    System.Collections.IEnumerator Freeze(float seconds)
    {
        Time.timeScale = 0;
        yield return new WaitForSecondsRealtime(seconds);
        Time.timeScale = 1;
    }

    /// <summary>
    /// The potion slots taken into the dungeon (up to five; an empty slot is null).
    /// </summary>
    public EquipableObject[] _InventoryActive = new EquipableObject[5];

    public EquipableObject[] GetInventoryActive()
    {
        return _InventoryActive;
    }

    /// <summary>
    /// The equipped elements by slot (0 to 4 the armour pieces, 5 the weapon) and the player's
    /// fighting stats, which the dungeon's Player takes at its start.
    /// </summary>
    public Element[] _Elements = new Element[6];
    public CharacterStats PlayerStats = new CharacterStats();

    /// <summary>
    /// The player's equipment pieces and gems (Database.FillDataPlayer builds them from the
    /// profile), and the mons held.
    /// </summary>
    public System.Collections.Generic.List<Element> _Inventory = new System.Collections.Generic.List<Element>();
    public System.Collections.Generic.List<Gem> InventoryGems = new System.Collections.Generic.List<Gem>();
    public double _MoneyTotal;

    /// <summary>
    /// The index in _Inventory of the piece with that id; -1 when there is none.
    /// </summary>
    public int getPositionByID(double id)
    {
        for (int i = 0; i < _Inventory.Count; i++)
        {
            if (_Inventory[i].ID == id)
                return i;
        }
        return -1;
    }

    /// <summary>
    /// Whether a piece of that slot type has not been looked at yet.
    /// </summary>
    public bool HasEquipmentTypeNewObject(int type)
    {
        for (int i = 0; i < _Inventory.Count; i++)
        {
            if (_Inventory[i].IsNew && _Inventory[i].GetTypeID() == type)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Each slot of _Elements takes the inventory's piece equipped in it; a slot with none gets a
    /// blank element (no gem, no magic), as the screens read those without checks.
    /// </summary>
    public void AddElementsforInventory()
    {
        for (int i = 0; i < _Elements.Length; i++)
        {
            _Elements[i] = new Element();
            _Elements[i].GemEquipped = new Gem();
            _Elements[i]._MagicMain = new System.Collections.Generic.List<MagicMainStatsModel>();
            _Elements[i]._MagicSecondary = new System.Collections.Generic.List<MagicSecondaryModel>();
        }
        for (int i = 0; i < _Inventory.Count; i++)
        {
            if (_Inventory[i]._Equipped && _Inventory[i].GetTypeID() < _Elements.Length)
                _Elements[_Inventory[i].GetTypeID()] = _Inventory[i];
        }
        ActualizeStatsPlayer();
    }

    /// <summary>
    /// The player's stats are the sum of the equipped pieces' stats (gems included).
    /// </summary>
    public void ActualizeStatsPlayer()
    {
        PlayerStats.ResetStats();
        PlayerStats._LVL = DataManager.instance.loginModel.level;
        for (int i = 0; i < _Elements.Length; i++)
        {
            Element el = _Elements[i];
            if (el == null || !el._Equipped)
                continue;
            PlayerStats._STR += el.GetSTRBase();
            PlayerStats._STRB += el.GetSTRB();
            PlayerStats._STRPlus += el._STRPlus;
            PlayerStats._VT += el.getVTAesthetics();
            PlayerStats._VTB += el.GetVTB();
            PlayerStats._VTPlus += el._VTPlus;
            PlayerStats._DEF += el.GetDEFBase();
            PlayerStats._DEFB += el.GetDEFB();
            PlayerStats._DEFPlus += el._DEFPlus;
            PlayerStats._PR += el.GetPR();
            PlayerStats._FCTime += el.GetFCTime();
            PlayerStats._DX += el.GetDX();
            PlayerStats._AtkSpeed += el.GetAtkSpeed();
            PlayerStats._LCK += el.GetLCK();
            PlayerStats._CRTPer += el.GetCRTPer();
            PlayerStats._EV += el.GetEV();
            PlayerStats._PW += el.GetPW();
            PlayerStats._MC += el.GetMC();
            PlayerStats._EFC += el.GetEFC();
            PlayerStats._BLCK += el.GetBLCK();
            PlayerStats._BLCKTime += el.GetBLCKTime();
            PlayerStats._SPKDMG += el.GetSPKDMG();
        }
    }

    /// <summary>
    /// Set once the lobby has started after the login; a later lobby start (a return from a
    /// dungeon) skips the login. GSD: the demo build (not Normal) opens only the armory and
    /// campaign tabs.
    /// </summary>
    public bool InitGame;
    public GameStateDemo GSD = GameStateDemo.Normal;

    /// <summary>
    /// Whether any piece has not been looked at yet (the armory tab's badge).
    /// </summary>
    public bool HasEquipmentTypeNewObject()
    {
        for (int i = 0; i < _Inventory.Count; i++)
        {
            if (_Inventory[i].IsNew)
                return true;
        }
        return false;
    }
}
