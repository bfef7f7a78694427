/*
 * Forwards gameplay, economy and navigation events from the game to two analytics back ends:
 * GameAnalytics, started in Awake and reached only through the private wrappers at the bottom of
 * the class, and Firebase Analytics, which is used only after an asynchronous dependency check
 * sets bFirebaseReady. Game code calls the public Send methods at specific moments. Each one
 * builds parenthesised, hierarchical design-event names and resource source or sink events for
 * GameAnalytics, and mirrors them as named Firebase events with parameter arrays. Per-run combat
 * statistics live in analyticsData. IncrementSwipe fills them, the finish methods read them, and
 * ResetAnalyticsData zeroes them at dungeon start, cursed dungeon start and cursed floor finish,
 * so a start call must come before the finish call that reports a run.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using GameAnalyticsSDK;
using Firebase;
using Firebase.Analytics;

public class AnalyticsController : MonoBehaviour
{
    /// <summary>
    /// Singleton reference assigned by the first instance to run Awake. Other game code and
    /// IncrementSwipe reach the shared analyticsData through it.
    /// </summary>
    public static AnalyticsController instance;

    /// <summary>
    /// Starts false and becomes true only inside the Firebase dependency-check continuation. Every
    /// Firebase LogEvent in this class except the screen-name call is wrapped in a check of this
    /// flag, so events raised before the check finishes, or after it fails, reach GameAnalytics
    /// only.
    /// </summary>
    public bool bFirebaseReady = false;

    /// <summary>
    /// Holds the current run's combat counters and the last-enemy kill details. It is created once
    /// with the component and never replaced: ResetAnalyticsData zeroes its fields in place rather
    /// than allocating a new object.
    /// </summary>
    public AnalyticsData analyticsData = new AnalyticsData();

    /// <summary>
    /// The first instance keeps itself as the singleton and initialises both SDKs exactly once. A
    /// second instance, for example one placed in a scene loaded later, destroys its own GameObject
    /// and leaves instance unchanged.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;

            // Called only on the path that sets instance, so GameAnalytics initialisation happens
            // once per application run no matter how many scenes contain this component.
            GameAnalytics.Initialize();
            InitFirebase();
        }
        else if (instance != this)
        {
            // Destroy is deferred to the end of the frame, so the rest of this Awake still
            // executes for the duplicate.
            Destroy(gameObject);
        }
        // Keeps the surviving object alive across scene loads, so the static instance reference
        // stays valid for the whole session.
        DontDestroyOnLoad(gameObject);
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    #region FIREBASE ANALYTICS
    /// <summary>
    /// Starts the Firebase dependency check and returns at once. The readiness flag is set later,
    /// when the task completes, so callers of the Send methods cannot rely on Firebase being ready
    /// right after Awake.
    /// </summary>
    public void InitFirebase()
    {
        // The continuation runs when the check task finishes. Reading task.Result here does not
        // block, because the task has already completed by then.
        FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
        {
            DependencyStatus dependencyStatus = task.Result;
            if (dependencyStatus == DependencyStatus.Available)
            {
                // The flag is set before the app-open event, so the first Firebase event and any
                // later guarded calls see Firebase as usable.
                bFirebaseReady = true;

                FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventAppOpen);

                // Set a flag here for indicating that your project is ready to use Firebase.
            }
            else
            {
                // Any status other than Available leaves bFirebaseReady false for the rest of the
                // session. From then on all guarded Firebase calls are skipped, while
                // GameAnalytics events continue to be sent.
                UnityEngine.Debug.LogError(System.String.Format(
                    "Could not resolve all Firebase dependencies: {0}", dependencyStatus));
                // Firebase Unity SDK is not safe to use here.
            }
        });
    }
    #endregion

    #region METHODS FOR NEW ANALYTICS SYSTEM
    /// <summary>
    /// Records a login as one GameAnalytics design event with value 1 and, when Firebase is ready,
    /// as the standard Firebase login event.
    /// </summary>
    public void SendLogin()
    {
        SendCustomEvent("(login)", 1f);

        if (bFirebaseReady)
        {
            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLogin);
        }
    }

    /// <summary>
    /// Reports the start of a campaign dungeon. It sends two GameAnalytics progression events with
    /// the same world and level strings but different phases: stars with score 0 and count with
    /// score 1. It also sends a sink of 1 energy and mirrors this as the Firebase event
    /// campaign_start. It ends by zeroing analyticsData, so the counters gathered during the run
    /// begin from zero.
    /// </summary>
    public void SendDungeonAnalytics(int id_dungeon)
    {
        // The level string embeds the dungeon id. For id_dungeon 7 the level is "(id_dungeon 7)",
        // the same string the finish method builds, so start and finish progressions line up.
        SendProgression(ProgressionStatus.Start, "(campaign)", "(id_dungeon " + id_dungeon + ")", "(stars)", 0);
        SendProgression(ProgressionStatus.Start, "(campaign)", "(id_dungeon " + id_dungeon + ")", "(count)", 1);
        // The start sink is a fixed 1 energy tagged "(campaign)(start)". The finish method reports
        // its own separate energy sink.
        SendSink("energy", 1, "spend", "(campaign)(start)");

        if (bFirebaseReady)
        {
            // The dungeon id is passed as a string parameter while energy_spend is numeric.
            // Building the parameter array inside the guard avoids creating Firebase objects when
            // Firebase is not ready.
            Parameter[] event_analytics_parameters =
            {
            new Parameter("id_dungeon", "" + id_dungeon),
            new Parameter("energy_spend", 1)
            };
            FirebaseAnalytics.LogEvent("campaign_start", event_analytics_parameters);
        }

        //reset analyticsData for new game session
        ResetAnalyticsData();
    }

    /// <summary>
    /// Reports the end of a campaign dungeon run. id_status selects the outcome: 1, 2 or 3 mean
    /// Complete with that many stars, and any other value means Fail with 0 stars and kill
    /// reporting. The outcome then chooses the "(finish)" or "(fail)" segment used in every event
    /// name that follows. The method reads the run counters in analyticsData, so it must be called
    /// before the next start resets them. Energy spent is reported as Database dungeonModel.energy
    /// minus one, so a stored 6 is reported as 5.
    /// </summary>
    public void SendDungeonFinishedAnalytics(DungeonFinishedPostModel dungeonFinishedPostModel, DungeonFinishedModel dungeonFinishedModel)
    {
        // These defaults are overwritten by every branch of the switch below. They only ensure the
        // variables are definitely assigned.
        string eventName = "(finish)";
        string eventNameFirebase = "finish";

        ProgressionStatus progressionStatus = ProgressionStatus.Undefined;
        int stars = 0;

        // Example: id_status 2 gives progression Complete, stars 2, eventName "(finish)" and
        // Firebase suffix "finish". id_status 0 or 4 falls to default and gives Fail, 0 stars,
        // "(fail)" and "fail".
        switch (dungeonFinishedPostModel.id_status)
        {
            case 1:
                progressionStatus = ProgressionStatus.Complete;
                eventName = "(finish)";
                eventNameFirebase = "finish";
                stars = 1;
                break;

            case 2:
                progressionStatus = ProgressionStatus.Complete;
                eventName = "(finish)";
                eventNameFirebase = "finish";
                stars = 2;
                break;

            case 3:
                progressionStatus = ProgressionStatus.Complete;
                eventName = "(finish)";
                eventNameFirebase = "finish";
                stars = 3;
                break;

            // Every status outside 1 to 3 counts as a failure, including 0 and negative values.
            default:
                progressionStatus = ProgressionStatus.Fail;
                eventName = "(fail)";
                eventNameFirebase = "fail";

                //player is killed by enemy or trap
                SendKillsPlayer();

                stars = 0;
                break;
        }

        // Both progression events share the outcome status. The stars phase carries the star count
        // as its score, and the count phase always carries 1 so runs can be counted per dungeon.
        SendProgression(progressionStatus, "(campaign)", "(id_dungeon " + dungeonFinishedPostModel.id_dungeon + ")", "(stars)", stars);
        SendProgression(progressionStatus, "(campaign)", "(id_dungeon " + dungeonFinishedPostModel.id_dungeon + ")", "(count)", 1);

        //rewards

        //mons
        if (dungeonFinishedModel.new_items_loot.reward_mons > 0)
        {
            // Resource sources are sent only for positive amounts. The item id is "(campaign)"
            // joined with the outcome segment, for example "(campaign)(fail)" on a failed run.
            SendSource("mons",
              (float)dungeonFinishedModel.new_items_loot.reward_mons,
              "reward",
              "(campaign)" + eventName);
        }

        //essence
        if (dungeonFinishedModel.new_items_loot.reward_essence > 0)
        {
            SendSource("essence",
              (float)dungeonFinishedModel.new_items_loot.reward_essence,
              "reward",
              "(campaign)" + eventName);
        }

        //experience
        if (dungeonFinishedModel.new_items_loot.reward_experience > 0)
        {
            SendSource("experience",
              (float)dungeonFinishedModel.new_items_loot.reward_experience,
              "reward",
              "(campaign)" + eventName);
        }

        //new_reward_equipment_list
        for (int i = 0; i < (int)dungeonFinishedModel.new_items_loot.new_reward_equipment_loot.Count; i++)
        {
            // Each looted equipment piece produces two design events valued with its potential:
            // one keyed by base id and one keyed by rarity id. With three pieces this gives six
            // design events.
            SendCustomEvent("(campaign)" + eventName +
              "(equipment_base_id " + dungeonFinishedModel.new_items_loot.new_reward_equipment_loot[i].equipment_base_id + ")" +
              "(potential)",
            dungeonFinishedModel.new_items_loot.new_reward_equipment_loot[i].potential);

            SendCustomEvent("(campaign)" + eventName +
              "(equipment_rarity_id " + dungeonFinishedModel.new_items_loot.new_reward_equipment_loot[i].equipment_rarity_id + ")" +
              "(potential)",
            dungeonFinishedModel.new_items_loot.new_reward_equipment_loot[i].potential);

            // The Firebase name combines the outcome, giving campaign_finish_reward_equipment or
            // campaign_fail_reward_equipment.
            if (bFirebaseReady)
            {
                Parameter[] event_analytics_parameters =
                {
                    new Parameter("equipment_base_id", "" + dungeonFinishedModel.new_items_loot.new_reward_equipment_loot[i].equipment_base_id),
                    new Parameter("equipment_rarity_id", "" + dungeonFinishedModel.new_items_loot.new_reward_equipment_loot[i].equipment_rarity_id),
                    new Parameter("potential", dungeonFinishedModel.new_items_loot.new_reward_equipment_loot[i].potential)
                };
                FirebaseAnalytics.LogEvent("campaign_" + eventNameFirebase + "_reward_equipment", event_analytics_parameters);
            }
        }

        //new_reward_usable_items_list
        for (int i = 0; i < (int)dungeonFinishedModel.new_items_loot.new_reward_usable_items_loot.Count; i++)
        {
            // One design event per usable-item loot entry. Its value is the looted quantity, not a
            // count of 1.
            SendCustomEvent("(campaign)" + eventName +
              "(id_usable_item " + dungeonFinishedModel.new_items_loot.new_reward_usable_items_loot[i].id_usable_item + ")" +
              "(quantity)",
             dungeonFinishedModel.new_items_loot.new_reward_usable_items_loot[i].quantity);

            if (bFirebaseReady)
            {
                Parameter[] event_analytics_parameters =
                {
                    new Parameter("id_usable_item", "" + dungeonFinishedModel.new_items_loot.new_reward_usable_items_loot[i].id_usable_item),
                    new Parameter("quantity", dungeonFinishedModel.new_items_loot.new_reward_usable_items_loot[i].quantity),
                };
                FirebaseAnalytics.LogEvent("campaign_" + eventNameFirebase + "_reward_usable_item", event_analytics_parameters);
            }
        }


        //new_reward_gems_loot
        for (int i = 0; i < dungeonFinishedModel.new_items_loot.new_reward_gems_loot.Count; i++)
        {
            // Gem loot follows the same pattern, keyed by gem_id and valued with gem_quantity. The
            // Firebase name ends in _new_reward_gem.
            SendCustomEvent("(campaign)" + eventName +
                "(gem_id " + dungeonFinishedModel.new_items_loot.new_reward_gems_loot[i].gem_id + ")" +
                "(quantity)",
                dungeonFinishedModel.new_items_loot.new_reward_gems_loot[i].gem_quantity);

            if (bFirebaseReady)
            {
                Parameter[] event_analytics_parameters =
                {
                    new Parameter("gem_id", "" + dungeonFinishedModel.new_items_loot.new_reward_gems_loot[i].gem_id),
                    new Parameter("quantity", dungeonFinishedModel.new_items_loot.new_reward_gems_loot[i].gem_quantity),
                };
                FirebaseAnalytics.LogEvent("campaign_" + eventNameFirebase + "_new_reward_gem", event_analytics_parameters);
            }
        }

        //new_raid_ticket_loot
        int totalRaidTickets = 0;
        // Sums every raid-ticket loot entry into one total. Entries with quantities 2 and 3 give
        // totalRaidTickets 5. The total also feeds the Firebase summary parameter
        // reward_raid_ticket, which is sent even when it is 0.
        for (int i = 0; i < dungeonFinishedModel.new_items_loot.new_raid_ticket_loot.Count; i++)
        {
            totalRaidTickets += dungeonFinishedModel.new_items_loot.new_raid_ticket_loot[i].quantity;
        }

        //for retrocompatibility event
        if (totalRaidTickets > 0)
        {
            // Reported once as an aggregate rather than per entry, followed by an omamori resource
            // source carrying the same total.
            SendCustomEvent("(campaign)" + eventName + "(raid_ticket)" + "(quantity)", totalRaidTickets);
            // This source uses the fixed item id "(campaign)(finish)" rather than the eventName
            // variable.
            SendSource("omamori", (float)totalRaidTickets, "reward", "(campaign)(finish)");
        }


        //stats

        //enemies_killed
        SendCustomEvent("(campaign)" + eventName + "(enemies_killed)" + "(quantity)", dungeonFinishedPostModel.enemies_killed);

        //dungeon_chest_type_id_list
        for (int i = 0; i < dungeonFinishedPostModel.dungeon_chest_type_id_list.Count; i++)
        {
            // The chest type id appears both in the event name and as the event value. A list
            // holding 2, 2 and 5 sends three events: two named with 2 and valued 2, one named with
            // 5 and valued 5.
            SendCustomEvent("(campaign)" + eventName + "(dungeon_chest_type_id " + dungeonFinishedPostModel.dungeon_chest_type_id_list[i] + ")", dungeonFinishedPostModel.dungeon_chest_type_id_list[i]);

            if (bFirebaseReady)
            {
                Parameter[] event_analytics_parameters =
                {
                    new Parameter("dungeon_chest_type_id", "" + dungeonFinishedPostModel.dungeon_chest_type_id_list[i])
                };
                // One Firebase event per chest entry, so duplicate ids in the list give duplicate
                // events.
                FirebaseAnalytics.LogEvent("campaign_" + eventNameFirebase + "_dungeon_chest", event_analytics_parameters);
            }
        }

        //energy_spend
        SendSink("energy", (Database.instance.dungeonModel.energy - 1), "spend", "(campaign)" + eventName);

        // The design event scales the stored percentage by 100, so a stored 0.45 is sent as 45.
        // The Firebase summary below passes the unscaled hp_percentage.
        SendCustomEvent("(campaign)" + eventName + "(hp_percentage)", analyticsData.hp_percentage * 100);
        // Each run counter from analyticsData becomes its own design event under the same
        // "(campaign)" plus outcome prefix. All of them are sent even when their value is 0.
        SendCustomEvent("(campaign)" + eventName + "(fullcounter_count)", analyticsData.fullcounter_count);
        SendCustomEvent("(campaign)" + eventName + "(fast_swipe_count)", analyticsData.fast_swipe_count);
        SendCustomEvent("(campaign)" + eventName + "(medium_swipe_count)", analyticsData.medium_swipe_count);
        SendCustomEvent("(campaign)" + eventName + "(slow_swipe_count)", analyticsData.slow_swipe_count);
        SendCustomEvent("(campaign)" + eventName + "(successful_fast_swipe_count)", analyticsData.successful_fast_swipe_count);
        SendCustomEvent("(campaign)" + eventName + "(successful_medium_swipe_count)", analyticsData.successful_medium_swipe_count);
        SendCustomEvent("(campaign)" + eventName + "(successful_slow_swipe_count)", analyticsData.successful_slow_swipe_count);
        SendCustomEvent("(campaign)" + eventName + "(block_count)", analyticsData.block_count);
        SendCustomEvent("(campaign)" + eventName + "(successful_block_count)", analyticsData.successful_block_count);
        SendCustomEvent("(campaign)" + eventName + "(counter_enemy_to_player_count)", analyticsData.counter_enemy_to_player_count);
        SendCustomEvent("(campaign)" + eventName + "(counter_player_to_enemy_count)", analyticsData.counter_player_to_enemy_count);
        SendCustomEvent("(campaign)" + eventName + "(used_usable_item)", analyticsData.used_usable_item);

        // The Firebase summary repeats the star count, the reward totals, the raid-ticket total,
        // the energy figure and every run counter in a single event named campaign_finish or
        // campaign_fail.
        if (bFirebaseReady)
        {
            Parameter[] event_analytics_parameters =
            {
                new Parameter("id_dungeon", "" + dungeonFinishedPostModel.id_dungeon),
                new Parameter("stars", stars),
                new Parameter("reward_mons", (float)dungeonFinishedModel.new_items_loot.reward_mons),
                new Parameter("reward_essence", (float)dungeonFinishedModel.new_items_loot.reward_essence),
                new Parameter("reward_experience", (float)dungeonFinishedModel.new_items_loot.reward_experience),
                new Parameter("reward_raid_ticket", totalRaidTickets),
                new Parameter("enemies_killed", dungeonFinishedPostModel.enemies_killed),
                new Parameter("energy_spend", (Database.instance.dungeonModel.energy - 1)),
                new Parameter("hp_percentage", analyticsData.hp_percentage),
                new Parameter("fullcounter_count", analyticsData.fullcounter_count),
                new Parameter("fast_swipe_count", analyticsData.fast_swipe_count),
                new Parameter("medium_swipe_count", analyticsData.medium_swipe_count),
                new Parameter("slow_swipe_count", analyticsData.slow_swipe_count),
                new Parameter("successful_fast_swipe_count", analyticsData.successful_fast_swipe_count),
                new Parameter("successful_medium_swipe_count", analyticsData.successful_medium_swipe_count),
                new Parameter("successful_slow_swipe_count", analyticsData.successful_slow_swipe_count),
                new Parameter("block_count", analyticsData.block_count),
                new Parameter("successful_block_count", analyticsData.successful_block_count),
                new Parameter("counter_enemy_to_player_count", analyticsData.counter_enemy_to_player_count),
                new Parameter("counter_player_to_enemy_count", analyticsData.counter_player_to_enemy_count),
                new Parameter("used_usable_item", analyticsData.used_usable_item),
            };
            // Sent once per call, after all per-item Firebase events above.
            FirebaseAnalytics.LogEvent("campaign_" + eventNameFirebase, event_analytics_parameters);
        }
    }

    /// <summary>
    /// Reports a product-chest opening. It sends one pair of design events and one Firebase drop
    /// event per looted piece, then open events. For paid opens it also sends a currency sink
    /// chosen by the chest's price fields and by quantity. is_free is compared with 1, so only the
    /// value 1 counts as free.
    /// </summary>
    public void SendDropEquipmentFromChestAnalytics(int product_chest_id, int quantity, int is_free, DropEquipmentFromChestModel dropEquipmentFromChestModel)
    {
        //equipment looted
        for (int i = 0; i < dropEquipmentFromChestModel.equipment_looted.Count; i++)
        {
            // The first event is keyed by chest id and rarity. The second uses the generic
            // "(product_chest)" prefix with the base id, so it groups drops across all chests.
            SendCustomEvent("(product_chest_id " + product_chest_id + ")(id_equipment_rarity " + dropEquipmentFromChestModel.equipment_looted[i].equipment_rarity_id + ")(potential)", dropEquipmentFromChestModel.equipment_looted[i].potential);
            SendCustomEvent("(product_chest)(equipment_base_id " + dropEquipmentFromChestModel.equipment_looted[i].equipment_base_id + ")(potential)", dropEquipmentFromChestModel.equipment_looted[i].potential);

            if (bFirebaseReady)
            {
                Parameter[] event_analytics_parameters =
                {
                    new Parameter("product_chest_id", "" + product_chest_id),
                    new Parameter("id_equipment_rarity", "" + dropEquipmentFromChestModel.equipment_looted[i].equipment_rarity_id),
                    new Parameter("equipment_base_id", "" + dropEquipmentFromChestModel.equipment_looted[i].equipment_base_id),
                    new Parameter("potential", dropEquipmentFromChestModel.equipment_looted[i].potential)
                };
                FirebaseAnalytics.LogEvent("product_chest_drop", event_analytics_parameters);
            }
        }

        //chest open type
        SendCustomEvent("(product_chest_id " + product_chest_id + ")(is_free " + is_free + ")(quantity)", quantity);
        SendCustomEvent("(product_chest_id " + product_chest_id + ")(is_free " + is_free + ")(count)", 1);

        if (bFirebaseReady)
        {
            Parameter[] event_analytics_parameters =
            {
                new Parameter("product_chest_id", "" + product_chest_id),
                new Parameter("is_free", "" + is_free),
                new Parameter("quantity", quantity)
            };
            // Sent for free and paid opens alike, before the free check below.
            FirebaseAnalytics.LogEvent("product_chest_open", event_analytics_parameters);
        }

        // Free opens stop here. They produce no currency sink and no product_chest_sink event.
        if (is_free == 1) return;

        //sinks
        ProductChestList _productChestList = DataManager.instance.GetProductChest(product_chest_id);

        // An unknown chest id ends reporting without any sink events.
        if (_productChestList == null) return;
        // Both prices start at 0. The Firebase sink event reports whichever one gets set and
        // leaves the other at 0.
        float magatama_price = 0f;
        float mons_price = 0f;

        // A positive magatama price takes precedence. The mons branch is reached only when
        // magatama_price is 0 or less, so a chest can produce a sink in only one currency.
        if (_productChestList.magatama_price > 0)
        {
            // Only quantities 1, 10 and 25 have price fields. For example, quantity 10 uses
            // magatama_price_x10. Any other quantity matches no case, so no sink is sent and both
            // prices stay 0.
            switch (quantity)
            {
                case 1:
                    magatama_price = (float)_productChestList.magatama_price;
                    SendSink("magatamas", (float)_productChestList.magatama_price, "spend", "(product_chest_id " + product_chest_id + ")" + "(quantity " + quantity + ")");
                    break;

                case 10:
                    magatama_price = (float)_productChestList.magatama_price_x10;
                    SendSink("magatamas", (float)_productChestList.magatama_price_x10, "spend", "(product_chest_id " + product_chest_id + ")" + "(quantity " + quantity + ")");
                    break;

                case 25:
                    magatama_price = (float)_productChestList.magatama_price_x25;
                    SendSink("magatamas", (float)_productChestList.magatama_price_x25, "spend", "(product_chest_id " + product_chest_id + ")" + "(quantity " + quantity + ")");
                    break;
            }
        }
        else if (_productChestList.mons_price > 0)
        {
            // Same quantity mapping as the magatama branch, using the mons price fields and the
            // mons currency name.
            switch (quantity)
            {
                case 1:
                    mons_price = (float)_productChestList.mons_price;
                    SendSink("mons", (float)_productChestList.mons_price, "spend", "(product_chest_id " + product_chest_id + ")" + "(quantity " + quantity + ")");
                    break;

                case 10:
                    mons_price = (float)_productChestList.mons_price_x10;
                    SendSink("mons", (float)_productChestList.mons_price_x10, "spend", "(product_chest_id " + product_chest_id + ")" + "(quantity " + quantity + ")");
                    break;

                case 25:
                    mons_price = (float)_productChestList.mons_price_x25;
                    SendSink("mons", (float)_productChestList.mons_price_x25, "spend", "(product_chest_id " + product_chest_id + ")" + "(quantity " + quantity + ")");
                    break;
            }
        }

        // Sent for every paid open whose chest was found, including a quantity with no matching
        // price, in which case both price parameters are 0.
        if (bFirebaseReady)
        {
            Parameter[] event_analytics_parameters =
            {
                new Parameter("product_chest_id", "" + product_chest_id),
                new Parameter("mons", mons_price),
                new Parameter("magatamas", magatama_price),
                new Parameter("quantity", quantity)
            };
            FirebaseAnalytics.LogEvent("product_chest_sink", event_analytics_parameters);
        }
    }

    /// <summary>
    /// Reports entry into the cursed dungeon at the given floor. The floor id is the score of the
    /// first progression event, and the second carries 1 for counting. The player's level from
    /// DataManager's login model is sent as a design event value and as a string Firebase
    /// parameter. It then zeroes analyticsData for the new session.
    /// </summary>
    public void SendStartCursedDungeon(int id_floor)
    {
        SendProgression(ProgressionStatus.Start, "(cursed_dungeon)", "(dungeon)", "(id_floor)", id_floor);
        SendProgression(ProgressionStatus.Start, "(cursed_dungeon)", "(dungeon)", "(count)", 1);
        SendCustomEvent("(cursed_dungeon)" + "(start)" + "(level)", DataManager.instance.loginModel.level);

        if (bFirebaseReady)
        {
            Parameter[] event_analytics_parameters =
            {
            new Parameter("id_floor", "" + id_floor),
            new Parameter("user_level", "" + DataManager.instance.loginModel.level)
            };
            FirebaseAnalytics.LogEvent("cursed_dungeon_start", event_analytics_parameters);
        }

        //reset analyticsData for new game session
        ResetAnalyticsData();
    }

    /// <summary>
    /// Reports the end of one cursed-dungeon floor. is_win equal to 1 keeps the finish names, and
    /// any other value switches to the fail names. Events that must be split per floor use
    /// floorEventName, which embeds the floor id; the rest use the floor-independent eventName.
    /// After sending, it zeroes analyticsData, so counters cover one floor at a time.
    /// </summary>
    public void SendCursedDungeonFloorFinishedAnalytics(FinishCursedDungeonFloorPostModel finishCursedDungeonFloorPostModel, FinishCursedDungeonFloorModel fcdfm)
    {
        string eventName = "(finish_floor)";
        string eventNameFirebase = "finish_floor";
        // For id_last_floor 4 this gives "(finish_floor 4)", or "(fail_floor 4)" after the
        // override below.
        string floorEventName = "(finish_floor " + finishCursedDungeonFloorPostModel.id_last_floor + ")";

        if (finishCursedDungeonFloorPostModel.is_win != 1)
        {
            eventName = "(fail_floor)";
            eventNameFirebase = "fail_floor";
            floorEventName = "(fail_floor " + finishCursedDungeonFloorPostModel.id_last_floor + ")";
        }

        //new_reward_usable_items_list
        for (int i = 0; i < (int)finishCursedDungeonFloorPostModel.usable_item_used_list.Count; i++)
        {
            // Iterates the usable_item_used_list of the posted model. Each entry becomes a design
            // event valued with its quantity, plus a Firebase event whose name ends in
            // _reward_usable_item.
            SendCustomEvent("(cursed_dungeon)" + eventName +
              "(id_usable_item " + finishCursedDungeonFloorPostModel.usable_item_used_list[i].id_usable_item + ")" +
              "(quantity)",
             finishCursedDungeonFloorPostModel.usable_item_used_list[i].quantity);

            if (bFirebaseReady)
            {
                Parameter[] event_analytics_parameters =
                {
                    new Parameter("id_usable_item", "" + finishCursedDungeonFloorPostModel.usable_item_used_list[i].id_usable_item),
                    new Parameter("quantity", finishCursedDungeonFloorPostModel.usable_item_used_list[i].quantity),
                };
                FirebaseAnalytics.LogEvent("cursed_dungeon_" + eventNameFirebase + "_reward_usable_item", event_analytics_parameters);
            }
        }

        //enemies_killed
        SendCustomEvent("(cursed_dungeon)" + eventName + "(enemies_killed)" + "(quantity)", finishCursedDungeonFloorPostModel.enemies_killed);

        //dungeon_chest_type_id_list
        for (int i = 0; i < finishCursedDungeonFloorPostModel.dungeon_chest_type_id_list.Count; i++)
        {
            // As in the campaign report, the chest type id is both part of the name and the value,
            // and each list entry gives one event.
            SendCustomEvent("(cursed_dungeon)" + eventName + "(dungeon_chest_type_id " + finishCursedDungeonFloorPostModel.dungeon_chest_type_id_list[i] + ")", finishCursedDungeonFloorPostModel.dungeon_chest_type_id_list[i]);

            if (bFirebaseReady)
            {
                Parameter[] event_analytics_parameters =
                {
                    new Parameter("dungeon_chest_type_id", "" + finishCursedDungeonFloorPostModel.dungeon_chest_type_id_list[i])
                };
                FirebaseAnalytics.LogEvent("cursed_dungeon_" + eventNameFirebase + "_dungeon_chest", event_analytics_parameters);
            }
        }

        // Uses the per-floor name and the unscaled hp_percentage. The campaign report multiplies
        // this value by 100.
        SendCustomEvent("(cursed_dungeon)" + floorEventName + "(hp_percentage)", analyticsData.hp_percentage);
        // The remaining counters use eventName, so they accumulate across floors under a single
        // name per outcome.
        SendCustomEvent("(cursed_dungeon)" + eventName + "(fullcounter_count)", analyticsData.fullcounter_count);
        SendCustomEvent("(cursed_dungeon)" + eventName + "(fast_swipe_count)", analyticsData.fast_swipe_count);
        SendCustomEvent("(cursed_dungeon)" + eventName + "(medium_swipe_count)", analyticsData.medium_swipe_count);
        SendCustomEvent("(cursed_dungeon)" + eventName + "(slow_swipe_count)", analyticsData.slow_swipe_count);
        SendCustomEvent("(cursed_dungeon)" + eventName + "(successful_fast_swipe_count)", analyticsData.successful_fast_swipe_count);
        SendCustomEvent("(cursed_dungeon)" + eventName + "(successful_medium_swipe_count)", analyticsData.successful_medium_swipe_count);
        SendCustomEvent("(cursed_dungeon)" + eventName + "(successful_slow_swipe_count)", analyticsData.successful_slow_swipe_count);
        SendCustomEvent("(cursed_dungeon)" + eventName + "(block_count)", analyticsData.block_count);
        SendCustomEvent("(cursed_dungeon)" + eventName + "(successful_block_count)", analyticsData.successful_block_count);
        SendCustomEvent("(cursed_dungeon)" + eventName + "(counter_enemy_to_player_count)", analyticsData.counter_enemy_to_player_count);
        SendCustomEvent("(cursed_dungeon)" + eventName + "(counter_player_to_enemy_count)", analyticsData.counter_player_to_enemy_count);
        SendCustomEvent("(cursed_dungeon)" + eventName + "(used_usable_item)", analyticsData.used_usable_item);
        // Counts floor completions or failures per floor number with a fixed value of 1.
        SendCustomEvent("(cursed_dungeon)" + floorEventName + "(count)", 1);

        // The summary's energy_spend parameter is Database dungeonModel.energy minus one, the same
        // derivation as the campaign finish report.
        if (bFirebaseReady)
        {
            Parameter[] event_analytics_parameters =
            {
                new Parameter("id_floor", "" + finishCursedDungeonFloorPostModel.id_last_floor),
                new Parameter("enemies_killed", finishCursedDungeonFloorPostModel.enemies_killed),
                new Parameter("energy_spend", (Database.instance.dungeonModel.energy - 1)),
                new Parameter("hp_percentage", analyticsData.hp_percentage),
                new Parameter("fullcounter_count", analyticsData.fullcounter_count),
                new Parameter("fast_swipe_count", analyticsData.fast_swipe_count),
                new Parameter("medium_swipe_count", analyticsData.medium_swipe_count),
                new Parameter("slow_swipe_count", analyticsData.slow_swipe_count),
                new Parameter("successful_fast_swipe_count", analyticsData.successful_fast_swipe_count),
                new Parameter("successful_medium_swipe_count", analyticsData.successful_medium_swipe_count),
                new Parameter("successful_slow_swipe_count", analyticsData.successful_slow_swipe_count),
                new Parameter("block_count", analyticsData.block_count),
                new Parameter("successful_block_count", analyticsData.successful_block_count),
                new Parameter("counter_enemy_to_player_count", analyticsData.counter_enemy_to_player_count),
                new Parameter("counter_player_to_enemy_count", analyticsData.counter_player_to_enemy_count),
                new Parameter("used_usable_item", analyticsData.used_usable_item),
            };
            FirebaseAnalytics.LogEvent("cursed_dungeon_" + eventNameFirebase, event_analytics_parameters);
        }
        //reset analyticsData for new game session
        ResetAnalyticsData();
    }

    /// <summary>
    /// Reports the end of a whole cursed-dungeon session when rewards are reclaimed. is_win chooses
    /// Complete or Fail, and a failure also sends the kill events. The last floor reached is the
    /// progression score. Reward amounts are taken from the model only for a win with a non-null
    /// model. The Firebase summary is always sent, with zero rewards otherwise. Per-reward
    /// GameAnalytics events and loot events are sent only for a win with a model.
    /// </summary>
    public void SendReclaimCursedDungeon(int id_last_floor, bool is_win, ReclaimCursedDungeonModel reclaimCursedDungeonModel)
    {
        string eventName = "(finish)";
        string eventNameFirebase = "finish";

        ProgressionStatus progressionStatus = ProgressionStatus.Undefined;

        if (is_win == true)
        {
            progressionStatus = ProgressionStatus.Complete;
            eventName = "(finish)";
            eventNameFirebase = "finish";
        }
        else
        {
            progressionStatus = ProgressionStatus.Fail;
            eventName = "(fail)";
            eventNameFirebase = "fail";

            //player is killed by enemy or trap
            SendKillsPlayer();
        }

        // The floor id is the progression score, matching the start event that used id_floor as
        // its score.
        SendProgression(progressionStatus, "(cursed_dungeon)", "(dungeon)", "(id_floor)", id_last_floor);
        SendProgression(progressionStatus, "(cursed_dungeon)", "(dungeon)", "(count)", 1);

        //rewards

        //mons
        double reward_mons = 0;
        // Both rewards stay 0 on a failure or a null model, and those zeros go into the Firebase
        // summary below.
        double reward_essence = 0;

        // The null check here lets a win without a model still report progression and the Firebase
        // summary.
        if (is_win == true && reclaimCursedDungeonModel != null)
        {
            reward_mons = reclaimCursedDungeonModel.cursed_dungeon_session_mon;
            reward_essence = reclaimCursedDungeonModel.cursed_dungeon_session_essence;
        }

        if (bFirebaseReady)
        {
            Parameter[] event_analytics_parameters =
            {
                new Parameter("id_last_floor", "" + id_last_floor),
                new Parameter("reward_mons", reward_mons),
                new Parameter("reward_essence", reward_essence),
                new Parameter("is_win", "" + is_win)
    };
            FirebaseAnalytics.LogEvent("cursed_dungeon_" + eventNameFirebase, event_analytics_parameters);
        }

        // Everything after this line dereferences reclaimCursedDungeonModel, so the guard is
        // needed for both the failure and the null cases.
        if (is_win == false || reclaimCursedDungeonModel == null) return;

        //mons
        if (reward_mons > 0)
        {
            // The amount is re-read from the model and cast to float. The positive-value check
            // uses the double copies set above.
            SendSource("mons",
                (float)reclaimCursedDungeonModel.cursed_dungeon_session_mon,
                "reward",
                "(cursed_dungeon)" + eventName);
        }

        //essence
        if (reward_essence > 0)
        {
            SendSource("essence",
                (float)reclaimCursedDungeonModel.cursed_dungeon_session_essence,
                "reward",
                "(cursed_dungeon)" + eventName);
        }

        //equipment_looted_by_cursed_dungeon_chest
        for (int i = 0; i < reclaimCursedDungeonModel.equipment_looted_by_cursed_dungeon_chest.Count; i++)
        {
            // Loot from cursed-dungeon chests produces one design event per base id and one per
            // rarity id, each valued with potential.
            SendCustomEvent("(cursed_dungeon)" + eventName +
              "(equipment_base_id " + reclaimCursedDungeonModel.equipment_looted_by_cursed_dungeon_chest[i].equipment_base_id + ")" +
              "(potential)",
            reclaimCursedDungeonModel.equipment_looted_by_cursed_dungeon_chest[i].potential);

            SendCustomEvent("(cursed_dungeon)" + eventName +
              "(equipment_rarity_id " + reclaimCursedDungeonModel.equipment_looted_by_cursed_dungeon_chest[i].equipment_rarity_id + ")" +
              "(potential)",
            reclaimCursedDungeonModel.equipment_looted_by_cursed_dungeon_chest[i].potential);

            if (bFirebaseReady)
            {
                Parameter[] event_analytics_parameters =
                {
                    new Parameter("equipment_base_id", "" + reclaimCursedDungeonModel.equipment_looted_by_cursed_dungeon_chest[i].equipment_base_id),
                    new Parameter("equipment_rarity_id", "" + reclaimCursedDungeonModel.equipment_looted_by_cursed_dungeon_chest[i].equipment_rarity_id),
                    new Parameter("potential", reclaimCursedDungeonModel.equipment_looted_by_cursed_dungeon_chest[i].potential),
                };
                FirebaseAnalytics.LogEvent("cursed_dungeon_" + eventNameFirebase + "_reward_equipment", event_analytics_parameters);
            }
        }

        //equipment_looted_by_dungeon_chest
        for (int i = 0; i < reclaimCursedDungeonModel.equipment_looted_by_dungeon_chest.Count; i++)
        {
            // Loot from regular dungeon chests inside the cursed dungeon uses identical event
            // names to the loop above. Both lists therefore merge into the same GameAnalytics
            // events and the same Firebase event, and the two sources cannot be told apart in the
            // data.
            SendCustomEvent("(cursed_dungeon)" + eventName +
              "(equipment_base_id " + reclaimCursedDungeonModel.equipment_looted_by_dungeon_chest[i].equipment_base_id + ")" +
              "(potential)",
            reclaimCursedDungeonModel.equipment_looted_by_dungeon_chest[i].potential);

            SendCustomEvent("(cursed_dungeon)" + eventName +
              "(equipment_rarity_id " + reclaimCursedDungeonModel.equipment_looted_by_dungeon_chest[i].equipment_rarity_id + ")" +
              "(potential)",
            reclaimCursedDungeonModel.equipment_looted_by_dungeon_chest[i].potential);

            if (bFirebaseReady)
            {
                Parameter[] event_analytics_parameters =
                {
                    new Parameter("equipment_base_id", "" + reclaimCursedDungeonModel.equipment_looted_by_dungeon_chest[i].equipment_base_id),
                    new Parameter("equipment_rarity_id", "" + reclaimCursedDungeonModel.equipment_looted_by_dungeon_chest[i].equipment_rarity_id),
                    new Parameter("potential", reclaimCursedDungeonModel.equipment_looted_by_dungeon_chest[i].potential),
                };
                FirebaseAnalytics.LogEvent("cursed_dungeon_" + eventNameFirebase + "_reward_equipment", event_analytics_parameters);
            }
        }
    }
    #endregion

    #region METHODS FOR OLD ANALYTICS SYSTEM    
    /// <summary>
    /// Reports how the player died, using the last-enemy details in analyticsData. It does nothing
    /// unless is_player_killed is set. An enemy kill branches on whether the last enemy was a boss,
    /// and anything else counts as a trap kill. Callers are the failure paths of the campaign and
    /// cursed finish reports and the resurrect purchase.
    /// </summary>
    private void SendKillsPlayer()
    {
        // Without a recorded death, no kill event is sent even on a failed run.
        if (analyticsData.is_player_killed == false) return;

        //send player killed analytics
        if (analyticsData.is_killed_by_enemy == true)
        {
            //died for enemy
            if (analyticsData.is_boss_last_enemy == false)
            {
                //died for enemy
                SendCustomEvent("(enemy kills player)" +
                  "(id_enemy " + analyticsData.id_last_enemy + ")" +
                  "(level)",
                analyticsData.level_last_enemy);
                // Each enemy death gives a level-valued event and a count event of 1, both keyed
                // by the enemy id.
                SendCustomEvent("(enemy kills player)" +
                  "(id_enemy " + analyticsData.id_last_enemy + ")" +
                  "(count)",
                1);

                if (bFirebaseReady)
                {
                    Parameter[] event_analytics_parameters =
                    {
                        new Parameter("id_enemy", "" + analyticsData.id_last_enemy),
                        new Parameter("level", analyticsData.level_last_enemy)
                    };
                    FirebaseAnalytics.LogEvent("enemy_kills_player", event_analytics_parameters);
                }
            }
            else
            {
                //died for boss
                SendCustomEvent("(boss kills player)" +
                  "(id_enemy " + analyticsData.id_last_enemy + ")" +
                  "(level)",
                analyticsData.level_last_enemy);
                // Boss deaths use the same shape as enemy deaths under a "(boss kills player)"
                // prefix and the Firebase name boss_kills_player.
                SendCustomEvent("(boss kills player)" +
                  "(id_enemy " + analyticsData.id_last_enemy + ")" +
                  "(count)",
                1);

                if (bFirebaseReady)
                {
                    Parameter[] event_analytics_parameters =
                    {
                        new Parameter("id_enemy", "" + analyticsData.id_last_enemy),
                        new Parameter("level", analyticsData.level_last_enemy)
                    };
                    FirebaseAnalytics.LogEvent("boss_kills_player", event_analytics_parameters);
                }
            }
        }
        else
        {
            //for trap kills player
            SendCustomEvent("(trap kills player)(bambom)(count)", 1);

            // Trap kills carry no enemy details. The design event and the name parameter use the
            // fixed string bambom.
            if (bFirebaseReady)
            {
                Parameter[] event_analytics_parameters =
                {
                    new Parameter("name", "bambom"),
                };
                FirebaseAnalytics.LogEvent("trap_kills_player", event_analytics_parameters);
            }
        }
    }

    /// <summary>
    /// Reports a tap on a footer tab. Enum values without a case keep the undefined labels, so a
    /// new FooterEnum member is reported as undefined until a case is added here.
    /// </summary>
    public void SendPressFooterScreen(FooterEnum footer)
    {
        string footerText = "(undefined)";
        string footerTextFirebase = "undefined";

        switch (footer)
        {
            case FooterEnum.Armory:
                footerText = "(armory)";
                footerTextFirebase = "armory";
                break;

            case FooterEnum.Campaign:
                footerText = "(campaign)";
                footerTextFirebase = "campaign";
                break;

            case FooterEnum.Marketplace:
                footerText = "(marketplace)";
                footerTextFirebase = "marketplace";
                break;
            case FooterEnum.Quest:
                footerText = "(quest)";
                footerTextFirebase = "quest";
                break;
            case FooterEnum.Social:
                footerText = "(social)";
                footerTextFirebase = "social";
                break;
        }

        // footerText already includes its own parentheses, so the name gets doubled brackets.
        // Armory gives "(footer)((armory))(press)".
        SendCustomEvent("(footer)" + "(" + footerText + ")" + "(press)", 1);

        if (bFirebaseReady)
        {
            // No parameters are attached. The tab is carried only in the Firebase event name, for
            // example footer_campaign_press.
            Parameter[] event_analytics_parameters =
            {
            };
            FirebaseAnalytics.LogEvent("footer_" + footerTextFirebase + "_press", event_analytics_parameters);
        }
    }

    /// <summary>
    /// Records an in-app magatama purchase as a magatama source of the product's total quantity,
    /// with item type iap and the product id in the item id. A null model sends nothing.
    /// </summary>
    public void SendBuyProductMagatamas(ProductMagatamaModel pmm)
    {
        if (pmm == null) return;

        SendSource("magatamas",
            pmm.total_quantity,
            "iap",
            "(product_magatama " + pmm.id + ")");

        if (bFirebaseReady)
        {
            Parameter[] event_analytics_parameters =
            {
                new Parameter("id_product_magatama", "" + pmm.id),
                new Parameter("magatamas", pmm.total_quantity),
            };
            FirebaseAnalytics.LogEvent("buy_product_magatama", event_analytics_parameters);
        }
    }

    /// <summary>
    /// Records a paid resurrection in the cursed dungeon. A negative price sends nothing, but a
    /// price of 0 still goes through.
    /// </summary>
    public void SendBuyRessurect(float price)
    {
        if (price < 0) return;

        // The death that led to the resurrection is reported first, while the kill details are
        // still set.
        SendKillsPlayer();

        //to eliminate duplications and violations after finish cursed dungeon
        analyticsData.is_player_killed = false;

        // Sent after the death flag is cleared. The cleared flag means a later failed finish or
        // reclaim does not report this same death a second time through SendKillsPlayer.
        SendSink("magatamas", price, "spend", "(cursed_dungeon)(buy_ressurect)");

        if (bFirebaseReady)
        {
            Parameter[] event_analytics_parameters =
            {
                new Parameter("price", price)
            };
            FirebaseAnalytics.LogEvent("cursed_dungeon_buy_ressurect", event_analytics_parameters);
        }
    }

    /// <summary>
    /// Records a subscription purchase as a magatama source equal to the subscription's bonus
    /// amount. A null model sends nothing.
    /// </summary>
    public void SendBuyProductSubscription(ProductSubscriptionModel psm)
    {
        if (psm == null) return;

        SendSource("magatamas",
            psm.bonus,
            "iap",
            "(product_subscription " + psm.id + ")");

        if (bFirebaseReady)
        {
            Parameter[] event_analytics_parameters =
            {
                new Parameter("id_product_subscription", "" + psm.id),
                new Parameter("magatamas_bonus", psm.bonus),
            };
            FirebaseAnalytics.LogEvent("buy_product_subscription", event_analytics_parameters);
        }
    }

    /// <summary>
    /// Records a single daily subscription claim as a magatama source of daily_gems_quantity, with
    /// item type daily. SendReclaimAllDaily sends the same shape for each subscription it holds.
    /// </summary>
    public void SendReclaimSubscription(ProductSubscriptionModel psm)
    {
        if (psm == null) return;

        //sources
        SendSource("magatamas",
            psm.daily_gems_quantity,
            "daily",
            "(product_subscription " + psm.id + ")");

        if (bFirebaseReady)
        {
            Parameter[] event_analytics_parameters =
            {
                new Parameter("id_product_subscription", "" + psm.id),
                new Parameter("magatamas", psm.daily_gems_quantity),
            };
            FirebaseAnalytics.LogEvent("reclaim_daily_product_subscription", event_analytics_parameters);
        }
    }

    /// <summary>
    /// Records a claimed quest. Experience and magatamas each become a source with item type quest,
    /// but only when positive. The Firebase event always includes both values, even when they are
    /// 0.
    /// </summary>
    public void SendReclaimQuest(QuestModel questModel)
    {
        if (questModel == null) return;

        //sources
        if (questModel.reward_experience > 0)
        {
            SendSource("experience",
                      (float)questModel.reward_experience,
                      "quest",
                      "(quest " + questModel.id + ")");
        }

        if (questModel.reward_magatamas > 0)
        {
            SendSource("magatamas",
                      questModel.reward_magatamas,
                      "quest",
                      "(quest " + questModel.id + ")");
        }

        if (bFirebaseReady)
        {
            Parameter[] event_analytics_parameters =
            {
                        new Parameter("id_quest", "" + questModel.id),
                        new Parameter("magatamas", questModel.reward_magatamas),
                        new Parameter("experience", questModel.reward_experience),
                    };
            FirebaseAnalytics.LogEvent("reclaim_quest", event_analytics_parameters);
        }
    }

    /// <summary>
    /// Records a bulk quest claim. One design event marks the bulk action. Each quest then gets the
    /// same sources and reclaim_quest Firebase event that SendReclaimQuest sends. A closing
    /// Firebase event carries the totals.
    /// </summary>
    public void SendReclaimAllQuest(List<QuestModel> questList)
    {
        SendCustomEvent("(quest)(reclaim_all)", 1);

        // Running totals for the closing event. Quests with experience 10 and 20 and magatamas 0
        // and 5 give 30 and 5.
        int sum_reward_experience = 0;
        int sum_reward_magatamas = 0;
        // Incremented once per list entry, so it ends equal to questList.Count.
        int quset_count = 0;

        for (int i = 0; i < questList.Count; i++)
        {
            // Each entry is dereferenced without a null check, so list items must be non-null.
            QuestModel questModelItem = questList[i];

            //sources
            if (questModelItem.reward_experience > 0)
            {
                SendSource("experience",
                          (float)questModelItem.reward_experience,
                          "quest",
                          "(quest " + questModelItem.id + ")");
            }

            if (questModelItem.reward_magatamas > 0)
            {
                SendSource("magatamas",
                          questModelItem.reward_magatamas,
                          "quest",
                          "(quest " + questModelItem.id + ")");
            }

            sum_reward_experience += questModelItem.reward_experience;
            sum_reward_magatamas += questModelItem.reward_magatamas;
            quset_count++;

            if (bFirebaseReady)
            {
                Parameter[] event_analytics_parameters =
                {
                    new Parameter("id_quest", "" + questModelItem.id),
                    new Parameter("magatamas", questModelItem.reward_magatamas),
                    new Parameter("experience", questModelItem.reward_experience),
                };
                FirebaseAnalytics.LogEvent("reclaim_quest", event_analytics_parameters);
            }
        }

        // Sent once after the loop, including for an empty list, in which case every total is 0.
        if (bFirebaseReady)
        {
            Parameter[] event_analytics_parameters =
            {
               new Parameter("sum_reward_experience", sum_reward_experience),
               new Parameter("sum_reward_magatamas", sum_reward_magatamas),
               new Parameter("quest_count", quset_count),
            };
            FirebaseAnalytics.LogEvent("reclaim_all_quest", event_analytics_parameters);
        }
    }

    /// <summary>
    /// Records a claimed daily quest. Positive experience and magatamas each become a source with
    /// item type daily and the item id "(daily_quest id)".
    /// </summary>
    public void SendReclaimDailyQuest(DailyQuestModel dailyQuestModel)
    {
        if (dailyQuestModel == null) return;

        //sources
        if (dailyQuestModel.reward_experience > 0)
        {
            SendSource("experience",
                      (float)dailyQuestModel.reward_experience,
                      "daily",
                      "(daily_quest " + dailyQuestModel.id + ")");
        }

        if (dailyQuestModel.reward_magatamas > 0)
        {
            SendSource("magatamas",
                      (float)dailyQuestModel.reward_magatamas,
                      "daily",
                      "(daily_quest " + dailyQuestModel.id + ")");
        }

        if (bFirebaseReady)
        {
            Parameter[] event_analytics_parameters =
            {
                new Parameter("id_daily_quest", "" + dailyQuestModel.id),
                new Parameter("magatamas", dailyQuestModel.reward_magatamas),
                new Parameter("experience", dailyQuestModel.reward_experience),
            };
            FirebaseAnalytics.LogEvent("reclaim_daily_quest", event_analytics_parameters);
        }
    }

    /// <summary>
    /// Records a daily energy claim as a fixed source of 30 energy. The item id includes the
    /// current server hour, formatted with HH as a two-digit 24-hour value such as 09 or 21.
    /// </summary>
    public void SendReclaimEnergy()
    {
        string hour = DataManager.instance.getCurrentServerDate_Local().ToString("HH");
        SendSource("energy",
                    30,
                    "daily",
                    "(energy " + hour + ")");

        if (bFirebaseReady)
        {
            Parameter[] event_analytics_parameters =
            {
                    new Parameter("hour", "" + hour),
                };
            FirebaseAnalytics.LogEvent("reclaim_daily_energy", event_analytics_parameters);
        }
    }

    /// <summary>
    /// Records a claim of all daily rewards from three lists: daily quests, subscriptions and
    /// energy claims. Each entry gets its own sources and Firebase event. A closing Firebase event
    /// reports the experience total, the magatama total and the number of entries. A null model
    /// sends nothing at all, not even the bulk design event.
    /// </summary>
    public void SendReclaimAllDaily(DailyListModel dailyList)
    {
        if (dailyList == null) return;

        SendCustomEvent("(daily)(reclaim_all)", 1);

        float sum_reward_magatamas = 0;
        float sum_reward_experience = 0;
        float sum_reward_energy = 0;
        float daily_count = 0;

        // Sources in this loop use item type quest and the item id "(quest id)", the same shape
        // SendReclaimAllQuest uses.
        for (int i = 0; i < dailyList.daily_quest_list.Count; i++)
        {
            //sources
            if (dailyList.daily_quest_list[i].reward_experience > 0)
            {
                SendSource("experience",
                          (float)dailyList.daily_quest_list[i].reward_experience,
                          "quest",
                          "(quest " + dailyList.daily_quest_list[i].id + ")");
            }

            if (dailyList.daily_quest_list[i].reward_magatamas > 0)
            {
                SendSource("magatamas",
                          (float)dailyList.daily_quest_list[i].reward_magatamas,
                          "quest",
                          "(quest " + dailyList.daily_quest_list[i].id + ")");
            }

            // Daily-quest magatamas are added here, and subscription gems are added to the same
            // total in the next loop. Two quests with 5 magatamas each plus one subscription of 20
            // gems give 30.
            sum_reward_magatamas += (float)dailyList.daily_quest_list[i].reward_magatamas;
            sum_reward_experience += (float)dailyList.daily_quest_list[i].reward_experience;
            daily_count++;

            if (bFirebaseReady)
            {
                Parameter[] event_analytics_parameters =
                {
                    new Parameter("id_daily_quest", "" + dailyList.daily_quest_list[i].id),
                    new Parameter("magatamas", dailyList.daily_quest_list[i].reward_magatamas),
                    new Parameter("experience", dailyList.daily_quest_list[i].reward_experience),
                };
                FirebaseAnalytics.LogEvent("reclaim_daily_quest", event_analytics_parameters);
            }
        }

        // Each subscription entry always produces a source, even when its gem quantity is 0.
        for (int i = 0; i < dailyList.daily_subscription_list.Count; i++)
        {
            //sources
            SendSource("magatamas",
                (float)dailyList.daily_subscription_list[i].daily_gems_quantity,
                "daily",
                "(product_subscription " + dailyList.daily_subscription_list[i].id + ")");

            sum_reward_magatamas += (float)dailyList.daily_subscription_list[i].daily_gems_quantity;
            daily_count++;

            if (bFirebaseReady)
            {
                Parameter[] event_analytics_parameters =
                {
                    new Parameter("id_product_subscription", "" + dailyList.daily_subscription_list[i].id),
                    new Parameter("magatamas", dailyList.daily_subscription_list[i].daily_gems_quantity),
                };
                FirebaseAnalytics.LogEvent("reclaim_daily_product_subscription", event_analytics_parameters);
            }
        }

        // The list entries are not read. Each entry only causes one fixed 30-energy source, so the
        // number of entries decides how many are sent.
        for (int i = 0; i < dailyList.daily_reclaim_energy_list.Count; i++)
        {
            // The hour is read again on every iteration, so entries processed across an hour
            // boundary can carry different hours.
            string hour = DataManager.instance.getCurrentServerDate_Local().ToString("HH");
            SendSource("energy",
                        30,
                        "daily",
                        "(energy " + hour + ")");

            // Three energy entries give 90.
            sum_reward_energy += 30f;
            daily_count++;

            if (bFirebaseReady)
            {
                Parameter[] event_analytics_parameters =
                {
                    new Parameter("hour", "" + hour),
                };
                FirebaseAnalytics.LogEvent("reclaim_daily_energy", event_analytics_parameters);
            }
        }

        // daily_count is the total of all three lists. Two quests, one subscription and one energy
        // claim give 4.
        if (bFirebaseReady)
        {
            Parameter[] event_analytics_parameters =
            {
               new Parameter("sum_reward_experience", sum_reward_experience),
               new Parameter("sum_reward_magatamas", sum_reward_magatamas),
               new Parameter("daily_count", daily_count),
            };
            FirebaseAnalytics.LogEvent("reclaim_all_daily_quest", event_analytics_parameters);
        }
    }

    /// <summary>
    /// Records a purchase from the oldwoman store as a mons sink of the product price. A null model
    /// sends nothing.
    /// </summary>
    public void SendBuyProductUsableItemOldwoman(ProductUsableItemsModel puim)
    {
        if (puim == null) return;

        SendSink("mons",
                puim.price,
                "spend",
                "(oldwoman store)(product_usable_item " + puim.id + ")");

        if (bFirebaseReady)
        {
            Parameter[] event_analytics_parameters =
            {
                new Parameter("id_product_usable_item", "" + puim.id),
                new Parameter("mons_spend", puim.price),
            };
            FirebaseAnalytics.LogEvent("oldwomanstore_buy_product_usable_item", event_analytics_parameters);
        }
    }

    /// <summary>
    /// An essence purchase is both a mons sink for the price and an essence source for the
    /// quantity, and both carry the same item id so the exchange can be matched.
    /// </summary>
    public void SendBuyProductEssenceOldwoman(ProductEssenceModel pem)
    {
        if (pem == null) return;

        SendSink("mons",
                pem.price,
                "spend",
                "(oldwoman store)(product_essence " + pem.id + ")");
        SendSource("essence",
                pem.quantity,
                "store",
                "(oldwoman store)(product_essence " + pem.id + ")");

        if (bFirebaseReady)
        {
            Parameter[] event_analytics_parameters =
            {
                new Parameter("id_buy_product_essence", "" + pem.id),
                new Parameter("mons_spend", pem.price),
                new Parameter("essence", pem.quantity),
            };
            FirebaseAnalytics.LogEvent("oldwomanstore_buy_product_essence", event_analytics_parameters);
        }
    }

    /// <summary>
    /// A raid-ticket purchase pairs a magatama sink with an omamori source, following the same
    /// sink-plus-source pattern as the essence purchase.
    /// </summary>
    public void SendBuyRaidTicketOldwoman(ProductRaidTicketModel prtm)
    {
        if (prtm == null) return;

        SendSink("magatamas",
                prtm.price,
                "spend",
                "(oldwoman store)(product_raid_ticket " + prtm.id + ")");
        SendSource("omamori",
                prtm.quantity,
                "store",
                "(oldwoman store)(product_raid_ticket " + prtm.id + ")");

        if (bFirebaseReady)
        {
            Parameter[] event_analytics_parameters =
            {
                new Parameter("id_product_raid_ticket", "" + prtm.id),
                new Parameter("magatamas", prtm.price),
                new Parameter("omamori", prtm.quantity),
            };
            FirebaseAnalytics.LogEvent("oldwomanstore_buy_product_raid_ticket", event_analytics_parameters);
        }
    }

    /// <summary>
    /// Reports an oldwoman store reset. The reset ordinal is num_resets plus one, so with 2 stored
    /// resets the event is named "(reset 3)" and valued 3. The spend is next_reset_price. Both
    /// values are read from DataManager at call time.
    /// </summary>
    public void SendBuyOldwomanReset()
    {
        SendCustomEvent("(oldwoman store)(reset " + (DataManager.instance.oldwomanStoreModel.num_resets + 1) + ")",
                        DataManager.instance.oldwomanStoreModel.num_resets + 1);
        SendSink("mons",
                  (float)DataManager.instance.oldwomanStoreModel.next_reset_price,
                  "spend",
                  "(oldwoman store)(reset)");

        if (bFirebaseReady)
        {
            Parameter[] event_analytics_parameters =
            {
                new Parameter("num_resets", "" + (DataManager.instance.oldwomanStoreModel.num_resets + 1)),
                new Parameter("mons_spend", (float)DataManager.instance.oldwomanStoreModel.next_reset_price),
            };
            FirebaseAnalytics.LogEvent("oldwomanstore_reset", event_analytics_parameters);
        }
    }

    /// <summary>
    /// Reports a purchase from the oldman store. The magatama sink uses the item id "(oldman
    /// store)(product_equipment)" without a product id. Only the first entry of pew.equipment is
    /// reported, so that list must hold at least one item or indexing throws.
    /// </summary>
    public void SendBuyProductEquipmentOldman(ProductEquipmentWanted pew)
    {
        if (pew == null) return;

        SendSink("magatamas",
                        pew.price,
                        "spend",
                        "(oldman store)(product_equipment)");
        SendCustomEvent("(oldman store)" +
                          "(equipment_base_id " + pew.equipment[0].equipment_base_id + ")" +
                          "(potential)",
                        pew.equipment[0].potential);

        SendCustomEvent("(oldman store)" +
                          "(equipment_rarity_id " + pew.equipment[0].equipment_rarity_id + ")" +
                          "(potential)",
                        pew.equipment[0].potential);

        if (bFirebaseReady)
        {
            Parameter[] event_analytics_parameters =
            {
                new Parameter("equipment_base_id", "" + pew.equipment[0].equipment_base_id),
                new Parameter("equipment_rarity_id", "" + pew.equipment[0].equipment_rarity_id),
                new Parameter("potential", pew.equipment[0].potential),
                new Parameter("magatamas_spend", pew.price),
            };
            FirebaseAnalytics.LogEvent("oldmanstore_buy_product_equipment", event_analytics_parameters);
        }
    }

    /// <summary>
    /// Same shape as the oldwoman reset report, but for the oldman store, where the spend is
    /// counted in magatamas.
    /// </summary>
    public void SendBuyOldmanReset()
    {
        SendCustomEvent("(oldman store)(reset " + (DataManager.instance.oldmanStoreModel.num_resets + 1) + ")",
                        DataManager.instance.oldmanStoreModel.num_resets + 1);
        SendSink("magatamas",
                  (float)DataManager.instance.oldmanStoreModel.next_reset_price,
                  "spend",
                  "(oldman store)(reset)");

        if (bFirebaseReady)
        {
            Parameter[] event_analytics_parameters =
            {
                new Parameter("num_resets", "" + (DataManager.instance.oldmanStoreModel.num_resets + 1)),
                new Parameter("magatamas_spend", (float)DataManager.instance.oldmanStoreModel.next_reset_price),
            };
            FirebaseAnalytics.LogEvent("oldmanstore_reset", event_analytics_parameters);
        }
    }

    /// <summary>
    /// Reports equipping an item. Each of the four attributes gets its own potential-valued design
    /// event, but only when it is positive, so a 0 id or level is skipped. The Firebase event
    /// always includes all four attributes as strings, zeros included.
    /// </summary>
    public void SendEquip(EquipmentModel em)
    {
        if (em == null) return;

        if (em.equipment_base_id > 0)
        {
            SendCustomEvent("(equip)" +
                         "(equipment_base_id " + em.equipment_base_id + ")" +
                         "(potential)",
                       em.potential);
        }

        if (em.equipment_rarity_id > 0)
        {
            SendCustomEvent("(equip)" +
                        "(equipment_rarity_id " + em.equipment_rarity_id + ")" +
                        "(potential)",
                      em.potential);
        }

        if (em.equipment_color_type_id > 0)
        {
            SendCustomEvent("(equip)" +
                        "(equipment_color_type_id " + em.equipment_color_type_id + ")" +
                        "(potential)",
                      em.potential);
        }

        if (em.equipment_level > 0)
        {
            SendCustomEvent("(equip)" +
                        "(equipment_level " + em.equipment_level + ")" +
                        "(potential)",
                      em.potential);
        }

        if (bFirebaseReady)
        {
            Parameter[] event_analytics_parameters =
            {
                new Parameter("equipment_base_id", "" + em.equipment_base_id),
                new Parameter("equipment_rarity_id", "" + em.equipment_rarity_id),
                new Parameter("equipment_color_type_id", "" + em.equipment_color_type_id),
                new Parameter("equipment_level", "" + em.equipment_level),
                new Parameter("potential", em.potential)
            };
            FirebaseAnalytics.LogEvent("equip", event_analytics_parameters);
        }
    }

    /// <summary>
    /// Mirror of SendEquip with the "(unequip)" prefix and the Firebase name unequip.
    /// </summary>
    public void SendUnEquip(EquipmentModel em)
    {
        if (em == null) return;

        if (em.equipment_base_id > 0)
        {
            SendCustomEvent("(unequip)" +
                         "(equipment_base_id " + em.equipment_base_id + ")" +
                         "(potential)",
                       em.potential);
        }

        if (em.equipment_rarity_id > 0)
        {
            SendCustomEvent("(unequip)" +
                        "(equipment_rarity_id " + em.equipment_rarity_id + ")" +
                        "(potential)",
                      em.potential);
        }

        if (em.equipment_color_type_id > 0)
        {
            SendCustomEvent("(unequip)" +
                        "(equipment_color_type_id " + em.equipment_color_type_id + ")" +
                        "(potential)",
                      em.potential);
        }

        if (em.equipment_level > 0)
        {
            SendCustomEvent("(unequip)" +
                        "(equipment_level " + em.equipment_level + ")" +
                        "(potential)",
                      em.potential);
        }

        if (bFirebaseReady)
        {
            Parameter[] event_analytics_parameters =
            {
                new Parameter("equipment_base_id", "" + em.equipment_base_id),
                new Parameter("equipment_rarity_id", "" + em.equipment_rarity_id),
                new Parameter("equipment_color_type_id", "" + em.equipment_color_type_id),
                new Parameter("equipment_level", "" + em.equipment_level),
                new Parameter("potential", em.potential)
            };
            FirebaseAnalytics.LogEvent("unequip", event_analytics_parameters);
        }
    }

    /// <summary>
    /// Reports breaking one piece of equipment. The item is looked up in the inventory by id, and
    /// an id that is not found sends nothing. The essence value from DataManager.CalculateValueItem
    /// becomes an essence source with item type sell. The item must therefore still be in the
    /// inventory when this is called.
    /// </summary>
    public void SendBreak(double id_equipment)
    {
        Element a_element = DataManager.instance.GetElementFromInventory(id_equipment);

        if (a_element == null) return;

        SendSource("essence",
               (float)DataManager.instance.CalculateValueItem(a_element),
               "sell",
               "(break)(equipment)");

        // The Element fields IDObject, RarityID, ColorID and _LVL are reported under the same
        // attribute names the EquipmentModel reports use, so all equipment actions share one
        // naming scheme.
        if (a_element.IDObject > 0)
        {
            SendCustomEvent("(break)" +
                         "(equipment_base_id " + a_element.IDObject + ")" +
                         "(potential)",
                       a_element.Potential);
        }

        if (a_element.RarityID > 0)
        {
            SendCustomEvent("(break)" +
                        "(equipment_rarity_id " + a_element.RarityID + ")" +
                        "(potential)",
                      a_element.Potential);
        }

        if (a_element.ColorID > 0)
        {
            SendCustomEvent("(break)" +
                        "(equipment_color_type_id " + a_element.ColorID + ")" +
                        "(potential)",
                      a_element.Potential);
        }

        if (a_element._LVL > 0)
        {
            SendCustomEvent("(break)" +
                        "(equipment_level " + a_element._LVL + ")" +
                        "(potential)",
                      a_element.Potential);
        }

        if (bFirebaseReady)
        {
            Parameter[] event_analytics_parameters =
            {
                new Parameter("equipment_base_id", "" + a_element.IDObject),
                new Parameter("equipment_rarity_id", "" + a_element.RarityID),
                new Parameter("equipment_color_type_id", "" + a_element.ColorID),
                new Parameter("equipment_level", "" + a_element._LVL),
                new Parameter("potential", a_element.Potential)
            };
            FirebaseAnalytics.LogEvent("break_equipment", event_analytics_parameters);
        }
    }

    /// <summary>
    /// Classifies a break action by size. A count above 1 is multy, and every other count,
    /// including 0 and 1, is single. In both cases the design event and the Firebase parameter
    /// carry the count.
    /// </summary>
    public void SendBreakMulty(int count)
    {
        if (count > 1)
        {
            SendCustomEvent("(break)(multy)", count);

            if (bFirebaseReady)
            {
                Parameter[] event_analytics_parameters =
                {
                    new Parameter("count", count),
                };
                FirebaseAnalytics.LogEvent("break_multy", event_analytics_parameters);
            }
        }
        else
        {
            SendCustomEvent("(break)(single)", count);

            if (bFirebaseReady)
            {
                Parameter[] event_analytics_parameters =
                {
                    new Parameter("count", count),
                };
                FirebaseAnalytics.LogEvent("break_single", event_analytics_parameters);
            }
        }
    }

    /// <summary>
    /// Reports an equipment improvement. The item must be found in the inventory, or nothing is
    /// sent. The spend amount is analyticsData.improve_price, which this class never sets other
    /// than zeroing it in ResetAnalyticsData, so it must be written before this call.
    /// is_with_magatama equal to 1 reports a magatama spend, and any other value reports an essence
    /// spend.
    /// </summary>
    public void SendImprove(double id_equipment, int is_with_magatama)
    {
        EquipmentModel a_equipmentModel = DataManager.instance.GetEquipmentFromInventory(id_equipment);

        if (a_equipmentModel == null) return;

        if (a_equipmentModel.equipment_base_id > 0)
        {
            SendCustomEvent("(improve)" +
                         "(equipment_base_id " + a_equipmentModel.equipment_base_id + ")" +
                         "(potential)",
                       a_equipmentModel.potential);
        }

        if (a_equipmentModel.equipment_rarity_id > 0)
        {
            SendCustomEvent("(improve)" +
                        "(equipment_rarity_id " + a_equipmentModel.equipment_rarity_id + ")" +
                        "(potential)",
                      a_equipmentModel.potential);
        }

        if (a_equipmentModel.equipment_color_type_id > 0)
        {
            SendCustomEvent("(improve)" +
                        "(equipment_color_type_id " + a_equipmentModel.equipment_color_type_id + ")" +
                        "(potential)",
                      a_equipmentModel.potential);
        }

        if (a_equipmentModel.equipment_level > 0)
        {
            SendCustomEvent("(improve)" +
                        "(equipment_level " + a_equipmentModel.equipment_level + ")" +
                        "(potential)",
                      a_equipmentModel.potential);
        }

        // Only the value 1 selects magatamas, so 0, 2 or any other value counts as an essence
        // improvement.
        if (is_with_magatama != 1)
        {
            SendSink("essence",
               (float)analyticsData.improve_price,
               "spend",
               "(improve)(equipment)");

            if (bFirebaseReady)
            {
                Parameter[] event_analytics_parameters =
            {
                        new Parameter("equipment_base_id", "" + a_equipmentModel.equipment_base_id),
                        new Parameter("equipment_rarity_id", "" + a_equipmentModel.equipment_rarity_id),
                        new Parameter("equipment_color_type_id", "" + a_equipmentModel.equipment_color_type_id),
                        new Parameter("equipment_level", "" + a_equipmentModel.equipment_level),
                        new Parameter("potential", a_equipmentModel.potential),
                        new Parameter("essence_spend", analyticsData.improve_price),
                    };
                FirebaseAnalytics.LogEvent("improve_equipment_essence", event_analytics_parameters);
            }
        }
        else
        {
            SendSink("magatamas",
               (float)analyticsData.improve_price,
               "spend",
               "(improve)(equipment)");

            if (bFirebaseReady)
            {
                Parameter[] event_analytics_parameters =
                {
                        new Parameter("equipment_base_id", "" + a_equipmentModel.equipment_base_id),
                        new Parameter("equipment_rarity_id", "" + a_equipmentModel.equipment_rarity_id),
                        new Parameter("equipment_color_type_id", "" + a_equipmentModel.equipment_color_type_id),
                        new Parameter("equipment_level", "" + a_equipmentModel.equipment_level),
                        new Parameter("potential", a_equipmentModel.potential),
                        new Parameter("magatamas_spend", analyticsData.improve_price),
                    };
                FirebaseAnalytics.LogEvent("improve_equipment_magatamas", event_analytics_parameters);
            }
        }
    }

    /// <summary>
    /// Reports a fusion. The target item, looked up from the inventory, gets potential-valued
    /// attribute events under "(fuse)(to_fuse)". Each sacrificed entry gets value-1 events under
    /// "(fuse)(to_sacrifice)". If the target is not found, nothing is sent, including the sacrifice
    /// events.
    /// </summary>
    public void SendFuse(double id_equipment_to_fuse, List<EquipmentToSacrificeModel> equipment_to_sacrifice_list)
    {
        EquipmentModel a_equipmentModel = DataManager.instance.GetEquipmentFromInventory(id_equipment_to_fuse);

        if (a_equipmentModel == null) return;

        if (a_equipmentModel.equipment_base_id > 0)
        {
            SendCustomEvent("(fuse)(to_fuse)" +
                         "(equipment_base_id " + a_equipmentModel.equipment_base_id + ")" +
                         "(potential)",
                       a_equipmentModel.potential);
        }

        if (a_equipmentModel.equipment_rarity_id > 0)
        {
            SendCustomEvent("(fuse)(to_fuse)" +
                        "(equipment_rarity_id " + a_equipmentModel.equipment_rarity_id + ")" +
                        "(potential)",
                      a_equipmentModel.potential);
        }

        if (a_equipmentModel.equipment_color_type_id > 0)
        {
            SendCustomEvent("(fuse)(to_fuse)" +
                        "(equipment_color_type_id " + a_equipmentModel.equipment_color_type_id + ")" +
                        "(potential)",
                      a_equipmentModel.potential);
        }

        if (a_equipmentModel.equipment_level > 0)
        {
            SendCustomEvent("(fuse)(to_fuse)" +
                        "(equipment_level " + a_equipmentModel.equipment_level + ")" +
                        "(potential)",
                      a_equipmentModel.potential);
        }

        if (bFirebaseReady)
        {
            Parameter[] event_analytics_parameters =
            {
                new Parameter("equipment_base_id", "" + a_equipmentModel.equipment_base_id),
                new Parameter("equipment_rarity_id", "" + a_equipmentModel.equipment_rarity_id),
                new Parameter("equipment_color_type_id", "" + a_equipmentModel.equipment_color_type_id),
                new Parameter("equipment_level", "" + a_equipmentModel.equipment_level),
                new Parameter("potential", a_equipmentModel.potential),
            };
            FirebaseAnalytics.LogEvent("fuse_to_fuse_equipment", event_analytics_parameters);
        }

        for (int i = 0; i < equipment_to_sacrifice_list.Count; i++)
        {
            // Sacrifice events carry value 1, so summing them counts sacrificed items per base id,
            // rarity and colour. An attribute of 0 is skipped.
            if (equipment_to_sacrifice_list[i].id_equipment_base > 0)
            {
                SendCustomEvent("(fuse)(to_sacrifice)" +
                             "(equipment_base_id " + equipment_to_sacrifice_list[i].id_equipment_base + ")",
                           1f);
            }

            if (equipment_to_sacrifice_list[i].id_rarity > 0)
            {
                SendCustomEvent("(fuse)(to_sacrifice)" +
                            "(equipment_rarity_id " + equipment_to_sacrifice_list[i].id_rarity + ")",
                          1);
            }

            if (equipment_to_sacrifice_list[i].id_color_type > 0)
            {
                SendCustomEvent("(fuse)(to_sacrifice)" +
                            "(equipment_color_type_id " + equipment_to_sacrifice_list[i].id_color_type + ")",
                          1);
            }

            // Sent for every sacrifice entry, with all three ids as strings, even when some design
            // events above were skipped.
            if (bFirebaseReady)
            {
                Parameter[] event_analytics_parameters =
                {
                new Parameter("equipment_base_id", "" + equipment_to_sacrifice_list[i].id_equipment_base),
                new Parameter("equipment_rarity_id", "" + equipment_to_sacrifice_list[i].id_rarity),
                new Parameter("equipment_color_type_id", "" + equipment_to_sacrifice_list[i].id_color_type),
                };
                FirebaseAnalytics.LogEvent("fuse_to_sacrifice_equipment", event_analytics_parameters);
            }
        }
    }

    /// <summary>
    /// Reports buying mons. The price row is picked by indexing buy_mons_price_list with the
    /// current attempt count, so that count must be a valid index. With 0 attempts, the first row
    /// is used and the event is "(buy_mons)(try 1)". The magatama sink and the mons source both use
    /// the item id "(buy_mons)".
    /// </summary>
    public void SendBuyMons()
    {
        BuyMonsPriceModel a_buyMonsPriceModel = DataManager.instance.loginModel.buy_mons_price_list[DataManager.instance.loginModel.buy_mons_num_attemps];

        SendCustomEvent("(buy_mons)(try " + (DataManager.instance.loginModel.buy_mons_num_attemps + 1) + ")",
                        DataManager.instance.loginModel.buy_mons_num_attemps + 1);
        SendSink("magatamas",
              (float)a_buyMonsPriceModel.price,
              "spend",
              "(buy_mons)");
        SendSource("mons",
              (float)a_buyMonsPriceModel.mons,
              "store",
              "(buy_mons)");

        if (bFirebaseReady)
        {
            Parameter[] event_analytics_parameters =
            {
                new Parameter("try", "" + (DataManager.instance.loginModel.buy_mons_num_attemps + 1)),
                new Parameter("magatamas_spend", a_buyMonsPriceModel.price),
                new Parameter("reward_mons", a_buyMonsPriceModel.mons),
            };
            FirebaseAnalytics.LogEvent("buy_mons", event_analytics_parameters);
        }
    }

    /// <summary>
    /// Same scheme as SendBuyMons, applied to energy: buy_energy_price_list is indexed by the
    /// energy attempt count, and the event pairs a magatama sink with an energy source.
    /// </summary>
    public void SendBuyEnergy()
    {
        BuyEnergyPriceModel a_buyEnergyPriceModel = DataManager.instance.loginModel.buy_energy_price_list[DataManager.instance.loginModel.buy_energy_num_attemps];

        SendCustomEvent("(buy_energy)(try " + (DataManager.instance.loginModel.buy_energy_num_attemps + 1) + ")",
                                        DataManager.instance.loginModel.buy_energy_num_attemps + 1);
        SendSink("magatamas",
              (float)a_buyEnergyPriceModel.price,
              "spend",
              "(buy_energy)");
        SendSource("energy",
              (float)a_buyEnergyPriceModel.energy,
              "store",
              "(buy_energy)");

        if (bFirebaseReady)
        {
            Parameter[] event_analytics_parameters =
            {
                        new Parameter("try", "" + (DataManager.instance.loginModel.buy_energy_num_attemps + 1)),
                        new Parameter("magatamas_spend", a_buyEnergyPriceModel.price),
                        new Parameter("reward_energy", a_buyEnergyPriceModel.energy),
                    };
            FirebaseAnalytics.LogEvent("buy_energy", event_analytics_parameters);
        }
    }

    /// <summary>
    /// Reports an automatic campaign run repeated quantity times. It reuses the reward reporting of
    /// the finish report under the "(auto)" segment, without progression events or run counters.
    /// Energy spent is the dungeon row's energy times quantity, so 6 energy and 3 runs give 18. If
    /// the dungeon row is not found, the method returns after the reward events, without the energy
    /// sink or the Firebase summary.
    /// </summary>
    public void SendAutoDungeon(int id_dungeon, int quantity, DungeonFinishedModel dfm)
    {
        string eventName = "(auto)";
        string eventNameFirebase = "auto";

        // The quantity of auto runs is the event value, keyed by dungeon id.
        SendCustomEvent("(campaign)" + eventName + "(id_dungeon " + id_dungeon + ")" + "(quantity)", quantity);

        //rewards

        //mons
        if (dfm.new_items_loot.reward_mons > 0)
        {
            SendSource("mons",
              (float)dfm.new_items_loot.reward_mons,
              "reward",
              "(campaign)" + eventName);
        }

        //essence
        if (dfm.new_items_loot.reward_essence > 0)
        {
            SendSource("essence",
              (float)dfm.new_items_loot.reward_essence,
              "reward",
              "(campaign)" + eventName);
        }

        //experience
        if (dfm.new_items_loot.reward_experience > 0)
        {
            SendSource("experience",
              (float)dfm.new_items_loot.reward_experience,
              "reward",
              "(campaign)" + eventName);
        }

        //new_reward_equipment_list
        for (int i = 0; i < dfm.new_items_loot.new_reward_equipment_loot.Count; i++)
        {
            SendCustomEvent("(campaign)" + eventName +
              "(equipment_base_id " + dfm.new_items_loot.new_reward_equipment_loot[i].equipment_base_id + ")" +
              "(potential)",
            dfm.new_items_loot.new_reward_equipment_loot[i].potential);

            SendCustomEvent("(campaign)" + eventName +
              "(equipment_rarity_id " + dfm.new_items_loot.new_reward_equipment_loot[i].equipment_rarity_id + ")" +
              "(potential)",
            dfm.new_items_loot.new_reward_equipment_loot[i].potential);

            if (bFirebaseReady)
            {
                Parameter[] event_analytics_parameters =
                {
                    new Parameter("equipment_base_id", "" + dfm.new_items_loot.new_reward_equipment_loot[i].equipment_base_id),
                    new Parameter("equipment_rarity_id", "" + dfm.new_items_loot.new_reward_equipment_loot[i].equipment_rarity_id),
                    new Parameter("potential", dfm.new_items_loot.new_reward_equipment_loot[i].potential)
                };
                FirebaseAnalytics.LogEvent("campaign_" + eventNameFirebase + "_reward_equipment", event_analytics_parameters);
            }
        }

        //new_reward_usable_items_list
        for (int i = 0; i < dfm.new_items_loot.new_reward_usable_items_loot.Count; i++)
        {
            SendCustomEvent("(campaign)" + eventName +
              "(id_usable_item " + dfm.new_items_loot.new_reward_usable_items_loot[i].id_usable_item + ")" +
              "(quantity)",
             dfm.new_items_loot.new_reward_usable_items_loot[i].quantity);

            if (bFirebaseReady)
            {
                Parameter[] event_analytics_parameters =
                {
                    new Parameter("id_usable_item", "" + dfm.new_items_loot.new_reward_usable_items_loot[i].id_usable_item),
                    new Parameter("quantity", dfm.new_items_loot.new_reward_usable_items_loot[i].quantity),
                };
                FirebaseAnalytics.LogEvent("campaign_" + eventNameFirebase + "_reward_usable_item", event_analytics_parameters);
            }
        }

        //new_reward_gems_loot
        for (int i = 0; i < dfm.new_items_loot.new_reward_gems_loot.Count; i++)
        {
            SendCustomEvent("(campaign)" + eventName +
                "(gem_id " + dfm.new_items_loot.new_reward_gems_loot[i].gem_id + ")" +
                "(quantity)",
                dfm.new_items_loot.new_reward_gems_loot[i].gem_quantity);

            if (bFirebaseReady)
            {
                Parameter[] event_analytics_parameters =
                {
                    new Parameter("gem_id", "" + dfm.new_items_loot.new_reward_gems_loot[i].gem_id),
                    new Parameter("quantity", dfm.new_items_loot.new_reward_gems_loot[i].gem_quantity),
                };
                FirebaseAnalytics.LogEvent("campaign_" + eventNameFirebase + "_new_reward_gem", event_analytics_parameters);
            }
        }

        //new_raid_ticket_loot
        int totalRaidTickets = 0;
        // Totals the raid tickets across loot entries, as in the campaign finish report.
        for (int i = 0; i < dfm.new_items_loot.new_raid_ticket_loot.Count; i++)
        {
            totalRaidTickets += dfm.new_items_loot.new_raid_ticket_loot[i].quantity;
        }

        //for retrocompatibility event
        if (totalRaidTickets > 0)
        {
            SendCustomEvent("(campaign)" + eventName + "(raid_ticket)" + "(quantity)", totalRaidTickets);
            // The omamori source uses the fixed item id "(campaign)(auto)".
            SendSource("omamori", totalRaidTickets, "reward", "(campaign)(auto)");
        }

        //energy_spend
        DungeonListRowModel dungeonListRowModel = DataManager.instance.GetDungeonFromActList(id_dungeon);
        // Checked only here, after all reward events have already been sent.
        if (dungeonListRowModel == null) return;

        SendSink("energy", (dungeonListRowModel.energy * quantity), "spend", "(campaign)" + eventName);

        if (bFirebaseReady)
        {
            Parameter[] event_analytics_parameters =
            {
                new Parameter("id_dungeon", "" + id_dungeon),
                new Parameter("quantity", quantity),
                new Parameter("reward_mons", (float)dfm.new_items_loot.reward_mons),
                new Parameter("reward_essence", (float)dfm.new_items_loot.reward_essence),
                new Parameter("reward_experience", (float)dfm.new_items_loot.reward_experience),
                new Parameter("reward_raid_ticket", totalRaidTickets),
                new Parameter("energy_spend", (dungeonListRowModel.energy * quantity))
            };
            FirebaseAnalytics.LogEvent("campaign_" + eventNameFirebase, event_analytics_parameters);
        }
    }

    /// <summary>
    /// Reports a reset of a dungeon's attempt count. The price comes from the first row of
    /// dungeon_reset_price_list whose num_attemps equals num_attempts. If no row matches, the price
    /// stays 0: the design event and the Firebase event are still sent, with price 0, but no sink
    /// is sent.
    /// </summary>
    public void SendResetDungeonAttempts(int id_dungeon, int num_attempts)
    {
        float price = 0f;

        for (int i = 0; i < DataManager.instance.loginModel.dungeon_reset_price_list.Count; i++)
        {
            if (DataManager.instance.loginModel.dungeon_reset_price_list[i].num_attemps == num_attempts)
            {
                price = (float)DataManager.instance.loginModel.dungeon_reset_price_list[i].price;
                // Stops at the first match, so duplicate rows for the same attempt count never
                // override the first one.
                break;
            }
        }

        SendCustomEvent("(reset_dungeon_attempts)" + "(id_dungeon " + id_dungeon + ")", num_attempts);

        if (price > 0)
        {
            SendSink("magatamas",
                      price,
                      "spend",
                      "(reset_dungeon_attempts)(id_dungeon " + id_dungeon + ")");
        }

        if (bFirebaseReady)
        {
            Parameter[] event_analytics_parameters =
            {
                        new Parameter("id_dungeon", "" + id_dungeon),
                        new Parameter("num_attempts", "" + num_attempts),
                        new Parameter("price", price),
                    };
            FirebaseAnalytics.LogEvent("reset_dungeon_attempts", event_analytics_parameters);
        }
    }

    /// <summary>
    /// Reports a chapter chest claim. It sends the same per-piece drop events and Firebase drop
    /// parameters as the product-chest report, keyed by chapter id, then one reclaimed event and
    /// one Firebase event per claim.
    /// </summary>
    public void SendReclaimChapterChestAnalytics(int chapter_id, ReclaimChapterChestModel rccm)
    {
        //equipment looted
        for (int i = 0; i < rccm.equipment_looted.Count; i++)
        {
            SendCustomEvent("(chapter_chest " + chapter_id + ")(id_equipment_rarity " + rccm.equipment_looted[i].equipment_rarity_id + ")(potential)", rccm.equipment_looted[i].potential);
            SendCustomEvent("(chapter_chest)(equipment_base_id " + rccm.equipment_looted[i].equipment_base_id + ")(potential)", rccm.equipment_looted[i].potential);

            if (bFirebaseReady)
            {
                Parameter[] event_analytics_parameters =
                {
                    new Parameter("chapter_id", "" + chapter_id),
                    new Parameter("id_equipment_rarity", "" + rccm.equipment_looted[i].equipment_rarity_id),
                    new Parameter("equipment_base_id", "" + rccm.equipment_looted[i].equipment_base_id),
                    new Parameter("potential", rccm.equipment_looted[i].potential)
                };
                FirebaseAnalytics.LogEvent("chapter_chest_drop", event_analytics_parameters);
            }
        }

        //chapter chest open type
        SendCustomEvent("(chapter_chest " + chapter_id + ")" + "(reclaimed)", 1);

        if (bFirebaseReady)
        {
            Parameter[] event_analytics_parameters =
            {
                        new Parameter("chapter_id", "" + chapter_id),
                    };
            FirebaseAnalytics.LogEvent("chapter_chest_reclaimed", event_analytics_parameters);
        }
    }

    /// <summary>
    /// Reports a redeemed code. Each looted piece gives two design events and a Firebase drop event
    /// that carries the code text. Positive mons, magatama and essence rewards become sources with
    /// item id "(redeem_code)". A closing event and a Firebase summary with all three rewards
    /// follow, the summary including zeros.
    /// </summary>
    public void SendRedeemCode(string redeem_code, RedeemCodeModel rcm)
    {
        //equipment looted
        for (int i = 0; i < rcm.equipment_looted.Count; i++)
        {
            SendCustomEvent("(redeem_code))(id_equipment_rarity " + rcm.equipment_looted[i].equipment_rarity_id + ")(potential)", rcm.equipment_looted[i].potential);
            SendCustomEvent("(redeem_code)(equipment_base_id " + rcm.equipment_looted[i].equipment_base_id + ")(potential)", rcm.equipment_looted[i].potential);

            if (bFirebaseReady)
            {
                Parameter[] event_analytics_parameters =
                {
                        new Parameter("redeem_code", "" + redeem_code),
                        new Parameter("id_equipment_rarity", "" + rcm.equipment_looted[i].equipment_rarity_id),
                        new Parameter("equipment_base_id", "" + rcm.equipment_looted[i].equipment_base_id),
                        new Parameter("potential", rcm.equipment_looted[i].potential)
                    };
                FirebaseAnalytics.LogEvent("redeem_code_drop", event_analytics_parameters);
            }
        }

        //mons
        if (rcm.reward_mons > 0)
        {
            SendSource("mons",
              (float)rcm.reward_mons,
              "reward",
              "(redeem_code)");
        }

        //magatamas
        if (rcm.reward_magatamas > 0)
        {
            SendSource("magatamas",
              (float)rcm.reward_magatamas,
              "reward",
              "(redeem_code)");
        }

        //essence
        if (rcm.reward_essence > 0)
        {
            SendSource("essence",
              (float)rcm.reward_essence,
              "reward",
              "(redeem_code)");
        }

        //redeem code open type
        SendCustomEvent("(redeem_code)" + "(reclaimed)", 1);

        if (bFirebaseReady)
        {
            Parameter[] event_analytics_parameters =
            {
                        new Parameter("redeem_code", "" + redeem_code),
                        new Parameter("reward_mons", rcm.reward_mons),
                        new Parameter("reward_magatamas", rcm.reward_magatamas),
                        new Parameter("reward_essence", rcm.reward_essence),
                    };
            FirebaseAnalytics.LogEvent("redeem_code_reclaimed", event_analytics_parameters);
        }
    }

    /// <summary>
    /// Reports one step of the tutorial funnel. The step id is read from the fb_content_id entry of
    /// the caller's dictionary, and the cleaned value is written back into that same dictionary, so
    /// the caller sees the change. The key must be present or the lookup throws. Commas are removed
    /// and then dots become underscores, so a value of 1.2,5 becomes 1_25.
    /// </summary>
    public void SendTutorialFunnel(Dictionary<string, object> tutParams)
    {
        tutParams["fb_content_id"] = tutParams["fb_content_id"].ToString().Replace(",", "");
        tutParams["fb_content_id"] = tutParams["fb_content_id"].ToString().Replace(".", "_");

        // The cleaned id is wrapped in parentheses after the funnel prefix. A cleaned id of 3_1
        // gives "(funnel_tutorial)(3_1)".
        SendCustomEvent("(funnel_tutorial)" + "(" + tutParams["fb_content_id"] + ")", 1);

        if (bFirebaseReady)
        {
            Parameter[] event_analytics_parameters =
            {
            };
            // The Firebase event name uses the same parenthesised form as the design event, and no
            // parameters are attached.
            FirebaseAnalytics.LogEvent("(funnel_tutorial)(" + tutParams["fb_content_id"] + ")", event_analytics_parameters);
        }
    }

    #region SEND CURRENT SCREEN
    /// <summary>
    /// Tells Firebase which screen is showing. The enum is mapped to a fixed string, and the same
    /// string is passed as both the screen name and the screen class. Enum members without a case
    /// are reported as Unknown. This call does not check bFirebaseReady.
    /// </summary>
    public void SendCurrentScreen(ScreenName screenNameEnum)
    {
        string screenName = "Unknown";

        switch (screenNameEnum)
        {
            case ScreenName.Login_Loading_Screen:
                screenName = "Login_Loading_Screen";
                break;

            case ScreenName.Loading_Screen:
                screenName = "Loading_Screen";
                break;

            case ScreenName.Adventure_Screen:
                screenName = "Adventure_Screen";
                break;

            case ScreenName.Act_Selection_Screen:
                screenName = "Act_Selection_Screen";
                break;

            case ScreenName.Map_Dungeon_Selection_Screen:
                screenName = "Map_Dungeon_Selection_Screen";
                break;

            case ScreenName.Dungeon_Info_Screen:
                screenName = "Dungeon_Info_Screen";
                break;

            case ScreenName.Potions_Screen:
                screenName = "Potions_Screen";
                break;

            case ScreenName.Dungeon_Gameplay_Screen:
                screenName = "Dungeon_Gameplay_Screen";
                break;

            case ScreenName.Dungeon_Gameplay_Fail_Screen:
                screenName = "Dungeon_Gameplay_Fail_Screen";
                break;

            case ScreenName.Dungeon_Gameplay_Win_Screen:
                screenName = "Dungeon_Gameplay_Win_Screen";
                break;

            case ScreenName.Dungeon_Gameplay_Pause_Screen:
                screenName = "Dungeon_Gameplay_Pause_Screen";
                break;

            case ScreenName.Daily_Screen:
                screenName = "Daily_Screen";
                break;

            case ScreenName.Quest_Screen:
                screenName = "Quest_Screen";
                break;

            case ScreenName.Oldwoman_Store_Screen:
                screenName = "Oldwoman_Store_Screen";
                break;

            case ScreenName.Oldman_Store_Screen:
                screenName = "Oldman_Store_Screen";
                break;

            case ScreenName.Chest_Store_Screen:
                screenName = "Chest_Store_Screen";
                break;

            case ScreenName.Magatamas_Store_Screen:
                screenName = "Magatamas_Store_Screen";
                break;

            case ScreenName.Chest_Scene_Screen:
                screenName = "Chest_Scene_Screen";
                break;

            case ScreenName.Main_Armory_Screen:
                screenName = "Main_Armory_Screen";
                break;

            case ScreenName.Equipment_Screen:
                screenName = "Equipment_Screen";
                break;

            case ScreenName.Improve_Screen:
                screenName = "Improve_Screen";
                break;

            case ScreenName.Fuse_Screen:
                screenName = "Fuse_Screen";
                break;

            case ScreenName.Compare_Equipment_Screen:
                screenName = "Compare_Equipment_Screen";
                break;

            case ScreenName.Cursed_Dungeon_Screen:
                screenName = "Cursed_Dungeon_Screen";
                break;

            case ScreenName.Cursed_Dungeon_Gameplay_Screen:
                screenName = "Cursed_Dungeon_Gameplay_Screen";
                break;

            case ScreenName.Cursed_Dungeon_Pause_Screen:
                screenName = "Cursed_Dungeon_Pause_Screen";
                break;

            case ScreenName.Cursed_Dungeon_Buy_Resurrect_Screen:
                screenName = "Cursed_Dungeon_Buy_Resurrect_Screen";
                break;

            case ScreenName.Cursed_Dungeon_Fail_Screen:
                screenName = "Cursed_Dungeon_Fail_Screen";
                break;

            case ScreenName.Cursed_Dungeon_Win_Floor_Screen:
                screenName = "Cursed_Dungeon_Win_Floor_Screen";
                break;

            case ScreenName.Cursed_Dungeon_Chest_Scene_Screen:
                screenName = "Cursed_Dungeon_Chest_Scene_Screen";
                break;

            case ScreenName.Cursed_Dungeon_Reclaim_Screen:
                screenName = "Cursed_Dungeon_Reclaim_Screen";
                break;

            case ScreenName.Buy_Mons_Screen:
                screenName = "Buy_Mons_Screen";
                break;

            case ScreenName.Buy_Energy_Screen:
                screenName = "Buy_Energy_Screen";
                break;
        }
        FirebaseAnalytics.SetCurrentScreen(screenName, screenName);
    }
    #endregion

    /// <summary>
    /// Zeroes every field of analyticsData in place: the kill flags, the last-enemy details, all
    /// swipe, block and counter counts, the HP percentage, the usable-item count and the improve
    /// price. Anything that writes improve_price before an improvement is reported must do so after
    /// any reset that runs in between.
    /// </summary>
    public void ResetAnalyticsData()
    {
        analyticsData.is_player_killed = false;
        analyticsData.is_killed_by_enemy = false;
        analyticsData.is_boss_last_enemy = false;
        analyticsData.id_last_enemy = 0;
        analyticsData.level_last_enemy = 0;

        analyticsData.fast_swipe_count = 0;
        analyticsData.medium_swipe_count = 0;
        analyticsData.slow_swipe_count = 0;
        analyticsData.successful_fast_swipe_count = 0;
        analyticsData.successful_medium_swipe_count = 0;
        analyticsData.successful_slow_swipe_count = 0;

        analyticsData.hp_percentage = 0;

        analyticsData.fullcounter_count = 0;
        analyticsData.block_count = 0;
        analyticsData.successful_block_count = 0;
        analyticsData.counter_player_to_enemy_count = 0;
        analyticsData.counter_enemy_to_player_count = 0;
        analyticsData.used_usable_item = 0;
        analyticsData.improve_price = 0;
    }

    /// <summary>
    /// Counts one swipe for the current run. The swipe kind comes from the player's _AttackPlayer
    /// value, read from CombatGameController's player object, which must exist and carry a Player
    /// component. 0 means fast, 1 medium and 2 slow. A successful swipe increments both the
    /// successful counter and the total for its kind, so successful counts never exceed totals. Any
    /// other value counts nothing.
    /// </summary>
    public void IncrementSwipe(bool bSuccessful)
    {
        if (bSuccessful == true)
        {
            // The attack kind is read once here and again for the totals below. Both reads happen
            // within the same call, before anything else can change it.
            switch (CombatGameController.instance._player.GetComponent<Player>()._AttackPlayer)
            {
                case 0:
                    instance.analyticsData.successful_fast_swipe_count++;
                    break;

                case 1:
                    instance.analyticsData.successful_medium_swipe_count++;
                    break;

                case 2:
                    instance.analyticsData.successful_slow_swipe_count++;
                    break;
            }
        }

        switch (CombatGameController.instance._player.GetComponent<Player>()._AttackPlayer)
        {
            case 0:
                instance.analyticsData.fast_swipe_count++;
                break;

            case 1:
                instance.analyticsData.medium_swipe_count++;
                break;

            case 2:
                instance.analyticsData.slow_swipe_count++;
                break;
        }
    }

    #region GA WRAPPER METHODS
    /// <summary>
    /// Converts the game's ProgressionStatus to the GameAnalytics enum member of the same name. A
    /// value without a case stays GAProgressionStatus.Undefined.
    /// </summary>
    private void SendProgression(ProgressionStatus progressionStatus, string world, string level, string phase, int score)
    {
        GAProgressionStatus progressionStatusNew = GAProgressionStatus.Undefined;
        switch (progressionStatus)
        {
            case ProgressionStatus.Undefined:
                progressionStatusNew = GAProgressionStatus.Undefined;
                break;
            case ProgressionStatus.Start:
                progressionStatusNew = GAProgressionStatus.Start;
                break;
            case ProgressionStatus.Fail:
                progressionStatusNew = GAProgressionStatus.Fail;
                break;
            case ProgressionStatus.Complete:
                progressionStatusNew = GAProgressionStatus.Complete;
                break;
        }

        GASendProgression(progressionStatusNew, world, level, phase, score);
    }

    /// <summary>
    /// Public entry for error reporting. It maps each ErrorSeverity to the GameAnalytics severity
    /// of the same name and defaults to Undefined for anything unmapped.
    /// </summary>
    public void SendLogErrorEvents(ErrorSeverity severity, string message)
    {
        GAErrorSeverity errorSeverityNew = GAErrorSeverity.Undefined;
        switch (severity)
        {
            case ErrorSeverity.Critical:
                errorSeverityNew = GAErrorSeverity.Critical;
                break;
            case ErrorSeverity.Debug:
                errorSeverityNew = GAErrorSeverity.Debug;
                break;
            case ErrorSeverity.Error:
                errorSeverityNew = GAErrorSeverity.Error;
                break;
            case ErrorSeverity.Info:
                errorSeverityNew = GAErrorSeverity.Info;
                break;
            case ErrorSeverity.Undefined:
                errorSeverityNew = GAErrorSeverity.Undefined;
                break;
            case ErrorSeverity.Warning:
                errorSeverityNew = GAErrorSeverity.Warning;
                break;
        }
        GASendLogErrorEvents(errorSeverityNew, message);
    }

    /// <summary>
    /// Every design event in this class passes through here to GameAnalytics NewDesignEvent. The
    /// colon-free, parenthesised names built by the callers are passed through unchanged.
    /// </summary>
    private void SendCustomEvent(string eventName, float eventValue)
    {
        GASendCustomEvent(eventName, eventValue);
    }

    /// <summary>
    /// Source events record currency gained. The currency, amount, item type and item id are passed
    /// through in that order.
    /// </summary>
    private void SendSource(string currency, float amount, string itemType, string itemId)
    {
        GASendSource(currency, amount, itemType, itemId);
    }

    /// <summary>
    /// Sink events record currency spent. The argument order matches SendSource, and only the flow
    /// type differs.
    /// </summary>
    private void SendSink(string currency, float amount, string itemType, string itemId)
    {
        GASendSink(currency, amount, itemType, itemId);
    }

    /// <summary>
    /// Passes a Google Play business event, with its receipt and signature, straight to
    /// GameAnalytics. Nothing in this class calls it.
    /// </summary>
    private void GASendIAP(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
    {
        GameAnalytics.NewBusinessEventGooglePlay(currency, amount, itemType, itemId, cartType, receipt, signature);
    }

    /// <summary>
    /// Resource events take their flow direction from GAResourceFlowType. Sink marks an amount
    /// leaving the player's balance.
    /// </summary>
    private void GASendSink(string currency, float amount, string itemType, string itemId)
    {
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, currency, amount, itemType, itemId);
    }

    /// <summary>
    /// Source marks an amount entering the player's balance. It is otherwise identical to
    /// GASendSink.
    /// </summary>
    private void GASendSource(string currency, float amount, string itemType, string itemId)
    {
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, currency, amount, itemType, itemId);
    }

    /// <summary>
    /// Receives the already-converted status from SendProgression, along with the world, level and
    /// phase strings and the integer score.
    /// </summary>
    private void GASendProgression(GAProgressionStatus progressionStatus, string world, string level, string phase, int score)
    {
        GameAnalytics.NewProgressionEvent(progressionStatus, world, level, phase, score);
    }

    /// <summary>
    /// Receives the already-converted severity from SendLogErrorEvents and passes the message text
    /// unchanged.
    /// </summary>
    private void GASendLogErrorEvents(GAErrorSeverity severity, string message)
    {
        GameAnalytics.NewErrorEvent(severity, message);
    }

    /// <summary>
    /// The final step for every design event. The float value becomes the event's numeric value in
    /// GameAnalytics.
    /// </summary>
    private void GASendCustomEvent(string eventName, float eventValue)
    {
        GameAnalytics.NewDesignEvent(eventName, eventValue);
    }
    #endregion
    #endregion
}
