// Stand-in of the game's server: the in-memory state of players and rooms (nothing is stored on disk).
using System;
using System.Collections.Generic;

namespace GameServer
{
    class User
    {
        public int Id;
        public string Name;
        public bool NameChanged;
        public string ServiceId = "";
        public string IdfaId = "";
        public DateTime StartDate = DateTime.UtcNow;
        public DateTime LastLogin = DateTime.UtcNow;
        public int SessionId;
        public int Gold = 500;
        public int Diamond = 50;
        public int Shoe;
        public int Hook;
        public int Wheel;
        public int Rating = 1000;
        public int[] Selo = { 1000, 1000, 1000 }; // run, rope, car
        public int Races;
        public int Records;
        public int CharacterId = 1;
        public Dictionary<int, Card> Cards = new Dictionary<int, Card>();
        public Slot FreeSlot = new Slot { ChestId = 1, Active = true, ActivatedTime = DateTime.UtcNow.AddDays(-1) };
        public Slot[] Slots = { new Slot(), new Slot(), new Slot(), new Slot() };
        public Dictionary<int, MissionState> Missions = new Dictionary<int, MissionState>();
        public List<string> Tutorials = new List<string>();

        public int CharacterLevel
        {
            get { return Cards.TryGetValue(CharacterId, out Card card) ? card.Level : 1; }
        }
    }

    class Card
    {
        public int Level;
        public int Count;
    }

    /// <summary>ChestId 0 is an empty slot; an active slot unlocks once its rarity's lock time has passed.</summary>
    class Slot
    {
        public int ChestId;
        public bool Active;
        public DateTime ActivatedTime;
    }

    class MissionState
    {
        public int Count;
        public bool Collected;
    }

    /// <summary>
    /// A match, robot, test-lobby or social room. Players are numbered from 1 in join order; bots fill the
    /// places up to Size when the game gets ready.
    /// </summary>
    class Room
    {
        public string Iid;
        public string Name;       // social rooms only
        public string Map;
        public int GameType;      // 0 run, 1 rope, 2 car
        public int Size;
        public int RoomType;      // 1 real, 2 open (with bots), 3 robot, 4 social
        public bool Test;         // a room of the test lobby (counted in 204)
        public bool Pending;      // match making still gathering players
        public bool Started;
        public bool Counting;
        public bool Finished;
        public string GameId;
        public Client Owner;
        public List<Client> Humans = new List<Client>();
        public List<Client> LoggedIn = new List<Client>();
        public int Racers;        // players and bots, ids 1..Racers
        public int BotLevel;
        public Dictionary<int, Client> BotOwners = new Dictionary<int, Client>();

        // Online races (not robot rooms), decided by the server: the level's boxes and finish line, the time of the
        // go, each racer's last position (x, y, vx, vy), finish time (ms) and the players who left.
        public List<Box> Boxes;
        public float FinishX;
        public DateTime GoTime;
        public Dictionary<int, float[]> Positions = new Dictionary<int, float[]>();
        public Dictionary<int, long> FinishTimes = new Dictionary<int, long>();
        public HashSet<int> Left = new HashSet<int>();
    }

    /// <summary>A power-up box of the level, taken again once Back has passed.</summary>
    class Box
    {
        public int Id;
        public float X;
        public float Y;
        public DateTime Back;
    }
}
