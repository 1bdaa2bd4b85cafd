// Stand-in of the game's server: the handshake, the login, the configs (read from Data/*.json) and the
// player's state (currencies, characters, chest slots, missions), changed by the player's actions; analytics records have their hash checked.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Hashing;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Server
    {
        static readonly Dictionary<int, string> ConfigFiles = new Dictionary<int, string>
        {
            { 161, "characters.json" }, { 162, "chests.json" }, { 163, "economy.json" }, { 164, "powers.json" },
            { 165, "skills.json" }, { 166, "market.json" }, { 167, "powerweights.json" }, { 168, "missions.json" }
        };

        readonly Dictionary<int, string> configs = new Dictionary<int, string>();
        readonly List<User> users = new List<User>();
        JsonArray characters, chestList, chestRarities, chestContents, bundles, missions;
        int quickOpenSeconds;

        void LoadData()
        {
            foreach (var file in ConfigFiles)
            {
                configs[file.Key] = File.ReadAllText(Path.Combine(DataFolder, file.Value));
            }
            characters = Config(161)["characterlist"].AsArray();
            JsonNode chests = Config(162);
            chestList = chests["chestlist"].AsArray();
            chestRarities = chests["chestraritylist"].AsArray();
            chestContents = chests["chestcontent"].AsArray();
            quickOpenSeconds = (int)Config(163)["quickopen"]["second"];
            bundles = Config(166)["bundle"].AsArray();
            missions = Config(168)["missions"].AsArray();
        }

        JsonNode Config(int action) => JsonNode.Parse(configs[action]);

        void Handle(Client c, int action, byte[] data, JsonNode request)
        {
            if (action == (int)Protocol.Handshake)
            {
                c.Send(Protocol.Handshake);
                return;
            }
            if (action == (int)Protocol.Login)
            {
                Login(c, request);
                return;
            }
            if (c.User == null)
            {
                return;
            }
            if (configs.ContainsKey(action))
            {
                c.Send(action, 3, Encoding.ASCII.GetBytes(configs[action]));
                return;
            }
            User user = c.User;
            switch ((Protocol)action)
            {
                case Protocol.AnalyticsRecord:
                    user.Records++;
                    bool right = HashRight(data, (string)request["Hash"]);
                    Log("analytics " + request["Group"] + "/" + request["SubGroup"] + ": hash " + (right ? "right" : "wrong"));
                    c.Send(Protocol.AnalyticsRecord, right ? Ok() : Error(0));
                    break;
                case Protocol.ChangeName:
                    ChangeName(c, (string)request["newusername"]);
                    break;
                case Protocol.TutorialDone:
                    string name = (string)request["name"];
                    if (!user.Tutorials.Contains(name))
                    {
                        user.Tutorials.Add(name);
                    }
                    break;
                case Protocol.UserInfo:
                    c.Send(Protocol.UserInfo, UserInfo(user));
                    break;
                case Protocol.ChestSlots:
                    c.Send(Protocol.ChestSlots, ChestSlots(user));
                    break;
                case Protocol.ActivateChest:
                    ActivateChest(c, (int)request["slotid"]);
                    break;
                case Protocol.OpenChest:
                case Protocol.OpenChestWithDiamond:
                    OpenChest(c, (Protocol)action, (int)request["slotid"]);
                    break;
                case Protocol.BuyBundle:
                    BuyBundle(c, request);
                    break;
                case Protocol.Inventory:
                    c.Send(Protocol.Inventory, Inventory(user));
                    break;
                case Protocol.UpgradeCharacter:
                    UpgradeCharacter(c, (int)request["productid"]);
                    break;
                case Protocol.SelectCharacter:
                    int id = (int)request["characterid"];
                    bool owned = user.Cards.TryGetValue(id, out Card card) && card.Level > 0;
                    if (owned)
                    {
                        user.CharacterId = id;
                    }
                    c.Send(Protocol.SelectCharacter, owned ? Ok() : Error(0));
                    break;
                case Protocol.PlayerMissions:
                    c.Send(Protocol.PlayerMissions, PlayerMissions(user));
                    break;
                case Protocol.MissionReward:
                    MissionReward(c, (int)request["missionid"]);
                    break;
                default:
                    HandleRoom(c, (Protocol)action, data, request);
                    break;
            }
        }

        /// <summary>Whether an analytics record's Hash is the XXH32 of the record as sent but with Hash unset (null), as the client hashes it.</summary>
        static bool HashRight(byte[] record, string hash)
        {
            string unset = Encoding.ASCII.GetString(record).Replace("\"Hash\":\"" + hash + "\"", "\"Hash\":null");
            return XxHash32.HashToUInt32(Encoding.ASCII.GetBytes(unset)).ToString() == hash;
        }

        static JsonObject Ok() => new JsonObject { ["status"] = "ok" };

        static JsonObject Error(int code) => new JsonObject { ["status"] = "error", ["errcode"] = code };

        static string Time(DateTime time) => time.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ");

        /// <summary>
        /// Request (format 4): {username, password, devicetype, appVersion, serviceid, idfaid}; an unknown or empty
        /// username makes a new account. Reply (format 4): the client's LoginDataTemplate plus "versions", the
        /// version of each config by its action number.
        /// </summary>
        void Login(Client c, JsonNode request)
        {
            if (request == null || request["devicetype"] == null || request["appVersion"] == null)
            {
                c.Send((int)Protocol.Login, 4, Encrypt(Error(1).ToJsonString()));
                return;
            }
            string name = (string)request["username"];
            User user = users.Find(u => u.Name == name && !string.IsNullOrEmpty(name));
            if (user == null)
            {
                user = new User { Id = 1000 + users.Count + 1 };
                user.Name = "Guest" + user.Id;
                foreach (JsonNode character in characters)
                {
                    int id = (int)character["id"];
                    user.Cards[id] = new Card { Level = id == user.CharacterId ? 1 : 0 };
                }
                user.Slots[0] = new Slot { ChestId = 2, ActivatedTime = DateTime.UtcNow };
                user.Slots[2] = new Slot { ChestId = 2, ActivatedTime = DateTime.UtcNow };
                for (int i = 0; i < RacesWon; i++)
                {
                    CountMissions(user, true);
                }
                users.Add(user);
            }
            user.ServiceId = (string)request["serviceid"] ?? user.ServiceId;
            user.IdfaId = (string)request["idfaid"] ?? user.IdfaId;
            string lastLogin = Time(user.LastLogin);
            user.LastLogin = DateTime.UtcNow;
            user.SessionId++;
            c.User = user;

            var tutorials = new JsonArray();
            foreach (string tutorial in user.Tutorials)
            {
                tutorials.Add(new JsonObject { ["complate"] = true, ["tutorial"] = tutorial });
            }
            var versions = new JsonObject();
            foreach (int action in ConfigFiles.Keys)
            {
                versions[action.ToString()] = (uint)Config(action)["version"];
            }
            var reply = new JsonObject
            {
                ["status"] = "ok",
                ["username"] = user.Name,
                ["result"] = new JsonObject
                {
                    ["country"] = "XX", ["email"] = "", ["id"] = user.Id, ["lastlogin"] = lastLogin,
                    ["startdate"] = Time(user.StartDate), ["sessionid"] = user.SessionId, ["username"] = user.Name,
                    ["usernamechanged"] = user.NameChanged, ["serviceid"] = user.ServiceId, ["idfaid"] = user.IdfaId,
                    ["datas"] = new JsonObject
                    {
                        ["characterid"] = user.CharacterId, ["characterlevel"] = user.CharacterLevel,
                        ["levels"] = Selo(user), ["elos"] = new JsonObject { ["rating"] = user.Rating },
                        ["tutorials"] = tutorials
                    }
                },
                ["versions"] = versions
            };
            c.Send((int)Protocol.Login, 4, Encrypt(reply.ToJsonString()));
            BroadcastOnlineCounts();
        }

        static JsonObject Selo(User user) => new JsonObject { ["car"] = user.Selo[2], ["rope"] = user.Selo[1], ["run"] = user.Selo[0] };

        /// <summary>A name has 3 to 11 characters (errcode 15) and no other player has it (errcode 16).</summary>
        void ChangeName(Client c, string name)
        {
            if (string.IsNullOrEmpty(name) || name.Length < 3 || name.Length > 11)
            {
                c.Send(Protocol.ChangeName, Error(15));
            }
            else if (users.Exists(u => u.Name == name && u != c.User))
            {
                c.Send(Protocol.ChangeName, Error(16));
            }
            else
            {
                c.User.Name = name;
                c.User.NameChanged = true;
                c.Send(Protocol.ChangeName, new JsonObject { ["status"] = "ok", ["username"] = name });
            }
        }

        static JsonObject UserInfo(User user) => new JsonObject
        {
            ["status"] = "ok", ["username"] = user.Name, ["level"] = 1 + user.Races / 5, ["gold"] = user.Gold,
            ["diamond"] = user.Diamond, ["wheel"] = user.Wheel, ["shoe"] = user.Shoe, ["hook"] = user.Hook,
            ["characterid"] = user.CharacterId, ["characterlevel"] = user.CharacterLevel, ["rating"] = user.Rating,
            ["selo"] = Selo(user)
        };

        JsonObject Inventory(User user)
        {
            var inventory = new JsonArray();
            foreach (JsonNode character in characters)
            {
                int id = (int)character["id"];
                Card card = user.Cards[id];
                inventory.Add(new JsonObject
                {
                    ["cardid"] = id, ["level"] = card.Level, ["status"] = card.Level > 0 ? 1 : 0,
                    ["currentvalue"] = card.Count, ["targetvalue"] = LevelValue(character, card.Level + 1, "cardSize")
                });
            }
            return new JsonObject { ["status"] = "ok", ["inventory"] = inventory };
        }

        /// <summary>A number of a character's level entry (the config keeps them as strings); 0 past the last level.</summary>
        static int LevelValue(JsonNode character, int level, string key)
        {
            JsonNode entry = character["levels"].AsArray().FirstOrDefault(l => (int)l["level"] == level);
            return entry == null ? 0 : int.Parse((string)entry[key]);
        }

        /// <summary>The next level needs that level's cardSize in cards and its upgradeGoldValue in gold.</summary>
        void UpgradeCharacter(Client c, int id)
        {
            User user = c.User;
            JsonNode character = characters.FirstOrDefault(ch => (int)ch["id"] == id);
            if (character == null)
            {
                c.Send(Protocol.UpgradeCharacter, Error(0));
                return;
            }
            Card card = user.Cards[id];
            int next = card.Level + 1;
            int cards = LevelValue(character, next, "cardSize");
            int gold = LevelValue(character, next, "upgradeGoldValue");
            if (next > character["levels"].AsArray().Count || card.Count < cards || user.Gold < gold)
            {
                c.Send(Protocol.UpgradeCharacter, Error(card.Count < cards ? 41 : 31));
                return;
            }
            card.Level = next;
            card.Count -= cards;
            user.Gold -= gold;
            c.Send(Protocol.UpgradeCharacter, new JsonObject { ["status"] = "ok", ["level"] = next, ["gold"] = user.Gold });
        }

        int LockSeconds(int chestId)
        {
            JsonNode chest = chestList.First(ch => (int)ch["id"] == chestId);
            return (int)chestRarities.First(r => (int)r["id"] == (int)chest["rarityid"])["locksecond"];
        }

        bool Unlocked(Slot slot) => slot.ChestId > 0 && slot.Active && DateTime.UtcNow >= slot.ActivatedTime.AddSeconds(LockSeconds(slot.ChestId));

        JsonObject SlotJson(int id, Slot slot)
        {
            bool unlocked = Unlocked(slot);
            return new JsonObject
            {
                ["id"] = id, ["status"] = slot.ChestId > 0 ? "full" : "empty", ["chestid"] = slot.ChestId,
                ["enable"] = unlocked, ["active"] = slot.Active && !unlocked,
                // A chest not yet activated is reported as activated now, so the game reads its full lock time.
                ["activatedtime"] = Time(slot.Active ? slot.ActivatedTime : DateTime.UtcNow)
            };
        }

        JsonObject ChestSlots(User user)
        {
            var slots = new JsonArray();
            for (int i = 0; i < user.Slots.Length; i++)
            {
                slots.Add(SlotJson(i + 1, user.Slots[i]));
            }
            return new JsonObject
            {
                ["status"] = "ok", ["now"] = Time(DateTime.UtcNow), ["freeslot"] = SlotJson(0, user.FreeSlot), ["gameslot"] = slots
            };
        }

        /// <summary>Only one slot unlocks at a time.</summary>
        void ActivateChest(Client c, int slotId)
        {
            User user = c.User;
            Slot slot = slotId >= 1 && slotId <= user.Slots.Length ? user.Slots[slotId - 1] : null;
            if (slot == null || slot.ChestId == 0 || slot.Active || user.Slots.Any(s => s.Active && !Unlocked(s)))
            {
                c.Send(Protocol.ActivateChest, Error(0));
                return;
            }
            slot.Active = true;
            slot.ActivatedTime = DateTime.UtcNow;
            c.Send(Protocol.ActivateChest, Ok());
        }

        /// <summary>
        /// Slot 0 is the daily chest, which locks again once opened. Opening with diamonds costs one diamond per
        /// started quickopen.second of the time left (of the whole lock time if the slot is not unlocking).
        /// </summary>
        void OpenChest(Client c, Protocol action, int slotId)
        {
            User user = c.User;
            Slot slot = slotId == 0 ? user.FreeSlot : slotId <= user.Slots.Length ? user.Slots[slotId - 1] : null;
            if (slot == null || slot.ChestId == 0 || (action == Protocol.OpenChest && !Unlocked(slot)))
            {
                c.Send(action, Error(0));
                return;
            }
            if (action == Protocol.OpenChestWithDiamond)
            {
                double left = slot.Active ? (slot.ActivatedTime.AddSeconds(LockSeconds(slot.ChestId)) - DateTime.UtcNow).TotalSeconds : LockSeconds(slot.ChestId);
                int price = Math.Max(0, (int)Math.Ceiling(left / quickOpenSeconds));
                if (user.Diamond < price)
                {
                    c.Send(action, Error(32));
                    return;
                }
                user.Diamond -= price;
            }
            JsonArray earn = OpenChestContent(user, slot.ChestId);
            if (slotId == 0)
            {
                slot.ActivatedTime = DateTime.UtcNow;
            }
            else
            {
                user.Slots[slotId - 1] = new Slot();
            }
            c.Send(action, ChestReward(user, earn));
        }

        static JsonObject ChestReward(User user, JsonArray earn) => new JsonObject { ["status"] = "ok", ["diamond"] = user.Diamond, ["earn"] = earn };

        /// <summary>Gives a chest's content (Earning {Count, Type, Value}) and returns it.</summary>
        JsonArray OpenChestContent(User user, int chestId)
        {
            var earn = new JsonArray();
            foreach (JsonNode item in chestContents.First(ch => (int)ch["id"] == chestId)["content"].AsArray())
            {
                Earn(user, (int)item["Type"], (int)item["Value"], (int)item["Count"], earn);
            }
            return earn;
        }

        /// <summary>
        /// Adds one earning: type 1 is a character's cards (value = character id; a character not owned yet is
        /// unlocked, at level 1, once its cards reach level 1's cardSize, which they pay), 2-6 gold, diamond and
        /// the shoe, hook and wheel tokens (amount = value * count).
        /// </summary>
        void Earn(User user, int type, int value, int count, JsonArray earn)
        {
            int amount = value * count;
            switch (type)
            {
                case 1:
                    if (user.Cards.TryGetValue(value, out Card card))
                    {
                        card.Count += count;
                        int unlock = LevelValue(characters.First(ch => (int)ch["id"] == value), 1, "cardSize");
                        if (card.Level == 0 && card.Count >= unlock)
                        {
                            card.Level = 1;
                            card.Count -= unlock;
                        }
                    }
                    break;
                case 2: user.Gold += amount; break;
                case 3: user.Diamond += amount; break;
                case 4: user.Shoe += amount; break;
                case 5: user.Hook += amount; break;
                case 6: user.Wheel += amount; break;
            }
            earn.Add(new JsonObject { ["Count"] = count, ["Type"] = type, ["Value"] = value });
        }

        /// <summary>Puts a chest into the first empty slot (locked); false when all slots are full.</summary>
        bool AddChest(User user, int chestId)
        {
            int free = Array.FindIndex(user.Slots, s => s.ChestId == 0);
            if (free < 0)
            {
                return false;
            }
            user.Slots[free] = new Slot { ChestId = chestId, ActivatedTime = DateTime.UtcNow };
            return true;
        }

        /// <summary>
        /// Purchase type 2 costs gold (errcode 31), 3 diamonds (errcode 32); 1 is a store purchase, taken when it
        /// carries a receipt (errcode 33 otherwise). A chest reward (type 1, value = chest id) is opened at once.
        /// </summary>
        void BuyBundle(Client c, JsonNode request)
        {
            User user = c.User;
            int id = (int)request["productid"];
            JsonNode bundle = bundles.FirstOrDefault(b => (int)b["id"] == id);
            if (bundle == null)
            {
                c.Send(Protocol.BuyBundle, Error(0));
                return;
            }
            int type = (int)bundle["purchase"]["purchasetype"];
            int price = (int)Math.Ceiling((double)bundle["purchase"]["price"]);
            if (type == 2 && user.Gold < price || type == 3 && user.Diamond < price || type == 1 && string.IsNullOrEmpty((string)request["receiptdata"]))
            {
                c.Send(Protocol.BuyBundle, Error(type == 2 ? 31 : type == 3 ? 32 : 33));
                return;
            }
            user.Gold -= type == 2 ? price : 0;
            user.Diamond -= type == 3 ? price : 0;
            var earn = new JsonArray();
            foreach (JsonNode reward in bundle["rewards"].AsArray())
            {
                if ((int)reward["type"] == 1)
                {
                    foreach (JsonNode item in OpenChestContent(user, (int)reward["value"]).AsArray())
                    {
                        earn.Add(item.DeepClone());
                    }
                }
                else
                {
                    Earn(user, (int)reward["type"], (int)reward["value"], (int)reward["count"], earn);
                }
            }
            c.Send(Protocol.BuyBundle, ChestReward(user, earn));
        }

        MissionState Mission(User user, int id)
        {
            if (!user.Missions.TryGetValue(id, out MissionState state))
            {
                state = user.Missions[id] = new MissionState();
            }
            return state;
        }

        JsonObject PlayerMissions(User user)
        {
            var list = new JsonArray();
            foreach (JsonNode mission in missions)
            {
                MissionState state = Mission(user, (int)mission["id"]);
                list.Add(new JsonObject
                {
                    ["id"] = (int)mission["id"], ["ccount"] = state.Count,
                    ["complate"] = state.Count >= (int)mission["targetCount"], ["collect"] = state.Collected
                });
            }
            return new JsonObject { ["status"] = "ok", ["now"] = Time(DateTime.UtcNow), ["missions"] = list };
        }

        /// <summary>Counts a race for the missions that count races ("race") or wins ("win").</summary>
        void CountMissions(User user, bool won)
        {
            foreach (JsonNode mission in missions)
            {
                string counts = (string)mission["counts"];
                if (counts == "race" || counts == "win" && won)
                {
                    Mission(user, (int)mission["id"]).Count++;
                }
            }
        }

        /// <summary>A complete, uncollected mission gives its rewards ({itemtype, itemid, itemcount}; a chest goes to a slot).</summary>
        void MissionReward(Client c, int id)
        {
            User user = c.User;
            JsonNode mission = missions.FirstOrDefault(m => (int)m["id"] == id);
            MissionState state = Mission(user, id);
            if (mission == null || state.Collected || state.Count < (int)mission["targetCount"])
            {
                c.Send(Protocol.MissionReward, Error(0));
                return;
            }
            state.Collected = true;
            var earn = new JsonArray();
            foreach (JsonNode reward in mission["rewards"].AsArray())
            {
                if ((int)reward["itemtype"] == 1)
                {
                    AddChest(user, (int)reward["itemid"]);
                }
                else
                {
                    Earn(user, (int)reward["itemtype"], (int)reward["itemid"], (int)reward["itemcount"], earn);
                }
            }
            c.Send(Protocol.MissionReward, ChestReward(user, earn));
        }
    }
}
