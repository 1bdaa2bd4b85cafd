/*
 * Newtonsoft-bound shape of a server-list reply: a status plus a Result holding a country and a
 * list of server strings.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace IpDataTemplate
{
    public class ServerIpConfig
    {
        [JsonProperty("result")]
        public Result Result { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }
    }

    public class Result
    {
        [JsonProperty("country")]
        public string Country { get; set; }

        [JsonProperty("servers")]
        public List<string> Servers { get; set; }
    }
}
