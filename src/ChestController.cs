/*
 * Spawns dungeon loot in the scene and records what was dropped. DropElements is the main entry
 * point: it stores the spawn position, scales coin and essence counts from the dungeon's rewards,
 * then starts a DropCoins coroutine chain that spawns one coin and one essence per step. When the
 * counts run out, the drop type decides whether a potion, a rarity-rolled chest or a currency
 * bonus follows. Rarity comes from a cumulative table and drop candidates from _TypeDropList, both
 * built in Start from the dungeon model. DrophitCoins runs the same spawning with no follow-up,
 * and most drop paths end by calling DungeonController.instance.CooldownActivate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One drop candidate: an item id, its object type, an amount and its drop category. InitTypeDrop
/// builds one for each potion and each equipment base in the dungeon model.
/// </summary>
[Serializable]
public struct TypeDrop
{
    public int IDEquipment;
    public ObjectType TypeObject;
    public int Quantity;
    public DropElementType DET;
}

public class ChestController : MonoBehaviour
{
    /// <summary>
    /// Chest prefabs, one per rarity name prefix; ChangeMaterialBag copies the matching one into
    /// Bag before spawning it.
    /// </summary>
    public GameObject ChestNormal;
    public GameObject ChestMagic;
    public GameObject ChestRare;
    public GameObject ChestEncanted;
    public GameObject ChestDamned;
    public GameObject ChestLegendary;
    public GameObject Bag;
    public GameObject Potion;

    /// <summary>
    /// _DropedEquipment collects boss drops, potions and the onboarding drop; _DropedEquipmentChest
    /// collects rolled chest drops outside boss fights.
    /// </summary>
    [Header("Drop New")]
    public TotalDrop _DropedEquipment;
    public TotalDrop _DropedEquipmentChest;
    public List<TypeDrop> _TypeDropList;
    /// <summary>
    /// Holds 18 cumulative rarity percentages after InitProbability; the last entry is the total
    /// that ChooseRarity rolls against.
    /// </summary>
    public float[] ProbabilityRarity;
    /// <summary>
    /// Set only by HardCodedPotions; once set, DropElements ignores the requested type.
    /// </summary>
    private bool bHardcodedPotions;

    //Variables different to drop new
    private Vector3 InvokePosition;
    public List<ObjectsSpawnables> _ObjectsSpawnables;
    public ObjectsSpawnables _ObjectFinalSpawn;   
    // Use this for initialization

    private void Start()
    {
        // Setup is skipped during the Waiting and NavigationDungeon onboarding states, so the
        // rarity table and drop list keep their serialized contents there.
        if (OnboardingController.instance.OBState != OnBoardingState.Waiting && OnboardingController.instance.OBState != OnBoardingState.NavigationDungeon)
        {
            // A cursed dungeon starts with the app-wide dropped element list emptied.
            if (DataManager.instance._DungeonType == DungeonType.Cursed)
                AppController.instance._DropedElements.Clear();

            InitProbability();
            InitTypeDrop();
            // Only the DropedEquipment lists are reset here; other TotalDrop lists such as
            // UsableItem are not touched.
            _DropedEquipment.DropedEquipment = new List<RewardEquipmentListPostModel>();
            _DropedEquipmentChest.DropedEquipment = new List<RewardEquipmentListPostModel>();
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
    #region NEW DROP    
    private void InitProbability()
    {
        // Needs at least 18 entries in drop_equipment_rarity_percentage; each index here is also
        // the rarity index that ChooseRarity returns.
        ProbabilityRarity = new float[18];
        for (int i = 0; i < ProbabilityRarity.Length; i++)
        {
            ProbabilityRarity[i] = (float)Database.instance.dungeonModel.drop_equipment_rarity_percentage[i].percentage;
        }
        // Turns the percentages into running totals: 50, 30, 20 become 50, 80, 100, so each rarity
        // owns the band between the previous total and its own.
        for (int i = 1; i < ProbabilityRarity.Length; i++)
        {
            ProbabilityRarity[i] += ProbabilityRarity[i - 1];
        }
    }
    private void InitTypeDrop()
    {
        //Potions
        TypeDrop _TypeDrop;
        // The list is appended to, not cleared, so any entries already in it stay ahead of these,
        // and potions come before equipment.
        for (int i = 0; i < Database.instance.dungeonModel.reward_usable_item_list.Count; i++)
        {
            _TypeDrop.IDEquipment = Database.instance.dungeonModel.reward_usable_item_list[i].id_usable_item;
            _TypeDrop.TypeObject = ObjectType.Potion;
            // The potion's amount comes from the fixed table in GetQuantityByID.
            _TypeDrop.Quantity = GetQuantityByID(_TypeDrop.IDEquipment);
            _TypeDrop.DET = DropElementType.COINS_AND_POTION;
            _TypeDropList.Add(_TypeDrop);
        }

        //Equipment
        for (int i = 0; i < Database.instance.dungeonModel.reward_equipment_list.Count; i++)
        {
            TypeDrop _NewTypeDrop;
            _NewTypeDrop.IDEquipment = Database.instance.dungeonModel.reward_equipment_list[i].id_equipment_base;
            _NewTypeDrop.DET = DropElementType.EQUIPMENT;
            // Equipment entries carry no object type or amount; only the base id is used when a
            // boss bag is rolled.
            _NewTypeDrop.TypeObject = ObjectType.None;
            _NewTypeDrop.Quantity = 0;
            _TypeDropList.Add(_NewTypeDrop);
        }
    }

    private int GetQuantityByID(int id)
    {
        // Ids 1 through 11 map to fixed amounts; any other id yields 0.
        switch (id)
        {
            case 1:
                return 245;
            case 2:
                return 398;
            case 3:
                return 690;
            case 4:
                return 1179;
            case 5:
                return 2154;
            case 6:
                return 3765;
            case 7:
                return 6647;
            case 8:
                return 12152;
            case 9:
                return 21051;
            case 10:
                return 36664;
            case 11:
                return 48896;
            default:
                return 0;
        }
    }

    /// <summary>
    /// In a boss fight the bag takes an equipment base from _TypeDropList; otherwise it is a chest
    /// with only a rolled rarity. Both paths then start the dungeon cooldown.
    /// </summary>
    public void DropBag()
    {
        if (CombatGameController.instance.isinBoss)
            randomEquipment();
        else
            randomEquipmentChest();
        DungeonController.instance.CooldownActivate();
    }
    public void DropPotion()
    {
        ChangeMaterialPotion();
        DungeonController.instance.CooldownActivate();
    }
    private void ChangeMaterialPotion()
    {
        // Keeps its default values if _TypeDropList holds no potion entry.
        EquipableObject Object = new EquipableObject();
        // Every potion entry's id is added to UsableItem, but Object is overwritten on each match,
        // so the item registered below describes only the last potion entry.
        for (int i = 0; i < _TypeDropList.Count; i++)
        {
            if (_TypeDropList[i].DET == DropElementType.COINS_AND_POTION)
            {
                _DropedEquipment.UsableItem.Add(_TypeDropList[i].IDEquipment);
                Object.IDObject = _TypeDropList[i].IDEquipment;
                Object.PW = _TypeDropList[i].Quantity;
                Object.IDType = _TypeDropList[i].TypeObject;
            }
        }
        // A copy of the material is put on the prefab's sharedMaterial before the spawn, so the
        // spawned potion uses it.
        Material _Mat = Instantiate(Resources.Load("Objects/Potions/1", typeof(Material))) as Material;
        Potion.GetComponent<MeshRenderer>().sharedMaterial = _Mat;

        // Spawns one unit above the position stored by the latest DropElements or DrophitCoins
        // call.
        Instantiate(Potion, new Vector3(InvokePosition.x, InvokePosition.y +1, InvokePosition.z), Quaternion.identity);
        ObjectManager.instance.AddObject(Object);

    }

    private void randomEquipment()
    {
        // Keeps every entry that is not a potion, so equipment and any gem entries are eligible.
        List<TypeDrop> _TempTypeDrop = new List<TypeDrop>();
        for (int i = 0; i < _TypeDropList.Count; i++)
        {
            if (_TypeDropList[i].DET != DropElementType.COINS_AND_POTION)
                _TempTypeDrop.Add(_TypeDropList[i]);
        }

        // With nothing eligible, no bag spawns and the shorter 2-second finish counter is used.
        if (_TempTypeDrop.Count > 0)
        {
            // Uniform pick: every eligible entry has the same chance, and the int overload of
            // Random.Range excludes the upper bound.
            int value = UnityEngine.Random.Range(0, _TempTypeDrop.Count);
            // A gem drop only records its id; nothing is spawned and the finish counter is not
            // set.
            if (_TempTypeDrop[value].DET == DropElementType.GEMS)
                _DropedEquipment.Gems.Add(_TempTypeDrop[value].IDEquipment);
            else
            {
                CombatGameController.instance.SetCounterFinish(4.5f);
                int rarity = ChooseRarity();

                // The enum name is split at '_' and its prefix picks the chest prefab. Rarity
                // indexes start at 0 while id_rarity starts at 1, so index 0 is stored as 1.
                RarityType ty = (RarityType)rarity;
                string[] rarityID = ty.ToString().Split('_');
                ChangeMaterialBag(rarityID[0]);

                var objNew = new RewardEquipmentListPostModel();
                objNew.id_equipment_base = _TempTypeDrop[value].IDEquipment;
                objNew.id_rarity = rarity + 1;

                // Each spawned bag is also added to the app-wide bag list with its rarity.
                Element _El = new Element();
                _El.RarityID = objNew.id_rarity;
                AppController.instance._DropedBags.Add(_El);

                _DropedEquipment.DropedEquipment.Add(objNew);
            }
        }
        else
        {
            CombatGameController.instance.SetCounterFinish(2.0f);
        }
    }
    
    private void randomEquipmentChest()
    {
        // During the dungeon navigation onboarding step the drop is fixed instead of rolled: the
        // Magic prefab, equipment base 5 and rarity id 2, recorded in _DropedEquipment.
        if(OnboardingController.instance.OBState == OnBoardingState.NavigationDungeon)
        {
            CombatGameController.instance.SetCounterFinish(4.5f);

            RarityType ty = RarityType.Magic_0;
            string[] rarityID = ty.ToString().Split('_');
            ChangeMaterialBag(rarityID[0]);

            var objNew = new RewardEquipmentListPostModel();
            objNew.id_equipment_base = 5;
            objNew.id_rarity = 2;

            Element _El = new Element();
            _El.RarityID = objNew.id_rarity;
            AppController.instance._DropedBags.Add(_El);

            _DropedEquipment.DropedEquipment.Add(objNew);
        }
        else
        {
            CombatGameController.instance.SetCounterFinish(4.5f);
            int rarity = ChooseRarity();

            RarityType ty = (RarityType)rarity;
            string[] rarityID = ty.ToString().Split('_');
            ChangeMaterialBag(rarityID[0]);

            // No equipment base is set for a chest drop; only the rolled rarity is stored, in
            // _DropedEquipmentChest.
            var objNew = new RewardEquipmentListPostModel();
            objNew.id_rarity = rarity + 1;

            Element _El = new Element();
            _El.RarityID = objNew.id_rarity;
            AppController.instance._DropedBags.Add(_El);

            _DropedEquipmentChest.DropedEquipment.Add(objNew);
        }

        
    }
    
    private int ChooseRarity()
    {
        // Rolls a float from 0 up to the cumulative total. With totals 50, 80, 100, a roll of 65
        // falls in the band from 50 to 80 and returns 1.
        float _Percentage = UnityEngine.Random.Range(0, ProbabilityRarity[ProbabilityRarity.Length - 1]);
        for (int i = 0; i < ProbabilityRarity.Length; i++)
        {
            float _PrevRate;
            float _CurrentRate;

            float _Prev;
            if (i == 0)
            {
                _Prev = 0;
            }
            else
            {
                _Prev = ProbabilityRarity[i - 1];
            }
            _PrevRate = _Prev;

            _CurrentRate = ProbabilityRarity[i];

            // Neighbouring bands share an edge and the scan returns the first match, so a roll
            // exactly on a total goes to the lower index.
            if (_Percentage >= _PrevRate && _Percentage <= _CurrentRate)
            {
                return i;
            }
        }
        // Fallback index when no band matches.
        return 0;
    }
    #endregion

    #region CHEST
    /// <summary>
    /// A prefix not listed here leaves Bag unchanged, so the previously chosen prefab is reused.
    /// </summary>
    private void ChangeMaterialBag(string rarity)
    {
        switch (rarity)
        {
            case "Common":
                Bag = ChestNormal;
                break;
            case "Magic":
                Bag = ChestMagic;
                break;
            case "Rare":
                Bag = ChestRare;
                break;
            case "Enchanted":
                Bag = ChestEncanted;
                break;
            case "Cursed":
                Bag = ChestDamned;
                break;
            case "Divine":
                Bag = ChestLegendary;
                break;
        }
        // The rarity string is written to the prefab before Instantiate, so the spawned copy
        // carries it.
        Bag.GetComponent<bagmovement>().rarity = rarity;
        // Chests appear 11 units toward negative x from the stored position.
        Instantiate(Bag, new Vector3(InvokePosition.x - 11, InvokePosition.y, InvokePosition.z), Quaternion.identity);
    }
    #endregion

    #region MONEY
    /// <summary>
    /// Stores the position used by later spawns, including bags and potions from this controller,
    /// then starts a coin run that has no follow-up drop.
    /// </summary>
    public void DrophitCoins(Vector3 position, int essence, int coins)
    {
        InvokePosition = position;
        StartCoroutine(DropCoinsHit(essence, coins));
    }
    /// <summary>
    /// Each step waits 0.05 seconds and spawns a coin if coin is not negative and an essence if
    /// essence is not negative. While either count is above zero it starts a new coroutine with
    /// both lowered by one. Coin 2 and essence 0 spawn three coins and one essence, and a count of
    /// -1 suppresses that kind entirely.
    /// </summary>
    IEnumerator DropCoinsHit(int essence, int coin)
    {
        yield return new WaitForSeconds(0.05f);
        // The same randomx offsets both x and y of each spawn.
        float randomx = UnityEngine.Random.Range(-0.5f, 0.5f);
        float randomy = UnityEngine.Random.Range(-0.5f, 0.5f);

        if (coin >= 0)
            Instantiate(Resources.Load<GameObject>("Objects/Coins"), new Vector3(InvokePosition.x + randomx, InvokePosition.y + 2 + randomx, InvokePosition.z + randomy), Quaternion.Euler(new Vector3((float)UnityEngine.Random.Range(0, 360), (float)UnityEngine.Random.Range(0, 360), (float)UnityEngine.Random.Range(0, 360))));
        if (essence >= 0)
        {
            GameObject _Esence = (Instantiate(Resources.Load<GameObject>("Objects/Esencia"), new Vector3(InvokePosition.x + randomx + .1f, InvokePosition.y + 2 + randomx + .1f, InvokePosition.z + randomy), Quaternion.Euler(new Vector3((float)UnityEngine.Random.Range(0, 360), (float)UnityEngine.Random.Range(0, 360), (float)UnityEngine.Random.Range(0, 360)))) as GameObject);
            // Each essence gets a random uniform scale between 0.3 and 1.25.
            float scale = UnityEngine.Random.Range(0.3f, 1.25f);
            _Esence.transform.localScale = new Vector3(scale, scale, scale);
        }
        if (coin > 0 || essence > 0)
        {
            coin--;
            essence--;
            StartCoroutine(DropCoinsHit(essence, coin));
        }
    }

    private void InvokeCoins(DropElementType type, int coins, int essence)
    {
        StartCoroutine(DropCoins(coins, type, essence));
    }
    /// <summary>
    /// Works like DropCoinsHit but caps both counts at 15, and when the run ends the drop type
    /// decides what follows. A coin count of 15 spawns 16 coins, one for each value from 15 down to
    /// 0.
    /// </summary>
    IEnumerator DropCoins(int coin, DropElementType type, int essence)
    {
        yield return new WaitForSeconds(0.05f);
        float randomx = UnityEngine.Random.Range(-0.5f, 0.5f);
        float randomy = UnityEngine.Random.Range(-0.5f, 0.5f);

        if (coin > 15)
            coin = 15;
        if (essence > 15)
            essence = 15;

        if (coin >= 0)
            Instantiate(Resources.Load<GameObject>("Objects/Coins"), new Vector3(InvokePosition.x + randomx, InvokePosition.y + 2 + randomx, InvokePosition.z + randomy), Quaternion.Euler(new Vector3((float)UnityEngine.Random.Range(0, 360), (float)UnityEngine.Random.Range(0, 360), (float)UnityEngine.Random.Range(0, 360))));
        if (essence >= 0)
        {
            GameObject _Esence = (Instantiate(Resources.Load<GameObject>("Objects/Esencia"), new Vector3(InvokePosition.x + randomx + .1f, InvokePosition.y + 2 + randomx + .1f, InvokePosition.z + randomy), Quaternion.Euler(new Vector3((float)UnityEngine.Random.Range(0, 360), (float)UnityEngine.Random.Range(0, 360), (float)UnityEngine.Random.Range(0, 360)))) as GameObject);
            float scale = UnityEngine.Random.Range(0.3f, 1.25f);
            _Esence.transform.localScale = new Vector3(scale, scale, scale);
        }
        if (coin > 0 || essence > 0)
        {
            coin--;
            essence--;
            StartCoroutine(DropCoins(coin, type, essence));
        }
        else
        {
            // Runs once, in the step where neither count is above zero.
            switch (type)
            {
                case DropElementType.COINS_AND_POTION:
                    DropPotion();
                    break;
                // Outside a boss fight this type drops no bag and only starts the cooldown.
                case DropElementType.COINS_AND_EQUIPMENT:
                    if(CombatGameController.instance.isinBoss)
                    DropBag();
                    else
                        DungeonController.instance.CooldownActivate();
                    break;
                case DropElementType.COINSONLY:
                    DungeonController.instance.CooldownActivate();
                    // The chest's currency reward is added to the combat totals. The UI refresh is
                    // invoked 1.5 seconds later by method name, so CooldownActMoney must keep that
                    // name.
                    DungeonCombatController.instance._ChestMons += (int)Database.instance.dungeonModel.chest_reward_mon;
                    Invoke("CooldownActMoney", 1.5f);
                    break;
                case DropElementType.ESSENCEONLY:
                    DungeonController.instance.CooldownActivate();
                    DungeonCombatController.instance._ChestEssence += (int)Database.instance.dungeonModel.chest_reward_essence;
                    Invoke("CooldownActMoney", 1.5f);
                    break;
                // COINS and any other type end the run with nothing more.
                default:
                    break;
            }
        }
    }
    private void CooldownActMoney()
    {
        CombatGameController.instance._UICController.ActMoney();
    }

    public void DropElements(Vector3 position, DropElementType type)
    {
        InvokePosition = position;
        // Coin steps come from a tenth of reward_mon rounded up, shared across the enemies plus
        // one and capped at 10. With reward_mon 200 and 3 enemies this gives 20, then 5, so COINS
        // passes 15, which DropCoins spawns as 16 coins.
        int _NewC = Mathf.CeilToInt((int)Database.instance.dungeonModel.reward_mon / 10f);
        _NewC = Mathf.CeilToInt(_NewC / (DungeonController.instance.GetNumberEnemies() + 1));
        if (_NewC > 10)
            _NewC = 10;
        int _NewE = Mathf.CeilToInt((int)Database.instance.dungeonModel.reward_essence / 10f);
        _NewE = Mathf.CeilToInt(_NewE / (DungeonController.instance.GetNumberEnemies() + 1));
        if (_NewE > 10)
            _NewE = 10;

        if (!bHardcodedPotions)
        {
            // The UI spawn counters are reset on every drop and then set only by the types that
            // grant a currency total.
            CombatGameController.instance._UICController.CoinsSpawned = 0;
            CombatGameController.instance._UICController.EssenceSpawned = 0;
            switch (type)
            {
                case DropElementType.COINS_AND_POTION:
                    // This type drops the potion straight away, with no coins.
                    DropPotion();
                    break;
                case DropElementType.COINS:
                    InvokeCoins(type, _NewC * 3, _NewE * 3);
                    break;
                case DropElementType.COINS_AND_EQUIPMENT:
                    // The UI gets the whole per-enemy share of the reward, while the visible coin
                    // count is derived from a tenth of that share, times three.
                    CombatGameController.instance._UICController.CoinsSpawned = UnityEngine.Mathf.CeilToInt((int)Database.instance.dungeonModel.reward_mon / (DungeonController.instance.GetNumberEnemies() + 1));
                    CombatGameController.instance._UICController.EssenceSpawned = UnityEngine.Mathf.CeilToInt((int)Database.instance.dungeonModel.reward_essence / (DungeonController.instance.GetNumberEnemies() + 1));
                    InvokeCoins(type, _NewC * 3, _NewE * 3);
                    break;
                case DropElementType.COINSONLY:
                    CombatGameController.instance._UICController.CoinsSpawned = (int)Database.instance.dungeonModel.chest_reward_mon;
                    // -1 turns off essence for this run, and 10 spawns eleven coins.
                    InvokeCoins(type, 10, -1);
                    break;
                case DropElementType.ESSENCEONLY:
                    CombatGameController.instance._UICController.EssenceSpawned = (int)Database.instance.dungeonModel.chest_reward_essence;
                    InvokeCoins(type, -1, 10);
                    break;
                case DropElementType.EQUIPMENT:
                    // Outside a boss fight EQUIPMENT drops nothing.
                    if(CombatGameController.instance.isinBoss)
                    DropBag();
                    break;
                case DropElementType.EQUIPMENTCHEST:
                    DropBag();
                    break;
            }
        }
        else
        {
            // With hardcoded potions every drop uses the unmultiplied coin and essence counts and
            // ends with a potion, whatever type was asked for.
            InvokeCoins(DropElementType.COINS_AND_POTION, _NewC, _NewE);
        }
    }
    #endregion

    public void HardCodedPotions()
    {
        // Nothing in this class clears the flag, so it stays set for the controller's lifetime.
        bHardcodedPotions = true;
    }
}
