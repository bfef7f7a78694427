/*
 * Shared enumerations and one serializable struct used across the game: game and tutorial states,
 * dungeon rooms and camera, equipment and rarity, currencies, screens, quests, errors, login and
 * audio cues. Most enums number their members from zero in declaration order. Moving or inserting
 * a member therefore changes the number of every later member, and of any value stored or compared
 * by number. A few members are aliases that share the number of an earlier member instead of
 * adding a new one.
 */
using UnityEngine;
public enum CoinType
{
    Gold, Magatama, Essence
}
public enum ObjectType
{
    None,
    Potion,    
}
/// <summary>
/// None is 0, so a DamageType field left unassigned reads as None.
/// </summary>
public enum DamageType
{
    None,
    Smash,
    Cut,
    Magic
}
/// <summary>
/// Length equals 14, the number of members declared before it, so it works as a count of the other
/// states.
/// </summary>
public enum GameState
{
    MapDojo,
    MapGoTavern,
    MapGoFirstDungeon, 
    MapGoStore,
    MapDojoFullCounter,
    TutorialBasic,
    TutorialNavigation,
    TutorialFullCounter,
    TutorialEquipWeapon,
    TutorialUpgrade,
    TutorialStore,
    SecondDungeon,
    TapChest, Normal, Length
}

public enum GameStateDemo{
    Normal,
    DemoCampus
}
/// <summary>
/// Hurt is 0 and None is 1, so default(EspecialEffect) is Hurt, not None.
/// </summary>
public enum EspecialEffect
{
    Hurt, None
}
/// <summary>
/// EMPTY_TRANS is -1, so the four sides take 0 to 3 and LENGTH is 4, the count of real sides.
/// EMPTY_TRANS falls outside 0 to LENGTH-1. The sides run left, top, right, bottom, the same order
/// and numbers as DungeonCamDirEnum.
/// </summary>
public enum RoomTransformEnum
{
    EMPTY_TRANS = -1,
    LEFT_TRANS,
    TOP_TRANS,
    RIGHT_TRANS,
    BOTTOM_TRANS,
    LENGTH
}
/// <summary>
/// LENGTH equals 5, the number of room kinds declared before it.
/// </summary>
public enum RoomTypeEnum
{
    BOSS_ROOM,
    ENEMY_ROOM,
    ITEM_ROOM,
    START_ROOM,
    EMPTY_ROOM,
    LENGTH
}

public enum Language
{
    English, Spanish
}
public enum SlashType
{
    /// <summary>
    /// Up, Center and Down are 0, 1 and 2, and None is 3. The aliases below reuse 0 to 2, so a
    /// SlashType value keeps no trace of which name set it, and Enum.ToString on 0 may give either
    /// name.
    /// </summary>
    Up, Center, Down, None,
    // Ayakashi's sphere names for the three slash heights.
    Thurst = Up, Cross = Center, Slash = Down
}

public enum DropElementType  {
	EQUIPMENT,
	COINS_AND_POTION,
	COINS_AND_EQUIPMENT,
	GEMS,
	COINS,
    COINSONLY,
    ESSENCEONLY,
    EQUIPMENTCHEST

}
public enum ChestType
{
    COINS,
    ESSENCE,
    POTION,
    ITEM
}
public enum ChestTypeReclaim
{
    Cursed,
    Normal,
    Campaign,
    None
}

/// <summary>
/// None is 0, so default(StatsNames) is None.
/// </summary>
public enum StatsNames
{
    None, Health, Defense, Strength, Dexterity, Precision, Luck, Critical, Evasion
}
/// <summary>
/// Default equals Sensei_normal, which is 0 and so also default(PortraitType); an unassigned field
/// already reads as Default.
/// </summary>
public enum PortraitType
{
    //Main Characters
    Sensei_normal, Sensei_injured, Player_tutorial, Player_normal,
    //Special Cases
    General, Narrator, None,
    // A new dialogue line shows the sensei until its portrait is set.
    Default = Sensei_normal
}
/// <summary>
/// None is last (2), so default(Charactertype) is Sensei.
/// </summary>
public enum Charactertype
{
    Sensei, Player, None
}
public enum MomentumType
{
    Nice, TooLate, Perfect
}

public enum ButtonsType
{
    Blue, White, Red, Green, Grey
}

/// <summary>
/// None is 0 and Steal is 13. Each other member has an FC emitter in FmodSFXDungeonEmitterType, but
/// in a different order, so a number from one enum does not map to the matching member of the
/// other.
/// </summary>
public enum FullCounterType
{
    None, Counterattack,
    CounterattackLife,
    UltraBlock,
    LifeSteal,
    Healing,
    WitchTime,
    Stun,
    ExtraVelocity,
    ExtraAttack,
    Shield,
    KissOfDragon,
    Charge,
    Steal
}
[System.Serializable]
public enum DescriptionType
{
    STR, 
    VT,
    DF,
    DX,
    PR,
    LCK,
    PW,
    BLCK,
    FC
}
/// <summary>
/// Slots are ordered differently from EquipType (HELMET is 0 here, Helmet is 1 there), so a cast
/// between the two changes the slot.
/// </summary>
public enum EquipementType
{
    HELMET, BREASTPLATE, FOREARM, TROUSERS, WEAPON
}
/// <summary>
/// Length is 7, counting only the members before it; Essence (8) and Omamori (9) come after it, so
/// a loop from 0 to Length leaves them out.
/// </summary>
public enum EquipType
{
    Breastplate,
    Helmet,
    Trousers,
    Legs,
    Forearm,
    Weapon,
    Object,
    Length,
    Essence,
    Omamori
}
/// <summary>
/// Six tiers numbered 0 to 5, Normal lowest and Divine highest.
/// </summary>
public enum Rarity
{
    Normal, Magic, Rare, Encanted, Cursed, Divine
}
/// <summary>
/// Eighteen members, 0 to 17, grouped by tier with a suffix index. The tiers have 1, 2, 3, 4, 3 and
/// 5 entries. Example: Rare_1 is 1 (Common) + 2 (Magic) + 1 = 4.
/// </summary>
public enum RarityType
{
    Common_0,
    Magic_0,
    Magic_1,
    Rare_0,    
    Rare_1,        
    Rare_2,    
    Enchanted_0,    
    Enchanted_1,    
    Enchanted_2,    
    Enchanted_3,    
    Cursed_0,    
    Cursed_1,    
    Cursed_2,    
    Divine_0,
    Divine_1,
    Divine_2,
    Divine_3,
    Divine_4,
}
public enum DungeonType
{
    /// <summary>
    /// Campaign is 0, so default(DungeonType) and Normal both mean the campaign; Cursed is 1.
    /// </summary>
    Campaign,
    Cursed,
    // The campaign dungeon under the name the dungeon scene reads it by.
    Normal = Campaign
}
public enum DungeonCamDirEnum
{
	LEFT, TOP, RIGHT, BOTTOM
}
/// <summary>
/// Same names and numbers as CamDungeonSTATTE (STOP 0, MOVING 1), but a separate type, so passing
/// one where the other is expected needs a cast.
/// </summary>
public enum DungeonCamStateEnum
{
	STOP, MOVING
}
/// <summary>
/// Playing is 0, so default(DungeonState) is Playing.
/// </summary>
public enum DungeonState
{
    Playing,
    Dead, Leave, GoHome, Winner, FinishCursed
}

public enum DungeonStateTemp
{
    Normal,
    Retry, 
    Continue
}
public enum CamDungeonSTATTE{
	STOP,
	MOVING
}


/// <summary>
/// Thirty-three screens numbered 0 to 32.
/// </summary>
public enum ScreenName
{
    Login_Loading_Screen,
    Loading_Screen,
    Adventure_Screen,
    Act_Selection_Screen,
    Map_Dungeon_Selection_Screen,
    Dungeon_Info_Screen,
    Potions_Screen,
    Dungeon_Gameplay_Screen,
    Dungeon_Gameplay_Fail_Screen,
    Dungeon_Gameplay_Win_Screen,
    Dungeon_Gameplay_Pause_Screen,
    Daily_Screen,
    Quest_Screen,
    Oldwoman_Store_Screen,
    Oldman_Store_Screen,
    Chest_Store_Screen,
    Magatamas_Store_Screen,
    Chest_Scene_Screen,
    Main_Armory_Screen,
    Equipment_Screen,
    Improve_Screen,
    Fuse_Screen,
    Compare_Equipment_Screen,
    Cursed_Dungeon_Screen,
    Cursed_Dungeon_Gameplay_Screen,
    Cursed_Dungeon_Pause_Screen,
    Cursed_Dungeon_Buy_Resurrect_Screen,
    Cursed_Dungeon_Fail_Screen,
    Cursed_Dungeon_Win_Floor_Screen,
    Cursed_Dungeon_Chest_Scene_Screen,
    Cursed_Dungeon_Reclaim_Screen,
    Buy_Energy_Screen,
    Buy_Mons_Screen,
}

public enum SellerType {OldWoman, OldMan}
/// <summary>
/// Three groups of four: the group (Tavern, Magatama, Preview) times 4, plus the part (avatar,
/// Weapon, Sheath, Hair). Example: HairMagatama is 1 × 4 + 3 = 7.
/// </summary>
public enum ObjectsToUseEnum{
    avatarTavern,WeaponTavern,SheathTavern,HairTavern,
    avatarMagatama,WeaponMagatama,SheathMagatama,HairMagatama,
    avatarPreview,WeaponPreview,SheathPreview,HairPreview
}

/// <summary>
/// System.Serializable lets Unity store and show this struct, and arrays of it, as inspector
/// fields.
/// </summary>
[System.Serializable]
public struct ObjectsSpawnables
{
    [SerializeField]
    public string Spawnable;
    public int Set;
    public int Level;
}

public enum CompareType
{
    Tavern,Fuse,Market,None
}
/// <summary>
/// NONE is 0, so default(LoginType) is NONE.
/// </summary>
public enum LoginType{
    NONE,ERROR,Debug,Facebook,GooglePlayGames,
}
public enum MisionType
{
    Chapter,
    Acto, Set, Cursed, EquipGem, Engrave, Improve, ImproveAll
}

public enum RewardType{
    Chest,Dungeon,Cursed,Auto,Code
}

public enum RewardQuestType
{
    EXP, Magatama, Energy, Mons,Omamoris
}

public enum PopUpType
{
    LevelUp, Warning, WarnInventory, WarnInventoryCursed, InfoPopUp, WarnAuto, WarnCampaignChest, WarnBuy
}

public enum InsertTextPopupType{
    NONE, CHANGE_USERNAME, REDEEM_CODE
}
/// <summary>
/// Conversation and press steps alternate in play order, so a later step always has a larger
/// number. Example: PressStartDungeon is 7.
/// </summary>
public enum CampaignTutorialState
{
    Conversation1, PressCampaign,
    Conversation2, PressStartAct,
    Conversation3, PressIconDungeon,
    Conversation4, PressStartDungeon
}
/// <summary>
/// Conversation n is 2n-2 and Combat n is 2n-1. Example: Combat3 is 5 and Conversation6 is 10.
/// </summary>
public enum SenseiState
{
    Conversation1, Combat1,
    Conversation2, Combat2,
    Conversation3, Combat3,
    Conversation4, Combat4,
    Conversation5, Combat5,
    Conversation6
}
public enum EquipmentTutorialState
{
    Conversation1, PressArmory,
    Conversation2, PressUnequip,
    Conversation3, PressKatana, PressEquip,
    Conversation4
}
/// <summary>
/// None equals Conversation1 and is 0, so default(MagatamaChestState) is the first step;
/// Conversation7 is 14.
/// </summary>
public enum MagatamaChestState
{
    Conversation1, PressDaily,
    Conversation2, PressQuest,
    Conversation3, PressReclaim, PressConfirmReclaim,
    Conversation4, PressMarketplace,
    Conversation5, PressChest,
    Conversation6, PressBuyChest, PressConfirm,
    Conversation7,
    // A tutorial not started yet: its first step.
    None = Conversation1
}
public enum QuestType
{
    Daily, Misions, Mail, None
}
public enum QuestIconType
{
    Chest, Fuse, Improve, Object, Potion, Dungeon, None
}
public enum CursedTutorial
{
    Conversation1, MovingToLobby,
    Conversation2, PressHereCursed, 
    Conversation3, PressHereStartHere
}
public enum CursedTexts
{
    Title, Description, MaxFloor, TryToday
}
/// <summary>
/// SenseiCombat to LoopDungeon are 0 to 11 and None is 12. Start, StartGame and Waiting come after
/// None, at 13 to 15.
/// </summary>
public enum OnBoardingState
{
    SenseiCombat, Register, NavigationDungeon, 
    EquipmentTutorial, CampaignTutorial,MagatamaChestTutorial,
    TutorialPotion, ImproveTutorial, OmamorisTutorial, 
    FuseTutorial, CursedDungeon, LoopDungeon,None,
    Start, StartGame, Waiting
}
public enum OmamoriTutorial
{
    PressHereDailyFooter, PressHereQuest, PressReclaim, PressConfirmReclaim,
    /// <summary>
    /// The four steps above are 0 to 3, Conversation1 is 4 and PressHereCampaignFooter is 5.
    /// PressCampaign, and so TutorialStep3, is 6, and the steps from it through PressAuto cover 6
    /// to 11.
    /// </summary>
    Conversation1, PressHereCampaignFooter, PressCampaign , PressStartAct, 
    Conversation2, PressHereDungeon,
    Conversation3, PressAuto,
    // The act selection's checks run from this step on (the campaign is open).
    TutorialStep3 = PressCampaign
}
public enum ImproveTutorial
{
    Conversation1, PressArmory, Conversation2, PressHereKatana,
    PressImprove, PressMakeImprove,
    Conversation3
}
/// <summary>
/// The first four steps have the same names and numbers, 0 to 3, as the first four of
/// OmamoriTutorial. None equals PressHereDailyFooter and is 0.
/// </summary>
public enum FuseTutorial
{
    PressHereDailyFooter, PressHereQuest, PressReclaim, PressConfirmReclaim,
    Conversation1, PressMarketplace, PressEquipmentMarket,
    Conversation2, PressBuyEquip, PressConfirmBuyEquip, 
    Conversation3, PressHereArmory, PressHereType, PressObjectArmory, 
    Conversation4, PressFuse, 
    Conversation5, PressAddItem, PressItem1, PressAdd1, PressItem2, PressAdd2,
    Conversation6, PressFusion,
    Conversation7,
    // A tutorial not started yet: its first step.
    None = PressHereDailyFooter
}

public enum CorruptionText
{
    Level, 
    Description,
    EXP,
    LevelBenefits,
    DescriptionBenefits,
    EXPBenefits,
    BonusMagatama, DiaryMagatama,
    CursedPointsNumber, BonusMagatamaNumber, DiaryMagatamaNumber, TotalMagatamaNumber,
    EarnedCursed, ExpActBenefits, ExpTotalBenefits,
    TitleConfirm
}

public enum LobbyText
{
    LevelPlayer, NickName, Mons, Magatama,Energy
}
public enum CursedReward {Essence, Mons, Title, BestScore}
public enum DataTextCampaign
{
    ProbableEXP, SubTitle, Description, Attempts, Energy, TextAuto10, TotalEnergy, TotalTickets,
    EnergyAuto10, RecommendedLevel, ProbableMons, ProbableEssence, NumberAuto
}
public enum DailyType {Misions, Enemies, Chests, Engrave, Cursed, Fuse,Improve,Tickets,Potion,Object,Jewel,All,VIPMagatama,VIPTickets,Energy}
public enum ColorType
{
    None, Wildlife, Blood, Night, Mastery, Light
}
/// <summary>
/// Numbers rise with priority, so comparing two values with &lt; or &gt; ranks them.
/// </summary>
public enum PriorityLevel {
  Low = 0, 
  Medium = 1, 
  High = 2, 
  Absolute = 3
}

public enum ProgressionStatus // represents the current status of the progression
{
    Undefined = 0, 
    Complete = 1, 
    Fail = 2, 
    Start = 3
}
/// <summary>
/// The numbers are fixed so stored values survive reordering, but they do not rise with severity
/// (Debug is 2, Error 3, Critical 1).
/// </summary>
public enum ErrorSeverity { // defines the severity of the errors
    Undefined = 0, 
    Critical = 1, 
    Debug = 2, 
    Error = 3, 
    Info = 4, 
    Warning = 5
}

public enum ErrorType
{
    Improve, Equip, Fuse, Dungeon, DungeonFinished, ChapterList,Login,
    PreviewFuse, PreviewImprove,Breakdown,
    GetOldWoman, GetOldMan, BuyEssence, BuyEquipment, BuyPotion, AutoResolve,
    GetChest, GetDropChest,
    AddGem, EngraveGem, Compare,GetCursedDungeon,FinishFloorDungeon,ReclaimCursed,
    GetGemDungeon,ReclaimDaily, ReclaimEnergy, ReclaimSubscription, BuyResurrect, BuyMagatama, BuySubscription,
    GetPermanentQuest, ReclaimPermanentQuest, ReclaimAllDailys, ReclaimAllPermanent, ActList, BuyEnergy, BuyMons, ReclaimCampaign, 
    ResetAttempts, BuyOmamori, ChangeUsername, RedeemCode, GetKatana, EquipTutorial,
    CompleteTutorial, BuyEquipmentTutorial
    
}
public enum FooterEnum
{
    Campaign, Armory, Marketplace, Quest, Social
}
/// <summary>
/// Order differs from StatsNames (Strength is 0 here and 3 there), so numbers do not carry over
/// between the two.
/// </summary>
public enum BoostStat
{
    Strength,
    Defense,
    Precision,
    Dexterity,
    Luck,
    Power,
    Block
}

public enum FmodDungeonScenarioType{
    cave,forest,temple,swamp,mountain
}
public enum FmodDungeonParameterState{
    figth,victory_elite,die,victory_normal,dungeon_chest,boss_normal, explore, silence, pause
}
/// <summary>
/// NONE is -1, so EnemySpawn is 0 and the emitters run from 0 upward.
/// </summary>
public enum FmodSFXDungeonEmitterType{
    NONE = -1,
    EnemySpawn,
    OpenMap,
    PlayerJump,
    PlayerLanding,
    PlayerHighAttack,
    PlayerCenterAttack,
    PlayerLowAttack,
    CloseMap,
    UseHPPotion,
    CooldownNoAvailable,
    CooldownAvailable,
    DungeonChestOpen,
    DungeonChestTap,
    BossExclamation,
    BombExplosion,
    BombFuse,
    BarrelCut,
    BarrelFalling,
    AltarPurify,
    FCStun,
    FCDragonKiss,
    FCCharge,
    FCCounterAttack,
    FCLifeCounterAttack,
    FCHealing,
    FCShield,
    FCExtraAttack,
    FCExtraVelocity,
    FCSteal,
    FCLifeSteal,
    FCUltraBlock,
    FCWitchTime,
    PlayerVoiceSEE,
    PlayerBeginBlock,
    PlayerBlockSuccess,
    PlayerBlockFail,
    PlayerBlockPerfect,
    PlayerToEnemyCritical,
    EnemyToPlayerCritical,
    PlayerRecievingSmashDamage,
    PlayerRecievingCutDamage,
    PlayerRecievingMagicDamage,
    KasaObakeSlowAttack,
    KasaObakeNormalAttack,
    KappaStandUpAttack,
    KappaFloorAttack,
    KappaJumpToFloor,
    KappaLookFloor,
    KappaVoice,
    WanyudoBehindAttack,
    WanyudoFrontAttack,
    WanyudoVoice,
    KibakoLook,
    KibakoAttack,
    KibakoVoice,
    KibakoCrankLoop,
    KibakoCrankEnd,
    KumoAttack,
    KumoVoice,
    MehitotsuboAttack,
    MehitotsuboVoice,
    TanukiToStone,
    TanukiToNormal,
    TanukiHitStone,
    BossDeath,
    EnemyDeath,
    KumonokiAttackMelee,
    KumonokiAttackProj,
    KumonokiVoice,
    MasukuAttackMelee,
    MasukuAttackProj,
    MasukuVoice,
    NingyoSingleAttack,
    NingyoTwiceAttack,
    NingyoVoice,
    GenericExplodeCoins,
    BossSpawn,
    EnemyBleed,
    OrochiOneHeadAttack,
    OrochiOneHeadHiss,
    OrochiThreeHeadAttack,
    OrochiThreeHeadHiss,
    OrochiVoice,
    RanpuMeleeAttack,
    RanpuBlindAttack,
    RanpuVoice,
    TsukuriteStun,
    TsukuriteMeleeAttack,
    TsukuriteChargeAttack,
    TsukuriteVoice,
    YureiProj,
    YureiHorizontal,
    YureiVertical,
    YureiVoice,
    
}

public enum FmodLobbyParameterState
{
    Base,
    Box,
    Fusion,
    Challenge,
    Improve
}
public enum EquipStat {
    Name, Type, RarityTitle, MaxLevel
}
