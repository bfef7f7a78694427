/*
 * Turns each server request into a method that builds a JSON body, posts it through HttpManager
 * and handles the reply in one shared place, Send. Every body goes through Body, which adds the
 * login's id_user and token to the request's own fields. When a reply is parsed, Send runs the
 * analytics callback, then puts reply.user into DataManager.loginModel. It then takes either the
 * refusal path or the success path: store the reply, trigger the named event, run the follow-up.
 * Screens wait on those events and read DataManager or Database afterwards. ActList chains into
 * GetChest through the GetChestTemp flag, and GetChest and GetPermanentQuest use that flag to pick
 * their events.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// Kept across scenes (the "Login" scene creates it). One method per request to the game's
/// server: each sends what its caller passes, with the player's id and token from the login,
/// through HttpManager; when the reply comes it stores the player's profile and the reply where
/// the screens read them and triggers the event the waiting screen listens for. A refused or
/// failed request triggers the failure event its caller listens for, or
/// WebServiceController.ConectingFalse when there is none.
/// </summary>
public class ServerController : MonoBehaviour
{
    public static ServerController instance;

    /// <summary>
    /// The first copy becomes the instance and survives scene loads. Any later copy destroys its
    /// own GameObject, so instance keeps pointing at the first one.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    #region Login and lobby

    public void Login()
    {
        // The store callback does nothing with the reply body. Only reply.user is kept, and Send
        // writes it to loginModel before "LoginWS" is triggered, so OnboardingController.Login
        // reads the new profile.
        Send<LoginModel>("Login", Body(), r => { }, "LoginWS", analytics: x => AnalyticsController.instance.SendLogin());
    }

    /// <summary>
    /// After the act list, the lobby's start goes on with the chest store and then (SplashScreen)
    /// the permanent quests, which raise their "Init" events while GetChestTemp is set.
    /// </summary>
    public void ActList()
    {
        // The then callback runs after "GetActList" has been triggered. So GetChestTemp is still
        // unchanged while that event's listeners run, and is set only afterwards, just before
        // GetChest sends.
        Send<GetActListModel>("ActList", Body(), r =>
        {
            DataManager.instance.getActListModel = r;
        }, "GetActList", () =>
        {
            DataManager.instance.GetChestTemp = true;
            GetChest();
        });
    }

    public void GetPermanentQuest()
    {
        // The event is chosen when the request is sent, not when the reply comes. With
        // GetChestTemp true, the reply triggers "GetPermanentInit"; otherwise it triggers
        // "GetPermanentQuest".
        string eventName = DataManager.instance.GetChestTemp ? "GetPermanentInit" : "GetPermanentQuest";
        Send<QuestListModel>("GetPermanentQuest", Body(), r => DataManager.instance.quest_list = r.quest_list, eventName);
    }

    public void GetGemDungeon()
    {
        Send<GetGemDungeonListModel>("GetGemDungeon", Body(), r => DataManager.instance.getGemDungeonListModel = r, "GetGemDungeonWS");
    }

    public void CompleteTutorial(int order)
    {
        JsonData body = Body();
        body["order"] = order;
        // A null event means no listener is told. The only effect is the profile from reply.user,
        // and a refusal falls back to ConectingFalse because no refused callback is given.
        Send<LoginModel>("CompleteTutorial", body, r => { }, null);
    }

    public void ChangeUsername(string username)
    {
        JsonData body = Body();
        body["username"] = username;
        Send<LoginModel>("ChangeUsername", body, r => { }, "ChangeUsername");
    }

    public void RedeemCode(string code)
    {
        JsonData body = Body();
        body["redeem_code"] = code;
        // Here then is passed as null, and refusals go to the lambda. The error text "used"
        // triggers "RedeemCodeUsed", and any other error text triggers "RedeemCodeNoExistExpired".
        Send<RedeemCodeModel>("RedeemCode", body, r => DataManager.instance.rcm = r, "RedeemCodeOK", null,
            error => EventManager.TriggerEvent(error == "used" ? "RedeemCodeUsed" : "RedeemCodeNoExistExpired"),
            x => AnalyticsController.instance.SendRedeemCode(code, x.reply));
    }

    #endregion

    #region Dungeons

    public void Dungeon(int idDungeon)
    {
        JsonData body = Body();
        body["id_dungeon"] = idDungeon;
        // Database.dungeonModel is written before "DungeonWS" fires, so whatever opens the dungeon
        // on that event reads the new model.
        Send<DungeonModel>("Dungeon", body, r => Database.instance.dungeonModel = r, "DungeonWS",
            analytics: x => AnalyticsController.instance.SendDungeonAnalytics(idDungeon));
    }

    /// <summary>
    /// The dungeon scene's report, once its model is filled: it goes out through
    /// CombatGameController.SendDungeonFinished.
    /// </summary>
    public void DungeonFinished()
    {
        // This overload sends nothing itself; the combat controller builds the report.
        CombatGameController.instance.SendDungeonFinished();
    }

    public void DungeonFinished(DungeonFinishedPostModel finished)
    {
        Send<DungeonFinishedModel>("DungeonFinished", Body(finished), r =>
        {
            // The loot is kept in two places: DataManager.new_items_loot and the running drop list
            // through AddDropedLoot.
            DataManager.instance.new_items_loot = r.new_items_loot;
            AppController.instance.AddDropedLoot(r.new_items_loot);
        }, "DungeonFinishedWS", analytics: x => AnalyticsController.instance.SendDungeonFinishedAnalytics(finished, x.reply));
    }

    public void AutoResolve(int idDungeon, int quantity)
    {
        JsonData body = Body();
        body["id_dungeon"] = idDungeon;
        body["quantity"] = quantity;
        Send<DungeonFinishedModel>("AutoResolve", body, r =>
        {
            // The automatic run's loot goes to _TempAutoData, not to the dropped-elements list
            // that DungeonFinished appends to.
            DataManager.instance._TempAutoData = r.new_items_loot;
            // The act list's row (the dungeon screen's too) takes the attempts the server counted.
            DungeonListRowModel row = DataManager.instance.GetDungeonFromActList(idDungeon);
            // The row is null when the dungeon is not in the act list, and the reply may carry no
            // dungeon. In either case the attempts are left as they were.
            if (row != null && r.dungeon != null)
                row.attempts = r.dungeon.attempts;
        }, "AutoResolveWS", analytics: x => AnalyticsController.instance.SendAutoDungeon(idDungeon, quantity, x.reply));
    }

    public void ResetAttempts(int idDungeon)
    {
        JsonData body = Body();
        body["id_dungeon"] = idDungeon;
        Send<DungeonListRowModel>("ResetAttempts", body, r =>
        {
            // Only the dungeon held in dungeonModelTemp is updated, and only when its id matches
            // the reply's. Other copies of that dungeon keep their old attempts.
            if (Database.instance.dungeonModelTemp != null && Database.instance.dungeonModelTemp.id == r.id)
                Database.instance.dungeonModelTemp.attempts = r.attempts;
        }, "ResetAttempts", analytics: x => AnalyticsController.instance.SendResetDungeonAttempts(idDungeon, x.reply.total_attempts / 3));
    }

    /// <summary>
    /// The floor is sent to the server and also reported to analytics, which run only on an
    /// accepted reply.
    /// </summary>
    public void GetCursedDungeon(int idCursedDungeon, int floor)
    {
        JsonData body = Body();
        body["id_cursed_dungeon"] = idCursedDungeon;
        body["floor"] = floor;
        Send<GetCursedDungeonModel>("GetCursedDungeon", body, r =>
        {
            DataManager.instance.getCursedDungeonModel = r;
            // The cursed floor's dungeon goes into the same Database.dungeonModel field a normal
            // dungeon uses, so the dungeon scene reads both kinds alike.
            Database.instance.dungeonModel = r.dungeon;
        }, "GotoDungeonCursed", analytics: x => AnalyticsController.instance.SendStartCursedDungeon(floor));
    }

    public void FinishFloorDungeon(FinishCursedDungeonFloorPostModel finished)
    {
        Send<FinishCursedDungeonFloorModel>("FinishFloorDungeon", Body(finished), r =>
        {
            // dungeonModel is replaced only when the reply brings the next floor; otherwise the
            // previous floor's model stays.
            if (r.dungeon != null)
                Database.instance.dungeonModel = r.dungeon;
            // The next floor starts with the life this one ended with.
            DataManager.instance._CursedInfo._PlayerLife = finished.user_life_percentage;
        }, "FinishedCursedFloorWS", analytics: x => AnalyticsController.instance.SendCursedDungeonFloorFinishedAnalytics(finished, x.reply));
    }

    public void ReclaimCursed()
    {
        // The analytics run before store, so they see the floor and life from before the reclaim.
        // A life above 0 is reported as the session having been survived.
        Send<ReclaimCursedDungeonModel>("ReclaimCursed", Body(), r =>
        {
            DataManager.instance.reclaimCursedDungeonModel = r;
            // The session's chest first (the chest scene opens its three pieces), then the bags of
            // the dungeon chests.
            DroppedElements(r.equipment_looted_by_cursed_dungeon_chest);
            DroppedElements(r.equipment_looted_by_dungeon_chest);
        }, "ReclaimCursedWS",
            analytics: x => AnalyticsController.instance.SendReclaimCursedDungeon(AppController.instance._DInf._Floor, DataManager.instance._CursedInfo._PlayerLife > 0, x.reply));
    }

    public void BuyResurrect()
    {
        // Spent magatamas are the old profile's count minus the reply's count, for example 500 −
        // 450 = 50. This works only because analytics run before Send replaces loginModel.
        Send<LoginModel>("BuyResurrect", Body(), r => { }, "BuyResurrect",
            analytics: x => AnalyticsController.instance.SendBuyRessurect((float)(DataManager.instance.loginModel.magatamas - x.user.magatamas)));
    }

    public void GetKatana()
    {
        // There is no event here: the lobby scene is loaded directly from the store step once the
        // reply is accepted.
        Send<LoginModel>("GetKatana", Body(), r => PermanentCanvasController.instance.LoadLobbyScene(), null);
    }

    #endregion

    #region Chests

    public void ReclaimChapter(int chapterId)
    {
        JsonData body = Body();
        body["chapter_id"] = chapterId;
        // It triggers the same "GetDropBuyChestWS" event as a chest purchase, so the chest
        // listener shows the chapter chest's pieces the same way.
        Send<ReclaimChapterChestModel>("ReclaimChapter", body, r => DroppedElements(r.equipment_looted), "GetDropBuyChestWS", analytics: x => AnalyticsController.instance.SendReclaimChapterChestAnalytics(chapterId, x.reply));
    }

    public void GetChest()
    {
        // This is the same flag-based choice as GetPermanentQuest. During the lobby start it
        // triggers "GetChestInit"; otherwise it triggers "GetChestWS".
        string eventName = DataManager.instance.GetChestTemp ? "GetChestInit" : "GetChestWS";
        Send<GetChestStoreModel>("GetChest", Body(), r => DataManager.instance.getChestStoreModel = r, eventName);
    }

    public void GetDropBuyChest(int idProductChest, int quantity, bool isFree)
    {
        JsonData body = Body();
        body["product_chest_id"] = idProductChest;
        body["quantity"] = quantity;
        body["is_free"] = isFree;
        // The server gets is_free as a JSON boolean, while analytics get it as 1 or 0.
        Send<DropEquipmentFromChestModel>("GetDropBuyChest", body, r => DroppedElements(r.equipment_looted), "GetDropBuyChestWS",
            analytics: x => AnalyticsController.instance.SendDropEquipmentFromChestAnalytics(idProductChest, quantity, isFree ? 1 : 0, x.reply));
    }

    /// <summary>
    /// A chest's pieces, in order (three a chest), as the elements the chest scene reveals.
    /// </summary>
    void DroppedElements(List<EquipmentModel> looted)
    {
        // The pieces are appended, never cleared here, so anything already in _DropedElements
        // stays ahead of them.
        foreach (EquipmentModel model in looted)
            AppController.instance._DropedElements.Add(Database.instance.NewElement(model));
    }

    #endregion

    #region Equipment and upgrade

    public void Equip(double idEquipment, int idEquipmentType)
    {
        // An id of -1 unequips the slot and triggers "UnEquipWS"; any other id triggers "EquipWS".
        // AnalyticsEquip runs before the new profile is stored, so on an unequip it still finds
        // the piece that was in the slot.
        Send<LoginModel>("Equip", Body(new TempEquip { id_equipment = idEquipment, id_equipment_type = idEquipmentType }), r => { },
            idEquipment == -1 ? "UnEquipWS" : "EquipWS", analytics: x => AnalyticsEquip(idEquipment, idEquipmentType));
    }

    public void EquipTutorial(double idEquipment, int idEquipmentType)
    {
        // It shares "EquipWS" with Equip, so the onboarding's equip listener reacts the same way.
        // No analytics are sent.
        Send<LoginModel>("EquipTutorial", Body(new TempEquip { id_equipment = idEquipment, id_equipment_type = idEquipmentType }), r => { }, "EquipWS");
    }

    /// <summary>
    /// The tavern writes the inventory count before it reloads the inventory from the reply's
    /// profile, so the count is written again once it has.
    /// </summary>
    public void Breakdown(List<double> idEquipmentList)
    {
        JsonData body = Body();
        // The list goes through a JSON round trip so that it becomes a JsonData array inside the
        // body.
        body["id_equipment_list"] = JsonMapper.ToObject(JsonMapper.ToJson(idEquipmentList));
        Send<LoginModel>("Breakdown", body, r => { }, "SellWS", () => CanvasLobbyController.instance.TavernScript.InitElements(), analytics: x =>
        {
            // One break event is sent per id, then one more with the number of pieces broken.
            foreach (double id in idEquipmentList)
                AnalyticsController.instance.SendBreak(id);
            AnalyticsController.instance.SendBreakMulty(idEquipmentList.Count);
        });
    }

    public void Compare(double idEquipmentEquipped, double idEquipment)
    {
        JsonData body = Body();
        body["id_equipment_equipped"] = idEquipmentEquipped;
        body["id_equipment"] = idEquipment;
        // The reply body is discarded; only the profile and the "CompareScreenWS" event matter.
        Send<LoginModel>("Compare", body, r => { }, "CompareScreenWS");
    }

    public void PreviewImprove(double idEquipment)
    {
        JsonData body = Body();
        body["id_equipment"] = idEquipment;
        // The preview is stored before "OpenUpgradeWS" fires, so the upgrade screen opens on this
        // piece's preview.
        Send<PreviewImproveModel>("PreviewImprove", body, r => DataManager.instance.previewImproveModel = r, "OpenUpgradeWS");
    }

    public void PreviewFuse(double idEquipment)
    {
        JsonData body = Body();
        body["id_equipment"] = idEquipment;
        // The same order as PreviewImprove applies: the fuse preview is stored, then
        // "OpenUpgradeFuseWS" fires.
        Send<PreviewFuseModel>("PreviewFuse", body, r => DataManager.instance.previewFuseModel = r, "OpenUpgradeFuseWS");
    }

    /// <summary>
    /// payWithMagatamas is 1 when the missing experience is bought with magatamas, 0 when the
    /// level is paid with essence.
    /// </summary>
    public void Improve(double idEquipment, int levelDesired, double experienceDesired, int payWithMagatamas)
    {
        // Body serializes the TempImprove fields into the body. The payment flag is then added to
        // that same object.
        JsonData body = Body(new TempImprove { id_equipment = idEquipment, level_desired = levelDesired, current_experience_desired = experienceDesired });
        body["pay_with_magatamas"] = payWithMagatamas;
        Send<LoginModel>("Improve", body, r => { }, "ImproveWS", analytics: x => AnalyticsController.instance.SendImprove(idEquipment, payWithMagatamas));
    }

    public void Fuse(double idEquipmentToFuse, double idEquipmentToSacrifice1, double idEquipmentToSacrifice2)
    {
        // Sacrificed looks up both pieces while the analytics run, before Send replaces the
        // profile with the fused result.
        Send<LoginModel>("Fuse", Body(new TempFuse { id_equipment_to_fuse = idEquipmentToFuse, id_equipment_to_sacrifice_1 = idEquipmentToSacrifice1, id_equipment_to_sacrifice_2 = idEquipmentToSacrifice2 }), r => { }, "FuseWS",
            analytics: x => AnalyticsController.instance.SendFuse(idEquipmentToFuse, Sacrificed(idEquipmentToSacrifice1, idEquipmentToSacrifice2)));
    }

    /// <summary>
    /// The gem screens re-read the piece from the inventory when the reply comes, so the inventory
    /// is rebuilt from the reply's profile first.
    /// </summary>
    public void AddGem(double idEquipment, double idGem)
    {
        JsonData body = Body();
        body["id_equipment"] = idEquipment;
        body["id_gem"] = idGem;
        Send<LoginModel>("AddGem", body, r => Database.instance.FillDataPlayer(), "AddGemWS");
    }

    public void EngraveGem(double idEquipment, double idGem, int levelDesired)
    {
        JsonData body = Body();
        body["id_equipment"] = idEquipment;
        body["id_gem"] = idGem;
        body["level_desired"] = levelDesired;
        // The inventory is refilled from the reply's profile, as in AddGem, before "EngraveGemWS"
        // fires.
        Send<LoginModel>("EngraveGem", body, r => Database.instance.FillDataPlayer(), "EngraveGemWS");
    }

    #endregion

    #region Stores

    /// <summary>
    /// reset 1 pays for a new stock; 0 only fetches it.
    /// </summary>
    public void GetOldMan(int reset)
    {
        JsonData body = Body();
        body["reset"] = reset;
        // A reset triggers "EndUpdateWS", and only a reset sends analytics. A plain fetch triggers
        // "GetOldManWS".
        Send<OldmanStoreModel>("GetOldMan", body, r => DataManager.instance.oldmanStoreModel = r, reset == 1 ? "EndUpdateWS" : "GetOldManWS",
            analytics: x => { if (reset == 1) AnalyticsController.instance.SendBuyOldmanReset(); });
    }

    public void GetOldWoman(int reset)
    {
        JsonData body = Body();
        body["reset"] = reset;
        // This works the same way as GetOldMan, but fills the old woman's store model and triggers
        // her events.
        Send<OldwomanStoreModel>("GetOldWoman", body, r => DataManager.instance.oldwomanStoreModel = r, reset == 1 ? "EndUpdateWS" : "GetOldWomanWS",
            analytics: x => { if (reset == 1) AnalyticsController.instance.SendBuyOldwomanReset(); });
    }

    public void BuyEquipment(double idEquipment)
    {
        JsonData body = Body();
        body["id_equipment"] = idEquipment;
        // The analytics report the stored offer whose equipment list contains this id, read before
        // the store is refreshed.
        Send<LoginModel>("BuyEquipment", body, r => Database.instance.FillDataPlayer(), "BuyEndWS", analytics: x => AnalyticsController.instance.SendBuyProductEquipmentOldman(
            DataManager.instance.oldmanStoreModel.product_equipment_wanted_list.Find(p => p.equipment.Exists(e => e.equipment_id == idEquipment))));
    }

    public void BuyEquipmentTutorial()
    {
        Send<LoginModel>("BuyEquipmentTutorial", Body(), r => { }, null);
    }

    public void BuyEssence(int idProduct, int slot)
    {
        // The product is matched on both id and slot in the old woman's stored essence list.
        Send<LoginModel>("BuyEssence", ProductBody(idProduct, slot), r => { }, "BuyEndWS", analytics: x => AnalyticsController.instance.SendBuyProductEssenceOldwoman(
            DataManager.instance.oldwomanStoreModel.product_essence_list.Find(p => p.id == idProduct && p.slot == slot)));
    }

    public void BuyPotion(int idProduct, int slot)
    {
        Send<LoginModel>("BuyPotion", ProductBody(idProduct, slot), r => { }, "BuyEndWS", analytics: x => AnalyticsController.instance.SendBuyProductUsableItemOldwoman(
            DataManager.instance.oldwomanStoreModel.product_usable_items_list.Find(p => p.id == idProduct && p.slot == slot)));
    }

    public void BuyOmamoris(int idProduct, int slot)
    {
        // This is the same id-and-slot lookup, in the raid ticket list.
        Send<LoginModel>("BuyOmamoris", ProductBody(idProduct, slot), r => { }, "BuyEndWS", analytics: x => AnalyticsController.instance.SendBuyRaidTicketOldwoman(
            DataManager.instance.oldwomanStoreModel.product_raid_ticket_list.Find(p => p.id == idProduct && p.slot == slot)));
    }

    public void BuyMons()
    {
        // The body carries only the user's id and token; the new balance arrives in reply.user.
        Send<LoginModel>("BuyMons", Body(), r => { }, "EndBuyMons", analytics: x => AnalyticsController.instance.SendBuyMons());
    }

    public void BuyEnergy()
    {
        Send<LoginModel>("BuyEnergy", Body(), r => { }, "EndBuyAction", analytics: x => AnalyticsController.instance.SendBuyEnergy());
    }

    public void BuyMagatama(int idProduct)
    {
        JsonData body = Body();
        body["id_product"] = idProduct;
        // The analytics look up the pack in the in-app list of the profile held before this reply.
        Send<LoginModel>("BuyMagatama", body, r => { }, "BuyMagatama", analytics: x => AnalyticsController.instance.SendBuyProductMagatamas(
            DataManager.instance.loginModel.in_app_purchase_list.product_magatama_list.Find(p => p.id == idProduct)));
    }

    public void BuySubscription(int idProduct)
    {
        JsonData body = Body();
        body["id_product"] = idProduct;
        // Subscriptions trigger the same "BuyMagatama" event as magatama packs.
        Send<LoginModel>("BuySubscription", body, r => { }, "BuyMagatama", analytics: x => AnalyticsController.instance.SendBuyProductSubscription(
            DataManager.instance.loginModel.in_app_purchase_list.product_subscription_list.Find(p => p.id == idProduct)));
    }

    #endregion

    #region Quests

    public void ReclaimDailyQuest(int idQuest)
    {
        JsonData body = Body();
        body["id_quest"] = idQuest;
        Send<DailyQuestModel>("ReclaimDailyQuest", body, r => Database.instance.FillDataPlayer(), "ReclaimDaily", analytics: x => AnalyticsController.instance.SendReclaimDailyQuest(x.reply));
    }

    /// <summary>
    /// Claims the energy gift open at the server's hour.
    /// </summary>
    public void ReclaimEnergy()
    {
        // Nothing is stored; the claimed energy arrives in reply.user, and Send's energy check
        // then sends the notification.
        Send<DailyReclaimEnergyModel>("ReclaimEnergy", Body(), r => { }, "ReclaimDaily", analytics: x => AnalyticsController.instance.SendReclaimEnergy());
    }

    public void ReclaimSubscription(int idSubscription)
    {
        JsonData body = Body();
        body["id_subscription"] = idSubscription;
        Send<ProductSubscriptionModel>("ReclaimSubscription", body, r => { }, "ReclaimDaily", analytics: x => AnalyticsController.instance.SendReclaimSubscription(x.reply));
    }

    public void ReclaimAllDailys()
    {
        // The inventory is refilled from the reply's profile before "ReclaimAll" fires.
        Send<DailyListModel>("ReclaimAllDailys", Body(), r => Database.instance.FillDataPlayer(), "ReclaimAll", analytics: x => AnalyticsController.instance.SendReclaimAllDaily(x.reply));
    }

    public void ReclaimPermanentQuest(int idQuest)
    {
        JsonData body = Body();
        body["id_quest"] = idQuest;
        Send<QuestModel>("ReclaimPermanentQuest", body, r => Database.instance.FillDataPlayer(), "ReclaimPermanentQuest", analytics: x => AnalyticsController.instance.SendReclaimQuest(x.reply));
    }

    public void ReclaimAllPermanent()
    {
        // This shares the "ReclaimAll" event with ReclaimAllDailys.
        Send<QuestListModel>("ReclaimAllPermanent", Body(), r => Database.instance.FillDataPlayer(), "ReclaimAll", analytics: x => AnalyticsController.instance.SendReclaimAllQuest(x.reply.quest_list));
    }

    #endregion

    #region Sending

    JsonData ProductBody(int idProduct, int slot)
    {
        // This body is used by the three store purchases that are addressed by product and slot.
        JsonData body = Body();
        body["id_product"] = idProduct;
        body["slot"] = slot;
        return body;
    }

    /// <summary>
    /// The request's fields, if any, plus the player's id and token from the login.
    /// </summary>
    JsonData Body(object fields = null)
    {
        // With fields given, the object is turned into JSON and back, so its public fields become
        // keys of the body.
        JsonData body = fields == null ? new JsonData() : JsonMapper.ToObject(JsonMapper.ToJson(fields));
        // Without this call a body with no fields would have no JSON type set; setting it makes
        // the body serialize as an object.
        body.SetJsonType(JsonType.Object);
        LoginModel login = DataManager.instance.loginModel;
        // Before any login, id_user is sent as 0 and token as null.
        body["id_user"] = login != null ? login.id_user : 0d;
        body["token"] = login != null ? login.token : null;
        return body;
    }

    /// <summary>
    /// Sends the request; on the reply it stores the profile, then the reply (store), triggers
    /// eventName and runs then. A refusal goes to refused when given, a failure (no server, a
    /// bad reply) to WebServiceController.ConectingFalse.
    /// </summary>
    void Send<T>(string path, JsonData body, System.Action<T> store, string eventName, System.Action then = null, System.Action<string> refused = null,
        System.Action<ServerReplyModel<T>> analytics = null)
    {
        // The coroutine runs on this object, which survives scene loads, so a reply still arrives
        // after the scene changes.
        StartCoroutine(HttpManager.Post(path, body.ToJson(), text =>
        {
            ServerReplyModel<T> reply;
            try
            {
                // If the text does not parse, the request goes to Failed and nothing in
                // DataManager is touched.
                reply = JsonMapper.ToObject<ServerReplyModel<T>>(text);
            }
            catch (System.Exception e)
            {
                Failed(path, "bad reply: " + e.Message);
                return;
            }
            // This is cleared for every reply that parses, whether it was accepted or refused.
            DataManager.instance.ConectingBool = false;
            // The analytics get the reply before it is stored, while the profile, the stores and
            // the inventory still show what the request changed.
            if (string.IsNullOrEmpty(reply.error) && analytics != null && AnalyticsController.instance != null)
                analytics(reply);
            if (reply.user != null)
            {
                // Every reply that spends or adds energy (a dungeon entered, an auto-clear, energy
                // bought or claimed) comes through here: the "energy is full" reminder follows it.
                bool energyChanged = reply.user.current_energy != DataManager.instance.loginModel.current_energy;
                DataManager.instance.loginModel = reply.user;
                if (energyChanged && NotificationController.instance != null)
                    NotificationController.instance.SendEnergyNotification();
            }
            // By this point a refused reply has already had its profile stored; only store, the
            // event and then are skipped.
            if (!string.IsNullOrEmpty(reply.error))
            {
                Debug.LogWarning(path + " refused: " + reply.error);
                if (refused != null)
                    refused(reply.error);
                else
                    WebServiceController.instance.ConectingFalse();
                return;
            }
            // The reply is stored before the event fires, so listeners read the new data.
            store(reply.reply);
            if (eventName != null)
                EventManager.TriggerEvent(eventName);
            if (then != null)
                then();
        }, error => Failed(path, error)));
    }

    void Failed(string path, string error)
    {
        Debug.LogError(path + " failed: " + error);
        // The fallback is skipped when no WebServiceController exists, so a failure then only
        // logs.
        if (WebServiceController.instance != null)
            WebServiceController.instance.ConectingFalse();
    }

    #endregion

    #region Analytics

    /// <summary>
    /// An equip reports the piece equipped; an unequip (id -1) the piece that was in that slot.
    /// </summary>
    void AnalyticsEquip(double idEquipment, int idEquipmentType)
    {
        // The lookup reads the profile from before the reply, which still lists the piece in this
        // slot.
        if (idEquipment != -1)
        {
            AnalyticsController.instance.SendEquip(DataManager.instance.GetEquipmentFromInventory(idEquipment));
            return;
        }
        // If nothing was equipped in that slot, no unequip event is sent.
        EquipmentEquippedModel equipped = DataManager.instance.loginModel.equipment_equipped.Find(e => e.id_equipment_type == idEquipmentType);
        if (equipped != null)
            AnalyticsController.instance.SendUnEquip(DataManager.instance.GetEquipmentFromInventory(equipped.id_equipment));
    }

    /// <summary>
    /// The pieces a fuse sacrifices, as the analytics report them.
    /// </summary>
    List<EquipmentToSacrificeModel> Sacrificed(params double[] ids)
    {
        // Ids not found in the inventory are skipped, so the list can hold fewer than two pieces.
        List<EquipmentToSacrificeModel> list = new List<EquipmentToSacrificeModel>();
        foreach (double id in ids)
        {
            EquipmentModel model = DataManager.instance.GetEquipmentFromInventory(id);
            if (model != null)
                list.Add(new EquipmentToSacrificeModel { id_equipment_base = model.equipment_base_id, id_color_type = model.equipment_color_type_id, id_rarity = model.equipment_rarity_id });
        }
        return list;
    }

    #endregion
}
