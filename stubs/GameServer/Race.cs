// Stand-in of the game's server: the online race (any room but a robot room), decided from the racers' positions
// (UDP 5001 [racer][f32 x][f32 y][f32 vx][f32 vy]..., from each player for its racer and the bots it owns) and the
// level file the game reads (src/Resources/SavedLevels, copied beside the stand-in): a box goes to the first racer
// to pass it (0x0A and 5003), a racer past the finish line has finished (0x07), and once every racer has finished
// or left, 5506 ends the race. The bots of a player who leaves go over to another player (5200).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Server
    {
        static readonly string[] LevelNames = { "Run", "Rope", "Car" };
        /// <summary>How far above or below a box a racer passing it takes it.</summary>
        const float BoxReach = 1.5f;
        /// <summary>A taken box is back after the time the game hides it.</summary>
        const double BoxBackSeconds = 3;

        /// <summary>
        /// The level's power-up boxes (map objects 2 and 10, as Map sorts them) and finish line; every racer starts at
        /// its start point.
        /// </summary>
        static void LoadLevel(Room room)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "SavedLevels", LevelNames[room.GameType] + room.Map + ".txt");
            JsonNode level = JsonNode.Parse(File.ReadAllText(file));
            for (int id = 1; id <= room.Racers; id++)
            {
                room.Positions[id] = new[] { (float)level["StartPoint"]["x"], (float)level["StartPoint"]["y"], 0, 0 };
            }
            room.FinishX = (float)level["FinishPoint"]["x"];
            room.Boxes = level["MapItemObjects"].AsArray().Where(item => (int)item["ObjectType"] == 2 || (int)item["ObjectType"] == 10)
                .Select(item => new Box { Id = (int)item["Id"], X = (float)item["Position"]["x"], Y = (float)item["Position"]["y"] }).ToList();
        }

        /// <summary>A racer's position during the race: the boxes it passed, and the finish.</summary>
        void RacerMoved(Room room, byte[] position)
        {
            if (room?.Boxes == null || room.GoTime == default || room.Finished || position.Length < 17
                || room.FinishTimes.ContainsKey(position[0]))
            {
                return;
            }
            int racer = position[0];
            float x = BitConverter.ToSingle(position, 1);
            float y = BitConverter.ToSingle(position, 5);
            float[] last = room.Positions[racer];
            room.Positions[racer] = new[] { x, y, BitConverter.ToSingle(position, 9), BitConverter.ToSingle(position, 13) };
            foreach (Box box in room.Boxes)
            {
                if (last[0] < box.X && x >= box.X && Math.Abs(y - box.Y) <= BoxReach && DateTime.UtcNow >= box.Back)
                {
                    box.Back = DateTime.UtcNow.AddSeconds(BoxBackSeconds);
                    var powers = BoxPowers(room.GameType);
                    SendRace(room, new byte[] { 0x0A, (byte)racer, (byte)box.Id });
                    foreach (Client human in room.Humans)
                    {
                        human.Send(Protocol.PowerUpGranted, new JsonObject { ["playerid"] = racer, ["pID"] = powers[Random.Shared.Next(powers.Count)] });
                    }
                }
            }
            if (x >= room.FinishX)
            {
                long time = (long)(DateTime.UtcNow - room.GoTime).TotalMilliseconds;
                room.FinishTimes[racer] = time;
                var finish = new byte[10];
                finish[0] = 0x07;
                finish[1] = (byte)racer;
                BitConverter.GetBytes(time).CopyTo(finish, 2);
                SendRace(room, finish);
                EndWhenAllDone(room);
            }
        }

        /// <summary>The power-ups a box of the mode gives: those of its weight pools (167), whatever the place.</summary>
        List<int> BoxPowers(int gameType)
        {
            JsonNode ratios = Config(167)["ratios"].AsArray().First(mode => (int)mode["gameid"] == gameType);
            return JsonNode.Parse((string)ratios["jsonratios"])["positions"].AsArray()
                .SelectMany(place => place["firstHalfRatios"].AsArray().Concat(place["secondHalfRatios"].AsArray()))
                .Select(power => (int)power["pwrID"]).Distinct().ToList();
        }

        void SendRace(Room room, byte[] message)
        {
            foreach (Client human in room.Humans)
            {
                human.Send((int)Protocol.InGameAction, 1, message);
            }
        }

        /// <summary>5506 once every racer has finished (times in seconds) or left before it (-1).</summary>
        void EndWhenAllDone(Room room)
        {
            if (room.Humans.Count == 0 || Enumerable.Range(1, room.Racers).Any(id => !room.FinishTimes.ContainsKey(id) && !room.Left.Contains(id)))
            {
                return;
            }
            EndRace(room, Enumerable.Range(1, room.Racers).Select(id => (id,
                room.FinishTimes.TryGetValue(id, out long time) ? time / 1000.0 : 0,
                room.Humans.Find(h => h.PlayerId == id)?.User.Id ?? 0, !room.FinishTimes.ContainsKey(id))).ToList());
        }

        /// <summary>A player left the online race: its bots go over to the first player left (5200, to everyone).</summary>
        void HandOverBots(Room room, Client leaver)
        {
            Client owner = room.Humans.FirstOrDefault();
            if (owner == null)
            {
                return;
            }
            foreach (int bot in room.BotOwners.Where(bot => bot.Value == leaver).Select(bot => bot.Key).ToList())
            {
                room.BotOwners[bot] = owner;
                float[] at = room.Positions[bot];
                foreach (Client human in room.Humans)
                {
                    human.Send(Protocol.BotTakeover, new JsonObject
                    {
                        ["botownerid"] = owner.PlayerId, ["botplayerid"] = bot, ["botlevel"] = room.BotLevel,
                        ["posx"] = at[0], ["posy"] = at[1], ["velx"] = at[2], ["vely"] = at[3]
                    });
                }
            }
        }
    }
}
