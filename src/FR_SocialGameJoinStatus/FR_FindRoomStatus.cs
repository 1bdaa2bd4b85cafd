/*
 * Newtonsoft JSON models for finding and joining a social room. They cover a find request carrying
 * a name, the find reply with status, iid, game parameters and server address, and a join request
 * carrying the iid. The join reply holds a status and a player list. The join view serializes the
 * requests and reads the join reply into JoinRoomPlayer.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

namespace FR_SocialGameJoinStatus
{
    public class SocialFindRoomRequest
    {
        [JsonProperty("name")]
        public string Name { get; set; }
    }

    public class SocialFindRoomStatus
    {
        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("iid")]
        public string Iid { get; set; }

        [JsonProperty("params")]
        public Params Params { get; set; }

        [JsonProperty("server")]
        public Server Server { get; set; }
    }

    /// <summary>
    /// Game settings of the found room; the numbers are typed as long, although the join view reads
    /// them back as strings from the raw reply.
    /// </summary>
    public class Params
    {
        [JsonProperty("gametype")]
        public long GameType { get; set; }

        [JsonProperty("gamemap")]
        public long GameMap { get; set; }

        [JsonProperty("roomsize")]
        public long RoomSize { get; set; }
    }

    /// <summary>
    /// Address of the server hosting the room, which the join view compares with its current server
    /// to decide whether to reconnect first.
    /// </summary>
    public class Server
    {
        [JsonProperty("ip")]
        public string Ip { get; set; }

        [JsonProperty("port")]
        public long Port { get; set; }
    }

    public class SocialJoinRoom
    {
        [JsonProperty("iid")]
        public string Iid { get; set; }
    }

    public class JoinRoomPlayer
    {
        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("playerlist")]
        public List<Playerlist> Playerlist { get; set; }
    }

    /// <summary>
    /// One player already in the room; each entry is copied into the parent panel's join buffer on
    /// a successful join.
    /// </summary>
    public class Playerlist
    {
        [JsonProperty("userid")]
        public int Userid { get; set; }

        [JsonProperty("playername")]
        public string Playername { get; set; }

        [JsonProperty("characterid")]
        public int Characterid { get; set; }

        [JsonProperty("characterlevel")]
        public int Characterlevel { get; set; }

        [JsonProperty("rating")]
        public int Rating { get; set; }
    }
}
