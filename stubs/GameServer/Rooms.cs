// Stand-in of the game's server: match making, robot games, the test lobby's rooms, social rooms and the race
// (ready, countdown, go, relayed actions, result).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Server
    {
        readonly List<Room> rooms = new List<Room>();
        int roomCounter;
        int gameCounter = 1000;

        void HandleRoom(Client c, Protocol action, byte[] data, JsonNode request)
        {
            switch (action)
            {
                case Protocol.RequestMatchMaking:
                    MatchMaking(c, (int)request["gametype"]);
                    break;
                case Protocol.RequestRobotGame:
                    LeaveRoom(c);
                    Room robotRoom = NewRoom("R", (int)request["gametype"], 4, 3);
                    Join(c, robotRoom);
                    SendMatchCompleted(c, robotRoom);
                    break;
                case Protocol.RequestRoomLogin:
                    RoomLogin(c, request);
                    break;
                case Protocol.LeaveRoom:
                    LeaveRoom(c);
                    c.Send(Protocol.LeaveRoom, Ok());
                    break;
                case Protocol.CreateSocialRoom:
                    CreateSocialRoom(c, request);
                    break;
                case Protocol.FindSocialRoom:
                    Room found = SocialRoom(r => r.Name == (string)request["name"]);
                    c.Send(Protocol.FindSocialRoom, found == null ? (JsonNode)Error(0) : new JsonObject
                    {
                        ["status"] = "ok", ["iid"] = found.Iid,
                        ["params"] = new JsonObject { ["gametype"] = found.GameType, ["gamemap"] = int.Parse(found.Map), ["roomsize"] = found.Size },
                        ["server"] = new JsonObject { ["ip"] = c.LocalAddress, ["port"] = tcpPort }
                    });
                    break;
                case Protocol.JoinSocialRoom:
                    JoinSocialRoom(c, (string)request["iid"]);
                    break;
                case Protocol.StartSocialRoom:
                    if (c.Room != null && c.Room.Owner == c && !c.Room.Started)
                    {
                        GameReady(c.Room);
                    }
                    break;
                case Protocol.Ready:
                    Ready(c);
                    break;
                case Protocol.InGameAction:
                    if (c.Room != null)
                    {
                        foreach (Client other in c.Room.Humans.Where(h => h != c))
                        {
                            other.Send((int)Protocol.InGameAction, 1, data);
                        }
                    }
                    break;
                case Protocol.BotGameResult:
                    RaceResult(c, request);
                    break;
            }
        }

        /// <summary>Maps go 1, 2, 3 in turn.</summary>
        Room NewRoom(string prefix, int gameType, int size, int roomType)
        {
            roomCounter++;
            var room = new Room
            {
                Iid = prefix + roomCounter, GameType = gameType, Size = size, RoomType = roomType,
                Map = ((roomCounter - 1) % 3 + 1).ToString()
            };
            rooms.Add(room);
            return room;
        }

        void Join(Client c, Room room)
        {
            room.Humans.Add(c);
            c.Room = room;
            c.Ready = false;
        }

        /// <summary>
        /// Players of one game type gather in a room of 4 for MatchWaitSeconds (or until it is full): a full room is
        /// a real match (room type 1), two or more players an open room with bots (2), one player a robot game (3).
        /// </summary>
        void MatchMaking(Client c, int gameType)
        {
            LeaveRoom(c);
            Room room = rooms.Find(r => r.Pending && r.GameType == gameType);
            if (room == null)
            {
                room = NewRoom("M", gameType, 4, 3);
                room.Pending = true;
                Room waiting = room;
                Later(MatchWaitSeconds, () => DecideMatch(waiting));
            }
            Join(c, room);
            if (room.Humans.Count == room.Size)
            {
                DecideMatch(room);
            }
        }

        void DecideMatch(Room room)
        {
            if (!room.Pending || !rooms.Contains(room))
            {
                return;
            }
            room.Pending = false;
            room.RoomType = room.Humans.Count == room.Size ? 1 : room.Humans.Count > 1 ? 2 : 3;
            foreach (Client human in room.Humans)
            {
                SendMatchCompleted(human, room);
            }
        }

        void SendMatchCompleted(Client c, Room room)
        {
            c.Send(Protocol.ResponseMatchCompleted, new JsonObject
            {
                ["status"] = "ok", ["iid"] = room.Iid,
                ["params"] = new JsonObject { ["gametype"] = room.GameType, ["roomsize"] = room.Size, ["roomtype"] = room.RoomType, ["gamemap"] = room.Map },
                ["server"] = new JsonObject { ["ip"] = c.LocalAddress, ["port"] = tcpPort }
            });
        }

        /// <summary>
        /// Three forms: {iid} and {iid,...,roomtype} log in to a room made by match making; {iid,size,gType,mapIID,
        /// playerName,characterID,roomBot} is the test lobby, whose rooms are met by iid (with roomBot a robot game
        /// of its own). The game gets ready when every player of the room has logged in (test rooms: when full).
        /// </summary>
        void RoomLogin(Client c, JsonNode request)
        {
            string iid = (string)request["iid"];
            Room room = rooms.Find(r => r.Iid == iid && !r.Started && !r.Pending && r.Name == null);
            if (request["roomBot"] != null && (room == null || (bool)request["roomBot"]))
            {
                bool bots = (bool)request["roomBot"];
                room = new Room
                {
                    Iid = iid, GameType = (int)request["gType"], Size = (int)request["size"], RoomType = bots ? 3 : 1,
                    Map = (string)request["mapIID"], Test = !bots
                };
                rooms.Add(room);
            }
            if (room == null || !room.Humans.Contains(c) && room.Humans.Count >= room.Size)
            {
                c.Send(Protocol.ResponseRoomLogin, Error(0));
                return;
            }
            if (!room.Humans.Contains(c))
            {
                LeaveRoom(c);
                Join(c, room);
            }
            string playerName = (string)request["playerName"];
            c.PlayerName = string.IsNullOrEmpty(playerName) ? c.User.Name : playerName;
            if (!room.LoggedIn.Contains(c))
            {
                room.LoggedIn.Add(c);
            }
            c.Send(Protocol.ResponseRoomLogin, new JsonObject { ["status"] = "ok", ["playerNo"] = room.Humans.IndexOf(c) + 1 });
            if (room.Test)
            {
                BroadcastOnlineCounts();
            }
            if (room.RoomType == 3 || room.LoggedIn.Count == (room.Test ? room.Size : room.Humans.Count))
            {
                GameReady(room);
            }
        }

        Room SocialRoom(Func<Room, bool> match) => rooms.Find(r => r.Name != null && !r.Started && r.Humans.Count < r.Size && match(r));

        void CreateSocialRoom(Client c, JsonNode request)
        {
            string name = (string)request["name"];
            if (string.IsNullOrEmpty(name) || rooms.Exists(r => r.Name == name))
            {
                c.Send(Protocol.CreateSocialRoom, new JsonObject { ["status"] = "error", ["error"] = "room name in use" });
                return;
            }
            LeaveRoom(c);
            Room room = NewRoom("S", (int)request["gametype"], (int)request["size"], 4);
            room.Name = name;
            room.Map = (string)request["mapid"];
            room.Owner = c;
            c.PlayerName = c.User.Name;
            Join(c, room);
            c.Send(Protocol.CreateSocialRoom, new JsonObject { ["status"] = "ok", ["iid"] = room.Iid });
        }

        /// <summary>The joiner gets the players already there; they get 1004 about the joiner.</summary>
        void JoinSocialRoom(Client c, string iid)
        {
            Room room = SocialRoom(r => r.Iid == iid);
            if (room == null)
            {
                c.Send(Protocol.JoinSocialRoom, Error(0));
                return;
            }
            LeaveRoom(c);
            c.PlayerName = c.User.Name;
            var list = new JsonArray();
            foreach (Client other in room.Humans)
            {
                list.Add(new JsonObject
                {
                    ["userid"] = other.User.Id, ["playername"] = other.PlayerName, ["characterid"] = other.User.CharacterId,
                    ["characterlevel"] = other.User.CharacterLevel, ["rating"] = other.User.Rating
                });
                other.Send(Protocol.PlayerJoined, new JsonObject
                {
                    ["status"] = "ok", ["userid"] = c.User.Id, ["playername"] = c.PlayerName,
                    ["characterid"] = c.User.CharacterId, ["characterlevel"] = c.User.CharacterLevel
                });
            }
            Join(c, room);
            c.Send(Protocol.JoinSocialRoom, new JsonObject { ["status"] = "ok", ["playerlist"] = list });
        }

        /// <summary>
        /// Sends each player the lobby: the players (ids 1.. in join order, with their selected character) and
        /// bots up to the room size, owned by player 1, at a level from player 1's rating. An online race reads its level.
        /// </summary>
        void GameReady(Room room)
        {
            room.Started = true;
            room.GameId = (room.Name != null ? "sc_" : "G") + ++gameCounter;
            int botLevel = Math.Clamp(room.Humans[0].User.Rating / 500, 1, 5);
            room.Racers = Math.Max(room.Size, room.Humans.Count);
            room.BotLevel = botLevel;
            for (int id = room.Humans.Count + 1; id <= room.Racers; id++)
            {
                room.BotOwners[id] = room.Humans[0];
            }
            if (room.RoomType != 3)
            {
                LoadLevel(room);
            }
            for (int playerNo = 1; playerNo <= room.Humans.Count; playerNo++)
            {
                room.Humans[playerNo - 1].PlayerId = playerNo;
                var list = new JsonArray();
                for (int id = 1; id <= room.Racers; id++)
                {
                    Client human = id <= room.Humans.Count ? room.Humans[id - 1] : null;
                    list.Add(new JsonObject
                    {
                        ["playerid"] = id, ["userid"] = human != null ? human.User.Id.ToString() : "0",
                        ["playername"] = human != null ? human.PlayerName ?? human.User.Name : "Bot" + id,
                        ["characterid"] = human != null ? human.User.CharacterId : id % 2 + 1,
                        ["characterlevel"] = human != null ? human.User.CharacterLevel : 1,
                        ["isbot"] = human == null, ["botowner"] = human == null ? 1 : 0, ["botlevel"] = human == null ? botLevel : 0
                    });
                }
                room.Humans[playerNo - 1].Send(Protocol.GameData, new JsonObject
                {
                    ["gameid"] = room.GameId, ["playerno"] = playerNo, ["type"] = "game-ready", ["playerlist"] = list
                });
            }
            if (room.Test)
            {
                BroadcastOnlineCounts();
            }
        }

        /// <summary>When every player of an online game is ready: 5504 (countdown), then 5505 (go) GoDelaySeconds later.</summary>
        void Ready(Client c)
        {
            Room room = c.Room;
            c.Ready = true;
            if (room == null || !room.Started || room.Counting || room.Humans.Any(h => !h.Ready))
            {
                return;
            }
            room.Counting = true;
            foreach (Client human in room.Humans)
            {
                human.Send(Protocol.Countdown);
            }
            Later(GoDelaySeconds, () =>
            {
                room.GoTime = DateTime.UtcNow;
                foreach (Client human in room.Humans)
                {
                    human.Send(Protocol.Go);
                }
            });
        }

        /// <summary>
        /// The robot game's result {gametype, gamemap, endtime, places[{playerid, time, userid, iskicked}]} (sent every
        /// frame until answered) ends its race.
        /// </summary>
        void RaceResult(Client c, JsonNode request)
        {
            Room room = c.Room;
            if (room == null || !room.Started || room.Finished)
            {
                return;
            }
            EndRace(room, request["places"].AsArray().Select(p => ((int)p["playerid"], (double)p["time"],
                int.TryParse(p["userid"]?.ToString(), out int userId) ? userId : 0, (bool)p["iskicked"])).ToList());
        }

        /// <summary>
        /// 5506, once: places by time (seconds), kicked players -1; the room's players get gold, a token of the mode, a
        /// chest for the winner, rating and mission progress.
        /// </summary>
        void EndRace(Room room, List<(int PlayerId, double Time, int UserId, bool Kicked)> racers)
        {
            room.Finished = true;
            var entries = racers.OrderBy(p => p.Kicked).ThenBy(p => p.Time > 0 ? p.Time : double.MaxValue).ToList();
            var places = new JsonArray();
            for (int i = 0; i < entries.Count; i++)
            {
                int position = entries[i].Kicked ? -1 : i + 1;
                Client human = room.Humans.Find(h => h.PlayerId == entries[i].PlayerId);
                var rewards = human != null && position > 0 ? RaceRewards(human.User, room, position, entries.Count) : new JsonArray();
                places.Add(new JsonObject
                {
                    ["playerid"] = entries[i].PlayerId, ["position"] = position, ["reward"] = rewards.Count > 0, ["rewardlist"] = rewards,
                    ["time"] = entries[i].Time, ["userid"] = entries[i].UserId
                });
            }
            var end = new JsonObject { ["status"] = "ok", ["reward"] = true, ["places"] = places };
            foreach (Client human in room.Humans)
            {
                human.Send(Protocol.RaceEnd, end);
            }
        }

        JsonArray RaceRewards(User user, Room room, int position, int racers)
        {
            var rewards = new JsonArray();
            int gold = position <= 4 ? new[] { 30, 20, 10, 5 }[position - 1] : 0;
            user.Gold += gold;
            rewards.Add(new JsonObject { ["itemtype"] = 2, ["itemid"] = gold, ["itemcount"] = 1 });
            if (position <= 2)
            {
                Earn(user, 4 + room.GameType, 1, 1, new JsonArray());
                rewards.Add(new JsonObject { ["itemtype"] = 4 + room.GameType, ["itemid"] = 1, ["itemcount"] = 1 });
            }
            if (position == 1 && AddChest(user, 2))
            {
                rewards.Add(new JsonObject { ["itemtype"] = 1, ["itemid"] = 2, ["itemcount"] = 1 });
            }
            int change = (racers + 1 - 2 * position) * 5;
            user.Rating += change;
            user.Selo[Math.Clamp(room.GameType, 0, 2)] += change;
            user.Races++;
            CountMissions(user, position == 1);
            return rewards;
        }

        /// <summary>
        /// Leaving a social room tells the others (1005; the owner leaving destroys it); leaving a running race
        /// tells the others 5501, and online hands the leaver's bots over and may end the race. Empty rooms go.
        /// </summary>
        void LeaveRoom(Client c)
        {
            Room room = c.Room;
            if (room == null)
            {
                return;
            }
            c.Room = null;
            room.Humans.Remove(c);
            room.LoggedIn.Remove(c);
            if (room.Name != null && !room.Started)
            {
                bool destroy = room.Owner == c;
                foreach (Client other in room.Humans)
                {
                    other.Send(Protocol.PlayerLeft, new JsonObject { ["status"] = "ok", ["destroy"] = destroy ? "true" : "false", ["userid"] = c.User.Id });
                    if (destroy)
                    {
                        other.Room = null;
                    }
                }
                if (destroy)
                {
                    room.Humans.Clear();
                }
            }
            else if (room.Started && !room.Finished)
            {
                foreach (Client other in room.Humans)
                {
                    other.Send(Protocol.PlayerDisconnected, new JsonObject { ["playerID"] = c.PlayerId });
                }
                room.Left.Add(c.PlayerId);
                if (room.Boxes != null)
                {
                    HandOverBots(room, c);
                    EndWhenAllDone(room);
                }
            }
            if (room.Humans.Count == 0)
            {
                rooms.Remove(room);
            }
            if (room.Test)
            {
                BroadcastOnlineCounts();
            }
        }

        /// <summary>204: the players waiting in each test-lobby room, to everyone logged in.</summary>
        void BroadcastOnlineCounts()
        {
            var counts = new JsonObject();
            foreach (Room room in rooms.Where(r => r.Test && !r.Started))
            {
                counts[room.Iid] = room.Humans.Count;
            }
            foreach (Client client in clients.Where(cl => cl.User != null))
            {
                client.Send(Protocol.OnlineCounts, new JsonObject { ["rooms"] = counts.DeepClone() });
            }
        }
    }
}
