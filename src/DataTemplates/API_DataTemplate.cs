/*
 * Plain classes that Newtonsoft.Json fills from server JSON replies. A login reply nests Result,
 * which nests LoginDataConfig with its Selo and LoginDataElos, while UserDataConfig is a flat
 * reply of counters that reuses Selo. Each JsonProperty string names the JSON key, so a field can
 * be renamed in C# as long as its attribute stays the same. With default settings, keys missing
 * from a reply leave fields at their defaults.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

namespace DataTemplates
{
    public class LoginDataTemplate
    {
        [JsonProperty("result")]
        public Result Result;

        [JsonProperty("status")]
        public string Status;

        [JsonProperty("username")]
        public string Username;
    }


    public class Result
    {
        [JsonProperty("country")]
        public string Country;

        [JsonProperty("email")]
        public string Email;

        /// <summary>
        /// Kept as long while SessionId is int, so this id accepts values beyond the 32-bit range.
        /// </summary>
        [JsonProperty("id")]
        public long Id;

        /// <summary>
        /// Login and start times stay raw strings; nothing here parses them into dates.
        /// </summary>
        [JsonProperty("lastlogin")]
        public string Lastlogin;

        [JsonProperty("startdate")]
        public string Startdate;

        [JsonProperty("sessionid")]
        public int SessionId;

        [JsonProperty("username")]
        public string Username;

        [JsonProperty("usernamechanged")]
        public bool Usernamechanged;

        [JsonProperty("serviceid")]
        public string ServiceId;

        [JsonProperty("idfaid")]
        public string IdfaId;

        [JsonProperty("datas")]
        public LoginDataConfig Data;
    }

    public class LoginDataConfig
    {
        [JsonProperty("characterid")]
        public int Characterid;

        [JsonProperty("characterlevel")]
        public int CharacterLevel;

        [JsonProperty("levels")]
        public Selo Selo;

        [JsonProperty("elos")]
        public LoginDataElos Elos;

        /// <summary>
        /// Has no JsonProperty, so Newtonsoft matches the key by member name; the initializer means
        /// a reply without that key still yields an empty list rather than null.
        /// </summary>
        public List<Tutorial> tutorials = new List<Tutorial>();
    }

    public class Tutorial
    {
        public bool complate;
        public string tutorial;
    }

    public class LoginDataElos
    {
        [JsonProperty("rating")]
        public int Rating;
    }

    public class UserDataConfig
    {
        [JsonProperty("status")]
        public string Status;

        [JsonProperty("username")]
        public string Username;

        [JsonProperty("level")]
        public int Level;

        [JsonProperty("gold")]
        public int Gold;

        [JsonProperty("diamond")]
        public int Diamond;

        [JsonProperty("wheel")]
        public int Wheel;

        [JsonProperty("shoe")]
        public int Shoe;

        [JsonProperty("hook")]
        public int Hook;

        [JsonProperty("characterid")]
        public int Characterid;

        [JsonProperty("characterlevel")]
        public int CharacterLevel;

        [JsonProperty("rating")]
        public int Rating;

        [JsonProperty("selo")]
        public Selo Selo;
    }

    public class Selo
    {
        [JsonProperty("car")]
        public int Car;

        [JsonProperty("rope")]
        public int Rope;

        [JsonProperty("run")]
        public int Run;
    }
}
