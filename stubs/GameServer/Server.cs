// Stand-in for the game's server: it keeps one player's state in memory, seeded from the JSON
// data file beside it (data.json), and answers each request that the client's ServerController
// sends (POST /<RequestName>, a JSON body) on 127.0.0.1. Every reply is computed from the request
// and that state and has the shape of the client's ServerReplyModel: "error" (a refusal, or
// null), "user" (the player's profile, a LoginModel) and "reply" (the request's own model).
// No game balancing is rebuilt: prices, rewards and drops come from the data file or plain rules.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
    public class Server
    {
        JsonObject state;
        readonly Dictionary<string, Func<JsonObject, JsonNode>> handlers;
        readonly object gate = new object();
        readonly Random random = new Random(1);
        HttpListener listener;
        Thread loop;
        int cursedFloor;
        double cursedMons, cursedEssence;
        readonly List<int> cursedChestRarities = new List<int>();

        /// <summary>
        /// Only a test may set this: the in-app purchases (BuyMagatama, BuySubscription) are then
        /// paid. Otherwise they are refused as unpaid.
        /// </summary>
        public bool BillingPays { get; set; }

        public int Port { get; private set; }

        /// <summary>The player's profile as the server keeps it (a LoginModel).</summary>
        public JsonObject Player => player;

        JsonObject player => state["player"].AsObject();

        public Server(string dataFilePath = null)
        {
            string path = dataFilePath ?? Path.Combine(Path.GetDirectoryName(typeof(Server).Assembly.Location), "data.json");
            state = JsonNode.Parse(File.ReadAllText(path)).AsObject();
            handlers = new Dictionary<string, Func<JsonObject, JsonNode>>
            {
                ["Login"] = Login, ["ActList"] = r => new JsonObject { ["act_list"] = state["acts"].DeepClone() },
                ["GetPermanentQuest"] = r => new JsonObject { ["quest_list"] = state["quests"].DeepClone() },
                ["GetGemDungeon"] = r => state["gem_dungeons"].DeepClone(),
                ["CompleteTutorial"] = CompleteTutorial, ["ChangeUsername"] = ChangeUsername, ["RedeemCode"] = RedeemCode,
                ["Dungeon"] = Dungeon, ["DungeonFinished"] = DungeonFinished, ["AutoResolve"] = AutoResolve,
                ["ResetAttempts"] = ResetAttempts, ["GetCursedDungeon"] = GetCursedDungeon,
                ["FinishFloorDungeon"] = FinishFloorDungeon, ["ReclaimCursed"] = ReclaimCursed,
                ["BuyResurrect"] = BuyResurrect, ["GetKatana"] = r => { AddEquipment(Rule("katana_base_id"), 2); return Tutorial(9); },
                ["ReclaimChapter"] = ReclaimChapter, ["GetChest"] = r => state["chest_store"].DeepClone(),
                ["GetDropBuyChest"] = GetDropBuyChest, ["Equip"] = Equip, ["EquipTutorial"] = r => { Equip(r); return Tutorial(10); },
                ["Breakdown"] = Breakdown, ["Compare"] = Compare, ["PreviewImprove"] = PreviewImprove,
                ["PreviewFuse"] = PreviewFuse, ["Improve"] = Improve, ["Fuse"] = Fuse, ["AddGem"] = AddGem,
                ["EngraveGem"] = EngraveGem, ["GetOldMan"] = r => Seller(r, "oldman", "magatamas"),
                ["GetOldWoman"] = r => Seller(r, "oldwoman", "mons"), ["BuyEquipment"] = BuyEquipment,
                ["BuyEquipmentTutorial"] = r => { AddEquipment(Rule("tutorial_equipment_base_id"), 2); return Tutorial(26); },
                ["BuyEssence"] = r => BuyOffer(r, "product_essence_list", "mons", o => Add("essence", Num(o, "quantity"))),
                ["BuyPotion"] = r => BuyOffer(r, "product_usable_items_list", "mons", o => { AddUsableItem(Int(o, "usable_item_id"), Int(o, "quantity")); Progress(6, 1); }),
                ["BuyOmamoris"] = r => BuyOffer(r, "product_raid_ticket_list", "magatamas", o => Add("raid_tickets", Num(o, "quantity"))),
                ["BuyMons"] = r => BuyWithAttempts("buy_mons_price_list", "buy_mons_num_attemps", "max_purchase_mons", "mons", "mons"),
                ["BuyEnergy"] = r => BuyWithAttempts("buy_energy_price_list", "buy_energy_num_attemps", "max_purchase_daily_energy", "energy", "current_energy"),
                ["BuyMagatama"] = BuyMagatama, ["BuySubscription"] = BuySubscription,
                ["ReclaimDailyQuest"] = r => ReclaimDaily(Int(r, "id_quest"))[0].DeepClone(), ["ReclaimAllDailys"] = ReclaimAllDailys,
                ["ReclaimEnergy"] = r => ReclaimEnergy(true), ["ReclaimSubscription"] = r => ReclaimSubscription(Int(r, "id_subscription")),
                ["ReclaimPermanentQuest"] = r => ReclaimPermanent(Int(r, "id_quest"))[0].DeepClone(),
                ["ReclaimAllPermanent"] = r => new JsonObject { ["quest_list"] = ReclaimPermanent(null) },
            };
        }

        public void Start(int port)
        {
            Port = port;
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            loop = new Thread(Listen) { IsBackground = true, Name = "GameServer" };
            loop.Start();
        }

        public void Stop()
        {
            try { listener?.Stop(); listener?.Close(); } catch (ObjectDisposedException) { }
            listener = null;
        }

        void Listen()
        {
            HttpListener l = listener;
            while (l != null && l.IsListening)
            {
                HttpListenerContext context;
                try { context = l.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        void Answer(HttpListenerContext context)
        {
            int status = 200;
            string text;
            try
            {
                string name = context.Request.Url.AbsolutePath.Trim('/');
                string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                if (context.Request.HttpMethod != "POST" || !handlers.ContainsKey(name))
                {
                    status = 404;
                    text = new JsonObject { ["error"] = "no such request: " + name }.ToJsonString();
                }
                else
                {
                    lock (gate) text = Handle(name, string.IsNullOrWhiteSpace(body) ? new JsonObject() : JsonNode.Parse(body).AsObject());
                }
            }
            catch (Exception e)
            {
                status = 400;
                text = new JsonObject { ["error"] = e.Message }.ToJsonString();
            }
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            try
            {
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Runs one request against the state. A refusal changes nothing: the state is put back
        /// as it was.
        /// </summary>
        public string Handle(string name, JsonObject request)
        {
            lock (gate)
            {
                if (name != "Login" && (string)request["token"] != (string)player["token"])
                    return Reply("invalid token", null);
                string saved = state.ToJsonString();
                try
                {
                    return Reply(null, handlers[name](request));
                }
                catch (Refused refused)
                {
                    state = JsonNode.Parse(saved).AsObject();
                    return Reply(refused.Message, null);
                }
            }
        }

        string Reply(string error, JsonNode reply) =>
            new JsonObject { ["error"] = error, ["user"] = player.DeepClone(), ["reply"] = reply }.ToJsonString();

        class Refused : Exception { public Refused(string m) : base(m) { } }

        // ---------- helpers ----------
        static double Num(JsonNode o, string key) => ToNum(o?[key]);
        static double ToNum(JsonNode v) =>
            v != null && v.GetValueKind() == System.Text.Json.JsonValueKind.Number ? double.Parse(v.ToJsonString(), System.Globalization.CultureInfo.InvariantCulture) : 0;
        static int Int(JsonNode o, string key) => (int)Num(o, key);
        static bool Bool(JsonNode o, string key) => o?[key] != null && o[key].GetValueKind() == System.Text.Json.JsonValueKind.True;
        int Rule(string key) => Int(state["rules"], key);
        static JsonArray Arr(JsonNode o, string key) => o[key] as JsonArray ?? (JsonArray)(o[key] = new JsonArray());
        void Add(string key, double amount) => player[key] = Num(player, key) + amount;

        void Pay(string currency, double price)
        {
            if (Num(player, currency) < price) throw new Refused("not enough " + currency);
            Add(currency, -price);
        }

        static JsonObject Find(JsonArray list, string key, double id) =>
            list.OfType<JsonObject>().FirstOrDefault(o => Num(o, key) == id);

        JsonObject Need(JsonArray list, string key, double id, string what) =>
            Find(list, key, id) ?? throw new Refused("no such " + what + ": " + id);

        JsonArray Inventory => Arr(player, "inventory_equipment");

        JsonObject Equipment(double id) => Need(Inventory, "equipment_id", id, "equipment");

        IEnumerable<JsonObject> AllDungeonRows() =>
            state["acts"].AsArray().SelectMany(a => a["chapter_list"].AsArray()).SelectMany(c => c["dungeon_list"].AsArray()).OfType<JsonObject>();

        /// <summary>A new piece of that base and rarity, added to the inventory.</summary>
        JsonObject AddEquipment(int baseId, int rarityId)
        {
            JsonObject b = Need(state["equipment_bases"].AsArray(), "equipment_base_id", baseId, "equipment base");
            double id = Inventory.Select(o => Num(o, "equipment_id")).DefaultIfEmpty(0).Max() + 1;
            var piece = new JsonObject
            {
                ["equipment_id"] = id,
                ["equipment_base_id"] = baseId,
                ["equipment_base_name"] = b["equipment_base_name"]?.DeepClone(),
                ["equipment_type_id"] = b["equipment_type_id"]?.DeepClone(),
                ["equipment_type_name"] = b["equipment_type_name"]?.DeepClone(),
                ["equipment_set_id"] = b["equipment_set_id"]?.DeepClone(),
                ["equipment_rarity_id"] = rarityId,
                ["equipment_rarity_name"] = RarityName(rarityId),
                ["equipment_color_type_id"] = 1,
                ["equipment_level"] = 1,
                ["potential"] = 0,
                ["equipment_strength"] = b["equipment_strength"]?.DeepClone() ?? 0,
                ["equipment_defense"] = b["equipment_defense"]?.DeepClone() ?? 0,
                ["equipment_vitality"] = b["equipment_vitality"]?.DeepClone() ?? 0,
                // The gameplay strength and defence the client reads from the first child.
                ["equipment_strength_children"] = new JsonArray(new JsonObject { ["child_stat_id"] = 3, ["child_stat_name"] = "Strength", ["child_stat_quantity"] = b["equipment_strength"]?.DeepClone() ?? 0 }),
                ["equipment_defense_children"] = new JsonArray(new JsonObject { ["child_stat_id"] = 2, ["child_stat_name"] = "Defense", ["child_stat_quantity"] = b["equipment_defense"]?.DeepClone() ?? 0 }),
                // Two main magic stats, locked until the piece's rarity opens them.
                ["magic_main_stats"] = new JsonArray(new[] { 4, 5 }.Select(m => (JsonNode)new JsonObject
                {
                    ["magic_main_stat_id"] = m, ["quantity"] = 0, ["is_enable"] = false,
                    ["children"] = new JsonArray(new JsonObject { ["child_stat_id"] = m, ["child_stat_quantity"] = 0 }),
                }).ToArray()),
            };
            Inventory.Add(piece);
            return piece;
        }

        string RarityName(int rarityId)
        {
            JsonArray names = state["rarity_names"].AsArray();
            return rarityId >= 1 && rarityId <= names.Count ? (string)names[rarityId - 1] : "Common0";
        }

        int RandomBase() => Int(state["equipment_bases"].AsArray()[random.Next(state["equipment_bases"].AsArray().Count)], "equipment_base_id");

        JsonArray Clones(IEnumerable<JsonObject> items) => new JsonArray(items.Select(i => (JsonNode)i.DeepClone()).ToArray());

        void AddUsableItem(int id, int quantity)
        {
            JsonArray items = Arr(player, "inventory_usable_item");
            JsonObject item = Find(items, "id_usable_item", id);
            if (item == null)
            {
                item = Need(state["usable_items"].AsArray(), "id_usable_item", id, "usable item").DeepClone().AsObject();
                item["quantity"] = 0;
                items.Add(item);
            }
            item["quantity"] = Int(item, "quantity") + quantity;
            if (Int(item, "quantity") <= 0) items.Remove(item);
        }

        void AddExperience(double experience)
        {
            Add("total_experience_earned", experience);
            int perLevel = Rule("experience_per_level");
            if (perLevel > 0) player["level"] = 1 + (int)(Num(player, "total_experience_earned") / perLevel);
        }

        // ---------- login and lobby ----------
        JsonNode Login(JsonObject r)
        {
            player["token"] = Guid.NewGuid().ToString("N");
            player["last_session"] = DateTime.UtcNow.ToString("o");
            player["server_date_milliseconds"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString();
            return null;
        }

        JsonNode CompleteTutorial(JsonObject r) => Tutorial(Int(r, "order"));

        /// <summary>
        /// The player's tutorial step (the funnel order the login maps to a tutorial state). The
        /// tutorials' own requests move it on: the katana of the navigation tutorial leads to the
        /// equipment tutorial (9), its equip to the campaign tutorial (10), whose dungeon won leads
        /// to the magatama chest tutorial (12), the fuse tutorial's purchase to its armory step (26).
        /// </summary>
        JsonNode Tutorial(int order)
        {
            player["last_tutorial_funnel"] = new JsonObject { ["order"] = order };
            return null;
        }

        JsonNode ChangeUsername(JsonObject r)
        {
            string name = ((string)r["username"] ?? "").Trim();
            if (name.Length == 0) throw new Refused("empty username");
            player["username"] = name;
            return null;
        }

        JsonNode RedeemCode(JsonObject r)
        {
            JsonObject code = state["redeem_codes"].AsArray().OfType<JsonObject>()
                .FirstOrDefault(c => string.Equals((string)c["code"], (string)r["redeem_code"], StringComparison.OrdinalIgnoreCase));
            if (code == null) throw new Refused("not_found");
            if (Bool(code, "used")) throw new Refused("used");
            code["used"] = true;
            Add("mons", Num(code, "reward_mons"));
            Add("magatamas", Num(code, "reward_magatamas"));
            Add("essence", Num(code, "reward_essence"));
            var looted = Arr(code, "equipment_base_ids").Select(id => AddEquipment((int)ToNum(id), 2)).ToList();
            return new JsonObject
            {
                ["reward_mons"] = Num(code, "reward_mons"), ["reward_magatamas"] = Num(code, "reward_magatamas"),
                ["reward_essence"] = Num(code, "reward_essence"), ["equipment_looted"] = Clones(looted),
            };
        }

        // ---------- dungeons ----------
        JsonObject DungeonRow(int id) => AllDungeonRows().FirstOrDefault(d => Int(d, "id") == id) ?? throw new Refused("no such dungeon: " + id);

        JsonNode Dungeon(JsonObject r)
        {
            int id = Int(r, "id_dungeon");
            JsonObject dungeon = Need(state["dungeons"].AsArray(), "id", id, "dungeon");
            JsonObject row = AllDungeonRows().FirstOrDefault(d => Int(d, "id") == id);
            if (row != null)
            {
                if (Bool(row, "is_elite") && Int(row, "attempts") >= EliteAttempts) throw new Refused("no attempts left");
                if (Int(player, "current_energy") < Int(row, "energy")) throw new Refused("not enough energy");
                Add("current_energy", -Int(row, "energy"));
                if (Bool(row, "is_elite")) UseAttempts(row, 1);
            }
            JsonObject reply = dungeon.DeepClone().AsObject();
            reply["id_status"] = row == null ? 0 : Int(row, "id_status");
            return reply;
        }

        static bool Won(int status) => status >= 1 && status <= 3;

        /// <summary>
        /// An elite dungeon gives 3 attempts until they are reset; total_attempts counts every
        /// attempt used, and the reset's price goes by total_attempts / 3 (as the client shows it).
        /// </summary>
        const int EliteAttempts = 3;

        static void UseAttempts(JsonObject row, int quantity)
        {
            row["attempts"] = Int(row, "attempts") + quantity;
            row["total_attempts"] = Int(row, "total_attempts") + quantity;
        }

        JsonNode DungeonFinished(JsonObject r)
        {
            int status = Int(r, "id_status");
            JsonObject row = AllDungeonRows().FirstOrDefault(d => Int(d, "id") == Int(r, "id_dungeon"));
            if (row != null && Won(status) && (!Won(Int(row, "id_status")) || status > Int(row, "id_status")))
                row["id_status"] = status;
            foreach (JsonObject used in Arr(r, "usable_item_used_list").OfType<JsonObject>())
                AddUsableItem(Int(used, "id_usable_item"), -Int(used, "quantity"));
            // The client leaves the barrels' and chests' money out of its rewards and lists their type
            // ids: each pays the dungeon's chest reward as the client dropped it (a barrel of id 2 and
            // a coin chest mons, any other barrel and an essence chest essence).
            JsonObject dungeon = Find(state["dungeons"].AsArray(), "id", Int(r, "id_dungeon"));
            var items = dungeon?["floor_list"].AsArray().SelectMany(f => f["enemies"].AsArray()).OfType<JsonObject>().ToList() ?? new List<JsonObject>();
            var met = Arr(r, "dungeon_chest_type_id_list").Select(n => items.FirstOrDefault(e => Num(e, "id") == ToNum(n))).Where(e => e != null).ToList();
            int coins = met.Count(e => (string)e["asset_name"] == "ChestCoins" || (string)e["asset_name"] == "BarrelCoin" && Int(e, "id") == 2);
            int essences = met.Count(e => (string)e["asset_name"] == "ChestEssence" || (string)e["asset_name"] == "BarrelCoin" && Int(e, "id") != 2);
            var loot = Loot(Num(r, "reward_experience"), Num(r, "reward_mons") + coins * Num(dungeon, "chest_reward_mon"),
                Num(r, "reward_essence") + essences * Num(dungeon, "chest_reward_essence"));
            foreach (JsonObject e in Arr(r, "reward_equipment_list").OfType<JsonObject>())
                loot.Equipment.Add(AddEquipment(Int(e, "id_equipment_base") > 0 ? Int(e, "id_equipment_base") : RandomBase(), Math.Max(1, Int(e, "id_rarity"))));
            foreach (int rarity in Arr(r, "reward_dungeon_chest_equipment_rarity").Select(n => (int)ToNum(n)))
                loot.Equipment.Add(AddEquipment(RandomBase(), Math.Max(1, rarity)));
            foreach (int item in Arr(r, "reward_usable_item_list").Select(n => (int)ToNum(n)))
            {
                AddUsableItem(item, 1);
                loot.Items.Add(new JsonObject { ["id_usable_item"] = item, ["quantity"] = 1 });
            }
            foreach (var gem in Arr(r, "reward_gems_list").Select(n => (int)ToNum(n)).GroupBy(g => g))
                loot.Gems.Add(new JsonObject { ["gem_id"] = gem.Key, ["gem_quantity"] = gem.Count() });
            // The run sends whether it won a raid ticket (true or false).
            int tickets = Bool(r, "reward_raid_ticket") ? 1 : 0;
            Add("raid_tickets", tickets);
            if (tickets > 0) loot.Tickets.Add(new JsonObject { ["quantity"] = tickets });
            player["dungeon_finished_count"] = Int(player, "dungeon_finished_count") + 1;
            Progress(2, Int(r, "enemies_killed"));
            // The campaign tutorial (10, 11) ends with its dungeon won: on to the magatama chest tutorial.
            int order = Int(player["last_tutorial_funnel"], "order");
            if (Won(status) && (order == 10 || order == 11)) Tutorial(12);
            return new JsonObject { ["new_items_loot"] = loot.ToJson(this) };
        }

        class LootNode
        {
            public double Experience, Mons, Essence;
            public List<JsonObject> Equipment = new List<JsonObject>();
            public JsonArray Items = new JsonArray(), Gems = new JsonArray(), Tickets = new JsonArray();
            public JsonObject ToJson(Server s) => new JsonObject
            {
                ["reward_experience"] = Experience, ["reward_mons"] = Mons, ["reward_essence"] = Essence,
                ["new_reward_equipment_loot"] = s.Clones(Equipment), ["new_reward_usable_items_loot"] = Items,
                ["new_reward_gems_loot"] = Gems, ["new_raid_ticket_loot"] = Tickets,
            };
        }

        LootNode Loot(double experience, double mons, double essence)
        {
            AddExperience(experience);
            Add("mons", mons);
            Add("essence", essence);
            return new LootNode { Experience = experience, Mons = mons, Essence = essence };
        }

        /// <summary>
        /// Clears a dungeon cleared with 3 stars quantity times: each takes a raid ticket and the
        /// dungeon's energy (and an attempt of an elite one) and gives its rewards. The reply also
        /// holds the dungeon's row after the runs.
        /// </summary>
        JsonNode AutoResolve(JsonObject r)
        {
            JsonObject row = DungeonRow(Int(r, "id_dungeon"));
            int quantity = Int(r, "quantity");
            if (quantity < 1) throw new Refused("nothing to clear");
            if (Int(row, "id_status") != 3) throw new Refused("dungeon not cleared with 3 stars");
            if (Bool(row, "is_elite"))
            {
                if (Int(row, "attempts") + quantity > EliteAttempts) throw new Refused("no attempts left");
                UseAttempts(row, quantity);
            }
            Pay("raid_tickets", quantity);
            Pay("current_energy", quantity * Num(row, "energy"));
            var loot = Loot(quantity * Num(row, "reward_experience"), quantity * Num(row, "reward_mon"), quantity * Num(row, "reward_essence"));
            for (int i = 0; i < quantity; i++)
                foreach (JsonObject e in Arr(row, "reward_equipment_list").OfType<JsonObject>().Take(1))
                    loot.Equipment.Add(AddEquipment(Int(e, "id_equipment_base"), 1));
            return new JsonObject { ["new_items_loot"] = loot.ToJson(this), ["dungeon"] = row.DeepClone() };
        }

        JsonNode ResetAttempts(JsonObject r)
        {
            JsonObject row = DungeonRow(Int(r, "id_dungeon"));
            JsonArray prices = Arr(player, "dungeon_reset_price_list");
            if (!Bool(row, "is_elite") || Int(row, "attempts") < EliteAttempts) throw new Refused("attempts left");
            JsonObject price = prices.OfType<JsonObject>().LastOrDefault(p => Int(p, "num_attemps") == Int(row, "total_attempts") / EliteAttempts);
            Pay("magatamas", Num(price, "price"));
            row["attempts"] = 0;
            return row.DeepClone();
        }

        // ---------- cursed dungeon ----------
        JsonObject CursedFloor(int floor)
        {
            JsonObject dungeon = state["cursed"]["floor_dungeon"].DeepClone().AsObject();
            dungeon["id"] = 1000 + floor;
            // The client plays floor n from floor_list[n - 1] and ends at the list's last floor,
            // so the list holds every floor of the cursed dungeon.
            JsonNode template = dungeon["floor_list"][0];
            var floors = new JsonArray();
            for (int n = 1; n <= Int(state["cursed"], "floor_count"); n++)
            {
                JsonNode f = template.DeepClone();
                f["floor_number"] = n;
                floors.Add(f);
            }
            dungeon["floor_list"] = floors;
            return dungeon;
        }

        JsonObject CursedStatus()
        {
            JsonObject status = player["user_cursed_dungeon_status"] as JsonObject;
            if (status == null) player["user_cursed_dungeon_status"] = status = new JsonObject { ["account_last_cursed_dungeon_floor"] = 0 };
            status["current_session"] = new JsonArray(new JsonObject
            {
                ["equipment_list"] = new JsonArray(cursedChestRarities.Select(x => (JsonNode)new JsonObject { ["equipment_rarity_id"] = x }).ToArray()),
            });
            return status;
        }

        JsonNode GetCursedDungeon(JsonObject r)
        {
            cursedFloor = Math.Max(1, Int(r, "floor"));
            cursedMons = cursedEssence = 0;
            cursedChestRarities.Clear();
            player["has_cursed_dungeon_session"] = true;
            return new JsonObject
            {
                ["cursed_dungeon_resurrect_price_list"] = state["cursed"]["resurrect_price_list"].DeepClone(),
                ["user_cursed_dungeon_status"] = CursedStatus().DeepClone(),
                ["dungeon"] = CursedFloor(cursedFloor),
            };
        }

        JsonNode FinishFloorDungeon(JsonObject r)
        {
            if (!Bool(player, "has_cursed_dungeon_session")) throw new Refused("no cursed dungeon session");
            cursedMons += Num(r, "reward_mons");
            cursedEssence += Num(r, "reward_essence");
            cursedChestRarities.AddRange(Arr(r, "reward_dungeon_chest_equipment_rarity").Select(n => (int)ToNum(n)));
            foreach (JsonObject used in Arr(r, "usable_item_used_list").OfType<JsonObject>())
                AddUsableItem(Int(used, "id_usable_item"), -Int(used, "quantity"));
            JsonObject status = CursedStatus();
            if (Int(r, "is_win") != 1) return new JsonObject { ["dungeon"] = null };
            status["account_last_cursed_dungeon_floor"] = Math.Max(Int(status, "account_last_cursed_dungeon_floor"), cursedFloor);
            cursedFloor++;
            return new JsonObject { ["dungeon"] = CursedFloor(cursedFloor) };
        }

        JsonNode ReclaimCursed(JsonObject r)
        {
            if (!Bool(player, "has_cursed_dungeon_session")) throw new Refused("no cursed dungeon session");
            Add("mons", cursedMons);
            Add("essence", cursedEssence);
            var looted = cursedChestRarities.Select(x => AddEquipment(RandomBase(), Math.Max(1, x))).ToList();
            // The session's own chest: three pieces of the data's rarity, as the chest scene opens them.
            var chest = Enumerable.Range(0, 3).Select(i => AddEquipment(RandomBase(), Int(state["cursed"], "chest_equipment_rarity_id"))).ToList();
            var reply = new JsonObject
            {
                ["cursed_dungeon_session_mon"] = cursedMons, ["cursed_dungeon_session_essence"] = cursedEssence,
                ["equipment_looted_by_dungeon_chest"] = Clones(looted), ["equipment_looted_by_cursed_dungeon_chest"] = Clones(chest),
            };
            cursedMons = cursedEssence = 0;
            cursedChestRarities.Clear();
            player["has_cursed_dungeon_session"] = false;
            player["cursed_dungeon_has_done_today"] = true;
            CursedStatus()["current_session"] = new JsonArray();
            return reply;
        }

        JsonNode BuyResurrect(JsonObject r)
        {
            if (!Bool(player, "has_cursed_dungeon_session")) throw new Refused("no cursed dungeon session");
            JsonArray prices = state["cursed"]["resurrect_price_list"].AsArray();
            // The price of floor n (counted from 1) is the list's entry n - 1, as the client shows it.
            Pay("magatamas", Num(prices[Math.Min(cursedFloor - 1, prices.Count - 1)], "price"));
            return null;
        }

        // ---------- chests ----------
        JsonNode ReclaimChapter(JsonObject r)
        {
            JsonArray waiting = Arr(player, "chapter_with_chest_unreclaimed_list");
            JsonObject chapter = Need(waiting, "chapter_id", Int(r, "chapter_id"), "chapter chest");
            waiting.Remove(chapter);
            var looted = Enumerable.Range(0, 3).Select(i => AddEquipment(RandomBase(), 2)).ToList();
            return new JsonObject { ["equipment_looted"] = Clones(looted) };
        }

        /// <summary>
        /// Buys quantity chests (1, 10 or 25) at their mons price, or their magatama price when
        /// they have none, or claims a free one; each chest holds three pieces.
        /// </summary>
        JsonNode GetDropBuyChest(JsonObject r)
        {
            JsonObject chest = Need(state["chest_store"]["product_chest_list"].AsArray(), "id", Int(r, "product_chest_id"), "chest");
            int quantity = Int(r, "quantity");
            if (quantity != 1 && quantity != 10 && quantity != 25) throw new Refused("quantity must be 1, 10 or 25");
            if (Bool(r, "is_free"))
            {
                if (!Bool(chest, "has_free_option") || quantity != 1 || Int(chest, "count_daily_free_attemps") >= Int(chest, "max_daily_free_attemps"))
                    throw new Refused("no free chest left");
                chest["count_daily_free_attemps"] = Int(chest, "count_daily_free_attemps") + 1;
                player["has_free_chest_unreclaimed"] = false;
            }
            else
            {
                string suffix = quantity == 1 ? "" : "_x" + quantity;
                double mons = Num(chest, "mons_price" + suffix);
                if (mons > 0) Pay("mons", mons);
                else Pay("magatamas", Num(chest, "magatama_price" + suffix));
            }
            int min = Math.Max(1, Int(chest, "min_id_equipment_rarity"));
            var looted = new List<JsonObject>();
            for (int i = 0; i < quantity * 3; i++)
            {
                int rarity = i % 3 == 0 && Int(chest, "guaranteed_id_equipment_rarity") > 0 ? Int(chest, "guaranteed_id_equipment_rarity") : min + random.Next(2);
                looted.Add(AddEquipment(RandomBase(), rarity));
            }
            return new JsonObject { ["equipment_looted"] = Clones(looted) };
        }

        // ---------- equipment ----------
        JsonNode Equip(JsonObject r)
        {
            double id = Num(r, "id_equipment");
            int type = Int(r, "id_equipment_type");
            if (id != -1 && Int(Equipment(id), "equipment_type_id") != type) throw new Refused("piece is not of that slot");
            JsonArray equipped = Arr(player, "equipment_equipped");
            JsonObject slot = Find(equipped, "id_equipment_type", type);
            if (slot == null) equipped.Add(slot = new JsonObject { ["id_equipment_type"] = type });
            slot["id_equipment"] = id;
            return null;
        }

        bool IsEquipped(double id) => Arr(player, "equipment_equipped").OfType<JsonObject>().Any(s => Num(s, "id_equipment") == id);

        JsonNode Breakdown(JsonObject r)
        {
            var ids = Arr(r, "id_equipment_list").Select(ToNum).ToList();
            if (ids.Count == 0) throw new Refused("nothing to break");
            foreach (double id in ids)
            {
                JsonObject piece = Equipment(id);
                if (IsEquipped(id)) throw new Refused("piece is equipped: " + id);
                Add("essence", Rule("breakdown_essence_per_rarity") * Int(piece, "equipment_rarity_id"));
                Inventory.Remove(piece);
            }
            return null;
        }

        JsonNode Compare(JsonObject r)
        {
            Equipment(Num(r, "id_equipment"));
            if (Num(r, "id_equipment_equipped") != -1) Equipment(Num(r, "id_equipment_equipped"));
            return null;
        }

        /// <summary>The piece's stats as they would be at that level (a plain linear rule).</summary>
        JsonObject StatsAt(JsonObject piece, int level, int rarity)
        {
            double scale = (1 + 0.1 * (level - 1)) * (1 + 0.2 * (rarity - 1)) / ((1 + 0.1 * (Int(piece, "equipment_level") - 1)) * (1 + 0.2 * (Int(piece, "equipment_rarity_id") - 1)));
            JsonObject s = piece.DeepClone().AsObject();
            s["equipment_level"] = level;
            s["equipment_rarity_id"] = rarity;
            foreach (string key in new[] { "equipment_strength", "equipment_defense", "equipment_vitality", "child_vitality" })
                s[key] = Math.Round(Num(piece, key) * scale, key == "child_vitality" ? 2 : 0);
            return s;
        }

        int LevelCap(int rarity) => Rule("level_cap_per_rarity") * rarity;

        JsonObject MaxStat() => Arr(player, "max_stat_list").OfType<JsonObject>().FirstOrDefault()?.DeepClone().AsObject() ?? new JsonObject();

        JsonNode PreviewImprove(JsonObject r)
        {
            JsonObject piece = Equipment(Num(r, "id_equipment"));
            int rarity = Int(piece, "equipment_rarity_id");
            return new JsonObject
            {
                ["max_stat"] = MaxStat(),
                ["preview_equipment_improve_list"] = new JsonArray(Enumerable.Range(1, LevelCap(rarity)).Select(l => (JsonNode)StatsAt(piece, l, rarity)).ToArray()),
                ["preview_equipment_improve_max_level_list"] = new JsonObject
                {
                    ["preview_equipment_fuse_list"] = new JsonArray(Enumerable.Range(1, Rule("max_rarity_id")).Select(x => (JsonNode)StatsAt(piece, LevelCap(x), x)).ToArray()),
                },
            };
        }

        JsonNode PreviewFuse(JsonObject r)
        {
            JsonObject piece = Equipment(Num(r, "id_equipment"));
            int level = Int(piece, "equipment_level");
            var rarities = Enumerable.Range(1, Rule("max_rarity_id")).ToList();
            return new JsonObject
            {
                ["max_stat"] = MaxStat(),
                ["preview_equipment_with_current_level"] = new JsonObject { ["preview_equipment_fuse_list"] = new JsonArray(rarities.Select(x => (JsonNode)StatsAt(piece, level, x)).ToArray()) },
                ["preview_equipment_with_max_rarity_level"] = new JsonObject { ["preview_equipment_fuse_list"] = new JsonArray(rarities.Select(x => (JsonNode)StatsAt(piece, LevelCap(x), x)).ToArray()) },
            };
        }

        /// <summary>
        /// Raises a piece to level_desired, up to its rarity's level cap, with
        /// current_experience_desired kept toward the next level: essence for each level's price
        /// less the experience already kept, plus the experience desired; or, with
        /// pay_with_magatamas, the next level for the missing experience in magatamas.
        /// </summary>
        JsonNode Improve(JsonObject r)
        {
            JsonObject piece = Equipment(Num(r, "id_equipment"));
            int level = Int(piece, "equipment_level"), desired = Int(r, "level_desired");
            double experience = Num(r, "current_experience_desired");
            if (desired > LevelCap(Int(piece, "equipment_rarity_id"))) throw new Refused("level cap reached");
            if (Int(r, "pay_with_magatamas") == 1)
            {
                if (desired <= level) throw new Refused("level already reached");
                Pay("magatamas", Math.Ceiling(experience * Num(player, "value_conversion_essence_to_magatama")));
                experience = 0;
            }
            else
            {
                double cost = Rule("improve_essence_per_level") * (desired - level) - Num(piece, "current_experience") + experience;
                if (cost <= 0) throw new Refused("level already reached");
                Pay("essence", cost);
            }
            JsonObject improved = StatsAt(piece, desired, Int(piece, "equipment_rarity_id"));
            foreach (var p in improved.ToList()) piece[p.Key] = p.Value?.DeepClone();
            piece["current_experience"] = experience;
            Progress(5, 1);
            return null;
        }

        JsonNode Fuse(JsonObject r)
        {
            double id = Num(r, "id_equipment_to_fuse");
            JsonObject piece = Equipment(id);
            int rarity = Int(piece, "equipment_rarity_id");
            if (rarity >= Rule("max_rarity_id")) throw new Refused("highest rarity reached");
            foreach (string key in new[] { "id_equipment_to_sacrifice_1", "id_equipment_to_sacrifice_2" })
            {
                double s = Num(r, key);
                if (s == -1) continue;
                if (s == id) throw new Refused("a piece cannot be fused with itself");
                JsonObject sacrificed = Equipment(s);
                if (IsEquipped(s)) throw new Refused("piece is equipped: " + s);
                Inventory.Remove(sacrificed);
            }
            JsonObject fused = StatsAt(piece, Int(piece, "equipment_level"), rarity + 1);
            fused["equipment_rarity_name"] = RarityName(rarity + 1);
            foreach (var p in fused.ToList()) piece[p.Key] = p.Value?.DeepClone();
            return null;
        }

        JsonObject Gem(double id) => Need(Arr(player, "inventory_gem"), "id_gem", id, "gem");

        JsonNode AddGem(JsonObject r)
        {
            double piece = Num(r, "id_equipment");
            Equipment(piece);
            foreach (JsonObject g in Arr(player, "inventory_gem").OfType<JsonObject>().Where(g => Num(g, "id_equipment") == piece).ToList())
                g["id_equipment"] = -1;
            Gem(Num(r, "id_gem"))["id_equipment"] = piece;
            return null;
        }

        JsonNode EngraveGem(JsonObject r)
        {
            JsonObject gem = Gem(Num(r, "id_gem"));
            if (Num(gem, "id_equipment") != Num(r, "id_equipment")) throw new Refused("gem is not in that piece");
            int desired = Int(r, "level_desired");
            if (desired != Int(gem, "level") + 1) throw new Refused("one level at a time");
            Pay("mons", Rule("engrave_mons_per_level") * Int(gem, "level"));
            gem["level"] = desired;
            // Each level adds one to the gem's stats, as the engrave screen shows it ("+ 1").
            foreach (JsonObject child in Arr(gem, "children_stat").OfType<JsonObject>())
                child["child_stat_quantity"] = Num(child, "child_stat_quantity") + 1;
            return null;
        }

        // ---------- sellers and purchases ----------
        /// <summary>
        /// A seller's stock; reset 1 pays next_reset_price and puts every offer back on sale.
        /// </summary>
        JsonNode Seller(JsonObject r, string seller, string currency)
        {
            JsonObject store = state[seller].AsObject();
            if (Int(r, "reset") == 1)
            {
                Pay(currency, Num(store, "next_reset_price"));
                store["num_resets"] = Int(store, "num_resets") + 1;
                foreach (var list in store.Where(p => p.Value is JsonArray).Select(p => p.Value.AsArray()))
                    foreach (JsonObject offer in list.OfType<JsonObject>())
                        offer["is_purchased"] = offer["is_purchased"]?.GetValueKind() == System.Text.Json.JsonValueKind.Number ? 0 : false;
            }
            return store.DeepClone();
        }

        static bool Purchased(JsonObject offer) =>
            offer["is_purchased"]?.GetValueKind() == System.Text.Json.JsonValueKind.Number ? Int(offer, "is_purchased") != 0 : Bool(offer, "is_purchased");

        static void MarkPurchased(JsonObject offer) =>
            offer["is_purchased"] = offer["is_purchased"]?.GetValueKind() == System.Text.Json.JsonValueKind.Number ? 1 : true;

        JsonNode BuyOffer(JsonObject r, string list, string currency, Action<JsonObject> give)
        {
            JsonObject offer = state["oldwoman"][list].AsArray().OfType<JsonObject>()
                .FirstOrDefault(o => Int(o, "id") == Int(r, "id_product") && Int(o, "slot") == Int(r, "slot"))
                ?? throw new Refused("no such offer");
            if (Purchased(offer)) throw new Refused("already bought");
            Pay(currency, Num(offer, "price"));
            MarkPurchased(offer);
            give(offer);
            return null;
        }

        JsonNode BuyEquipment(JsonObject r)
        {
            double id = Num(r, "id_equipment");
            JsonObject offer = state["oldman"]["product_equipment_wanted_list"].AsArray().OfType<JsonObject>()
                .FirstOrDefault(o => Arr(o, "equipment").OfType<JsonObject>().Any(e => Num(e, "equipment_id") == id))
                ?? throw new Refused("no such offer");
            if (Purchased(offer)) throw new Refused("already bought");
            Pay("magatamas", Num(offer, "price"));
            MarkPurchased(offer);
            JsonObject sold = Arr(offer, "equipment").OfType<JsonObject>().First();
            JsonObject piece = AddEquipment(Int(sold, "equipment_base_id"), Int(sold, "equipment_rarity_id"));
            foreach (var p in sold.ToList()) if (p.Key != "equipment_id") piece[p.Key] = p.Value?.DeepClone();
            return null;
        }

        JsonNode BuyWithAttempts(string priceList, string attemptsKey, string capKey, string amountKey, string target)
        {
            int attempts = Int(player, attemptsKey);
            JsonArray prices = Arr(player, priceList);
            if (attempts >= Int(player["vip"], capKey) || attempts >= prices.Count) throw new Refused("no purchases left today");
            Pay("magatamas", Num(prices[attempts], "price"));
            Add(target, Num(prices[attempts], amountKey));
            player[attemptsKey] = attempts + 1;
            return null;
        }

        JsonNode BuyMagatama(JsonObject r)
        {
            JsonObject pack = Need(player["in_app_purchase_list"]["product_magatama_list"].AsArray(), "id", Int(r, "id_product"), "magatama pack");
            if (!BillingPays) throw new Refused("unpaid");
            Add("magatamas", Num(pack, "total_quantity"));
            Add("vip_points", Num(pack, "vip_points"));
            return null;
        }

        JsonNode BuySubscription(JsonObject r)
        {
            JsonObject product = Need(player["in_app_purchase_list"]["product_subscription_list"].AsArray(), "id", Int(r, "id_product"), "subscription");
            if (Bool(product, "is_buyed")) throw new Refused("already bought");
            if (!BillingPays) throw new Refused("unpaid");
            product["is_buyed"] = true;
            product["remaining_days"] = Int(product, "days");
            Add("vip_points", Num(product, "vip_points"));
            Add("magatamas", Num(product, "bonus"));
            JsonObject daily = product.DeepClone().AsObject();
            daily["is_reclaimed_today"] = false;
            Arr(player["daily_list"], "daily_subscription_list").Add(daily);
            return null;
        }

        // ---------- quests ----------
        /// <summary>
        /// The daily quest of that id (the client's ids: 2 enemies, 5 improves, 6 potions bought)
        /// counts amount more, up to its target, where it completes.
        /// </summary>
        void Progress(int id, int amount)
        {
            JsonObject q = Find(Arr(player["daily_list"], "daily_quest_list"), "id", id);
            if (q == null || Bool(q, "is_completed")) return;
            q["progress_counter"] = Math.Min(Int(q, "progress_counter") + amount, Int(q, "min_progress_counter"));
            q["is_completed"] = Int(q, "progress_counter") >= Int(q, "min_progress_counter");
            UpdateDailyFlag();
        }

        /// <summary>Claims the completed, unclaimed daily quests (that one, or all); replies the claimed ones.</summary>
        JsonArray ReclaimDaily(int? id)
        {
            var quests = Arr(player["daily_list"], "daily_quest_list").OfType<JsonObject>()
                .Where(q => (id == null || Int(q, "id") == id) && Bool(q, "is_completed") && !Bool(q, "is_reclaimed")).ToList();
            if (quests.Count == 0 && id != null) throw new Refused("nothing to claim");
            foreach (JsonObject q in quests)
            {
                q["is_reclaimed"] = true;
                AddExperience(Num(q, "reward_experience"));
                Add("magatamas", Num(q, "reward_magatamas"));
            }
            UpdateDailyFlag();
            return Clones(quests);
        }

        /// <summary>
        /// Claims every completed daily quest, the energy gift open now and the bought
        /// subscriptions not claimed today; replies what it claimed (a DailyListModel).
        /// </summary>
        JsonNode ReclaimAllDailys(JsonObject r)
        {
            var claimed = new JsonObject
            {
                ["daily_quest_list"] = ReclaimDaily(null),
                ["daily_reclaim_energy_list"] = new JsonArray(),
                ["daily_subscription_list"] = new JsonArray(),
            };
            JsonNode gift = ReclaimEnergy(false);
            if (gift != null) claimed["daily_reclaim_energy_list"].AsArray().Add(gift);
            foreach (JsonObject s in Arr(player["daily_list"], "daily_subscription_list").OfType<JsonObject>().ToList())
                if (Bool(s, "is_buyed") && !Bool(s, "is_reclaimed_today"))
                    claimed["daily_subscription_list"].AsArray().Add(ReclaimSubscription(Int(s, "id")));
            if (claimed.All(l => l.Value.AsArray().Count == 0)) throw new Refused("nothing to claim");
            UpdateDailyFlag();
            return claimed;
        }

        /// <summary>
        /// A daily quest, the energy gift open now or a bought subscription waits to be claimed.
        /// </summary>
        void UpdateDailyFlag()
        {
            JsonNode daily = player["daily_list"];
            player["has_daily_unreclaimed"] = Arr(daily, "daily_quest_list").OfType<JsonObject>().Any(q => Bool(q, "is_completed") && !Bool(q, "is_reclaimed"))
                || OpenGift() != null
                || Arr(daily, "daily_subscription_list").OfType<JsonObject>().Any(s => Bool(s, "is_buyed") && !Bool(s, "is_reclaimed_today"));
        }

        /// <summary>The unclaimed energy gift whose hours ("HH:mm") hold the server's hour.</summary>
        JsonObject OpenGift()
        {
            int hour = DateTime.Now.Hour;
            return Arr(player["daily_list"], "daily_reclaim_energy_list").OfType<JsonObject>().FirstOrDefault(g =>
                !Bool(g, "is_reclaimed") && int.Parse(((string)g["min_hour"]).Split(':')[0]) <= hour && hour < int.Parse(((string)g["max_hour"]).Split(':')[0]));
        }

        /// <summary>Claims the open energy gift; without one, refuses when required, else replies null.</summary>
        JsonNode ReclaimEnergy(bool required)
        {
            JsonObject gift = OpenGift();
            if (gift == null)
            {
                if (required) throw new Refused("no energy gift now");
                return null;
            }
            gift["is_reclaimed"] = true;
            Add("current_energy", Rule("energy_gift"));
            UpdateDailyFlag();
            return gift.DeepClone();
        }

        JsonNode ReclaimSubscription(int id)
        {
            JsonObject daily = Need(Arr(player["daily_list"], "daily_subscription_list"), "id", id, "subscription");
            if (!Bool(daily, "is_buyed") || Bool(daily, "is_reclaimed_today")) throw new Refused("nothing to claim");
            daily["is_reclaimed_today"] = true;
            Add("magatamas", Num(daily, "daily_gems_quantity"));
            UpdateDailyFlag();
            return daily.DeepClone();
        }

        /// <summary>Claims the completed permanent missions (that one, or all); replies the claimed ones.</summary>
        JsonArray ReclaimPermanent(int? id)
        {
            var quests = state["quests"].AsArray().OfType<JsonObject>()
                .Where(q => (id == null || Int(q, "id") == id) && Bool(q, "is_complete")).ToList();
            if (quests.Count == 0) throw new Refused("nothing to claim");
            JsonArray claimed = Clones(quests);
            foreach (JsonObject q in quests)
            {
                // The mission starts again at its next step, not completed.
                q["is_complete"] = false;
                AddExperience(Num(q, "reward_experience"));
                Add("magatamas", Num(q, "reward_magatamas"));
                Add("mons", Num(q, "reward_mons"));
                Add("raid_tickets", Num(q, "reward_raid_ticket_quantity"));
            }
            player["has_quest_unreclaimed"] = state["quests"].AsArray().OfType<JsonObject>().Any(q => Bool(q, "is_complete"));
            return claimed;
        }
    }
}
