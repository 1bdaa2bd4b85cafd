/*
 * Newtonsoft JSON shapes for room-creation replies: a failure with status, error text and numeric
 * code, and a success with status and the room's iid.
 */
using Newtonsoft.Json;
using UnityEngine;

namespace FR_SocialGameCreationStatus
{
    public class SocialCreateRoomErrorStatus
    {
        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("error")]
        public string Error { get; set; }

        [JsonProperty("code")]
        public int Code { get; set; }
    }

    public class SocialCreateRoomSuccessStatus
    {
        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("iid")]
        public string Iid { get; set; }
    }
}
