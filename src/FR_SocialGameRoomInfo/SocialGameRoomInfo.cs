/*
 * Body of the room-creation request with lowercase JSON keys; size and game type are bytes, while
 * the map id is a string.
 */
using Newtonsoft.Json;
using UnityEngine;

namespace FR_SocialGameRoomInfo
{
    public class SocialGameRoomInfo
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("size")]
        public byte Size { get; set; }

        [JsonProperty("gametype")]
        public byte Gametype { get; set; }

        [JsonProperty("mapid")]
        public string Mapid { get; set; }
    }
}
